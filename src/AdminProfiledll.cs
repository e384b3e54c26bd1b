/*
 * Wraps four stored procedures behind static methods that share one flow. Each method builds a
 * StoredProcedure command named by a Constants property, binds its arguments by name, adds an Int
 * output @status, and runs SqlDataAdapter.Fill into the dsReturnEntity of a new ProcStatus. It
 * then copies @status into status and leaves statusmsg empty. Fill opens a closed connection and
 * closes it again afterwards, but leaves an already open one open. Parameter names must match the
 * procedure's own, because stored procedure parameters bind by name, not by position.
 */
using System;
using System.Data.SqlClient;
using Utility;
using System.Data;

namespace GroceryStoredal
{
    public static class AdminProfiledll
    {
        public static ProcStatus VerifyadminProfiledal(string loginId, string strpassword,SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.VerifyAdminProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@loginId", System.Data.SqlDbType.VarChar)).Value = loginId;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@passwrd", System.Data.SqlDbType.VarChar)).Value = strpassword;
            // @status is read only after Fill returns, because output values reach the client
            // after the result sets have been consumed.
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            // Convert.ToInt16 narrows the Int output. A code outside -32768..32767, such as 40000,
            // throws OverflowException, and a DBNull value throws InvalidCastException.
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }

        /// <summary>
        /// Stores a contact submission. The four strings go as VarChar with no declared size, so
        /// each size is taken from the string's own length.
        /// </summary>
        public static ProcStatus ContactUsdal(string name,string email,string phoneNo,string feedback, SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.ContactUs, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", System.Data.SqlDbType.VarChar)).Value = name;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@email", System.Data.SqlDbType.VarChar)).Value = email;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@phoneNo", System.Data.SqlDbType.VarChar)).Value = phoneNo;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@feedback", System.Data.SqlDbType.VarChar)).Value = feedback;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }

        /// <summary>
        /// Records a sender's and a friend's details plus a message, with the same status handling
        /// as the other methods.
        /// </summary>
        public static ProcStatus InvitefriendDal(string name,string email,string friendname,string friendemail,string personalmsg,SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.tellaFriend, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", System.Data.SqlDbType.VarChar)).Value = name;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@email", System.Data.SqlDbType.VarChar)).Value = email;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@friendname", System.Data.SqlDbType.VarChar)).Value = friendname;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@friendEmail", System.Data.SqlDbType.VarChar)).Value = friendemail;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PersonalMsg", System.Data.SqlDbType.VarChar)).Value = personalmsg;
            SqlParameter param = cmd.Parameters.Add("@status", System.Data.SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ps.dsReturnEntity);
            ps.status = Convert.ToInt16(param.Value);
            ps.statusmsg = string.Empty;
            return ps;
        }

        public static ProcStatus AddCoupondal(int AdminId,string CouponCode, string CouponDesc, int Amount, int usercount, string IsCombined, DateTime startDate,DateTime ExDate, string IsActive,SqlConnection conn)
        {
            Constants constant = new Constants();
            ProcStatus ps = new ProcStatus();
            SqlCommand cmd = new SqlCommand(constant.CreateCoupon, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AdminId", System.Data.SqlDbType.Int)).Value = AdminId;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CouponCode", System.Data.SqlDbType.NVarChar)).Value = CouponCode;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CouponName", System.Data.SqlDbType.NVarChar)).Value = CouponDesc;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Amount", System.Data.SqlDbType.Money)).Value = Amount;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NOf_Uses", System.Data.SqlDbType.Int)).Value = usercount;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsCombined", System.Data.SqlDbType.VarChar)).Value = IsCombined;
            // SqlDbType.DateTime covers a narrower range than DateTime, so a value such as
            // DateTime.MinValue fails with an overflow error before the procedure runs.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDate", System.Data.SqlDbType.DateTime)).Value = startDate;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ExpiryDate", System.Data.SqlDbType.DateTime)).Value = ExDate;
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsActive", System.Data.SqlDbType.VarChar)).Value = IsActive;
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
