// Stand-in for the SQL Server database of the previous version: the TDS protocol as the client
// library speaks it (PRELOGIN, LOGIN7 with the NTLM exchange of Windows authentication, SQL batches,
// RPC requests of sp_executesql) on 127.0.0.1, answering from the tables of a data file (Tables.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
    public partial class SqlServerStandIn : IDisposable
    {
        const byte SqlBatch = 1, Rpc = 3, Reply = 4, Login7 = 0x10, Sspi = 0x11, PreLogin = 0x12;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly int port;
        readonly List<TcpClient> clients = new List<TcpClient>();
        TcpListener listener;
        volatile bool stopped;

        public SqlServerStandIn(int port, string dataFile)
        {
            this.port = port;
            LoadTables(dataFile);
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            stopped = true;
            listener?.Stop();
            lock (clients)
                foreach (var c in clients) c.Close();
        }

        void Accept()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    switch (type)
                    {
                        case PreLogin: Send(stream, PreLoginReply()); break;
                        case Login7:
                            int ib = BitConverter.ToUInt16(message, 78), cb = BitConverter.ToUInt16(message, 80);
                            if (cb > 0 && Ntlm.IsNegotiate(message, ib, cb))
                            {
                                Send(stream, Token(0xED, w => w.Write(Ntlm.Challenge(message, ib, cb)), true));
                                // The NTLM authenticate message that follows is read but never
                                // checked, so any Windows identity gets in, whereas SQL Server
                                // verifies it.
                                if (ReadMessage(stream, out type) == null || type != Sspi) return;
                            }
                            // The login name and password are never looked at, and the database
                            // named in LOGIN7 is acknowledged without checking that it exists,
                            // where SQL Server refuses a wrong one. An empty name stays empty here
                            // rather than becoming the login's default database.
                            Send(stream, LoginAck(ReadLoginString(message, 68)));
                            break;
                        case SqlBatch: Send(stream, Execute(Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message)), new Dictionary<string, string>(), false)); break;
                        case Rpc: Send(stream, ExecuteRpc(message)); break;
                        // Attention (6) and transaction manager requests (14) also land here and
                        // get an error token, whereas SQL Server acts on them.
                        default: Send(stream, Error(102, "The stand-in does not handle TDS message type " + type + ".", false)); break;
                    }
                }
            }
            catch (Exception e)
            {
                if (!stopped) Console.Error.WriteLine("SQL stand-in: " + e.Message);
            }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        // A message is one or more packets: type, status (bit 0 = last), big-endian length, SPID, id, window.
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 1) != 0) return message.ToArray();
            }
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0) return false;
            return true;
        }

        static void Send(Stream stream, byte[] payload)
        {
            const int chunk = 4096 - 8;
            int offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(chunk, payload.Length - offset);
                bool last = offset + n == payload.Length;
                stream.Write(new byte[] { Reply, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(payload, offset, n);
                offset += n;
            } while (offset < payload.Length);
        }

        // Options VERSION, ENCRYPTION (2 = not supported, so the session stays in clear), INSTOPT, THREADID, MARS.
        static byte[] PreLoginReply()
        {
            var data = new byte[][] { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var ms = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                ms.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)data[i].Length }, 0, 5);
                offset += data[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (var d in data) ms.Write(d, 0, d.Length);
            return ms.ToArray();
        }

        static string ReadLoginString(byte[] login, int at)
        {
            return Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
        }

        static byte[] LoginAck(string database)
        {
            var ms = new MemoryStream();
            Append(ms, EnvChange(1, BVarChar(database), BVarChar("master")));
            Append(ms, EnvChange(7, Bytes(w => { w.Write((byte)Collation.Length); w.Write(Collation); }), new byte[] { 0 }));
            // The packet size is always acknowledged as 4096, whatever size the client asked for
            // in LOGIN7, while SQL Server reports the size it agreed to; Send splits replies to
            // match this value.
            Append(ms, EnvChange(4, BVarChar("4096"), BVarChar("4096")));
            Append(ms, Token(0xAD, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0, 0, 4 });
                w.Write(BVarChar("pcs stand-in"));
                w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            }, true));
            Append(ms, Done(0xFD, 0, 0, 0));
            return ms.ToArray();
        }

        static byte[] EnvChange(byte kind, byte[] newValue, byte[] oldValue)
        {
            return Token(0xE3, w => { w.Write(kind); w.Write(newValue); w.Write(oldValue); }, true);
        }

        static byte[] Error(int number, string text, bool rpc)
        {
            var ms = new MemoryStream();
            Append(ms, Token(0xAA, w =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)text.Length);
                w.Write(Encoding.Unicode.GetBytes(text));
                w.Write(BVarChar("pcs"));
                w.Write(BVarChar(""));
                w.Write(1);
            }, true));
            Append(ms, Done(rpc ? (byte)0xFE : (byte)0xFD, 2, 0, 0));
            return ms.ToArray();
        }

        static byte[] Done(byte token, ushort status, ushort command, long rows)
        {
            return Token(token, w => { w.Write(status); w.Write(command); w.Write(rows); }, false);
        }

        static byte[] Token(byte token, Action<BinaryWriter> write, bool sized)
        {
            byte[] body = Bytes(write);
            return Bytes(w =>
            {
                w.Write(token);
                if (sized) w.Write((ushort)body.Length);
                w.Write(body);
            });
        }

        static byte[] Bytes(Action<BinaryWriter> write)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms)) write(w);
            return ms.ToArray();
        }

        static byte[] BVarChar(string s)
        {
            return Bytes(w => { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); });
        }

        static void Append(MemoryStream ms, byte[] bytes)
        {
            ms.Write(bytes, 0, bytes.Length);
        }

        // SQL batches and RPC requests start with ALL_HEADERS, whose first DWORD is its total length.
        static int HeadersLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        // RPC: procedure (0xFFFF + id 10 = sp_executesql, or its name), option flags, then the
        // parameters: @stmt, @params (the declarations), then the values by name.
        byte[] ExecuteRpc(byte[] message)
        {
            int at = HeadersLength(message);
            int nameLength = BitConverter.ToUInt16(message, at);
            at += 2;
            string procedure;
            if (nameLength == 0xFFFF)
            {
                procedure = BitConverter.ToUInt16(message, at) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(message, at);
                at += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(message, at, nameLength * 2);
                at += nameLength * 2;
            }
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                return Error(2812, "Could not find stored procedure '" + procedure + "'.", true);
            at += 2;
            var values = new List<KeyValuePair<string, string>>();
            try
            {
                while (at < message.Length)
                {
                    string name = Encoding.Unicode.GetString(message, at + 1, message[at] * 2);
                    at += 1 + message[at] * 2 + 1;
                    values.Add(new KeyValuePair<string, string>(name, ReadValue(message, ref at)));
                }
            }
            catch (NotSupportedException e)
            {
                return Error(8016, e.Message, true);
            }
            if (values.Count == 0 || values[0].Value == null)
                return Error(8144, "sp_executesql expects the parameter '@statement'.", true);
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // values[1], the @params declarations, is skipped and never parsed, so undeclared or
            // mistyped values pass and all stay text, whereas SQL Server checks each value against
            // its declaration.
            for (int i = 2; i < values.Count; i++) parameters[values[i].Key] = values[i].Value;
            return Execute(values[0].Value, parameters, true);
        }

        // TYPE_INFO and value of a text parameter (nvarchar up to 4000 characters), as the client sends strings.
        static string ReadValue(byte[] m, ref int at)
        {
            if (m[at] != 0xE7 || BitConverter.ToUInt16(m, at + 1) == 0xFFFF)
                throw new NotSupportedException("The stand-in takes only nvarchar(1..4000) parameters.");
            int length = BitConverter.ToUInt16(m, at + 8);
            at += 10;
            if (length == 0xFFFF) return null;
            at += length;
            return Encoding.Unicode.GetString(m, at - length, length);
        }

        // One result set: COLMETADATA (every column nvarchar(4000)), ROWs, then DONE, or for an RPC
        // DONEINPROC, RETURNSTATUS 0 and DONEPROC.
        static byte[] ResultSet(string[] columns, List<string[]> rows, bool rpc)
        {
            var ms = new MemoryStream();
            Append(ms, Bytes(w =>
            {
                w.Write((byte)0x81);
                w.Write((ushort)columns.Length);
                foreach (string c in columns)
                {
                    w.Write(0);
                    w.Write((ushort)1);
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                    w.Write(BVarChar(c));
                }
                foreach (var row in rows)
                {
                    w.Write((byte)0xD1);
                    foreach (string v in row)
                    {
                        if (v == null) { w.Write((ushort)0xFFFF); continue; }
                        byte[] b = Encoding.Unicode.GetBytes(v);
                        w.Write((ushort)b.Length);
                        w.Write(b);
                    }
                }
            }));
            if (!rpc) Append(ms, Done(0xFD, 0x10, 0xC1, rows.Count));
            else
            {
                Append(ms, Done(0xFF, 0x10, 0xC1, rows.Count));
                Append(ms, Bytes(w => { w.Write((byte)0x79); w.Write(0); }));
                Append(ms, Done(0xFE, 0, 0xE0, 0));
            }
            return ms.ToArray();
        }
    }
}
