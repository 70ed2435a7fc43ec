namespace Bralerio.Shared.VMGold
{
    using System.Configuration;

    /// <summary>
    /// Database names and the object owner, from the application's settings.
    /// </summary>
    public static class DBSettings
    {
        public static string DBObjectOwner
        {
            get { return ConfigurationManager.AppSettings["DBObjectOwner"]; }
        }

        public static string SysWebDBName
        {
            get { return ConfigurationManager.AppSettings["SysWebDBName"]; }
        }

        /// <summary>The application database that goes with dbName (setting "AppDBName.dbName").</summary>
        public static string AppDBName(string dbName)
        {
            return ConfigurationManager.AppSettings["AppDBName." + dbName];
        }

        /// <summary>The common database that goes with dbName (setting "CommonDBName.dbName").</summary>
        public static string CommonDBName(string dbName)
        {
            return ConfigurationManager.AppSettings["CommonDBName." + dbName];
        }
    }
}
