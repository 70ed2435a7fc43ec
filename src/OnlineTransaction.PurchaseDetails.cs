/*
 * Reads and writes customer, mandate, scheme and order records for BSE and NSE flows by calling
 * stored procedures through the shared dataLibrary object. Each procedure name is built as
 * dataLibrary.DBInUse, DBSettings.DBObjectOwner and the procedure name, joined with dots. Most
 * methods fill an array of SqlParameter objects and run a named procedure. A few instead build a
 * command text, and every string value in it passes through EscapeSqlLiteral so that quotes are
 * doubled. SavePuchaseDetails is the main write path: it creates or clears an order header from
 * the first row, then inserts one detail row per input row, calling GetSchemeCodeForRedem to pick
 * the scheme code before each insert. Each database method rethrows errors unchanged, so callers
 * receive the original database exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        #region BSE
        /// <summary>
        /// Runs spUpdateBSECustDocument once for every row of the table, so a failure partway
        /// leaves the earlier rows already updated. It returns true once at least one row has been
        /// sent, and false for a null table or a table with no rows.
        /// </summary>
        public bool UpdateBSECustDocument(DataTable dtdocument)
        {
            IDbDataParameter[] dbparam;
            bool isUpdated = false;
            try
            {
                // A null table skips the loop and falls through to return false instead of
                // throwing.
                if (dtdocument != null)
                {
                    // Each row gets a new parameter array, because the array size depends on
                    // whether the optional Type column exists.
                    for (int i = 0; i < dtdocument.Rows.Count; i++)
                    {
                        // When the Type column is present, the array grows to five and @Type goes
                        // in the last slot, index 4, before the four shared slots are filled.
                        // Without the column the procedure receives only four parameters.
                        if (dtdocument.Columns.Contains("Type"))
                        {
                            dbparam = new SqlParameter[5];
                            dbparam[4] = new SqlParameter("@Type", SqlDbType.Char, 1, "Type");
                            dbparam[4].Value = Convert.ToString(dtdocument.Rows[i]["Type"]);
                            dbparam[4].Direction = ParameterDirection.Input;
                        }
                        else
                        {
                            dbparam = new SqlParameter[4];
                        }

                        // Convert.ToInt32 on the row value throws for DBNull or non-numeric text,
                        // which aborts the remaining rows.
                        dbparam[0] = new SqlParameter("@CustRegiID", SqlDbType.Int, 30, "CustRegiID");
                        dbparam[0].Value = Convert.ToInt32(dtdocument.Rows[i]["CustRegiID"]);
                        dbparam[0].Direction = ParameterDirection.Input;
                        // The parameter is named @CustDoc, but its value comes from the row's
                        // Filename column, not a CustDoc column.
                        dbparam[1] = new SqlParameter("@CustDoc", SqlDbType.VarChar, 150, "CustDoc");
                        dbparam[1].Value = dtdocument.Rows[i]["Filename"];
                        dbparam[1].Direction = ParameterDirection.Input;
                        dbparam[2] = new SqlParameter("@Status", SqlDbType.Char, 2, "Status");
                        // Maps display status text to the stored code: "Pending" becomes "0",
                        // "Uploded" becomes "1" and "Rejected" becomes "Re". Any other text, such
                        // as an already-coded "1", passes through unchanged into the two-character
                        // parameter.
                        if (dtdocument.Rows[i]["Status"].ToString() == "Pending")
                            dbparam[2].Value = "0";
                        else
                            if (dtdocument.Rows[i]["Status"].ToString() == "Uploded")
                                dbparam[2].Value = "1";
                            else
                                if (dtdocument.Rows[i]["Status"].ToString() == "Rejected")
                                    dbparam[2].Value = "Re";
                                else
                                    dbparam[2].Value =dtdocument.Rows[i]["Status"].ToString(); 
                        dbparam[2].Direction = ParameterDirection.Input;
                        // The table's "id" column supplies @CustRegiDocuID, which identifies the
                        // document row that is being updated.
                        dbparam[3] = new SqlParameter("@CustRegiDocuID", SqlDbType.Int, 30, "CustRegiDocuID");
                        dbparam[3].Value = Convert.ToInt32(dtdocument.Rows[i]["id"]);
                        dbparam[3].Direction = ParameterDirection.Input;

                        string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spUpdateBSECustDocument";
                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
                        // This is set after every successful call, so the final value only records
                        // whether any row was processed.
                        isUpdated = true;
                    }
                }
            }
            catch
            {
                // A bare throw keeps the original stack trace, so this catch adds no handling of
                // its own.
                throw;
            }
            return isUpdated;
        }
        
        /// <summary>
        /// Returns the whole DataSet from spGetRegistredCustomerByRegiID for one registration id,
        /// leaving the caller to choose among its tables.
        /// </summary>
        public DataSet GetRegistredCustomerDetails(int CustRegiId)
        {

            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@RegiID", SqlDbType.Int, 30, "RegiID");
                dbparam[0].Value = CustRegiId;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetRegistredCustomerByRegiID";
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Matches GetRegistredCustomerDetails parameter for parameter; only the procedure name
        /// differs, spGetRegistredCustomerByRegiIDNew.
        /// </summary>
        public DataSet GetRegistredCustomerDetailsNew(int CustRegiId)
        {

            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@RegiID", SqlDbType.Int, 30, "RegiID");
                dbparam[0].Value = CustRegiId;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetRegistredCustomerByRegiIDNew";
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends only the mandate registration id to spUpdateBSEMandateDocument and returns
        /// nothing, so the caller cannot tell how many rows were affected.
        /// </summary>
        public void UpdateBSEMandateDocument(int mandateID)
        {
            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@MandRegiID", SqlDbType.Int, 30);
                dbparam[0].Value = mandateID;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spUpdateBSEMandateDocument";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the mandate record for one mandate registration id and returns every table the
        /// procedure produces.
        /// </summary>
        public DataSet GetBSECustomerMandateData(int mandateID)
        {
            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@MandRegiID", SqlDbType.Int);
                dbparam[0].Value = mandateID;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetBSECustManDate";
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Builds a text command instead of using parameters: the name is quoted and escaped, and
        /// the amount is appended unquoted.
        /// </summary>
        public DataTable GetBSESchemeCode(string SchemeName, decimal SchemeAmount)
        {
            try
            {
                // With a scheme name of a'b and an amount of 500, the command ends with
                // Sp_GetBSESchemeCode 'a''b',500, because EscapeSqlLiteral doubles the quote.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "Sp_GetBSESchemeCode " + "'" + EscapeSqlLiteral(SchemeName) + "'" + "," + SchemeAmount.ToString());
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
        /// Purchase and redemption lookups both use this method; SavePuchaseDetails passes "R" or
        /// "P" as Type. UniqueNo and amount arrive as strings and are parsed before they are placed
        /// in the command.
        /// </summary>
        public DataTable GetSchemeCodeForRedem(string Type, string BSEAMCCode, string UniqueNo, string amount)
        {

            try
            {
                // Convert.ToInt32(UniqueNo) and Convert.ToDecimal(amount) throw on non-numeric
                // text before any query runs. For example, "42" and "1500.50" give '42','1500.50'
                // as the third and fourth quoted arguments.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetBSESchemeDetails '" + EscapeSqlLiteral(Type) + "','" + EscapeSqlLiteral(BSEAMCCode) + "','" + Convert.ToInt32(UniqueNo).ToString() + "','" + Convert.ToDecimal(amount).ToString() + "'");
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
        /// Same lookup as the four-argument overload, plus a fifth, unquoted argument taken from
        /// ConsiderPrevDayNav.
        /// </summary>
        public DataTable GetSchemeCodeForRedem(string Type, string BSEAMCCode, string UniqueNo, string amount,bool ConsiderPrevDayNav)
        {

            try
            {
                // bool.ToString yields "True" or "False", and that text is appended after the
                // amount literal.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetBSESchemeDetails '" + EscapeSqlLiteral(Type) + "','" + EscapeSqlLiteral(BSEAMCCode) + "','" + Convert.ToInt32(UniqueNo).ToString() + "','" + Convert.ToDecimal(amount).ToString() + "'," + ConsiderPrevDayNav.ToString());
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
        /// Returns only the first table of the procedure result, so a result with no tables makes
        /// Tables[0] throw.
        /// </summary>
        public DataTable GetBSEAMCid(string amccode)
        {
            IDbDataParameter[] dbparam;
            DataTable dt=null;
            try
            {
                dbparam = new SqlParameter[1];
                // The parameter is declared as Int, but it is given the amccode string as it
                // stands.
                dbparam[0] = new SqlParameter("@amccode", SqlDbType.Int);
                dbparam[0].Value = amccode;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spGetBSEAMCid";
                // ExecuteDataset's result is indexed directly, so the method never returns null
                // from a successful call.
                dt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam).Tables[0];
                return dt;
            }
            catch
            {
                throw;
            }
        }
        #endregion BSE

        #region NSE
        public bool DeleteNSERegistredCustomerDetails(string NSEIIN)
        {

            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@NSEIIN", SqlDbType.VarChar, 15, "NSEIIN");
                dbparam[0].Value = NSEIIN;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spDeleteRegistredCustomerByRegiID";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
                return true;
            }
            catch
            {
                throw;
            }
        }

        #endregion NSE

        /// <summary>
        /// Passes the registration id as text of at most 15 characters and returns true whenever no
        /// exception occurs, whether or not any row was deleted.
        /// </summary>
        public bool DeleteRegistredCustomerDetails(string CustRegiId)
        {
            
            IDbDataParameter[] dbparam;
            try
            {
                dbparam = new SqlParameter[1];
                dbparam[0] = new SqlParameter("@RegiID", SqlDbType.VarChar, 15, "RegiID");
                dbparam[0].Value = CustRegiId;
                dbparam[0].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "spDeleteRegistredCustomerByRegiID";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
                return  true;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves one order and its lines. Row 0 supplies the header values, including OrderID,
        /// PurchaseType and OrderSource for every line, so the table must have at least one row, or
        /// Rows[0] throws. It returns the client order id from the last line insert that produced
        /// one, or from the header insert if no line did.
        /// </summary>
        public string SavePuchaseDetails(DataTable PuchaseDetails)
        {
            IDbDataParameter[] dbparam;
            int OrderID = 0;
            int iUniqNo = 0;
            string strClientOrderID = string.Empty;
            try
            {

                // An OrderID of "0" means a new order, so a header is inserted first. Any other
                // value means an existing order, whose lines are cleared and then rewritten by the
                // loop below.
                if (PuchaseDetails.Rows[0]["OrderID"].ToString() == "0")
                {
                    dbparam = new SqlParameter[11];
                    dbparam[0] = new SqlParameter("@OrderID", SqlDbType.BigInt, 30, "OrderID");
                    dbparam[0].Value = Convert.ToInt64(PuchaseDetails.Rows[0]["OrderID"].ToString());
                    // @OrderID goes in as 0 and is InputOutput, so the procedure can return the
                    // newly created order id in the same parameter.
                    dbparam[0].Direction = ParameterDirection.InputOutput;
                    dbparam[1] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                    dbparam[1].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["CreaBy"]);
                    dbparam[1].Direction = ParameterDirection.Input;
                    dbparam[2] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                    dbparam[2].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["ModiBy"]);
                    dbparam[2].Direction = ParameterDirection.Input;
                    dbparam[3] = new SqlParameter("@CustRegiID", SqlDbType.BigInt, 30, "CustRegiID");
                    dbparam[3].Value = Convert.ToInt64(PuchaseDetails.Rows[0]["CustRegiID"].ToString());
                    dbparam[3].Direction = ParameterDirection.Input;
                    dbparam[4] = new SqlParameter("@EUIN", SqlDbType.VarChar, 100, "EUIN");
                    dbparam[4].Value = Convert.ToString(PuchaseDetails.Rows[0]["EUIN"].ToString());
                    dbparam[4].Direction = ParameterDirection.Input;
                    dbparam[5] = new SqlParameter("@PurchaseType", SqlDbType.Int);
                    dbparam[5].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["PurchaseType"]);
                    dbparam[5].Direction = ParameterDirection.Input;
                    // @ClieOrderId is output only, up to 12 characters; the empty value set here
                    // is not what the procedure receives.
                    dbparam[6] = new SqlParameter("@ClieOrderId", SqlDbType.VarChar,12);
                    dbparam[6].Value = "";
                    dbparam[6].Direction = ParameterDirection.Output;
                    dbparam[7] = new SqlParameter("@OrderSource", SqlDbType.Int, 12);
                    dbparam[7].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["OrderSource"]);
                    dbparam[7].Direction = ParameterDirection.Input;
                    dbparam[8] = new SqlParameter("@Mode", SqlDbType.VarChar,2, "Mode");
                    dbparam[8].Value = Convert.ToString(PuchaseDetails.Rows[0]["Mode"].ToString());
                    dbparam[8].Direction = ParameterDirection.Input;
                    dbparam[9] = new SqlParameter("@LogiDetaID", SqlDbType.Int, 12);
                    dbparam[9].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["LogiDetaID"].ToString());
                    dbparam[9].Direction = ParameterDirection.Input;
                    DataColumnCollection columns = PuchaseDetails.Columns;
                    // A table without a BankAccNo column sends "0" as @BankAccountNo, so the
                    // procedure always receives all eleven parameters.
                    if (columns.Contains("BankAccNo") == true)
                    {
                        dbparam[10] = new SqlParameter("@BankAccountNo", SqlDbType.VarChar, 20);
                        dbparam[10].Value = PuchaseDetails.Rows[0]["BankAccNo"].ToString();
                        dbparam[10].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        dbparam[10] = new SqlParameter("@BankAccountNo", SqlDbType.VarChar, 20);
                        dbparam[10].Value = "0";
                        dbparam[10].Direction = ParameterDirection.Input;
                    }

                    string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "InsertPurchaseOrder";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
                    // If the procedure returns DBNull for the order id, OrderID stays 0 and every
                    // line below is inserted with order id 0.
                    if (dbparam[0].Value != System.DBNull.Value)
                    {
                        // Convert.ToInt32 throws OverflowException when the returned BigInt id
                        // exceeds int.MaxValue.
                        OrderID = Convert.ToInt32(dbparam[0].Value);
                        strClientOrderID = Convert.ToString(dbparam[6].Value);
                    }
                }
                else
                {
                    // For an existing order, its lines are removed through DelecteRecordsByCustID
                    // before the loop inserts the current ones, so the table must carry every line
                    // that should remain.
                    OrderID = Convert.ToInt32(PuchaseDetails.Rows[0]["OrderID"].ToString());
                    dbparam = new SqlParameter[1];
                    dbparam[0] = new SqlParameter("@OrderID", SqlDbType.BigInt);
                    dbparam[0].Value = PuchaseDetails.Rows[0]["OrderID"].ToString();
                    dbparam[0].Direction = ParameterDirection.Input;
                    string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "DelecteRecordsByCustID";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);

                }
                // Only rows whose IsDelete is "0" are inserted; a row with any other value is
                // skipped, and because the old lines were already deleted, it disappears from the
                // order.
                foreach (DataRow row in PuchaseDetails.Rows)
                {
                    if (row["IsDelete"].ToString() == "0")
                    {
                        // Each line gets a new array of 24 parameters, because the output
                        // parameter at index 14 is read back after each call.
                        dbparam = new SqlParameter[24];
                        dbparam[0] = new SqlParameter("@OrderID", SqlDbType.BigInt, 30, "OrderID");
                        dbparam[0].Value = OrderID;
                        dbparam[0].Direction = ParameterDirection.Input;
                        dbparam[1] = new SqlParameter("@CustRegiID", SqlDbType.BigInt, 30, "CustRegiID");
                        dbparam[1].Value = Convert.ToInt64(row["CustRegiID"]);
                        dbparam[1].Direction = ParameterDirection.Input;
                        dbparam[2] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                        dbparam[2].Value = Convert.ToInt32(row["CreaBy"]);
                        dbparam[2].Direction = ParameterDirection.Input;
                        dbparam[3] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                        dbparam[3].Value = Convert.ToInt32(row["ModiBy"]);
                        dbparam[3].Direction = ParameterDirection.Input;
                        dbparam[4] = new SqlParameter("@OrderDetaID", SqlDbType.BigInt, 30, "OrderDetaID");
                        // Every line is inserted with OrderDetaID 0, and @DiviOptionID below is
                        // always 1, whatever the row holds.
                        dbparam[4].Value = 0;
                        dbparam[4].Direction = ParameterDirection.Input;
                        dbparam[5] = new SqlParameter("@AMCID", SqlDbType.VarChar, 100, "AMCID");
                        dbparam[5].Value = Convert.ToString(row["AMCID"]);
                        dbparam[5].Direction = ParameterDirection.Input;
                        dbparam[6] = new SqlParameter("@FundID", SqlDbType.Int, 35, "FundID");
                        dbparam[6].Value = row["FundID"];
                        dbparam[6].Direction = ParameterDirection.Input;
                        dbparam[7] = new SqlParameter("@DiviOptionID", SqlDbType.Int, 10, "DiviOptionID");
                        dbparam[7].Value = 1;
                        dbparam[7].Direction = ParameterDirection.Input;
                        dbparam[8] = new SqlParameter("@FoliNumb", SqlDbType.VarChar, 100, "FoliNumb");
                        dbparam[8].Value = Convert.ToString(row["FolioNo"]);
                        dbparam[8].Direction = ParameterDirection.Input;
                        dbparam[9] = new SqlParameter("@SweepFundID", SqlDbType.Int, 5, "SweepFundID");
                        dbparam[9].Value = Convert.ToInt32(row["SweepFundID"]);
                        dbparam[9].Direction = ParameterDirection.Input;
                        dbparam[10] = new SqlParameter("@AmountInvested", SqlDbType.Float, 22, "AmountInvested");
                        dbparam[10].Value = Convert.ToDecimal(row["AmountInvested"]);
                        dbparam[10].Direction = ParameterDirection.Input;
                        // dtscheme starts empty, so any PurchaseType other than 1 or 2 leaves it
                        // with no rows and falls back to the row's own SCHEME_CODE.
                        DataTable dtscheme = new DataTable();

                        // PurchaseType 2 uses the "R" lookup. When OrderSource is 3 and the row's
                        // UniqNo is 0, a number is first obtained from GetUniqNo using the scheme
                        // name and AMCID.
                        if (Convert.ToInt32(PuchaseDetails.Rows[0]["PurchaseType"]) == 2)
                        {
                            if (Convert.ToInt32(PuchaseDetails.Rows[0]["OrderSource"]) == 3)
                            {
                                if (Convert.ToInt32(row["UniqNo"]) == 0)
                                {
                                    // iUniqNo feeds only the scheme lookup; @UniqNo further down
                                    // still takes the row's own UniqNo value.
                                    iUniqNo = GetUniqNo(Convert.ToString(row["Scheme"]), Convert.ToString(row["AMCID"]));
                                    dtscheme = GetSchemeCodeForRedem("R", Convert.ToString(row["AMCID"]), Convert.ToString(iUniqNo), Convert.ToString(row["AmountInvested"]));
                                }
                                else
                                {
                                    dtscheme = GetSchemeCodeForRedem("R", Convert.ToString(row["AMCID"]), Convert.ToString(row["UniqNo"]), Convert.ToString(row["AmountInvested"]));
                                }
                            }
                            else
                            {
                                dtscheme = GetSchemeCodeForRedem("R", Convert.ToString(row["AMCID"]), Convert.ToString(row["UniqNo"]), Convert.ToString(row["AmountInvested"]));
                            }
                        }
                        else if (Convert.ToInt32(PuchaseDetails.Rows[0]["PurchaseType"]) == 1)
                        {
                            // PurchaseType 1 uses the "P" lookup. When a PrevDayNav column exists,
                            // the five-argument overload passes that row's flag.
                            if (!PuchaseDetails.Columns.Contains("PrevDayNav"))
                                dtscheme = GetSchemeCodeForRedem("P", Convert.ToString(row["AMCID"]), Convert.ToString(row["UniqNo"]), Convert.ToString(row["AmountInvested"]));
                            else
                                dtscheme = GetSchemeCodeForRedem("P", Convert.ToString(row["AMCID"]), Convert.ToString(row["UniqNo"]), Convert.ToString(row["AmountInvested"]),
                                    Convert.ToBoolean(row["PrevDayNav"]));
                        }
                        else
                        {

                        }
                        // The first lookup row's SCHEME_CODE wins when the lookup returns any
                        // rows; otherwise the row's SCHEME_CODE column is used, so the input table
                        // needs that column.
                        if (dtscheme.Rows.Count > 0)
                        {
                            dbparam[11] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SCHEME_CODE");
                            dbparam[11].Value = Convert.ToString(dtscheme.Rows[0]["SCHEME_CODE"]);
                            dbparam[11].Direction = ParameterDirection.Input;
                        }
                        else
                        {
                            dbparam[11] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SCHEME_CODE");
                            dbparam[11].Value = Convert.ToString(row["SCHEME_CODE"]);
                            dbparam[11].Direction = ParameterDirection.Input;
                        }
                        dbparam[12] = new SqlParameter("@EUIN", SqlDbType.VarChar, 100, "EUIN");
                        dbparam[12].Value = Convert.ToString(row["EUIN"].ToString());
                        dbparam[12].Direction = ParameterDirection.Input;
                        dbparam[13] = new SqlParameter("@PurchaseType", SqlDbType.Int);
                        dbparam[13].Value = Convert.ToInt32(PuchaseDetails.Rows[0]["PurchaseType"]);
                        dbparam[13].Direction = ParameterDirection.Input;
                        // Each line insert can return a client order id; one returned here
                        // replaces the value from the header insert.
                        dbparam[14] = new SqlParameter("@ClieOrderId", SqlDbType.VarChar,12);
                        dbparam[14].Value = "";
                        dbparam[14].Direction = ParameterDirection.Output;
                        dbparam[15] = new SqlParameter("@Units", SqlDbType.Decimal);
                        dbparam[15].Value = Convert.ToDecimal(row["Units"]);
                        dbparam[15].Direction = ParameterDirection.Input;
                        dbparam[16] = new SqlParameter("@OldSchemeName", SqlDbType.VarChar, 1000);
                        dbparam[16].Value = Convert.ToString(row["Scheme"]);
                        dbparam[16].Direction = ParameterDirection.Input;
                        dbparam[17] = new SqlParameter("@AllRedeem", SqlDbType.Bit);
                        // @AllRedeem gets a value only when the row holds one, and its direction
                        // is left at the SqlParameter default of Input.
                        if (row["AllRedeem"] != System.DBNull.Value && row["AllRedeem"] != null)
                        {
                            dbparam[17].Value = Convert.ToBoolean(row["AllRedeem"]);
                        }
                        // Convert.ToInt32 on UniqNo throws for DBNull, so every inserted row needs
                        // a numeric UniqNo.
                        dbparam[18] = new SqlParameter("@UniqNo", SqlDbType.Int);
                        dbparam[18].Value = Convert.ToInt32(row["UniqNo"]);
                        dbparam[18].Direction = ParameterDirection.Input;
                        dbparam[19] = new SqlParameter("@SaleChanID", SqlDbType.Int);
                        // Optional columns get defaults when absent: SaleChanID becomes 0, DistID
                        // becomes 1, and both EditedSubBrok fields and PrevDayNav become DBNull.
                        if (PuchaseDetails.Columns.Contains("SaleChanID"))
                        {
                            dbparam[19].Value = Convert.ToInt32(row["SaleChanID"]);
                        }
                        else
                        {
                            dbparam[19].Value = 0;
                        }
                        dbparam[19].Direction = ParameterDirection.Input;
                        dbparam[20] = new SqlParameter("@DistID", SqlDbType.Int);
                        if (PuchaseDetails.Columns.Contains("DistID"))
                        {
                            dbparam[20].Value = Convert.ToInt32(row["DistID"]);
                        }
                        else
                        {
                            dbparam[20].Value = 1;
                        }
                        dbparam[20].Direction = ParameterDirection.Input;
                        dbparam[21] = new SqlParameter("@EditedSubBrokCode", SqlDbType.VarChar, 1000);
                        if (PuchaseDetails.Columns.Contains("EditedSubBrokCode"))
                        {
                            dbparam[21].Value = Convert.ToString(row["EditedSubBrokCode"]);
                        }
                        else
                        {
                            dbparam[21].Value = System.DBNull.Value;
                        }
                        dbparam[21].Direction = ParameterDirection.Input;
                        dbparam[22] = new SqlParameter("@EditedSubBrokARN", SqlDbType.VarChar, 1000);
                        if (PuchaseDetails.Columns.Contains("EditedSubBrokARN"))
                        {
                            dbparam[22].Value = Convert.ToString(row["EditedSubBrokARN"]);
                        }
                        else
                        {
                            dbparam[22].Value = System.DBNull.Value;
                        }
                        dbparam[22].Direction = ParameterDirection.Input;
                        // @PrevDayNav follows the same column test as the scheme lookup, so both
                        // reflect the same row flag.
                        dbparam[23] = new SqlParameter("@PrevDayNav", SqlDbType.Bit);
                        if(PuchaseDetails.Columns.Contains("PrevDayNav"))
                            dbparam[23].Value = Convert.ToBoolean(row["PrevDayNav"]);
                        else
                        dbparam[23].Value = System.DBNull.Value;

                        

                        string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "InsertPurchaseDetails";
                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strQuery, dbparam);
                        // DBNull from the procedure leaves strClientOrderID unchanged, so an
                        // earlier id survives a line that returns none.
                        if (dbparam[14].Value != System.DBNull.Value)
                        {
                            strClientOrderID = Convert.ToString(dbparam[14].Value);
                        }
                    }
                    else
                    {

                    }
                }
                // When no line produced a client order id, this returns the header's id for a new
                // order, or an empty string for an existing one.
                return strClientOrderID;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends the registration id as text, together with the member id and caller tag, to
        /// GetPurchaseDetails; all three are Input parameters.
        /// </summary>
        public DataSet GetPurchaseDetails(int membID, string CustRegiId,string CallFrom)
        {
            IDbDataParameter[] dbparam;
            DataSet dsPurchaseDetails = null;
            try
            {
                dbparam = new SqlParameter[3];
                dbparam[0] = new SqlParameter("@CustRegiId", SqlDbType.VarChar, 30, "CustRegiId");
                dbparam[0].Value = CustRegiId;
                dbparam[0].Direction = ParameterDirection.Input;
                dbparam[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30, "MembiD");
                dbparam[1].Value = membID;
                dbparam[1].Direction = ParameterDirection.Input;
                dbparam[2] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 30, "CallFrom");
                dbparam[2].Value = CallFrom;
                dbparam[2].Direction = ParameterDirection.Input;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "GetPurchaseDetails";
                dsPurchaseDetails = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return dsPurchaseDetails;
            }
            catch
            {
                throw;
            }
        }
        public DataSet GetPurchaseDetails(DBParameters parameters)
        {
            IDbDataParameter[] dbparam;
            DataSet dsPurchaseDetails = null;
            int iMembID = 0;
            int iGroupID = 0;
            string strcallFrom = string.Empty;
            string strregiId = string.Empty;
            try
            {

                // Each Item lookup reads its Value by name; Convert.ToInt32 turns a null value
                // into 0, while non-numeric text throws.
                iMembID = Convert.ToInt32(parameters.Item("MembID").Value);
                iGroupID = Convert.ToInt32(parameters.Item("GroupID").Value);
                strregiId = Convert.ToString(parameters.Item("CustRegiId").Value);
                strcallFrom = Convert.ToString(parameters.Item("CallFrom").Value);
                // No Direction is set, so these parameters use the SqlParameter default of Input.
                dbparam = new SqlParameter[4];
                dbparam[0] = new SqlParameter("@CustRegiId", SqlDbType.VarChar, 30);
                dbparam[0].Value = strregiId;
                dbparam[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30);
                dbparam[1].Value = iMembID;
                dbparam[2] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 30);
                dbparam[2].Value = strcallFrom;
                dbparam[3] = new SqlParameter("@GroupID", SqlDbType.Int, 30);
                dbparam[3].Value = iGroupID;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "GetPurchaseDetails";
                dsPurchaseDetails = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return dsPurchaseDetails;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the same four values as GetPurchaseDetails(DBParameters), adds ClieCode, and calls
        /// GetPurchaseDetailsWmpro instead.
        /// </summary>
        public DataSet GetPurchaseDetailsWmpro(DBParameters parameters)
        {
            IDbDataParameter[] dbparam;
            DataSet dsPurchaseDetails = null;
            int iMembID = 0;
            int iGroupID = 0;
            string strcallFrom = string.Empty;
            string strregiId = string.Empty;
            string strClieCode = string.Empty;
            try
            {

                iMembID = Convert.ToInt32(parameters.Item("MembID").Value);
                iGroupID = Convert.ToInt32(parameters.Item("GroupID").Value);
                strregiId = Convert.ToString(parameters.Item("CustRegiId").Value);
                strcallFrom = Convert.ToString(parameters.Item("CallFrom").Value);
                // Convert.ToString turns a null ClieCode value into an empty string before it is
                // sent.
                strClieCode = Convert.ToString(parameters.Item("ClieCode").Value);
                dbparam = new SqlParameter[5];
                dbparam[0] = new SqlParameter("@CustRegiId", SqlDbType.VarChar, 30);
                dbparam[0].Value = strregiId;
                dbparam[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30);
                dbparam[1].Value = iMembID;
                dbparam[2] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 30);
                dbparam[2].Value = strcallFrom;
                dbparam[3] = new SqlParameter("@GroupID", SqlDbType.Int, 30);
                dbparam[3].Value = iGroupID;
                dbparam[4] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 100);
                dbparam[4].Value = strClieCode;
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "GetPurchaseDetailsWmpro";
                dsPurchaseDetails = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, strQuery, dbparam);
                return dsPurchaseDetails;
            }
            catch
            {
                throw;
            }
        }
        #region NAV
        /// <summary>
        /// Builds a text command with the fund id appended unquoted; for example, 5 gives
        /// GETFundNAV 5.
        /// </summary>
        public DataTable Getnavbyfundid(int FundID)
        {
            try
            {
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "GETFundNAV " + FundID.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Builds the command text with the four integers unquoted and the two dates quoted and
        /// escaped, then runs it as CommandType.Text on an explicitly obtained connection.
        /// </summary>
        public DataSet GetCustomerDataForBSE(int Regitype, int StartPage, int PageSize, int ExportType, string FromDate, string Todate)
        {
            DataSet dsCustomerData = null;
            IDbConnection objConn = null;
            try
            {
                objConn = dataLibrary.GetConnection();

                // With Regitype 1, StartPage 1, PageSize 50, ExportType 0 and dates 01/01/2020 and
                // 31/01/2020, the text ends with 1,1,50,0,'01/01/2020','31/01/2020'.
                string strQuery = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + "." + "Usp_GetRegisterCustDataForBSE " + Regitype.ToString() + "," + StartPage.ToString() + "," + PageSize.ToString() + "," + ExportType.ToString() + ",'" + EscapeSqlLiteral(FromDate) + "','" + EscapeSqlLiteral(Todate) + "'";
                // This runs on a connection obtained here. It is not closed in this method.
                dsCustomerData = dataLibrary.ExecuteDataset(objConn, CommandType.Text, strQuery);
                return dsCustomerData;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted literal it is placed in;
        /// for example, a'b becomes a''b. A null value is returned as null, which concatenation
        /// then treats as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
