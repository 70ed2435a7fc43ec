/*
 * Wraps the SQL Server stored procedures behind a web login flow: sign-in by login ID and password
 * or by panno alone, user detail lookup, forgotten password and image lookups, password and
 * login-name changes, token checks, and last-login history. Each database method builds a
 * parameter array or command text, names a procedure from a database name,
 * DBSettings.DBObjectOwner and a fixed procedure name, and runs it through the DataLib given to
 * the constructor. It then reads output parameters or returned tables. That DataLib is the only
 * shared state, and no method relies on another being called first. NULL outputs become -1, false
 * or an empty string, and empty tables become null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Every method that reaches the database joins database, owner and procedure with dots into a
    /// three-part name. The caller's dbName therefore picks the catalog, except in
    /// LastLoginDetails, which takes it from DBSettings.AppDBName for the data library's current
    /// database.
    /// </summary>
    public class Login : IDAL.VMGold.MFWE.ILoginDAL
    {
        #region Constructor

        /// <summary>
        /// Set once by the constructor and used by every query in the class. A null argument is
        /// stored as is and only fails when a method first uses it.
        /// </summary>
        private DataLib dataLibrary = null;

        public Login(DataLib datalib)
        {
            try
            {
                this.dataLibrary = datalib;
            }
            catch
            {
                throw;
            }
        }

        #endregion Constructor

        #region Methods related to the Login.aspx(Page)

        public bool IsValidateSession(string sessionID)
        {
            return false;
        }

        public int AuthenticateUser(string dbName, string loginID, string password, bool isECR, string ipAddress, string Token)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[7];

                // The size expression evaluates to 75 characters, the same width the password
                // parameter gets below.
                prmArray[0] = new SqlParameter("@loginID", SqlDbType.VarChar, 2 * 30 + 15, "loginID");//length of investor number is 30 and broker number as well 
                prmArray[0].Value = loginID;
                prmArray[0].Direction = ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@password", SqlDbType.VarChar, 75, "password");
                prmArray[1].Value = password;
                prmArray[1].Direction = ParameterDirection.Input;

                // Size 0 has no effect for an Int. The procedure fills this value, and it is read
                // back at index 2 after execution.
                prmArray[2] = new SqlParameter("@groupID", System.Data.SqlDbType.Int, 0, "groupID");
                prmArray[2].Direction = ParameterDirection.Output;

                prmArray[3] = new SqlParameter("@isECR", System.Data.SqlDbType.Bit);
                prmArray[3].Value = isECR;
                prmArray[3].Direction = System.Data.ParameterDirection.Input;

                // No Direction is set here or on the next two parameters, so SqlParameter's
                // default of Input applies. Both authentication methods send the same fixed login
                // type.
                prmArray[4] = new SqlParameter("@LoginType", System.Data.SqlDbType.VarChar, 1);
                prmArray[4].Value = "W";

                // Fifteen characters is exactly the length of the longest dotted IPv4 address,
                // 255.255.255.255.
                prmArray[5] = new SqlParameter("@IPAddress", System.Data.SqlDbType.VarChar, 15);
                prmArray[5].Value = ipAddress;

                prmArray[6] = new SqlParameter("@Token", System.Data.SqlDbType.VarChar, 1000);
                prmArray[6].Value = Token;

                //Execute the stored procedure(s).

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEValidateLogin";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                // Example: if the procedure leaves @groupID NULL, the method returns -1; if it
                // sets 12, Convert.ToInt32 yields 12.
                if (prmArray[2].Value == DBNull.Value)
                    return -1;
                else
                    return Convert.ToInt32(prmArray[2].Value);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                prmArray = null;
            }
        }

        public int AuthenticateUserPAN(string dbName, string panno, bool isECR, string ipAddress, string Token)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[6];           

                prmArray[0] = new SqlParameter("@panno", SqlDbType.VarChar, 30, "panno");
                prmArray[0].Value = panno;
                prmArray[0].Direction = ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@groupID", System.Data.SqlDbType.Int, 0, "groupID");
                prmArray[1].Direction = ParameterDirection.Output;

                prmArray[2] = new SqlParameter("@isECR", System.Data.SqlDbType.Bit);
                prmArray[2].Value = isECR;
                prmArray[2].Direction = System.Data.ParameterDirection.Input;

                prmArray[3] = new SqlParameter("@LoginType", System.Data.SqlDbType.VarChar, 1);
                prmArray[3].Value = "W";

                prmArray[4] = new SqlParameter("@IPAddress", System.Data.SqlDbType.VarChar, 15);
                prmArray[4].Value = ipAddress;

                prmArray[5] = new SqlParameter("@Token", System.Data.SqlDbType.VarChar, 1000);
                prmArray[5].Value = Token;

                //Execute the stored procedure(s).

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEValidatePANLogin";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                // Index 1 must match where @groupID was placed above. Reordering the array without
                // changing this read would return another parameter's value.
                if (prmArray[1].Value == DBNull.Value)
                    return -1;
                else
                    return Convert.ToInt32(prmArray[1].Value);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                prmArray = null;
            }
        }

        /// <summary>
        /// Runs spInvestorLogin for a panno and returns its first result table only when that table
        /// has at least one row. An empty result comes back as null, so callers test for null
        /// rather than for zero rows.
        /// </summary>
        public System.Data.DataTable GetUserDetails(string dbName,string panno ,string ipAddress)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[1];

                prmArray[0] = new SqlParameter("@panno", SqlDbType.VarChar, 30, "panno");
                prmArray[0].Value = panno;
                prmArray[0].Direction = ParameterDirection.Input;


                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spInvestorLogin";

                DataTable dtUserInfo = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, prmArray).Tables[0];

                if (dtUserInfo != null && dtUserInfo.Rows.Count > 0)
                {
                    return dtUserInfo;
                }
                else
                    return null;
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                prmArray = null;
            }
        }

        public bool HandleLogout(string sessionID)
        {

            return false;
        }
        #endregion Methods related to the Login.aspx(Page)

        #region Forgot Password
        /// <summary>
        /// Forgot Password is fetched.
        /// </summary>
        /// <returns>Password</returns>
        public DataRow GetForgotPassword(string dbName, string logiID)
        {
            try
            {
                // Unlike the other methods, this one builds command text instead of a parameter
                // array. The login ID is wrapped in single quotes with each embedded quote
                // doubled, and a null ID becomes an empty string. Example: ab'c is sent as
                // 'ab''c'.
                string strCommand = dbName + "." + DBSettings.DBObjectOwner + ".spWEPasswordGet '" + (logiID ?? string.Empty).Replace("'", "''") + "'";

                DataTable dtPassword = dataLibrary.GetDataTable(strCommand);
                if (dtPassword != null && dtPassword.Rows.Count > 0)
                {
                    // Only the first row is returned. Further rows are ignored, and no rows gives
                    // null.
                    return dtPassword.Rows[0];
                }
                else
                    return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Return Name of the Image file present in Image  folder
        /// </summary>
        public DataRow GetImageFileName(string dbName)
        {
            try
            {
                string strCommand = dbName + "." + DBSettings.DBObjectOwner + ".spWEForgPassImagMappGet";
                // Here the procedure name alone is passed with CommandType.StoredProcedure,
                // because no arguments go with it. The first row is returned, or null when there
                // is none.
                DataTable dtImageFile = dataLibrary.GetDataTable(strCommand, CommandType.StoredProcedure);
                if (dtImageFile != null && dtImageFile.Rows.Count != 0)
                {
                    return dtImageFile.Rows[0];
                }
                else
                    return null;
            }
            catch
            {
                throw;
            }
        }
        #endregion
       
        #region Change Password

        public bool ValidatePassword(string dbName, string password, int grouID)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[3];

                prmArray[0] = new SqlParameter("@password", System.Data.SqlDbType.VarChar, 75);
                prmArray[0].Value = password;
                prmArray[0].Direction = System.Data.ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@groupID", System.Data.SqlDbType.Int, 0);
                prmArray[1].Value = grouID;
                prmArray[1].Direction = System.Data.ParameterDirection.Input;

                prmArray[2] = new SqlParameter("@LogiName", System.Data.SqlDbType.VarChar, 30);
                prmArray[2].Direction = System.Data.ParameterDirection.Output;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEValidatePassword";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                if (prmArray[2].Value == System.DBNull.Value)
                    return false;
                else
                    return true;
            }
            catch
            {
                throw;
            }
        }

        public bool UpdateChangePassword(string dbName, string password, int grouID)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[2];

                prmArray[0] = new SqlParameter("@groupID", System.Data.SqlDbType.Int, 0);
                prmArray[0].Value = grouID;
                prmArray[0].Direction = System.Data.ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@password", System.Data.SqlDbType.VarChar, 75);
                prmArray[1].Value = password;
                prmArray[1].Direction = System.Data.ParameterDirection.Input;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEChangePwdUpdate";

                // Every return from ExecuteNonQuery except -1 counts as success, so zero affected
                // rows still yields true. Errors raised as exceptions propagate rather than
                // turning into false.
                int success = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                if (success != -1)
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Login Change

        public string UpdateLoginChange(string dbName, string oldLogin, string newLogin, int grouID)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[4];

                prmArray[0] = new SqlParameter("@grouID", System.Data.SqlDbType.Int, 0);
                prmArray[0].Value = grouID;
                prmArray[0].Direction = System.Data.ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@oldLogin", System.Data.SqlDbType.VarChar, 30);
                prmArray[1].Value = oldLogin;
                prmArray[1].Direction = System.Data.ParameterDirection.Input;

                prmArray[2] = new SqlParameter("@newLogin", System.Data.SqlDbType.VarChar, 30);
                prmArray[2].Value = newLogin;
                prmArray[2].Direction = System.Data.ParameterDirection.Input;

                prmArray[3] = new SqlParameter("@message", System.Data.SqlDbType.VarChar, 75);
                prmArray[3].Direction = System.Data.ParameterDirection.Output;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWELoginChangeUpdate";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                string message = "";
                if (prmArray[3].Value != System.DBNull.Value)
                    message = (string)prmArray[3].Value;
                return message;
            }
            catch
            {
                throw;
            }
        }

        public string GetLoginName(string dbName, int grouID)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[2];

                prmArray[0] = new SqlParameter("@grouID", System.Data.SqlDbType.Int, 0);
                prmArray[0].Value = grouID;
                prmArray[0].Direction = System.Data.ParameterDirection.Input;

                prmArray[1] = new SqlParameter("@loginName", System.Data.SqlDbType.VarChar, 30);
                prmArray[1].Direction = System.Data.ParameterDirection.Output;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWELoginNameGet";

                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, prmArray);
                string loginName = "";
                if (prmArray[1].Value != System.DBNull.Value)
                    loginName = (string)prmArray[1].Value;
                return loginName;
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region ECR

        /// <summary>
        /// To vaidate token passed from ECR
        /// </summary>
        public DataSet ValidateToken(string dbName,string Token)
        {
            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[1];

                prmArray[0] = new SqlParameter("@Token", System.Data.SqlDbType.VarChar, 1000);
                prmArray[0].Value = Token;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEValidateTokenLogin";

                // Unlike GetUserDetails, the whole DataSet is returned, giving callers every
                // result table. Null comes back only when there are no tables; a set whose tables
                // are empty is still returned.
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, prmArray);

                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds;
                }
                else
                    return null;
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                prmArray = null;
            }

        }

        #endregion

        /// <summary>
        /// Fetches SpGetLogiLog results for a group. With no dbName argument, the database is
        /// always the one DBSettings.AppDBName gives for dataLibrary.DBInUse.
        /// </summary>
        public System.Data.DataSet LastLoginDetails(int GroupID)
        {

            IDbDataParameter[] prmArray = null;
            try
            {
                prmArray = new IDbDataParameter[1];

               
                prmArray[0] = new System.Data.SqlClient.SqlParameter( "@Grouid",System.Data.SqlDbType.Int);
                prmArray[0].Value = GroupID;

                string spName = DBSettings.AppDBName(this.dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".SpGetLogiLog";               


                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, prmArray);

                // As in ValidateToken, null means no tables came back at all; tables without rows
                // are still returned to the caller.
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds;
                }
                else
                    return null;
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                prmArray = null;
            }
        }
    }
}
