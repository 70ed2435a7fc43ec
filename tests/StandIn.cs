using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using SqlServerStandIn;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once for all tests, on the port of the connection string
    /// that the tests' settings name, and gives the tests DataLib as a caller builds it.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Server server;

        public StandIn()
        {
            XmlDocument databases = new XmlDocument();
            databases.Load(ConfigurationManager.AppSettings["ConfigFilePath"]);
            XmlElement database = (XmlElement)databases.SelectSingleNode("//database[@key='" + ConfigurationManager.AppSettings["DBSourceKey"] + "']");
            string dataSource = new SqlConnectionStringBuilder(database.GetAttribute("connectionString")).DataSource;
            server = Server.Start(int.Parse(dataSource.Substring(dataSource.IndexOf(',') + 1)));
        }

        public static DataLib DataLib()
        {
            return new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
        }

        /// <summary>Runs plain SQL on the stand-in's store, its values bound as @p0, @p1, ...</summary>
        public static DataTable Sql(string sql, params object[] values)
        {
            IDbDataParameter[] parameters = new IDbDataParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
                parameters[i] = new SqlParameter("@p" + i, values[i] ?? DBNull.Value);
            DataLib dataLib = DataLib();
            try
            {
                DataSet result = dataLib.ExecuteDataset(CommandType.Text, sql, parameters);
                return result.Tables.Count > 0 ? result.Tables[0] : null;
            }
            finally
            {
                dataLib.Close();
            }
        }

        /// <summary>A table of text columns with these rows, as a caller hands one in.</summary>
        public static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>DBParameters filled from name, value, name, value, ...</summary>
        public static DBParameters Parameters(params object[] pairs)
        {
            DBParameters parameters = new DBParameters();
            for (int i = 0; i < pairs.Length; i += 2)
                parameters.Add((string)pairs[i], pairs[i + 1]);
            return parameters;
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    /// <summary>A test on the stand-in, with a DataLib of its own that it closes at the end.</summary>
    [Collection("StandIn")]
    public abstract class StandInTest : IDisposable
    {
        protected readonly DataLib dataLib = StandIn.DataLib();

        public void Dispose()
        {
            dataLib.Close();
        }
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
