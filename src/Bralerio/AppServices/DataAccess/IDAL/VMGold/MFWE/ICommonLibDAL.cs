/*
 * Declares mixed lookups and updates on distributor, group and admin data. Lookups return text, a
 * number, a row or a table, and every Update method returns a bool. Most take a database name and
 * a group id, the admin and distributor ones take a subdomain instead, and GetDocumentsList and
 * GetDistributorSubDomain take only ids.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;

    public interface ICommonLibDAL
    {
        string GetSubDomainImagePath(string subDomain);
        DataTable GetDistributorDetails(string subdomain);
        string GetGroupName(string dbName, int grouID);
        DataTable GetGroupDetails(string dbName, int grouID);
        string GetLastNAVDate(string dbName);
        DataTable GetNAVTickerData(string dbName, int grouID);
        string GetDataLastUpdatedOn(string dbName);
        int GetDefaultView(string dbName, int grouID);
        bool UpdateDefaultPage(string dbName, int grouID, int defaView);
        bool CheckDefaultPage(string dbName, int grouID, int pageIndex);
        bool ValidateAdminLogin(string subdomain, string password);
        bool UpdateHeaderInfo(string dbName, string custTele, string custFax, string custEmai, string custWeb, string custNote, string custAdd);
        DataTable GetHeaderInfo(string dbName);
        DataRow GetAdminPassword(string subDomain, string logiID);
        bool UpdateAdminPassword(string subDomain, string password);
        DataTable GetDocumentsList(int MembID, int GrouID);
        string GetDistributorSubDomain(int ifaID);
        DataTable GetSupportDetailByGroupID(string dbName, int grouID, int ifaid);
    }
}
