#region
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;

#endregion
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Class which implements the 'IOnlineTransactionDAL' interface
    /// for accessing Database objects for MF transactions in MFWE module.
    /// </summary>
    public partial class OnlineTransaction: IOnlineTransactionDAL
    {
        
        #region IOnlineTransactionDAL Members
        /// <summary>
        /// BSE Customer Save BSE Customer Details into Database
        /// </summary>
        /// <param name="CustomerDetails">Collection</param>
        /// <param name="LogiDetaID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns> 
        public string SaveBSECustomer(DataTable CustomerDetails, string LogiDetaID, int UserID)
        {
            // Holds the parameter set for the current row; every row gets a new array (line 44)
            // and nothing is reused across rows.
            IDbDataParameter[] array = null;

            int intBSESuccesscnt = 0;
            int intCustID = 0;

            try
            {

                foreach (DataRow dr in CustomerDetails.Rows)
                {
                    // A new array and new SqlParameter objects are built for every row. An ADO.NET
                    // parameter can belong to only one command's parameter collection at a time,
                    // so reusing the previous row's objects could fail when they are added again.
                    // All 99 slots, 0 through 98, are filled below; the count must match the
                    // stored procedure's parameter list.
                    array = new IDbDataParameter[99];
                    // Slot 0 is InputOutput. The row's CustRegi value goes in, and after the call
                    // the procedure's value is read back from this same parameter (line 459). It
                    // must stay at index 0 for that read to find it. The size argument has no
                    // effect on an Int parameter.
                    array[0] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                    // Each dr["..."] read throws ArgumentException if the table has no column by
                    // that name. The caller's DataTable must therefore contain every column read
                    // in this loop, even the ones it leaves empty.
                    array[0].Value = dr["CustRegi"];
                    array[0].Direction = ParameterDirection.InputOutput;

                    array[1] = new SqlParameter("@HoldID", SqlDbType.VarChar, 2, "HoldID");
                    array[1].Value = dr["HoldID"];
                    array[1].Direction = ParameterDirection.Input;

                    array[2] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 2, "TaxStatus");
                    array[2].Value = dr["TaxStatus"];
                    array[2].Direction = ParameterDirection.Input;

                    array[3] = new SqlParameter("@OccuCode", SqlDbType.VarChar, 2, "OccuCode");
                    array[3].Value = dr["OccuCode"];
                    array[3].Direction = ParameterDirection.Input;

                    // For VarChar parameters the declared size caps the input value: a string
                    // longer than the size is cut to that length when sent. A 75-character first
                    // name reaches the procedure as its first 70 characters.
                    array[4] = new SqlParameter("@Clieapplname1", SqlDbType.VarChar, 70, "Clieapplname1");
                    // The three applicant names are the only columns that map an empty string to
                    // DBNull. Every other column is passed as it is, so an empty string stays an
                    // empty string, and a DBNull already in the row is passed through as DBNull.
                    if (dr["Clieapplname1"].ToString() != "")
                        array[4].Value = dr["Clieapplname1"];
                    else
                        array[4].Value = DBNull.Value;

                    array[4].Direction = ParameterDirection.Input;

                    array[5] = new SqlParameter("@Clieapplname2", SqlDbType.VarChar, 35, "Clieapplname2");
                    if (dr["Clieapplname2"].ToString() != "")
                        array[5].Value = dr["Clieapplname2"];
                    else
                        array[5].Value = DBNull.Value;

                    array[5].Direction = ParameterDirection.Input;

                    array[6] = new SqlParameter("@Clieapplname3", SqlDbType.VarChar, 35, "Clieapplname3");
                    if (dr["Clieapplname3"].ToString() != "")
                        array[6].Value = dr["Clieapplname3"];
                    else
                        array[6].Value = DBNull.Value;

                    array[6].Direction = ParameterDirection.Input;

                    array[7] = new SqlParameter("@ClieDOB", SqlDbType.VarChar, 10, "ClieDOB");
                    array[7].Value = dr["ClieDOB"];
                    array[7].Direction = ParameterDirection.Input;

                    array[8] = new SqlParameter("@ClieGend", SqlDbType.VarChar, 1, "ClieGend");
                    array[8].Value = dr["ClieGend"];
                    array[8].Direction = ParameterDirection.Input;

                    array[9] = new SqlParameter("@ClieFatherHusbend", SqlDbType.VarChar, 35, "ClieFatherHusbend");
                    array[9].Value = dr["ClieFatherHusbend"];
                    array[9].Direction = ParameterDirection.Input;

                    array[10] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10, "CliePAN");
                    array[10].Value = dr["CliePAN"];
                    array[10].Direction = ParameterDirection.Input;

                    array[11] = new SqlParameter("@Nominee", SqlDbType.VarChar, 35, "Nominee");
                    array[11].Value = dr["Nominee"];
                    array[11].Direction = ParameterDirection.Input;

                    array[12] = new SqlParameter("@NomineeRela", SqlDbType.VarChar, 20, "NomineeRela");
                    array[12].Value = dr["NomineeRela"];
                    array[12].Direction = ParameterDirection.Input;

                    array[13] = new SqlParameter("@GuardianPAN", SqlDbType.VarChar, 10, "GuardianPAN");
                    array[13].Value = dr["GuardianPAN"];
                    array[13].Direction = ParameterDirection.Input;

                    array[14] = new SqlParameter("@DefaTDP", SqlDbType.VarChar, 4, "DefaTDP");
                    array[14].Value = dr["DefaTDP"];
                    array[14].Direction = ParameterDirection.Input;

                    array[15] = new SqlParameter("@CDSLDPID", SqlDbType.VarChar, 8, "CDSLDPID");
                    array[15].Value = dr["CDSLDPID"];
                    array[15].Direction = ParameterDirection.Input;

                    array[16] = new SqlParameter("@CDSLCLTID", SqlDbType.VarChar, 16, "CDSLCLTID");
                    array[16].Value = dr["CDSLCLTID"];
                    array[16].Direction = ParameterDirection.Input;

                    array[17] = new SqlParameter("@NSDLDPID", SqlDbType.VarChar, 8, "NSDLDPID");
                    array[17].Value = dr["NSDLDPID"];
                    array[17].Direction = ParameterDirection.Input;

                    array[18] = new SqlParameter("@NSDLCLTID", SqlDbType.VarChar, 8, "NSDLCLTID");
                    array[18].Value = dr["NSDLCLTID"];
                    array[18].Direction = ParameterDirection.Input;

                    array[19] = new SqlParameter("@BankName", SqlDbType.VarChar, 40, "BankName");
                    array[19].Value = dr["BankName"];
                    array[19].Direction = ParameterDirection.Input;

                    array[20] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 40, "BankBranch");
                    array[20].Value = dr["BankBranch"];
                    array[20].Direction = ParameterDirection.Input;

                    array[21] = new SqlParameter("@BankCity", SqlDbType.VarChar, 35, "BankCity");
                    array[21].Value = dr["BankCity"];
                    array[21].Direction = ParameterDirection.Input;

                    array[22] = new SqlParameter("@Acctype", SqlDbType.VarChar, 5, "Acctype");
                    array[22].Value = dr["Acctype"];
                    array[22].Direction = ParameterDirection.Input;

                    array[23] = new SqlParameter("@AccNo", SqlDbType.VarChar, 30, "AccNo");
                    array[23].Value = dr["AccNo"];
                    array[23].Direction = ParameterDirection.Input;

                    array[24] = new SqlParameter("@MCIRNO", SqlDbType.VarChar, 9, "MCIRNO");
                    array[24].Value = dr["MCIRNO"];
                    array[24].Direction = ParameterDirection.Input;

                    array[25] = new SqlParameter("@NEFTCode", SqlDbType.VarChar, 11, "NEFTCode");
                    array[25].Value = dr["NEFTCode"];
                    array[25].Direction = ParameterDirection.Input;

                    array[26] = new SqlParameter("@CheqName", SqlDbType.VarChar, 35, "CheqName");
                    array[26].Value = dr["CheqName"];
                    array[26].Direction = ParameterDirection.Input;

                    array[27] = new SqlParameter("@ClienAddr1", SqlDbType.VarChar, 40, "ClienAddr1");
                    array[27].Value = dr["ClienAddr1"];
                    array[27].Direction = ParameterDirection.Input;

                    array[28] = new SqlParameter("@ClienAddr2", SqlDbType.VarChar, 40, "ClienAddr2");
                    array[28].Value = dr["ClienAddr2"];
                    array[28].Direction = ParameterDirection.Input;

                    array[29] = new SqlParameter("@ClienAddr3", SqlDbType.VarChar, 40, "ClienAddr3");
                    array[29].Value = dr["ClienAddr3"];
                    array[29].Direction = ParameterDirection.Input;

                    array[30] = new SqlParameter("@ClienCity", SqlDbType.VarChar, 35, "ClienCity");
                    array[30].Value = dr["ClienCity"];
                    array[30].Direction = ParameterDirection.Input;

                    array[31] = new SqlParameter("@ClienState", SqlDbType.VarChar, 2, "ClienState");
                    array[31].Value = dr["ClienState"];
                    array[31].Direction = ParameterDirection.Input;

                    array[32] = new SqlParameter("@PinCode", SqlDbType.VarChar, 6, "PinCode");
                    array[32].Value = dr["PinCode"];
                    array[32].Direction = ParameterDirection.Input;

                    array[33] = new SqlParameter("@Country", SqlDbType.VarChar, 35, "Country");
                    array[33].Value = dr["Country"];
                    array[33].Direction = ParameterDirection.Input;

                    array[34] = new SqlParameter("@ResiPhone", SqlDbType.VarChar, 15, "ResiPhone");
                    array[34].Value = dr["ResiPhone"];
                    array[34].Direction = ParameterDirection.Input;

                    array[35] = new SqlParameter("@ResiFax", SqlDbType.VarChar, 15, "ResiFax");
                    array[35].Value = dr["ResiFax"];
                    array[35].Direction = ParameterDirection.Input;

                    array[36] = new SqlParameter("@OfficePhone", SqlDbType.VarChar, 15, "OfficePhone");
                    array[36].Value = dr["OfficePhone"];
                    array[36].Direction = ParameterDirection.Input;

                    array[37] = new SqlParameter("@OfficeFax", SqlDbType.VarChar, 15, "OfficeFax");
                    array[37].Value = dr["OfficeFax"];
                    array[37].Direction = ParameterDirection.Input;

                    array[38] = new SqlParameter("@Email", SqlDbType.VarChar, 50, "Email");
                    array[38].Value = dr["Email"];
                    array[38].Direction = ParameterDirection.Input;

                    array[39] = new SqlParameter("@ClienCommMode", SqlDbType.VarChar, 1, "ClienCommMode");
                    array[39].Value = dr["ClienCommMode"];
                    array[39].Direction = ParameterDirection.Input;

                    array[40] = new SqlParameter("@DivPayMode", SqlDbType.VarChar, 2, "DivPayMode");
                    array[40].Value = dr["DivPayMode"];
                    array[40].Direction = ParameterDirection.Input;

                    array[41] = new SqlParameter("@PAN2", SqlDbType.VarChar, 10, "PAN2");
                    array[41].Value = dr["PAN2"];
                    array[41].Direction = ParameterDirection.Input;

                    array[42] = new SqlParameter("@PAN3", SqlDbType.VarChar, 10, "PAN3");
                    array[42].Value = dr["PAN3"];
                    array[42].Direction = ParameterDirection.Input;

                    array[43] = new SqlParameter("@MAPINNo", SqlDbType.VarChar, 16, "MAPINNo");
                    array[43].Value = dr["MAPINNo"];
                    array[43].Direction = ParameterDirection.Input;

                    array[44] = new SqlParameter("@ForiAddr1", SqlDbType.VarChar, 40, "ForiAddr1");
                    array[44].Value = dr["ForiAddr1"];
                    array[44].Direction = ParameterDirection.Input;

                    array[45] = new SqlParameter("@ForiAddr2", SqlDbType.VarChar, 40, "ForiAddr2");
                    array[45].Value = dr["ForiAddr2"];
                    array[45].Direction = ParameterDirection.Input;

                    array[46] = new SqlParameter("@ForiAddr3", SqlDbType.VarChar, 40, "ForiAddr3");
                    array[46].Value = dr["ForiAddr3"];
                    array[46].Direction = ParameterDirection.Input;

                    array[47] = new SqlParameter("@ForiCity", SqlDbType.VarChar, 15, "ForiCity");
                    array[47].Value = dr["ForiCity"];
                    array[47].Direction = ParameterDirection.Input;

                    array[48] = new SqlParameter("@ForiPINCode", SqlDbType.VarChar, 10, "ForiPINCode");
                    array[48].Value = dr["ForiPINCode"];
                    array[48].Direction = ParameterDirection.Input;

                    array[49] = new SqlParameter("@ForiState", SqlDbType.VarChar, 35, "ForiState");
                    array[49].Value = dr["ForiState"];
                    array[49].Direction = ParameterDirection.Input;

                    array[50] = new SqlParameter("@ForiCoun", SqlDbType.VarChar, 200, "ForiCoun");
                    array[50].Value = dr["ForiCoun"];
                    array[50].Direction = ParameterDirection.Input;

                    array[51] = new SqlParameter("@ForiResiPhone", SqlDbType.VarChar, 15, "ForiResiPhone");
                    array[51].Value = dr["ForiResiPhone"];
                    array[51].Direction = ParameterDirection.Input;

                    array[52] = new SqlParameter("@ForiresiFax", SqlDbType.VarChar, 15, "ForiresiFax");
                    array[52].Value = dr["ForiresiFax"];
                    array[52].Direction = ParameterDirection.Input;

                    array[53] = new SqlParameter("@ForiOffiPhone", SqlDbType.VarChar, 15, "ForiOffiPhone");
                    array[53].Value = dr["ForiOffiPhone"];
                    array[53].Direction = ParameterDirection.Input;

                    array[54] = new SqlParameter("@ForiOfficeFax", SqlDbType.VarChar, 15, "ForiOfficeFax");
                    array[54].Value = dr["ForiOfficeFax"];
                    array[54].Direction = ParameterDirection.Input;

                    array[55] = new SqlParameter("@Mobil", SqlDbType.VarChar, 10, "Mobil");
                    array[55].Value = dr["Mobil"];
                    array[55].Direction = ParameterDirection.Input;

                    array[56] = new SqlParameter("@MembId", SqlDbType.VarChar, 10, "MembId");
                    array[56].Value = dr["MembId"];
                    array[56].Direction = ParameterDirection.Input;

                    array[57] = new SqlParameter("@IFAID", SqlDbType.Int, 10, "IFAID");
                    array[57].Value = dr["IFAID"];
                    array[57].Direction = ParameterDirection.Input;

                    // CreaBy and ModiBy are always sent as 0 here. UserID is not used for them; it
                    // goes only to the login mapping call below.
                    array[58] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                    array[58].Value = 0;
                    array[58].Direction = ParameterDirection.Input;

                    array[59] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                    array[59].Value = 0;
                    array[59].Direction = ParameterDirection.Input;

                    // The parameter name differs from the source column: @IsKYCDone is filled from
                    // the IsKYC column.
                    array[60] = new SqlParameter("@IsKYCDone", SqlDbType.Bit, 2, "IsKYC");
                    array[60].Value = dr["IsKYC"];
                    array[60].Direction = ParameterDirection.Input;

                    // The database name, not a row value, is sent to the procedure. The same
                    // DBInUse value also prefixes the procedure name at line 456.
                    array[61] = new SqlParameter("@DBName", SqlDbType.VarChar, 10);
                    array[61].Value = dataLibrary.DBInUse;
                    array[61].Direction = ParameterDirection.Input;

                    array[62] = new SqlParameter("@OccuName", SqlDbType.VarChar, 100);

                    array[62].Value = dr["OccuName"];
                    array[62].Direction = ParameterDirection.Input;

                    array[63] = new SqlParameter("@ClieDOB2", SqlDbType.VarChar, 100);
                    array[63].Value = dr["ClieDOB2"];

                    array[63].Direction = ParameterDirection.Input;

                    array[64] = new SqlParameter("@ClieDOB3", SqlDbType.VarChar, 100);
                    array[64].Value = dr["ClieDOB3"];

                    array[64].Direction = ParameterDirection.Input;

                    array[65] = new SqlParameter("@Clie1nomiRelaText", SqlDbType.VarChar, 100);
                    array[65].Value = dr["Clie1nomiRelaText"];
                    array[65].Direction = ParameterDirection.Input;

                    array[66] = new SqlParameter("@Clie1StateText", SqlDbType.VarChar, 100);
                    array[66].Value = dr["Clie1StateText"];
                    array[66].Direction = ParameterDirection.Input;

                    array[67] = new SqlParameter("@Clie1StateForiText", SqlDbType.VarChar, 100);
                    array[67].Value = dr["Clie1StateForiText"];
                    array[67].Direction = ParameterDirection.Input;

                    array[68] = new SqlParameter("@Clie2KYC", SqlDbType.Bit, 2);
                    array[68].Value = dr["Clie2KYC"];
                    array[68].Direction = ParameterDirection.Input;

                    array[69] = new SqlParameter("@Clie3KYC", SqlDbType.Bit, 2);
                    array[69].Value = dr["Clie3KYC"];
                    array[69].Direction = ParameterDirection.Input;

                    array[70] = new SqlParameter("@IsBSEOffline", SqlDbType.Bit, 2);
                    array[70].Value = dr["IsBSEOffline"];
                    array[70].Direction = ParameterDirection.Input;

                    array[71] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 10);
                    array[71].Value = dr["BSEClieCode"];
                    array[71].Direction = ParameterDirection.Input;

                    // The parameter name differs from the source column: @IsFromOtherGroup is
                    // filled from the IsOtherGroup column.
                    array[72] = new SqlParameter("@IsFromOtherGroup", SqlDbType.Bit, 1);
                    array[72].Value = dr["IsOtherGroup"];
                    array[72].Direction = ParameterDirection.Input;

                    array[73] = new SqlParameter("@BankDefault", SqlDbType.Bit, 1);
                    array[73].Value = dr["BankDefault"];
                    array[73].Direction = ParameterDirection.Input;

                    array[74] = new SqlParameter("@Acctype2", SqlDbType.VarChar, 5, "Acctype2");
                    array[74].Value = dr["Acctype2"];
                    array[74].Direction = ParameterDirection.Input;

                    array[75] = new SqlParameter("@AccNo2", SqlDbType.VarChar, 30, "AccNo2");
                    array[75].Value = dr["AccNo2"];
                    array[75].Direction = ParameterDirection.Input;

                    array[76] = new SqlParameter("@MCIRNO2", SqlDbType.VarChar, 9, "MCIRNO2");
                    array[76].Value = dr["MCIRNO2"];
                    array[76].Direction = ParameterDirection.Input;

                    array[77] = new SqlParameter("@NEFTCode2", SqlDbType.VarChar, 11, "NEFTCode2");
                    array[77].Value = dr["NEFTCode2"];
                    array[77].Direction = ParameterDirection.Input;

                    array[78] = new SqlParameter("@Bank2Default", SqlDbType.Bit, 1);
                    array[78].Value = dr["Bank2Default"];
                    array[78].Direction = ParameterDirection.Input;

                    array[79] = new SqlParameter("@Acctype3", SqlDbType.VarChar, 5, "Acctype3");
                    array[79].Value = dr["Acctype3"];
                    array[79].Direction = ParameterDirection.Input;

                    array[80] = new SqlParameter("@AccNo3", SqlDbType.VarChar, 30, "AccNo3");
                    array[80].Value = dr["AccNo3"];
                    array[80].Direction = ParameterDirection.Input;

                    array[81] = new SqlParameter("@MCIRNO3", SqlDbType.VarChar, 9, "MCIRNO3");
                    array[81].Value = dr["MCIRNO3"];
                    array[81].Direction = ParameterDirection.Input;

                    array[82] = new SqlParameter("@NEFTCode3", SqlDbType.VarChar, 11, "NEFTCode3");
                    array[82].Value = dr["NEFTCode3"];
                    array[82].Direction = ParameterDirection.Input;

                    array[83] = new SqlParameter("@Bank3Default", SqlDbType.Bit, 1);
                    array[83].Value = dr["Bank3Default"];
                    array[83].Direction = ParameterDirection.Input;

                    array[84] = new SqlParameter("@Acctype4", SqlDbType.VarChar, 5, "Acctype4");
                    array[84].Value = dr["Acctype4"];
                    array[84].Direction = ParameterDirection.Input;

                    array[85] = new SqlParameter("@AccNo4", SqlDbType.VarChar, 30, "AccNo4");
                    array[85].Value = dr["AccNo4"];
                    array[85].Direction = ParameterDirection.Input;

                    array[86] = new SqlParameter("@MCIRNO4", SqlDbType.VarChar, 9, "MCIRNO4");
                    array[86].Value = dr["MCIRNO4"];
                    array[86].Direction = ParameterDirection.Input;

                    array[87] = new SqlParameter("@NEFTCode4", SqlDbType.VarChar, 11, "NEFTCode4");
                    array[87].Value = dr["NEFTCode4"];
                    array[87].Direction = ParameterDirection.Input;

                    array[88] = new SqlParameter("@Bank4Default", SqlDbType.Bit, 1);
                    array[88].Value = dr["Bank4Default"];
                    array[88].Direction = ParameterDirection.Input;

                    array[89] = new SqlParameter("@Acctype5", SqlDbType.VarChar, 5, "Acctype5");
                    array[89].Value = dr["Acctype5"];
                    array[89].Direction = ParameterDirection.Input;

                    array[90] = new SqlParameter("@AccNo5", SqlDbType.VarChar, 30, "AccNo5");
                    array[90].Value = dr["AccNo5"];
                    array[90].Direction = ParameterDirection.Input;

                    array[91] = new SqlParameter("@MCIRNO5", SqlDbType.VarChar, 9, "MCIRNO5");
                    array[91].Value = dr["MCIRNO5"];
                    array[91].Direction = ParameterDirection.Input;

                    array[92] = new SqlParameter("@NEFTCode5", SqlDbType.VarChar, 11, "NEFTCode5");
                    array[92].Value = dr["NEFTCode5"];
                    array[92].Direction = ParameterDirection.Input;

                    array[93] = new SqlParameter("@Bank5Default", SqlDbType.Bit, 1);
                    array[93].Value = dr["Bank5Default"];
                    array[93].Direction = ParameterDirection.Input;

                    array[94] = new SqlParameter("@BankName2", SqlDbType.VarChar, 40, "BankName2");
                    array[94].Value = dr["BankName2"];
                    array[94].Direction = ParameterDirection.Input;

                    array[95] = new SqlParameter("@BankName3", SqlDbType.VarChar, 40, "BankName3");
                    array[95].Value = dr["BankName3"];
                    array[95].Direction = ParameterDirection.Input;

                    array[96] = new SqlParameter("@BankName4", SqlDbType.VarChar, 40, "BankName4");
                    array[96].Value = dr["BankName4"];
                    array[96].Direction = ParameterDirection.Input;

                    array[97] = new SqlParameter("@BankName5", SqlDbType.VarChar, 40, "BankName5");
                    array[97].Value = dr["BankName5"];
                    array[97].Direction = ParameterDirection.Input;

                    array[98] = new SqlParameter("@ClieType", SqlDbType.VarChar, 2, "ClieType");
                    array[98].Value = dr["ClieType"];
                    array[98].Direction = ParameterDirection.Input;

                    // Builds a three-part name: database from DBInUse, owner from
                    // DBSettings.DBObjectOwner, then the procedure name. The call is therefore not
                    // tied to the connection's default database.
                    string strSPName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEClientDetails";

                    // Each row is its own call, with no transaction around the loop. If a later
                    // row throws, the rows saved before it stay saved.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strSPName, array);
                    // Only a non-null, non-zero value returned in @CustRegi is taken as the new
                    // customer id. Convert.ToInt32 throws if the returned value cannot be read as
                    // an integer.
                    intCustID = 0;
                    if (array[0].Value != DBNull.Value && Convert.ToInt32(array[0].Value) != 0)
                    {
                        intCustID = Convert.ToInt32(array[0].Value);
                    }
                    // A row is counted and linked to logins only when a customer id is held at
                    // this point.
                    if (intCustID != 0)
                    {
                        // An empty LogiDetaID skips the mapping, but the row is still counted as
                        // saved. A null LogiDetaID passes this test, and its Split call then
                        // throws NullReferenceException.
                        if (LogiDetaID != "")
                        {
                            // LogiDetaID is a comma-separated list of integer ids, such as
                            // "12,15,20", which gives three mapping calls for this customer. The
                            // string is split again on every pass; the pieces are the same each
                            // time.
                            for (int i = 0; i < LogiDetaID.Split(',').Length; i++)
                            {
                                // Each piece is converted with Convert.ToInt32. Spaces around the
                                // digits are accepted, but an empty piece (as in "12,,20") or a
                                // non-numeric piece throws FormatException. That stops all later
                                // mappings and rows, and anything already saved is kept. The full
                                // list string is also passed along with the single id.
                                SaveBSECustLogiDetaMap(intCustID, Convert.ToInt32(LogiDetaID.Split(',')[i]), UserID, "", LogiDetaID);
                            }
                        }
                        // Counts customers, not mappings. With 3 rows that all return ids and two
                        // login ids each, the result is 3, from 6 mapping calls.
                        intBSESuccesscnt++;
                    }
                }
                // The count is returned as a string. An empty table runs the loop zero times and
                // returns "0". A null table throws before the loop starts.
                return Convert.ToString(intBSESuccesscnt);
            }
            catch
            {
                // Rethrows the same exception with its stack trace intact. Nothing is rolled back
                // or logged here, so the caller sees the failure from the first row that failed.
                throw;
            }
        }
               #endregion
    }
}
