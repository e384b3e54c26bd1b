/*
 * Runs stored procedures for a three-level category tree, subscription plans and variant units,
 * one static method per procedure. Each method creates a Constants instance to look up the
 * procedure name and builds a SqlCommand on the caller's connection. It then adds typed inputs
 * plus an integer @status output and runs the command through SqlDataAdapter.Fill, so result sets
 * land in a new ProcStatus. After Fill, @status is copied into ProcStatus.status as a short. Calls
 * share no state, nothing here disposes the connection, and no method catches exceptions, so
 * database errors reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Utility;

namespace GroceryStoredal
{
    /// <summary>
    /// Callers pass the SqlConnection. SqlDataAdapter.Fill opens a closed connection for the call
    /// and closes it afterwards, but it leaves an already open connection open, so the caller
    /// decides the connection's lifetime.
    /// </summary>
    public static class ManageCategorydll
    {
        public static ProcStatus addCategorydal(string categoryname, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.AddCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@Catname", SqlDbType.VarChar)).Value = categoryname;
            // AddWithValue receives the SqlDbType enum as its value argument. The .Value
            // assignment on the same line replaces that value with IsActive, so the boolean is
            // what gets sent.
            sqlCmd.Parameters.AddWithValue("@cat_Status", SqlDbType.Bit).Value = IsActive;
            // Declared Output, so the procedure writes it and the code only reads it back. Its
            // name must match the procedure's own parameter name.
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            // @status is read only after Fill returns, because output parameters are filled in
            // once the data reader has closed. If the procedure leaves it NULL, Convert.ToInt16
            // throws on DBNull. A value outside the short range (-32768 to 32767) throws
            // OverflowException.
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        /// <summary>
        /// Adds a category under the parent given by ParentCatId, using the same command pattern as
        /// addCategorydal.
        /// </summary>
        public static ProcStatus addSubCategorydal(int ParentCatId, string Subcategoryname, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.AddSubCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@ParCatId", SqlDbType.Int)).Value = ParentCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatname", SqlDbType.NVarChar)).Value = Subcategoryname;
            sqlCmd.Parameters.AddWithValue("@cat_Status", SqlDbType.Bit).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity);
            // Unlike most methods here, statusmsg is not assigned, so it keeps whatever value the
            // new ProcStatus starts with.
            ret.status = Convert.ToInt16(outputStatusParam.Value);

            return ret;
        }
        /// <summary>
        /// Adds a third-level category. CatId and SubCatId identify the top-level and second-level
        /// parents it sits under.
        /// </summary>
        public static ProcStatus addSubSubCategorydal(int CatId, int SubCatId, string SubSubcategoryname, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.AddSubSubCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@CatId", SqlDbType.Int)).Value = CatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatId", SqlDbType.Int)).Value = SubCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubSubCatname", SqlDbType.VarChar)).Value = SubSubcategoryname;
            sqlCmd.Parameters.AddWithValue("@cat_Status", SqlDbType.Bit).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus findproductCategorydal(int adminId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.findHomeCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.Int)).Value = adminId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;

            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity);
            // A procedure that returns rows but never assigns @status leaves the output as DBNull.
            // This branch then yields status 0 instead of letting Convert.ToInt16 throw.
            if (outputStatusParam.Value == System.DBNull.Value)
            {
                ret.status = 0; ret.statusmsg = string.Empty;
                return ret;
            }
            else
            {
                ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
                return ret;
            }
        }
        public static ProcStatus findSubproductCategorydal(int ProductCatId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.findChildCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@ProCategId", SqlDbType.Int)).Value = ProductCatId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;

            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity);
            if (outputStatusParam.Value == System.DBNull.Value)
            {
                ret.status = 0; ret.statusmsg = string.Empty;
                return ret;
            }
            else
            {
                ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
                return ret;
            }
        }
        public static ProcStatus findSubproductCategoryEditdal(int ProductCatId, int SubProductCatId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.findSubCategoryEdit, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@ProCategId", SqlDbType.Int)).Value = ProductCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubProCategId", SqlDbType.Int)).Value = SubProductCatId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;

            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity);
            if (outputStatusParam.Value == System.DBNull.Value)
            {
                ret.status = 0; ret.statusmsg = string.Empty;
                return ret;
            }
            else
            {
                ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
                return ret;
            }
        }
        public static ProcStatus findChildCategorydal(int ProductCatId, int ProductSubCategoryId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.findChildallCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@ProCategId", SqlDbType.Int)).Value = ProductCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@ProSubCategId", SqlDbType.Int)).Value = ProductSubCategoryId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus findSubSubCategorydal(int ProductCatId, int ProductSubCategoryId, int ProductSubSubCategoryId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.GVbindSubSubCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@ProCategId", SqlDbType.Int)).Value = ProductCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@ProSubCategId", SqlDbType.Int)).Value = ProductSubCategoryId;
            sqlCmd.Parameters.Add(new SqlParameter("@ProSubSubCategId", SqlDbType.Int)).Value = ProductSubSubCategoryId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;

            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity);
            ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        /// <summary>
        /// Updates the name, type and status of the top-level category catId.
        /// </summary>
        public static ProcStatus UpdateCategorydal(int catId, string categoryname, string CatType, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.updateMasterCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            // catId is an int but the parameter is declared BigInt. The value widens without loss,
            // for example 42 is sent as 42.
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            sqlCmd.Parameters.Add(new SqlParameter("@Catname", SqlDbType.NVarChar)).Value = categoryname;
            sqlCmd.Parameters.Add(new SqlParameter("@CatType", SqlDbType.NVarChar)).Value = CatType;
            sqlCmd.Parameters.AddWithValue("@cat_Status", SqlDbType.Bit).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        /// <summary>
        /// Deletes the top-level category catId for adminId.
        /// </summary>
        public static ProcStatus DeleteCategorydal(int catId, int adminId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.DeleteMasterCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            // @adminId is declared NVarChar while the argument is an int, so the value is sent as
            // text, for example 7 goes to the server as "7".
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.NVarChar)).Value = adminId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus UpdateSubCategorydal(int adminid, int catId, int SubCatId, string categoryname, string CatType, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.updateSubCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.Int)).Value = adminid;
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubPCat_Id", SqlDbType.BigInt)).Value = SubCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatname", SqlDbType.NVarChar)).Value = categoryname;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatType", SqlDbType.NVarChar)).Value = CatType;
            // As in addCategorydal, the enum passed to AddWithValue is replaced by IsActive on the
            // same line.
            sqlCmd.Parameters.AddWithValue("@Subcat_Status", SqlDbType.Bit).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus DeleteSubCategorydal(int adminId, int catId, int SubCatId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.DeleteSubProCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            // @adminId is declared NVarChar, so the int adminId is sent as its text form.
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.NVarChar)).Value = adminId;
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatId", SqlDbType.BigInt)).Value = SubCatId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }





        /// <summary>
        /// Updates subscription plan PId. Commission, validity, amount and active flag all arrive
        /// as strings and go to the procedure as NVarChar text. Nothing here parses or checks them,
        /// so any format rules live in the procedure.
        /// </summary>
        public static ProcStatus UpdatePlandal(int PId, string planName, string Pcommission, string validTill, string PlanAmount, string IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.UpdatePlan, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@Pid", SqlDbType.BigInt)).Value = PId;
            sqlCmd.Parameters.Add(new SqlParameter("@PlanName", SqlDbType.NVarChar)).Value = planName;
            sqlCmd.Parameters.Add(new SqlParameter("@Pcommission", SqlDbType.NVarChar)).Value = Pcommission;
            sqlCmd.Parameters.Add(new SqlParameter("@ValidTill", SqlDbType.NVarChar)).Value = validTill;
            sqlCmd.Parameters.Add(new SqlParameter("@Planamount", SqlDbType.NVarChar)).Value = PlanAmount;
            // AddWithValue receives the NVarChar enum as its value, and the assignment on the same
            // line replaces it with the IsActive string.
            sqlCmd.Parameters.AddWithValue("@IsActive", SqlDbType.NVarChar).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus DeletePlandll(int PlanId, SqlConnection conn)
        {
            Constants ct = new Constants();
            ProcStatus ret = new ProcStatus();
            SqlCommand sqlCmd = new SqlCommand(ct.DeletePlan, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@PlanId", SqlDbType.Int)).Value = PlanId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        /// <summary>
        /// Updates a third-level category identified by the full path catId, SubCatId and
        /// SubSubCatId, for adminid. The flow matches UpdateSubCategorydal, one level deeper.
        /// </summary>
        public static ProcStatus UpdateSubSubCategorydal(int adminid, int catId, int SubCatId, int SubSubCatId, string categoryname, string CatType, bool IsActive, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.updateSubSubCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.Int)).Value = adminid;
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubPCat_Id", SqlDbType.BigInt)).Value = SubCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubSubPCat_Id", SqlDbType.BigInt)).Value = SubSubCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubSubCatname", SqlDbType.NVarChar)).Value = categoryname;
            sqlCmd.Parameters.Add(new SqlParameter("@SubSubCatType", SqlDbType.NVarChar)).Value = CatType;
            sqlCmd.Parameters.AddWithValue("@SubSubcat_Status", SqlDbType.Bit).Value = IsActive;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus DeleteSubSubCategorydal(int adminId, int catId, int SubCatId, int SubSubCatId, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.DeleteSubSubProCategory, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.NVarChar)).Value = adminId;
            sqlCmd.Parameters.Add(new SqlParameter("@PCat_Id", SqlDbType.BigInt)).Value = catId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubCatId", SqlDbType.BigInt)).Value = SubCatId;
            sqlCmd.Parameters.Add(new SqlParameter("@SubSubCatId", SqlDbType.BigInt)).Value = SubSubCatId;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
        public static ProcStatus loadVariantValueDal(int V_Id, SqlConnection conn)
        {
            ProcStatus ret = new ProcStatus();
            Constants ct = new Constants();
            SqlCommand sqlCmd = new SqlCommand(ct.VariantValue, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.Parameters.Add(new SqlParameter("@V_Id", SqlDbType.NVarChar)).Value = V_Id;
            SqlParameter outputStatusParam = sqlCmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            outputStatusParam.Direction = ParameterDirection.Output;
            SqlDataAdapter adaptor = new SqlDataAdapter();
            adaptor.SelectCommand = sqlCmd;
            adaptor.Fill(ret.dsReturnEntity); ret.status = Convert.ToInt16(outputStatusParam.Value); ret.statusmsg = string.Empty;
            return ret;
        }
    }
}
