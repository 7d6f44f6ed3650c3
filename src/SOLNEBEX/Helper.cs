using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SOLNEBEX
{
    /// <summary>
    /// Validates the command line values before they are parsed.
    /// </summary>
    class Helper
    {
        /// <summary>
        /// Resolves a host name to the IPv4 address it stands for on this machine.
        /// </summary>
        /// <param name="hostName">Host name or address, such as localhost or 127.0.0.1.</param>
        /// <returns>The first IPv4 address of the name, or the name itself when it has none.</returns>
        public static string GetLocalIpAddress(string hostName)
        {
            foreach (var address in Dns.GetHostAddresses(hostName))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return hostName;
        }

        /// <summary>
        /// Checks that the file exists and can be opened for reading.
        /// </summary>
        /// <param name="filePath">Path of the job file, as the loader gets it.</param>
        /// <returns>true if the file can be read.</returns>
        public static bool IsValidFile(string filePath)
        {
            try
            {
                using (File.OpenRead(filePath))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the address text the way it is parsed later: trimmed, by IPAddress.Parse.
        /// </summary>
        /// <param name="ipAddress">Untrimmed address text.</param>
        /// <returns>true if IPAddress.Parse accepts the trimmed text.</returns>
        public static bool IsValidIpAddress(string ipAddress)
        {
            IPAddress address;
            return ipAddress != null && IPAddress.TryParse(ipAddress.Trim(), out address);
        }

        /// <summary>
        /// Checks the port text the way it is parsed later: untrimmed, by Int32.Parse.
        /// </summary>
        /// <param name="port">Untrimmed port text.</param>
        /// <returns>true if Int32.Parse accepts the text and the value is a TCP port.</returns>
        public static bool IsValidPort(string port)
        {
            int value;
            return Int32.TryParse(port, out value) && value >= IPEndPoint.MinPort && value <= IPEndPoint.MaxPort;
        }
    }
}
