/*
 * Tests vendor registration, activation, login and profile update: status 1 means success, 0 a
 * failed check and 2 an e-mail already registered. NewActiveVendor is shared with the plan and
 * product tests. It registers a vendor under a unique e-mail and activates it with the code given
 * at sign-up. It then logs in to learn the vendor_id and writes a profile whose pincode places the
 * vendor for pincode lookups. These steps must run in that order, since login fails before
 * activation.
 */
using System;
using System.Data;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class VendorTests
    {
        /// <summary>Registers and activates a vendor that serves the pincode; returns e-mail and id.</summary>
        internal static (string Email, int Id) NewActiveVendor(string pincode = "411001")
        {
            string email = Db.Unique("vend") + "@example.com";
            Assert.Equal(1, VendorProfiledll.InsertVendorProfiledal(email, "vpass", "Ravi", "Shah", "9811111111", "Pune", "MH", "Grocer", "CODE1", Db.Connection()).status);
            Assert.Equal(1, VendorProfiledll.ActivateVendorProfiledal(email, "CODE1", Db.Connection()).status);
            // The vendor id is read from the first row of the login result.
            int id = Convert.ToInt32(VendorProfiledll.VerifyVendorProfiledal(email, "vpass", Db.Connection()).dsReturnEntity.Tables[0].Rows[0]["vendor_id"]);
            // UpdateVendorProfileDal returns a plain int. The pincode argument fills the zip
            // position, which is what pincode lookups later match.
            Assert.Equal(1, VendorProfiledll.UpdateVendorProfileDal("Ravi", "Shah", email, "9811111111", "", "", "", "", "1 Market St", "", "", "Pune", "MH", pincode, "India", id, Db.Connection()));
            return (email, id);
        }

        [Fact]
        public void RegisteredVendorLogsInOnlyOnceActivated()
        {
            string email = Db.Unique("vend") + "@example.com";
            Assert.Equal(1, VendorProfiledll.InsertVendorProfiledal(email, "vpass", "Ravi", "Shah", "9811111111", "Pune", "MH", "Grocer", "CODE1", Db.Connection()).status);
            // Registering the same e-mail again is refused with 2, whatever the other fields hold.
            Assert.Equal(2, VendorProfiledll.InsertVendorProfiledal(email, "x", "A", "B", "1", "C", "D", "E", "CODE2", Db.Connection()).status);
            Assert.Equal(1, VendorProfiledll.verifyVendorEmailIdDal(email, Db.Connection()).status);
            Assert.Equal(0, VendorProfiledll.verifyVendorEmailIdDal(Db.Unique("none") + "@example.com", Db.Connection()).status);
            // Before activation, even the right password fails with 0.
            Assert.Equal(0, VendorProfiledll.VerifyVendorProfiledal(email, "vpass", Db.Connection()).status);

            var wrongCode = VendorProfiledll.ActivateVendorProfiledal(email, "CODE2", Db.Connection());
            Assert.Equal(0, wrongCode.status);
            // A failed activation returns a non-blank message held at a fixed length of 500
            // characters.
            Assert.Equal(500, wrongCode.statusmsg.Length);
            Assert.NotEmpty(wrongCode.statusmsg.Trim());
            Assert.Equal(0, VendorProfiledll.VerifyVendorProfiledal(email, "vpass", Db.Connection()).status);

            Assert.Equal(1, VendorProfiledll.ActivateVendorProfiledal(email, "CODE1", Db.Connection()).status);
            var login = VendorProfiledll.VerifyVendorProfiledal(email, "vpass", Db.Connection());
            Assert.Equal(1, login.status);
            Assert.Single(login.dsReturnEntity.Tables[0].Rows);
            Assert.Equal(0, VendorProfiledll.VerifyVendorProfiledal(email, "wrong", Db.Connection()).status);
        }

        [Fact]
        public void ProfileUpdateShowsInTheNextRetrieve()
        {
            var (email, id) = NewActiveVendor();
            // This update replaces the default pincode written by NewActiveVendor, so the retrieve
            // should show the new zip.
            Assert.Equal(1, VendorProfiledll.UpdateVendorProfileDal("Ravi", "Mehta", email, "9822222222", "9833333333", "020-1234", "shop.example.com", "logo.png", "5 Station Rd", "", "", "Pune", "MH", "411038", "India", id, Db.Connection()));
            var ps = VendorProfiledll.RetreiveVendorProfiledal(id, Db.Connection());
            Assert.Equal(1, ps.status);
            DataRow row = ps.dsReturnEntity.Tables[0].Rows[0];
            Assert.Equal("Mehta", row["last_name"]);
            Assert.Equal("020-1234", row["fax"]);
            Assert.Equal("logo.png", row["logo_url"]);
            Assert.Equal("411038", row["zip"]);
        }
    }
}
