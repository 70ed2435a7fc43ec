/*
 * Builds SQL Server stored-procedure calls for SWP and STP registrations, their order status and a
 * few lookups. Most methods pack their inputs into SqlParameter arrays and pass them to the shared
 * dataLibrary member. The mandate, fund and e-mail lookups instead build a single command string.
 * Procedure names are three-part: a database name (DBInUse, or what CommonDBName returns for it),
 * the DBSettings owner and the procedure. The two save methods read row 0 of a caller's DataTable,
 * take scheme codes from GetSchemeCodeForRedem when it returns rows, and return the reference
 * number written into an InputOutput parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        public string GetNewGroupCode(string lastName)
        {
            string strSPName = "";
            IDbDataParameter[] parameters = null;
            string retCode = "";
            try
            {
                strSPName = DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spNewGroupCodeGet";
                parameters = new SqlParameter[3];

                // The lastName argument is sent as @series with a size of 3, so the provider sends
                // at most three characters; "ABCDEF" reaches the procedure as "ABC".
                parameters[0] = new SqlParameter("@series", SqlDbType.VarChar, 3);
                parameters[0].Value = lastName;
                // No value is set before the call; only the procedure's output in this
                // six-character parameter is used.
                parameters[1] = new SqlParameter("@GroupCode", SqlDbType.VarChar, 6);
                parameters[1].Direction = ParameterDirection.InputOutput;
                parameters[2] = new SqlParameter("@modeOfInput", SqlDbType.Bit);
                // Fixed at 1 for every call made by this method.
                parameters[2].Value = 1;

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strSPName, parameters);
                // The output is read only after ExecuteNonQuery has returned. A DBNull output
                // becomes an empty string through DBNull's ToString.
                retCode = parameters[1].Value.ToString();

                return retCode;
            }
            catch (SqlException)
            {
                // Both handlers rethrow with a bare throw, so callers see the original exception
                // and stack trace.
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }
        }

        /// <summary>
        /// Reads up to three named values from DBParameters and runs spGetMandateList as command
        /// text rather than with a parameter array.
        /// </summary>
        public DataTable GetMandateListECR(DBParameters parameters)
        {
            // Defaults sent when a name is absent: empty member id, registration type 0, flag
            // false.
            int regtype = 0;
            string membid = "";
            bool ecrwealth=false;

            try
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    // Names are compared with ==, which is case-sensitive, so an entry named
                    // "membid" is ignored and the default stays. On a match the value is read
                    // again through Item by name.
                    if ((parameters.Item(i).Name == "MembID"))
                        membid = Convert.ToString(parameters.Item("MembID").Value);
                    else if ((parameters.Item(i).Name == "RegType"))
                        regtype = Convert.ToInt32(parameters.Item("RegType").Value);
                    else if ((parameters.Item(i).Name == "ECRWealth"))
                        ecrwealth = Convert.ToBoolean(parameters.Item("ECRWealth").Value);

                }

            }
            catch
            { }

            // Any failure in the loop above is swallowed, such as RegType text that
            // Convert.ToInt32 cannot parse. Values assigned before the failure are kept, the rest
            // stay at their defaults, and the query still runs.
            try
            {

                // With MembID "M01", RegType 2 and ECRWealth true this yields "...spGetMandateList
                // 'M01',2,True". Single quotes in the member id are doubled, so "A'B" becomes
                // 'A''B' and stays one literal. The number is unquoted, and the flag is
                // bool.ToString's True or False.
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetMandateList '" + (membid ?? string.Empty).Replace("'", "''") + "'," + regtype.ToString() + ","+ ecrwealth.ToString() +"");
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same pattern as the mandate list with one optional FundId entry. A missing or
        /// unconvertible value sends 0, giving "...spFundData 0".
        /// </summary>
        public DataTable GetFundDetails(DBParameters parameters)
        {
            int FundId = 0; 

            try
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if ((parameters.Item(i).Name == "FundId"))
                        FundId = Convert.ToInt32(parameters.Item("FundId").Value);
                }

            }
            catch
            { }

            try
            {

                // The integer is appended unquoted after a space, so FundId 42 produces
                // "...spFundData 42".
                DataTable dt = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spFundData " + FundId.ToString() + "");
                return dt;
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetBSEEmailList(string id, string CallFrom)
        {
            try
            {
                // Each argument has its single quotes doubled and is wrapped in quotes. A null
                // argument is sent as the empty literal '' rather than as NULL, so the procedure
                // cannot tell the two apart.
                DataTable dtBSEEmailList = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEEmailList '" + (id ?? string.Empty).Replace("'", "''") + "','" + (CallFrom ?? string.Empty).Replace("'", "''") + "'");
                return dtBSEEmailList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Registers an SWP from row 0 of the given table and returns the reference number the
        /// procedure writes back, or an empty string when it writes NULL. The table needs at least
        /// one row and every column read unconditionally below. Extra rows are ignored. Only
        /// ModeType, EditedSubBrokARN and EditedSubBrokCode may be absent, and SchemeCode is read
        /// only when the scheme lookup finds nothing.
        /// </summary>
        public string SaveSWPRegistration(DataTable swpRegistration)
        {
            IDbDataParameter[] parameters = null;
            string strSWPOrderRefNo = string.Empty;
            try
            {
                parameters = new SqlParameter[28];
                parameters[0] = new SqlParameter("@SWPID", SqlDbType.BigInt, 30);
                // Cells are passed as the row's own objects, so a DBNull cell is sent to the
                // procedure as SQL NULL.
                parameters[0].Value = swpRegistration.Rows[0]["SWPID"];
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 20);
                parameters[1].Value = swpRegistration.Rows[0]["ClieCode"];
                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@AMCID", SqlDbType.VarChar, 100);
                parameters[2].Value = swpRegistration.Rows[0]["AMCID"];
                parameters[2].Direction = ParameterDirection.Input;

                parameters[3] = new SqlParameter("@ScheName", SqlDbType.VarChar, 1000);
                parameters[3].Value = swpRegistration.Rows[0]["ScheName"];
                parameters[3].Direction = ParameterDirection.Input;

                parameters[4] = new SqlParameter("@FoliID", SqlDbType.VarChar, 100);
                parameters[4].Value = swpRegistration.Rows[0]["FoliID"];
                parameters[4].Direction = ParameterDirection.Input;

                parameters[5] = new SqlParameter("@WithdrawAmou", SqlDbType.Decimal);
                parameters[5].Value = swpRegistration.Rows[0]["WithdrawAmou"];
                parameters[5].Direction = ParameterDirection.Input;

                parameters[6] = new SqlParameter("@WithdrawUnit", SqlDbType.Decimal);
                parameters[6].Value = swpRegistration.Rows[0]["WithdrawUnit"];
                parameters[6].Direction = ParameterDirection.Input;

                parameters[7] = new SqlParameter("@Freq", SqlDbType.VarChar, 20);
                parameters[7].Value = swpRegistration.Rows[0]["Freq"];
                parameters[7].Direction = ParameterDirection.Input;

                parameters[8] = new SqlParameter("@StartDate", SqlDbType.DateTime);
                parameters[8].Value = swpRegistration.Rows[0]["StartDate"];
                parameters[8].Direction = ParameterDirection.Input;

                parameters[9] = new SqlParameter("@NoOfInst", SqlDbType.Int);
                parameters[9].Value = swpRegistration.Rows[0]["NoOfInst"];
                parameters[9].Direction = ParameterDirection.Input;

                parameters[10] = new SqlParameter("@GeneFistOrdeTody", SqlDbType.Bit);
                // This bit parameter receives the cell converted to text, and the provider
                // converts that text when the command runs. A DBNull cell becomes an empty string
                // here rather than NULL.
                parameters[10].Value = System.Convert.ToString(swpRegistration.Rows[0]["GeneFistOrdeTody"]);
                parameters[10].Direction = ParameterDirection.Input;

                parameters[11] = new SqlParameter("@EUIN", SqlDbType.VarChar, 50);
                parameters[11].Value = swpRegistration.Rows[0]["EUIN"];
                parameters[11].Direction = ParameterDirection.Input;

                parameters[12] = new SqlParameter("@SubBrok", SqlDbType.VarChar, 50);
                parameters[12].Value = (swpRegistration.Rows[0]["SubBrok"]);
                parameters[12].Direction = ParameterDirection.Input;

                parameters[13] = new SqlParameter("@Remark", SqlDbType.VarChar, 1000);
                parameters[13].Value = swpRegistration.Rows[0]["Remark"];
                parameters[13].Direction = ParameterDirection.Input;

                parameters[14] = new SqlParameter("@MembID", SqlDbType.VarChar, 18);
                parameters[14].Value = swpRegistration.Rows[0]["MembID"];
                parameters[14].Direction = ParameterDirection.Input;

                parameters[15] = new SqlParameter("@CustRegiID", SqlDbType.VarChar, 10);
                parameters[15].Value = swpRegistration.Rows[0]["CustRegiID"];
                parameters[15].Direction = ParameterDirection.Input;

                parameters[16] = new SqlParameter("@BSEAMCCode", SqlDbType.VarChar, 500);
                parameters[16].Value = swpRegistration.Rows[0]["BSEAMCCode"];
                parameters[16].Direction = ParameterDirection.Input;

                // Limited to 10 characters, like CustRegiID above; the provider cuts longer text
                // to the declared size.
                parameters[17] = new SqlParameter("@InterRefNumb", SqlDbType.VarChar, 10);
                parameters[17].Value = swpRegistration.Rows[0]["InterRefNumb"];
                parameters[17].Direction = ParameterDirection.Input;

                parameters[18] = new SqlParameter("@FoliNo", SqlDbType.VarChar, 500);
                parameters[18].Value = swpRegistration.Rows[0]["FoliNo"];
                parameters[18].Direction = ParameterDirection.Input;

                // The procedure fills this parameter with the new order reference number. It is
                // read back by index 19 after execution, so it must keep that position even though
                // stored-procedure parameters bind by name.
                parameters[19] = new SqlParameter("@SWPOrderRefNo", SqlDbType.VarChar, 500);
                parameters[19].Value = null;
                parameters[19].Direction = ParameterDirection.InputOutput;

                parameters[20] = new SqlParameter("@UniqNo", SqlDbType.Int);
                parameters[20].Value = swpRegistration.Rows[0]["UniqNo"];
                parameters[20].Direction = ParameterDirection.Input;

                // The fixed code "I", the AMC id, UniqNo and the withdrawal amount are each passed
                // as text. Convert.ToString turns a DBNull cell into an empty string before the
                // lookup sees it.
                DataTable dtScheme = GetSchemeCodeForRedem("I", System.Convert.ToString(swpRegistration.Rows[0]["AMCID"]), System.Convert.ToString(swpRegistration.Rows[0]["UniqNo"]), System.Convert.ToString(swpRegistration.Rows[0]["WithdrawAmou"]));
                // When the lookup returns rows, SCHEME_CODE from its first row is used. Otherwise
                // the table's own SchemeCode column is sent, so a caller-supplied code only
                // matters when the lookup is empty.
                if (dtScheme.Rows.Count > 0)
                {
                    // The fourth constructor argument names a source column, which is used only
                    // when a data adapter maps rows; here the value is set directly.
                    parameters[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    parameters[21].Value = System.Convert.ToString(dtScheme.Rows[0]["SCHEME_CODE"]);
                    parameters[21].Direction = ParameterDirection.Input;
                }
                else
                {
                    parameters[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    parameters[21].Value = System.Convert.ToString(swpRegistration.Rows[0]["SchemeCode"]);
                    parameters[21].Direction = ParameterDirection.Input;
                }

                parameters[22] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                parameters[22].Value = swpRegistration.Rows[0]["LogiDetaID"];
                parameters[22].Direction = ParameterDirection.Input;

                parameters[23] = new SqlParameter("@SaleChanID", SqlDbType.Int);
                parameters[23].Value = swpRegistration.Rows[0]["SaleChanID"];
                parameters[23].Direction = ParameterDirection.Input;

                parameters[24] = new SqlParameter("@DistID", SqlDbType.Int);
                parameters[24].Value = swpRegistration.Rows[0]["DistID"];
                parameters[24].Direction = ParameterDirection.Input;

                // No size is given, so the provider sizes @Mode from its value. A missing ModeType
                // column sends "P", a DBNull cell sends "P", and a cell holding "X" sends "X".
                parameters[25] = new SqlParameter("@Mode", SqlDbType.VarChar);
                if (swpRegistration.Columns.Contains("ModeType"))
                    parameters[25].Value = swpRegistration.Rows[0]["ModeType"] == System.DBNull.Value ? "P" : System.Convert.ToString(swpRegistration.Rows[0]["ModeType"]);
                else
                    parameters[25].Value = "P";
                parameters[25].Direction = ParameterDirection.Input;

                parameters[26] = new SqlParameter("@EditedSubBrokARN", SqlDbType.VarChar, 100);
                // Unlike @Mode, a present column with a DBNull cell sends an empty string, because
                // Convert.ToString turns DBNull into "". Only a missing column sends NULL.
                if (swpRegistration.Columns.Contains("EditedSubBrokARN"))
                { parameters[26].Value = System.Convert.ToString(swpRegistration.Rows[0]["EditedSubBrokARN"]); }
                else
                {
                    parameters[26].Value = System.DBNull.Value;
                }
                parameters[26].Direction = ParameterDirection.Input;
                // Follows the same rule as EditedSubBrokARN: a present column sends text, possibly
                // empty, and a missing column sends NULL.
                parameters[27] = new SqlParameter("@EditedSubBrokCode", SqlDbType.VarChar, 100);
                if (swpRegistration.Columns.Contains("EditedSubBrokCode"))
                {
                    parameters[27].Value = System.Convert.ToString(swpRegistration.Rows[0]["EditedSubBrokCode"]);
                }
                else
                {
                    parameters[27].Value = System.DBNull.Value;
                }
                parameters[27].Direction = ParameterDirection.Input;


                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEswpRegistration";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);
                // A NULL output comes back as DBNull and leaves the returned reference number
                // empty. Any other value is converted to text.
                if (parameters[19].Value != System.DBNull.Value)
                {
                    strSWPOrderRefNo = System.Convert.ToString(parameters[19].Value);
                }
                return strSWPOrderRefNo;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches an SWP registration by its numeric id.
        /// </summary>
        public DataTable GetBSESWPRegistrationRow(int swpID)
        {
            IDbDataParameter[] parameters = null;
            DataTable dtSWPRegistrationRow = null;

            try
            {
                parameters = new SqlParameter[1];
                // Declared Int here, while the save method sends @SWPID as BigInt; the int
                // argument fits the narrower type.
                parameters[0] = new SqlParameter("@SWPID", SqlDbType.Int, 30);
                parameters[0].Value = swpID;
                parameters[0].Direction = ParameterDirection.Input;
                    
                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSWPRegistrationRow";
                // The result is always the procedure's first table.
                dtSWPRegistrationRow = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sp, parameters).Tables[0];

                return dtSWPRegistrationRow;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends the client's confirmation status for the SWP identified by its reference number.
        /// True is returned once the procedure has run, and failures surface as exceptions, so this
        /// never returns false.
        /// </summary>
        public bool UpdateSWPCustomerOrderConfirmation(string swpID, int Status)
        {
            
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[2];

                parameters[0] = new SqlParameter("@swpRefNo", SqlDbType.VarChar, 100);
                parameters[0].Value = swpID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[1].Value = Status;
                parameters[1].Direction = ParameterDirection.Input;

                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateSWPClieOrderConfByClient";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns order details for an SWP id given as text. The 20-character parameter size means
        /// longer ids are cut by the provider before reaching the procedure.
        /// </summary>
        public DataTable GetBSESWPOrderDeta(string swpOrderID)
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@SWPID", SqlDbType.VarChar, 20);
                parameters[0].Value = swpOrderID;
                parameters[0].Direction = ParameterDirection.Input;
                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESWPOrderDeta";
                DataTable dtBSESWPOrderDeta = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sp, parameters).Tables[0];
                return dtBSESWPOrderDeta;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the SWP registration with the given id. Like the other bool methods it returns
        /// true or throws.
        /// </summary>
        public bool DeleteswpRegistrationData(int swpID)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new SqlParameter[1];

                parameters[0] = new SqlParameter("@swpID", SqlDbType.Int);
                parameters[0].Value = swpID;
                parameters[0].Direction = ParameterDirection.Input;

                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteBSESWPRegistration";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Records the status reported back for an SWP order, along with the external order
        /// reference, a remark and the order detail id.
        /// </summary>
        public bool UpdateSWPOrderConfirmationByBSE(string OrderNo, int Status, string BSEOrderRefNo, string Remark, int orderdetailid)
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[5];

                // OrderNo arrives as text but is bound to a BigInt parameter. It must hold a whole
                // number the provider can convert when the command executes; text such as "12A"
                // makes the call fail.
                parameters[0] = new SqlParameter("@ClientorderID", SqlDbType.BigInt, 15);
                parameters[0].Value = OrderNo;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[1].Value = Status;
                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@BSEOrderID", SqlDbType.VarChar, 30);
                parameters[2].Value = BSEOrderRefNo;
                parameters[2].Direction = ParameterDirection.Input;

                // The remark is capped at 800 characters by the parameter size.
                parameters[3] = new SqlParameter("@Remark", SqlDbType.VarChar, 800);
                parameters[3].Value = Remark;
                parameters[3].Direction = ParameterDirection.Input;

                parameters[4] = new SqlParameter("@OrderDetailId", SqlDbType.Int);
                parameters[4].Value = orderdetailid;
                parameters[4].Direction = ParameterDirection.Input;

                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateSWPOrderStatus";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);

                return true;
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetBSESWPOrderStatusDetail(string swpOrderID)
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@SWPID", SqlDbType.VarChar, 10);
                parameters[0].Value = swpOrderID;
                parameters[0].Direction = ParameterDirection.Input;
                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESWPOrderStatus";
                DataTable dtBSESWPOrderStatus = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sp, parameters).Tables[0];
                return dtBSESWPOrderStatus;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// STP counterpart of GetBSESWPOrderDeta. The id is sent as text of up to 20 characters,
        /// and the caller gets the first result table.
        /// </summary>
        public DataTable GetBSESTPOrderDeta(string stpOrderID)
        {
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@STPID", SqlDbType.VarChar, 20);
                parameters[0].Value = stpOrderID;
                parameters[0].Direction = ParameterDirection.Input;
                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSESTPOrderDeta";
                DataTable dtBSESTPOrderDeta = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sp, parameters).Tables[0];
                return dtBSESTPOrderDeta;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// STP counterpart of GetBSESWPRegistrationRow, fetching one registration by its int id and
        /// returning the procedure's first table.
        /// </summary>
        public DataTable GetBSESTPRegistrationRow(int stpID)
        {
            IDbDataParameter[] parameters = null;
            DataTable dtSTPRegistrationRow = null;

            try
            {
                parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@STPID", SqlDbType.Int, 30);
                parameters[0].Value = stpID;
                parameters[0].Direction = ParameterDirection.Input;

                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetSTPRegistrationRow";
                dtSTPRegistrationRow = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sp, parameters).Tables[0];

                return dtSTPRegistrationRow;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Registers an STP from row 0 with the same rules as SaveSWPRegistration: at least one row
        /// and the required columns, with ModeType and the two edited sub-broker columns optional.
        /// It maps STP columns onto SWP-style parameter names and resolves two scheme codes, one
        /// for the source scheme and one for the target. It returns the reference number from index
        /// 19, or an empty string when the procedure writes NULL.
        /// </summary>
        public string SaveSTPRegistration(DataTable stpRegistration)
        {
            IDbDataParameter[] parameters = null;
            string strSTPOrderRefNo = string.Empty;
            try
            {
                parameters = new SqlParameter[30];
                parameters[0] = new SqlParameter("@STPID", SqlDbType.BigInt, 30);
                parameters[0].Value = stpRegistration.Rows[0]["STPID"];
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@ClieCode", SqlDbType.VarChar, 20);
                parameters[1].Value = stpRegistration.Rows[0]["ClieCode"];
                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@AMCID", SqlDbType.VarChar, 100);
                parameters[2].Value = stpRegistration.Rows[0]["AMCID"];
                parameters[2].Direction = ParameterDirection.Input;

                parameters[3] = new SqlParameter("@ScheName", SqlDbType.VarChar, 1000);
                // The source scheme name is read from FromScheName but sent under @ScheName.
                parameters[3].Value = stpRegistration.Rows[0]["FromScheName"];
                parameters[3].Direction = ParameterDirection.Input;

                parameters[4] = new SqlParameter("@FoliID", SqlDbType.VarChar, 100);
                parameters[4].Value = stpRegistration.Rows[0]["FoliID"];
                parameters[4].Direction = ParameterDirection.Input;

                parameters[5] = new SqlParameter("@WithdrawAmou", SqlDbType.Decimal);
                // The transfer amount is sent under the withdrawal amount's parameter name. It is
                // also the amount used for both scheme code lookups below.
                parameters[5].Value = stpRegistration.Rows[0]["TransferAmou"];
                parameters[5].Direction = ParameterDirection.Input;


                parameters[6] = new SqlParameter("@ToScheName", SqlDbType.VarChar, 1000);
                parameters[6].Value = stpRegistration.Rows[0]["ToScheName"];
                parameters[6].Direction = ParameterDirection.Input;

                parameters[7] = new SqlParameter("@Freq", SqlDbType.VarChar, 20);
                parameters[7].Value = stpRegistration.Rows[0]["Freq"];
                parameters[7].Direction = ParameterDirection.Input;

                parameters[8] = new SqlParameter("@StartDate", SqlDbType.DateTime);
                parameters[8].Value = stpRegistration.Rows[0]["StartDate"];
                parameters[8].Direction = ParameterDirection.Input;

                parameters[9] = new SqlParameter("@NoOfInst", SqlDbType.Int);
                parameters[9].Value = stpRegistration.Rows[0]["NoOfInst"];
                parameters[9].Direction = ParameterDirection.Input;

                parameters[10] = new SqlParameter("@GeneFistOrdeTody", SqlDbType.Bit);
                parameters[10].Value = System.Convert.ToString(stpRegistration.Rows[0]["GeneFistOrdeTody"]);
                parameters[10].Direction = ParameterDirection.Input;

                parameters[11] = new SqlParameter("@EUIN", SqlDbType.VarChar, 50);
                parameters[11].Value = stpRegistration.Rows[0]["EUIN"];
                parameters[11].Direction = ParameterDirection.Input;

                parameters[12] = new SqlParameter("@SubBrok", SqlDbType.VarChar, 50);
                parameters[12].Value = (stpRegistration.Rows[0]["SubBrok"]);
                parameters[12].Direction = ParameterDirection.Input;


                parameters[13] = new SqlParameter("@Remark", SqlDbType.VarChar, 1000);
                parameters[13].Value = stpRegistration.Rows[0]["Remark"];
                parameters[13].Direction = ParameterDirection.Input;

                parameters[14] = new SqlParameter("@MembID", SqlDbType.VarChar, 18);
                parameters[14].Value = stpRegistration.Rows[0]["MembID"];
                parameters[14].Direction = ParameterDirection.Input;

                parameters[15] = new SqlParameter("@CustRegiID", SqlDbType.VarChar, 10);
                parameters[15].Value = stpRegistration.Rows[0]["CustRegiID"];
                parameters[15].Direction = ParameterDirection.Input;

                parameters[16] = new SqlParameter("@BSEAMCCode", SqlDbType.VarChar, 500);
                parameters[16].Value = stpRegistration.Rows[0]["BSEAMCCode"];
                parameters[16].Direction = ParameterDirection.Input;


                parameters[17] = new SqlParameter("@InterRefNumb", SqlDbType.VarChar, 10);
                parameters[17].Value = stpRegistration.Rows[0]["InterRefNumb"];
                parameters[17].Direction = ParameterDirection.Input;

                parameters[18] = new SqlParameter("@FoliNo", SqlDbType.VarChar, 500);
                parameters[18].Value = stpRegistration.Rows[0]["FoliNo"];
                parameters[18].Direction = ParameterDirection.Input;

                // Read back by index 19 after execution, exactly as in the SWP save, so its
                // position in the array must not change.
                parameters[19] = new SqlParameter("@STPOrderRefNo", SqlDbType.VarChar, 500);
                parameters[19].Value = null;
                parameters[19].Direction = ParameterDirection.InputOutput;

                parameters[20] = new SqlParameter("@UniqNo", SqlDbType.Int);
                parameters[20].Value = stpRegistration.Rows[0]["UniqNo"];
                parameters[20].Direction = ParameterDirection.Input;

                // Resolves the source scheme code from UniqNo. It falls back to the table's
                // SchemeCode column only when the lookup returns no rows.
                DataTable dtScheme = GetSchemeCodeForRedem("I", System.Convert.ToString(stpRegistration.Rows[0]["AMCID"]), System.Convert.ToString(stpRegistration.Rows[0]["UniqNo"]), System.Convert.ToString(stpRegistration.Rows[0]["TransferAmou"]));
                if (dtScheme.Rows.Count > 0)
                {
                    parameters[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    parameters[21].Value = System.Convert.ToString(dtScheme.Rows[0]["SCHEME_CODE"]);
                    parameters[21].Direction = ParameterDirection.Input;
                }
                else
                {
                    parameters[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    parameters[21].Value = System.Convert.ToString(stpRegistration.Rows[0]["SchemeCode"]);
                    parameters[21].Direction = ParameterDirection.Input;
                }

                parameters[22] = new SqlParameter("@ToUniqNo", SqlDbType.Int);
                parameters[22].Value = stpRegistration.Rows[0]["ToUniqNo"];
                parameters[22].Direction = ParameterDirection.Input;

                // The target lookup uses the same AMC id and amount but ToUniqNo. Each lookup
                // falls back on its own, so one code can come from the lookup and the other from
                // the table's ToSchemeCode or SchemeCode column.
                DataTable dtToScheme = GetSchemeCodeForRedem("I", System.Convert.ToString(stpRegistration.Rows[0]["AMCID"]), System.Convert.ToString(stpRegistration.Rows[0]["ToUniqNo"]), System.Convert.ToString(stpRegistration.Rows[0]["TransferAmou"]));
                if (dtToScheme.Rows.Count > 0)
                {
                    parameters[23] = new SqlParameter("@ToSchemeCode", SqlDbType.VarChar, 100, "ToSchemeCode");
                    parameters[23].Value = System.Convert.ToString(dtToScheme.Rows[0]["SCHEME_CODE"]);
                    parameters[23].Direction = ParameterDirection.Input;
                }
                else
                {
                    parameters[23] = new SqlParameter("@ToSchemeCode", SqlDbType.VarChar, 100, "ToSchemeCode");
                    parameters[23].Value = System.Convert.ToString(stpRegistration.Rows[0]["ToSchemeCode"]);
                    parameters[23].Direction = ParameterDirection.Input;
                }

                parameters[24] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                parameters[24].Value = stpRegistration.Rows[0]["LogiDetaID"];
                parameters[24].Direction = ParameterDirection.Input;

                parameters[25] = new SqlParameter("@SaleChanID", SqlDbType.Int);
                parameters[25].Value = stpRegistration.Rows[0]["SaleChanID"];
                parameters[25].Direction = ParameterDirection.Input;

                parameters[26] = new SqlParameter("@DistID", SqlDbType.Int);
                parameters[26].Value = stpRegistration.Rows[0]["DistID"];
                parameters[26].Direction = ParameterDirection.Input;

                // @Mode sits at index 27 here because the target-scheme parameters occupy 22 and
                // 23. As in the SWP save, a missing column or DBNull cell sends "P".
                parameters[27] = new SqlParameter("@Mode", SqlDbType.VarChar);
                if (stpRegistration.Columns.Contains("ModeType"))
                    parameters[27].Value = stpRegistration.Rows[0]["ModeType"] == System.DBNull.Value ? "P" : System.Convert.ToString(stpRegistration.Rows[0]["ModeType"]);
                else
                    parameters[27].Value = "P";
                parameters[27].Direction = ParameterDirection.Input;
                
                parameters[28] = new SqlParameter("@EditedSubBrokARN", SqlDbType.VarChar, 100);
                // A present column sends its text, which is empty for DBNull; only a missing
                // column sends NULL.
                if (stpRegistration.Columns.Contains("EditedSubBrokARN"))
                { parameters[28].Value = System.Convert.ToString(stpRegistration.Rows[0]["EditedSubBrokARN"]); }
                else
                {
                    parameters[28].Value = System.DBNull.Value;
                }
                parameters[28].Direction = ParameterDirection.Input;
                
                parameters[29] = new SqlParameter("@EditedSubBrokCode", SqlDbType.VarChar, 100);
                if (stpRegistration.Columns.Contains("EditedSubBrokCode"))
                {
                    parameters[29].Value = System.Convert.ToString(stpRegistration.Rows[0]["EditedSubBrokCode"]);
                }
                else
                {
                    parameters[29].Value = System.DBNull.Value;
                }
                parameters[29].Direction = ParameterDirection.Input;
                    


                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEstpRegistration";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);
                // A DBNull output leaves the result as an empty string. Otherwise the reference
                // number is returned as text.
                if (parameters[19].Value != System.DBNull.Value)
                {
                    strSTPOrderRefNo = System.Convert.ToString(parameters[19].Value);
                }
                return strSTPOrderRefNo;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// STP counterpart of UpdateSWPCustomerOrderConfirmation. It sends the reference number and
        /// status, and returns true once the procedure completes or throws on failure.
        /// </summary>
        public bool UpdateSTPCustomerOrderConfirmation(string stpID, int Status)
        {
            
            IDbDataParameter[] parameters = null;

            try
            {
                parameters = new SqlParameter[2];

                parameters[0] = new SqlParameter("@stpRefNo", SqlDbType.VarChar, 100);
                parameters[0].Value = stpID;
                parameters[0].Direction = ParameterDirection.Input;

                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[1].Value = Status;
                parameters[1].Direction = ParameterDirection.Input;

                string sp = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateSTPClieOrderConfByClient";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sp, parameters);

                return true;
            }
            catch
            {
                throw;
            }
        }
    }
}
