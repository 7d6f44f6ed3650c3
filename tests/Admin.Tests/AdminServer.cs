using System;
using System.Net;
using System.Net.Sockets;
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
        static AdminServer shared;
        public readonly StubServer Server;
        public readonly int Port;

        public static AdminServer Shared
        {
            get
            {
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
            if (CarbonManager.m_CarbonAdminAppSettings == null)
                CarbonManager.m_CarbonAdminAppSettings = new AppSettingReg("Software\\TestCompany\\TestAdmin", "AppSettings");
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
