/*
 * Data access methods that pass member, login, KYC, mandate, SIP and cheque data to SQL Server
 * stored procedures and return the resulting DataSet, DataTable, scalar or a success flag. Nearly
 * every method fills an array of SqlParameter objects, builds a three-part procedure name from
 * dataLibrary.DBInUse and DBSettings.DBObjectOwner, and runs it through the shared dataLibrary
 * helper. GetBseLogOrder differs: it issues an EXECUTE text command and cleans its string inputs
 * with SqlLiteralValue first. The table-driven writers either read only the first row or loop over
 * every row with one procedure call per row. Errors are rethrown to the caller everywhere except
 * SaveBSECustLogiDetaMapByMemberID, which turns any failure into a false result.
 */
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;
using System;

using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// Runs spGetBseLogOrder as a text command and returns its DataSet unchanged. Every input
        /// is optional: a missing string key is sent as "" and a missing paging key as 0. String
        /// values pass through SqlLiteralValue, so a value already written as a SQL literal arrives
        /// as bare text. Example: FromDate given as 'abc' is sent as abc, and an absent pageSize is
        /// sent as 0.
        /// </summary>
        public DataSet GetBseLogOrder(DBParameters parameters)
        {
            DBParameter dbparam = null;
            DataSet ds = null;
            StringBuilder sbQuery = null;
            IDbDataParameter[] sqlParameters = null;
            try
            {
                sqlParameters = new IDbDataParameter[6];
                sbQuery = new StringBuilder();
                // The database part of the name goes through DBSettings.AppDBName here, whereas
                // the other methods in this class use dataLibrary.DBInUse directly.
                sbQuery.Append("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner);
                // The placeholders follow the procedure's positional argument order. Reordering
                // them changes which argument each value fills, even though the SqlParameters keep
                // their names.
                sbQuery.Append(".spGetBseLogOrder @FromDate, @Todate, @FiltCondition, @pageSize, @currentPage, @MemberCode");

                dbparam = parameters.Item("FromDate");
                sqlParameters[0] = new SqlParameter("@FromDate", SqlDbType.VarChar);
                // Convert.ToString yields "" for a null or DBNull value, so SqlLiteralValue never
                // receives null from these calls.
                sqlParameters[0].Value = dbparam != null ? SqlLiteralValue(Convert.ToString(dbparam.Value)) : "";

                dbparam = parameters.Item("Todate");
                sqlParameters[1] = new SqlParameter("@Todate", SqlDbType.VarChar);
                sqlParameters[1].Value = dbparam != null ? SqlLiteralValue(Convert.ToString(dbparam.Value)) : "";

                dbparam = parameters.Item("FiltCondition");
                sqlParameters[2] = new SqlParameter("@FiltCondition", SqlDbType.VarChar);
                sqlParameters[2].Value = dbparam != null ? SqlLiteralValue(Convert.ToString(dbparam.Value)) : "";

                dbparam = parameters.Item("pageSize");
                sqlParameters[3] = new SqlParameter("@pageSize", SqlDbType.Int);
                // An absent key or a null value gives 0. Numeric text converts, but an empty
                // string or other non-numeric text makes Convert.ToInt32 throw.
                sqlParameters[3].Value = dbparam != null ? Convert.ToInt32(dbparam.Value) : 0;

                dbparam = parameters.Item("currentPage");
                sqlParameters[4] = new SqlParameter("@currentPage", SqlDbType.Int);
                sqlParameters[4].Value = dbparam != null ? Convert.ToInt32(dbparam.Value) : 0;

                dbparam = parameters.Item("MemberCode");
                sqlParameters[5] = new SqlParameter("@MemberCode", SqlDbType.VarChar);
                sqlParameters[5].Value = dbparam != null ? SqlLiteralValue(Convert.ToString(dbparam.Value)) : "";

                // ExecuteDataset receives the command text with the bound parameters, and its
                // result is returned as is.
                ds = dataLibrary.ExecuteDataset(CommandType.Text, sbQuery.ToString(), sqlParameters);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            catch (System.Data.OleDb.OleDbException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            return ds;
        }

        /// <summary>
        /// Strips one layer of SQL string-literal quoting. After trimming, a value shaped like
        /// N'...' or '...' loses its prefix and outer quotes, and each doubled quote inside
        /// collapses to one. Anything else is returned exactly as passed, untrimmed. Examples: "
        /// N'a''b' " gives a'b, "'abc'" gives abc, "N''" gives an empty string, and "N'abc" with no
        /// closing quote comes back unchanged. A null argument throws on Trim.
        /// </summary>
        private static string SqlLiteralValue(string literal)
        {
            string trimmed = literal.Trim();
            // A length of at least 3 covers the N, the opening quote and the closing quote.
            // Substring(2, Length - 3) then takes everything between them.
            if (trimmed.Length >= 3 && (trimmed[0] == 'N' || trimmed[0] == 'n') && trimmed[1] == '\'' && trimmed[trimmed.Length - 1] == '\'')
                return trimmed.Substring(2, trimmed.Length - 3).Replace("''", "'");
            // A bare quoted value needs at least two characters, so a lone quote is returned
            // unchanged.
            if (trimmed.Length >= 2 && trimmed[0] == '\'' && trimmed[trimmed.Length - 1] == '\'')
                return trimmed.Substring(1, trimmed.Length - 2).Replace("''", "'");
            return literal;
        }

        /// <summary>
        /// Sends the order id, cut to 10 characters, and the status text, cut to 500, to
        /// spUpdateBSEXSIPOrderStatusByOrderId. It returns true once the procedure runs; any
        /// failure is rethrown, so false is never returned.
        /// </summary>
        public bool UpdateBSEXSIPOrderStatusDetail(string xsipOrderID, string status)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];

                parameters[0] = new SqlParameter("@xsipOrderID", SqlDbType.VarChar, 10);
                parameters[0].Value = xsipOrderID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@status", SqlDbType.VarChar, 500);
                parameters[1].Value = status;
                parameters[1].Direction = ParameterDirection.Input;

                // The three-part name (database, owner, procedure) addresses the procedure
                // explicitly instead of relying on the connection's default database.
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEXSIPOrderStatusByOrderId";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                return true;
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the first result table of SP_GetISINDetails for the fund id. The procedure must
        /// return at least one result set: Tables[0] is indexed without a check, so a missing table
        /// throws rather than yielding null or an empty table.
        /// </summary>
        public System.Data.DataTable GetISINDetails(string FundID)
        {
            IDbDataParameter[] parameters = null;
            System.Data.DataTable DsTable = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@FundID", SqlDbType.VarChar, 30);
                parameters[0].Value = FundID;
                parameters[0].Direction = ParameterDirection.Input;
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".SP_GetISINDetails";
                DsTable = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters).Tables[0];
                return DsTable;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves video KYC settings from the first row of dtVideoKyc only; later rows are ignored.
        /// A null table returns false without a database call, while an empty table throws when
        /// Rows[0] is read. All seven values are read as strings, so the IFAID, DistId and Kyc
        /// column text must be convertible to the declared int and bit types when the command runs.
        /// </summary>
        public bool SaveVideoKycData(DataTable dtVideoKyc)
        {
            bool Result = false;
            IDbDataParameter[] parameters = null;
            try
            {
                if (dtVideoKyc != null)
                {
                    parameters = new IDbDataParameter[7];
                    parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                    parameters[0].Value = dtVideoKyc.Rows[0]["IFAID"].ToString();
                    parameters[0].Direction = ParameterDirection.Input;
                    parameters[1] = new SqlParameter("@DistId", SqlDbType.Int);
                    parameters[1].Value = dtVideoKyc.Rows[0]["DistId"].ToString();
                    parameters[1].Direction = ParameterDirection.Input;
                    parameters[2] = new SqlParameter("@ARN", SqlDbType.VarChar, 100);
                    parameters[2].Value = dtVideoKyc.Rows[0]["ARN"].ToString();
                    parameters[2].Direction = ParameterDirection.Input;
                    parameters[3] = new SqlParameter("@EUIN", SqlDbType.VarChar, 100);
                    parameters[3].Value = dtVideoKyc.Rows[0]["EUIN"].ToString();
                    parameters[3].Direction = ParameterDirection.Input;
                    parameters[4] = new SqlParameter("@IFAKYCFlag", SqlDbType.Bit);
                    parameters[4].Value = dtVideoKyc.Rows[0]["Kyc"].ToString();
                    parameters[4].Direction = ParameterDirection.Input;
                    parameters[5] = new SqlParameter("@ICICIconKey", SqlDbType.VarChar, 100);
                    parameters[5].Value = dtVideoKyc.Rows[0]["ICICIconKey"].ToString();
                    parameters[5].Direction = ParameterDirection.Input;
                    parameters[6] = new SqlParameter("@ICICIconSec", SqlDbType.VarChar, 100);
                    parameters[6].Value = dtVideoKyc.Rows[0]["ICICIconSec"].ToString();
                    parameters[6].Direction = ParameterDirection.Input;
                    string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveVideoKyc";
                    // The DataSet returned by the procedure is discarded; reaching this line is
                    // what makes the result true.
                    dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                    return Result = true;
                }
                else
                {
                    return Result;
                }
            }
            catch (Exception ex)
            {
                
                throw;
                

            }
        }

        /// <summary>
        /// Writes each row's new password and auto-update time with one spUpdateBSELogiPassword
        /// call per row, in row order. An empty table makes no calls and still returns true. A row
        /// whose LogiDetaID, NewPassword or AutoUpdateOn cannot be converted throws and stops the
        /// loop; no transaction is opened here around the earlier calls.
        /// </summary>
        public bool UpdateLoginPassword(DataTable dtLogi)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                foreach (DataRow dr in dtLogi.Rows)
                {
                    // A new array is built on each pass, so no parameter object is shared between
                    // two procedure calls.
                    parameters = new IDbDataParameter[3];

                    parameters[0] = new SqlParameter("@LogiDetaID", SqlDbType.BigInt);
                    parameters[0].Value = Convert.ToInt32(dr["LogiDetaID"]);

                    parameters[1] = new SqlParameter("@NewPassword", SqlDbType.VarChar);
                    parameters[1].Value = Convert.ToString(dr["NewPassword"]);

                    parameters[2] = new SqlParameter("@AutoUpdateOn", SqlDbType.DateTime);
                    parameters[2].Value = Convert.ToDateTime(dr["AutoUpdateOn"]);


                    string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSELogiPassword";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the first table from spGetSipFundDetails, with Frequency defaulting to "Monthly"
        /// when the caller omits it. Unlike GetISINDetails, a null DataSet or one with no tables
        /// yields an empty DataTable rather than an exception, so callers can test Rows.Count
        /// without a null check.
        /// </summary>
        public DataTable GetSipFundDetails(int FundID, int Unique_No, string Frequency = "Monthly")
        {
            IDbDataParameter[] parameters = null;
            DataTable dsTable = null;
            string spName = "";
            try
            {
                dsTable = new DataTable();
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@Unique_No", SqlDbType.Int);
                parameters[0].Value = Unique_No;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Frequency", SqlDbType.VarChar, 50);
                parameters[1].Value = Frequency;
                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@FundID", SqlDbType.Int);
                parameters[2].Value = FundID;
                parameters[2].Direction = ParameterDirection.Input;

                spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSipFundDetails";

                DataSet dsResult = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                if (dsResult != null)
                    if (dsResult.Tables != null && dsResult.Tables.Count > 0)
                        dsTable = dsResult.Tables[0];

                return dsTable;

            }
            catch
            {
                throw;
            }
        }

        public bool CheckBSELogiDetaID(int LogiDetaID)
        {
            IDbDataParameter[] parameters = null;
            bool Result = false;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                parameters[0].Value = LogiDetaID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Result", SqlDbType.Decimal);
                parameters[1].Value = 0;
                parameters[1].Direction = ParameterDirection.InputOutput;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckBSELogiDetaID";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);

                // The DBNull test must come first, because Convert.ToInt32 would throw on DBNull.
                // After the zero test, any nonzero decimal, for example 2, also converts to true.
                if (parameters[1].Value != DBNull.Value && Convert.ToInt32(parameters[1].Value) != 0)
                {
                    Result = Convert.ToBoolean(parameters[1].Value);
                }
                return Result;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Passes the IFSC code to spCheckMandateIFSCCode and returns every result set without
        /// inspecting it; interpreting the rows is left to the caller.
        /// </summary>
        public DataSet CheckMandateIFSCCode(string IFSCCode)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFSCCode", SqlDbType.VarChar);
                parameters[0].Value = IFSCCode;
                parameters[0].Direction = ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckMandateIFSCCode";
                DataSet dsReturn = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                return dsReturn;

            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Sends each row's document status and remark with one spUpdateDocStatus call per row.
        /// Cell values go in as raw objects, so a DBNull cell reaches the procedure as SQL NULL,
        /// and a PAN or client code longer than 10 characters is cut to that size. An empty table
        /// returns true without any call; a failing row rethrows and leaves later rows unsent.
        /// </summary>
        public bool UpdateBSEDocStatus(DataTable dtDocStatus)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                for (int i = 0; i < dtDocStatus.Rows.Count; i++)
                {
                    parameters = new IDbDataParameter[4];

                    parameters[0] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10);
                    parameters[0].Value = dtDocStatus.Rows[i]["CliePAN"];
                    parameters[0].Direction = ParameterDirection.Input;

                    parameters[1] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 10);
                    parameters[1].Value = dtDocStatus.Rows[i]["ClieCode"];
                    parameters[1].Direction = ParameterDirection.Input;

                    parameters[2] = new SqlParameter("@CAMStatus", SqlDbType.VarChar, 100);
                    parameters[2].Value = dtDocStatus.Rows[i]["CAMStatus"];
                    parameters[2].Direction = ParameterDirection.Input;


                    parameters[3] = new SqlParameter("@CAMSRemark", SqlDbType.VarChar, 100);
                    parameters[3].Value = dtDocStatus.Rows[i]["CAMSRemark"];
                    parameters[3].Direction = ParameterDirection.Input;

                    // The brackets are plain SQL identifier quoting and do not change which
                    // procedure runs.
                    string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".[spUpdateDocStatus]";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                }
            }

            catch
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Works like GetISINDetails: the PAN goes to spGetLogiDetaIDbyPAN and the first result
        /// table is returned, which must exist or the indexing throws.
        /// </summary>
        public DataTable GetLogiDetaIDByPAN(string PAN)
        {
            IDbDataParameter[] parameters = null;
            System.Data.DataTable DsTable = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@Pan", SqlDbType.VarChar, 30);
                parameters[0].Value = PAN;
                parameters[0].Direction = ParameterDirection.Input;
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetLogiDetaIDbyPAN";
                DsTable = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters).Tables[0];
                return DsTable;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves the tenant, user and password values from the first row only through spSaveFinCir;
        /// later rows are ignored. A null table returns false with no call, and an empty table
        /// throws on Rows[0]. The procedure's result set is discarded.
        /// </summary>
        public bool SaveFinCirData(DataTable dtFinCir)
        {
            bool Result = false;
            IDbDataParameter[] parameters = null;
            try
            {
                if (dtFinCir != null)
                {
                    parameters = new IDbDataParameter[3];
                    parameters[0] = new SqlParameter("@TenantId", SqlDbType.VarChar, 150);
                    parameters[0].Value = dtFinCir.Rows[0]["TenantId"].ToString();
                    parameters[0].Direction = ParameterDirection.Input;
                    parameters[1] = new SqlParameter("@UserID", SqlDbType.VarChar, 250);
                    parameters[1].Value = dtFinCir.Rows[0]["UserID"].ToString();
                    parameters[1].Direction = ParameterDirection.Input;
                    parameters[2] = new SqlParameter("@Password", SqlDbType.VarChar, 200);
                    parameters[2].Value = dtFinCir.Rows[0]["Password"].ToString();
                    parameters[2].Direction = ParameterDirection.Input;
                    string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveFinCir";
                    dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                    return Result = true;
                }
                else
                {
                    return Result;
                }
            }
            catch (Exception ex)
            {

                throw;


            }
        }

        /// <summary>
        /// Runs spGetFinCir with no parameters and returns its DataSet as is.
        /// </summary>
        public DataSet GetFinCirData()
        {
            DataSet Ds = null;
            try
            {
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetFinCir";
                Ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName);
                return Ds;
            }
            catch (Exception ex)
            {

                throw;


            }
        }

        /// <summary>
        /// Returns, as text, the single value GetBSElogiDetaid yields for the member id.
        /// Convert.ToString turns a null scalar (no rows) or a DBNull value into an empty string,
        /// so callers test for "" rather than null.
        /// </summary>
        public string GetBselogIDbyMem(int membid)
        {
            IDbDataParameter[] parameters = null;
            string logiDetaID = string.Empty;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@memblog", SqlDbType.Int);
                parameters[0].Value = membid;
                parameters[0].Direction = ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetBSElogiDetaid";
                logiDetaID = Convert.ToString(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, spName, parameters));
                return logiDetaID;
            }
            catch
            {
                throw;
            }
        }

        public string GetCustRegiID(string custid)
        {
            IDbDataParameter[] parameters = null;
            string custRegiID = string.Empty;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@clientID", SqlDbType.VarChar);
                parameters[0].Value = custid;
                parameters[0].Direction = ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetCustRegiId";
                custRegiID = Convert.ToString(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, spName, parameters));
                return custRegiID;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when the scalar from spCheckDuplicateBSECustLogiDetaMap is at least 1; for
        /// example 2 gives true and 0 gives false. A null scalar (no rows) converts to 0 and gives
        /// false, while a DBNull scalar makes Convert.ToInt32 throw. The customer id is cut to 15
        /// characters and the login id to 10.
        /// </summary>
        public bool CheckDuplicateBSECustLogiMap(string custid, string bselogiid)
        {
            IDbDataParameter[] parameters = null;
            int RecordAvailable = 0;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@custmID", SqlDbType.VarChar, 15);
                parameters[0].Value = custid;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@BselogD", SqlDbType.VarChar, 10);
                parameters[1].Value = bselogiid;
                parameters[1].Direction = ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicateBSECustLogiDetaMap";
                // Convert.ToInt32 accepts the scalar as any numeric type, so an integer, decimal
                // or bit result all work.
                RecordAvailable = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, spName, parameters));

                if (RecordAvailable >= 1)
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
        }

        public string GetBselogIDbyMembLogiID(int membid)
        {
            IDbDataParameter[] parameters = null;
            string logiDetaID = string.Empty;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@memblog", SqlDbType.Int);
                parameters[0].Value = membid;
                parameters[0].Direction = ParameterDirection.Input;

                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetBSElogiDetaidByMemblogi";
                logiDetaID = Convert.ToString(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, spName, parameters));
                return logiDetaID;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Works in two steps. spGetBSEClientRegiStatus fetches the registration row for RegiID,
        /// and only if it returns a row does spBSECustLogiDetaMapSaveTable save the mapping, with
        /// that row's RegiStat and DocuStatus copied in. No row gives false with no save. Any
        /// exception from either call is caught by the outer handler and also yields false, so the
        /// returned flag alone does not show which case occurred.
        /// </summary>
        public bool SaveBSECustLogiDetaMapByMemberID(int RegiID, int LogiDetaID, int UserID, string Remark, string CheckedMembIDs)
        {
            bool Result = false;
            try
            {
                IDbDataParameter[] parameters = null;
                try
                {
                    DataSet dsDataset = new DataSet();
                    parameters = new IDbDataParameter[1];
                    // The size and source column given here matter only for data adapter updates;
                    // for this direct input the Int type decides how the value is sent.
                    parameters[0] = new SqlParameter("@RegiID", SqlDbType.Int, 30, "RegiID");
                    parameters[0].Value = RegiID;
                    parameters[0].Direction = ParameterDirection.Input;

                    string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEClientRegiStatus";
                    dsDataset = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);

                    // Tables[0] is indexed without a check, so a procedure that returns no result
                    // set throws here and ends in the false result.
                    if (dsDataset.Tables[0].Rows.Count > 0)
                    {
                        parameters = new IDbDataParameter[7];
                        parameters[0] = new SqlParameter("@CustRegID", SqlDbType.Int);
                        parameters[0].Value = RegiID;
                        parameters[0].Direction = ParameterDirection.Input;

                        parameters[1] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                        parameters[1].Value = LogiDetaID;
                        parameters[1].Direction = ParameterDirection.Input;

                        parameters[2] = new SqlParameter("@RegiStatus", SqlDbType.Int);
                        // Convert.ToString gives "" for DBNull, so a NULL RegiStat is sent as 0.
                        // Otherwise the value must fit Int16: 3 is sent as 3, while text such as
                        // "x" throws and ends in false.
                        parameters[2].Value = (Convert.ToString(dsDataset.Tables[0].Rows[0]["RegiStat"])) == "" ? 0 : Convert.ToInt16(dsDataset.Tables[0].Rows[0]["RegiStat"]);
                        parameters[2].Direction = ParameterDirection.Input;

                        parameters[3] = new SqlParameter("@DocuStatus", SqlDbType.Int);
                        parameters[3].Value = (Convert.ToString(dsDataset.Tables[0].Rows[0]["DocuStatus"])) == "" ? 0 : Convert.ToInt16(dsDataset.Tables[0].Rows[0]["DocuStatus"]);
                        parameters[3].Direction = ParameterDirection.Input;

                        parameters[4] = new SqlParameter("@ModiBy", SqlDbType.Int);
                        parameters[4].Value = UserID;
                        parameters[4].Direction = ParameterDirection.Input;

                        parameters[5] = new SqlParameter("@Remark", SqlDbType.VarChar, 1000);
                        parameters[5].Value = Remark;
                        parameters[5].Direction = ParameterDirection.Input;

                        // Both branches create the same parameter; only the value differs.
                        if (CheckedMembIDs != null)
                        {
                            parameters[6] = new SqlParameter("@CheckMembIDs", SqlDbType.VarChar, 1000);
                            parameters[6].Value = CheckedMembIDs;
                            parameters[6].Direction = ParameterDirection.Input;
                        }
                        else
                        {
                            parameters[6] = new SqlParameter("@CheckMembIDs", SqlDbType.VarChar, 1000);
                            // Value is plain null rather than DBNull.Value. SqlClient treats that
                            // as no value supplied, so the procedure's default for @CheckMembIDs
                            // applies if it defines one.
                            parameters[6].Value = null;
                            parameters[6].Direction = ParameterDirection.Input;
                        }

                        spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSECustLogiDetaMapSaveTable";
                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                        Result = true;
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {

            }
            // Result is true only when the save call completed, because setting it is the last
            // step in the try block; an empty status result or any caught exception leaves it
            // false.
            return Result;
        }

        /// <summary>
        /// Reads GroupId and MembID from the first row of dt and sends them to SpGetRiskApp,
        /// returning its DataSet. The SqlParameter(name, value) constructor infers the type from
        /// the string, so both values go as Unicode text. An empty table throws on Rows[0].
        /// </summary>
        public DataSet GetRiskAppetiteData(DataTable dt)
        {
            DataSet Ds = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@GroupId", dt.Rows[0]["GroupId"].ToString());
                parameters[1] = new SqlParameter("@MembID", dt.Rows[0]["MembID"].ToString());
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".SpGetRiskApp";
                Ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                return Ds;
            }
            catch (Exception ex)
            {

                throw;


            }
        }

        /// <summary>
        /// Reads MembID from the parameter collection, converts it to int and returns the
        /// pending-order DataSet from spBSEPendingOrdersGet. MembID is required: an absent key
        /// fails when .Value is read, and a non-numeric value fails in Convert.ToInt32.
        /// </summary>
        public DataSet GetBSEPendingOrdersDetails(DBParameters parameters)
        {
            IDbDataParameter[] ssqlparameters = null;
            DataSet ds = null;
            int MemberID = 0;
            string strsql = string.Empty;
            try
            {
                // The empty DataSet created here is replaced by the procedure's result, so
                // whatever ExecuteDataset returns, including null, is what the caller gets.
                ds = new DataSet();
                MemberID = Convert.ToInt32(parameters.Item("MembID").Value);

                ssqlparameters = new IDbDataParameter[1];
                ssqlparameters[0] = new SqlParameter("@MembiD", SqlDbType.Int, 30);
                ssqlparameters[0].Value = MemberID;
                strsql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEPendingOrdersGet";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strsql, ssqlparameters);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the deposit challan creation data for one cheque date from
        /// spBSEDepositChallanCreationGet. ChequeDate is required and sent as text cut to 10
        /// characters, so the caller's format must fit within that length and match what the
        /// procedure parses.
        /// </summary>
        public DataSet GetBSEChequeCollectionDetails(DBParameters parameters)
        {
            IDbDataParameter[] ssqlparameters = null;
            DataSet ds = null;
            string ChequeDate = string.Empty;
            string strsql = string.Empty;
            try
            {
                ds = new DataSet();
                ChequeDate = Convert.ToString(parameters.Item("ChequeDate").Value);

                ssqlparameters = new IDbDataParameter[1];
                ssqlparameters[0] = new SqlParameter("@ChequeDate", SqlDbType.VarChar,10);
                ssqlparameters[0].Value = ChequeDate;
                strsql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEDepositChallanCreationGet";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strsql, ssqlparameters);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the same input handling as GetBSEChequeCollectionDetails; the only difference is
        /// that it calls spBSEDepositChallanGenerationGet.
        /// </summary>
        public DataSet GetBSEChequeChallanGeneration(DBParameters parameters)
        {
            IDbDataParameter[] ssqlparameters = null;
            DataSet ds = null;
            string ChequeDate = string.Empty;
            string strsql = string.Empty;
            try
            {
                ds = new DataSet();
                ChequeDate = Convert.ToString(parameters.Item("ChequeDate").Value);

                ssqlparameters = new IDbDataParameter[1];
                ssqlparameters[0] = new SqlParameter("@ChequeDate", SqlDbType.VarChar,10);
                ssqlparameters[0].Value = ChequeDate;
                strsql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEDepositChallanGenerationGet";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strsql, ssqlparameters);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves one cheque collection record and its linked orders through
        /// spBSEChequeCollectionSave and returns true once the call completes; failures rethrow, so
        /// false is never returned. ChequeID, ChequeGroupID and ChequeChallanID are optional and
        /// fall back to 0, "" and 0 when the key is absent or its value converts to an empty
        /// string. Every other key must be present, and OrderIDs must hold a string array.
        /// </summary>
        public bool SaveChequeCollectionOrder(DBParameters parameters)
        {
            IDbDataParameter[] ssqlparameters = null;
            string strsql = string.Empty;

            int ChequeID = 0;
            string ChequeGroupID = "";
            int ChequeChallanID = 0;
            string BSEMembID;
            string IFSCCode;
            string AccountNumber;
            string ChequeNumber;
            string ChequeDate;
            string ChequeAmount;
            string DepositBank;
            string[] OrderIDs;
            string Remarks;
            string Status;
            string UserID;

            try
            {
                // Checking Item(...) for null before reading Value lets callers omit the key. The
                // empty-string test also covers a DBNull value, since Convert.ToString gives ""
                // for it.
                if (parameters.Item("ChequeID") != null && Convert.ToString(parameters.Item("ChequeID").Value) != "")
                    ChequeID = Convert.ToInt32(parameters.Item("ChequeID").Value);
                
                if (parameters.Item("ChequeGroupID") != null && Convert.ToString(parameters.Item("ChequeGroupID").Value) != "")
                    ChequeGroupID = Convert.ToString(parameters.Item("ChequeGroupID").Value);
               
                if (parameters.Item("ChequeChallanID") != null && Convert.ToString(parameters.Item("ChequeChallanID").Value) != "")
                    ChequeChallanID = Convert.ToInt32(parameters.Item("ChequeChallanID").Value);
                BSEMembID = Convert.ToString(parameters.Item("BSEMembID").Value);
                IFSCCode = Convert.ToString(parameters.Item("IFSCCode").Value);
                AccountNumber = Convert.ToString(parameters.Item("AccountNumber").Value);
                ChequeNumber = Convert.ToString(parameters.Item("ChequeNumber").Value);
                ChequeDate = Convert.ToString(parameters.Item("ChequeDate").Value);
                ChequeAmount = Convert.ToString(parameters.Item("ChequeAmount").Value);
                DepositBank = Convert.ToString(parameters.Item("DepositBank").Value);
                // This is a direct cast: a value of another type throws InvalidCastException, and
                // a null value passes the cast and throws later in string.Join.
                OrderIDs = (string[])parameters.Item("OrderIDs").Value;
                Remarks = Convert.ToString(parameters.Item("Remarks").Value);
                Status = Convert.ToString(parameters.Item("Status").Value);
                UserID = Convert.ToString(parameters.Item("UserID").Value);

                ssqlparameters = new IDbDataParameter[14];

                

                ssqlparameters[0] = new SqlParameter("@ChequeID", SqlDbType.Int);
                ssqlparameters[0].Value = ChequeID;

                // BSEMembID, ChequeAmount and UserID are held as strings but declared Int or
                // Decimal. SqlClient converts them when the command runs, so each must be numeric
                // text, for example "1500.50" for the amount.
                ssqlparameters[1] = new SqlParameter("@BSEMembID", SqlDbType.Int);
                ssqlparameters[1].Value = BSEMembID;

                ssqlparameters[2] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 11);
                ssqlparameters[2].Value = IFSCCode;

                ssqlparameters[3] = new SqlParameter("@AccountNumber", SqlDbType.VarChar, 20);
                ssqlparameters[3].Value = AccountNumber;

                // Cheque numbers longer than six characters, and IFSC codes longer than 11, are
                // cut to the declared sizes when sent.
                ssqlparameters[4] = new SqlParameter("@ChequeNumber", SqlDbType.VarChar,6);
                ssqlparameters[4].Value = ChequeNumber;

                ssqlparameters[5] = new SqlParameter("@ChequeDate", SqlDbType.VarChar,10);
                ssqlparameters[5].Value = ChequeDate;

                ssqlparameters[6] = new SqlParameter("@ChequeAmount", SqlDbType.Decimal);
                ssqlparameters[6].Value = ChequeAmount;

                ssqlparameters[7] = new SqlParameter("@DepositBank", SqlDbType.VarChar, 20);
                ssqlparameters[7].Value = DepositBank;

                ssqlparameters[8] = new SqlParameter("@OrderIDs", SqlDbType.VarChar, 500);
                // Order ids are joined with commas; for example {"101","102","103"} becomes
                // "101,102,103". The joined text is cut at 500 characters by the declared size.
                ssqlparameters[8].Value = string.Join(",", OrderIDs);

                ssqlparameters[9] = new SqlParameter("@ChequeGroupID", SqlDbType.VarChar, 50);
                ssqlparameters[9].Value = ChequeGroupID;

                ssqlparameters[10] = new SqlParameter("@ChequeChallanID", SqlDbType.Int);
                ssqlparameters[10].Value = ChequeChallanID;

                ssqlparameters[11] = new SqlParameter("@Remarks", SqlDbType.VarChar, 2000);
                ssqlparameters[11].Value = Remarks;

                ssqlparameters[12] = new SqlParameter("@Status", SqlDbType.VarChar, 50);
                ssqlparameters[12].Value = Status;

                ssqlparameters[13] = new SqlParameter("@UserID", SqlDbType.Int);
                ssqlparameters[13].Value = UserID;

                strsql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEChequeCollectionSave";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strsql, ssqlparameters);
                return true;
            }
            catch
            {
                throw;
            }
        }
    }
}
