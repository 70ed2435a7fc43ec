/*
 * Saves a table of BSE client rows to the database, one stored-procedure call per row, and links
 * each saved customer to a list of login-detail ids. For each row, SaveBSECustomer fills 99
 * SqlParameters from the row's columns plus the DBInUse name, then runs spSaveBSEClientDetails
 * under the current database and object owner. The procedure hands back a customer id through the
 * InputOutput slot 0. When that id is nonzero, SaveBSECustLogiDetaMap is called once per
 * comma-separated entry of LogiDetaID. The method returns, as a string, how many rows came back
 * with a nonzero id.
 */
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
            // Holds the parameter set for the current row; every row gets a new array
            // and nothing is reused across rows.
            IDbDataParameter[] paraArray = null;

            // Counts only the rows whose procedure call returned a nonzero customer id, and
            // becomes the method's return value; for three rows that return 15, 0 and 22 it ends
            // at 2.
            int intBSESuccesscnt = 0;
            // Holds the id read back for the current row; it is reset to 0 after every call so
            // that one row's id never carries into the next.
            int intCustID = 0;

            // There is no transaction in this method, so if a later row throws, the calls already
            // made for earlier rows have completed and are not undone here.
            try
            {

                // Each row produces one procedure call. An empty table makes no calls and returns
                // "0". The DataRow indexer throws ArgumentException for an unknown column name, so
                // the table must contain every column read below, including those for the second
                // to fifth bank accounts.
                foreach (DataRow dr in CustomerDetails.Rows)
                {
                    // The array has slots 0 to 98 and each one is filled below. The procedure
                    // matches parameters by their @ names, so the slot order matters only where
                    // the code reads a slot back, which is slot 0 after the call.
                    paraArray = new IDbDataParameter[99];
                    // Slot 0 is InputOutput. The row's CustRegi value goes in, and after the call
                    // the procedure's value is read back from this same parameter. It
                    // must stay at index 0 for that read to find it. The size argument has no
                    // effect on an Int parameter.
                    paraArray[0] = new SqlParameter("@CustRegi", SqlDbType.Int, 30, "CustRegi");
                    paraArray[0].Value = dr["CustRegi"];
                    paraArray[0].Direction = ParameterDirection.InputOutput;

                    // Like most slots, this one takes the row value unchanged, so a DBNull in the
                    // row goes to the procedure as NULL. On VarChar parameters the size sets how
                    // many characters are sent, for example 2 here.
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
                    // DBNull.ToString() gives "", so both an empty string and a DBNull name are
                    // sent as NULL. A value of only spaces is not empty and is sent as given. Only
                    // the three applicant-name slots get this conversion; the other text slots
                    // send "" as an empty string.
                    if (dr["Clieapplname1"].ToString() != "")
                        paraArray[4].Value = dr["Clieapplname1"];
                    else
                        paraArray[4].Value = DBNull.Value;

                    paraArray[4].Direction = ParameterDirection.Input;

                    paraArray[5] = new SqlParameter("@Clieapplname2", SqlDbType.VarChar, 35, "Clieapplname2");
                    // The second applicant name has the same empty-to-NULL rule as the first, with
                    // a 35-character size against 70 for the first.
                    if (dr["Clieapplname2"].ToString() != "")
                        paraArray[5].Value = dr["Clieapplname2"];
                    else
                        paraArray[5].Value = DBNull.Value;

                    paraArray[5].Direction = ParameterDirection.Input;

                    paraArray[6] = new SqlParameter("@Clieapplname3", SqlDbType.VarChar, 35, "Clieapplname3");
                    // The third applicant name has the same empty-to-NULL rule and the same
                    // 35-character size as the second.
                    if (dr["Clieapplname3"].ToString() != "")
                        paraArray[6].Value = dr["Clieapplname3"];
                    else
                        paraArray[6].Value = DBNull.Value;

                    paraArray[6].Direction = ParameterDirection.Input;

                    // The date of birth goes in as a VarChar of up to 10 characters, so the row
                    // supplies it as text in whatever format the procedure expects. No date
                    // conversion is done here.
                    paraArray[7] = new SqlParameter("@ClieDOB", SqlDbType.VarChar, 10, "ClieDOB");
                    paraArray[7].Value = dr["ClieDOB"];
                    paraArray[7].Direction = ParameterDirection.Input;

                    paraArray[8] = new SqlParameter("@ClieGend", SqlDbType.VarChar, 1, "ClieGend");
                    paraArray[8].Value = dr["ClieGend"];
                    paraArray[8].Direction = ParameterDirection.Input;

                    paraArray[9] = new SqlParameter("@ClieFatherHusbend", SqlDbType.VarChar, 35, "ClieFatherHusbend");
                    paraArray[9].Value = dr["ClieFatherHusbend"];
                    paraArray[9].Direction = ParameterDirection.Input;

                    // The first holder's PAN uses a 10-character size, the same as GuardianPAN,
                    // PAN2 and PAN3 further down.
                    paraArray[10] = new SqlParameter("@CliePAN", SqlDbType.VarChar, 10, "CliePAN");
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

                    // Slots 14 to 18 carry the depository fields. The CDSL client id allows 16
                    // characters and the NSDL one allows 8.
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

                    // Slots 19 to 26 hold the first bank account: name, branch, city, type,
                    // number, MICR and NEFT codes, and cheque name. Its default flag sits apart at
                    // slot 73.
                    paraArray[19] = new SqlParameter("@BankName", SqlDbType.VarChar, 40, "BankName");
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

                    // Slots 27 to 40 carry the local address and the contact and communication
                    // fields. Slots 44 to 54 repeat the address and phone set for the foreign
                    // address.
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

                    // The foreign country field allows 200 characters, while the local Country
                    // field at slot 33 allows 35.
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

                    // IFAID is an Int parameter, so the row value must convert to an integer. A
                    // non-numeric value fails when the command runs, not when it is assigned here.
                    paraArray[57] = new SqlParameter("@IFAID", SqlDbType.Int, 10, "IFAID");
                    paraArray[57].Value = dr["IFAID"];
                    paraArray[57].Direction = ParameterDirection.Input;

                    // CreaBy and ModiBy are always sent as 0. The UserID argument is not passed to
                    // the procedure; it reaches only the mapping calls below.
                    paraArray[58] = new SqlParameter("@CreaBy", SqlDbType.Int, 2, "CreaBy");
                    paraArray[58].Value = 0;
                    paraArray[58].Direction = ParameterDirection.Input;

                    paraArray[59] = new SqlParameter("@ModiBy", SqlDbType.Int, 2, "ModiBy");
                    paraArray[59].Value = 0;
                    paraArray[59].Direction = ParameterDirection.Input;

                    // The parameter name and the row column differ here: @IsKYCDone is filled from
                    // the IsKYC column.
                    paraArray[60] = new SqlParameter("@IsKYCDone", SqlDbType.Bit, 2, "IsKYC");
                    paraArray[60].Value = dr["IsKYC"];
                    paraArray[60].Direction = ParameterDirection.Input;

                    // The database name, not a row value, is sent to the procedure. The same
                    // DBInUse value also prefixes the procedure name below.
                    paraArray[61] = new SqlParameter("@DBName", SqlDbType.VarChar, 10);
                    paraArray[61].Value = dataLibrary.DBInUse;
                    paraArray[61].Direction = ParameterDirection.Input;

                    // From this slot on, several parameters are built without a source-column
                    // argument. Their values still come straight from the row through Value, so
                    // the missing argument changes nothing in this call.
                    paraArray[62] = new SqlParameter("@OccuName", SqlDbType.VarChar, 100);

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

                    // The KYC flags for the second and third holders are Bit parameters, so the
                    // row values must be convertible to a boolean, such as true/false or 0/1, or
                    // be DBNull.
                    paraArray[68] = new SqlParameter("@Clie2KYC", SqlDbType.Bit, 2);
                    paraArray[68].Value = dr["Clie2KYC"];
                    paraArray[68].Direction = ParameterDirection.Input;

                    paraArray[69] = new SqlParameter("@Clie3KYC", SqlDbType.Bit, 2);
                    paraArray[69].Value = dr["Clie3KYC"];
                    paraArray[69].Direction = ParameterDirection.Input;

                    // The offline flag and the BSE client code at slot 71 are taken from the row
                    // unchanged, like the other inputs.
                    paraArray[70] = new SqlParameter("@IsBSEOffline", SqlDbType.Bit, 2);
                    paraArray[70].Value = dr["IsBSEOffline"];
                    paraArray[70].Direction = ParameterDirection.Input;

                    paraArray[71] = new SqlParameter("@BSEClieCode", SqlDbType.VarChar, 10);
                    paraArray[71].Value = dr["BSEClieCode"];
                    paraArray[71].Direction = ParameterDirection.Input;

                    // Here the parameter @IsFromOtherGroup is filled from the row column
                    // IsOtherGroup, not from a column of the same name.
                    paraArray[72] = new SqlParameter("@IsFromOtherGroup", SqlDbType.Bit, 1);
                    paraArray[72].Value = dr["IsOtherGroup"];
                    paraArray[72].Direction = ParameterDirection.Input;

                    // Default flag for the first bank account. The group at slots 19 to 26 has no
                    // flag of its own.
                    paraArray[73] = new SqlParameter("@BankDefault", SqlDbType.Bit, 1);
                    paraArray[73].Value = dr["BankDefault"];
                    paraArray[73].Direction = ParameterDirection.Input;

                    // Slots 74 to 93 hold bank accounts two to five in groups of five: type,
                    // number, MICR, NEFT code and default flag. Each group uses the same sizes as
                    // the first account.
                    paraArray[74] = new SqlParameter("@Acctype2", SqlDbType.VarChar, 5, "Acctype2");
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

                    // The bank names for accounts two to five come after all the account groups,
                    // at slots 94 to 97, not inside their groups.
                    paraArray[94] = new SqlParameter("@BankName2", SqlDbType.VarChar, 40, "BankName2");
                    paraArray[94].Value = dr["BankName2"];
                    paraArray[94].Direction = ParameterDirection.Input;

                    paraArray[95] = new SqlParameter("@BankName3", SqlDbType.VarChar, 40, "BankName3");
                    paraArray[95].Value = dr["BankName3"];
                    paraArray[95].Direction = ParameterDirection.Input;

                    paraArray[96] = new SqlParameter("@BankName4", SqlDbType.VarChar, 40, "BankName4");
                    paraArray[96].Value = dr["BankName4"];
                    paraArray[96].Direction = ParameterDirection.Input;

                    paraArray[97] = new SqlParameter("@BankName5", SqlDbType.VarChar, 40, "BankName5");
                    paraArray[97].Value = dr["BankName5"];
                    paraArray[97].Direction = ParameterDirection.Input;

                    // ClieType fills slot 98, the last slot, so no element of the 99-slot array is
                    // left null when it is passed to the call.
                    paraArray[98] = new SqlParameter("@ClieType", SqlDbType.VarChar, 2, "ClieType");
                    paraArray[98].Value = dr["ClieType"];
                    paraArray[98].Direction = ParameterDirection.Input;

                    // The procedure is addressed by a three-part name. With DBInUse = A and
                    // DBObjectOwner = B it becomes A.B.spSaveBSEClientDetails. The same DBInUse is
                    // also passed in slot 61.
                    string strSPName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEClientDetails";

                    // The result of ExecuteNonQuery is ignored. The outcome is read only from slot
                    // 0, which holds the procedure's returned value once the call completes.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, strSPName, paraArray);
                    // The reset is needed because intCustID is declared outside the loop. Without
                    // it, a row that returns NULL would keep the previous row's id and be counted
                    // and mapped again.
                    intCustID = 0;
                    // The DBNull test runs first, and && stops there, because Convert.ToInt32 on
                    // DBNull throws InvalidCastException. A returned 0 is treated the same as
                    // NULL.
                    if (paraArray[0].Value != DBNull.Value && Convert.ToInt32(paraArray[0].Value) != 0)
                    {
                        intCustID = Convert.ToInt32(paraArray[0].Value);
                    }
                    // A zero id means the row is neither counted nor mapped. The loop simply moves
                    // on to the next row.
                    if (intCustID != 0)
                    {
                        // An empty LogiDetaID skips all mapping, but the row is still counted. A
                        // null LogiDetaID passes this test and then throws on Split, which the
                        // catch rethrows.
                        if (LogiDetaID != "")
                        {
                            // The string is split again on each pass. For "4,9" the loop runs
                            // twice, with 4 and then 9. Convert.ToInt32 accepts surrounding spaces
                            // such as " 9", but an empty entry, as in "4,,9", throws
                            // FormatException. A repeated id leads to a repeated call.
                            for (int i = 0; i < LogiDetaID.Split(',').Length; i++)
                            {
                                // Passes the new customer id, one parsed login-detail id, the
                                // caller's UserID, an empty string and the whole unsplit
                                // LogiDetaID, once for each entry.
                                SaveBSECustLogiDetaMap(intCustID, Convert.ToInt32(LogiDetaID.Split(',')[i]), UserID, "", LogiDetaID);
                            }
                        }
                        // The count goes up only after every mapping call for the row has
                        // returned. A mapping that throws leaves the row uncounted, and the
                        // exception leaves the method.
                        intBSESuccesscnt++;
                    }
                }
                // Returns the count as text, for example "2" when two of three rows got an id
                // back. The value can be lower than the number of rows.
                return Convert.ToString(intBSESuccesscnt);
            }
            catch
            {
                // The bare throw rethrows the exception with its stack trace intact. Nothing is
                // logged or caught further up here, so the caller sees the original exception.
                throw;
            }
        }
               #endregion
    }
}
