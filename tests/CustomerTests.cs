/*
 * Covers customer registration, login, profile and address updates, and password change and
 * recovery through the DAL. NewCustomer registers a unique e-mail and logs straight in to get the
 * customer id; the other tests, including OrderTests, start from it. Each success is paired with a
 * case that must fail: a second registration, a wrong password, another customer's id or an
 * unknown e-mail.
 */
using System;
using System.Data;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class CustomerTests
    {
        /// <summary>Registers a new customer and logs in; returns the e-mail and the id.</summary>
        internal static (string Email, int Id) NewCustomer(string password = "secret1")
        {
            // The GUID-based prefix keeps the e-mail unused across runs, so the insert can expect
            // 1 rather than the duplicate status 2.
            string email = Db.Unique("cust") + "@example.com";
            Assert.Equal(1, UserProfiledll.InsertUserProfiledal(email, password, "Asha", "Rao", "9876543210", "Pune", "411001", "ACT1", Db.Connection()).status);
            var login = UserProfiledll.VerifyProfiledal(email, password, Db.Connection());
            // The id is read from the login result, not the insert, so the helper also depends on
            // login working; if no row comes back, Rows[0] throws.
            return (email, Convert.ToInt32(login.dsReturnEntity.Tables[0].Rows[0]["cust_id"]));
        }

        [Fact]
        public void RegisteringTwiceWithOneEmailGivesTwoAndTheEmailIsKnown()
        {
            var (email, _) = NewCustomer();
            // Every other field differs and only the e-mail repeats, so status 2 is tied to the
            // e-mail alone.
            Assert.Equal(2, UserProfiledll.InsertUserProfiledal(email, "other", "B", "C", "1", "X", "1", "ACT2", Db.Connection()).status);
            Assert.Equal(1, UserProfiledll.verifyUserEmailIdDal(email, Db.Connection()).status);
            Assert.Equal(0, UserProfiledll.verifyUserEmailIdDal(Db.Unique("none") + "@example.com", Db.Connection()).status);
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            var (email, id) = NewCustomer();
            var ok = UserProfiledll.VerifyProfiledal(email, "secret1", Db.Connection());
            Assert.Equal(1, ok.status);
            Assert.Equal(id, ok.dsReturnEntity.Tables[0].Rows[0]["cust_id"]);
            var wrong = UserProfiledll.VerifyProfiledal(email, "secret2", Db.Connection());
            Assert.Equal(0, wrong.status);
            Assert.Empty(wrong.dsReturnEntity.Tables[0].Rows);
        }

        [Fact]
        public void ProfileUpdateShowsInTheNextRetrieve()
        {
            var (email, id) = NewCustomer();
            // This result is compared with 1 directly rather than through a status field: 1 for a
            // known id here, and 0 for id -1 below.
            Assert.Equal(1, UserProfiledll.UpdateCustomerProfileDal(id, "Asha", "Kulkarni", email, "9000000001", "9000000002", "Home", "12 MG Road", "Flat 4", "Near park", "Mumbai", "MH", "400001", "India", Db.Connection()));
            DataRow row = UserProfiledll.RetreiveCustomerProfiledal(id, Db.Connection()).dsReturnEntity.Tables[0].Rows[0];
            Assert.Equal("Kulkarni", row["last_name"]);
            Assert.Equal("9000000002", row["alt_mobile"]);
            Assert.Equal("Mumbai", row["city"]);
            Assert.Equal(0, UserProfiledll.UpdateCustomerProfileDal(-1, "A", "B", "x@example.com", "1", "2", "Home", "a", "b", "c", "d", "e", "1", "f", Db.Connection()));
        }

        [Fact]
        public void AddressesWorkOnlyOnTheCustomersOwnIds()
        {
            var (_, id) = NewCustomer();
            var (_, other) = NewCustomer();
            var added = UserProfiledll.NewAddressDal(id, "Home", "1 Hill Rd", "", "", "Pune", "MH", "411001", "India", Db.Connection());
            Assert.Equal(1, added.status);
            int addressId = Convert.ToInt32(added.dsReturnEntity.Tables[0].Rows[0]["address_id"]);

            Assert.Equal(1, UserProfiledll.UpdateNewAddressDal(id, addressId, "Office", "2 Lake Rd", "", "", "Pune", "MH", "411002", "India", Db.Connection()).status);
            // The other customer's id with this address id gives 0, and the read that follows
            // shows the first update still in place.
            Assert.Equal(0, UserProfiledll.UpdateNewAddressDal(other, addressId, "Office", "9 Elsewhere", "", "", "X", "Y", "1", "Z", Db.Connection()).status);
            var found = manageOrderDal.GetCustAddress(addressId, Db.Connection());
            Assert.Equal(1, found.status);
            Assert.Equal("2 Lake Rd", found.dsReturnEntity.Tables[0].Rows[0]["address1"]);
            // The profile result's second table is expected to list just this one address.
            Assert.Single(UserProfiledll.RetreiveCustomerProfiledal(id, Db.Connection()).dsReturnEntity.Tables[1].Rows);

            Assert.Equal(0, UserProfiledll.DeleteCustomerAddressdal(other, addressId, Db.Connection()).status);
            // Deletion likewise needs the owner's id; afterwards GetCustAddress finds nothing and
            // returns 0.
            Assert.Equal(1, UserProfiledll.DeleteCustomerAddressdal(id, addressId, Db.Connection()).status);
            Assert.Equal(0, manageOrderDal.GetCustAddress(addressId, Db.Connection()).status);
        }

        [Fact]
        public void PasswordChangesOnlyWithTheOldPassword()
        {
            var (email, id) = NewCustomer();
            // If this wrong attempt had changed anything, the next call with the real old password
            // would not give 1; the later logins then show only the new password works.
            Assert.Equal(0, UserProfiledll.changePwdDal(id, "wrong", "newpass", Db.Connection()).status);
            Assert.Equal(1, UserProfiledll.changePwdDal(id, "secret1", "newpass", Db.Connection()).status);
            Assert.Equal(1, UserProfiledll.VerifyProfiledal(email, "newpass", Db.Connection()).status);
            Assert.Equal(0, UserProfiledll.VerifyProfiledal(email, "secret1", Db.Connection()).status);
        }

        [Fact]
        public void RecoveredPasswordComesBackOnlyForARegisteredEmail()
        {
            var (email, _) = NewCustomer("remember");
            var ps = ManagePasswordDll.RecoverUserPasswordDll(email, Db.Connection());
            Assert.Equal(1, ps.status);
            // Recovery returns the stored password itself, which must equal the one given at
            // registration.
            Assert.Equal("remember", ps.dsReturnEntity.Tables[0].Rows[0]["password"]);
            var none = ManagePasswordDll.RecoverUserPasswordDll(Db.Unique("none") + "@example.com", Db.Connection());
            Assert.Equal(0, none.status);
            Assert.Empty(none.dsReturnEntity.Tables[0].Rows);
        }
    }
}
