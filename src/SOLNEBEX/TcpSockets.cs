using System;
using System.Net;
using System.Net.Sockets;
using System.Text;


namespace SOLNEBEX
{
    /// <summary>
    /// Utility to create TCP Sockets and perform communication through the sockets
    /// </summary>
    class TcpSockets
    {
        /// <summary>
        /// Creates a socket and connect to remote endpoint for queing operations
        /// </summary>
        /// <param name="ipaddress">IPAddress of the remote server</param>
        /// <param name="port">Port of the remote server</param>
        /// <returns>Returns socket which is connected to the remote server for communication</returns>
        public static Socket CreateSocket(IPAddress ipaddress, int port)
        {
            var sock = default(Socket);
            var success = false;
            try
            {
                // InterNetwork allows IPv4 only, so an IPv6 address fails on connect and yields
                // null.
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sock.ExclusiveAddressUse = false;
                sock.NoDelay = true;
                sock.Connect(ipaddress, port);
                if (sock.Connected)
                {
                    success = true;
                }
            }
            catch (Exception)
            {
                // Any connect failure returns null instead of throwing, and Main turns that into
                // exit code 3.
                sock?.Close();
                sock = null;
            }
            if (!success)
            {
                sock = null;
            }
            return sock;
        }

        /// <summary>
        /// Sends the given message through the created socket
        /// </summary>
        /// <param name="sock">Socket through which the file contents needs to be send</param>
        /// <param name="msg">Message content which has to be sent</param>
        /// <returns></returns>
        public static bool SendFile(Socket sock, string msg)
        {
            // The socket is disposed on every path, so it cannot be reused after one send.
            using (var _ = sock)
            {
                try
                {
                    // An empty message yields null here, and GetBytes then throws, which ends in
                    // false.
                    var message = ApendLength(msg);
                    var data = Encoding.UTF8.GetBytes(message);
                    // A single Send call is relied on to hand over the whole buffer; its return
                    // count is not checked.
                    sock.Send(data);
                    var result = new byte[1];
                    // Waits for one byte as the controller's acknowledgement; its value is
                    // ignored, and a read of zero bytes when the peer closes still counts as
                    // success.
                    sock.Receive(result, result.Length, SocketFlags.None);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Prefixes a header to the message and returns the message formated with header
        /// </summary>
        /// <param name="msg">Message which needs to be appended with header information</param>
        /// <returns></returns>
        public static string ApendLength(string msg)
        {
            if (String.IsNullOrEmpty(msg))
            {
                return null;
            }
            // The header carries the UTF-8 byte count, not the character count, so "é" counts as
            // 2.
            var size = Encoding.UTF8.GetBytes(msg).Length;
            // The result is "CarbonAPIXML1 <size> <msg>"; for the message "<a/>" that gives
            // "CarbonAPIXML1 4 <a/>".
            var msgWithLength = String.Format("CarbonAPIXML1 {0} {1}", size, msg);

            return msgWithLength;
        }

    }
}
