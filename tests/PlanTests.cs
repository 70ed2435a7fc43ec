/*
 * Tests the online-transaction data layer's save, read, confirm and delete calls for XSIP, ISIP,
 * SWP and STP registrations, against a database seeded with a three-row scheme master. Each test
 * clears the tables it uses and builds input with StandIn.Table, which pairs a column-name array
 * with value arrays in the same order. It then saves the rows and checks them through the read
 * methods. The tests expect a row's scheme code to be resolved from BSESchemeMast by unique number
 * and amount, with the row's own code kept when nothing matches. Confirmation runs in two steps: a
 * customer confirmation sets Status, and a later BSE confirmation overwrites it and records BSE's
 * order id and remark.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>BSE XSIP, ISIP, SWP and STP plans.</summary>
    public class PlanTests : StandInTest
    {
        /// <summary>
        /// AMC code shared by the seeded master rows and by the AMCID and BSEAMCCode of every input
        /// row; the constructor deletes master rows by it, so each run starts from the same three
        /// schemes.
        /// </summary>
        private const string Amc = "PLANAMC";

        /// <summary>
        /// Column order of an XSIP input table; Xsip returns its 22 values at exactly these
        /// positions, so adding a column here needs a value at the same index there.
        /// </summary>
        private static readonly string[] XsipColumns = { "XSIPID", "AMCID", "ScheName", "FoliNo", "SIPAmou", "Freq", "StartDate", "NoOfInst",
            "GeneFistOrdeTody", "EUIN", "SubBrok", "MandId", "Remark", "MembID", "BSEClieCode", "BSEAMCCode", "FoliVal", "BrokerageAmount",
            "regType", "UniqNo", "SchemeCode", "LogiDetaID" };

        /// <summary>
        /// The first six names are order-level fields, which SaveISIPRegistration copies into the
        /// single BSESIPOrder row; the rest describe one scheme per row.
        /// </summary>
        private static readonly string[] IsipColumns = { "OrderID", "CreaBy", "ModiBy", "EUIN", "regType", "OrderSource", "XSIPID", "AMCID",
            "ScheName", "FoliNo", "SIPAmou", "Freq", "StartDate", "NoOfInst", "GeneFistOrdeTody", "SubBrok", "MandId", "Remark", "MembID",
            "BSEClieCode", "BSEAMCCode", "FoliVal", "BrokerageAmount", "UniqNo", "SchemeCode" };

        /// <summary>
        /// Matches the 24 values Swp returns, position by position.
        /// </summary>
        private static readonly string[] SwpColumns = { "SWPID", "ClieCode", "AMCID", "ScheName", "FoliID", "WithdrawAmou", "WithdrawUnit", "Freq",
            "StartDate", "NoOfInst", "GeneFistOrdeTody", "EUIN", "SubBrok", "Remark", "MembID", "CustRegiID", "BSEAMCCode", "InterRefNumb",
            "FoliNo", "UniqNo", "SchemeCode", "LogiDetaID", "SaleChanID", "DistID" };

        /// <summary>
        /// Adds the target scheme (ToScheName, ToUniqNo, ToSchemeCode) to the SWP-like fields, and
        /// matches the 26 values Stp returns.
        /// </summary>
        private static readonly string[] StpColumns = { "STPID", "ClieCode", "AMCID", "FromScheName", "FoliID", "TransferAmou", "ToScheName", "Freq",
            "StartDate", "NoOfInst", "GeneFistOrdeTody", "EUIN", "SubBrok", "Remark", "MembID", "CustRegiID", "BSEAMCCode", "InterRefNumb",
            "FoliNo", "UniqNo", "SchemeCode", "ToUniqNo", "ToSchemeCode", "LogiDetaID", "SaleChanID", "DistID" };

        private readonly IOnlineTransactionDAL dal;

        public PlanTests()
        {
            // xUnit builds a new instance for each test, so this reseeding runs before every fact.
            dal = new OnlineTransaction(dataLib);
            // The SIP codes of two funds of one AMC, and a lump-sum code of the first that a SIP must not take.
            StandIn.Sql("DELETE FROM BSESchemeMast WHERE AMCCode = @p0", Amc);
            // Minimum amounts are 100, 500 and 1000. The tests rely on them: a SIP of 1500 on
            // scheme 501 resolves to PL-501-I and not to lump-sum PL-501-L, while 800 on scheme
            // 502 falls below 1000.
            StandIn.Sql("INSERT INTO BSESchemeMast (SCHEME_CODE, SchemeName, TranType, AMCCode, UNIQUE_NO, MinAmount) VALUES "
                + "(@p0, @p1, @p2, @p3, @p4, @p5), (@p6, @p7, @p8, @p9, @p10, @p11), (@p12, @p13, @p14, @p15, @p16, @p17)",
                "PL-501-L", "Plan Equity Fund", "P", Amc, 501, 100, "PL-501-I", "Plan Equity Fund", "I", Amc, 501, 500,
                "PL-502-I", "Plan Debt Fund", "I", Amc, 502, 1000);
        }

        /// <summary>
        /// XSIPID "0" marks a new registration. A uniqNo of "0" makes the save find the unique
        /// number by scheme name, and LogiDetaID "3" is kept unless customer confirmation passes
        /// another.
        /// </summary>
        private static object[] Xsip(string name, string amount, string uniqNo, string schemeCode)
        {
            return new object[] { "0", Amc, name, "F-" + uniqNo, amount, "MONTHLY", "2025-01-10", "12", "True", "E001", "SB1", "M77", "first",
                "901", "C901", Amc, "FV-" + uniqNo, "0.5", "1", uniqNo, schemeCode, "3" };
        }

        /// <summary>
        /// Always the equity fund with placeholder code OWN-SWP, which the save replaces only when
        /// uniqNo matches the master; CustRegiID 91, SaleChanID 2 and DistID 4 are checked later.
        /// </summary>
        private static object[] Swp(string amount, string uniqNo)
        {
            return new object[] { "0", "C901", Amc, "Plan Equity Fund", "11", amount, "0", "MONTHLY", "2025-02-05", "6", "False", "E001", "SB1",
                "swp", "901", "91", Amc, "R1", "F-" + uniqNo, uniqNo, "OWN-SWP", "3", "2", "4" };
        }

        /// <summary>
        /// Transfers from the debt fund (unique number 502, code OWN-FROM) to the equity fund;
        /// toUniqNo picks the target, and OWN-TO stays when it matches nothing.
        /// </summary>
        private static object[] Stp(string amount, string toUniqNo)
        {
            return new object[] { "0", "C901", Amc, "Plan Debt Fund", "12", amount, "Plan Equity Fund", "WEEKLY", "2025-03-01", "8", "True", "E001",
                "SB1", "stp", "901", "91", Amc, "R2", "F-502", "502", "OWN-FROM", toUniqNo, "OWN-TO", "3", "2", "4" };
        }

        private static DataRow Single(DataTable table)
        {
            // Fails the test unless the table holds exactly one row, and returns that row.
            return Assert.Single(table.Rows.Cast<DataRow>());
        }

        [Fact]
        public void XsipIsRegisteredConfirmedReportedAndDeleted()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi");
            // The save returns the new XSIPID as a string.
            string first = dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, Xsip("Plan Equity Fund", "1500", "501", "")));
            string second = dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, Xsip("Plan Debt Fund", "2000", "502", "")));
            int firstID = int.Parse(first), secondID = int.Parse(second);
            Assert.NotEqual(firstID, secondID);

            DataRow row = Single(dal.GetBSEXSIPRegistrationRow(firstID));
            // Traced: unique number 501 and amount 1500 meet PL-501-I's minimum of 500, so the
            // empty SchemeCode becomes PL-501-I. The string inputs come back as decimal, DateTime
            // and bool.
            Assert.Equal("PL-501-I", row["SchemeCode"]);
            Assert.Equal(1500m, row["SIPAmou"]);
            Assert.Equal(new DateTime(2025, 1, 10), row["StartDate"]);
            Assert.Equal(true, row["GeneFistOrdeTody"]);
            Assert.Equal("FV-501", row["FoliVal"]);
            Assert.Equal("PL-502-I", Single(dal.GetBSEXSIPOrderDeta(second))["SchemeCode"]);

            // The two-argument form leaves LogiDetaID at the input's 3; the overload below
            // replaces it with 8.
            Assert.True(dal.UpdateXSIPCustomerOrderConfirmation(first, 1));
            Assert.True(dal.UpdateXSIPCustomerOrderConfirmation(second, 1, 8));
            Assert.Equal(3, Single(dal.GetBSEXSIPOrderDeta(first))["LogiDetaID"]);
            Assert.Equal(8, Single(dal.GetBSEXSIPOrderDeta(second))["LogiDetaID"]);

            // Takes the registration id both as the string and as the number.
            Assert.True(dal.UpdateXSIPOrderConfirmationByBSE(first, 2, "X7001", "registered", firstID));
            Assert.True(dal.UpdateBSEXSIPOrderStatusDetail(first, "ACTIVE"));
            DataRow status = Single(dal.GetBSEXSIPOrderStatusDetail(first));
            Assert.Equal(2, status["Status"]);
            Assert.Equal("X7001", status["BSEXSipOrderID"]);
            Assert.Equal("registered", status["BSERemark"]);
            Assert.Equal("ACTIVE", status["OrderStatus"]);
            // The second registration was only customer-confirmed, so its Status stays 1.
            Assert.Equal(1, Single(dal.GetBSEXSIPOrderStatusDetail(second))["Status"]);

            // Deletes by id; the other registration must survive.
            Assert.True(dal.DeleteXsipRegistrationData(firstID));
            Assert.Empty(dal.GetBSEXSIPRegistrationRow(firstID).Rows.Cast<DataRow>());
            Assert.Single(dal.GetBSEXSIPRegistrationRow(secondID).Rows.Cast<DataRow>());
        }

        [Fact]
        public void IsipRowsAreSavedUnderOneNewOrderAndConfirmedTogether()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi; DELETE FROM BSESIPOrder");
            // Both rows carry OrderID "0", so they belong to a new order. Their creator fields
            // differ (40005/40006 against 5/6), which shows whose values the order takes.
            DataTable rows = StandIn.Table(IsipColumns,
                new object[] { "0", "40005", "40006", "E002", "2", "1", "0", Amc, "Plan Equity Fund", "F-501", "700", "MONTHLY", "2025-01-15", "24", "True",
                    "SB1", "M78", "isip", "902", "C902", Amc, "FV-501", "0", "501", "" },
                new object[] { "0", "5", "6", "E002", "2", "1", "0", Amc, "Plan Debt Fund", "F-502", "1200", "MONTHLY", "2025-01-15", "24", "False",
                    "SB1", "M78", "isip", "902", "C902", Amc, "FV-502", "0", "502", "" });

            string clientOrderID = dal.SaveISIPRegistration(rows);

            DataRow order = Single(StandIn.Sql("SELECT ClieOrderId, CreaBy, ModiBy, EUIN, RegiType, OrderSource FROM BSESIPOrder"));
            // Exactly one order row, carrying the first input row's CreaBy and ModiBy, and its
            // ClieOrderId equals the returned id.
            Assert.Equal(new object[] { clientOrderID, 40005, 40006, "E002", 2, 1 }, order.ItemArray);
            DataTable saved = dal.GetBSEISIPOrderDeta(clientOrderID);
            // Both schemes are stored under the one client order id, in input order: 700 ≥ 500
            // gives PL-501-I and 1200 ≥ 1000 gives PL-502-I.
            Assert.Equal(new[] { "PL-501-I", "PL-502-I" }, saved.Rows.Cast<DataRow>().Select(r => (string)r["SchemeCode"]));
            Assert.Equal(new[] { 700m, 1200m }, saved.Rows.Cast<DataRow>().Select(r => (decimal)r["SIPAmou"]));

            // One call with the client order id sets Status on every row of the order.
            Assert.True(dal.UpdateISIPCustomerOrderConfirmation(clientOrderID, 1));
            Assert.All(dal.GetBSEISIPOrderDeta(clientOrderID).Rows.Cast<DataRow>(), r => Assert.Equal(1, r["Status"]));
        }

        [Fact]
        public void SwpIsRegisteredConfirmedReportedAndDeleted()
        {
            StandIn.Sql("DELETE FROM BSESWPRegi");
            string first = dal.SaveSWPRegistration(StandIn.Table(SwpColumns, Swp("2500", "501")));
            // The same unique number may be registered twice; each call returns its own SWPID.
            string second = dal.SaveSWPRegistration(StandIn.Table(SwpColumns, Swp("3000", "501")));
            int firstID = int.Parse(first);

            DataRow row = Single(dal.GetBSESWPRegistrationRow(firstID));
            // OWN-SWP is replaced because 2500 reaches PL-501-I's minimum of 500.
            Assert.Equal("PL-501-I", row["SchemeCode"]);
            Assert.Equal(2500m, row["WithdrawAmou"]);
            Assert.Equal(91, row["CustRegiID"]);
            Assert.Equal(3000m, Single(dal.GetBSESWPOrderDeta(second))["WithdrawAmou"]);

            Assert.True(dal.UpdateSWPCustomerOrderConfirmation(first, 1));
            Assert.True(dal.UpdateSWPOrderConfirmationByBSE(first, 2, "S8001", "accepted", firstID));
            // The status detail holds, in order, the id, Status, BSE's order id and BSE's remark.
            Assert.Equal(new object[] { firstID, 2, "S8001", "accepted" }, Single(dal.GetBSESWPOrderStatusDetail(first)).ItemArray);
            // Never confirmed, so Status is still null.
            Assert.Equal(DBNull.Value, Single(dal.GetBSESWPOrderStatusDetail(second))["Status"]);

            Assert.True(dal.DeleteswpRegistrationData(firstID));
            Assert.Empty(dal.GetBSESWPRegistrationRow(firstID).Rows.Cast<DataRow>());
            Assert.Single(dal.GetBSESWPOrderDeta(second).Rows.Cast<DataRow>());
        }

        [Fact]
        public void StpIsRegisteredWithBothSchemesConfirmedReportedAndDeleted()
        {
            StandIn.Sql("DELETE FROM BSESTPRegi");
            string first = dal.SaveSTPRegistration(StandIn.Table(StpColumns, Stp("1500", "501")));
            string second = dal.SaveSTPRegistration(StandIn.Table(StpColumns, Stp("1800", "501")));
            int firstID = int.Parse(first);

            DataRow row = Single(dal.GetBSESTPRegistrationRow(firstID));
            // Both sides resolve separately: from scheme 502 with 1500 ≥ 1000 gives PL-502-I, and
            // to scheme 501 with 1500 ≥ 500 gives PL-501-I.
            Assert.Equal(new object[] { "Plan Debt Fund", "PL-502-I", "Plan Equity Fund", "PL-501-I", 1500m },
                new[] { row["FromScheName"], row["SchemeCode"], row["ToScheName"], row["ToSchemeCode"], row["TransferAmou"] });
            Assert.Equal(1800m, Single(dal.GetBSESTPOrderDeta(second))["TransferAmou"]);

            Assert.True(dal.UpdateSTPCustomerOrderConfirmation(first, 1));
            Assert.Equal(1, Single(dal.GetBSESTPOrderStatusDetail(first))["Status"]);
            // BSE's status 3 overwrites the customer's 1 that was just read back.
            Assert.True(dal.UpdateSTPOrderConfirmationByBSE(first, 3, "T9001", "rejected", firstID));
            Assert.Equal(new object[] { firstID, 3, "T9001", "rejected" }, Single(dal.GetBSESTPOrderStatusDetail(first)).ItemArray);

            Assert.True(dal.DeletestpRegistrationData(firstID));
            Assert.Empty(dal.GetBSESTPOrderDeta(first).Rows.Cast<DataRow>());
            Assert.Single(dal.GetBSESTPRegistrationRow(int.Parse(second)).Rows.Cast<DataRow>());
        }
        [Fact]
        public void AnXsipWithoutUniqueNumberTakesItFromTheSchemeNameAndIsSavedAgainUnderItsID()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi");
            // UniqNo "0" and placeholder code "OWN": the name gives 501, and 900 ≥ 500 then gives
            // PL-501-I.
            string refNo = dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, Xsip("Plan Equity Fund", "900", "0", "OWN")));

            DataTable saved = dal.GetBSEXSIPRegistrationRow(int.Parse(refNo));
            Assert.Equal(501, saved.Rows[0]["UniqNo"]);
            Assert.Equal("PL-501-I", saved.Rows[0]["SchemeCode"]);

            // The row read back is what an edit hands in again.
            saved.Rows[0]["SIPAmou"] = 1100m;
            // The table read back now has a nonzero XSIPID, so saving it updates that row and
            // returns the same id.
            Assert.Equal(refNo, dal.SaveXSIPRegistration(saved));
            Assert.Equal(1100m, Single(dal.GetBSEXSIPRegistrationRow(int.Parse(refNo)))["SIPAmou"]);
            // No second row was inserted by the edit.
            Assert.Single(StandIn.Sql("SELECT XSIPID FROM BSEXSIPRegi").Rows.Cast<DataRow>());
        }

        [Fact]
        public void ASchemeTheMasterDoesNotOfferForTheAmountKeepsTheRowsOwnCode()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi; DELETE FROM BSESWPRegi; DELETE FROM BSESTPRegi");

            // 800 is below the debt fund's minimum of 1000, so the row's own code stays.
            string xsip = dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, Xsip("Plan Debt Fund", "800", "502", "OWN-XSIP")));
            // Unique number 503 is not in the master, so OWN-SWP stays.
            string swp = dal.SaveSWPRegistration(StandIn.Table(SwpColumns, Swp("2500", "503")));
            // 1200 reaches the debt fund's minimum (the scheme transferred from) but not a scheme 505.
            string stp = dal.SaveSTPRegistration(StandIn.Table(StpColumns, Stp("1200", "505")));

            Assert.Equal("OWN-XSIP", Single(dal.GetBSEXSIPOrderDeta(xsip))["SchemeCode"]);
            Assert.Equal("OWN-SWP", Single(dal.GetBSESWPOrderDeta(swp))["SchemeCode"]);
            DataRow transfer = Single(dal.GetBSESTPOrderDeta(stp));
            Assert.Equal("PL-502-I", transfer["SchemeCode"]);
            Assert.Equal("OWN-TO", transfer["ToSchemeCode"]);
        }

        [Fact]
        public void OptionalColumnsTakeTheirDefaultsWhenAbsentOrEmpty()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi; DELETE FROM BSESTPRegi");
            // Columns an input table may lack; the save fills defaults for them.
            string[] optional = { "SaleChanID", "DistID", "ModeType", "EditedSubBrokARN", "EditedSubBrokCode" };
            string[] withOptional = XsipColumns.Concat(optional).ToArray();
            object[] row = Xsip("Plan Equity Fund", "1000", "501", "");

            // Without these columns the row gets SaleChanID 0, DistID 1, ModeType "P" and null
            // edited sub-broker fields.
            string absent = dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, row));
            // Empty SaleChanID and DistID take the same 0 and 1, and a null ModeType takes "P",
            // but null edited sub-broker fields are stored as empty strings.
            string empty = dal.SaveXSIPRegistration(StandIn.Table(withOptional, row.Concat(new object[] { "", "", DBNull.Value, DBNull.Value, DBNull.Value }).ToArray()));
            string given = dal.SaveXSIPRegistration(StandIn.Table(withOptional, row.Concat(new object[] { "7", "9", "E", "ARN-1", "SB-9" }).ToArray()));
            string stp = dal.SaveSTPRegistration(StandIn.Table(StpColumns.Concat(new[] { "ModeType", "EditedSubBrokARN", "EditedSubBrokCode" }).ToArray(),
                Stp("1500", "501").Concat(new object[] { "E", "ARN-2", "SB-8" }).ToArray()));

            string sql = "SELECT SaleChanID, DistID, ModeType, EditedSubBrokARN, EditedSubBrokCode FROM BSEXSIPRegi WHERE XSIPID = @p0";
            Assert.Equal(new object[] { 0, 1, "P", DBNull.Value, DBNull.Value }, Single(StandIn.Sql(sql, int.Parse(absent))).ItemArray);
            Assert.Equal(new object[] { 0, 1, "P", "", "" }, Single(StandIn.Sql(sql, int.Parse(empty))).ItemArray);
            Assert.Equal(new object[] { 7, 9, "E", "ARN-1", "SB-9" }, Single(StandIn.Sql(sql, int.Parse(given))).ItemArray);
            DataRow transfer = Single(dal.GetBSESTPRegistrationRow(int.Parse(stp)));
            // The STP keeps the given ModeType and edited fields, and SaleChanID 2 and DistID 4
            // from Stp.
            Assert.Equal(new object[] { "E", "ARN-2", "SB-8", 2, 4 },
                new[] { transfer["ModeType"], transfer["EditedSubBrokARN"], transfer["EditedSubBrokCode"], transfer["SaleChanID"], transfer["DistID"] });
        }

        [Fact]
        public void IsipRowsOfAnExistingOrderMakeNoNewOrder()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi; DELETE FROM BSESIPOrder");
            // A nonzero OrderID (12) marks rows of an order that already exists.
            DataTable rows = StandIn.Table(IsipColumns,
                new object[] { "12", "5", "6", "E002", "2", "1", "0", Amc, "Plan Equity Fund", "F-501", "700", "MONTHLY", "2025-01-15", "24", "True",
                    "SB1", "M78", "isip", "902", "C902", Amc, "FV-501", "0", "501", "" });

            // An empty id is returned and no BSESIPOrder row is made.
            Assert.Equal("", dal.SaveISIPRegistration(rows));

            Assert.Empty(StandIn.Sql("SELECT OrderID FROM BSESIPOrder").Rows.Cast<DataRow>());
            // The row is still saved, and reading by the empty id finds it with its resolved
            // scheme code.
            Assert.Equal("PL-501-I", Single(dal.GetBSEISIPOrderDeta(""))["SchemeCode"]);
        }

        [Fact]
        public void MalformedRegistrationsFailBeforeAnythingIsSaved()
        {
            StandIn.Sql("DELETE FROM BSEXSIPRegi; DELETE FROM BSESWPRegi; DELETE FROM BSESTPRegi");

            // "five" as UniqNo throws FormatException.
            Assert.Throws<FormatException>(() => dal.SaveXSIPRegistration(StandIn.Table(XsipColumns, Xsip("Plan Equity Fund", "1000", "five", ""))));
            // A non-numeric withdrawal amount throws FormatException.
            Assert.Throws<FormatException>(() => dal.SaveSWPRegistration(StandIn.Table(SwpColumns, Swp("lots", "501"))));
            // A table with STP columns but no rows throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => dal.SaveSTPRegistration(StandIn.Table(StpColumns)));

            // No table holds a row, so each failure came before any insert.
            Assert.Empty(StandIn.Sql("SELECT XSIPID FROM BSEXSIPRegi UNION ALL SELECT SWPID FROM BSESWPRegi UNION ALL SELECT STPID FROM BSESTPRegi").Rows.Cast<DataRow>());
        }
    }
}
