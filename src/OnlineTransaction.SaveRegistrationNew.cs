/*
 * Saves one online customer registration and its document records through stored procedures, then
 * runs a member bank refresh. SaveRegistrationNew reads only the first row of CustomerDetails and
 * maps its columns into a fixed array of 169 SQL parameters. It runs the registration procedure,
 * and the registration number comes back through the first parameter, which is input-output. Each
 * row of Documents goes to a second procedure, tagged with that number, but only when the number
 * is nonzero. UpdateMembBankDetaFromBSE runs afterwards unless the input has an ECRWealth column,
 * and the method returns the registration number as text.
 */
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
    using Bralerio.Shared.VMGold;

    /// <summary>
    /// The online transaction.
    /// </summary>
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {
        /// <summary>
        /// Returns the registration number as a string, or "0" when the procedure hands back DBNull
        /// or 0. CustomerDetails needs at least one row, because Rows[0] on an empty table throws
        /// IndexOutOfRangeException. It must also carry every column read below without a
        /// Columns.Contains guard, because the string indexer of DataRow throws ArgumentException
        /// for an unknown column. Rows after the first are never read. Documents may be null or
        /// empty, and either way no document is inserted.
        /// </summary>
        public string SaveRegistrationNew(DataTable CustomerDetails, DataTable Documents)
        {
            // One variable serves both procedure calls. It holds the 169-slot registration array
            // until that call returns, then gets a fresh 7-slot array for each document row. The
            // registration output in slot 0 must therefore be read before the document loop
            // replaces the array.
            IDbDataParameter[] parameters = null;
            // Stays 0 unless the registration procedure writes a nonzero value back into
            // @CustRegi. A value of 0 suppresses every document insert and becomes the returned
            // "0".
            int CustRegi = 0;
            string ecrWealth = "";
            try
            {
                // The array has 169 slots, indices 0 to 168, and each is assigned exactly once
                // below. Adding a procedure argument means raising this count and filling the next
                // index. Only slot 0 is read back by position after the call, so @CustRegi must
                // stay at index 0.
                parameters = new IDbDataParameter[169];

                // @CustRegi is InputOutput: the caller's value goes in, for example 0 for a new
                // record, and the procedure's value comes back in the same parameter object.
                // Convert.ToInt32 accepts a number or a numeric string but throws on DBNull or
                // non-numeric text, so this column must hold a value. The fourth constructor
                // argument only names a DataAdapter source column. The value sent is the explicit
                // assignment on the next line, and the size 30 has no effect on an Int parameter.
                parameters[0] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                parameters[0].Value = Convert.ToInt32(CustomerDetails.Rows[0]["CustRegi"]);
                parameters[0].Direction = ParameterDirection.InputOutput;
                // Unguarded columns pass their raw object straight through. A DBNull cell reaches
                // the procedure as SQL NULL, and a string is sent without trimming or validation.
                // The VarChar size, 2 here, is the most SqlClient transmits, so longer text is cut
                // to that length.
                parameters[1] = new SqlParameter("@HoldID", SqlDbType.VarChar, 2, "HoldingType");
                parameters[1].Value = CustomerDetails.Rows[0]["HoldingType"];
                parameters[1].Direction = ParameterDirection.Input;
                parameters[2] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 2, "TaxStatus");
                parameters[2].Value = CustomerDetails.Rows[0]["TaxStatus"];
                parameters[2].Direction = ParameterDirection.Input;
                parameters[3] = new SqlParameter("@OccuCode", SqlDbType.VarChar, 2, "OccuCode");
                parameters[3].Value = CustomerDetails.Rows[0]["OccuCode"];
                parameters[3].Direction = ParameterDirection.Input;
                parameters[4] = new SqlParameter("@Clieapplname1", SqlDbType.VarChar, 70, "PH_FirstName");
                // The first holder's full name is built only when PH_FirstName is non-empty.
                // DBNull.ToString() is the empty string, so a null first name also yields DBNull,
                // even if a middle or last name is present. The parts are joined with single
                // spaces whatever their content, so first "A", middle empty and last "C" give "A
                // C" with two spaces, and that text is sent as is.
                if (CustomerDetails.Rows[0]["PH_FirstName"].ToString() != "")
                    parameters[4].Value = CustomerDetails.Rows[0]["PH_FirstName"].ToString() + " " + CustomerDetails.Rows[0]["PH_MiddleName"].ToString() + " " + CustomerDetails.Rows[0]["PH_LastName"].ToString();
                else
                    parameters[4].Value = DBNull.Value;
                parameters[4].Direction = ParameterDirection.Input;
                // The second holder follows the same rule, but this slot is VarChar(35) against 70
                // for the first holder. A joined second-holder name longer than 35 characters is
                // sent cut to 35.
                parameters[5] = new SqlParameter("@Clieapplname2", SqlDbType.VarChar, 35, "SH_FirstName");
                if (CustomerDetails.Rows[0]["SH_FirstName"].ToString() != "")
                    parameters[5].Value = CustomerDetails.Rows[0]["SH_FirstName"].ToString() + " " + CustomerDetails.Rows[0]["SH_MiddleName"].ToString() + " " + CustomerDetails.Rows[0]["SH_LastName"].ToString();
                else
                    parameters[5].Value = DBNull.Value;
                parameters[5].Direction = ParameterDirection.Input;
                // The third holder has the same empty check and 35-character limit as the second.
                // The separate name parts of both holders go out again in slots 115 to 120.
                parameters[6] = new SqlParameter("@Clieapplname3", SqlDbType.VarChar, 35, "TH_FirstName");
                if (CustomerDetails.Rows[0]["TH_FirstName"].ToString() != "")
                    parameters[6].Value = CustomerDetails.Rows[0]["TH_FirstName"].ToString() + " " + CustomerDetails.Rows[0]["TH_MiddleName"].ToString() + " " + CustomerDetails.Rows[0]["TH_LastName"].ToString();
                else
                    parameters[6].Value = DBNull.Value;
                parameters[6].Direction = ParameterDirection.Input;
                // The date of birth travels as VarChar(10) text, not as a date type. This method
                // does no parsing or format check, so the procedure receives whatever form the
                // column holds.
                parameters[7] = new SqlParameter("@ClieDOB", SqlDbType.VarChar, 10, "PH_DOB");
                parameters[7].Value = CustomerDetails.Rows[0]["PH_DOB"];
                parameters[7].Direction = ParameterDirection.Input;
                parameters[8] = new SqlParameter("@ClieGend", SqlDbType.VarChar, 1, "PH_Gender");
                parameters[8].Value = CustomerDetails.Rows[0]["PH_Gender"];
                parameters[8].Direction = ParameterDirection.Input;
                // Unlike the holder names, the guardian name has no empty check. With all three
                // GUD parts empty the value is two spaces, never DBNull. The guardian's parts are
                // also sent separately in slots 165, 121 and 122, where empty becomes DBNull.
                parameters[9] = new SqlParameter("@ClieFatherHusbend", SqlDbType.VarChar, 35, "GUD_FirstName");
                parameters[9].Value = CustomerDetails.Rows[0]["GUD_FirstName"].ToString() + " " + CustomerDetails.Rows[0]["GUD_MiddleName"].ToString() + " " + CustomerDetails.Rows[0]["GUD_LastName"].ToString();
                parameters[9].Direction = ParameterDirection.Input;
                parameters[10] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10, "PH_PAN");
                parameters[10].Value = CustomerDetails.Rows[0]["PH_PAN"];
                parameters[10].Direction = ParameterDirection.Input;
                // NOMINEE1 and NOMINEERELATION1 fill these two slots. NOMINEERELATION1 is sent
                // again as @Clie1nomiRelaText in slot 65, with room for 100 characters instead of
                // 20.
                parameters[11] = new SqlParameter("@Nominee", SqlDbType.VarChar, 35, "NOMINEE1");
                parameters[11].Value = CustomerDetails.Rows[0]["NOMINEE1"];
                parameters[11].Direction = ParameterDirection.Input;
                parameters[12] = new SqlParameter("@NomineeRela", SqlDbType.VarChar, 20, "NOMINEERELATION1");
                parameters[12].Value = CustomerDetails.Rows[0]["NOMINEERELATION1"];
                parameters[12].Direction = ParameterDirection.Input;
                parameters[13] = new SqlParameter("@GuardianPAN", SqlDbType.VarChar, 10, "GUD_PAN");
                parameters[13].Value = CustomerDetails.Rows[0]["GUD_PAN"];
                parameters[13].Direction = ParameterDirection.Input;
                parameters[14] = new SqlParameter("@DefaTDP", SqlDbType.VarChar, 4, "DefaultDP");
                parameters[14].Value = CustomerDetails.Rows[0]["DefaultDP"];
                parameters[14].Direction = ParameterDirection.Input;
                parameters[15] = new SqlParameter("@CDSLDPID", SqlDbType.VarChar, 8, "CDSLDPID");
                parameters[15].Value = CustomerDetails.Rows[0]["CDSLDPID"];
                parameters[15].Direction = ParameterDirection.Input;
                parameters[16] = new SqlParameter("@CDSLCLTID", SqlDbType.VarChar, 16, "CDSLClientID");
                parameters[16].Value = CustomerDetails.Rows[0]["CDSLClientID"];
                parameters[16].Direction = ParameterDirection.Input;
                // The NSDL parameters read columns spelled NDSLDPID and NDSLClientID, so the input
                // table must use those spellings. @NSDLCLTID is VarChar(8), while @CDSLCLTID is
                // VarChar(16).
                parameters[17] = new SqlParameter("@NSDLDPID", SqlDbType.VarChar, 8, "NDSLDPID");
                parameters[17].Value = CustomerDetails.Rows[0]["NDSLDPID"];
                parameters[17].Direction = ParameterDirection.Input;
                parameters[18] = new SqlParameter("@NSDLCLTID", SqlDbType.VarChar, 8, "NDSLClientID");
                parameters[18].Value = CustomerDetails.Rows[0]["NDSLClientID"];
                parameters[18].Direction = ParameterDirection.Input;

                // @BankName is given no source column; its value still comes from the BankName
                // column. @BankBranch and @BankCity are always sent as empty strings, which SQL
                // receives as '' rather than NULL. Branches for banks 2 to 5 come from the
                // optional columns in slots 105 to 108.
                parameters[19] = new SqlParameter("@BankName", SqlDbType.VarChar, 40);
                parameters[19].Value = CustomerDetails.Rows[0]["BankName"];
                parameters[19].Direction = ParameterDirection.Input;
                parameters[20] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 40);
                parameters[20].Value = "";
                parameters[20].Direction = ParameterDirection.Input;
                parameters[21] = new SqlParameter("@BankCity", SqlDbType.VarChar, 35);
                parameters[21].Value = "";
                parameters[21].Direction = ParameterDirection.Input;
                // Account 1's type, number, MICR and IFSC columns, all with suffix 1, fill slots
                // 22 to 25, and its default flag is slot 73. Accounts 2 to 5 repeat the four-field
                // pattern in slots 74 to 93, each group followed by its own default flag. Bank
                // names 2 to 5 are slots 94 to 97.
                parameters[22] = new SqlParameter("@Acctype", SqlDbType.VarChar, 5, "AC_Type1");
                parameters[22].Value = CustomerDetails.Rows[0]["AC_Type1"];
                parameters[22].Direction = ParameterDirection.Input;
                parameters[23] = new SqlParameter("@AccNo", SqlDbType.VarChar, 18, "AC_No1");
                parameters[23].Value = CustomerDetails.Rows[0]["AC_No1"];
                parameters[23].Direction = ParameterDirection.Input;

                parameters[24] = new SqlParameter("@MCIRNO", SqlDbType.VarChar, 9, "AC_MICRNo1");
                parameters[24].Value = CustomerDetails.Rows[0]["AC_MICRNo1"];
                parameters[24].Direction = ParameterDirection.Input;

                parameters[25] = new SqlParameter("@NEFTCode", SqlDbType.VarChar, 11, "AC_IFSCCode1");

                parameters[25].Value = CustomerDetails.Rows[0]["AC_IFSCCode1"];
                parameters[25].Direction = ParameterDirection.Input;
                parameters[26] = new SqlParameter("@CheqName", SqlDbType.VarChar, 35, "ChequeName");
                parameters[26].Value = CustomerDetails.Rows[0]["ChequeName"];
                parameters[26].Direction = ParameterDirection.Input;
                parameters[27] = new SqlParameter("@ClienAddr1", SqlDbType.VarChar, 40, "Address1");
                parameters[27].Value = CustomerDetails.Rows[0]["Address1"];
                parameters[27].Direction = ParameterDirection.Input;
                parameters[28] = new SqlParameter("@ClienAddr2", SqlDbType.VarChar, 40, "Address2");
                parameters[28].Value = CustomerDetails.Rows[0]["Address2"];
                parameters[28].Direction = ParameterDirection.Input;
                parameters[29] = new SqlParameter("@ClienAddr3", SqlDbType.VarChar, 40, "Address3");
                parameters[29].Value = CustomerDetails.Rows[0]["Address3"];
                parameters[29].Direction = ParameterDirection.Input;
                parameters[30] = new SqlParameter("@ClienCity", SqlDbType.VarChar, 35, "City");
                parameters[30].Value = CustomerDetails.Rows[0]["City"];
                parameters[30].Direction = ParameterDirection.Input;
                // @ClienState is VarChar(2), and @Clie1StateText and @Clie1StateForiText in slots
                // 66 and 67 are always empty strings. Only what the State and F_AddressState
                // columns hold reaches the procedure.
                parameters[31] = new SqlParameter("@ClienState", SqlDbType.VarChar, 2, "State");
                parameters[31].Value = CustomerDetails.Rows[0]["State"];
                parameters[31].Direction = ParameterDirection.Input;
                parameters[32] = new SqlParameter("@PinCode", SqlDbType.VarChar, 6, "PinCode");
                parameters[32].Value = CustomerDetails.Rows[0]["PinCode"];
                parameters[32].Direction = ParameterDirection.Input;
                parameters[33] = new SqlParameter("@Country", SqlDbType.VarChar, 35, "Country");
                parameters[33].Value = CustomerDetails.Rows[0]["Country"];
                parameters[33].Direction = ParameterDirection.Input;
                // The phone, fax and email columns must exist even when unused; a DBNull cell is
                // sent as SQL NULL without error.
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
                // @ClienCommMode and @DivPayMode take their one- and two-character values straight
                // from the table. No mapping or check is applied here.
                parameters[39] = new SqlParameter("@ClienCommMode", SqlDbType.VarChar, 1, "CommunicationMode");
                parameters[39].Value = CustomerDetails.Rows[0]["CommunicationMode"];
                parameters[39].Direction = ParameterDirection.Input;
                parameters[40] = new SqlParameter("@DivPayMode", SqlDbType.VarChar, 2, "DIVPAYMode");
                parameters[40].Value = CustomerDetails.Rows[0]["DIVPAYMode"];
                parameters[40].Direction = ParameterDirection.Input;
                // These are the PANs of the second and third holders. The first holder's PAN is
                // slot 10 and the guardian's is slot 13, each as VarChar(10).
                parameters[41] = new SqlParameter("@PAN2", SqlDbType.VarChar, 10, "SH_PAN");
                parameters[41].Value = CustomerDetails.Rows[0]["SH_PAN"];
                parameters[41].Direction = ParameterDirection.Input;
                parameters[42] = new SqlParameter("@PAN3", SqlDbType.VarChar, 10, "TH_PAN");
                parameters[42].Value = CustomerDetails.Rows[0]["TH_PAN"];
                parameters[42].Direction = ParameterDirection.Input;
                parameters[43] = new SqlParameter("@MAPINNo", SqlDbType.VarChar, 16, "MAPINNo");
                parameters[43].Value = CustomerDetails.Rows[0]["MAPINNo"];
                parameters[43].Direction = ParameterDirection.Input;
                // The foreign address fills slots 44 to 54. @ForiCity is VarChar(15) against 35
                // for the local city, and @ForiCoun allows 200 characters, far wider than the
                // other address fields.
                parameters[44] = new SqlParameter("@ForiAddr1", SqlDbType.VarChar, 40, "F_Address1");
                parameters[44].Value = CustomerDetails.Rows[0]["F_Address1"];
                parameters[44].Direction = ParameterDirection.Input;
                parameters[45] = new SqlParameter("@ForiAddr2", SqlDbType.VarChar, 40, "F_Address2");
                parameters[45].Value = CustomerDetails.Rows[0]["F_Address2"];
                parameters[45].Direction = ParameterDirection.Input;
                parameters[46] = new SqlParameter("@ForiAddr3", SqlDbType.VarChar, 40, "F_Address3");
                parameters[46].Value = CustomerDetails.Rows[0]["F_Address3"];
                parameters[46].Direction = ParameterDirection.Input;
                parameters[47] = new SqlParameter("@ForiCity", SqlDbType.VarChar, 15, "F_AddressCity");
                parameters[47].Value = CustomerDetails.Rows[0]["F_AddressCity"];
                parameters[47].Direction = ParameterDirection.Input;
                parameters[48] = new SqlParameter("@ForiPINCode", SqlDbType.VarChar, 10, "F_AddressPincode");
                parameters[48].Value = CustomerDetails.Rows[0]["F_AddressPincode"];
                parameters[48].Direction = ParameterDirection.Input;

                parameters[49] = new SqlParameter("@ForiState", SqlDbType.VarChar, 35, "F_AddressState");
                parameters[49].Value = CustomerDetails.Rows[0]["F_AddressState"];
                parameters[49].Direction = ParameterDirection.Input;


                parameters[50] = new SqlParameter("@ForiCoun", SqlDbType.VarChar, 200, "F_AddressCountry");
                parameters[50].Value = CustomerDetails.Rows[0]["F_AddressCountry"];
                parameters[50].Direction = ParameterDirection.Input;

                parameters[51] = new SqlParameter("@ForiResiPhone", SqlDbType.VarChar, 15, "F_AddressResiPhone");
                parameters[51].Value = CustomerDetails.Rows[0]["F_AddressResiPhone"];
                parameters[51].Direction = ParameterDirection.Input;
                parameters[52] = new SqlParameter("@ForiresiFax", SqlDbType.VarChar, 15, "F_AddressFax");
                parameters[52].Value = CustomerDetails.Rows[0]["F_AddressFax"];
                parameters[52].Direction = ParameterDirection.Input;

                parameters[53] = new SqlParameter("@ForiOffiPhone", SqlDbType.VarChar, 15, "F_AddressOffPhone");
                parameters[53].Value = CustomerDetails.Rows[0]["F_AddressOffPhone"];
                parameters[53].Direction = ParameterDirection.Input;

                // @ForiOfficeFax reads F_AddressFax, the same column as @ForiresiFax in slot 52,
                // so both parameters always carry the same value.
                parameters[54] = new SqlParameter("@ForiOfficeFax", SqlDbType.VarChar, 15, "F_AddressFax");
                parameters[54].Value = CustomerDetails.Rows[0]["F_AddressFax"];
                parameters[54].Direction = ParameterDirection.Input;
                parameters[55] = new SqlParameter("@Mobil", SqlDbType.VarChar, 10, "CM_MOBILE");
                parameters[55].Value = CustomerDetails.Rows[0]["CM_MOBILE"];
                parameters[55].Direction = ParameterDirection.Input;
                parameters[56] = new SqlParameter("@MembId", SqlDbType.VarChar, 10, "MembId");
                parameters[56].Value = CustomerDetails.Rows[0]["MembId"];
                parameters[56].Direction = ParameterDirection.Input;
                // IFAID is converted to int before any procedure runs. A DBNull or non-numeric
                // IFAID therefore throws while the parameters are still being built, and nothing
                // is saved.
                parameters[57] = new SqlParameter("@IFAID", SqlDbType.Int, 10, "IFAID");
                parameters[57].Value = Convert.ToInt32(CustomerDetails.Rows[0]["IFAID"]);
                parameters[57].Direction = ParameterDirection.Input;
                // @CreaBy and @ModiBy are fixed at 0 for every registration saved through this
                // method. No column of CustomerDetails affects them.
                parameters[58] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                parameters[58].Value = 0;
                parameters[58].Direction = ParameterDirection.Input;
                parameters[59] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                parameters[59].Value = 0;
                parameters[59].Direction = ParameterDirection.Input;

                // Bit parameters take the column value without conversion, and their size argument
                // has no effect. @IsKYCDone reads IsKYC, and @Clie2KYC and @Clie3KYC read
                // same-named columns.
                parameters[60] = new SqlParameter("@IsKYCDone", SqlDbType.Bit, 2, "IsKYC");
                parameters[60].Value = CustomerDetails.Rows[0]["IsKYC"];
                parameters[60].Direction = ParameterDirection.Input;
                // @DBName gets the same dataLibrary.DBInUse value that qualifies both procedure
                // names below. The procedure is thus told the name of the database it runs in.
                parameters[61] = new SqlParameter("@DBName", SqlDbType.VarChar, 10);
                parameters[61].Value = dataLibrary.DBInUse;
                parameters[61].Direction = ParameterDirection.Input;
                // @OccuName is always an empty string; only OccuCode in slot 3 comes from the
                // table.
                parameters[62] = new SqlParameter("@OccuName", SqlDbType.VarChar, 100);
                parameters[62].Value = "";
                parameters[62].Direction = ParameterDirection.Input;
                // The second and third holders' birth dates are VarChar(100), while the first
                // holder's @ClieDOB is VarChar(10).
                parameters[63] = new SqlParameter("@ClieDOB2", SqlDbType.VarChar, 100);
                parameters[63].Value = CustomerDetails.Rows[0]["SH_DOB"];
                parameters[63].Direction = ParameterDirection.Input;
                parameters[64] = new SqlParameter("@ClieDOB3", SqlDbType.VarChar, 100);
                parameters[64].Value = CustomerDetails.Rows[0]["TH_DOB"];
                parameters[64].Direction = ParameterDirection.Input;
                parameters[65] = new SqlParameter("@Clie1nomiRelaText", SqlDbType.VarChar, 100);
                parameters[65].Value = CustomerDetails.Rows[0]["NOMINEERELATION1"];
                parameters[65].Direction = ParameterDirection.Input;
                parameters[66] = new SqlParameter("@Clie1StateText", SqlDbType.VarChar, 100);
                parameters[66].Value = "";
                parameters[66].Direction = ParameterDirection.Input;
                parameters[67] = new SqlParameter("@Clie1StateForiText", SqlDbType.VarChar, 100);
                parameters[67].Value = "";
                parameters[67].Direction = ParameterDirection.Input;
                // Slots 68 to 73 give no source column name, but each value still comes from the
                // named column of row 0. Note that @BSEClieCode reads ClientCode and
                // @IsFromOtherGroup reads IsOtherGroup.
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
                parameters[71].Value = CustomerDetails.Rows[0]["ClientCode"];

                parameters[71].Direction = ParameterDirection.Input;

                parameters[72] = new SqlParameter("@IsFromOtherGroup", SqlDbType.Bit, 1);
                parameters[72].Value = CustomerDetails.Rows[0]["IsOtherGroup"];
                parameters[72].Direction = ParameterDirection.Input;

                parameters[73] = new SqlParameter("@BankDefault", SqlDbType.Bit, 1);
                parameters[73].Value = CustomerDetails.Rows[0]["AC_DefaultFlag1"];
                parameters[73].Direction = ParameterDirection.Input;

                parameters[74] = new SqlParameter("@Acctype2", SqlDbType.VarChar, 5, "AC_Type2");
                parameters[74].Value = CustomerDetails.Rows[0]["AC_Type2"];
                parameters[74].Direction = ParameterDirection.Input;

                parameters[75] = new SqlParameter("@AccNo2", SqlDbType.VarChar, 18, "AC_No2");
                parameters[75].Value = CustomerDetails.Rows[0]["AC_No2"];
                parameters[75].Direction = ParameterDirection.Input;

                parameters[76] = new SqlParameter("@MCIRNO2", SqlDbType.VarChar, 9, "AC_MICRNo2");
                parameters[76].Value = CustomerDetails.Rows[0]["AC_MICRNo2"];
                parameters[76].Direction = ParameterDirection.Input;

                parameters[77] = new SqlParameter("@NEFTCode2", SqlDbType.VarChar, 11, "AC_IFSCCode2");

                parameters[77].Value = CustomerDetails.Rows[0]["AC_IFSCCode2"];
                parameters[77].Direction = ParameterDirection.Input;

                parameters[78] = new SqlParameter("@Bank2Default", SqlDbType.Bit, 1);
                parameters[78].Value = CustomerDetails.Rows[0]["AC_DefaultFlag2"];
                parameters[78].Direction = ParameterDirection.Input;

                parameters[79] = new SqlParameter("@Acctype3", SqlDbType.VarChar, 5, "AC_Type3");
                parameters[79].Value = CustomerDetails.Rows[0]["AC_Type3"];
                parameters[79].Direction = ParameterDirection.Input;

                parameters[80] = new SqlParameter("@AccNo3", SqlDbType.VarChar, 18, "AC_No3");
                parameters[80].Value = CustomerDetails.Rows[0]["AC_No3"];
                parameters[80].Direction = ParameterDirection.Input;

                parameters[81] = new SqlParameter("@MCIRNO3", SqlDbType.VarChar, 9, "AC_MICRNo3");
                parameters[81].Value = CustomerDetails.Rows[0]["AC_MICRNo3"];
                parameters[81].Direction = ParameterDirection.Input;

                parameters[82] = new SqlParameter("@NEFTCode3", SqlDbType.VarChar, 11, "AC_IFSCCode3");
                parameters[82].Value = CustomerDetails.Rows[0]["AC_IFSCCode3"];
                parameters[82].Direction = ParameterDirection.Input;

                parameters[83] = new SqlParameter("@Bank3Default", SqlDbType.Bit, 1);
                parameters[83].Value = CustomerDetails.Rows[0]["AC_DefaultFlag3"];
                parameters[83].Direction = ParameterDirection.Input;

                parameters[84] = new SqlParameter("@Acctype4", SqlDbType.VarChar, 5, "AC_Type4");
                parameters[84].Value = CustomerDetails.Rows[0]["AC_Type4"];
                parameters[84].Direction = ParameterDirection.Input;

                parameters[85] = new SqlParameter("@AccNo4", SqlDbType.VarChar, 18, "AC_No4");
                parameters[85].Value = CustomerDetails.Rows[0]["AC_No4"];
                parameters[85].Direction = ParameterDirection.Input;

                parameters[86] = new SqlParameter("@MCIRNO4", SqlDbType.VarChar, 9, "AC_MICRNo4");
                parameters[86].Value = CustomerDetails.Rows[0]["AC_MICRNo4"];
                parameters[86].Direction = ParameterDirection.Input;

                parameters[87] = new SqlParameter("@NEFTCode4", SqlDbType.VarChar, 11, "AC_IFSCCode4");
                parameters[87].Value = CustomerDetails.Rows[0]["AC_IFSCCode4"];
                parameters[87].Direction = ParameterDirection.Input;

                parameters[88] = new SqlParameter("@Bank4Default", SqlDbType.Bit, 1);
                parameters[88].Value = CustomerDetails.Rows[0]["AC_DefaultFlag4"];
                parameters[88].Direction = ParameterDirection.Input;

                parameters[89] = new SqlParameter("@Acctype5", SqlDbType.VarChar, 5, "AC_Type5");
                parameters[89].Value = CustomerDetails.Rows[0]["AC_Type5"];
                parameters[89].Direction = ParameterDirection.Input;

                parameters[90] = new SqlParameter("@AccNo5", SqlDbType.VarChar, 18, "AC_No5");
                parameters[90].Value = CustomerDetails.Rows[0]["AC_No5"];
                parameters[90].Direction = ParameterDirection.Input;

                parameters[91] = new SqlParameter("@MCIRNO5", SqlDbType.VarChar, 9, "AC_MICRNo5");
                parameters[91].Value = CustomerDetails.Rows[0]["AC_MICRNo5"];
                parameters[91].Direction = ParameterDirection.Input;

                parameters[92] = new SqlParameter("@NEFTCode5", SqlDbType.VarChar, 11, "AC_IFSCCode5");
                parameters[92].Value = CustomerDetails.Rows[0]["AC_IFSCCode5"];
                parameters[92].Direction = ParameterDirection.Input;

                parameters[93] = new SqlParameter("@Bank5Default", SqlDbType.Bit, 1);
                parameters[93].Value = CustomerDetails.Rows[0]["AC_DefaultFlag5"];
                parameters[93].Direction = ParameterDirection.Input;

                parameters[94] = new SqlParameter("@BankName2", SqlDbType.VarChar, 40, "BankName2");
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

                parameters[98] = new SqlParameter("@ClieType", SqlDbType.VarChar, 2, "ClientType");
                parameters[98].Value = CustomerDetails.Rows[0]["ClientType"];
                parameters[98].Direction = ParameterDirection.Input;

                // Member ids and guardian names and PANs for the second and third holders pass
                // through without empty checks. An empty string is sent as '' and DBNull as NULL.
                parameters[99] = new SqlParameter("@Appl2MembID", SqlDbType.VarChar, 20, "Appl2MembID");
                parameters[99].Value = CustomerDetails.Rows[0]["Appl2MembID"];
                parameters[99].Direction = ParameterDirection.Input;

                parameters[100] = new SqlParameter("@Appl3MembID", SqlDbType.VarChar, 20, "Appl3MembID");
                parameters[100].Value = CustomerDetails.Rows[0]["Appl3MembID"];
                parameters[100].Direction = ParameterDirection.Input;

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

                // Slots 105 to 111 are the only parameters guarded by Columns.Contains. When the
                // column is missing, the procedure gets DBNull, so callers may leave out the
                // branch and signature columns. A column that exists but holds DBNull gives the
                // same result. Here Direction is set before Value, and the order of these two
                // property assignments does not matter.
                parameters[105] = new SqlParameter("@BankBranch2", SqlDbType.VarChar, 50, "BankBranch2");
                parameters[105].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch2"))
                    parameters[105].Value = CustomerDetails.Rows[0]["BankBranch2"];
                else
                    parameters[105].Value = DBNull.Value;


                parameters[106] = new SqlParameter("@BankBranch3", SqlDbType.VarChar, 50, "BankBranch3");
                parameters[106].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch3"))
                    parameters[106].Value = CustomerDetails.Rows[0]["BankBranch3"];
                else
                    parameters[106].Value = DBNull.Value;

                parameters[107] = new SqlParameter("@BankBranch4", SqlDbType.VarChar, 50, "BankBranch4");
                parameters[107].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch4"))
                    parameters[107].Value = CustomerDetails.Rows[0]["BankBranch4"];
                else
                    parameters[107].Value = DBNull.Value;

                parameters[108] = new SqlParameter("@BankBranch5", SqlDbType.VarChar, 50, "BankBranch5");
                parameters[108].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("BankBranch5"))
                    parameters[108].Value = CustomerDetails.Rows[0]["BankBranch5"];
                else
                    parameters[108].Value = DBNull.Value;

                // The signature slots use SqlDbType.Text with no size set, so SqlClient takes the
                // size from the value, and no character limit applies here.
                parameters[109] = new SqlParameter("@ClieAppl1Sign", SqlDbType.Text);
                parameters[109].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl1Sign"))
                    parameters[109].Value = CustomerDetails.Rows[0]["ClieAppl1Sign"];
                else
                    parameters[109].Value = DBNull.Value;

                parameters[110] = new SqlParameter("@ClieAppl2Sign", SqlDbType.Text);
                parameters[110].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl2Sign"))
                    parameters[110].Value = CustomerDetails.Rows[0]["ClieAppl2Sign"];
                else
                    parameters[110].Value = DBNull.Value;

                parameters[111] = new SqlParameter("@ClieAppl3Sign", SqlDbType.Text);
                parameters[111].Direction = ParameterDirection.Input;
                if (CustomerDetails.Columns.Contains("ClieAppl3Sign"))
                    parameters[111].Value = CustomerDetails.Rows[0]["ClieAppl3Sign"];
                else
                    parameters[111].Value = DBNull.Value;

                // The first holder's name parts go out as raw values with no empty check. The
                // second and third holders' parts are handled differently: an empty string there
                // becomes DBNull. An empty PH_MiddleName is therefore sent as '', while an empty
                // SH_MiddleName is sent as NULL.
                parameters[112] = new SqlParameter("@PH_FirstName", SqlDbType.VarChar, 50, "PH_FirstName");
                parameters[112].Value = CustomerDetails.Rows[0]["PH_FirstName"];
                parameters[112].Direction = ParameterDirection.Input;
                parameters[113] = new SqlParameter("@PH_MiddleName", SqlDbType.VarChar, 50, "PH_MiddleName");
                parameters[113].Value = CustomerDetails.Rows[0]["PH_MiddleName"];
                parameters[113].Direction = ParameterDirection.Input;
                parameters[114] = new SqlParameter("@PH_LastName", SqlDbType.VarChar, 50, "PH_LastName");
                parameters[114].Value = CustomerDetails.Rows[0]["PH_LastName"];
                parameters[114].Direction = ParameterDirection.Input;

                // For the second holder's parts, a value whose ToString() is empty (an empty
                // string or DBNull) becomes DBNull, and any other value passes through unchanged.
                // The same rule covers the third holder's parts, plus the guardian's middle name,
                // last name, birth date and, in slot 165, first name.
                parameters[115] = new SqlParameter("@SH_FirstName", SqlDbType.VarChar, 70, "SH_FirstName");
                if (CustomerDetails.Rows[0]["SH_FirstName"].ToString() != "")
                    parameters[115].Value = CustomerDetails.Rows[0]["SH_FirstName"];
                else
                    parameters[115].Value = DBNull.Value;
                parameters[115].Direction = ParameterDirection.Input;
                parameters[116] = new SqlParameter("@SH_MiddleName", SqlDbType.VarChar, 70, "SH_MiddleName");
                if (CustomerDetails.Rows[0]["SH_MiddleName"].ToString() != "")
                    parameters[116].Value = CustomerDetails.Rows[0]["SH_MiddleName"];
                else
                    parameters[116].Value = DBNull.Value;
                parameters[116].Direction = ParameterDirection.Input;
                parameters[117] = new SqlParameter("@SH_LastName", SqlDbType.VarChar, 70, "SH_LastName");
                if (CustomerDetails.Rows[0]["SH_LastName"].ToString() != "")
                    parameters[117].Value = CustomerDetails.Rows[0]["SH_LastName"];
                else
                    parameters[117].Value = DBNull.Value;
                parameters[117].Direction = ParameterDirection.Input;

                parameters[118] = new SqlParameter("@TH_FirstName", SqlDbType.VarChar, 70, "TH_FirstName");
                if (CustomerDetails.Rows[0]["TH_FirstName"].ToString() != "")
                    parameters[118].Value = CustomerDetails.Rows[0]["TH_FirstName"];
                else
                    parameters[118].Value = DBNull.Value;
                parameters[118].Direction = ParameterDirection.Input;
                parameters[119] = new SqlParameter("@TH_MiddleName", SqlDbType.VarChar, 70, "TH_MiddleName");
                if (CustomerDetails.Rows[0]["TH_MiddleName"].ToString() != "")
                    parameters[119].Value = CustomerDetails.Rows[0]["TH_MiddleName"];
                else
                    parameters[119].Value = DBNull.Value;
                parameters[119].Direction = ParameterDirection.Input;
                parameters[120] = new SqlParameter("@TH_LastName", SqlDbType.VarChar, 70, "TH_LastName");
                if (CustomerDetails.Rows[0]["TH_LastName"].ToString() != "")
                    parameters[120].Value = CustomerDetails.Rows[0]["TH_LastName"];
                else
                    parameters[120].Value = DBNull.Value;
                parameters[120].Direction = ParameterDirection.Input;

                parameters[121] = new SqlParameter("@GUD_MiddleName", SqlDbType.VarChar, 70, "GUD_MiddleName");
                if (CustomerDetails.Rows[0]["GUD_MiddleName"].ToString() != "")
                    parameters[121].Value = CustomerDetails.Rows[0]["GUD_MiddleName"];
                else
                    parameters[121].Value = DBNull.Value;
                parameters[121].Direction = ParameterDirection.Input;

                parameters[122] = new SqlParameter("@GUD_LastName", SqlDbType.VarChar, 70, "GUD_LastName");

                if (CustomerDetails.Rows[0]["GUD_LastName"].ToString() != "")
                    parameters[122].Value = CustomerDetails.Rows[0]["GUD_LastName"];
                else
                    parameters[122].Value = DBNull.Value;
                parameters[122].Direction = ParameterDirection.Input;

                // @GUD_DOB is VarChar(70), and an empty guardian birth date becomes DBNull. This
                // differs from the holders' birth dates, which are sent as they are.
                parameters[123] = new SqlParameter("@GUD_DOB", SqlDbType.VarChar, 70, "GUD_DOB");

                if (CustomerDetails.Rows[0]["GUD_DOB"].ToString() != "")
                    parameters[123].Value = CustomerDetails.Rows[0]["GUD_DOB"];
                else
                    parameters[123].Value = DBNull.Value;
                parameters[123].Direction = ParameterDirection.Input;

                // The PAN exemption flags and exemption categories for the three holders and the
                // guardian are passed through raw as VarChar(50), with no empty-to-DBNull rule.
                parameters[124] = new SqlParameter("@PH_PAN_Exempt", SqlDbType.VarChar, 50, "PH_PAN_Exempt");
                parameters[124].Value = CustomerDetails.Rows[0]["PH_PAN_Exempt"];
                parameters[124].Direction = ParameterDirection.Input;

                parameters[125] = new SqlParameter("@SH_PAN_Exempt", SqlDbType.VarChar, 50, "SH_PAN_Exempt");
                parameters[125].Value = CustomerDetails.Rows[0]["SH_PAN_Exempt"];
                parameters[125].Direction = ParameterDirection.Input;

                parameters[126] = new SqlParameter("@TH_PAN_Exempt", SqlDbType.VarChar, 50, "TH_PAN_Exempt");
                parameters[126].Value = CustomerDetails.Rows[0]["TH_PAN_Exempt"];
                parameters[126].Direction = ParameterDirection.Input;

                parameters[127] = new SqlParameter("@GUD_PAN_Exempt", SqlDbType.VarChar, 50, "GUD_PAN_Exempt");
                parameters[127].Value = CustomerDetails.Rows[0]["GUD_PAN_Exempt"];
                parameters[127].Direction = ParameterDirection.Input;

                parameters[128] = new SqlParameter("@PH_PAN_ExemptCate", SqlDbType.VarChar, 50, "PH_PAN_ExemptCate");
                parameters[128].Value = CustomerDetails.Rows[0]["PH_PAN_ExemptCate"];
                parameters[128].Direction = ParameterDirection.Input;

                parameters[129] = new SqlParameter("@SH_PAN_ExemptCate", SqlDbType.VarChar, 50, "SH_PAN_ExemptCate");
                parameters[129].Value = CustomerDetails.Rows[0]["SH_PAN_ExemptCate"];
                parameters[129].Direction = ParameterDirection.Input;

                parameters[130] = new SqlParameter("@TH_PAN_ExemptCate", SqlDbType.VarChar, 50, "TH_PAN_ExemptCate");
                parameters[130].Value = CustomerDetails.Rows[0]["TH_PAN_ExemptCate"];
                parameters[130].Direction = ParameterDirection.Input;

                parameters[131] = new SqlParameter("@GUD_PAN_ExemptCate", SqlDbType.VarChar, 50, "GUD_PAN_ExemptCate");
                parameters[131].Value = CustomerDetails.Rows[0]["GUD_PAN_ExemptCate"];
                parameters[131].Direction = ParameterDirection.Input;

                parameters[132] = new SqlParameter("@PMS", SqlDbType.VarChar, 50, "PMS");
                parameters[132].Value = CustomerDetails.Rows[0]["PMS"];
                parameters[132].Direction = ParameterDirection.Input;

                // Each of the three nominees has a name, relation, date of birth, minor flag and
                // guardian. Nominee 1's name and relation are in slots 11 and 12, and nominees 2
                // and 3 are in slots 136 to 145. All of these values are passed as given.
                parameters[133] = new SqlParameter("@NOMINEEMinorFlag1", SqlDbType.VarChar, 50, "NOMINEEMinorFlag1");
                parameters[133].Value = CustomerDetails.Rows[0]["NOMINEEMinorFlag1"];
                parameters[133].Direction = ParameterDirection.Input;

                parameters[134] = new SqlParameter("@NOMINEEDOB1", SqlDbType.VarChar, 50, "NOMINEEDOB1");
                parameters[134].Value = CustomerDetails.Rows[0]["NOMINEEDOB1"];
                parameters[134].Direction = ParameterDirection.Input;

                parameters[135] = new SqlParameter("@NOMINEEGuardian1", SqlDbType.VarChar, 50, "NOMINEEGuardian1");
                parameters[135].Value = CustomerDetails.Rows[0]["NOMINEEGuardian1"];
                parameters[135].Direction = ParameterDirection.Input;

                parameters[136] = new SqlParameter("@NOMINEE2", SqlDbType.VarChar, 50, "NOMINEE2");
                parameters[136].Value = CustomerDetails.Rows[0]["NOMINEE2"];
                parameters[136].Direction = ParameterDirection.Input;

                parameters[137] = new SqlParameter("@NOMINEERELATION2", SqlDbType.VarChar, 50, "NOMINEERELATION2");
                parameters[137].Value = CustomerDetails.Rows[0]["NOMINEERELATION2"];
                parameters[137].Direction = ParameterDirection.Input;

                parameters[138] = new SqlParameter("@NOMINEEDOB2", SqlDbType.VarChar, 50, "NOMINEEDOB2");
                parameters[138].Value = CustomerDetails.Rows[0]["NOMINEEDOB2"];
                parameters[138].Direction = ParameterDirection.Input;

                parameters[139] = new SqlParameter("@NOMINEEMinorFlag2", SqlDbType.VarChar, 50, "NOMINEEMinorFlag2");
                parameters[139].Value = CustomerDetails.Rows[0]["NOMINEEMinorFlag2"];
                parameters[139].Direction = ParameterDirection.Input;

                parameters[140] = new SqlParameter("@NOMINEEGuardian2", SqlDbType.VarChar, 50, "NOMINEEGuardian2");
                parameters[140].Value = CustomerDetails.Rows[0]["NOMINEEGuardian2"];
                parameters[140].Direction = ParameterDirection.Input;

                parameters[141] = new SqlParameter("@NOMINEE3", SqlDbType.VarChar, 50, "NOMINEE3");
                parameters[141].Value = CustomerDetails.Rows[0]["NOMINEE3"];
                parameters[141].Direction = ParameterDirection.Input;

                parameters[142] = new SqlParameter("@NOMINEERELATION3", SqlDbType.VarChar, 50, "NOMINEERELATION3");
                parameters[142].Value = CustomerDetails.Rows[0]["NOMINEERELATION3"];
                parameters[142].Direction = ParameterDirection.Input;

                parameters[143] = new SqlParameter("@NOMINEEDOB3", SqlDbType.VarChar, 50, "NOMINEEDOB3");
                parameters[143].Value = CustomerDetails.Rows[0]["NOMINEEDOB3"];
                parameters[143].Direction = ParameterDirection.Input;

                parameters[144] = new SqlParameter("@NOMINEEMinorFlag3", SqlDbType.VarChar, 50, "NOMINEEMinorFlag3");
                parameters[144].Value = CustomerDetails.Rows[0]["NOMINEEMinorFlag3"];
                parameters[144].Direction = ParameterDirection.Input;

                parameters[145] = new SqlParameter("@NOMINEEGuardian3", SqlDbType.VarChar, 50, "NOMINEEGuardian3");
                parameters[145].Value = CustomerDetails.Rows[0]["NOMINEEGuardian3"];
                parameters[145].Direction = ParameterDirection.Input;

                // KYC type and number columns use PH, SH and TH for the holders and GD for the
                // guardian. The KRA exemption column uses GH for the guardian instead. Each name
                // must match the table exactly, or the indexer throws.
                parameters[146] = new SqlParameter("@PH_KYCType", SqlDbType.VarChar, 50, "PH_KYCType");
                parameters[146].Value = CustomerDetails.Rows[0]["PH_KYCType"];
                parameters[146].Direction = ParameterDirection.Input;

                parameters[147] = new SqlParameter("@SH_KYCType", SqlDbType.VarChar, 50, "SH_KYCType");
                parameters[147].Value = CustomerDetails.Rows[0]["SH_KYCType"];
                parameters[147].Direction = ParameterDirection.Input;

                parameters[148] = new SqlParameter("@TH_KYCType", SqlDbType.VarChar, 50, "TH_KYCType");
                parameters[148].Value = CustomerDetails.Rows[0]["TH_KYCType"];
                parameters[148].Direction = ParameterDirection.Input;

                parameters[149] = new SqlParameter("@PH_KRAExempNO", SqlDbType.VarChar, 50, "PH_KRAExempNO");
                parameters[149].Value = CustomerDetails.Rows[0]["PH_KRAExempNO"];
                parameters[149].Direction = ParameterDirection.Input;

                parameters[150] = new SqlParameter("@SH_KRAExempNO", SqlDbType.VarChar, 50, "SH_KRAExempNO");
                parameters[150].Value = CustomerDetails.Rows[0]["SH_KRAExempNO"];
                parameters[150].Direction = ParameterDirection.Input;

                parameters[151] = new SqlParameter("@TH_KRAExempNO", SqlDbType.VarChar, 50, "TH_KRAExempNO");
                parameters[151].Value = CustomerDetails.Rows[0]["TH_KRAExempNO"];
                parameters[151].Direction = ParameterDirection.Input;

                parameters[152] = new SqlParameter("@GH_KRAExempNO", SqlDbType.VarChar, 50, "GH_KRAExempNO");
                parameters[152].Value = CustomerDetails.Rows[0]["GH_KRAExempNO"];
                parameters[152].Direction = ParameterDirection.Input;

                parameters[153] = new SqlParameter("@AadhaarUpdated", SqlDbType.VarChar, 50, "AadhaarUpdated");
                parameters[153].Value = CustomerDetails.Rows[0]["AadhaarUpdated"];
                parameters[153].Direction = ParameterDirection.Input;

                parameters[154] = new SqlParameter("@LEI_No", SqlDbType.VarChar, 50, "LEI_No");
                parameters[154].Value = CustomerDetails.Rows[0]["LEI_No"];
                parameters[154].Direction = ParameterDirection.Input;

                parameters[155] = new SqlParameter("@LEIValidity", SqlDbType.VarChar, 50, "LEIValidity");
                parameters[155].Value = CustomerDetails.Rows[0]["LEIValidity"];
                parameters[155].Direction = ParameterDirection.Input;

                // These are Decimal parameters with no precision or scale set, so SqlClient infers
                // both from each value. The size 50 has no effect on Decimal. The column value
                // passes through unconverted.
                parameters[156] = new SqlParameter("@NOMINEEPerc1", SqlDbType.Decimal, 50, "NOMINEEPerc1");
                parameters[156].Value = CustomerDetails.Rows[0]["NOMINEEPerc1"];
                parameters[156].Direction = ParameterDirection.Input;

                parameters[157] = new SqlParameter("@NOMINEEPerc2", SqlDbType.Decimal, 50, "NOMINEEPerc2");
                parameters[157].Value = CustomerDetails.Rows[0]["NOMINEEPerc2"];
                parameters[157].Direction = ParameterDirection.Input;

                parameters[158] = new SqlParameter("@NOMINEEPerc3", SqlDbType.Decimal, 50, "NOMINEEPerc3");
                parameters[158].Value = CustomerDetails.Rows[0]["NOMINEEPerc3"];
                parameters[158].Direction = ParameterDirection.Input;

                parameters[159] = new SqlParameter("@GD_KYCType", SqlDbType.VarChar, 50, "GD_KYCType");
                parameters[159].Value = CustomerDetails.Rows[0]["GD_KYCType"];
                parameters[159].Direction = ParameterDirection.Input;

                parameters[160] = new SqlParameter("@PH_KYCNo", SqlDbType.VarChar, 50, "PH_KYCNo");
                parameters[160].Value = CustomerDetails.Rows[0]["PH_KYCNo"];
                parameters[160].Direction = ParameterDirection.Input;

                parameters[161] = new SqlParameter("@SH_KYCNo", SqlDbType.VarChar, 50, "SH_KYCNo");
                parameters[161].Value = CustomerDetails.Rows[0]["SH_KYCNo"];
                parameters[161].Direction = ParameterDirection.Input;

                parameters[162] = new SqlParameter("@TH_KYCNo", SqlDbType.VarChar, 50, "TH_KYCNo");
                parameters[162].Value = CustomerDetails.Rows[0]["TH_KYCNo"];
                parameters[162].Direction = ParameterDirection.Input;

                parameters[163] = new SqlParameter("@GD_KYCNo", SqlDbType.VarChar, 50, "GD_KYCNo");
                parameters[163].Value = CustomerDetails.Rows[0]["GD_KYCNo"];
                parameters[163].Direction = ParameterDirection.Input;

                // @CMPB_idno reads the column CMBPID. The parameter and column are spelled
                // differently, so search for both spellings when tracing this value.
                parameters[164] = new SqlParameter("@CMPB_idno", SqlDbType.VarChar, 50, "CMBPID");
                parameters[164].Value = CustomerDetails.Rows[0]["CMBPID"];
                parameters[164].Direction = ParameterDirection.Input;

                parameters[165] = new SqlParameter("@GUD_FirstName", SqlDbType.VarChar, 70, "GUD_FirstName");
                if (CustomerDetails.Rows[0]["GUD_FirstName"].ToString() != "")
                    parameters[165].Value = CustomerDetails.Rows[0]["GUD_FirstName"];
                else
                    parameters[165].Value = DBNull.Value;
                parameters[165].Direction = ParameterDirection.Input;

                parameters[166] = new SqlParameter("@newucc", SqlDbType.VarChar, 50, "NewUcc");
                parameters[166].Value = CustomerDetails.Rows[0]["NewUcc"];
                parameters[166].Direction = ParameterDirection.Input;

                // @Filler1 and @Filler2 carry the MobileNoDeclaration and EmailDeclaration
                // columns. Their source-column names, Filler1 and Filler2, are never read. Each
                // value is capped at two characters.
                parameters[167] = new SqlParameter("@Filler1", SqlDbType.VarChar, 2, "Filler1");
                parameters[167].Value = CustomerDetails.Rows[0]["MobileNoDeclaration"];
                parameters[167].Direction = ParameterDirection.Input;

                parameters[168] = new SqlParameter("@Filler2", SqlDbType.VarChar, 2, "Filler2");
                parameters[168].Value = CustomerDetails.Rows[0]["EmailDeclaration"];
                parameters[168].Direction = ParameterDirection.Input;
                // The procedure is addressed by a three-part name: database, owner, procedure. For
                // example, DBInUse "X" and owner "dbo" give "X.dbo.InsertCustdetailsNew".
                string spName = this.dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".InsertCustdetailsNew";
                // All 169 parameters go to the registration procedure in a single call. If this
                // call throws, everything below is skipped, including the document inserts and the
                // bank refresh, and the exception reaches the caller.
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                // The output is read back from the same parameter object that was passed in.
                // DBNull and 0 both leave CustRegi at 0, and any other value, say 1045, becomes
                // CustRegi. The inner Convert.ToInt32 also accepts a numeric string.
                if (parameters[0].Value != DBNull.Value)
                    if (Convert.ToInt32(parameters[0].Value) != 0)
                    {
                        CustRegi = Convert.ToInt32(parameters[0].Value);
                    }

                // Documents are written only against a nonzero registration number. With CustRegi
                // at 0, none of the Documents rows are sent, whatever they contain.
                if (CustRegi != 0)
                {
                    if (Documents != null)
                    {
                        // Each document row gets its own procedure call, in table order, and
                        // nothing in this method groups the calls into a transaction. If row 3
                        // throws, the registration and rows 0 to 2 have already been sent, and the
                        // exception goes to the caller.
                        for (int i = 0; i < Documents.Rows.Count; i++)
                        {
                            parameters = new IDbDataParameter[7];
                            parameters[0] = new SqlParameter("@CustRegiDocuID", SqlDbType.Int, 30, "CustRegiDocuID");
                            // The document's own id comes from the id column, converted to int.
                            // DBNull or non-numeric text throws here and stops the loop.
                            parameters[0].Value = Convert.ToInt32(Documents.Rows[i]["id"]);
                            parameters[0].Direction = ParameterDirection.Input;
                            parameters[1] = new SqlParameter("@CustRegiID", SqlDbType.Int, 30, "CustRegiID");
                            // @CustRegiID is the number the registration procedure returned.
                            // @CustRegi in slot 6 is the caller's original input, read again from
                            // CustomerDetails. Example: a new record sent with 0 and assigned 1045
                            // sends each document with @CustRegiID 1045 and @CustRegi 0. If an
                            // input of 1045 comes back as 1045, both are 1045.
                            parameters[1].Value = CustRegi;
                            parameters[1].Direction = ParameterDirection.Input;
                            parameters[2] = new SqlParameter("@CustDoc", SqlDbType.VarChar, 150, "CustDoc");
                            // @CustDoc takes the Filename column, up to 150 characters. @CustType
                            // and @DocType below take their columns as Char(2).
                            parameters[2].Value = Documents.Rows[i]["Filename"];
                            parameters[2].Direction = ParameterDirection.Input;
                            parameters[3] = new SqlParameter("@CustType", SqlDbType.Char, 2, "CustType");
                            parameters[3].Value = Documents.Rows[i]["CustType"];
                            parameters[3].Direction = ParameterDirection.Input;

                            parameters[4] = new SqlParameter("@DocType", SqlDbType.Char, 2, "DocType");
                            parameters[4].Value = Documents.Rows[i]["DocType"];
                            parameters[4].Direction = ParameterDirection.Input;
                            parameters[5] = new SqlParameter("@Status", SqlDbType.Char, 2, "Status");
                            // Status text becomes a short code: "Pending" gives "0", "Uploded"
                            // gives "1", and "Rejected" gives "Re". The input must use exactly
                            // these spellings, because the comparison is exact and case-sensitive.
                            // Text such as "pending" falls to the last branch and is sent
                            // unchanged, as is a value already coded, such as "1".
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
                            parameters[6].Value = Convert.ToInt32(CustomerDetails.Rows[0]["CustRegi"]);
                            parameters[6].Direction = ParameterDirection.Input;
                            // The document procedure uses the same three-part naming as the
                            // registration procedure, and the name is rebuilt on every pass with
                            // the same result.
                            string docSpName = this.dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".InsertDocumentsdetails";
                            dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, docSpName, parameters);
                        }
                    }
                }
                // A column named ECRWealth marks a record that comes from an import file. Its
                // value is never read; only the presence of the column matters. The surrounding
                // try/catch swallows any error from the lookup, leaving ecrWealth empty.
                try
                {
                    if (CustomerDetails.Columns.Contains("ECRWealth"))
                    {
                        // Setting ecrWealth to this exact text is what stops the bank refresh below.
                        // Any other value lets the refresh run.
                        ecrWealth = "ECRWealth";
                    }
                }
                catch (Exception)
                {
                }
                // The bank refresh runs for every record without the ECRWealth column, even when
                // CustRegi is 0. When it runs, ecrWealth is always the empty string. MembId must
                // convert to an int here, even though it is sent to the procedure as VarChar(10),
                // so a non-numeric or DBNull MembId throws after the registration has already been
                // saved.
                if (ecrWealth != "ECRWealth")
                    UpdateMembBankDetaFromBSE(Convert.ToInt32(CustomerDetails.Rows[0]["MembId"]), ecrWealth);
                // The number is returned as text: "1045" when the procedure assigned 1045, and "0"
                // when it returned DBNull or 0, in which case no document was written.
                return Convert.ToString(CustRegi);

            }
            catch (Exception)
            {
                // throw; rethrows the caught exception with its original stack trace. Callers
                // therefore see errors from the conversions, the column lookups, the procedure
                // calls or the bank refresh exactly as they were raised.
                throw;
            }
        }
    }
}
