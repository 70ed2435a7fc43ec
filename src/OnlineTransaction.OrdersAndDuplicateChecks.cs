/*
 * Runs SQL Server stored procedures for purchase orders, duplicate checks on customer data, XSIP
 * orders and mandates, as one part of the OnlineTransaction data-access class. Most methods follow
 * one pattern: build an array of SqlParameter objects, compose a three-part procedure name from
 * dataLibrary.DBInUse and DBSettings.DBObjectOwner, and pass both to a dataLibrary execute method.
 * Reads return a DataSet or its first DataTable, duplicate checks turn a scalar count or an output
 * flag into a bool, and writes return a bool or nothing. The methods keep no state of their own
 * beyond the shared dataLibrary and DBSettings members, and each catch block rethrows, so errors
 * reach the caller with their stack trace intact.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;


namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE.IOnlineTransactionDAL
    {
        /// <summary>
        /// Returns one page of a member's purchase orders, optionally limited by a date range
        /// passed as text. Unlike the rest of the class, it sends an EXEC statement as
        /// CommandType.Text and passes an explicit connection from dataLibrary.GetConnection.
        /// </summary>
        public DataSet GetCustomerOrderList(int membID, int StartPage, int PageSize, string FromDate, string Todate)
        {
            IDbDataParameter[] parameters = null;
            DataSet ds = null;
            IDbConnection connection = null;
            try
            {
                // The connection is opened here and handed to ExecuteDataset below.
                connection = dataLibrary.GetConnection();

                parameters = new IDbDataParameter[5];

                parameters[0] = new SqlParameter("@MembID", SqlDbType.Int);
                parameters[0].Value = membID;

                parameters[1] = new SqlParameter("@StartPage", SqlDbType.Int);
                parameters[1].Value = StartPage;

                parameters[2] = new SqlParameter("@PageSize", SqlDbType.Int);
                parameters[2].Value = PageSize;

                parameters[3] = new SqlParameter("@FromDate", SqlDbType.VarChar);
                // A null date becomes an empty string, so the procedure always receives a value
                // for @FromDate and never a missing parameter.
                parameters[3].Value = FromDate ?? string.Empty;

                parameters[4] = new SqlParameter("@Todate", SqlDbType.VarChar);
                // A null end date is handled the same way as a null start date.
                parameters[4].Value = Todate ?? string.Empty;

                // The parameter names in this text must match the names given to the SqlParameter
                // objects above, because in a text command they are bound by name and not by
                // position.
                string strsql = "EXEC " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetPurchaseOrderList @MembID,@StartPage,@PageSize,@FromDate,@Todate";

                ds = dataLibrary.ExecuteDataset(connection, System.Data.CommandType.Text, strsql, parameters);


                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table of the purchase-details table view for a member and
        /// customer registration, sorted by the procedure according to Orderby.
        /// </summary>
        public DataTable GetCustomerTableViewData(int membID, int CustRegiId, string Orderby)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {

                parameters = new IDbDataParameter[3];

                parameters[0] = new SqlParameter("@MembID", SqlDbType.Int);
                parameters[0].Value = membID;

                parameters[1] = new SqlParameter("@CustRegiId", SqlDbType.Int);
                parameters[1].Value = CustRegiId;

                parameters[2] = new SqlParameter("@Orderby", SqlDbType.VarChar);
                // A null Orderby is sent as an empty string, so the procedure can choose its own
                // default order.
                parameters[2].Value = Orderby ?? string.Empty;

                string strsql = "EXEC " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetPurchaseDetailsTableView @MembID,@CustRegiId,@Orderby";
                // Only Tables[0] is kept, so any further result sets are dropped; if the call
                // returns no table, the index throws.
                dt = dataLibrary.ExecuteDataset(CommandType.Text, strsql, parameters).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Deletes the purchase details for one order and reports whether the database counted any
        /// affected rows.
        /// </summary>
        public bool DeletePurchaseOrderDetails(string OrderId)
        {
            IDbDataParameter[] parameters = null;
            bool isDeleted = false;
            int rowsAffected = 0;
            try
            {
                parameters = new IDbDataParameter[1];

                parameters[0] = new SqlParameter("@OrderId", SqlDbType.VarChar);
                // A null, empty or whitespace id is sent as DBNull; any other id is trimmed first,
                // so " 1045 " goes out as "1045".
                parameters[0].Value = string.IsNullOrWhiteSpace(OrderId) ? (object)DBNull.Value : OrderId.Trim();

                string sql = "EXEC " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeletePurchaseDetailsByOrderID @OrderId";

                // The result depends on the reported row count: zero or a negative count gives
                // false even when no error occurred.
                rowsAffected = dataLibrary.ExecuteNonQuery(CommandType.Text, sql, parameters);
                if (rowsAffected > 0)
                {
                    isDeleted = true;
                }
                else
                {
                    isDeleted = false;
                }
            }
            catch
            {
                throw;
            }
            return isDeleted;
        }

        /// <summary>
        /// Reports whether the PAN number is already registered, passing the member id along with
        /// it.
        /// </summary>
        public bool CheckDuplicatePanNo(string PanNo, int MembID)
        {
            IDbDataParameter[] parameters = null;
            int duplicateCount = 0;
            try
            {
                parameters = new IDbDataParameter[2];

                // A declared size of 25 means a longer value is cut to 25 characters when sent.
                parameters[0] = new SqlParameter("@PanNo", SqlDbType.VarChar, 25);
                parameters[0].Value = PanNo;

                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@MembID", SqlDbType.Int, 25);
                parameters[1].Value = MembID;
                parameters[1].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicatePanNo";

                // Convert.ToInt32 turns a null scalar (no rows returned) into 0, so that case
                // counts as not duplicate; a DBNull scalar would throw instead.
                duplicateCount = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                // Any count of one or more means a duplicate, so counts of 1 and 5 both give true
                // and 0 gives false.
                if (duplicateCount < 1) return false; else return true;
            }
            catch
            {
                throw;
            }

        }


        /// <summary>
        /// Returns the raw DataSet from the duplicate-customer check for a member and leaves the
        /// reading of its tables to the caller.
        /// </summary>
        public DataSet CheckDuplicateCust(int MembID)
        {
            IDbDataParameter[] parameters = null;
            DataSet ds = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@MembID", SqlDbType.Int, 25);
                parameters[0].Value = MembID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicateCust";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reports whether the client code already exists, using the same count rule as the PAN
        /// check: at least one match gives true.
        /// </summary>
        public bool CheckDuplicateBSEClientCode(string BSEClieCode)
        {
            IDbDataParameter[] parameters = null;
            int duplicateCount = 0;
            try
            {
                parameters = new IDbDataParameter[1];
                // Values longer than 25 characters are cut to that size when sent.
                parameters[0] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 25);
                parameters[0].Value = BSEClieCode;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicateBSEClientCode";

                // As in the PAN check, a null scalar becomes 0 and therefore false.
                duplicateCount = Convert.ToInt32(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                if (duplicateCount < 1) return false; else return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the procedure whether the holding pattern, tax status and joint applicant names
        /// clash with an existing record for the member, and reads the answer from an output
        /// parameter.
        /// </summary>
        public bool CheckDuplicateHoldingPattern(string HoldID, string TaxStatus, int MembID, string ClieApplName2, string ClieApplName3)
        {
            IDbDataParameter[] parameters = null;
            int IsExist = 0;
            try
            {
                parameters = new IDbDataParameter[6];
                // The fourth constructor argument is a source column name, used only when a
                // DataAdapter maps rows; a plain procedure call does not use it.
                parameters[0] = new SqlParameter("@HoldID", SqlDbType.VarChar, 2, "HoldID");
                parameters[0].Value = HoldID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 2, "TaxStatus");
                parameters[1].Value = TaxStatus;
                parameters[1].Direction = ParameterDirection.Input;

                // The member id is an int but is declared as VarChar(10), so it is sent as its
                // decimal text, for example 4521 goes out as "4521".
                parameters[2] = new SqlParameter("@MembID", SqlDbType.VarChar, 10, "MembID");
                parameters[2].Value = MembID;
                parameters[2].Direction = ParameterDirection.Input;

                parameters[3] = new SqlParameter("@ClieApplName2", SqlDbType.VarChar, 35, "ClieApplName2");
                parameters[3].Value = ClieApplName2;
                parameters[3].Direction = ParameterDirection.Input;

                parameters[4] = new SqlParameter("@ClieApplName3", SqlDbType.VarChar, 35, "ClieApplName3");
                parameters[4].Value = ClieApplName3;
                parameters[4].Direction = ParameterDirection.Input;

                // @Exist has no input value; the procedure fills it, and it is read back from this
                // same parameter object after the call.
                parameters[5] = new SqlParameter("@Exist", SqlDbType.Int, 1, "Exist");
                parameters[5].Direction = ParameterDirection.Output;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckDuplicateHoldingPattern";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);

                // A DBNull output leaves IsExist at 0, so a procedure that never sets @Exist
                // counts as no duplicate.
                if (parameters[5].Value != DBNull.Value) IsExist = Convert.ToInt16(parameters[5].Value);
                // Only the exact value 1 counts as a duplicate; an output of 2 or -1 gives false.
                if (IsExist == 1) return true; else return false;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the AMC list with registration codes through GetDataTable, the only method here
        /// that takes no parameters.
        /// </summary>
        public DataTable GetAMCsWithRegiCode()
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetAmcWithRegicode ");
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns every result set the procedure produces for one order id, which is sent as
        /// VarChar(30).
        /// </summary>
        public DataSet GetPurchaseDetailsByOrderID(string OrderID)
        {
            IDbDataParameter[] parameters = null;
            DataSet ds = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@OrderID", SqlDbType.VarChar, 30, "OrderID");

                parameters[0].Value = OrderID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetPurchaseDetailsByOrderID";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);



                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table for one XSIP registration id.
        /// </summary>
        public DataTable GetBSEXSIPRegistrationRow(int xsipID)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {
                parameters = new IDbDataParameter[1];
                // The size of 30 has no effect on an Int parameter, which always has a fixed
                // length.
                parameters[0] = new SqlParameter("@XSIPID", SqlDbType.Int, 30);

                parameters[0].Value = xsipID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetXSIPRegistrationRow";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table of the client e-mail lookup for an order number.
        /// </summary>
        public DataTable GetClientEmailIfo(string OrderID)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {
                parameters = new IDbDataParameter[1];
                // The order id is bound to @ClieOrderNo with a size of 12, so a longer id is cut
                // to its first 12 characters when sent.
                parameters[0] = new SqlParameter("@ClieOrderNo", SqlDbType.VarChar, 12);

                parameters[0].Value = OrderID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetClientEmailIfo";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table holding the exchange code for one AMC id.
        /// </summary>
        public DataTable GetBSEAMCCode(int AMCID)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@AMCID", SqlDbType.Int);

                parameters[0].Value = AMCID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEAMCCode";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first result table with the amount limits for one scheme code.
        /// </summary>
        public DataTable GetFundMaxMinAmount(string schemeCode)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {
                parameters = new IDbDataParameter[1];
                // No size is given, so the parameter size follows the length of the value being
                // sent.
                parameters[0] = new SqlParameter("@SchemeCode", SqlDbType.VarChar);

                parameters[0].Value = schemeCode;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetFundMaxMinAmount";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the purchase history for a member, customer registration and order as a full
        /// DataSet.
        /// </summary>
        public DataSet GetPurchaseDetailsHistory(int membID, string CustRegiID, int OrderId)
        {

            IDbDataParameter[] parameters = null;
            DataSet ds = null;
            try
            {
                parameters = new IDbDataParameter[3];
                // CustRegiID arrives as a string but is declared Int, so it is converted when the
                // command runs and must hold a whole number such as "812"; text like "A12" makes
                // the call throw.
                parameters[0] = new SqlParameter("@CustRegiID", SqlDbType.Int, 30, "CustRegiID");

                parameters[0].Value = CustRegiID;

                parameters[0].Direction = ParameterDirection.Input;

                // The parameter name is kept with its own casing, since it must match the
                // procedure's declaration.
                parameters[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30, "MembiD");

                parameters[1].Value = membID;

                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@OrderId", SqlDbType.Int, 30, "OrderId");

                parameters[2].Value = OrderId;

                parameters[2].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetPurchaseDetailsHistory";
                ds = dataLibrary.ExecuteDataset( CommandType.StoredProcedure, sql, parameters);



                return ds;
            }
            catch
            {
                throw;
            }


        }


        /// <summary>
        /// Sets one registration status on a list of clients in a single call and reports whether
        /// any row changed.
        /// </summary>
        public bool UpdateClientRegiStatus(DataTable clientlist, string Status)
        {
            IDbDataParameter[] parameters = null;
            int rowsAffected = 0; bool isUpdated = false;
            try
            {

                parameters = new IDbDataParameter[2];


                // The name-and-value constructor infers the type from the value, so a string
                // Status is sent as NVarChar.
                parameters[0] = new SqlParameter("@IsRegiStatus", Status);
                parameters[0].Value = Status;
                parameters[0].Direction = ParameterDirection.Input;

                // Passing a DataTable makes this a table-valued parameter, so its column layout
                // must match the table type the procedure declares for @ClieCode.
                parameters[1] = new SqlParameter("@ClieCode", clientlist);
                parameters[1].Value = clientlist;
                parameters[1].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Usp_UpdateCustRegiDetail";
                // As in the other updates, zero or a negative reported row count gives false.
                rowsAffected = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);
                if (rowsAffected > 0)
                {
                    isUpdated = true;
                }
                else
                {
                    isUpdated = false;
                }
            }
            catch
            {
                throw;
            }
            return isUpdated;


        }

        /// <summary>
        /// Deletes one mandate and returns true whenever the call finishes without an exception,
        /// whatever the number of rows affected.
        /// </summary>
        public bool DeleteCustomerMandateDetail(int mandateID)
        {
            IDbDataParameter[] parameters = null;
            bool isDeleted = false;
            try
            {

                parameters = new IDbDataParameter[1];
                // mandateID is a variable, so this uses the object-value overload and the type is
                // inferred as Int.
                parameters[0] = new SqlParameter("@MandRegiId", mandateID);

                parameters[0].Value = mandateID;
                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteMandate";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);
                // True here only means no error was thrown; a mandate id that matches nothing also
                // returns true.
                isDeleted = true;
            }
            catch
            {
                throw;
            }
            return isDeleted;


        }

        /// <summary>
        /// Sends a table of client codes as one table-valued parameter so the procedure can update
        /// many registration records in a single call.
        /// </summary>
        public void BSEBulkUpdateClientStatus(DataTable clientCode)
        {

            IDbDataParameter[] parameters = null;
            DataSet ds = null;   //Not returning anything. Naming Convention not followed as getting used in the calling section. 
            try
            {

                parameters = new IDbDataParameter[1];

                // The DataTable columns must line up with the procedure's table type for
                // @ClieCode, or the call fails.
                parameters[0] = new SqlParameter("@ClieCode", clientCode);

                parameters[0].Value = clientCode;
                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBulkUpdateCustRegiDetail";
                ds = new DataSet();
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);

            }
            catch
            {
                throw;
            }


        }


        /// <summary>
        /// Sends a table of client codes in one call so the procedure can update their mandate
        /// records in bulk.
        /// </summary>
        public void BSEBulkUpdateClientMandateStatus(DataTable clientCode)
        {

            IDbDataParameter[] parameters = null;
            DataSet ds = null;   //Not returning anything. Naming Convention not followed as getting used in the calling section. 
            try
            {

                parameters = new IDbDataParameter[1];

                // The DataTable columns must match the table type the procedure declares for
                // @ClieCode.
                parameters[0] = new SqlParameter("@ClieCode", clientCode);

                parameters[0].Value = clientCode;
                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBulkUpdateClieMandateDetail";
                ds = new DataSet();
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);

            }
            catch
            {
                throw;
            }


        }
        /// <summary>
        /// Sets one status on a list of orders passed as a table-valued parameter and reports
        /// whether any row changed.
        /// </summary>
        public bool UpdateClientOrderStatus(DataTable Orderlist, string Status)
        {
            IDbDataParameter[] parameters = null;
            int rowsAffected = 0; bool isUpdated = false;
            try
            {

                parameters = new IDbDataParameter[2];


                parameters[0] = new SqlParameter("@Status", Status);
                parameters[0].Value = Status;
                parameters[0].Direction = ParameterDirection.Input;

                // The parameter name must match the procedure's declaration as written, and the
                // table must fit its table type.
                parameters[1] = new SqlParameter("@OrdeID", Orderlist);
                parameters[1].Value = Orderlist;
                parameters[1].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Usp_UpdateClieOrderStatus";
                // The result relies on the reported row count: zero or a negative count gives
                // false.
                rowsAffected = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);
                if (rowsAffected > 0)
                {
                    isUpdated = true;
                }
                else
                {
                    isUpdated = false;
                }
            }
            catch
            {
                throw;
            }
            return isUpdated;


        }

        /// <summary>
        /// Returns the order placement data for one client order id as a full DataSet.
        /// </summary>
        public DataSet GetBSEOrderPlacementData(string OrderID)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];

                // The id arrives as a string but is declared BigInt, so it must hold only digits,
                // for example "20230045", or the call throws when the value is converted.
                parameters[0] = new SqlParameter("@ClientorderID", SqlDbType.BigInt);

                parameters[0].Value = OrderID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEOrderData";

                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);



                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the allowed SIP days for an AMC, optionally narrowed by fund and frequency.
        /// </summary>
        public System.Data.DataSet GetSipdays(int amcID, int fundid = 0, string Frequency = "")
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new IDbDataParameter[3];

                // The int AMC id widens to BigInt without loss.
                parameters[0] = new SqlParameter("@AmcId", SqlDbType.BigInt);

                parameters[0].Value = amcID;

                parameters[0].Direction = ParameterDirection.Input;

                // With the default fundid of 0, the procedure receives 0 rather than a null, so it
                // must treat 0 as "no fund filter" if that is the intent.
                parameters[1] = new SqlParameter("@fundid", fundid);

                parameters[1].Value = fundid;

                parameters[1].Direction = ParameterDirection.Input;

                // The default Frequency is an empty string, not null, so the parameter is always
                // supplied and is inferred as NVarChar.
                parameters[2] = new SqlParameter("@Frequency", Frequency);

                parameters[2].Value = Frequency;

                parameters[2].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSipDays";

                System.Data.DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);



                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table of XSIP order details for one XSIP id.
        /// </summary>
        public DataTable GetBSEXSIPOrderDeta(string xsipOrderID)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];

                // Ids longer than 10 characters are cut to 10 when sent.
                parameters[0] = new SqlParameter("@XSIPID", SqlDbType.VarChar, 10);

                parameters[0].Value = xsipOrderID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEXSIPOrderDeta";

                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the first result table of the XSIP order status for one XSIP id; it binds the
        /// same parameter name and size as GetBSEXSIPOrderDeta.
        /// </summary>
        public DataTable GetBSEXSIPOrderStatusDetail(string xsipOrderID)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];

                parameters[0] = new SqlParameter("@XSIPID", SqlDbType.VarChar, 10);

                parameters[0].Value = xsipOrderID;

                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEXSIPOrderStatus";

                DataTable dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Records a client's confirmation of an XSIP order and returns true whenever the call
        /// finishes without an exception.
        /// </summary>
        public bool UpdateXSIPCustomerOrderConfirmation(string xsipID, int Status, int LogiDetaID = 0)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[3];

                parameters[0] = new SqlParameter("@xsipRefNo", SqlDbType.VarChar, 100);

                parameters[0].Value = xsipID;

                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);

                parameters[1].Value = Status;

                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@LogiDetaID", SqlDbType.Int);

                // With the default of 0, the procedure receives 0 for @LogiDetaID rather than a
                // null.
                parameters[2].Value = LogiDetaID;

                parameters[2].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateXSIPClieOrderConfByClient";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);



                return true;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Stores the status, reference number and remark returned for an XSIP order and returns
        /// true once the call succeeds.
        /// </summary>
        public bool UpdateXSIPOrderConfirmationByBSE(string OrderNo, int Status, string BSEOrderRefNo, string Remark, int orderdetailid)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[5];

                // OrderNo is bound to @MandateID as BigInt, so it must be a numeric string.
                parameters[0] = new SqlParameter("@MandateID", SqlDbType.BigInt, 15);

                parameters[0].Value = OrderNo;

                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);

                parameters[1].Value = Status;

                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@BSEXSipOrderID", SqlDbType.VarChar, 30);

                parameters[2].Value = BSEOrderRefNo;

                parameters[2].Direction = ParameterDirection.Input;

                // Remarks longer than 800 characters are cut to that size when sent.
                parameters[3] = new SqlParameter("@Remark", SqlDbType.VarChar, 800);

                parameters[3].Value = Remark;

                parameters[3].Direction = ParameterDirection.Input;

                // orderdetailid is bound to @XSIPId, so the procedure identifies the row through
                // this value.
                parameters[4] = new SqlParameter("@XSIPId", SqlDbType.Int);

                parameters[4].Value = orderdetailid;

                parameters[4].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEXSIPOrderStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);



                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns orders for a group and member filtered by status and type, always as a DataTable
        /// and never null.
        /// </summary>
        public DataTable GetBSEOrdersData(int groupID, int membID, string Status, string Type = null)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            DataSet ds = null;
            try
            {
                parameters = new IDbDataParameter[4];

                parameters[0] = new SqlParameter("@GroupID", SqlDbType.Int);

                parameters[0].Value = groupID;

                parameters[1] = new SqlParameter("@MembID", SqlDbType.Int);

                parameters[1].Value = membID;

                parameters[2] = new SqlParameter("@Status", SqlDbType.NVarChar, 50);

                parameters[2].Value = Status;

                // With the default Type of null, the parameter value stays null rather than
                // DBNull; ADO.NET then leaves the parameter unsent, so the procedure needs its own
                // default for @Type.
                parameters[3] = new SqlParameter("@Type", SqlDbType.NVarChar, 50);

                parameters[3].Value = Type;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBSEOrderGet";
                // Starting from an empty table means a null DataSet or one with no tables yields
                // an empty DataTable instead of an exception.
                dt = new DataTable();
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                if (ds != null && ds.Tables.Count > 0) dt = ds.Tables[0];

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first result table of login details for an IFA id and client code.
        /// </summary>
        public DataTable GetBSELoginDetail(string ifaid, string clieCode)
        {
            IDbDataParameter[] parameters = null;
            DataTable dt = null;
            try
            {
                parameters = new IDbDataParameter[2];

                parameters[0] = new SqlParameter("@ifaid", SqlDbType.VarChar);

                parameters[0].Value = ifaid;

                // Client codes longer than 10 characters are cut to 10 when sent.
                parameters[1] = new SqlParameter("@clieCode", SqlDbType.VarChar, 10);

                parameters[1].Value = clieCode;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSELogiDetail";
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];



                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the purchase details for one NSE order id and returns true whenever no exception
        /// is thrown, whether or not rows matched.
        /// </summary>
        public bool DeleteOnlinePurchaseDetails(string NSEOrderID)
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new IDbDataParameter[1];

                // The id is sent as VarChar(15), so longer ids are cut to 15 characters.
                parameters[0] = new SqlParameter("@NSEOrderID", SqlDbType.VarChar, 15, "NSEOrderID");

                parameters[0].Value = NSEOrderID;

                parameters[0].Direction = ParameterDirection.Input;
                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteNSEPurchaseDetails";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);

                return true;

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes one NSE mandate; like DeleteCustomerMandateDetail, it returns true on any call
        /// that does not throw.
        /// </summary>
        public bool DeleteNSEMandateDetail(int mandateID)
        {
            IDbDataParameter[] parameters = null;
            bool isDeleted = false;
            try
            {

                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@MandRegiId", mandateID);

                parameters[0].Value = mandateID;
                parameters[0].Direction = ParameterDirection.Input;

                string sql = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteNSEMandate";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);
                // The row count from ExecuteNonQuery is ignored, so true does not prove that a
                // mandate existed.
                isDeleted = true;
            }
            catch
            {
                throw;
            }
            return isDeleted;


        }
    }



}
