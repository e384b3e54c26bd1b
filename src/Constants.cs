/*
 * Collects the stored procedure names that the data access layer passes to SqlCommand, one string
 * field per operation. Blank lines group the fields into areas such as customers, vendors,
 * categories, plans, products, orders and payments. Callers create an instance and read a field,
 * as ManageCategorydll does for each procedure it runs.
 */
namespace GroceryStoredal
{
    /// <summary>
    /// The class has no access modifier, so it is internal and visible only inside this assembly.
    /// The names are public instance fields rather than const, so each use needs a new Constants(),
    /// and every method in ManageCategorydll creates one per call.
    /// </summary>
    class Constants
    {
        /// <summary>
        /// Each value is used verbatim as command text with CommandType.StoredProcedure, so it must
        /// match a procedure name on the server exactly. Field names and procedure names differ in
        /// places, for example RetreiveCustomerProfile holds sp_find_CustomerDetails, so search by
        /// field name when changing one.
        /// </summary>
        public string insertUserProfile = "sp_InsertUserProfile";
        public string VerifyUserProfile = "sp_VerifyUserProfile";
        public string UpdatePassword = "sp_UserChangePassword";
        public string VerifyUserEmail = "sp_VerifyUserEmailID";
        public string RetreiveCustomerProfile = "sp_find_CustomerDetails";
        public string UpdateCustomerProfile = "sp_UpdateCustomerProfile";
        public string AddMultipleAddress = "sp_Add_Multiple_Address";
        public string UpdateMultipleAddress = "sp_Update_Multiple_Address";
        public string DeleteCustMultipleAddress = "sp_Delete_Multiple_Address";

        public string insertVendorProfile = "sp_InsertVendorProfile";
        public string VerifyVendorProfile = "sp_VerifyVendorProfile";
        public string activateVendorProfile = "sp_ActivateVendorProfile";
        public string UpdateVendorProfile = "sp_UpdateVendorProfile";
        public string RetreiveVendorProfile = "sp_Retrieve_VendorProfileDetails";
        public string VerifyVendorEmail = "sp_VerifyVendorEmailID";
        public string ManageVendorProduct = "sp_Manage_Vendor_Product";
        public string UpdateVendorProduct = "sp_Update_Vendor_Product";

        public string VerifyAdminProfile = "sp_VerifyAdminProfile";

        /// <summary>
        /// ManageCategorydll.addCategorydal, addSubCategorydal and addSubSubCategorydal read these
        /// three fields, one for each level of the category tree.
        /// </summary>
        public string AddCategory = "sp_Add_Update_Pro_Category";
        public string AddSubCategory = "sp_Add_Sub_Category";
        public string AddSubSubCategory = "sp_Add_SubSub_Category";

        public string findHomeCategory = "sp_Find_Product_Category";

        public string findChildCategory = "sp_Find_SubProduct_Category";

        public string InsertNewProduct = "sp_InsertNewProduct";

        public string CreateCoupon = "sp_Create_Coupon";
        public string ContactUs = "sp_ContactUs";
        public string tellaFriend = "sp_Tell_A_Friend";

        /// <summary>
        /// Read by ManageCategorydll.loadVariantValueDal.
        /// </summary>
        public string VariantValue = "sp_Find_Variant_Unit";

        /// <summary>
        /// UpdatePlan and DeletePlan are read by ManageCategorydll.UpdatePlandal and DeletePlandll.
        /// </summary>
        public string createPlan = "sp_Create_Plan";
        public string UpdatePlan = "sp_Update_Plan";
        public string DeletePlan = "sp_Delete_Plan";
        public string verifySubscription = "sp_Verify_Subscription";
        public string ApplySubscription = "sp_InsertVendor_Subscription";

        public string UpdateVendorSubscription = "sp_UpdateVendor_Subscription";
        public string ApplyCouponValue = "sp_Get_Coupon_Value";

        public string findSubCategoryEdit = "sp_Find_SubProduct_CategoryEdit";
        /// <summary>
        /// This value ends with a space after the procedure name, and findChildCategorydal passes
        /// it to SqlCommand unchanged.
        /// </summary>
        public string findChildallCategory = "sp_Find_Child_Category ";

        public string GVbindSubSubCategory = "sp_Find_SubSub_CategoryDetails";
        
        /// <summary>
        /// The update and delete pairs for the three category levels are read by the matching
        /// Update and Delete methods in ManageCategorydll.
        /// </summary>
        public string updateMasterCategory = "sp_Update_Pro_Category";
        public string DeleteMasterCategory = "sp_Delete_Pro_Category";

        public string updateSubCategory = "sp_Update_SubPro_Category";
        public string DeleteSubProCategory = "sp_Delete_SubPro_Category";

        public string updateSubSubCategory = "sp_Update_SubSubPro_Category";
        public string DeleteSubSubProCategory = "sp_Delete_SubSubPro_Category";

        public string loadProductbyCat = "sp_Find_ProductByCategory";
        public string loadProductbyPrice = "sp_load_ProductByPrice";
        public string loadProductbyBrandName = "sp_Find_ProductByManufacturer";
        public string loadProductbyPincode = "sp_Find_ProductByPincode";
        public string FindSingleProduct = "sp_Find_SingleProductDetails";
        public string FindPincode = "sp_Find_Pincode";
        public string searchproduct = "sp_Search_TellaVan";
        public string FindAllProduct = "sp_ManageProductAdmin";

        public string FindAll_VendorProduct = "sp_FindProduct_Category_Vendor";
        public string showordertovendor = "sp_ShowVendorOrder";
        public string showordertoCustomer = "sp_Show_CustomerOrder";
        public string AddproductbyVendor = "sp_AddProductByVendor";

        public string UpdateProductDetails = "sp_Update_ProductDetails";
        public string CreateFirstOrder = "sp_InsertCustomerOrder";
        public string ConfirmOrder = "sp_Confirm_CustomerOrder";

        public string getAddress = "sp_Find_CustomerAddress_ById";

        public string CreateBasketOffer = "sp_CreateBasketOffer";
        public string FindBasketOffer = "sp_FindBasketBy_ID";

        public string RecoverCustomerPassword = "sp_Recover_Customer_Password";
        public string GetTransId = "sp_GetTransId";
        public string SaveTranstoDB = "sp_SavePaymentDetails";

    }
}
