/*
 * Moves NSE customer registration, order, mandate, bank and tax-status data between the
 * application and SQL Server stored procedures. Most methods follow one path: read values from
 * their arguments or from the rows of a DataTable passed in through DBParameters, fill a new
 * IDbDataParameter array, build a three-part procedure name from the database in use and the
 * configured object owner, and run it through ExecuteNonQuery or ExecuteDataset on a shared
 * DataLib. That DataLib, set once by the constructor, is the only state the methods share.
 * Row-driven savers make one procedure call per row. SaveNSEOrderDeta saves its master rows before
 * its detail rows so each detail call can carry the order ID that the master call wrote back.
 */
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Bralerio.Shared.VMGold.Common;
using Bralerio.Shared.VMGold;
using System.Resources;
using System.IO;
using Bralerio.Shared;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Implements IOnlineTransactionNSEDAL as a thin SQL Server layer: each method maps .NET values
    /// or DataRow cells onto named SqlParameters and hands execution and connection handling to the
    /// injected DataLib.
    /// </summary>
    public class OnlineTransactionNSE : IOnlineTransactionNSEDAL
    
    {
        /// <summary>
        /// Shared by every method for both the database name (DBInUse) and command execution; it
        /// stays null until the constructor runs.
        /// </summary>
        private Bralerio.Shared.DataAccess.DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib"></param>
        public OnlineTransactionNSE(Bralerio.Shared.DataAccess.DataLib datalib)
        {
            try
            {
                // The argument is stored without a null check, so a null DataLib first shows up as
                // a NullReferenceException when a method reads DBInUse.
                dataLibrary = datalib;
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace intact; the
                // same pattern appears in most methods below.
                throw;
            }
        }

        /// <summary>
        /// Save the Data from all the Tabs in the NSE_CustRegi Table (from NSE Registration )
        /// </summary>
        /// <param name="parameters"></param>
        public string SaveData(Bralerio.Shared.DBParameters parameters)
        {
            // Sends each row of the "DetailsData" table to spNSECustRegiSave as its own call. It
            // returns the NSECustRegiID that the procedure wrote back for the last row processed.
            IDbDataParameter[] parms = null;
            // Overwritten after every row, so with three rows the value returned is the one
            // written back for the third.
            string paramNSECustRegiID = string.Empty;
            // Stays null until the cast below; a null Value in the "DetailsData" item would make
            // the Rows access throw.
            DataTable dtDetailsData = null;
            try
            {
                // The "DetailsData" item must hold a DataTable; any other type fails the cast, and
                // that failure reaches the caller.
                dtDetailsData = (DataTable)parameters.Item("DetailsData").Value;

                // The rows are processed in table order, and each one gets a new parameter array,
                // so no parameter object or output value carries over from the previous row's
                // call.
                foreach (DataRow row in dtDetailsData.Rows)
                {
                    // The array is sized for indexes 0 to 61; adding a parameter means growing
                    // this size, or the new index throws an out-of-range error.
                    parms = new IDbDataParameter[62];
                    // Cells are assigned raw, without Convert calls, so DBNull cells reach the
                    // procedure as SQL NULL. Every column named here must exist in the table,
                    // because the DataRow indexer throws ArgumentException for an unknown column
                    // name.
                    parms[0] = new SqlParameter("@MembID", SqlDbType.Int);
                    parms[0].Value = row["MembID"];
                    parms[0].Direction = ParameterDirection.Input;

                    parms[1] = new SqlParameter("@SecondMembID", SqlDbType.Int);
                    parms[1].Value = row["SecondMembID"];
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@ThirdMembID", SqlDbType.Int);
                    parms[2].Value = row["ThirdMembID"];
                    parms[2].Direction = ParameterDirection.Input;

                    parms[3] = new SqlParameter("@TaxStatID", SqlDbType.Int);
                    parms[3].Value = row["TaxStatID"];
                    parms[3].Direction = ParameterDirection.Input;

                    // Typed as VarChar(10) even though the name ends in ID, so the row may hold
                    // text here, unlike the Int ID parameters above.
                    parms[4] = new SqlParameter("@HoldPattID", SqlDbType.VarChar, 10);
                    parms[4].Value = row["HoldPattID"];
                    parms[4].Direction = ParameterDirection.Input;

                    parms[5] = new SqlParameter("@FathName", SqlDbType.VarChar, 100);
                    parms[5].Value = row["FathName"];
                    parms[5].Direction = ParameterDirection.Input;

                    parms[6] = new SqlParameter("@MothName", SqlDbType.VarChar, 100);
                    parms[6].Value = row["MothName"];
                    parms[6].Direction = ParameterDirection.Input;

                    parms[7] = new SqlParameter("@GuardName", SqlDbType.VarChar, 100);
                    parms[7].Value = row["GuardName"];
                    parms[7].Direction = ParameterDirection.Input;

                    parms[8] = new SqlParameter("@GuardPan", SqlDbType.VarChar, 20);
                    parms[8].Value = row["GuardPan"];
                    parms[8].Direction = ParameterDirection.Input;

                    parms[9] = new SqlParameter("@AddlModeOfTrxn", SqlDbType.VarChar, 50);
                    parms[9].Value = row["AddlModeOfTrxn"];
                    parms[9].Direction = ParameterDirection.Input;

                    // Address, bank and account fields take sizes from 15 to 250 characters; the
                    // VarChar sizes are the limits declared for these parameters.
                    parms[10] = new SqlParameter("@AddrCity", SqlDbType.VarChar, 25);
                    parms[10].Value = row["AddrCity"];
                    parms[10].Direction = ParameterDirection.Input;

                    parms[11] = new SqlParameter("@BankName", SqlDbType.VarChar, 50);
                    parms[11].Value = row["BankName"];
                    parms[11].Direction = ParameterDirection.Input;

                    parms[12] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 15);
                    parms[12].Value = row["IFSCCode"];
                    parms[12].Direction = ParameterDirection.Input;

                    parms[13] = new SqlParameter("@BranName", SqlDbType.VarChar, 50);
                    parms[13].Value = row["BranName"];
                    parms[13].Direction = ParameterDirection.Input;

                    parms[14] = new SqlParameter("@BranAddr", SqlDbType.VarChar, 250);
                    parms[14].Value = row["BranAddr"];
                    parms[14].Direction = ParameterDirection.Input;

                    parms[15] = new SqlParameter("@AccoTypeID", SqlDbType.VarChar, 10);
                    parms[15].Value = row["AccoTypeID"];
                    parms[15].Direction = ParameterDirection.Input;

                    parms[16] = new SqlParameter("@AccoNo", SqlDbType.VarChar, 20);
                    parms[16].Value = row["AccoNo"];
                    parms[16].Direction = ParameterDirection.Input;

                    // The nominee fields come in three blocks of ten in the same order: nominee 1
                    // uses indexes 17 to 26, nominee 2 uses 27 to 36 and nominee 3 uses 37 to 46.
                    // Any field added to one block moves every later index and the output index
                    // read at the end of the loop.
                    parms[17] = new SqlParameter("@Nomi1Name", SqlDbType.VarChar, 100);
                    parms[17].Value = row["Nomi1Name"];
                    parms[17].Direction = ParameterDirection.Input;

                    parms[18] = new SqlParameter("@Nomi1RelaCode", SqlDbType.VarChar, 100);
                    parms[18].Value = row["Nomi1RelaCode"];
                    parms[18].Direction = ParameterDirection.Input;

                    // The DOB and proportion fields are DateTime and Float, so the row must hold
                    // values that convert to those types or DBNull; text that does not parse fails
                    // when the command runs.
                    parms[19] = new SqlParameter("@Nomi1DOB", SqlDbType.DateTime);
                    parms[19].Value = row["Nomi1DOB"];
                    parms[19].Direction = ParameterDirection.Input;

                    parms[20] = new SqlParameter("@Nomi1PAN", SqlDbType.VarChar, 20);
                    parms[20].Value = row["Nomi1PAN"];
                    parms[20].Direction = ParameterDirection.Input;

                    parms[21] = new SqlParameter("@Nomi1Gard", SqlDbType.VarChar, 100);
                    parms[21].Value = row["Nomi1Gard"];
                    parms[21].Direction = ParameterDirection.Input;

                    parms[22] = new SqlParameter("@Nomi1Addr", SqlDbType.VarChar, 250);
                    parms[22].Value = row["Nomi1Addr"];
                    parms[22].Direction = ParameterDirection.Input;

                    parms[23] = new SqlParameter("@Nomi1City", SqlDbType.VarChar, 25);
                    parms[23].Value = row["Nomi1City"];
                    parms[23].Direction = ParameterDirection.Input;

                    parms[24] = new SqlParameter("@Nomi1Stat", SqlDbType.VarChar, 25);
                    parms[24].Value = row["Nomi1Stat"];
                    parms[24].Direction = ParameterDirection.Input;

                    parms[25] = new SqlParameter("@Nomi1PIN", SqlDbType.VarChar, 20);
                    parms[25].Value = row["Nomi1PIN"];
                    parms[25].Direction = ParameterDirection.Input;

                    parms[26] = new SqlParameter("@Nomi1Prop", SqlDbType.Float);
                    parms[26].Value = row["Nomi1Prop"];
                    parms[26].Direction = ParameterDirection.Input;

                    parms[27] = new SqlParameter("@Nomi2Name", SqlDbType.VarChar, 100);
                    parms[27].Value = row["Nomi2Name"];
                    parms[27].Direction = ParameterDirection.Input;

                    parms[28] = new SqlParameter("@Nomi2RelaCode", SqlDbType.VarChar, 100);
                    parms[28].Value = row["Nomi2RelaCode"];
                    parms[28].Direction = ParameterDirection.Input;

                    parms[29] = new SqlParameter("@Nomi2DOB", SqlDbType.DateTime);
                    parms[29].Value = row["Nomi2DOB"];
                    parms[29].Direction = ParameterDirection.Input;

                    parms[30] = new SqlParameter("@Nomi2PAN", SqlDbType.VarChar, 20);
                    parms[30].Value = row["Nomi2PAN"];
                    parms[30].Direction = ParameterDirection.Input;

                    parms[31] = new SqlParameter("@Nomi2Gard", SqlDbType.VarChar, 100);
                    parms[31].Value = row["Nomi2Gard"];
                    parms[31].Direction = ParameterDirection.Input;

                    parms[32] = new SqlParameter("@Nomi2Addr", SqlDbType.VarChar, 250);
                    parms[32].Value = row["Nomi2Addr"];
                    parms[32].Direction = ParameterDirection.Input;

                    parms[33] = new SqlParameter("@Nomi2City", SqlDbType.VarChar, 25);
                    parms[33].Value = row["Nomi2City"];
                    parms[33].Direction = ParameterDirection.Input;

                    parms[34] = new SqlParameter("@Nomi2Stat", SqlDbType.VarChar, 25);
                    parms[34].Value = row["Nomi2Stat"];
                    parms[34].Direction = ParameterDirection.Input;

                    parms[35] = new SqlParameter("@Nomi2PIN", SqlDbType.VarChar, 20);
                    parms[35].Value = row["Nomi2PIN"];
                    parms[35].Direction = ParameterDirection.Input;

                    parms[36] = new SqlParameter("@Nomi2Prop", SqlDbType.Float);
                    parms[36].Value = row["Nomi2Prop"];
                    parms[36].Direction = ParameterDirection.Input;

                    parms[37] = new SqlParameter("@Nomi3Name", SqlDbType.VarChar, 100);
                    parms[37].Value = row["Nomi3Name"];
                    parms[37].Direction = ParameterDirection.Input;

                    parms[38] = new SqlParameter("@Nomi3RelaCode", SqlDbType.VarChar, 100);
                    parms[38].Value = row["Nomi3RelaCode"];
                    parms[38].Direction = ParameterDirection.Input;

                    parms[39] = new SqlParameter("@Nomi3DOB", SqlDbType.DateTime);
                    parms[39].Value = row["Nomi3DOB"];
                    parms[39].Direction = ParameterDirection.Input;

                    parms[40] = new SqlParameter("@Nomi3PAN", SqlDbType.VarChar, 20);
                    parms[40].Value = row["Nomi3PAN"];
                    parms[40].Direction = ParameterDirection.Input;

                    parms[41] = new SqlParameter("@Nomi3Gard", SqlDbType.VarChar, 100);
                    parms[41].Value = row["Nomi3Gard"];
                    parms[41].Direction = ParameterDirection.Input;

                    parms[42] = new SqlParameter("@Nomi3Addr", SqlDbType.VarChar, 250);
                    parms[42].Value = row["Nomi3Addr"];
                    parms[42].Direction = ParameterDirection.Input;

                    parms[43] = new SqlParameter("@Nomi3City", SqlDbType.VarChar, 25);
                    parms[43].Value = row["Nomi3City"];
                    parms[43].Direction = ParameterDirection.Input;

                    parms[44] = new SqlParameter("@Nomi3Stat", SqlDbType.VarChar, 25);
                    parms[44].Value = row["Nomi3Stat"];
                    parms[44].Direction = ParameterDirection.Input;

                    parms[45] = new SqlParameter("@Nomi3PIN", SqlDbType.VarChar, 20);
                    parms[45].Value = row["Nomi3PIN"];
                    parms[45].Direction = ParameterDirection.Input;

                    parms[46] = new SqlParameter("@Nomi3Prop", SqlDbType.Float);
                    parms[46].Value = row["Nomi3Prop"];
                    parms[46].Direction = ParameterDirection.Input;

                    parms[47] = new SqlParameter("@RegiStat", SqlDbType.VarChar, 1);
                    parms[47].Value = row["RegiStat"];
                    parms[47].Direction = ParameterDirection.Input;

                    // No size is given here, unlike the other VarChar parameters.
                    parms[48] = new SqlParameter("@DocuUploStat", SqlDbType.VarChar);
                    parms[48].Value = row["DocuUploStat"];
                    parms[48].Direction = ParameterDirection.Input;

                    // InputOutput: the row's NSECustRegiID is sent in, and after the call the
                    // value the procedure writes back is read from this same parameter. Moving
                    // this entry to another index means changing the read-back after
                    // ExecuteNonQuery as well.
                    parms[49] = new SqlParameter("@NSECustRegiID", SqlDbType.Int);
                    parms[49].Value = row["NSECustRegiID"];
                    parms[49].Direction = ParameterDirection.InputOutput;

                    parms[50] = new SqlParameter("@NSEIIN", SqlDbType.VarChar, 10);
                    parms[50].Value = row["NSEIIN"];
                    parms[50].Direction = ParameterDirection.Input;

                    parms[51] = new SqlParameter("@IsImport", SqlDbType.Int);
                    parms[51].Value = row["IsImport"];
                    parms[51].Direction = ParameterDirection.Input;

                    // The parameter is @Jh1pan but the column is Jh1_pan; the two names differ and
                    // each must match its own side.
                    parms[52] = new SqlParameter("@Jh1pan", SqlDbType.VarChar, 20);
                    parms[52].Value = row["Jh1_pan"];
                    parms[52].Direction = ParameterDirection.Input;

                    parms[53] = new SqlParameter("@Jh2pan", SqlDbType.VarChar, 20);
                    parms[53].Value = row["Jh2_pan"];
                    parms[53].Direction = ParameterDirection.Input;

                    parms[54] = new SqlParameter("@PAN", SqlDbType.VarChar, 20);
                    parms[54].Value = row["PAN"];
                    parms[54].Direction = ParameterDirection.Input;

                    // The four audit parameters set no Direction, and SqlParameter defaults to
                    // Input, so they behave like the others.
                    parms[55] = new SqlParameter("@CreaOn", SqlDbType.DateTime);
                    parms[55].Value = row["CreaOn"];

                    parms[56] = new SqlParameter("@CreaBy", SqlDbType.Int);
                    parms[56].Value = row["CreaBy"];

                    parms[57] = new SqlParameter("@ModiOn", SqlDbType.DateTime);
                    parms[57].Value = row["ModiOn"];

                    parms[58] = new SqlParameter("@ModiBy", SqlDbType.Int);
                    parms[58].Value = row["ModiBy"];
                    // Joint-holder names allow up to 500 characters, much wider than the 100 used
                    // for the other person names.
                    parms[59] = new SqlParameter("@Jh1_name", SqlDbType.VarChar, 500);
                    parms[59].Value = row["Jh1_name"];
                    parms[59].Direction = ParameterDirection.Input;

                    parms[60] = new SqlParameter("@Jh2_name", SqlDbType.VarChar, 500);
                    parms[60].Value = row["Jh2_name"];
                    parms[60].Direction = ParameterDirection.Input;

                    // TaxStatus is optional in the table. When the column is missing the parameter
                    // is still added, with DBNull, so the procedure always receives all 62
                    // parameters.
                    if (dtDetailsData.Columns.Contains("TaxStatus"))
                    {
                        parms[61] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 200);
                        parms[61].Value = row["TaxStatus"];
                        parms[61].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[61] = new SqlParameter("@TaxStatus", SqlDbType.VarChar, 200);
                        parms[61].Value = DBNull.Value;
                        parms[61].Direction = ParameterDirection.Input;
                    }
                    // Forms a three-part name database.owner.procedure; for example DBInUse "Db1"
                    // and owner "dbo" give "Db1.dbo.spNSECustRegiSave".
                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spNSECustRegiSave";
                    // Runs once per row. A failure on row n ends the loop and reaches the caller,
                    // and the calls already made for earlier rows are not undone here.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);

                    // Convert.ToString turns a DBNull output into an empty string, so a procedure
                    // that leaves the ID NULL makes this method return "".
                    paramNSECustRegiID = Convert.ToString(parms[49].Value);
                }
            }
            catch
            {
                throw;
            }
            // An empty string is returned when there were no rows.
            return paramNSECustRegiID;
        }

        //***********************************************************************************
        //Function to Get AMC List FAC or AEC
        //***********************************************************************************
        public DataTable GetNSEAMCList( string callFrom, int distID)
        {
            // Passes callFrom and distID to SpGetNSEAMCList and returns only the first result
            // table. Any further result sets are dropped, and a call that returns no tables makes
            // Tables[0] throw IndexOutOfRangeException.
            IDbDataParameter[] parms = null;
            try
            {

                parms = new IDbDataParameter[2];
                // callFrom is limited to 20 characters by this parameter's size.
                parms[0] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 20);
                parms[0].Value = callFrom;
                parms[0].Direction = ParameterDirection.Input;
                parms[1] = new SqlParameter("@DistID", SqlDbType.Int);
                parms[1].Value = distID;
                parms[1].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".SpGetNSEAMCList";
                DataTable dtAMCList = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];
                return dtAMCList;

            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to load nsemaster
        //***********************************************************************************
        public DataTable GetNSEMaster(int type)
        {
            // The empty DataTable set up front is always replaced by the query result or lost to
            // the rethrow, so callers never get it.
            IDbDataParameter[] parms = null;
            DataTable dtNSEMaster = new DataTable();
            try
            {

                parms = new IDbDataParameter[1];
                parms[0] = new SqlParameter("@Type", SqlDbType.Int);
                parms[0].Value = type;
                parms[0].Direction = ParameterDirection.Input;
                // Unlike the other methods, the database part of this name is the literal VMGSys
                // rather than dataLibrary.DBInUse. This lookup therefore targets that database
                // whichever one the DataLib is using.
                string sqlProc = "VMGSys." + DBSettings.DBObjectOwner + ".spGetNSEMaster";
                // type selects what the procedure returns; only the first result table is kept.
                dtNSEMaster = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];

                return dtNSEMaster;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to save nseorder master and order detail
        //***********************************************************************************
        public string SaveNSEOrderDeta(DataSet dsPurchaseDetail)
        {
            // Saves one order in two phases: every row of table 0 goes to spSaveNSEOrderMaster,
            // then every row of table 1 goes to spSaveNSEOrderDetail with the order ID captured
            // from the master phase. It returns that ID as a string.
            IDbDataParameter[] parms = null;
            // Holds the ID written back by the master call; it stays "" when no master row
            // produced a non-null ID.
            string paramNSEOrderID = string.Empty;
            DataTable dtNSEPurchaseMaster = new DataTable();
            DataTable dtNSEPurchaseDetails = new DataTable();
            try
            {

                // The DataSet must hold at least two tables, master first and details second; with
                // fewer, Tables[1] throws IndexOutOfRangeException before any call is made.
                dtNSEPurchaseMaster = dsPurchaseDetail.Tables[0];
                dtNSEPurchaseDetails = dsPurchaseDetail.Tables[1];
                // Usually a single master row is expected; with several, the ID from the last one
                // whose output is not NULL is the one the details receive.
                foreach (DataRow row in dtNSEPurchaseMaster.Rows)
                {
                    parms = new IDbDataParameter[16];

                    parms[0] = new SqlParameter("@NSEOrderID", SqlDbType.BigInt, 30);
                    // Convert.ToInt64 throws InvalidCastException on DBNull, so every master row
                    // must carry a numeric NSEOrderID. It is InputOutput so the procedure can
                    // write back the ID it stores.
                    parms[0].Value = Convert.ToInt64(row["NSEOrderID"]);
                    parms[0].Direction = ParameterDirection.InputOutput;

                    parms[1] = new SqlParameter("@NSEIIN", SqlDbType.VarChar, 10);
                    // Text columns here go through Convert.ToString, which turns DBNull into "".
                    // Empty cells therefore reach the procedure as empty strings, not NULL, unlike
                    // SaveData.
                    parms[1].Value = Convert.ToString(row["NSEIIN"]);
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@EUIN", SqlDbType.VarChar, 100);
                    parms[2].Value = Convert.ToString(row["EUIN"]);
                    parms[2].Direction = ParameterDirection.Input;

                    parms[3] = new SqlParameter("@Remark", SqlDbType.VarChar, 1000);
                    parms[3].Value = Convert.ToString(row["Remark"]);
                    parms[3].Direction = ParameterDirection.Input;

                    parms[4] = new SqlParameter("@ARN_CODE", SqlDbType.VarChar, 100);
                    parms[4].Value = Convert.ToString(row["ARN_CODE"]);
                    parms[4].Direction = ParameterDirection.Input;

                    parms[5] = new SqlParameter("@SALES_CHAN_CODE", SqlDbType.VarChar, 100);
                    parms[5].Value = Convert.ToString(row["SALES_CHAN_CODE"]);
                    parms[5].Direction = ParameterDirection.Input;

                    parms[6] = new SqlParameter("@PayMode", SqlDbType.VarChar, 100);
                    parms[6].Value = Convert.ToString(row["PayMode"]);
                    parms[6].Direction = ParameterDirection.Input;

                    parms[7] = new SqlParameter("@BankAcco", SqlDbType.VarChar, 100);
                    parms[7].Value = Convert.ToString(row["BankAcco"]);
                    parms[7].Direction = ParameterDirection.Input;

                    parms[8] = new SqlParameter("@ChequeNo", SqlDbType.VarChar, 100);
                    parms[8].Value = Convert.ToString(row["ChequeNo"]);
                    parms[8].Direction = ParameterDirection.Input;

                    // The cheque date is converted only when present; a missing date is sent as
                    // SQL NULL, because Convert.ToDateTime would throw on DBNull.
                    if (row["ChequeDate"] != DBNull.Value)
                    {
                        parms[9] = new SqlParameter("@ChequeDate", SqlDbType.DateTime);
                        parms[9].Value = Convert.ToDateTime(row["ChequeDate"]);
                        parms[9].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[9] = new SqlParameter("@ChequeDate", SqlDbType.DateTime);
                        parms[9].Value = DBNull.Value;
                        parms[9].Direction = ParameterDirection.Input;
                    }

                    parms[10] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 100);
                    parms[10].Value = Convert.ToString(row["BankBranch"]);
                    parms[10].Direction = ParameterDirection.Input;

                    parms[11] = new SqlParameter("@UMRN", SqlDbType.VarChar, 100);
                    parms[11].Value = Convert.ToString(row["UMRN"]);
                    parms[11].Direction = ParameterDirection.Input;

                    parms[12] = new SqlParameter("@OrderSource", SqlDbType.VarChar, 100);
                    parms[12].Value = Convert.ToString(row["OrderSource"]);
                    parms[12].Direction = ParameterDirection.Input;

                    parms[13] = new SqlParameter("@Subbroker_ARN_Code", SqlDbType.VarChar, 100);
                    parms[13].Value = Convert.ToString(row["Subbroker_ARN_Code"]);
                    parms[13].Direction = ParameterDirection.Input;

                    parms[14] = new SqlParameter("@RTGSCode", SqlDbType.VarChar, 100);
                    parms[14].Value = Convert.ToString(row["RTGSCode"]);
                    parms[14].Direction = ParameterDirection.Input;

                    // @BankCode takes its value from the BankName column and is limited to 10
                    // characters.
                    parms[15] = new SqlParameter("@BankCode", SqlDbType.VarChar,10);
                    parms[15].Value = Convert.ToString(row["BankName"]);
                    parms[15].Direction = ParameterDirection.Input;

                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveNSEOrderMaster";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);

                    // A NULL output leaves the previous value in place instead of replacing it
                    // with "".
                    if (parms[0].Value != DBNull.Value)
                    {
                        paramNSEOrderID = Convert.ToString(parms[0].Value);
                    }
                }
                // Runs only after every master row has been saved, because each detail call needs
                // the order ID captured above.
                foreach (DataRow row in dtNSEPurchaseDetails.Rows)
                {
                    parms = new IDbDataParameter[24];


                    parms[0] = new SqlParameter("@NSEOrderID", SqlDbType.BigInt, 30);
                    // The captured ID is a string assigned to a BigInt parameter; the provider
                    // converts it when the command executes, so it must be numeric text such as
                    // "1024". Every detail row gets the same ID.
                    parms[0].Value =paramNSEOrderID;
                    parms[0].Direction = ParameterDirection.InputOutput;

                    parms[1] = new SqlParameter("@AMCID", SqlDbType.VarChar, 10);
                    parms[1].Value = Convert.ToString(row["AMCID"]);
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@FoliNumb", SqlDbType.VarChar, 100);
                    parms[2].Value = Convert.ToString(row["FoliNumb"]);
                    parms[2].Direction = ParameterDirection.Input;

                    parms[3] = new SqlParameter("@SCHEME_CODE", SqlDbType.VarChar, 1000);
                    parms[3].Value = Convert.ToString(row["SCHEME_CODE"]);
                    parms[3].Direction = ParameterDirection.Input;

                    parms[4] = new SqlParameter("@AmountInvested", SqlDbType.Decimal);
                    // AmountInvested must not be NULL, since Convert.ToDecimal throws on DBNull;
                    // the same holds for DiviOptionType and Units below.
                    parms[4].Value = Convert.ToDecimal(row["AmountInvested"]);
                    parms[4].Direction = ParameterDirection.Input;

                    parms[5] = new SqlParameter("@FundID", SqlDbType.VarChar);
                    parms[5].Value = Convert.ToString(row["FundID"]);
                    parms[5].Direction = ParameterDirection.Input;

                    parms[6] = new SqlParameter("@DiviOptionType", SqlDbType.Int);
                    parms[6].Value = Convert.ToInt32(row["DiviOptionType"]);
                    parms[6].Direction = ParameterDirection.Input;

                    // SIP start and end dates are passed raw when present and as SQL NULL
                    // otherwise, so lump-sum rows can leave them empty.
                    if (row["SIPStartDate"] != DBNull.Value)
                    {
                        parms[7] = new SqlParameter("@SIPStartDate", SqlDbType.DateTime);
                        parms[7].Value = row["SIPStartDate"];
                        parms[7].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[7] = new SqlParameter("@SIPStartDate", SqlDbType.DateTime);
                        parms[7].Value = DBNull.Value;
                        parms[7].Direction = ParameterDirection.Input;

                    }
                    if (row["SIPEndDate"] != DBNull.Value)
                    {
                        parms[8] = new SqlParameter("@SIPEndDate", SqlDbType.DateTime);
                        parms[8].Value = row["SIPEndDate"];
                        parms[8].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[8] = new SqlParameter("@SIPEndDate", SqlDbType.DateTime);
                        parms[8].Value = DBNull.Value;
                        parms[8].Direction = ParameterDirection.Input;
                    }
                    // Unlike the dates, a missing SIPAmount is sent as 0, not NULL. For example, a
                    // row with DBNull in SIPAmount, AdviCharge and OrderDetaID sends 0 for all
                    // three.
                    if (row["SIPAmount"] != DBNull.Value)
                    {
                        parms[9] = new SqlParameter("@SIPAmount", SqlDbType.Decimal);
                        parms[9].Value = Convert.ToDecimal(row["SIPAmount"]);
                        parms[9].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[9] = new SqlParameter("@SIPAmount", SqlDbType.Decimal);
                        parms[9].Value = 0;
                        parms[9].Direction = ParameterDirection.Input;
                    }
                    parms[10] = new SqlParameter("@SIPFrequency", SqlDbType.VarChar, 100);
                    parms[10].Value = Convert.ToString(row["SIPFrequency"]);
                    parms[10].Direction = ParameterDirection.Input;

                    parms[11] = new SqlParameter("@SIPDays", SqlDbType.VarChar, 100);
                    parms[11].Value = Convert.ToString(row["SIPDays"]);
                    parms[11].Direction = ParameterDirection.Input;

                    parms[12] = new SqlParameter("@Remark", SqlDbType.VarChar, 100);
                    parms[12].Value = Convert.ToString(row["Remark"]);
                    parms[12].Direction = ParameterDirection.Input;

                    parms[13] = new SqlParameter("@Status", SqlDbType.VarChar, 100);
                    parms[13].Value = Convert.ToString(row["Status"]);
                    parms[13].Direction = ParameterDirection.Input;

                    parms[14] = new SqlParameter("@NSEOrdeRefID", SqlDbType.VarChar, 100);
                    parms[14].Value = Convert.ToString(row["NSEOrdeRefID"]);
                    parms[14].Direction = ParameterDirection.Input;

                    // The value is converted to a string but the parameter is Int, so the cell
                    // must hold numeric text such as "1"; the conversion happens when the command
                    // runs. AdviCharge, RedeemType and NoOfInst follow the same pattern.
                    parms[15] = new SqlParameter("@TranType", SqlDbType.Int);
                    parms[15].Value = Convert.ToString(row["TranType"]);
                    parms[15].Direction = ParameterDirection.Input;

                    if (row["AdviCharge"] != DBNull.Value)
                    {
                        parms[16] = new SqlParameter("@AdviCharge", SqlDbType.Decimal);
                        parms[16].Value = Convert.ToString(row["AdviCharge"]);
                        parms[16].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[16] = new SqlParameter("@AdviCharge", SqlDbType.Decimal);
                        parms[16].Value = 0;
                        parms[16].Direction = ParameterDirection.Input;
                    }
                    // A missing OrderDetaID becomes 0 rather than NULL.
                    if (row["OrderDetaID"] != DBNull.Value)
                    {
                        parms[17] = new SqlParameter("@OrderDetaID", SqlDbType.Int);
                        parms[17].Value = Convert.ToInt32(row["OrderDetaID"]);
                        parms[17].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[17] = new SqlParameter("@OrderDetaID", SqlDbType.Int);
                        parms[17].Value = 0;
                        parms[17].Direction = ParameterDirection.Input;
                    }
                    parms[18] = new SqlParameter("@REINVEST_TAG", SqlDbType.VarChar, 5);
                    parms[18].Value = Convert.ToString(row["REINVEST_TAG"]);
                    parms[18].Direction = ParameterDirection.Input;

                    // RedeemType is TinyInt, so its value must fall between 0 and 255.
                    parms[19] = new SqlParameter("@RedeemType", SqlDbType.TinyInt);
                    parms[19].Value = Convert.ToString(row["RedeemType"]);
                    parms[19].Direction = ParameterDirection.Input;

                    parms[20] = new SqlParameter("@Redeemby", SqlDbType.VarChar, 10);
                    parms[20].Value = Convert.ToString(row["Redeemby"]);
                    parms[20].Direction = ParameterDirection.Input;

                    // Units is a Decimal parameter with size 3, and its cell must not be NULL
                    // because Convert.ToDecimal throws on DBNull.
                    parms[21] = new SqlParameter("@Units", SqlDbType.Decimal, 3);
                    parms[21].Value = Convert.ToDecimal(row["Units"]);
                    parms[21].Direction = ParameterDirection.Input;

                    parms[22] = new SqlParameter("@TargetProdCode", SqlDbType.VarChar, 1000);
                    parms[22].Value = Convert.ToString(row["TargetProdCode"]);
                    parms[22].Direction = ParameterDirection.Input;

                    // NoOfInst is optional in the table. The column check runs first, and && skips
                    // the cell read when the column is missing; missing or NULL both send 0.
                    if (dtNSEPurchaseDetails.Columns.Contains("NoOfInst") && row["NoOfInst"] != DBNull.Value)
                    {
                        parms[23] = new SqlParameter("@NoOfInst", SqlDbType.Int);
                        parms[23].Value = Convert.ToString(row["NoOfInst"]);
                        parms[23].Direction = ParameterDirection.Input;
                    }
                    else
                    {
                        parms[23] = new SqlParameter("@NoOfInst", SqlDbType.Int);
                        parms[23].Value = 0;
                        parms[23].Direction = ParameterDirection.Input;
                    }
                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveNSEOrderDetail";
                    // One call per detail row; an exception on any row stops the loop, and the
                    // master and earlier detail calls that already ran are not undone here.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
                }
                // Returns "" when the master phase captured no ID.
                return paramNSEOrderID;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Get Customer Mandate based on mandateid
        //***********************************************************************************
        public DataSet GetNSECustomerMandateData(int mandateID)
        {
            // Sends mandateID as @MandRegiID to spGetNSECustMandateRow and returns the whole
            // DataSet, so every result table the procedure produces reaches the caller.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[1];

                parms[0] = new SqlParameter("@MandRegiID", SqlDbType.Int);
                parms[0].Value = mandateID;
                parms[0].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSECustMandateRow";
                DataSet dsNSECustomerMandateData = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms);
               
                return dsNSECustomerMandateData;
            }
            catch
            {
                throw;
            }

        }

        //***********************************************************************************
        //Function to Get Puarchase Master row based on NSEOrderID and NSERefID
        //***********************************************************************************
        public DataSet GetNSEPurchaseMasterRow(int membID, string nseOrderID,int GrouID)
        {
            // The nseOrderID argument is sent as @NSERefID, a VarChar(10), and GrouID as @grouID;
            // the returned DataSet keeps every result table.
            IDbDataParameter[] parms = null;
            DataSet ds = new DataSet();
            try
            {
                parms = new IDbDataParameter[3];

                parms[0] = new SqlParameter("@MembID", SqlDbType.Int);
                parms[0].Value = membID;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@NSERefID", SqlDbType.VarChar, 10);
                parms[1].Value = nseOrderID;
                parms[1].Direction = ParameterDirection.Input;

                parms[2] = new SqlParameter("@grouID", SqlDbType.Int);
                parms[2].Value = GrouID;
                parms[2].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSEPurchaseMasterRow";
                ds = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms);
                return ds;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Update NSE Customer Document Status
        //***********************************************************************************
        public void UpDateNSECustomerDcoumentStaus(string nseIIN)
        {
            // One call to spUpDateCustomerNSEDocStatus keyed by the IIN, sent as VarChar(11);
            // nothing is returned, and a failure reaches the caller.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[1];

                parms[0] = new SqlParameter("@NSEIIN", SqlDbType.VarChar,11);
                parms[0].Value = nseIIN;
                parms[0].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpDateCustomerNSEDocStatus";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
            
            }
            catch
            {
                throw;
            }
        }
        public DataSet GetDetailsData(Bralerio.Shared.DBParameters parameters)
        {
            // Convert.ToString gives "" for a null item value, so a missing ID reaches the
            // procedure as an empty string rather than NULL.
            string NSECustRegiID = "";
            IDbDataParameter[] parms = null;
            try
            {
                NSECustRegiID = Convert.ToString(parameters.Item("NSECustRegiID").Value);
                parms = new IDbDataParameter[1];
                parms[0] = new SqlParameter("@NSECustRegiID", SqlDbType.VarChar, 50);
                parms[0].Value = NSECustRegiID;
                parms[0].Direction = ParameterDirection.Input;
               // Runs as CommandType.Text: the text executes the procedure and passes the bound
               // @NSECustRegiID parameter as its first argument, so the parameter name in the text
               // must match parms[0].
               DataSet DetailsData = dataLibrary.ExecuteDataset(CommandType.Text, dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spNSECustomerDetailsGet @NSECustRegiID", parms);
                // The first table is renamed CustomerDeta so callers can find it by name; if the
                // procedure returns no tables, Tables[0] throws.
                DetailsData.Tables[0].TableName = "CustomerDeta";
                return DetailsData;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Update NSE Order Status
        //***********************************************************************************
        public void UpdateNSEOrderStatus(string nseOrderID, string nseIIN, string nseStatus, string nseRefID,string nseRemark,string nseTranID,string nseOrderDetailID,string paymentURL,int Isotp=0, int Isvalidateotp = 0)
        {
            // Sends one order's status fields to spUpdateNSEOrderStatus. Isotp goes to @Isotp and
            // Isvalidateotp to @FromOTP, and both default to 0 when the caller leaves them out.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[10];

                // The array order differs from the argument order. SqlClient binds
                // stored-procedure parameters by name, so only the names have to match the
                // procedure.
                parms[0] = new SqlParameter("@NSEIIN", SqlDbType.VarChar);
                parms[0].Value = nseIIN;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@NSEREFID", SqlDbType.VarChar);
                parms[1].Value = nseRefID;
                parms[1].Direction = ParameterDirection.Input;

                parms[2] = new SqlParameter("@NSEStatus", SqlDbType.VarChar);
                parms[2].Value = nseStatus;
                parms[2].Direction = ParameterDirection.Input;

                parms[3] = new SqlParameter("@NSEOrderID", SqlDbType.VarChar);
                parms[3].Value = nseOrderID;
                parms[3].Direction = ParameterDirection.Input;

                parms[4] = new SqlParameter("@nseTranID", SqlDbType.VarChar);
                parms[4].Value = nseTranID;
                parms[4].Direction = ParameterDirection.Input;

              

                parms[5] = new SqlParameter("@NSERemark", SqlDbType.VarChar);
                parms[5].Value = nseRemark;
                parms[5].Direction = ParameterDirection.Input;

                parms[6] = new SqlParameter("@NSEOrderDetailID", SqlDbType.VarChar);
                parms[6].Value = nseOrderDetailID;
                parms[6].Direction = ParameterDirection.Input;

                parms[7] = new SqlParameter("@paymentURL", SqlDbType.VarChar);
                parms[7].Value = paymentURL;
                parms[7].Direction = ParameterDirection.Input;

                parms[8] = new SqlParameter("@Isotp", SqlDbType.Int);
                parms[8].Value = Isotp;
                parms[8].Direction = ParameterDirection.Input;

                // The argument name and the parameter name differ here: Isvalidateotp is sent as
                // @FromOTP.
                parms[9] = new SqlParameter("@FromOTP", SqlDbType.Int);
                parms[9].Value = Isvalidateotp;
                parms[9].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateNSEOrderStatus";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);

            }
            catch
            {
                throw;
            }
        }
      
        //***********************************************************************************
        //Function to Save NSE ACH Customer Mandate Registration 
        //***********************************************************************************
        public bool SaveNSEMandateRegistration(DataTable CustomerDetails)
        {
            // Saves one mandate from the first row of CustomerDetails only; any further rows are
            // ignored, and an empty table throws IndexOutOfRangeException at Rows[0].
            IDbDataParameter[] parms = null;
            int paramMandRegiID = 0;
            try
            {
                parms = new IDbDataParameter[16];

                parms[0] = new SqlParameter("@MandRegiID", SqlDbType.Int, 30);
                // Convert.ToInt32 throws on DBNull, so MandRegiID must be present; the parameter
                // is InputOutput so the procedure can write the saved ID back.
                parms[0].Value = Convert.ToInt32(CustomerDetails.Rows[0]["MandRegiID"]);
                parms[0].Direction = ParameterDirection.InputOutput;

                parms[1] = new SqlParameter("@NSEIIN", SqlDbType.VarChar, 10);
                parms[1].Value = (CustomerDetails.Rows[0]["NSEIIN"]);
                parms[1].Direction = ParameterDirection.Input;

                parms[2] = new SqlParameter("@MandAmou", SqlDbType.Decimal, 18);
                parms[2].Value = (CustomerDetails.Rows[0]["MandAmou"]);
                parms[2].Direction = ParameterDirection.Input;

                parms[3] = new SqlParameter("@BankName", SqlDbType.VarChar, 40);
                parms[3].Value = Convert.ToString(CustomerDetails.Rows[0]["BankName"]);
                parms[3].Direction = ParameterDirection.Input;

                parms[4] = new SqlParameter("@BankIFSC", SqlDbType.VarChar, 11);
                // Some column and parameter names differ: IFSCCode feeds @BankIFSC, and later
                // MandStat feeds @MandStatus.
                parms[4].Value = (CustomerDetails.Rows[0]["IFSCCode"]);
                parms[4].Direction = ParameterDirection.Input;

                parms[5] = new SqlParameter("@AccNo", SqlDbType.VarChar, 16);
                parms[5].Value = Convert.ToString(CustomerDetails.Rows[0]["AccNo"]);
                parms[5].Direction = ParameterDirection.Input;

                parms[6] = new SqlParameter("@MicrCode", SqlDbType.VarChar, 9);
                parms[6].Value = (CustomerDetails.Rows[0]["MicrCode"]);
                parms[6].Direction = ParameterDirection.Input;

                parms[7] = new SqlParameter("@AccountType", SqlDbType.VarChar, 2);
                parms[7].Value = (CustomerDetails.Rows[0]["AccountType"]);
                parms[7].Direction = ParameterDirection.Input;

                // MandateType is a Bit, so the cell must hold a bool or a value that converts to
                // one.
                parms[8] = new SqlParameter("@MandateType", SqlDbType.Bit);
                parms[8].Value = (CustomerDetails.Rows[0]["MandateType"]);
                parms[8].Direction = ParameterDirection.Input;

                // Period dates are passed raw, so DBNull reaches the procedure as NULL.
                parms[9] = new SqlParameter("@PeriodFrom", SqlDbType.DateTime);
                parms[9].Value = (CustomerDetails.Rows[0]["PeriodFrom"]);
                parms[9].Direction = ParameterDirection.Input;

                parms[10] = new SqlParameter("@PeriodTo", SqlDbType.DateTime);
                parms[10].Value = (CustomerDetails.Rows[0]["PeriodTo"]);
                parms[10].Direction = ParameterDirection.Input;

                parms[11] = new SqlParameter("@MembId", SqlDbType.Int);
                parms[11].Value = (CustomerDetails.Rows[0]["MembId"]);
                parms[11].Direction = ParameterDirection.Input;

                parms[12] = new SqlParameter("@BankBranch", SqlDbType.VarChar, 35);
                parms[12].Value = (CustomerDetails.Rows[0]["BankBranch"]);
                parms[12].Direction = ParameterDirection.Input;

                parms[13] = new SqlParameter("@MandStatus", SqlDbType.VarChar, 2);
                parms[13].Value = (CustomerDetails.Rows[0]["MandStat"]);
                parms[13].Direction = ParameterDirection.Input;

                parms[14] = new SqlParameter("@MandRemark", SqlDbType.VarChar, 500);
                parms[14].Value = (CustomerDetails.Rows[0]["MandRemark"]);
                parms[14].Direction = ParameterDirection.Input;

                parms[15] = new SqlParameter("@UniqueRefNo", SqlDbType.VarChar, 100);
                parms[15].Value = (CustomerDetails.Rows[0]["UniqueRefNo"]);
                parms[15].Direction = ParameterDirection.Input;


                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveNSEACHCustMandate";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);

                if (parms[0].Value != DBNull.Value && Convert.ToInt32(parms[0].Value)!=0)
                {
                    paramMandRegiID = Convert.ToInt32(parms[0].Value);
                }

                // Returns true whenever the procedure finishes without an exception; failures are
                // rethrown, so false is never returned.
                return true;
            }
            catch
            {
                throw;
            }

        }

        //***********************************************************************************
        //Function to Update NSE Customer Order Confirmation
        //***********************************************************************************
        public bool UpdateNSECustomerOrderConfirmation(string OrderNo, int Status)
        {
            // Sends the client order number and its status code to
            // spUpdateNSEClieOrderConfirmation; true means the call finished, since any failure is
            // rethrown.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[2];
                parms[0] = new SqlParameter("@ClieOrderNo", SqlDbType.VarChar, 100);
                parms[0].Value = OrderNo;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@ClieOrderStatus", SqlDbType.Int);
                parms[1].Value = Status;
                parms[1].Direction = ParameterDirection.Input;

                string sqlstatement = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateNSEClieOrderConfirmation";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlstatement, parms);

                return true;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Update NSE Payment Info
        //***********************************************************************************
        public bool UpdateNSEPaymentInfo(int orderID, int orderDetailID, string paymentRefNo)
        {
            // Records a payment reference against an order and order detail, both Int IDs; true
            // means the call finished without an exception.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[3];
                parms[0] = new SqlParameter("@orderID", SqlDbType.Int);
                parms[0].Value = orderID;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@OrderDetailID", SqlDbType.Int);
                parms[1].Value = orderDetailID;
                parms[1].Direction = ParameterDirection.Input;

                parms[2] = new SqlParameter("@paymentRefNo", SqlDbType.VarChar, 100);
                parms[2].Value = paymentRefNo;
                parms[2].Direction = ParameterDirection.Input;

                string sqlstatement = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateNSEPaymentRefNo";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlstatement, parms);

                return true;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to IIN is Exists or Not
        //***********************************************************************************
        public bool IsINNExists(string INN)
        {
            // Checks an IIN through spCheckExistINN using a Bit parameter that is seeded with 0,
            // sent as InputOutput and read back after the call.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[2];
                parms[0] = new SqlParameter("@INN", SqlDbType.VarChar, 100);
                parms[0].Value = INN;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@IsExists", SqlDbType.Bit);
                parms[1].Value = 0;
                parms[1].Direction = ParameterDirection.InputOutput;

                string sqlstatement = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckExistINN";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlstatement, parms);

                // Convert.ToInt16 maps a returned true to 1, so true is returned only when the
                // procedure sets the flag; if it leaves it at 0, the result is false.
                if (Convert.ToInt16(parms[1].Value) == 1)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                throw;
            }

        }

        //***********************************************************************************
        //Function to Get NSE Orders for Placed,Redeemed
        //***********************************************************************************
        public DataTable GetNSEOrdersData(int groupID, int membID, string Status)
        {
            // No Direction is set on these parameters, so each keeps SqlParameter's default of
            // Input. Only the first result table of spNSEOrderGet is returned.
            IDbDataParameter[] parms = null;
            DataTable dtCSNSEPendingOrders = null;
            try
            {
                parms = new IDbDataParameter[3];
                parms[0] = new SqlParameter("@GroupID", SqlDbType.Int);
                parms[0].Value = groupID;
                parms[1] = new SqlParameter("@MembID", SqlDbType.Int);
                parms[1].Value = membID;
                // Status is NVarChar(50), a Unicode type, unlike the VarChar parameters used
                // elsewhere.
                parms[2] = new SqlParameter("@Status", SqlDbType.NVarChar, 50);
                parms[2].Value = Status;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spNSEOrderGet";
                dtCSNSEPendingOrders = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];
                return dtCSNSEPendingOrders;
            }
            catch
            {
                throw;
            }

        }

        //***********************************************************************************
        //Function to Get NSE Purchase Details
        //***********************************************************************************
        public DataSet GetNSEPurchaseDetails(Bralerio.Shared.DBParameters parameters)
        {
            // Collects member, group, registration and caller values from DBParameters and returns
            // every result table of GetNSEPurchaseDetails.
            IDbDataParameter[] parms = null;
            DataSet purchasedCS = null;
            int MembID = 0;
            int GroupID = 0;
            int CustRegiId = 0;
            string CallFrom = string.Empty;
            string IIN = string.Empty;
            try
            {
                // Convert.ToInt32 and Convert.ToString turn a null Value into 0 or "", so a null
                // item value does not stop the call.
                MembID = Convert.ToInt32(parameters.Item("MembID").Value);
                GroupID = Convert.ToInt32(parameters.Item("GroupID").Value);
                CustRegiId = Convert.ToInt32(parameters.Item("CustRegiId").Value);
                CallFrom = Convert.ToString(parameters.Item("CallFrom").Value);
                // IIN is optional: any exception while reading it is caught here, IIN stays "",
                // and the call goes ahead.
                try
                {
                    IIN = Convert.ToString(parameters.Item("IIN").Value);
                }
                catch (Exception) { };
                parms = new IDbDataParameter[5];
                // CustRegiId is read as an int but sent as VarChar(30), so the procedure receives
                // its text form, for example "57".
                parms[0] = new SqlParameter("@CustRegiId", SqlDbType.VarChar, 30);
                parms[0].Value = CustRegiId;

                parms[1] = new SqlParameter("@MembiD", SqlDbType.Int, 30);
                parms[1].Value = MembID;

                parms[2] = new SqlParameter("@CallFrom", SqlDbType.VarChar, 30);
                parms[2].Value = CallFrom;
                
                parms[3] = new SqlParameter("@GroupID", SqlDbType.Int, 30);
                parms[3].Value = GroupID;
                parms[4] = new SqlParameter("@IIN", SqlDbType.VarChar, 100);
                parms[4].Value = IIN;

                // Unlike the other procedure names, this one has no sp prefix.
                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".GetNSEPurchaseDetails";
                purchasedCS = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms);

                return purchasedCS;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Save nse order achimport data
        //***********************************************************************************
        public string UpdateNSEACHData(DBParameters parameters)
        {
            // Sends every row of the "ACHData" table to spUpdateNSEACHMandate. It returns "1" when
            // all rows went through and "" when anything failed.
            IDbDataParameter[] parms = null;
            string result = string.Empty;
            DataTable dtACHData = null;
            try
            {
                dtACHData = (DataTable)parameters.Item("ACHData").Value;
                foreach (DataRow row in dtACHData.Rows)
                {
                    parms = new IDbDataParameter[20];


                    parms[0] = new SqlParameter("@Acc_no", SqlDbType.VarChar, 20);
                    parms[0].Value = row["Acc_no"];
                    parms[0].Direction = ParameterDirection.Input;

                    parms[1] = new SqlParameter("@Acc_type", SqlDbType.VarChar, 20);
                    parms[1].Value = row["Acc_type"];
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@Ach_amount", SqlDbType.Decimal);
                    // DBNull.ToString() is also "", so both an empty cell and a NULL cell send
                    // 0.00; a value such as "1500" is passed as is and converted to Decimal when
                    // the command runs.
                    if (row["Ach_amount"].ToString() == "")
                        parms[2].Value = 0.00;
                    else
                        parms[2].Value = row["Ach_amount"];
                    parms[2].Direction = ParameterDirection.Input;

                    // Dates here are sent as VarChar(30) text, not DateTime, so no date parsing
                    // happens in this method.
                    parms[3] = new SqlParameter("@Ach_fromdate", SqlDbType.VarChar, 30);
                    parms[3].Value = row["Ach_fromdate"];
                    parms[3].Direction = ParameterDirection.Input;

                    parms[4] = new SqlParameter("@Ach_todate", SqlDbType.VarChar, 30);
                    parms[4].Value = row["Ach_todate"];
                    parms[4].Direction = ParameterDirection.Input;

                    // The rejection reason is limited to a single character by this size.
                    parms[5] = new SqlParameter("@ach_mandate_rejection_reason", SqlDbType.VarChar, 1);
                    parms[5].Value = row["ach_mandate_rejection_reason"];
                    parms[5].Direction = ParameterDirection.Input;

                    parms[6] = new SqlParameter("@ach_mandate_status", SqlDbType.VarChar, 100);
                    parms[6].Value = row["ach_mandate_status"];
                    parms[6].Direction = ParameterDirection.Input;


                    parms[7] = new SqlParameter("@application_recd", SqlDbType.VarChar, 50);
                    parms[7].Value = row["application_recd"];
                    parms[7].Direction = ParameterDirection.Input;

                    parms[8] = new SqlParameter("@Bank_name", SqlDbType.VarChar, 40);
                    parms[8].Value = row["Bank_name"];
                    parms[8].Direction = ParameterDirection.Input;

                    parms[9] = new SqlParameter("@Branch_name", SqlDbType.VarChar, 35);
                    parms[9].Value = row["Branch_name"];
                    parms[9].Direction = ParameterDirection.Input;

                    parms[10] = new SqlParameter("@debit_amount_type", SqlDbType.VarChar, 50);
                    parms[10].Value = row["debit_amount_type"];
                    parms[10].Direction = ParameterDirection.Input;

                    parms[11] = new SqlParameter("@IIN", SqlDbType.VarChar, 10);
                    parms[11].Value = row["IIN"];
                    parms[11].Direction = ParameterDirection.Input;

                    parms[12] = new SqlParameter("@Investor_name", SqlDbType.VarChar, 500);
                    parms[12].Value = row["Investor_name"];
                    parms[12].Direction = ParameterDirection.Input;

                    parms[13] = new SqlParameter("@Mandate_date", SqlDbType.VarChar, 30);
                    parms[13].Value = row["Mandate_date"];
                    parms[13].Direction = ParameterDirection.Input;

                    parms[14] = new SqlParameter("@Mandate_id", SqlDbType.VarChar, 10);
                    parms[14].Value = row["Mandate_id"];
                    parms[14].Direction = ParameterDirection.Input;

                    parms[15] = new SqlParameter("@Micr_no", SqlDbType.VarChar, 10);
                    parms[15].Value = row["Micr_no"];
                    parms[15].Direction = ParameterDirection.Input;

                    parms[16] = new SqlParameter("@rejection_remarks", SqlDbType.VarChar, 500);
                    parms[16].Value = row["rejection_remarks"];
                    parms[16].Direction = ParameterDirection.Input;

                    parms[17] = new SqlParameter("@umrn_no", SqlDbType.VarChar, 100);
                    parms[17].Value = row["umrn_no"];
                    parms[17].Direction = ParameterDirection.Input;

                    parms[18] = new SqlParameter("@unique_ref_no", SqlDbType.VarChar, 100);
                    parms[18].Value = row["unique_ref_no"];
                    parms[18].Direction = ParameterDirection.Input;

                    parms[19] = new SqlParameter("@Ifsc_code", SqlDbType.VarChar, 100);
                    parms[19].Value = row["Ifsc_code"];
                    parms[19].Direction = ParameterDirection.Input;

                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spUpdateNSEACHMandate";
                    // One call per row; a failure stops the loop, and calls already made for
                    // earlier rows are not undone here.
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
                }
                // Reached only after every row; an empty table also yields "1".
                result = "1";
            }
            catch
            {
                
            }
            // Any exception, including a bad cast of ACHData or a missing column, is caught
            // without rethrowing, so the caller sees only the empty result.
            return result;
        }

        //***********************************************************************************
        //Function to Get NSE Orders Place Order Response
        //***********************************************************************************
        public DataSet GetNSEPlacedOrderDetail(int OrderID,int Trnstype)
        {
            // Fetches the details of one placed order for a given transaction type from
            // spGetNSEPlaceOrderDetails and returns all result tables.
            IDbDataParameter[] parms = null;
            try
            {
                parms = new IDbDataParameter[2];
                parms[0] = new SqlParameter("@OrderID", SqlDbType.Int);
                parms[0].Value = OrderID;
                parms[0].Direction = ParameterDirection.Input;
                // transtype
                parms[1] = new SqlParameter("@Transtype", SqlDbType.Int);
                parms[1].Value = Trnstype;
                parms[1].Direction = ParameterDirection.Input;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSEPlaceOrderDetails";
                DataSet PlaceOrderDetail = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms);

                return PlaceOrderDetail;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Update NSEIIN Status
        //***********************************************************************************
        public void UpdateNSEIINStatus(DBParameters parameters)
        {
            // Sends each row's IIN and one-character status to spNSEIINUpdateStatus.
            IDbDataParameter[] parms = null;
            DataTable dtManualTransInfo = null;
            try
            {
                // Callers must supply DetailsData. Without it, the table stays null and the
                // foreach below throws NullReferenceException, which reaches the caller.
                if (parameters.Item("DetailsData") != null)
                    dtManualTransInfo = (DataTable)parameters.Item("DetailsData").Value;
              
                foreach (DataRow row in dtManualTransInfo.Rows)
                {
                    // A new array per row, with IIN limited to 15 characters and Status to one.
                    parms = new IDbDataParameter[2];
                    parms[0] = new SqlParameter("@IIN", SqlDbType.VarChar, 15);
                    parms[0].Value = row["IIN"];
                    parms[0].Direction = ParameterDirection.Input;


                    parms[1] = new SqlParameter("@Status", SqlDbType.VarChar, 1);
                    parms[1].Value = row["Status"];
                    parms[1].Direction = ParameterDirection.Input;


                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spNSEIINUpdateStatus";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
                }              
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Update NSEOrder Status
        //***********************************************************************************
        public void UpdateNSEOrderStatus(DBParameters parameters)
        {
            // Updates the status of each order row in DetailsData through spNSEOrderUpdateStatus;
            // like the IIN updater, it needs DetailsData to be present.
            IDbDataParameter[] parms = null;
            DataTable dtManualTransInfo = null;
            try
            {
                if (parameters.Item("DetailsData") != null)
                    dtManualTransInfo = (DataTable)parameters.Item("DetailsData").Value;

                // The rows are sent in table order, and a failure stops the loop with earlier
                // updates already sent.
                foreach (DataRow row in dtManualTransInfo.Rows)
                {
                    parms = new IDbDataParameter[4];
                    parms[0] = new SqlParameter("@NSEOrderID", SqlDbType.Int);
                    parms[0].Value = row["NSEOrderID"];
                    parms[0].Direction = ParameterDirection.Input;

                    parms[1] = new SqlParameter("@NSEOrderNo", SqlDbType.VarChar, 30);
                    parms[1].Value = row["NSEOrderNo"];
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@Status", SqlDbType.VarChar, 500);
                    parms[2].Value = row["Status"];
                    parms[2].Direction = ParameterDirection.Input;

                    parms[3] = new SqlParameter("@IsStatusUpdated", SqlDbType.Int);
                    // IsStatusUpdated is an optional column; tables without it send 0 for every
                    // row.
                    if (dtManualTransInfo.Columns.Contains("IsStatusUpdated"))
                    {
                        parms[3].Value = row["IsStatusUpdated"];                     
                    }
                    else
                    {
                        parms[3].Value = 0;
                    }


                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spNSEOrderUpdateStatus";
                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
                }               
            }
            catch
            {
                throw;
            }
        }
      
        //***********************************************************************************
        //Function to Get IIN Details for IIN Upload order File
        //***********************************************************************************
        public DataTable GETIIN()
        {
            // Runs spGETIIN with no parameters, using the two-argument ExecuteDataset overload,
            // and returns only the first result table.
            DataTable dtIIN = null;
            try
            {
               
                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGETIIN";
                 dtIIN = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc).Tables[0];
                return dtIIN;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //***********************************************************************************
        //UseCase    : to get NSEMinAmt uses in purchase & redemption bizlogic
        //***********************************************************************************
        public DataTable GetNSEMinAmt(int groupID, int membID, string Product_Code, string Trxn_type, string Sub_trxn_type)
        {

            // Looks up minimum amounts through spGetNSEMinAmt, using a product code string that
            // carries two values separated by a tilde.
            IDbDataParameter[] parms = null;
            DataTable dtMinAmt = null;
            try
            {
                parms = new IDbDataParameter[6];
                parms[0] = new SqlParameter("@Product_Code", SqlDbType.VarChar, 50);
                
                // The string must contain at least one '~'. For example, "P01~A9" sends "P01" as
                // @Product_Code and "A9" as @NSEAmcCode; without a tilde, ProductCode[1] throws
                // IndexOutOfRangeException.
                string[] ProductCode = Product_Code.Split('~');

                parms[0].Value = ProductCode[0];

                parms[1] = new SqlParameter("@Trxn_type", SqlDbType.VarChar, 50);
                parms[1].Value = Trxn_type;

                parms[2] = new SqlParameter("@Sub_trxn_type", SqlDbType.VarChar, 50);
                parms[2].Value = Sub_trxn_type;
                
                parms[3] = new SqlParameter("@NSEAmcCode", SqlDbType.VarChar, 50);  
                parms[3].Value = ProductCode[1];
                
                // groupID is sent as @FolioID and membID as @FundID.
                parms[4] = new SqlParameter("@FolioID", SqlDbType.Int);  
                parms[4].Value = groupID;
                
                parms[5] = new SqlParameter("@FundID", SqlDbType.Int);  
                parms[5].Value = membID;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetNSEMinAmt";
                dtMinAmt = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];
                return dtMinAmt;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        //***********************************************************************************
        //UseCase    : to delete the IIN registration in NSE Registration
        //***********************************************************************************
        public void DeleteIIN(string NSECustRegiID)
        {
            // Deletes one IIN registration by ID through spDeleteIIN; it returns nothing, and
            // failures reach the caller.
            try
            {
                IDbDataParameter[] parms = null;
             
                parms = new IDbDataParameter[1];
                // The string ID goes into an Int parameter and is converted when the command runs,
                // so it must be numeric text such as "42".
                parms[0] = new SqlParameter("@NSECustRegiID", SqlDbType.Int);
                parms[0].Value = NSECustRegiID;

                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spDeleteIIN";
                dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
              
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        //***********************************************************************************
        //Function to Get NSETaxstatus
        //***********************************************************************************
        public DataTable GetNsetaxstatus(string description)
        {
            // Passes a tax-status description to NSETAXSTATID and returns the first result table;
            // the parameter uses SqlDbType.Text, which has no size limit.
            IDbDataParameter[] parms = null;
            DataTable dtNSEMaster = new DataTable();
            try
            {

                parms = new IDbDataParameter[1];
                parms[0] = new SqlParameter("@NsetaxDesc", SqlDbType.Text);
                parms[0].Value = description;
                parms[0].Direction = ParameterDirection.Input;
                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".NSETAXSTATID";
                dtNSEMaster = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];

                return dtNSEMaster;
            }
            catch
            {
                throw;
            }
        }

        //***********************************************************************************
        //Function to Get WMTAXstatus
        //***********************************************************************************
        public DataTable GetWMtaxstatus(string IINNO)
        {
            // Passes an IIN to WMTAXSTATID and returns the first result table; the IIN is sent
            // with SqlDbType.Text.
            IDbDataParameter[] parms = null;
            DataTable dtNSEMaster = new DataTable();
            try
            {

                parms = new IDbDataParameter[1];
                parms[0] = new SqlParameter("@NSEIIN", SqlDbType.Text);
                parms[0].Value = IINNO;
                parms[0].Direction = ParameterDirection.Input;
                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".WMTAXSTATID";
                dtNSEMaster = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms).Tables[0];

                return dtNSEMaster;
            }
            catch
            {
                throw;
            }
        }
        //***********************************************************************************
        //Function to Save Taxstatusid
        //***********************************************************************************
        public bool UpdateNSETaxstatusid(string nseiin,int taxstatusid)
        { 
          // Stores a tax status ID against an IIN through Updatetaxstatid; true means the call
          // finished, since any failure is rethrown.
          IDbDataParameter[] parms = null;
          try
              {
                  parms = new IDbDataParameter[2];
                  parms[0] = new SqlParameter("@NSEIIN", SqlDbType.Text);
                  parms[0].Value = nseiin;
                  parms[0].Direction = ParameterDirection.Input;

                  parms[1] = new SqlParameter("@taxid", SqlDbType.Int);
                  parms[1].Value = taxstatusid;
                  parms[1].Direction = ParameterDirection.Input;

                  string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".Updatetaxstatid";
                  dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);

                  return true;
              }
              catch
              {
                  throw;
              }

      }

        //***********************************************************************************
        //Function to Save NSE Customer Additional Bank Details
        //***********************************************************************************
        public DataTable SaveAdditionalBank(DBParameters dBParameters)
        {
            // Sends each row of DetailsData to UpdateNseBank, tying all of them to the single
            // NSECustRegiID supplied alongside the table.
            IDbDataParameter[] parms = null;
            DataTable dt = null;
            DataTable ClientBankInfo = null;
          try
          {
               // The cast requires DetailsData to hold a DataTable; anything else fails and is
               // rethrown.
               dt = (DataTable)dBParameters.Item("DetailsData").Value;
                foreach (DataRow row in dt.Rows)
                {
                    parms = new IDbDataParameter[11];
                    parms[0] = new SqlParameter("@bankNo", SqlDbType.Int);
                    // Row columns such as Acc_no, Acc_type and Ifsc_code feed parameters with
                    // different names (@AccoNo, @AccoTypeID, @IFSCCode).
                    parms[0].Value =row["bankNo"];
                    parms[0].Direction = ParameterDirection.Input;

                    parms[1] = new SqlParameter("@AccoNo", SqlDbType.VarChar, 100);
                    parms[1].Value = row["Acc_no"];
                    parms[1].Direction = ParameterDirection.Input;

                    parms[2] = new SqlParameter("@AccoTypeID", SqlDbType.VarChar, 100);
                    parms[2].Value = row["Acc_type"];
                    parms[2].Direction = ParameterDirection.Input;

                    parms[3] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 100);
                    parms[3].Value = row["Ifsc_code"];
                    parms[3].Direction = ParameterDirection.Input;

                    parms[4] = new SqlParameter("@BranName", SqlDbType.VarChar, 500);
                    parms[4].Value = row["Branch_name"];
                    parms[4].Direction = ParameterDirection.Input;

                    parms[5] = new SqlParameter("@bankcity", SqlDbType.VarChar, 500);
                    parms[5].Value = row["bankcity"];
                    parms[5].Direction = ParameterDirection.Input;                    


                    parms[6] = new SqlParameter("@BankName", SqlDbType.VarChar, 500);
                    parms[6].Value = row["Bank_name"];
                    parms[6].Direction = ParameterDirection.Input;

                    parms[7] = new SqlParameter("@BankDetails", SqlDbType.VarChar, 500);
                    parms[7].Value = row["BankDetails"];
                    parms[7].Direction = ParameterDirection.Input;

                    parms[8] = new SqlParameter("@NSECustRegiID", SqlDbType.Int);
                    // This value comes from DBParameters, not from the row, so every row in one
                    // call is saved against the same registration.
                    parms[8].Value = dBParameters.Item("NSECustRegiID").Value;
                    parms[8].Direction = ParameterDirection.Input;

                    parms[9] = new SqlParameter("@ProofAcc", SqlDbType.VarChar, 500);
                    parms[9].Value = row["ProofAcc"];
                    parms[9].Direction = ParameterDirection.Input;

                    // Message allows up to 5000 characters, the widest parameter in this class.
                    parms[10] = new SqlParameter("@Message", SqlDbType.VarChar, 5000);
                    parms[10].Value = row["Message"];
                    parms[10].Direction = ParameterDirection.Input;
              
                    string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".UpdateNseBank";

                    dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);


                }

            }
            catch(Exception ex)
            {
                throw ex;
            }
            return ClientBankInfo;
        }

        //***********************************************************************************
        //Function is to get banknumber & bankifsccode from NSE_custbank
        //***********************************************************************************
        public DataSet GetNSEMembBankDetails(string BankNumber, string Bankifsccodes,int membids)
        {
            // Sends a bank account number, IFSC code and member ID to spCheckBankExists and
            // returns the whole DataSet for the caller to inspect.
            IDbDataParameter[] parms = null;
            try
            {

                parms = new IDbDataParameter[3];
                parms[0] = new SqlParameter("@Banknumb", SqlDbType.VarChar);
                parms[0].Value = BankNumber;
                parms[0].Direction = ParameterDirection.Input;

                parms[1] = new SqlParameter("@Bankifsccode", SqlDbType.VarChar);
                parms[1].Value = Bankifsccodes;
                parms[1].Direction = ParameterDirection.Input;

                parms[2] = new SqlParameter("@membid", SqlDbType.Int);
                parms[2].Value = membids;
                parms[2].Direction = ParameterDirection.Input;
                string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spCheckBankExists";
                DataSet dsBank = dataLibrary.ExecuteDataset(CommandType.StoredProcedure, sqlProc, parms);
                return dsBank;

            }
            catch
            {
                throw;
            }
        }

        //********************************************************************************
        //Function to Save NSE IIN Bank Details
        //********************************************************************************
        public bool SaveNSEIINBankDetails(DBParameters Parameters)
        {
            // Saves each row of the "DetailsDataBank" table through spSaveNSEBankDetailsbymembid,
            // one call per row.
            IDbDataParameter[] parms = null;
            DataTable dtBank = null;
            try
            {
                    // This reads DetailsDataBank, not DetailsData as the other row-driven savers
                    // do; a missing or non-DataTable item fails here and is rethrown.
                    dtBank = (DataTable)Parameters.Item("DetailsDataBank").Value;

                    foreach (DataRow row in dtBank.Rows)
                    {
                        parms = new IDbDataParameter[15];

                        parms[0] = new SqlParameter("@bankAccoNumb", SqlDbType.VarChar, 100);
                        parms[0].Value = row["Acc_no"];
                        parms[0].Direction = ParameterDirection.Input;

                        parms[1] = new SqlParameter("@bankAccoType", SqlDbType.VarChar, 100);
                        parms[1].Value = row["Acc_type"];
                        parms[1].Direction = ParameterDirection.Input;

                        parms[2] = new SqlParameter("@MICRNumb", SqlDbType.VarChar, 100);
                        parms[2].Value = row["Bank_Micrno"];
                        parms[2].Direction = ParameterDirection.Input;

                        parms[3] = new SqlParameter("@NEFTNumb", SqlDbType.VarChar, 100);
                        parms[3].Value = row["Bank_Neft"];
                        parms[3].Direction = ParameterDirection.Input;

                        parms[4] = new SqlParameter("@IFSCCode", SqlDbType.VarChar, 100);
                        parms[4].Value = row["Ifsc_code"];
                        parms[4].Direction = ParameterDirection.Input;

                        parms[5] = new SqlParameter("@bankName", SqlDbType.VarChar, 100);
                        parms[5].Value = row["Bank_name"];
                        parms[5].Direction = ParameterDirection.Input;

                        parms[6] = new SqlParameter("@bankBran", SqlDbType.VarChar, 50);
                        parms[6].Value = row["Branch_name"];
                        parms[6].Direction = ParameterDirection.Input;

                        parms[7] = new SqlParameter("@City", SqlDbType.VarChar, 50);
                        parms[7].Value = row["bankcity"];
                        parms[7].Direction = ParameterDirection.Input;

                        parms[8] = new SqlParameter("@Addr1", SqlDbType.VarChar, 50);
                        parms[8].Value = row["Bank_Addr1"];
                        parms[8].Direction = ParameterDirection.Input;

                        parms[9] = new SqlParameter("@Addr2", SqlDbType.VarChar, 50);
                        parms[9].Value = row["Bank_Addr2"];
                        parms[9].Direction = ParameterDirection.Input;

                        parms[10] = new SqlParameter("@Addr3", SqlDbType.VarChar, 50);
                        parms[10].Value = row["Bank_Addr3"];
                        parms[10].Direction = ParameterDirection.Input;

                        parms[11] = new SqlParameter("@Addr4", SqlDbType.VarChar);
                        parms[11].Value = row["Bank_Addr4"];
                        parms[11].Direction = ParameterDirection.Input;

                        parms[12] = new SqlParameter("@PinCode", SqlDbType.VarChar, 50);
                        parms[12].Value = row["Bank_Pin"];
                        parms[12].Direction = ParameterDirection.Input;

                        // The default flag is a Bit, so Bank_defa must hold a bool or a value that
                        // converts to one.
                        parms[13] = new SqlParameter("@isDefa", SqlDbType.Bit,5);
                        parms[13].Value = row["Bank_defa"];
                        parms[13].Direction = ParameterDirection.Input;

                        parms[14] = new SqlParameter("@membId", SqlDbType.Int);
                        // The member ID comes from each row, so one table can save banks for more
                        // than one member.
                        parms[14].Value = row["Bank_Membid"];
                        parms[14].Direction = ParameterDirection.Input;
                        string sqlProc = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveNSEBankDetailsbymembid";
                        dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, sqlProc, parms);
                    }

                // Returns true once every row is saved; an empty table returns true without any
                // call.
                return true;
                
            }
            catch
            {
                throw;
            }

        }




    }
}
