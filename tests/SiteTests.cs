/*
 * Tests for the investor login, distributor site, group settings and portfolio reads, each run
 * against the database that StandInTest's dataLib opens. SiteRows writes the rows a test needs
 * straight through StandIn.Sql, deleting first where it can so a test can rerun on the same keys.
 * Each test then builds a DAL object on its own dataLib and asserts on what the calls return,
 * often checking an update by reading the same value back afterwards. Fund, folio and AMC ids are
 * the group id times one hundred plus a small number, which lets ClearPortfolio find a group's
 * rows by integer division.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Bralerio.Shared;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Rows of the investor login and distributor site tables (site.sql), by their own keys.</summary>
    internal static class SiteRows
    {
        public static void Group(int grouID, string name, string login, string password)
        {
            StandIn.Sql("DELETE FROM WEGroup WHERE GrouID = @p0; DELETE FROM WEGroupMember WHERE GrouID = @p0; DELETE FROM WELoginLog WHERE GrouID = @p0", grouID);
            StandIn.Sql("INSERT INTO WEGroup (GrouID, GrouName, LogiName, Password, EmaiID) VALUES (@p0, @p1, @p2, @p3, @p4)", grouID, name, login, password, login + "@example.com");
        }

        /// <summary>
        /// Adds one member without clearing first; Group already removed the group's old members.
        /// </summary>
        public static void Member(int membID, int grouID, string name, string pan)
        {
            StandIn.Sql("INSERT INTO WEGroupMember (MembID, GrouID, MembName, PANNo) VALUES (@p0, @p1, @p2, @p3)", membID, grouID, name, pan);
        }

        /// <summary>Clears a group's folios and holdings; funds and their NAVs go by the same number.</summary>
        public static void ClearPortfolio(int grouID)
        {
            // FundID / 100 is integer division, so group 430 clears funds 43001 to 43099 along
            // with their NAVs and AMCs; folio holdings go first because they are found through the
            // group's folios.
            StandIn.Sql("DELETE FROM FolioFund WHERE FoliID IN (SELECT FoliID FROM CustFolio WHERE GrouID = @p0); DELETE FROM CustFolio WHERE GrouID = @p0; "
                + "DELETE FROM FundMast WHERE FundID / 100 = @p0; DELETE FROM FundNAV WHERE FundID / 100 = @p0; DELETE FROM AMCMast WHERE AMCID / 100 = @p0", grouID);
        }

        public static void Folio(int foliID, int grouID, int membID, int amcID, string foliNo)
        {
            StandIn.Sql("INSERT INTO CustFolio (FoliID, GrouID, MembID, AMCID, FoliNo) VALUES (@p0, @p1, @p2, @p3, @p4)", foliID, grouID, membID, amcID, foliNo);
        }

        /// <summary>
        /// FundMast is insert-or-replace but FundNAV is a plain insert, so calling this twice for
        /// one fund with different dates keeps one name and adds a second NAV row, which the
        /// latest-NAV tests need.
        /// </summary>
        public static void Fund(int fundID, string name, string navDate, decimal nav)
        {
            StandIn.Sql("INSERT OR REPLACE INTO FundMast (FundID, FundName) VALUES (@p0, @p1); INSERT INTO FundNAV (FundID, NAVDate, NAV) VALUES (@p0, @p2, @p3)", fundID, name, navDate, nav);
        }

        public static void Units(int foliID, int fundID, decimal units)
        {
            StandIn.Sql("INSERT INTO FolioFund (FoliID, FundID, Units) VALUES (@p0, @p1, @p2)", foliID, fundID, units);
        }
    }

    public class SiteLoginTests : StandInTest
    {
        [Fact]
        public void AnInvestorLogsInByLoginOrPanAndTheLoginIsLogged()
        {
            // Two groups let the PAN login and the token checks show they pick the right group
            // rather than any row.
            SiteRows.Group(401, "Rao family", "rao401", "pw1");
            SiteRows.Group(402, "Iyer family", "iyer402", "pw2");
            SiteRows.Member(4011, 401, "Ravi Rao", "AAAPR4011A");
            SiteRows.Member(4021, 402, "Uma Iyer", "AAAPI4021B");
            ILoginDAL login = new Login(dataLib);

            // A good password returns the group id and a wrong one returns -1; the failed
            // attempt's IP and token are asserted below to leave no trace.
            Assert.Equal(401, login.AuthenticateUser("MFWE", "rao401", "pw1", true, "10.0.0.1", "tok-401"));
            Assert.Equal(-1, login.AuthenticateUser("MFWE", "rao401", "pw2", false, "10.0.0.9", "tok-401-bad"));
            Assert.Equal(402, login.AuthenticateUserPAN("MFWE", "AAAPI4021B", false, "10.0.0.2", "tok-402"));
            Assert.Equal(-1, login.AuthenticateUserPAN("MFWE", "ZZZZZ4000Z", false, "10.0.0.2", "tok-402-bad"));

            // Lookup is by PAN; the row joins the member's id with the group's login name, and an
            // unknown PAN gives null rather than an empty table.
            DataTable user = login.GetUserDetails("MFWE", "AAAPR4011A", "10.0.0.1");
            Assert.Equal(4011, Convert.ToInt32(user.Rows[0]["MembID"]));
            Assert.Equal("rao401", user.Rows[0]["LogiName"]);
            Assert.Null(login.GetUserDetails("MFWE", "ZZZZZ4000Z", "10.0.0.1"));

            // Only the successful login's token resolves to a group; the token sent with the wrong
            // password gives no rows.
            Assert.Equal(401, Convert.ToInt32(login.ValidateToken("MFWE", "tok-401").Tables[0].Rows[0]["GrouID"]));
            Assert.Empty(login.ValidateToken("MFWE", "tok-401-bad").Tables[0].Rows.Cast<DataRow>());

            DataTable log = login.LastLoginDetails(401).Tables[0];
            Assert.Equal("10.0.0.1", Assert.Single(log.Rows.Cast<DataRow>())["IPAddress"]);
        }

        [Fact]
        public void PasswordAndLoginNameAreReadCheckedAndChanged()
        {
            // The quote in the login name tests the quoted text call; group 404 provides a login
            // name that is already taken.
            SiteRows.Group(403, "O'Neil family", "o'neil403", "old");
            SiteRows.Group(404, "Shah family", "shah404", "x");
            // Two image rows are inserted and the first, forgot1.png, is expected back.
            StandIn.Sql("DELETE FROM WEForgPassImagMapp; INSERT INTO WEForgPassImagMapp (ImagFileName) VALUES (@p0), (@p1)", "forgot1.png", "forgot2.png");
            ILoginDAL login = new Login(dataLib);

            // The login name goes into the text call with its quote doubled.
            DataRow forgot = login.GetForgotPassword("MFWE", "o'neil403");
            Assert.Equal("old", forgot["Password"]);
            Assert.Equal("o'neil403@example.com", forgot["EmaiID"]);
            Assert.Null(login.GetForgotPassword("MFWE", "nobody403"));
            Assert.Equal("forgot1.png", login.GetImageFileName("MFWE")["ImagFileName"]);

            Assert.True(login.ValidatePassword("MFWE", "old", 403));
            Assert.False(login.ValidatePassword("MFWE", "x", 403));
            Assert.True(login.UpdateChangePassword("MFWE", "new", 403));
            Assert.True(login.ValidatePassword("MFWE", "new", 403));

            // Renaming to a name another group holds returns the message and leaves the name
            // unchanged; a free name returns an empty string.
            Assert.Equal("Login name already exists", login.UpdateLoginChange("MFWE", "o'neil403", "shah404", 403));
            Assert.Equal("o'neil403", login.GetLoginName("MFWE", 403));
            Assert.Equal("", login.UpdateLoginChange("MFWE", "o'neil403", "oneil403", 403));
            Assert.Equal("oneil403", login.GetLoginName("MFWE", 403));
            // An unknown group gives an empty string rather than null.
            Assert.Equal("", login.GetLoginName("MFWE", 409));
        }
    }

    public class SiteDistributorTests : StandInTest
    {
        /// <summary>
        /// SubDomain is the domain's first label, so "verma.example.com" gives "verma";
        /// CustomerDatabase is stored encrypted with Security.Encrypt256 on the e-mail and database
        /// name, and dbKey names the database key used when the database name is not empty.
        /// </summary>
        private static void Distributor(int ifaID, string domain, string name, string email, string database, string dbKey)
        {
            StandIn.Sql("DELETE FROM Distributor WHERE IFAID = @p0; INSERT INTO Distributor (IFAID, FullDomainName, SubDomain, CustomerName, EmaiID, CustomerDatabase, dbkey) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                ifaID, domain, domain.Split('.')[0], name, email, new Security().Encrypt256(email, database), dbKey);
        }

        /// <summary>
        /// Empties WELetterHead so only one letterhead exists; it needs at least six lines, which
        /// go to LHSubHead, LHLine1 to LHLine4 and LHLine6, leaving LHLine5 unset.
        /// </summary>
        private static void LetterHead(string customerName, params string[] lines)
        {
            StandIn.Sql("DELETE FROM WELetterHead; INSERT INTO WELetterHead (CustomerName, LHSubHead, LHLine1, LHLine2, LHLine3, LHLine4, LHLine6) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                customerName, lines[0], lines[1], lines[2], lines[3], lines[4], lines[5]);
        }

        [Fact]
        public void ADistributorSiteIsFoundByDomainWithItsLetterheadAndSupport()
        {
            // Both distributors share the database key, so after the switch the support and
            // document reads below find rows written here.
            Distributor(41, "sharma.example.com", "Sharma Investments", "ifa41@example.com", "MFWEDist", "MFWEDistributor");
            Distributor(42, "verma.example.com", "Verma Investments", "ifa42@example.com", "MFWEDist", "MFWEDistributor");
            LetterHead(new Security().Encrypt256("DECRYPTION_KEY_PLACEHOLDER", "ARN-41~2012~Sharma Wealth"),
                "Mutual fund distributor", "1 Main Road", "Pune", "98200 00041", "www.sharma.example.com", "020 4100 0041");
            // Group 410 has a support row for IFAID 41 and one for IFAID 42; the lookup below
            // filters by 41 and gets only Asha.
            StandIn.Sql("DELETE FROM WESupportDetail WHERE GrouID = @p0; INSERT INTO WESupportDetail (GrouID, IFAID, SuppName, SuppEmail, SuppPhone) VALUES (@p0, @p1, @p2, @p3, @p4), (@p0, @p5, @p6, @p3, @p4)",
                410, 41, "Asha", "help@sharma.example.com", "020 4100 0042", 42, "Vikram");
            // Member 4101 has two documents and member 4102 has one, so the listing for 4101 must
            // leave out pan4102.pdf.
            StandIn.Sql("DELETE FROM InvestorDocument WHERE GrouID = @p0; INSERT INTO InvestorDocument (GrouID, MembID, DocuName, FileName) VALUES (@p0, @p1, @p2, @p3), (@p0, @p1, @p4, @p5), (@p0, @p6, @p2, @p7)",
                410, 4101, "PAN card", "pan4101.pdf", "Statement", "st4101.pdf", 4102, "pan4102.pdf");
            ICommonLibDAL common = new CommonLib(dataLib);

            // The database name comes back as plain text, and the letterhead fields map as the
            // asserts show: the last tilde-separated part of the encrypted customer name is the
            // heading, LHLine3 the mobile number and LHLine6 the telephone.
            DataRow site = Assert.Single(common.GetDistributorDetails("sharma.example.com").Rows.Cast<DataRow>());
            Assert.Equal(41, Convert.ToInt32(site["IFAID"]));
            Assert.Equal("MFWEDist", site["CustomerDatabase"]);
            Assert.Equal("Sharma Wealth", site["ReportHeading"]);
            Assert.Equal("Mutual fund distributor", site["SubHeading"]);
            Assert.Equal("1 Main Road", site["Address1"]);
            Assert.Equal("Pune", site["Address2"]);
            Assert.Equal("98200 00041", site["IFAMobileNo"]);
            Assert.Equal("www.sharma.example.com", site["WebAddress"]);
            Assert.Equal("020 4100 0041", site["Telephone"]);

            // These run on the DataLib switched to above.
            Assert.Equal("verma", common.GetDistributorSubDomain(42));
            // An IFAID with no row gives an empty string.
            Assert.Equal("", common.GetDistributorSubDomain(49));
            Assert.Equal("Asha", Assert.Single(common.GetSupportDetailByGroupID("MFWEDist", 410, 41).Rows.Cast<DataRow>())["SuppName"]);
            Assert.Equal(new[] { "PAN card", "Statement" }, common.GetDocumentsList(4101, 410).Rows.Cast<DataRow>().Select(r => (string)r["DocuName"]));
        }

        [Fact]
        public void AnUnknownDomainGivesNullAndOnlyANamedDatabaseSwitchesTheConnection()
        {
            // Both carry a key with no database entry: Gupta has an empty database name, Joshi a
            // real one.
            Distributor(43, "gupta.example.com", "Gupta Investments", "ifa43@example.com", "", "NoSuchKey");
            Distributor(44, "joshi.example.com", "Joshi Investments", "ifa44@example.com", "JoshiDB", "NoSuchKey");
            // Null lines become DBNull through StandIn.Sql, which Address2 shows below.
            LetterHead("", "Sub", "Line 1", null, null, null, null);
            ICommonLibDAL common = new CommonLib(dataLib);

            Assert.Null(common.GetDistributorDetails("nobody.example.com"));

            // An empty database name keeps the connection, so its unknown key is never read, and an
            // empty letterhead name gives the distributor's own name.
            DataRow site = common.GetDistributorDetails("gupta.example.com").Rows[0];
            Assert.Equal("Gupta Investments", site["ReportHeading"]);
            Assert.Equal("Line 1", site["Address1"]);
            Assert.Equal(DBNull.Value, site["Address2"]);

            // A separate DataLib is built for the call that throws; the message names the missing
            // key.
            ArgumentException error = Assert.Throws<ArgumentException>(() => new CommonLib(StandIn.DataLib()).GetDistributorDetails("joshi.example.com"));
            Assert.Contains("NoSuchKey", error.Message);
        }

        [Fact]
        public void AnAdminLogsInReadsAndChangesThePassword()
        {
            // Both subdomains share LogiID "admin" but have different passwords, so a check
            // against the wrong subdomain must fail.
            StandIn.Sql("DELETE FROM WEAdminLogin WHERE SubDomain IN (@p0, @p1); INSERT INTO WEAdminLogin (SubDomain, LogiID, Password, EmaiID) VALUES (@p0, @p2, @p3, @p4), (@p1, @p2, @p5, @p4)",
                "admin4a", "admin4b", "admin", "pw4a", "admin@example.com", "pw4b");
            ICommonLibDAL common = new CommonLib(dataLib);

            Assert.True(common.ValidateAdminLogin("admin4a", "pw4a"));
            Assert.False(common.ValidateAdminLogin("admin4a", "pw4b"));
            // The password row is returned only when the LogiID matches; a null LogiID gives null.
            Assert.Equal("pw4b", common.GetAdminPassword("admin4b", "admin")["Password"]);
            Assert.Null(common.GetAdminPassword("admin4b", null));

            // The update touches only admin4a's row, as admin4b still validates with its old
            // password, and an unknown subdomain returns false.
            Assert.True(common.UpdateAdminPassword("admin4a", "new4a"));
            Assert.True(common.ValidateAdminLogin("admin4a", "new4a"));
            Assert.True(common.ValidateAdminLogin("admin4b", "pw4b"));
            Assert.False(common.UpdateAdminPassword("admin4z", "new4z"));
        }
    }

    public class SiteGroupTests : StandInTest
    {
        [Fact]
        public void GroupSettingsAndThePageHeaderAreReadAndUpdated()
        {
            SiteRows.Group(411, "Kapoor family", "kapoor411", "pw");
            SiteRows.ClearPortfolio(411);
            SiteRows.Folio(41101, 411, 4111, 41101, "K-1");
            SiteRows.Fund(41101, "Alpha Equity", "2012-03-05 00:00:00", 12m);
            SiteRows.Fund(41102, "Alpha Debt", "2012-03-05 00:00:00", 20m);
            SiteRows.Units(41101, 41101, 10m);
            // A zero-unit holding is stored, and the group details below leave Alpha Debt out.
            SiteRows.Units(41101, 41102, 0m);
            ICommonLibDAL common = new CommonLib(dataLib);

            Assert.Equal("Kapoor family", common.GetGroupName("MFWE", 411));
            Assert.Equal(new[] { "Alpha Equity" }, common.GetGroupDetails("MFWE", 411).Rows.Cast<DataRow>().Select(r => (string)r["FundName"]));

            // After a successful update the stored view reads back as 3, and CheckDefaultPage is
            // true only for that value.
            Assert.True(common.UpdateDefaultPage("MFWE", 411, 3));
            Assert.Equal(3, common.GetDefaultView("MFWE", 411));
            Assert.True(common.CheckDefaultPage("MFWE", 411, 3));
            Assert.False(common.CheckDefaultPage("MFWE", 411, 2));

            // The header table is cleared and given one row so the update has a row to change.
            StandIn.Sql("DELETE FROM WEHeaderInfo; INSERT INTO WEHeaderInfo (CustTele) VALUES (@p0)", "old");
            Assert.True(common.UpdateHeaderInfo("MFWE", "020 1", "020 2", "a@example.com", "www.example.com", "note", "address"));
            DataRow header = Assert.Single(common.GetHeaderInfo("MFWE").Rows.Cast<DataRow>());
            // Columns come back in the order telephone, second telephone, e-mail, web, address,
            // note, so address and note swap places compared with UpdateHeaderInfo's arguments.
            Assert.Equal(new object[] { "020 1", "020 2", "a@example.com", "www.example.com", "address", "note" }, header.ItemArray);
        }

        [Fact]
        public void AMissingGroupViewOrHeaderRowGivesTheFallbacks()
        {
            SiteRows.Group(412, "Bose family", "bose412", "pw");
            StandIn.Sql("DELETE FROM WEHeaderInfo");
            ICommonLibDAL common = new CommonLib(dataLib);

            Assert.Equal("", common.GetGroupName("MFWE", 419));
            // With no stored view the group falls back to 6, yet CheckDefaultPage for 6 is still
            // false.
            Assert.Equal(6, common.GetDefaultView("MFWE", 412));
            Assert.False(common.CheckDefaultPage("MFWE", 412, 6));
            Assert.False(common.UpdateDefaultPage("MFWE", 419, 3));
            // With no header row, the read gives null and the update returns false.
            Assert.Null(common.GetHeaderInfo("MFWE"));
            Assert.False(common.UpdateHeaderInfo("MFWE", "020 1", "020 2", "a@example.com", "www.example.com", "note", "address"));
        }

        [Fact]
        public void NavDatesAndTheTickerComeFromTheLatestValues()
        {
            // Sets the invariant culture so the formatted dates and times compared below do not
            // depend on the machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            StandIn.Sql("DELETE FROM FundNAV; DELETE FROM DataUploLog");
            ICommonLibDAL common = new CommonLib(dataLib);
            // With no NAV rows the date is DateTime.MinValue formatted day first; with no upload
            // log the text is empty.
            Assert.Equal("01/01/0001", common.GetLastNAVDate("MFWE"));
            Assert.Equal("", common.GetDataLastUpdatedOn("MFWE"));

            SiteRows.ClearPortfolio(420);
            SiteRows.Folio(42001, 420, 4201, 42001, "N-1");
            SiteRows.Fund(42001, "Beta Equity", "2012-03-14 00:00:00", 10.5m);
            SiteRows.Fund(42001, "Beta Equity", "2012-03-15 00:00:00", 11m);
            SiteRows.Fund(42002, "Beta Debt", "2012-03-14 00:00:00", 20m);
            // Beta Gold has the latest NAV date but no units in the folio, so it sets the last NAV
            // date yet stays out of the ticker.
            SiteRows.Fund(42003, "Beta Gold", "2012-03-16 00:00:00", 30m);
            SiteRows.Units(42001, 42001, 1m);
            SiteRows.Units(42001, 42002, 1m);
            StandIn.Sql("INSERT INTO DataUploLog (UploToTime) VALUES (@p0), (@p1)", "2012-03-15 14:07:09", "2012-03-14 09:00:00");

            Assert.Equal("16/03/2012", common.GetLastNAVDate("MFWE"));
            DataTable ticker = common.GetNAVTickerData("MFWE", 420);
            Assert.Equal(new[] { "Beta Equity", "Beta Debt" }, ticker.Rows.Cast<DataRow>().Select(r => (string)r["FundName"]));
            // The ticker takes each held fund's latest NAV, 11 rather than 10.5 for Beta Equity.
            Assert.Equal(new[] { 11m, 20m }, ticker.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["NAV"])));
            // The later of the two upload rows is used, and 14:07:09 prints on a twelve-hour clock
            // as 02:07:09 PM.
            Assert.Equal("15/03/2012 02:07:09 PM", common.GetDataLastUpdatedOn("MFWE"));
        }
    }

    public class SitePortfolioTests : StandInTest
    {
        [Fact]
        public void AGroupsPortfolioIsListedByMemberFolioAndFund()
        {
            SiteRows.Group(430, "Mehta family", "mehta430", "pw");
            SiteRows.Member(4301, 430, "Anil Mehta", "AAAPM4301A");
            SiteRows.Member(4302, 430, "Sita Mehta", "AAAPM4302B");
            SiteRows.ClearPortfolio(430);
            // The AMC id matches the folios' AMCID, so looking up folio 43002 below finds Alpha
            // AMC.
            StandIn.Sql("INSERT INTO AMCMast (AMCID, AMCName) VALUES (@p0, @p1)", 43001, "Alpha AMC");
            SiteRows.Folio(43001, 430, 4301, 43001, "F-1");
            SiteRows.Folio(43002, 430, 4302, 43001, "F-2");
            SiteRows.Fund(43001, "Alpha Equity", "2012-03-01 00:00:00", 11m);
            SiteRows.Fund(43001, "Alpha Equity", "2012-03-05 00:00:00", 12m);
            SiteRows.Fund(43002, "Alpha Debt", "2012-03-05 00:00:00", 52.87m);
            SiteRows.Units(43001, 43001, 10m);
            SiteRows.Units(43001, 43002, 150.5m);
            SiteRows.Units(43002, 43001, 2m);
            IClientPortfolioDAL portfolio = new ClientPortfolio(dataLib);

            DataTable holdings = portfolio.GetClientPortfolioData("MFWE", 430);
            // Market value is units times the fund's latest NAV: 10 × 12 = 120, 150.5 × 52.87 =
            // 7956.935 and 2 × 12 = 24, with the older NAV of 11 ignored.
            Assert.Equal(new object[] { 120m, 7956.935m, 24m }, holdings.Rows.Cast<DataRow>().Select(r => r["MarketValue"]));
            Assert.Equal(new[] { 4301, 4302 }, portfolio.GetMembData("MFWE", 430).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["MembID"])));
            Assert.Equal("F-2", Assert.Single(portfolio.GetFolioData("MFWE", 430, 4302).Rows.Cast<DataRow>())["FoliNo"]);
            Assert.Equal("Alpha AMC", portfolio.GetAMCData("MFWE", 43002).Rows[0]["AMCName"]);
            // Funds are listed for a folio within a group, so the same folio under group 431 gives
            // no rows.
            Assert.Equal(new[] { "Alpha Equity", "Alpha Debt" }, portfolio.GetFundData("MFWE", 430, 43001).Rows.Cast<DataRow>().Select(r => (string)r["FundName"]));
            Assert.Empty(portfolio.GetFundData("MFWE", 431, 43001).Rows.Cast<DataRow>());
        }

        /// <summary>
        /// Clears the group's rows in the seven holding tables and its portfolio, then gives one
        /// member a holding of every kind; the inserts rely on each table's column order.
        /// </summary>
        private static void Holdings(int grouID, int membID)
        {
            foreach (string table in new[] { "StockHolding", "UlipHolding", "BullionHolding", "PPFAccount", "OtherInvestment", "LifeInsuPolicy", "NLInsuPolicy" })
                StandIn.Sql("DELETE FROM " + table + " WHERE GrouID = @p0", grouID);
            SiteRows.ClearPortfolio(grouID);
            SiteRows.Folio(grouID * 100 + 1, grouID, membID, 1, "P-1");
            SiteRows.Fund(grouID * 100 + 1, "Gamma Equity", "2012-03-05 00:00:00", 12.5m);
            SiteRows.Units(grouID * 100 + 1, grouID * 100 + 1, 100m);
            // Two stock rows, 10 at 150 and 5 at 100, add up to 2000, and the later of their dates
            // is the one shown.
            StandIn.Sql("INSERT INTO StockHolding VALUES (@p0, @p1, @p2, @p3, @p4), (@p0, @p1, @p5, @p6, @p7)", grouID, membID, 10, 150m, "2012-03-06 00:00:00", 5, 100m, "2012-03-02 00:00:00");
            StandIn.Sql("INSERT INTO UlipHolding VALUES (@p0, @p1, @p2, @p3, @p4)", grouID, membID, 200m, 15m, "2012-03-07 00:00:00");
            StandIn.Sql("INSERT INTO BullionHolding VALUES (@p0, @p1, @p2, @p3, @p4)", grouID, membID, 10m, 2800m, "2012-03-08 00:00:00");
            StandIn.Sql("INSERT INTO PPFAccount VALUES (@p0, @p1, @p2, @p3)", grouID, membID, 45000m, "2012-03-31 00:00:00");
            // Type 1 has two rows totalling 75000, type 2 has 12000 and type 3 has 999; only the
            // first two show in the summary.
            StandIn.Sql("INSERT INTO OtherInvestment VALUES (@p0, @p1, @p2, @p3), (@p0, @p1, @p2, @p4), (@p0, @p1, @p5, @p6), (@p0, @p1, @p7, @p8)", grouID, membID, 1, 50000m, 25000m, 2, 12000m, 3, 999m);
            StandIn.Sql("INSERT INTO LifeInsuPolicy VALUES (@p0, @p1, @p2)", grouID, membID, 500000m);
            // The true and false policy rows become two separate summary rows, 300000 and 100000.
            StandIn.Sql("INSERT INTO NLInsuPolicy VALUES (@p0, @p1, @p2, @p3), (@p0, @p1, @p4, @p5)", grouID, membID, true, 300000m, false, 100000m);
        }

        [Fact]
        public void AMembersSummaryHasTheTenAssetRowsInOrder()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Holdings(440, 4401);
            IClientPortfolioDAL portfolio = new ClientPortfolio(dataLib);

            DataRow[] rows = portfolio.GetClientPortfolioData("MFWE", 440, 4401).Rows.Cast<DataRow>().ToArray();
            // Asset class 11 comes between 4 and 5, and there is no class 7, giving ten rows.
            Assert.Equal(new[] { 1, 2, 3, 4, 11, 5, 6, 8, 9, 10 }, rows.Select(r => (int)r["AssetClassID"]));
            // Each amount is traced above except mutual funds: 100 units × 12.5 = 1250.
            Assert.Equal(new[] { 2000d, 1250d, 3000d, 28000d, 45000d, 75000d, 12000d, 500000d, 300000d, 100000d }, rows.Select(r => (double)r["Amount"]));
            Assert.Equal(new object[] { "(as on 06-Mar-2012)", "(as on 05-Mar-2012)", "(as on 07-Mar-2012)", "(as on 08-Mar-2012)", "(as on 31-Mar-2012)",
                "(Purchase value)", "(Invested amount)", DBNull.Value, DBNull.Value, DBNull.Value }, rows.Select(r => r["AsOn"]));
            // The first seven rows carry type W and the three insurance rows type I.
            Assert.Equal("WWWWWWWIII", new string(rows.Select(r => (char)r["Type"]).ToArray()));
            // The PPF type total is asserted as 999, the sum of the type-3 rows, not the 45000 PPF
            // balance.
            Assert.Equal(999d, Convert.ToDouble(portfolio.GetInvestmentTypeWiseTotal("MFWE", 440, 4401, InvestmentType.PPF).Rows[0]["Total"]));
        }

        [Fact]
        public void AMemberWithoutHoldingsKeepsEveryRowWithoutAmounts()
        {
            Holdings(441, 4411);
            IClientPortfolioDAL portfolio = new ClientPortfolio(dataLib);

            // Member 4412 has no rows in group 441, yet all ten rows come back with null amounts;
            // only classes 5 and 6 keep their fixed AsOn text.
            DataRow[] rows = portfolio.GetClientPortfolioData("MFWE", 441, 4412).Rows.Cast<DataRow>().ToArray();
            Assert.Equal(10, rows.Length);
            Assert.All(rows, r => Assert.Equal(DBNull.Value, r["Amount"]));
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, "(Purchase value)", "(Invested amount)", DBNull.Value, DBNull.Value, DBNull.Value },
                rows.Select(r => r["AsOn"]));
        }
    }
}
