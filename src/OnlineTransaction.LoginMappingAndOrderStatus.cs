/*
 * Reads and writes BSE order, STP, login-mapping, mandate, signature and order-log records by
 * calling SQL Server stored procedures through the shared dataLibrary object. Most methods build
 * an array of typed SqlParameters and name the procedure as database.owner.procedure, using
 * dataLibrary.DBInUse and DBSettings.DBObjectOwner. Both then go to ExecuteNonQuery,
 * ExecuteDataset or GetDataTable. Read methods return the first table of the result, and write
 * methods return true once the call completes or let the exception propagate.
 * SaveBSECustLogiDetaMap is the one write method that returns false instead; it reads the
 * registration status first and feeds it into the mapping save, so those two calls keep that
 * order. UpdateOrderStatus and BseLogOrder send one procedure call per row of the table they are
 * given.
 */
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    #region using
    using System;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
    using Bralerio.Shared.DataAccess;
    using System.Data;
    using System.Data.SqlClient;
    using Bralerio.Shared.VMGold;
    #endregion

    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// Receives the response in the file created by BSE
        /// </summary>
        public bool UpdateSTPOrderConfirmationByBSE(string OrderNo, Int32 Status, string BSEOrderRefNo, string Remark, Int32 orderdetailid)
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                // Five input parameters go to spUpdateSTPOrderStatus: the client order number, the
                // status code, the exchange order reference, a remark and the order detail id.
                // Stored procedure parameters bind by name, so each name here must match the
                // procedure's own parameter name.
                commandParameters = new IDbDataParameter[5];

                // OrderNo arrives as a string but the parameter is declared BigInt, so the text is
                // converted to a number when the command executes. A value that cannot be read as
                // a number makes execution fail, and the exception reaches the caller through the
                // rethrow below.
                commandParameters[0] = new SqlParameter("@ClientorderID", SqlDbType.BigInt, 15);
                commandParameters[0].Value = OrderNo;
                commandParameters[0].Direction = ParameterDirection.Input;

                commandParameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                commandParameters[1].Value = Status;
                commandParameters[1].Direction = ParameterDirection.Input;

                commandParameters[2] = new SqlParameter("@BSEOrderID", SqlDbType.VarChar, 30);
                commandParameters[2].Value = BSEOrderRefNo;
                commandParameters[2].Direction = ParameterDirection.Input;

                // The remark is bounded by the 800-character parameter size.
                commandParameters[3] = new SqlParameter("@Remark", SqlDbType.VarChar, 800);
                commandParameters[3].Value = Remark;
                commandParameters[3].Direction = ParameterDirection.Input;

                commandParameters[4] = new SqlParameter("@OrderDetailId", SqlDbType.Int);
                commandParameters[4].Value = orderdetailid;
                commandParameters[4].Direction = ParameterDirection.Input;

                // Builds the three-part name database.owner.procedure from DBInUse and
                // DBObjectOwner. Every method in this class follows the same pattern, so changing
                // either setting moves all of these calls together.
                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateSTPOrderStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);
                // Returns true only after the procedure has run. Any failure leaves as an
                // exception instead, so callers never see false from this method.
                return true;
            }
            catch
            {
                // Rethrows with the original stack trace; this catch does no handling of its own.
                throw;
            }
        }

        /// <summary>
        /// Gets the STP order status
        /// </summary>
        /// <param name="stpOrderID"></param>
        /// <returns></returns>
        public DataTable GetBSESTPOrderStatusDetail(string stpOrderID)
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                commandParameters = new IDbDataParameter[1];

                // The STP id is declared VarChar(10), which bounds its length.
                commandParameters[0] = new SqlParameter("@STPID", SqlDbType.VarChar, 10);
                commandParameters[0].Value = stpOrderID;
                commandParameters[0].Direction = ParameterDirection.Input;

                string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESTPOrderStatus";

                // Only the first table of the returned set is used, and any further result sets
                // are dropped. If the procedure returns no table at all, Tables[0] throws and the
                // exception is rethrown.
                DataTable dtBSESTPOrderStatus = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, procname, commandParameters).Tables[0];
                return dtBSESTPOrderStatus;
            }
            catch
            {
                throw;
            }
        }

        public bool DeletestpRegistrationData(Int32 stpID)
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                // A single numeric STP registration id is the only input passed to
                // spDeleteBSESTPRegistration.
                commandParameters = new IDbDataParameter[1];

                commandParameters[0] = new SqlParameter("@stpID", SqlDbType.Int);
                commandParameters[0].Value = stpID;
                commandParameters[0].Direction = ParameterDirection.Input;

                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteBSESTPRegistration";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);
                // The affected-row count from ExecuteNonQuery is not examined, so true says only
                // that the call completed. It does not say whether any row matched the id.
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the BSE login details
        /// </summary>
        /// <returns></returns>
        public DataTable GetBSELogiDeta()
        {
            try
            {
                // No parameters are needed: GetDataTable takes just the qualified procedure name,
                // and the resulting table goes straight back to the caller.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEGetLogiDeta");
                return dt;
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Saves the customer to BSE login detail mapping
        /// </summary>
        public bool SaveBSECustLogiDetaMap(int RegiID, int LogiDetaID, int UserID, string Remark, string CheckedMembIDs)
        {
            // Starts false and becomes true only after the mapping save has run. Both a missing
            // registration row and any exception therefore yield false.
            bool isSaved = false;
            try
            {
                // The same variable holds two different arrays in turn: a one-element array for
                // the status lookup, then a seven-element array for the save.
                IDbDataParameter[] commandParameters = null;
                // This inner catch only rethrows. The outer catch further down decides the outcome
                // by discarding every exception.
                try
                {
                    DataSet dsRegiStatus = new DataSet();

                    commandParameters = new IDbDataParameter[1];
                    // This overload also names RegiID as a source column, which is only used by
                    // DataAdapter updates. It has no effect on this direct execution.
                    commandParameters[0] = new SqlParameter("@RegiID", SqlDbType.Int, 30, "RegiID");
                    commandParameters[0].Value = RegiID;
                    commandParameters[0].Direction = ParameterDirection.Input;

                    string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEClientRegiStatus";

                    // First call: reads the registration and document status for RegiID. Its first
                    // row supplies the RegiStat and DocuStatus values that are passed to the save.
                    dsRegiStatus = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, procName, commandParameters);

                    // If no row exists for this registration, the save is skipped and false is
                    // returned. If there are several rows, only the first is used.
                    if (dsRegiStatus.Tables[0].Rows.Count > 0)
                    {
                        commandParameters = new IDbDataParameter[7];

                        commandParameters[0] = new SqlParameter("@CustRegID", SqlDbType.Int);
                        commandParameters[0].Value = RegiID;
                        commandParameters[0].Direction = ParameterDirection.Input;

                        commandParameters[1] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                        commandParameters[1].Value = LogiDetaID;
                        commandParameters[1].Direction = ParameterDirection.Input;

                        commandParameters[2] = new SqlParameter("@RegiStatus", SqlDbType.Int);
                        // Convert.ToString turns DBNull into an empty string, so an empty or null
                        // RegiStat becomes 0 and anything else is converted to Int16. For example,
                        // a stored 2 is sent as 2 and a null is sent as 0. A non-numeric value, or
                        // one outside the Int16 range, throws, and the outer catch turns that into
                        // a false return.
                        commandParameters[2].Value = string.Equals(Convert.ToString(dsRegiStatus.Tables[0].Rows[0]["RegiStat"]), string.Empty) ? 0 : Convert.ToInt16(dsRegiStatus.Tables[0].Rows[0]["RegiStat"]);
                        commandParameters[2].Direction = ParameterDirection.Input;

                        commandParameters[3] = new SqlParameter("@DocuStatus", SqlDbType.Int);
                        // DocuStatus follows the same rule as RegiStat: empty or null becomes 0,
                        // and anything else is converted to Int16.
                        commandParameters[3].Value = string.Equals(Convert.ToString(dsRegiStatus.Tables[0].Rows[0]["DocuStatus"]), string.Empty) ? 0 : Convert.ToInt16(dsRegiStatus.Tables[0].Rows[0]["DocuStatus"]);
                        commandParameters[3].Direction = ParameterDirection.Input;

                        // The caller's UserID is sent as the modifying user.
                        commandParameters[4] = new SqlParameter("@ModiBy", SqlDbType.Int);
                        commandParameters[4].Value = UserID;
                        commandParameters[4].Direction = ParameterDirection.Input;

                        // The remark is bounded by a 1000-character parameter size.
                        commandParameters[5] = new SqlParameter("@Remark", System.Data.SqlDbType.VarChar, 1000);
                        commandParameters[5].Value = Remark;
                        commandParameters[5].Direction = System.Data.ParameterDirection.Input;

                        // Both branches create the same @CheckMembIDs parameter and differ only in
                        // whether the string or null is assigned, so the parameter is in the list
                        // either way.
                        if (CheckedMembIDs != null)
                        {
                            commandParameters[6] = new SqlParameter("@CheckMembIDs", System.Data.SqlDbType.VarChar, 1000);
                            commandParameters[6].Value = CheckedMembIDs;
                            commandParameters[6].Direction = System.Data.ParameterDirection.Input;
                        }
                        else
                        {
                            commandParameters[6] = new SqlParameter("@CheckMembIDs", System.Data.SqlDbType.VarChar, 1000);
                            commandParameters[6].Value = null;
                            commandParameters[6].Direction = System.Data.ParameterDirection.Input;
                        }

                        // Second call: runs only after the status lookup has returned a row. It
                        // writes the registration-to-login mapping together with the looked-up
                        // statuses.
                        string procName1 = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSECustLogiDetaMapSave";

                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName1, commandParameters);
                        isSaved = true;
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception) { }
            // Unlike the other write methods here, failures come back as false rather than as
            // exceptions. Callers therefore cannot tell a missing registration from a database
            // error.
            return isSaved;
        }



        public bool UpdateBSEDocuStatLogiMap(Int32 CustRegiID, Int32 LogiDetaID, Int32 DocuStatus, string DocuUploDate)
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                // Four parameters: the registration id, login detail id and document status are
                // sent as BigInt from Int32 values, and the upload date is optional.
                commandParameters = new IDbDataParameter[4];

                commandParameters[0] = new SqlParameter("@CustRegiID", SqlDbType.BigInt);
                commandParameters[0].Value = CustRegiID;
                commandParameters[0].Direction = ParameterDirection.Input;

                commandParameters[1] = new SqlParameter("@LogiDetaID", SqlDbType.BigInt);
                commandParameters[1].Value = LogiDetaID;
                commandParameters[1].Direction = ParameterDirection.Input;

                commandParameters[2] = new SqlParameter("@DocuStatus", SqlDbType.BigInt);
                commandParameters[2].Value = DocuStatus;
                commandParameters[2].Direction = ParameterDirection.Input;

                // A null or empty date string is sent as DBNull.Value, that is SQL NULL. For
                // example, "" stores no date, while any other text is passed through.
                if (string.IsNullOrEmpty(DocuUploDate))
                {
                    commandParameters[3] = new SqlParameter("@DocuUploDate", SqlDbType.DateTime);
                    commandParameters[3].Value = DBNull.Value;
                    commandParameters[3].Direction = ParameterDirection.Input;
                }
                else
                {
                    commandParameters[3] = new SqlParameter("@DocuUploDate", SqlDbType.DateTime);
                    // The date stays a string here and is converted to DateTime when the command
                    // executes. Text that cannot be read as a date fails at execution and is
                    // rethrown to the caller.
                    commandParameters[3].Value = DocuUploDate;
                    commandParameters[3].Direction = ParameterDirection.Input;
                }
                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEDocuStatLogiMap";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);
                // True after the procedure has run; errors propagate through the rethrow.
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



        /// <summary>
        /// Gets the EUIN sub brokers
        /// </summary>
        /// <returns></returns>
        public DataTable GetEUINSubBroker()
        {
            try
            {
                // Parameterless lookup; the table from GetDataTable is returned unchanged.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Sp_GetEUINSubBroker");
                return dt;
            }
            catch
            {
                throw;
            }
        }


        public bool UpdateMandateFileBSE(Int32 MandRegiID, string MandRemark = "")
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                // Two parameters: the mandate registration id, and a remark that is an empty
                // string when the caller omits it.
                commandParameters = new IDbDataParameter[2];

                commandParameters[0] = new SqlParameter("@MandRegiID", SqlDbType.BigInt);
                commandParameters[0].Value = MandRegiID;
                commandParameters[0].Direction = ParameterDirection.Input;

                // No size is given, so the parameter length follows the length of the remark value
                // that is assigned.
                commandParameters[1] = new SqlParameter("@MandRemark", SqlDbType.VarChar);
                commandParameters[1].Value = MandRemark;
                commandParameters[1].Direction = ParameterDirection.Input;

                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEMandateDocuStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);
                // True once the procedure completes; any failure is rethrown by the catch below.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }

       

        /// <summary>
        /// Gets the sub broker code for mobile
        /// </summary>
        /// <returns></returns>
        public DataTable GetSubBrokerCodeForMobile(string EUINNo)
        {
            IDbDataParameter[] commandParameters = null;
            DataTable dtName = null;
            try
            {

                commandParameters = new IDbDataParameter[1];

                // The EUIN number passed in is bound to the @MembID parameter, bounded at 30
                // characters.
                commandParameters[0] = new SqlParameter("@MembID", SqlDbType.VarChar, 30);
                commandParameters[0].Value = EUINNo;
                commandParameters[0].Direction = ParameterDirection.Input;

                string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Sp_GetSubBrokerForMobile";

                // Returns the first result table, and any later result sets are ignored.
                dtName = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, procname, commandParameters).Tables[0];
                return dtName;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        ///   For getting My WealthBSE SchemeMaster list 
        /// </summary>       
        /// <returns>Datatable</returns>
        public DataTable GetBSEAMCList_MyWealth(string callFrom,int distID,string ClientCode = null, int MembId = 0)
        {
            IDbDataParameter[] commandParameters = null;
            try
            {
                // All four parameters are always sent. ClientCode and MembId carry their defaults
                // of null and 0 when the caller leaves them out.
                commandParameters = new IDbDataParameter[4];

                commandParameters[0] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 20);
                commandParameters[0].Value = callFrom;
                commandParameters[0].Direction = ParameterDirection.Input;


                commandParameters[1] = new SqlParameter("@DistID", SqlDbType.Int);
                commandParameters[1].Value = distID;
                commandParameters[1].Direction = ParameterDirection.Input;

                
                commandParameters[2] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 100);
                commandParameters[2].Value = ClientCode;
                commandParameters[2].Direction = ParameterDirection.Input;

                commandParameters[3] = new SqlParameter("@MembId", SqlDbType.VarChar,100);
                commandParameters[3].Value = MembId;
                commandParameters[3].Direction = ParameterDirection.Input;

                string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".SpGetBSEAMCListMyWealth ";

                // Only the first table of the result is returned.
                DataTable amcListDT = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, procname, commandParameters).Tables[0];
                return amcListDT;
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }


        public DataTable GetMandateList_MyWealth(string membid, int regType, int ecrwealth, string holdid, string bsecliecode)
        {
            try
            {
                DataTable dt = null;
                IDbDataParameter[] commandParameters = null;
                // The space after the procedure name separates it from the parameter list appended
                // below. Together they form a text command such as
                // "db.owner.spGetMandateListMyWealth @MembID,@RegType".
                string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetMandateListMyWealth ";
                // The five-parameter form is chosen only when both holdid and bsecliecode are
                // non-empty. For example, holdid "H1" with an empty client code falls to the
                // two-parameter form, and ecrwealth is then not sent.
                if (!string.IsNullOrEmpty(holdid) && !string.IsNullOrEmpty(bsecliecode))
                {
                    commandParameters = new IDbDataParameter[5];

                    commandParameters[0] = new SqlParameter("@MembID", SqlDbType.VarChar, 100);
                    // A null member id is sent as DBNull.Value, that is SQL NULL.
                    commandParameters[0].Value = (object)membid ?? DBNull.Value;
                    commandParameters[0].Direction = ParameterDirection.Input;

                    commandParameters[1] = new SqlParameter("@RegType", SqlDbType.Int);
                    commandParameters[1].Value = regType;
                    commandParameters[1].Direction = ParameterDirection.Input;

                    commandParameters[2] = new SqlParameter("@EcrWealth", SqlDbType.Int);
                    commandParameters[2].Value = ecrwealth;
                    commandParameters[2].Direction = ParameterDirection.Input;

                    commandParameters[3] = new SqlParameter("@HoldID", SqlDbType.VarChar, 100);
                    commandParameters[3].Value = holdid;
                    commandParameters[3].Direction = ParameterDirection.Input;

                    commandParameters[4] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 100);
                    commandParameters[4].Value = bsecliecode;
                    commandParameters[4].Direction = ParameterDirection.Input;

                    // In this text command the parameter names are listed by position after the
                    // procedure name. Their order here must follow the procedure's parameter
                    // order, and each name must match a parameter in the array.
                    dt = dataLibrary.ExecuteDataset(CommandType.Text, procname + "@MembID,@RegType,@EcrWealth,@HoldID,@BSEClieCode", commandParameters).Tables[0];
                }
                else
                {
                    commandParameters = new IDbDataParameter[2];

                    commandParameters[0] = new SqlParameter("@MembID", SqlDbType.VarChar, 100);
                    // Same null handling as the five-parameter form: a missing member id goes out
                    // as SQL NULL.
                    commandParameters[0].Value = (object)membid ?? DBNull.Value;
                    commandParameters[0].Direction = ParameterDirection.Input;

                    commandParameters[1] = new SqlParameter("@RegType", SqlDbType.Int);
                    commandParameters[1].Value = regType;
                    commandParameters[1].Direction = ParameterDirection.Input;

                    // Two-parameter form: only the member id and registration type are listed
                    // after the procedure name.
                    dt = dataLibrary.ExecuteDataset(CommandType.Text, procname + "@MembID,@RegType", commandParameters).Tables[0];
                }
                return dt;
            }
            catch
            {
                throw;
            }
        }


        #region Mobile Trans



        //For real time update of sub broker status
        public bool UpdateOrderStatus(System.Data.DataTable dtOrderStatus)
        {
            try
            {
                IDbDataParameter[] commandParameters = null;
                // A null or empty table results in no database calls, yet the method still returns
                // true.
                if (dtOrderStatus != null)
                {
                    if (dtOrderStatus.Rows.Count > 0)
                    {
                        // Each row gets its own procedure call with a fresh parameter array. If a
                        // later row fails, the calls for earlier rows have already executed when
                        // the exception propagates.
                        foreach (DataRow dr in dtOrderStatus.Rows)
                        {
                            commandParameters = new IDbDataParameter[9];

                            commandParameters[0] = new SqlParameter("@OrderNo", SqlDbType.VarChar, 100);
                            // Values are read through ToString, so a DBNull cell goes out as an
                            // empty string rather than SQL NULL. A column missing from the table
                            // makes the row indexer throw ArgumentException.
                            commandParameters[0].Value = dr["OrderNumber"].ToString();
                            commandParameters[0].Direction = ParameterDirection.Input;

                            // Status and remarks allow 5000 characters; the other text fields here
                            // are bounded at 100.
                            commandParameters[1] = new SqlParameter("@OrderStatus", SqlDbType.VarChar, 5000);
                            commandParameters[1].Value = dr["OrderStatus"].ToString();
                            commandParameters[1].Direction = ParameterDirection.Input;

                            commandParameters[2] = new SqlParameter("@ClientCode", SqlDbType.VarChar, 100);
                            commandParameters[2].Value = dr["ClientCode"].ToString();
                            commandParameters[2].Direction = ParameterDirection.Input;

                            commandParameters[3] = new SqlParameter("@SettNo", SqlDbType.VarChar, 100);
                            commandParameters[3].Value = dr["SettNo"].ToString();
                            commandParameters[3].Direction = ParameterDirection.Input;

                            commandParameters[4] = new SqlParameter("@SettType", SqlDbType.VarChar, 100);
                            commandParameters[4].Value = dr["SettType"].ToString();
                            commandParameters[4].Direction = ParameterDirection.Input;

                            commandParameters[5] = new SqlParameter("@SubBrCode", SqlDbType.VarChar, 100);
                            commandParameters[5].Value = dr["SubBrCode"].ToString();
                            commandParameters[5].Direction = ParameterDirection.Input;

                            commandParameters[6] = new SqlParameter("@SubBrokerARNCode", SqlDbType.VarChar, 100);
                            commandParameters[6].Value = dr["SubBrokerARNCode"].ToString();
                            commandParameters[6].Direction = ParameterDirection.Input;

                            commandParameters[7] = new SqlParameter("@SubOrderType", SqlDbType.VarChar, 100);
                            commandParameters[7].Value = dr["SubOrderType"].ToString();
                            commandParameters[7].Direction = ParameterDirection.Input;

                            commandParameters[8] = new SqlParameter("@OrderRemarks", SqlDbType.VarChar, 5000);
                            commandParameters[8].Value = dr["OrderRemarks"].ToString();
                            commandParameters[8].Direction = ParameterDirection.Input;

                            // The qualified procedure name is rebuilt for each row but is the same
                            // every time.
                            string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateOrderStatus";

                            dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procname, commandParameters);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {                
            }
            // True whenever no exception escaped, including when there were no rows.
            return true;
        }

        //For real time update of sub broker status
        public string CheckARNEntry(int LogiDetaID, int CustRegiID)
        {
            // Stays empty when the procedure leaves the output parameter NULL.
            string message = string.Empty;
            try
            {
                IDbDataParameter[] commandParameters = null;

                commandParameters = new IDbDataParameter[3];

                commandParameters[0] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                commandParameters[0].Value = LogiDetaID;
                commandParameters[0].Direction = ParameterDirection.Input;

                commandParameters[1] = new SqlParameter("@CustRegiID", SqlDbType.Int);
                commandParameters[1].Value = CustRegiID;
                commandParameters[1].Direction = ParameterDirection.Input;

                // @Message is an output parameter. The 500 size bounds how much text the procedure
                // can return, and the empty value set here is not what the caller receives.
                commandParameters[2] = new SqlParameter("@Message", SqlDbType.VarChar,500);
                commandParameters[2].Value = string.Empty;
                commandParameters[2].Direction = ParameterDirection.Output;

                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckARNEntry";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);

                // The output value is read after ExecuteNonQuery returns. A DBNull result keeps
                // the empty default, and any other value is converted to its string form.
                if (commandParameters[2].Value != DBNull.Value)
                {
                    message = Convert.ToString(commandParameters[2].Value);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
            return message;
        }

        //to save client signatures
        public bool SaveUpdateCustSign(string clientcode, string clientsign1, string clientsign2, string clientsign3)
        {
            try
            {
                IDbDataParameter[] commandParameters = null;

                // The client code and the three signature values are all sent to EditupdateSign as
                // Text parameters.
                commandParameters = new IDbDataParameter[4];

                commandParameters[0] = new SqlParameter("@clientcode", SqlDbType.Text);
                commandParameters[0].Value = clientcode;
                commandParameters[0].Direction = ParameterDirection.Input;

                commandParameters[1] = new SqlParameter("@sign1", SqlDbType.Text);
                commandParameters[1].Value = clientsign1;
                commandParameters[1].Direction = ParameterDirection.Input;


                commandParameters[2] = new SqlParameter("@sign2", SqlDbType.Text);
                commandParameters[2].Value = clientsign2;
                commandParameters[2].Direction = ParameterDirection.Input;

                commandParameters[3] = new SqlParameter("@sign3", SqlDbType.Text);
                commandParameters[3].Value = clientsign3;
                commandParameters[3].Direction = ParameterDirection.Input;


                string procName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".EditupdateSign";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procName, commandParameters);
                // True after the procedure runs; any error is rethrown below.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }

        //save bse order log
        public bool BseLogOrder(System.Data.DataTable dtOrderStatus)
        {
            try
            {
                IDbDataParameter[] commandParameters = null;
                // As in UpdateOrderStatus, a null or empty table means no calls are made and true
                // is returned.
                if (dtOrderStatus != null)
                {
                    if (dtOrderStatus.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtOrderStatus.Rows)
                        {
                            // Thirty-six parameters per row, each read from the column of the same
                            // name. Every one of those columns must exist in the supplied table,
                            // or the row indexer throws.
                            commandParameters = new IDbDataParameter[36];

                            commandParameters[0] = new SqlParameter("@ALLUnits", SqlDbType.VarChar, 100);
                            commandParameters[0].Value = dr["ALLUnits"].ToString();
                            commandParameters[0].Direction = ParameterDirection.Input;

                            // Amount is declared Float but receives the cell's string form, so the
                            // text is converted to a number at execution. An empty string, which a
                            // DBNull cell becomes, cannot be converted and makes that row's call
                            // fail.
                            commandParameters[1] = new SqlParameter("@Amount", SqlDbType.Float);
                            commandParameters[1].Value = dr["Amount"].ToString();
                            commandParameters[1].Direction = ParameterDirection.Input;


                            commandParameters[2] = new SqlParameter("@BuySell", SqlDbType.VarChar, 100);
                            commandParameters[2].Value = dr["BuySell"].ToString();
                            commandParameters[2].Direction = ParameterDirection.Input;

                            commandParameters[3] = new SqlParameter("@BuySellType", SqlDbType.VarChar, 100);
                            commandParameters[3].Value = dr["BuySellType"].ToString();
                            commandParameters[3].Direction = ParameterDirection.Input;

                            commandParameters[4] = new SqlParameter("@ClientCode", SqlDbType.VarChar, 100);
                            commandParameters[4].Value = dr["ClientCode"].ToString();
                            commandParameters[4].Direction = ParameterDirection.Input;

                            commandParameters[5] = new SqlParameter("@ClientName", SqlDbType.VarChar, 200);
                            commandParameters[5].Value = dr["ClientName"].ToString();
                            commandParameters[5].Direction = ParameterDirection.Input;

                            commandParameters[6] = new SqlParameter("@DPC", SqlDbType.VarChar, 200);
                            commandParameters[6].Value = dr["DPC"].ToString();
                            commandParameters[6].Direction = ParameterDirection.Input;

                            commandParameters[7] = new SqlParameter("@DPFolioNo", SqlDbType.VarChar, 200);
                            commandParameters[7].Value = dr["DPFolioNo"].ToString();
                            commandParameters[7].Direction = ParameterDirection.Input;

                            commandParameters[8] = new SqlParameter("@DPTrans", SqlDbType.VarChar, 100);
                            commandParameters[8].Value = dr["DPTrans"].ToString();
                            commandParameters[8].Direction = ParameterDirection.Input;

                            // Date and Time are passed as text rather than as date types, so they
                            // reach the procedure in whatever format the row holds.
                            commandParameters[9] = new SqlParameter("@Date", SqlDbType.VarChar, 200);
                            commandParameters[9].Value = dr["Date"].ToString();
                            commandParameters[9].Direction = ParameterDirection.Input;

                            commandParameters[10] = new SqlParameter("@EUIN", SqlDbType.VarChar, 500);
                            commandParameters[10].Value = dr["EUIN"].ToString();
                            commandParameters[10].Direction = ParameterDirection.Input;

                            commandParameters[11] = new SqlParameter("@EUINDecl", SqlDbType.VarChar, 500);
                            commandParameters[11].Value = dr["EUINDecl"].ToString();
                            commandParameters[11].Direction = ParameterDirection.Input;

                            commandParameters[12] = new SqlParameter("@EntryBy", SqlDbType.VarChar, 500);
                            commandParameters[12].Value = dr["EntryBy"].ToString();
                            commandParameters[12].Direction = ParameterDirection.Input;

                            commandParameters[13] = new SqlParameter("@FirstOrder", SqlDbType.VarChar, 500);
                            commandParameters[13].Value = dr["FirstOrder"].ToString();
                            commandParameters[13].Direction = ParameterDirection.Input;

                            commandParameters[14] = new SqlParameter("@FolioNo", SqlDbType.VarChar, 500);
                            commandParameters[14].Value = dr["FolioNo"].ToString();
                            commandParameters[14].Direction = ParameterDirection.Input;

                            commandParameters[15] = new SqlParameter("@ISIN", SqlDbType.VarChar, 500);
                            commandParameters[15].Value = dr["ISIN"].ToString();
                            commandParameters[15].Direction = ParameterDirection.Input;

                            commandParameters[16] = new SqlParameter("@InternalRefNo", SqlDbType.VarChar, 500);
                            commandParameters[16].Value = dr["InternalRefNo"].ToString();
                            commandParameters[16].Direction = ParameterDirection.Input;

                            commandParameters[17] = new SqlParameter("@KYCFlag", SqlDbType.VarChar, 500);
                            commandParameters[17].Value = dr["KYCFlag"].ToString();
                            commandParameters[17].Direction = ParameterDirection.Input;

                            commandParameters[18] = new SqlParameter("@MINRedeemFlag", SqlDbType.VarChar, 500);
                            commandParameters[18].Value = dr["MINRedeemFlag"].ToString();
                            commandParameters[18].Direction = ParameterDirection.Input;

                            commandParameters[19] = new SqlParameter("@MemberCode", SqlDbType.VarChar, 500);
                            commandParameters[19].Value = dr["MemberCode"].ToString();
                            commandParameters[19].Direction = ParameterDirection.Input;

                            commandParameters[20] = new SqlParameter("@MemberRemarks", SqlDbType.VarChar, 500);
                            commandParameters[20].Value = dr["MemberRemarks"].ToString();
                            commandParameters[20].Direction = ParameterDirection.Input;

                            commandParameters[21] = new SqlParameter("@OrderNumber", SqlDbType.VarChar, 500);
                            commandParameters[21].Value = dr["OrderNumber"].ToString();
                            commandParameters[21].Direction = ParameterDirection.Input;

                            commandParameters[22] = new SqlParameter("@OrderRemarks", SqlDbType.VarChar, 500);
                            commandParameters[22].Value = dr["OrderRemarks"].ToString();
                            commandParameters[22].Direction = ParameterDirection.Input;

                            commandParameters[23] = new SqlParameter("@OrderStatus", SqlDbType.VarChar, 500);
                            commandParameters[23].Value = dr["OrderStatus"].ToString();
                            commandParameters[23].Direction = ParameterDirection.Input;

                            commandParameters[24] = new SqlParameter("@OrderType", SqlDbType.VarChar, 500);
                            commandParameters[24].Value = dr["OrderType"].ToString();
                            commandParameters[24].Direction = ParameterDirection.Input;

                            commandParameters[25] = new SqlParameter("@SIPRegnDate", SqlDbType.VarChar, 200);
                            commandParameters[25].Value = dr["SIPRegnDate"].ToString();
                            commandParameters[25].Direction = ParameterDirection.Input;

                            // SIPRegnNo has the smallest bound of these fields, at 20 characters.
                            commandParameters[26] = new SqlParameter("@SIPRegnNo", SqlDbType.VarChar, 20);
                            commandParameters[26].Value = dr["SIPRegnNo"].ToString();
                            commandParameters[26].Direction = ParameterDirection.Input;

                            commandParameters[27] = new SqlParameter("@SchemeCode", SqlDbType.VarChar,100);
                            commandParameters[27].Value = dr["SchemeCode"].ToString();
                            commandParameters[27].Direction = ParameterDirection.Input;

                            commandParameters[28] = new SqlParameter("@SchemeName", SqlDbType.VarChar, 500);
                            commandParameters[28].Value = dr["SchemeName"].ToString();
                            commandParameters[28].Direction = ParameterDirection.Input;

                            commandParameters[29] = new SqlParameter("@SettNo", SqlDbType.VarChar, 100);
                            commandParameters[29].Value = dr["SettNo"].ToString();
                            commandParameters[29].Direction = ParameterDirection.Input;

                            commandParameters[30] = new SqlParameter("@SettType", SqlDbType.VarChar, 100);
                            commandParameters[30].Value = dr["SettType"].ToString();
                            commandParameters[30].Direction = ParameterDirection.Input;

                            commandParameters[31] = new SqlParameter("@SubBrCode", SqlDbType.VarChar, 100);
                            commandParameters[31].Value = dr["SubBrCode"].ToString();
                            commandParameters[31].Direction = ParameterDirection.Input;

                            commandParameters[32] = new SqlParameter("@SubBrokerARNCode", SqlDbType.VarChar, 100);
                            commandParameters[32].Value = dr["SubBrokerARNCode"].ToString();
                            commandParameters[32].Direction = ParameterDirection.Input;

                            commandParameters[33] = new SqlParameter("@SubOrderType", SqlDbType.VarChar, 100);
                            commandParameters[33].Value = dr["SubOrderType"].ToString();
                            commandParameters[33].Direction = ParameterDirection.Input;

                            commandParameters[34] = new SqlParameter("@Time", SqlDbType.VarChar, 100);
                            commandParameters[34].Value = dr["Time"].ToString();
                            commandParameters[34].Direction = ParameterDirection.Input;

                            // Units, like Amount, is a Float filled from text and follows the same
                            // conversion at execution.
                            commandParameters[35] = new SqlParameter("@Units", SqlDbType.Float);
                            commandParameters[35].Value = dr["Units"].ToString();
                            commandParameters[35].Direction = ParameterDirection.Input;

                            string procname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spInsertUpdateBseOrderLog";
                             

                            // One insert-or-update call per row. A failing row stops the loop
                            // after the calls for earlier rows have already executed.
                            dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, procname, commandParameters);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
            // True once every row has been sent, or when there were no rows to send.
            return true;
        }
        #endregion
    }
}
