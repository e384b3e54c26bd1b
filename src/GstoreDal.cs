/*
 * Calls two stored procedures: one inserts a product with its category ids, descriptive text,
 * variant fields, visibility flag and admin id, and one looks up a pincode. Each method takes the
 * procedure name from a new Constants instance, binds its arguments by name, adds an integer
 * @status output parameter and hands that status back. The insert opens and closes the connection
 * itself, while the lookup leaves that to SqlDataAdapter.Fill, which opens a closed connection and
 * restores its state afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Utility;

namespace GroceryStoredal
{
    public static class GstoreDal
    {
        public static int InsertNewProductDal(int Cat_Id, int SubCat_Id, int ChildCat_Id, string Prdctname, string productDesc, string image, string maker, string model, string MRP, string commnt, string ftitle, string warrenty, string varientname, string varientvalue, string varientunit, Boolean visible, string txt, int adminid, SqlConnection conn)
        {
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.InsertNewProduct, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add(new SqlParameter("@Cat_Id", SqlDbType.Int)).Value = Cat_Id;
            cmd.Parameters.Add(new SqlParameter("@SubCat_Id", SqlDbType.Int)).Value = SubCat_Id;
            cmd.Parameters.Add(new SqlParameter("@ChildCat_Id", SqlDbType.Int)).Value = ChildCat_Id;
            cmd.Parameters.Add(new SqlParameter("@ProDesc", SqlDbType.NVarChar)).Value = productDesc;
            cmd.Parameters.Add(new SqlParameter("@prdctname", SqlDbType.NVarChar)).Value = Prdctname;
            cmd.Parameters.Add(new SqlParameter("@Productimage", SqlDbType.NVarChar)).Value = image;
            cmd.Parameters.Add(new SqlParameter("@maker", SqlDbType.NVarChar)).Value = maker;
            cmd.Parameters.Add(new SqlParameter("@model", SqlDbType.NVarChar)).Value = model;
            cmd.Parameters.Add(new SqlParameter("@prdctMRP", SqlDbType.NVarChar)).Value = MRP;
            cmd.Parameters.Add(new SqlParameter("@comment", SqlDbType.NVarChar)).Value = commnt;
            cmd.Parameters.Add(new SqlParameter("@warrenty", SqlDbType.NVarChar)).Value = warrenty;
            cmd.Parameters.Add(new SqlParameter("@varientName", SqlDbType.NVarChar)).Value = varientname;
            cmd.Parameters.Add(new SqlParameter("@varientvalue", SqlDbType.NVarChar)).Value = varientvalue;
            cmd.Parameters.Add(new SqlParameter("@variantUnit", SqlDbType.NVarChar)).Value = varientunit;
            cmd.Parameters.Add(new SqlParameter("@Isvisible", SqlDbType.Bit)).Value = visible;
            cmd.Parameters.Add(new SqlParameter("@ftitle1", SqlDbType.NVarChar)).Value = ftitle;
            cmd.Parameters.Add(new SqlParameter("@Desc1", SqlDbType.NVarChar)).Value = txt;
            cmd.Parameters.Add(new SqlParameter("@AdminId", SqlDbType.Int)).Value = adminid;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            // The connection must be closed on entry, because Open throws on an already open
            // connection. It is closed again even when the procedure fails.
            conn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                // The output value is only set after ExecuteNonQuery returns. Convert.ToInt16
                // throws OverflowException for a status outside -32768..32767, and throws if the
                // procedure leaves @status as DBNull.
                int status = Convert.ToInt16(parameterStatus.Value);
                cmd.Parameters.Clear();
                return status;
            }
            finally
            {
                conn.Close();
            }
        }
        public static ProcStatus FindPincodedal(string Pincode, SqlConnection conn)
        {
            ProcStatus p = new ProcStatus();
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.FindPincode, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add(new SqlParameter("@Pincode", SqlDbType.VarChar)).Value = Pincode;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;

            // Unlike the insert, this works whether the connection is open or closed. Output
            // parameters are filled only once the data reader closes, which Fill does before
            // returning, so @status must be read after this call.
            sda.Fill(p.dsReturnEntity);
            p.status = Convert.ToInt16(parameterStatus.Value);
            p.statusmsg = string.Empty;
            return p;
        }
    }
}
