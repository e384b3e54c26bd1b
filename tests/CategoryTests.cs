/*
 * Exercises the three-level category tree through the DAL: categories, sub-categories under a
 * category and sub-sub-categories under both. NewTree builds a fresh branch under a unique name
 * and recovers each new id by finding that name in the matching find call. The tests expect status
 * 1 for success, 2 for a name already present at the same level, and 0 when a find, update or
 * delete matches nothing.
 */
using System;
using System.Data;
using System.Linq;
using GroceryStoredal;
using Xunit;

namespace GroceryStoredal.Tests
{
    public class CategoryTests
    {
        /// <summary>
        /// Returns the id of the one row whose name column equals name. Single throws when the name
        /// is missing or repeated, so a lost or doubled add fails the test here.
        /// </summary>
        static int IdOf(DataTable table, string nameColumn, string name, string idColumn) =>
            Convert.ToInt32(table.Rows.Cast<DataRow>().Single(r => (string)r[nameColumn] == name)[idColumn]);

        /// <summary>Adds a category, a sub-category under it and a sub-sub-category under that.</summary>
        internal static (int Cat, int Sub, int SubSub) NewTree()
        {
            string name = Db.Unique("Cat");
            Assert.Equal(1, ManageCategorydll.addCategorydal(name, true, Db.Connection()).status);
            // The add's result is checked only for its status, so the new id comes from the find
            // result, looked up by the unique name.
            int cat = IdOf(ManageCategorydll.findproductCategorydal(1, Db.Connection()).dsReturnEntity.Tables[0], "cat_name", name, "cat_id");
            Assert.Equal(1, ManageCategorydll.addSubCategorydal(cat, name + " sub", true, Db.Connection()).status);
            int sub = IdOf(ManageCategorydll.findSubproductCategorydal(cat, Db.Connection()).dsReturnEntity.Tables[0], "sub_cat_name", name + " sub", "sub_cat_id");
            Assert.Equal(1, ManageCategorydll.addSubSubCategorydal(cat, sub, name + " subsub", true, Db.Connection()).status);
            int subSub = IdOf(ManageCategorydll.findChildCategorydal(cat, sub, Db.Connection()).dsReturnEntity.Tables[0], "sub_sub_cat_name", name + " subsub", "sub_sub_cat_id");
            return (cat, sub, subSub);
        }

        [Fact]
        public void ANameThatStandsAtTheSamePlaceGivesTwoAndTheTopLevelTakesTheNewFlag()
        {
            string name = Db.Unique("Fruit");
            Assert.Equal(1, ManageCategorydll.addCategorydal(name, true, Db.Connection()).status);
            // The second add with the same top-level name gives 2, yet the test expects the stored
            // row to carry this call's false flag, not the first call's true.
            Assert.Equal(2, ManageCategorydll.addCategorydal(name, false, Db.Connection()).status);
            var top = ManageCategorydll.findproductCategorydal(1, Db.Connection()).dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Where(r => (string)r["cat_name"] == name);
            Assert.False((bool)top.Single()["is_active"]);
            int cat = IdOf(ManageCategorydll.findproductCategorydal(1, Db.Connection()).dsReturnEntity.Tables[0], "cat_name", name, "cat_id");

            // Citrus and Lemons need no unique suffix: they sit under a category this test just
            // made, so a duplicate can only come from its own second add.
            Assert.Equal(1, ManageCategorydll.addSubCategorydal(cat, "Citrus", false, Db.Connection()).status);
            Assert.Equal(2, ManageCategorydll.addSubCategorydal(cat, "Citrus", true, Db.Connection()).status);
            int sub = IdOf(ManageCategorydll.findSubproductCategorydal(cat, Db.Connection()).dsReturnEntity.Tables[0], "sub_cat_name", "Citrus", "sub_cat_id");
            Assert.Equal(1, ManageCategorydll.addSubSubCategorydal(cat, sub, "Lemons", true, Db.Connection()).status);
            Assert.Equal(2, ManageCategorydll.addSubSubCategorydal(cat, sub, "Lemons", true, Db.Connection()).status);
            // Exactly one child after the repeated add, so status 2 must not have stored a second
            // row.
            Assert.Single(ManageCategorydll.findChildCategorydal(cat, sub, Db.Connection()).dsReturnEntity.Tables[0].Rows);
        }

        [Fact]
        public void FindCallsReturnOneLevelEachAndZeroWhenNothingIsThere()
        {
            var (cat, sub, subSub) = NewTree();
            var edit = ManageCategorydll.findSubproductCategoryEditdal(cat, sub, Db.Connection());
            Assert.Equal(1, edit.status);
            Assert.Equal(sub, edit.dsReturnEntity.Tables[0].Rows[0]["sub_cat_id"]);
            var details = ManageCategorydll.findSubSubCategorydal(cat, sub, subSub, Db.Connection());
            Assert.Equal(1, details.status);
            Assert.Equal(subSub, details.dsReturnEntity.Tables[0].Rows[0]["sub_sub_cat_id"]);

            // -1 matches no row, so each find gives 0; the sub-category find must also return an
            // empty first table.
            var none = ManageCategorydll.findSubproductCategorydal(-1, Db.Connection());
            Assert.Equal(0, none.status);
            Assert.Empty(none.dsReturnEntity.Tables[0].Rows);
            Assert.Equal(0, ManageCategorydll.findChildCategorydal(cat, -1, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.findSubSubCategorydal(cat, sub, -1, Db.Connection()).status);
        }

        [Fact]
        public void UpdatesAndDeletesAtEachLevelShowInTheFindCalls()
        {
            var (cat, sub, subSub) = NewTree();
            // Updates go from leaf to top, and each is read back through the find for its level.
            Assert.Equal(1, ManageCategorydll.UpdateSubSubCategorydal(1, cat, sub, subSub, "Renamed subsub", "Leaf", false, Db.Connection()).status);
            DataRow leaf = ManageCategorydll.findSubSubCategorydal(cat, sub, subSub, Db.Connection()).dsReturnEntity.Tables[0].Rows[0];
            Assert.Equal("Renamed subsub", leaf["sub_sub_cat_name"]);
            Assert.False((bool)leaf["is_active"]);
            Assert.Equal(1, ManageCategorydll.UpdateSubCategorydal(1, cat, sub, "Renamed sub", "Mid", true, Db.Connection()).status);
            Assert.Equal("Renamed sub", ManageCategorydll.findSubproductCategoryEditdal(cat, sub, Db.Connection()).dsReturnEntity.Tables[0].Rows[0]["sub_cat_name"]);
            string topName = Db.Unique("Renamed");
            Assert.Equal(1, ManageCategorydll.UpdateCategorydal(cat, topName, "Top", true, Db.Connection()).status);
            IdOf(ManageCategorydll.findproductCategorydal(1, Db.Connection()).dsReturnEntity.Tables[0], "cat_name", topName, "cat_id");

            // Deletes also go leaf first, and after each one the find one level up gives 0 because
            // that level has no children left.
            Assert.Equal(1, ManageCategorydll.DeleteSubSubCategorydal(1, cat, sub, subSub, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.findChildCategorydal(cat, sub, Db.Connection()).status);
            Assert.Equal(1, ManageCategorydll.DeleteSubCategorydal(1, cat, sub, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.findSubproductCategorydal(cat, Db.Connection()).status);
            Assert.Equal(1, ManageCategorydll.DeleteCategorydal(cat, 1, Db.Connection()).status);
            // Deleting the same category again, and updating or deleting ids already removed, are
            // all expected to give 0.
            Assert.Equal(0, ManageCategorydll.DeleteCategorydal(cat, 1, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.UpdateCategorydal(cat, "Gone", "Top", true, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.UpdateSubCategorydal(1, cat, sub, "Gone", "Mid", true, Db.Connection()).status);
            Assert.Equal(0, ManageCategorydll.DeleteSubSubCategorydal(1, cat, sub, subSub, Db.Connection()).status);
        }

        [Fact]
        public void VariantUnitsComeFromTheSeededVariants()
        {
            var ps = ManageCategorydll.loadVariantValueDal(1, Db.Connection());
            Assert.Equal(1, ps.status);
            // The units must be exactly kg then g, in that order, for argument 1, and 99 must
            // match nothing.
            Assert.Equal(new[] { "kg", "g" }, ps.dsReturnEntity.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["unit_name"]));
            Assert.Equal(0, ManageCategorydll.loadVariantValueDal(99, Db.Connection()).status);
        }
    }
}
