/*
 * Writes SIP registration, KYC, order-status and FATCA changes to SQL Server through stored
 * procedures. Each method fills an IDbDataParameter array and builds the procedure name as
 * database.owner.procedure from dataLibrary.DBInUse and DBSettings.DBObjectOwner. It then runs the
 * procedure through dataLibrary.ExecuteNonQuery. SaveISIPRegistration is the multi-step path: it
 * may first create an order and read back its client order id, then saves every registration row
 * with that id and a scheme code looked up per row. Exceptions from any method reach the caller
 * unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
   public partial class OnlineTransaction : IOnlineTransactionDAL
    {

        /// <summary>
        /// Creates the SIP order when needed and saves each registration row.
        /// </summary>
        /// <param name="xsipRegistration">Registration rows to save.</param>
        /// <returns>The client order id of the created order.</returns>
       public string SaveISIPRegistration(DataTable xsipRegistration)
       {
           // One variable serves both procedures; it gets a fresh array before each call, so
           // values set by one call never carry into the next.
           System.Data.IDbDataParameter[] parms = null;
           // Receives the reference number that the procedure hands back for each saved row; each
           // later row overwrites it.
           string XsipOrderRefNo = string.Empty;
           // ClientOrderId stays an empty string unless an order is created below. If the first
           // row already has an order, every row is saved with an empty @XsipOrderID and the
           // method returns "".
           int OrderId = 0;string ClientOrderId = string.Empty;
           try
           {
               // Only the first row decides whether an order is created, by comparing its OrderID
               // as text with "0". An empty table throws here before anything is written.
               if (xsipRegistration.Rows[0]["OrderID"].ToString() == "0")
               {
                   // The order header's seven values all come from the first row, so the other
                   // rows' CreaBy, ModiBy, EUIN, regType and OrderSource do not affect the order.
                   parms = new System.Data.IDbDataParameter[7];
                   parms[0] = new SqlParameter("@OrderID", System.Data.SqlDbType.BigInt, 30, "OrderID");
                   // Sent as 0 but marked InputOutput, so the procedure can return the id of the
                   // new order in the same parameter.
                   parms[0].Value = Convert.ToInt64(xsipRegistration.Rows[0]["OrderID"].ToString());
                   parms[0].Direction = System.Data.ParameterDirection.InputOutput;
                   parms[1] = new SqlParameter("@CreaBy", System.Data.SqlDbType.Int, 2, "CreaBy");
                   // Convert.ToInt32 throws on a DBNull column, so CreaBy, ModiBy, regType and
                   // OrderSource must be filled in the first row.
                   parms[1].Value = Convert.ToInt32(xsipRegistration.Rows[0]["CreaBy"]);
                   parms[1].Direction = System.Data.ParameterDirection.Input;
                   parms[2] = new SqlParameter("@ModiBy", System.Data.SqlDbType.Int, 2, "ModiBy");
                   parms[2].Value = Convert.ToInt32(xsipRegistration.Rows[0]["ModiBy"]);
                   parms[2].Direction = System.Data.ParameterDirection.Input;
                   parms[3] = new SqlParameter("@EUIN", System.Data.SqlDbType.VarChar, 100, "EUIN");
                   parms[3].Value = xsipRegistration.Rows[0]["EUIN"].ToString();
                   parms[3].Direction = System.Data.ParameterDirection.Input;
                   parms[4] = new SqlParameter("@RegiType", System.Data.SqlDbType.Int);
                   // The table column regType feeds the procedure's @RegiType.
                   parms[4].Value = Convert.ToInt32(xsipRegistration.Rows[0]["regType"]);
                   parms[4].Direction = System.Data.ParameterDirection.Input;
                   // Output only: the procedure writes the new client order id here (at most 12
                   // characters), and the code reads it after the call.
                   parms[5] = new SqlParameter("@ClieOrderId", System.Data.SqlDbType.VarChar, 12);
                   parms[5].Value = "";
                   parms[5].Direction = System.Data.ParameterDirection.Output;
                   parms[6] = new SqlParameter("@OrderSource", System.Data.SqlDbType.Int, 12);
                   parms[6].Value = Convert.ToInt32(xsipRegistration.Rows[0]["OrderSource"]);
                   parms[6].Direction = System.Data.ParameterDirection.Input;

                   string strProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".InsertBSESIPOrder";
                   dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strProcName, parms);

                   // Both output values are read only when an OrderID came back. Otherwise OrderId
                   // stays 0 and ClientOrderId stays empty.
                   if (parms[0].Value != DBNull.Value)
                   {
                       OrderId = Convert.ToInt32(parms[0].Value);
                       ClientOrderId = Convert.ToString(parms[5].Value);
                   }
               }

               // Each row is a separate procedure call. An exception on one row leaves the loop at
               // once and is rethrown, so the rows after it are not sent.
               foreach (DataRow dr in xsipRegistration.Rows)
               {
                   // A new array for each row, so the in/out reference number and the scheme code
                   // of one row never reach the next.
                   parms = new System.Data.IDbDataParameter[23];
                   parms[0] = new SqlParameter("@XSIPID", System.Data.SqlDbType.BigInt, 30);
                   // Most row values are passed as they are, so a DBNull in the table reaches the
                   // procedure as a SQL NULL.
                   parms[0].Value = dr["XSIPID"];
                   parms[0].Direction = System.Data.ParameterDirection.Input;
                   parms[1] = new SqlParameter("@AMCID", System.Data.SqlDbType.VarChar, 100);
                   parms[1].Value = dr["AMCID"];
                   parms[1].Direction = System.Data.ParameterDirection.Input;
                   parms[2] = new SqlParameter("@ScheName", System.Data.SqlDbType.VarChar, 1000);
                   parms[2].Value = dr["ScheName"];
                   parms[2].Direction = System.Data.ParameterDirection.Input;
                   parms[3] = new SqlParameter("@FoliNo", System.Data.SqlDbType.VarChar, 100);
                   parms[3].Value = dr["FoliNo"];
                   parms[3].Direction = System.Data.ParameterDirection.Input;
                   parms[4] = new SqlParameter("@SIPAmou", System.Data.SqlDbType.Decimal);
                   parms[4].Value = dr["SIPAmou"];
                   parms[4].Direction = System.Data.ParameterDirection.Input;
                   parms[5] = new SqlParameter("@Freq", System.Data.SqlDbType.VarChar, 20);
                   parms[5].Value = dr["Freq"];
                   parms[5].Direction = System.Data.ParameterDirection.Input;
                   parms[6] = new SqlParameter("@StartDate", System.Data.SqlDbType.DateTime);
                   parms[6].Value = dr["StartDate"];
                   parms[6].Direction = System.Data.ParameterDirection.Input;
                   parms[7] = new SqlParameter("@NoOfInst", System.Data.SqlDbType.Int);
                   parms[7].Value = dr["NoOfInst"];
                   parms[7].Direction = System.Data.ParameterDirection.Input;
                   parms[8] = new SqlParameter("@GeneFistOrdeTody", System.Data.SqlDbType.Bit);
                   // The column is turned into its text form before it is bound to the Bit
                   // parameter; the provider converts that text when the command runs.
                   parms[8].Value = Convert.ToString(dr["GeneFistOrdeTody"]);
                   parms[8].Direction = System.Data.ParameterDirection.Input;
                   parms[9] = new SqlParameter("@EUIN", System.Data.SqlDbType.VarChar, 50);
                   parms[9].Value = dr["EUIN"];
                   parms[9].Direction = System.Data.ParameterDirection.Input;
                   parms[10] = new SqlParameter("@SubBrok", System.Data.SqlDbType.VarChar, 50);
                   parms[10].Value = dr["SubBrok"];
                   parms[10].Direction = System.Data.ParameterDirection.Input;
                   parms[11] = new SqlParameter("@MandId", System.Data.SqlDbType.VarChar, 20);
                   parms[11].Value = dr["MandId"];
                   parms[11].Direction = System.Data.ParameterDirection.Input;
                   parms[12] = new SqlParameter("@Remark", System.Data.SqlDbType.VarChar, 1000);
                   parms[12].Value = dr["Remark"];
                   parms[12].Direction = System.Data.ParameterDirection.Input;
                   parms[13] = new SqlParameter("@MembID", System.Data.SqlDbType.VarChar, 18);
                   parms[13].Value = dr["MembID"];
                   parms[13].Direction = System.Data.ParameterDirection.Input;
                   parms[14] = new SqlParameter("@BSEClieCode", System.Data.SqlDbType.VarChar, 10);
                   parms[14].Value = dr["BSEClieCode"];
                   parms[14].Direction = System.Data.ParameterDirection.Input;
                   parms[15] = new SqlParameter("@BSEAMCCode", System.Data.SqlDbType.VarChar, 500);
                   parms[15].Value = dr["BSEAMCCode"];
                   parms[15].Direction = System.Data.ParameterDirection.Input;

                   parms[16] = new SqlParameter("@FoliValue", System.Data.SqlDbType.VarChar, 500);
                   // The table column is FoliVal, while the procedure parameter is @FoliValue.
                   parms[16].Value = dr["FoliVal"];
                   parms[16].Direction = System.Data.ParameterDirection.Input;


                   parms[17] = new SqlParameter("@XSIPOrderRefNo", System.Data.SqlDbType.VarChar, 500);
                   // Starts as null and is InputOutput so the procedure can return the order
                   // reference number it assigns to this row.
                   parms[17].Value = null;
                   parms[17].Direction = System.Data.ParameterDirection.InputOutput;

                   parms[18] = new SqlParameter("@BrokerageAmount", System.Data.SqlDbType.Float);
                   parms[18].Value = dr["BrokerageAmount"];
                   parms[18].Direction = System.Data.ParameterDirection.Input;

                   parms[19] = new SqlParameter("@regType", System.Data.SqlDbType.TinyInt);
                   // regType goes to this procedure per row as a TinyInt, unlike the order header,
                   // which took it only from the first row.
                   parms[19].Value = dr["regType"];
                   parms[19].Direction = System.Data.ParameterDirection.Input;

                   parms[20] = new SqlParameter("@UniqNo", System.Data.SqlDbType.Int);
                   parms[20].Value = dr["UniqNo"];
                   parms[20].Direction = System.Data.ParameterDirection.Input;

                   // Looks up a scheme code with the flag "I" and the row's AMC id, unique number
                   // and SIP amount, all passed as strings.
                   DataTable dtScheme = GetSchemeCodeForRedem("I", Convert.ToString(dr["AMCID"]), Convert.ToString(dr["UniqNo"]), Convert.ToString(dr["SIPAmou"]));
                   // A found scheme code wins over the row's own SchemeCode column; only the first
                   // returned row's SCHEME_CODE is used.
                   if (dtScheme.Rows.Count > 0)
                   {
                       parms[21] = new SqlParameter("@SchemeCode", System.Data.SqlDbType.VarChar, 100, "SchemeCode");
                       parms[21].Value = Convert.ToString(dtScheme.Rows[0]["SCHEME_CODE"]);
                       parms[21].Direction = System.Data.ParameterDirection.Input;
                   }
                   else
                   {
                       // Fallback when the lookup returns no rows: the code that came in with the
                       // row is sent.
                       parms[21] = new SqlParameter("@SchemeCode", System.Data.SqlDbType.VarChar, 100, "SchemeCode");
                       parms[21].Value = Convert.ToString(dr["SchemeCode"]);
                       parms[21].Direction = System.Data.ParameterDirection.Input;
                   }
                   parms[22] = new SqlParameter("@XsipOrderID", System.Data.SqlDbType.VarChar, 20);
                   // The same ClientOrderId goes with every row, which ties all rows of this call
                   // to the order created above, or to "" if none was created.
                   parms[22].Value = ClientOrderId;
                   parms[22].Direction = System.Data.ParameterDirection.Input;

                   string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEISipRegistration";
                   dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);

                   // The reference number is captured after each row; when the loop ends it holds
                   // the value for the last row that returned one.
                   if (parms[17].Value != DBNull.Value)
                   {
                       XsipOrderRefNo = Convert.ToString(parms[17].Value);
                   }
               }
               // The caller gets the client order id, not the per-row reference numbers.
               return ClientOrderId;
           }
           catch
           {
               // A bare throw rethrows the same exception with its original stack trace.
               throw;
           }
       }
    
    #region KYC Upload
/// <summary>
/// Sets the KYC flag for a member and registration through spUpdateKycStatus. It returns true
/// whenever the call completes; a failure comes back as an exception, never as false.
/// </summary>
public bool UpdateKyc(int Membid, int RegiID, bool Kyc)
    {
            try
            {
                System.Data.IDbDataParameter[] parms = null;
                parms = new System.Data.IDbDataParameter[3];
                // The size 30 given with the Int type has no effect on how the integer is sent.
                parms[0] = new SqlParameter("@MembId", System.Data.SqlDbType.Int, 30);
                parms[0].Value = Membid;
                parms[0].Direction = System.Data.ParameterDirection.Input;
                parms[1] = new SqlParameter("@RegiID", System.Data.SqlDbType.Int, 30);
                parms[1].Value = RegiID;
                parms[1].Direction = System.Data.ParameterDirection.Input;
                parms[2] = new SqlParameter("@Kyc", System.Data.SqlDbType.Bit, 1);
                parms[2].Value = Kyc;
                parms[2].Direction = System.Data.ParameterDirection.Input;
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateKycStatus";
                // No result is read back, so the method cannot tell whether any row matched the
                // member and registration.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
                return true;
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }
        #endregion

        #region "Fatca"
        /// <summary>
        /// Update order confirmation from BSE orderSubmission
        /// </summary>
        public bool UpdateOrderConfirmationByBSE_orderAgain(string OrderNo, int Status, string BSEOrderRefNo, string Remark, int orderdetailid)
        {
            // Records the status, exchange order id and remark for a re-sent order's detail row
            // through spUpdateBSEOrderStatus_OrderAgain.
            System.Data.IDbDataParameter[] parms = null;
            try
            {
                parms = new System.Data.IDbDataParameter[5];
                parms[0] = new SqlParameter("@ClientorderID", System.Data.SqlDbType.BigInt, 15);
                // OrderNo is a string bound to a BigInt parameter. It is converted when the
                // command runs, so text that is not a whole number makes the call fail.
                parms[0].Value = OrderNo;
                parms[0].Direction = System.Data.ParameterDirection.Input;
                parms[1] = new SqlParameter("@Status", System.Data.SqlDbType.Int);
                parms[1].Value = Status;
                parms[1].Direction = System.Data.ParameterDirection.Input;
                parms[2] = new SqlParameter("@BSEOrderID", System.Data.SqlDbType.VarChar, 30);
                // BSEOrderRefNo is declared as VarChar with size 30, which limits the text sent to
                // that length.
                parms[2].Value = BSEOrderRefNo;
                parms[2].Direction = System.Data.ParameterDirection.Input;
                parms[3] = new SqlParameter("@Remark", System.Data.SqlDbType.VarChar, 800);
                parms[3].Value = Remark;
                parms[3].Direction = System.Data.ParameterDirection.Input;
                // orderdetailid picks out which detail of the client order is updated.
                parms[4] = new SqlParameter("@OrderDetailId", System.Data.SqlDbType.Int);
                parms[4].Value = orderdetailid;
                parms[4].Direction = System.Data.ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEOrderStatus_OrderAgain";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
                // As with the other update methods, true only means the procedure ran without
                // throwing.
                return true;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Stores a FATCA status and response message for a client code through spUpdateFatca.
        /// </summary>
        public bool UpdateFatcaDetailStatus(string membid, string status,string ResponseMsg, int StatFlag)
        {
            System.Data.IDbDataParameter[] parms = null;
            try
            {

                parms = new System.Data.IDbDataParameter[4];
                parms[0] = new SqlParameter("@ClientCode", System.Data.SqlDbType.VarChar, 100);
                parms[0].Value = membid;
                parms[0].Direction = System.Data.ParameterDirection.Input;

                // Declared with size 1, so only the first character of status is sent to the
                // procedure.
                parms[1] = new SqlParameter("@Status", System.Data.SqlDbType.VarChar, 1);
                parms[1].Value = status;
                parms[1].Direction = System.Data.ParameterDirection.Input;

                // The response message is capped at 1000 characters by the declared size.
                parms[2] = new SqlParameter("@ResponseMessage", System.Data.SqlDbType.VarChar, 1000);
                parms[2].Value = ResponseMsg;
                parms[2].Direction = System.Data.ParameterDirection.Input;

                // The parameter name is sent as written and must match the name the procedure
                // declares.
                parms[3] = new SqlParameter("@StatFalg", System.Data.SqlDbType.Int);
                parms[3].Value = StatFlag;
                parms[3].Direction = System.Data.ParameterDirection.Input;
               

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateFatca";
                // Runs the update with no output values and no result set, so nothing from the
                // database is checked before returning.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
                // Returns true only when the procedure call finished without an exception.
                return true;
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }
        #endregion
    }
}
