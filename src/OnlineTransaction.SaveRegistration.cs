/*
 * Saves a customer registration through a stored procedure, then records the customer's supporting
 * documents against the registration number that procedure hands back. SaveRegistration reads only
 * the first row of CustomerDetails, maps its columns onto 112 SQL parameters and runs
 * InsertCustdetails in the database named by dataLibrary.DBInUse. The first parameter carries the
 * registration number both in and out, and its returned value decides whether the Documents rows
 * are written, with one InsertDocumentsdetails call per row. Last, when CustomerDetails has no
 * ECRWealth column, the member's bank details are refreshed through UpdateMembBankDetaFromBSE, and
 * the registration number is returned as a string.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// Returns the registration number produced by InsertCustdetails as text, or "0" when the
        /// procedure leaves it null or zero; in that "0" case no document rows are written.
        /// CustomerDetails must hold at least one row, since every value is read from Rows[0] and
        /// an empty table throws before anything reaches the database. Any column read without a
        /// Columns.Contains guard must exist, or the DataRow indexer throws. Extra rows in
        /// CustomerDetails are ignored, and a null Documents table simply skips document saving.
        /// </summary>
        public string SaveRegistration(DataTable CustomerDetails, DataTable Documents)
        {
            // Declared outside the try and reused: first for the 112 registration values, then
            // replaced by a fresh seven-slot array for each document row.
            IDbDataParameter[] parameters = null;
            // Holds the registration number read back from the output parameter. It stays 0 unless
            // the procedure returns a non-null, non-zero value, and in that case 0 is what the
            // method returns.
            int InsertCustRegi = 0;
            // Becomes "ECRWealth" only when CustomerDetails has a column of that name. It is also
            // the second argument to UpdateMembBankDetaFromBSE, and that call runs only while the
            // value differs from "ECRWealth", so the call always receives the empty string.
            string ecrWealth = "";
            try
            {
                // The array length must equal the number of slots filled below, indices 0 to 111.
                // Adding a procedure parameter means raising this count and using the next free
                // index.
                parameters = new IDbDataParameter[112];
                // @CustRegi is the only two-way parameter: the incoming value is sent to
                // InsertCustdetails, and the procedure's value for it is read back after
                // execution.
                parameters[0] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                // Convert.ToInt32 throws if the CustRegi cell is DBNull or not numeric, so the
                // caller must always put a number in this column.
                parameters[0].Value = Convert.ToInt32(CustomerDetails.Rows[0]["CustRegi"]);
                parameters[0].Direction = ParameterDirection.InputOutput;

                // The fourth constructor argument is a source column name, which only DataAdapter
                // mapping uses. Here each Value is assigned directly from the row, so the row
                // column named in the indexer decides what is sent. Plain fields like this pass
                // the row value as is, so a DBNull in the row reaches the procedure as SQL NULL.
                parameters[1] = new SqlParameter("@HoldID", SqlDbType.VarChar, 2, "HoldID");
                parameters[1].Value = CustomerDetails.Rows[0]["HoldID"];
                parameters[1].Direction = ParameterDirection.Input;

                parameters[2] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 2, "TaxStatus");
                parameters[2].Value = CustomerDetails.Rows[0]["TaxStatus"];
                parameters[2].Direction = ParameterDirection.Input;

                parameters[3] = new SqlParameter("@OccuCode", SqlDbType.VarChar, 2, "OccuCode");
                parameters[3].Value = CustomerDetails.Rows[0]["OccuCode"];
                parameters[3].Direction = ParameterDirection.Input;

                // For VarChar parameters the size caps how many characters SqlClient sends, so a
                // longer first applicant name is cut to 70 characters rather than rejected.
                parameters[4] = new SqlParameter("@Clieapplname1", SqlDbType.VarChar, 70, "Clieapplname1");
                // Blank names become NULL rather than an empty string. DBNull.ToString() also
                // yields an empty string, so a null cell takes the same branch. Only the three
                // applicant-name fields get this treatment; other text fields send empty strings
                // unchanged.
                if (CustomerDetails.Rows[0]["Clieapplname1"].ToString() != "")
                    parameters[4].Value = CustomerDetails.Rows[0]["Clieapplname1"];
                else
                    parameters[4].Value = System.DBNull.Value;
                parameters[4].Direction = ParameterDirection.Input;

                parameters[5] = new SqlParameter("@Clieapplname2", SqlDbType.VarChar, 35, "Clieapplname2");
                // Same blank-to-NULL rule as the first applicant name, with a 35-character limit.
                if (CustomerDetails.Rows[0]["Clieapplname2"].ToString() != "")
                {
                    parameters[5].Value = CustomerDetails.Rows[0]["Clieapplname2"];
                }
                else
                {
                    parameters[5].Value = System.DBNull.Value;
                }
                parameters[5].Direction = ParameterDirection.Input;

                // Third applicant name, with the same rule and limit as the second.
                parameters[6] = new SqlParameter("@Clieapplname3", SqlDbType.VarChar, 35, "Clieapplname3");
                if (CustomerDetails.Rows[0]["Clieapplname3"].ToString() != "")
                    parameters[6].Value = CustomerDetails.Rows[0]["Clieapplname3"];
                else
                    parameters[6].Value = System.DBNull.Value;
                parameters[6].Direction = ParameterDirection.Input;

                // Declared as VarChar(10), so the procedure receives the date of birth as text,
                // not as a date type, and anything past ten characters is cut.
                parameters[7] = new SqlParameter("@ClieDOB", SqlDbType.VarChar, 10, "ClieDOB");
                parameters[7].Value = CustomerDetails.Rows[0]["ClieDOB"];
                parameters[7].Direction = ParameterDirection.Input;

                parameters[8] = new SqlParameter("@ClieGend", SqlDbType.VarChar, 1, "ClieGend");
                parameters[8].Value = CustomerDetails.Rows[0]["ClieGend"];
                parameters[8].Direction = ParameterDirection.Input;

                parameters[9] = new SqlParameter("@ClieFatherHusbend", SqlDbType.VarChar, 35, "ClieFatherHusbend");
                parameters[9].Value = CustomerDetails.Rows[0]["ClieFatherHusbend"];
                parameters[9].Direction = ParameterDirection.Input;

                parameters[10] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10, "CliePAN");
                parameters[10].Value = CustomerDetails.Rows[0]["CliePAN"];
                parameters[10].Direction = ParameterDirection.Input;

                parameters[11] = new SqlParameter("@Nominee", SqlDbType.VarChar, 35, "Nominee");
                parameters[11].Value = CustomerDetails.Rows[0]["Nominee"];
                parameters[11].Direction = ParameterDirection.Input;

                parameters[12] = new SqlParameter("@NomineeRela", SqlDbType.VarChar, 20, "NomineeRela");
                parameters[12].Value = CustomerDetails.Rows[0]["NomineeRela"];
                parameters[12].Direction = ParameterDirection.Input;

                parameters[13] = new SqlParameter("@GuardianPAN", SqlDbType.VarChar, 10, "GuardianPAN");
                parameters[13].Value = CustomerDetails.Rows[0]["GuardianPAN"];
                parameters[13].Direction = ParameterDirection.Input;

                parameters[14] = new SqlParameter("@DefaTDP", SqlDbType.VarChar, 4, "DefaTDP");
                parameters[14].Value = CustomerDetails.Rows[0]["DefaTDP"];
                parameters[14].Direction = ParameterDirection.Input;

                parameters[15] = new SqlParameter("@CDSLDPID", SqlDbType.VarChar, 8, "CDSLDPID");
                parameters[15].Value = CustomerDetails.Rows[0]["CDSLDPID"];
                parameters[15].Direction = ParameterDirection.Input;

                parameters[16] = new SqlParameter("@CDSLCLTID", SqlDbType.VarChar, 16, "CDSLCLTID");
                parameters[16].Value = CustomerDetails.Rows[0]["CDSLCLTID"];
                parameters[16].Direction = ParameterDirection.Input;

                parameters[17] = new SqlParameter("@NSDLDPID", SqlDbType.VarChar, 8, "NSDLDPID");
                parameters[17].Value = CustomerDetails.Rows[0]["NSDLDPID"];
                parameters[17].Direction = ParameterDirection.Input;

                parameters[18] = new SqlParameter("@NSDLCLTID", SqlDbType.VarChar, 8, "NSDLCLTID");
                parameters[18].Value = CustomerDetails.Rows[0]["NSDLCLTID"];
                parameters[18].Direction = ParameterDirection.Input;

                // The first bank's name, branch and city occupy slots 19 to 21, and its account
                // type, number, MCIRNO and NEFTCode follow in 22 to 25. Banks two to five use
                // slots 74 to 97 and 105 to 108, and only the first bank has a city.
                parameters[19] = new SqlParameter("@BankName", SqlDbType.VarChar, 40, "BankName");
                parameters[19].Value = CustomerDetails.Rows[0]["BankName"];
                parameters[19].Direction = ParameterDirection.Input;

                parameters[20] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 40, "BankBranch");
                parameters[20].Value = CustomerDetails.Rows[0]["BankBranch"];
                parameters[20].Direction = ParameterDirection.Input;

                parameters[21] = new SqlParameter("@BankCity", SqlDbType.VarChar, 35, "BankCity");
                parameters[21].Value = CustomerDetails.Rows[0]["BankCity"];
                parameters[21].Direction = ParameterDirection.Input;

                parameters[22] = new SqlParameter("@Acctype", SqlDbType.VarChar, 5, "Acctype");
                parameters[22].Value = CustomerDetails.Rows[0]["Acctype"];
                parameters[22].Direction = ParameterDirection.Input;

                parameters[23] = new SqlParameter("@AccNo", SqlDbType.VarChar, 18, "AccNo");
                parameters[23].Value = CustomerDetails.Rows[0]["AccNo"];
                parameters[23].Direction = ParameterDirection.Input;

                parameters[24] = new SqlParameter("@MCIRNO", SqlDbType.VarChar, 9, "MCIRNO");
                parameters[24].Value = CustomerDetails.Rows[0]["MCIRNO"];
                parameters[24].Direction = ParameterDirection.Input;

                parameters[25] = new SqlParameter("@NEFTCode", SqlDbType.VarChar, 11, "NEFTCode");
                parameters[25].Value = CustomerDetails.Rows[0]["NEFTCode"];
                parameters[25].Direction = ParameterDirection.Input;

                parameters[26] = new SqlParameter("@CheqName", SqlDbType.VarChar, 35, "CheqName");
                parameters[26].Value = CustomerDetails.Rows[0]["CheqName"];
                parameters[26].Direction = ParameterDirection.Input;

                parameters[27] = new SqlParameter("@ClienAddr1", SqlDbType.VarChar, 40, "ClienAddr1");
                parameters[27].Value = CustomerDetails.Rows[0]["ClienAddr1"];
                parameters[27].Direction = ParameterDirection.Input;

                parameters[28] = new SqlParameter("@ClienAddr2", SqlDbType.VarChar, 40, "ClienAddr2");
                parameters[28].Value = CustomerDetails.Rows[0]["ClienAddr2"];
                parameters[28].Direction = ParameterDirection.Input;

                parameters[29] = new SqlParameter("@ClienAddr3", SqlDbType.VarChar, 40, "ClienAddr3");
                parameters[29].Value = CustomerDetails.Rows[0]["ClienAddr3"];
                parameters[29].Direction = ParameterDirection.Input;

                parameters[30] = new SqlParameter("@ClienCity", SqlDbType.VarChar, 35, "ClienCity");
                parameters[30].Value = CustomerDetails.Rows[0]["ClienCity"];
                parameters[30].Direction = ParameterDirection.Input;

                parameters[31] = new SqlParameter("@ClienState", SqlDbType.VarChar, 2, "ClienState");
                parameters[31].Value = CustomerDetails.Rows[0]["ClienState"];
                parameters[31].Direction = ParameterDirection.Input;

                parameters[32] = new SqlParameter("@PinCode", SqlDbType.VarChar, 6, "PinCode");
                parameters[32].Value = CustomerDetails.Rows[0]["PinCode"];
                parameters[32].Direction = ParameterDirection.Input;

                parameters[33] = new SqlParameter("@Country", SqlDbType.VarChar, 35, "Country");
                parameters[33].Value = CustomerDetails.Rows[0]["Country"];
                parameters[33].Direction = ParameterDirection.Input;

                parameters[34] = new SqlParameter("@ResiPhone", SqlDbType.VarChar, 15, "ResiPhone");
                parameters[34].Value = CustomerDetails.Rows[0]["ResiPhone"];
                parameters[34].Direction = ParameterDirection.Input;

                parameters[35] = new SqlParameter("@ResiFax", SqlDbType.VarChar, 15, "ResiFax");
                parameters[35].Value = CustomerDetails.Rows[0]["ResiFax"];
                parameters[35].Direction = ParameterDirection.Input;

                parameters[36] = new SqlParameter("@OfficePhone", SqlDbType.VarChar, 15, "OfficePhone");
                parameters[36].Value = CustomerDetails.Rows[0]["OfficePhone"];
                parameters[36].Direction = ParameterDirection.Input;

                parameters[37] = new SqlParameter("@OfficeFax", SqlDbType.VarChar, 15, "OfficeFax");
                parameters[37].Value = CustomerDetails.Rows[0]["OfficeFax"];
                parameters[37].Direction = ParameterDirection.Input;

                parameters[38] = new SqlParameter("@Email", SqlDbType.VarChar, 50, "Email");
                parameters[38].Value = CustomerDetails.Rows[0]["Email"];
                parameters[38].Direction = ParameterDirection.Input;

                parameters[39] = new SqlParameter("@ClienCommMode", SqlDbType.VarChar, 1, "ClienCommMode");
                parameters[39].Value = CustomerDetails.Rows[0]["ClienCommMode"];
                parameters[39].Direction = ParameterDirection.Input;

                parameters[40] = new SqlParameter("@DivPayMode", SqlDbType.VarChar, 2, "DivPayMode");
                parameters[40].Value = CustomerDetails.Rows[0]["DivPayMode"];
                parameters[40].Direction = ParameterDirection.Input;

                parameters[41] = new SqlParameter("@PAN2", SqlDbType.VarChar, 10, "PAN2");
                parameters[41].Value = CustomerDetails.Rows[0]["PAN2"];
                parameters[41].Direction = ParameterDirection.Input;

                parameters[42] = new SqlParameter("@PAN3", SqlDbType.VarChar, 10, "PAN3");
                parameters[42].Value = CustomerDetails.Rows[0]["PAN3"];
                parameters[42].Direction = ParameterDirection.Input;

                parameters[43] = new SqlParameter("@MAPINNo", SqlDbType.VarChar, 16, "MAPINNo");
                parameters[43].Value = CustomerDetails.Rows[0]["MAPINNo"];
                parameters[43].Direction = ParameterDirection.Input;

                // The foreign address block, slots 44 to 54, mirrors the local address fields, but
                // with different widths: ForiCity allows only 15 characters and ForiCoun allows
                // 200.
                parameters[44] = new SqlParameter("@ForiAddr1", SqlDbType.VarChar, 40, "ForiAddr1");
                parameters[44].Value = CustomerDetails.Rows[0]["ForiAddr1"];
                parameters[44].Direction = ParameterDirection.Input;

                parameters[45] = new SqlParameter("@ForiAddr2", SqlDbType.VarChar, 40, "ForiAddr2");
                parameters[45].Value = CustomerDetails.Rows[0]["ForiAddr2"];
                parameters[45].Direction = ParameterDirection.Input;

                parameters[46] = new SqlParameter("@ForiAddr3", SqlDbType.VarChar, 40, "ForiAddr3");
                parameters[46].Value = CustomerDetails.Rows[0]["ForiAddr3"];
                parameters[46].Direction = ParameterDirection.Input;

                parameters[47] = new SqlParameter("@ForiCity", SqlDbType.VarChar, 15, "ForiCity");
                parameters[47].Value = CustomerDetails.Rows[0]["ForiCity"];
                parameters[47].Direction = ParameterDirection.Input;

                parameters[48] = new SqlParameter("@ForiPINCode", SqlDbType.VarChar, 10, "ForiPINCode");
                parameters[48].Value = CustomerDetails.Rows[0]["ForiPINCode"];
                parameters[48].Direction = ParameterDirection.Input;

                parameters[49] = new SqlParameter("@ForiState", SqlDbType.VarChar, 35, "ForiState");
                parameters[49].Value = CustomerDetails.Rows[0]["ForiState"];
                parameters[49].Direction = ParameterDirection.Input;

                parameters[50] = new SqlParameter("@ForiCoun", SqlDbType.VarChar, 200, "ForiCoun");
                parameters[50].Value = CustomerDetails.Rows[0]["ForiCoun"];
                parameters[50].Direction = ParameterDirection.Input;

                parameters[51] = new SqlParameter("@ForiResiPhone", SqlDbType.VarChar, 15, "ForiResiPhone");
                parameters[51].Value = CustomerDetails.Rows[0]["ForiResiPhone"];
                parameters[51].Direction = ParameterDirection.Input;

                parameters[52] = new SqlParameter("@ForiresiFax", SqlDbType.VarChar, 15, "ForiresiFax");
                parameters[52].Value = CustomerDetails.Rows[0]["ForiresiFax"];
                parameters[52].Direction = ParameterDirection.Input;

                parameters[53] = new SqlParameter("@ForiOffiPhone", SqlDbType.VarChar, 15, "ForiOffiPhone");
                parameters[53].Value = CustomerDetails.Rows[0]["ForiOffiPhone"];
                parameters[53].Direction = ParameterDirection.Input;

                parameters[54] = new SqlParameter("@ForiOfficeFax", SqlDbType.VarChar, 15, "ForiOfficeFax");
                parameters[54].Value = CustomerDetails.Rows[0]["ForiOfficeFax"];
                parameters[54].Direction = ParameterDirection.Input;

                parameters[55] = new SqlParameter("@Mobil", SqlDbType.VarChar, 10, "Mobil");
                parameters[55].Value = CustomerDetails.Rows[0]["Mobil"];
                parameters[55].Direction = ParameterDirection.Input;

                parameters[56] = new SqlParameter("@MembId", SqlDbType.VarChar, 10, "MembId");
                parameters[56].Value = CustomerDetails.Rows[0]["MembId"];
                parameters[56].Direction = ParameterDirection.Input;

                // IFAID is typed Int but is passed straight from the row, unlike CustRegi, which
                // is converted first. The cell must therefore hold a value SqlClient can send as
                // an integer.
                parameters[57] = new SqlParameter("@IFAID", SqlDbType.Int, 10, "IFAID");
                parameters[57].Value = CustomerDetails.Rows[0]["IFAID"];
                parameters[57].Direction = ParameterDirection.Input;

                // Creator and modifier ids are fixed at 0 for every registration saved through
                // this method rather than taken from the row.
                parameters[58] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                parameters[58].Value = 0;
                parameters[58].Direction = ParameterDirection.Input;

                parameters[59] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                parameters[59].Value = 0;
                parameters[59].Direction = ParameterDirection.Input;

                // The procedure parameter is @IsKYCDone, but the row column it reads is IsKYC.
                // Renaming either side must keep this pairing.
                parameters[60] = new SqlParameter("@IsKYCDone", SqlDbType.Bit, 2, "IsKYC");
                parameters[60].Value = CustomerDetails.Rows[0]["IsKYC"];
                parameters[60].Direction = ParameterDirection.Input;

                // Not taken from the row: this is the current database name from dataLibrary, the
                // same value used below to qualify both procedure names.
                parameters[61] = new SqlParameter("@DBName", SqlDbType.VarChar, 10);
                parameters[61].Value = dataLibrary.DBInUse;
                parameters[61].Direction = ParameterDirection.Input;

                // Like DBName, this slot and those up to 73 have no source column name. That makes
                // no difference here, because Value is set directly.
                parameters[62] = new SqlParameter("@OccuName", SqlDbType.VarChar, 100);
                parameters[62].Value = CustomerDetails.Rows[0]["OccuName"];
                parameters[62].Direction = ParameterDirection.Input;

                parameters[63] = new SqlParameter("@ClieDOB2", SqlDbType.VarChar, 100);
                parameters[63].Value = CustomerDetails.Rows[0]["ClieDOB2"];
                parameters[63].Direction = ParameterDirection.Input;

                parameters[64] = new SqlParameter("@ClieDOB3", SqlDbType.VarChar, 100);
                parameters[64].Value = CustomerDetails.Rows[0]["ClieDOB3"];
                parameters[64].Direction = ParameterDirection.Input;

                parameters[65] = new SqlParameter("@Clie1nomiRelaText", SqlDbType.VarChar, 100);
                parameters[65].Value = CustomerDetails.Rows[0]["Clie1nomiRelaText"];
                parameters[65].Direction = ParameterDirection.Input;

                parameters[66] = new SqlParameter("@Clie1StateText", SqlDbType.VarChar, 100);
                parameters[66].Value = CustomerDetails.Rows[0]["Clie1StateText"];
                parameters[66].Direction = ParameterDirection.Input;

                parameters[67] = new SqlParameter("@Clie1StateForiText", SqlDbType.VarChar, 100);
                parameters[67].Value = CustomerDetails.Rows[0]["Clie1StateForiText"];
                parameters[67].Direction = ParameterDirection.Input;

                // Bit parameters take the row value directly, so the row must hold a boolean or
                // another value SqlClient can send as a bit.
                parameters[68] = new SqlParameter("@Clie2KYC", SqlDbType.Bit, 2);
                parameters[68].Value = CustomerDetails.Rows[0]["Clie2KYC"];
                parameters[68].Direction = ParameterDirection.Input;

                parameters[69] = new SqlParameter("@Clie3KYC", SqlDbType.Bit, 2);
                parameters[69].Value = CustomerDetails.Rows[0]["Clie3KYC"];
                parameters[69].Direction = ParameterDirection.Input;

                parameters[70] = new SqlParameter("@IsBSEOffline", SqlDbType.Bit, 2);
                parameters[70].Value = CustomerDetails.Rows[0]["IsBSEOffline"];
                parameters[70].Direction = ParameterDirection.Input;

                parameters[71] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 10);
                parameters[71].Value = CustomerDetails.Rows[0]["BSEClieCode"];
                parameters[71].Direction = ParameterDirection.Input;

                // Here too the names differ: @IsFromOtherGroup is fed from the IsOtherGroup
                // column.
                parameters[72] = new SqlParameter("@IsFromOtherGroup", SqlDbType.Bit, 1);
                parameters[72].Value = CustomerDetails.Rows[0]["IsOtherGroup"];
                parameters[72].Direction = ParameterDirection.Input;

                // Default flag for the first bank. Banks two to five carry their own flags in
                // slots 78, 83, 88 and 93.
                parameters[73] = new SqlParameter("@BankDefault", SqlDbType.Bit, 1);
                parameters[73].Value = CustomerDetails.Rows[0]["BankDefault"];
                parameters[73].Direction = ParameterDirection.Input;

                //Second and third bank
                parameters[74] = new SqlParameter("@Acctype2", SqlDbType.VarChar, 5, "Acctype2");
                // Banks two and three each take five slots in the same order: account type,
                // account number, MCIRNO, NEFTCode and default flag. Bank two uses slots 74 to 78
                // and bank three uses 79 to 83.
                parameters[74].Value = CustomerDetails.Rows[0]["Acctype2"];
                parameters[74].Direction = ParameterDirection.Input;

                parameters[75] = new SqlParameter("@AccNo2", SqlDbType.VarChar, 18, "AccNo2");
                parameters[75].Value = CustomerDetails.Rows[0]["AccNo2"];
                parameters[75].Direction = ParameterDirection.Input;

                parameters[76] = new SqlParameter("@MCIRNO2", SqlDbType.VarChar, 9, "MCIRNO2");
                parameters[76].Value = CustomerDetails.Rows[0]["MCIRNO2"];
                parameters[76].Direction = ParameterDirection.Input;

                parameters[77] = new SqlParameter("@NEFTCode2", SqlDbType.VarChar, 11, "NEFTCode2");
                parameters[77].Value = CustomerDetails.Rows[0]["NEFTCode2"];
                parameters[77].Direction = ParameterDirection.Input;

                parameters[78] = new SqlParameter("@Bank2Default", SqlDbType.Bit, 1);
                parameters[78].Value = CustomerDetails.Rows[0]["Bank2Default"];
                parameters[78].Direction = ParameterDirection.Input;

                parameters[79] = new SqlParameter("@Acctype3", SqlDbType.VarChar, 5, "Acctype3");
                parameters[79].Value = CustomerDetails.Rows[0]["Acctype3"];
                parameters[79].Direction = ParameterDirection.Input;

                parameters[80] = new SqlParameter("@AccNo3", SqlDbType.VarChar, 18, "AccNo3");
                parameters[80].Value = CustomerDetails.Rows[0]["AccNo3"];
                parameters[80].Direction = ParameterDirection.Input;

                parameters[81] = new SqlParameter("@MCIRNO3", SqlDbType.VarChar, 9, "MCIRNO3");
                parameters[81].Value = CustomerDetails.Rows[0]["MCIRNO3"];
                parameters[81].Direction = ParameterDirection.Input;

                parameters[82] = new SqlParameter("@NEFTCode3", SqlDbType.VarChar, 11, "NEFTCode3");
                parameters[82].Value = CustomerDetails.Rows[0]["NEFTCode3"];
                parameters[82].Direction = ParameterDirection.Input;

                parameters[83] = new SqlParameter("@Bank3Default", SqlDbType.Bit, 1);
                parameters[83].Value = CustomerDetails.Rows[0]["Bank3Default"];
                parameters[83].Direction = ParameterDirection.Input;

                //Fourth and fifth bank
                parameters[84] = new SqlParameter("@Acctype4", SqlDbType.VarChar, 5, "Acctype4");
                // Banks four and five follow the same five-slot order: bank four uses slots 84 to
                // 88 and bank five uses 89 to 93.
                parameters[84].Value = CustomerDetails.Rows[0]["Acctype4"];
                parameters[84].Direction = ParameterDirection.Input;

                parameters[85] = new SqlParameter("@AccNo4", SqlDbType.VarChar, 18, "AccNo4");
                parameters[85].Value = CustomerDetails.Rows[0]["AccNo4"];
                parameters[85].Direction = ParameterDirection.Input;

                parameters[86] = new SqlParameter("@MCIRNO4", SqlDbType.VarChar, 9, "MCIRNO4");
                parameters[86].Value = CustomerDetails.Rows[0]["MCIRNO4"];
                parameters[86].Direction = ParameterDirection.Input;

                parameters[87] = new SqlParameter("@NEFTCode4", SqlDbType.VarChar, 11, "NEFTCode4");
                parameters[87].Value = CustomerDetails.Rows[0]["NEFTCode4"];
                parameters[87].Direction = ParameterDirection.Input;

                parameters[88] = new SqlParameter("@Bank4Default", SqlDbType.Bit, 1);
                parameters[88].Value = CustomerDetails.Rows[0]["Bank4Default"];
                parameters[88].Direction = ParameterDirection.Input;

                parameters[89] = new SqlParameter("@Acctype5", SqlDbType.VarChar, 5, "Acctype5");
                parameters[89].Value = CustomerDetails.Rows[0]["Acctype5"];
                parameters[89].Direction = ParameterDirection.Input;

                parameters[90] = new SqlParameter("@AccNo5", SqlDbType.VarChar, 18, "AccNo5");
                parameters[90].Value = CustomerDetails.Rows[0]["AccNo5"];
                parameters[90].Direction = ParameterDirection.Input;

                parameters[91] = new SqlParameter("@MCIRNO5", SqlDbType.VarChar, 9, "MCIRNO5");
                parameters[91].Value = CustomerDetails.Rows[0]["MCIRNO5"];
                parameters[91].Direction = ParameterDirection.Input;

                parameters[92] = new SqlParameter("@NEFTCode5", SqlDbType.VarChar, 11, "NEFTCode5");
                parameters[92].Value = CustomerDetails.Rows[0]["NEFTCode5"];
                parameters[92].Direction = ParameterDirection.Input;

                parameters[93] = new SqlParameter("@Bank5Default", SqlDbType.Bit, 1);
                parameters[93].Value = CustomerDetails.Rows[0]["Bank5Default"];
                parameters[93].Direction = ParameterDirection.Input;

                //Bank names
                parameters[94] = new SqlParameter("@BankName2", SqlDbType.VarChar, 40, "BankName2");
                // Names for banks two to five are grouped here rather than beside their account
                // fields. Unlike the branch slots after 104, these columns are required in the
                // row.
                parameters[94].Value = CustomerDetails.Rows[0]["BankName2"];
                parameters[94].Direction = ParameterDirection.Input;

                parameters[95] = new SqlParameter("@BankName3", SqlDbType.VarChar, 40, "BankName3");
                parameters[95].Value = CustomerDetails.Rows[0]["BankName3"];
                parameters[95].Direction = ParameterDirection.Input;

                parameters[96] = new SqlParameter("@BankName4", SqlDbType.VarChar, 40, "BankName4");
                parameters[96].Value = CustomerDetails.Rows[0]["BankName4"];
                parameters[96].Direction = ParameterDirection.Input;

                parameters[97] = new SqlParameter("@BankName5", SqlDbType.VarChar, 40, "BankName5");
                parameters[97].Value = CustomerDetails.Rows[0]["BankName5"];
                parameters[97].Direction = ParameterDirection.Input;

                // ClieType is read as a required column of up to two characters.
                parameters[98] = new SqlParameter("@ClieType", SqlDbType.VarChar, 2, "ClieType");
                parameters[98].Value = CustomerDetails.Rows[0]["ClieType"];
                parameters[98].Direction = ParameterDirection.Input;

                parameters[99] = new SqlParameter("@Appl2MembID", SqlDbType.VarChar, 20, "Appl2MembID");
                parameters[99].Value = CustomerDetails.Rows[0]["Appl2MembID"];
                parameters[99].Direction = ParameterDirection.Input;

                parameters[100] = new SqlParameter("@Appl3MembID", SqlDbType.VarChar, 20, "Appl3MembID");
                parameters[100].Value = CustomerDetails.Rows[0]["Appl3MembID"];
                parameters[100].Direction = ParameterDirection.Input;

                // Guardian name and PAN for the second and third applicants. For the first
                // applicant, only GuardianPAN in slot 13 is sent.
                parameters[101] = new SqlParameter("@GuarName2", SqlDbType.VarChar, 50, "GuarName2");
                parameters[101].Value = CustomerDetails.Rows[0]["GuarName2"];
                parameters[101].Direction = ParameterDirection.Input;

                parameters[102] = new SqlParameter("@GuarPan2", SqlDbType.VarChar, 10, "GuarPan2");
                parameters[102].Value = CustomerDetails.Rows[0]["GuarPan2"];
                parameters[102].Direction = ParameterDirection.Input;

                parameters[103] = new SqlParameter("@GuarName3", SqlDbType.VarChar, 50, "GuarName3");
                parameters[103].Value = CustomerDetails.Rows[0]["GuarName3"];
                parameters[103].Direction = ParameterDirection.Input;

                parameters[104] = new SqlParameter("@GuarPan3", SqlDbType.VarChar, 10, "GuarPan3");
                parameters[104].Value = CustomerDetails.Rows[0]["GuarPan3"];
                parameters[104].Direction = ParameterDirection.Input;
                //Branches of the second to fifth bank
                parameters[105] = new SqlParameter("@BankBranch2", SqlDbType.VarChar, 50, "BankBranch2");
                parameters[105].Direction = ParameterDirection.Input;
                // The branch columns for banks two to five and the three signature columns are
                // optional. When the table lacks the column, NULL is sent instead of the indexer
                // throwing, so callers whose tables omit these columns still work.
                if (CustomerDetails.Columns.Contains("BankBranch2"))
                    parameters[105].Value = CustomerDetails.Rows[0]["BankBranch2"];
                else
                    parameters[105].Value = System.DBNull.Value;

                // Same optional-column rule as BankBranch2.
                parameters[106] = new SqlParameter("@BankBranch3", SqlDbType.VarChar, 50, "BankBranch3");
                parameters[106].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch3"))
                    parameters[106].Value = CustomerDetails.Rows[0]["BankBranch3"];
                else
                    parameters[106].Value = System.DBNull.Value;
                // Same optional-column rule as BankBranch2.
                parameters[107] = new SqlParameter("@BankBranch4", SqlDbType.VarChar, 50, "BankBranch4");
                parameters[107].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch4"))
                    parameters[107].Value = CustomerDetails.Rows[0]["BankBranch4"];
                else
                    parameters[107].Value = System.DBNull.Value;
                // Same optional-column rule as BankBranch2.
                parameters[108] = new SqlParameter("@BankBranch5", SqlDbType.VarChar, 50, "BankBranch5");
                parameters[108].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch5"))
                    parameters[108].Value = CustomerDetails.Rows[0]["BankBranch5"];
                else
                    parameters[108].Value = System.DBNull.Value;
                //Applicant signatures
                parameters[109] = new SqlParameter("@ClieAppl1Sign", SqlDbType.Text);
                // Signatures are sent as SqlDbType.Text with no size, so unlike the VarChar fields
                // their length is not capped by the parameter.
                parameters[109].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl1Sign"))
                    parameters[109].Value = CustomerDetails.Rows[0]["ClieAppl1Sign"];
                else
                    parameters[109].Value = System.DBNull.Value;
                parameters[110] = new SqlParameter("@ClieAppl2Sign", SqlDbType.Text);
                parameters[110].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl2Sign"))
                    parameters[110].Value = CustomerDetails.Rows[0]["ClieAppl2Sign"];
                else
                    parameters[110].Value = System.DBNull.Value;
                parameters[111] = new SqlParameter("@ClieAppl3Sign", SqlDbType.Text);
                parameters[111].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl3Sign"))
                    parameters[111].Value = CustomerDetails.Rows[0]["ClieAppl3Sign"];
                else
                    parameters[111].Value = System.DBNull.Value;

                //Procedure name qualified with the database in use
                string InsertCustDetails = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".InsertCustdetails";
                // The procedure name is built as database.owner.InsertCustdetails, so the
                // three-part name targets the database in dataLibrary.DBInUse whatever the
                // connection's default database is. Any exception from this call leaves the method
                // before documents are considered.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, InsertCustDetails, parameters);

                // The output value must be read now, before parameters is reassigned in the
                // document loop. For example, if the procedure sets @CustRegi to 4521,
                // InsertCustRegi becomes 4521 and documents are saved under it. A NULL or 0 result
                // leaves InsertCustRegi at 0, skips the documents and makes the method return "0".
                if (parameters[0].Value != System.DBNull.Value && System.Convert.ToInt32(parameters[0].Value) != 0)
                {
                    InsertCustRegi = System.Convert.ToInt32(parameters[0].Value);
                }
                // Documents are saved only once a registration number exists, because each
                // document row links to it through @CustRegiID.
                if (InsertCustRegi != 0)
                {
                    // A null Documents table skips document saving, and an empty one runs the loop
                    // zero times. Both cases still reach the bank update and return the
                    // registration number.
                    if (Documents != null)
                    {
                        // Each row is its own procedure call. An exception on one row leaves the
                        // earlier rows already sent, skips the remaining rows and also skips the
                        // bank update, since it escapes the whole try.
                        for (int i = 0; i < Documents.Rows.Count; i++)
                        {
                            // A fresh seven-slot array is built per row, so no value from the
                            // previous document carries over.
                            parameters = new IDbDataParameter[7];
                            parameters[0] = new SqlParameter("@CustRegiDocuID", SqlDbType.Int, 30, "CustRegiDocuID");
                            // The row's id column is sent as @CustRegiDocuID and must be numeric
                            // and non-null for Convert.ToInt32.
                            parameters[0].Value = Convert.ToInt32(Documents.Rows[i]["id"]);
                            parameters[0].Direction = ParameterDirection.Input;

                            parameters[1] = new SqlParameter("@CustRegiID", SqlDbType.Int, 30, "CustRegiID");
                            // Two registration values go to the document procedure. @CustRegiID
                            // gets the number returned by InsertCustdetails, while @CustRegi in
                            // slot 6 repeats the caller's original input. These differ whenever
                            // the procedure changes the value, for example input 0 with output
                            // 4521.
                            parameters[1].Value = InsertCustRegi;
                            parameters[1].Direction = ParameterDirection.Input;

                            parameters[2] = new SqlParameter("@CustDoc", SqlDbType.VarChar, 150, "CustDoc");
                            // The Filename column is stored as @CustDoc, up to 150 characters.
                            parameters[2].Value = Documents.Rows[i]["Filename"];
                            parameters[2].Direction = ParameterDirection.Input;

                            // CustType and DocType are fixed-width two-character codes, passed as
                            // the row holds them.
                            parameters[3] = new SqlParameter("@CustType", SqlDbType.Char, 2, "CustType");
                            parameters[3].Value = Documents.Rows[i]["CustType"];
                            parameters[3].Direction = ParameterDirection.Input;


                            parameters[4] = new SqlParameter("@DocType", SqlDbType.Char, 2, "DocType");
                            parameters[4].Value = Documents.Rows[i]["DocType"];
                            parameters[4].Direction = ParameterDirection.Input;


                            parameters[5] = new SqlParameter("@Status", SqlDbType.Char, 2, "Status");
                            // Status text is mapped to short codes: "Pending" becomes "0",
                            // "Uploded" becomes "1" and "Rejected" becomes "Re". The comparison is
                            // exact and case-sensitive, so only these spellings map. Any other
                            // value, including an already-coded one such as "1", is sent as its
                            // string form.
                            if (Documents.Rows[i]["Status"].ToString() == "Pending")
                                parameters[5].Value = "0";
                            else if (Documents.Rows[i]["Status"].ToString() == "Uploded")
                                parameters[5].Value = "1";
                            else if (Documents.Rows[i]["Status"].ToString() == "Rejected")
                                parameters[5].Value = "Re";
                            else
                                parameters[5].Value = Documents.Rows[i]["Status"].ToString();
                            parameters[5].Direction = ParameterDirection.Input;

                            parameters[6] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                            // Converted again from the same CustomerDetails cell as slot 0 of the
                            // registration call, so this is the caller's input, not the
                            // procedure's output.
                            parameters[6].Value = Convert.ToInt32(CustomerDetails.Rows[0]["CustRegi"]);
                            parameters[6].Direction = ParameterDirection.Input;

                            //Procedure name qualified with the database in use
                            string spname = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".InsertDocumentsdetails";
                            // Uses the same database.owner qualification as the registration call,
                            // with InsertDocumentsdetails as the procedure.
                            dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spname, parameters);
                        }
                    }
                }
                // Any exception from the column check is swallowed. That leaves ecrWealth empty,
                // so the bank update below still runs.
                try
                {
                    if (CustomerDetails.Columns.Contains("ECRWealth"))
                    {
                        ecrWealth = "ECRWealth";
                    }
                }
                catch { }
                // The bank update runs only when CustomerDetails has no ECRWealth column. When the
                // column is present, the method returns right after the document step.
                if (ecrWealth != "ECRWealth")
                    UpdateMembBankDetaFromBSE(Convert.ToInt32(CustomerDetails.Rows[0]["MembId"]), ecrWealth);
                // Convert.ToString on the int gives the plain number, or "0" when no registration
                // number came back.
                return Convert.ToString(InsertCustRegi);
            }
            catch
            {
                // The bare throw rethrows the caught exception, so callers see the original
                // exception and stack trace unchanged.
                throw;
            }
        }
    }
}
