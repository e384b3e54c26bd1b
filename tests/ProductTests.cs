/*
 * Checks the product catalogue calls: admin insert and update, Excel import, browsing by category,
 * price, pincode, brand and search text, and vendors' own offers. Each test builds a fresh
 * category tree with CategoryTests.NewTree and, where needed, a vendor at a random pincode, so
 * results can be asserted by exact product names. NewProduct adds a product and recovers its id,
 * Names turns the first result table into a name array, and NewPincode draws a six-digit code.
 * Status 0 marks an empty result and 2 a duplicate vendor offer.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class ProductTests
    {
        /// <summary>Adds a product through the admin call and returns its id.</summary>
        internal static int NewProduct(int cat, int sub, int subSub, string name, string brand, string mrp, bool visible = true)
        {
            // InsertNewProductDal returns a plain int rather than a ProcStatus, so 1 is compared
            // directly.
            Assert.Equal(1, GstoreDal.InsertNewProductDal(cat, sub, subSub, name, name + " description", "img.png", brand, "M1", mrp, "", "Fresh", "6 months", "Weight", "1", "kg", visible, "Organic", 1, Db.Connection()));
            // The insert gives back no id, so the product is found by listing the category and
            // picking the row with this name. Single fails the test if the name occurs twice in
            // that category.
            return Convert.ToInt32(ManageProductdll.RetrieveAllProductdal(1, cat.ToString(), "", "", Db.Connection()).dsReturnEntity.Tables[0]
                .Rows.Cast<DataRow>().Single(r => (string)r["product_name"] == name)["product_id"]);
        }

        static string[] Names(Utility.ProcStatus ps) =>
            ps.dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["product_name"]).ToArray();

        /// <summary>
        /// Random.Next excludes its upper bound, so codes run from 100000 to 999998.
        /// </summary>
        static string NewPincode() => new Random().Next(100000, 999999).ToString();

        [Fact]
        public void AdminUpdateShowsInTheProductList()
        {
            var (cat, sub, subSub) = CategoryTests.NewTree();
            int id = NewProduct(cat, sub, subSub, "Wheat Flour", "Aashirvaad", "250.50");
            Assert.Equal(1, ManageProductdll.UpdateAllProductdal(1, id, "Whole Wheat Flour", "Stone ground", "Aashirvaad", "M2", "260.75", "Weight", "kg", "5", "a.png", "b.png", "Active", "Organic", "No additives", Db.Connection()).status);
            var list = ManageProductdll.RetrieveAllProductdal(1, cat.ToString(), sub.ToString(), "", Db.Connection());
            Assert.Equal(1, list.status);
            DataRow row = list.dsReturnEntity.Tables[0].Rows[0];
            Assert.Equal("Whole Wheat Flour", row["product_name"]);
            Assert.Equal(260.75m, row["mrp"]);
            // A sub-category id offset by 1000 from the new tree's id is expected to return status
            // 0.
            Assert.Equal(0, ManageProductdll.RetrieveAllProductdal(1, cat.ToString(), (sub + 1000).ToString(), "", Db.Connection()).status);
            Assert.Equal(0, ManageProductdll.UpdateAllProductdal(1, -1, "x", "x", "x", "x", "1", "x", "x", "x", "x", "x", "x", "x", "x", Db.Connection()).status);
        }

        [Fact]
        public void ExcelUploadImportsTheNamedSheetAndCountsTheRows()
        {
            // The fixture workbook is copied to a uniquely named temp file, so deleting it
            // afterwards leaves the copy under data untouched.
            string workbook = Path.Combine(Path.GetTempPath(), Db.Unique("products") + ".xlsx");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "products.xlsx"), workbook);
            // The call takes the sheet name, file path, a YES/NO flag, a procedure name and a
            // table name, and returns a row count. The same sheet yields 2 with YES and 3 with NO.
            Assert.Equal(2, ManageProductdll.UploadProductExceldal("Products", workbook, "YES", "sp_Import_Xlsx", "product_upload", Db.Connection()));
            Assert.Equal(3, ManageProductdll.UploadProductExceldal("Products", workbook, "NO", "sp_Import_Xlsx", "product_upload", Db.Connection()));
            File.Delete(workbook);
            // With the file deleted, the missing workbook surfaces as a SqlException from the
            // database call.
            Assert.Throws<System.Data.SqlClient.SqlException>(() => ManageProductdll.UploadProductExceldal("Products", workbook, "YES", "sp_Import_Xlsx", "product_upload", Db.Connection()));
        }

        [Fact]
        public void BrowsingByCategoryShowsVisibleProductsAndAZeroSubMeansAny()
        {
            var (cat, sub, subSub) = CategoryTests.NewTree();
            NewProduct(cat, sub, subSub, "Basmati Rice", "IndiaGate", "450");
            NewProduct(cat, sub, subSub, "Hidden Rice", "IndiaGate", "400", visible: false);
            // Zero sub and sub-sub ids widen the search to the whole category. The product added
            // with visible set to false never appears.
            Assert.Equal(new[] { "Basmati Rice" }, Names(ManageProductdll.loadProductByCategorydal(cat, 0, 0, Db.Connection())));
            Assert.Equal(new[] { "Basmati Rice" }, Names(ManageProductdll.loadProductByCategorydal(cat, sub, subSub, Db.Connection())));
            var none = ManageProductdll.loadProductByCategorydal(cat, sub + 1000, 0, Db.Connection());
            Assert.Equal(0, none.status);
            Assert.Empty(none.dsReturnEntity.Tables[0].Rows);
        }

        [Fact]
        public void PriceBoundsKeepTheirSides()
        {
            var (cat, sub, subSub) = CategoryTests.NewTree();
            NewProduct(cat, sub, subSub, "Cheap Salt", "Tata", "50");
            NewProduct(cat, sub, subSub, "Dear Saffron", "Tata", "150");
            // Worked through the products priced 50 and 150. Upper bound 100 with lower 0 keeps
            // only 50, lower 100 with upper 0 keeps only 150, and 40 to 60 keeps 50, so a zero
            // bound leaves that side open. Bounds 10 to 40 match nothing and give status 0.
            Assert.Equal(new[] { "Cheap Salt" }, Names(ManageProductdll.loadProductByPricedal(cat, 100, 0, Db.Connection())));
            Assert.Equal(new[] { "Dear Saffron" }, Names(ManageProductdll.loadProductByPricedal(cat, 0, 100, Db.Connection())));
            Assert.Equal(new[] { "Cheap Salt" }, Names(ManageProductdll.loadProductByPricedal(cat, 60, 40, Db.Connection())));
            Assert.Equal(0, ManageProductdll.loadProductByPricedal(cat, 40, 10, Db.Connection()).status);
        }

        [Fact]
        public void CustomersFindWhatVendorsAtTheirPincodeOffer()
        {
            var (cat, sub, subSub) = CategoryTests.NewTree();
            string pin = NewPincode();
            var (_, vendor) = VendorTests.NewActiveVendor(pin);
            int tea = NewProduct(cat, sub, subSub, "Assam Tea", "Tetley", "300");
            NewProduct(cat, sub, subSub, "Darjeeling Tea", "Lipton", "500");
            // The vendor offers only the first tea, so pincode and search results should hold it
            // alone. It is listed at the vendor's selling price of 280, not the 300 MRP.
            Assert.Equal(1, ManageProductdll.addProductByVendordal(vendor, tea, "Assam Tea", "300", "20", "280", "G1", Db.Connection()).status);

            var byPin = ManageProductdll.loadProductByPincodeDal(cat, 0, 0, pin, 0, 0, Db.Connection());
            Assert.Equal(new[] { "Assam Tea" }, Names(byPin));
            Assert.Equal(280m, byPin.dsReturnEntity.Tables[0].Rows[0]["selling_price"]);
            // A 250 in the last price argument excludes the 280 offer, and a fresh random pincode
            // has no vendors.
            Assert.Equal(0, ManageProductdll.loadProductByPincodeDal(cat, 0, 0, pin, 0, 250, Db.Connection()).status);
            Assert.Equal(0, ManageProductdll.loadProductByPincodeDal(cat, 0, 0, NewPincode(), 0, 0, Db.Connection()).status);

            // Search matches the product name or the brand regardless of case. The unoffered
            // product is not returned even when searched by its own name.
            Assert.Equal(new[] { "Assam Tea" }, Names(ManageProductdll.searchproductdll("assam", pin, Db.Connection())));
            Assert.Equal(new[] { "Assam Tea" }, Names(ManageProductdll.searchproductdll("TETLEY", pin, Db.Connection())));
            Assert.Equal(0, ManageProductdll.searchproductdll("Darjeeling", pin, Db.Connection()).status);

            Assert.Equal(new[] { "Assam Tea" }, Names(ManageProductdll.loadProductByBrandNamedal(cat, 0, 0, pin, 0, 0, "Tetley", Db.Connection())));
            // With a null pincode and the exact sub-categories, brand lookup returns a product no
            // vendor offers. With the pincode set, the same brand finds nothing.
            Assert.Equal(new[] { "Darjeeling Tea" }, Names(ManageProductdll.loadProductByBrandNamedal(cat, sub, subSub, null, 0, 0, "Lipton", Db.Connection())));
            Assert.Equal(0, ManageProductdll.loadProductByBrandNamedal(cat, 0, 0, pin, 0, 0, "Lipton", Db.Connection()).status);

            var single = ManageProductdll.showSingleProductDetailsdal(tea, Db.Connection());
            Assert.Equal(1, single.status);
            Assert.Equal(new[] { "Assam Tea" }, Names(single));
        }

        [Fact]
        public void PincodeLookUpFindsTheVendorsServingIt()
        {
            string pin = NewPincode();
            var (_, vendor) = VendorTests.NewActiveVendor(pin);
            var ps = GstoreDal.FindPincodedal(pin, Db.Connection());
            Assert.Equal(1, ps.status);
            // The vendor is found because NewActiveVendor wrote this pincode into the vendor's
            // profile.
            Assert.Equal(vendor, ps.dsReturnEntity.Tables[0].Rows[0]["vendor_id"]);
            Assert.Equal(0, GstoreDal.FindPincodedal(NewPincode(), Db.Connection()).status);
        }

        [Fact]
        public void VendorOffersAProductOnceAndUpdatesItsPrice()
        {
            var (cat, sub, subSub) = CategoryTests.NewTree();
            var (_, vendor) = VendorTests.NewActiveVendor();
            int oil = NewProduct(cat, sub, subSub, "Mustard Oil", "Fortune", "200");
            NewProduct(cat, sub, subSub, "Sunflower Oil", "Fortune", "180");
            Assert.Equal(1, ManageProductdll.addProductByVendordal(vendor, oil, "Mustard Oil", "200", "10", "190", "G1", Db.Connection()).status);
            // Offering the same product again is refused with 2. The price is then changed with
            // UpdateVendorProductdal.
            Assert.Equal(2, ManageProductdll.addProductByVendordal(vendor, oil, "Mustard Oil", "200", "0", "200", "G1", Db.Connection()).status);
            Assert.Equal(1, ManageProductdll.UpdateVendorProductdal(vendor, oil, "185.50", "14.50", "Festive offer", Db.Connection()).status);
            Assert.Equal(0, ManageProductdll.UpdateVendorProductdal(vendor, -1, "1", "0", "", Db.Connection()).status);

            var offers = ManageProductdll.ManageVendorProductdal(vendor, Db.Connection());
            Assert.Equal(1, offers.status);
            DataRow offer = offers.dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(185.50m, offer["selling_price"]);
            Assert.Equal("Festive offer", offer["vendor_comment"]);

            // The vendor catalogue lists both products in the category, offered or not. The
            // product the vendor has not offered carries DBNull in selling_price.
            var catalogue = ManageProductdll.RetrieveAllVendorProductdal(vendor, cat, 0, 0, Db.Connection()).dsReturnEntity.Tables[0].Rows.Cast<DataRow>();
            Assert.Equal(2, catalogue.Count());
            Assert.Equal(185.50m, catalogue.Single(r => (string)r["product_name"] == "Mustard Oil")["selling_price"]);
            Assert.Equal(DBNull.Value, catalogue.Single(r => (string)r["product_name"] == "Sunflower Oil")["selling_price"]);
        }
    }
}
