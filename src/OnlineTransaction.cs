/*
 * Exposes SQL Server stored procedures for online fund orders, client registrations, mandates,
 * broker codes and exchange login settings through the IOnlineTransactionDAL members, one method
 * per procedure call. Most methods build a fresh SqlParameter array and a procedure name of the
 * form database.owner.procedure, where the database is usually dataLibrary.DBInUse. They pass both
 * to the shared DataLib held in dataLibrary. Readers return the first result table, the whole
 * DataSet, or a scalar converted to string or int; writers return true once their procedures have
 * run. The catch blocks rethrow with "throw;", so database errors reach the caller with their
 * original stack trace.
 */
using System;

using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.VMGold.Common;
using System.Data.SqlClient;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// The one DataLib that the methods go through for connections and command execution. It is
        /// set only by the constructor, so an instance built with null fails with
        /// NullReferenceException on the first call that touches it.
        /// </summary>
        DataLib dataLibrary = null;
        string memberLastName = "";

        #region Constructors
        /// <summary>
        /// Takes the DataLib that supplies the database name (DBInUse) and runs the commands. The
        /// instance keeps it for its lifetime, and nothing is opened here.
        /// </summary>
        public OnlineTransaction(DataLib datalib)
        {
            try
            {
                dataLibrary = datalib;
            }
            catch
            {
                throw;
            }
        }
        #endregion
        public DataTable GetBSEAMCList(string callFrom, int distID, string ClientCode = null)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[3];

                // Strings longer than the declared size are cut to that size when the parameter is
                // sent: 20 characters here, 100 for @ClieCode.
                mParam[0] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 20);
                mParam[0].Value = callFrom;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@DistID", SqlDbType.Int);
                mParam[1].Value = distID;
                mParam[1].Direction = ParameterDirection.Input;

                mParam[2] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 100);
                mParam[2].Value = ClientCode;
                mParam[2].Direction = ParameterDirection.Input;

                // The name is built as database.owner.procedure. For example, DBInUse "Db1" with
                // owner "dbo" gives "Db1.dbo.SpGetBSEAMCList", so the call targets whichever
                // database the DataLib is set to.
                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".SpGetBSEAMCList";
                // Only Tables[0] is kept and any further result sets are dropped. The procedure
                // must return at least one result set, or the index fails.
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Looks up a group by its code within the caller's transaction. The transaction is passed
        /// straight to ExecuteDataset, so the read runs as part of it, and commit or rollback stay
        /// the caller's job.
        /// </summary>
        public DataTable GetGrouIDbyGrouCode_New(IDbTransaction trans, string GroupCode)
        {
            IDbDataParameter[] mParam = null;
            // The empty table created here is replaced by the query result and is never returned
            // on its own.
            DataTable dt = new DataTable();
            string mStrSql = string.Empty;
            try
            {
                mParam = new IDbDataParameter[1];

                // With no size given, SqlClient takes the parameter size from the string value.
                mParam[0] = new SqlParameter("@searchStr", SqlDbType.VarChar);
                mParam[0].Value = GroupCode;
                mParam[0].Direction = ParameterDirection.Input;


                mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spLookupGroup";
                dt = dataLibrary.ExecuteDataset(trans, CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads one page of orders for a group. fromPage and tillPage are passed through
        /// unchanged. The filter and sort text go to the procedure as plain strings of at most 1000
        /// characters each, so anything longer is cut.
        /// </summary>
        public DataTable GetBSEInvestorOrderDeta(int grouID, int fromPage, int tillPage, string whereClause, string orderByClause)
        {
            IDbDataParameter[] mParam = null;
            DataTable dt = null;
            try
            {
                mParam = new IDbDataParameter[5];

                mParam[0] = new SqlParameter("@GrouID", SqlDbType.Int);
                mParam[0].Value = grouID;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@fromPage", SqlDbType.Int);
                mParam[1].Value = fromPage;
                mParam[1].Direction = ParameterDirection.Input;

                mParam[2] = new SqlParameter("@tillPage", SqlDbType.Int);
                mParam[2].Value = tillPage;
                mParam[2].Direction = ParameterDirection.Input;

                // The name @FilertCondition must match the procedure's parameter exactly as
                // written.
                mParam[3] = new SqlParameter("@FilertCondition", SqlDbType.VarChar, 1000);
                mParam[3].Value = whereClause;
                mParam[3].Direction = ParameterDirection.Input;

                mParam[4] = new SqlParameter("@Orderbyclause", SqlDbType.VarChar, 1000);
                mParam[4].Value = orderByClause;
                mParam[4].Direction = ParameterDirection.Input;


                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBSEOrderByInvestor";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads customer data by registration ID and login-detail ID from
        /// spGetBSECustDataForService and returns the first result table.
        /// </summary>
        public DataTable GetBSEPendingRegistrationData(int custRegiID, int LogiDetaID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@CustRegiID", SqlDbType.Int);
                mParam[0].Value = custRegiID;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                mParam[1].Value = LogiDetaID;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBSECustDataForService";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Takes the same two inputs as GetBSEPendingRegistrationData but calls the procedure with
        /// the New suffix, so callers pick the procedure by picking the method.
        /// </summary>
        public DataTable GetBSEPendingRegistrationDataNew(int custRegiID, int LogiDetaID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@CustRegiID", SqlDbType.Int);
                mParam[0].Value = custRegiID;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                mParam[1].Value = LogiDetaID;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBSECustDataForServiceNew";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads customer data keyed only by member ID through its own procedure and returns the
        /// first result table.
        /// </summary>
        public DataTable GetBSEPendingRegistrationDataUsingMembID(int membID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[1];
                mParam[0] = new SqlParameter("@MembID", SqlDbType.Int);
                mParam[0].Value = membID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBSECustDataForServiceUsingMembID";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Pages broker data for one ARN ID and fund category. OrderByClaus is sent as VarChar with
        /// no fixed size, so SqlClient sizes it from the string.
        /// </summary>
        public DataTable GetBrokarageDetail(int fromPage, int tillPage, int arnID, int fundCateID, string OrderByClaus)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[5];

                mParam[0] = new SqlParameter("@FromPage", SqlDbType.Int);
                mParam[0].Value = fromPage;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@TillPage", SqlDbType.Int);
                mParam[1].Value = tillPage;
                mParam[1].Direction = ParameterDirection.Input;

                mParam[2] = new SqlParameter("@ARNID", SqlDbType.Int);
                mParam[2].Value = arnID;
                mParam[2].Direction = ParameterDirection.Input;

                mParam[3] = new SqlParameter("@FundCateID", SqlDbType.Int);
                mParam[3].Value = fundCateID;
                mParam[3].Direction = ParameterDirection.Input;

                mParam[4] = new SqlParameter("@OrderByClaus", SqlDbType.VarChar);
                mParam[4].Value = OrderByClaus;
                mParam[4].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBrokarageDetail";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This three-argument overload also sends the client code and returns the whole DataSet,
        /// so callers get every result set that spGetMarketValue produces.
        /// </summary>
        public DataSet GetMarketValue(int fundID, int foliID, string ClieCode)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[3];

                mParam[0] = new SqlParameter("@FundID", SqlDbType.Int);
                mParam[0].Value = fundID;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@FoliID", SqlDbType.Int);
                mParam[1].Value = foliID;
                mParam[1].Direction = ParameterDirection.Input;

                mParam[2] = new SqlParameter("@ClieCode", SqlDbType.VarChar);
                mParam[2].Value = ClieCode;
                mParam[2].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetMarketValue";

                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam);
                return ds;
            }
            catch
            {
                throw;
            }
        }
        public DataTable GetMarketValue(int fundID, int foliID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@FundID", SqlDbType.Int);
                mParam[0].Value = fundID;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@FoliID", SqlDbType.Int);
                mParam[1].Value = foliID;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetMarketValue";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Looks up sub-broker details by a caller tag and an EUIN, each sent as VarChar(50), so
        /// longer values are cut.
        /// </summary>
        public DataTable GetSubBrokerARNInfo(string callFrom, string euinNo)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 50);
                mParam[0].Value = callFrom;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@Euin", SqlDbType.VarChar, 50);
                mParam[1].Value = euinNo;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetSubBrokerInfo";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Passes only the procedure name, with a trailing space, to GetDataTable. No parameters
        /// are sent, so the procedure must run without inputs.
        /// </summary>
        public DataTable GetPendingBSERegistration()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSERegistrationPendingData ");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads details for one request ID from spServiceTypeMFDetail and returns the first table.
        /// </summary>
        public DataTable GetServiceRequestMF(int RequID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@ReqID", SqlDbType.Int);
                mParam[0].Value = RequID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spServiceTypeMFDetail";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Follows the same no-parameter pattern as GetPendingBSERegistration, here for pending
        /// mandate data.
        /// </summary>
        public DataTable GetBSEPendingMandateData()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEPendingMandateData");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the value from spGetMaxClieCode as a string. The name is run as
        /// CommandType.Text, and SQL Server treats a bare procedure name at the start of a batch as
        /// an EXEC. A null or DBNull scalar becomes an empty string through Convert.ToString.
        /// </summary>
        public string GetMaxClieCodeForBSEOfflineMode()
        {
            string retVal = string.Empty;
            IDbConnection con = null;
            try
            {
                con = dataLibrary.GetConnection();
                string query = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetMaxClieCode";
                retVal = Convert.ToString(dataLibrary.ExecuteScalar(con, CommandType.Text, query));
                return retVal;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Looks up the state code for a state ID. The database part of the name is fixed to VMGSys
        /// rather than DBInUse, so this lookup reads that database whatever the DataLib points at.
        /// The scalar comes back as a string, which is empty when it is null or DBNull.
        /// </summary>
        public string GetBSEStateCode(int stateID)
        {
            IDbDataParameter[] mParam = null;
            string retVal = string.Empty;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@StateId", SqlDbType.Int);
                mParam[0].Value = stateID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = "VMGSys." + (DBSettings.DBObjectOwner) + ".spGetBSEStateCode";
                retVal = Convert.ToString(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, mStrSql, mParam));
                return retVal;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the scalar from spCheckDuplicateMandateCustomer converted to int; the procedure
        /// decides what the number means. Convert.ToInt32 turns a null scalar into 0 but throws
        /// InvalidCastException on DBNull.
        /// </summary>
        public int CheckDuplicateMandateCustomer(int membID, string holdPatt, int regType, string accno, string BSEClieCode, int LogiDetaID)
        {
            IDbDataParameter[] mParam = null;
            int retVal = 0;
            try
            {
                mParam = new IDbDataParameter[6];
                mParam[0] = new SqlParameter("@MembID", SqlDbType.Int);
                mParam[0].Value = membID;
                mParam[0].Direction = ParameterDirection.Input;

                // holdPatt is VarChar(2), so only its first two characters reach the procedure.
                mParam[1] = new SqlParameter("@HoldPatt", SqlDbType.VarChar, 2);
                mParam[1].Value = holdPatt;
                mParam[1].Direction = ParameterDirection.Input;

                mParam[2] = new SqlParameter("@regType", SqlDbType.Int);
                // No Direction is set here, but a SqlParameter defaults to Input, so this
                // parameter behaves like the others.
                mParam[2].Value = regType;

                mParam[3] = new SqlParameter("@accno", SqlDbType.VarChar, 30);
                mParam[3].Value = accno;
                mParam[3].Direction = ParameterDirection.Input;

                mParam[4] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 30);
                mParam[4].Value = BSEClieCode;
                mParam[4].Direction = ParameterDirection.Input;

                // Declared as VarChar(30) though an int is assigned. SqlClient sends the number as
                // text, so 15 becomes "15".
                mParam[5] = new SqlParameter("@LogiDetaID", SqlDbType.VarChar, 30);
                mParam[5].Value = LogiDetaID;
                mParam[5].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spCheckDuplicateMandateCustomer";
                retVal = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, mStrSql, mParam));
                return retVal;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Takes a state code, of which at most two characters are sent, and returns the scalar
        /// from spGetBSEStateMappID in VMGSys as a string. The result is empty when the scalar is
        /// null or DBNull.
        /// </summary>
        public string GetBSEStateID(string stateCode)
        {
            IDbDataParameter[] mParam = null;
            string retVal = string.Empty;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@BSEStateCode", SqlDbType.VarChar, 2);
                mParam[0].Value = stateCode;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = "VMGSys." + (DBSettings.DBObjectOwner) + ".spGetBSEStateMappID";
                retVal = Convert.ToString(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, mStrSql, mParam));
                return retVal;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads status rows for one client order number, sent as VarChar(30).
        /// </summary>
        public DataTable GetBSECurrentOrderStatus(string orderID)
        {
            IDbDataParameter[] mParam = null;
            DataTable dt = null;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@ClientOrderNo", SqlDbType.VarChar, 30);
                mParam[0].Value = orderID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetBSEOrderStatus";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Runs spGetSubBroker with no parameters and returns its first table.
        /// </summary>
        public DataTable GetSubBroker()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSubBroker ");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This parameterless overload calls Sp_GetEUINNo, a different procedure from the
        /// spGetEUINNo used by the arnCode overload, so the two overloads need not return the same
        /// columns.
        /// </summary>
        public DataTable GetEUINNo()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Sp_GetEUINNo ");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Filters through spGetEUINNo by ARN code; an arnCode over 30 characters is cut.
        /// </summary>
        public DataTable GetEUINNo(string arnCode)
        {
            IDbDataParameter[] mParam = null;
            DataTable dt = null;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@arnCode", SqlDbType.VarChar, 30);
                mParam[0].Value = arnCode;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetEUINNo";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the whole DataSet from spGetEUINNoApp for one distID, so callers read each
        /// result set themselves.
        /// </summary>
        public DataSet GetEUINNOMobileApp(int distID)
        {
            IDbDataParameter[] mParam = null;
            DataSet ds = null;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@distID", SqlDbType.Int);
                mParam[0].Value = distID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spGetEUINNoApp";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, mStrSql, mParam);
                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Has no try/catch, unlike its neighbours. Errors still propagate the same way, because
        /// the other methods only rethrow.
        /// </summary>
        public DataTable Getarninfo()
        {

            DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spgetArninfo ");
            return dt;
        }

        /// <summary>
        /// The member ID is appended to the command text, so 42 gives "...spGetMandateList 42" and
        /// the procedure receives it as its first positional argument. Formatting an int keeps that
        /// text to digits and a sign.
        /// </summary>
        public DataTable GetMandateList(int membid)
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetMandateList " + membid.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }
        public DataTable GetMandateList(string BSEClieCode, int regType)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar);
                // A null client code is replaced by an empty string. SqlClient does not send a
                // parameter whose Value is null, which would leave @BSEClieCode undeclared in the
                // EXEC text and fail the batch.
                mParam[0].Value = BSEClieCode ?? string.Empty;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@regType", SqlDbType.Int);
                mParam[1].Value = regType;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = "EXEC " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetMandateList @BSEClieCode, @regType";
                DataTable dt = dataLibrary.ExecuteDataset(CommandType.Text, mStrSql, mParam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs spGetNSELogiDeta and returns its table; like GetNSEARNList below, it sends no
        /// parameters.
        /// </summary>
        public DataTable GetNSELoginDetail()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSELogiDeta");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        public DataTable GetNSEARNList()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSEARNList");
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the same text-append pattern as GetMandateList(int), so member ID 7 yields
        /// "...spGroupMemberDetailsGetByMemberID 7".
        /// </summary>
        public DataTable GetGroupMembData(int membID)
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGroupMemberDetailsGetByMemberID " + membID.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves login rows first, then the AMC table, then deletions, each as separate procedure
        /// calls in that order. No transaction is passed to DataLib, so this method does not undo
        /// earlier calls if a later one fails. The exception reaches the caller, and true is
        /// returned only after every step has finished.
        /// </summary>
        public bool SaveBSEStarLoginData(DataTable dtSaveBSEData, int DefaMobiOrder, string Password, int ifaid, bool isOrderConfirm, DataTable dtempamcs, string deleteMemb)
        {
            IDbDataParameter[] mParam = null;
            string EncrPassword = "";
            string clearPassword = "";
            // This Security instance is used only to encrypt each row's password before it is
            // sent.
            Security objSecuCls = new Security();
            try
            {
                // A null dtSaveBSEData throws here; an empty table skips straight to the AMC step.
                if (dtSaveBSEData.Rows.Count > 0)
                {
                    // Makes one spSaveBSEStarLoginData call per row, each with a new set of 14
                    // parameters.
                    for (int i = 0; i < dtSaveBSEData.Rows.Count; i++)
                    {
                        int logiid = 0;
                        mParam = new IDbDataParameter[14];

                        // The fourth constructor argument sets SourceColumn, which only
                        // DataAdapter updates use. The value itself is read from the row
                        // explicitly; for example, @MembId takes the MembLogiID column.
                        mParam[0] = new SqlParameter("@UserName", SqlDbType.VarChar, 100, "UserName");
                        mParam[0].Value = dtSaveBSEData.Rows[i]["UserName"].ToString();
                        mParam[0].Direction = ParameterDirection.Input;

                        mParam[1] = new SqlParameter("@MembId", SqlDbType.VarChar, 50, "MemberId");
                        mParam[1].Value = dtSaveBSEData.Rows[i]["MembLogiID"].ToString();
                        mParam[1].Direction = ParameterDirection.Input;

                        // The row holds the plain password, and Encrypt256 is called with ifaid as
                        // text for its first argument (ifaid 12 passes "12"). Only the encrypted
                        // result is placed in @Password.
                        clearPassword = dtSaveBSEData.Rows[i]["DecryptedPasswd"].ToString();
                        EncrPassword = objSecuCls.Encrypt256(Convert.ToString(ifaid), clearPassword);
                        mParam[2] = new SqlParameter("@Password", SqlDbType.VarChar, 300, "Password");
                        mParam[2].Value = EncrPassword;
                        mParam[2].Direction = ParameterDirection.Input;

                        mParam[3] = new SqlParameter("@IFAID", SqlDbType.Int);
                        mParam[3].Value = ifaid;
                        mParam[3].Direction = ParameterDirection.Input;

                        mParam[4] = new SqlParameter("@DistID", SqlDbType.Int);
                        // The cell's text is sent for an Int parameter. SqlClient converts it when
                        // the command runs, so a non-numeric value fails at that point.
                        mParam[4].Value = dtSaveBSEData.Rows[i]["DistId"].ToString();
                        mParam[4].Direction = ParameterDirection.Input;

                        mParam[5] = new SqlParameter("@isOrderConfirm", SqlDbType.Bit);
                        mParam[5].Value = isOrderConfirm;
                        mParam[5].Direction = ParameterDirection.Input;


                        mParam[6] = new SqlParameter("@DefaMobiOrder", SqlDbType.Int);
                        mParam[6].Value = DefaMobiOrder;
                        mParam[6].Direction = ParameterDirection.Input;

                        mParam[7] = new SqlParameter("@MFIAccName", SqlDbType.VarChar, 100, "MFIAccName");
                        mParam[7].Value = dtSaveBSEData.Rows[i]["MFIAccName"].ToString();
                        mParam[7].Direction = ParameterDirection.Input;

                        mParam[8] = new SqlParameter("@MFIAccNo", SqlDbType.VarChar, 20, "MFIAccNo");
                        mParam[8].Value = dtSaveBSEData.Rows[i]["MFIAccNo"].ToString();
                        mParam[8].Direction = ParameterDirection.Input;

                        mParam[9] = new SqlParameter("@MFIIFSCCode", SqlDbType.VarChar, 15, "MFIIFSCCode");
                        mParam[9].Value = dtSaveBSEData.Rows[i]["MFIIFSCCode"].ToString();
                        mParam[9].Direction = ParameterDirection.Input;

                        // An empty LogiDetaID leaves logiid at 0; this includes DBNull, whose
                        // ToString is empty. A value such as "15" gives 15.
                        if (!string.IsNullOrEmpty(dtSaveBSEData.Rows[i]["LogiDetaID"].ToString()))
                        {
                            logiid = Convert.ToInt32(dtSaveBSEData.Rows[i]["LogiDetaID"].ToString());
                        }
                        mParam[10] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                        mParam[10].Value = logiid;
                        mParam[10].Direction = ParameterDirection.Input;

                        mParam[11] = new SqlParameter("@IsDefa", SqlDbType.Int);
                        // Convert.ToInt16 throws InvalidCastException if the cell is DBNull, so
                        // every row needs an IsDefa value.
                        mParam[11].Value = Convert.ToInt16(dtSaveBSEData.Rows[i]["IsDefa"]);
                        mParam[11].Direction = ParameterDirection.Input;

                        mParam[12] = new SqlParameter("@IsUti_Sponser_Code", SqlDbType.Bit);
                        // An empty or null cell is sent as "False", so the bit parameter always gets
                        // a value.
                        mParam[12].Value=string.IsNullOrEmpty(Convert.ToString(dtSaveBSEData.Rows[i]["IsUti_Sponser_Code"]))?"False":Convert.ToString(dtSaveBSEData.Rows[i]["IsUti_Sponser_Code"]);
                        mParam[12].Direction = ParameterDirection.Input;
                        
                        mParam[13] = new SqlParameter("@AutoUpdatePasswordFlag", SqlDbType.Bit);
                        // Sent as text such as "True" or "False" with no default substituted, so
                        // the cell must hold something SqlClient can read as a bit.
                        mParam[13].Value = dtSaveBSEData.Rows[i]["AutoUpdatePasswordFlag"].ToString();
                        mParam[13].Direction = ParameterDirection.Input;

                        string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spSaveBSEStarLoginData"; ;
                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);
                    }
                }

                // A null dtempamcs throws here; an empty table skips the call.
                if (dtempamcs.Rows.Count > 0)
                {
                    mParam = new IDbDataParameter[1];

                    // Passing a DataTable to this constructor makes SqlClient send it as a
                    // table-valued parameter. The table's columns must therefore match the table
                    // type that the procedure declares for @BSEEmpaAMCsData.
                    mParam[0] = new SqlParameter("@BSEEmpaAMCsData", dtempamcs);
                    mParam[0].Value = dtempamcs;
                    mParam[0].Direction = ParameterDirection.Input;

                    string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spSaveBSEEmpaAMCS"; ;
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);
                }

                // Only the empty string skips this step. A null deleteMemb also enters it, and
                // because its Value is null, @LogiDetaID is then not sent.
                if (deleteMemb != "")
                {
                    mParam = new IDbDataParameter[1];

                    // deleteMemb goes to spBSEDeleteLogiDetaMemb as one string with no fixed size,
                    // and the procedure decides how to read it.
                    mParam[0] = new SqlParameter("@LogiDetaID", SqlDbType.VarChar);
                    mParam[0].Value = deleteMemb;
                    mParam[0].Direction = ParameterDirection.Input;

                    string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spBSEDeleteLogiDetaMemb"; ;
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);
                }

                return true;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Sends the whole table as one table-valued parameter, so all rows reach
        /// SpSaveNSEStarLoginData in a single call. True is returned after the call; failures are
        /// rethrown before that point.
        /// </summary>
        public bool SaveNSELogiDeta(DataTable dtNSELogiDeta)
        {
            IDbDataParameter[] mParam = null;
            try
            {

                mParam = new IDbDataParameter[1];
                mParam[0] = new SqlParameter("@NseLogiDeta", dtNSELogiDeta);
                mParam[0].Value = dtNSELogiDeta;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".SpSaveNSEStarLoginData";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);

            }
            catch
            {
                throw;
            }
            finally
            {

            }
            return true;
        }
        /// <summary>
        /// Sets a status number on one client order through spUpdateClieOrderConfirmation; the
        /// order number is sent as VarChar(100).
        /// </summary>
        public bool UpdateCustomerOrderConfirmation(string OrderNo, int Status)
        {
            IDbDataParameter[] mParam = null;
            try
            {

                mParam = new IDbDataParameter[2];

                mParam[0] = new SqlParameter("@ClieOrderNo", SqlDbType.VarChar, 100);
                mParam[0].Value = OrderNo;
                mParam[0].Direction = ParameterDirection.Input;

                mParam[1] = new SqlParameter("@ClieOrderStatus", SqlDbType.Int);
                mParam[1].Value = Status;
                mParam[1].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spUpdateClieOrderConfirmation";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);
                return true;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Deletes by XsipID through spDeleteBSEXSIPRegistration. It returns true whenever the call
        /// completes, and the affected-row count is not looked at.
        /// </summary>
        public bool DeleteXsipRegistrationData(int xsipID)
        {
            IDbDataParameter[] mParam = null;
            try
            {
                mParam = new IDbDataParameter[1];

                mParam[0] = new SqlParameter("@XsipID", SqlDbType.Int);
                mParam[0].Value = xsipID;
                mParam[0].Direction = ParameterDirection.Input;

                string mStrSql = dataLibrary.DBInUse + "." + (DBSettings.DBObjectOwner) + ".spDeleteBSEXSIPRegistration";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, mStrSql, mParam);
                return true;
            }
            catch
            {
                throw;
            }
        }


    }
}
