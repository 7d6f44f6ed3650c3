using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using cs_wfapp;
using Microsoft.Win32;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// Connecting to a server from the main window, the recent servers, About and Exit (issue 10),
    /// against the server stand-in on loopback.
    /// </summary>
    public class ServerConnectionTests
    {
        /// <summary>
        /// Used as a WaitFor condition because the lists are filled by background threads. It
        /// returns true at the first row in any of the four job lists whose text equals the name,
        /// and false when none matches, including when every list is empty.
        /// </summary>
        static bool ListsHold(CarbonManager manager, string jobName)
        {
            foreach (ListView list in new ListView[] { manager.tabJobs_JobActiveListView, manager.tabJobs_JobQueuedListView,
                                                       manager.tabJobs_JobCompletedListView, manager.tabJobs_JobErrorListView })
                foreach (ListViewItem item in list.Items)
                    if (item.Text == jobName)
                        return true;
            return false;
        }

        // Loopback addresses no earlier run has left among the recent servers; nothing listens there.
        static string LoopbackNet()
        {
            Random random = new Random();
            // Random.Next has an exclusive upper bound, so the second octet is 1–254 and the third
            // 0–255. The result is a prefix such as "127.42.7.", and the trailing dot lets callers
            // append a last octet.
            return "127." + random.Next(1, 255) + "." + random.Next(0, 256) + ".";
        }

        [Fact]
        public void SwitchingToAServerThatAnswersFillsTheLabelsAndStartsTheLists()
        {
            _ = AdminServer.Shared;
            string reply;
            Assert.True(CarbonDLLIntClass.CallCarbonAPI("127.0.0.1",
                "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobQueue\" JobName=\"switch-job\"><Sources><Module_0 Filename=\"/no/such/clip.mov\"/></Sources><Destinations/></cnpsXML>",
                out reply));

            CarbonManager manager = AdminStart.Connected();
            try
            {
                AdminStart.SwitchTo(manager, "localhost");

                Assert.Equal("localhost", manager.m_strCurrentServer);
                Assert.Equal("Connected.", manager.toolStripStatusLabel.Text);
                // Trim allows for whitespace around the product text in the label.
                Assert.Equal("Transcode server stand-in", manager.ProductLabel.Text.Trim());
                Assert.Equal("1.0.0", manager.VersionLabel.Text);
                // The job lists and the total are filled off the UI thread and posted back, so
                // each check pumps messages for up to 20 s instead of failing at once.
                Assert.True(AdminStart.WaitFor(() => ListsHold(manager, "switch-job")));
                Assert.True(AdminStart.WaitFor(() => manager.TotalJobLabel.Text != "0"));
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void SwitchingToAServerThatDoesNotAnswerShowsNotConnected()
        {
            CarbonManager manager = AdminStart.Connected();
            try
            {
                // Loopback, but nothing listens there.
                AdminStart.SwitchTo(manager, "127.0.0.2");

                // Together these checks show that a switch that cannot connect leaves no server
                // state behind: the status and machine labels say so, the product is blank and the
                // job keeper is empty.
                Assert.Equal("Not Connected (Machine unreachable)", manager.toolStripStatusLabel.Text);
                Assert.Equal("Not Connected.", manager.MachineNameLabel.Text);
                Assert.Equal("", manager.ProductLabel.Text);
                Assert.Equal(0, manager.m_MainJobKeeper.NrOfJobs());
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void WatchDetailsAfterASwitchReachTheListOnTheWindowsThread()
        {
            _ = AdminServer.Shared;
            string name = "switch-watch-" + Guid.NewGuid().ToString("N");
            string reply;
            // Creates an enabled watch on the temp folder with one destination preset, so the
            // watch details have a row to tick.
            Assert.True(CarbonDLLIntClass.CallCarbonAPI("127.0.0.1", "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCreate\"><WatchSource Name=\"" + name + "\" WatchPath=\"" +
                Path.GetTempPath() + "\"/><Destinations><Module_0 PresetGUID=\"{7E57AB1E-0000-0000-0000-000000000001}\"/></Destinations></cnpsXML>", out reply));
            CarbonManager manager = AdminStart.Connected();
            ListView watches = manager.tabWatches_WatchListView;
            // Reading Handle creates the list's window handle. Without one, InvokeRequired is
            // false on every thread and the check below would prove nothing.
            IntPtr handle = watches.Handle;
            // The details tick each enabled watch's row.
            bool offThread = false;
            // Records whether any ItemChecked event ran off the thread that owns the list. The |=
            // keeps a single true once it is seen.
            watches.ItemChecked += delegate { offThread |= watches.InvokeRequired; };
            try
            {
                AdminStart.SwitchTo(manager, "localhost");

                // Matches the watch by name in the second column, and also requires the row's tag
                // to be a WATCH_ITEM and the row to be ticked.
                Assert.True(AdminStart.WaitFor(() => watches.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == name && i.Tag is CarbonIntWatches.WATCH_ITEM && i.Checked)));
                Assert.False(offThread);
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void TheListenerClosesAClientThatHungUp()
        {
            CarbonManager manager = AdminStart.Connected();
            try
            {
                // InitSocket opens the listener that the client below connects to.
                Assert.True(manager.InitSocket());
                using (Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // The client connects to loopback port 1194.
                    client.Connect(IPAddress.Loopback, 1194);
                    // Half-closing only the send side tells the listener the client hung up, while
                    // the client can still see the listener's close as a zero-byte Receive.
                    client.Shutdown(SocketShutdown.Send);
                    // With the timeout, a listener that never closes makes Receive throw after 5 s
                    // instead of hanging the test.
                    client.ReceiveTimeout = 5000;
                    Assert.Equal(0, client.Receive(new byte[1]));
                }
            }
            finally
            {
                ((Socket)typeof(CarbonManager).GetField("m_mainSocket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).Close();
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void RecentServersKeepAtMostTenNewestFirst()
        {
            string net = LoopbackNet();
            CarbonManager manager = AdminStart.Connected();
            try
            {
                // Eleven switches to hosts .101 through .111. Nothing answers there, but each
                // typed server still enters the recent list.
                for (int i = 1; i <= 11; i++)
                    AdminStart.SwitchTo(manager, net + (100 + i));

                // Newest first: the last server typed (.111) is at index 0 and the one before it
                // (.110) at index 1.
                Assert.Equal(net + "111", manager.AppCombo_ServerSelect.Items[0].ToString());
                Assert.Equal(net + "110", manager.AppCombo_ServerSelect.Items[1].ToString());

                int kept = 0;
                bool newestKept = false;
                string key, value;
                // GetMRU returns false past the last stored entry, so the loop counts the stored
                // entries and notes whether .111 is among them. With eleven adds, exactly ten must
                // remain.
                while (manager.m_CarbonMachinesMRU.GetMRU(kept, out key, out value))
                {
                    newestKept |= value == net + "111";
                    kept++;
                }
                Assert.Equal(10, kept);
                Assert.True(newestKept);
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void TypingTheBeginningOfARecentServerConnectsToTheTypedServer()
        {
            string net = LoopbackNet();
            CarbonManager manager = AdminStart.Connected();
            try
            {
                AdminStart.SwitchTo(manager, net + "101");
                AdminStart.SwitchTo(manager, net + "10");

                Assert.Equal(net + "10", manager.m_strCurrentServer);
                Assert.Equal(net + "10", manager.AppCombo_ServerSelect.Items[0].ToString());
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void AboutShowsTheLicenceTextTheServerGave()
        {
            CarbonManager manager = AdminStart.Connected();
            try
            {
                // The read-out returns the licence text of the first About box it finds. With no
                // close action, the closer sets a Cancel result so the modal dialog ends and the
                // handler call returns.
                using (FormCloser<AboutCarbonAdmin> about = new FormCloser<AboutCarbonAdmin>(form => form.txtLicence.Text))
                {
                    // The click handler is non-public, so it is invoked by reflection with the
                    // window as sender.
                    AdminStart.Handler(manager, "aboutToolStripMenuItem_Click", EventArgs.Empty);
                    // The stand-in's DongleInfo text.
                    Assert.Equal("no dongle info available", about.Text);
                }
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void HelpHandsTheHelpPageToTheDesktopsOpener()
        {
            // An xdg-open of the test's own, first on PATH, that writes down what it was given.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The folder name is random, so the fake opener cannot clash with another run.
            Directory.CreateDirectory(folder);
            string opened = Path.Combine(folder, "opened");
            // The script writes its first argument to the opened file.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // chmod makes the script executable so it can run as a program found on PATH.
            Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending with a colon separator puts the fake opener ahead of any real one.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            CarbonManager manager = AdminStart.Connected();
            try
            {
                manager.helpToolStripMenuItem1.PerformClick();

                Assert.True(AdminStart.WaitFor(() => File.Exists(opened)));
                // Trim removes the newline that echo adds.
                Assert.Equal(Path.Combine(Application.StartupPath, "ProductHelp", "Default.htm"), File.ReadAllText(opened).Trim());
                // Help must not close or dispose the main window.
                Assert.False(manager.IsDisposed);
            }
            finally
            {
                // PATH is restored before anything else, so a failed assertion cannot leave the
                // fake opener in place for later tests.
                Environment.SetEnvironmentVariable("PATH", path);
                AdminStart.Shutdown(manager);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExitSavesTheServer()
        {
            CarbonManager manager = AdminStart.Connected();
            try
            {
                AdminStart.SwitchTo(manager, "localhost");
                AdminStart.Handler(manager, "exitToolStripMenuItem_Click", EventArgs.Empty);

                // Exit stores the current server as LastServer under the admin base key.
                Assert.Equal("localhost", CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastServer"));
                // Exit disposes the window. Shutdown in finally skips a disposed window.
                Assert.True(manager.IsDisposed);
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }
    

        [Fact]
        public void RecentServersReplaceTheOldestEvenWhenItIsTheFirst()
        {
            string name = "ServerMRU" + Guid.NewGuid().ToString("N");
            // A unique key name under a test key, with room for ten entries, keeps this test apart
            // from the program's own list and from earlier runs.
            CMRUReg mru = new CMRUReg("Software\\TestCompany\\TestAdmin", name, 10);
            // Ten adds fill the list to capacity, so the next add has to replace an entry.
            for (int i = 0; i < 10; i++)
                Assert.True(mru.AddMRU("server" + i, "server" + i));
            // The first server was last used yesterday, the others today.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\TestCompany\\TestAdmin\\" + name + "\\Mru_0", true))
                key.SetValue("LastAccessed", DateTime.Today.AddDays(-1).ToBinary(), RegistryValueKind.QWord);
            // Mru_0 was backdated, so this eleventh add has to replace an entry. The reads below
            // find server10 at the newest position (0) and server9 at the last (9).
            Assert.True(mru.AddMRU("server10", "server10"));

            string strKey, strValue;
            Assert.True(mru.GetMRU(0, out strKey, out strValue));
            Assert.Equal("server10", strValue);
            Assert.True(mru.GetMRU(9, out strKey, out strValue));
            Assert.Equal("server9", strValue);

            // With capacity one, the second add must replace the only entry, which is also the
            // first.
            CMRUReg single = new CMRUReg("Software\\TestCompany\\TestAdmin", name + "-1", 1);
            Assert.True(single.AddMRU("a", "a"));
            Assert.True(single.AddMRU("b", "b"));
            Assert.True(single.GetMRU(0, out strKey, out strValue));
            Assert.Equal("b", strValue);
        }

        [Fact]
        public void TheApiPortSetIsTheOneTheProgramConnectsTo()
        {
            AdminServer server = AdminServer.Shared;
            int port = AdminServer.FreePort();
            try
            {
                CarbonManager.m_CarbonAdminAppSettings.SetNexusAPIPort(port);
                Assert.Equal(port, CarbonManager.m_CarbonAdminAppSettings.GetNexusAPIPort());
            }
            finally
            {
                AdminStart.SetApiPort(server.Port);
            }
        }

        // A media server page on the disk plug-in, connected as the user connects it: Connect... and
        // Connect in the dialog, with the folder as the base folder.
        static ServerSubPageCtrl ConnectedMediaPage(Form form, string folder, string registry, out ListView assets)
        {
            _ = AdminServer.Shared;
            // Single() below fails unless the plugins folder yields exactly one server class.
            Assert.True(NexusDLL.InitServers(Path.Combine(Application.StartupPath, "plugins")));
            CarbonServerConnect.SERVER_CLASS_ENTRY server = CarbonServerConnect.GetServers(null).Single();
            // The first connection value is set to the folder so the page lists that folder's
            // files.
            server.stServerConnect.aConnectionValues[0].strValue = folder;
            ServerSelectBox box = new ServerSelectBox();
            form.Controls.Add(box);
            // Showing the form creates the handles the box and its page need.
            form.Show();
            ServerSubPageCtrl page = box.CreatePageCtrl(null, registry);
            page.SetServer(server);
            // A read-out of "" is not null, so the closer matches the first ServerConfig dialog at
            // once, keeps "", and clicks the dialog's accept button, as Connect in the dialog
            // does.
            using (new FormCloser<ServerConfig>(dialog => "", dialog => ((Button)dialog.AcceptButton).PerformClick()))
                box.Controls.OfType<Button>().First(button => button.Text == "Connect...").PerformClick();
            // Single() fails if the box holds no list view or more than one.
            assets = box.Controls.OfType<ListView>().Single();
            return page;
        }

        static string Shown(ListView list, string item, string column)
        {
            // Single throws if the row or the column is missing or appears twice, so a value shown
            // under a misnamed column fails here. The cell comes from the header's Index within
            // the row.
            ListViewItem row = list.Items.Cast<ListViewItem>().Single(i => i.Text == item);
            return row.SubItems[list.Columns.Cast<ColumnHeader>().Single(c => c.Text == column).Index].Text;
        }

        [Fact]
        public void MediaServerAssetsShowEachValueUnderItsOwnColumn()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "clip.mov"), "12345");
            // Uses the same date format the Modified column shows, so the strings can be compared
            // directly.
            string modified = File.GetLastWriteTime(Path.Combine(folder, "clip.mov")).ToString("yyyy-MM-dd HH:mm:ss");
            string registry = "Columns" + Guid.NewGuid().ToString("N");
            _ = AdminServer.Shared;
            // Loads the plug-in here so its server GUID can name the registry key written next.
            NexusDLL.InitServers(Path.Combine(Application.StartupPath, "plugins"));
            // The user hid the Size column earlier.
            using (RegistryKey key = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().CreateSubKey(registry + "\\" + CarbonServerConnect.GetServers(null).Single().stServerConnect.strServerGUID))
                key.SetValue("Size", 0);
            using (Form form = new Form())
            {
                ListView assets;
                ConnectedMediaPage(form, folder, registry, out assets);

                // Size was stored as 0, so only Asset and Modified are shown.
                Assert.Equal(new[] { "Asset", "Modified" }, assets.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(modified, Shown(assets, "clip.mov", "Modified"));

                // Shows Size again, then hides Modified, from the list's context menu.
                ((ToolStripMenuItem)assets.ContextMenuStrip.Items[0]).PerformClick();
                // After Size is shown again, each value must still sit under its own header.
                Assert.Equal("5", Shown(assets, "clip.mov", "Size"));
                Assert.Equal(modified, Shown(assets, "clip.mov", "Modified"));
                ((ToolStripMenuItem)assets.ContextMenuStrip.Items[1]).PerformClick();
                // Hiding Modified leaves Asset and Size, and the size is still read from the right
                // cell.
                Assert.Equal(new[] { "Asset", "Size" }, assets.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal("5", Shown(assets, "clip.mov", "Size"));
            }
            // Unloads the plug-ins loaded for this test.
            NexusDLL.ReleaseServers();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MediaServerModuleXmlKeepsAnAmpersandInTheFolder()
        {
            // The ampersand in the folder name makes LoadXml below throw unless GetXML escapes it.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Tom & Jerry");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "clip.mov"), "12345");
            using (Form form = new Form())
            {
                ListView assets;
                ServerSubPageCtrl page = ConnectedMediaPage(form, folder, "Columns", out assets);
                // Selecting the first asset makes GetXML write it as Asset_0.
                assets.Items[0].Selected = true;

                string xml;
                Assert.True(page.GetXML(out xml));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                Assert.Equal(folder, doc.SelectSingleNode("/ModuleData/@BaseFolder").Value);
                // On the media server page, AssetID is the file's full path.
                Assert.Equal(Path.Combine(folder, "clip.mov"), doc.SelectSingleNode("/ModuleData/Assets/Asset_0/@AssetID").Value);
            }
            NexusDLL.ReleaseServers();
            // Deletes the random parent folder, which takes the ampersand folder with it.
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }

        [Fact]
        public void FolderModuleXmlKeepsAnAmpersandInTheFolderAndFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Tom & Jerry");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "cat & mouse.mov"), "12345");
            using (Form form = new Form())
            {
                ListView files = new ListView();
                TextBox text = new TextBox();
                form.Controls.Add(files);
                form.Controls.Add(text);
                form.Show();
                // The list, text box and browse button are bare controls, so the test supplies
                // what Browse would.
                FileFolderSelectSubPage page = new FileFolderSelectSubPage(true, files, new Button(), new FolderBrowserDialog(), text, "LastRetrieveBrowse");
                page.InitTab();
                // What Browse does with the folder the user chose.
                Assert.True(page.SetFolder(folder));
                // Fills the path box the way Browse does after a folder is chosen.
                text.Text = folder;
                files.Items[0].Selected = true;

                string xml;
                Assert.True(page.GetXML(out xml));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                Assert.Equal(folder, doc.SelectSingleNode("/ModuleData/@BasePath").Value);
                // On this page AssetID is only the file name, and the ampersand in it must survive
                // the XML round trip too.
                Assert.Equal("cat & mouse.mov", doc.SelectSingleNode("/ModuleData/Assets/Asset_0/@AssetID").Value);
            }
            // Removes the random parent folder along with the ampersand folder inside it.
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }
    }
}
