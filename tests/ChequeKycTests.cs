using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Bralerio.Shared;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Cheque collection and deposit challans.</summary>
    public class ChequeCollectionTests : StandInTest
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets a fresh DAL and a
        /// fresh run of the constructor.
        /// </summary>
        private readonly IOnlineTransactionDAL dal;

        public ChequeCollectionTests()
        {
            // Both tables are emptied first because the tests assert exact row lists and zero
            // counts.
            StandIn.Sql("DELETE FROM BSEChequeCollection; DELETE FROM BSEChequeDepositChallan");
            dal = new OnlineTransaction(dataLib);
        }

        /// <summary>
        /// The values are fixed (member 7, IFSC HDFC0000123), so cheques differ only by group,
        /// number, date, amount and orders. The OrderIDs array is read back as one comma-joined
        /// string, so "101", "102" becomes "101,102". Tests pass "" for a new cheque and an
        /// existing integer ID to edit one.
        /// </summary>
        private static DBParameters Cheque(object chequeID, string groupID, string chequeNumber, string date, string amount, params string[] orderIDs)
        {
            DBParameters cheque = StandIn.Parameters("ChequeGroupID", groupID, "BSEMembID", "7", "IFSCCode", "HDFC0000123",
                "AccountNumber", "50100012345", "ChequeNumber", chequeNumber, "ChequeDate", date, "ChequeAmount", amount, "DepositBank", "HDFC Fort",
                "OrderIDs", orderIDs, "Remarks", "", "Status", "Collected", "UserID", "3");
            // A null ID leaves the optional ChequeID and ChequeChallanID out, as a caller may.
            if (chequeID != null)
            {
                cheque.Add("ChequeID", chequeID);
                cheque.Add("ChequeChallanID", "");
            }
            return cheque;
        }

        /// <summary>
        /// UniqueID joins the group IDs, so { "G1", "G2" } gives "U-G1G2". The DepositChallanNo
        /// array is read back joined with commas.
        /// </summary>
        private static DBParameters Challan(object challanID, string[] groupIDs, string[] challanNos, string total)
        {
            DBParameters challan = StandIn.Parameters("BSEMembID", "7", "UniqueID", "U-" + string.Join("", groupIDs), "TotalAmount", total,
                "DepositChallanNo", challanNos, "ChequeGroupIDs", groupIDs, "Remarks", "", "Status", "Deposited", "UserID", "3");
            if (challanID != null)
                challan.Add("ChequeChallanID", challanID);
            return challan;
        }

        /// <summary>
        /// Row order is kept, so the assertions also check the order in which the DAL returns rows.
        /// </summary>
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        /// <summary>
        /// Reads the identity the database assigned on save. Rows[0] throws if no cheque has that
        /// number.
        /// </summary>
        private int ChequeID(string chequeNumber)
        {
            return Convert.ToInt32(StandIn.Sql("SELECT ChequeID FROM BSEChequeCollection WHERE ChequeNumber = @p0", chequeNumber).Rows[0][0]);
        }

        [Fact]
        public void ChequesAreCollectedPutOnAChallanAndDeleted()
        {
            // The first cheque passes an empty ChequeID and the second omits it. Both must insert.
            Assert.True(dal.SaveChequeCollectionOrder(Cheque("", "G1", "000111", "2024-03-15", "1500.50", "101", "102")));
            Assert.True(dal.SaveChequeCollectionOrder(Cheque(null, "G2", "000112", "2024-03-15", "1000", "103")));
            Assert.True(dal.SaveChequeCollectionOrder(Cheque("", "G3", "000113", "2024-03-16", "200", "104")));

            DataTable collected = dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-03-15")).Tables[0];
            // Only the two cheques dated 2024-03-15 are listed. 000113 is on the 16th.
            Assert.Equal(new[] { "000111", "000112" }, Column(collected, "ChequeNumber"));
            Assert.Equal(new[] { "101,102", "103" }, Column(collected, "OrderIDs"));
            Assert.Equal(1500.50m, collected.Rows[0]["ChequeAmount"]);

            string[] challanNos = { "DC-2024-03-15-000111", "DC-2024-03-15-000112", "DC-2024-03-15-000113" };
            // The total 2500.50 is 1500.50 from G1 plus 1000 from G2.
            Assert.True(dal.SaveBSEChequeDepositChallan(Challan(null, new[] { "G1", "G2" }, challanNos, "2500.50")));
            // Once their groups are on a challan, the cheques drop out of the collection listing
            // for that date.
            Assert.Empty(dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-03-15")).Tables[0].Rows.Cast<DataRow>());
            DataTable challan = dal.GetBSEChequeChallanGeneration(StandIn.Parameters("ChequeDate", "2024-03-15")).Tables[0];
            Assert.Equal(new[] { "000111", "000112" }, Column(challan, "ChequeNumber"));
            // All three challan numbers are stored together as one comma-separated value on the
            // row.
            Assert.Equal(string.Join(",", challanNos), challan.Rows[0]["DepositChallanNo"]);
            Assert.Equal(2500.50m, challan.Rows[0]["TotalAmount"]);

            Assert.True(dal.DeleteBSEChequeDepositChallan(Convert.ToString(challan.Rows[0]["ChequeChallanID"])));
            Assert.Empty(dal.GetBSEChequeChallanGeneration(StandIn.Parameters("ChequeDate", "2024-03-15")).Tables[0].Rows.Cast<DataRow>());
            Assert.True(dal.DeleteChequeCollectionOrder(Convert.ToString(ChequeID("000111"))));
            // Deleting the challan put 000112 back in the collection listing, and only 000111 was
            // deleted directly.
            Assert.Equal(new[] { "000112" }, Column(dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-03-15")).Tables[0], "ChequeNumber"));
            Assert.Equal(new[] { "000113" }, Column(dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-03-16")).Tables[0], "ChequeNumber"));
        }

        [Fact]
        public void ACollectedChequeKeepsItsWholeIFSCCodeAndIsEditedUnderItsID()
        {
            dal.SaveChequeCollectionOrder(Cheque("", "G1", "000211", "2024-04-01", "900", "201"));
            int chequeID = ChequeID("000211");

            // Saving with the existing ID must update that row. The Single call below fails if a
            // second row was inserted.
            dal.SaveChequeCollectionOrder(Cheque(chequeID, "G1", "000211", "2024-04-01", "950", "201", "202"));

            DataRow cheque = dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-04-01")).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(chequeID, cheque["ChequeID"]);
            Assert.Equal(950m, cheque["ChequeAmount"]);
            Assert.Equal("201,202", cheque["OrderIDs"]);
            // The full 11-character IFSC code must come back unchanged.
            Assert.Equal("HDFC0000123", cheque["IFSCCode"]);
        }

        [Fact]
        public void AChallanSavedAgainHoldsOnlyTheGroupsItNowLists()
        {
            dal.SaveChequeCollectionOrder(Cheque("", "G1", "000311", "2024-05-02", "100", "301"));
            dal.SaveChequeCollectionOrder(Cheque("", "G2", "000312", "2024-05-02", "200", "302"));
            dal.SaveBSEChequeDepositChallan(Challan("", new[] { "G1", "G2" }, new[] { "DC9" }, "300"));
            // The challan was saved with an empty ID, so its generated ID is read with raw SQL.
            int challanID = Convert.ToInt32(StandIn.Sql("SELECT ChequeChallanID FROM BSEChequeDepositChallan").Rows[0][0]);

            // The challan is re-saved under the same ID but now lists only G2, with total 200.
            dal.SaveBSEChequeDepositChallan(Challan(challanID, new[] { "G2" }, new[] { "DC9" }, "200"));

            DataTable challan = dal.GetBSEChequeChallanGeneration(StandIn.Parameters("ChequeDate", "2024-05-02")).Tables[0];
            Assert.Equal(new[] { "000312" }, Column(challan, "ChequeNumber"));
            Assert.Equal(challanID, challan.Rows[0]["ChequeChallanID"]);
            Assert.Equal(200m, challan.Rows[0]["TotalAmount"]);
            // G1's cheque, no longer on the challan, is back in the collection listing.
            Assert.Equal(new[] { "000311" }, Column(dal.GetBSEChequeCollectionDetails(StandIn.Parameters("ChequeDate", "2024-05-02")).Tables[0], "ChequeNumber"));
        }

        [Fact]
        public void ABadIDOrOrderListStopsTheSaveBeforeAnythingIsWritten()
        {
            // The ChequeChallanID C1 is not numeric, and the save is expected to throw
            // FormatException.
            Assert.Throws<FormatException>(() => dal.SaveChequeCollectionOrder(StandIn.Parameters("ChequeID", "", "ChequeGroupID", "G1", "ChequeChallanID", "C1")));
            // The lone null binds to the params array itself, so OrderIDs is null rather than an
            // array holding null.
            DBParameters noOrders = Cheque("", "G1", "000411", "2024-06-03", "100", null);
            Assert.Throws<ArgumentNullException>(() => dal.SaveChequeCollectionOrder(noOrders));
            // Every value is well formed except BSEMembID "M7", which is expected to cause the
            // FormatException.
            Assert.Throws<FormatException>(() => dal.SaveChequeCollectionOrder(StandIn.Parameters("ChequeID", "", "ChequeGroupID", "G1", "ChequeChallanID", "",
                "BSEMembID", "M7", "IFSCCode", "", "AccountNumber", "", "ChequeNumber", "000412", "ChequeDate", "2024-06-03", "ChequeAmount", "1",
                "DepositBank", "", "OrderIDs", new[] { "402" }, "Remarks", "", "Status", "", "UserID", "3")));
            // DepositChallanNo is a plain string here, where the helper passes an array, and
            // InvalidCastException is expected.
            Assert.Throws<InvalidCastException>(() => dal.SaveBSEChequeDepositChallan(StandIn.Parameters("ChequeChallanID", "", "BSEMembID", "7", "UniqueID", "U",
                "TotalAmount", "1", "DepositChallanNo", "DC1", "ChequeGroupIDs", new[] { "G1" })));

            // Both tables are still empty, so each failure happened before any write.
            Assert.Equal(0, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSEChequeCollection").Rows[0][0]));
            Assert.Equal(0, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSEChequeDepositChallan").Rows[0][0]));
        }
    }

    /// <summary>KYC, video KYC, risk profile and financial circulars.</summary>
    public class KycTests : StandInTest
    {
        /// <summary>
        /// Column order of the video KYC tables built below.
        /// </summary>
        private static readonly string[] VideoKycColumns = { "IFAID", "DistId", "ARN", "EUIN", "Kyc", "ICICIconKey", "ICICIconSec" };

        private readonly IOnlineTransactionDAL dal;

        public KycTests()
        {
            // The constructor clears nothing, so each test clears the tables it depends on.
            dal = new OnlineTransaction(dataLib);
        }

        [Fact]
        public void KycFlagsAndVideoKycSettingsAreSavedAndRead()
        {
            StandIn.Sql("DELETE FROM BSECustRegi; DELETE FROM VideoKyc");
            // Customers 91 and 92 belong to member 9 and customer 93 to member 10. None has KYC
            // done.
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode, MembID, IsKYCDone) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                91, "C091", 9, 0, 92, "C092", 9, 0, 93, "C093", 10, 0);

            Assert.True(dal.UpdateKyc(9, 91, true));
            Assert.True(dal.UpdateKyc(10, 92, true));
            Assert.True(dal.SaveVideoKycData(StandIn.Table(VideoKycColumns, new object[] { "5", "3", "ARN-1", "E1", "False", "key1", "sec1" })));
            // IFAID 5 is saved a second time, and the later settings must replace the first.
            Assert.True(dal.SaveVideoKycData(StandIn.Table(VideoKycColumns, new object[] { "5", "3", "ARN-2", "E2", "True", "key2", "sec2" },
                new object[] { "6", "3", "ARN-6", "E6", "True", "key6", "sec6" })));

            DataSet details = dal.VidioKycDetails(StandIn.Parameters("membid", "9", "Ifaid", "5"));
            Assert.Equal(new[] { true, false }, details.Tables[0].Rows.Cast<DataRow>().Select(r => (bool)r["IsKYCDone"]));
            DataRow settings = details.Tables[1].Rows.Cast<DataRow>().Single();
            Assert.Equal("ARN-2", settings["ARN"]);
            // The Kyc text "True" is read back as the boolean IFAKYCFlag.
            Assert.Equal(true, settings["IFAKYCFlag"]);
            Assert.Equal("sec2", settings["ICICIconSec"]);
            // No settings row comes back for member 10 with IFA 6, even though IFA 6 was saved
            // above.
            Assert.Empty(dal.VidioKycDetails(StandIn.Parameters("membid", "10", "Ifaid", "6")).Tables[1].Rows.Cast<DataRow>());
        }

        [Fact]
        public void RiskAppetiteIsReadForTheGroupMember()
        {
            StandIn.Sql("DELETE FROM MembRiskApp");
            StandIn.Sql("INSERT INTO MembRiskApp (GroupId, MembID, RiskAppetite) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)",
                1, 11, "Moderate", 1, 12, "Aggressive", 2, 11, "Conservative");

            // Member 11 exists in groups 1 and 2, so the lookup uses both GroupId and MembID.
            // Group 1 with member 12 matches one row.
            DataTable risk = dal.GetRiskAppetiteData(StandIn.Table(new[] { "GroupId", "MembID" }, new object[] { "1", "12" })).Tables[0];

            Assert.Equal("Aggressive", risk.Rows.Cast<DataRow>().Single()["RiskAppetite"]);
        }

        [Fact]
        public void FinancialCircularCredentialsAreSavedAndReplaced()
        {
            string[] columns = { "TenantId", "UserID", "Password" };

            // FinCir is not cleared first, so this test relies on each save replacing whatever is
            // stored.
            Assert.True(dal.SaveFinCirData(StandIn.Table(columns, new object[] { "T1", "u1", "p1" })));
            Assert.True(dal.SaveFinCirData(StandIn.Table(columns, new object[] { "T2", "u2", "p2" })));

            DataRow saved = dal.GetFinCirData().Tables[0].Rows.Cast<DataRow>().Single();
            // Comparing ItemArray also checks that the table holds exactly these three columns in
            // this order.
            Assert.Equal(new object[] { "T2", "u2", "p2" }, saved.ItemArray);
        }

        [Fact]
        public void NoTableOrAKycFlagOfOneSavesNothing()
        {
            StandIn.Sql("DELETE FROM VideoKyc; DELETE FROM FinCir");

            // A null table returns false instead of throwing.
            Assert.False(dal.SaveVideoKycData(null));
            Assert.False(dal.SaveFinCirData(null));
            // A Kyc value of "1" throws FormatException, while "True" and "False" are accepted
            // above.
            Assert.Throws<FormatException>(() => dal.SaveVideoKycData(StandIn.Table(VideoKycColumns, new object[] { "7", "3", "ARN-7", "E7", "1", "k", "s" })));

            // Both counts are added together, so any row in either table fails the test.
            Assert.Equal(0, Convert.ToInt32(StandIn.Sql("SELECT (SELECT COUNT(*) FROM VideoKyc) + (SELECT COUNT(*) FROM FinCir)").Rows[0][0]));
        }
    }
}
