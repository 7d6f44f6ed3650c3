// Stand-in for the transcoding server the admin program administers and for the job controller
// the console tool queues to: command line start.
using System;
using System.Threading;

namespace TranscodeServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            int apiPort = 1120, controllerPort = 1301;
            string role = null, apiFolder = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                switch (i + 1 < args.Length ? args[i] : "")
                {
                    case "--api-port": apiPort = int.Parse(args[i + 1]); break;
                    case "--controller-port": controllerPort = int.Parse(args[i + 1]); break;
                    case "--role": role = args[i + 1]; break;
                    case "--api-folder": apiFolder = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: TranscodeServer [--api-port N] [--controller-port N] [--role SERVER|CLIENT|AGENT] [--api-folder DIR]"); return 1;
                }
            }
            using (var server = new StubServer(apiPort, controllerPort))
            {
                if (role != null) server.Role = role;
                if (apiFolder != null) server.ApiFolder = apiFolder;
                server.Start();
                Console.WriteLine("Listening on 127.0.0.1: API port {0}, controller port {1}", apiPort, controllerPort);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
