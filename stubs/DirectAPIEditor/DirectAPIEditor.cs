// Stands in for the transcoding server's DirectAPI preset editor: it hands the preset commands it gets
// (ProfileSave and the like) to the server on 127.0.0.1, at the API port of the admin program's settings,
// and returns the server's reply. It has no dialog: ShowPIDialog answers the setting's value unchanged.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using NexusNWInterface;

namespace DirectAPIEditor
{
    public class PresetEditor : IDirectAPI
    {
        private const string ModuleDesc = "Preset Editor";
        private const string FramePrefix = "CarbonAPIXML1 ";

        private readonly Dictionary<int, string> m_Editors = new Dictionary<int, string>();
        private int m_iLastHandle;

        public bool Command(string command, out string result)
        {
            result = command == "GetModuleDesc()" ? ModuleDesc : null;
            return result != null;
        }

        public bool InitEditor(string basePath, out int handle, out string moduleDesc)
        {
            lock (m_Editors)
            {
                handle = ++m_iLastHandle;
                m_Editors[handle] = basePath;
            }
            moduleDesc = ModuleDesc;
            return true;
        }

        private bool IsOpen(int handle)
        {
            lock (m_Editors)
                return m_Editors.ContainsKey(handle);
        }

        public bool ShowPIDialog(int handle, string config, out string result, IntPtr window)
        {
            result = null;
            if (!IsOpen(handle))
                return false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(config);
                XmlNode changed = doc.SelectSingleNode("//ModuleData_Changed");
                if (changed != null && changed.Attributes.Count > 0)
                    result = changed.Attributes[0].Value;
            }
            catch (XmlException)
            {
            }
            return false;
        }

        public bool PresetCommand(int handle, string config, out string result)
        {
            result = IsOpen(handle) ? SendToServer(config) : null;
            return result != null;
        }

        public bool CloseEditor(int handle)
        {
            lock (m_Editors)
                return m_Editors.Remove(handle);
        }

        private static int GetAPIPort()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorridex\CarbonServer Farm\Nexus"))
                {
                    if (key != null && key.GetValue("CarbonAPIPort") is int port)
                        return port;
                }
            }
            catch (Exception)
            {
            }
            return 1120;
        }

        /// <summary>One request frame out, one reply frame back; null when the server cannot be reached.</summary>
        private static string SendToServer(string xml)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, GetAPIPort());
                    client.ReceiveTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    byte[] body = Encoding.UTF8.GetBytes(xml);
                    byte[] head = Encoding.ASCII.GetBytes(FramePrefix + body.Length + " ");
                    byte[] frame = new byte[head.Length + body.Length];
                    head.CopyTo(frame, 0);
                    body.CopyTo(frame, head.Length);
                    stream.Write(frame, 0, frame.Length);

                    if (Encoding.ASCII.GetString(ReadBytes(stream, FramePrefix.Length)) != FramePrefix)
                        return null;
                    int length = 0;
                    int digit;
                    while ((digit = stream.ReadByte()) >= '0' && digit <= '9')
                        length = length * 10 + (digit - '0');
                    return Encoding.UTF8.GetString(ReadBytes(stream, length));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static byte[] ReadBytes(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
            }
            return buffer;
        }
    }
}
