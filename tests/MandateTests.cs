using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Job 17: BSE mandates (and the NSE mandate delete).</summary>
    public class MandateTests : StandInTest
    {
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
                object value = pairs[i + 1] ?? DBNull.Value;
                table.Columns.Add((string)pairs[i], value is DBNull ? typeof(string) : value.GetType());
            }
            for (int i = 0; i < pairs.Length; i += 2)
                row[(string)pairs[i]] = pairs[i + 1] ?? DBNull.Value;
            table.Rows.Add(row);
            return table;
        }

        /// <summary>The mandate form as the site hands it to SaveMandateRegistration.</summary>
        private static DataTable MandateForm(int mandRegiID, string clieCode, int membID, string accNo, int regType, string bseMandateID = "")
        {
            return Row("MandRegiID", mandRegiID, "BSEClieCode", clieCode, "MandAmou", 25000m, "IFAID", 3, "BankName", "HDFC Bank",
                "IFSCCode", "HDFC0000001", "AmouInword", "Twenty five thousand", "Phone", "9800000000", "AccNo", accNo, "MicrCode", "400240002",
                "AccountType", "SB", "EmailID", "a@b.in", "CashCredLimit", 0m, "MandateType", true, "PeriodFrom", new DateTime(2024, 4, 1),
                "PeriodTo", new DateTime(2099, 12, 31), "MembId", membID, "BankBranch", "Fort", "holdpatt", "SI", "regType", regType,
                "IsOffline", false, "BSEMandateID", bseMandateID, "LogiDetaID", "7");
        }

        private static int[] Ids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["MandRegiID"])).ToArray();
        }

        private static void Clear()
        {
            StandIn.Sql("DELETE FROM BSECustMand; DELETE FROM BSECustMandDocu; DELETE FROM BSECustRegi");
        }

        [Fact]
        public void AMandateIsRegisteredSentToBSEAndFollowedToItsDocuments()
        {
            Clear();
            IOnlineTransactionDAL dal = Dal();
            DataTable documents = StandIn.Table(new[] { "DocuName" }, new object[] { "form.pdf" }, new object[] { "cheque.jpg" });

            int first = dal.SaveMandateRegistration(MandateForm(0, "C701", 701, "111", 1), documents);
            int second = dal.SaveMandateRegistration(MandateForm(0, "C702", 702, "222", 1), null);
            Assert.NotEqual(0, first);
            Assert.NotEqual(first, second);
            Assert.Equal(2, Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM BSECustMandDocu WHERE MandRegiID = @p0", first).Rows[0][0]));
            Assert.Equal(1, dal.CheckDuplicateMandateCustomer(701, "SI", 1, "111", "C701", 7));
            Assert.Equal(0, dal.CheckDuplicateMandateCustomer(701, "SI", 1, "999", "C701", 7));
            Assert.Equal(new[] { first, second }, Ids(dal.GetBSEPendingMandateData()));

            dal.UpdateBSEMandateRegiStatus(first.ToString(), "1", "BSE701", "Registered");
            Assert.Equal(new[] { second }, Ids(dal.GetBSEPendingMandateData()));
            Assert.Equal(1, dal.CheckDuplicateMandateID("BSE701"));
            Assert.Equal(new[] { first }, Ids(dal.GetPendingMandateStatus()));
            dal.UpdateBSEMandateRegiStatus(first.ToString(), "2");
            dal.UpdateBSEMandateDocument(first);
            Assert.True(dal.UpdateMandateFileBSE(first, "Image uploaded"));

            DataRow mandate = dal.GetBSECustomerMandateData(first).Tables[0].Rows[0];
            Assert.Equal("C701", mandate["BSEClieCode"]);
            Assert.Equal(25000m, mandate["MandAmou"]);
            Assert.Equal(new DateTime(2099, 12, 31), mandate["PeriodTo"]);
            Assert.Equal("BSE701", mandate["BSEMandRefNo"]);
            Assert.Equal(2, mandate["Status"]);
            Assert.Equal("Image uploaded", mandate["MandRemark"]);
            Assert.Equal(true, mandate["DocuUploaded"]);
            Assert.Equal(true, mandate["DocuStatus"]);
            Assert.Empty(dal.GetBSECustomerMandateData(second).Tables[0].Rows[0]["BSEMandRefNo"].ToString());
        }
    }
}
