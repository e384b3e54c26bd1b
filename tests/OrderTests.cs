/*
 * Tests coupons, order placement and payment recording through the DAL. Each scenario is built
 * from fresh customers, vendors and addresses made by the helpers in CustomerTests and
 * VendorTests. PlaceOrder always places the same two-line order, passed as comma-separated
 * strings: products 101 and 102 at 45.5 and 30 in quantities 2 and 1, so 91 + 30 = 121. It returns
 * the new order id from the result.
 */
using System;
using System.Data;
using System.Linq;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// The coupon defaults to an empty string, which the tests use for orders placed without
        /// one.
        /// </summary>
        static int PlaceOrder(int customer, int vendor, int address, string coupon = "")
        {
            var ps = manageOrderDal.confirmOrderDal(customer, vendor, "101,102", "45.5,30", "2,1", 121f, 3, coupon, 0f, "COD", "Pending", "Placed", 121f, address, "Self", Db.Connection());
            Assert.Equal(1, ps.status);
            return Convert.ToInt32(ps.dsReturnEntity.Tables[0].Rows[0]["order_id"]);
        }

        /// <summary>
        /// Adds a fresh address for the customer and returns the id from the add call's first
        /// table.
        /// </summary>
        static int NewAddress(int customer) => Convert.ToInt32(UserProfiledll.NewAddressDal(customer, "Home", "1 Hill Rd", "", "", "Pune", "MH", "411001", "India", Db.Connection())
            .dsReturnEntity.Tables[0].Rows[0]["address_id"]);

        [Fact]
        public void CouponGivesItsAmountOnlyWhileActiveInDateAndNotUsedUp()
        {
            string code = Db.Unique("SAVE");
            DateTime now = DateTime.Now;
            // The valid coupon runs from yesterday to ten days ahead; adding the same code again
            // gives 2.
            Assert.Equal(1, AdminProfiledll.AddCoupondal(1, code, "Save 50", 50, 1, "false", now.AddDays(-1), now.AddDays(10), "true", Db.Connection()).status);
            Assert.Equal(2, AdminProfiledll.AddCoupondal(1, code, "Again", 10, 5, "false", now, now.AddDays(1), "true", Db.Connection()).status);
            string expired = Db.Unique("OLD"), inactive = Db.Unique("OFF");
            // Each of these differs from the valid coupon in one way only: the first ended
            // yesterday, the second has "false" as its last argument. Each thus isolates one
            // reason for status 0, and their add statuses are not checked.
            AdminProfiledll.AddCoupondal(1, expired, "Old", 20, 5, "false", now.AddDays(-10), now.AddDays(-1), "true", Db.Connection());
            AdminProfiledll.AddCoupondal(1, inactive, "Off", 20, 5, "false", now.AddDays(-1), now.AddDays(10), "false", Db.Connection());

            var (_, customer) = CustomerTests.NewCustomer();
            var (_, other) = CustomerTests.NewCustomer();
            var value = manageOrderDal.GetCouponAmountdal(code, customer, Db.Connection());
            Assert.Equal(1, value.status);
            Assert.Equal(50m, value.dsReturnEntity.Tables[0].Rows[0]["amount"]);
            Assert.Equal(0, manageOrderDal.GetCouponAmountdal(expired, customer, Db.Connection()).status);
            Assert.Equal(0, manageOrderDal.GetCouponAmountdal(inactive, customer, Db.Connection()).status);
            Assert.Equal(0, manageOrderDal.GetCouponAmountdal(Db.Unique("NONE"), customer, Db.Connection()).status);

            var (_, vendor) = VendorTests.NewActiveVendor();
            PlaceOrder(customer, vendor, NewAddress(customer), code);
            // After one order with the code, the same customer gets 0 and no rows, while the other
            // customer still gets 1.
            var usedUp = manageOrderDal.GetCouponAmountdal(code, customer, Db.Connection());
            Assert.Equal(0, usedUp.status);
            Assert.Empty(usedUp.dsReturnEntity.Tables[0].Rows);
            Assert.Equal(1, manageOrderDal.GetCouponAmountdal(code, other, Db.Connection()).status);
        }

        [Fact]
        public void PlacedOrderIsConfirmedOnceAndListedForBothSides()
        {
            var (_, customer) = CustomerTests.NewCustomer();
            var (_, vendor) = VendorTests.NewActiveVendor();
            // FinalOrderDal gives 0 before any order, 1 for the first confirmation and 0 again
            // afterwards, so an order is confirmed only once.
            Assert.Equal(0, manageOrderDal.FinalOrderDal(customer, Db.Connection()).status);
            int order = PlaceOrder(customer, vendor, NewAddress(customer));
            Assert.Equal(1, manageOrderDal.FinalOrderDal(customer, Db.Connection()).status);
            Assert.Equal(0, manageOrderDal.FinalOrderDal(customer, Db.Connection()).status);

            var mine = ManageProductdll.showordertoCustomerdal(customer, Db.Connection());
            Assert.Equal(1, mine.status);
            DataRow row = mine.dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(order, row["order_id"]);
            Assert.True((bool)row["is_confirmed"]);
            // cart_amount is expected as a double and selling_price as a decimal. 121d and 45.5m
            // must match those boxed types exactly for Assert.Equal to pass.
            Assert.Equal(121d, row["cart_amount"]);
            var lines = mine.dsReturnEntity.Tables[1].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(new[] { 101, 102 }, lines.Select(r => (int)r["product_id"]));
            Assert.Equal(new[] { 45.5m, 30m }, lines.Select(r => (decimal)r["selling_price"]));
            Assert.Equal(new[] { 2, 1 }, lines.Select(r => (int)r["quantity"]));

            var theirs = ManageProductdll.showordertoVendordal(vendor, Db.Connection());
            Assert.Equal(1, theirs.status);
            Assert.Equal(order, theirs.dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Single()["order_id"]);
            // The vendor sees the same order and both of its lines.
            Assert.Equal(2, theirs.dsReturnEntity.Tables[1].Rows.Count);
            Assert.Equal(0, ManageProductdll.showordertoVendordal(-1, Db.Connection()).status);
        }

        [Fact]
        public void SuccessfulPaymentMarksTheLatestOrderPaid()
        {
            var (email, customer) = CustomerTests.NewCustomer();
            var (_, vendor) = VendorTests.NewActiveVendor();
            int address = NewAddress(customer);
            int first = PlaceOrder(customer, vendor, address);
            // Two orders for one customer; GetMaxTransaction must name the later one.
            int latest = PlaceOrder(customer, vendor, address);
            var trans = manageOrderDal.GetMaxTransaction(customer, Db.Connection());
            Assert.Equal(1, trans.status);
            Assert.Equal(latest, trans.dsReturnEntity.Tables[0].Rows[0]["order_id"]);

            // The first order gets a failed payment and the latest a successful one. Only the
            // latest turns Paid; the first keeps the "Pending" that PlaceOrder passed.
            Assert.Equal(1, manageOrderDal.SaveTransactionDal(first.ToString(), "MMP1", "121.00", "HDFC", "B1", "4111", "14/12/2026", customer, "Asha", email, "9876543210", address, "failed", Db.Connection()).status);
            Assert.Equal(1, manageOrderDal.SaveTransactionDal(latest.ToString(), "MMP2", "121.00", "HDFC", "B2", "4111", "14/12/2026", customer, "Asha", email, "9876543210", address, "success", Db.Connection()).status);
            var orders = ManageProductdll.showordertoCustomerdal(customer, Db.Connection()).dsReturnEntity.Tables[0].Rows.Cast<DataRow>();
            Assert.Equal("Paid", orders.Single(r => (int)r["order_id"] == latest)["payment_status"]);
            Assert.Equal("Pending", orders.Single(r => (int)r["order_id"] == first)["payment_status"]);
        }
    }
}
