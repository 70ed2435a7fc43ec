/*
 * Exercises the OnlineTransaction data-access class through IOnlineTransactionDAL against real
 * tables: client registrations in old and new column layouts, their documents, duplicate checks,
 * client status changes, member import with group creation, and the Fatca save. RegistrationTables
 * builds the caller's DataTables from space-separated column lists, and each row is filled from
 * alternating name/value pairs, so a test names only the cells it cares about and leaves the rest
 * DBNull. Each test first deletes or inserts its own rows with StandIn.Sql, then builds an
 * OnlineTransaction over the inherited dataLib. It checks results both through the DAL's own
 * readers and by querying the tables directly.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;
using static BackEnd.Tests.RegistrationTables;

namespace BackEnd.Tests
{
    /// <summary>The caller's tables of BSE client registration, every column the DAL reads.</summary>
    internal static class RegistrationTables
    {
        /// <summary>
        /// Column names are split on single spaces, so names must not contain spaces and must be
        /// separated by exactly one space; each extra space would yield an empty entry from Split('
        /// '). A name repeated here or in a derived list makes DataTable.Columns.Add throw
        /// DuplicateNameException.
        /// </summary>
        public const string BSECustomer =
            "CustRegi HoldID TaxStatus OccuCode Clieapplname1 Clieapplname2 Clieapplname3 ClieDOB ClieGend " +
            "ClieFatherHusbend CliePAN Nominee NomineeRela GuardianPAN DefaTDP CDSLDPID CDSLCLTID NSDLDPID " +
            "NSDLCLTID BankName BankBranch BankCity Acctype AccNo MCIRNO NEFTCode CheqName ClienAddr1 ClienAddr2 " +
            "ClienAddr3 ClienCity ClienState PinCode Country ResiPhone ResiFax OfficePhone OfficeFax Email " +
            "ClienCommMode DivPayMode PAN2 PAN3 MAPINNo ForiAddr1 ForiAddr2 ForiAddr3 ForiCity ForiPINCode " +
            "ForiState ForiCoun ForiResiPhone ForiresiFax ForiOffiPhone ForiOfficeFax Mobil MembId IFAID IsKYC " +
            "OccuName ClieDOB2 ClieDOB3 Clie1nomiRelaText Clie1StateText Clie1StateForiText Clie2KYC Clie3KYC " +
            "IsBSEOffline BSEClieCode IsOtherGroup BankDefault Acctype2 AccNo2 MCIRNO2 NEFTCode2 Bank2Default " +
            "Acctype3 AccNo3 MCIRNO3 NEFTCode3 Bank3Default Acctype4 AccNo4 MCIRNO4 NEFTCode4 Bank4Default " +
            "Acctype5 AccNo5 MCIRNO5 NEFTCode5 Bank5Default BankName2 BankName3 BankName4 BankName5 ClieType";

        /// <summary>
        /// The appended literal starts with a space so that ClieType and Appl2MembID stay two
        /// columns. Without that space the concatenation would produce one column named
        /// ClieTypeAppl2MembID.
        /// </summary>
        public const string Registration = BSECustomer +
            " Appl2MembID Appl3MembID GuarName2 GuarPan2 GuarName3 GuarPan3 BankBranch2 BankBranch3 BankBranch4 " +
            "BankBranch5 ClieAppl1Sign ClieAppl2Sign ClieAppl3Sign";

        /// <summary>
        /// Adds the split holder names, PAN-exempt flags, up to three nominees with share, DOB and
        /// guardian, KYC numbers and LEI fields to the base layout. The BSEClientTests rows
        /// therefore fit both this layout and BSECustomer, because they name only shared columns.
        /// </summary>
        public const string BSECustomerNew = BSECustomer +
            " PH_FirstName PH_MiddleName PH_LastName SH_FirstName SH_MiddleName SH_LastName TH_FirstName " +
            "TH_MiddleName TH_LastName GUD_FirstName GUD_MiddleName GUD_LastName GUD_DOB PH_PAN_Exempt " +
            "SH_PAN_Exempt TH_PAN_Exempt GUD_PAN_Exempt PH_PAN_ExemptCate SH_PAN_ExemptCate TH_PAN_ExemptCate " +
            "GUD_PAN_ExemptCate PMS ChequeName NOMINEEPerc1 NOMINEEMinorFlag1 NOMINEEDOB1 NOMINEEGuardian1 " +
            "NOMINEE2 NOMINEERELATION2 NOMINEEPerc2 NOMINEEDOB2 NOMINEEMinorFlag2 NOMINEEGuardian2 NOMINEE3 " +
            "NOMINEERELATION3 NOMINEEPerc3 NOMINEEDOB3 NOMINEEMinorFlag3 NOMINEEGuardian3 PH_KYCType PH_KYCNo " +
            "SH_KYCType SH_KYCNo TH_KYCType TH_KYCNo GD_KYCType GD_KYCNo PH_KRAExempNO SH_KRAExempNO " +
            "TH_KRAExempNO GH_KRAExempNO AadhaarUpdated Paperless_flag LEI_No LEIValidity";

        /// <summary>
        /// Stands alone rather than extending BSECustomer, and names many of the same kinds of
        /// fields differently (HoldingType, PH_PAN, CM_MOBILE, ClientCode, AC_No1). The new-form
        /// test shows the DAL storing these where the old layout's HoldID, ClieCode, Mobile and
        /// bank account columns are read back.
        /// </summary>
        public const string RegistrationNew =
            "CustRegi HoldingType TaxStatus OccuCode PH_FirstName PH_MiddleName PH_LastName SH_FirstName " +
            "SH_MiddleName SH_LastName TH_FirstName TH_MiddleName TH_LastName PH_DOB PH_Gender GUD_FirstName " +
            "GUD_MiddleName GUD_LastName PH_PAN NOMINEE1 NOMINEERELATION1 GUD_PAN DefaultDP CDSLDPID " +
            "CDSLClientID NDSLDPID NDSLClientID BankName AC_Type1 AC_No1 AC_MICRNo1 AC_IFSCCode1 ChequeName " +
            "Address1 Address2 Address3 City State PinCode Country ResiPhone ResiFax OfficePhone OfficeFax Email " +
            "CommunicationMode DIVPAYMode SH_PAN TH_PAN MAPINNo F_Address1 F_Address2 F_Address3 F_AddressCity " +
            "F_AddressPincode F_AddressState F_AddressCountry F_AddressResiPhone F_AddressFax F_AddressOffPhone " +
            "CM_MOBILE MembId IFAID IsKYC SH_DOB TH_DOB Clie2KYC Clie3KYC IsBSEOffline ClientCode IsOtherGroup " +
            "AC_DefaultFlag1 AC_Type2 AC_No2 AC_MICRNo2 AC_IFSCCode2 AC_DefaultFlag2 AC_Type3 AC_No3 AC_MICRNo3 " +
            "AC_IFSCCode3 AC_DefaultFlag3 AC_Type4 AC_No4 AC_MICRNo4 AC_IFSCCode4 AC_DefaultFlag4 AC_Type5 " +
            "AC_No5 AC_MICRNo5 AC_IFSCCode5 AC_DefaultFlag5 BankName2 BankName3 BankName4 BankName5 ClientType " +
            "Appl2MembID Appl3MembID GuarName2 GuarPan2 GuarName3 GuarPan3 GUD_DOB PH_PAN_Exempt SH_PAN_Exempt " +
            "TH_PAN_Exempt GUD_PAN_Exempt PH_PAN_ExemptCate SH_PAN_ExemptCate TH_PAN_ExemptCate " +
            "GUD_PAN_ExemptCate PMS NOMINEEMinorFlag1 NOMINEEDOB1 NOMINEEGuardian1 NOMINEE2 NOMINEERELATION2 " +
            "NOMINEEDOB2 NOMINEEMinorFlag2 NOMINEEGuardian2 NOMINEE3 NOMINEERELATION3 NOMINEEDOB3 " +
            "NOMINEEMinorFlag3 NOMINEEGuardian3 PH_KYCType SH_KYCType TH_KYCType PH_KRAExempNO SH_KRAExempNO " +
            "TH_KRAExempNO GH_KRAExempNO AadhaarUpdated LEI_No LEIValidity NOMINEEPerc1 NOMINEEPerc2 " +
            "NOMINEEPerc3 GD_KYCType PH_KYCNo SH_KYCNo TH_KYCNo GD_KYCNo CMBPID NewUcc MobileNoDeclaration " +
            "EmailDeclaration";

        /// <summary>
        /// The input columns of SaveFatcaRegistration. The Fatca test shows some of them stored
        /// under other table column names, for example PO_BIR_INC read back as PlacOfBirt and
        /// NW_DATE as NetWortAson.
        /// </summary>
        public const string Fatca =
            "MembID TaxStatus PO_BIR_INC CO_BIR_INC CounOfTaxResi TaxRefID TaxRefIDType NET_WORTH NW_DATE " +
            "IsPoliExpo SRCE_WEAL IncSlab TaxRefID2 TaxRefIDType2 CounTaxResi2 TaxRefID3 TaxRefIDType3 " +
            "CounTaxResi3 DATA_SRC ADDR_TYPE CORP_SERVS OCC_CODE OCC_TYPE EXEMP_CODE FFI_DRNFE GIIN_NO " +
            "SPR_ENTITY GIIN_NA GIIN_EXEMC NFFE_CATG ACT_NFE_SC NATURE_BUS REL_LISTED EXCH_NAME UBO_APPL " +
            "UBO_COUNT UBO_NAME UBO_PAN UBO_NATION UBO_ADD1 UBO_ADD2 UBO_ADD3 UBO_CITY UBO_PIN UBO_STATE " +
            "UBO_CNTRY UBO_ADD_TY UBO_CTR UBO_TIN UBO_ID_TY UBO_COB UBO_DOB UBO_GENDER UBO_FR_NAM UBO_OCC " +
            "UBO_OCC_TY UBO_TEL UBO_MOBILE UBO_CODE UBO_HOL_PC SDF_FLAG UBO_DF AADHAAR_RP NEW_CHANGE LOG_NAME " +
            "CounTaxResi4 TaxRefIDType4 TaxRefID4 IndiType ResponseMessage StatFlag";

        /// <summary>The upload columns of member import; names hold spaces, so they are built.</summary>
        public static readonly string[] Member = new[] { "PAN", "Taxstatus", "GrouCode", "DOB", "MobiNumb", "Email", "KYC", "Gender", "GuardPAN" }
            .Concat(new[] { "Residential ", "KYC Address ", "Office " }.SelectMany(p => new[] { p + "1", p + "2", p + "3" }))
            .Concat(new[] { "Residential", "KYC", "Office" }.SelectMany(p => new[] { p + " City", p + " Pin", p + " State" }))
            .Concat(Enumerable.Range(1, 5).SelectMany(n => new[] { "Name", "Branch", "City", "Account Type", "Account No", "MICR", "IFSC" }.Select(c => "Bank " + n + " " + c)))
            .ToArray();

        /// <summary>A table of these columns (values left DBNull) with one row per list of name, value, ...</summary>
        public static DataTable Rows(string columns, params object[][] rows)
        {
            // Splitting on ' ' turns a layout constant into the column array used by the other
            // overload.
            return Rows(columns.Split(' '), rows);
        }

        /// <summary>
        /// Every column is typed object, so ints, strings and bools are stored as given with no
        /// conversion, and any column not named in a row stays DBNull. Each inner array alternates
        /// column name and value. An odd-length array throws IndexOutOfRangeException at values[i +
        /// 1], and a name outside the columns makes the DataRow indexer throw ArgumentException.
        /// </summary>
        public static DataTable Rows(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, typeof(object));
            foreach (object[] values in rows)
            {
                DataRow row = table.NewRow();
                // Steps two at a time. For example, Row("CustRegi", 0, "MembId", "601") sets
                // CustRegi to 0 and MembId to the string "601", and nothing else.
                for (int i = 0; i < values.Length; i += 2)
                    row[(string)values[i]] = values[i + 1];
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Returns its params array unchanged, so that a row can be written inline as one list of
        /// name/value pairs.
        /// </summary>
        public static object[] Row(params object[] values)
        {
            return values;
        }

        /// <summary>
        /// Reads the first cell of the first row as an int, so the query must return at least one
        /// row; Rows[0] throws on an empty result.
        /// </summary>
        public static int Count(string sql, params object[] values)
        {
            return Convert.ToInt32(StandIn.Sql(sql, values).Rows[0][0]);
        }
    }

    public class RegistrationTests : StandInTest
    {
        /// <summary>
        /// The document table passed to SaveRegistration, one row per uploaded file.
        /// </summary>
        private static DataTable Documents(params object[][] rows)
        {
            return Rows("id Filename CustType DocType Status", rows);
        }

        [Fact]
        public void ARegistrationIsSavedWithItsDocumentsReadAndDeleted()
        {
            // Member 601 is put in group 60 here. That is where the GrouID of 60 checked later
            // comes from, since the registration row itself never names a group.
            StandIn.Sql("DELETE FROM BSECustRegi; DELETE FROM BSECustRegiDocu; DELETE FROM MembBankDeta; DELETE FROM BSECustLogiDetaMap; " +
                "DELETE FROM WEGroupMember WHERE MembID = @p0; INSERT INTO WEGroupMember (MembID, GrouID) VALUES (@p0, @p1)", 601, 60);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // CustRegi 0 asks for a new registration, and the returned string is its new id. The
            // empty second applicant name and the two document statuses are checked after the
            // read-back below.
            string saved = dal.SaveRegistration(Rows(Registration, Row("CustRegi", 0, "MembId", "601", "IFAID", 1, "BSEClieCode", "R601",
                "HoldID", "SI", "TaxStatus", "01", "Clieapplname1", "Asha Rao", "Clieapplname2", "", "CliePAN", "ABCDE1234F",
                "BankName", "SBI", "AccNo", "6011", "NEFTCode", "SBIN0000601", "ClieAppl1Sign", "sign-1", "ClieDOB", "15/08/1980", "ClienCity", "Chennai")),
                Documents(Row("id", 0, "Filename", "pan.jpg", "CustType", "1", "DocType", "P", "Status", "Pending"),
                    Row("id", 0, "Filename", "cheque.jpg", "CustType", "1", "DocType", "C", "Status", "Uploded")));

            // int.Parse throws FormatException if the save returns anything other than a number.
            int regiID = int.Parse(saved);
            DataSet details = dal.GetRegistredCustomerDetails(regiID);
            DataRow customer = details.Tables[0].Rows[0];
            // The BSEClieCode input is read back as ClieCode, and the MembId string is read back
            // as a number.
            Assert.Equal("R601", customer["ClieCode"]);
            Assert.Equal(601, Convert.ToInt32(customer["MembID"]));
            // The empty string saved for Clieapplname2 comes back as DBNull, not as an empty
            // string.
            Assert.Equal(DBNull.Value, customer["ClieApplName2"]);
            Assert.Equal(new object[] { "Chennai", 60 }, new[] { customer["ClienCity"], customer["GrouID"] });
            // Documents come back in save order with the file name as CustDoc. Their text statuses
            // come back as numbers: Pending as 0, Uploded as 1.
            Assert.Equal(new[] { "pan.jpg:0", "cheque.jpg:1" }, details.Tables[1].Rows.Cast<DataRow>().Select(r => r["CustDoc"] + ":" + r["Status"]));
            // Saving a registration also writes its bank account into MembBankDeta for the member.
            Assert.Equal("6011", StandIn.Sql("SELECT AccNo FROM MembBankDeta WHERE MembID = @p0", 601).Rows[0][0]);

            // Rows[1] is the cheque document, the second one saved.
            int chequeID = Convert.ToInt32(details.Tables[1].Rows[1]["CustRegiDocuID"]);
            // The update finds the document by CustRegiID and id. The status Rejected comes back
            // as Re on the line after next.
            Assert.True(dal.UpdateBSECustDocument(Rows("CustRegiID id Filename Status", Row("CustRegiID", regiID, "id", chequeID, "Filename", "cheque2.jpg", "Status", "Rejected"))));
            // A table with no rows updates nothing and returns false.
            Assert.False(dal.UpdateBSECustDocument(Rows("CustRegiID id Filename Status")));
            // GetRegistredCustomerDetailsNew returns documents in Tables[1] in the same order, so
            // Last() is the updated cheque row.
            Assert.Equal("cheque2.jpg:Re", dal.GetRegistredCustomerDetailsNew(regiID).Tables[1].Rows.Cast<DataRow>().Select(r => r["CustDoc"] + ":" + r["Status"]).Last());

            // The new registration is the only pending one, because each earlier registration was
            // deleted at the start of the test.
            Assert.Equal(new[] { regiID }, dal.GetPendingBSERegistration().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["CustRegiID"])));
            // After this mapping, the pending-data lookup below finds the registration with a
            // second argument of 1 but returns no rows for 999.
            Assert.True(dal.SaveBSECustLogiDetaMap(regiID, 1, 5, "", null));
            // The DOB text is returned exactly as it was saved.
            Assert.Equal("15/08/1980", dal.GetBSEPendingRegistrationData(regiID, 1).Rows[0]["ClieDOB"]);
            Assert.Empty(dal.GetBSEPendingRegistrationData(regiID, 999).Rows.Cast<DataRow>());

            // Deletion takes the id as the string the save returned, and removes both the
            // registration and its document rows.
            Assert.True(dal.DeleteRegistredCustomerDetails(saved));
            Assert.Empty(dal.GetRegistredCustomerDetails(regiID).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(0, Count("SELECT COUNT(*) FROM BSECustRegiDocu WHERE CustRegiID = @p0", regiID));
        }

        [Fact]
        public void ANewFormRegistrationJoinsTheNamesAndMapsItsColumns()
        {
            StandIn.Sql("DELETE FROM BSECustRegi; DELETE FROM MembBankDeta");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // The null second argument saves no documents. The three primary-holder name parts and
            // the empty second-holder name are checked below.
            int regiID = int.Parse(dal.SaveRegistrationNew(Rows(RegistrationNew, Row("CustRegi", 0, "MembId", "602", "IFAID", 1, "ClientCode", "R602",
                "HoldingType", "JO", "TaxStatus", "01", "PH_FirstName", "Ravi", "PH_MiddleName", "K", "PH_LastName", "Rao", "SH_FirstName", "",
                "PH_PAN", "ABCDE6020F", "CM_MOBILE", "9800000602", "AC_No1", "6021", "BankName", "HDFC")), null));

            DataRow customer = dal.GetRegistredCustomerDetailsNew(regiID).Tables[0].Rows[0];
            Assert.Equal("R602", customer["ClieCode"]);
            // The three name parts are joined with single spaces into ClieApplName1.
            Assert.Equal("Ravi K Rao", customer["ClieApplName1"]);
            // A second holder with only an empty first name gives DBNull, not a joined empty name.
            Assert.Equal(DBNull.Value, customer["ClieApplName2"]);
            Assert.Equal("9800000602", customer["Mobile"]);
            Assert.Equal("JO", customer["HoldID"]);
            // AC_No1 plays the part that AccNo plays in the old layout and reaches MembBankDeta.
            Assert.Equal("6021", StandIn.Sql("SELECT AccNo FROM MembBankDeta WHERE MembID = @p0", 602).Rows[0][0]);

            Assert.True(dal.SaveBSECustLogiDetaMap(regiID, 1, 5, "", null));
            Assert.Equal(regiID, Convert.ToInt32(dal.GetBSEPendingRegistrationDataNew(regiID, 1).Rows[0]["CustRegiID"]));
            Assert.Equal("R602", dal.GetBSEPendingRegistrationDataUsingMembID(602).Rows[0]["ClieCode"]);
            // Setting status 1 takes the client out of both pending lookups, by member and by
            // registration id.
            dal.UpdateBSECustRegiStatus("R602", "1");
            Assert.Empty(dal.GetBSEPendingRegistrationDataUsingMembID(602).Rows.Cast<DataRow>());
            Assert.Empty(dal.GetBSEPendingRegistrationDataNew(regiID, 1).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnImportedRowSkipsTheBankRefreshAndATakenClientCodeSavesNothing()
        {
            StandIn.Sql("DELETE FROM BSECustRegi; DELETE FROM BSECustRegiDocu; DELETE FROM MembBankDeta");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // The extra ECRWealth column marks the row as imported. With it, the save writes no
            // MembBankDeta row even though AccNo is set, as the count below shows.
            DataTable imported = Rows(Registration + " ECRWealth", Row("CustRegi", 0, "MembId", "603", "IFAID", 1, "BSEClieCode", "R603", "AccNo", "6031"));
            int regiID = int.Parse(dal.SaveRegistration(imported, null));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM MembBankDeta WHERE MembID = @p0", 603));

            // The same client code for another customer: no id, so no documents either.
            string taken = dal.SaveRegistration(Rows(Registration, Row("CustRegi", 0, "MembId", "604", "IFAID", 1, "BSEClieCode", "R603")),
                Documents(Row("id", 0, "Filename", "pan.jpg", "CustType", "1", "DocType", "P", "Status", "Pending")));
            // A client code already held by another registration returns "0", and the document
            // table passed with it is not saved.
            Assert.Equal("0", taken);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM BSECustRegiDocu"));

            // The customer's own id saves over the customer.
            Assert.Equal(regiID.ToString(), dal.SaveRegistration(Rows(Registration, Row("CustRegi", regiID, "MembId", "603", "IFAID", 1,
                "BSEClieCode", "R603", "Email", "new@example.com", "PAN2", "PANPB6030B")), null));
            // A non-zero CustRegi updates that registration in place, including the Email and PAN2
            // columns.
            Assert.Equal("new@example.com", dal.GetRegistredCustomerDetails(regiID).Tables[0].Rows[0]["Email"]);
            Assert.Equal("PANPB6030B", dal.GetRegistredCustomerDetails(regiID).Tables[0].Rows[0]["PAN2"]);
            // The update did not insert a second registration.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM BSECustRegi"));
        }

        [Fact]
        public void CustomersArePagedForBSESignedAndAnNSERegistrationIsDeleted()
        {
            // Only the two NSE rows this test inserts are removed, so other NSE registrations are
            // left as they are.
            StandIn.Sql("DELETE FROM BSECustRegi; DELETE FROM NSE_CustRegi WHERE NSEIIN IN (@p0, @p1)", "5000000605", "5000000606");
            // Placeholders are reused: @p1 gives RegiStat 1 to the first three rows. R608 has
            // RegiStat 0 and a creation time inside the later filter range; R607's creation time
            // falls after it.
            StandIn.Sql("INSERT INTO BSECustRegi (ClieCode, RegiStat, CreaDate) VALUES (@p0, @p1, @p2), (@p3, @p1, @p4), (@p5, @p1, @p6), (@p7, @p8, @p9)",
                "R605", 1, "2024-01-05 10:00:00", "R606", "2024-01-20 10:00:00", "R607", "2024-02-01 10:00:00", "R608", 0, "2024-01-10 10:00:00");
            StandIn.Sql("INSERT INTO NSE_CustRegi (MembID, NSEIIN) VALUES (@p0, @p1), (@p2, @p3)", 605, "5000000605", 606, "5000000606");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // Only R605 and R606 come back. R607 lies outside the date range, and R608 is left out
            // even though it lies inside it.
            Assert.Equal(new[] { "R605", "R606" }, dal.GetCustomerDataForBSE(1, 1, 10, 0, "2024-01-01", "2024-01-31").Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["ClieCode"]));
            // The second and third arguments act as page number and page size here: page 2 of size
            // 1 holds only the second match, R606.
            Assert.Equal(new[] { "R606" }, dal.GetCustomerDataForBSE(1, 2, 1, 0, "2024-01-01", "2024-01-31").Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["ClieCode"]));

            // Signatures are set by client code; the null third signature leaves ClieAppl3Sign
            // DBNull.
            Assert.True(dal.SaveUpdateCustSign("R606", "s1", "s2", null));
            DataRow signs = StandIn.Sql("SELECT ClieAppl1Sign, ClieAppl3Sign FROM BSECustRegi WHERE ClieCode = @p0", "R606").Rows[0];
            Assert.Equal("s1", signs[0]);
            Assert.Equal(DBNull.Value, signs[1]);

            // The NSE registration is deleted by its NSEIIN alone; the other NSE row and all four
            // BSECustRegi rows remain.
            Assert.True(dal.DeleteNSERegistredCustomerDetails("5000000605"));
            Assert.Equal(new[] { "5000000606" }, StandIn.Sql("SELECT NSEIIN FROM NSE_CustRegi WHERE NSEIIN IN (@p0, @p1)", "5000000605", "5000000606").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal(4, Count("SELECT COUNT(*) FROM BSECustRegi"));
        }
    }

    public class DuplicateCheckTests : StandInTest
    {
        [Fact]
        public void PANClientCodeAndHoldingPatternAreCheckedForDuplicates()
        {
            StandIn.Sql("DELETE FROM BSECustRegi");
            // Both rows belong to member 611 and share one PAN, but differ in HoldID and in the
            // second applicant name (null for R611).
            StandIn.Sql("INSERT INTO BSECustRegi (ClieCode, MembID, CliePAN, HoldID, TaxStatus, ClieApplName2) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4, @p5), (@p6, @p1, @p2, @p7, @p4, @p8)", "R611", 611, "PANPA6110A", "SI", "01", null, "R612", "JO", "Sita");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // True because the PAN is already registered by a member other than 612.
            Assert.True(dal.CheckDuplicatePanNo("PANPA6110A", 612));
            // The member that owns the PAN does not count as a duplicate of itself; an unknown PAN
            // also gives false.
            Assert.False(dal.CheckDuplicatePanNo("PANPA6110A", 611));
            Assert.False(dal.CheckDuplicatePanNo("PANPB6110B", 612));

            // Returns every registration of the member, R611 and R612.
            Assert.Equal(new[] { "R611", "R612" }, dal.CheckDuplicateCust(611).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["ClieCode"]));
            Assert.True(dal.CheckDuplicateBSEClientCode("R612"));
            Assert.False(dal.CheckDuplicateBSEClientCode("R613"));

            // A second registration with the same holding still counts as one match.
            StandIn.Sql("INSERT INTO BSECustRegi (ClieCode, MembID, HoldID, TaxStatus, ClieApplName2) VALUES (@p0, @p1, @p2, @p3, @p4)", "R614", 611, "JO", "01", "Sita");
            // A match needs the same holding, tax status, member and second applicant name. The
            // extra row R614 does not change the result.
            Assert.True(dal.CheckDuplicateHoldingPattern("JO", "01", 611, "Sita", null));
            // Empty names match R611, whose second applicant name is null.
            Assert.True(dal.CheckDuplicateHoldingPattern("SI", "01", 611, "", ""));
            Assert.False(dal.CheckDuplicateHoldingPattern("JO", "01", 611, "Gita", null));
            // The same holding under another member is not a duplicate.
            Assert.False(dal.CheckDuplicateHoldingPattern("JO", "01", 612, "Sita", null));
        }
    }

    public class BSEClientTests : StandInTest
    {
        [Fact]
        public void BSEClientsAreSavedAndCountedOnlyWhenTheirSaveGivesAnId()
        {
            // R621 already belongs to member 620, so a later row claiming that code is refused.
            StandIn.Sql("DELETE FROM BSECustRegi");
            StandIn.Sql("INSERT INTO BSECustRegi (ClieCode, MembID) VALUES (@p0, @p1)", "R621", 620);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // The same three rows are saved twice below, first with the BSECustomer layout and
            // then with BSECustomerNew.
            object[][] rows =
            {
                Row("CustRegi", 0, "MembId", "621", "IFAID", 1, "BSEClieCode", "R622", "CliePAN", "PANPA6220A"),
                Row("CustRegi", 0, "MembId", "622", "IFAID", 1, "BSEClieCode", "R621"),
                Row("CustRegi", 0, "MembId", "623", "IFAID", 1, "BSEClieCode", "R623")
            };

            // The second row's client code is taken: its save gives no id, so it is not counted
            // and its logins are not mapped to the customer saved before it.
            StandIn.Sql("DELETE FROM BSECustLogiDetaMap");
            // The returned count is a string and counts only saves that produced an id. Each id in
            // the comma list is mapped to each saved customer: two customers times two ids gives
            // the four rows checked next.
            Assert.Equal("2", dal.SaveBSECustomer(Rows(BSECustomer, rows), "71,72", 5));
            // The || operator concatenates strings in this SQL dialect. ORDER BY 1 sorts the rows
            // so the joined text is stable.
            Assert.Equal("R622:71|R622:72|R623:71|R623:72", string.Join("|", StandIn.Sql("SELECT c.ClieCode || ':' || m.LogiDetaID FROM BSECustLogiDetaMap m JOIN BSECustRegi c ON c.CustRegiID = m.CustRegiID ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.Equal("PANPA6220A", StandIn.Sql("SELECT CliePAN FROM BSECustRegi WHERE ClieCode = @p0", "R622").Rows[0][0]);
            // The refused row did not take over R621 from member 620.
            Assert.Equal(620, Convert.ToInt32(StandIn.Sql("SELECT MembID FROM BSECustRegi WHERE ClieCode = @p0", "R621").Rows[0][0]));

            StandIn.Sql("DELETE FROM BSECustRegi WHERE ClieCode IN (@p0, @p1)", "R622", "R623");
            // An empty login list still saves both rows, and the count is again 2. Together with
            // R621 that leaves three registrations.
            Assert.Equal("2", dal.SaveBSECustomerNew(Rows(BSECustomerNew, rows), "", 5));
            Assert.Equal(3, Count("SELECT COUNT(*) FROM BSECustRegi"));
        }

        [Fact]
        public void ClientStatusesAreUpdatedSingleListedAndInBulk()
        {
            StandIn.Sql("DELETE FROM BSECustRegi");
            // @p6 (true) marks R631 and R632 as offline and @p7 (false) marks R633; this decides
            // the max-code lookup below.
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode, IsBSEOffline) VALUES (@p0, @p1, @p6), (@p2, @p3, @p6), (@p4, @p5, @p7)",
                631, "R631", 632, "R632", 633, "R633", true, false);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // as int? yields null for DBNull and also for any boxed value that is not an int.
            Func<string, int?> status = code => StandIn.Sql("SELECT RegiStat FROM BSECustRegi WHERE ClieCode = @p0", code).Rows[0][0] as int?;

            // The status string "2" is stored as the integer 2.
            dal.UpdateBSECustRegiStatus("R631", "2");
            Assert.Equal(2, status("R631"));

            // Sets the given status on every listed client code.
            Assert.True(dal.UpdateClientRegiStatus(StandIn.Table(new[] { "ClieCode" }, new object[] { "R632" }, new object[] { "R633" }), "1"));
            Assert.Equal(new int?[] { 2, 1, 1 }, new[] { "R631", "R632", "R633" }.Select(status));
            // Returns false when its only code matches no registration.
            Assert.False(dal.UpdateClientRegiStatus(StandIn.Table(new[] { "ClieCode" }, new object[] { "R639" }), "1"));

            // Each row carries its own status, so R631 becomes 0 and R633 becomes 3, while the
            // unlisted R632 keeps 1.
            dal.BSEBulkUpdateClientStatus(StandIn.Table(new[] { "ClieCode", "Status" }, new object[] { "R631", "0" }, new object[] { "R633", "3" }));
            Assert.Equal(new int?[] { 0, 1, 3 }, new[] { "R631", "R632", "R633" }.Select(status));

            // R633 is the highest code, but it is not offline, so the highest offline code, R632,
            // is returned.
            Assert.Equal("R632", dal.GetMaxClieCodeForBSEOfflineMode());
            // The id comes back as a string, and an unknown code gives an empty string.
            Assert.Equal("632", dal.GetCustRegiID("R632"));
            Assert.Equal("", dal.GetCustRegiID("R639"));
        }

        [Fact]
        public void StateCodesAndTheClientEmailOfAnOrderAreLookedUp()
        {
            StandIn.Sql("DELETE FROM BSEStateMapp; DELETE FROM BSECustRegi; DELETE FROM PurchaseOrder WHERE ClieOrderID = @p0", "R64100000001");
            StandIn.Sql("INSERT INTO BSEStateMapp (StateID, BSEStateCode) VALUES (@p0, @p1), (@p2, @p3)", 27, "MA", 29, "KA");
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode, Email) VALUES (@p0, @p1, @p2)", 641, "R641", "r641@example.com");
            StandIn.Sql("INSERT INTO PurchaseOrder (ClieOrderID, CustRegiID) VALUES (@p0, @p1)", "R64100000001", 641);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // The state mapping is looked up in both directions; an unmapped code gives an empty
            // string.
            Assert.Equal("KA", dal.GetBSEStateCode(29));
            Assert.Equal("27", dal.GetBSEStateID("MA"));
            Assert.Equal("", dal.GetBSEStateID("ZZ"));
            // The order id is linked through PurchaseOrder's CustRegiID to the registration
            // holding the email. An unknown order returns an empty table rather than null.
            Assert.Equal("r641@example.com", dal.GetClientEmailIfo("R64100000001").Rows[0]["Email"]);
            Assert.Empty(dal.GetClientEmailIfo("R64100000002").Rows.Cast<DataRow>());
        }
    }

    public class MemberImportTests : StandInTest
    {
        /// <summary>
        /// Builds one upload row with only PAN, group code, DOB, KYC and tax status set; every
        /// other upload column stays DBNull.
        /// </summary>
        private static DataRow Upload(string pan, string grouCode, string dob)
        {
            return Rows(Member, Row("PAN", pan, "GrouCode", grouCode, "DOB", dob, "KYC", "True", "Taxstatus", "01")).Rows[0];
        }

        /// <summary>
        /// Deletes only groups coded IM% and the members in them or with IMPAN% PANs, but every
        /// NLCustomer row.
        /// </summary>
        private static void Clear()
        {
            StandIn.Sql("DELETE FROM WEGroupMember WHERE GrouID IN (SELECT GrouID FROM WEGroup WHERE GrouCode LIKE @p0) OR PANNo LIKE @p1; " +
                "DELETE FROM WEGroup WHERE GrouCode LIKE @p0; DELETE FROM NLCustomer", "IM%", "IMPAN%");
        }

        [Fact]
        public void ANewMemberGetsANewGroupWithTheMemberAsItsHead()
        {
            Clear();
            // The residential address id is null and the office id is 12. Both remarks end in a
            // comma.
            StandIn.Sql("INSERT INTO NLCustomer (NLLogID, NLTypeID, ResiAddrID, OffiAddrID, Mobi, Emai, RemarksResi, RemarksOffi) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", 651, 1, null, 12, "9800000651", "im651@example.com", "Near park,", "Tower B,");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // The code is the name's first three letters upper-cased plus a three-digit number,
            // starting at 001 when no such code exists.
            string code = dal.GetNewGroupCode("Imran");
            Assert.Equal("IMR001", code);
            // A non-empty new group code with a blank upload group code creates a group. The
            // returned Hashtable carries the new GrouID and MembID.
            Hashtable saved = dal.AutoCreateMember(651, 1, 5, 0, code, new[] { "Imran", "", "Khan HUF", "IMRAN" }, 1, 1, 0, Upload("IMPAN0651A", "", "1980-01-02"));

            int grouID = Convert.ToInt32(saved["GrouID"]);
            int membID = Convert.ToInt32(saved["MembID"]);
            Assert.True(membID > 0);
            DataRow group = StandIn.Sql("SELECT GrouCode, HeadMembID, IsCorp, CommAddrID, SendSMSOnMobi1, EmaiID, Remarks FROM WEGroup WHERE GrouID = @p0", grouID).Rows[0];
            // The new member becomes the group head. CommAddrID takes the office address 12
            // because the residential one is null. The remarks are joined as shown, with the final
            // trailing comma dropped.
            Assert.Equal(new object[] { "IMR001", membID, true, 12, true, "im651@example.com", "Near park,Tower B" }, group.ItemArray);
            DataRow member = StandIn.Sql("SELECT GrouID, MembName, ShortName FROM WEGroupMember WHERE MembID = @p0", membID).Rows[0];
            // The empty middle part is skipped, so the name parts are joined with single spaces.
            // The fourth part becomes ShortName.
            Assert.Equal(new object[] { grouID, "Imran Khan HUF", "IMRAN" }, member.ItemArray);
            // Once the first code is saved, the next free number is 002.
            Assert.Equal("IMR002", dal.GetNewGroupCode("Imran"));
            StandIn.Sql("INSERT INTO WEGroup (GrouCode) VALUES (@p0)", "IMR005");
            // The next number follows the highest existing one, not the count: after 005 exists,
            // 006 is returned.
            Assert.Equal("IMR006", dal.GetNewGroupCode("Imran"));
        }

        [Fact]
        public void AMemberJoinsTheGroupItsCodeNamesUnderAShortNameOfItsOwn()
        {
            Clear();
            StandIn.Sql("INSERT INTO WEGroup (GrouID, GrouCode, GrouName) VALUES (@p0, @p1, @p2)", 652, "IMS001", "Shah");
            StandIn.Sql("INSERT INTO WEGroupMember (GrouID, MembName, PANNo, ShortName) VALUES (@p0, @p1, @p2, @p3)", 652, "Ravi Shah", "IMPAN0652A", "RAVI");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // An empty new code with the upload group code IMS001 joins the existing group 652
            // instead of creating one.
            Hashtable saved = dal.AutoCreateMember(652, 1, 5, 0, "", new[] { "Ravi", "", "Shah", "RAVI" }, 1, 0, 0, Upload("IMPAN0652B", "IMS001", ""));

            Assert.Equal(652, Convert.ToInt32(saved["GrouID"]));
            // RAVI is already taken in the group, so the new member gets RAVI followed by four
            // digits.
            Assert.Matches("^RAVI[0-9]{4}$", (string)StandIn.Sql("SELECT ShortName FROM WEGroupMember WHERE MembID = @p0", Convert.ToInt32(saved["MembID"])).Rows[0][0]);
            // Joining an existing group does not make the new member its head.
            Assert.Equal(DBNull.Value, StandIn.Sql("SELECT HeadMembID FROM WEGroup WHERE GrouID = @p0", 652).Rows[0][0]);

            using (IDbConnection connection = StandIn.DataLib().GetConnection())
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                // The lookup runs inside the caller's transaction and returns the group id in
                // LookUpID; an unknown code gives no rows.
                Assert.Equal(652, Convert.ToInt32(dal.GetGrouIDbyGrouCode_New(transaction, "IMS001").Rows[0]["LookUpID"]));
                Assert.Empty(dal.GetGrouIDbyGrouCode_New(transaction, "IMS009").Rows.Cast<DataRow>());
                transaction.Commit();
            }
        }

        [Fact]
        public void AKnownPANAnUnknownGroupCodeOrATakenNewCodeImportsNothing()
        {
            Clear();
            StandIn.Sql("INSERT INTO WEGroup (GrouID, GrouCode, GrouName) VALUES (@p0, @p1, @p2)", 653, "IMT001", "Taken");
            StandIn.Sql("INSERT INTO WEGroupMember (GrouID, MembName, PANNo, ShortName) VALUES (@p0, @p1, @p2, @p3)", 653, "Old", "IMPAN0653A", "OLD");
            StandIn.Sql("INSERT INTO NLCustomer (NLLogID, NLTypeID, ResiAddrID) VALUES (@p0, @p1, @p2)", 653, 1, 3);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            string[] name = { "New", "", "Member", "NEW" };

            // The PAN already belongs to a member, so nothing is imported and null is returned.
            Assert.Null(dal.AutoCreateMember(653, 1, 5, 0, "IMT002", name, 1, 1, 0, Upload("IMPAN0653A", "", "")));
            // The upload names a group code that does not exist.
            Assert.Null(dal.AutoCreateMember(653, 1, 5, 0, "", name, 1, 1, 0, Upload("IMPAN0653B", "IMT009", "")));
            // The new group code IMT001 is already taken.
            Assert.Null(dal.AutoCreateMember(653, 1, 5, 0, "IMT001", name, 1, 1, 0, Upload("IMPAN0653B", "", "")));

            // None of the three refused imports left a group or a member behind.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM WEGroup WHERE GrouCode LIKE @p0", "IM%"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM WEGroupMember WHERE PANNo LIKE @p0", "IMPAN%"));
        }

        [Fact]
        public void AFailureAfterTheGroupIsSavedLeavesNeitherGroupNorMember()
        {
            Clear();
            StandIn.Sql("INSERT INTO NLCustomer (NLLogID, NLTypeID, ResiAddrID) VALUES (@p0, @p1, @p2)", 654, 1, 4);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // The unparseable DOB throws FormatException after the group is saved, according to
            // the test's name.
            Assert.Throws<FormatException>(() => dal.AutoCreateMember(654, 1, 5, 0, "IMU001", new[] { "Uma", "", "Iyer", "UMA" }, 1, 1, 0, Upload("IMPAN0654A", "", "not a date")));

            // Both the group and the member are gone after the failure, so the whole import is
            // undone.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM WEGroup WHERE GrouCode = @p0", "IMU001"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM WEGroupMember WHERE PANNo = @p0", "IMPAN0654A"));
            // The same code can be used again, which shows the failed attempt kept nothing.
            Assert.NotNull(dal.AutoCreateMember(654, 1, 5, 0, "IMU001", new[] { "Uma", "", "Iyer", "UMA" }, 1, 1, 0, Upload("IMPAN0654A", "", "")));
        }
    }

    public class FatcaTests : StandInTest
    {
        [Fact]
        public void FatcaDeclarationsAreSavedAndTheirStatusRecorded()
        {
            StandIn.Sql("DELETE FROM BSEFatca");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // Pairs shared by both rows; each row's own pairs are appended and ToArray turns the
            // result back into an object[] row.
            object[] common = { "TaxStatus", "1", "NW_DATE", "2024-03-31", "IncSlab", "3", "StatFlag", "0" };

            Assert.True(dal.SaveFatcaRegistration(Rows(Fatca,
                common.Concat(Row("MembID", "661", "PO_BIR_INC", "Pune", "UBO_DOB", "")).ToArray(),
                common.Concat(Row("MembID", "662", "PO_BIR_INC", "Goa", "UBO_DOB", "1990-05-01")).ToArray())));
            // A null table is accepted and returns true.
            Assert.True(dal.SaveFatcaRegistration(null));

            DataTable saved = StandIn.Sql("SELECT MembID, PlacOfBirt, NetWortAson, IncSlab, UBO_DOB FROM BSEFatca ORDER BY MembID");
            // Strings are stored in typed columns: MembID and IncSlab become numbers, NW_DATE
            // becomes a DateTime, and the empty UBO_DOB becomes DBNull.
            Assert.Equal(new object[] { 661, "Pune", new DateTime(2024, 3, 31), 3, DBNull.Value }, saved.Rows[0].ItemArray);
            Assert.Equal(new DateTime(1990, 5, 1), saved.Rows[1]["UBO_DOB"]);

            // Only member 662 gets the status and response message; 661's Status stays DBNull.
            Assert.True(dal.UpdateFatcaDetailStatus("662", "Y", "Accepted", 1));
            Assert.Equal(new object[] { DBNull.Value, "Y" }, StandIn.Sql("SELECT Status FROM BSEFatca ORDER BY MembID").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            Assert.Equal("Accepted", StandIn.Sql("SELECT RespMess FROM BSEFatca WHERE MembID = @p0", 662).Rows[0][0]);
        }
    }
}
