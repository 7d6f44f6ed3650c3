// Stand-in for the transcoding server the admin program administers (API port) and for the job
// controller the console tool queues to (controller port): listening, framing, request dispatch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace TranscodeServerStub
{
    public partial class StubServer : IDisposable
    {
        const string Header = "CarbonAPIXML1 ";
        readonly object sync = new object();
        readonly int apiPort, controllerPort;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        volatile bool stopped;

        public string Role { get; set; } = "SERVER";
        public string ApiFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");

        public StubServer(int apiPort, int controllerPort)
        {
            this.apiPort = apiPort;
            this.controllerPort = controllerPort;
        }

        public void Start()
        {
            LoadPresets();
            StartJobTimer();
            if (controllerPort != 0) Listen(controllerPort, true);
            if (apiPort != 0) Listen(apiPort, false);
        }

        public void Dispose()
        {
            stopped = true;
            StopJobTimer();
            lock (listeners)
            {
                foreach (var l in listeners) l.Stop();
                listeners.Clear();
            }
        }

        void Listen(int port, bool controller)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            lock (listeners) listeners.Add(listener);
            new Thread(() => Accept(listener, controller)) { IsBackground = true }.Start();
        }

        void Accept(TcpListener listener, bool controller)
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client, controller)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client, bool controller)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    string request = ReadFrame(stream);
                    if (request == null) return;
                    if (controller)
                    {
                        // The controller answers with one byte: 1 queued, 0 refused.
                        stream.WriteByte(Controller(request) ? (byte)1 : (byte)0);
                        return;
                    }
                    string reply;
                    try { reply = Dispatch(request); }
                    catch (Exception e) { reply = Fail("Request failed: " + e.Message); }
                    var body = Encoding.UTF8.GetBytes(reply);
                    var head = Encoding.ASCII.GetBytes(Header + body.Length + " ");
                    var frame = new byte[head.Length + body.Length];
                    head.CopyTo(frame, 0);
                    body.CopyTo(frame, head.Length);
                    stream.Write(frame, 0, frame.Length);
                }
                catch (Exception) { }
            }
        }

        static string ReadFrame(Stream stream)
        {
            var head = new StringBuilder();
            int spaces = 0;
            while (spaces < 2)
            {
                int b = stream.ReadByte();
                if (b < 0 || head.Length > 40) return null;
                if (b == ' ') spaces++;
                head.Append((char)b);
            }
            var parts = head.ToString().Split(' ');
            if (parts[0] != Header.Trim() || !int.TryParse(parts[1], out int length) || length < 0) return null;
            var data = new byte[length];
            for (int read = 0, n; read < length; read += n)
            {
                n = stream.Read(data, read, length - read);
                if (n <= 0) return null;
            }
            return Encoding.UTF8.GetString(data);
        }

        bool Controller(string request)
        {
            var doc = Load(request);
            var root = doc?.DocumentElement;
            if (root == null || root.Name != "cnpsXML" || root.GetAttribute("TaskType") != "JobQueue")
            {
                Console.WriteLine("Refused: not a JobQueue document");
                return false;
            }
            QueueJob(doc);
            return true;
        }

        string Dispatch(string request)
        {
            var doc = Load(request);
            var root = doc?.DocumentElement;
            if (root == null) return Fail("Request is not XML");
            if (root.Name == "Watch") return CloneWatch(root);
            var task = root.GetAttribute("TaskType");
            switch (task)
            {
                // The version and dongle replies are fixed strings in this stub, not read from any
                // installed server.
                case "Version": return Ok(null, "Version", "Transcode server stand-in ver. 1.0.0");
                case "DongleInfo": return Ok(null, "DongleInfo", "no dongle info available");
                case "CarbonRoles": return Ok(null, "CarbonRole", Role);
                case "GetAPIFolders": return Ok("<APIFolders ServerAPIFolder=\"" + Esc(ApiFolder) + "\"/>");
                case "JobQueue": return Ok(null, "GUID", QueueJob(doc).Guid);
                case "FastJobsUpdate": return FastJobsUpdate(root);
                case "JobQueueInfo": return JobQueueInfo();
                case "JobCommand": return JobCommand(Child(root, "JobCommand"));
                case "WatchList": return WatchList();
                case "WatchCreate": return WatchCreate(root);
                case "WatchCommand": return WatchCommand(Child(root, "WatchCommand"));
                case "ItemEvaluate": return ItemEvaluate(root);
                case "ProfileList": return ProfileList(root);
                case "ProfileCommand": return ProfileCommand(Child(root, "ProfileCommand"));
                case "ProfileSave": return ProfileSave(root, false);
                case "ProfileUpdate": return ProfileSave(root, true);
                case "ProfileVerifyChange": return ProfileVerifyChange(root);
                // ProfileStartEnumeration does nothing in this stub beyond replying success.
                case "ProfileStartEnumeration": return Ok("");
                case "FarmList": return FarmList();
                case "NodeCommand": return NodeCommand(Child(root, "NodeCommand"));
            }
            return Fail("Unknown TaskType " + task);
        }

        string ItemEvaluate(XmlElement root)
        {
            var sb = new StringBuilder("<ItemEvaluateResult><Folders>");
            var folders = Child(root, "Folders");
            if (folders != null)
                foreach (XmlElement item in folders.ChildNodes.OfType<XmlElement>())
                {
                    string path = item.GetAttribute("Name");
                    bool read = false, write = false;
                    try { Directory.GetFileSystemEntries(path); read = true; } catch (Exception) { }
                    if (read && item.GetAttribute("TestWrite.DWD") == "1")
                        try
                        {
                            string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
                            File.WriteAllText(probe, "");
                            File.Delete(probe);
                            write = true;
                        }
                        catch (Exception) { }
                    sb.Append("<" + item.Name + " Name=\"" + Esc(path) + "\" ReadAccess.DWD=\"" + (read ? 1 : 0) + "\" WriteAccess.DWD=\"" + (write ? 1 : 0) + "\"/>");
                }
            return Ok(sb.Append("</Folders></ItemEvaluateResult>").ToString());
        }

        // Reply helpers: an XML declaration, then a compact <Reply>.
        static string Ok(string inner, params string[] attributes) => Reply("TRUE", inner, attributes);

        static string Fail(string error)
        {
            Console.WriteLine("Refused: " + error);
            return Reply("FALSE", null, "Error", error);
        }

        static string Reply(string success, string inner, params string[] attributes)
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Reply Success=\"" + success + "\"");
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                sb.Append(" " + attributes[i] + "=\"" + Esc(attributes[i + 1]) + "\"");
            return string.IsNullOrEmpty(inner) ? sb.Append("/>").ToString() : sb.Append(">" + inner + "</Reply>").ToString();
        }

        internal static string Esc(string s) => SecurityElement.Escape(s ?? "");

        static XmlDocument Load(string xml)
        {
            var doc = new XmlDocument();
            try { doc.LoadXml(xml); return doc; }
            catch (XmlException) { return null; }
        }

        static XmlElement Child(XmlNode node, string name) => node?[name];
    }
}
