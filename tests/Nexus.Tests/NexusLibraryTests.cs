/*
 * Tests the native interface library through NexusDLL, loading the plug-ins from a "plugins"
 * folder next to the test assembly. Each instance builds a temporary tree (folders Alpha and Beta,
 * clip.mov of 5 bytes, notes.txt, and Alpha/inner.mxf) for the disk server plug-in to browse.
 * Dispose releases the servers and deletes the tree. The tests cover server listing, browsing with
 * metadata, failing connects, calls made before InitServers or after ReleaseServers, the CML rule
 * list, and a DirectAPI preset command. That last test is answered by a local TCP listener whose
 * port is written to a registry value and restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using cs_wfapp;
using Microsoft.Win32;
using Xunit;

namespace Nexus.Tests
{
    /// <summary>The interface library through NexusDLL, with the plug-ins of out/plugins.</summary>
    public class NexusLibraryTests : IDisposable
    {
        /// <summary>
        /// CodeBase is a URI, so it goes through Uri.LocalPath to get a file path before taking its
        /// directory.
        /// </summary>
        private static readonly string PluginFolder = Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(NexusLibraryTests).Assembly.CodeBase).LocalPath), "plugins");

        private readonly string m_strRoot;

        public NexusLibraryTests()
        {
            m_strRoot = Path.Combine(Path.GetTempPath(), "nexus-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Alpha"));
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Beta"));
            // "12345" is five bytes, which the Size metadata reports as "5" later on.
            File.WriteAllText(Path.Combine(m_strRoot, "clip.mov"), "12345");
            File.WriteAllText(Path.Combine(m_strRoot, "notes.txt"), "n");
            File.WriteAllText(Path.Combine(m_strRoot, "Alpha", "inner.mxf"), "abc");
        }

        public void Dispose()
        {
            // Servers are released before the tree is deleted, so no instance is still attached to
            // it.
            NexusDLL.ReleaseServers();
            Directory.Delete(m_strRoot, true);
        }

        private CarbonServerConnect.SERVER_CLASS_ENTRY GetDiskServer(string strBaseFolder)
        {
            Assert.True(NexusDLL.InitServers(PluginFolder));
            // Single fails unless the plug-in folder yields exactly one server. Connection value 0
            // is the BaseFolder key, set here to the folder to browse.
            CarbonServerConnect.SERVER_CLASS_ENTRY server = CarbonServerConnect.GetServers(null).Single();
            server.stServerConnect.aConnectionValues[0].strValue = strBaseFolder;
            return server;
        }

        private static string[] Names(SERVER_ASSET_ITEM[] items)
        {
            return items.Select(item => item.strAssetName).ToArray();
        }

        [Fact]
        public void GetServersListsThePluginWithItsKeys()
        {
            Assert.True(NexusDLL.InitServers(PluginFolder));
            CarbonServerConnect.SERVER_CLASS_ENTRY[] servers = CarbonServerConnect.GetServers(null);

            CarbonServerConnect.SERVER_CLASS_ENTRY server = Assert.Single(servers);
            Assert.Equal("Local Disk", server.stServerConnect.strServerName);
            // The GUID is expected in braces, uppercase hex with dashes, 36 characters inside
            // them.
            Assert.Matches("^{[0-9A-F-]{36}}$", server.stServerConnect.strServerGUID);
            Assert.Equal(IntPtr.Zero, server.pHandle);
            KV_PAIR key = Assert.Single(server.stServerConnect.aConnectionValues);
            Assert.Equal("BaseFolder", key.strInternalKey);
            Assert.Equal("Base Folder", key.strReadableName);
            Assert.NotNull(key.strDescription);
            Assert.Equal(new[] { "Size", "Modified" }, server.aMetaDataValues.Select(kv => kv.strInternalKey));
        }

        [Fact]
        public void BrowsesFoldersItemsAndMetadata()
        {
            CarbonServerConnect.SERVER_INSTANCE_ENTRY entry;
            Assert.True(CarbonServerConnect.ConnectServer(GetDiskServer(m_strRoot), out entry));
            Assert.NotEqual(IntPtr.Zero, entry.pInstanceHandle);
            // The starting folder is the base folder itself: its name is the last path segment and
            // its asset ID is the full path.
            Assert.Equal(Path.GetFileName(m_strRoot), entry.aiCurrentFolder.strAssetName);
            Assert.Equal(m_strRoot, entry.aiCurrentFolder.stAssetID);

            SERVER_ASSET_ITEM current;
            SERVER_ASSET_ITEM[] folders = CarbonServerConnect.GetFolderItems(entry, out current);
            Assert.Equal(new[] { "Alpha", "Beta" }, Names(folders));
            SERVER_ASSET_ITEM[] items = CarbonServerConnect.GetItems(entry);
            Assert.Equal(new[] { "clip.mov", "notes.txt" }, Names(items));

            string strValue;
            Assert.True(NexusDLL.GetItemMetaData(entry.pInstanceHandle, items[0].stAssetID, "Size", out strValue));
            // Size is the byte count of "12345"; an unknown key such as Codec makes the call
            // return false.
            Assert.Equal("5", strValue);
            Assert.True(NexusDLL.GetItemMetaData(entry.pInstanceHandle, items[0].stAssetID, "Modified", out strValue));
            // Modified is the file's local last-write time formatted as "yyyy-MM-dd HH:mm:ss".
            Assert.Equal(File.GetLastWriteTime(Path.Combine(m_strRoot, "clip.mov")).ToString("yyyy-MM-dd HH:mm:ss"), strValue);
            Assert.False(NexusDLL.GetItemMetaData(entry.pInstanceHandle, items[0].stAssetID, "Codec", out strValue));

            string strName, strID;
            // folders[0] is Alpha; inside it the only folder entry is "..", and setting ".." moves
            // back so the ID is the base folder again.
            Assert.True(NexusDLL.SetServerPathID(entry.pInstanceHandle, folders[0].stAssetID));
            Assert.True(NexusDLL.GetServerCurrentFolderItem(entry.pInstanceHandle, out strName, out strID));
            Assert.Equal("Alpha", strName);
            Assert.Equal(new[] { ".." }, Names(CarbonServerConnect.GetFolderItems(entry, out current)));
            Assert.Equal(new[] { "inner.mxf" }, Names(CarbonServerConnect.GetItems(entry)));

            Assert.True(NexusDLL.SetServerPathID(entry.pInstanceHandle, ".."));
            Assert.True(NexusDLL.GetServerCurrentFolderItem(entry.pInstanceHandle, out strName, out strID));
            Assert.Equal(m_strRoot, strID);
            Assert.Equal(new[] { "Alpha", "Beta" }, Names(CarbonServerConnect.GetFolderItems(entry, out current)));

            NexusDLL.ReleaseInstance(ref entry.pInstanceHandle);
            // ReleaseInstance takes the handle by ref and sets it to zero after a successful
            // release.
            Assert.Equal(IntPtr.Zero, entry.pInstanceHandle);
        }

        [Fact]
        public void ConnectFailsWithoutTheBaseFolder()
        {
            CarbonServerConnect.SERVER_INSTANCE_ENTRY entry;
            // A base folder that does not exist makes the connect fail and leaves the instance
            // handle at zero.
            Assert.False(CarbonServerConnect.ConnectServer(GetDiskServer(Path.Combine(m_strRoot, "missing")), out entry));
            Assert.Equal(IntPtr.Zero, entry.pInstanceHandle);
        }

        [Fact]
        public void CallsAnswerFalseBeforeInitServersAndAfterReleaseServers()
        {
            // Releasing first puts the library in its uninitialised state, in which every call
            // below answers false or an empty list.
            NexusDLL.ReleaseServers();
            string strValue;
            IntPtr iHandle = IntPtr.Zero;
            Assert.False(NexusDLL.GetServerGUID(0, out strValue, out iHandle));
            Assert.False(NexusDLL.CreateServerInstance(IntPtr.Zero, ref iHandle));
            Assert.Empty(CarbonServerConnect.GetServers(null));
            Assert.False(NexusDLL.StartUseCMLRules(PluginFolder));
            Assert.False(NexusDLL.StartUseDirectAPI(PluginFolder));

            CarbonServerConnect.SERVER_INSTANCE_ENTRY entry;
            Assert.True(CarbonServerConnect.ConnectServer(GetDiskServer(m_strRoot), out entry));
            // Releasing the servers while an instance is still open makes the instance's calls
            // fail, and ReleaseInstance then leaves the handle unchanged.
            NexusDLL.ReleaseServers();
            string strID;
            Assert.False(NexusDLL.GetServerCurrentFolderItem(entry.pInstanceHandle, out strValue, out strID));
            Assert.False(NexusDLL.SetServerPathID(entry.pInstanceHandle, m_strRoot));
            NexusDLL.ReleaseInstance(ref entry.pInstanceHandle);
            Assert.NotEqual(IntPtr.Zero, entry.pInstanceHandle);
        }

        [Fact]
        public void ListsTheCMLRulesOfTheFolder()
        {
            Assert.True(NexusDLL.InitServers(PluginFolder));
            Assert.True(NexusDLL.StartUseCMLRules(PluginFolder));
            string strDLL = Path.Combine(PluginFolder, "CMLRules.dll");

            string strGUID, strTitle, strDesc, strArguments, strRuleDLL;
            int iCount = 0;
            // Rules are read by index until the call returns false. Each rule must have a braced
            // GUID, a title, a description, arguments containing "||", and the full path of
            // CMLRules.dll.
            while (NexusDLL.CMLRuleGetRule(iCount, out strGUID, out strTitle, out strDesc, out strArguments, out strRuleDLL))
            {
                Assert.Matches("^{[0-9A-F-]{36}}$", strGUID);
                Assert.NotEmpty(strTitle);
                Assert.NotEmpty(strDesc);
                Assert.Contains("||", strArguments);
                Assert.Equal(strDLL, strRuleDLL);
                iCount++;
            }
            Assert.Equal(3, iCount);

            Assert.True(NexusDLL.CMLRuleAddDLL(strDLL));
            // The name a watch's rule gets (CarbonIntWatches joins it with "\\") is the same library.
            Assert.True(NexusDLL.CMLRuleAddDLL(PluginFolder + "\\CMLRules.dll"));
            // Adding the same library again, even under a backslash-joined path, succeeds without
            // adding rules: index 3 still does not exist. A library that is not a rule library is
            // refused.
            Assert.False(NexusDLL.CMLRuleGetRule(3, out strGUID, out strTitle, out strDesc, out strArguments, out strRuleDLL));
            Assert.False(NexusDLL.CMLRuleAddDLL(Path.Combine(PluginFolder, "DiskServer.dll")));
        }

        [Fact]
        public void DirectAPIProfileSaveReachesTheServerAndReturnsItsReply()
        {
            // The reply carries a GUID that the test expects back unchanged in the result.
            const string strReply = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Reply Success=\"TRUE\" GUID=\"{0A1B2C3D-0000-4000-8000-000000000001}\"/>";
            // The request contains "Ä", which takes two bytes in UTF-8, so the frame length must
            // be counted in bytes rather than characters for the body to arrive whole.
            string strRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
                "<ProfileAttributes Name=\"Copy of Ä\" Category=\"Web\" Description=\"Copy of Ä Preset\" ProfileType=\"Destination\" />" +
                "<Destinations><Module_0 ModuleGUID=\"{M}\"><ModuleData rate.DWD=\"25\" /></Module_0></Destinations></cnpsXML>";
            // Port 0 lets the system pick a free port; the actual port is read from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string strReceived = null;
            Thread server = new Thread(() =>
            {
                // Any socket error ends the thread quietly; the test then fails through Join or
                // through the received text instead.
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string strHead = "";
                        // The header is read byte by byte up to its second space, in the form
                        // "CarbonAPIXML1 <length> ". For example, a 120-byte body arrives as
                        // "CarbonAPIXML1 120 " followed by the body.
                        for (int b; strHead.Count(c => c == ' ') < 2 && (b = stream.ReadByte()) >= 0; )
                            strHead += (char)b;
                        byte[] body = new byte[int.Parse(strHead.Split(' ')[1])];
                        // Read may return fewer bytes than asked for, so it loops until the whole
                        // body is in.
                        for (int read = 0; read < body.Length; )
                            read += stream.Read(body, read, body.Length - read);
                        strReceived = Encoding.UTF8.GetString(body);
                        byte[] reply = Encoding.UTF8.GetBytes(strReply);
                        // The reply uses the same framing: tag, byte length and a space, then the
                        // UTF-8 body.
                        byte[] frame = Encoding.ASCII.GetBytes("CarbonAPIXML1 " + reply.Length + " ").Concat(reply).ToArray();
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception)
                {
                }
            });
            // A background thread cannot keep the test process alive if the library never
            // connects.
            server.IsBackground = true;
            server.Start();

            // The listener's port is stored as a DWORD value under HKLM, which needs write access
            // there; the previous value is kept so it can be restored.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lorridex\CarbonServer Farm\Nexus");
            object oldPort = key.GetValue("CarbonAPIPort");
            key.SetValue("CarbonAPIPort", ((IPEndPoint)listener.LocalEndpoint).Port, RegistryValueKind.DWord);
            try
            {
                Assert.True(NexusDLL.InitServers(PluginFolder));
                Assert.True(NexusDLL.StartUseDirectAPI(PluginFolder));
                IntPtr iEditor;
                string strModuleDesc, strResult;
                Assert.True(NexusDLL.DirectAPIInitEditor("{M}", out iEditor, out strModuleDesc));
                Assert.NotEqual(IntPtr.Zero, iEditor);

                Assert.True(NexusDLL.DirectAPIPresetCommand(iEditor, strRequest, out strResult));
                // Join waits up to five seconds for the exchange; reading strReceived only after
                // Join sees the thread's write.
                Assert.True(server.Join(5000));
                Assert.Equal(strRequest, strReceived);
                XmlDocument reply = new XmlDocument();
                reply.LoadXml(strResult);
                Assert.Equal("{0A1B2C3D-0000-4000-8000-000000000001}", reply.SelectSingleNode("/Reply/@GUID").Value);

                Assert.True(NexusDLL.DirectAPICloseEditor(iEditor));
                // A closed editor cannot be closed again, and commands sent through it fail.
                Assert.False(NexusDLL.DirectAPICloseEditor(iEditor));
                Assert.False(NexusDLL.DirectAPIPresetCommand(iEditor, strRequest, out strResult));
            }
            finally
            {
                // The old port is put back; if there was none, the value is deleted, and false
                // means no exception is thrown if it is already gone.
                if (oldPort != null)
                    key.SetValue("CarbonAPIPort", oldPort, RegistryValueKind.DWord);
                else
                    key.DeleteValue("CarbonAPIPort", false);
                key.Close();
                listener.Stop();
            }
        }
    }
}
