/*
 * Calls the stored procedures behind ordering and payment: creating an order from cart strings,
 * the confirm-order procedure for a user, reading an address, checking a coupon, fetching a
 * transaction id for a customer and saving a payment transaction. Every method follows one
 * pattern: take the procedure name from a new Constants instance, bind the arguments by name, add
 * an integer @status output parameter, run the procedure through SqlDataAdapter.Fill into the
 * ProcStatus result sets, then copy @status into ProcStatus.status with an empty statusmsg.
 * Because Fill opens and closes the connection itself, callers may pass it closed or open.
 */
using System;
using System.Data.SqlClient;
using Utility;
using System.Data;

namespace GroceryStoredal
{
   public static class manageOrderDal
    {
       /// <summary>
       /// AllProductId, AllSellingPrice and AllProQuantity each carry the whole cart as one string;
       /// nothing here splits or validates them, so their format is whatever the procedure expects.
       /// The amounts are passed as given: nothing here checks that netpayment equals cartamount
       /// minus couponAmount or that totalitem matches the item strings.
       /// </summary>
       public static ProcStatus confirmOrderDal(int CustomerId, int VendorId, string AllProductId, string AllSellingPrice, string AllProQuantity, float cartamount, int totalitem, string couponcode,
           float couponAmount,string paymentmode,string paymentstatus,string orderstatus,float netpayment,int AddressID,string Order_For, SqlConnection conn)
        {
            ProcStatus p = new ProcStatus();
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.CreateFirstOrder, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add("@CustomerId", SqlDbType.Int).Value = CustomerId;
            cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = VendorId;
            cmd.Parameters.Add("@AddressId",System.Data.SqlDbType.Int).Value = AddressID;
            cmd.Parameters.Add("@AllproductID", System.Data.SqlDbType.NVarChar).Value = AllProductId;
            cmd.Parameters.Add("@AllSellingPrice", System.Data.SqlDbType.NVarChar).Value = AllSellingPrice;
            cmd.Parameters.Add("@AllProQuantity", System.Data.SqlDbType.NVarChar).Value = AllProQuantity;
            // cartamount is sent under the name @Sellingprice. SQL float is double precision, so
            // the C# float values are widened but keep their single-precision error, e.g. 0.1f
            // arrives as about 0.100000001490116.
            cmd.Parameters.Add("@Sellingprice", System.Data.SqlDbType.Float).Value = cartamount;
            cmd.Parameters.Add("@totalitem", System.Data.SqlDbType.Int).Value = totalitem;
            cmd.Parameters.Add("@couponcode", System.Data.SqlDbType.NVarChar).Value = couponcode;
            cmd.Parameters.Add("@couponamount", System.Data.SqlDbType.Float).Value = couponAmount;
            cmd.Parameters.Add("@paymentmode", System.Data.SqlDbType.NVarChar).Value = paymentmode;
            cmd.Parameters.Add("@paymentstatus", System.Data.SqlDbType.NVarChar).Value = paymentstatus;
            cmd.Parameters.Add("@orderstatus", System.Data.SqlDbType.NVarChar).Value = orderstatus;
            cmd.Parameters.Add("@OrderFor", System.Data.SqlDbType.NVarChar).Value = Order_For;
            cmd.Parameters.Add("@netpayment", System.Data.SqlDbType.Float).Value = netpayment;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;

            // Output parameters are only filled once the data reader closes, which Fill does
            // before returning, so @status must be read after this line and not before.
            sda.Fill(p.dsReturnEntity);
            // Convert.ToInt16 throws OverflowException for a status outside -32768..32767, and
            // throws if the procedure leaves @status as DBNull.
            p.status = Convert.ToInt16(parameterStatus.Value);
            p.statusmsg = string.Empty;
            return p;
        }

       /// <summary>
       /// The procedure receives only the user id, so any choice of which order to confirm happens
       /// inside it.
       /// </summary>
       public static ProcStatus FinalOrderDal(int UserId, SqlConnection conn)
       {
           ProcStatus p = new ProcStatus();
           Constants c = new Constants();
           SqlCommand cmd = new SqlCommand(c.ConfirmOrder, conn);
           cmd.CommandType = CommandType.StoredProcedure;
           SqlParameter parameterStatus;

           cmd.Parameters.Add("@UserId", SqlDbType.Int).Value = UserId;
           parameterStatus = cmd.Parameters.Add("@Status", SqlDbType.Int);
           parameterStatus.Direction = ParameterDirection.Output;
           SqlDataAdapter sda = new SqlDataAdapter();
           sda.SelectCommand = cmd;

           sda.Fill(p.dsReturnEntity);
           p.status = Convert.ToInt16(parameterStatus.Value);
           p.statusmsg = string.Empty;
           return p;
       }

       public static ProcStatus GetCustAddress(int Add_ID, SqlConnection conn)
       {
           ProcStatus p = new ProcStatus();
           Constants c = new Constants();
           SqlCommand cmd = new SqlCommand(c.getAddress, conn);
           cmd.CommandType = CommandType.StoredProcedure;
           SqlParameter parameterStatus;

           cmd.Parameters.Add("@AddId",SqlDbType.Int).Value =Add_ID;
           parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
           parameterStatus.Direction = ParameterDirection.Output;
           SqlDataAdapter sda = new SqlDataAdapter();
           sda.SelectCommand = cmd;

           sda.Fill(p.dsReturnEntity);
           p.status = Convert.ToInt16(parameterStatus.Value);
           p.statusmsg = string.Empty;
           return p;
        }

       public static ProcStatus GetCouponAmountdal(string Code,int UserId, SqlConnection conn)
        {
            ProcStatus p = new ProcStatus();
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.ApplyCouponValue, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add("@CouponCode", SqlDbType.NVarChar).Value = Code;
            cmd.Parameters.Add("@CustomerId", SqlDbType.Int).Value = UserId;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;

            sda.Fill(p.dsReturnEntity);
            p.status = Convert.ToInt16(parameterStatus.Value);
            p.statusmsg = string.Empty;
            return p;
        }

       public static ProcStatus GetMaxTransaction(int UserId, SqlConnection conn)
        {
            ProcStatus p = new ProcStatus();
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.GetTransId, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add("@CustomerId", SqlDbType.Int).Value = UserId;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;

            sda.Fill(p.dsReturnEntity);
            p.status = Convert.ToInt16(parameterStatus.Value);
            p.statusmsg = string.Empty;
            return p;
        }

       public static ProcStatus SaveTransactionDal(String mer_txn,String mmp_txn,String amt,String bank_name,String bank_txn,String CardNumber,String date,int CustId,String Name,String Email,String Mobile,int AddressId,String transStatus, SqlConnection conn)
        {
            ProcStatus p = new ProcStatus();
            Constants c = new Constants();
            SqlCommand cmd = new SqlCommand(c.SaveTranstoDB, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter parameterStatus;

            cmd.Parameters.Add("@mer_txn", SqlDbType.NVarChar).Value = mer_txn;
            cmd.Parameters.Add("@mmp_txn", SqlDbType.NVarChar).Value = mmp_txn;
            // amt is a string bound to a Money parameter, so SqlClient converts it to decimal when
            // the command runs; text that does not parse as a number makes Fill throw before the
            // procedure executes.
            cmd.Parameters.Add("@amt", SqlDbType.Money).Value = amt;
            cmd.Parameters.Add("@bank_name", SqlDbType.NVarChar).Value = bank_name;
            cmd.Parameters.Add("@bank_txnID", SqlDbType.NVarChar).Value = bank_txn;
            cmd.Parameters.Add("@CardNo", SqlDbType.NVarChar).Value = CardNumber;
            cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Name;
            cmd.Parameters.Add("@Email", SqlDbType.NVarChar).Value = Email;
            cmd.Parameters.Add("@Mobile", SqlDbType.NVarChar).Value = Mobile;
            // The date parameter goes under @transdate as text, so its format is whatever the
            // caller passes; no parsing happens here.
            cmd.Parameters.Add("@transdate", SqlDbType.NVarChar).Value = date;
            cmd.Parameters.Add("@CustomerId", SqlDbType.Int).Value = CustId;
            cmd.Parameters.Add("@AddressId", SqlDbType.Int).Value = AddressId;
            cmd.Parameters.Add("@transactionStatus", SqlDbType.NVarChar).Value = transStatus;
            parameterStatus = cmd.Parameters.Add("@status", SqlDbType.Int);
            parameterStatus.Direction = ParameterDirection.Output;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;

            sda.Fill(p.dsReturnEntity);
            p.status = Convert.ToInt16(parameterStatus.Value);
            p.statusmsg = string.Empty;
            return p;
        }
    }
}
