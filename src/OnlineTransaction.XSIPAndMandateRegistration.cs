/*
 * Saves BSE client, mandate, order and XSIP registration data to SQL Server through stored
 * procedures called via the shared dataLibrary helper. Each method fills an IDbDataParameter
 * array, names the procedure as database.owner.procedure from dataLibrary.DBInUse and
 * DBSettings.DBObjectOwner, and runs it. Every catch block rethrows, so database errors reach the
 * caller unchanged. The two save methods read only the first row of their input tables and use
 * defaults for optional columns the table lacks. SaveXSIPRegistration gets a UniqNo and scheme
 * code from GetUniqNo and GetSchemeCodeForRedem before saving. SaveMandateRegistration stores
 * signatures through SaveUpdateCustSign and runs the document procedure only after the save
 * returns a nonzero mandate ID.
 */
using System;
using System.Data;
using Bralerio.Shared.DataAccess;
using System.Data.SqlClient;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// Sends a client code and a status to spUpdateBSEClientRegiStatus; nothing is returned, so
        /// the only sign of success is that no exception is thrown.
        /// </summary>
        public void UpdateBSECustRegiStatus(string clieCode, string status)
        {
            IDbDataParameter[] Params = null;
            try
            {
                Params = new IDbDataParameter[2];
                // @ClientCode is sized at 100 characters and @Status at 1, so longer strings are
                // cut to those sizes when the command is sent.
                Params[0] = new SqlParameter("@ClientCode", SqlDbType.VarChar, 100);
                Params[0].Value = clieCode;
                Params[0].Direction = ParameterDirection.Input;

                Params[1] = new SqlParameter("@Status", SqlDbType.VarChar, 1);
                Params[1].Value = status;
                Params[1].Direction = ParameterDirection.Input;

                // Builds a three-part name of database, owner and procedure, so the call goes to
                // whichever database dataLibrary.DBInUse names; every method below builds its
                // procedure name the same way.
                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEClientRegiStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);
            }
            catch
            {
                // A bare throw rethrows the same exception with its original stack trace; every
                // method in this class ends with the same pattern.
                throw;
            }
        }

        /// <summary>
        /// Both arguments are strings but are bound to Int parameters, so each must hold a whole
        /// number such as "42", or the call fails when the value is converted at execution.
        /// </summary>
        public void UpdateBSEMandateRegiStatus(string mandRegiID, string status)
        {
            IDbDataParameter[] Params = null;
            try
            {
                Params = new IDbDataParameter[2];
                Params[0] = new SqlParameter("@MandRegiID", SqlDbType.Int);
                Params[0].Value = mandRegiID;
                Params[0].Direction = ParameterDirection.Input;

                Params[1] = new SqlParameter("@Status", SqlDbType.Int);
                Params[1].Value = status;
                Params[1].Direction = ParameterDirection.Input;

                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEMandRegiStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Calls the same spUpdateBSEMandRegiStatus procedure as the overload above, but sends four
        /// parameters instead of two: the BSE mandate ID and a remark are added.
        /// </summary>
        public void UpdateBSEMandateRegiStatus(string mandRegiID, string status, string bseMandateID,string MandRemark)
        {
            IDbDataParameter[] Params = null;
            try
            {
                Params = new IDbDataParameter[4];
                Params[0] = new SqlParameter("@MandRegiID", SqlDbType.Int);
                Params[0].Value = mandRegiID;
                Params[0].Direction = ParameterDirection.Input;

                Params[1] = new SqlParameter("@Status", SqlDbType.Int);
                Params[1].Value = status;
                Params[1].Direction = ParameterDirection.Input;

                // No Direction is set here, but a new SqlParameter defaults to Input, so this
                // parameter binds the same way as the others.
                Params[2] = new SqlParameter("@bseMandateID", SqlDbType.VarChar);
                Params[2].Value = bseMandateID;

                Params[3] = new SqlParameter("@MandRemark", SqlDbType.VarChar);
                Params[3].Value = MandRemark;
                Params[3].Direction = ParameterDirection.Input;

                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEMandRegiStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// This method update the Order Status coming from BSE
        /// </summary>
        /// <param name="OrderNo">BSE Order No.</param>
        /// <param name="Status">Order Status From BSE</param>
        /// <param name="BSEOrderRefNo">BSE Order Ref No.</param>
        /// <param name="Remark">Order Remark From BSE</param>
        /// <param name="orderdetailid">Order details ID</param>
        /// <returns>Bool After Sucessfull updation of Order status</returns>
        public bool UpdateOrderConfirmationByBSE(string OrderNo, int Status, string BSEOrderRefNo, string Remark, int orderdetailid)
        {
            IDbDataParameter[] Params = null;
            try
            {
                Params = new IDbDataParameter[5];
                // OrderNo arrives as a string but is bound to a BigInt parameter, so it must be a
                // whole number such as "100234"; the size of 15 has no effect on a fixed-size
                // integer type.
                Params[0] = new SqlParameter("@ClientorderID", SqlDbType.BigInt, 15);
                Params[0].Value = OrderNo;
                Params[0].Direction = ParameterDirection.Input;

                Params[1] = new SqlParameter("@Status", SqlDbType.Int);
                Params[1].Value = Status;
                Params[1].Direction = ParameterDirection.Input;

                Params[2] = new SqlParameter("@BSEOrderID", SqlDbType.VarChar, 30);
                Params[2].Value = BSEOrderRefNo;
                Params[2].Direction = ParameterDirection.Input;

                Params[3] = new SqlParameter("@Remark", SqlDbType.VarChar, 800);
                Params[3].Value = Remark;
                Params[3].Direction = ParameterDirection.Input;
                //V2.16 Start
                Params[4] = new SqlParameter("@OrderDetailId", SqlDbType.Int);
                Params[4].Value = orderdetailid;
                Params[4].Direction = ParameterDirection.Input;
                //V2.16 End
                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateBSEOrderStatus";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);
                // This line is reached only after the procedure runs without throwing, so the
                // method never returns false; any failure surfaces as an exception instead.
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method gets all login Deatils needed for the 
        /// StarMF orders
        /// </summary>
        /// <returns>Dataset having login details</returns>
        public DataSet GetBSEStarLoginData()
        {
            IDbDataParameter[] Params = null;
            DataSet dsBseLoginData = null;
            try
            {
                // Params stays null, so the procedure runs with no parameters, and its whole
                // result comes back as a DataSet for the caller to read.
                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetBSEStarLoginData";
                dsBseLoginData = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlCmd, Params);
                return dsBseLoginData;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves the XSIP registration held in the first row of xsipRegistration through
        /// spSaveBSEXSipRegistration. Returns the reference number the procedure writes back, or an
        /// empty string when it writes DBNull. An empty table makes Rows[0] throw before anything
        /// is sent.
        /// </summary>
        public string SaveXSIPRegistration(DataTable xsipRegistration)
        {
            IDbDataParameter[] Params = null;
            string XsipOrderRefNo = string.Empty;
            int UniqNo = 0;
            try
            {
                // All 28 slots must be assigned before execution, and later steps rely on fixed
                // indexes, above all slot 17, which holds the returned reference number.
                Params = new IDbDataParameter[28];
                Params[0] = new SqlParameter("@XSIPID", SqlDbType.BigInt, 30);
                Params[0].Value = xsipRegistration.Rows[0]["XSIPID"];
                Params[0].Direction = ParameterDirection.Input;

                
                Params[1] = new SqlParameter("@AMCID", SqlDbType.VarChar, 100);
                Params[1].Value = xsipRegistration.Rows[0]["AMCID"];
                Params[1].Direction = ParameterDirection.Input;

                Params[2] = new SqlParameter("@ScheName", SqlDbType.VarChar, 1000);
                Params[2].Value = xsipRegistration.Rows[0]["ScheName"];
                Params[2].Direction = ParameterDirection.Input;

                
                Params[3] = new SqlParameter("@FoliNo", SqlDbType.VarChar, 100);
                Params[3].Value = xsipRegistration.Rows[0]["FoliNo"];
                Params[3].Direction = ParameterDirection.Input;
              
                Params[4] = new SqlParameter("@SIPAmou", SqlDbType.Decimal);
                Params[4].Value = xsipRegistration.Rows[0]["SIPAmou"];
                Params[4].Direction = ParameterDirection.Input;

                Params[5] = new SqlParameter("@Freq", SqlDbType.VarChar, 20);
                Params[5].Value = xsipRegistration.Rows[0]["Freq"];
                Params[5].Direction = ParameterDirection.Input;
                
                Params[6] = new SqlParameter("@StartDate", SqlDbType.DateTime);
                Params[6].Value = xsipRegistration.Rows[0]["StartDate"];
                Params[6].Direction = ParameterDirection.Input;
               
                Params[7] = new SqlParameter("@NoOfInst", SqlDbType.Int);
                Params[7].Value = xsipRegistration.Rows[0]["NoOfInst"];
                Params[7].Direction = ParameterDirection.Input;

                Params[8] = new SqlParameter("@GeneFistOrdeTody", SqlDbType.Bit);
                // The value is passed in its string form, such as "True", which the Bit parameter
                // converts back to a boolean when the command runs.
                Params[8].Value = Convert.ToString(xsipRegistration.Rows[0]["GeneFistOrdeTody"]);
                Params[8].Direction = ParameterDirection.Input;

                Params[9] = new SqlParameter("@EUIN", SqlDbType.VarChar, 50);
                Params[9].Value = xsipRegistration.Rows[0]["EUIN"];
                Params[9].Direction = ParameterDirection.Input;

                Params[10] = new SqlParameter("@SubBrok", SqlDbType.VarChar, 50);
                Params[10].Value = xsipRegistration.Rows[0]["SubBrok"];
                Params[10].Direction = ParameterDirection.Input;

                Params[11] = new SqlParameter("@MandId", SqlDbType.VarChar, 20);
                Params[11].Value = xsipRegistration.Rows[0]["MandId"];
                Params[11].Direction = ParameterDirection.Input;

                Params[12] = new SqlParameter("@Remark", SqlDbType.VarChar, 1000);
                Params[12].Value = xsipRegistration.Rows[0]["Remark"];
                Params[12].Direction = ParameterDirection.Input;

                Params[13] = new SqlParameter("@MembID", SqlDbType.VarChar, 18);
                Params[13].Value = xsipRegistration.Rows[0]["MembID"];
                Params[13].Direction = ParameterDirection.Input;

                Params[14] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 10);
                Params[14].Value = xsipRegistration.Rows[0]["BSEClieCode"];
                Params[14].Direction = ParameterDirection.Input;

                Params[15] = new SqlParameter("@BSEAMCCode", SqlDbType.VarChar, 500);
                Params[15].Value = xsipRegistration.Rows[0]["BSEAMCCode"];
                Params[15].Direction = ParameterDirection.Input;

                Params[16] = new SqlParameter("@FoliValue", SqlDbType.VarChar, 500);
                // The parameter is named @FoliValue but the column read is FoliVal, so the input
                // table must use the shorter column name.
                Params[16].Value = xsipRegistration.Rows[0]["FoliVal"];
                Params[16].Direction = ParameterDirection.Input;

                //Cheque Start
                Params[17] = new SqlParameter("@XSIPOrderRefNo", SqlDbType.VarChar, 500);
                // Starts with no value and is InputOutput, so this is the slot the procedure fills
                // with the XSIP order reference number, which is read back after execution.
                Params[17].Value = null;
                Params[17].Direction = ParameterDirection.InputOutput;

                Params[18] = new SqlParameter("@BrokerageAmount", SqlDbType.Float);
                Params[18].Value = xsipRegistration.Rows[0]["BrokerageAmount"];
                Params[18].Direction = ParameterDirection.Input;
                //Cheque End

                Params[19] = new SqlParameter("@regType", SqlDbType.TinyInt);
                Params[19].Value = xsipRegistration.Rows[0]["regType"];
                Params[19].Direction = ParameterDirection.Input;
                
                DataTable dtSchemeCode = new DataTable();
                // A UniqNo of 0 in the row means none was given, so one is looked up from the
                // scheme name and BSE AMC code through GetUniqNo; otherwise the row's own UniqNo
                // is sent. A DBNull here makes Convert.ToInt32 throw. Either way, the chosen
                // UniqNo, the AMC ID and the SIP amount go to GetSchemeCodeForRedem with "I" to
                // find a scheme code.
                if (Convert.ToInt32(xsipRegistration.Rows[0]["UniqNo"]) == 0)
                {
                    //V1.95
                    UniqNo = GetUniqNo(xsipRegistration.Rows[0]["ScheName"].ToString(), xsipRegistration.Rows[0]["BSEAMCCode"].ToString());
                    
                    // The looked-up UniqNo is only sent to the procedure; it is not written back
                    // into the input table.
                    Params[20] = new SqlParameter("@UniqNo", SqlDbType.Int);//V1.95
                    Params[20].Value = UniqNo;
                    Params[20].Direction = ParameterDirection.Input;

                    //pick up correct amc under sch code V1.98
                    dtSchemeCode = GetSchemeCodeForRedem("I", Convert.ToString( xsipRegistration.Rows[0]["AMCID"]), Convert.ToString(UniqNo),Convert.ToString(xsipRegistration.Rows[0]["SIPAmou"]));

                   

                }
                else
                {
                    Params[20] = new SqlParameter("@UniqNo", SqlDbType.Int);
                    Params[20].Value = xsipRegistration.Rows[0]["UniqNo"];
                    Params[20].Direction = ParameterDirection.Input;

                    //pick up correct amc under sch code V1.98
                    dtSchemeCode = GetSchemeCodeForRedem("I", Convert.ToString(xsipRegistration.Rows[0]["AMCID"]), Convert.ToString(xsipRegistration.Rows[0]["UniqNo"]), Convert.ToString(xsipRegistration.Rows[0]["SIPAmou"]));
                    //ENd V1.98
                    
                }
                
                // buy code change: START
                if (dtSchemeCode.Rows.Count > 0)
                {
                    // If the lookup returned rows, the SCHEME_CODE of its first row is used. If it
                    // returned none, the row's own SchemeCode column is sent instead, so an empty
                    // lookup keeps the caller's value.
                    Params[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    Params[21].Value = Convert.ToString(dtSchemeCode.Rows[0]["SCHEME_CODE"]);
                    Params[21].Direction = ParameterDirection.Input;

                }
                else
                {
                    Params[21] = new SqlParameter("@SchemeCode", SqlDbType.VarChar, 100, "SchemeCode");
                    Params[21].Value = Convert.ToString(xsipRegistration.Rows[0]["SchemeCode"]);
                    Params[21].Direction = ParameterDirection.Input;
                }
                
                Params[22] = new SqlParameter("@LogiDetaID", SqlDbType.Int);
                // LogiDetaID is sent as a string to an Int parameter, so it must hold a numeric
                // value.
                Params[22].Value = Convert.ToString(xsipRegistration.Rows[0]["LogiDetaID"]);
                Params[22].Direction = ParameterDirection.Input;

                //V2.16 Start
                Params[23] = new SqlParameter("@SaleChanID", SqlDbType.Int);

                // SaleChanID is optional: a missing column, or a cell that converts to an empty
                // string (as DBNull does), sends 0; any other value is sent as text and must be
                // numeric.
                if (xsipRegistration.Columns.Contains("SaleChanID"))
                {
                    if (Convert.ToString(xsipRegistration.Rows[0]["SaleChanID"]) != null && Convert.ToString(xsipRegistration.Rows[0]["SaleChanID"]) != "")
                    {
                        Params[23].Value = Convert.ToString(xsipRegistration.Rows[0]["SaleChanID"]);
                    }
                    else
                    {
                        Params[23].Value = 0;
                    }
                }
                else
                {
                    Params[23].Value = 0;
                }

                Params[23].Direction = ParameterDirection.Input;


                // Channel Partner
                Params[24] = new SqlParameter("@DistID", SqlDbType.Int);
                    //V2.20 Start
                    if (xsipRegistration.Columns.Contains("DistID"))
                    {
                        // DistID follows the same rule as SaleChanID, but the default is 1 instead
                        // of 0 when the column is missing or the cell is empty.
                        if (Convert.ToString(xsipRegistration.Rows[0]["DistID"]) != null && Convert.ToString(xsipRegistration.Rows[0]["DistID"]) != "")
                        {
                            Params[24].Value = Convert.ToString(xsipRegistration.Rows[0]["DistID"]);
                        }
                        else
                        {
                            Params[24].Value = 1;
                        }
                    }
                    else
                    {
                        Params[24].Value = 1;
                    }
                    //END
                Params[24].Direction = ParameterDirection.Input;

              
                    // @Mode defaults to "P" when the ModeType column is missing or the cell is
                    // DBNull; an empty string in the column is sent as it is, because only DBNull
                    // is tested.
                    Params[25] = new SqlParameter("@Mode", SqlDbType.VarChar);
                    //V2.18 start
                    if (xsipRegistration.Columns.Contains("ModeType"))
                        Params[25].Value = xsipRegistration.Rows[0]["ModeType"] == DBNull.Value ? "P" : Convert.ToString(xsipRegistration.Rows[0]["ModeType"]);
                    else
                        Params[25].Value = "P";
                    //V2.18 End
                    Params[25].Direction = ParameterDirection.Input;

                Params[26] = new SqlParameter("@EditedSubBrokARN", SqlDbType.VarChar,100);
                // A missing column sends DBNull, but a present column with a DBNull cell converts
                // to an empty string. The procedure therefore receives different values in these
                // two cases.
                if (xsipRegistration.Columns.Contains("EditedSubBrokARN"))
                {
                    Params[26].Value = Convert.ToString(xsipRegistration.Rows[0]["EditedSubBrokARN"]);
                }
                else
                {
                    Params[26].Value = System.DBNull.Value;
                }
                
                Params[26].Direction = ParameterDirection.Input;

                Params[27] = new SqlParameter("@EditedSubBrokCode", SqlDbType.VarChar, 100);
                // Uses the same rule as the ARN above: a missing column sends DBNull, and a
                // present column sends the cell's string form.
                if (xsipRegistration.Columns.Contains("EditedSubBrokCode"))
                {
                    Params[27].Value = Convert.ToString(xsipRegistration.Rows[0]["EditedSubBrokCode"]);
                }
                else
                {
                    Params[27].Value = System.DBNull.Value;
                }

                Params[27].Direction = ParameterDirection.Input;

                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEXSipRegistration";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);

                // Reads the reference number the procedure wrote into slot 17; if it left DBNull,
                // the method returns the empty string set at the start.
                if (Params[17].Value != DBNull.Value)
                {
                    XsipOrderRefNo = Convert.ToString(Params[17].Value); //PArameter Pass 17 for Cheque.
                }
                return XsipOrderRefNo;
  
            }
            catch
            {
                throw;
            }
        }

        //V1.97 Start
        public int SaveMandateRegistration(DataTable CustomerDetails,DataTable Documents)
        {
            // Saves a mandate from the first row of CustomerDetails through spSaveBSECustMandate.
            // Returns the mandate registration ID the procedure reports, or 0 if it reports none.
            // Signatures and documents are handled only after a nonzero ID comes back.
            IDbDataParameter[] Params = null;
            int mandRegID = 0;
            try
            {
                Params = new IDbDataParameter[25];
                Params[0] = new SqlParameter("@MandRegiID", SqlDbType.Int, 30);
                // @MandRegiID is InputOutput: the row's current ID goes in and must convert to an
                // int (a DBNull cell throws), and the procedure's value comes back in the same
                // slot.
                Params[0].Value = Convert.ToInt32(CustomerDetails.Rows[0]["MandRegiID"]);
                Params[0].Direction = ParameterDirection.InputOutput;

                Params[1] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar,10);
                Params[1].Value = CustomerDetails.Rows[0]["BSEClieCode"];
                Params[1].Direction = ParameterDirection.Input;

                Params[2] = new SqlParameter("@MandAmou", SqlDbType.Decimal,18);
                Params[2].Value = CustomerDetails.Rows[0]["MandAmou"];
                Params[2].Direction = ParameterDirection.Input;

                Params[3] = new SqlParameter("@IFAID", SqlDbType.Int);
                Params[3].Value = CustomerDetails.Rows[0]["IFAID"];
                Params[3].Direction = ParameterDirection.Input;

                Params[4] = new SqlParameter("@BankName", SqlDbType.VarChar,40);
                Params[4].Value = Convert.ToString(CustomerDetails.Rows[0]["BankName"]);
                Params[4].Direction = ParameterDirection.Input;

                Params[5] = new SqlParameter("@BankIFSC", SqlDbType.VarChar,11);
                // The parameter is named @BankIFSC, but its value comes from the IFSCCode column.
                Params[5].Value = CustomerDetails.Rows[0]["IFSCCode"];
                Params[5].Direction = ParameterDirection.Input;

                Params[6] = new SqlParameter("@AmouInword", SqlDbType.VarChar,100);
                Params[6].Value = CustomerDetails.Rows[0]["AmouInword"];
                Params[6].Direction = ParameterDirection.Input;

                Params[7] = new SqlParameter("@Phone", SqlDbType.VarChar, 500);
                Params[7].Value = CustomerDetails.Rows[0]["Phone"];
                Params[7].Direction = ParameterDirection.Input;

                Params[8] = new SqlParameter("@AccNo", SqlDbType.VarChar, 18);
                Params[8].Value = Convert.ToString(CustomerDetails.Rows[0]["AccNo"]);
                Params[8].Direction = ParameterDirection.Input;

                Params[9] = new SqlParameter("@MicrCode", SqlDbType.VarChar, 9);
                Params[9].Value = CustomerDetails.Rows[0]["MicrCode"];
                Params[9].Direction = ParameterDirection.Input;

                Params[10] = new SqlParameter("@AccountType", SqlDbType.VarChar, 2);
                Params[10].Value = CustomerDetails.Rows[0]["AccountType"];
                Params[10].Direction = ParameterDirection.Input;

                Params[11] = new SqlParameter("@EmailID", SqlDbType.VarChar, 100);
                Params[11].Value = CustomerDetails.Rows[0]["EmailID"];
                Params[11].Direction = ParameterDirection.Input;

                Params[12] = new SqlParameter("@CashCredLimit", SqlDbType.Decimal, 18);
                Params[12].Value = CustomerDetails.Rows[0]["CashCredLimit"];
                Params[12].Direction = ParameterDirection.Input;

                Params[13] = new SqlParameter("@MandateType", SqlDbType.Bit);
                Params[13].Value = CustomerDetails.Rows[0]["MandateType"];
                Params[13].Direction = ParameterDirection.Input;

                Params[14] = new SqlParameter("@PeriodFrom", SqlDbType.DateTime);
                Params[14].Value = CustomerDetails.Rows[0]["PeriodFrom"];
                Params[14].Direction = ParameterDirection.Input;

                Params[15] = new SqlParameter("@PeriodTo", SqlDbType.DateTime);
                Params[15].Value = CustomerDetails.Rows[0]["PeriodTo"];
                Params[15].Direction = ParameterDirection.Input;

                Params[16] = new SqlParameter("@MembId", SqlDbType.Int);
                Params[16].Value = CustomerDetails.Rows[0]["MembId"];
                Params[16].Direction = ParameterDirection.Input;

                Params[17] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 35);
                Params[17].Value = CustomerDetails.Rows[0]["BankBranch"];
                Params[17].Direction = ParameterDirection.Input;

                Params[18] = new SqlParameter("@HoldPatt", SqlDbType.VarChar, 2);
                Params[18].Value = CustomerDetails.Rows[0]["holdpatt"];
                Params[18].Direction = ParameterDirection.Input;

                Params[19] = new SqlParameter("@regType", SqlDbType.TinyInt);
                Params[19].Value = CustomerDetails.Rows[0]["regType"];
                Params[19].Direction = ParameterDirection.Input;

                Params[20] = new SqlParameter("@IsOffline", SqlDbType.Bit);
                Params[20].Value = CustomerDetails.Rows[0]["IsOffline"];

                Params[21] = new SqlParameter("@BSEMandRefNo", SqlDbType.VarChar, 20);
                // @BSEMandRefNo takes its value from the BSEMandateID column.
                Params[21].Value = CustomerDetails.Rows[0]["BSEMandateID"];

                // buy code change: START
                Params[22] = new SqlParameter("@LogiDetaID", SqlDbType.VarChar, 20);
                // @LogiDetaID is VarChar here, while the parameter of the same name in
                // SaveXSIPRegistration is Int.
                Params[22].Value = CustomerDetails.Rows[0]["LogiDetaID"];
                // buy code change: END

                //V2.16 Start
                Params[23] = new SqlParameter("@SponserBankCode", SqlDbType.VarChar, 20);
                if (CustomerDetails.Columns.Contains("SponserBankCode"))
                {
                    // SponserBankCode is optional: a missing column, or a cell whose string form
                    // is empty, sends an empty string, so this parameter never reaches the
                    // procedure as DBNull.
                    Params[23].Value = string.IsNullOrEmpty(CustomerDetails.Rows[0]["SponserBankCode"].ToString()) ? "" : CustomerDetails.Rows[0]["SponserBankCode"].ToString();
                }
                else
                    Params[23].Value = "";

                Params[23].Direction = ParameterDirection.Input;

                Params[24] = new SqlParameter("@UtilityCode", SqlDbType.VarChar, 20);
                if (CustomerDetails.Columns.Contains("UtilityCode"))
                {
                    // UtilityCode follows the same rule: a missing column or an empty cell sends
                    // an empty string.
                    Params[24].Value = string.IsNullOrEmpty(CustomerDetails.Rows[0]["UtilityCode"].ToString()) ? "" : CustomerDetails.Rows[0]["UtilityCode"].ToString();
                }
                else
                    Params[24].Value = "";
               
                Params[24].Direction = ParameterDirection.Input;

                //V2.16 End

                string sqlCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSECustMandate";

                // Params[0].Value is read only after this call, so by then it holds the
                // procedure's output rather than the ID that was sent in.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlCmd, Params);
            

                // The save counts only when the procedure returned a value that is neither DBNull
                // nor zero. For example, a returned 0 leaves mandRegID at 0, so signatures and
                // documents are skipped and the method returns 0.
                if (Params[0].Value != DBNull.Value && Convert.ToInt32(Params[0].Value) != 0)
                {
                    mandRegID = Convert.ToInt32(Params[0].Value);

                    // The check passes if any one of the three signature columns exists; a
                    // column the table lacks reads as an empty signature.
                    if (CustomerDetails.Columns.Contains("ClieApp1Sign") ||
                        CustomerDetails.Columns.Contains("ClieApp2Sign") || CustomerDetails.Columns.Contains("ClieApp3Sign"))
                    {
                        string CleAppy1Sign = CustomerDetails.Columns.Contains("ClieApp1Sign") ? CustomerDetails.Rows[0]["ClieApp1Sign"].ToString() : "";
                        string CleAppy2Sign = CustomerDetails.Columns.Contains("ClieApp2Sign") ? CustomerDetails.Rows[0]["ClieApp2Sign"].ToString() : "";
                        string CleAppy3Sign = CustomerDetails.Columns.Contains("ClieApp3Sign") ? CustomerDetails.Rows[0]["ClieApp3Sign"].ToString() : "";
                        // SaveUpdateCustSign runs only when at least one signature is non-empty,
                        // and it is keyed by the BSE client code, not by the mandate ID.
                        if (CleAppy1Sign.Length > 0 || CleAppy2Sign.Length > 0 || CleAppy3Sign.Length > 0)
                        {
                            SaveUpdateCustSign(CustomerDetails.Rows[0]["BSEClieCode"].ToString(), 
                                CleAppy1Sign,
                                CleAppy2Sign,
                                CleAppy3Sign);
                        }
                    }

                }

                if (mandRegID != 0)//V1.97
                {
                    //V1.98 Start
                    if (Documents != null)
                    {
                        // A null Documents table skips this step. Otherwise spSaveCustMandDocu is
                        // called once per row, and each call carries only the mandate ID, since no
                        // column of the row is read; the number of calls therefore equals the row
                        // count.
                        for (int i = 0; i < Documents.Rows.Count; i++)
                        {
                            // A new one-element array is built for each call, replacing the
                            // 25-element array used for the mandate save.
                            Params = new IDbDataParameter[1];
                            Params[0] = new SqlParameter("@MandRegiID", SqlDbType.Int);
                            Params[0].Value = mandRegID;
                            Params[0].Direction = ParameterDirection.Input;

                            string sqlUploadSPCmd = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveCustMandDocu";

                            dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlUploadSPCmd, Params);
                        }
                    }
              
                    //V1.98 End
                }
                // Returns 0 when the procedure did not report an ID; otherwise returns the ID that
                // the signature and document steps used.
                return mandRegID;
            }
            catch
            {
                throw;
            }
           
        }
        //V1.97 End
    }
}
