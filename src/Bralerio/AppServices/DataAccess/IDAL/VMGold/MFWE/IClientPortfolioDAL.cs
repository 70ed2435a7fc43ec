/*
 * Declares portfolio queries that each return a DataTable and each take the database name first,
 * followed by group, member, folio or fund ids. GetInvestmentTypeWiseTotal takes an InvestmentType
 * from the SQL Server DAL namespace, so this interface imports that namespace.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;
    using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;

    public interface IClientPortfolioDAL
    {
        DataTable GetClientPortfolioData(string dbName, int grouID);
        DataTable GetAMCData(string dbName, int foliID);
        DataTable GetMembData(string dbName, int grouID);
        DataTable GetFolioData(string dbName, int grouID, int membID);
        DataTable GetFundData(string dbName, int grouID, int foliID);
        DataTable GetMutualFundPortfolio(string dbName, int groupID, int membID);
        DataTable GetLifeInsurancePortfolio(string dbName, int groupID, int membID);
        DataTable GetHealthInsurancePortfolio(string dbName, int groupID, int membID);
        DataTable GetOtherInsurancePortfolio(string dbName, int groupID, int membID);
        DataTable GetInvestmentTypeWiseTotal(string dbName, int groupID, int membID, InvestmentType investmentType);
        DataTable GetPPFTotal(string dbName, int groupID, int membID);
        DataTable GetBullionTotal(string dbName, int groupID, int membID);
        DataTable GetUlipFundTotal(string dbName, int groupID, int membID);
        DataTable GetStockMarketValueTotal(string dbName, int groupID, int membID);
        /// <summary>
        /// An overload of the group-only GetClientPortfolioData above; the two differ only by the
        /// added member id.
        /// </summary>
        DataTable GetClientPortfolioData(string dbName, int groupID, int membID);
    }
}
