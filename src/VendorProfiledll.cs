/*
 * Wraps the vendor account procedures: inserting a profile with an activation code, checking a
 * login, activating, reading and updating a profile, and checking an email. Most methods share one
 * flow: a StoredProcedure command named by a Constants property, inputs bound by name, an Int
 * output @status, and SqlDataAdapter.Fill into a new ProcStatus whose status takes @status. Fill
 * opens a closed connection and closes it again. UpdateVendorProfileDal instead opens the
 * connection itself, runs ExecuteNonQuery and returns the bare code, so the connection must be
 * closed when it is called.
 */
using System;
using System.Data.SqlClient;
using Utility;
using System.Data;
namespace GroceryStoredal
{
    public static class VendorProfiledll
    {
        /// <summary>
        /// Inserts a vendor with the passed activation code, which ActivateVendorProfiledal takes
        /// back together with the email. The password and first name go through AddWithValue, so
        /// their type is inferred from the string as NVarChar; the other strings are sent as the
        /// types given.
        /// </summary>
        public static ProcStatus InsertVendorProfiledal(string email, string strpassword, string firstname, string lastname,string mobile,string City,string State,string BusinessType, string activationcode,SqlConnection conn)
        {
            ProcStatus ps = new ProcStatus();
            Constants constant = new Constants();
            SqlCommand cmd = new SqlCommand(constant.insertVendorProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Email", System.Data.SqlDbType.VarChar)).Value = email;
            cmd.Parameters.AddWithValue("@txtPasswd", strpassword);
            cmd.Parameters.AddWithValue("@firstname", firstname);
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@lastname", System.Data.SqlDbType.VarChar)).Value = lastname;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Mobile", System.Data.SqlDbType.NChar)).Value = mobile;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@City", System.Data.SqlDbType.VarChar)).Value = City;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@State", System.Data.SqlDbType.VarChar)).Value = State;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Btype", System.Data.SqlDbType.VarChar)).Value = BusinessType;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@activationcode", System.Data.SqlDbType.VarChar)).Value = activationcode;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            // Any rows the procedure selects end up in ps.dsReturnEntity. The status is narrowed
            // by Convert.ToInt16, so a code above 32767 throws OverflowException.
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }

        public static ProcStatus VerifyVendorProfiledal(string email, string strpassword,SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.VerifyVendorProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Email", System.Data.SqlDbType.VarChar)).Value = email;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@txt_PassWrd", System.Data.SqlDbType.VarChar)).Value = strpassword;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }
        public static ProcStatus ActivateVendorProfiledal(string email, string activecode, SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.activateVendorProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Email", System.Data.SqlDbType.VarChar)).Value = email;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ActiveCode", System.Data.SqlDbType.VarChar)).Value = activecode;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            // A string output parameter must declare a size, or execution fails. Because it is a
            // fixed-length Char of 500, the returned text comes back padded with trailing spaces
            // to 500 characters, so callers comparing it need to trim it.
            SqlParameter param1 = cmd.Parameters.Add("@err_message", System.Data.SqlDbType.Char, 500);
            param.Direction = ParameterDirection.Output;
            param1.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            // The direct cast throws InvalidCastException if the procedure leaves @err_message
            // NULL, because the value is then DBNull rather than a string.
            ps.statusmsg = (string)cmd.Parameters["@err_message"].Value;
            return ps;
        }
        public static int UpdateVendorProfileDal(string firstname, string lastname, string email, string MobileNo, string alterMobileNo, string Faxno, string weburl, string imagelogo, string addFirst, string addsecond, string addthird, string city, string State, string Zip, string Country,int VendorId,SqlConnection conn)
        {
            Constants constant = new Constants();
                SqlCommand cmd = new SqlCommand(constant.UpdateVendorProfile, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@firstname", SqlDbType.VarChar).Value = firstname;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@lastname", System.Data.SqlDbType.VarChar)).Value = lastname;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@vendoremail", System.Data.SqlDbType.VarChar)).Value = email;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@firstMob", System.Data.SqlDbType.NChar)).Value = MobileNo;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@secondMob", System.Data.SqlDbType.VarChar)).Value = alterMobileNo;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Fax", System.Data.SqlDbType.VarChar)).Value = Faxno;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@websiteurl", System.Data.SqlDbType.VarChar)).Value = weburl;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@imageurl", System.Data.SqlDbType.VarChar)).Value = imagelogo;
                cmd.Parameters.AddWithValue("@addFirst", SqlDbType.NVarChar).Value = addFirst;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@addsecond", System.Data.SqlDbType.NVarChar)).Value = addsecond;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@addthird", System.Data.SqlDbType.NVarChar)).Value = addthird;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@city", System.Data.SqlDbType.NVarChar)).Value = city;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@State", System.Data.SqlDbType.NVarChar)).Value = State;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Zip", System.Data.SqlDbType.NChar)).Value = Zip;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Country", System.Data.SqlDbType.NVarChar)).Value = Country;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@VendorID", System.Data.SqlDbType.Int)).Value = VendorId;
                // No result set is read, so ExecuteNonQuery is enough, and @status can be read as
                // soon as that call returns.
                SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                conn.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                    // The code is narrowed to short and then widened back to int on return, so a
                    // code outside the short range still throws OverflowException.
                    return Convert.ToInt16(param.Value);
                }
                finally
                {
                    // Closed even when ExecuteNonQuery throws.
                    conn.Close();
                }
        }

        /// <summary>
        /// Reads one vendor's profile by id into ps.dsReturnEntity, with the procedure's code in
        /// ps.status. An unknown id is reported through whatever code and rows the procedure
        /// chooses.
        /// </summary>
        public static ProcStatus RetreiveVendorProfiledal(int vendorId, SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.RetreiveVendorProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@VendorId", System.Data.SqlDbType.Int)).Value = vendorId;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }

        public static ProcStatus verifyVendorEmailIdDal(string emailId, SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.VerifyVendorEmail, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@emailId", System.Data.SqlDbType.VarChar)).Value = emailId;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }
    }
}
