using System;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using cs_wfapp;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// The machines tab and the node settings, against the server stand-in's two loopback nodes:
    /// the main window started behind the licence check, its handlers and Form_FarmManager.
    /// </summary>
    public class FarmTests
    {
        /// <summary>
        /// The address the tests give the API calls; it is also the first node's address in the
        /// farm.
        /// </summary>
        const string Server = "127.0.0.1";

        public FarmTests()
        {
            Assert.NotNull(AdminServer.Shared);
        }

        static CarbonIntFarm.AGENT_DESCRIPTOR[] ReadFarm()
        {
            CarbonIntFarm farm = new CarbonIntFarm();
            // Lists the farm and then asks for each listed node's details; the tests treat index 0
            // and 1 as the two nodes in the list's order, the same order as the window's rows.
            return farm.GetNodeDetails(Server, farm.GetListOfFarm(null, Server), null);
        }

        static void SetNode(CarbonIntFarm.AGENT_DESCRIPTOR node, string slots, string serverSlots)
        {
            // Both the node's own slots and the server-side slots for that node are sent in one
            // call, with the descriptor's other fields as they were read.
            node.cfNodeStatus.strSlots = slots;
            node.cfServerNodeStatus.strSlots = serverSlots;
            CarbonIntFarm.SetNodeAndServerStatus(Server, node);
        }

        // The stand-in is shared with the other tests: every test puts the nodes back.
        static void Restore(CarbonIntFarm.AGENT_DESCRIPTOR[] nodes)
        {
            // Writes each descriptor back as it was read; callers do this in finally, so a failed
            // assertion still leaves the nodes for the next test.
            foreach (CarbonIntFarm.AGENT_DESCRIPTOR node in nodes)
                CarbonIntFarm.SetNodeAndServerStatus(Server, node);
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws if the name is missing or found twice,
            // so a renamed control fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The main window, connected, once its machines tab shows every node's details.
        /// </summary>
        static CarbonManager ConnectedWithFarm()
        {
            CarbonManager manager = AdminStart.Connected();
            // The hidden window's list needs its handle for selections.
            IntPtr handle = manager.TabFarm_ListView.Handle;
            // Polls until both rows exist and each has a Tag, which the tests take as the node
            // details having arrived after the connect.
            Assert.True(AdminStart.WaitFor(() => manager.TabFarm_ListView.Items.Count == 2
                && manager.TabFarm_ListView.Items.Cast<ListViewItem>().All(i => i.Tag != null)));
            return manager;
        }

        /// <summary>
        /// Runs drive on the farm dialog once it is up (it is shown modally).
        /// </summary>
        static Timer WhenShown(Action<Form_FarmManager> drive)
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires inside the modal
            // dialog's own message loop; this is how the test reaches a dialog the handler is
            // blocked on.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Visible skips dialogs not yet shown or already closed; the timer is stopped
                // before drive runs, so drive runs once even if it pumps messages.
                Form_FarmManager form = Application.OpenForms.OfType<Form_FarmManager>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    drive(form);
                }
            };
            timer.Start();
            // Returned so the caller can dispose it with using once the modal handler has
            // returned.
            return timer;
        }

        [Fact]
        public void MachinesTabListsTheTwoLoopbackNodesWithTheirDetails()
        {
            CarbonIntFarm.AGENT_DESCRIPTOR[] before = ReadFarm();
            // Node and server slots differ per node, 3 and 2 for node 0, 1 and 4 for node 1, so
            // the smaller-of-two rule gives a different value in each row.
            SetNode(before[0], "3", "2");
            SetNode(before[1], "1", "4");
            CarbonManager manager = ConnectedWithFarm();
            try
            {
                ListViewItem[] rows = manager.TabFarm_ListView.Items.Cast<ListViewItem>().ToArray();
                // The address cell may carry text after a no-break space or a space; only the
                // address before it is compared.
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, rows.Select(r => r.SubItems[1].Text.Split('\u00A0', ' ')[0]));
                foreach (ListViewItem row in rows)
                {
                    Assert.True(row.Checked);
                    Assert.Contains("ver. ", row.SubItems[2].Text);
                    Assert.Equal("Yes", row.SubItems[3].Text);
                    // Column 6 is the server priority (the edit test below shows 7 there after
                    // saving 7); both nodes carry 5 here.
                    Assert.Equal("5", row.SubItems[6].Text);
                }
                // The slots column is the smaller of the node's and the server's slots.
                Assert.Equal("2", rows[0].SubItems[5].Text);
                // Node 1 has slots 1 and server slots 4, and the smaller, 1, is shown.
                Assert.Equal("1", rows[1].SubItems[5].Text);

                Assert.Equal("2", manager.TotalMachineLabel.Text);
                Assert.Equal("2", manager.ActiveMachineLabel.Text);
                // Total slots is the rows' slots, 2 + 1 = 3, plus whatever number the server-slots
                // label shows.
                Assert.Equal((3 + int.Parse(manager.ServerSlotsLabel.Text)).ToString(), manager.TotalSlotLabel.Text);
                Assert.Equal(2, manager.m_FarmNodeList.Length);
            }
            finally
            {
                AdminStart.Shutdown(manager);
                // Puts back the slots changed by SetNode above.
                Restore(before);
            }
        }

        [Fact]
        public void RefreshFromTheFocusedMachinesTabKeepsTheTabs()
        {
            CarbonManager manager = ConnectedWithFarm();
            try
            {
                // Shown so the list can take focus; a hidden control cannot be focused.
                manager.Show();
                TabPage[] tabs = AdminStart.Tabs(manager);
                manager.AppTabCtrl.SelectedTab = manager.tabCarbonMachines;
                manager.TabFarm_ListView.Focus();
                Assert.True(manager.TabFarm_ListView.Focused);

                // Switching to the server already connected is the refresh; the checks below
                // expect the same window object, the same tab pages, the machines tab still
                // selected and the list filled again.
                AdminStart.SwitchTo(manager, manager.m_strCurrentServer);

                Assert.False(manager.IsDisposed);
                Assert.Equal(tabs, AdminStart.Tabs(manager));
                Assert.Same(manager.tabCarbonMachines, manager.AppTabCtrl.SelectedTab);
                Assert.True(AdminStart.WaitFor(() => manager.TabFarm_ListView.Items.Count == 2));
            }
            finally
            {
                AdminStart.Shutdown(manager);
            }
        }

        [Fact]
        public void UncheckingAMachineDisablesItOnTheServerKeepingSlotsAndPriority()
        {
            CarbonIntFarm.AGENT_DESCRIPTOR[] before = ReadFarm();
            CarbonManager manager = ConnectedWithFarm();
            try
            {
                // Unchecking runs the window's check handler; the reads below expect only node 1's
                // server-side enabled flag to change, with its slots and priority sent as they
                // were.
                manager.TabFarm_ListView.Items[1].Checked = false;

                CarbonIntFarm.AGENT_DESCRIPTOR[] after = ReadFarm();
                Assert.False(after[1].cfServerNodeStatus.bEnabled);
                Assert.Equal(before[1].cfServerNodeStatus.strSlots, after[1].cfServerNodeStatus.strSlots);
                Assert.Equal(before[1].cfServerNodeStatus.strPriority, after[1].cfServerNodeStatus.strPriority);
                Assert.True(after[0].cfServerNodeStatus.bEnabled);
            }
            finally
            {
                AdminStart.Shutdown(manager);
                Restore(before);
            }
        }

        [Fact]
        public void AClickPutBackWithSeveralMachinesSelectedLeavesTheMachineOnTheServer()
        {
            CarbonIntFarm.AGENT_DESCRIPTOR[] before = ReadFarm();
            CarbonManager manager = ConnectedWithFarm();
            try
            {
                // The window has to be shown with the machines tab selected for the cursor
                // position set below to lie over the list on screen.
                manager.Show();
                manager.AppTabCtrl.SelectedTab = manager.tabCarbonMachines;
                ListView list = manager.TabFarm_ListView;
                // Selecting both rows makes the check change happen with several machines
                // selected.
                foreach (ListViewItem item in list.Items)
                    item.Selected = true;
                // The pointer rests on the first selected row, right of its first column, where the
                // check guard puts a change back (Mono's list keeps the new box state regardless).
                Rectangle row = list.Items[0].GetBounds(ItemBoundsPortion.ItemOnly);
                Cursor.Position = list.PointToScreen(new Point(row.X + list.Columns[0].Width + 2, row.Y + 2));

                list.Items[0].Checked = false;

                // The box was put back, so nothing was sent and node 0 stays enabled on the
                // server.
                Assert.True(ReadFarm()[0].cfServerNodeStatus.bEnabled);
            }
            finally
            {
                AdminStart.Shutdown(manager);
                Restore(before);
            }
        }

        [Fact]
        public void EditNodeSettingsSavesSlotsAndPriorityAndRedrawsTheRow()
        {
            CarbonIntFarm.AGENT_DESCRIPTOR[] before = ReadFarm();
            CarbonManager manager = ConnectedWithFarm();
            try
            {
                // The edit handler works on the selected row, here node 0.
                manager.TabFarm_ListView.Items[0].Selected = true;
                // The timer starts before the handler opens the modal dialog; using disposes it
                // once the handler has returned.
                using (WhenShown(form =>
                {
                    // Four distinct values, server slots 3 and priority 7, node slots 4 and
                    // priority 2, so a value saved to the wrong field shows in the checks below.
                    Find<NumericUpDown>(form, "numServerSlots").Value = 3;
                    Find<NumericUpDown>(form, "numServerPriority").Value = 7;
                    Find<NumericUpDown>(form, "numNodeSlots").Value = 4;
                    Find<NumericUpDown>(form, "numNodePriority").Value = 2;
                    Find<Button>(form, "btnOK").PerformClick();
                }))
                {
                    AdminStart.Handler(manager, "btn_EditNodeSettings_Click", EventArgs.Empty);
                }

                CarbonIntFarm.AGENT_DESCRIPTOR saved = ReadFarm()[0];
                Assert.Equal("3", saved.cfServerNodeStatus.strSlots);
                Assert.Equal("7", saved.cfServerNodeStatus.strPriority);
                Assert.Equal("4", saved.cfNodeStatus.strSlots);
                Assert.Equal("2", saved.cfNodeStatus.strPriority);
                // Saving slots and priority must not change the enabled flag.
                Assert.True(saved.cfServerNodeStatus.bEnabled);
                // The row shows the smaller of node slots 4 and server slots 3, which is 3, and
                // server priority 7.
                Assert.Equal("3", manager.TabFarm_ListView.Items[0].SubItems[5].Text);
                Assert.Equal("7", manager.TabFarm_ListView.Items[0].SubItems[6].Text);
            }
            finally
            {
                AdminStart.Shutdown(manager);
                Restore(before);
            }
        }

        [Fact]
        public void FarmManagerListsTheFarmAndSavesTheSelectedNode()
        {
            CarbonIntFarm.AGENT_DESCRIPTOR[] before = ReadFarm();
            CarbonManager manager = ConnectedWithFarm();
            string[] listed = null;
            try
            {
                using (WhenShown(form =>
                {
                    ListView list = Find<ListView>(form, "listNodes");
                    // Items are read here, while the dialog is open, and checked only after the
                    // handler returns.
                    listed = list.Items.Cast<ListViewItem>().Select(i => i.Text.Split(' ')[0]).ToArray();
                    list.Items[1].Selected = true;
                    Find<CheckBox>(form, "chkServerEnabled").Checked = false;
                    Find<NumericUpDown>(form, "numServerPriority").Value = 9;
                    Find<Button>(form, "btnOK").PerformClick();
                }))
                {
                    AdminStart.Handler(manager, "farmManagerToolStripMenuItem_Click", EventArgs.Empty);
                }

                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, listed);
                CarbonIntFarm.AGENT_DESCRIPTOR[] saved = ReadFarm();
                Assert.False(saved[1].cfServerNodeStatus.bEnabled);
                Assert.Equal("9", saved[1].cfServerNodeStatus.strPriority);
                Assert.True(saved[0].cfServerNodeStatus.bEnabled);
            }
            finally
            {
                AdminStart.Shutdown(manager);
                Restore(before);
            }
        }

        [Fact]
        public void AnAgentListedByHostNameIsInTheFarmList()
        {
            // The canned reply lists one agent by address and one by host name; the test expects
            // localhost kept as written rather than dropped or resolved.
            TcpListener server = AdminServer.AnswerOn("127.0.0.5", request => "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Reply Success=\"TRUE\">" +
                "<FarmList NrOfAgents.DWD=\"2\" AgentIP_0=\"127.0.0.1\" AgentIP_1=\"localhost\"/></Reply>");
            try
            {
                CarbonIntFarm.AGENT_IDENTIFIER[] farm = new CarbonIntFarm().GetListOfFarm(null, "127.0.0.5");
                Assert.Equal(new[] { "127.0.0.1", "localhost" }, farm.Select(a => a.strIP));
            }
            finally
            {
                // Stopping makes the answering thread's accept throw, which ends it.
                server.Stop();
            }
        }

        [Fact]
        public void TwoThreadsSharingAConnectorEachGetTheirOwnReplies()
        {
            // One connector shared by both threads; each of the 40 calls must get a FarmList reply
            // of its own, not the other thread's.
            CarbonConnector connector = new CarbonConnector(Server);
            int failed = 0;
            Thread[] threads = Enumerable.Range(0, 2).Select(t => new Thread(() =>
            {
                for (int i = 0; i < 20; i++)
                {
                    string reply;
                    // A failed call and a reply without a FarmList element both count as a
                    // failure.
                    if (!CarbonDLLIntClass.CallCarbonAPI(connector, "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"FarmList\" />", out reply) || !reply.Contains("<FarmList "))
                        Interlocked.Increment(ref failed);
                }
            })).ToArray();
            foreach (Thread thread in threads)
                thread.Start();
            foreach (Thread thread in threads)
                thread.Join();
            Assert.Equal(0, failed);
        }

        [Fact]
        public void ANodeWithoutDetailsGetsNoMadeUpSlotsOrPriority()
        {
            // A node the server does not know answers GetProperties with Success="FALSE".
            CarbonIntFarm.AGENT_IDENTIFIER unknown = new CarbonIntFarm.AGENT_IDENTIFIER();
            unknown.strIP = "127.0.0.3";
            // The details call still yields a descriptor for a node the server does not know, with
            // its server slots left null rather than filled with a default.
            CarbonIntFarm.AGENT_DESCRIPTOR node = new CarbonIntFarm().GetNodeDetails(Server, new[] { unknown }, null)[0];
            Assert.Null(node.cfServerNodeStatus.strSlots);

            // Opened without the main window; with no details to edit, both settings groups start
            // disabled.
            Form_FarmManager form = new Form_FarmManager(node, Server, new[] { unknown });
            form.Show();
            Assert.False(Find<GroupBox>(form, "groupServer").Enabled);
            Assert.False(Find<GroupBox>(form, "groupNode").Enabled);
            // Pressing OK with disabled groups must leave slots and priority in the update
            // descriptor null, so nothing made up is sent for the node.
            Find<Button>(form, "btnOK").PerformClick();

            Assert.Null(form.UpdateNodeDesc.cfServerNodeStatus.strSlots);
            Assert.Null(form.UpdateNodeDesc.cfNodeStatus.strPriority);
        }
    }
}
