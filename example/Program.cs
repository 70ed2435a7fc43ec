/*
 * Builds the DataLib first because the DAL is constructed on it. It then saves one structure row
 * and prints every stored structure. The finally block closes any shared connection the DataLib
 * opened, even when a call throws.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;

namespace Example
{
    /// <summary>
    /// Saves an upload file structure through IMFIClientLimitUploadDAL and prints the structures
    /// read back, on the database that App.config and databases.config name.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Makes a relative ConfigFilePath resolve beside the executable, whatever folder the
            // program is started from.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            DataLib dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
            try
            {
                IMFIClientLimitUploadDAL dal = new MFIClientLimitUpload(dataLib);

                DataTable structure = new DataTable();
                structure.Columns.Add("StruName");
                structure.Columns.Add("ExcelColumns");
                // The first argument, if given, names the structure. ExcelColumns is one
                // comma-separated string, here holding two column names.
                structure.Rows.Add(args.Length > 0 ? args[0] : "Client limits", "ClieCode,OpenBal");
                dal.SaveFileStructure(structure);

                foreach (DataRow row in dal.GetStructureData().Rows)
                    Console.WriteLine(row["StruID"] + "\t" + row["StruName"] + "\t" + row["ExcelColumns"]);
            }
            finally
            {
                dataLib.Close();
            }
        }
    }
}
