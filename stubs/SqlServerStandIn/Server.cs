// Part of the SQL Server stand-in (see Program.cs): the TCP listener and the TDS messages.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Listens on 127.0.0.1 and serves each client connection on its own thread.</summary>
    public sealed class Server : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Store store;

        private Server(int port, Store store)
        {
            this.store = store;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Loads the procedures that lie beside the program and starts listening.</summary>
        public static Server Start(int port)
        {
            Server server = new Server(port, Store.Load(Path.Combine(AppContext.BaseDirectory, "procedures")));
            server.listener.Start();
            new Thread(server.AcceptLoop) { IsBackground = true }.Start();
            return server;
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Session session = new Session(client.GetStream(), store);
            try
            {
                session.Run();
            }
            catch (IOException)
            {
            }
            finally
            {
                session.End();
                client.Dispose();
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    internal sealed class Session
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, TransactionManager = 0x0E, Attention = 0x06;
        private const int PacketSize = 4096;

        private readonly Stream stream;
        private readonly Store store;
        private long transactionId;

        public Session(Stream stream, Store store)
        {
            this.stream = stream;
            this.store = store;
        }

        public void Run()
        {
            while (true)
            {
                byte type;
                byte[] message = ReadMessage(out type);
                if (message == null)
                    return;
                byte[] reply;
                switch (type)
                {
                    case PreLogin:
                        reply = PreLoginReply();
                        break;
                    case Login7:
                        reply = LoginReply(message);
                        break;
                    case Attention:
                        // SQL Server stops the running request and then acknowledges. Here each
                        // request has already been answered before its next message is read, so
                        // only the acknowledging DONE is sent.
                        Tokens done = new Tokens();
                        done.Done(Tokens.DoneToken, 0x20, 0, 0);
                        reply = done.ToArray();
                        break;
                    default:
                        // Requests from all sessions run one at a time under a lock on the shared
                        // store, unlike SQL Server, which runs sessions side by side.
                        lock (store)
                        {
                            reply = Answer(type, message);
                        }
                        break;
                }
                Send(reply);
            }
        }

        /// <summary>A connection that ends inside its transaction rolls it back.</summary>
        public void End()
        {
            lock (store)
            {
                if (transactionId != 0)
                    store.Rollback();
                transactionId = 0;
            }
        }

        private byte[] Answer(byte type, byte[] message)
        {
            Tokens reply = new Tokens();
            try
            {
                TdsReader reader = new TdsReader(message);
                reader.SkipAllHeaders();
                if (type == SqlBatch)
                    store.Batch(reader.RemainingText(), null, reply, false);
                else if (type == Rpc)
                    RunRpc(reader, reply);
                else if (type == TransactionManager)
                    RunTransactionRequest(reader, reply);
                else
                    throw new StandInException(50000, "Message type " + type + " is not served by the stand-in.");
            }
            catch (Exception ex)
            {
                reply = new Tokens();
                StandInException standIn = ex as StandInException;
                reply.Error(standIn != null ? standIn.Number : 50000, ex.Message);
                reply.Done(type == Rpc ? Tokens.DoneProc : Tokens.DoneToken, 0x02, 0, 0);
            }
            return reply.ToArray();
        }

        private void RunRpc(TdsReader reader, Tokens reply)
        {
            string name;
            ushort nameLength = reader.UShort();
            if (nameLength == 0xFFFF)
            {
                ushort procId = reader.UShort();
                if (procId != 10)
                    throw new StandInException(50000, "Only sp_executesql is served among the special procedures, not " + procId + ".");
                name = "sp_executesql";
            }
            else
            {
                name = reader.Text(nameLength);
            }
            reader.UShort(); // option flags
            List<RpcParameter> parameters = new List<RpcParameter>();
            while (!reader.AtEnd && reader.Peek() != 0x80 && reader.Peek() != 0xFF)
                parameters.Add(TdsTypes.ReadParameter(reader));

            if (string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                Variables variables = new Variables();
                foreach (RpcParameter parameter in parameters.Skip(2))
                    variables.Set(parameter.Name, parameter.Value);
                store.Batch(Convert.ToString(parameters[0].Value), variables, reply, true);
                reply.ReturnStatus(0);
                for (int i = 2; i < parameters.Count; i++)
                {
                    if (parameters[i].IsOutput)
                        reply.ReturnValue(i, parameters[i], variables.Get(parameters[i].Name));
                }
            }
            else
            {
                Variables variables = store.Call(Store.ProcedureName(name), parameters, null, null, reply);
                reply.ReturnStatus(variables.ReturnStatus);
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i].IsOutput)
                        reply.ReturnValue(i, parameters[i], variables.Get(parameters[i].Name));
                }
            }
            reply.Done(Tokens.DoneProc, 0x00, 0, 0);
        }

        private void RunTransactionRequest(TdsReader reader, Tokens reply)
        {
            ushort request = reader.UShort();
            switch (request)
            {
                // Only begin, commit and rollback are served; SQL Server also takes savepoint and
                // other requests.
                case 5: // begin
                    store.Begin();
                    transactionId = store.NextTransactionId();
                    reply.TransactionChange(8, transactionId, 0);
                    break;
                case 7: // commit
                    store.Commit();
                    reply.TransactionChange(9, 0, transactionId);
                    transactionId = 0;
                    break;
                case 8: // rollback
                    store.Rollback();
                    reply.TransactionChange(10, 0, transactionId);
                    transactionId = 0;
                    break;
                default:
                    throw new StandInException(50000, "Transaction request " + request + " is not served by the stand-in.");
            }
            reply.Done(Tokens.DoneToken, 0x00, 0, 0);
        }

        private static byte[] PreLoginReply()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
            byte[][] options = { new byte[] { 16, 0, 0x10, 0x00, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
            MemoryStream body = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                body.WriteByte((byte)i);
                body.WriteByte((byte)(offset >> 8));
                body.WriteByte((byte)offset);
                body.WriteByte((byte)(options[i].Length >> 8));
                body.WriteByte((byte)options[i].Length);
                offset += options[i].Length;
            }
            body.WriteByte(0xFF);
            foreach (byte[] option in options)
                body.Write(option, 0, option.Length);
            return body.ToArray();
        }

        private static byte[] LoginReply(byte[] login)
        {
            int offset = BitConverter.ToUInt16(login, 68);
            int length = BitConverter.ToUInt16(login, 70);
            string database = Encoding.Unicode.GetString(login, offset, length * 2);
            Tokens reply = new Tokens();
            // No user name or password is checked, and the database named in the login becomes
            // current whether or not it exists; SQL Server refuses such logins.
            reply.EnvChange(1, database, "master");
            reply.CollationChange();
            // The packet size is always 4096 whatever the client asked for, whereas SQL Server
            // grants the requested size within its limits.
            reply.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
            reply.LoginAck();
            reply.Done(Tokens.DoneToken, 0x00, 0, 0);
            return reply.ToArray();
        }

        private byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(header, 8))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadExactly(body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            int max = PacketSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(max, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                // The session id bytes of each header stay zero, whereas SQL Server fills in the
                // session's id.
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < payload.Length);
            stream.Flush();
        }
    }

    /// <summary>An error that the stand-in answers with an ERROR token of this number.</summary>
    public sealed class StandInException : Exception
    {
        public StandInException(int number, string message)
            : base(message)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }
}
