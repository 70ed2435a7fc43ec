/*
 * Tests OnlineTransaction through IOnlineTransactionDAL in four classes: purchase orders, order
 * confirmation and status, scheme and AMC lookups, and fund NAV values. OrderTests owns internal
 * helpers (PurchaseColumns, Line, Customer, Scheme, ClearOrders) that OrderStatusTests reuses to
 * build its two-line order. Each test seeds tables with StandIn.Sql, calls the DAL, and checks the
 * outcome through DAL reads or direct queries. Scheme master rows decide which SCHEME_CODE
 * SavePuchaseDetails stores for a line. Tests that create orders therefore clear the scheme master
 * first, so only the rows they insert take part.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>BSE lump-sum orders.</summary>
    public class OrderTests : StandInTest
    {
        /// <summary>
        /// Columns of the table SavePuchaseDetails reads, one row per order line. OrderID "0"
        /// creates a new order; an existing id resaves that order.
        /// </summary>
        internal static readonly string[] PurchaseColumns = { "OrderID", "CreaBy", "ModiBy", "CustRegiID", "EUIN", "PurchaseType", "OrderSource", "Mode",
            "LogiDetaID", "IsDelete", "AMCID", "FundID", "FolioNo", "SweepFundID", "AmountInvested", "UniqNo", "Scheme", "SCHEME_CODE", "Units", "AllRedeem" };

        /// <summary>One purchase line of an order, in the columns SavePuchaseDetails reads.</summary>
        internal static object[] Line(object orderID, int custRegiID, int purchaseType, int orderSource, string isDelete, string amc, int fundID,
            decimal amount, int uniqNo, string scheme, string schemeCode, object allRedeem = null)
        {
            // Fixed values: creator and modifier 40007, EUIN "E001", mode "P", LogiDetaID 3, sweep
            // fund 0 and units 0m. The folio is "F" plus the fund id, so fund 21 gives "F21".
            // isDelete "1" marks a line the save does not keep.
            return new object[] { orderID, 40007, 40007, custRegiID, "E001", purchaseType, orderSource, "P", 3, isDelete, amc, fundID, "F" + fundID, 0, amount,
                uniqNo, scheme, schemeCode, 0m, allRedeem };
        }

        internal static void Customer(int custRegiID, string clieCode, int membID, int grouID)
        {
            // Deleting first lets tests call this repeatedly for the same customer. Member and
            // group ids are what the purchase reads filter on.
            StandIn.Sql("DELETE FROM BSECustRegi WHERE CustRegiID = @p0; INSERT INTO BSECustRegi (CustRegiID, ClieCode, MembID, GrouID) VALUES (@p0, @p1, @p2, @p3)",
                custRegiID, clieCode, membID, grouID);
        }

        internal static void Scheme(string schemeCode, string name, string tranType, string amc, int uniqueNo, decimal minAmount)
        {
            // Purchase saves look lines up in these rows and replace the line's own SCHEME_CODE
            // when a row matches.
            StandIn.Sql("INSERT INTO BSESchemeMast (SCHEME_CODE, SchemeName, TranType, AMCCode, UNIQUE_NO, MinAmount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                schemeCode, name, tranType, amc, uniqueNo, minAmount);
        }

        internal static void ClearOrders()
        {
            // Also clears the scheme master, so a line keeps its own code unless the test inserts
            // a matching scheme.
            StandIn.Sql("DELETE FROM PurchaseDetails; DELETE FROM PurchaseOrder; DELETE FROM BSESchemeMast");
        }

        /// <summary>
        /// Covers saving an order, reading it through every purchase read, with and without the
        /// right member, group or client code, and deleting it twice.
        /// </summary>
        [Fact]
        public void APurchaseOrderIsSavedReadListedAndDeleted()
        {
            ClearOrders();
            Customer(801, "C801", 80, 8);
            // Two schemes share a name and unique number and differ in minimum amount, 500 and
            // 5000. The 1000 line resolves to HDG-GR, not HDG-GR-L1.
            Scheme("HDG-GR", "HDFC Growth", "P", "HDFC_MF", 11, 500m);
            Scheme("HDG-GR-L1", "HDFC Growth", "P", "HDFC_MF", 11, 5000m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // The middle line has isDelete "1" and is not stored. The Axis line has no scheme row
            // and keeps its own code AXV-GR.
            string clieOrderID = dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns,
                Line("0", 801, 1, 1, "0", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "OWN-1"),
                Line("0", 801, 1, 1, "1", "HDFC_MF", 22, 9000m, 11, "HDFC Growth", "OWN-2"),
                Line("0", 801, 1, 1, "0", "AXIS_MF", 23, 2500m, 12, "Axis Value", "AXV-GR")));

            // GetPurchaseDetails takes member, customer id and call source; only the two kept
            // lines come back.
            DataTable lines = dal.GetPurchaseDetails(80, "801", "Web").Tables[0];
            int orderID = Convert.ToInt32(lines.Rows[0]["OrderID"]);
            Assert.Equal(orderID.ToString(), clieOrderID);
            Assert.Equal(new[] { "HDG-GR", "AXV-GR" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            // 9000 is absent because its line was marked deleted.
            Assert.Equal(new[] { 1000m, 2500m }, lines.Rows.Cast<DataRow>().Select(r => (decimal)r["AmountInvested"]));
            Assert.Equal(2, dal.GetPurchaseDetails(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web")).Tables[0].Rows.Count);
            // Another member's (or group's) read gets none of this customer's lines.
            Assert.Empty(dal.GetPurchaseDetails(91, "801", "Web").Tables[0].Rows.Cast<DataRow>());
            // Group 9 does not match the customer's group 8, so nothing is returned even for the
            // right member.
            Assert.Empty(dal.GetPurchaseDetails(StandIn.Parameters("MembID", 80, "GroupID", 9, "CustRegiId", "801", "CallFrom", "Web")).Tables[0].Rows.Cast<DataRow>());
            Assert.Empty(dal.GetPurchaseDetailsWmpro(StandIn.Parameters("MembID", 91, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web", "ClieCode", "C801")).Tables[0].Rows.Cast<DataRow>());
            Assert.Empty(dal.GetPurchaseDetailsHistory(91, "801", 0).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(2, dal.GetPurchaseDetailsWmpro(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web", "ClieCode", "C801")).Tables[0].Rows.Count);
            // A client code other than the customer's empties the Wmpro read.
            Assert.Empty(dal.GetPurchaseDetailsWmpro(StandIn.Parameters("MembID", 80, "GroupID", 8, "CustRegiId", "801", "CallFrom", "Web", "ClieCode", "C999")).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(2, dal.GetPurchaseDetailsByOrderID(orderID.ToString()).Tables[0].Rows.Count);
            Assert.Equal(2, dal.GetPurchaseDetailsHistory(80, "801", orderID).Tables[0].Rows.Count);
            Assert.Equal("C801", dal.GetBSEOrderPlacementData(clieOrderID).Tables[0].Rows[0]["ClieCode"]);

            // One order row whose Amount is the sum of its lines: 1000 + 2500 = 3500.
            DataTable list = dal.GetCustomerOrderList(80, 1, 10, "", null).Tables[0];
            Assert.Equal(3500d, Convert.ToDouble(list.Rows.Cast<DataRow>().Single()["Amount"]));
            // The table view lists lines by scheme code, so AXV-GR comes before HDG-GR.
            Assert.Equal(new[] { "AXV-GR", "HDG-GR" }, dal.GetCustomerTableViewData(80, 801, "Scheme").Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));

            // The id padded with spaces is still found and deleted. The second delete finds
            // nothing and returns false.
            Assert.True(dal.DeletePurchaseOrderDetails(" " + orderID + " "));
            Assert.Empty(dal.GetPurchaseDetailsByOrderID(orderID.ToString()).Tables[0].Rows.Cast<DataRow>());
            Assert.False(dal.DeletePurchaseOrderDetails(orderID.ToString()));
        }

        /// <summary>
        /// Checks that saving under an existing order id replaces its lines and keeps one order row
        /// and the same client order id.
        /// </summary>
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

            // Both lines carry the existing id. The first is marked deleted and the second now has
            // 3000 instead of 2000.
            string again = dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns,
                Line(orderID, 802, 3, 1, "1", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "HDG-GR"),
                Line(orderID, 802, 3, 1, "0", "HDFC_MF", 22, 3000m, 12, "HDFC Income", "HDI-GR")));

            Assert.Equal(clieOrderID, again);
            // Only HDI-GR with the new amount remains, so the resave drops the deleted line and
            // updates the other.
            DataRow line = dal.GetPurchaseDetailsByOrderID(orderID).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("HDI-GR", line["SCHEME_CODE"]);
            Assert.Equal(3000m, line["AmountInvested"]);
            // The resave created no second PurchaseOrder row for this customer.
            Assert.Single(StandIn.Sql("SELECT OrderID FROM PurchaseOrder WHERE CustRegiID = @p0", 802).Rows.Cast<DataRow>());
        }

        /// <summary>
        /// Checks that a redemption line takes its scheme from the unique number found by the
        /// scheme name, whatever UniqNo the line carries.
        /// </summary>
        [Fact]
        public void ARedemptionLooksUpItsSchemeByTheUniqueNumberOfItsName()
        {
            ClearOrders();
            Customer(803, "C803", 80, 8);
            // Same name and unique number with TranType "P" and "R"; a redemption must resolve to
            // the "R" row.
            Scheme("HDG-GR", "HDFC Growth", "P", "HDFC_MF", 11, 500m);
            Scheme("HDG-RD", "HDFC Growth", "R", "HDFC_MF", 11, 0m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // Purchase type 2 and order source 3 make a redemption. The lines carry UniqNo 0 with
            // AllRedeem "True", UniqNo 11, and a name with no scheme row.
            DataTable redemption = StandIn.Table(PurchaseColumns,
                Line("0", 803, 2, 3, "0", "HDFC_MF", 21, 800m, 0, "HDFC Growth", "OWN-1", "True"),
                Line("0", 803, 2, 3, "0", "HDFC_MF", 22, 900m, 11, "HDFC Growth", "OWN-2"),
                Line("0", 803, 2, 3, "0", "HDFC_MF", 23, 700m, 0, "Not A Scheme", "OWN-3"));

            dal.SavePuchaseDetails(redemption);

            DataTable lines = dal.GetPurchaseDetails(80, "803", "Web").Tables[0];
            // The first two lines both become HDG-RD, since the name gives unique number 11 either
            // way. The unknown name keeps OWN-3.
            Assert.Equal(new[] { "HDG-RD", "HDG-RD", "OWN-3" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            // AllRedeem text "True" is stored as true, and the omitted values stay null.
            Assert.Equal(new object[] { true, DBNull.Value, DBNull.Value }, lines.Rows.Cast<DataRow>().Select(r => r["AllRedeem"]));
            // The stored UniqNo stays 0 even though the lookup used 11.
            Assert.Equal(0, Convert.ToInt32(lines.Rows[0]["UniqNo"]));
        }

        /// <summary>
        /// Checks a purchase table with extra PrevDayNav and DistID columns.
        /// </summary>
        [Fact]
        public void APurchaseTableWithPrevDayNavSendsTheFlagToTheLookupAndTheLine()
        {
            ClearOrders();
            Customer(804, "C804", 80, 8);
            Scheme("AXV-GR", "Axis Value", "P", "AXIS_MF", 31, 1000m);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // The 1500 line with flag "True" resolves to AXV-GR. The 500 line, below that scheme's
            // 1000 minimum and flagged "False", keeps OWN.
            DataTable purchase = StandIn.Table(PurchaseColumns.Concat(new[] { "PrevDayNav", "DistID" }).ToArray(),
                Line("0", 804, 1, 1, "0", "AXIS_MF", 31, 1500m, 31, "Axis Value", "OWN").Concat(new object[] { "True", 5 }).ToArray(),
                Line("0", 804, 1, 1, "0", "AXIS_MF", 31, 500m, 31, "Axis Value", "OWN").Concat(new object[] { "False", 5 }).ToArray());

            dal.SavePuchaseDetails(purchase);

            DataTable lines = dal.GetPurchaseDetails(80, "804", "Web").Tables[0];
            Assert.Equal(new[] { "AXV-GR", "OWN" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            // Both flag texts are stored as booleans on their lines, and DistID 5 is stored too.
            Assert.Equal(new[] { true, false }, lines.Rows.Cast<DataRow>().Select(r => (bool)r["PrevDayNav"]));
            Assert.Equal(5, Convert.ToInt32(lines.Rows[0]["DistID"]));
        }

        /// <summary>
        /// Checks paging and from/to date bounds of GetCustomerOrderList for one member.
        /// </summary>
        [Fact]
        public void TheOrderListPagesAndBoundsByDate()
        {
            ClearOrders();
            Customer(805, "C805", 85, 8);
            Customer(806, "C806", 86, 8);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // Three orders for customer 805 (member 85) and one for 806 (member 86), which must
            // never appear in member 85's list.
            foreach (int custRegiID in new[] { 805, 805, 805, 806 })
                dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns, Line("0", custRegiID, 1, 1, "0", "HDFC_MF", 21, 100m, 11, "HDFC Growth", "HDG-GR")));
            DataTable orders = StandIn.Sql("SELECT OrderID FROM PurchaseOrder ORDER BY OrderID");
            // Gives the orders, in key order, creation days 1 to 4 of one month at 10:00; 805's
            // orders get days 1 to 3.
            for (int i = 0; i < orders.Rows.Count; i++)
                StandIn.Sql("UPDATE PurchaseOrder SET CreaDate = @p0 WHERE OrderID = @p1", string.Format("2025-01-{0:00} 10:00:00", i + 1), orders.Rows[i][0]);

            // Reduces a result to the day of month of each order's CreaDate.
            Func<DataSet, int[]> days = ds => ds.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["CreaDate"]).Day).ToArray();
            // Arguments are member, page, page size, from and to. Page 1 of size 2 holds days 1
            // and 2 and page 2 day 3; null and empty bounds both leave the list unbounded.
            Assert.Equal(new[] { 1, 2 }, days(dal.GetCustomerOrderList(85, 1, 2, null, null)));
            Assert.Equal(new[] { 3 }, days(dal.GetCustomerOrderList(85, 2, 2, "", "")));
            // Both bounds are inclusive, so the range of day 2 to day 3 returns both days.
            Assert.Equal(new[] { 2, 3 }, days(dal.GetCustomerOrderList(85, 1, 10, "2025-01-02", "2025-01-03")));
            // A to-date of day 1 still includes the order made at 10:00 that day, so the upper
            // bound covers the whole day.
            Assert.Equal(new[] { 1 }, days(dal.GetCustomerOrderList(85, 1, 10, null, "2025-01-01")));
        }

        /// <summary>
        /// Checks that blank ids delete nothing and that the NSE delete removes one order's master
        /// and lines.
        /// </summary>
        [Fact]
        public void DeletesReportWhetherAnOrderWentAndABlankIDDeletesNothing()
        {
            ClearOrders();
            Customer(807, "C807", 80, 8);
            // Two order masters, 901 and 902: 901 has two lines and 902 one.
            StandIn.Sql("DELETE FROM NSE_OrderDeta; DELETE FROM NSE_OrderMast; INSERT INTO NSE_OrderMast (NSEOrderID, NSEIIN) VALUES (@p0, @p1), (@p2, @p3);"
                + "INSERT INTO NSE_OrderDeta (NSEOrderID, AMCID) VALUES (@p4, @p5), (@p6, @p7), (@p8, @p9)", 901, "I1", 902, "I2", 901, "A", 901, "B", 902, "C");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            dal.SavePuchaseDetails(StandIn.Table(PurchaseColumns, Line("0", 807, 1, 1, "0", "HDFC_MF", 21, 100m, 11, "HDFC Growth", "HDG-GR")));

            // A blank or null id returns false, and the customer's order below is still there.
            Assert.False(dal.DeletePurchaseOrderDetails("  "));
            Assert.False(dal.DeletePurchaseOrderDetails(null));
            Assert.Single(dal.GetPurchaseDetails(80, "807", "Web").Tables[0].Rows.Cast<DataRow>());

            // Returns true whether or not the order exists: "999" matches nothing and still gives
            // true.
            Assert.True(dal.DeleteOnlinePurchaseDetails("901"));
            Assert.True(dal.DeleteOnlinePurchaseDetails("999"));
            // UNION merges the keys of both tables; only 902 is left in either.
            Assert.Equal(new long[] { 902 }, StandIn.Sql("SELECT NSEOrderID FROM NSE_OrderDeta UNION SELECT NSEOrderID FROM NSE_OrderMast").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
        }
    }
    /// <summary>Order confirmation and status.</summary>
    public class OrderStatusTests : StandInTest
    {
        /// <summary>
        /// Columns of an order log row as BseLogOrder reads them.
        /// </summary>
        private static readonly string[] LogColumns = { "ALLUnits", "Amount", "BuySell", "BuySellType", "ClientCode", "ClientName", "DPC", "DPFolioNo", "DPTrans",
            "Date", "EUIN", "EUINDecl", "EntryBy", "FirstOrder", "FolioNo", "ISIN", "InternalRefNo", "KYCFlag", "MINRedeemFlag", "MemberCode", "MemberRemarks",
            "OrderNumber", "OrderRemarks", "OrderStatus", "OrderType", "SIPRegnDate", "SIPRegnNo", "SchemeCode", "SchemeName", "SettNo", "SettType", "SubBrCode",
            "SubBrokerARNCode", "SubOrderType", "Time", "Units" };

        private static object[] LogRow(string orderNumber, string date, string status, string memberCode, object amount)
        {
            // Every column is "x" except order number, date, status, member code, amount, units
            // "1.5" and a scheme name built from the order number. An empty amount makes
            // BseLogOrder throw FormatException.
            return LogColumns.Select(c => c == "OrderNumber" ? orderNumber : c == "Date" ? date : c == "OrderStatus" ? status : c == "MemberCode" ? memberCode
                : c == "Amount" ? amount : c == "Units" ? "1.5" : c == "SchemeName" ? "Scheme " + orderNumber : "x").ToArray();
        }

        /// <summary>An order of two lines for customer 811 (member 81, group 9): its client order id and line ids.</summary>
        private static string TwoLineOrder(IOnlineTransactionDAL dal, out int[] lineIDs)
        {
            // Clears orders and schemes first, so both lines keep their own scheme codes; the
            // customer is 811, member 81, group 9.
            OrderTests.ClearOrders();
            OrderTests.Customer(811, "C811", 81, 9);
            string clieOrderID = dal.SavePuchaseDetails(StandIn.Table(OrderTests.PurchaseColumns,
                OrderTests.Line("0", 811, 1, 1, "0", "HDFC_MF", 21, 1000m, 11, "HDFC Growth", "HDG-GR"),
                OrderTests.Line("0", 811, 1, 1, "0", "AXIS_MF", 22, 2000m, 12, "Axis Value", "AXV-GR")));
            // The save returns only the client order id, so line ids are read from the placement
            // data in that read's row order.
            lineIDs = dal.GetBSEOrderPlacementData(clieOrderID).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["OrderDetaID"])).ToArray();
            return clieOrderID;
        }

        /// <summary>
        /// Follows an order from confirmation through placement, status import and payment to the
        /// status and investor reads.
        /// </summary>
        [Fact]
        public void AnOrderIsConfirmedPlacedAndFollowedAtBSE()
        {
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            int[] lineIDs;
            string clieOrderID = TwoLineOrder(dal, out lineIDs);
            // Before confirmation both lines are pending for member 81, and the all-members
            // pending read is empty; after confirmation the two reads swap.
            Assert.Equal(2, dal.GetBSEPendingOrdersDetails(StandIn.Parameters("MembID", 81)).Tables[0].Rows.Count);
            Assert.Empty(dal.GetBSEPendingOrderDeta().Rows.Cast<DataRow>());

            Assert.True(dal.UpdateCustomerOrderConfirmation(clieOrderID, 1));
            Assert.Empty(dal.GetBSEPendingOrdersDetails(StandIn.Parameters("MembID", 81)).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(2, dal.GetBSEPendingOrderDeta().Rows.Count);
            // Group, member and status "1" return both lines; adding "2" as the last argument
            // returns none.
            Assert.Equal(2, dal.GetBSEOrdersData(9, 81, "1").Rows.Count);
            Assert.Empty(dal.GetBSEOrdersData(9, 81, "1", "2").Rows.Cast<DataRow>());

            // Each call gives one line, chosen by line id, its order number: B9001 for the first
            // and B9002 for the second.
            Assert.True(dal.UpdateOrderConfirmationByBSE(clieOrderID, 0, "B9001", "placed", lineIDs[0]));
            Assert.True(dal.UpdateOrderConfirmationByBSE_orderAgain(clieOrderID, 0, "B9002", "placed again", lineIDs[1]));
            // Returns true, but only the B9001 row, whose client code matches, sets its status.
            // The B9002 row names client C999, so that line's status stays null.
            Assert.True(dal.UpdateOrderStatus(StandIn.Table(new[] { "OrderNumber", "OrderStatus", "ClientCode", "SettNo", "SettType", "SubBrCode", "SubBrokerARNCode",
                "SubOrderType", "OrderRemarks" }, new object[] { "B9001", "VALID", "C811", "S1", "MF", "SB1", "ARN-1", "NRM", "ok" },
                new object[] { "B9002", "VALID", "C999", "S1", "MF", "SB1", "ARN-1", "NRM", "ok" })));
            // "1" reports that the payment status was applied; only B9002 is named, so only its
            // line shows PAID.
            Assert.Equal("1", dal.UpdateBSESPaymentStatus(StandIn.Parameters("StatusData", StandIn.Table(new[] { "Clientcode", "OrderNo", "Status", "Remarks", "OrderRemark" },
                new object[] { "C811", "B9002", "PAID", "by UPI", "settled" }))));

            DataTable status = dal.GetBSECurrentOrderStatus(clieOrderID);
            Assert.Equal(new[] { "B9001", "B9002" }, status.Rows.Cast<DataRow>().Select(r => (string)r["BSEOrderID"]));
            Assert.Equal(new object[] { "VALID", DBNull.Value }, status.Rows.Cast<DataRow>().Select(r => r["OrderStatus"]));
            Assert.Equal(new object[] { DBNull.Value, "PAID" }, status.Rows.Cast<DataRow>().Select(r => r["PaymentStatus"]));
            // Once both lines have order numbers, no line is pending any more.
            Assert.Empty(dal.GetBSEPendingOrderDeta().Rows.Cast<DataRow>());
            // Group 9 with 2 and 2 for the paging arguments returns only the second line, B9002.
            Assert.Equal(new[] { "B9002" }, dal.GetBSEInvestorOrderDeta(9, 2, 2, "", "").Rows.Cast<DataRow>().Select(r => (string)r["BSEOrderID"]));
            // The filter is SQL text starting with AND, and the sort argument a column and
            // direction; "OrderDetaID DESC" reverses the lines.
            Assert.Equal(new[] { "B9002", "B9001" }, dal.GetBSEInvestorOrderDeta(9, 1, 10, " AND ClieCode = 'C811'", "OrderDetaID DESC").Rows.Cast<DataRow>().Select(r => (string)r["BSEOrderID"]));
            Assert.Equal(new[] { "B9001" }, dal.GetBSEInvestorOrderDeta(9, 1, 10, " AND OrderStatus = 'VALID'", "").Rows.Cast<DataRow>().Select(r => (string)r["BSEOrderID"]));
        }

        /// <summary>
        /// Checks that the client order status is set only for the orders in the table.
        /// </summary>
        [Fact]
        public void ClientOrderStatusIsSetForTheListedOrdersOnly()
        {
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            int[] lineIDs;
            object orderID = dal.GetBSEOrderPlacementData(TwoLineOrder(dal, out lineIDs)).Tables[0].Rows[0]["OrderID"];
            DataTable orders = StandIn.Table(new[] { "OrderID" }, new object[] { orderID });

            // Sets status "2" on the listed order; both of its lines then show under status "2".
            Assert.True(dal.UpdateClientOrderStatus(orders, "2"));
            Assert.Equal(2, dal.GetBSEOrdersData(9, 81, "2").Rows.Count);
            // An order id that matches nothing returns false.
            Assert.False(dal.UpdateClientOrderStatus(StandIn.Table(new[] { "OrderID" }, new object[] { "999999" }), "3"));
        }

        /// <summary>
        /// Checks that the order log keeps one row per order number and that reads filter by
        /// member, status and date range and then page.
        /// </summary>
        [Fact]
        public void OrderLogIsKeptOneRowAnOrderAndReadByPageAndFilter()
        {
            StandIn.Sql("DELETE FROM BseOrderLog");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // A null table returns true and writes nothing.
            Assert.True(dal.BseLogOrder(null));
            Assert.True(dal.BseLogOrder(StandIn.Table(LogColumns,
                LogRow("L1", "2025-02-01", "VALID", "M1", "100.5"), LogRow("L2", "2025-02-02", "INVALID", "M1", "200"),
                LogRow("L3", "2025-02-03", "VALID", "M1", "300"), LogRow("L4", "2025-02-03", "VALID", "M2", "400"))));
            // L1 logged again replaces its row with the new status and amount instead of adding a
            // second one.
            Assert.True(dal.BseLogOrder(StandIn.Table(LogColumns, LogRow("L1", "2025-02-01", "INVALID", "M1", "150"))));

            // The member code is given as a quoted SQL literal. L1 comes last after being logged
            // again, and its amount reads back as 150.
            DataTable all = dal.GetBseLogOrder(StandIn.Parameters("MemberCode", "'M1'")).Tables[0];
            Assert.Equal(new[] { "L2", "L3", "L1" }, all.Rows.Cast<DataRow>().Select(r => (string)r["OrderNumber"]));
            Assert.Equal(150d, all.Rows[2]["Amount"]);
            Assert.Equal(new[] { "L2", "L1" }, dal.GetBseLogOrder(StandIn.Parameters("FiltCondition", "N'INVALID'", "MemberCode", "M1")).Tables[0]
                .Rows.Cast<DataRow>().Select(r => (string)r["OrderNumber"]));
            // Days 2 to 3 match L2, L3 and L4; with page size 2, page 2 holds only L4.
            Assert.Equal(new[] { "L4" }, dal.GetBseLogOrder(StandIn.Parameters("FromDate", "'2025-02-02'", "Todate", "'2025-02-03'", "pageSize", 2, "currentPage", 2))
                .Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["OrderNumber"]));

            // Sets the registration number on the log row of order L3 and returns that row.
            DataRow child = dal.UpdateChildOrder(StandIn.Parameters("RegnNo", "X77", "OrderNumber", "L3")).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("X77", child["SIPRegnNo"]);
        }

        /// <summary>
        /// Checks that a failing log row stops the rest but keeps earlier rows, and that payment
        /// updates missing their data change nothing.
        /// </summary>
        [Fact]
        public void ARowThatFailsStopsTheRestAndKeepsTheRowsBeforeIt()
        {
            OrderTests.ClearOrders();
            StandIn.Sql("DELETE FROM BseOrderLog");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            int[] lineIDs;
            string clieOrderID = TwoLineOrder(dal, out lineIDs);
            dal.UpdateOrderConfirmationByBSE(clieOrderID, 0, "B9101", "placed", lineIDs[0]);
            dal.UpdateOrderConfirmationByBSE(clieOrderID, 0, "B9102", "placed", lineIDs[1]);

            // The second row's empty amount throws FormatException, yet L5, written before it,
            // stays.
            Assert.Throws<FormatException>(() => dal.BseLogOrder(StandIn.Table(LogColumns, LogRow("L5", "2025-02-01", "VALID", "M1", "10"), LogRow("L6", "2025-02-01", "VALID", "M1", ""))));
            Assert.Equal(new[] { "L5" }, StandIn.Sql("SELECT OrderNumber FROM BseOrderLog").Rows.Cast<DataRow>().Select(r => (string)r[0]));

            string[] columns = { "Clientcode", "OrderNo", "Status", "Remarks" };
            // The status table lacks OrderRemark, so the call returns an empty string and sets no
            // payment status.
            Assert.Equal("", dal.UpdateBSESPaymentStatus(StandIn.Parameters("StatusData", StandIn.Table(columns, new object[] { "C811", "B9101", "PAID", "r" }))));
            // Without StatusData the call also returns an empty string.
            Assert.Equal("", dal.UpdateBSESPaymentStatus(StandIn.Parameters("Other", 1)));
            Assert.All(dal.GetBSECurrentOrderStatus(clieOrderID).Rows.Cast<DataRow>(), r => Assert.Equal(DBNull.Value, r["PaymentStatus"]));
        }

        /// <summary>
        /// Checks that one UPI result fans out to each order number of a pipe-separated list.
        /// </summary>
        [Fact]
        public void UPIResultsAreRecordedForEachOrderNumberOfTheList()
        {
            StandIn.Sql("DELETE FROM BSEUPIDetails");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // "A1| B2" is split on the pipe and each number trimmed, as is " P ". One row is
            // written per number, and the returned set holds the last one, B2.
            DataSet last = dal.UpdateUPIDetails(StandIn.Parameters("TranType", " P ", "ordernumber", "A1| B2", "ResponseMes", "ok", "vpaid", "c@upi",
                "Clientcode", "C811", "accountnumber", "123", "UPIStatus", "1"));

            Assert.Equal("B2", last.Tables[0].Rows[0]["OrderNumber"]);
            Assert.Equal(new[] { "A1|P|1", "B2|P|1" }, StandIn.Sql("SELECT OrderNumber || '|' || TranType || '|' || UPIStatus FROM BSEUPIDetails ORDER BY UPIID")
                .Rows.Cast<DataRow>().Select(r => (string)r[0]));
            // A non-numeric UPIStatus throws FormatException.
            Assert.Throws<FormatException>(() => dal.UpdateUPIDetails(StandIn.Parameters("TranType", "P", "ordernumber", "C3", "ResponseMes", "", "vpaid", "",
                "Clientcode", "", "accountnumber", "", "UPIStatus", "paid")));
        }
    }
    /// <summary>Schemes and funds.</summary>
    public class SchemeAndFundTests : StandInTest
    {
        /// <summary>
        /// Replaces the scheme, AMC, SIP plan and SIP date masters with the rows the lookup tests
        /// below expect.
        /// </summary>
        private static void Masters()
        {
            StandIn.Sql("DELETE FROM BSESchemeMast; DELETE FROM BSEAMCMast; DELETE FROM BSESIPMast; DELETE FROM NSESIPDates");
            // Values follow the insert's columns. HDG-GR covers 500 to 200000 and HDG-L1 starts at
            // 200001 with no maximum; the two rows with an apostrophe and a non-ASCII dash in
            // their name differ in unique number, ISIN and reinvest flag.
            foreach (object[] scheme in new[] {
                new object[] { "HDG-GR", "HDFC Growth", "P", "HDFC_MF", 11, 500, 200000, 21, "INF1", "H01", "Z" },
                new object[] { "HDG-L1", "HDFC Growth", "P", "HDFC_MF", 11, 200001, null, 21, "INF1", "H01", "Z" },
                new object[] { "HDG-RD", "HDFC Growth", "R", "HDFC_MF", 11, 0, null, 21, "INF1", "H01", "Z" },
                new object[] { "HDG-SW", "HDFC Growth", "SWITCH", "HDFC_MF", 11, 1000, null, 21, "INF1", "H01", "Z" },
                new object[] { "TAT-DR", "Tata's Tax Saver – Growth", "P", "TATA_MF", 41, 1000, null, 22, "INF2", "T07", "Y" },
                new object[] { "TAT-DP", "Tata's Tax Saver – Growth", "P", "TATA_MF", 42, 1000, null, 22, "INF3", "T07", "N" } })
                StandIn.Sql("INSERT INTO BSESchemeMast (SCHEME_CODE, SchemeName, TranType, AMCCode, UNIQUE_NO, MinAmount, MaxAmount, FundID, ISIN, RTASchemeCode, DiviReinvFlag) "
                    + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)", scheme);
            // AMC 2 has no RegiCode, and AMC 3 has no scheme rows.
            StandIn.Sql("INSERT INTO BSEAMCMast (AMCID, AMCCode, AMCName, RegiCode) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                1, "HDFC_MF", "HDFC Mutual Fund", "H", 2, "TATA_MF", "Tata Mutual Fund", null, 3, "AXIS_MF", "Axis Mutual Fund", "K");
            // Scheme HDG-GR has monthly and quarterly SIP plans and a weekly STP plan; TAT-DR has
            // one monthly SIP plan.
            foreach (object[] plan in new[] {
                new object[] { "SIP", "HDFC_MF", "HDG-GR", 11, "MONTHLY", "1,5,10", 500, 99999, 6 },
                new object[] { "SIP", "HDFC_MF", "HDG-GR", 11, "QUARTERLY", "1", 1500, 99999, 4 },
                new object[] { "SIP", "TATA_MF", "TAT-DR", 41, "MONTHLY", "7", 1000, null, 12 },
                new object[] { "STP", "HDFC_MF", "HDG-GR", 11, "WEEKLY", "2,3", 1000, null, 6 } })
                StandIn.Sql("INSERT INTO BSESIPMast (PlanType, AMCCode, SCHEME_CODE, UNIQUE_NO, Frequency, SIPDates, MinAmount, MaxAmount, MinInstallments) "
                    + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", plan);
            StandIn.Sql("INSERT INTO NSESIPDates (AMC_Code, Product_Code, SIPDates) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", "H", "HDGR", "1,15", "H", "HDDV", "20");
        }

        /// <summary>
        /// Checks scheme lookups by name and amount, by type, unique number and amount, and by name
        /// for unique number, limits, flags, ISIN and fund name.
        /// </summary>
        [Fact]
        public void SchemesAreFoundByNameAmountTypeAndUniqueNumber()
        {
            Masters();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // 250000 is above HDG-GR's 200000 maximum, so HDG-L1 is the match. The R and SWITCH
            // rows of the same name, whose ranges also cover 250000, are not returned.
            Assert.Equal(new[] { "HDG-L1" }, dal.GetBSESchemeCode("HDFC Growth", 250000m).Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            // The apostrophe and dash in the name match as stored; 1000.50 meets both rows' 1000
            // minimum, and the rows come back in insertion order.
            Assert.Equal(new[] { "TAT-DR", "TAT-DP" }, dal.GetBSESchemeCode("Tata's Tax Saver – Growth", 1000.50m).Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            Assert.Empty(dal.GetBSESchemeCode("HDFC Growth", 100m).Rows.Cast<DataRow>());
            // Arguments are transaction type, AMC, unique number and amount, both as text; "R"
            // picks the redemption row.
            Assert.Equal("HDG-RD", dal.GetSchemeCodeForRedem("R", "HDFC_MF", "11", "10").Rows.Cast<DataRow>().Single()["SCHEME_CODE"]);
            // "011" parses to unique number 11, and 1500.75 with the flag set resolves to HDG-GR.
            Assert.Equal("HDG-GR", dal.GetSchemeCodeForRedem("P", "HDFC_MF", "011", "1500.75", true).Rows.Cast<DataRow>().Single()["SCHEME_CODE"]);
            Assert.Equal("HDG-L1", dal.GetSchemeCodeForRedem("P", "HDFC_MF", "11", "250000").Rows.Cast<DataRow>().Single()["SCHEME_CODE"]);
            // "0011" parses to 11, and 2500 is above the switch row's 1000 minimum; 999 below it
            // finds nothing.
            Assert.Equal("HDG-SW", dal.GetSwitchShcemeCode("SWITCH", "HDFC_MF", "0011", "2500").Rows.Cast<DataRow>().Single()["SCHEME_CODE"]);
            Assert.Empty(dal.GetSwitchShcemeCode("SWITCH", "HDFC_MF", "11", "999").Rows.Cast<DataRow>());
            // Two rows share the name under that AMC and 41 comes back; under another AMC the
            // result is 0.
            Assert.Equal(41, dal.GetUniqNo("Tata's Tax Saver – Growth", "TATA_MF"));
            Assert.Equal(0, dal.GetUniqNo("Tata's Tax Saver – Growth", "HDFC_MF"));

            DataRow limits = dal.GetFundMaxMinAmount("HDG-GR").Rows[0];
            Assert.Equal(new[] { 500m, 200000m }, new[] { (decimal)limits["MinAmount"], (decimal)limits["MaxAmount"] });
            Assert.Equal(new[] { "Y", "N" }, dal.GetReinvesttag("Tata's Tax Saver – Growth").Rows.Cast<DataRow>().Select(r => (string)r["DiviReinvFlag"]));
            Assert.Equal(new[] { "INF2", "INF3" }, dal.GetISINDetails("22").Rows.Cast<DataRow>().Select(r => (string)r["ISIN"]));
            // Fund 22, RTA code and reinvest flag "N" match TAT-DP's name. Flag "Z" matches no row
            // and gives an empty string.
            Assert.Equal("Tata's Tax Saver – Growth", dal.GetFundName(22, "T07", "N"));
            Assert.Equal("", dal.GetFundName(22, "T07", "Z"));
        }

        [Fact]
        public void ANonNumericUniqueNumberOrAmountFailsBeforeAnyLookup()
        {
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);
            // No masters are seeded; parsing the unique number or amount fails first and throws
            // FormatException.
            Assert.Throws<FormatException>(() => dal.GetSchemeCodeForRedem("P", "HDFC_MF", "eleven", "100"));
            Assert.Throws<FormatException>(() => dal.GetSwitchShcemeCode("SWITCH", "HDFC_MF", "11", "ten"));
        }

        /// <summary>
        /// Checks AMC lists by transaction type, the RegiCode list and lookups by id.
        /// </summary>
        [Fact]
        public void AMCsAreListedByTransactionTypeAndMapped()
        {
            Masters();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // Only AMCs with schemes of type "P" are listed: AMC 3 has none and is left out.
            Assert.Equal(new[] { "HDFC Mutual Fund", "Tata Mutual Fund" }, dal.GetBSEAMCList("P", 1).Rows.Cast<DataRow>().Select(r => (string)r["AMCName"]));
            Assert.Equal(new[] { "HDFC_MF" }, dal.GetBSEAMCList("R", 1, "C811").Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));
            Assert.Equal(new[] { "HDFC_MF" }, dal.GetBSEAMCList_MyWealth("SWITCH", 1).Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));
            Assert.Equal(2, dal.GetBSEAMCList_MyWealth("P", 1, "C811", 81).Rows.Count);
            // The AMC without RegiCode is skipped; K comes before H, matching AMC name order
            // rather than id order.
            Assert.Equal(new[] { "K", "H" }, dal.GetAMCsWithRegiCode().Rows.Cast<DataRow>().Select(r => (string)r["RegiCode"]));
            Assert.Equal("TATA_MF", dal.GetBSEAMCid("2").Rows[0]["AMCCode"]);
            Assert.Equal("AXIS_MF", dal.GetBSEAMCCode(3).Rows[0]["AMCCode"]);
            // An AMC id that does not exist returns an empty table.
            Assert.Empty(dal.GetBSEAMCCode(9).Rows.Cast<DataRow>());
        }

        /// <summary>
        /// Checks minimum amounts for purchase, SIP and STP plans, and SIP and STP dates, by
        /// frequency.
        /// </summary>
        [Fact]
        public void MinimumAmountsAndPlanDatesFollowFrequencyAndPlan()
        {
            Masters();
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            // Results are text; an empty string means no amount was found.
            Assert.Equal(500m, decimal.Parse(dal.GetBSEFundMinAmt(21, 11)));
            Assert.Equal(1500m, decimal.Parse(dal.GetBSEFundMinAmt(21, 11, true, "QUARTERLY")));
            // With the flag set and no frequency, the SIP overload still returns 500, but the STP
            // overload below returns an empty string.
            Assert.Equal(500m, decimal.Parse(dal.GetBSEFundMinAmt(21, 11, true)));
            // No DAILY plan exists, so the result is an empty string.
            Assert.Equal("", dal.GetBSEFundMinAmt(21, 11, true, "DAILY"));
            Assert.Equal(500m, decimal.Parse(dal.GetBSEFundMinAmtSTP(21, 11)));
            Assert.Equal(1000m, decimal.Parse(dal.GetBSEFundMinAmtSTP(21, 11, true, "WEEKLY")));
            Assert.Equal("", dal.GetBSEFundMinAmtSTP(21, 11, true));

            // Fund 21 with unique number 11 gives a single row, the MONTHLY plan's, although a
            // QUARTERLY plan exists too.
            DataRow sip = dal.GetSipFundDetails(21, 11).Rows.Cast<DataRow>().Single();
            Assert.Equal("1,5,10", sip["SIPDates"]);
            Assert.Equal(6, sip["MinInstallments"]);
            Assert.Empty(dal.GetSipFundDetails(22, 11).Rows.Cast<DataRow>());
            Assert.Equal(2, dal.GetSipdays(1).Tables[0].Rows.Count);
            Assert.Equal(new[] { "1" }, dal.GetSipdays(1, 21, "QUARTERLY").Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["SIPDates"]));
            Assert.Empty(dal.GetSipdays(1, 22).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(new[] { "2,3" }, dal.GetSTpdays(1, 21).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["SIPDates"]));
            // Dates come from NSESIPDates by AMC code and product code; HDDV's are "20".
            Assert.Equal(new[] { "20" }, dal.GetSTPSipdays("H", "HDDV").Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["SIPDates"]));
        }

        /// <summary>
        /// Checks the latest NAV, the one-year return, fund details and market value built from
        /// folio units.
        /// </summary>
        [Fact]
        public void FundValuesComeFromTheLatestNAV()
        {
            // Deletes only the fund and folio ids this test uses, leaving other rows in those
            // tables.
            StandIn.Sql("DELETE FROM FundNAV WHERE FundID IN (@p0, @p1); DELETE FROM FundMast WHERE FundID IN (@p0, @p1); DELETE FROM FolioFund WHERE FoliID IN (@p2, @p3)", 61, 62, 71, 72);
            StandIn.Sql("INSERT INTO FundMast (FundID, FundName) VALUES (@p0, @p1), (@p2, @p3)", 61, "HDFC Growth", 62, "Axis Value");
            // Fund 61 has four NAVs, 80 and 90 about a year before 99 and 100; fund 62 has a
            // single NAV of 20.
            StandIn.Sql("INSERT INTO FundNAV (FundID, NAVDate, NAV) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8), (@p9, @p10, @p11), (@p12, @p13, @p14)",
                61, "2024-03-01 00:00:00", 80, 61, "2024-03-06 00:00:00", 90, 61, "2025-03-04 00:00:00", 99, 61, "2025-03-05 00:00:00", 100, 62, "2025-03-05 00:00:00", 20);
            StandIn.Sql("INSERT INTO FolioFund (FoliID, FundID, Units) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)", 71, 61, 10, 71, 62, 5, 72, 61, 2);
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            DataRow nav = dal.Getnavbyfundid(61).Rows.Cast<DataRow>().Single();
            Assert.Equal(100m, nav["NAV"]);
            Assert.Equal(new DateTime(2025, 3, 5), nav["NAVDate"]);
            // Of the two older NAVs, 80 is dated before the point one year before the latest and
            // 90 after it; the read takes 80. Return = (100 − 80) / 80 × 100 = 25.
            DataRow yearReturn = dal.GetFundReturnValue(61).Rows[0];
            Assert.Equal(80m, yearReturn["YearAgoNAV"]);
            Assert.Equal(25d, Convert.ToDouble(yearReturn["OneYearReturn"]));
            // Fund 62 has no NAV a year back, so its return is null.
            Assert.Equal(DBNull.Value, dal.GetFundReturnValue(62).Rows[0]["OneYearReturn"]);
            // Only FundId is read from the parameters; a non-numeric id returns no row instead of
            // throwing.
            Assert.Equal("Axis Value", dal.GetFundDetails(StandIn.Parameters("Other", "x", "FundId", 62)).Rows[0]["FundName"]);
            Assert.Empty(dal.GetFundDetails(StandIn.Parameters("FundId", "sixty-two")).Rows.Cast<DataRow>());

            // Market value is folio units times latest NAV: 10 × 100 = 1000 for fund 61 in folio
            // 71 and 5 × 20 = 100 for fund 62. Folio 72 holds no fund 62, so that read is empty.
            Assert.Equal(1000d, Convert.ToDouble(dal.GetMarketValue(61, 71).Rows[0]["MarketValue"]));
            Assert.Equal(100d, Convert.ToDouble(dal.GetMarketValue(62, 71, "C811").Tables[0].Rows[0]["MarketValue"]));
            Assert.Empty(dal.GetMarketValue(62, 72).Rows.Cast<DataRow>());
        }
    }
}
