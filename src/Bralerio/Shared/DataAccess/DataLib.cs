/*
 * Reads a connection string from an XML databases file once, at construction, and runs SQL Server
 * commands through overloads that funnel into one private worker per result kind. Overloads
 * without a connection or transaction share one lazily opened connection until Close, while
 * GetConnection hands out separate connections that the caller owns. Every command is built by
 * BuildCommand, and the Execute workers clear its parameters afterwards.
 */
namespace Bralerio.Shared.DataAccess
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;

    /// <summary>
    /// Runs commands on SQL Server for the DAL classes. The connection string is the one stored
    /// under a database key in a plain XML databases file:
    /// &lt;databases&gt;&lt;database key="..." connectionString="..." /&gt;&lt;/databases&gt;
    /// </summary>
    public class DataLib
    {
        #region Private Members
        /// <summary>
        /// Set by the constructor and never changed; every connection this class opens uses it.
        /// </summary>
        private string connectionString = null;
        private string dbInUse = null;
        /// <summary>
        /// Shared by every overload that takes no connection or transaction. It is null until the
        /// first such call and again after Close.
        /// </summary>
        private SqlConnection connection = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Throws if the file cannot be loaded or parsed, if no element carries the key, or if the
        /// connection string cannot be parsed. No connection is opened here.
        /// </summary>
        public DataLib(string dbKey, string configFile)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(configFile);
                foreach (XmlElement database in document.GetElementsByTagName("database"))
                {
                    // The loop does not stop at a match, so when two elements share a key the
                    // later one wins. For example, key A on the first and fourth elements gives
                    // the fourth element's string.
                    if (database.GetAttribute("key") == dbKey)
                        connectionString = database.GetAttribute("connectionString");
                }
                if (connectionString == null)
                    throw new ArgumentException("No connection string under the key '" + dbKey + "' in " + configFile);
                dbInUse = new SqlConnectionStringBuilder(connectionString).InitialCatalog;
            }
            catch
            {
                throw;
            }
        }

        #endregion Constructor

        #region Properties

        /// <summary>The Initial Catalog of the connection string in use.</summary>
        public string DBInUse
        {
            get { return dbInUse; }
        }

        #endregion Properties

        #region Connections

        /// <summary>An open connection that the caller owns, closes and begins transactions on.</summary>
        public IDbConnection GetConnection()
        {
            // Each call opens a new connection, separate from the shared one. Close does not touch
            // it, so the caller must dispose it.
            SqlConnection newConnection = new SqlConnection(connectionString);
            newConnection.Open();
            return newConnection;
        }

        /// <summary>Closes the connection that this DataLib runs its own calls on.</summary>
        public void Close()
        {
            // Calling Close twice is harmless, and a later call that needs the shared connection
            // opens a fresh one.
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        private SqlConnection OwnConnection()
        {
            // Opened on first use and reused for every later call until Close, so commands through
            // it run one after another.
            if (connection == null)
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
            }
            return connection;
        }

        private static SqlCommand BuildCommand(IDbConnection conn, IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            // Because of these casts, conn and trans must be SqlClient objects; any other
            // IDbConnection fails with InvalidCastException.
            SqlCommand command = new SqlCommand(commandText, (SqlConnection)conn, (SqlTransaction)trans);
            command.CommandType = commandType;
            // Zero means no time limit, so a long-running command waits until the server finishes.
            command.CommandTimeout = 0;
            if (commandParameters != null)
            {
                foreach (IDbDataParameter parameter in commandParameters)
                {
                    // Null array entries are skipped, so callers can leave optional parameter
                    // slots null.
                    if (parameter != null)
                        command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        #endregion Connections

        #region ExecuteDataset

        public DataSet ExecuteDataset(CommandType commandType, string commandText)
        {
            return ExecuteDataset(OwnConnection(), null, commandType, commandText, null);
        }

        public DataSet ExecuteDataset(CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            return ExecuteDataset(OwnConnection(), null, commandType, commandText, commandParameters);
        }

        public DataSet ExecuteDataset(IDbConnection conn, CommandType commandType, string commandText)
        {
            return ExecuteDataset(conn, null, commandType, commandText, null);
        }

        public DataSet ExecuteDataset(IDbConnection conn, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            return ExecuteDataset(conn, null, commandType, commandText, commandParameters);
        }

        public DataSet ExecuteDataset(IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            // Runs on the transaction's own connection, so trans must be non-null.
            return ExecuteDataset(trans.Connection, trans, commandType, commandText, commandParameters);
        }

        private DataSet ExecuteDataset(IDbConnection conn, IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            DataSet ds = new DataSet();
            using (SqlCommand command = BuildCommand(conn, trans, commandType, commandText, commandParameters))
            {
                try
                {
                    // The adapter adds one table per result set, named Table, Table1 and so on.
                    new SqlDataAdapter(command).Fill(ds);
                }
                finally
                {
                    // A SqlParameter can belong to only one command at a time. Clearing the
                    // parameters here, even after a failure, lets the caller pass the same
                    // parameter objects to another call.
                    command.Parameters.Clear();
                }
            }
            return ds;
        }

        #endregion ExecuteDataset

        #region ExecuteNonQuery

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(OwnConnection(), null, commandType, commandText, null);
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            return ExecuteNonQuery(OwnConnection(), null, commandType, commandText, commandParameters);
        }

        public int ExecuteNonQuery(IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            return ExecuteNonQuery(trans.Connection, trans, commandType, commandText, commandParameters);
        }

        private int ExecuteNonQuery(IDbConnection conn, IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            using (SqlCommand command = BuildCommand(conn, trans, commandType, commandText, commandParameters))
            {
                try
                {
                    // Returns the rows affected. SQL Server gives -1 when no count is reported,
                    // for example under SET NOCOUNT ON.
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        #endregion ExecuteNonQuery

        #region ExecuteScalar

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            return ExecuteScalar(OwnConnection(), commandType, commandText, null);
        }

        public object ExecuteScalar(CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            return ExecuteScalar(OwnConnection(), commandType, commandText, commandParameters);
        }

        public object ExecuteScalar(IDbConnection conn, CommandType commandType, string commandText)
        {
            return ExecuteScalar(conn, commandType, commandText, null);
        }

        private object ExecuteScalar(IDbConnection conn, CommandType commandType, string commandText, IDbDataParameter[] commandParameters)
        {
            using (SqlCommand command = BuildCommand(conn, null, commandType, commandText, commandParameters))
            {
                try
                {
                    // Returns the first column of the first row, null when there are no rows, and
                    // DBNull.Value when that cell is NULL.
                    return command.ExecuteScalar();
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        #endregion ExecuteScalar

        #region GetDataTable

        public DataTable GetDataTable(string commandText)
        {
            return GetDataTable(commandText, CommandType.Text, null);
        }

        public DataTable GetDataTable(string commandText, CommandType commandType)
        {
            return GetDataTable(commandText, commandType, null);
        }

        public DataTable GetDataTable(string commandText, CommandType commandType, string tableName)
        {
            DataTable table = new DataTable(tableName);
            // Always runs on the shared connection, with no parameters and no transaction.
            using (SqlCommand command = BuildCommand(OwnConnection(), null, commandType, commandText, null))
            {
                new SqlDataAdapter(command).Fill(table);
            }
            return table;
        }

        #endregion GetDataTable
    }
}
