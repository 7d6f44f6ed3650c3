/*
 * Tests reach one StubServer through Shared, which builds it on first use; from then on the admin
 * program's connections go to that server, so state one test leaves on it is seen by every later
 * test in the process. The constructor has to finish its registry and settings writes before any
 * test opens the main window. AnswerOn runs a second, hand-written responder on the same port
 * number at another loopback address. It reads each request in the program's frame layout and
 * writes back whatever string the test's function returns.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using cs_wfapp;
using TranscodeServerStub;

namespace Admin.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port, with the admin program's settings pointed at it
    /// the way the program reads them (CarbonAPIPort in the registry, CarbonManager's settings).
    /// </summary>
    public sealed class AdminServer : IDisposable
    {
        /// <summary>
        /// Set once under the lock in Shared and never cleared here, so Dispose on an instance does
        /// not make Shared build a new one.
        /// </summary>
        static AdminServer shared;
        public readonly StubServer Server;
        public readonly int Port;

        public static AdminServer Shared
        {
            get
            {
                // Locking on the type object makes concurrent first calls from test classes that
                // run in parallel share one server, one port and one registry write.
                lock (typeof(AdminServer))
                    return shared ?? (shared = new AdminServer());
            }
        }

        public AdminServer()
        {
            Port = FreePort();
            Server = new StubServer(Port, 0);
            Server.Start();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Lorridex\\CarbonServer Farm\\Nexus"))
                key.SetValue("CarbonAPIPort", Port, RegistryValueKind.DWord);
            // Only filled when empty, so settings already loaded by an earlier test or by the
            // program are kept.
            if (CarbonManager.m_CarbonAdminAppSettings == null)
                CarbonManager.m_CarbonAdminAppSettings = new AppSettingReg("Software\\TestCompany\\TestAdmin", "AppSettings");
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port; the listener is stopped at
            // once, so the number is only known to be free at that moment, not held.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Answers each request on the stand-in's API port at another loopback address with
        /// answer(request), in the program's frames.
        /// </summary>
        public static TcpListener AnswerOn(string address, Func<string, string> answer)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(address), Shared.Port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // One request per connection, one connection at a time; the loop only ends
                    // when Stop makes AcceptTcpClient throw, and the empty catch then ends the
                    // background thread quietly.
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            string head = "";
                            // Reads byte by byte until two spaces are in, e.g. "CarbonAPIXML1 57
                            // ", whose second field is the body length; if the stream ends first,
                            // the parse or index below throws and the thread ends.
                            for (int b; head.Count(c => c == ' ') < 2 && (b = stream.ReadByte()) >= 0; )
                                head += (char)b;
                            byte[] request = new byte[int.Parse(head.Split(' ')[1])];
                            // Read may return fewer bytes than asked, so it loops until the whole
                            // body has been read.
                            for (int read = 0; read < request.Length; )
                                read += stream.Read(request, read, request.Length - read);
                            string reply = answer(Encoding.UTF8.GetString(request));
                            // The length field counts UTF-8 bytes, not characters, matching how
                            // the request body was measured and read.
                            byte[] frame = Encoding.UTF8.GetBytes("CarbonAPIXML1 " + Encoding.UTF8.GetByteCount(reply) + " " + reply);
                            stream.Write(frame, 0, frame.Length);
                        }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// Only stops the server; the registry value and the shared instance stay as they are.
        /// </summary>
        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
