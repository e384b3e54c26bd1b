/*
 * Runs plan, subscription and basket-offer calls against a live database through Db.Connection().
 * Each test builds its own vendor and plans, so tests do not share rows. Status codes carry the
 * outcome: 1 for success, 0 when nothing matched, and 2 when a vendor already holds a
 * subscription. Vendors come from VendorTests.NewActiveVendor, and NewPlan supplies plan ids for
 * the subscription steps.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class PlanTests
    {
        /// <summary>
        /// Creates a plan and reads its new id from the plan_id column of the first returned row.
        /// The test stops at once if creation does not report status 1.
        /// </summary>
        static int NewPlan(string name)
        {
            var ps = ManagePlanSubscriptiondll.CreatePlandal(name, "999", "5", 1, Db.Connection());
            Assert.Equal(1, ps.status);
            return Convert.ToInt32(ps.dsReturnEntity.Tables[0].Rows[0]["plan_id"]);
        }

        [Fact]
        public void PlanIsCreatedUpdatedAndDeleted()
        {
            var (_, vendor) = VendorTests.NewActiveVendor();
            int plan = NewPlan("Silver");
            // The vendor subscribes before the plan is updated, because the check below reads the
            // plan through the vendor's subscription.
            Assert.Equal(1, ManagePlanSubscriptiondll.ApplySubscriptiondal(vendor, plan, Db.Connection()).status);
            Assert.Equal(1, ManagePlanSubscriptiondll.UpdatePlanDal(plan, "Silver Plus", "1299.50", "7.5", "12 months", "Active", 1, Db.Connection()).status);
            DataRow row = ManagePlanSubscriptiondll.verifyVendorSubscriptiondal(vendor, Db.Connection()).dsReturnEntity.Tables[0].Rows[0];
            Assert.Equal("Silver Plus", row["plan_name"]);
            Assert.Equal(1299.50m, row["amount"]);
            Assert.Equal("12 months", row["validity"]);

            var e = Assert.Throws<SqlException>(() => ManageCategorydll.UpdatePlandal(plan, "Gold", "5", "2027-01-01", "1500", "1", Db.Connection()));
            Assert.Contains("@PlanName", e.Message);

            Assert.Equal(1, ManageCategorydll.DeletePlandll(plan, Db.Connection()).status);
            // A second delete of the same id finds nothing and returns 0. The later update of the
            // deleted plan also returns 0.
            Assert.Equal(0, ManageCategorydll.DeletePlandll(plan, Db.Connection()).status);
            Assert.Equal(0, ManagePlanSubscriptiondll.UpdatePlanDal(plan, "Gone", "1", "1", "1", "1", 1, Db.Connection()).status);
        }

        [Fact]
        public void VendorHoldsOnePlanAndCanMoveToAnother()
        {
            var (_, vendor) = VendorTests.NewActiveVendor();
            int basic = NewPlan("Basic"), premium = NewPlan("Premium");
            // A vendor with no subscription has nothing to verify or move, so both calls return 0.
            Assert.Equal(0, ManagePlanSubscriptiondll.verifyVendorSubscriptiondal(vendor, Db.Connection()).status);
            Assert.Equal(0, ManagePlanSubscriptiondll.UpdateVendorPlanDal(vendor, premium, Db.Connection()).status);
            Assert.Equal(1, ManagePlanSubscriptiondll.ApplySubscriptiondal(vendor, basic, Db.Connection()).status);
            // A second subscription is refused with 2 and leaves the first plan in place, as the
            // check on plan_id below confirms.
            Assert.Equal(2, ManagePlanSubscriptiondll.ApplySubscriptiondal(vendor, premium, Db.Connection()).status);
            Assert.Equal(basic, ManagePlanSubscriptiondll.verifyVendorSubscriptiondal(vendor, Db.Connection()).dsReturnEntity.Tables[0].Rows[0]["plan_id"]);

            Assert.Equal(1, ManagePlanSubscriptiondll.UpdateVendorPlanDal(vendor, premium, Db.Connection()).status);
            var verify = ManagePlanSubscriptiondll.verifyVendorSubscriptiondal(vendor, Db.Connection());
            Assert.Equal(1, verify.status);
            Assert.Equal("Premium", verify.dsReturnEntity.Tables[0].Rows[0]["plan_name"]);
        }

        [Fact]
        public void BasketKeepsItsLinesInOrder()
        {
            var (_, vendor) = VendorTests.NewActiveVendor();
            // Product ids, prices, quantities and unit prices go in as parallel comma-separated
            // lists, and the space in the id list still yields ids 11, 12 and 13. The totals pass
            // 156.5 less 16.5, giving the 140 read back as basket_amount.
            var created = ManagePlanSubscriptiondll.CreateBasketOfferDal(vendor, "Breakfast", "11, 12,13", "40,55.5,20", "2,1,6", "20,55.5,3.5", 156.5f, 16.5f, 140f, Db.Connection());
            Assert.Equal(1, created.status);
            int basket = Convert.ToInt32(created.dsReturnEntity.Tables[0].Rows[0]["basket_id"]);

            var found = ManagePlanSubscriptiondll.RetrieveBasketOfferDal(basket, Db.Connection());
            Assert.Equal(1, found.status);
            Assert.Equal("Breakfast", found.dsReturnEntity.Tables[0].Rows[0]["basket_name"]);
            Assert.Equal(140d, found.dsReturnEntity.Tables[0].Rows[0]["basket_amount"]);
            // The second table holds one row per basket line, and the checks below require those
            // rows in the order the lists gave them.
            var lines = found.dsReturnEntity.Tables[1].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(new[] { 11, 12, 13 }, lines.Select(r => (int)r["product_id"]));
            Assert.Equal(new[] { 40m, 55.5m, 20m }, lines.Select(r => (decimal)r["selling_price"]));
            Assert.Equal(new[] { 2, 1, 6 }, lines.Select(r => (int)r["quantity"]));
            Assert.Equal(3.5m, lines[2]["unit_price"]);
            Assert.Equal(0, ManagePlanSubscriptiondll.RetrieveBasketOfferDal(-1, Db.Connection()).status);
        }
    }
}
