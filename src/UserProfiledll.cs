/*
 * Wraps the stored procedures for customer accounts and addresses: registration, email check,
 * login check, profile retrieval and update, address add, update and delete, and password change.
 * Every method except UpdateCustomerProfileDal follows one pattern. It builds a stored-procedure
 * command named by a Constants member, adds typed inputs and an integer @status output, lets
 * SqlDataAdapter.Fill load the result rows into a new ProcStatus, and copies @status into it with
 * an empty message. UpdateCustomerProfileDal instead opens the connection itself, runs
 * ExecuteNonQuery and returns the status as a plain int. No method here checks @status for NULL,
 * so a NULL output throws InvalidCastException during conversion.
 */
using System;
using Utility;
using System.Data.SqlClient;
using System.Data;

namespace GroceryStoredal
{
    public static class UserProfiledll
    {
        /// <summary>
        /// Registers a customer from the sign-up fields and an activation code. Every value goes to
        /// the procedure as given, with no validation in this method.
        /// </summary>
        public static ProcStatus InsertUserProfiledal(string email, string txtpaswd, string firstName, string lastname, string phoneno, string CustmoerCity, string Pincode, string activationcode, SqlConnection conn)
        {
            ProcStatus _objStatus = new ProcStatus();
            Constants _constants = new Constants();

            SqlCommand cmd = new SqlCommand(_constants.insertUserProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@Cust_Email", SqlDbType.NChar)).Value = email;
            // AddWithValue infers the SQL type from the .NET string, which gives NVarChar, while
            // the neighbouring parameters set their types explicitly. A null argument leaves the
            // value null, which ADO.NET does not send at all.
            cmd.Parameters.AddWithValue("@cust_pass", txtpaswd);
            cmd.Parameters.AddWithValue("@firstname", firstName);
            cmd.Parameters.Add(new SqlParameter("@lastname", SqlDbType.VarChar)).Value = lastname;
            cmd.Parameters.Add(new SqlParameter("@mobile", SqlDbType.NChar)).Value = phoneno;
            cmd.Parameters.Add(new SqlParameter("@City", SqlDbType.NVarChar)).Value = CustmoerCity;
            cmd.Parameters.Add(new SqlParameter("@pincode", SqlDbType.NVarChar)).Value = Pincode;
            cmd.Parameters.Add(new SqlParameter("@activationcode", SqlDbType.VarChar)).Value = activationcode;


            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;

            // Fill opens and closes the connection when it arrives closed. @status is read after
            // Fill because output values are set only once the results are consumed.
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }

        /// <summary>
        /// Runs the email verification procedure for one email id. The outcome code is in status,
        /// and any selected rows are in dsReturnEntity.
        /// </summary>
        public static ProcStatus verifyUserEmailIdDal(string emailId, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.VerifyUserEmail, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            // The email id is sent here as non-Unicode VarChar, while registration sends the email
            // as NChar.
            cmd.Parameters.Add(new SqlParameter("@emailId", SqlDbType.VarChar)).Value = emailId;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }
        public static ProcStatus VerifyProfiledal(string userID, string pass, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.VerifyUserProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@userid", SqlDbType.NVarChar)).Value = userID;
            cmd.Parameters.Add(new SqlParameter("@cust_pass", SqlDbType.VarChar)).Value = pass;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;

        }
        public static int UpdateCustomerProfileDal(int UserId, string firstname, string lastname, string email, string MobileNo, string alterMobileNo, string AddressType, string addFirst, string addsecond, string addthird, string city, string State, string Zip, string Country, SqlConnection conn)
        {
            Constants _constants = new Constants();
            SqlCommand cmd = new SqlCommand(_constants.UpdateCustomerProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            #region parameter declaration & values
            cmd.Parameters.AddWithValue("@userId", SqlDbType.BigInt).Value = UserId;
            cmd.Parameters.AddWithValue("@firstname", SqlDbType.VarChar).Value = firstname;
            cmd.Parameters.Add(new SqlParameter("@lastname", SqlDbType.VarChar)).Value = lastname;
            cmd.Parameters.Add(new SqlParameter("@email", SqlDbType.VarChar)).Value = email;
            cmd.Parameters.Add(new SqlParameter("@firstMob", SqlDbType.NChar)).Value = MobileNo;
            cmd.Parameters.Add(new SqlParameter("@secondMob", SqlDbType.VarChar)).Value = alterMobileNo;
            cmd.Parameters.AddWithValue("@addType", SqlDbType.NVarChar).Value = AddressType;
            cmd.Parameters.AddWithValue("@addFirst", SqlDbType.NVarChar).Value = addFirst;
            cmd.Parameters.Add(new SqlParameter("@addsecond", SqlDbType.NVarChar)).Value = addsecond;
            cmd.Parameters.Add(new SqlParameter("@addthird", SqlDbType.NVarChar)).Value = addthird;
            cmd.Parameters.Add(new SqlParameter("@city", SqlDbType.NVarChar)).Value = city;
            cmd.Parameters.Add(new SqlParameter("@State", SqlDbType.NVarChar)).Value = State;
            cmd.Parameters.Add(new SqlParameter("@Zip", SqlDbType.NChar)).Value = Zip;
            cmd.Parameters.Add(new SqlParameter("@Country", SqlDbType.NVarChar)).Value = Country;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            // The connection is opened here rather than by an adapter, so it must arrive closed,
            // because Open on a connection that is already open throws InvalidOperationException.
            conn.Open();
            try
            {
                // ExecuteNonQuery discards any result sets the procedure produces. @status is read
                // after it returns, once output values are available.
                cmd.ExecuteNonQuery();
                // Convert.ToInt16 narrows the Int output, which is then widened back to int. A
                // NULL status throws InvalidCastException, and a value outside the Int16 range
                // throws OverflowException.
                return Convert.ToInt16(status.Value);
            }
            finally
            {
                // Once Open has succeeded, finally closes the connection even when the procedure
                // or the conversion throws, so the caller always gets it back closed.
                conn.Close();
            }
            #endregion
        }

        //***************Retreive Customer Profile *******************
        public static ProcStatus RetreiveCustomerProfiledal(int userId, SqlConnection conn)
        {
            // Loads one customer's profile by user id. The profile rows land in dsReturnEntity and
            // the status code in status.
            Constants _constants = new Constants();
            ProcStatus _objstatus = new ProcStatus();

            SqlCommand cmd = new SqlCommand(_constants.RetreiveCustomerProfile, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@userId", SqlDbType.Int)).Value = userId;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objstatus.dsReturnEntity);
            _objstatus.status = Convert.ToInt16(status.Value);
            _objstatus.statusmsg = string.Empty;
            return _objstatus;
        }

        //****Add new address
        public static ProcStatus NewAddressDal(int userId, string addtype, string firstadd, string secndadd, string thirdadd, string city, string state, string Pincode, string country, SqlConnection conn)
        {
            // Adds another address for the user. The address fields match those in
            // UpdateCustomerProfileDal, but the result comes back as a ProcStatus through Fill.
            ProcStatus _objStatus = new ProcStatus();

            Constants _constants = new Constants();
            SqlCommand cmd = new SqlCommand(_constants.AddMultipleAddress, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@userId", SqlDbType.Int).Value = userId;
            cmd.Parameters.AddWithValue("@addType", SqlDbType.NVarChar).Value = addtype;
            cmd.Parameters.AddWithValue("@addFirst", SqlDbType.NVarChar).Value = firstadd;
            cmd.Parameters.Add(new SqlParameter("@addsecond", SqlDbType.NVarChar)).Value = secndadd;
            cmd.Parameters.Add(new SqlParameter("@addthird", SqlDbType.NVarChar)).Value = thirdadd;
            cmd.Parameters.Add(new SqlParameter("@city", SqlDbType.NVarChar)).Value = city;
            cmd.Parameters.Add(new SqlParameter("@State", SqlDbType.NVarChar)).Value = state;
            // The pincode goes out as NChar exactly as given, with no length or digit check in
            // this method.
            cmd.Parameters.Add(new SqlParameter("@pincode", SqlDbType.NChar)).Value = Pincode;
            cmd.Parameters.Add(new SqlParameter("@Country", SqlDbType.NVarChar)).Value = country;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;

            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }

        public static ProcStatus UpdateNewAddressDal(int userId,int AddId, string addtype, string firstadd, string secndadd, string thirdadd, string city, string state, string Pincode, string country, SqlConnection conn)
        {
            // Rewrites the address identified by AddId for the given user. Its parameters are
            // NewAddressDal's plus @AddressId, and it calls a different procedure.
            ProcStatus _objStatus = new ProcStatus();

            Constants _constants = new Constants();
            SqlCommand cmd = new SqlCommand(_constants.UpdateMultipleAddress, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@userId", SqlDbType.Int).Value = userId;
            cmd.Parameters.AddWithValue("@AddressId", SqlDbType.Int).Value = AddId;
            cmd.Parameters.AddWithValue("@addType", SqlDbType.NVarChar).Value = addtype;
            cmd.Parameters.AddWithValue("@addFirst", SqlDbType.NVarChar).Value = firstadd;
            cmd.Parameters.Add(new SqlParameter("@addsecond", SqlDbType.NVarChar)).Value = secndadd;
            cmd.Parameters.Add(new SqlParameter("@addthird", SqlDbType.NVarChar)).Value = thirdadd;
            cmd.Parameters.Add(new SqlParameter("@city", SqlDbType.NVarChar)).Value = city;
            cmd.Parameters.Add(new SqlParameter("@State", SqlDbType.NVarChar)).Value = state;
            cmd.Parameters.Add(new SqlParameter("@pincode", SqlDbType.NChar)).Value = Pincode;
            cmd.Parameters.Add(new SqlParameter("@Country", SqlDbType.NVarChar)).Value = country;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;

            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }

        public static ProcStatus DeleteCustomerAddressdal(int userId, int addressid, SqlConnection conn)
        {
            // Deletes one address. The user id is sent with the address id, so the procedure
            // receives the owner along with the address.
            Constants _constants = new Constants();
            ProcStatus _objstatus = new ProcStatus();

            SqlCommand cmd = new SqlCommand(_constants.DeleteCustMultipleAddress, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@userId", SqlDbType.Int)).Value = userId;
            cmd.Parameters.Add(new SqlParameter("@AddressId", SqlDbType.Int)).Value = addressid;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objstatus.dsReturnEntity);
            _objstatus.status = Convert.ToInt16(status.Value);
            _objstatus.statusmsg = string.Empty;
            return _objstatus;
        }

        //*************to change password*************************
        public static ProcStatus changePwdDal(int custId, string oldpwd, string Newpwd, SqlConnection conn)
        {
            // Changes a customer's password from the old and new values. Both go to the procedure
            // as NVarChar, and the outcome is read only from the status code, with no comparison
            // made here.
            ProcStatus _objStatus = new ProcStatus();

            Constants _constants = new Constants();
            SqlCommand cmd = new SqlCommand(_constants.UpdatePassword, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@CustId", SqlDbType.Int)).Value = custId;
            cmd.Parameters.Add(new SqlParameter("@oldpwd", SqlDbType.NVarChar)).Value = oldpwd;
            cmd.Parameters.Add(new SqlParameter("@Newpwd", SqlDbType.NVarChar)).Value = Newpwd;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;

            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }
    }
}
