/*
 * Passes cheque challan, order, UPI, mandate, KYC and fund-rule requests to SQL Server stored
 * procedures and hands back their results. Most methods build an array of SqlParameter objects and
 * form the procedure name from the shared dataLibrary's database name, the configured object owner
 * and the procedure name. They then run it through dataLibrary, either as a non-query or as a
 * DataSet read. Inputs arrive as plain arguments or as named items in a DBParameters bag, whose
 * values are converted to strings or integers before binding. Every method rethrows errors to its
 * caller, so a failure surfaces as an exception rather than as a false or empty result.
 * GetIFSCBank alone works outside the shared dataLibrary, opening and closing its own DataLib
 * built from application settings.
 */
#region "NameSpaces Used"

using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;

#endregion

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        #region "Methods"

        /// <summary>
        ///     Dal to save BSE Cheque Deposit challan
        /// </summary>
        public bool SaveBSEChequeDepositChallan(DBParameters parameters)
        {
            // Reads the challan fields from the bag, binds them to nine parameters and saves
            // through spBSEChequeDepositChallanSave; it returns true whenever the call finishes
            // and never returns false, because any failure is rethrown.
            IDbDataParameter[] sqlParam = null;
            string strStoreProcName = string.Empty;
            string UniqueID, BSEMembID, TotalAmount, Remarks, Status, UserID;
            int ChequeChallanID = 0;
            string[] sChequeGroupIDs = null;
            string[] sDepositChallanNo = null;
            try
            {
                // An empty or missing ChequeChallanID leaves the value at 0, which is sent to the
                // procedure as is; any other non-numeric text makes Convert.ToInt32 throw a
                // FormatException before anything is written.
                if (parameters.Item("ChequeChallanID") != null && Convert.ToString(parameters.Item("ChequeChallanID").Value) != "")
                    ChequeChallanID = Convert.ToInt32(parameters.Item("ChequeChallanID").Value);
                // BSEMembID, TotalAmount and UserID stay as text here and go into Int and Decimal
                // parameters; the conversion happens when the command runs, so text that is not a
                // number fails there and not while the bag is read.
                BSEMembID = Convert.ToString(parameters.Item("BSEMembID").Value);
                UniqueID = Convert.ToString(parameters.Item("UniqueID").Value);
                TotalAmount = Convert.ToString(parameters.Item("TotalAmount").Value);
                // Both array items must really hold string arrays; a value of any other type fails
                // this cast with InvalidCastException.
                sDepositChallanNo = (string[])parameters.Item("DepositChallanNo").Value;
                sChequeGroupIDs = (string[])parameters.Item("ChequeGroupIDs").Value;
                Remarks = Convert.ToString(parameters.Item("Remarks").Value);
                Status = Convert.ToString(parameters.Item("Status").Value);
                UserID = Convert.ToString(parameters.Item("UserID").Value);


                sqlParam = new IDbDataParameter[9];
                sqlParam[0] = new SqlParameter("@ChequeChallanID", SqlDbType.Int);
                sqlParam[0].Value = ChequeChallanID;

                sqlParam[1] = new SqlParameter("@UniqueID", SqlDbType.VarChar, 50);
                sqlParam[1].Value = UniqueID;

                sqlParam[2] = new SqlParameter("@BSEMembID", SqlDbType.Int);
                sqlParam[2].Value = BSEMembID;

                sqlParam[3] = new SqlParameter("@ChequeGroupIDs", SqlDbType.VarChar, 500);
                // The cheque group IDs reach the procedure as one comma-separated string, so
                // {"12","15"} becomes "12,15"; a null array makes String.Join throw
                // ArgumentNullException.
                sqlParam[3].Value = String.Join(",",sChequeGroupIDs);

                sqlParam[4] = new SqlParameter("@DepositChallanNo", SqlDbType.VarChar, 500);
                // The challan numbers are joined the same way, within the same 500 characters.
                sqlParam[4].Value = String.Join(",", sDepositChallanNo);

                sqlParam[5] = new SqlParameter("@TotalAmount", SqlDbType.Decimal);
                sqlParam[5].Value = TotalAmount;

                sqlParam[6] = new SqlParameter("@Remarks", SqlDbType.VarChar, 2000);
                sqlParam[6].Value = Remarks;

                sqlParam[7] = new SqlParameter("@Status", SqlDbType.VarChar, 50);
                sqlParam[7].Value = Status;

                sqlParam[8] = new SqlParameter("@UserID", SqlDbType.Int);
                sqlParam[8].Value = UserID;

                strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEChequeDepositChallanSave";

                // The count returned by ExecuteNonQuery is not inspected, so success is judged
                // only by the absence of an exception.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strStoreProcName, sqlParam);


                return true;
            }
            catch
            {
                // A bare throw keeps the original stack trace, so the caller sees the database or
                // conversion error exactly as raised.
                throw;
            }
        }

        /// To delete Cheque Collection Order.
        public bool DeleteChequeCollectionOrder(string ChequeID) {
            // Deletes one cheque collection order by its ID through spDeleteChequeCollectionOrder;
            // like the challan save it returns true after any run that does not throw, whether or
            // not a row matched.
            IDbDataParameter[] sqlParam = null;

            try {
                //parameter array 
                sqlParam = new IDbDataParameter[1];
                // The fourth argument only names a SourceColumn; the value bound below, declared
                // with a size of 15, is what the procedure receives.
                sqlParam[0] = new SqlParameter("@ChequeID", SqlDbType.VarChar, 15, "ChequeID");
                sqlParam[0].Value = ChequeID;
                sqlParam[0].Direction = ParameterDirection.Input;

                //set SProc
                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteChequeCollectionOrder";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return true;
            }
            catch {
                throw;
            }
        }

        /// To delete BSE Cheque Deposit challan.
        public bool DeleteBSEChequeDepositChallan(string ChequeChalanID) {
            // Same pattern as DeleteChequeCollectionOrder, for a deposit challan: the ID is taken
            // as a string and bound as VarChar(15) to spDeleteBSEChequeDepositChallan, unlike the
            // Int used for @ChequeChallanID in the save method.
            IDbDataParameter[] sqlParam = null;

            try {
                //parameter array 
                sqlParam = new IDbDataParameter[1];
                sqlParam[0] = new SqlParameter("@ChequeChallanID", SqlDbType.VarChar, 15, "ChequeChallanID");
                sqlParam[0].Value = ChequeChalanID;
                sqlParam[0].Direction = ParameterDirection.Input;

                //set SProc
                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteBSEChequeDepositChallan";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return true;
            }
            catch {
                throw;
            }
        }

        /// To get SIP days.
        public DataSet GetSTPSipdays(string AMC_Code,string product_Code) {
            // Reads SIP dates for an AMC and product code through spGetNSESIPDates and returns the
            // whole DataSet unchanged, leaving table and row checks to the caller.
            IDbDataParameter[] sqlParam = null;
            DataSet dsSTPSip;

            try {
                //parameter array 

                sqlParam = new IDbDataParameter[2];
                // No size is given for either VarChar, so each length is taken from its value when
                // the command runs.
                sqlParam[0] = new SqlParameter("@AMC_CODE", SqlDbType.VarChar);
                sqlParam[0].Value = AMC_Code;
                sqlParam[0].Direction = ParameterDirection.Input;

                sqlParam[1] = new SqlParameter("@PRODUCT_CODE", SqlDbType.VarChar);
                sqlParam[1].Value = product_Code;
                sqlParam[1].Direction = ParameterDirection.Input;

                //set SProc
                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSESIPDates";
                dsSTPSip = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return dsSTPSip;
            }
            catch {
                throw;
            }
        }

        /// To Fetch  Mandate's Details
        public DataTable GetPendingMandateStatus() {
            // No parameters are bound here, so the rows returned depend only on the database
            // state; the result comes back directly as a DataTable.
            try {
                DataTable dtData = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".MandateStatus ");
                return dtData;
            }
            catch {
                throw;
            }
        }

        /// To Fetch minimum amount for a fund or an STP.
        public string GetBSEFundMinAmtSTP(int FundID, int Unique_No, bool IsSTP=false, string Frequency = "Monthly") {
            // Returns the minimum amount as text, taken from the first column of the first row the
            // procedure returns, or an empty string when there is no table or no row.
            IDbDataParameter[] sqlParam = null;
            string strMinAmt = string.Empty;
            string strStoreProcName = "";
            try
            {
                //parameter array               
                sqlParam = new IDbDataParameter[2];
                // IsSTP picks both the first parameter and the procedure: false sends @FundID to
                // spGetFundMinAmt, true sends @Frequency to spGetBSESTPMinAmt and ignores FundID.
                // For example FundID 12, Unique_No 5 and IsSTP false bind @FundID=12 and
                // @Unique_No=5 for spGetFundMinAmt; IsSTP true with the default binds
                // @Frequency="Monthly" instead.
                if (!IsSTP)
                {
                    sqlParam[0] = new SqlParameter("@FundID", SqlDbType.Int);
                    sqlParam[0].Value = FundID;
                    sqlParam[0].Direction = ParameterDirection.Input;
                }
                else
                {
                    sqlParam[0] = new SqlParameter("@Frequency", SqlDbType.VarChar,50);
                    sqlParam[0].Value = Frequency;
                    sqlParam[0].Direction = ParameterDirection.Input;
                }

                sqlParam[1] = new SqlParameter("@Unique_No", SqlDbType.Int);
                sqlParam[1].Value = Unique_No;
                sqlParam[1].Direction = ParameterDirection.Input;
                // This second IsSTP test must stay in step with the first one; changing only one
                // of them would pair a parameter with the wrong procedure.
                if (!IsSTP)
                {
                     strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetFundMinAmt";
                }
                else
                {
                      strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESTPMinAmt";
                }
                
                DataSet dsMinAmt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                // Each level is checked in turn, so a null set, an empty table collection or an
                // empty first table all fall through to the empty string instead of throwing.
                if(dsMinAmt!=null)
                if (dsMinAmt.Tables != null && dsMinAmt.Tables.Count > 0)
                    if (dsMinAmt.Tables[0].Rows.Count > 0)
                        strMinAmt = dsMinAmt.Tables[0].Rows[0][0].ToString();

                return strMinAmt;
            }
            catch
            {
                throw;
            }
        }

        /// To Fetch  STP days.
        public DataSet GetSTpdays(int amcID,int fundid=0,string Frequency="")
        {
            // Returns STP days for an AMC, optionally narrowed by fund and frequency; the defaults
            // 0 and "" are still bound and sent, so the procedure alone decides what those values
            // mean.
            IDbDataParameter[] sqlParam = null;
            DataSet dsSTpDate;

            try
            {
                //parameter array 
                
                sqlParam = new IDbDataParameter[3];
                sqlParam[0] = new SqlParameter("@AmcId", SqlDbType.BigInt);
                sqlParam[0].Value = amcID;
                sqlParam[0].Direction = ParameterDirection.Input;
                // Passing the value to the constructor lets the type be inferred from it, Int for
                // fundid and NVarChar for Frequency; the Value line after it sets the same value
                // again.
                sqlParam[1] = new SqlParameter("@fundid", fundid);
                sqlParam[1].Value = fundid;
                sqlParam[1].Direction = ParameterDirection.Input;
                sqlParam[2] = new SqlParameter("@Frequency", Frequency);
                sqlParam[2].Value = Frequency;
                sqlParam[2].Direction = ParameterDirection.Input;

                //set SProc
                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSTPDays";
                dsSTpDate = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return dsSTpDate;
            }
            catch
            {
                throw;
            }
        }

        /// To Fetch  Reinvest tag.
        public DataTable GetReinvesttag(string fundname) {
            // Looks up reinvest tag rows for a fund name and returns only the first table; a
            // result set with no tables makes Tables[0] throw IndexOutOfRangeException.
            IDbDataParameter[] sqlParam = null;
            DataTable dtReinvest = null;
            try {
                //parameter array              

                sqlParam = new IDbDataParameter[1];
                sqlParam[0] = new SqlParameter("@fundname", SqlDbType.NVarChar);
                sqlParam[0].Value = fundname;
                sqlParam[0].Direction = ParameterDirection.Input;

                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetReinvesttag";

                dtReinvest = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam).Tables[0];
                return dtReinvest;
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// Sends a registration number and an order number, both as VarChar(100), to
        /// spUpdateChildOrder and returns the DataSet the procedure produces; the empty DataSet
        /// created first is replaced by that result on every successful call.
        /// </summary>
        public DataSet UpdateChildOrder(DBParameters parameters)
        {
            IDbDataParameter[] sqlParam = null;
            DataSet objChildOrderDS = null;

            string strRegnNo = string.Empty;
            string strOrderNumber = string.Empty;
            try
            {
                objChildOrderDS = new DataSet();

                strRegnNo = Convert.ToString(parameters.Item("RegnNo").Value);
                strOrderNumber = Convert.ToString(parameters.Item("OrderNumber").Value);

                sqlParam = new IDbDataParameter[2];
                sqlParam[0] = new SqlParameter("@RegNo", SqlDbType.VarChar, 100);
                sqlParam[0].Value = strRegnNo;
                sqlParam[0].Direction = ParameterDirection.Input;

                sqlParam[1] = new SqlParameter("@OrderNumber", SqlDbType.VarChar, 100);
                sqlParam[1].Value = strOrderNumber;
                sqlParam[1].Direction = ParameterDirection.Input;
                string strStoreProcName = string.Empty;
                strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateChildOrder";

                objChildOrderDS = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return objChildOrderDS;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Records a UPI payment response against one or more orders: the order number text may
        /// hold several orders separated by '|', and spUpdateUPIDetails runs once for each, with
        /// the same type, message, VPA, client code, account and status every time.
        /// </summary>
        public DataSet UpdateUPIDetails(DBParameters parameters)
        {
            IDbDataParameter[] sqlParam = null;
            DataSet objChildOrderDS = null;

            string strTranType = string.Empty;
            string strOrderNumber = string.Empty;
            string strResponseMes = string.Empty;
            string strvpaid = string.Empty;
            string strClientcode = string.Empty;
            string straccountnumber = string.Empty;
            string strStoreProcName = string.Empty;
            int intUPIStatus = 0;
            try
            {
                objChildOrderDS = new DataSet();

                strTranType = Convert.ToString(parameters.Item("TranType").Value);
                strOrderNumber = Convert.ToString(parameters.Item("ordernumber").Value);
                strResponseMes = Convert.ToString(parameters.Item("ResponseMes").Value);
                strvpaid = Convert.ToString(parameters.Item("vpaid").Value);
                strClientcode = Convert.ToString(parameters.Item("Clientcode").Value);
                straccountnumber = Convert.ToString(parameters.Item("accountnumber").Value);
                // A null UPIStatus converts to 0; text that is not a whole number throws
                // FormatException before any order is updated.
                intUPIStatus = Convert.ToInt32(parameters.Item("UPIStatus").Value);
                // For example "ORD1|ORD2" gives two calls, binding @OrderNumber "ORD1" and then
                // "ORD2"; text without '|' gives a single call.
                string[] arrOrderNumber = strOrderNumber.Split(new Char[] { '|' });
                for (int i=0; arrOrderNumber.Length > i; i++)
                {
                    sqlParam = new IDbDataParameter[7];
                    sqlParam[0] = new SqlParameter("@TranType", SqlDbType.VarChar, 100);
                    sqlParam[0].Value = strTranType.Trim();
                    sqlParam[0].Direction = ParameterDirection.Input;

                    sqlParam[1] = new SqlParameter("@OrderNumber", SqlDbType.VarChar, 100);
                    // Trimming each piece lets spaces around the separators through harmlessly, so
                    // "ORD1 | ORD2" binds the same two order numbers as "ORD1|ORD2".
                    sqlParam[1].Value = arrOrderNumber[i].ToString().Trim();
                    sqlParam[1].Direction = ParameterDirection.Input;

                    sqlParam[2] = new SqlParameter("@ResponseMes", SqlDbType.VarChar, 100);
                    sqlParam[2].Value = strResponseMes.Trim();
                    sqlParam[2].Direction = ParameterDirection.Input;

                    sqlParam[3] = new SqlParameter("@vpaid", SqlDbType.VarChar, 100);
                    sqlParam[3].Value = strvpaid.Trim();
                    sqlParam[3].Direction = ParameterDirection.Input;

                    sqlParam[4] = new SqlParameter("@Clientcode", SqlDbType.VarChar, 100);
                    sqlParam[4].Value = strClientcode.Trim();
                    sqlParam[4].Direction = ParameterDirection.Input;

                    sqlParam[5] = new SqlParameter("@accountnumber", SqlDbType.VarChar, 100);
                    sqlParam[5].Value = straccountnumber.Trim();
                    sqlParam[5].Direction = ParameterDirection.Input;

                    // For an Int parameter the size of 100 has no effect; the value is the single
                    // status read before the loop.
                    sqlParam[6] = new SqlParameter("@UPIStatus", SqlDbType.Int, 100);
                    sqlParam[6].Value = intUPIStatus;
                    sqlParam[6].Direction = ParameterDirection.Input;
                    strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateUPIDetails";

                    // Each pass overwrites the result, so only the DataSet from the last order's
                    // call is returned; if a middle call throws, the calls already made are not
                    // undone here and the remaining orders are not attempted.
                    objChildOrderDS = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                }
                return objChildOrderDS;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up bank details for an IFSC code through its own DataLib, whose source key and
        /// config file path come from appSettings, against the fixed VMGSys database with the owner
        /// also read from appSettings.
        /// </summary>
        public DataTable GetIFSCBank(string IFSCCODE)
        {
            DataLib clsDataLib = null;
            IDbDataParameter[] sqlParam = null;
            string strStoreProcName = "VMGSys." + ConfigurationManager.AppSettings["DBObjectOwner"] + ".spgetIFSCCodeDetails";
            DataSet dsIFSCBank = null;
            try
            {
                sqlParam = new IDbDataParameter[1];
                sqlParam[0] = new SqlParameter("@IFSC", SqlDbType.VarChar, 100);
                sqlParam[0].Value = IFSCCODE;
                clsDataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                dsIFSCBank = clsDataLib.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                // Only the first table is returned; a result set with no tables throws here, and
                // the finally block still runs.
                return dsIFSCBank.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block runs on success and on failure, so the private DataLib is
                // closed either way; the null check covers a failure in the DataLib constructor
                // itself.
                if (clsDataLib != null)
                {
                    clsDataLib.Close();
                    clsDataLib = null;
                }
            }
        }

        /// <summary>
        /// Reads the member ID and Ifaid from the bag as integers and returns the DataSet from
        /// spMembKycDetails.
        /// </summary>
        public DataSet VidioKycDetails(DBParameters parameters)
        {
            IDbDataParameter[] sqlParam = null;
            DataSet Videokyc = null;

            try {
                string strStoreProcName = "";
             

              // A null value converts to 0 and is sent as such, while text that is not a whole
              // number throws FormatException before the procedure is called.
              int  MembId = Convert.ToInt32(parameters.Item("membid").Value);             
               int Ifaid = Convert.ToInt32(parameters.Item("Ifaid").Value);
                //parameter array 
                sqlParam = new IDbDataParameter[2];                
                sqlParam[0] = new SqlParameter("@MembId", SqlDbType.Int);
                sqlParam[0].Value = MembId;
                sqlParam[0].Direction = ParameterDirection.Input;
                 sqlParam[1] = new SqlParameter("@Ifaid", SqlDbType.Int);
                sqlParam[1].Value = Ifaid;
                sqlParam[1].Direction = ParameterDirection.Input;
                
                //set SProc
                 strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spMembKycDetails";

                Videokyc = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
            }
            catch
            {
                throw;
            }
            // Returning after the try block has the same effect as returning inside it, since the
            // catch always rethrows.
            return Videokyc;
        }

        /// <summary>
        /// Returns purchase details for a mandate, keyed by customer registration ID and member ID,
        /// with CallFrom passed through unchanged as a VarChar(30).
        /// </summary>
        public DataSet GetPurchaseDetailsForMandate(int membID, string CustRegiId,string CallFrom)
        {
            IDbDataParameter[] sqlParam = null;
            DataSet dsPurchaseDetail = null;
            try
            {
                sqlParam = new IDbDataParameter[3];
                sqlParam[0] = new SqlParameter("@CustRegiId", SqlDbType.VarChar, 30, "CustRegiId");
                sqlParam[0].Value = CustRegiId;
                sqlParam[0].Direction = ParameterDirection.Input;

                // The size of 30 has no effect on an Int parameter; only the member ID value
                // matters.
                sqlParam[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30, "MembiD");
                sqlParam[1].Value = membID;
                sqlParam[1].Direction = ParameterDirection.Input;


                sqlParam[2] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 30, "CallFrom");
                sqlParam[2].Value = CallFrom;
                sqlParam[2].Direction = ParameterDirection.Input;

                //set SProc
                string strStoreProcName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetPurchaseDetailsMandate";

                dsPurchaseDetail = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strStoreProcName, sqlParam);
                return dsPurchaseDetail;
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// AssetClass,ID
    /// </summary>
    enum AssetClassID
    {
        /// <summary>
        /// AssetClassID has no access modifier, so it is visible only inside this assembly; its
        /// numbers 1 to 11 are set explicitly, so reordering the members does not change their
        /// values.
        /// </summary>
        Stock = 1,
        MutualFund = 2,
        ULIPPolicies = 3,
        Bullion = 4,
        FDANDBonds = 5,
        RecurringDeposit = 6,
        OtherInvestment = 7,
        LifeInsurance = 8,
        HealthInsuranceCover = 9,
        OtherInsurance = 10,
        PPF = 11
    }

    public enum InvestmentType
    {
        /// <summary>
        /// InvestmentType numbers its members on its own scale: PPF is 3 here but 11 in
        /// AssetClassID, so a value cast from one enum to the other names a different member.
        /// </summary>
        FixedDepositAndBonds = 1,
        RecurringDeposits = 2,
        PPF = 3
    }
}
