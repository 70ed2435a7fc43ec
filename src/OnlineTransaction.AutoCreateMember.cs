/*
 * Creates one customer member from an imported row, with every step inside a single database
 * transaction. AutoCreateMember first runs an existence check, then picks the member's group in
 * one of three ways: it creates a group through CreateNewGroup, finds one by the row's group code,
 * or gives up by rolling back and returning null. Short names for existing groups go through
 * GetGroupMemberShortNameUnique. The member is then saved, and a group created in this call gets
 * the member as its head before the commit. The memberLastName field is shared state:
 * AutoCreateMember sets it before CreateNewGroup reads it, so that order must be kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {

        /// <summary>
        /// Method to create new Customer from BSE web upalod feature
        /// </summary>
        /// <param name="nlLogId"></param>
        /// <param name="nlTypeId"></param>
        /// <param name="userID"></param>
        /// <param name="groupID"></param>
        /// <param name="groupCode"></param>
        /// <param name="splitName"></param>
        /// <param name="invokedFrom"></param>
        /// <param name="isGroupHead"></param>
        /// <param name="isUnMap"></param>
        /// <param name="newCustomer"></param>
        /// <returns></returns>
        public Hashtable AutoCreateMember(int nlLogId, int nlTypeId, int userID, int groupID, string groupCode, string[] splitName, int invokedFrom, int isGroupHead, int isUnMap, DataRow newCustomer)
        {
            // One transaction is begun here and passed to every stored procedure call and helper,
            // so the check, group creation, member save and head update all commit or roll back as
            // a unit.
            IDbTransaction sqlTrans = null;
            IDbConnection conn = null;
            IDbDataParameter[] parameters = null;
            Hashtable htValue = null;

            // spName is reused for each of the stored procedure names in turn; each name is built
            // from the application database name and object owner.
            string spName = String.Empty;

            // membID goes out as 0 in the InputOutput @MemberID parameter, and the value read back
            // after the save is taken as the new member's id.
            int membID = 0;
            // Set to true only when CreateNewGroup ran in this call; it decides whether the group
            // head update runs.
            bool isNewGroup = false;
            // Both address ids stay 0 unless CreateNewGroup fills them by ref, so a member added
            // to an existing group is saved with 0 for both.
            int residentialAddID = 0;
            int officeAddID = 0;
            string shortName = String.Empty;

            try
            {
                // The transaction is begun on this connection before any call, and every later
                // command runs under it.
                conn = dataLibrary.GetConnection();
                sqlTrans = conn.BeginTransaction();

                //Checking where this customer exists or not
                spName = DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spIsImportCustomerExistsBSE";

                // Parameters for the existence check: @Message is the only output, and the branch
                // below depends on it being empty.
                parameters = new IDbDataParameter[6];
                parameters[0] = new SqlParameter("@NLLogId", SqlDbType.BigInt);
                parameters[0].Value = nlLogId;
                parameters[1] = new SqlParameter("@NLTypeId", SqlDbType.BigInt);
                parameters[1].Value = nlTypeId;
                parameters[2] = new SqlParameter("@IsUnmap", SqlDbType.Bit);
                parameters[2].Value = isUnMap;
                parameters[3] = new SqlParameter("@Message", SqlDbType.VarChar, 200);
                parameters[3].Direction = ParameterDirection.Output;
                parameters[4] = new SqlParameter("@PANNumb", SqlDbType.VarChar, 25);
                parameters[4].Value = newCustomer["PAN"];
                parameters[5] = new SqlParameter("@Status", SqlDbType.VarChar, 15);
                parameters[5].Value = newCustomer["Taxstatus"];
                dataLibrary.ExecuteNonQuery(sqlTrans, CommandType.StoredProcedure, spName, parameters);

                // An empty @Message decides between the first two branches. Convert.ToString turns
                // null and DBNull into "", so an unset message also counts as empty. Blank
                // GrouCode means use the caller's groupID or create a group. A non-blank GrouCode
                // means look the group up. Any non-empty message falls to the last branch.
                if (Convert.ToString(parameters[3].Value) == "" && newCustomer["GrouCode"].ToString().Trim() == "")
                {
                    // Must be set before CreateNewGroup, which reads memberLastName to decide the
                    // IsCorp flag. splitName is read at indexes 0 to 3, so it needs at least four
                    // entries.
                    memberLastName = splitName[2].Trim();
                    if (groupID == 0)
                    {
                        // A groupID of 0 from the caller means a new group is needed; the group's
                        // name is splitName[3], and the address ids come back by ref for the
                        // member save.
                        groupID = CreateNewGroup(groupCode, splitName[3], userID, sqlTrans, nlLogId, nlTypeId, ref residentialAddID, ref officeAddID);
                        // CreateNewGroup returns 0 when the save procedure gave no id back; the
                        // work is rolled back and the caller gets null instead of an exception.
                        if (groupID == 0)
                        {
                            sqlTrans.Rollback();
                            return null;
                        }

                        isNewGroup = true;
                        // For a group created in this call the short name is taken from
                        // splitName[3] as is, without the uniqueness lookup.
                        shortName = splitName[3].ToString();
                    }
                    else
                    {
                        // Existing group: the candidate short name is checked against the group's
                        // members, with member id 0 since the member does not exist yet.
                        shortName = GetGroupMemberShortNameUnique(sqlTrans, groupID, 0, splitName[3].ToString());
                    }
                }
                else if (Convert.ToString(parameters[3].Value) == "" && newCustomer["GrouCode"].ToString().Trim() != "")
                {
                    memberLastName = splitName[2].Trim();

                    //Checking whether the group code how is assigned from the aggregator is exists or not. if yes replacing the shortName property and groupid property of the customer

                    DataTable dt = GetGrouIDbyGrouCode_New(sqlTrans, newCustomer["GrouCode"].ToString().Trim());
                    if (dt.Rows.Count > 0)
                    {
                        groupID = Convert.ToInt32(dt.Rows[0]["LookUpID"]);
                        shortName = GetGroupMemberShortNameUnique(sqlTrans, groupID, 0, splitName[3].ToString());
                    }
                    else
                    {
                        // An unknown group code rolls back and returns null, so no member is
                        // created without a matching group.
                        sqlTrans.Rollback();
                        return null;
                    }
                }

                else
                {
                    // A non-empty @Message from the existence check ends here: nothing is saved
                    // and the caller receives null.
                    sqlTrans.Rollback();
                    return null;
                }

                spName = DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spBSEAutoCreateCustomerSave";

                // Each of the 75 slots is filled by fixed index below; adding a parameter means
                // growing this array and giving it a free index.
                parameters = new IDbDataParameter[75];
                parameters[0] = new SqlParameter("@NLLogID", SqlDbType.Int);
                parameters[0].Value = nlLogId;
                parameters[1] = new SqlParameter("@GroupID", SqlDbType.Int);
                parameters[1].Value = groupID;
                parameters[2] = new SqlParameter("@FirstName", SqlDbType.VarChar, 25);
                parameters[2].Value = splitName[0];
                parameters[3] = new SqlParameter("@MiddleName", SqlDbType.VarChar, 25);
                parameters[3].Value = splitName[1];
                parameters[4] = new SqlParameter("@LastName", SqlDbType.VarChar, 25);
                parameters[4].Value = splitName[2];

                // The short name is sent as VarChar 21, whatever length
                // GetGroupMemberShortNameUnique produced.
                parameters[5] = new SqlParameter("@ShortName", SqlDbType.VarChar, 21);
                parameters[5].Value = shortName;

                parameters[6] = new SqlParameter("@ResiAddrID", SqlDbType.Int);
                parameters[6].Value = residentialAddID;
                parameters[7] = new SqlParameter("@OffiAddrID", SqlDbType.Int);
                parameters[7].Value = officeAddID;
                parameters[8] = new SqlParameter("@userID", SqlDbType.Int);
                parameters[8].Value = userID;
                parameters[9] = new SqlParameter("@InvokedFrom", SqlDbType.Int);
                parameters[9].Value = invokedFrom;
                parameters[10] = new SqlParameter("@MemberID", SqlDbType.Int);
                // InputOutput, so the procedure both receives the starting 0 and returns the new
                // member id in this parameter.
                parameters[10].Direction = ParameterDirection.InputOutput;
                parameters[10].Value = membID;
                parameters[11] = new SqlParameter("@NLTypeID", SqlDbType.Int);
                parameters[11].Value = nlTypeId;
                parameters[12] = new SqlParameter("@IsGroupHead", SqlDbType.Int);
                parameters[12].Value = isGroupHead;
                parameters[13] = new SqlParameter("@DOB", SqlDbType.SmallDateTime);

                // A DBNull DOB is sent as SQL NULL; any other value is converted with
                // Convert.ToDateTime, which throws on text it cannot parse and so sends control to
                // the rollback in the catch.
                if (newCustomer["DOB"] != DBNull.Value && newCustomer["DOB"] != "")
                {
                    parameters[13].Value = Convert.ToDateTime(newCustomer["DOB"]);
                }
                else
                {
                    parameters[13].Value = DBNull.Value;
                }

                // Convert.ToString turns a DBNull cell into "", so these columns reach the
                // procedure as empty strings, not NULL, unlike DOB and TaxStatus.
                parameters[14] = new SqlParameter("@Mobile", SqlDbType.VarChar, 50);
                parameters[14].Value = Convert.ToString(newCustomer["MobiNumb"]);
                parameters[15] = new SqlParameter("@PAN", SqlDbType.VarChar, 50);
                parameters[15].Value = Convert.ToString(newCustomer["PAN"]);
                parameters[16] = new SqlParameter("@EMAIL", SqlDbType.VarChar, 255);
                parameters[16].Value = Convert.ToString(newCustomer["Email"]);

                parameters[17] = new SqlParameter("@ResiAddress1", SqlDbType.VarChar, 50);
                parameters[17].Value = Convert.ToString(newCustomer["Residential 1"]);
                parameters[18] = new SqlParameter("@ResiAddress2", SqlDbType.VarChar, 50);
                parameters[18].Value = Convert.ToString(newCustomer["Residential 2"]);
                parameters[19] = new SqlParameter("@ResiAddress3", SqlDbType.VarChar, 50);
                parameters[19].Value = Convert.ToString(newCustomer["Residential 3"]);
                parameters[20] = new SqlParameter("@ResiCity", SqlDbType.VarChar, 25);
                parameters[20].Value = Convert.ToString(newCustomer["Residential City"]);
                parameters[21] = new SqlParameter("@ResiPinCode", SqlDbType.VarChar, 15);
                parameters[21].Value = Convert.ToString(newCustomer["Residential Pin"]);
                parameters[22] = new SqlParameter("@ResiSTATE", SqlDbType.VarChar, 40);
                parameters[22].Value = Convert.ToString(newCustomer["Residential State"]);

                parameters[23] = new SqlParameter("@bankName1", SqlDbType.VarChar, 50);
                parameters[23].Value = Convert.ToString(newCustomer["Bank 1 Name"]);
                parameters[24] = new SqlParameter("@bankBran1", SqlDbType.VarChar, 30);
                parameters[24].Value = Convert.ToString(newCustomer["Bank 1 Branch"]);
                parameters[25] = new SqlParameter("@City1", SqlDbType.VarChar, 40);
                parameters[25].Value = Convert.ToString(newCustomer["Bank 1 City"]);
                parameters[26] = new SqlParameter("@bankAccoType1", SqlDbType.VarChar, 5);
                parameters[26].Value = Convert.ToString(newCustomer["Bank 1 Account Type"]);
                parameters[27] = new SqlParameter("@bankAccoNumb1", SqlDbType.VarChar, 20);
                parameters[27].Value = Convert.ToString(newCustomer["Bank 1 Account No"]);
                parameters[28] = new SqlParameter("@MICRNumb1", SqlDbType.VarChar, 10);
                parameters[28].Value = Convert.ToString(newCustomer["Bank 1 MICR"]);
                parameters[29] = new SqlParameter("@IFSCCode1", SqlDbType.VarChar, 50);
                parameters[29].Value = Convert.ToString(newCustomer["Bank 1 IFSC"]);

                // The KYC cell is passed as a string into a Bit parameter; the conversion to a bit
                // happens when the command runs.
                parameters[30] = new SqlParameter("@KYC", SqlDbType.Bit);
                parameters[30].Value = Convert.ToString(newCustomer["KYC"]);
                parameters[31] = new SqlParameter("@KYCAddress1", SqlDbType.VarChar, 40);
                parameters[31].Value = Convert.ToString(newCustomer["KYC Address 1"]);
                parameters[32] = new SqlParameter("@KYCAddress2", SqlDbType.VarChar, 40);
                parameters[32].Value = Convert.ToString(newCustomer["KYC Address 2"]);
                parameters[33] = new SqlParameter("@KYCAddress3", SqlDbType.VarChar, 40);
                parameters[33].Value = Convert.ToString(newCustomer["KYC Address 3"]);
                parameters[34] = new SqlParameter("@KYCCity", SqlDbType.VarChar, 25);
                parameters[34].Value = Convert.ToString(newCustomer["KYC City"]);
                parameters[35] = new SqlParameter("@KYCPinCode", SqlDbType.VarChar, 15);
                parameters[35].Value = Convert.ToString(newCustomer["KYC Pin"]);
                parameters[36] = new SqlParameter("@KYCSTATE", SqlDbType.VarChar, 40);
                parameters[36].Value = Convert.ToString(newCustomer["KYC State"]);

                parameters[37] = new SqlParameter("@OffiAddress1", SqlDbType.VarChar, 40);
                parameters[37].Value = Convert.ToString(newCustomer["Office 1"]);
                parameters[38] = new SqlParameter("@OffiAddress2", SqlDbType.VarChar, 40);
                parameters[38].Value = Convert.ToString(newCustomer["Office 2"]);
                parameters[39] = new SqlParameter("@OffiAddress3", SqlDbType.VarChar, 40);
                parameters[39].Value = Convert.ToString(newCustomer["Office 3"]);
                parameters[40] = new SqlParameter("@OffiCity", SqlDbType.VarChar, 25);
                parameters[40].Value = Convert.ToString(newCustomer["Office City"]);
                parameters[41] = new SqlParameter("@OffiPinCode", SqlDbType.VarChar, 15);
                parameters[41].Value = Convert.ToString(newCustomer["Office Pin"]);
                parameters[42] = new SqlParameter("@OffiSTATE", SqlDbType.VarChar, 40);
                parameters[42].Value = Convert.ToString(newCustomer["Office State"]);

                parameters[43] = new SqlParameter("@Gender", SqlDbType.VarChar, 2);
                parameters[43].Value = Convert.ToString(newCustomer["Gender"]);

                // The raw GrouCode cell is sent as the row holds it, not trimmed like the copy
                // used for the lookup above.
                parameters[44] = new SqlParameter("@GrouCode", SqlDbType.VarChar, 10);
                parameters[44].Value = Convert.ToString(newCustomer["GrouCode"]);

                // Banks 2 to 5 repeat the same seven fields and sizes as bank 1, each block on its
                // own run of seven indexes.
                parameters[45] = new SqlParameter("@bankName2", SqlDbType.VarChar, 50);
                parameters[45].Value = Convert.ToString(newCustomer["Bank 2 Name"]);
                parameters[46] = new SqlParameter("@bankBran2", SqlDbType.VarChar, 30);
                parameters[46].Value = Convert.ToString(newCustomer["Bank 2 Branch"]);
                parameters[47] = new SqlParameter("@City2", SqlDbType.VarChar, 40);
                parameters[47].Value = Convert.ToString(newCustomer["Bank 2 City"]);
                parameters[48] = new SqlParameter("@bankAccoType2", SqlDbType.VarChar, 5);
                parameters[48].Value = Convert.ToString(newCustomer["Bank 2 Account Type"]);
                parameters[49] = new SqlParameter("@bankAccoNumb2", SqlDbType.VarChar, 20);
                parameters[49].Value = Convert.ToString(newCustomer["Bank 2 Account No"]);
                parameters[50] = new SqlParameter("@MICRNumb2", SqlDbType.VarChar, 10);
                parameters[50].Value = Convert.ToString(newCustomer["Bank 2 MICR"]);
                parameters[51] = new SqlParameter("@IFSCCode2", SqlDbType.VarChar, 50);
                parameters[51].Value = Convert.ToString(newCustomer["Bank 2 IFSC"]);

                parameters[52] = new SqlParameter("@bankName3", SqlDbType.VarChar, 50);
                parameters[52].Value = Convert.ToString(newCustomer["Bank 3 Name"]);
                parameters[53] = new SqlParameter("@bankBran3", SqlDbType.VarChar, 30);
                parameters[53].Value = Convert.ToString(newCustomer["Bank 3 Branch"]);
                parameters[54] = new SqlParameter("@City3", SqlDbType.VarChar, 40);
                parameters[54].Value = Convert.ToString(newCustomer["Bank 3 City"]);
                parameters[55] = new SqlParameter("@bankAccoType3", SqlDbType.VarChar, 5);
                parameters[55].Value = Convert.ToString(newCustomer["Bank 3 Account Type"]);
                parameters[56] = new SqlParameter("@bankAccoNumb3", SqlDbType.VarChar, 20);
                parameters[56].Value = Convert.ToString(newCustomer["Bank 3 Account No"]);
                parameters[57] = new SqlParameter("@MICRNumb3", SqlDbType.VarChar, 10);
                parameters[57].Value = Convert.ToString(newCustomer["Bank 3 MICR"]);
                parameters[58] = new SqlParameter("@IFSCCode3", SqlDbType.VarChar, 50);
                parameters[58].Value = Convert.ToString(newCustomer["Bank 3 IFSC"]);

                parameters[59] = new SqlParameter("@bankName4", SqlDbType.VarChar, 50);
                parameters[59].Value = Convert.ToString(newCustomer["Bank 4 Name"]);
                parameters[60] = new SqlParameter("@bankBran4", SqlDbType.VarChar, 30);
                parameters[60].Value = Convert.ToString(newCustomer["Bank 4 Branch"]);
                parameters[61] = new SqlParameter("@City4", SqlDbType.VarChar, 40);
                parameters[61].Value = Convert.ToString(newCustomer["Bank 4 City"]);
                parameters[62] = new SqlParameter("@bankAccoType4", SqlDbType.VarChar, 5);
                parameters[62].Value = Convert.ToString(newCustomer["Bank 4 Account Type"]);
                parameters[63] = new SqlParameter("@bankAccoNumb4", SqlDbType.VarChar, 20);
                parameters[63].Value = Convert.ToString(newCustomer["Bank 4 Account No"]);
                parameters[64] = new SqlParameter("@MICRNumb4", SqlDbType.VarChar, 10);
                parameters[64].Value = Convert.ToString(newCustomer["Bank 4 MICR"]);
                parameters[65] = new SqlParameter("@IFSCCode4", SqlDbType.VarChar, 50);
                parameters[65].Value = Convert.ToString(newCustomer["Bank 4 IFSC"]);

                parameters[66] = new SqlParameter("@bankName5", SqlDbType.VarChar, 50);
                parameters[66].Value = Convert.ToString(newCustomer["Bank 5 Name"]);
                parameters[67] = new SqlParameter("@bankBran5", SqlDbType.VarChar, 30);
                parameters[67].Value = Convert.ToString(newCustomer["Bank 5 Branch"]);
                parameters[68] = new SqlParameter("@City5", SqlDbType.VarChar, 40);
                parameters[68].Value = Convert.ToString(newCustomer["Bank 5 City"]);
                parameters[69] = new SqlParameter("@bankAccoType5", SqlDbType.VarChar, 5);
                parameters[69].Value = Convert.ToString(newCustomer["Bank 5 Account Type"]);
                parameters[70] = new SqlParameter("@bankAccoNumb5", SqlDbType.VarChar, 20);
                parameters[70].Value = Convert.ToString(newCustomer["Bank 5 Account No"]);
                parameters[71] = new SqlParameter("@MICRNumb5", SqlDbType.VarChar, 10);
                parameters[71].Value = Convert.ToString(newCustomer["Bank 5 MICR"]);
                parameters[72] = new SqlParameter("@IFSCCode5", SqlDbType.VarChar, 50);
                parameters[72].Value = Convert.ToString(newCustomer["Bank 5 IFSC"]);

                parameters[73] = new SqlParameter("@GuardPAN", SqlDbType.VarChar, 20);
                parameters[73].Value = Convert.ToString(newCustomer["GuardPAN"]);

                parameters[74] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 100);
                // Unlike most columns, TaxStatus keeps DBNull as SQL NULL instead of becoming an
                // empty string.
                if (!(newCustomer["TaxStatus"] == DBNull.Value))
                {
                    parameters[74].Value = Convert.ToString(newCustomer["TaxStatus"]);
                }
                else
                {
                    parameters[74].Value = DBNull.Value;
                }
                // The member save runs in the same transaction; if it throws, the catch below
                // rolls back the group created earlier in this call too.
                dataLibrary.ExecuteNonQuery(sqlTrans, CommandType.StoredProcedure, spName, parameters);
                // The new member id is read back from @MemberID, and the head update below needs
                // it.
                membID = Convert.ToInt32(parameters[10].Value);

                // The caller reads the result by the keys "GrouID" and "MembID". GrouID is the
                // final groupID, which may be a new group's id or one found by code. MembID holds
                // the raw parameter object, not the converted int.
                htValue = new Hashtable();
                htValue.Add("GrouID", groupID);
                htValue.Add("MembID", parameters[10].Value);

                // A group created by this call gets the new member as its head.
                if (isNewGroup)
                {
                    // Runs only for a group created in this call and links the group to membID; an
                    // existing group's head is left as it is.
                    spName = DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spImportGroupHeadUpdate";
                    parameters = new IDbDataParameter[2];
                    parameters[0] = new SqlParameter("@GroupID", SqlDbType.Int);
                    parameters[0].Value = groupID;
                    parameters[1] = new SqlParameter("@MembID", SqlDbType.Int);
                    parameters[1].Value = membID;
                    dataLibrary.ExecuteNonQuery(sqlTrans, CommandType.StoredProcedure, spName, parameters);
                }
                // The commit comes only after the member save and the head update. A new group
                // and its member are stored together or not at all.
                sqlTrans.Commit();
                // Reached only after the commit; every earlier exit returns null after a rollback.
                return htValue;
            }
            catch (SqlException)
            {
                // sqlTrans can still be null if GetConnection or BeginTransaction threw, and this
                // check stops a NullReferenceException from hiding the first error.
                if (sqlTrans != null)
                {
                    sqlTrans.Rollback();
                }
                // A bare throw keeps the first stack trace for the caller after the rollback.
                throw;
            }
            catch (Exception)
            {
                if (sqlTrans != null)
                {
                    // Any other exception, such as a bad DOB conversion or a missing column in
                    // newCustomer, rolls back the same way before it is rethrown.
                    sqlTrans.Rollback();
                }
                throw;
            }
            finally
            {
                // Clears only the local references; nothing here disposes or closes the
                // connection.
                sqlTrans = null;
                parameters = null;
            }
        }

        /// <summary>
        /// make the short name unique
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="groupID"></param>
        /// <param name="membID"></param>
        /// <param name="shortName"></param>
        /// <returns></returns>
        internal string GetGroupMemberShortNameUnique(IDbTransaction trans, int groupID, int membID, string shortName)
        {
            // Finds a short name that the group does not yet use. It asks a stored procedure
            // whether the candidate is unique; if not, it appends a random number and calls itself
            // again, stopping at the first candidate the procedure accepts.
            string spName = "";
            string shortNameUnique = "";
            IDbDataParameter[] sqlParams = null;
            bool isShortNameUnique = false;
            int randNo = 0;
            Random rand = null;
            try
            {
                // This check is in the common database, while the member save above uses the
                // application database name; both run under the caller's transaction.
                spName = DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spCheckGroupMemberShortNameUnique";

                sqlParams = new IDbDataParameter[4];
                sqlParams[0] = new SqlParameter("@GrouID", SqlDbType.Int);
                sqlParams[0].Value = groupID;
                sqlParams[1] = new SqlParameter("@MembID", SqlDbType.Int);
                // membID is passed along unchanged on each recursive call, so the check always
                // refers to the same member.
                sqlParams[1].Value = membID;
                sqlParams[2] = new SqlParameter("@ShorName", SqlDbType.VarChar, 50);
                sqlParams[2].Value = shortName;
                sqlParams[3] = new SqlParameter("@IsShortNameUnique", SqlDbType.Bit);
                // The only output: the procedure sets this bit to say whether the candidate is
                // free within the group.
                sqlParams[3].Direction = ParameterDirection.Output;

                dataLibrary.ExecuteNonQuery(trans, CommandType.StoredProcedure, spName, sqlParams);

                isShortNameUnique = Convert.ToBoolean(sqlParams[3].Value);
                if (!isShortNameUnique)
                {
                    rand = new Random();
                    // Next(1000, 10000) excludes its upper bound, so the suffix is always four
                    // digits, 1000 to 9999. For example, "RAM" becomes "RAM4821". If that is taken
                    // too, a new suffix is added to the longer name, as in "RAM48213307".
                    randNo = rand.Next(1000, 10000);
                    // The recursion ends only when the procedure reports a candidate unique, and
                    // each step makes the name four characters longer.
                    shortNameUnique = GetGroupMemberShortNameUnique(trans, groupID, membID, shortName + randNo.ToString());
                }
                else
                {
                    // An accepted candidate is returned unchanged, including any suffixes added
                    // further up the recursion.
                    shortNameUnique = shortName;
                }
            }
            catch (SqlException)
            {
                // Exceptions are rethrown unchanged; the rollback is left to the caller that owns
                // the transaction.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                sqlParams = null;
            }
            return shortNameUnique;
        }

        /// <summary>
        /// Method to create new group
        /// </summary>
        /// <param name="newGroupCode"></param>
        /// <param name="groupName"></param>
        /// <param name="userID"></param>
        /// <param name="trans"></param>
        /// <param name="nlLogId"></param>
        /// <param name="nlTypeId"></param>
        /// <param name="resiadd"></param>
        /// <param name="offiadd"></param>
        /// <returns></returns>
        private int CreateNewGroup(string newGroupCode, string groupName, int userID, IDbTransaction trans, int nlLogId, int nlTypeId, ref int resiadd, ref int offiadd)
        {
            // Creates a customer group for the import log entry and returns its id, or 0 when the
            // save gives none back. Before saving, it reads the log entry's address ids, mobile,
            // email and remarks. The two address ids also go back to the caller through the ref
            // parameters.
            int groupID = 0;
            string spName = "";
            IDbDataParameter[] parameters = null;

            int residentialAddID = 0;
            int officeAddID = 0;
            int isCorp = 0;

            string mobile = null;
            string email = null;
            string remRes = "";
            string remOffi = "";

            try
            {
                // Output parameters that load address ids, mobile, email and both remark strings
                // for the import log entry given by nlLogId and nlTypeId.
                IDbDataParameter[] paramsNLCustomerAddrIDGet = null;
                paramsNLCustomerAddrIDGet = new IDbDataParameter[8];
                paramsNLCustomerAddrIDGet[0] = new SqlParameter("@NLLogID", SqlDbType.Int);
                paramsNLCustomerAddrIDGet[0].Direction = ParameterDirection.Input;
                paramsNLCustomerAddrIDGet[0].Value = nlLogId;
                paramsNLCustomerAddrIDGet[1] = new SqlParameter("@ResiAddrID", SqlDbType.Int);
                paramsNLCustomerAddrIDGet[1].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[2] = new SqlParameter("@OffiAddrID", SqlDbType.Int);
                paramsNLCustomerAddrIDGet[2].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[3] = new SqlParameter("@Mobi", SqlDbType.VarChar, 25);
                paramsNLCustomerAddrIDGet[3].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[4] = new SqlParameter("@Emai", SqlDbType.VarChar, 75);
                paramsNLCustomerAddrIDGet[4].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[5] = new SqlParameter("@RemarksResi", SqlDbType.VarChar, 100);
                paramsNLCustomerAddrIDGet[5].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[6] = new SqlParameter("@RemarksOffi", SqlDbType.VarChar, 100);
                paramsNLCustomerAddrIDGet[6].Direction = ParameterDirection.Output;
                paramsNLCustomerAddrIDGet[7] = new SqlParameter("@NLTypeID", SqlDbType.Int);
                paramsNLCustomerAddrIDGet[7].Value = nlTypeId;

                spName = DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spNLCustomerAddrIDGet ";
                dataLibrary.ExecuteNonQuery(trans, CommandType.StoredProcedure, spName, paramsNLCustomerAddrIDGet);

                // Each output value is passed through DBLibrary.IsNull with its target type before
                // conversion, so the values used below come from that helper, not straight from
                // the parameter.
                residentialAddID = Convert.ToInt32(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[1].Value, typeof(int)));
                officeAddID = Convert.ToInt32(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[2].Value, typeof(int)));

                // Copied back by ref so the caller's member save uses the same residential and
                // office address ids as the group.
                resiadd = residentialAddID;
                offiadd = officeAddID;
                mobile = Convert.ToString(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[3].Value, typeof(string)));
                email = Convert.ToString(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[4].Value, typeof(string)));
                remRes = Convert.ToString(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[5].Value, typeof(string)));
                remOffi = Convert.ToString(DBLibrary.IsNull(paramsNLCustomerAddrIDGet[6].Value, typeof(string)));
                // One trailing comma is removed so the join below does not double it. For example,
                // remRes "Flat 2," and remOffi "Desk 5," become "Flat 2" and "Desk 5", which join
                // to "Flat 2,Desk 5".
                if (remRes.EndsWith(","))
                {
                    remRes = remRes.Substring(0, remRes.Length - 1);
                }
                if (remOffi.EndsWith(","))
                {
                    remOffi = remOffi.Substring(0, remOffi.Length - 1);
                }

                // Reads the memberLastName field, which AutoCreateMember sets before calling here.
                // A last name such as "ABC HUF" contains "HUF" in any case, so the group is saved
                // with IsCorp 1.
                if (memberLastName.ToUpper().Contains("HUF"))
                {
                    isCorp = 1;
                }

                spName = DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spCustomerGroupSave";

                parameters = new IDbDataParameter[20];
                // The new group code is sent as VarChar 6, and the group name as VarChar 60 from
                // the caller's splitName[3].
                parameters[0] = new SqlParameter("@GrouCode", SqlDbType.VarChar, 6);
                parameters[0].Value = newGroupCode;
                parameters[1] = new SqlParameter("@GrouName", SqlDbType.VarChar, 60);
                parameters[1].Value = groupName;
                parameters[2] = new SqlParameter("@RefeBy", SqlDbType.VarChar, 50);
                parameters[2].Value = System.DBNull.Value;
                parameters[3] = new SqlParameter("@CateID", SqlDbType.TinyInt);
                // Every group created here gets category 1 and no referrer or rating.
                parameters[3].Value = 1;
                parameters[4] = new SqlParameter("@RatiID", SqlDbType.SmallInt);
                parameters[4].Value = DBNull.Value;
                parameters[5] = new SqlParameter("@IsCorp", SqlDbType.Bit);
                parameters[5].Value = isCorp;
                parameters[6] = new SqlParameter("@ModiBy", SqlDbType.Int);
                parameters[6].Value = userID;
                parameters[7] = new SqlParameter("@ResiAddrId", SqlDbType.Int);
                parameters[7].Value = residentialAddID;
                parameters[8] = new SqlParameter("@OffiAddrID", SqlDbType.Int);
                parameters[8].Value = officeAddID;
                parameters[9] = new SqlParameter("@CommAddrID", SqlDbType.Int);
                // The communication address is the residential one unless its id is 0, and then
                // the office one is used. For example, residential 0 and office 57 give 57, and
                // residential 12 with office 57 gives 12.
                if (residentialAddID == 0)
                {
                    parameters[9].Value = officeAddID;
                }
                else
                {
                    parameters[9].Value = residentialAddID;
                }
                parameters[10] = new SqlParameter("@Mobi1", SqlDbType.VarChar, 25);
                parameters[10].Value = mobile;
                parameters[11] = new SqlParameter("@Mobi2", SqlDbType.VarChar, 25);
                parameters[11].Value = System.DBNull.Value;
                parameters[12] = new SqlParameter("@SendSMSOnMobi1", SqlDbType.Bit, 1);
                // SMS on the first mobile is turned on (1) only when a mobile was returned; an
                // empty string leaves the flag NULL.
                if (mobile == "")
                {
                    parameters[12].Value = System.DBNull.Value;
                }
                else
                {
                    parameters[12].Value = 1;
                }
                parameters[13] = new SqlParameter("@SendSMSOnMobi2", SqlDbType.Bit, 1);
                parameters[13].Value = System.DBNull.Value;
                parameters[14] = new SqlParameter("@EmaiTo", SqlDbType.VarChar, 75);
                parameters[14].Value = email;
                parameters[15] = new SqlParameter("@EmaiCC", SqlDbType.VarChar, 75);
                parameters[15].Value = System.DBNull.Value;
                parameters[16] = new SqlParameter("@Remarks", SqlDbType.VarChar, 100);
                // Remarks are NULL only when both parts are empty. Otherwise they are joined with
                // a comma even if one side is empty: remRes "" and remOffi "Desk 5" give ",Desk
                // 5".
                if (remRes == "" && remOffi == "")
                {
                    parameters[16].Value = System.DBNull.Value;
                }
                else
                {
                    parameters[16].Value = remRes + "," + remOffi;
                }
                parameters[17] = new SqlParameter("@Salutation", SqlDbType.VarChar, 75);
                parameters[17].Value = System.DBNull.Value;
                parameters[18] = new SqlParameter("@ErrorMessage", SqlDbType.VarChar, 200);
                // @ErrorMessage is InputOutput, but its returned value is never read here; success
                // is judged only by @GrouID.
                parameters[18].Direction = ParameterDirection.InputOutput;
                // InputOutput with no input value set; the procedure returns the new group's id in
                // it.
                parameters[19] = new SqlParameter("@GrouID", SqlDbType.Int);
                parameters[19].Direction = ParameterDirection.InputOutput;

                dataLibrary.ExecuteNonQuery(trans, CommandType.StoredProcedure, spName, parameters);

                // A null or empty returned value gives 0. Since Convert.ToString turns DBNull into
                // "", DBNull also gives 0, which AutoCreateMember treats as failure and answers
                // with a rollback and a null result.
                if (parameters[19].Value != null && Convert.ToString(parameters[19].Value).Length > 0)
                {
                    groupID = Convert.ToInt32(parameters[19].Value);
                }
                else
                {
                    groupID = 0;
                }

            }
            catch (SqlException)
            {
                // Rethrown unchanged: any SQL error reaches AutoCreateMember, whose catch rolls
                // back the shared transaction.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return groupID;
        }

    }
}
