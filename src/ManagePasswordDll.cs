/*
 * Runs the customer password-recovery stored procedure for one email address and returns its
 * result rows and integer status code, wrapped in a new ProcStatus.
 */
using System;
using System.Data.SqlClient;

using Utility;
using System.Data;

namespace GroceryStoredal
{
    public static class ManagePasswordDll
    {
        public static ProcStatus RecoverUserPasswordDll(string email, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();

            SqlCommand cmd = new SqlCommand(_constants.RecoverCustomerPassword, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@email", SqlDbType.NVarChar)).Value = email;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            // Fill opens and closes the connection itself if it arrives closed. @status is read
            // only after Fill, because output parameters are filled in once the result sets have
            // been consumed.
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }

    }
}
