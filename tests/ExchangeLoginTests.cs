using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Bralerio.Shared;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Job 25: BSE StAR and NSE logins and the mapping of clients to logins.</summary>
    public class ExchangeLoginTests : StandInTest
    {
        private static readonly string[] LoginColumns = { "UserName", "MembLogiID", "DecryptedPasswd", "DistId", "MFIAccName", "MFIAccNo", "MFIIFSCCode",
            "LogiDetaID", "IsDefa", "IsUti_Sponser_Code", "AutoUpdatePasswordFlag" };

        private static DataTable Logins(params object[][] rows)
        {
            return StandIn.Table(LoginColumns, rows);
        }

        private static DataTable Amcs(params string[] codes)
        {
            return StandIn.Table(new[] { "AMCCode" }, codes.Select(c => new object[] { c }).ToArray());
        }

        private static int LoginID(string memberLogin)
        {
            return Convert.ToInt32(StandIn.Sql("SELECT LogiDetaID FROM BSELogiDeta WHERE MembLogiID = @p0", memberLogin).Rows[0][0]);
        }

        [Fact]
        public void StarLoginsAreSavedEncryptedUpdatedAndDeleted()
        {
            StandIn.Sql("DELETE FROM BSELogiDeta; DELETE FROM BSEEmpaAMCs");
            IOnlineTransactionDAL dal = new OnlineTransaction(dataLib);

            Assert.True(dal.SaveBSEStarLoginData(Logins(
                new object[] { "user1", "10001", "secret1", "7", "Acc One", "111", "IFSC0001", "", "1", "True", "False" },
                new object[] { "user2", "10002", "secret2", "7", "Acc Two", "222", "IFSC0002", "", "0", "False", "True" }),
                1, "unused", 42, true, Amcs("HDFC", "ICICI"), ""));

            DataSet saved = dal.GetBSEStarLoginData();
            DataTable logins = saved.Tables[0];
            Assert.Equal(new[] { "10001", "10002" }, logins.Rows.Cast<DataRow>().Select(r => (string)r["MembLogiID"]));
            Assert.Equal("secret2", new Security().Decrypt256("42", (string)logins.Rows[1]["Password"]));
            Assert.True((bool)logins.Rows[0]["IsUti_Sponser_Code"]);
            Assert.True((bool)logins.Rows[1]["AutoUpdatePasswordFlag"]);
            Assert.Equal(new[] { "HDFC", "ICICI" }, saved.Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));

            int first = LoginID("10001"), second = LoginID("10002");
            Assert.True(dal.SaveBSEStarLoginData(Logins(
                new object[] { "user1b", "10001", "secret1b", "8", "Acc One", "111", "IFSC0001", first.ToString(), "0", "False", "False" }),
                1, "unused", 42, false, Amcs(), second.ToString()));
            DataTable after = dal.GetBSELogiDeta();
            DataRow only = Assert.Single(after.Rows.Cast<DataRow>());
            Assert.Equal(first, Convert.ToInt32(only["LogiDetaID"]));
            Assert.Equal("user1b", only["UserName"]);
            Assert.Equal(8, Convert.ToInt32(only["DistID"]));
            Assert.Equal(new[] { "HDFC", "ICICI" }, dal.GetBSEStarLoginData().Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["AMCCode"]));
        }
    }
}
