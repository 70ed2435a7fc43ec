/*
 * Saves customer account-opening records one row at a time by calling the stored procedure
 * spSaveBSEClientDetailsNew, and returns how many customers it saved. For each row of
 * CustomerDetails it builds a new array of 154 SQL parameters, fills nearly all of them from
 * same-named columns, and runs the procedure through dataLibrary.ExecuteNonQuery. The procedure
 * writes a registration id back into @CustRegi. Each non-zero id is linked to every id listed in
 * LogiDetaID through SaveBSECustLogiDetaMap. The success count goes back to the caller as a
 * string, and any exception is rethrown unchanged.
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
        #region "ETF New Account opening - 16/02/2013"

        public string SaveBSECustomerNew(DataTable CustomerDetails, string LogiDetaID, int UserID)
        {
            // Replaced with a new array on every row, so the @CustRegi value read after the call
            // always belongs to the row just saved.
            IDbDataParameter[] paraArray = null;
            // Holds the registration id from the current row's procedure call. It is reset to 0
            // before each row is checked, so an id from an earlier row never carries over.
            int cRegiId = 0;
            // Running count of rows that produced a non-zero registration id. It is converted to
            // the return string after the loop.
            int intBSESuccesscnt = 0;
            try
            {
                // Rows are sent one call per row, in table order. No transaction is opened here,
                // so if a later row throws, the calls made for earlier rows have already gone to
                // the database.
                foreach (DataRow dr in CustomerDetails.Rows)
                {

                    // The length 154 matches the highest index used below (153). A new parameter
                    // must grow this number. Every slot from 0 to 153 is filled before the call.
                    paraArray = new IDbDataParameter[154];
                    // The fourth constructor argument names a source column, which only matters to
                    // data adapters. Here every value is assigned directly from the row. Each
                    // dr["..."] read below needs that column in CustomerDetails, or the DataRow
                    // indexer throws.
                    paraArray[0] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                    paraArray[0].Value = dr["CustRegi"];
                    // InputOutput sends the row's CustRegi value into the procedure and lets the
                    // procedure replace it. The code after ExecuteNonQuery reads the replaced
                    // value.
                    paraArray[0].Direction = ParameterDirection.InputOutput;

                    paraArray[1] = new SqlParameter("@HoldID", SqlDbType.VarChar, 2, "HoldID");
                    paraArray[1].Value = dr["HoldID"];
                    paraArray[1].Direction = ParameterDirection.Input;

                    paraArray[2] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 2, "TaxStatus");
                    paraArray[2].Value = dr["TaxStatus"];
                    paraArray[2].Direction = ParameterDirection.Input;

                    paraArray[3] = new SqlParameter("@OccuCode", SqlDbType.VarChar, 2, "OccuCode");
                    paraArray[3].Value = dr["OccuCode"];
                    paraArray[3].Direction = ParameterDirection.Input;

                    paraArray[4] = new SqlParameter("@Clieapplname1", SqlDbType.VarChar, 70, "Clieapplname1");
                    // The three applicant-name fields turn an empty string into SQL NULL. A DBNull
                    // cell also ends up NULL, because DBNull.ToString() returns an empty string.
                    // Other text columns pass an empty string through as an empty string, not
                    // NULL.
                    if (dr["Clieapplname1"].ToString() != "") paraArray[4].Value = dr["Clieapplname1"]; else paraArray[4].Value = DBNull.Value;
                    paraArray[4].Direction = ParameterDirection.Input;

                    paraArray[5] = new SqlParameter("@Clieapplname2", SqlDbType.VarChar, 35, "Clieapplname2");
                    if (dr["Clieapplname2"].ToString() != "") paraArray[5].Value = dr["Clieapplname2"]; else paraArray[5].Value = DBNull.Value;
                    paraArray[5].Direction = ParameterDirection.Input;

                    paraArray[6] = new SqlParameter("@Clieapplname3", SqlDbType.VarChar, 35, "Clieapplname3");
                    if (dr["Clieapplname3"].ToString() != "") paraArray[6].Value = dr["Clieapplname3"]; else paraArray[6].Value = DBNull.Value;
                    paraArray[6].Direction = ParameterDirection.Input;

                    paraArray[7] = new SqlParameter("@ClieDOB", SqlDbType.VarChar, 10, "ClieDOB");
                    // Dates of birth are sent as VarChar text, so the procedure receives whatever
                    // format the row holds. No parsing or checking happens here.
                    paraArray[7].Value = dr["ClieDOB"];
                    paraArray[7].Direction = ParameterDirection.Input;

                    paraArray[8] = new SqlParameter("@ClieGend", SqlDbType.VarChar, 1, "ClieGend");
                    paraArray[8].Value = dr["ClieGend"];
                    paraArray[8].Direction = ParameterDirection.Input;

                    paraArray[9] = new SqlParameter("@ClieFatherHusbend", SqlDbType.VarChar, 35, "ClieFatherHusbend");
                    paraArray[9].Value = dr["ClieFatherHusbend"];
                    paraArray[9].Direction = ParameterDirection.Input;

                    paraArray[10] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10, "CliePAN");
                    // For VarChar parameters, Size is the most characters sent. A longer value in
                    // the row, such as a PAN over 10 characters, is cut to that length rather than
                    // rejected.
                    paraArray[10].Value = dr["CliePAN"];
                    paraArray[10].Direction = ParameterDirection.Input;

                    paraArray[11] = new SqlParameter("@Nominee", SqlDbType.VarChar, 35, "Nominee");
                    paraArray[11].Value = dr["Nominee"];
                    paraArray[11].Direction = ParameterDirection.Input;

                    paraArray[12] = new SqlParameter("@NomineeRela", SqlDbType.VarChar, 20, "NomineeRela");
                    paraArray[12].Value = dr["NomineeRela"];
                    paraArray[12].Direction = ParameterDirection.Input;

                    paraArray[13] = new SqlParameter("@GuardianPAN", SqlDbType.VarChar, 10, "GuardianPAN");
                    paraArray[13].Value = dr["GuardianPAN"];
                    paraArray[13].Direction = ParameterDirection.Input;

                    paraArray[14] = new SqlParameter("@DefaTDP", SqlDbType.VarChar, 4, "DefaTDP");
                    paraArray[14].Value = dr["DefaTDP"];
                    paraArray[14].Direction = ParameterDirection.Input;

                    paraArray[15] = new SqlParameter("@CDSLDPID", SqlDbType.VarChar, 8, "CDSLDPID");
                    paraArray[15].Value = dr["CDSLDPID"];
                    paraArray[15].Direction = ParameterDirection.Input;

                    paraArray[16] = new SqlParameter("@CDSLCLTID", SqlDbType.VarChar, 16, "CDSLCLTID");
                    paraArray[16].Value = dr["CDSLCLTID"];
                    paraArray[16].Direction = ParameterDirection.Input;

                    paraArray[17] = new SqlParameter("@NSDLDPID", SqlDbType.VarChar, 8, "NSDLDPID");
                    paraArray[17].Value = dr["NSDLDPID"];
                    paraArray[17].Direction = ParameterDirection.Input;

                    paraArray[18] = new SqlParameter("@NSDLCLTID", SqlDbType.VarChar, 8, "NSDLCLTID");
                    paraArray[18].Value = dr["NSDLCLTID"];
                    paraArray[18].Direction = ParameterDirection.Input;

                    paraArray[19] = new SqlParameter("@BankName", SqlDbType.VarChar, 40, "BankName");
                    // First bank account block. Name, branch, city, type, number, MICR and NEFT
                    // code come from columns without a numeric suffix. Banks two to five follow
                    // later with suffixes 2 to 5.
                    paraArray[19].Value = dr["BankName"];
                    paraArray[19].Direction = ParameterDirection.Input;

                    paraArray[20] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 40, "BankBranch");
                    paraArray[20].Value = dr["BankBranch"];
                    paraArray[20].Direction = ParameterDirection.Input;

                    paraArray[21] = new SqlParameter("@BankCity", SqlDbType.VarChar, 35, "BankCity");
                    paraArray[21].Value = dr["BankCity"];
                    paraArray[21].Direction = ParameterDirection.Input;

                    paraArray[22] = new SqlParameter("@Acctype", SqlDbType.VarChar, 5, "Acctype");
                    paraArray[22].Value = dr["Acctype"];
                    paraArray[22].Direction = ParameterDirection.Input;

                    paraArray[23] = new SqlParameter("@AccNo", SqlDbType.VarChar, 30, "AccNo");
                    paraArray[23].Value = dr["AccNo"];
                    paraArray[23].Direction = ParameterDirection.Input;

                    paraArray[24] = new SqlParameter("@MCIRNO", SqlDbType.VarChar, 9, "MCIRNO");
                    paraArray[24].Value = dr["MCIRNO"];
                    paraArray[24].Direction = ParameterDirection.Input;

                    paraArray[25] = new SqlParameter("@NEFTCode", SqlDbType.VarChar, 11, "NEFTCode");
                    paraArray[25].Value = dr["NEFTCode"];
                    paraArray[25].Direction = ParameterDirection.Input;

                    paraArray[26] = new SqlParameter("@CheqName", SqlDbType.VarChar, 35, "CheqName");
                    paraArray[26].Value = dr["CheqName"];
                    paraArray[26].Direction = ParameterDirection.Input;

                    paraArray[27] = new SqlParameter("@ClienAddr1", SqlDbType.VarChar, 40, "ClienAddr1");
                    paraArray[27].Value = dr["ClienAddr1"];
                    paraArray[27].Direction = ParameterDirection.Input;

                    paraArray[28] = new SqlParameter("@ClienAddr2", SqlDbType.VarChar, 40, "ClienAddr2");
                    paraArray[28].Value = dr["ClienAddr2"];
                    paraArray[28].Direction = ParameterDirection.Input;

                    paraArray[29] = new SqlParameter("@ClienAddr3", SqlDbType.VarChar, 40, "ClienAddr3");
                    paraArray[29].Value = dr["ClienAddr3"];
                    paraArray[29].Direction = ParameterDirection.Input;

                    paraArray[30] = new SqlParameter("@ClienCity", SqlDbType.VarChar, 35, "ClienCity");
                    paraArray[30].Value = dr["ClienCity"];
                    paraArray[30].Direction = ParameterDirection.Input;

                    paraArray[31] = new SqlParameter("@ClienState", SqlDbType.VarChar, 2, "ClienState");
                    paraArray[31].Value = dr["ClienState"];
                    paraArray[31].Direction = ParameterDirection.Input;

                    paraArray[32] = new SqlParameter("@PinCode", SqlDbType.VarChar, 6, "PinCode");
                    paraArray[32].Value = dr["PinCode"];
                    paraArray[32].Direction = ParameterDirection.Input;

                    paraArray[33] = new SqlParameter("@Country", SqlDbType.VarChar, 35, "Country");
                    paraArray[33].Value = dr["Country"];
                    paraArray[33].Direction = ParameterDirection.Input;

                    paraArray[34] = new SqlParameter("@ResiPhone", SqlDbType.VarChar, 15, "ResiPhone");
                    paraArray[34].Value = dr["ResiPhone"];
                    paraArray[34].Direction = ParameterDirection.Input;

                    paraArray[35] = new SqlParameter("@ResiFax", SqlDbType.VarChar, 15, "ResiFax");
                    paraArray[35].Value = dr["ResiFax"];
                    paraArray[35].Direction = ParameterDirection.Input;

                    paraArray[36] = new SqlParameter("@OfficePhone", SqlDbType.VarChar, 15, "OfficePhone");
                    paraArray[36].Value = dr["OfficePhone"];
                    paraArray[36].Direction = ParameterDirection.Input;

                    paraArray[37] = new SqlParameter("@OfficeFax", SqlDbType.VarChar, 15, "OfficeFax");
                    paraArray[37].Value = dr["OfficeFax"];
                    paraArray[37].Direction = ParameterDirection.Input;

                    paraArray[38] = new SqlParameter("@Email", SqlDbType.VarChar, 50, "Email");
                    paraArray[38].Value = dr["Email"];
                    paraArray[38].Direction = ParameterDirection.Input;

                    paraArray[39] = new SqlParameter("@ClienCommMode", SqlDbType.VarChar, 1, "ClienCommMode");
                    paraArray[39].Value = dr["ClienCommMode"];
                    paraArray[39].Direction = ParameterDirection.Input;

                    paraArray[40] = new SqlParameter("@DivPayMode", SqlDbType.VarChar, 2, "DivPayMode");
                    paraArray[40].Value = dr["DivPayMode"];
                    paraArray[40].Direction = ParameterDirection.Input;

                    paraArray[41] = new SqlParameter("@PAN2", SqlDbType.VarChar, 10, "PAN2");
                    paraArray[41].Value = dr["PAN2"];
                    paraArray[41].Direction = ParameterDirection.Input;

                    paraArray[42] = new SqlParameter("@PAN3", SqlDbType.VarChar, 10, "PAN3");
                    paraArray[42].Value = dr["PAN3"];
                    paraArray[42].Direction = ParameterDirection.Input;

                    paraArray[43] = new SqlParameter("@MAPINNo", SqlDbType.VarChar, 16, "MAPINNo");
                    paraArray[43].Value = dr["MAPINNo"];
                    paraArray[43].Direction = ParameterDirection.Input;

                    paraArray[44] = new SqlParameter("@ForiAddr1", SqlDbType.VarChar, 40, "ForiAddr1");
                    paraArray[44].Value = dr["ForiAddr1"];
                    paraArray[44].Direction = ParameterDirection.Input;

                    paraArray[45] = new SqlParameter("@ForiAddr2", SqlDbType.VarChar, 40, "ForiAddr2");
                    paraArray[45].Value = dr["ForiAddr2"];
                    paraArray[45].Direction = ParameterDirection.Input;

                    paraArray[46] = new SqlParameter("@ForiAddr3", SqlDbType.VarChar, 40, "ForiAddr3");
                    paraArray[46].Value = dr["ForiAddr3"];
                    paraArray[46].Direction = ParameterDirection.Input;

                    paraArray[47] = new SqlParameter("@ForiCity", SqlDbType.VarChar, 15, "ForiCity");
                    paraArray[47].Value = dr["ForiCity"];
                    paraArray[47].Direction = ParameterDirection.Input;

                    paraArray[48] = new SqlParameter("@ForiPINCode", SqlDbType.VarChar, 10, "ForiPINCode");
                    paraArray[48].Value = dr["ForiPINCode"];
                    paraArray[48].Direction = ParameterDirection.Input;

                    paraArray[49] = new SqlParameter("@ForiState", SqlDbType.VarChar, 35, "ForiState");
                    paraArray[49].Value = dr["ForiState"];
                    paraArray[49].Direction = ParameterDirection.Input;

                    paraArray[50] = new SqlParameter("@ForiCoun", SqlDbType.VarChar, 200, "ForiCoun");
                    paraArray[50].Value = dr["ForiCoun"];
                    paraArray[50].Direction = ParameterDirection.Input;

                    paraArray[51] = new SqlParameter("@ForiResiPhone", SqlDbType.VarChar, 15, "ForiResiPhone");
                    paraArray[51].Value = dr["ForiResiPhone"];
                    paraArray[51].Direction = ParameterDirection.Input;

                    paraArray[52] = new SqlParameter("@ForiresiFax", SqlDbType.VarChar, 15, "ForiresiFax");
                    paraArray[52].Value = dr["ForiresiFax"];
                    paraArray[52].Direction = ParameterDirection.Input;

                    paraArray[53] = new SqlParameter("@ForiOffiPhone", SqlDbType.VarChar, 15, "ForiOffiPhone");
                    paraArray[53].Value = dr["ForiOffiPhone"];
                    paraArray[53].Direction = ParameterDirection.Input;

                    paraArray[54] = new SqlParameter("@ForiOfficeFax", SqlDbType.VarChar, 15, "ForiOfficeFax");
                    paraArray[54].Value = dr["ForiOfficeFax"];
                    paraArray[54].Direction = ParameterDirection.Input;

                    paraArray[55] = new SqlParameter("@Mobil", SqlDbType.VarChar, 10, "Mobil");
                    paraArray[55].Value = dr["Mobil"];
                    paraArray[55].Direction = ParameterDirection.Input;

                    paraArray[56] = new SqlParameter("@MembId", SqlDbType.VarChar, 10, "MembId");
                    paraArray[56].Value = dr["MembId"];
                    paraArray[56].Direction = ParameterDirection.Input;

                    paraArray[57] = new SqlParameter("@IFAID", SqlDbType.Int, 10, "IFAID");
                    // @IFAID is Int, so the IFAID cell must hold a value convertible to an
                    // integer, or DBNull. Otherwise the call fails when the parameter value is
                    // converted.
                    paraArray[57].Value = dr["IFAID"];
                    paraArray[57].Direction = ParameterDirection.Input;

                    paraArray[58] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                    // Creator and modifier are sent as the constant 0, whatever the row or UserID
                    // holds.
                    paraArray[58].Value = 0;
                    paraArray[58].Direction = ParameterDirection.Input;

                    paraArray[59] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                    paraArray[59].Value = 0;
                    paraArray[59].Direction = ParameterDirection.Input;

                    paraArray[60] = new SqlParameter("@IsKYCDone", SqlDbType.Bit, 2, "IsKYC");
                    // The parameter name and the column name differ here. The value comes from
                    // column IsKYC but goes to @IsKYCDone.
                    paraArray[60].Value = dr["IsKYC"];
                    paraArray[60].Direction = ParameterDirection.Input;

                    paraArray[61] = new SqlParameter("@DBName", SqlDbType.VarChar, 10);
                    // @DBName carries the same dataLibrary.DBInUse value that prefixes the
                    // procedure name below, so the procedure receives the name of the database it
                    // is running in.
                    paraArray[61].Value = dataLibrary.DBInUse;
                    paraArray[61].Direction = ParameterDirection.Input;

                    paraArray[62] = new SqlParameter("@OccuName", SqlDbType.VarChar, 100);
                    // From here on, the parameters are built without a source-column argument.
                    // That does not change what is sent.
                    paraArray[62].Value = dr["OccuName"];
                    paraArray[62].Direction = ParameterDirection.Input;

                    paraArray[63] = new SqlParameter("@ClieDOB2", SqlDbType.VarChar, 100);
                    paraArray[63].Value = dr["ClieDOB2"];
                    paraArray[63].Direction = ParameterDirection.Input;

                    paraArray[64] = new SqlParameter("@ClieDOB3", SqlDbType.VarChar, 100);
                    paraArray[64].Value = dr["ClieDOB3"];
                    paraArray[64].Direction = ParameterDirection.Input;

                    paraArray[65] = new SqlParameter("@Clie1nomiRelaText", SqlDbType.VarChar, 100);
                    paraArray[65].Value = dr["Clie1nomiRelaText"];
                    paraArray[65].Direction = ParameterDirection.Input;

                    paraArray[66] = new SqlParameter("@Clie1StateText", SqlDbType.VarChar, 100);
                    paraArray[66].Value = dr["Clie1StateText"];
                    paraArray[66].Direction = ParameterDirection.Input;

                    paraArray[67] = new SqlParameter("@Clie1StateForiText", SqlDbType.VarChar, 100);
                    paraArray[67].Value = dr["Clie1StateForiText"];
                    paraArray[67].Direction = ParameterDirection.Input;

                    paraArray[68] = new SqlParameter("@Clie2KYC", SqlDbType.Bit, 2);
                    // Bit flags pass the row value as it is. A DBNull sends NULL, and true or
                    // false send 1 or 0.
                    paraArray[68].Value = dr["Clie2KYC"];
                    paraArray[68].Direction = ParameterDirection.Input;

                    paraArray[69] = new SqlParameter("@Clie3KYC", SqlDbType.Bit, 2);
                    paraArray[69].Value = dr["Clie3KYC"];
                    paraArray[69].Direction = ParameterDirection.Input;

                    paraArray[70] = new SqlParameter("@IsBSEOffline", SqlDbType.Bit, 2);
                    paraArray[70].Value = dr["IsBSEOffline"];
                    paraArray[70].Direction = ParameterDirection.Input;

                    paraArray[71] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 10);
                    paraArray[71].Value = dr["BSEClieCode"];
                    paraArray[71].Direction = ParameterDirection.Input;

                    paraArray[72] = new SqlParameter("@IsFromOtherGroup", SqlDbType.Bit, 1);
                    // Another name mismatch: @IsFromOtherGroup takes its value from column
                    // IsOtherGroup.
                    paraArray[72].Value = dr["IsOtherGroup"];
                    paraArray[72].Direction = ParameterDirection.Input;

                    paraArray[73] = new SqlParameter("@BankDefault", SqlDbType.Bit, 1);
                    // BankDefault pairs with Bank2Default to Bank5Default further down, one flag
                    // per bank slot. This method does not check how many of them are set.
                    paraArray[73].Value = dr["BankDefault"];
                    paraArray[73].Direction = ParameterDirection.Input;

                    paraArray[74] = new SqlParameter("@Acctype2", SqlDbType.VarChar, 5, "Acctype2");
                    // Second bank slot. Its account type, number, MICR, NEFT code and default flag
                    // are here. Its bank name is passed later as @BankName2.
                    paraArray[74].Value = dr["Acctype2"];
                    paraArray[74].Direction = ParameterDirection.Input;

                    paraArray[75] = new SqlParameter("@AccNo2", SqlDbType.VarChar, 30, "AccNo2");
                    paraArray[75].Value = dr["AccNo2"];
                    paraArray[75].Direction = ParameterDirection.Input;

                    paraArray[76] = new SqlParameter("@MCIRNO2", SqlDbType.VarChar, 9, "MCIRNO2");
                    paraArray[76].Value = dr["MCIRNO2"];
                    paraArray[76].Direction = ParameterDirection.Input;

                    paraArray[77] = new SqlParameter("@NEFTCode2", SqlDbType.VarChar, 11, "NEFTCode2");
                    paraArray[77].Value = dr["NEFTCode2"];
                    paraArray[77].Direction = ParameterDirection.Input;

                    paraArray[78] = new SqlParameter("@Bank2Default", SqlDbType.Bit, 1);
                    paraArray[78].Value = dr["Bank2Default"];
                    paraArray[78].Direction = ParameterDirection.Input;

                    paraArray[79] = new SqlParameter("@Acctype3", SqlDbType.VarChar, 5, "Acctype3");
                    paraArray[79].Value = dr["Acctype3"];
                    paraArray[79].Direction = ParameterDirection.Input;

                    paraArray[80] = new SqlParameter("@AccNo3", SqlDbType.VarChar, 30, "AccNo3");
                    paraArray[80].Value = dr["AccNo3"];
                    paraArray[80].Direction = ParameterDirection.Input;

                    paraArray[81] = new SqlParameter("@MCIRNO3", SqlDbType.VarChar, 9, "MCIRNO3");
                    paraArray[81].Value = dr["MCIRNO3"];
                    paraArray[81].Direction = ParameterDirection.Input;

                    paraArray[82] = new SqlParameter("@NEFTCode3", SqlDbType.VarChar, 11, "NEFTCode3");
                    paraArray[82].Value = dr["NEFTCode3"];
                    paraArray[82].Direction = ParameterDirection.Input;

                    paraArray[83] = new SqlParameter("@Bank3Default", SqlDbType.Bit, 1);
                    paraArray[83].Value = dr["Bank3Default"];
                    paraArray[83].Direction = ParameterDirection.Input;

                    paraArray[84] = new SqlParameter("@Acctype4", SqlDbType.VarChar, 5, "Acctype4");
                    // Bank slots three to five repeat the second slot's pattern with suffixes 3, 4
                    // and 5. Their bank names are at indexes 95 to 97.
                    paraArray[84].Value = dr["Acctype4"];
                    paraArray[84].Direction = ParameterDirection.Input;

                    paraArray[85] = new SqlParameter("@AccNo4", SqlDbType.VarChar, 30, "AccNo4");
                    paraArray[85].Value = dr["AccNo4"];
                    paraArray[85].Direction = ParameterDirection.Input;

                    paraArray[86] = new SqlParameter("@MCIRNO4", SqlDbType.VarChar, 9, "MCIRNO4");
                    paraArray[86].Value = dr["MCIRNO4"];
                    paraArray[86].Direction = ParameterDirection.Input;

                    paraArray[87] = new SqlParameter("@NEFTCode4", SqlDbType.VarChar, 11, "NEFTCode4");
                    paraArray[87].Value = dr["NEFTCode4"];
                    paraArray[87].Direction = ParameterDirection.Input;

                    paraArray[88] = new SqlParameter("@Bank4Default", SqlDbType.Bit, 1);
                    paraArray[88].Value = dr["Bank4Default"];
                    paraArray[88].Direction = ParameterDirection.Input;

                    paraArray[89] = new SqlParameter("@Acctype5", SqlDbType.VarChar, 5, "Acctype5");
                    paraArray[89].Value = dr["Acctype5"];
                    paraArray[89].Direction = ParameterDirection.Input;
                    paraArray[90] = new SqlParameter("@AccNo5", SqlDbType.VarChar, 30, "AccNo5");
                    paraArray[90].Value = dr["AccNo5"];
                    paraArray[90].Direction = ParameterDirection.Input;

                    paraArray[91] = new SqlParameter("@MCIRNO5", SqlDbType.VarChar, 9, "MCIRNO5");
                    paraArray[91].Value = dr["MCIRNO5"];
                    paraArray[91].Direction = ParameterDirection.Input;
                    paraArray[92] = new SqlParameter("@NEFTCode5", SqlDbType.VarChar, 11, "NEFTCode5");
                    paraArray[92].Value = dr["NEFTCode5"];
                    paraArray[92].Direction = ParameterDirection.Input;

                    paraArray[93] = new SqlParameter("@Bank5Default", SqlDbType.Bit, 1);
                    paraArray[93].Value = dr["Bank5Default"];
                    paraArray[93].Direction = ParameterDirection.Input;

                    paraArray[94] = new SqlParameter("@BankName2", SqlDbType.VarChar, 40, "BankName2");
                    // Bank names for slots two to five are grouped here, apart from each slot's
                    // other account fields.
                    paraArray[94].Value = dr["BankName2"];
                    paraArray[94].Direction = ParameterDirection.Input;
                    // New Bank 3
                    paraArray[95] = new SqlParameter("@BankName3", SqlDbType.VarChar, 40, "BankName3");
                    paraArray[95].Value = dr["BankName3"];
                    paraArray[95].Direction = ParameterDirection.Input;

                    paraArray[96] = new SqlParameter("@BankName4", SqlDbType.VarChar, 40, "BankName4");
                    paraArray[96].Value = dr["BankName4"];
                    paraArray[96].Direction = ParameterDirection.Input;

                    paraArray[97] = new SqlParameter("@BankName5", SqlDbType.VarChar, 40, "BankName5");
                    paraArray[97].Value = dr["BankName5"];
                    paraArray[97].Direction = ParameterDirection.Input;

                    paraArray[98] = new SqlParameter("@ClieType", SqlDbType.VarChar, 2, "ClieType");
                    // @ClieType is VarChar of length 2, so only the first two characters of
                    // ClieType are sent.
                    paraArray[98].Value = dr["ClieType"];
                    paraArray[98].Direction = ParameterDirection.Input;

                    paraArray[99] = new SqlParameter("@PH_FirstName", SqlDbType.VarChar, 75);
                    // From index 99 to 153 no Direction is set. These parameters rely on the
                    // SqlParameter default, which is Input. Only @CustRegi is read back after the
                    // call.
                    paraArray[99].Value = dr["PH_FirstName"];

                    paraArray[100] = new SqlParameter("@PH_MiddleName", SqlDbType.VarChar, 75);
                    paraArray[100].Value = dr["PH_MiddleName"];

                    paraArray[101] = new SqlParameter("@PH_LastName", SqlDbType.VarChar, 75);
                    paraArray[101].Value = dr["PH_LastName"];

                    // Second holder 
                    paraArray[102] = new SqlParameter("@SH_FirstName", SqlDbType.VarChar, 75);
                    // The name parts for the primary, second and third holders and the guardian
                    // use the prefixes PH_, SH_, TH_ and GUD_. Each part is capped at 75
                    // characters.
                    paraArray[102].Value = dr["SH_FirstName"];

                    paraArray[103] = new SqlParameter("@SH_MiddleName", SqlDbType.VarChar, 75);
                    paraArray[103].Value = dr["SH_MiddleName"];

                    paraArray[104] = new SqlParameter("@SH_LastName", SqlDbType.VarChar, 75);
                    paraArray[104].Value = dr["SH_LastName"];

                    // Third
                    paraArray[105] = new SqlParameter("@TH_FirstName", SqlDbType.VarChar, 75);
                    paraArray[105].Value = dr["TH_FirstName"];

                    paraArray[106] = new SqlParameter("@TH_MiddleName", SqlDbType.VarChar, 75);
                    paraArray[106].Value = dr["TH_MiddleName"];

                    paraArray[107] = new SqlParameter("@TH_LastName", SqlDbType.VarChar, 75);
                    paraArray[107].Value = dr["TH_LastName"];

                    // Gauardian

                    paraArray[108] = new SqlParameter("@GUD_FirstName", SqlDbType.VarChar, 75);
                    paraArray[108].Value = dr["GUD_FirstName"];

                    paraArray[109] = new SqlParameter("@GUD_MiddleName", SqlDbType.VarChar, 75);
                    paraArray[109].Value = dr["GUD_MiddleName"];

                    paraArray[110] = new SqlParameter("@GUD_LastName", SqlDbType.VarChar, 75);
                    paraArray[110].Value = dr["GUD_LastName"];
                    paraArray[111] = new SqlParameter("@GUD_DOB", SqlDbType.VarChar, 75);
                    // The guardian's date of birth is sent as text, like the holders' dates.
                    paraArray[111].Value = dr["GUD_DOB"];

                    // PAN Exempt

                    paraArray[112] = new SqlParameter("@PH_PAN_Exempt", SqlDbType.VarChar, 75);
                    // PAN-exempt values for the four parties are sent as VarChar text, not Bit, so
                    // their format is up to the row and the procedure.
                    paraArray[112].Value = dr["PH_PAN_Exempt"];

                    paraArray[113] = new SqlParameter("@SH_PAN_Exempt", SqlDbType.VarChar, 75);
                    paraArray[113].Value = dr["SH_PAN_Exempt"];

                    paraArray[114] = new SqlParameter("@TH_PAN_Exempt", SqlDbType.VarChar, 75);
                    paraArray[114].Value = dr["TH_PAN_Exempt"];

                    paraArray[115] = new SqlParameter("@GUD_PAN_Exempt", SqlDbType.VarChar, 75);
                    paraArray[115].Value = dr["GUD_PAN_Exempt"];


                    paraArray[116] = new SqlParameter("@PH_PAN_ExemptCate", SqlDbType.VarChar, 75);
                    // Exemption categories follow the same holder, second, third, guardian order
                    // as the exemption values above.
                    paraArray[116].Value = dr["PH_PAN_ExemptCate"];

                    paraArray[117] = new SqlParameter("@SH_PAN_ExemptCate", SqlDbType.VarChar, 75);
                    paraArray[117].Value = dr["SH_PAN_ExemptCate"];

                    paraArray[118] = new SqlParameter("@TH_PAN_ExemptCate", SqlDbType.VarChar, 75);
                    paraArray[118].Value = dr["TH_PAN_ExemptCate"];

                    paraArray[119] = new SqlParameter("@GUD_PAN_ExemptCate", SqlDbType.VarChar, 75);
                    paraArray[119].Value = dr["GUD_PAN_ExemptCate"];


                    //// other Risk

                    paraArray[120] = new SqlParameter("@PMS", SqlDbType.VarChar, 75);
                    // @ChequeName is filled from column ChequeName. This is separate from
                    // @CheqName at index 26, which reads column CheqName. Both are sent.
                    paraArray[120].Value = dr["PMS"];

                    paraArray[121] = new SqlParameter("@ChequeName", SqlDbType.VarChar, 75);
                    paraArray[121].Value = dr["ChequeName"];

                    //// Nominee

                    paraArray[122] = new SqlParameter("@NOMINEEPerc1", SqlDbType.Decimal);
                    // The nominee percentages are Decimal parameters. A cell holding text that is
                    // not a number makes the call fail when the value is converted. A DBNull sends
                    // NULL.
                    paraArray[122].Value = dr["NOMINEEPerc1"];


                    paraArray[123] = new SqlParameter("@NOMINEEMinorFlag1", SqlDbType.VarChar, 75);
                    // The first nominee's name and relation come from the Nominee and NomineeRela
                    // columns at indexes 11 and 12. Only nominees two and three have name and
                    // relation fields in this group.
                    paraArray[123].Value = dr["NOMINEEMinorFlag1"];

                    paraArray[124] = new SqlParameter("@NOMINEEDOB1", SqlDbType.VarChar, 75);
                    paraArray[124].Value = dr["NOMINEEDOB1"];

                    paraArray[125] = new SqlParameter("@NOMINEEGuardian1", SqlDbType.VarChar, 75);
                    paraArray[125].Value = dr["NOMINEEGuardian1"];

                    paraArray[126] = new SqlParameter("@NOMINEE2", SqlDbType.VarChar, 75);
                    paraArray[126].Value = dr["NOMINEE2"];

                    paraArray[127] = new SqlParameter("@NOMINEERELATION2", SqlDbType.VarChar, 75);
                    paraArray[127].Value = dr["NOMINEERELATION2"];

                    paraArray[128] = new SqlParameter("@NOMINEEPerc2", SqlDbType.Decimal);
                    paraArray[128].Value = dr["NOMINEEPerc2"];

                    paraArray[129] = new SqlParameter("@NOMINEEDOB2", SqlDbType.VarChar, 75);
                    paraArray[129].Value = dr["NOMINEEDOB2"];

                    paraArray[130] = new SqlParameter("@NOMINEEMinorFlag2", SqlDbType.VarChar, 75);
                    paraArray[130].Value = dr["NOMINEEMinorFlag2"];

                    paraArray[131] = new SqlParameter("@NOMINEEGuardian2", SqlDbType.VarChar, 75);
                    paraArray[131].Value = dr["NOMINEEGuardian2"];

                    paraArray[132] = new SqlParameter("@NOMINEE3", SqlDbType.VarChar, 75);
                    paraArray[132].Value = dr["NOMINEE3"];

                    paraArray[133] = new SqlParameter("@NOMINEERELATION3", SqlDbType.VarChar, 75);
                    paraArray[133].Value = dr["NOMINEERELATION3"];

                    paraArray[134] = new SqlParameter("@NOMINEEPerc3", SqlDbType.Decimal);
                    paraArray[134].Value = dr["NOMINEEPerc3"];

                    paraArray[135] = new SqlParameter("@NOMINEEDOB3", SqlDbType.VarChar, 75);
                    paraArray[135].Value = dr["NOMINEEDOB3"];

                    paraArray[136] = new SqlParameter("@NOMINEEMinorFlag3", SqlDbType.VarChar, 75);
                    paraArray[136].Value = dr["NOMINEEMinorFlag3"];

                    paraArray[137] = new SqlParameter("@NOMINEEGuardian3", SqlDbType.VarChar, 75);
                    paraArray[137].Value = dr["NOMINEEGuardian3"];


                    //KYC 

                    paraArray[138] = new SqlParameter("@PH_KYCType", SqlDbType.VarChar, 75);
                    // KYC type and number pairs for the four parties. The guardian pair uses the
                    // prefix GD_ here, not GUD_.
                    paraArray[138].Value = dr["PH_KYCType"];

                    paraArray[139] = new SqlParameter("@PH_KYCNo", SqlDbType.VarChar, 75);
                    paraArray[139].Value = dr["PH_KYCNo"];


                    paraArray[140] = new SqlParameter("@SH_KYCType", SqlDbType.VarChar, 75);
                    paraArray[140].Value = dr["SH_KYCType"];

                    paraArray[141] = new SqlParameter("@SH_KYCNo", SqlDbType.VarChar, 75);
                    paraArray[141].Value = dr["SH_KYCNo"];


                    paraArray[142] = new SqlParameter("@TH_KYCType", SqlDbType.VarChar, 75);
                    paraArray[142].Value = dr["TH_KYCType"];

                    paraArray[143] = new SqlParameter("@TH_KYCNo", SqlDbType.VarChar, 75);
                    paraArray[143].Value = dr["TH_KYCNo"];


                    paraArray[144] = new SqlParameter("@GD_KYCType", SqlDbType.VarChar, 75);
                    paraArray[144].Value = dr["GD_KYCType"];

                    paraArray[145] = new SqlParameter("@GD_KYCNo", SqlDbType.VarChar, 75);
                    paraArray[145].Value = dr["GD_KYCNo"];
                    paraArray[146] = new SqlParameter("@PH_KRAExempNO", SqlDbType.VarChar, 75);
                    // The KRA exemption numbers use PH_, SH_, TH_ and GH_ for the four parties, so
                    // the guardian's column here is GH_KRAExempNO.
                    paraArray[146].Value = dr["PH_KRAExempNO"];


                    paraArray[147] = new SqlParameter("@SH_KRAExempNO", SqlDbType.VarChar, 75);
                    paraArray[147].Value = dr["SH_KRAExempNO"];

                    paraArray[148] = new SqlParameter("@TH_KRAExempNO", SqlDbType.VarChar, 75);
                    paraArray[148].Value = dr["TH_KRAExempNO"];


                    paraArray[149] = new SqlParameter("@GH_KRAExempNO", SqlDbType.VarChar, 75);
                    paraArray[149].Value = dr["GH_KRAExempNO"];
                   
                    //Other Parameters.

                    paraArray[150] = new SqlParameter("@AadhaarUpdated", SqlDbType.VarChar, 75);
                    // AadhaarUpdated and Paperless_flag are sent as text with a cap of 75
                    // characters, not as Bit flags.
                    paraArray[150].Value = dr["AadhaarUpdated"];

                    paraArray[151] = new SqlParameter("@Paperless_flag", SqlDbType.VarChar, 75);
                    paraArray[151].Value = dr["Paperless_flag"];

                    paraArray[152] = new SqlParameter("@LEI_No", SqlDbType.VarChar, 75);
                    // LEI number and validity are text. The validity is not parsed as a date
                    // before it is sent.
                    paraArray[152].Value = dr["LEI_No"];

                    paraArray[153] = new SqlParameter("@LEIValidity", SqlDbType.VarChar, 75);
                    paraArray[153].Value = dr["LEIValidity"];

                    // Builds a three-part database.owner.procedure name. For example, DBInUse
                    // "Db1" and owner "own" give "Db1.own.spSaveBSEClientDetailsNew". The database
                    // chosen at run time therefore decides where the procedure runs.
                    string strSP = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEClientDetailsNew";

                    // Runs once per row. Its return value is not used. Success is judged only from
                    // @CustRegi afterwards.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strSP, paraArray);

                    // @CustRegi is InputOutput, so after the call its Value holds what the
                    // procedure wrote back, not the row's input. A null or zero result is treated
                    // as "nothing saved" and leaves cRegiId 0 for this row.
                    cRegiId = 0;
                    // The DBNull check must come first. Convert.ToInt32 is never reached for a
                    // NULL returned by the procedure, and the null case falls through with cRegiId
                    // still 0.
                    if (paraArray[0].Value != DBNull.Value && Convert.ToInt32(paraArray[0].Value) != 0)
                    {
                        cRegiId = Convert.ToInt32(paraArray[0].Value);
                    }

                    if (cRegiId != 0)
                    {
                        // An empty LogiDetaID skips the mapping entirely, but the customer is
                        // still counted in intBSESuccesscnt. A null value is not guarded here and reaches Split.
                        if (LogiDetaID != "")
                        {
                            // Split is run again on each pass and returns the same pieces each
                            // time. For "3,7" the loop runs twice and maps the new registration id
                            // to 3, then to 7.
                            for (int i = 0; i < LogiDetaID.Split(',').Length; i++)
                            {
                                // Each piece must parse as an integer. An empty piece, as in
                                // "3,,7" or a trailing comma, makes Convert.ToInt32 throw a
                                // FormatException. Mapping calls made before that piece have
                                // already run. Spaces around a number are accepted by the parse.
                                // The whole LogiDetaID string is also passed along with each
                                // single id.
                                SaveBSECustLogiDetaMap(cRegiId, Convert.ToInt32(LogiDetaID.Split(',')[i]), UserID, "", LogiDetaID);
                            }
                        }
                        // intBSESuccesscnt counts the rows that produced a non-zero registration id. It is not
                        // the number of rows read.
                        intBSESuccesscnt = intBSESuccesscnt + 1;
                    }
                }
                // Reached only when every row and every mapping call finished without an
                // exception. Otherwise no count is returned.
                return Convert.ToString(intBSESuccesscnt);

            }
            catch
            {
                // A bare throw rethrows the caught exception with its original stack trace. The
                // caller sees the exact error from the row, the procedure or the mapping call.
                throw;
            }
        }

        #endregion
    }
}
