/*
 * Checks the exchange-login and distributor lookups of the OnlineTransaction data layer against
 * the database behind dataLib. Each test first deletes the rows it will check, puts its own rows
 * in place with direct SQL, calls IOnlineTransactionDAL methods, and reads the outcome back
 * through the DAL or through SQL. BSE StAR logins go in through SaveBSEStarLoginData and are
 * stored encrypted. Clients are then tied to those logins in BSECustLogiDetaMap, which later
 * lookups by PAN, member, member login and IFAID read. NSE logins are kept one per ARN code, and
 * the second class reads sub-broker, ARN, EUIN and other distributor tables.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Bralerio.Shared;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Puts rows in place, their values bound as parameters.</summary>
    internal static class ExchangeLoginRows
    {
        public static void Insert(string table, string columns, params object[][] rows)
        {
            foreach (object[] row in rows)
                StandIn.Sql("INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(", ", row.Select((v, i) => "@p" + i)) + ")", row);
        }
    }

    /// <summary>BSE StAR and NSE logins and the mapping of clients to logins.</summary>
    public class ExchangeLoginTests : StandInTest
    {
        /// <summary>
        /// Column order of the login table passed to SaveBSEStarLoginData, matched position by
        /// position by the object arrays below. An empty LogiDetaID cell goes with a login to add
        /// and a filled one with a login to change. The flag cells are given as text and read back
        /// as booleans.
        /// </summary>
        private static readonly string[] LoginColumns = { "UserName", "MembLogiID", "DecryptedPasswd", "DistId", "MFIAccName", "MFIAccNo", "MFIIFSCCode",
            "LogiDetaID", "IsDefa", "IsUti_Sponser_Code", "AutoUpdatePasswordFlag" };

        private static DataTable Logins(params object[][] rows)
        {
            return StandIn.Table(LoginColumns, rows);
        }

        /// <summary>
        /// One-column AMCCode table for the AMC argument of SaveBSEStarLoginData; called with no
        /// codes it passes a table with no rows.
        /// </summary>
        private static DataTable Amcs(params string[] codes)
        {
            return StandIn.Table(new[] { "AMCCode" }, codes.Select(c => new object[] { c }).ToArray());
        }

        /// <summary>
        /// Reads the LogiDetaID held for a MembLogiID from the first returned row; it fails when no
        /// login carries that member login, since Rows[0] does not exist then.
        /// </summary>
        private static int LoginID(string memberLogin)
        {
            return Convert.ToInt32(StandIn.Sql("SELECT LogiDetaID FROM BSELogiDeta WHERE MembLogiID = @p0", memberLogin).Rows[0][0]);
        }

        /// <summary>
        /// Three logins and two AMC codes are saved with 42 as the third argument. A second save
        /// then changes login 10001 through its LogiDetaID and removes the other two by listing
        /// their ids in the last argument.
        /// </summary>
        [Fact]
        public void StarLoginsAreSavedEncryptedUpdatedAndDeleted()
        {
            // Empties logins and AMC codes so the row order and counts asserted below come only
            // from this test.
            StandIn.Sql("DELETE FROM BSELogiDeta; DELETE FROM BSEEmpaAMCs");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.True(dal.SaveBSEStarLoginData(Logins(
                new object[] { "user1", "10001", "secret1", "7", "Acc One", "111", "IFSC0001", "", "1", "True", "False" },
                new object[] { "user2", "10002", "secret2", "7", "Acc Two", "222", "IFSC0002", "", "0", "False", "True" },
                new object[] { "user5", "10005", "secret5", "7", "Acc Five", "555", "IFSC0005", "", "0", "False", "False" }),
                1, "unused", 42, true, Amcs("HDFC", "ICICI"), ""));

            DataSet saved = dal.GetBSEStarLoginData();
            DataTable logins = saved.Tables[0];
            Assert.Equal(new[] { "10001", "10002", "10005" }, logins.Rows.Cast<DataRow>().Select(r => (string)r["MembLogiID"]));
            // The saved password comes back in a Password column, not DecryptedPasswd, and
            // decrypting it with "42", the number given to the save, yields user2's plain text.
            Assert.Equal("secret2", new Security().Decrypt256("42", (string)logins.Rows[1]["Password"]));
            // The text "True" reads back as a boolean: the sponsor flag of the first login and the
            // auto-update flag of the second.
            Assert.True((bool)logins.Rows[0]["IsUti_Sponser_Code"]);
            Assert.True((bool)logins.Rows[1]["AutoUpdatePasswordFlag"]);
            // The second table of the set holds the AMC codes in the order they were given.
            Assert.Equal(new[] { "HDFC", "ICICI" }, saved.Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));

            // Moves login 10001 to id 40001, so the update below can reach it only through the id
            // carried in its row.
            StandIn.Sql("UPDATE BSELogiDeta SET LogiDetaID = 40001 WHERE MembLogiID = @p0", "10001");
            int first = LoginID("10001"), second = LoginID("10002"), third = LoginID("10005");
            // The single row keeps the id of 10001 with a new user name and DistId 8, the flag is
            // false with no AMC codes, and the last argument lists the ids of 10002 and 10005
            // joined by a comma.
            Assert.True(dal.SaveBSEStarLoginData(Logins(
                new object[] { "user1b", "10001", "secret1b", "8", "Acc One", "111", "IFSC0001", first.ToString(), "0", "False", "False" }),
                1, "unused", 42, false, Amcs(), second + "," + third));
            DataTable after = dal.GetBSELogiDeta();
            // Only the login named by id survives, still under 40001: both listed ids are gone,
            // and no new row was added for the changed one.
            DataRow only = Assert.Single(after.Rows.Cast<DataRow>());
            Assert.Equal(first, Convert.ToInt32(only["LogiDetaID"]));
            Assert.Equal("user1b", only["UserName"]);
            Assert.Equal(8, Convert.ToInt32(only["DistID"]));
            // A save with false and an empty AMC table leaves the stored codes as they were.
            Assert.Equal(new[] { "HDFC", "ICICI" }, dal.GetBSEStarLoginData().Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));
        }

        /// <summary>
        /// A DBNull and an empty-string sponsor cell are both stored as false. An empty delete list
        /// removes neither new login, so two values come back.
        /// </summary>
        [Fact]
        public void AnEmptySponsorCodeCellIsSavedAsFalse()
        {
            StandIn.Sql("DELETE FROM BSELogiDeta");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.True(dal.SaveBSEStarLoginData(Logins(new object[] { "user3", "10003", "secret3", "7", "Acc", "333", "IFSC0003", "", "1", DBNull.Value, "False" },
                new object[] { "user4", "10004", "secret4", "7", "Acc", "444", "IFSC0004", "", "0", "", "True" }), 0, "unused", 42, false, Amcs(), ""));

            Assert.Equal(new[] { false, false }, dal.GetBSEStarLoginData().Tables[0].Rows.Cast<DataRow>().Select(r => (bool)r["IsUti_Sponser_Code"]));
        }

        /// <summary>Customers 1001-1003 (PAN of 1001 and 1002 the same) and logins L1, L2 of distributor 7.</summary>
        private static int[] CustomersAndLogins()
        {
            // Empties the logins, the client-login map and ARNMast, and removes customers 1001 to
            // 1003 before putting them back, leaving other customers untouched. 1001 has RegiStat
            // 1 and DocuStatus 2, 1002 has 3 and none, and 1003 has neither. Both logins belong to
            // IFAID 42 and DistID 7, ARN-7 is DistID 7's ARN, and the two generated ids come back
            // in insert order, L1 then L2.
            StandIn.Sql("DELETE FROM BSELogiDeta; DELETE FROM BSECustLogiDetaMap; DELETE FROM ARNMast; DELETE FROM BSECustRegi WHERE CustRegiID BETWEEN @p0 AND @p1", 1001, 1003);
            ExchangeLoginRows.Insert("BSECustRegi", "CustRegiID, ClieCode, MembID, CliePAN, RegiStat, DocuStatus", new object[] { 1001, "C1001", 501, "ABCDE1234F", 1, 2 },
                new object[] { 1002, "C1002", 502, "ABCDE1234F", 3, null }, new object[] { 1003, "C1003", 503, "ZZZZZ9999Z", null, null });
            ExchangeLoginRows.Insert("BSELogiDeta", "UserName, MembLogiID, Password, IFAID, DistID", new object[] { "u1", "20001", "p1", 42, 7 }, new object[] { "u2", "20002", "p2", 42, 7 });
            ExchangeLoginRows.Insert("ARNMast", "ARNCode, ARNName, DistID", new object[] { "ARN-7", "Dist Seven", 7 });
            return new[] { LoginID("20001"), LoginID("20002") };
        }

        [Fact]
        public void ClientsAreMappedToLoginsAndFoundAgain()
        {
            int[] logins = CustomersAndLogins();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.False(dal.CheckDuplicateBSECustLogiMap("1001", logins[0].ToString()));
            // CheckBSELogiDetaID is false for a login no client is mapped to, and true for L2 once
            // clients are mapped to it.
            Assert.False(dal.CheckBSELogiDetaID(logins[0]));
            // The first mapping's last argument lists both login ids. The second passes null,
            // which the CheckMembIDs check below finds stored as a database null.
            Assert.True(dal.SaveBSECustLogiDetaMap(1001, logins[0], 9, "first", logins[0] + "," + logins[1]));
            Assert.True(dal.SaveBSECustLogiDetaMap(1001, logins[1], 9, "second", null));
            Assert.True(dal.SaveBSECustLogiDetaMapByMemberID(1002, logins[1], 9, "by member", "502"));
            Assert.True(dal.CheckDuplicateBSECustLogiMap("1001", logins[0].ToString()));
            // A duplicate needs the same client and the same login; 1002 is mapped only to L2, so
            // it is no duplicate for L1.
            Assert.False(dal.CheckDuplicateBSECustLogiMap("1002", logins[0].ToString()));
            Assert.True(dal.CheckBSELogiDetaID(logins[1]));

            DataTable map = StandIn.Sql("SELECT CustRegiID, RegiStatus, DocuStatus, ModiBy, CheckMembIDs FROM BSECustLogiDetaMap ORDER BY MapID");
            // Each mapping copies RegiStatus and DocuStatus from the client's registration. 1001
            // gives 1 and 2 twice, while 1002, with RegiStat 3 and no DocuStatus, gives 3 and 0.
            Assert.Equal(new[] { "1001:1:2", "1001:1:2", "1002:3:0" }, map.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2]));
            Assert.Equal(DBNull.Value, map.Rows[1]["CheckMembIDs"]);

            // One LogiDetaID per mapping of any client with that PAN: 1001 gives L1 and L2, and
            // 1002 gives L2 again. 1003's PAN has no mapping and returns no rows.
            Assert.Equal(new[] { logins[0], logins[1], logins[1] }, dal.GetLogiDetaIDByPAN("ABCDE1234F").Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["LogiDetaID"])));
            Assert.Empty(dal.GetLogiDetaIDByPAN("ZZZZZ9999Z").Rows.Cast<DataRow>());
            // Both single-id lookups return the login id as text, and an empty string when nothing
            // matches: member 503 is the unmapped 1003, and no login has member login 29999.
            Assert.Equal(logins[1].ToString(), dal.GetBselogIDbyMem(502));
            Assert.Equal("", dal.GetBselogIDbyMem(503));
            Assert.Equal(logins[1].ToString(), dal.GetBselogIDbyMembLogiID(20002));
            Assert.Equal("", dal.GetBselogIDbyMembLogiID(29999));

            // Lists the member logins of client C1001 under IFAID 42; under IFAID 43, which owns
            // neither login, nothing comes back.
            DataTable detail = dal.GetBSELoginDetail("42", "C1001");
            Assert.Equal(new[] { "20001", "20002" }, detail.Rows.Cast<DataRow>().Select(r => (string)r["MembLogiID"]));
            Assert.Empty(dal.GetBSELoginDetail("43", "C1001").Rows.Cast<DataRow>());

            // Sets DocuStatus and the upload date on the map row of 1002 and L2; the date arrives
            // as text and is stored as a DateTime.
            Assert.True(dal.UpdateBSEDocuStatLogiMap(1002, logins[1], 5, "2024-03-05"));
            DataRow updated = StandIn.Sql("SELECT DocuStatus, DocuUploDate FROM BSECustLogiDetaMap WHERE CustRegiID = @p0", 1002).Rows[0];
            Assert.Equal(5, Convert.ToInt32(updated[0]));
            Assert.Equal(new DateTime(2024, 3, 5), updated[1]);

            // The ARN comes back only for a login the client is mapped to. 1002 with L2 gives
            // DistID 7's ARN-7, while 1002 with L1 gives an empty string, though L1 also has
            // DistID 7.
            Assert.Equal("ARN-7", dal.CheckARNEntry(logins[1], 1002));
            Assert.Equal("", dal.CheckARNEntry(logins[0], 1002));
        }

        [Fact]
        public void AClientWithoutARegistrationIsNotMappedAndAnEmptyUploadDateIsStoredAsNull()
        {
            int[] logins = CustomersAndLogins();
            // Customer 1999 is deleted so no registration exists for it. Both save methods then
            // return false and add nothing, as the zero count of the map shows.
            StandIn.Sql("DELETE FROM BSECustRegi WHERE CustRegiID = @p0", 1999);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.False(dal.SaveBSECustLogiDetaMap(1999, logins[0], 9, "", null));
            Assert.False(dal.SaveBSECustLogiDetaMapByMemberID(1999, logins[0], 9, "", null));
            Assert.Equal(0, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSECustLogiDetaMap").Rows[0][0]));

            // 1003 has neither RegiStat nor DocuStatus, so its map row is saved with 0 for both.
            Assert.True(dal.SaveBSECustLogiDetaMap(1003, logins[0], 9, "", null));
            Assert.True(dal.UpdateBSEDocuStatLogiMap(1003, logins[0], 1, "2024-01-01"));
            // An empty date string clears the date the previous call set, leaving a database null,
            // and status 0 overwrites 1.
            Assert.True(dal.UpdateBSEDocuStatLogiMap(1003, logins[0], 0, ""));
            DataRow row = StandIn.Sql("SELECT RegiStatus, DocuStatus, DocuUploDate FROM BSECustLogiDetaMap WHERE CustRegiID = @p0", 1003).Rows[0];
            Assert.Equal(0, Convert.ToInt32(row["RegiStatus"]));
            Assert.Equal(0, Convert.ToInt32(row["DocuStatus"]));
            Assert.Equal(DBNull.Value, row["DocuUploDate"]);
        }

        [Fact]
        public void LoginPasswordsAndCamsDocumentStatusAreUpdated()
        {
            int[] logins = CustomersAndLogins();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            DataTable passwords = new DataTable();
            passwords.Columns.Add("LogiDetaID", typeof(int));
            passwords.Columns.Add("NewPassword");
            passwords.Columns.Add("AutoUpdateOn", typeof(DateTime));
            passwords.Rows.Add(logins[0], "new1", new DateTime(2024, 1, 2, 3, 4, 5));
            passwords.Rows.Add(logins[1], "new2", new DateTime(2024, 2, 3));
            // The new passwords are stored exactly as given, unlike the encrypted ones written by
            // SaveBSEStarLoginData. Each AutoUpdateOn lands on its own login with its time of day
            // kept.
            Assert.True(dal.UpdateLoginPassword(passwords));
            // Ordering by LogiDetaID expects L1, inserted first, to come first.
            DataTable stored = StandIn.Sql("SELECT Password, AutoUpdateOn FROM BSELogiDeta ORDER BY LogiDetaID");
            Assert.Equal(new[] { "new1", "new2" }, stored.Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal(new[] { new DateTime(2024, 1, 2, 3, 4, 5), new DateTime(2024, 2, 3) }, stored.Rows.Cast<DataRow>().Select(r => (DateTime)r[1]));

            // A status row must match a customer on PAN and client code together. The first row
            // fits 1001 and the second fits 1003, while the third pairs 1001's PAN with 1003's
            // code and fits no one.
            DataTable cams = StandIn.Table(new[] { "CliePAN", "ClieCode", "CAMStatus", "CAMSRemark" },
                new object[] { "ABCDE1234F", "C1001", "Approved", "ok" }, new object[] { "ZZZZZ9999Z", "C1003", "Rejected", "sign missing" },
                new object[] { "ABCDE1234F", "C1003", "Approved", "wrong pair" });
            Assert.True(dal.UpdateBSEDocStatus(cams));
            DataTable status = StandIn.Sql("SELECT CustRegiID, CAMStatus, CAMSRemark FROM BSECustRegi WHERE CustRegiID BETWEEN @p0 AND @p1 ORDER BY CustRegiID", 1001, 1003);
            // 1002 shares 1001's PAN but not its code, so it gets no status; 1003 keeps Rejected
            // and is not changed by the mismatched third row.
            Assert.Equal(new[] { "1001:Approved:ok", "1002::", "1003:Rejected:sign missing" }, status.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2]));
        }

        [Fact]
        public void NseLoginsAreSavedByArnAndListedWithTheArnName()
        {
            StandIn.Sql("DELETE FROM NSELogiDetail; DELETE FROM ARNMast");
            // ARN-1 and ARN-2 belong to DistID 1 and ARN-3 to DistID 2; logins are then saved for
            // ARN-1 and ARN-3.
            ExchangeLoginRows.Insert("ARNMast", "ARNCode, ARNName, DistID", new object[] { "ARN-1", "One", 1 }, new object[] { "ARN-2", "Two", 1 }, new object[] { "ARN-3", "Three", 2 });
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            string[] columns = { "ARNCode", "UserID", "Password" };

            Assert.True(dal.SaveNSELogiDeta(StandIn.Table(columns, new object[] { "ARN-1", "nse1", "pw1" }, new object[] { "ARN-3", "nse3", "pw3" })));
            // A second save for ARN-3 replaces its login, leaving one row for that ARN with the
            // later user id.
            Assert.True(dal.SaveNSELogiDeta(StandIn.Table(columns, new object[] { "ARN-3", "nse3b", "pw3b" })));

            DataTable logins = dal.GetNSELoginDetail();
            Assert.Equal(new[] { "ARN-1:nse1", "ARN-3:nse3b" }, logins.Rows.Cast<DataRow>().Select(r => r["ARNCode"] + ":" + r["UserID"]));
            // ARN-2, which has no NSE login, is left out; the list gives the names of the two ARNs
            // that have one.
            Assert.Equal(new[] { "One", "Three" }, dal.GetNSEARNList().Rows.Cast<DataRow>().Select(r => (string)r["ARNName"]));
        }
    }

    /// <summary>Sub-brokers, ARN and EUIN, and the distributor's other lookups.</summary>
    public class DistributorHierarchyTests : StandInTest
    {
        private static void Hierarchy()
        {
            // ARNID 1 (DistID 11) has E001, tied to sub-broker 2, and E002, with no sub-broker.
            // ARNID 2 (DistID 12) has E003, tied to sub-broker 1. The expected rows below follow
            // these links.
            StandIn.Sql("DELETE FROM ARNMast; DELETE FROM SubBroker; DELETE FROM EUINMast");
            ExchangeLoginRows.Insert("ARNMast", "ARNID, ARNCode, ARNName, DistID", new object[] { 1, "ARN-1", "One", 11 }, new object[] { 2, "ARN-2", "Two", 12 });
            ExchangeLoginRows.Insert("SubBroker", "SubBrokerID, SubBrokerCode, SubBrokerName, SubBrokerARNCode", new object[] { 1, "SB1", "Sub One", "ARN-S1" },
                new object[] { 2, "SB2", "Sub Two", "ARN-S2" });
            ExchangeLoginRows.Insert("EUINMast", "EUINNo, EUINName, ARNID, SubBrokerID", new object[] { "E001", "Emp A", 1, 2 }, new object[] { "E002", "Emp B", 1, null },
                new object[] { "E003", "Emp C", 2, 1 });
        }

        [Fact]
        public void SubBrokersArnsAndEuinsAreLookedUp()
        {
            Hierarchy();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.Equal(new[] { "SB1", "SB2" }, dal.GetSubBroker().Rows.Cast<DataRow>().Select(r => (string)r["SubBrokerCode"]));
            // E001 yields its sub-broker's ARN-S2 and its own ARNID's ARN-1 in one row.
            DataRow info = Assert.Single(dal.GetSubBrokerARNInfo("Order", "E001").Rows.Cast<DataRow>());
            Assert.Equal("ARN-S2", info["SubBrokerARNCode"]);
            Assert.Equal("ARN-1", info["ARNCode"]);
            // E003 gives SB1, its sub-broker 1; E002, with a null SubBrokerID, gives no row.
            Assert.Equal("SB1", Assert.Single(dal.GetSubBrokerCodeForMobile("E003").Rows.Cast<DataRow>())["SubBrokerCode"]);
            Assert.Empty(dal.GetSubBrokerCodeForMobile("E002").Rows.Cast<DataRow>());

            Assert.Equal(new[] { "E001", "E002", "E003" }, dal.GetEUINNo().Rows.Cast<DataRow>().Select(r => (string)r["EUINNo"]));
            // Filtering by ARN code keeps ARN-1's two EUINs. The mobile-app call takes 12, the
            // DistID of ARNID 2, and returns E003 in the first table of a set.
            Assert.Equal(new[] { "E001", "E002" }, dal.GetEUINNo("ARN-1").Rows.Cast<DataRow>().Select(r => (string)r["EUINNo"]));
            Assert.Equal(new[] { "E003" }, dal.GetEUINNOMobileApp(12).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["EUINNo"]));
            // Pairs each EUIN with its sub-broker's code, so E002, which has none, is left out.
            Assert.Equal(new[] { "E001:SB2", "E003:SB1" }, dal.GetEUINSubBroker().Rows.Cast<DataRow>().Select(r => r["EUINNo"] + ":" + r["SubBrokerCode"]));
            Assert.Equal(new[] { "ARN-1", "ARN-2" }, dal.Getarninfo().Rows.Cast<DataRow>().Select(r => (string)r["ARNCode"]));
        }

        [Fact]
        public void BrokerageServiceRequestsGroupMembersEmailsAndAppPackageAreRead()
        {
            // Customers 2001 to 2003 and members 3001 to 3003 are deleted by range, so other rows
            // in those tables stay.
            StandIn.Sql("DELETE FROM BrokDeta; DELETE FROM ServRequMF; DELETE FROM CustMobiPack; DELETE FROM BSECustRegi WHERE CustRegiID BETWEEN @p0 AND @p1; "
                + "DELETE FROM WEGroupMember WHERE MembID BETWEEN @p2 AND @p3", 2001, 2003, 3001, 3003);
            ExchangeLoginRows.Insert("BrokDeta", "ARNID, FundCateID, FundName, BrokRate", new object[] { 1, 5, "F1", 0.5m }, new object[] { 1, 5, "F2", 0.75m },
                new object[] { 1, 6, "F3", 1m }, new object[] { 1, 5, "F4", 1.25m }, new object[] { 2, 5, "F5", 2m });
            ExchangeLoginRows.Insert("ServRequMF", "RequID, ServType, FoliNo", new object[] { 31, "Change of address", "FOL1" }, new object[] { 32, "Nominee", "FOL2" });
            ExchangeLoginRows.Insert("CustMobiPack", "IFAID, PackName", new object[] { 42, "com.example.wealth" });
            ExchangeLoginRows.Insert("WEGroupMember", "MembID, GrouID, MembName", new object[] { 3001, 301, "Asha" }, new object[] { 3002, 301, "Ravi" }, new object[] { 3003, 302, "Meena" });
            ExchangeLoginRows.Insert("BSECustRegi", "CustRegiID, ClieCode, Email", new object[] { 2001, "C2001", "a@x.in" }, new object[] { 2002, "C2002", "b@x.in" },
                new object[] { 2003, "C2003", "c@x.in" });
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // Only F1, F2 and F4 have ARNID 1 and FundCateID 5, the values passed as 1 and 5.
            // Sorted by BrokRate DESC they are F4 at 1.25, F2 at 0.75 and F1 at 0.50, and the
            // expected page is the second and third of these.
            DataTable page = dal.GetBrokarageDetail(2, 3, 1, 5, "BrokRate DESC");
            // The rate reads back with two decimals, so 0.5 comes out as 0.50, and the invariant
            // culture keeps the point whatever the machine's culture.
            Assert.Equal(new[] { "F2:0.75", "F1:0.50" }, page.Rows.Cast<DataRow>().Select(r => r["FundName"] + ":" + Convert.ToDecimal(r["BrokRate"]).ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Assert.Equal("Nominee", dal.GetServiceRequestMF(32).Rows[0]["ServType"]);
            // The first argument is a comma-separated list of CustRegiIDs, so 2002, left out of
            // it, is not returned.
            Assert.Equal(new[] { "a@x.in", "c@x.in" }, dal.GetBSEEmailList("2001,2003", "Registration").Rows.Cast<DataRow>().Select(r => (string)r["Email"]));
            // Member 3002 yields both members of its group 301, itself included, but not Meena of
            // group 302. An unknown member gives no rows.
            Assert.Equal(new[] { "Asha", "Ravi" }, dal.GetGroupMembData(3002).Rows.Cast<DataRow>().Select(r => (string)r["MembName"]));
            Assert.Empty(dal.GetGroupMembData(3999).Rows.Cast<DataRow>());
            // The app package is found by IFAID 42; IFAID 43 has none and returns an empty table.
            Assert.Equal("com.example.wealth", dal.GetCustMobilePackName(42).Rows[0]["PackName"]);
            Assert.Empty(dal.GetCustMobilePackName(43).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AQuoteInTheEmailListArgumentsIsSentAsText()
        {
            StandIn.Sql("DELETE FROM BSECustRegi WHERE CustRegiID = @p0", 2004);
            ExchangeLoginRows.Insert("BSECustRegi", "CustRegiID, ClieCode, Email", new object[] { 2004, "C2004", "d@x.in" });
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // A quote in the second argument still returns the customer. An id list ending in a
            // quote matches no customer and yields an empty table rather than an exception, and a
            // null second argument is accepted.
            Assert.Equal("d@x.in", Assert.Single(dal.GetBSEEmailList("2004", "Investor's page").Rows.Cast<DataRow>())["Email"]);
            Assert.Empty(dal.GetBSEEmailList("2004'", null).Rows.Cast<DataRow>());
        }
    }
}
