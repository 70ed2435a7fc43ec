/*
 * Declares login and session operations. AuthenticateUser takes a login and password,
 * AuthenticateUserPAN takes a PAN, and both also take isECR, an IP address and a token and return
 * an int. The password, login-name and token members take a database name, but LastLoginDetails
 * takes only a group id.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;

    public interface ILoginDAL
    {
        bool IsValidateSession(string sessionID);
        int AuthenticateUser(string dbName, string loginID, string password, bool isECR, string ipAddress, string Token);
        int AuthenticateUserPAN(string dbName, string panno, bool isECR, string ipAddress, string Token);
        System.Data.DataTable GetUserDetails(string dbName,string panno ,string ipAddress);
        bool HandleLogout(string sessionID);
        DataRow GetForgotPassword(string dbName, string logiID);
        DataRow GetImageFileName(string dbName);
        bool ValidatePassword(string dbName, string password, int grouID);
        bool UpdateChangePassword(string dbName, string password, int grouID);
        string UpdateLoginChange(string dbName, string oldLogin, string newLogin, int grouID);
        string GetLoginName(string dbName, int grouID);
        DataSet ValidateToken(string dbName,string Token);
        System.Data.DataSet LastLoginDetails(int GroupID);
    }
}
