/*
 * Declares the client-limit upload contract. Structures and upload rows travel as DataTables, the
 * two upload saves hand back a message through ref output, and the other writes report a bool.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;
    using Bralerio.Shared;

    public interface IMFIClientLimitUploadDAL
    {
        bool SaveFileStructure(DataTable dtFileStructure);
        bool SaveClientLimitUploadFile(DataTable dtClientLimit, ref string output);
        DataTable GetDetailsData(DBParameters parameters);
        DataTable GetStructureDataByID(int StruID);
        /// <summary>
        /// Program reads StruID, StruName and ExcelColumns from the rows this returns.
        /// </summary>
        DataTable GetStructureData();
        bool DeleteFileStructure(int StruID);
        bool DeleteClientUploadLimitData(int LedgID);
        bool ValidateMFIOrder(DBParameters parameters);
        bool SaveClientLimitUploadFile_PendingLog(DataTable dtClientLimit, ref string output);
        DataTable GetPendingLogData();
        bool SaveClieLedgEntry(DBParameters parameters);
        DataTable GetLedgerAmountByCustRegiID(int CustRegiD);
    }
}
