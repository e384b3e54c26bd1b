/*
 * Checks the admin login and two form-saving calls through the DAL, expecting status 1 on success.
 * The login must also return the admin row, while a wrong password gives status 0 and an empty
 * first table.
 */
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class AdminTests
    {
        [Fact]
        public void AdminLoginFindsTheSeededAdministratorOnlyWithItsPassword()
        {
            var ok = AdminProfiledll.VerifyadminProfiledal("admin", "admin", Db.Connection());
            Assert.Equal(1, ok.status);
            Assert.Equal("admin", ok.dsReturnEntity.Tables[0].Rows[0]["login_id"]);

            // Same login id with another password, so the check must depend on the password and
            // not only on the id.
            var wrong = AdminProfiledll.VerifyadminProfiledal("admin", "nope", Db.Connection());
            Assert.Equal(0, wrong.status);
            Assert.Empty(wrong.dsReturnEntity.Tables[0].Rows);
        }

        [Fact]
        public void ContactFormIsStored()
        {
            var ps = AdminProfiledll.ContactUsdal("Asha", "asha@example.com", "9876543210", "Fresher bread, please", Db.Connection());
            Assert.Equal(1, ps.status);
        }

        [Fact]
        public void InvitationToAFriendIsStored()
        {
            var ps = AdminProfiledll.InvitefriendDal("Asha", "asha@example.com", "Ravi", "ravi@example.com", "Try this store", Db.Connection());
            Assert.Equal(1, ps.status);
        }
    }
}
