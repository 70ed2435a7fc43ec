/*
 * Passes client limit uploads, file structure definitions, ledger entries and order checks to SQL
 * Server stored procedures, and returns query results as DataTables. Each procedure name is
 * DataLib.DBInUse, DBSettings.DBObjectOwner and the procedure name joined with dots, and every
 * call goes through the DataLib given to the constructor. Writes send typed SqlParameter arrays,
 * while the ID reads append an integer to the command text. The two upload methods call a
 * procedure once per row and report "unmapped~total" through their ref parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Summary description for MFIClientLimitUpload.
    /// </summary>
    public class MFIClientLimitUpload : IMFIClientLimitUploadDAL
    {
        /// <summary>
        /// Set only in the constructor and used by every method. If it is null, each later call
        /// throws NullReferenceException.
        /// </summary>
        private DataLib objDataLib = null;

        public MFIClientLimitUpload(DataLib datalib)
        {
            try
            {
                objDataLib = datalib;
            }
            catch
            {
                throw;
            }
        }
          
        public bool SaveFileStructure(DataTable dtFileStructure)
        {
            IDbDataParameter[] spParams = null;
            try
            {
                spParams = new IDbDataParameter[2];

                spParams[0] = new SqlParameter("@StruName", System.Data.SqlDbType.VarChar, 50);
                // Only the first row is read, and an empty table throws IndexOutOfRangeException
                // before any database call.
                spParams[0].Value = Convert.ToString(dtFileStructure.Rows[0]["StruName"]);
                spParams[0].Direction = ParameterDirection.Input;

                // SqlParameter cuts string values longer than the declared size, here 50 and 500,
                // before sending.
                spParams[1] = new SqlParameter("@ExcelColumns", System.Data.SqlDbType.VarChar, 500);
                spParams[1].Value = Convert.ToString(dtFileStructure.Rows[0]["ExcelColumns"]);
                spParams[1].Direction = ParameterDirection.Input;

              

                string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieBODStru_Save";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strSpName, spParams);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            { 
            }
        }




        /// <summary>
        /// Calls spClieLedgMast_Save once per row, in row order, reading ClieCode and OpenBal from
        /// each row. Returns true whenever no call throws.
        /// </summary>
        public bool SaveClientLimitUploadFile(DataTable dtClientLimit, ref string output)
        {
            IDbDataParameter[] spParams = null;
            int UnMappedClientCount = 0;
            int totalCount = 0;
            try
            {
                 for (int i = 0; i < dtClientLimit.Rows.Count; i++)
                 {
                      // A fresh array per row keeps each row's output parameter separate, so it
                      // can be read back right after that row's call.
                      spParams = new IDbDataParameter[6];

                    spParams[0] = new SqlParameter("@ClieCode", System.Data.SqlDbType.VarChar, 20);
                    spParams[0].Value = Convert.ToString(dtClientLimit.Rows[i]["ClieCode"]);
                    spParams[0].Direction = ParameterDirection.Input;

                    spParams[1] = new SqlParameter("@OpenBal", SqlDbType.Decimal);
                    // Passed as the raw cell object with no conversion, so a DBNull cell reaches
                    // the procedure as NULL.
                    spParams[1].Value = dtClientLimit.Rows[i]["OpenBal"];
                    spParams[1].Direction = ParameterDirection.Input;

                    spParams[2] = new SqlParameter("@Credits", SqlDbType.Decimal);
                    // Credits, Debits and ClosBal are sent as zero for every uploaded row.
                    spParams[2].Value = 0;
                    spParams[2].Direction = ParameterDirection.Input;

                    spParams[3] = new SqlParameter("@Debits", SqlDbType.Decimal);
                    spParams[3].Value = 0;
                    spParams[3].Direction = ParameterDirection.Input;

                    spParams[4] = new SqlParameter("@ClosBal", SqlDbType.Decimal);
                    spParams[4].Value = 0;
                    spParams[4].Direction = ParameterDirection.Input;

                    spParams[5] = new SqlParameter("@UnMappedClientCount", System.Data.SqlDbType.Int);
                    spParams[5].Value = 0;
                    spParams[5].Direction = ParameterDirection.InputOutput;

              



                    string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieLedgMast_Save";
                    objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strSpName, spParams);

                    // Keeps the last nonzero count returned rather than a sum. For example, if
                    // four rows return 0, 3, 0 and 5, the result is UnMappedClientCount 5 and
                    // totalCount 4, so output is "5~4".
                    if (spParams[5].Value != DBNull.Value && Convert.ToInt32(spParams[5].Value) != 0)
                    {
                        UnMappedClientCount = Convert.ToInt32(spParams[5].Value);
                    }
                    totalCount++;  
                }

                 // An empty table gives "0~0". If a row's call throws, the loop stops, output
                 // keeps the caller's value, and calls already made for earlier rows are not
                 // undone here.
                 output = Convert.ToString(UnMappedClientCount) + "~" + Convert.ToString(totalCount);             
               
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                
            }
        }

        public DataTable GetDetailsData(DBParameters parameters)
        {
            int LedgID = 0;
            LedgID = Convert.ToInt32(parameters.Item("LedgID").Value);
            // LedgID is converted to int and appended as text, so 42 gives
            // "...spGetClieLedgMastByID 42". A value that cannot convert throws before any
            // database call.
            DataTable tblItems = objDataLib.GetDataTable(objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetClieLedgMastByID " + LedgID.ToString());



            return tblItems;
        }

        public DataTable GetStructureDataByID(int StruID)
        {
      
            // StruID is an int, so only digits and a sign reach the command text.
            DataTable tblItems = objDataLib.GetDataTable(objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetClieBODStruDataByID " + StruID.ToString());
           
            return tblItems;
        }

        public DataTable GetStructureData()
        {            
             DataTable tblItems = objDataLib.GetDataTable(objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetClieBODStruData");
            return tblItems;
        }

        public bool DeleteFileStructure(int StruID)
        {
            IDbDataParameter[] spParams = null;

            try
            {
                // Returns true whenever the procedure call does not throw. What is removed is
                // decided entirely by spClieBODStru_Delete.
                spParams = new IDbDataParameter[1];

                spParams[0] = new SqlParameter("@StruID", System.Data.SqlDbType.Int);
                spParams[0].Value = StruID;
                spParams[0].Direction = System.Data.ParameterDirection.Input;

                string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieBODStru_Delete";
                objDataLib.ExecuteNonQuery(System.Data.CommandType.StoredProcedure, strSpName, spParams);

                return true;
            }
            catch
            {
                throw;
            }
        }

        public bool DeleteClientUploadLimitData(int LedgID)
        {
            IDbDataParameter[] spParams = null;

            try
            {
                spParams = new IDbDataParameter[1];

                spParams[0] = new SqlParameter("@LedgID", System.Data.SqlDbType.Int);
                spParams[0].Value = LedgID;
                spParams[0].Direction = System.Data.ParameterDirection.Input;

                string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieLedgMast_Delete";
                objDataLib.ExecuteNonQuery(System.Data.CommandType.StoredProcedure, strSpName, spParams);

                return true;
            }
            catch
            {
                throw;
            }
        }

         public bool ValidateMFIOrder(DBParameters parameters)
        {
            IDbDataParameter[] spParams = null;
            bool Result = false;
            try
            {
                spParams = new IDbDataParameter[3];

                // No size is given, so SqlParameter takes the length from each value.
                spParams[0] = new SqlParameter("@CustRegiID", System.Data.SqlDbType.VarChar);
                spParams[0].Value = Convert.ToString(parameters.Item("CustRegiID").Value);
                spParams[0].Direction = ParameterDirection.Input;

                spParams[1] = new SqlParameter("@PurchaseAmount", SqlDbType.Decimal);
                spParams[1].Value = Convert.ToDecimal(parameters.Item("PurchaseAmount").Value);
                spParams[1].Direction = ParameterDirection.Input;

                spParams[2] = new SqlParameter("@Result", SqlDbType.Decimal);
                spParams[2].Value = 0;
                spParams[2].Direction = ParameterDirection.InputOutput;

               

                string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spValidateMFIOrder";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strSpName, spParams);
                
                // The result stays false when the procedure returns DBNull or zero. A nonzero
                // decimal passes through Convert.ToInt32 first, so 0.4 rounds to 0 and stays
                // false, while 1 becomes true.
                if (spParams[2].Value != DBNull.Value && Convert.ToInt32(spParams[2].Value) != 0)
                {
                    Result = Convert.ToBoolean(spParams[2].Value);
                }
           

                return Result;
            }
            catch
            {
                throw;
            }
        }
         public bool SaveClientLimitUploadFile_PendingLog(DataTable dtClientLimit, ref string output)
        {
            IDbDataParameter[] spParams = null;
            int UnMappedClientCount = 0;
            int totalCount = 0;
            try
            {
                for (int i = 0; i < dtClientLimit.Rows.Count; i++)
                {
                    spParams = new IDbDataParameter[4];

                    spParams[0] = new SqlParameter("@ClieCode", System.Data.SqlDbType.VarChar, 20);
                    spParams[0].Value = Convert.ToString(dtClientLimit.Rows[i]["ClieCode"]);
                    spParams[0].Direction = ParameterDirection.Input;

                    spParams[1] = new SqlParameter("@OpenBal", SqlDbType.Decimal);
                    spParams[1].Value = dtClientLimit.Rows[i]["OpenBal"];
                    spParams[1].Direction = ParameterDirection.Input;

                    spParams[2] = new SqlParameter("@IsDelete", SqlDbType.Int);
                    // The row index is sent, so the first row gets 0 and each later row a nonzero
                    // value; three rows send 0, 1 and 2. Reordering the rows changes which one is
                    // sent 0.
                    spParams[2].Value = i;
                    spParams[2].Direction = ParameterDirection.Input;

                    spParams[3] = new SqlParameter("@UnMappedClientCount", System.Data.SqlDbType.Int);
                    spParams[3].Value = 0;
                    spParams[3].Direction = ParameterDirection.InputOutput;

                    string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieLedgMast_Save_PendingLog";
                    objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strSpName, spParams);

                    // Same as the other upload: the last nonzero count wins, and output takes the
                    // form "unmapped~total".
                    if (spParams[3].Value != DBNull.Value && Convert.ToInt32(spParams[3].Value) != 0)
                    {
                        UnMappedClientCount = Convert.ToInt32(spParams[3].Value);
                    }
                    totalCount++;
                }

                output = Convert.ToString(UnMappedClientCount) + "~" + Convert.ToString(totalCount);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

            }
        }
         public DataTable GetPendingLogData()
         {
             try
             {
                 DataTable tblItems = objDataLib.GetDataTable(objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetPendingLogData");



                 return tblItems;
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {

             }
            
         }
         public bool SaveClieLedgEntry(DBParameters parameters)
         {
             IDbDataParameter[] spParams = null;
             try
             {
                 spParams = new IDbDataParameter[8];


                 spParams[0] = new SqlParameter("@TranType", SqlDbType.Int);
                 // Each value is read by name and converted. A DBNull value makes Convert.ToInt32,
                 // ToDecimal or ToBoolean throw InvalidCastException, while Convert.ToString turns
                 // it into an empty string.
                 spParams[0].Value = Convert.ToInt32(parameters.Item("TranType").Value);
                 spParams[0].Direction = ParameterDirection.Input;

                 spParams[1] = new SqlParameter("@TranAmou", SqlDbType.Decimal);
                 spParams[1].Value = Convert.ToDecimal(parameters.Item("TranAmou").Value);
                 spParams[1].Direction = ParameterDirection.Input;

                 spParams[2] = new SqlParameter("@IsCredit", System.Data.SqlDbType.Bit);
                 // Accepts boolean objects, numbers (nonzero is true), and "True" or "False" in
                 // any case; any other string throws FormatException.
                 spParams[2].Value = Convert.ToBoolean(parameters.Item("IsCredit").Value);
                 spParams[2].Direction = ParameterDirection.Input;

                 // Remarks and RefeID are cut to 100 and 25 characters if longer.
                 spParams[3] = new SqlParameter("@Remarks", System.Data.SqlDbType.VarChar, 100);
                 spParams[3].Value = Convert.ToString(parameters.Item("Remarks").Value);
                 spParams[3].Direction = ParameterDirection.Input;

                 spParams[4] = new SqlParameter("@RefeID", System.Data.SqlDbType.VarChar, 25);
                 spParams[4].Value = Convert.ToString(parameters.Item("RefeID").Value);
                 spParams[4].Direction = ParameterDirection.Input;

                 spParams[5] = new SqlParameter("@CustRegiID", SqlDbType.Int);
                 spParams[5].Value = Convert.ToInt32(parameters.Item("CustRegiID").Value);
                 spParams[5].Direction = ParameterDirection.Input;


                 spParams[6] = new SqlParameter("@IsOrderPlaced", SqlDbType.Int);
                 spParams[6].Value = Convert.ToInt32(parameters.Item("IsOrderPlaced").Value);
                 spParams[6].Direction = ParameterDirection.Input;

                 spParams[7] = new SqlParameter("@IsSuccess", SqlDbType.Int);
                 spParams[7].Value = Convert.ToInt32(parameters.Item("IsSuccess").Value);
                 spParams[7].Direction = ParameterDirection.Input;

                 string strSpName = objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spClieLedgEntry";
                 objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strSpName, spParams);

                 return true;
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {

             }
         }

        public DataTable GetLedgerAmountByCustRegiID(int CustRegiD)
        {
            try
            {

                // The int ID is appended as text, so 7 gives "...spGetLedgerAmountByCustRegiID 7".
                DataTable tblItems = objDataLib.GetDataTable(objDataLib.DBInUse + "." + DBSettings.DBObjectOwner + ".spGetLedgerAmountByCustRegiID " + CustRegiD.ToString());

                return tblItems;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

            }
        }
    }
}
