/*
 * Data access for a distributor's web pages, looked up by domain or subdomain and by group ID.
 * Most public methods build an array of SqlParameter objects and join a database name,
 * DBSettings.DBObjectOwner and a procedure name into a three-part stored procedure name. They run
 * it through the DataLib in the dataLibrary field and return a DataTable, DataRow, string, int or
 * bool, reading output parameters after ExecuteNonQuery returns. The database name comes from the
 * caller in most methods, from DataLib.DBInUse for the distributor, document and subdomain
 * lookups, and from DBSettings.SysWebDBName for the admin login calls. GetDistributorDetails is
 * the only method that changes shared state: it closes dataLibrary and replaces it with a DataLib
 * for the distributor's own database key, and every later call on the same instance then uses that
 * connection.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Implements ICommonLibDAL over one DataLib; the methods share it, and GetDistributorDetails
    /// can swap it out part way through an instance's life.
    /// </summary>
    public class CommonLib : ICommonLibDAL
    {
        #region Private Members
        /// <summary>
        /// Connection helper that every query method uses. It is set by the constructor, and
        /// GetDistributorDetails closes and reassigns it, so callers holding this object may find
        /// it pointing at a different database afterwards.
        /// </summary>
        private DataLib dataLibrary = null;
        #endregion
        /// <summary>
        /// Stores the given DataLib as is, with no null check. A null here surfaces only when a
        /// query method first uses dataLibrary. The try/catch rethrows unchanged.
        /// </summary>
        public CommonLib(DataLib datalib)
        {
            try
            {
                dataLibrary = datalib;
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Get the image path of a subdomain (not available, always null)
        /// </summary>
        /// <param name="subDomain"></param>
        /// <returns></returns>
        public string GetSubDomainImagePath(string subDomain)
        {
            // Returns null for every input and does no database work.
            return null;
        }

        /// <summary>
        /// Builds a fresh DataLib for a database key, using the config file path from the
        /// ConfigFilePath app setting. GetDistributorDetails calls it when it switches to the
        /// distributor's database.
        /// </summary>
        private DataLib GetDataLibrary(string dbKey)
        {
            DataLib dataLibrary = null;
            string strConfigFile = null;
            try
            {
                // A missing setting gives a null string here, and that null is passed on to the
                // DataLib constructor as is.
                strConfigFile = Convert.ToString(ConfigurationManager.AppSettings["ConfigFilePath"]);
                dataLibrary = new DataLib(dbKey, strConfigFile);

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
            }
            return dataLibrary;
        }




        /// <summary>
        /// Get the Customer Details for the Distributor
        /// </summary>
        /// <param name="subdomain"></param>
        /// <returns></returns>
        public DataTable GetDistributorDetails(string subdomain)
        {

            // Looks up the distributor row by full domain name and decrypts its customer database
            // name. It then switches dataLibrary to that customer's key, reads the letterhead rows
            // there, and copies letterhead fields into seven new columns on the first distributor
            // row before returning the distributor table.
            IDbDataParameter[] parameters = null;
            DataSet ds = new DataSet("Distributor");
            DataTable dt = null;
            Security objSecurity = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@FullDomainName", SqlDbType.VarChar, 50, "FullDomainName");

                parameters[0].Value = subdomain;

                string[] Splitted;
                // The procedure name uses the database dataLibrary has in use at entry, before any
                // switch made further down.
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDistributorGetRow";

                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                // No matching row returns null rather than an empty table, so callers must test
                // for null.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    // Decrypts CustomerDatabase in place on every returned row, passing that row's
                    // EmaiID value along with the stored value. Only row 0 is read from here on.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        objSecurity = new Security();
                        dr["CustomerDatabase"] = objSecurity.Decrypt256(dr["EmaiID"].ToString(), dr["CustomerDatabase"].ToString());
                    }

                    // A non-empty decrypted name triggers the switch. If it is empty, the old
                    // DataLib stays and the letterhead call below runs with an empty database
                    // prefix.
                    if (Convert.ToString(ds.Tables[0].Rows[0]["CustomerDatabase"]) != "")
                    {
                        // The old DataLib is closed before the field is replaced, and the new one
                        // is built from row 0's dbkey column. From here on this instance queries
                        // that key's database, including in GetDocumentsList and
                        // GetDistributorSubDomain.
                        dataLibrary.Close();
                        dataLibrary = null;
                        dataLibrary = GetDataLibrary(Convert.ToString(ds.Tables[0].Rows[0]["dbkey"]));


                    }



                    // Reads letterhead rows from the decrypted database name through the DataLib
                    // that is now current. The loop below reads dt.Rows directly.
                    dt = GetDistributorContactDetails(dataLibrary, Convert.ToString(ds.Tables[0].Rows[0]["CustomerDatabase"]));
                    foreach (DataRow dr in dt.Rows)
                    {
                        objSecurity = new Security();
                        // A non-empty CustomerName holds an encrypted, '~'-separated value. An
                        // empty one is replaced with the distributor row's own CustomerName.
                        if (dr["CustomerName"].ToString() != "")
                        {
                            // Decrypts with a fixed key literal, splits on '~' and keeps the third
                            // part. For example, a decrypted value "a~b~Name" gives "Name". A
                            // value with fewer than three parts throws IndexOutOfRangeException.
                            Splitted = objSecurity.Decrypt256("DECRYPTION_KEY_PLACEHOLDER", dr["CustomerName"].ToString()).Split('~');
                            dr["CustomerName"] = Splitted[2];
                        }
                        else
                            dr["CustomerName"] = ds.Tables[0].Rows[0]["CustomerName"];
                    }






                    // Adds seven string columns to the distributor table. Existing rows start with
                    // DBNull in them, and they stay DBNull unless filled from the letterhead row
                    // below.
                    ds.Tables[0].Columns.Add("ReportHeading", typeof(System.String));
                    ds.Tables[0].Columns.Add("SubHeading", typeof(System.String));
                    ds.Tables[0].Columns.Add("Address1", typeof(System.String));
                    ds.Tables[0].Columns.Add("Address2", typeof(System.String));
                    ds.Tables[0].Columns.Add("Telephone", typeof(System.String));
                    ds.Tables[0].Columns.Add("WebAddress", typeof(System.String));
                    ds.Tables[0].Columns.Add("IFAMobileNo", typeof(System.String));

                    // Only the first letterhead row is used. Each field is copied only when it is
                    // not DBNull, so a DBNull source leaves its target column DBNull.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Mapping: LHSubHead to SubHeading, LHLine1 to Address1, LHLine2 to
                        // Address2, LHLine3 to IFAMobileNo, LHLine6 to Telephone, LHLine4 to
                        // WebAddress, and the processed CustomerName to ReportHeading. Only
                        // distributor row 0 receives values.
                        object objValue = dt.Rows[0]["LHSubHead"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["SubHeading"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["LHLine1"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["Address1"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["LHLine2"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["Address2"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["LHLine3"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["IFAMobileNo"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["LHLine6"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["Telephone"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["LHLine4"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["WebAddress"] = Convert.ToString(objValue);
                        }
                        objValue = dt.Rows[0]["CustomerName"];
                        if (!(objValue == System.DBNull.Value))
                        {
                            ds.Tables[0].Rows[0]["ReportHeading"] = Convert.ToString(objValue);
                        }
                    }
                    // Returns the table object itself. Setting ds to null in finally only drops
                    // the local reference, so the returned table, with its added columns, remains
                    // usable.
                    return ds.Tables[0];
                }

            }
            catch (SqlException sql)
            {
                throw sql;
            }
            finally
            {
                parameters = null;
                ds = null;
                dt = null;
            }
        }

        /// <summary>
        /// Runs spLetterHeadGet with no parameters in the named database, using the DataLib passed
        /// in rather than the field directly, and passes ContactDetails as the third argument.
        /// </summary>
        private DataTable GetDistributorContactDetails(DataLib dataLib, string dbName)
        {
            return dataLib.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spLetterHeadGet", CommandType.StoredProcedure, "ContactDetails");
        }

        /// <summary>
        /// Get the Group Name
        /// </summary>
        /// <param name="grouID"></param>
        /// <returns></returns>
        public string GetGroupName(string dbName, int grouID)
        {

            // Sends the group ID and reads @groupName back as an output parameter of up to 60
            // characters after ExecuteNonQuery. The size is needed because a variable-length
            // output parameter has no value to take its length from.
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@groupID", SqlDbType.Int, 0);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = grouID;

                parameters[1] = new SqlParameter("@groupName", SqlDbType.VarChar, 60);
                parameters[1].Direction = ParameterDirection.Output;


                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEGroupNameGet";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                // A DBNull output, for example for an unknown group, becomes an empty string
                // rather than null.
                if (parameters[1].Value == DBNull.Value)
                    return "";
                else
                    return Convert.ToString(parameters[1].Value);

            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }

        }

        /// <summary>
        /// Get acttive schemes of a group
        /// </summary>
        /// <param name="grouID"></param>
        /// <returns></returns>
        public DataTable GetGroupDetails(string dbName, int grouID)
        {

            // Returns the first result table of spWEGroupDetailsGet for the group in the caller's
            // database. A result with no tables throws on the Tables[0] access.
            IDbDataParameter[] parameters = null;
            DataSet dsGroupDetails = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@groupID", SqlDbType.Int, 0);
                parameters[0].Value = grouID;


                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEGroupDetailsGet";
                dsGroupDetails = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);

                return dsGroupDetails.Tables[0];
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }



        }

        /// <summary>
        /// Get the NAV Date
        /// </summary>
        /// <returns></returns>
        public string GetLastNAVDate(string dbName)
        {

            try
            {
                string strNAVDt;
                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spLastNAVDateGet";
                // Takes the first value returned by ExecuteScalar, converts it with
                // Convert.ToDateTime and formats it through DateLibrary with the dd/MM/yyyy
                // pattern. A null scalar becomes DateTime.MinValue, while DBNull throws
                // InvalidCastException.
                strNAVDt = DateLibrary.ConvertDateToString(Convert.ToDateTime(dataLibrary.ExecuteScalar(CommandType.StoredProcedure, spName)), "dd/MM/yyyy");
                return strNAVDt;
            }
            catch
            {
                throw;
            }


        }
        /// <summary>
        /// Get NAV Ticker Data
        /// </summary>
        /// <returns></returns>
        public DataTable GetNAVTickerData(string dbName, int grouID)
        {
            // Returns the first result table of ticker rows for one group from the caller's
            // database.
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@GroupID", SqlDbType.Int, 0);
                parameters[0].Value = grouID;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEGetNavTickerData ";
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                return ds.Tables[0];
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        ///  Get the date and time the data was last updated on
        /// </summary>
        /// <returns></returns>
        public string GetDataLastUpdatedOn(string dbName)
        {
            // Starting empty means that a null table, no rows, or a DBNull UploToTime all return
            // an empty string.
            string lastUpDt = "";
            try
            {
                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEDataLastUpdaOnGet";
                DataTable dt = dataLibrary.GetDataTable(spName);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Formats with a 12-hour clock (hh) plus the AM/PM designator (tt), taken from
                    // the current culture.
                    lastUpDt = dt.Rows[0]["UploToTime"] == DBNull.Value ? "" : Convert.ToDateTime(dt.Rows[0]["UploToTime"]).ToString("dd/MM/yyyy hh:mm:ss tt");
                }
                return lastUpDt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Get DefaultView
        /// </summary>
        /// <param name="grouID"></param>
        /// <returns></returns>
        public int GetDefaultView(string dbName, int grouID)
        {

            // Sends the group ID and reads @defaView as an output int.
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@grouID", SqlDbType.Int, 0);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = grouID;

                parameters[1] = new SqlParameter("@defaView", SqlDbType.Int, 0);
                parameters[1].Direction = ParameterDirection.Output;


                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEDefaViewGet";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                // When the procedure leaves the output as DBNull, the method returns 6 instead of
                // failing.
                if (parameters[1].Value == DBNull.Value)
                    return 6;
                else
                    return Convert.ToInt32(parameters[1].Value);

            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }


        }
        /// <summary>
        /// update default view
        /// </summary>
        /// <param name="grouID"></param>
        /// <returns></returns>
        public bool UpdateDefaultPage(string dbName, int grouID, int defaView)
        {

            // Writes the chosen default view for a group. It succeeds only when ExecuteNonQuery
            // reports exactly one affected row, so zero or several rows both give false.
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@grouID", SqlDbType.Int, 0);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = grouID;

                parameters[1] = new SqlParameter("@defaView", SqlDbType.Int, 0);
                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = defaView;


                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEDefaViewUpdate";
                int result = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                if (result == 1)
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }



        }

        /// <summary>
        /// check page is selected as default 
        /// </summary>
        /// <param name="grouID"></param>
        /// <returns></returns>
        public bool CheckDefaultPage(string dbName, int grouID, int pageIndex)
        {
            IDbDataParameter[] parameters = null;
            try
            {
                // Sends the page index and group ID, then reads @result as an output int.
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@pageIndex", SqlDbType.Int, 0);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = pageIndex;

                parameters[1] = new SqlParameter("@grouID", SqlDbType.Int, 0);
                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = grouID;

                parameters[2] = new SqlParameter("@result", SqlDbType.Int, 0);
                parameters[2].Direction = ParameterDirection.Output;
                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWECheckDefualtPageGet";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);

                // DBNull gives false. Otherwise Convert.ToBoolean treats any non-zero value as
                // true, so 0 gives false and 1 or 2 gives true.
                if (parameters[2].Value == DBNull.Value)
                    return false;
                else
                    return Convert.ToBoolean(parameters[2].Value);
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }


        }
        /// <summary>
        /// Validate the admin credential
        /// </summary>
        /// <param name="subdomain"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool ValidateAdminLogin(string subdomain, string password)
        {
            IDbDataParameter[] parameters = null;
            try
            {

                // Checks the admin credentials in the DBSettings.SysWebDBName database rather than
                // a caller-supplied one. The subdomain is declared up to 100 characters and the
                // password up to 75.
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@subDomaName", SqlDbType.VarChar, 100);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = subdomain;

                parameters[1] = new SqlParameter("@password", SqlDbType.VarChar, 75);
                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = password;

                parameters[2] = new SqlParameter("@result", SqlDbType.Int, 0);
                parameters[2].Direction = ParameterDirection.Output;
                string spName = DBSettings.SysWebDBName + "." + DBSettings.DBObjectOwner + ".spWEValidateAdminLogin";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                // Unlike CheckDefaultPage, there is no DBNull test here: a DBNull output makes
                // Convert.ToBoolean throw InvalidCastException, and a non-zero int counts as
                // valid.
                if (Convert.ToBoolean(parameters[2].Value))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }




        }
        /// <summary>
        /// Update Header Information
        /// </summary>
        /// <param name="custTele"></param>
        /// <param name="custFax"></param>
        /// <param name="custEmai"></param>
        /// <param name="custWeb"></param>
        /// <param name="custNote"></param>
        /// <param name="custAdd"></param>
        /// <returns></returns>
        public bool UpdateHeaderInfo(string dbName, string custTele, string custFax, string custEmai, string custWeb, string custNote, string custAdd)
        {

            IDbDataParameter[] parameters = null;
            try
            {
                // Six inputs go to spWEHeaderInfoUpdate. custEmai is sent as @custEmail and
                // custAdd as @custAddress, and the address and note are each declared up to 300
                // characters.
                parameters = new IDbDataParameter[6];

                parameters[0] = new SqlParameter("@custTele", SqlDbType.VarChar, 30);
                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = custTele;

                parameters[1] = new SqlParameter("@custFax", SqlDbType.VarChar, 30);
                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = custFax;

                parameters[2] = new SqlParameter("@custEmail", SqlDbType.VarChar, 100);
                parameters[2].Direction = ParameterDirection.Input;
                parameters[2].Value = custEmai;

                parameters[3] = new SqlParameter("@custWeb", SqlDbType.VarChar, 100);
                parameters[3].Direction = ParameterDirection.Input;
                parameters[3].Value = custWeb;

                parameters[4] = new SqlParameter("@custAddress", SqlDbType.VarChar, 300);
                parameters[4].Direction = ParameterDirection.Input;
                parameters[4].Value = custAdd;

                parameters[5] = new SqlParameter("@custNote", SqlDbType.VarChar, 300);
                parameters[5].Direction = ParameterDirection.Input;
                parameters[5].Value = custNote;

                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEHeaderInfoUpdate";
                int result = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);
                // Returns true only when exactly one row is reported as changed.
                if (result == 1)
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }



        }
        /// <summary>
        /// Get Header Information
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public DataTable GetHeaderInfo(string dbName)
        {

            try
            {
                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEHeaderInfoGet";
                DataTable dt = dataLibrary.GetDataTable(spName);
                // A null table and an empty one both return null, so callers only need to test for
                // null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt;
                }
                return null;
            }
            catch
            {
                throw;
            }



        }
        /// <summary>
        /// Get the admin password row for a subdomain and login
        /// </summary>
        /// <param name="subDomain"></param>
        /// <param name="logiID"></param>
        /// <returns></returns>
        public DataRow GetAdminPassword(string subDomain, string logiID)
        {

            IDbDataParameter[] parameters = null;
            try
            {
                // The two VarChar parameters have no declared size, so their length follows the
                // value sent.
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@subDomain", SqlDbType.VarChar);
                parameters[0].Direction = ParameterDirection.Input;
                // A null subDomain or logiID is sent as an empty string, so the query still runs
                // rather than sending DBNull.
                parameters[0].Value = subDomain ?? "";

                parameters[1] = new SqlParameter("@logiID", SqlDbType.VarChar);
                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = logiID ?? "";

                // Runs as a text EXEC command, not as CommandType.StoredProcedure. The
                // placeholders @subDomain and @logiID bind by name to the two parameters above,
                // and the procedure is qualified with SysWebDBName.
                string spName = "EXEC " + Bralerio.Shared.VMGold.DBSettings.SysWebDBName + "." + Bralerio.Shared.VMGold.DBSettings.DBObjectOwner + ".spWEAdminPasswordGet" + " @subDomain, @logiID";
                DataSet ds = dataLibrary.ExecuteDataset(CommandType.Text, spName, parameters);
                // Copes with a null DataSet or one with no tables, returning the first row or
                // null.
                DataTable dt = (ds != null && ds.Tables.Count > 0) ? ds.Tables[0] : null;
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
                return null;
            }
            catch
            {
                throw;
            }
            finally
            {

            }


        }


        /// <summary>
        /// Update Admin Login
        /// </summary>
        /// <param name="subDomain"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool UpdateAdminPassword(string subDomain, string password)
        {

            IDbDataParameter[] parameters = null;
            try
            {
                // Updates the admin password in the SysWebDBName database. The subdomain here is
                // declared up to 50 characters and the password up to 75.
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@subDomain", SqlDbType.VarChar, 50);

                parameters[0].Direction = ParameterDirection.Input;
                parameters[0].Value = subDomain;

                parameters[1] = new SqlParameter("@password", SqlDbType.VarChar, 75);

                parameters[1].Direction = ParameterDirection.Input;
                parameters[1].Value = password;

                string spName = DBSettings.SysWebDBName + "." + DBSettings.DBObjectOwner + ".spWEAdminLoginUpdate";
                int result = dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, parameters);

                // true only for exactly one affected row; no match or several matches give false.
                if (result == 1)
                    return true;
                else
                    return false;

            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }


        }

        /// <summary>
        /// To get the Investors document list
        /// </summary>
        /// <param name="MembID"></param>
        /// <param name="GrouID"></param>
        /// <returns></returns>
        public DataTable GetDocumentsList(int MembID, int GrouID)
        {
            DataSet ds = null;
            IDbDataParameter[] parameters = null;
            string spName = "";


            try
            {
                parameters = new IDbDataParameter[2];

                parameters[0] = new SqlParameter("@MembID", SqlDbType.Int);
                parameters[0].Value = MembID;

                parameters[1] = new SqlParameter("@GrouID", SqlDbType.Int);
                parameters[1].Value = GrouID;

                // Uses the database dataLibrary currently has in use. That may be a customer
                // database if GetDistributorDetails ran earlier on this instance.
                spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spInvestorLoginGetDocuList";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);

                // Returns the first table of documents for one member and group, and throws if the
                // result has no tables.
                return ds.Tables[0];

            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// GetSubDomain for Distributor
        /// </summary>
        /// <param name="ifaID"></param>
        /// <returns></returns>
        public string GetDistributorSubDomain(int ifaID)
        {
            IDbDataParameter[] parameters = null;
            string subDomain = "";
            DataSet ds = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int, ifaID);
                parameters[0].Value = ifaID;

                // Reads from the database dataLibrary currently has in use, so the caveat from
                // GetDistributorDetails applies here too.
                string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetDistributorSubDomain";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);
                // No table or no row leaves the empty string. A DBNull SubDomain also becomes
                // empty, because Convert.ToString turns DBNull into an empty string.
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        subDomain = Convert.ToString(ds.Tables[0].Rows[0]["SubDomain"]);
                    }


                }

                return subDomain;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                parameters = null;
                ds = null;
            }
        }

        /// <summary>
        /// Get Support Detail By GroupID
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="grouID"></param>
        /// <param name="ifaid"></param>
        /// <returns></returns>
        public DataTable GetSupportDetailByGroupID(string dbName, int grouID, int ifaid)
        {

            IDbDataParameter[] parameters = null;
            DataSet ds = null;
            try
            {
                // Sends the group and distributor IDs to spWEGetSupportDetailByGroupID in the
                // caller's database.
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@groupID", SqlDbType.Int, 0);
                parameters[0].Value = grouID;
                parameters[1] = new SqlParameter("@ifaid", SqlDbType.Int, 0);
                parameters[1].Value = ifaid;
                string spName = dbName + "." + DBSettings.DBObjectOwner + ".spWEGetSupportDetailByGroupID";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, spName, parameters);

                // Returns the first result table, and throws if the procedure returns no tables.
                return ds.Tables[0];
            }
            catch
            {
                throw;
            }
            finally
            {
                parameters = null;
            }

        }
    }
}
