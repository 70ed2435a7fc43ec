/*
 * Exercises OnlineTransactionNSE through IOnlineTransactionNSEDAL for IIN registrations, bank
 * details, ACH mandates and orders, against tables that every test first empties with raw SQL
 * through StandIn.Sql. The helpers build the DataTables and DataSets the DAL reads: column-name
 * arrays, AddRegistration for one registration row, Detail and Order for an order's master and
 * lines. The tables are handed over through StandIn.Parameters under keys such as DetailsData.
 * Each test seeds rows, calls the DAL, then checks the result through DAL reads or direct SQL.
 * Tests share tables such as NSE_CustRegi and NSE_OrderDeta, so each clears what it reads before
 * it seeds.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>NSE IIN registration, bank details, ACH mandates and orders.</summary>
    public class NseTests : StandInTest
    {
        /// <summary>
        /// Columns of a registration table passed to SaveData as DetailsData. The tests also build
        /// it without TaxStatus, which still saves, and without NSEIIN, which makes SaveData throw
        /// ArgumentException and store nothing.
        /// </summary>
        private static readonly string[] RegiColumns =
        {
            "MembID", "SecondMembID", "ThirdMembID", "TaxStatID", "HoldPattID", "FathName", "MothName", "GuardName", "GuardPan",
            "AddlModeOfTrxn", "AddrCity", "BankName", "IFSCCode", "BranName", "BranAddr", "AccoTypeID", "AccoNo",
            "Nomi1Name", "Nomi1RelaCode", "Nomi1DOB", "Nomi1PAN", "Nomi1Gard", "Nomi1Addr", "Nomi1City", "Nomi1Stat", "Nomi1PIN", "Nomi1Prop",
            "Nomi2Name", "Nomi2RelaCode", "Nomi2DOB", "Nomi2PAN", "Nomi2Gard", "Nomi2Addr", "Nomi2City", "Nomi2Stat", "Nomi2PIN", "Nomi2Prop",
            "Nomi3Name", "Nomi3RelaCode", "Nomi3DOB", "Nomi3PAN", "Nomi3Gard", "Nomi3Addr", "Nomi3City", "Nomi3Stat", "Nomi3PIN", "Nomi3Prop",
            "RegiStat", "DocuUploStat", "NSECustRegiID", "NSEIIN", "IsImport", "Jh1_pan", "Jh2_pan", "PAN",
            "CreaOn", "CreaBy", "ModiOn", "ModiBy", "Jh1_name", "Jh2_name", "TaxStatus"
        };
        /// <summary>
        /// Columns of an order's master table, the first table Order puts in its DataSet. Position
        /// 0 is the order key, 1 the IIN and 9 ChequeDate; the last value, BankName, is read back
        /// by GetNSEPurchaseMasterRow.
        /// </summary>
        private static readonly string[] MasterColumns =
        {
            "NSEOrderID", "NSEIIN", "EUIN", "Remark", "ARN_CODE", "SALES_CHAN_CODE", "PayMode", "BankAcco", "ChequeNo", "ChequeDate",
            "BankBranch", "UMRN", "OrderSource", "Subbroker_ARN_Code", "RTGSCode", "BankName"
        };
        /// <summary>
        /// Columns of an order's line table. Detail returns its values in exactly this order, so a
        /// column added or moved here must be matched there.
        /// </summary>
        private static readonly string[] DetailColumns =
        {
            "AMCID", "FoliNumb", "SCHEME_CODE", "AmountInvested", "FundID", "DiviOptionType", "SIPStartDate", "SIPEndDate", "SIPAmount",
            "SIPFrequency", "SIPDays", "Remark", "Status", "NSEOrdeRefID", "TranType", "AdviCharge", "OrderDetaID", "REINVEST_TAG",
            "RedeemType", "Redeemby", "Units", "TargetProdCode", "NoOfInst"
        };
        /// <summary>
        /// Columns of an ACH import row for UpdateNSEACHData. In the mandate test each row carries
        /// the same IIN and unique_ref_no as a mandate saved before it, and that mandate takes the
        /// row's status, UMRN and mandate id.
        /// </summary>
        private static readonly string[] AchColumns =
        {
            "Acc_no", "Acc_type", "Ach_amount", "Ach_fromdate", "Ach_todate", "ach_mandate_rejection_reason", "ach_mandate_status",
            "application_recd", "Bank_name", "Branch_name", "debit_amount_type", "IIN", "Investor_name", "Mandate_date", "Mandate_id",
            "Micr_no", "rejection_remarks", "umrn_no", "unique_ref_no", "Ifsc_code"
        };

        /// <summary>
        /// A new DAL over the inherited dataLib; each test takes one and uses it for all its calls.
        /// </summary>
        private IOnlineTransactionNSEDAL Dal()
        {
            return new OnlineTransactionNSE(dataLib);
        }

        /// <summary>A registration row as the form hands it in; every other column DBNull.</summary>
        private static void AddRegistration(DataTable table, object regiID, int membID, string iin, string pan, string taxStatus)
        {
            // Only the columns below are filled; every other column stays DBNull, so SaveData must
            // accept DBNull in all of them.
            DataRow row = table.NewRow();
            // A null key becomes DBNull and, like 0, saves a new registration. Passing a saved key
            // makes SaveData update that row and return the same key.
            row["NSECustRegiID"] = regiID ?? DBNull.Value;
            row["MembID"] = membID;
            row["NSEIIN"] = iin;
            row["PAN"] = pan;
            // The pending status "P" is what UpdateNSEIINStatus later replaces with "A" or "R".
            row["RegiStat"] = "P";
            // The nominee birth date goes in as text; the first test reads it back as a DateTime
            // for the same day, so SaveData converts it.
            row["Nomi1DOB"] = "2001-02-03";
            row["Nomi1Prop"] = "100";
            // Lets the same helper fill tables built without a TaxStatus column, as the resave
            // test does for its first save.
            if (table.Columns.Contains("TaxStatus"))
                row["TaxStatus"] = taxStatus;
            table.Rows.Add(row);
        }

        /// <summary>
        /// Values follow DetailColumns: scheme at index 2, amount at 3, sipAmount at 8, tranType at
        /// 14 and orderDetaID at 16. Units is fixed at "12.345", which reads back as 12.345m.
        /// AdviCharge, NoOfInst and both SIP dates are null, which the save stores as 0 for the
        /// amounts and counts and as null for the dates.
        /// </summary>
        private static object[] Detail(string scheme, object amount, object tranType, object sipAmount, object orderDetaID)
        {
            return new object[] { "A1", "F1", scheme, amount, "77", "0", null, null, sipAmount, "", "", "", "P", "", tranType, null,
                orderDetaID, "Z", "0", "", "12.345", "", null };
        }

        private static DataSet Order(object orderID, string iin, params object[][] details)
        {
            // The master table must come first and the lines second. A DataSet whose master table
            // has no rows makes SaveNSEOrderDeta throw.
            DataSet order = new DataSet();
            // Order key "0" saves a new order, and ChequeDate is left null. "HDF" in BankName is
            // what the purchase master read returns.
            order.Tables.Add(StandIn.Table(MasterColumns, new object[] { orderID, iin, "E1", "", "ARN-1", "", "NEFT", "ACC1", "", null, "", "", "WEB", "", "", "HDF" }));
            order.Tables.Add(StandIn.Table(DetailColumns, details));
            return order;
        }

        private static void ClearOrders()
        {
            // Removes registrations, order masters and order lines, so counts and generated keys
            // in the order tests see only their own rows.
            StandIn.Sql("DELETE FROM NSE_CustRegi; DELETE FROM NSE_OrderMast; DELETE FROM NSE_OrderDeta");
        }

        /// <summary>
        /// Runs a registration through save, read, existence check, status and document updates,
        /// tax status lookup and delete.
        /// </summary>
        [Fact]
        public void IINRegistrationsAreSavedReadCheckedUpdatedAndDeleted()
        {
            // Clears the registrations and the two lookup tables whose contents this test asserts.
            StandIn.Sql("DELETE FROM NSE_CustRegi; DELETE FROM NSE_TaxStat; DELETE FROM NSE_Mast");
            // Id 21 is the one the tax status lookup must find for the second registration's
            // description.
            StandIn.Sql("INSERT INTO NSE_TaxStat (TaxStatID, TaxStatDesc) VALUES (@p0, @p1), (@p2, @p3)", 1, "Individual", 21, "NRI - Repatriable");
            // Only the two rows of type 3 are expected from GetNSEMaster(3), in insertion order;
            // the type 4 row must be left out.
            StandIn.Sql("INSERT INTO NSE_Mast (Type, Code, Description) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)",
                3, "SI", "Single", 3, "JO", "Joint", 4, "SB", "Savings");
            IOnlineTransactionNSEDAL dal = Dal();
            DataTable registrations = StandIn.Table(RegiColumns);
            // Both registrations are new, one with a null key and one with key 0.
            AddRegistration(registrations, null, 1101, "5011000001", "AAAPA1111A", "Individual");
            AddRegistration(registrations, 0, 1102, "5011000002", "BBBPB2222B", "NRI - Repatriable");

            // SaveData returns one key for the whole table; reading it back gives the second row,
            // so the key returned is that of the last row saved.
            string regiID = dal.SaveData(StandIn.Parameters("DetailsData", registrations));
            DataRow saved = dal.GetDetailsData(StandIn.Parameters("NSECustRegiID", regiID)).Tables["CustomerDeta"].Rows[0];
            Assert.Equal("5011000002", saved["NSEIIN"]);
            Assert.Equal(new DateTime(2001, 2, 3), saved["Nomi1DOB"]);
            Assert.True(dal.IsINNExists("5011000001"));
            Assert.False(dal.IsINNExists("5011999999"));
            // GETIIN lists every stored IIN, here in ascending order.
            Assert.Equal(new[] { "5011000001", "5011000002" }, dal.GETIIN().Rows.Cast<DataRow>().Select(r => (string)r["NSEIIN"]));

            // Takes a table of IIN and Status pairs and sets each registration's RegiStat: "A" for
            // the first, "R" for the second.
            dal.UpdateNSEIINStatus(StandIn.Parameters("DetailsData", StandIn.Table(new[] { "IIN", "Status" }, new object[] { "5011000001", "A" }, new object[] { "5011000002", "R" })));
            dal.UpDateNSECustomerDcoumentStaus("5011000002");
            // IFNULL turns the untouched DocuUploStat of the first registration into an empty
            // string, so the expected values are "A|" and "R|Y".
            Assert.Equal(new[] { "A|", "R|Y" }, StandIn.Sql("SELECT RegiStat || '|' || IFNULL(DocuUploStat, '') FROM NSE_CustRegi ORDER BY NSECustRegiID").Rows.Cast<DataRow>().Select(r => (string)r[0]));

            // The three calls chain: the registration's tax status description, then its id from
            // NSE_TaxStat, then that id written back to the registration.
            string description = (string)dal.GetWMtaxstatus("5011000002").Rows[0]["TaxStatus"];
            int taxID = Convert.ToInt32(dal.GetNsetaxstatus(description).Rows[0]["TaxStatID"]);
            Assert.True(dal.UpdateNSETaxstatusid("5011000002", taxID));
            Assert.Equal(21, dal.GetWMtaxstatus("5011000002").Rows[0]["TaxStatID"]);
            Assert.Equal(new[] { "SI", "JO" }, dal.GetNSEMaster(3).Rows.Cast<DataRow>().Select(r => (string)r["Code"]));

            // DeleteIIN takes the registration key, not the IIN; only the second registration
            // goes.
            dal.DeleteIIN(regiID);
            Assert.False(dal.IsINNExists("5011000002"));
            Assert.True(dal.IsINNExists("5011000001"));
        }

        /// <summary>
        /// Checks that saving again under an existing key updates in place, and that a table
        /// without NSEIIN fails without storing a row.
        /// </summary>
        [Fact]
        public void ARegistrationSavedAgainKeepsItsKeyAndABadTableSavesNothing()
        {
            StandIn.Sql("DELETE FROM NSE_CustRegi");
            IOnlineTransactionNSEDAL dal = Dal();
            // A table without the TaxStatus column still saves, and AddRegistration skips that
            // column.
            DataTable first = StandIn.Table(RegiColumns.Where(c => c != "TaxStatus").ToArray());
            AddRegistration(first, null, 1201, "5012000001", "CCCPC3333C", null);
            string regiID = dal.SaveData(StandIn.Parameters("DetailsData", first));

            DataTable again = StandIn.Table(RegiColumns);
            // Same key and member but a new IIN: the row is updated, the key kept and TaxStatus
            // now filled.
            AddRegistration(again, regiID, 1201, "5012000009", "CCCPC3333C", "Individual");
            Assert.Equal(regiID, dal.SaveData(StandIn.Parameters("DetailsData", again)));
            DataRow saved = dal.GetDetailsData(StandIn.Parameters("NSECustRegiID", regiID)).Tables[0].Rows[0];
            Assert.Equal("5012000009", saved["NSEIIN"]);
            Assert.Equal("Individual", saved["TaxStatus"]);

            // Without the NSEIIN column SaveData throws ArgumentException, and the count below
            // stays at the single registration from before.
            DataTable noIIN = StandIn.Table(RegiColumns.Where(c => c != "NSEIIN").ToArray());
            DataRow row = noIIN.NewRow();
            row["MembID"] = 1202;
            noIIN.Rows.Add(row);
            Assert.Throws<ArgumentException>(() => dal.SaveData(StandIn.Parameters("DetailsData", noIIN)));
            Assert.Equal(1, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM NSE_CustRegi").Rows[0][0]));
        }

        /// <summary>
        /// Saves extra bank accounts for a registration and a default bank for a member, then looks
        /// each account up by number, IFSC and id.
        /// </summary>
        [Fact]
        public void BankDetailsAreSavedForARegistrationAndAMemberAndChecked()
        {
            StandIn.Sql("DELETE FROM NSE_CustRegi; DELETE FROM NSE_CustBank");
            // Registration key and member id are both 1301, so the lookups below hold whichever of
            // the two the third argument is matched on.
            StandIn.Sql("INSERT INTO NSE_CustRegi (NSECustRegiID, MembID, NSEIIN) VALUES (@p0, @p1, @p2)", 1301, 1301, "5013000001");
            IOnlineTransactionNSEDAL dal = Dal();
            // Columns of the extra bank table passed to SaveAdditionalBank; bankNo numbers the
            // account within the registration.
            string[] additional = { "bankNo", "Acc_no", "Acc_type", "Ifsc_code", "Branch_name", "bankcity", "Bank_name", "BankDetails", "ProofAcc", "Message" };

            dal.SaveAdditionalBank(StandIn.Parameters("NSECustRegiID", 1301, "DetailsData", StandIn.Table(additional,
                new object[] { "2", "111", "SB", "HDFC0000001", "Fort", "Mumbai", "HDFC", "", "Cheque", "" },
                new object[] { "3", "222", "CA", "ICIC0000002", "Andheri", "Mumbai", "ICICI", "", "Statement", "" })));
            // Saving bankNo 3 again replaces the account saved before under that number: account
            // 222 is then not found while 333 is, and 111 stays.
            dal.SaveAdditionalBank(StandIn.Parameters("NSECustRegiID", 1301, "DetailsData", StandIn.Table(additional,
                new object[] { "3", "333", "SB", "SBIN0000003", "Worli", "Mumbai", "SBI", "", "Passbook", "" })));
            string[] bank = { "Acc_no", "Acc_type", "Bank_Micrno", "Bank_Neft", "Ifsc_code", "Bank_name", "Branch_name", "bankcity",
                "Bank_Addr1", "Bank_Addr2", "Bank_Addr3", "Bank_Addr4", "Bank_Pin", "Bank_defa", "Bank_Membid" };
            // SaveNSEIINBankDetails reads its table from DetailsDataBank and takes the member from
            // Bank_Membid, so account 444 is found under 1302 and not under 1301.
            Assert.True(dal.SaveNSEIINBankDetails(StandIn.Parameters("DetailsDataBank", StandIn.Table(bank,
                new object[] { "444", "SB", "400240001", "N1", "UTIB0000004", "Axis", "Fort", "Mumbai", "", "", "", "", "400001", "true", "1302" }))));

            Assert.Single(dal.GetNSEMembBankDetails("111", "HDFC0000001", 1301).Tables[0].Rows.Cast<DataRow>());
            Assert.Empty(dal.GetNSEMembBankDetails("222", "ICIC0000002", 1301).Tables[0].Rows.Cast<DataRow>());
            Assert.Single(dal.GetNSEMembBankDetails("333", "SBIN0000003", 1301).Tables[0].Rows.Cast<DataRow>());
            Assert.Single(dal.GetNSEMembBankDetails("444", "UTIB0000004", 1302).Tables[0].Rows.Cast<DataRow>());
            Assert.Empty(dal.GetNSEMembBankDetails("444", "UTIB0000004", 1301).Tables[0].Rows.Cast<DataRow>());
        }

        /// <summary>
        /// Saves two mandates, applies an ACH import to them and reads one back.
        /// </summary>
        [Fact]
        public void AnACHMandateIsSavedReadAndUpdatedFromTheImport()
        {
            StandIn.Sql("DELETE FROM NSE_ACHCustMandate");
            IOnlineTransactionNSEDAL dal = Dal();
            // MandRegiID "0" saves a new mandate. MandAmou and MandateType go in as text and come
            // back as the decimal 25000 and the boolean true.
            string[] columns = { "MandRegiID", "NSEIIN", "MandAmou", "BankName", "IFSCCode", "AccNo", "MicrCode", "AccountType", "MandateType",
                "PeriodFrom", "PeriodTo", "MembId", "BankBranch", "MandStat", "MandRemark", "UniqueRefNo" };
            Assert.True(dal.SaveNSEMandateRegistration(StandIn.Table(columns,
                new object[] { "0", "5014000001", "25000", "HDFC", "HDFC0000001", "111", "400240001", "SB", "true", "2024-01-01", "2034-01-01", "1401", "Fort", "P", "", "U-1" })));
            Assert.True(dal.SaveNSEMandateRegistration(StandIn.Table(columns,
                new object[] { "0", "5014000002", "5000", "SBI", "SBIN0000003", "333", "400002001", "CA", "false", "2024-02-01", "2029-02-01", "1402", "Worli", "P", "", "U-2" })));
            // SaveNSEMandateRegistration returns only a bool, so the generated key is read by the
            // mandate's unique reference.
            int first = Convert.ToInt32(StandIn.Sql("SELECT MandRegiID FROM NSE_ACHCustMandate WHERE UniqueRefNo = @p0", "U-1").Rows[0][0]);

            // "1" means the import was applied. The second row is a rejection and leaves its
            // remark on the second mandate.
            Assert.Equal("1", dal.UpdateNSEACHData(StandIn.Parameters("ACHData", StandIn.Table(AchColumns,
                new object[] { "111", "SB", "", "01/01/2024", "01/01/2034", "", "APPROVED", "Y", "HDFC", "Fort", "MAX", "5014000001", "A", "01/01/2024", "M1", "400240001", "", "UMRN-1", "U-1", "HDFC0000001" },
                new object[] { "333", "CA", "5000", "01/02/2024", "01/02/2029", "R", "REJECTED", "Y", "SBI", "Worli", "MAX", "5014000002", "B", "01/02/2024", "M2", "400002001", "Sign differs", "", "U-2", "SBIN0000003" }))));

            DataRow mandate = dal.GetNSECustomerMandateData(first).Tables[0].Rows[0];
            Assert.Equal(25000m, mandate["MandAmou"]);
            Assert.Equal(true, mandate["MandateType"]);
            Assert.Equal("APPROVED|UMRN-1|M1", mandate["ach_mandate_status"] + "|" + mandate["umrn_no"] + "|" + mandate["Mandate_id"]);
            Assert.Equal("Sign differs", StandIn.Sql("SELECT rejection_remarks FROM NSE_ACHCustMandate WHERE UniqueRefNo = @p0", "U-2").Rows[0][0]);
        }

        /// <summary>
        /// Uses no seeded rows of its own; only the return value is checked.
        /// </summary>
        [Fact]
        public void AnACHImportMissingAColumnAnswersEmptyInsteadOfOne()
        {
            IOnlineTransactionNSEDAL dal = Dal();
            // Without the umrn_no column UpdateNSEACHData returns an empty string instead of "1".
            Assert.Equal("", dal.UpdateNSEACHData(StandIn.Parameters("ACHData", StandIn.Table(AchColumns.Where(c => c != "umrn_no").ToArray(),
                new object[] { "111", "SB", "", "", "", "", "APPROVED", "Y", "HDFC", "Fort", "MAX", "5014000001", "A", "", "M1", "", "", "U-1", "" }))));
        }

        /// <summary>
        /// Follows an order from the AMC list and minimum amount through save, confirmation,
        /// placement answers and payment to the reads and the bulk status update.
        /// </summary>
        [Fact]
        public void AnOrderIsSavedConfirmedPlacedPaidAndRead()
        {
            ClearOrders();
            StandIn.Sql("DELETE FROM NSE_AMCList; DELETE FROM NSE_ProdMinAmt");
            // Two members with one IIN each. The purchase reads below filter by member, so 1502's
            // order must not show under 1501.
            StandIn.Sql("INSERT INTO NSE_CustRegi (MembID, NSEIIN) VALUES (@p0, @p1), (@p2, @p3)", 1501, "5015000001", 1502, "5015000002");
            // Of the three AMCs only the two with ListType "FAC" should be listed, and the AEC row
            // should be left out.
            StandIn.Sql("INSERT INTO NSE_AMCList (DistID, ListType, AMCCode, AMCName) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                15, "FAC", "H", "HDFC Mutual Fund", 15, "AEC", "B", "Birla Mutual Fund", 15, "FAC", "A", "Axis Mutual Fund");
            // The same product, AMC and transaction type with two sub-types: "N" has minimum 5000
            // and "S" has 500.
            StandIn.Sql("INSERT INTO NSE_ProdMinAmt (Product_Code, AMC_Code, Trxn_type, Sub_trxn_type, MinAmt) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                "GF", "H", "P", "N", 5000m, "GF", "H", "P", "S", 500m);
            IOnlineTransactionNSEDAL dal = Dal();

            // The list comes back with A before H, although H was inserted first.
            Assert.Equal(new[] { "A", "H" }, dal.GetNSEAMCList("FAC", 15).Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));
            // "GF~H" is the product code and AMC code joined by a tilde, and sub-type "S" picks
            // 500. Without the tilde the call throws IndexOutOfRangeException, as the failure test
            // shows.
            Assert.Equal(500m, dal.GetNSEMinAmt(1, 1501, "GF~H", "P", "S").Rows[0]["MinAmt"]);

            // The first order has two lines, GF with TranType "1" and LQ with TranType "2"; the
            // call returns the new order key as a string.
            string orderID = dal.SaveNSEOrderDeta(Order("0", "5015000001", Detail("GF", "5000", "1", null, null), Detail("LQ", "9000", "2", "100", "0")));
            dal.SaveNSEOrderDeta(Order("0", "5015000002", Detail("GF", "7000", "1", null, null)));
            // Sets the order's ClieOrderStatus to 1, which the master read below returns.
            Assert.True(dal.UpdateNSECustomerOrderConfirmation(orderID, 1));
            // The save does not return line keys, so the GF line is found by scheme and order.
            int lineID = Convert.ToInt32(StandIn.Sql("SELECT OrderDetaID FROM NSE_OrderDeta WHERE SCHEME_CODE = @p0 AND NSEOrderID = @p1", "GF", orderID).Rows[0][0]);
            // Arguments are order, IIN, status, reference, remark, transaction, line id and
            // payment link; only the GF line becomes Placed.
            dal.UpdateNSEOrderStatus(orderID, "5015000001", "Placed", "R-9", "ok", "T-9", lineID.ToString(), "https://pay/9");
            // The second line's answer brings no link; the order keeps the first one's.
            string secondLineID = StandIn.Sql("SELECT OrderDetaID FROM NSE_OrderDeta WHERE SCHEME_CODE = @p0 AND NSEOrderID = @p1", "LQ", orderID).Rows[0][0].ToString();
            dal.UpdateNSEOrderStatus(orderID, "5015000001", "Pending", null, "wait", null, secondLineID, null);
            // Records the payment reference on the GF line only; the final query shows PAY-9 there
            // and nothing on LQ.
            Assert.True(dal.UpdateNSEPaymentInfo(int.Parse(orderID), lineID, "PAY-9"));

            DataRow master = dal.GetNSEPurchaseMasterRow(1501, orderID, 1).Tables[0].Rows[0];
            Assert.Equal("1|https://pay/9|HDF", master["ClieOrderStatus"] + "|" + master["PaymentURL"] + "|" + master["BankName"]);
            // The same order asked for under member 1502 returns no master row.
            Assert.Empty(dal.GetNSEPurchaseMasterRow(1502, orderID, 1).Tables[0].Rows.Cast<DataRow>());
            // Only the GF line is Placed; its amount and units were saved from text and come back
            // as decimals.
            DataRow placed = dal.GetNSEOrdersData(1, 1501, "Placed").Rows.Cast<DataRow>().Single();
            Assert.Equal("R-9", placed["NSEOrdeRefID"]);
            Assert.Equal(5000m, placed["AmountInvested"]);
            Assert.Equal(12.345m, placed["Units"]);
            // Both lines of member 1501's order are returned; the order of member 1502 is not.
            Assert.Equal(2, dal.GetNSEPurchaseDetails(StandIn.Parameters("MembID", 1501, "GroupID", 1, "CustRegiId", 0, "CallFrom", "WEB")).Tables[0].Rows.Count);
            // The second argument 2 matches the LQ line, the only one built with TranType "2".
            // Table 0 holds the master and table 1 the matching lines.
            DataSet toPlace = dal.GetNSEPlacedOrderDetail(int.Parse(orderID), 2);
            Assert.Equal("5015000001", toPlace.Tables[0].Rows[0]["NSEIIN"]);
            Assert.Equal(new[] { "LQ" }, toPlace.Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));

            // The table overload applies order number, status and flag to every line of the listed
            // order and leaves PaymentRefNo as it was.
            dal.UpdateNSEOrderStatus(StandIn.Parameters("DetailsData", StandIn.Table(new[] { "NSEOrderID", "NSEOrderNo", "Status", "IsStatusUpdated" },
                new object[] { orderID, "N-1", "Allotted", "1" })));
            Assert.Equal(new[] { "N-1|Allotted|1|PAY-9", "N-1|Allotted|1|" }, StandIn.Sql("SELECT NSEOrderNo || '|' || Status || '|' || IsStatusUpdated || '|' || IFNULL(PaymentRefNo, '') FROM NSE_OrderDeta WHERE NSEOrderID = @p0 ORDER BY OrderDetaID", orderID)
                .Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        /// <summary>
        /// Covers an order DataSet with two master rows and one line, a line table missing
        /// NoOfInst, and a DataSet with no master row.
        /// </summary>
        [Fact]
        public void OrderLinesTakeTheLastMastersKeyAndTheirMissingAmountsGoAsZero()
        {
            ClearOrders();
            IOnlineTransactionNSEDAL dal = Dal();
            DataSet order = Order("0", "5016000001", Detail("GF", "5000", "1", null, null));
            // A second master row with its own IIN and a cheque date as text. Both masters are
            // stored, and the date comes back with a midnight time.
            order.Tables[0].Rows.Add("0", "5016000002", "E2", "", "", "", "", "", "", "2024-03-04", "", "", "", "", "", "");
            // Removing the column makes the save store NoOfInst as 0 rather than fail.
            order.Tables[1].Columns.Remove("NoOfInst");

            string orderID = dal.SaveNSEOrderDeta(order);
            Assert.Equal(new[] { "5016000001|", "5016000002|2024-03-04 00:00:00" }, StandIn.Sql("SELECT NSEIIN || '|' || IFNULL(ChequeDate, '') FROM NSE_OrderMast ORDER BY NSEOrderID")
                .Rows.Cast<DataRow>().Select(r => (string)r[0]));
            DataRow line = StandIn.Sql("SELECT NSEOrderID, SIPAmount, AdviCharge, NoOfInst, SIPStartDate FROM NSE_OrderDeta").Rows.Cast<DataRow>().Single();
            // The only line carries the key returned by the save, and that key belongs to the
            // second, last, master.
            Assert.Equal(orderID, line["NSEOrderID"].ToString());
            Assert.Equal("5016000002", StandIn.Sql("SELECT NSEIIN FROM NSE_OrderMast WHERE NSEOrderID = @p0", orderID).Rows[0][0]);
            // The null SIP amount and advisory charge and the missing NoOfInst are stored as 0,
            // while the null SIPStartDate stays null.
            Assert.Equal(new object[] { 0m, 0m, 0, DBNull.Value }, new[] { line["SIPAmount"], line["AdviCharge"], line["NoOfInst"], line["SIPStartDate"] });

            DataSet linesOnly = Order("0", "5016000003", Detail("GF", "100", "1", null, null));
            // With the master row removed the save throws, and the line count below shows the line
            // was not stored.
            linesOnly.Tables[0].Rows.Clear();
            Assert.ThrowsAny<Exception>(() => dal.SaveNSEOrderDeta(linesOnly));
            Assert.Single(StandIn.Sql("SELECT * FROM NSE_OrderDeta").Rows.Cast<DataRow>());
        }

        /// <summary>
        /// Checks that a status answer with null fields still updates a line, and that a null order
        /// key fails in the database.
        /// </summary>
        [Fact]
        public void AnAnswerWithoutTransactionOrPaymentLinkStillUpdatesButANullOrderIsNotSupplied()
        {
            ClearOrders();
            IOnlineTransactionNSEDAL dal = Dal();
            string orderID = dal.SaveNSEOrderDeta(Order("0", "5017000001", Detail("GF", "5000", "1", null, null)));
            string lineID = StandIn.Sql("SELECT OrderDetaID FROM NSE_OrderDeta WHERE NSEOrderID = @p0", orderID).Rows[0][0].ToString();

            // Null reference, transaction and payment link do not stop the status and remark from
            // being written.
            dal.UpdateNSEOrderStatus(orderID, "5017000001", "Rejected", null, "Bank down", null, lineID, null);
            Assert.Equal("Rejected|Bank down", StandIn.Sql("SELECT Status || '|' || Remark FROM NSE_OrderDeta WHERE OrderDetaID = @p0", lineID).Rows[0][0]);
            // With a null order key the call throws SqlException, and the test pins its Number to
            // 201.
            Assert.Equal(201, Assert.Throws<System.Data.SqlClient.SqlException>(() => dal.UpdateNSEOrderStatus(null, "5017000001", "Placed", "R-1", "", "", lineID, "")).Number);
        }

        /// <summary>
        /// Each call gets missing or malformed input; the last two checks show the registration and
        /// mandate tables unchanged.
        /// </summary>
        [Fact]
        public void CallsWithoutTheirTableOrWithMalformedKeysFailAndChangeNothing()
        {
            ClearOrders();
            StandIn.Sql("DELETE FROM NSE_ACHCustMandate");
            StandIn.Sql("INSERT INTO NSE_CustRegi (NSECustRegiID, MembID, NSEIIN) VALUES (@p0, @p1, @p2)", 1801, 1801, "5018000001");
            IOnlineTransactionNSEDAL dal = Dal();

            // Both DetailsData-based updates throw NullReferenceException when that key is absent
            // from the parameters.
            Assert.Throws<NullReferenceException>(() => dal.UpdateNSEIINStatus(StandIn.Parameters("IIN", "5018000001")));
            Assert.Throws<NullReferenceException>(() => dal.UpdateNSEOrderStatus(StandIn.Parameters("NSEOrderID", 1)));
            Assert.Throws<IndexOutOfRangeException>(() => dal.GetNSEMinAmt(1, 1801, "GF", "P", "N"));
            // A key that is not a number makes DeleteIIN throw, and the registration stays.
            Assert.ThrowsAny<Exception>(() => dal.DeleteIIN("IIN-1801"));
            // A null MandRegiID throws InvalidCastException before any mandate row is written.
            Assert.Throws<InvalidCastException>(() => dal.SaveNSEMandateRegistration(StandIn.Table(new[] { "MandRegiID", "NSEIIN" }, new object[] { null, "5018000001" })));
            Assert.True(dal.IsINNExists("5018000001"));
            Assert.Empty(StandIn.Sql("SELECT * FROM NSE_ACHCustMandate").Rows.Cast<DataRow>());
        }

        /// <summary>
        /// One member holds two IINs with one order each; checks the IIN filter on purchase details
        /// and the status table without the flag column.
        /// </summary>
        [Fact]
        public void PurchaseDetailsNarrowToAnIINAndStatusFilesWithoutTheFlagSendZero()
        {
            ClearOrders();
            StandIn.Sql("INSERT INTO NSE_CustRegi (MembID, NSEIIN) VALUES (@p0, @p1), (@p2, @p3)", 1901, "5019000001", 1901, "5019000002");
            IOnlineTransactionNSEDAL dal = Dal();
            string first = dal.SaveNSEOrderDeta(Order("0", "5019000001", Detail("GF", "5000", "1", null, null)));
            dal.SaveNSEOrderDeta(Order("0", "5019000002", Detail("LQ", "6000", "1", null, null)));
            // Setting the flag to 1 on every line makes any later reset to 0 visible.
            StandIn.Sql("UPDATE NSE_OrderDeta SET IsStatusUpdated = @p0", 1);

            // The extra IIN parameter narrows the member's lines to that IIN's order, so only LQ
            // is returned.
            DataTable one = dal.GetNSEPurchaseDetails(StandIn.Parameters("MembID", 1901, "GroupID", 1, "CustRegiId", 0, "CallFrom", "WEB", "IIN", "5019000002")).Tables[0];
            Assert.Equal(new[] { "LQ" }, one.Rows.Cast<DataRow>().Select(r => (string)r["SCHEME_CODE"]));

            // This table has no IsStatusUpdated column, so the listed order's line gets 0. The
            // other order's line keeps "P" and 1, as the expected "|P|1" shows.
            dal.UpdateNSEOrderStatus(StandIn.Parameters("DetailsData", StandIn.Table(new[] { "NSEOrderID", "NSEOrderNo", "Status" }, new object[] { first, "N-7", "Pending" })));
            Assert.Equal(new[] { "N-7|Pending|0", "|P|1" }, StandIn.Sql("SELECT IFNULL(NSEOrderNo, '') || '|' || Status || '|' || IsStatusUpdated FROM NSE_OrderDeta ORDER BY OrderDetaID")
                .Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }
    }
}
