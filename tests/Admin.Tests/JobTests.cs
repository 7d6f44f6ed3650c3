using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using cs_wfapp;
using TranscodeServerStub;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// The job tabs (issue 6): the main window behind its licence check, connected to the server
    /// stand-in, with its own fast-update threads, timers, menus and job dialogs.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Indexes for List and, in Select, for the main tab control, so tab 0 must be the active
        /// jobs tab; index 3 is also the failed list's query thread.
        /// </summary>
        const int Active = 0, Queued = 1, Completed = 2, Failed = 3;
        readonly StubServer server = AdminServer.Shared.Server;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own folder and
        /// its own window.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid().ToString("N"));
        CarbonManager connected;

        public JobTests()
        {
            Directory.CreateDirectory(folder);
        }

        // Connected on first use, so what a test puts on the server first is there at the connect.
        CarbonManager manager
        {
            // A test that never touches manager never opens a window, and Dispose then has nothing
            // to shut down.
            get { return connected ?? (connected = AdminStart.Connected()); }
        }

        public void Dispose()
        {
            if (connected != null)
                AdminStart.Shutdown(connected);
            // Recursive delete also removes the source files the test wrote.
            Directory.Delete(folder, true);
        }

        // A source file that exists makes the stand-in run the job; a missing one fails it.
        string Source(bool exists)
        {
            // A new GUID name for each file keeps jobs from different tests apart on the shared
            // server.
            string file = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".mov");
            if (exists)
                File.WriteAllText(file, "clip");
            return file;
        }

        const string Destinations = "<Destinations><Module_0 PresetGUID=\"{7E57AB1E-0000-0000-0000-000000000001}\"><ModuleData CML_P_Path=\"/out\" CML_P_BaseFileName=\"%s\"/></Module_0></Destinations>";

        static string Queue(string name, string file)
        {
            string reply;
            // Queues through the API rather than the window; the new job's GUID comes back as an
            // attribute on the reply's root element.
            Assert.True(CarbonDLLIntClass.CallCarbonAPI("127.0.0.1", "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"JobQueue\" JobName=\"" + name +
                "\"><Sources><Module_0 Filename=\"" + file + "\"/></Sources>" + Destinations + "</cnpsXML>", out reply));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            return doc.DocumentElement.GetAttribute("GUID");
        }

        QueuedJob OnServer(string guid)
        {
            return server.GetJobs().FirstOrDefault(j => j.Guid == guid);
        }

        ListView List(int tab)
        {
            return new ListView[] { manager.tabJobs_JobActiveListView, manager.tabJobs_JobQueuedListView,
                                    manager.tabJobs_JobCompletedListView, manager.tabJobs_JobErrorListView }[tab];
        }

        static ListViewItem Row(ListView list, string guid)
        {
            // Matches by GUID through the JobListItem each row carries in its Tag.
            return list.Items.Cast<ListViewItem>().FirstOrDefault(i => ((JobListItem)i.Tag).m_jobItem.job_descriptor.str_guid == guid);
        }

        ListViewItem WaitForRow(int tab, string guid)
        {
            // Polls because a row only appears after the window's list thread has fetched the job;
            // the row is looked up again after the wait.
            Assert.True(AdminStart.WaitFor(() => Row(List(tab), guid) != null), "job not in list " + tab);
            return Row(List(tab), guid);
        }

        // Picks the tab and selects only this job's row, as a click in the list does (the hidden
        // window's list needs its handle for a selection).
        ListViewItem Select(int tab, string guid)
        {
            manager.AppTabCtrl.SelectedIndex = tab;
            IntPtr handle = List(tab).Handle;
            ListViewItem row = WaitForRow(tab, guid);
            // Copied to an array first, since deselecting changes SelectedItems while it is being
            // walked.
            foreach (ListViewItem item in List(tab).SelectedItems.Cast<ListViewItem>().ToArray())
                item.Selected = false;
            row.Selected = true;
            return row;
        }

        static string Detail(ListView details, string property)
        {
            ListViewItem item = details.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == property);
            // Column 1 holds the value; null means the detail view has no row with that property
            // name.
            return item == null ? null : item.SubItems[1].Text;
        }

        [Fact]
        public void AddedJobGoesFromQueuedToActiveToCompletedWithItsDetails()
        {
            string reply;
            // A watch on the test folder with the same destinations as Queue uses; the job dialog
            // below picks it by name.
            Assert.True(CarbonDLLIntClass.CallCarbonAPI("127.0.0.1", "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCreate\"><WatchSource Name=\"jobtests-watch\" WatchPath=\"" +
                folder + "\"/>" + Destinations + "</cnpsXML>", out reply));
            // Waits until the window's watch list shows the new watch, before the dialog is
            // opened.
            Assert.True(AdminStart.WaitFor(() => manager.tabWatches_WatchListView.Items.Cast<ListViewItem>().Any(i => i.SubItems.Count > 1 && i.SubItems[1].Text == "jobtests-watch")));
            string file = Source(true);
            string jobName = "added-" + Guid.NewGuid().ToString("N");

            bool typed = false;
            using (FormCloser<Form_CreateJob> dialog = new FormCloser<Form_CreateJob>(form =>
            {
                // The server call pumps messages, so the timer comes back while the click runs.
                if (typed)
                    return null;
                typed = true;
                form.Controls.Find("txtSourceFile", true)[0].Text = file;
                form.Controls.Find("txtJobName", true)[0].Text = jobName;
                ComboBox watches = (ComboBox)form.Controls.Find("cbWatch", true)[0];
                watches.SelectedItem = watches.Items.Cast<object>().First(w => w.ToString() == "jobtests-watch");
                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                // The test then expects the closer's Text to be this DialogResult as a string, OK
                // when the dialog accepted the input.
                return form.DialogResult.ToString();
            }))
            {
                AdminStart.Handler(manager, "btnAddJob_Click", EventArgs.Empty);
                Assert.Equal("OK", dialog.Text);
            }

            // Single fails if the dialog queued the job twice or not at all.
            QueuedJob job = server.GetJobs().Single(j => j.JobName == jobName);
            // The queued document keeps the file typed in the dialog as source 0 and the watch's
            // /out path as the destination path.
            Assert.Equal(file, job.Document.SelectSingleNode("/cnpsXML/Sources/Module_0/@Filename").Value);
            Assert.Equal("/out", job.Document.SelectSingleNode("/cnpsXML/Destinations/Module_0/ModuleData/@CML_P_Path").Value);

            ListViewItem queued = WaitForRow(Queued, job.Guid);
            Assert.Equal(jobName, queued.Text);
            // A job added from the dialog is queued at priority 5.
            Assert.Equal("5", queued.SubItems[manager.m_JobQueuedList.COLUMN_PRIORITY].Text);

            // The same job is followed as it moves: first queued, then active and gone from the
            // queued list, then completed and gone from the active list.
            ListViewItem active = WaitForRow(Active, job.Guid);
            Assert.Null(Row(List(Queued), job.Guid));
            Assert.True(AdminStart.WaitFor(() => active.SubItems[manager.m_JobActiveList.COLUMN_STATUS].Text == "Started"));
            Assert.EndsWith("%", active.SubItems[manager.m_JobActiveList.COLUMN_PROGRESS].Text);

            ListViewItem completed = WaitForRow(Completed, job.Guid);
            Assert.Null(Row(List(Active), job.Guid));
            Assert.StartsWith("127.0.0.", completed.SubItems[manager.m_JobCompletedList.COLUMN_MACHINE].Text);
            Assert.True(AdminStart.WaitFor(() => completed.SubItems[manager.m_JobCompletedList.COLUMN_DURATION].Text != ""));
            // The completed count covers every completed job on the shared server, including other
            // tests' jobs, so it is compared with the server's own count.
            Assert.True(AdminStart.WaitFor(() => manager.CompletedJobLabel.Text == server.GetJobs().Count(j => j.State == "NEX_JOB_COMPLETED").ToString()));

            // Selecting the row fills the detail view from JobCommand Query and QueryInfo.
            Select(Completed, job.Guid);
            ListView details = manager.TabCompletedJobs_ListDetail;
            Assert.True(AdminStart.WaitFor(() => details.Items.Count > 0));
            Assert.Equal(file, Detail(details, "Source File 0"));
            Assert.Equal(file, Detail(details, "Touched Source 0"));
            // Path and base name are joined with a backslash: /out and %s give /out\%s.
            Assert.Equal("/out\\%s", Detail(details, "Target File"));
            // The first target file ends with the source file's name without its extension.
            Assert.EndsWith(Path.GetFileNameWithoutExtension(file), Detail(details, "Target 0 File 0"));
            Assert.NotNull(Detail(details, "Started"));
            Assert.NotNull(Detail(details, "Duration"));
            Assert.Equal(job.Guid, Detail(details, "Job GUID"));
        }

        [Fact]
        public void FailedJobShowsItsErrorInTheDetailsAndCopiesAValue()
        {
            string file = Source(false);
            string guid = Queue("failing", file);

            Select(Failed, guid);
            ListView details = manager.TabFailedJobs_ListDetail;
            // Created for the same reason as the list handle in Select: the detail view must have
            // a handle before its rows can be selected.
            IntPtr handle = details.Handle;
            Assert.True(AdminStart.WaitFor(() => details.Items.Count > 0));
            ListViewItem error = details.Items.Cast<ListViewItem>().Single(i => i.Text == "Error 0");
            Assert.Equal("Source file not found: " + file, error.SubItems[1].Text);
            // Error rows are drawn in red.
            Assert.Equal(Color.Red, error.ForeColor);
            Assert.StartsWith("unknown preset", Detail(details, "Target Preset"));

            // The copy handler copies the selected detail row's value, not its property name.
            error.Selected = true;
            AdminStart.Handler(manager, "copyToClipboard_Click", EventArgs.Empty);
            Assert.Equal("Source file not found: " + file, Clipboard.GetText());
        }

        [Fact]
        public void RunningJobShowsItsPreviewInTheCornerAndInTheList()
        {
            string guid = Queue("preview", Source(true));
            Select(Active, guid);
            // Waits for both the server state and the row's status text, so the preview calls
            // below act on a running job the window already shows.
            Assert.True(AdminStart.WaitFor(() => OnServer(guid).State == "NEX_JOB_STARTED" && Row(List(Active), guid).SubItems[manager.m_JobActiveList.COLUMN_STATUS].Text == "Started"));

            // Corner preview at the small size (96x72).
            AdminStart.Handler(manager, "menuItemPreviewInCorner_Click", EventArgs.Empty);
            // Index 1 of the preview mode box is the small size.
            manager.ctrlPreviewMode.SelectedIndex = 1;
            Assert.True(AdminStart.WaitFor(() =>
            {
                // The timer's handler is called directly on each poll instead of waiting for the
                // timer to tick.
                AdminStart.Handler(manager, "timerGetPrvImage_Tick", EventArgs.Empty);
                return manager.ctrlPreviewPicture.Image != null;
            }));
            Assert.Equal(new Size(96, 72), manager.ctrlPreviewPicture.Image.Size);

            // In the list: 48 px rows give 64 px pictures.
            AdminStart.Handler(manager, "mediumPreviewToolStripMenuItem_Click", EventArgs.Empty);
            try
            {
                // The job's entry for the active list holds the picture box drawn in its row.
                PictureBox picture = ((JobListItem)Row(List(Active), guid).Tag).m_listEntries.Single(e => e.m_myJobListView == manager.m_JobActiveList).m_picture;
                Assert.True(AdminStart.WaitFor(() =>
                {
                    AdminStart.Handler(manager, "timerGetPrvImageList_Tick", EventArgs.Empty);
                    return picture.Image != null;
                }));
                Assert.Equal(new Size(64, 64), picture.Image.Size);
            }
            finally
            {
                // Switches back to the corner preview even when an assertion above fails.
                AdminStart.Handler(manager, "menuItemPreviewInCorner_Click", EventArgs.Empty);
            }
        }

        [Fact]
        public void PauseAndStopChangeARunningJobOnTheServer()
        {
            string guid = Queue("pause-stop", Source(true));
            Select(Active, guid);
            Assert.True(AdminStart.WaitFor(() => OnServer(guid).State == "NEX_JOB_STARTED"));

            AdminStart.Handler(manager, "pauseToolStripMenuItem_Click", EventArgs.Empty);
            // The pause handler has reached the server by the time it returns, so the state is
            // checked at once; the row's status text follows later and is polled.
            Assert.Equal("NEX_JOB_PAUSED", OnServer(guid).State);
            Assert.True(AdminStart.WaitFor(() => Row(List(Active), guid).SubItems[manager.m_JobActiveList.COLUMN_STATUS].Text == "Paused"));

            // The toolStripMenuItem1 handler stops the selected job.
            AdminStart.Handler(manager, "toolStripMenuItem1_Click", EventArgs.Empty);
            Assert.Equal("NEX_JOB_STOPPED", OnServer(guid).State);
            // A stopped job moves to the failed list and leaves the active one.
            WaitForRow(Failed, guid);
            Assert.Null(Row(List(Active), guid));
        }

        [Fact]
        public void PriorityRequeueStartNowAndDeleteChangeTheJobOnTheServer()
        {
            string guid = Queue("actions", Source(false));
            Select(Failed, guid);

            // The menu items act on the job selected in the failed list.
            manager.priority7ToolStripMenuItem.PerformClick();
            Assert.Equal(7, OnServer(guid).Priority);

            // Requeued, the job with the missing source fails again at once.
            DateTime? failedAt = OnServer(guid).CompletedTime;
            AdminStart.Handler(manager, "requeueToolStripMenuItem_Click", EventArgs.Empty);
            // The job is either still queued or has already failed again with a later completion
            // time; either shows the requeue reached the server.
            Assert.True(OnServer(guid).State == "NEX_JOB_QUEUE" || OnServer(guid).CompletedTime > failedAt);

            // Waits for it to fail again so Start now also starts from the failed state.
            Assert.True(AdminStart.WaitFor(() => OnServer(guid).State == "NEX_JOB_ERROR"));
            failedAt = OnServer(guid).CompletedTime;
            AdminStart.Handler(manager, "startNowToolStripMenuItem_Click", EventArgs.Empty);
            // Start now sets the highest priority, 255, and requeues the job.
            Assert.Equal(255, OnServer(guid).Priority);
            Assert.True(OnServer(guid).State == "NEX_JOB_QUEUE" || OnServer(guid).CompletedTime > failedAt);

            // The Delete key runs the delete dialog, which closes itself when done.
            Select(Failed, guid);
            // Delete goes through the window's key handling; afterwards the job must be gone from
            // the server, the failed list and the window's keeper, where FindJobIndex gives -1.
            AdminStart.PressKey(manager, Keys.Delete);
            Assert.Null(OnServer(guid));
            Assert.Null(Row(List(Failed), guid));
            Assert.Equal(-1, manager.m_MainJobKeeper.FindJobIndex(guid));
        }

        [Fact]
        public void RemoveJobFromListDeletesTheSelectedJobs()
        {
            string guid = Queue("remove-from-list", Source(false));
            Select(Failed, guid);

            // Called directly with the failed list view; it deletes on the server the jobs
            // selected there.
            manager.JobTab_RemoveJobFromList(manager.tabJobs_JobErrorListView);
            Assert.Null(OnServer(guid));
            Assert.Null(Row(List(Failed), guid));
        }

        [Fact]
        public void ListGoesManualPastMaxJobQueryCountAndTheButtonUpdatesIt()
        {
            CarbonManager.CJobQuery failedQuery = manager.m_MaintainThread_FastJobLists[3];
            // A shorter break lets the failed list's thread poll again soon enough for the waits
            // below.
            failedQuery.iBreakInterval = 200;
            string first = Queue("manual-1", Source(false));
            WaitForRow(Failed, first);
            Assert.Equal("Automatic", manager.lblFailedUpdateMode.Text);

            // The limit is one above the jobs the failed list holds: a change to a known job does
            // not reach it, a new job does.
            int held = -1;
            CarbonIntJobs.JOB_ITEM[] jobs;
            // Starting with -1, held comes back as the count of the keeper's jobs under the failed
            // list's mask; e.g. 4 held sets the limit to 5.
            manager.m_MainJobKeeper.GetJobItems(0, ref held, out jobs, failedQuery.dwStatusMask);
            // The limit is a private field, so it is set through reflection.
            typeof(CarbonManager).GetField("m_iMaxJobQueryCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, held + 1);
            new CarbonIntJobs().SetJobPriority("127.0.0.1", first, 9);
            // A new priority on a job the list already holds still reaches the row while the list
            // stays automatic.
            Assert.True(AdminStart.WaitFor(() => Row(List(Failed), first).Tag is JobListItem j && j.m_jobItem.job_variables.iPriority == 9));
            Assert.Equal("Automatic", manager.lblFailedUpdateMode.Text);

            string second = Queue("manual-2", Source(false));
            // The second new job pushes the query past the limit, and the label and button switch
            // to manual.
            Assert.True(AdminStart.WaitFor(() => manager.lblFailedUpdateMode.Text == "Manual"));
            Assert.True(manager.btnFailedManualUpdate.Enabled);
            WaitForRow(Failed, second);

            // In manual mode the thread no longer fetches; the button does.
            Func<int> priority = () => ((JobListItem)Row(List(Failed), second).Tag).m_jobItem.job_variables.iPriority;
            new CarbonIntJobs().SetJobPriority("127.0.0.1", second, 3);
            // Gives the thread a second in which it could have fetched; priority still 5 shows it
            // did not.
            DateTime end = DateTime.Now.AddSeconds(1);
            AdminStart.WaitFor(() => DateTime.Now > end);
            Assert.Equal(5, priority());

            // The manual update button fetches at once and leaves the mode on Manual.
            AdminStart.Handler(manager, "btnFailedManualUpdate_Click", EventArgs.Empty);
            Assert.Equal(3, priority());
            Assert.Equal("Manual", manager.lblFailedUpdateMode.Text);
        }

        [Fact]
        public void ClickingAColumnSortsTheListAndClickingAgainReverses()
        {
            // Queued in the order b, a, c, so name order and queue-time order differ.
            string b = Queue("sort-b", Source(false));
            string a = Queue("sort-a", Source(false));
            string c = Queue("sort-c", Source(false));
            foreach (string guid in new[] { a, b, c })
                WaitForRow(Failed, guid);
            ListView list = List(Failed);
            IntPtr handle = list.Handle;
            Func<string[]> order = () => list.Items.Cast<ListViewItem>().Select(i => i.Text).Where(t => t.StartsWith("sort-")).ToArray();
            // OnColumnClick is protected, so it is called through reflection to sort as a header
            // click does.
            MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic);

            click.Invoke(list, new object[] { new ColumnClickEventArgs(0) });
            Assert.Equal(new[] { "sort-a", "sort-b", "sort-c" }, order());
            click.Invoke(list, new object[] { new ColumnClickEventArgs(0) });
            Assert.Equal(new[] { "sort-c", "sort-b", "sort-a" }, order());

            // The check-in time sorts by date, then by the precise time: b was queued first.
            click.Invoke(list, new object[] { new ColumnClickEventArgs(manager.m_JobFailedList.COLUMN_TIME) });
            // Same date for all three, so the precise time decides, and b, queued first, comes
            // first.
            Assert.Equal(new[] { "sort-b", "sort-a", "sort-c" }, order());

            // A check-in time that is no date sorts as the earliest.
            ((JobListItem)Row(list, c).Tag).m_jobItem.job_statics.strCheckInTime = "no date";
            // Clicking column 0 first makes the time column a new choice, so the next click on it
            // sorts ascending instead of reversing the last order.
            click.Invoke(list, new object[] { new ColumnClickEventArgs(0) });
            click.Invoke(list, new object[] { new ColumnClickEventArgs(manager.m_JobFailedList.COLUMN_TIME) });
            Assert.Equal(new[] { "sort-c", "sort-b", "sort-a" }, order());
        }

        [Fact]
        public void EveryServerStateLandsInExactlyOneListWithItsText()
        {
            string[] states = { "NEX_JOB_QUEUE", "NEX_JOB_PREPARING", "NEX_JOB_STARTING", "NEX_JOB_STARTED", "NEX_JOB_PAUSING", "NEX_JOB_PAUSED",
                                "NEX_JOB_RESUMING", "NEX_JOB_STOPPING", "NEX_JOB_STOPPED", "NEX_JOB_COMPLETED", "NEX_JOB_ERROR", "NEX_JOB_INVALID" };
            // Target list for each state, index for index with states: e.g. NEX_JOB_STOPPED at
            // index 8 goes to Failed.
            int[] lists = { Queued, Queued, Active, Active, Active, Active, Active, Active, Failed, Completed, Failed, Failed };
            string[] texts = { "Queued", "Preparing", "Starting", "Started", "Pausing", "Paused", "Resuming", "Stopping", "Stopped", "Completed", "Error", "Invalid" };
            CJobsKeeper keeper = new CJobsKeeper();
            // Created in the order of the Active, Queued, Completed and Failed constants, so
            // jobLists[list] lines up with the values in lists; each has its own status mask.
            CJobList[] jobLists = { new CJobList(-1, keeper, 252), new CJobList(1, keeper, 3), new CJobList(4, keeper, 512), new CJobList(6, keeper, 3328) };
            foreach (CJobList jobList in jobLists)
                jobList.SetJobList(new ListViewAdvanced.ListViewAdvanced());
            XmlDocument doc = new XmlDocument();
            // One item for each state plus one more with a state name not in the list.
            CarbonIntJobs.JOB_ITEM[] items = new CarbonIntJobs.JOB_ITEM[states.Length + 1];
            for (int i = 0; i < items.Length; i++)
            {
                XmlElement node = doc.CreateElement("Job");
                node.SetAttribute("State", i < states.Length ? states[i] : "NEX_JOB_SOMETHING_NEW");
                node.SetAttribute("Priority.DWD", "5");
                items[i].job_descriptor.str_guid = "{" + i + "}";
                items[i].job_descriptor.str_name = "job" + i;
                // Reads the state and priority from the element into the item's variables,
                // including the status text checked below.
                new CarbonIntJobs().GetVariousJobItems(ref items[i], node);
            }
            keeper.UpdateJobs(items, null);
            keeper.CleanUpList();

            for (int i = 0; i < states.Length; i++)
            {
                for (int list = 0; list < 4; list++)
                    Assert.Equal(list == lists[i], Row(jobLists[list].m_JobListView, "{" + i + "}") != null);
                Assert.Equal(texts[i], items[i].job_variables.strStatus);
            }
            // An unknown state is "Unknown", shows in no list, and is still sent as known to every poll.
            Assert.Equal("Unknown", items[states.Length].job_variables.strStatus);
            Assert.All(jobLists, l => Assert.Null(Row(l.m_JobListView, "{" + states.Length + "}")));
            int count = -1;
            CarbonIntJobs.JOB_ITEM[] known;
            keeper.GetJobItems(0, ref count, out known, 140);
            // Asked with mask 140, the keeper returns the items at indexes 2, 3 and 7, then the
            // unknown one at index 12, as known jobs.
            Assert.Equal(new[] { "{2}", "{3}", "{7}", "{" + states.Length + "}" }, known.Select(k => k.job_descriptor.str_guid));
        }

        [Fact]
        public void UnchangedKnownJobsGetNoUpdateAndAChangedOneOnlyItsVariables()
        {
            string guid = Queue("checksum", Source(false));
            // Waits for the job to fail, so it matches the mask passed in each call below.
            Assert.True(AdminStart.WaitFor(() => OnServer(guid).State == "NEX_JOB_ERROR"));
            CarbonIntJobs jobs = new CarbonIntJobs();
            CarbonIntJobs.JOB_ITEM[] updated;
            CarbonIntJobs.JOB_DESCRIPTOR[] removed;

            // With no known jobs passed in, the job comes back in full, not as variables only.
            jobs.GetFastJobStatus("127.0.0.1", null, out updated, out removed, 1280);
            CarbonIntJobs.JOB_ITEM mine = updated.Single(j => j.job_descriptor.str_guid == guid);
            Assert.False(mine.contains_variables_only);
            Assert.Equal(1024, mine.job_variables.iStatus);

            // The other failed jobs of the stand-in come as new ones: the client knows only this one.
            jobs.GetFastJobStatus("127.0.0.1", new[] { mine }, out updated, out removed, 1280);
            Assert.DoesNotContain(updated ?? new CarbonIntJobs.JOB_ITEM[0], j => j.job_descriptor.str_guid == guid);
            // Nothing the client knows has left the server, so removed is null.
            Assert.Null(removed);

            jobs.SetJobPriority("127.0.0.1", guid, 2);
            // After a priority change, the known job comes back marked as variables only, with the
            // new priority 2.
            jobs.GetFastJobStatus("127.0.0.1", new[] { mine }, out updated, out removed, 1280);
            mine = updated.Single(j => j.job_descriptor.str_guid == guid);
            Assert.True(mine.contains_variables_only);
            Assert.Equal(2, mine.job_variables.iPriority);

            jobs.JobNoParamCommand("127.0.0.1", guid, "Remove");
            // Once the job is removed on the server, the job the client still knows is reported in
            // removed by its GUID.
            jobs.GetFastJobStatus("127.0.0.1", new[] { mine }, out updated, out removed, 1280);
            Assert.Equal(guid, removed.Single().str_guid);
        }
    }
}
