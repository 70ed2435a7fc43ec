using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Job 18: BSE lump-sum orders.</summary>
    public class OrderTests : StandInTest
    {
        internal static readonly string[] PurchaseColumns = { "OrderID", "CreaBy", "ModiBy", "CustRegiID", "EUIN", "PurchaseType", "OrderSource", "Mode",
            "LogiDetaID", "IsDelete", "AMCID", "FundID", "FolioNo", "SweepFundID", "AmountInvested", "UniqNo", "Scheme", "SCHEME_CODE", "Units", "AllRedeem" };

        /// <summary>One purchase line of an order, in the columns SavePuchaseDetails reads.</summary>
        internal static object[] Line(object orderID, int custRegiID, int purchaseType, int orderSource, string isDelete, string amc, int fundID,
            decimal amount, int uniqNo, string scheme, string schemeCode, object allRedeem = null)
        {
            return new object[] { orderID, 7, 7, custRegiID, "E001", purchaseType, orderSource, "P", 3, isDelete, amc, fundID, "F" + fundID, 0, amount,
                uniqNo, scheme, schemeCode, 0m, allRedeem };
        }

        internal static void Customer(int custRegiID, string clieCode, int membID, int grouID)
        {
            StandIn.Sql("DELETE FROM BSECustRegi WHERE CustRegiID = @p0; INSERT INTO BSECustRegi (CustRegiID, ClieCode, MembID, GrouID) VALUES (@p0, @p1, @p2, @p3)",
                custRegiID, clieCode, membID, grouID);
        }

        internal static void Scheme(string schemeCode, string name, string tranType, string amc, int uniqueNo, decimal minAmount)
        {
            StandIn.Sql("INSERT INTO BSESchemeMast (SCHEME_CODE, SchemeName, TranType, AMCCode, UNIQUE_NO, MinAmount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                schemeCode, name, tranType, amc, uniqueNo, minAmount);
        }

        internal static void ClearOrders()
        {
            StandIn.Sql("DELETE FROM PurchaseDetails; DELETE FROM PurchaseOrder; DELETE FROM BSESchemeMast");
        }

        [Fact]
        public void APurchaseOrderIsSavedReadListedAndDeleted()
        {
            ClearOrders();
            Customer(801, "C801", 80, 8);
            Scheme("HDG-GR", "HDFC Growth", "P", "HDFC_MF", 11, 500m);
            Scheme("HDG-GR-L1", "HDFC Growth", "P", "HDFC_MF", 11, 5000m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            string clieOrderID = dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns,
                Line("0", 801, 1, 1, "0", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "OWN-1"),
                Line("0", 801, 1, 1, "1", "HDFC_MF", 22, 9000m, 11, "HDFC Growth", "OWN-2"),
                Line("0", 801, 1, 1, "0", "AXIS_MF", 23, 2500m, 12, "Axis Value", "AXV-GR")));

            DataTable lines = dal.GetPurchaseDetails(80, "801", "Web").Tables[0];
            int orderID = Convert.ToInt32(lines.Rows[0]["OrderID"]);
            Assert.Equal(orderID.ToString(), clieOrderID);
            Assert.Equal(new[] { "HDG-GR", "AXV-GR" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            Assert.Equal(new[] { 1000m, 2500m }, lines.Rows.Cast<DataRow>().Select(r => (decimal)r["AmountInvested"]));
            Assert.Equal(2, dal.GetPurchaseDetails(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web")).Tables[0].Rows.Count);
            Assert.Equal(2, dal.GetPurchaseDetailsWmpro(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web", "ClieCode", "C801")).Tables[0].Rows.Count);
            Assert.Empty(dal.GetPurchaseDetailsWmpro(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web", "ClieCode", "C999")).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(2, dal.GetPurchaseDetailsByOrderID(orderID.ToString()).Tables[0].Rows.Count);
            Assert.Equal(2, dal.GetPurchaseDetailsHistory(80, "801", orderID).Tables[0].Rows.Count);
            Assert.Equal("C801", dal.GetBSEOrderPlacementData(clieOrderID).Tables[0].Rows[0]["ClieCode"]);

            DataTable list = dal.GetCustomerOrderList(80, 1, 10, "", null).Tables[0];
            Assert.Equal(3500d, Convert.ToDouble(list.Rows.Cast<DataRow>().Single()["Amount"]));
            Assert.Equal(new[] { "AXV-GR", "HDG-GR" }, dal.GetCustomerTableViewData(80, 801, "Scheme").Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));

            Assert.True(dal.DeletePurchaseOrderDetails(" " + orderID + " "));
            Assert.Empty(dal.GetPurchaseDetailsByOrderID(orderID.ToString()).Tables[0].Rows.Cast<DataRow>());
            Assert.False(dal.DeletePurchaseOrderDetails(orderID.ToString()));
        }
        [Fact]
        public void ResavingAnOrderReplacesItsLinesUnderTheSameClientOrderID()
        {
            ClearOrders();
            Customer(802, "C802", 80, 8);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            string clieOrderID = dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns,
                Line("0", 802, 3, 1, "0", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "HDG-GR"),
                Line("0", 802, 3, 1, "0", "HDFC_MF", 22, 2000m, 12, "HDFC Income", "HDI-GR")));
            string orderID = Convert.ToString(dal.GetPurchaseDetails(80, "802", "Web").Tables[0].Rows[0]["OrderID"]);

            string again = dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns,
                Line(orderID, 802, 3, 1, "1", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "HDG-GR"),
                Line(orderID, 802, 3, 1, "0", "HDFC_MF", 22, 3000m, 12, "HDFC Income", "HDI-GR")));

            Assert.Equal(clieOrderID, again);
            DataRow line = dal.GetPurchaseDetailsByOrderID(orderID).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("HDI-GR", line["SCHEME_CODE"]);
            Assert.Equal(3000m, line["AmountInvested"]);
            Assert.Single(StandIn.Sql("SELECT OrderID FROM PurchaseOrder WHERE CustRegiID = 802").Rows.Cast<DataRow>());
        }

        [Fact]
        public void ARedemptionLooksUpItsSchemeByTheUniqueNumberOfItsName()
        {
            ClearOrders();
            Customer(803, "C803", 80, 8);
            Scheme("HDG-GR", "HDFC Growth", "P", "HDFC_MF", 11, 500m);
            Scheme("HDG-RD", "HDFC Growth", "R", "HDFC_MF", 11, 0m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            DataTable redemption = StandIn.Table(PurchaseColumns,
                Line("0", 803, 2, 3, "0", "HDFC_MF", 21, 800m, 0, "HDFC Growth", "OWN-1", "True"),
                Line("0", 803, 2, 3, "0", "HDFC_MF", 22, 900m, 11, "HDFC Growth", "OWN-2"),
                Line("0", 803, 2, 3, "0", "HDFC_MF", 23, 700m, 0, "Not A Scheme", "OWN-3"));

            dal.SavePuchaseDetails(redemption);

            DataTable lines = dal.GetPurchaseDetails(80, "803", "Web").Tables[0];
            Assert.Equal(new[] { "HDG-RD", "HDG-RD", "OWN-3" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            Assert.Equal(new object[] { true, DBNull.Value, DBNull.Value }, lines.Rows.Cast<DataRow>().Select(r => r["AllRedeem"]));
            Assert.Equal(0, Convert.ToInt32(lines.Rows[0]["UniqNo"]));
        }

        [Fact]
        public void APurchaseTableWithPrevDayNavSendsTheFlagToTheLookupAndTheLine()
        {
            ClearOrders();
            Customer(804, "C804", 80, 8);
            Scheme("AXV-GR", "Axis Value", "P", "AXIS_MF", 31, 1000m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            DataTable purchase = StandIn.Table(PurchaseColumns.Concat(new[] { "PrevDayNav", "DistID" }).ToArray(),
                Line("0", 804, 1, 1, "0", "AXIS_MF", 31, 1500m, 31, "Axis Value", "OWN").Concat(new object[] { "True", 5 }).ToArray(),
                Line("0", 804, 1, 1, "0", "AXIS_MF", 31, 500m, 31, "Axis Value", "OWN").Concat(new object[] { "False", 5 }).ToArray());

            dal.SavePuchaseDetails(purchase);

            DataTable lines = dal.GetPurchaseDetails(80, "804", "Web").Tables[0];
            Assert.Equal(new[] { "AXV-GR", "OWN" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            Assert.Equal(new[] { true, false }, lines.Rows.Cast<DataRow>().Select(r => (bool)r["PrevDayNav"]));
            Assert.Equal(5, Convert.ToInt32(lines.Rows[0]["DistID"]));
        }

        [Fact]
        public void TheOrderListPagesAndBoundsByDate()
        {
            ClearOrders();
            Customer(805, "C805", 85, 8);
            Customer(806, "C806", 86, 8);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            foreach (int custRegiID in new[] { 805, 805, 805, 806 })
                dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns, Line("0", custRegiID, 1, 1, "0", "HDFC_MF", 21, 100m, 11, "HDFC Growth", "HDG-GR")));
            StandIn.Sql("UPDATE PurchaseOrder SET CreaDate = '2025-01-0' || (OrderID - (SELECT MIN(OrderID) FROM PurchaseOrder) + 1) || ' 10:00:00'");

            Func<DataSet, int[]> days = ds => ds.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["CreaDate"]).Day).ToArray();
            Assert.Equal(new[] { 1, 2 }, days(dal.GetCustomerOrderList(85, 1, 2, null, null)));
            Assert.Equal(new[] { 3 }, days(dal.GetCustomerOrderList(85, 2, 2, "", "")));
            Assert.Equal(new[] { 2, 3 }, days(dal.GetCustomerOrderList(85, 1, 10, "2025-01-02", "2025-01-03")));
            Assert.Equal(new[] { 1 }, days(dal.GetCustomerOrderList(85, 1, 10, null, "2025-01-01")));
        }

        [Fact]
        public void DeletesReportWhetherAnOrderWentAndABlankIDDeletesNothing()
        {
            ClearOrders();
            Customer(807, "C807", 80, 8);
            StandIn.Sql("DELETE FROM NSE_OrderDeta; DELETE FROM NSE_OrderMast; INSERT INTO NSE_OrderMast (NSEOrderID, NSEIIN) VALUES (901, 'I1'), (902, 'I2');"
                + "INSERT INTO NSE_OrderDeta (NSEOrderID, AMCID) VALUES (901, 'A'), (901, 'B'), (902, 'C')");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns, Line("0", 807, 1, 1, "0", "HDFC_MF", 21, 100m, 11, "HDFC Growth", "HDG-GR")));

            Assert.False(dal.DeletePurchaseOrderDetails("  "));
            Assert.False(dal.DeletePurchaseOrderDetails(null));
            Assert.Single(dal.GetPurchaseDetails(80, "807", "Web").Tables[0].Rows.Cast<DataRow>());

            Assert.True(dal.DeleteOnlinePurchaseDetails("901"));
            Assert.True(dal.DeleteOnlinePurchaseDetails("999"));
            Assert.Equal(new long[] { 902 }, StandIn.Sql("SELECT NSEOrderID FROM NSE_OrderDeta UNION SELECT NSEOrderID FROM NSE_OrderMast").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
        }
    }
}
