/*
 * Checks the BSE mandate methods of OnlineTransaction against the database. MandateForm builds a
 * one-row registration form, and Report builds the back office's copy of the BSE mandate report;
 * most tests clear the mandate, mandate-document and customer tables first. The main flow saves a
 * mandate with its documents, marks it registered with a BSE id and status, and reads it back. The
 * other tests cover the report's check-then-save pass, list filters by member, client,
 * registration type, holding and group, bulk status updates and deletes, and IFSC and order
 * lookups.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>BSE mandates (and the NSE mandate delete).</summary>
    public class MandateTests : StandInTest
    {
        /// <summary>
        /// A fresh DAL over the base class's dataLib for each call.
        /// </summary>
        private IOnlineTransactionDAL Dal()
        {
            return new OnlineTransaction(dataLib);
        }

        /// <summary>A one-row table whose columns take the type of their values: name, value, ...</summary>
        private static DataTable Row(params object[] pairs)
        {
            DataTable table = new DataTable();
            DataRow row = table.NewRow();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // A null gets a string column, having no type of its own, and is stored as DBNull;
                // any other value sets the column type, so 25000m gives a decimal column and true
                // a boolean one. Names and values alternate, and an odd count fails on the last
                // name.
                object value = pairs[i + 1] ?? DBNull.Value;
                table.Columns.Add((string)pairs[i], value is DBNull ? typeof(string) : value.GetType());
            }
            // A second pass fills the row once every column exists.
            for (int i = 0; i < pairs.Length; i += 2)
                row[(string)pairs[i]] = pairs[i + 1] ?? DBNull.Value;
            table.Rows.Add(row);
            return table;
        }

        /// <summary>The mandate form as the site hands it to SaveMandateRegistration.</summary>
        private static DataTable MandateForm(int mandRegiID, string clieCode, int membID, string accNo, int regType, string bseMandateID = "", string holdPatt = "SI")
        {
            // Every field is fixed except the id, client code, member, account, registration type,
            // BSE mandate id and holding. A MandRegiID of 0 makes a new mandate, and LogiDetaID is
            // passed as text.
            return Row("MandRegiID", mandRegiID, "BSEClieCode", clieCode, "MandAmou", 25000m, "IFAID", 3, "BankName", "HDFC Bank",
                "IFSCCode", "HDFC0000001", "AmouInword", "Twenty five thousand", "Phone", "9800000000", "AccNo", accNo, "MicrCode", "400240002",
                "AccountType", "SB", "EmailID", "a@b.in", "CashCredLimit", 0m, "MandateType", true, "PeriodFrom", new DateTime(2024, 4, 1),
                "PeriodTo", new DateTime(2099, 12, 31), "MembId", membID, "BankBranch", "Fort", "holdpatt", holdPatt, "regType", regType,
                "IsOffline", false, "BSEMandateID", bseMandateID, "LogiDetaID", "7");
        }

        private static int[] Ids(DataTable table)
        {
            // The MandRegiID of each row as ints, in row order, so list results can be compared
            // with the saved ids.
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["MandRegiID"])).ToArray();
        }

        private static void Clear()
        {
            // Removes every customer as well, so each test starts with no registered clients.
            StandIn.Sql("DELETE FROM BSECustMand; DELETE FROM BSECustMandDocu; DELETE FROM BSECustRegi");
        }

        [Fact]
        public void AMandateIsRegisteredSentToBSEAndFollowedToItsDocuments()
        {
            Clear();
            IOnlineTransactionDAL dal = Dal();
            DataTable documents = StandIn.Table(new[] { "DocuName" }, new object[] { "form.pdf" }, new object[] { "cheque.jpg" });

            // Saving with MandRegiID 0 adds a mandate, files both documents under it and returns
            // the new id.
            int first = dal.SaveMandateRegistration(MandateForm(0, "C701", 701, "111", 1), documents);
            // C702 is registered first so the signature in the next form has a customer row to
            // land on; the form gains three signature columns and only the first is filled.
            StandIn.Sql("INSERT INTO BSECustRegi (ClieCode) VALUES (@p0)", "C702");
            DataTable signed = MandateForm(0, "C702", 702, "222", 1);
            foreach (string column in new[] { "ClieApp1Sign", "ClieApp2Sign", "ClieApp3Sign" })
                signed.Columns.Add(column);
            signed.Rows[0]["ClieApp1Sign"] = "sign-702";
            int second = dal.SaveMandateRegistration(signed, null);
            // The form's ClieApp1Sign is written to ClieAppl1Sign of the customer with the same
            // client code.
            Assert.Equal("sign-702", StandIn.Sql("SELECT ClieAppl1Sign FROM BSECustRegi WHERE ClieCode = @p0", "C702").Rows[0][0]);
            Assert.NotEqual(0, first);
            Assert.NotEqual(first, second);
            Assert.Equal(2, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSECustMandDocu WHERE MandRegiID = @p0", first).Rows[0][0]));
            // Member, holding, registration type, account, client code and login all match the
            // first mandate, giving 1; the same call with account 999 gives 0.
            Assert.Equal(1, dal.CheckDuplicateMandateCustomer(701, "SI", 1, "111", "C701", 7));
            Assert.Equal(0, dal.CheckDuplicateMandateCustomer(701, "SI", 1, "999", "C701", 7));
            // Both new mandates have no BSE id yet and are listed as pending for BSE.
            Assert.Equal(new[] { first, second }, Ids(dal.GetBSEPendingMandateData()));

            // Registering the first under BSE701 takes it off the pending-for-BSE list, makes
            // BSE701 a known mandate id and lists it as awaiting a status.
            dal.UpdateBSEMandateRegiStatus(first.ToString(), "1", "BSE701", "Registered");
            Assert.Equal(new[] { second }, Ids(dal.GetBSEPendingMandateData()));
            Assert.Equal(1, dal.CheckDuplicateMandateID("BSE701"));
            Assert.Equal(new[] { first }, Ids(dal.GetPendingMandateStatus()));
            // The two-argument call sets status 2 and keeps the BSE id already stored.
            dal.UpdateBSEMandateRegiStatus(first.ToString(), "2");
            // Between them, the document update and the file remark leave DocuUploaded and
            // DocuStatus true and MandRemark set to the given text.
            dal.UpdateBSEMandateDocument(first);
            Assert.True(dal.UpdateMandateFileBSE(first, "Image uploaded"));

            DataRow mandate = dal.GetBSECustomerMandateData(first).Tables[0].Rows[0];
            Assert.Equal("C701", mandate["BSEClieCode"]);
            // Amount and period come back typed as saved, decimal and DateTime, and Status as an
            // int.
            Assert.Equal(25000m, mandate["MandAmou"]);
            Assert.Equal(new DateTime(2099, 12, 31), mandate["PeriodTo"]);
            Assert.Equal("BSE701", mandate["BSEMandRefNo"]);
            Assert.Equal(2, mandate["Status"]);
            Assert.Equal("Image uploaded", mandate["MandRemark"]);
            Assert.Equal(true, mandate["DocuUploaded"]);
            Assert.Equal(true, mandate["DocuStatus"]);
            // The second mandate was never registered, so its BSEMandRefNo reads as an empty
            // string.
            Assert.Empty(dal.GetBSECustomerMandateData(second).Tables[0].Rows[0]["BSEMandRefNo"].ToString());

            // A save with the id of a mandate changes that mandate, gives its id back and adds its documents.
            DataTable form = MandateForm(second, "C702", 702, "223", 1);
            form.Rows[0]["MandAmou"] = 5000m;
            Assert.Equal(second, dal.SaveMandateRegistration(form, documents));
            // The update keeps its row, changing account and amount, and no third mandate appears.
            // The two documents now sent are filed under the second, which had none.
            Assert.Equal(new object[] { "223", 5000m }, StandIn.Sql("SELECT AccNo, MandAmou FROM BSECustMand WHERE MandRegiID = @p0", second).Rows[0].ItemArray);
            Assert.Equal(new[] { first, second }, Ids(StandIn.Sql("SELECT MandRegiID FROM BSECustMand ORDER BY MandRegiID")));
            Assert.Equal(2, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSECustMandDocu WHERE MandRegiID = @p0", second).Rows[0][0]));
            // An id no mandate has saves nothing and gives none back, so no document is filed under it.
            Assert.Equal(0, dal.SaveMandateRegistration(MandateForm(9999, "C702", 702, "224", 1), documents));
            Assert.Empty(StandIn.Sql("SELECT MandDocuID FROM BSECustMandDocu WHERE MandRegiID = @p0", 9999).Rows.Cast<DataRow>());
        }

        /// <summary>The BSE mandate report, one row a mandate, as the back office reads it in.</summary>
        private static DataTable Report(params object[][] rows)
        {
            // Select is the only typed column and the rest hold text. The checks on saved rows
            // show AMOUNT read as a decimal and APPROVEDDATE as a date.
            DataTable table = new DataTable();
            table.Columns.Add("Select", typeof(bool));
            foreach (string column in new[] { "MANDATECODE", "CLIENTCODE", "CLIENTNAME", "MEMBERCODE", "BANKNAME", "AMOUNT", "REGNDATE",
                "STATUSID", "UMRNNO", "REMARKS", "APPROVEDDATE", "BANKACCOUNTNUMBER", "MANDATETYPE", "DATEOFUPLOAD", "BANKBRANCH", "IFAID",
                "SaveRemark", "LogiDetaID", "IFSCCode" })
                table.Columns.Add(column);
            // Fields other than those seven are fixed, and a row with no UMRN also gets an empty
            // APPROVEDDATE, which the save stores as a database null.
            foreach (object[] row in rows)
            {
                // select, mandate code, client code, status, UMRN, account, IFSC
                table.Rows.Add(row[0], row[1], row[2], "Client " + row[2], "M100", "HDFC Bank", "25000", "2024-04-02", row[3], row[4],
                    "From BSE", row[4] == null ? "" : "2024-04-10", row[5], "XSIP", "2024-04-01", "Fort", "3", "", "7", row[6]);
            }
            return table;
        }

        [Fact]
        public void TheBSEMandateReportIsCheckedThenSavedAndUnknownClientsAreDeselected()
        {
            Clear();
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode) VALUES (@p0, @p1)", 711, "C711");
            IOnlineTransactionDAL dal = Dal();
            // C711 (CustRegiID 711) holds one saved mandate, BSE711, which the first report row
            // matches.
            int known = dal.SaveMandateRegistration(MandateForm(0, "C711", 711, "333", 1, "BSE711"), null);
            // Rows are BSE711, known, with UMRN and status 1; BSE712, new for C711; BSE713, for
            // the unknown C999 with its own IFSC; and BSE714, for C711 but not selected.
            DataTable report = Report(new object[] { true, "BSE711", "C711", "1", "UMRN711", "333", "" },
                new object[] { true, "BSE712", "C711", "0", null, "333", "" },
                new object[] { true, "BSE713", "C999", "0", null, "999", "SBIN0000009" },
                new object[] { false, "BSE714", "C711", "0", null, "333", "" });

            // The check writes into the table it was given and returns it. It remarks on the known
            // mandate and the unknown client, leaves the new and unselected rows blank, and puts
            // HDFC0000001, the IFSC of C711's saved mandate, into both selected C711 rows.
            Assert.Same(report, dal.CheckBSEMandate(report));
            Assert.Equal(new[] { "Mandate already saved", "", "Client Code not available", "" }, report.Rows.Cast<DataRow>().Select(r => r["SaveRemark"]));
            Assert.Equal(new[] { "HDFC0000001", "HDFC0000001", "SBIN0000009", "" }, report.Rows.Cast<DataRow>().Select(r => r["IFSCCode"]));

            // The save updates BSE711, adds BSE712, leaves BSE713 unsaved with its Select cleared,
            // and skips the unselected BSE714.
            Assert.Same(report, dal.SaveBSEMandate(report));
            Assert.Equal(new[] { "Mandate updated", "Mandate saved", "Client Code not available", "" }, report.Rows.Cast<DataRow>().Select(r => r["SaveRemark"]));
            Assert.Equal(new[] { true, true, false, false }, report.Rows.Cast<DataRow>().Select(r => (bool)r["Select"]));
            DataRow updated = dal.GetBSECustomerMandateData(known).Tables[0].Rows[0];
            // The update takes UMRN, status and approved date from the report and reads AMOUNT as
            // the decimal 25000.
            Assert.Equal("UMRN711", updated["UMRNNo"]);
            Assert.Equal(1, updated["Status"]);
            Assert.Equal(25000m, updated["MandAmou"]);
            Assert.Equal(new DateTime(2024, 4, 10), updated["ApprovedDate"]);
            DataRow saved = StandIn.Sql("SELECT BSEClieCode, BankIFSC, MandAmou, ApprovedDate FROM BSECustMand WHERE BSEMandRefNo = @p0", "BSE712").Rows[0];
            // The new row takes the client code and the filled-in IFSC, and its empty APPROVEDDATE
            // becomes a database null.
            Assert.Equal(new object[] { "C711", "HDFC0000001", 25000m, DBNull.Value }, saved.ItemArray);
            Assert.Equal(0, dal.CheckDuplicateMandateID("BSE713") + dal.CheckDuplicateMandateID("BSE714"));
            // Of the mandates now saved, BSE712 is the only one the status check lists.
            Assert.Equal(new[] { "BSE712" }, dal.GetPendingMandateStatus().Rows.Cast<DataRow>().Select(r => r["BSEMandRefNo"]));
        }

        [Fact]
        public void MandateListsFollowMemberClientCodeRegistrationTypeAndHolding()
        {
            Clear();
            IOnlineTransactionDAL dal = Dal();
            // First is C721, regType 1, with BSE721 and holding SI; second is C722, regType 2, JO;
            // third is C721, regType 1, JO; the last is C724 of member 724. The customers inserted
            // afterwards put C721 and C722 under member 721 and group 72, and C724 under member
            // 724 and group 74.
            int first = dal.SaveMandateRegistration(MandateForm(0, "C721", 721, "11", 1, "BSE721"), null);
            int second = dal.SaveMandateRegistration(MandateForm(0, "C722", 721, "12", 2, "", "JO"), null);
            int third = dal.SaveMandateRegistration(MandateForm(0, "C721", 721, "13", 1, "", "JO"), null);
            dal.SaveMandateRegistration(MandateForm(0, "C724", 724, "14", 1, "BSE724"), null);
            StandIn.Sql("INSERT INTO BSECustRegi (CustRegiID, ClieCode, MembID, GrouID) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                721, "C721", 721, 72, 722, "C722", 721, 72, 724, "C724", 724, 74);

            // Member 721 gives its three mandates, and C724's is excluded.
            Assert.Equal(new[] { first, second, third }, Ids(dal.GetMandateList(721)));
            // Client code C721 with regType 1 gives first and third; second belongs to C722.
            Assert.Equal(new[] { first, third }, Ids(dal.GetMandateList("C721", 1)));
            // Member 721 with RegType 2 picks second, the only regType 2 mandate.
            Assert.Equal(new[] { second }, Ids(dal.GetMandateListECR(StandIn.Parameters("MembID", "721", "RegType", 2, "ECRWealth", true))));
            // With 1 as the third argument, holding JO and code C721 narrow member 721's regType 1
            // mandates to third. With 0 and an empty code, both regType 1 mandates come back, the
            // SI one included.
            Assert.Equal(new[] { third }, Ids(dal.GetMandateList_MyWealth("721", 1, 1, "JO", "C721")));
            Assert.Equal(new[] { first, third }, Ids(dal.GetMandateList_MyWealth("721", 1, 0, "JO", "")));
            // Of C721's two mandates, only first, with BSE721 and holding SI, is returned.
            Assert.Equal(new[] { first }, Ids(dal.GetBSESIPCustomerMandateData(721, "C721").Tables[0]));
            // Group 72 covers customers 721 and 722, so the mandates of C721 and C722 come back,
            // but not C724's in group 74.
            Assert.Equal(new[] { first, second, third }, Ids(dal.GetMandateListForEcr(72)));
        }

        [Fact]
        public void MandatesAreDeletedAndTheirStatusIsUpdatedInBulk()
        {
            Clear();
            StandIn.Sql("DELETE FROM NSE_ACHCustMandate; INSERT INTO NSE_ACHCustMandate (MandRegiID, NSEIIN) VALUES (@p0, @p1), (@p2, @p3)", 731, "I731", 732, "I732");
            IOnlineTransactionDAL dal = Dal();
            DataTable documents = StandIn.Table(new[] { "DocuName" }, new object[] { "form.pdf" });
            int first = dal.SaveMandateRegistration(MandateForm(0, "C731", 731, "31", 1, "BSE731"), documents);
            int second = dal.SaveMandateRegistration(MandateForm(0, "C732", 732, "32", 1, "BSE732"), documents);

            // Each status row names a client code and a mandate id. C731 with BSE731 sets 3 on
            // first. BSE732 appears with C731, which does not own it, then with C732, and second
            // ends at 5.
            dal.BSEBulkUpdateClientMandateStatus(StandIn.Table(new[] { "ClieCode", "MandateID", "Status" },
                new object[] { "C731", "BSE731", "3" }, new object[] { "C731", "BSE732", "4" }, new object[] { "C732", "BSE732", "5" }));
            Assert.Equal(3, dal.GetBSECustomerMandateData(first).Tables[0].Rows[0]["Status"]);
            Assert.Equal(5, dal.GetBSECustomerMandateData(second).Tables[0].Rows[0]["Status"]);

            // Deleting the first mandate also removes its document row, leaving only second's.
            Assert.True(dal.DeleteCustomerMandateDetail(first));
            Assert.Equal(new[] { second }, Ids(StandIn.Sql("SELECT MandRegiID FROM BSECustMand")));
            Assert.Equal(new[] { second }, Ids(StandIn.Sql("SELECT MandRegiID FROM BSECustMandDocu")));
            // The NSE delete removes the row with MandRegiID 731 and leaves 732.
            Assert.True(dal.DeleteNSEMandateDetail(731));
            Assert.Equal(new[] { 732 }, Ids(StandIn.Sql("SELECT MandRegiID FROM NSE_ACHCustMandate")));
        }

        [Fact]
        public void BankLookupsByIFSCAndTheOrdersAMandateIsFor()
        {
            // HDFC0000001 is marked for mandates and SMAL0000002 is not.
            StandIn.Sql("DELETE FROM IFSCMast; INSERT INTO IFSCMast (IFSC, BankName, BankBranch, MicrCode, IsMandate) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                "HDFC0000001", "HDFC Bank", "Fort", "400240002", 1, "SMAL0000002", "Small Bank", "Pune", "411000000", 0);
            IOnlineTransactionDAL dal = Dal();

            // The first cell of the first table carries that IsMandate flag, 1 or 0.
            Assert.Equal(1, dal.CheckMandateIFSCCode("HDFC0000001").Tables[0].Rows[0][0]);
            Assert.Equal(0, dal.CheckMandateIFSCCode("SMAL0000002").Tables[0].Rows[0][0]);
            // Bank details come back as IFSC, bank, branch and MICR, even for a bank not marked
            // for mandates; an unknown IFSC gives no rows.
            Assert.Equal(new object[] { "SMAL0000002", "Small Bank", "Pune", "411000000" }, dal.GetIFSCBank("SMAL0000002").Rows[0].ItemArray);
            Assert.Empty(dal.GetIFSCBank("NONE0000000").Rows.Cast<DataRow>());

            StandIn.Sql("DELETE FROM PurchaseOrder WHERE OrderID IN (@p0, @p1); DELETE FROM PurchaseDetails WHERE OrderID IN (@p0, @p1)", 741, 742);
            // Order 741 belongs to CustRegiID 741 and has S1 and S2 for 1000 and 2000; order 742,
            // of CustRegiID 742, has S3.
            StandIn.Sql("INSERT INTO PurchaseOrder (OrderID, ClieOrderID, CustRegiID) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", 741, "741", 741, 742, "742", 742);
            StandIn.Sql("INSERT INTO PurchaseDetails (OrderID, SchemeCode, AmountInvested) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)",
                741, "S1", 1000, 741, "S2", 2000, 742, "S3", 3000);
            OrderTests.Customer(741, "C741", 741, 74);
            // Asking for ClieOrderID 741 under customer 742 gives nothing, as that order is 741's.
            Assert.Empty(dal.GetPurchaseDetailsForMandate(742, "741", "Mandate").Tables[0].Rows.Cast<DataRow>());
            // For its own customer, the two lines of order 741 come back under SCHEME_CODE without
            // 742's S3. Their amounts, inserted as integers, read as decimals summing to 3000.
            DataTable lines = dal.GetPurchaseDetailsForMandate(741, "741", "Mandate").Tables[0];
            Assert.Equal(new[] { "S1", "S2" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));
            Assert.Equal(3000m, lines.Rows.Cast<DataRow>().Sum(r => (decimal)r["AmountInvested"]));
        }
    }
}
