/*
 * Wraps the stored procedures for subscription plans, vendor subscriptions and basket offers, with
 * one static method per procedure. Each method builds a stored-procedure command on the caller's
 * connection, taking the procedure name from a Constants member. It adds typed input parameters
 * and an integer @status output, lets SqlDataAdapter.Fill load the returned rows into a new
 * ProcStatus, then copies @status into ProcStatus.status and sets an empty message. The methods
 * keep no fields and share no state. The adapter opens and closes the connection when it is passed
 * in closed. CreatePlandal, UpdatePlanDal and verifyVendorSubscriptiondal turn a NULL @status into
 * 0, while the other methods convert it directly.
 */
using System;
using System.Data.SqlClient;
using Utility;
using System.Data;

namespace GroceryStoredal
{
    public static class ManagePlanSubscriptiondll
    {
        /// <summary>
        /// Creates a plan for an admin. Amount and percentage reach the procedure as NVarChar text,
        /// so this method does no numeric parsing or range check on them.
        /// </summary>
        public static ProcStatus CreatePlandal(string plname, string amount, string percentage, int adminId, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.createPlan, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@Plname", SqlDbType.NVarChar)).Value = plname;
            cmd.Parameters.Add(new SqlParameter("@Pamount", SqlDbType.NVarChar)).Value = amount;
            cmd.Parameters.Add(new SqlParameter("@Percentage", SqlDbType.NVarChar)).Value = percentage;
            cmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.Int)).Value = adminId;
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            // If the procedure leaves @status NULL, status becomes 0 instead of being converted,
            // because Convert.ToInt16 throws InvalidCastException on DBNull. A returned 3 gives
            // status 3, and NULL gives 0.
            if (status.Value == DBNull.Value)
            {
                _objStatus.status = 0;
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
            else
            {
                // Convert.ToInt16 narrows the Int output, so a value outside -32768 to 32767
                // throws OverflowException here.
                _objStatus.status = Convert.ToInt16(status.Value);
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
        }

        /// <summary>
        /// Updates the plan identified by Pid. Validity and status are also sent as text, and the
        /// result has the same form as CreatePlandal's.
        /// </summary>
        public static ProcStatus UpdatePlanDal(int Pid, string plname, string amount, string percentage, string Validity, string Pstatus, int adminId, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.UpdatePlan, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@PID", SqlDbType.NVarChar)).Value = Pid;
            cmd.Parameters.Add(new SqlParameter("@Plname", SqlDbType.NVarChar)).Value = plname;
            cmd.Parameters.Add(new SqlParameter("@Pamount", SqlDbType.NVarChar)).Value = amount;
            cmd.Parameters.Add(new SqlParameter("@Percentage", SqlDbType.NVarChar)).Value = percentage;
            cmd.Parameters.Add(new SqlParameter("@Pvalidity", SqlDbType.NVarChar)).Value = Validity;
            cmd.Parameters.Add(new SqlParameter("@PStatus", SqlDbType.NVarChar)).Value = Pstatus;
            cmd.Parameters.Add(new SqlParameter("@adminId", SqlDbType.Int)).Value = adminId;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            // This is the same NULL-to-0 mapping as in CreatePlandal, so a caller cannot tell an
            // unset @status from an explicit 0.
            if (status.Value == DBNull.Value)
            {
                _objStatus.status = 0;
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
            else
            {
                _objStatus.status = Convert.ToInt16(status.Value);
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
        }

        /// <summary>
        /// Runs the subscription check for one vendor id. The outcome is in status, and any rows
        /// the procedure selects stay in dsReturnEntity for the caller.
        /// </summary>
        public static ProcStatus verifyVendorSubscriptiondal(int vendorId, SqlConnection conn)
        {
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.verifySubscription, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@VendorId", SqlDbType.Int)).Value = vendorId;
            
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            // Fill runs the command. Output parameters are readable only after it has consumed
            // every result set, so @status is checked afterwards.
            da.Fill(_objStatus.dsReturnEntity);
            if (status.Value == DBNull.Value)
            {
                _objStatus.status = 0;
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
            else
            {
                _objStatus.status = Convert.ToInt16(status.Value);
                _objStatus.statusmsg = string.Empty;
                return _objStatus;
            }
        }

        //insert vendor subscription
        public static ProcStatus ApplySubscriptiondal(int vendorId, int PlanId, SqlConnection conn)
        {
            // Applies a plan to a vendor. Unlike the three methods above, @status is converted
            // without a NULL check, so a NULL output throws InvalidCastException and no ProcStatus
            // is returned.
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.ApplySubscription, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@VendorId", SqlDbType.Int)).Value = vendorId;
            cmd.Parameters.Add(new SqlParameter("@PlanId", SqlDbType.Int)).Value = PlanId;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }

        /// <summary>
        /// Creates a basket offer for a vendor. Product ids, selling prices, quantities and unit
        /// prices each arrive as a single string and are passed unchanged as NVarChar; this method
        /// neither splits nor checks them.
        /// </summary>
        public static ProcStatus CreateBasketOfferDal(int VendorId, string BasketName, string AllProductId, string AllSellingPrice, string AllProQuantity, string AllUnitPrice, float totalPrice, float basketdiscount, float basketamount, SqlConnection conn)
        {
            ProcStatus _objStatus = new ProcStatus();
            Constants _constants = new Constants();
            SqlCommand cmd = new SqlCommand(_constants.CreateBasketOffer, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = VendorId;
            cmd.Parameters.Add("@BasketName", SqlDbType.NVarChar).Value = BasketName;
            cmd.Parameters.Add("@AllproductID", SqlDbType.NVarChar).Value = AllProductId;
            cmd.Parameters.Add("@AllSellingPrice", SqlDbType.NVarChar).Value = AllSellingPrice;
            cmd.Parameters.Add("@AllProQuantity", SqlDbType.NVarChar).Value = AllProQuantity;
            cmd.Parameters.Add("@AllUnitPrice", SqlDbType.NVarChar).Value = AllUnitPrice;
            // The float arguments are widened to double for SqlDbType.Float, which is SQL Server's
            // 8-byte float, so 0.1f arrives as 0.100000001490116.
            cmd.Parameters.Add("@totalPrice", SqlDbType.Float).Value = totalPrice;
            cmd.Parameters.Add("@BasketDiscount", SqlDbType.Float).Value = basketdiscount;
            cmd.Parameters.Add("@Basketamount", SqlDbType.Float).Value = basketamount;


            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;

        }

        public static ProcStatus RetrieveBasketOfferDal(int BasketId, SqlConnection conn)
        {
            ProcStatus _objStatus = new ProcStatus();
            Constants _constants = new Constants();

            SqlCommand cmd = new SqlCommand(_constants.FindBasketOffer, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add("@BasketId", SqlDbType.Int).Value = BasketId;
           
            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;
        }


        //update vendor subscription
        public static ProcStatus UpdateVendorPlanDal(int vendorId, int PlanId, SqlConnection conn)
        {
            // Moves a vendor to another plan, using the same inputs as ApplySubscriptiondal but a
            // different procedure.
            Constants _constants = new Constants();
            ProcStatus _objStatus = new ProcStatus();
            SqlCommand cmd = new SqlCommand(_constants.UpdateVendorSubscription, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@VendorId", SqlDbType.Int)).Value = vendorId;
            cmd.Parameters.Add(new SqlParameter("@PlanId", SqlDbType.Int)).Value = PlanId;

            SqlParameter status = cmd.Parameters.Add("@status", SqlDbType.Int);
            status.Direction = ParameterDirection.Output;
            // A CommandTimeout of 0 removes the default 30-second limit, so Fill waits for the
            // procedure to finish however long it runs.
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(_objStatus.dsReturnEntity);
            _objStatus.status = Convert.ToInt16(status.Value);
            _objStatus.statusmsg = string.Empty;
            return _objStatus;

        }
    }
}
