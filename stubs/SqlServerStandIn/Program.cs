// SqlServerStandIn: a plain stand-in for SQL Server, for the tests and the example only. It is not
// SQL Server. It speaks the part of TDS 7.4 that System.Data.SqlClient uses here (prelogin without
// encryption, login, SQL batches, RPC calls, transactions) and runs every request on one in-memory
// SQLite store, loaded at start from procedures/*.sql (see Store.cs for their format).
//
//     dotnet run --project stubs/SqlServerStandIn [-- PORT]      (listens on 127.0.0.1, default 14330)

namespace SqlServerStandIn
{
    public static class Program
    {
        public const int DefaultPort = 14330;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            using (Server server = Server.Start(port))
            {
                Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
