/*
 * Runs the product and order stored procedures on a SqlConnection that the caller supplies, and
 * keeps no state between calls. Each method builds a SqlCommand of type StoredProcedure, binds its
 * arguments as typed parameters, registers an Int output parameter @status and runs the command.
 * The Excel upload receives its procedure name as CommandText, opens and closes the connection
 * itself, and returns @status as an int. Every other method reads its procedure name from a new
 * Constants instance and fills the result sets into a new ProcStatus's dsReturnEntity through a
 * SqlDataAdapter. Those methods then copy @status into status and set statusmsg to an empty
 * string. Several filters treat 0 as "not given" and send SQL NULL in its place.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Utility;

namespace GroceryStoredal
{
   /// <summary>
   /// The class has no fields, so calls do not depend on each other; only the passed connection is
   /// shared. Every method except UploadProductExceldal leaves opening and closing to
   /// SqlDataAdapter.Fill, which opens a closed connection and closes it again but leaves an
   /// already open one open.
   /// </summary>
   public static class ManageProductdll
    {
            #region "Upload Product by EXCEL"
            public static int UploadProductExceldal(string SheetName, string FilePath, string isHDR, string CommandText, string tablename, SqlConnection conn)
           {


             SqlCommand cmd = new SqlCommand(CommandText, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@SheetName", SqlDbType.VarChar).Value = SheetName;
               cmd.Parameters.Add("@FilePath", SqlDbType.VarChar).Value = FilePath;
               cmd.Parameters.Add("@HDR", SqlDbType.VarChar).Value = isHDR;
               cmd.Parameters.Add("@TableName", SqlDbType.VarChar).Value = tablename;
               // The output parameter must be registered before execution; its Value is filled in
               // only after ExecuteNonQuery returns.
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               // Open throws InvalidOperationException if the caller passes a connection that is
               // already open. The connection is closed again even when ExecuteNonQuery throws.
               conn.Open();
               try
               {
                   cmd.ExecuteNonQuery();
                   // The return value is read inside try, so finally closes the connection after
                   // @status has been read, and the caller gets the connection back closed.
                   return Convert.ToInt16(param.Value);
               }
               finally
               {
                   conn.Close();
               }
           }
            #endregion

             #region"for load all product based on category"
            public static ProcStatus loadProductByCategorydal(int CatId, int SubCatId, int SubSubCatId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               // The instance is created only to read the procedure name from loadProductbyCat.
               Constants ObjCon = new Constants();
               
               SqlCommand cmd = new SqlCommand(ObjCon.loadProductbyCat, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@ProCategId", SqlDbType.Int).Value=CatId;
               if (SubCatId == 0)
               {
                    // DBNull.Value sends an explicit SQL NULL; a C# null assigned to Value would
                    // leave the parameter unsent instead.
                    cmd.Parameters.Add("@ProSubCategId", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@ProSubCategId", SqlDbType.Int).Value = SubCatId;
               }
               if (SubSubCatId == 0)
               {
                   cmd.Parameters.Add("@ProSubSubCategId", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@ProSubSubCategId", SqlDbType.Int).Value = SubSubCatId;
               }
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               // Fill runs the procedure and adds every result set it returns to dsReturnEntity.
               // Output parameters are available only after the data reader is closed, which is
               // why @status is read after Fill and not before.
               adapt.Fill(ret.dsReturnEntity);
               // This is the same conversion that every later method uses: a DBNull @status makes
               // Convert.ToInt16 throw InvalidCastException instead of returning 0.
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
         #endregion

           #region"for load all product by min and max price wise"
           public static ProcStatus loadProductByPricedal(int CatId, int max,int min, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();
               SqlCommand cmd = new SqlCommand(ObjCon.loadProductbyPrice, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@ProCat_Id", SqlDbType.Int).Value = CatId;
               if (min == 0)
               {
                   cmd.Parameters.Add("@Start", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@Start", SqlDbType.Int).Value = min;
               }
               // Each bound is converted separately. With min 100 and max 0, only @Start receives a
               // value.
               if (max == 0)
               {
                   cmd.Parameters.Add("@End", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@End", SqlDbType.Int).Value = max;
               }
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
          #endregion

           #region"for load all product by brand name and min and max price wise"
               public static ProcStatus loadProductByBrandNamedal(int CatId,int subCatId,int subsubCatId,string pin, int max, int min, string brand, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();
               SqlCommand cmd = new SqlCommand(ObjCon.loadProductbyBrandName, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@ProCat_Id", SqlDbType.Int).Value = CatId;
               cmd.Parameters.Add("@SubId", SqlDbType.Int).Value = subCatId;
               cmd.Parameters.Add("@SubSubCatId", SqlDbType.Int).Value = subsubCatId;
               if (min == 0)
               {
                   cmd.Parameters.Add("@Min", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@Min", SqlDbType.Int).Value = min;
               }
               if (max == 0)
               {
                   cmd.Parameters.Add("@Max", SqlDbType.Int).Value =DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@Max", SqlDbType.Int).Value = max;

               }
               cmd.Parameters.Add("@BrandName", SqlDbType.NVarChar).Value = brand;
               cmd.Parameters.Add("@Pincode", SqlDbType.NVarChar).Value = pin;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

             #region"for show single product detail"
           public static ProcStatus showSingleProductDetailsdal(int ProductId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.FindSingleProduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@Product_Id", SqlDbType.Int).Value = ProductId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
         #endregion

           #region"for load all product by category and pincode"
           public static ProcStatus loadProductByPincodeDal(int CatId, int SubCatId, int SubSubCatId, string Pincode, int mini, int maxi, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.loadProductbyPincode, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@ProCategId", SqlDbType.Int).Value = CatId;
               if (SubCatId == 0)
               {
                   cmd.Parameters.Add("@ProSubCategId", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@ProSubCategId", SqlDbType.Int).Value = SubCatId;
               }
               if (SubSubCatId == 0)
               {
                   cmd.Parameters.Add("@ProSubSubCategId", SqlDbType.Int).Value = DBNull.Value;
               }
               else
               {
                   cmd.Parameters.Add("@ProSubSubCategId", SqlDbType.Int).Value = SubSubCatId;
               }
               // @Pincode is declared Int but given a string, so SqlClient converts it when Fill
               // runs the command. "123456" becomes 123456, while non-numeric text fails with a
               // conversion exception before the procedure is called.
               cmd.Parameters.Add("@Pincode", SqlDbType.Int).Value = Pincode;
               cmd.Parameters.Add("@Min", SqlDbType.Int).Value = mini;
               cmd.Parameters.Add("@Max", SqlDbType.Int).Value = maxi;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
         #endregion

             #region"for search product - customer side"
           /// <summary>
           /// The search text and pincode are passed as NVarChar parameters exactly as received,
           /// with no trimming or other change here. Matching is left entirely to the procedure.
           /// </summary>
           public static ProcStatus searchproductdll(string txtsearch, string Pincode, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.searchproduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@word", SqlDbType.NVarChar).Value = txtsearch;
               cmd.Parameters.Add("@Pincode", SqlDbType.NVarChar).Value = Pincode;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

             #region"for find all product by admin - Admin Side"
           /// <summary>
           /// All four filter parameters are NVarChar, and the three category filters arrive as
           /// strings. There is no 0-to-NULL mapping here: the values, including empty strings, go
           /// to the procedure as they are.
           /// </summary>
           public static ProcStatus RetrieveAllProductdal(int adminId,string Pid, string SPId, string SSPId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.FindAllProduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               // The int adminId is bound to an NVarChar parameter, so it is sent as its decimal
               // text; for example, 7 is sent as "7".
               cmd.Parameters.Add("@adminId", SqlDbType.NVarChar).Value = adminId;
               cmd.Parameters.Add("@PCId", SqlDbType.NVarChar).Value = Pid;
               cmd.Parameters.Add("@SPId", SqlDbType.NVarChar).Value = SPId;
               cmd.Parameters.Add("@SSPId", SqlDbType.NVarChar).Value = SSPId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction =ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion
               #region"for find all product by Vendor Id - vendor side"
           /// <summary>
           /// This is the vendor counterpart of RetrieveAllProductdal, but every id is typed Int
           /// and sent unchanged, including 0.
           /// </summary>
           public static ProcStatus RetrieveAllVendorProductdal(int vendorId, int Pid, int SPId, int SSPId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.FindAll_VendorProduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@vendorId", SqlDbType.Int).Value = vendorId;
               cmd.Parameters.Add("@PCId", SqlDbType.Int).Value = Pid;
               cmd.Parameters.Add("@SPId", SqlDbType.Int).Value = SPId;
               cmd.Parameters.Add("@SSPId", SqlDbType.Int).Value = SSPId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

            #region"for Update Product by admin - Admin side"
           public static ProcStatus UpdateAllProductdal(int adminId,int P_Id,string ProName,string Prodesc,string Brand,string Model,
               string MRP,string VariName,string VarUnit,string VarValue,string Url1,string url2,
               string ProStatus, string FeatTitle, string FeatDesc, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.UpdateProductDetails, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@adminId", SqlDbType.Int).Value = adminId;
               cmd.Parameters.Add("@Pid", SqlDbType.Int).Value = P_Id;
	           cmd.Parameters.Add("@Pname", SqlDbType.NVarChar).Value =ProName ;
               cmd.Parameters.Add("@ProductDesc", SqlDbType.NVarChar).Value = Prodesc;
	           cmd.Parameters.Add("@BrandName", SqlDbType.NVarChar).Value = Brand ;
	           cmd.Parameters.Add("@ModelNo", SqlDbType.NVarChar).Value = Model ;
	           // MRP is a string bound to a Float parameter and converted when the command
	           // executes. "249.50" becomes 249.5, and text that is not a number fails before the
	           // procedure runs.
	           cmd.Parameters.Add("@Prise_MRP", SqlDbType.Float).Value = MRP;
               cmd.Parameters.Add("@VarientName", SqlDbType.NVarChar).Value = VariName;
               cmd.Parameters.Add("@VariantUnit", SqlDbType.NVarChar).Value = VarUnit;
               cmd.Parameters.Add("@VarientValue", SqlDbType.NVarChar).Value = VarValue;
               cmd.Parameters.Add("@Image1Url", SqlDbType.NVarChar).Value = Url1;
               cmd.Parameters.Add("@Image2Url", SqlDbType.NVarChar).Value = url2;
               cmd.Parameters.Add("@ProductStatus", SqlDbType.NVarChar).Value = ProStatus;
               cmd.Parameters.Add("@FeaturesTitle1", SqlDbType.NVarChar).Value = FeatTitle;
               cmd.Parameters.Add("@FeaturesDsce", SqlDbType.NVarChar).Value = FeatDesc;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion
            #region"for show order to vendor - vendor side"
           public static ProcStatus showordertoVendordal(int vendorId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.showordertovendor, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

            #region"for show order to Customer - Customer side"
           public static ProcStatus showordertoCustomerdal(int custid, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.showordertoCustomer, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@CustId", SqlDbType.Int).Value = custid;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion
           #region"for add product by vendor"
           /// <summary>
           /// Mrp, discount, sellingprice and groupId are bound as NVarChar strings. This method
           /// does no arithmetic or consistency check between the three price values; they reach
           /// the procedure exactly as passed.
           /// </summary>
           public static ProcStatus addProductByVendordal(int vendorId,int ProductId,string Productname,string Mrp,string discount,string sellingprice,string groupId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.AddproductbyVendor, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorId;
               cmd.Parameters.Add("@ProductId", SqlDbType.Int).Value = ProductId;
               cmd.Parameters.Add("@ProductName", SqlDbType.NVarChar).Value = Productname;
               cmd.Parameters.Add("@Mrp", SqlDbType.NVarChar).Value = Mrp;
               cmd.Parameters.Add("@discount", SqlDbType.NVarChar).Value = discount;
               cmd.Parameters.Add("@sellingprice", SqlDbType.NVarChar).Value = sellingprice;
               cmd.Parameters.Add("@GroupId", SqlDbType.NVarChar).Value = groupId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

            #region"for Find All Perticular Vendor Product - Vendor side"
           public static ProcStatus ManageVendorProductdal(int vendorId, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.ManageVendorProduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@VId", SqlDbType.Int).Value = vendorId;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }
           #endregion

            #region"for Update Product by Vendor - Vendor side"
           /// <summary>
           /// sellingPrice and discount are strings bound to Money parameters, so they are
           /// converted when Fill executes the command. "120.50" becomes 120.50, while non-numeric
           /// text throws before the procedure is called. The comment text goes unchanged as
           /// NVarChar.
           /// </summary>
           public static ProcStatus UpdateVendorProductdal(int vendorId,int ProductId,string sellingPrice, string discount, string commnt, SqlConnection conn)
           {
               ProcStatus ret = new ProcStatus();
               Constants ObjCon = new Constants();

               SqlCommand cmd = new SqlCommand(ObjCon.UpdateVendorProduct, conn);
               cmd.CommandType = CommandType.StoredProcedure;
               cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorId;
               cmd.Parameters.Add("@Pid", SqlDbType.Int).Value = ProductId;
               cmd.Parameters.Add("@SellingPrice", SqlDbType.Money).Value = sellingPrice;
               cmd.Parameters.Add("@discount", SqlDbType.Money).Value = discount;
               cmd.Parameters.Add("@Comment", SqlDbType.NVarChar).Value = commnt;
               SqlParameter param = cmd.Parameters.Add("@status", SqlDbType.Int);
               param.Direction = ParameterDirection.Output;
               SqlDataAdapter adapt = new SqlDataAdapter();
               adapt.SelectCommand = cmd;
               adapt.Fill(ret.dsReturnEntity);
               ret.status = Convert.ToInt16(param.Value);
               ret.statusmsg = string.Empty;
               return ret;
           }

           
           #endregion
   }
}
