/*
 * Data-access methods of the OnlineTransaction class that pass BSE mandate, order, fund and scheme
 * data between callers and SQL Server stored procedures through the shared dataLibrary. Each call
 * builds a new SqlParameter array and runs the procedure as a non-query, scalar or dataset read.
 * Most procedure names get the current database (dataLibrary.DBInUse) and DBSettings.DBObjectOwner
 * as a prefix. Two exceptions: GetCustMobilePackName uses a fixed "WMAdmin" prefix, and
 * UpdateMembBankDetaFromBSE uses DBSettings.CommonDBName. The mandate batch methods send the
 * selected rows of a caller's DataTable one at a time and write the output parameters back into
 * those rows, then return that same table. Every method rethrows exceptions except
 * UpdateBSESPaymentStatus, which swallows them and returns an empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        #region BSE_Functionalitity

        /// <summary>
        /// Sends every row whose Select column is true to spSaveBSEMandate, one call per row, and
        /// returns the same DataTable instance with SaveRemark, and sometimes Select, updated in
        /// place. The table must hold every column read below plus SaveRemark and Select. A missing
        /// column makes the DataRow indexer throw, and that exception is rethrown. Rows not
        /// selected pass through unchanged, and an empty table or no selected rows returns the
        /// table with no database call.
        /// </summary>
        public DataTable SaveBSEMandate(DataTable CustomerDetails)
        {
            //Add the input parameter and set the properties. 
            IDbDataParameter[] parameters = null;

            try
            {
                // DataTable.Select returns an array snapshot of the matching rows, so setting
                // dr["Select"] to false later in the loop does not disturb the iteration.
                foreach (DataRow dr in CustomerDetails.Select("Select=true"))
                {
                    {
                        #region Comm_SaveBSEMandate

                        string isp = "";
                        // The 19 slots follow the procedure's parameter list. Slot 16 is read back
                        // after the call, so the output handling below depends on that index.
                        parameters = new IDbDataParameter[19];
                        // Each value goes in as the raw column value. A DBNull in the row is sent
                        // as SQL NULL, except for the date columns, which get the explicit check
                        // below.
                        parameters[0] = new SqlParameter("@MANDATECODE", SqlDbType.VarChar, 20);
                        parameters[0].Value = dr["MANDATECODE"];
                        parameters[0].Direction = ParameterDirection.Input;
                        parameters[1] = new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 10);
                        parameters[1].Value = dr["CLIENTCODE"];
                        parameters[1].Direction = ParameterDirection.Input;
                        parameters[2] = new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 150);
                        parameters[2].Value = dr["CLIENTNAME"];
                        parameters[2].Direction = ParameterDirection.Input;
                        parameters[3] = new SqlParameter("@MEMBERCODE", SqlDbType.VarChar, 25);
                        parameters[3].Value = dr["MEMBERCODE"];
                        parameters[3].Direction = ParameterDirection.Input;
                        parameters[4] = new SqlParameter("@BANKNAME", SqlDbType.VarChar, 40);
                        parameters[4].Value = dr["BANKNAME"];
                        parameters[4].Direction = ParameterDirection.Input;
                        parameters[5] = new SqlParameter("@AMOUNT", SqlDbType.Decimal, 18);
                        parameters[5].Value = dr["AMOUNT"];
                        parameters[5].Direction = ParameterDirection.Input;
                        parameters[6] = new SqlParameter("@REGNDATE", SqlDbType.DateTime);
                        // DBNull.ToString() returns an empty string, so both a null and an empty
                        // value become DBNull.Value. The DateTime parameter then gets SQL NULL
                        // instead of an empty string.
                        if (dr["REGNDATE"].ToString() != "")
                            parameters[6].Value = dr["REGNDATE"];
                        else
                            parameters[6].Value = DBNull.Value;
                        parameters[6].Direction = ParameterDirection.Input;
                        parameters[7] = new SqlParameter("@STATUS", SqlDbType.VarChar, 1);
                        // The row's STATUSID column feeds the @STATUS parameter, which is declared
                        // as a one-character VarChar.
                        parameters[7].Value = dr["STATUSID"];
                        parameters[7].Direction = ParameterDirection.Input;
                        parameters[8] = new SqlParameter("@UMRNNO", SqlDbType.VarChar, 25);
                        parameters[8].Value = dr["UMRNNO"];
                        parameters[8].Direction = ParameterDirection.Input;
                        parameters[9] = new SqlParameter("@REMARKS", SqlDbType.VarChar, 500);
                        parameters[9].Value = dr["REMARKS"];
                        parameters[9].Direction = ParameterDirection.Input;
                        parameters[10] = new SqlParameter("@APPROVEDDATE", SqlDbType.DateTime);
                        if (dr["APPROVEDDATE"].ToString() != "")
                            parameters[10].Value = dr["APPROVEDDATE"];
                        else
                            parameters[10].Value = DBNull.Value;
                        parameters[10].Direction = ParameterDirection.Input;
                        parameters[11] = new SqlParameter("@BANKACCOUNTNUMBER", SqlDbType.VarChar, 20);
                        parameters[11].Value = dr["BANKACCOUNTNUMBER"];
                        parameters[11].Direction = ParameterDirection.Input;
                        parameters[12] = new SqlParameter("@MANDATETYPE", SqlDbType.VarChar, 20);
                        parameters[12].Value = dr["MANDATETYPE"];
                        parameters[12].Direction = ParameterDirection.Input;
                        parameters[13] = new SqlParameter("@DATEOFUPLOAD", SqlDbType.DateTime);
                        if (dr["DATEOFUPLOAD"].ToString() != "")
                            parameters[13].Value = dr["DATEOFUPLOAD"];
                        else
                            parameters[13].Value = DBNull.Value;
                        parameters[13].Direction = ParameterDirection.Input;
                        parameters[14] = new SqlParameter("@BANKBRANCH", SqlDbType.VarChar, 35);
                        parameters[14].Value = dr["BANKBRANCH"];
                        parameters[14].Direction = ParameterDirection.Input;

                        parameters[15] = new SqlParameter("@ifaid", SqlDbType.Int);
                        parameters[15].Value = dr["IFAID"];
                        parameters[15].Direction = ParameterDirection.Input;
                        // @SaveRemark starts as DBNull and is InputOutput, so the procedure can
                        // hand back a message in it. It is read after ExecuteNonQuery returns.
                        parameters[16] = new SqlParameter("@SaveRemark", SqlDbType.VarChar, 200);
                        parameters[16].Value = DBNull.Value;
                        parameters[16].Direction = ParameterDirection.InputOutput;
                        parameters[17] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                        parameters[17].Value = dr["LogiDetaID"];
                        parameters[17].Direction = ParameterDirection.Input;
                        parameters[18] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 15);
                        parameters[18].Value = dr["IFSCCode"];
                        parameters[18].Direction = ParameterDirection.Input;
                        // Builds a three-part name of database, owner and procedure. For example,
                        // DBInUse "DbA" and owner "dbo" give "DbA.dbo.spSaveBSEMandate".
                        isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEMandate";

                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, isp, parameters);

                        // Only a non-null, non-empty remark overwrites SaveRemark. Otherwise
                        // whatever the row already held in SaveRemark stays.
                        if (parameters[16].Value != DBNull.Value && Convert.ToString(parameters[16].Value) != "")
                        {
                            dr["SaveRemark"] = parameters[16].Value;
                            // Only this exact text clears Select. The row then drops out of any
                            // later Select("Select=true") filter on the same table, such as a
                            // following CheckBSEMandate call with this table.
                            if (Convert.ToString(parameters[16].Value) == "Client Code not available")
                            {
                                dr["Select"] = false;
                            }
                        }


                        #endregion
                    }



                }

                // The returned object is the input table itself, not a copy.
                return CustomerDetails;
            }
            catch
            {
                throw;
            }
        }

        public DataTable CheckBSEMandate(DataTable CustomerDetails)
        {
            //Add the input parameter and set the properties. 
            IDbDataParameter[] parameters = null;
            try
            {
                foreach (DataRow dr in CustomerDetails.Select("Select=true"))
                {
                    {
                        string isp = "";
                        // 18 slots. Slot 16 (@SaveRemark) and slot 17 (@IFSCCode) are both read
                        // back after the call.
                        parameters = new IDbDataParameter[18];
                        parameters[0] = new SqlParameter("@MANDATECODE", SqlDbType.VarChar, 20);
                        parameters[0].Value = dr["MANDATECODE"];
                        parameters[0].Direction = ParameterDirection.Input;
                        parameters[1] = new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 10);
                        parameters[1].Value = dr["CLIENTCODE"];
                        parameters[1].Direction = ParameterDirection.Input;
                        parameters[2] = new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 150);
                        parameters[2].Value = dr["CLIENTNAME"];
                        parameters[2].Direction = ParameterDirection.Input;
                        parameters[3] = new SqlParameter("@MEMBERCODE", SqlDbType.VarChar, 25);
                        parameters[3].Value = dr["MEMBERCODE"];
                        parameters[3].Direction = ParameterDirection.Input;
                        parameters[4] = new SqlParameter("@BANKNAME", SqlDbType.VarChar, 40);
                        parameters[4].Value = dr["BANKNAME"];
                        parameters[4].Direction = ParameterDirection.Input;
                        parameters[5] = new SqlParameter("@AMOUNT", SqlDbType.Decimal, 18);
                        parameters[5].Value = dr["AMOUNT"];
                        parameters[5].Direction = ParameterDirection.Input;
                        parameters[6] = new SqlParameter("@REGNDATE", SqlDbType.DateTime);
                        if (dr["REGNDATE"].ToString() != "")
                            parameters[6].Value = dr["REGNDATE"];
                        else
                            parameters[6].Value = DBNull.Value;
                        parameters[6].Direction = ParameterDirection.Input;
                        parameters[7] = new SqlParameter("@STATUS", SqlDbType.VarChar, 1);
                        parameters[7].Value = dr["STATUSID"];
                        parameters[7].Direction = ParameterDirection.Input;
                        parameters[8] = new SqlParameter("@UMRNNO", SqlDbType.VarChar, 25);
                        parameters[8].Value = dr["UMRNNO"];
                        parameters[8].Direction = ParameterDirection.Input;
                        parameters[9] = new SqlParameter("@REMARKS", SqlDbType.VarChar, 500);
                        parameters[9].Value = dr["REMARKS"];
                        parameters[9].Direction = ParameterDirection.Input;
                        parameters[10] = new SqlParameter("@APPROVEDDATE", SqlDbType.DateTime);
                        if (dr["APPROVEDDATE"].ToString() != "")
                            parameters[10].Value = dr["APPROVEDDATE"];
                        else
                            parameters[10].Value = DBNull.Value;
                        parameters[10].Direction = ParameterDirection.Input;
                        parameters[11] = new SqlParameter("@BANKACCOUNTNUMBER", SqlDbType.VarChar, 20);
                        parameters[11].Value = dr["BANKACCOUNTNUMBER"];
                        parameters[11].Direction = ParameterDirection.Input;
                        parameters[12] = new SqlParameter("@MANDATETYPE", SqlDbType.VarChar, 20);
                        parameters[12].Value = dr["MANDATETYPE"];
                        parameters[12].Direction = ParameterDirection.Input;
                        parameters[13] = new SqlParameter("@DATEOFUPLOAD", SqlDbType.DateTime);
                        if (dr["DATEOFUPLOAD"].ToString() != "")
                            parameters[13].Value = dr["DATEOFUPLOAD"];
                        else
                            parameters[13].Value = DBNull.Value;
                        parameters[13].Direction = ParameterDirection.Input;
                        parameters[14] = new SqlParameter("@BANKBRANCH", SqlDbType.VarChar, 35);
                        parameters[14].Value = dr["BANKBRANCH"];
                        parameters[14].Direction = ParameterDirection.Input;

                        parameters[15] = new SqlParameter("@ifaid", SqlDbType.Int);
                        parameters[15].Value = dr["IFAID"];
                        parameters[15].Direction = ParameterDirection.Input;
                        parameters[16] = new SqlParameter("@SaveRemark", SqlDbType.VarChar, 200);
                        parameters[16].Value = DBNull.Value;
                        parameters[16].Direction = ParameterDirection.InputOutput;
                        parameters[17] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 15);
                        // The row's own IFSCCode is not sent. The parameter starts as NULL, so
                        // only the procedure can supply a value.
                        parameters[17].Value = DBNull.Value;
                        parameters[17].Direction = ParameterDirection.InputOutput;
                        isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckBSEMandate";

                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, isp, parameters);

                        // SaveRemark is overwritten only by a non-empty output. There is no
                        // special-case text here, unlike SaveBSEMandate.
                        if (parameters[16].Value != DBNull.Value && Convert.ToString(parameters[16].Value) != "")
                        {
                            dr["SaveRemark"] = parameters[16].Value;

                        }
                        // A NULL or empty IFSCCode output leaves the row's existing IFSCCode value
                        // in place.
                        if (parameters[17].Value != DBNull.Value && Convert.ToString(parameters[17].Value) != "")
                        {
                            dr["IFSCCode"] = parameters[17].Value;
                        }
                    }
                }
                return CustomerDetails;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Update BSE Order Status after EOD Process
        /// </summary>
        /// <returns></returns>
        public string UpdateBSESPaymentStatus(DBParameters parameters)
        {
            IDbDataParameter[] parameter = null;
            string sRetValue = string.Empty;
            DataTable dt = null;

            try
            {
                // Expects a DataTable stored under the key "StatusData". A value of another type
                // throws InvalidCastException, and a null value fails at dt.Rows. The empty catch
                // below swallows both, so the method returns an empty string.
                dt = (DataTable)parameters.Item("StatusData").Value;

                // Every row is sent with no Select filter, one procedure call per row. The table
                // needs Clientcode, OrderNo, Status, Remarks and OrderRemark columns.
                foreach (DataRow dr in dt.Rows)
                {
                    parameter = new IDbDataParameter[5];

                    parameter[0] = new SqlParameter("@Clientcode", SqlDbType.VarChar, 30);
                    parameter[0].Value = dr["Clientcode"];
                    parameter[0].Direction = ParameterDirection.Input;
                    parameter[1] = new SqlParameter("@OrderNo", SqlDbType.VarChar, 20);
                    parameter[1].Value = dr["OrderNo"];
                    parameter[1].Direction = ParameterDirection.Input;
                    parameter[2] = new SqlParameter("@Status", SqlDbType.VarChar, 5);
                    parameter[2].Value = dr["Status"];
                    parameter[2].Direction = ParameterDirection.Input;
                    parameter[3] = new SqlParameter("@Remarks", SqlDbType.VarChar, 500);
                    parameter[3].Value = dr["Remarks"];
                    parameter[3].Direction = ParameterDirection.Input;
                    parameter[4] = new SqlParameter("@OrderRemark", SqlDbType.VarChar, 500);
                    parameter[4].Value = dr["OrderRemark"];
                    parameter[4].Direction = ParameterDirection.Input;

                    // The square brackets quote the procedure identifier inside the three-part
                    // name.
                    string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".[spUpdateBSEPaymentStatus]";

                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameter);
                }

                // "1" is set only after the loop finishes, so it also comes back for an empty
                // table. If any row throws, this line is skipped, but the rows before that row
                // have already been sent.
                sRetValue = "1";// write success as it should through exception if error comes
            }
            catch
            {

            }

            // Callers tell success ("1") from failure (empty string) only by this value, because
            // no exception leaves the method.
            return sRetValue;
        }

        #endregion

        /// <summary>
        /// Runs spGetBSEPendingOrderList with no parameters and returns the first result table. If
        /// the procedure returns no result set, Tables[0] throws, and the exception is rethrown.
        /// </summary>
        public DataTable GetBSEPendingOrderDeta()
        {
            DataTable retSource = null;
            try
            {
                string sel = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEPendingOrderList";

                retSource = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sel).Tables[0];
                return retSource;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Targets the common database that DBSettings.CommonDBName derives from
        /// dataLibrary.DBInUse, not the current database itself. It sends one member ID and one
        /// string, and any exception is rethrown unchanged.
        /// </summary>
        private void UpdateMembBankDetaFromBSE(int membID, string ECRWealth)
        {
            string spName = "";
            string strWMAdminDBPre = "";
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@membID", SqlDbType.Int);
                // No size is given, so SqlClient infers the parameter size from the string value
                // when it is sent.
                parameters[1] = new SqlParameter("@ECRWealth", SqlDbType.VarChar);
                strWMAdminDBPre = DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner;
                spName = strWMAdminDBPre + ".spUpdateBankDetailsFromBSE ";
                parameters[0].Value = membID;
                parameters[1].Value = ECRWealth;

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
        }

        #region BSE Order

        /// <summary>
        /// The database part of the name is the fixed "WMAdmin", so this read goes to that database
        /// whatever dataLibrary.DBInUse is. It returns the first result table of
        /// spGetCustMobilePackName for one IFAID.
        /// </summary>
        public DataTable GetCustMobilePackName(int IFAID)
        {

            try
            {
                IDbDataParameter[] parameters = null;

                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = IFAID;
                parameters[0].Direction = ParameterDirection.Input;

                string isp = "";
                isp = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetCustMobilePackName";
                DataTable dtTemp = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, isp, parameters).Tables[0];
                return dtTemp;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the scalar from SpGetBSEFundUniqID converted with Convert.ToInt32. A null
        /// scalar, such as no rows, becomes 0. A DBNull scalar makes Convert.ToInt32 throw
        /// InvalidCastException, which is rethrown.
        /// </summary>
        public int GetUniqNo(string SchemeName, string AMCCode)
        {
            IDbDataParameter[] parameters = null;
            int nRetUniqNo = 0;
            try
            {

                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@SchemeName", SqlDbType.VarChar, 500);
                parameters[0].Value = SchemeName;
                parameters[0].Direction = ParameterDirection.Input;
                parameters[1] = new SqlParameter("@AMCCode", SqlDbType.VarChar, 100);
                parameters[1].Value = AMCCode;
                parameters[1].Direction = ParameterDirection.Input;


                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".SpGetBSEFundUniqID";
                nRetUniqNo = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, isp, parameters));
                return nRetUniqNo;
            }
            catch
            {
                throw;
            }
        }

        public int CheckDuplicateMandateID(string MandateID)
        {
            IDbDataParameter[] parameters = null;
            int nRetUniqNo = 0;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@MandateID", SqlDbType.VarChar);
                parameters[0].Value = MandateID;
                parameters[0].Direction = ParameterDirection.Input;


                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicateMandateID";
                nRetUniqNo = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, isp, parameters));
                return nRetUniqNo;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Get Switch Scheme based in AMC Code and Unique No.
        /// </summary>
        /// <param name="Type">SWITCH</param>
        /// <param name="BSEAMCCode"></param>
        /// <param name="UniqueNo"></param>
        /// <returns></returns>
        public DataTable GetSwitchShcemeCode(string Type, string BSEAMCCode, string UniqueNo,string amount)
        {
            try
            {
                // Runs a text EXEC with positional placeholders instead of
                // CommandType.StoredProcedure. The order of the four placeholders in the string,
                // not their names, decides which procedure parameter gets each value. A null Type
                // or BSEAMCCode is sent as an empty string.
                IDbDataParameter[] parameters = new IDbDataParameter[4];
                parameters[0] = new SqlParameter("@Type", SqlDbType.VarChar);
                parameters[0].Value = Type ?? "";
                parameters[1] = new SqlParameter("@BSEAMCCode", SqlDbType.VarChar);
                parameters[1].Value = BSEAMCCode ?? "";
                parameters[2] = new SqlParameter("@UniqueNo", SqlDbType.VarChar);
                // The round trip through Convert.ToInt32 normalizes the number. For example, "
                // 007" becomes "7" and null becomes "0". Non-numeric text throws FormatException
                // before any database call.
                parameters[2].Value = Convert.ToInt32(UniqueNo).ToString();
                parameters[3] = new SqlParameter("@Amount", SqlDbType.VarChar);
                // The amount is parsed and re-formatted with the current culture. For example,
                // "1000.50" stays "1000.50" because decimal keeps its scale, and null becomes "0".
                parameters[3].Value = Convert.ToDecimal(amount).ToString();
                DataTable retSource = dataLibrary.ExecuteDataset(CommandType.Text, "EXEC " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESchemeDetails @Type, @BSEAMCCode, @UniqueNo, @Amount", parameters).Tables[0];
                return retSource;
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

        #region BSE ISIP Order

        public DataTable GetBSEISIPOrderDeta(string xsipOrderID)
        {

            IDbDataParameter[] parameters = null;
            try
            {

                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@ClientOrderID", SqlDbType.VarChar, 20);
                parameters[0].Value = xsipOrderID;
                parameters[0].Direction = ParameterDirection.Input;

                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEISIPOrderDeta";
                DataTable dtTemp = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, isp, parameters).Tables[0];
                return dtTemp;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends the order ID and an integer status to spUpdateISIPClieOrderConfByClient. It
        /// returns true once the call completes and never returns false, because any failure is
        /// rethrown.
        /// </summary>
        public bool UpdateISIPCustomerOrderConfirmation(string xsipID, int Status)
        {

            IDbDataParameter[] parameters = null;
            try
            {

                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@ClientOrderID", SqlDbType.VarChar, 100);
                parameters[0].Value = xsipID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[1].Value = Status;
                parameters[1].Direction = ParameterDirection.Input;

                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateISIPClieOrderConfByClient";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, isp, parameters);
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Other Function

        public string GetBSEFundMinAmt(int FundID, int Unique_No, bool IsSIP = false, string Frequency = "Monthly")
        {
            IDbDataParameter[] parameters = null;
            string strFundMinAmt = string.Empty;
            string isp = "";
            try
            {
                parameters = new IDbDataParameter[2];
                if (!IsSIP)
                {
                    parameters[0] = new SqlParameter("@FundID", SqlDbType.Int);
                    parameters[0].Value = FundID;
                    parameters[0].Direction = ParameterDirection.Input;
                }
                else
                {
                    parameters[0] = new SqlParameter("@Frequency", SqlDbType.VarChar, 50);
                    parameters[0].Value = Frequency;
                    parameters[0].Direction = ParameterDirection.Input;
                }
                parameters[1] = new SqlParameter("@Unique_No", SqlDbType.Int);
                parameters[1].Value = Unique_No;
                parameters[1].Direction = ParameterDirection.Input;

                if (!IsSIP)
                {
                    isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetFundMinAmt";
                }
                else
                {
                    isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESIPMinAmt";
                }

                DataSet dsRet = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, isp, parameters);
                // Takes the first cell of the first row as text. A null DataSet, no tables or no
                // rows leave the empty string, and a DBNull cell also becomes an empty string
                // through ToString().
                if (dsRet != null)
                    if (dsRet.Tables != null && dsRet.Tables.Count > 0)
                        if (dsRet.Tables[0].Rows.Count > 0)
                            strFundMinAmt = dsRet.Tables[0].Rows[0][0].ToString();

                return strFundMinAmt;
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetFundReturnValue(int FundID)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];

                parameters[0] = new SqlParameter("@FundID", SqlDbType.Int);
                parameters[0].Value = FundID;
                parameters[0].Direction = ParameterDirection.Input;

                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetFundReturnValue";

                DataTable dtTme = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, isp, parameters).Tables[0];
                return dtTme;
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the whole DataSet rather than one table, so callers can read every result set
        /// that spGetBSESIPCustManData produces.
        /// </summary>
        public DataSet GetBSESIPCustomerMandateData(int MembID, string BSEClientCode)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@MembID", SqlDbType.Int);
                parameters[0].Value = MembID;
                parameters[0].Direction = ParameterDirection.Input;
                parameters[1] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 100);
                parameters[1].Value = BSEClientCode;
                parameters[1].Direction = ParameterDirection.Input;

                string isp = "";
                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESIPCustManData";
                DataSet dset = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, isp, parameters);
                return dset;
            }
            catch
            {
                throw;
            }
        }

        public string GetFundName(int FundID, string RegifundCode, string DividentType)
        {
            IDbDataParameter[] parameters = null;
            string sRetValue = string.Empty;
            string isp = "";
            try
            {
                parameters = new IDbDataParameter[4];
                parameters[0] = new SqlParameter("@FundID", SqlDbType.Int);
                parameters[0].Value = FundID;
                parameters[0].Direction = ParameterDirection.Input;
                parameters[1] = new SqlParameter("@FundRegiCode", SqlDbType.VarChar, 100);
                parameters[1].Value = RegifundCode;
                parameters[1].Direction = ParameterDirection.Input;
                parameters[2] = new SqlParameter("@DivedentFlag", SqlDbType.VarChar, 20);
                parameters[2].Value = DividentType;
                parameters[2].Direction = ParameterDirection.Input;
                parameters[3] = new SqlParameter("@FundName", SqlDbType.VarChar, 500);
                parameters[3].Value = null;
                // InputOutput lets spGetBSEFundName write the name into this slot, which is then
                // read after ExecuteNonQuery.
                parameters[3].Direction = ParameterDirection.InputOutput;

                isp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEFundName";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, isp, parameters);
                // Only a non-DBNull output is converted. Otherwise sRetValue keeps its initial
                // empty string.
                if (parameters[3].Value != DBNull.Value)
                {
                    sRetValue = Convert.ToString(parameters[3].Value);
                }
                return sRetValue;
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
