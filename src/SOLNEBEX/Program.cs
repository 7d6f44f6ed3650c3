using System;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using System.Text;

namespace SOLNEBEX
{
    class Program
    {
        private static string _filePath = String.Empty;
        private static List<string> _sourceFilePath = new List<string>();
        private static IPAddress _ipAddress;
        private static int _port;

        //Defaults
        private const int DEFAULTPORT = 1301;

        /// <summary>
        /// Main entry point into this program.
        /// </summary>
        /// <param name="args">Array of arguments.</param>
        /// <returns>Returns response code as int.</returns>
        static int Main(string[] args)
        {
            if (!ParseArguments(args))
            {
                Help();
                return 6;
            }

            return ProcessArguments(_filePath, _ipAddress, _port, _sourceFilePath);
        }

        /// <summary>
        /// Displays usage help of this executable.
        /// </summary>
        static void Help()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Usage: solnebex.exe -queue <XML File> - ipaddress <IP of the remote machine> [-port <port of remote machine to connect>]" + Environment.NewLine);
            sb.AppendLine("Parameters");
            sb.AppendLine("-queue(required): Url of the job file to be queued to remote WFS System.");
            sb.AppendLine("-ipaddress(required):IP address of the remote machine where WFS controller service is located.");
            sb.AppendLine("-port(optional):Port at which the remote WFS controller service is listening. Default value for the WFS Controller service is 1301");

            Console.WriteLine(sb);
        }

        /// <summary>
        /// Parses the given argument and calls process parameters accordingly.
        /// Checks for proper syntax and parameters, and creates the respecitve
        /// environment variables.
        /// </summary>
        /// <param name="args">Array of arguments.</param>
        /// <returns>Returns true if parsing succeeds, with class level variables set.</returns>
        static bool ParseArguments(string[] args)
        {
            var argString = new StringBuilder();
            if (args.Length > 3)
            {
                // Position 3 is the address value only when the arguments are given in the order
                // -queue, path, -ipaddress, address.
                if (args[3] == "localhost" || args[3] == "127.0.0.1")
                {
                    args[3] = Helper.GetLocalIpAddress(args[3]);
                }
            }
            foreach (var a in args)
                argString.Append(a + " ");
            var argmentString = argString.ToString();
            // The form with -port is tried first; otherwise the shorter pattern would match too
            // and its greedy ipaddress group would swallow "-port 1400".
            if (Regex.IsMatch(argmentString, @"-queue (?<filePath>.*) -ipaddress (?<ipaddress>.*) -port (?<port>.*)"))
                return ProcessParameters(argmentString, @"-queue (?<filePath>.*) -ipaddress (?<ipaddress>.*) -port (?<port>.*)");
            else if (Regex.IsMatch(argmentString, @"-queue (?<filePath>.+) -ipaddress (?<ipaddress>.*)"))
                return ProcessParameters(argmentString, @"-queue (?<filePath>.+) -ipaddress (?<ipaddress>.*)");
            else
            {
                Console.WriteLine("Invalid parameters given.");
                return false;
            }

        }

        /// <summary>
        /// Processes parameters from argument string. Assigns the class level variables
        /// environment variables as needed.
        /// </summary>
        /// <param name="argString">Combined string version of params.</param>
        /// <param name="pattern">Contains the regex pattern to be matched in the given argument string, to check syntax.</param>
        /// <returns>Returns true if processing succeeds.</returns>
        static bool ProcessParameters(string argString, string pattern)
        {
            // IgnoreCase applies only here, while the IsMatch checks above are case-sensitive, so
            // the switches must already be lower case to get this far.
            var match = Regex.Match(argString, pattern, RegexOptions.IgnoreCase);
            if (match.Groups.Count < 2)
            {
                Console.WriteLine("Invalid parameters given.");
                return false;
            }
            if (!match.Groups["filePath"].Success)
            {
                Console.WriteLine("A valid file path is required.");
                return false;
            }
            if (!Helper.IsValidFile(match.Groups["filePath"].Value))
            {
                Console.WriteLine("File not found or the application doesn't have access to specified file path.");
                return false;
            }
            // The joined string ends with a space, so the address is trimmed before parsing;
            // IsValidIpAddress must accept that same untrimmed value.
            if (!match.Groups["ipaddress"].Success || !Helper.IsValidIpAddress(match.Groups["ipaddress"].Value))
            {
                Console.WriteLine("Invalid IP Address Passed");
                return false;
            }
            if (match.Groups["port"].Success && !Helper.IsValidPort(match.Groups["port"].Value))
            {
                Console.WriteLine("Invalid Port Address");
                return false;
            }
            _filePath = match.Groups["filePath"].Value;
            _ipAddress = IPAddress.Parse(match.Groups["ipaddress"].Value.Trim());
            // The port text is parsed untrimmed, so IsValidPort has to accept exactly what
            // Int32.Parse accepts or this throws.
            _port = match.Groups["port"].Success ? Int32.Parse(match.Groups["port"].Value) : DEFAULTPORT;
            return true;
        }

        /// <summary>
        /// Process the Arguments passed and send the arguments as XML Document to the Remote Queue
        /// </summary>
        /// <param name="filePath">Source XML File as Input</param>
        /// <param name="ipAddress"> IP Address of Remote Queue </param>
        /// <param name="port"> Port of Remote Queue </param>
        /// <param name="sourceFilePath"> Source Path of the Job File</param>
        /// <returns>Returns 0 if Success</returns>
        static int ProcessArguments(string filePath, IPAddress ipAddress, int port, List<string> sourceFilePath)
        {

            XmlDocument xmlFile;

            // Exit codes are 0 for queued, 1 for load failure, 2 for update failure, 3 for no
            // connection, 5 for send failure and 6 for bad arguments.
            if (!PcpXmlHelper.LoadXml(filePath, out xmlFile))
            {
                Console.WriteLine("Unable to load the pcp file. Please verify that xml structure");
                return 1;
            }

            try
            {
                PcpXmlHelper.UpdateXml(xmlFile, filePath);
            }
            catch (Exception)
            {
                Console.WriteLine("Updating the xml failed. Please verify that xml structure");
                return 2;
            }

            var sock = TcpSockets.CreateSocket(ipAddress, port);
            if (sock == null)
            {
                Console.WriteLine("Unable to create connection to remote WFS Controller. Please verify the IP Address and Port provided");
                return 3;
            }

            // The whole updated document is sent as one string; SendFile also disposes the socket.
            if (TcpSockets.SendFile(sock, xmlFile.OuterXml))
            {
                Console.WriteLine("Job was successfully queued to WFS Controller");
                return 0;
            }
            else
            {
                Console.WriteLine("Queuing job to WFS Controller failed.");
                return 5;
            }

        }
    }
}
