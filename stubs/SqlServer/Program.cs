// Stand-in for the SQL Server database of the previous version: command line start.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pcs.xml");
            for (int i = 0; i < args.Length; i += 2)
            {
                switch (i + 1 < args.Length ? args[i] : "")
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: SqlServerStandIn [--port N] [--data FILE]"); return 1;
                }
            }
            using (var server = new SqlServerStandIn(port, data))
            {
                server.Start();
                Console.WriteLine("Listening on 127.0.0.1:{0}, database {1}", port, data);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
