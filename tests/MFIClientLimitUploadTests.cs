/*
 * Checks MFIClientLimitUpload against the database. File structures are saved, listed in save
 * order and deleted by StruID. A client limit upload opens a ledger for each code that matches a
 * customer and reports its counts through the ref output. Ledger entries then move the balance
 * that ValidateMFIOrder compares a purchase with. A pending-log upload replaces the previous log,
 * and a call to a procedure the server does not hold surfaces as a SqlException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    public class MFIClientLimitUploadTests : StandInTest
    {
        [Fact]
        public void FileStructuresAreSavedReadAndDeleted()
        {
            StandIn.Sql("DELETE FROM ClieBODStru");
            IMFIClientLimitUploadDAL dal = new MFIClientLimitUpload(dataLib);

            Assert.True(dal.SaveFileStructure(StandIn.Table(new[] { "StruName", "ExcelColumns" }, new object[] { "Limits", "ClieCode,OpenBal" })));
            Assert.True(dal.SaveFileStructure(StandIn.Table(new[] { "StruName", "ExcelColumns" }, new object[] { "Ledger", "ClieCode,Amount" })));

            DataTable all = dal.GetStructureData();
            Assert.Equal(new[] { "Limits", "Ledger" }, all.Rows.Cast<DataRow>().Select(r => (string)r["StruName"]));
            // StruID is generated on save; the second row, Ledger, supplies the id used below.
            int ledgerID = Convert.ToInt32(all.Rows[1]["StruID"]);
            Assert.Equal("ClieCode,Amount", dal.GetStructureDataByID(ledgerID).Rows[0]["ExcelColumns"]);

            // Deleting Ledger's id removes it from both lookups and leaves Limits alone.
            Assert.True(dal.DeleteFileStructure(ledgerID));
            Assert.Empty(dal.GetStructureDataByID(ledgerID).Rows.Cast<DataRow>());
            Assert.Single(dal.GetStructureData().Rows.Cast<DataRow>());
        }

        [Fact]
        public void ClientLimitsAreUploadedAndTheLedgerDecidesAnOrder()
        {
            // Every customer is removed and only C071 and C072 put back, so C999 in the upload has
            // no registration.
            StandIn.Sql("DELETE FROM ClieLedgMast; DELETE FROM ClieLedgEntry; DELETE FROM ClieLedgPendLog; DELETE FROM BSECustRegi");
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode) VALUES (@p0, @p1), (@p2, @p3)", 71, "C071", 72, "C072");
            IMFIClientLimitUploadDAL dal = new MFIClientLimitUpload(dataLib);
            string[] columns = { "ClieCode", "OpenBal" };

            string output = null;
            Assert.True(dal.SaveClientLimitUploadFile(StandIn.Table(columns, new object[] { "C071", 5000m }, new object[] { "C072", 100m }, new object[] { "C999", 10m }), ref output));
            // The output is the count of codes without a customer, then the rows in the file: one
            // unmatched code, C999, out of three rows.
            Assert.Equal("1~3", output);
            int ledgID = Convert.ToInt32(StandIn.Sql("SELECT LedgID FROM ClieLedgMast WHERE ClieCode = @p0", "C071").Rows[0][0]);
            // GetDetailsData takes the LedgID as a parameter set and returns the ledger with the
            // customer's CustRegiID 71 beside the uploaded 5000.
            DataRow ledger = dal.GetDetailsData(StandIn.Parameters("LedgID", ledgID)).Rows[0];
            Assert.Equal(71, Convert.ToInt32(ledger["CustRegiID"]));
            Assert.Equal(5000m, Convert.ToDecimal(ledger["OpenBal"]));

            Assert.True(dal.SaveClieLedgEntry(StandIn.Parameters("TranType", 1, "TranAmou", 1500m, "IsCredit", false, "Remarks", "Order", "RefeID", "R1",
                "CustRegiID", 71, "IsOrderPlaced", 1, "IsSuccess", 1)));
            // A debit of 1500 (IsCredit false) against the opening 5000 leaves 3500.
            Assert.Equal(3500m, Convert.ToDecimal(dal.GetLedgerAmountByCustRegiID(71).Rows[0]["LedgerAmount"]));
            // An order equal to the balance passes; for 72, whose balance is the 100 uploaded, the
            // same 3500 fails.
            Assert.True(dal.ValidateMFIOrder(StandIn.Parameters("CustRegiID", "71", "PurchaseAmount", 3500m)));
            Assert.False(dal.ValidateMFIOrder(StandIn.Parameters("CustRegiID", "72", "PurchaseAmount", 3500m)));
            // A new upload replaces the client's opening balance: 8000.50, then 12000, with a 1500 credit is 13500.00.
            dal.SaveClientLimitUploadFile(StandIn.Table(columns, new object[] { "C072", 8000.50m }), ref output);
            dal.SaveClientLimitUploadFile(StandIn.Table(columns, new object[] { "C072", 12000m }), ref output);
            dal.SaveClieLedgEntry(StandIn.Parameters("TranType", 2, "TranAmou", 1500m, "IsCredit", true, "Remarks", "Receipt", "RefeID", "R2",
                "CustRegiID", 72, "IsOrderPlaced", 0, "IsSuccess", 1));
            Assert.Equal(13500.00m, Convert.ToDecimal(dal.GetLedgerAmountByCustRegiID(72).Rows[0]["LedgerAmount"]));
            // 20000 exceeds the 13500 balance, so the order is refused.
            Assert.False(dal.ValidateMFIOrder(StandIn.Parameters("CustRegiID", "72", "PurchaseAmount", 20000m)));

            Assert.True(dal.DeleteClientUploadLimitData(ledgID));
            Assert.Empty(dal.GetDetailsData(StandIn.Parameters("LedgID", ledgID)).Rows.Cast<DataRow>());
        }

        [Fact]
        public void APendingUploadReplacesTheEarlierPendingLog()
        {
            StandIn.Sql("DELETE FROM ClieLedgPendLog; DELETE FROM BSECustRegi");
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode) VALUES (@p0, @p1)", 81, "C081");
            IMFIClientLimitUploadDAL dal = new MFIClientLimitUpload(dataLib);
            string[] columns = { "ClieCode", "OpenBal" };
            string output = null;

            dal.SaveClientLimitUploadFile_PendingLog(StandIn.Table(columns, new object[] { "C900", 1m }, new object[] { "C901", 2m }), ref output);
            // Both codes lack a customer, giving 2~2; the next upload, with C081 known and C902
            // not, gives 1~2.
            Assert.Equal("2~2", output);
            dal.SaveClientLimitUploadFile_PendingLog(StandIn.Table(columns, new object[] { "C081", 300m }, new object[] { "C902", 4m }), ref output);

            Assert.Equal("1~2", output);
            // The log holds every row of the latest upload, the known C081 included, and none of
            // the earlier C900 and C901.
            Assert.Equal(new[] { "C081", "C902" }, dal.GetPendingLogData().Rows.Cast<DataRow>().Select(r => (string)r["ClieCode"]));
        }

        [Fact]
        public void AProcedureTheServerDoesNotHoldRaisesSqlException()
        {
            // Calls the data library directly with a three-part name built from DBInUse, so the
            // server error reaches the test through ExecuteNonQuery. The exact Number is pinned,
            // so any other SQL failure fails the test.
            SqlException error = Assert.Throws<SqlException>(() => dataLib.ExecuteNonQuery(CommandType.StoredProcedure, dataLib.DBInUse + ".dbo.spNotThere"));
            Assert.Equal(2812, error.Number);
        }
    }
}
