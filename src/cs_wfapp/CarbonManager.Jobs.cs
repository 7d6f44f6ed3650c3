/*
 * Polls a server for job data on background threads and pushes the results onto the form's UI
 * thread through synchronous Invoke calls on delegate fields. PingAndStartThread gates everything:
 * it pings the current server and builds the tabs for the returned role. It then starts the watch,
 * preset, agent, job-summary and fast job-list threads that role calls for. Each fast job-list
 * thread loops over one CJobQuery, and FastListUpdate sends the jobs that list holds to the server
 * and applies the updates and removals that come back. The context-menu handlers send stop,
 * requeue, priority and delete commands for the jobs selected in the current job tab.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using System;

namespace cs_wfapp
{
    public partial class CarbonManager : Form, IUpdatePresetListInMainForm, IWatchChangeListener
    {
        /// <summary>
        /// Pairs a socket with a one-byte data buffer.
        /// </summary>
        public class SocketPacket
        {
            public Socket m_currentSocket;
            public byte[] dataBuffer = new byte[1];
        }

        /// <summary>
        /// Per-list polling state, read by the list's polling thread and by the UI; FastListUpdate
        /// locks on the instance, and bAutoUpdate decides whether the polling thread fetches at
        /// all.
        /// </summary>
        public class CJobQuery
        {
            public BackgroundThreadParam m_queryThread;
            /// <summary>
            /// Pause between polls in milliseconds, consumed in 200 ms slices; e.g. 5000 gives 25
            /// slices, and any value below 200 gives zero slices, so there is no pause.
            /// </summary>
            public int iBreakInterval;
            /// <summary>
            /// Passed to both GetJobItems and GetFastJobStatus, so one mask picks the jobs this
            /// list covers both locally and on the server.
            /// </summary>
            public uint dwStatusMask;
            public bool bAutoUpdate;
            /// <summary>
            /// A null button means the list is kept in automatic mode whatever the job count, and
            /// UpdateAutoMode leaves it alone.
            /// </summary>
            public Button ctrlAutoButton;
            public Label ctrlAutoLabel;

            /// <summary>
            /// Starts in automatic mode so the first polling pass runs; interval, mask and thread
            /// keep their defaults here and are set by the caller.
            /// </summary>
            public CJobQuery(Label _ctrlAutoLabel, Button _ctrlAutoButton)
            {
                bAutoUpdate = true;
                ctrlAutoButton = _ctrlAutoButton;
                ctrlAutoLabel = _ctrlAutoLabel;
            }
        }

        #region Delegates
        /// <summary>
        /// Delegate types for the Invoke calls that let worker threads run UI updates on the form's
        /// thread.
        /// </summary>
        public delegate void DelegateSwitchServer_UpdateFarms(CarbonIntFarm.AGENT_IDENTIFIER[] _farms);
        public delegate void DelegateSwitchServer_UpdateWatches(CarbonIntWatches.WATCH_DESCRIPTOR[] _watches);
        public delegate void DelegateSwitchServer_UpdateTargetPresets(CarbonIntPresets.PRESET_DESCRIPTOR[] _presets,
                                               CarbonIntPresets.PRESET_DESCRIPTOR[] _afltpresets,
                                               CarbonIntPresets.PRESET_DESCRIPTOR[] _vfltpresets);
        public delegate void DelegateSwitchServer_PostFillTable(bool bSuccess, string strReasonIfNot);

        public delegate void DelegateUpdateAgentName(CarbonIntFarm.AGENT_IDENTIFIER _agent);
        public delegate void DelegateCreateTabs(string StrRole);

        public delegate void DelegateGetFarmDetail(CarbonIntFarm.AGENT_DESCRIPTOR[] _farms);
        public delegate void DelegateGetWatchDetail(CarbonIntWatches.WATCH_ITEM[] _watch);
        #endregion

        /// <summary>
        /// Used by the server-change thread to hand over the first job list, and by the fast-list
        /// update to drop jobs the server reports as gone.
        /// </summary>
        public delegate void Delegate_UpdateJobListQuick(CarbonIntJobs.JOB_DESCRIPTOR[] _jobs);
        public delegate void DelegateJobTab_RemoveJobEntry(CarbonIntJobs.JOB_DESCRIPTOR[] _jobs);

        /// <summary>
        /// bIsManualUpdate travels with the items so UpdateJobDetail knows whether to bracket the
        /// keeper update.
        /// </summary>
        public delegate void DelegateUpdateJobDetail(CarbonIntJobs.JOB_ITEM[] _job, bool bIsManualUpdate);
        public delegate void DelegateUpdateJobsSummary(CarbonIntJobs.JOBS_SUMMARY _summary);
        public delegate void DelegateUpdateAutoMode(CJobQuery qstruct);

        /// <summary>
        /// Runs on a worker thread when the server changes; on failure it starts nothing and
        /// reports the reason, on success it starts the role's threads and then reports success.
        /// </summary>
        private void PingAndStartThread()
        {
            // Every Invoke below needs the form's window handle, so this wait comes before any of
            // them.
            WaitForInvokeHandle();

            string version, dongleInfo, role;
            // 1st: Ping
            bool isAlive = CarbonDLLIntClass.Ping(m_strCurrentServer, out version, out dongleInfo, out role);
            // WaitOne(0, true) only tests the stop event without blocking, so a stop requested
            // during the ping also aborts before any thread is started.
            if (!isAlive || m_EventStopSwitchServerThread.WaitOne(0, true))
            {
                // Post message
                string strError = "Shutting down...";
                // An unreachable machine wins over a pending stop when picking the message.
                if (!isAlive) strError = "Machine unreachable";

                // An exception from Invoke, for example while the form is closing, is swallowed so
                // the worker thread just ends.
                try
                {
                    this.Invoke(m_DelegateSwitchServer_PostFillTable, new Object[] { false, strError });
                }
                catch { }
                return;
            }

            // CreateTabs touches controls, so it is called directly only when already on the UI
            // thread.
            if (!this.AppTabCtrl.InvokeRequired)
                CreateTabs(role);
            else
                this.Invoke(m_DelegateCreateTabs, new Object[] { role });

            // Any role string other than "AGENT" gets watches and presets; only "SERVER" also gets
            // the agent thread, while the job threads start for every role.
            if (role != "AGENT")
            {
                m_UpdateWatchesThread.Start();
                m_InitThread_UpdatePresets.Start();
            }
            if (role == "SERVER")
                m_UpdateAgentsThread.Start();

            m_MaintainThread_JobSummary.Start();
            // TS_MAX bounds the slots; a slot whose query thread was never assigned is skipped.
            for (int i = 0; i < (int)TS_THREADSELECT.TS_MAX; i++)
            {
                if (m_MaintainThread_FastJobLists[i].m_queryThread != null)
                    m_MaintainThread_FastJobLists[i].m_queryThread.Start();
            }

            // finally: Post a message
            this.Invoke(m_DelegateSwitchServer_PostFillTable, new Object[] { true, "" });
        }
        private void GetUseDirectAPIThread()
        {
            WaitForInvokeHandle();

            string strDirectAPIFolder;
            // Get API folder for the remote machine...
            if (CarbonDLLIntClass.GetAPIFolders("127.0.0.1", out strDirectAPIFolder))
            {
                // There is only 1 case...if the manager is running on the server itself, where...
                if (m_strCurrentServer.Equals("localhost", StringComparison.CurrentCultureIgnoreCase) ||
                    m_strCurrentServer.Equals("127.0.0.1", StringComparison.CurrentCultureIgnoreCase))
                {
                    NexusDLL.StartUseDirectAPI(strDirectAPIFolder);
                }
            }
            // Runs whether or not GetAPIFolders succeeded, with whatever folder the out parameter
            // received.
            NexusDLL.StartUseCMLRules(strDirectAPIFolder);
        }



        #region Server Change thread...
        /// <summary>
        /// Loads the complete job descriptor list once after a server change and hands it to the
        /// UI; the repeated ShallStop checks let the thread quit between the slow steps.
        /// </summary>
        void ServerChangeThread_UpdateJobs()
        {
            WaitForInvokeHandle();

            if(m_Init_UpdateJobsThread.ShallStop()) return; 

            CarbonIntJobs _intJob = new CarbonIntJobs();

            m_JobDescList = new CarbonIntJobs.JOB_DESCRIPTOR[1];
            m_JobDescList = _intJob.GetJobList(m_strCurrentServer);
            if (m_JobDescList == null) return; // no joblist at all...this is normal if job folder hasn't arrived yet
            
            // another termination point...
            if (m_Init_UpdateJobsThread.ShallStop()) return; 

            // A switch-server stop raised during the fetch also discards the list before it
            // reaches the UI.
            if (m_EventStopSwitchServerThread.WaitOne(0, true)) return;

            try
            {
                // Invoke blocks until the UI thread has processed the whole list, so the following
                // stop check runs after the UI work.
                this.Invoke(m_DelegateUpdateJobListQuick, new Object[] { m_JobDescList });
                // another termination point...
                if (m_Init_UpdateJobsThread.ShallStop()) return; 
            }
            catch { } // probably bad connection attempt.
        }
        #endregion
        
        /// <summary>
        /// Automatic mode disables the button and shows a green "Automatic" label; manual mode
        /// enables the button for on-demand refreshes and shows a red "Manual" label.
        /// </summary>
        private void UpdateAutoMode(CJobQuery qstruct)
        {
            if (qstruct.ctrlAutoButton == null) return;
            if (qstruct.bAutoUpdate)
            {
                qstruct.ctrlAutoButton.Enabled = false;
                qstruct.ctrlAutoLabel.Text = "Automatic";
                qstruct.ctrlAutoLabel.BackColor = System.Drawing.Color.Green;
                return;
            }
            
            qstruct.ctrlAutoButton.Enabled = true;
            qstruct.ctrlAutoLabel.Text = "Manual";
            qstruct.ctrlAutoLabel.BackColor = System.Drawing.Color.Red;
        }
        /// <summary>
        /// Failed count is iError plus iStopped; e.g. 2 errors and 1 stopped show "3" in bold red,
        /// while 0 shows in regular font and the normal text color.
        /// </summary>
        private void UpdateJobsSummary(CarbonIntJobs.JOBS_SUMMARY _summary)
        {
            ActiveJobLabel.Text = _summary.iStarted.ToString();
            TotalJobLabel.Text = _summary.iTotal.ToString();
            QueuedJobLabel.Text = _summary.iQueued.ToString();
            CompletedJobLabel.Text = _summary.iCompleted.ToString();         

            if (_summary.iError + _summary.iStopped > 0)
            {
                FailedJobLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                FailedJobLabel.ForeColor = Color.Red;
            } else
            {
                FailedJobLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                FailedJobLabel.ForeColor = SystemColors.ControlText;
            }

            FailedJobLabel.Text = (_summary.iError + _summary.iStopped).ToString();
        }

        // This function is also used by the fast job status list
        private void UpdateJobDetail(CarbonIntJobs.JOB_ITEM[] _job, bool bIsManualUpdate)
        {
            Form_WaitDlg WaitJobDlg = null;
            // Only manual refreshes bracket the keeper update with Begin/EndUpdateJobLists;
            // automatic polling updates the lists directly.
            if (bIsManualUpdate)
            {
                m_MainJobKeeper.BeginUpdateJobLists();
            }

            m_MainJobKeeper.UpdateJobs(_job, WaitJobDlg);

            if (bIsManualUpdate)
            {
                if (WaitJobDlg != null) WaitJobDlg.Finish();

                m_MainJobKeeper.EndUpdateJobLists();
            }
        }

        /// <summary>
        /// Pairs each of the four job tabs' list views with its help panel and hands the view to
        /// the matching list object.
        /// </summary>
        public void JobTab_Setup()
        {
            tabJobs_JobActiveListView.SetHelpPanel(HelpPanel_ActiveJobs);
            m_JobActiveList.SetJobList(tabJobs_JobActiveListView);

            tabJobs_JobErrorListView.SetHelpPanel(FailedJobs_HelpPanel);
            m_JobFailedList.SetJobList(tabJobs_JobErrorListView);

            tabJobs_JobCompletedListView.SetHelpPanel(CompletedJobs_HelpPanel);
            m_JobCompletedList.SetJobList(tabJobs_JobCompletedListView);

            tabJobs_JobQueuedListView.SetHelpPanel(QueuedJobs_HelpPanel);
            m_JobQueuedList.SetJobList(tabJobs_JobQueuedListView);
        }

        /// <summary>
        /// Adds the descriptors to the main keeper, then reports a successful table fill.
        /// </summary>
        private void UpdateJobListQuick(CarbonIntJobs.JOB_DESCRIPTOR[] _jobs)
        {
            m_MainJobKeeper.AddJobs(_jobs);
            Post_FillTable(true, "");
        }

        /// <summary>
        /// Each descriptor is removed from the keeper by its str_guid.
        /// </summary>
        public void JobTab_RemoveJobEntry(CarbonIntJobs.JOB_DESCRIPTOR[] jobs)
        {
            foreach (CarbonIntJobs.JOB_DESCRIPTOR entry in jobs)
                m_MainJobKeeper.RemoveJob(entry.str_guid);
        }
        /// <summary>
        /// The modal dialog carries out the deletion for the given list view; Owner keeps it above
        /// this form, and using disposes it once it closes.
        /// </summary>
        public void JobTab_RemoveJobFromList(ListViewAdvanced.ListViewAdvanced ListView)
        {
            using (Form_WaitDeleteJobs WaitDeleteJobDlg = new Form_WaitDeleteJobs(ListView, m_strCurrentServer, m_MainJobKeeper))
            {
                WaitDeleteJobDlg.Owner = this;
                WaitDeleteJobDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Updates the keeper one item at a time.
        /// </summary>
        public void JobTab_FillJobEntry(CarbonIntJobs.JOB_ITEM[] jobs)
        {
            foreach (CarbonIntJobs.JOB_ITEM entry in jobs)
                m_MainJobKeeper.UpdateJob(entry);
        }

        /// <summary>
        /// Called by the polling thread with bIsManualUpdate false; the lock on qstruct keeps two
        /// updates of the same list from overlapping.
        /// </summary>
        public void FastListUpdate(CJobQuery qstruct, bool bIsManualUpdate)
        {
            lock(qstruct)
            {
                CarbonIntJobs _intJob = new CarbonIntJobs();
                
                // -1 goes into GetJobItems by reference; the value left there is used below as the
                // count of known jobs in the auto-mode test.
                int iTotalCount = -1;
                int iStartPtr = 0;
                

                // Get joblist.
                CarbonIntJobs.JOB_ITEM[] _allJobsInList;
                // Nothing is sent to the server unless the keeper returns items for this list's
                // mask.
                if (m_MainJobKeeper.GetJobItems(iStartPtr, ref iTotalCount, out _allJobsInList, qstruct.dwStatusMask))
                {
                    // even if iTotalCount was 0, just start the update, because we don't want to miss any update

                    if (qstruct.m_queryThread.ShallStop())
                    {
                        return;
                    }
                    CarbonIntJobs.JOB_ITEM[] Jobs;
                    CarbonIntJobs.JOB_DESCRIPTOR[] RemoveJobs;
                    // The server answers with updated items in Jobs and with jobs to drop in
                    // RemoveJobs; either can be null.
                    _intJob.GetFastJobStatus(m_strCurrentServer, _allJobsInList, out Jobs, out RemoveJobs, qstruct.dwStatusMask);


                    #region update auto mode...
                    // Known jobs, plus updated jobs not flagged contains_variables_only, minus
                    // removed ones; e.g. 40 known, 15 updated of which 5 are variables-only, and 3
                    // removed give 40 + 10 - 3 = 47.
                    int iTotalWorkingJobs = iTotalCount + (Jobs != null ? Array.FindAll(Jobs, j => !j.contains_variables_only).Length : 0) - (RemoveJobs != null ? RemoveJobs.Length : 0);
                    bool bBefore = qstruct.bAutoUpdate;
                    // Stays automatic while that count is under m_iMaxJobQueryCount (47 against a
                    // limit of 50 stays automatic, 60 turns manual); a list with no button is
                    // always automatic.
                    qstruct.bAutoUpdate = iTotalWorkingJobs < m_iMaxJobQueryCount || qstruct.ctrlAutoButton == null;

                    // The UI is touched only when the mode actually flips.
                    if (qstruct.bAutoUpdate != bBefore)
                    {
                        Invoke(m_UpdateAutoMode, new Object[] { qstruct });
                    }
                    #endregion

                    // Removals are applied before details, and each Invoke waits for the UI
                    // thread, so the two never interleave.
                    if (RemoveJobs != null) Invoke(m_DelegateRemoveJobs, new Object[] { RemoveJobs });
                    if (Jobs != null) Invoke(m_DelegateUpdateJobDetail, new Object[] { Jobs, bIsManualUpdate });
                    iStartPtr += iTotalCount; iTotalCount = -1;
                }
            }
        }
        /// <summary>
        /// Polling loop for one list; in manual mode it keeps looping and sleeping but fetches
        /// nothing until bAutoUpdate turns true again.
        /// </summary>
        private void FastJobListUpdateThreadEx(object parameter)
        {
            WaitForInvokeHandle();
            CJobQuery qstruct = (CJobQuery)parameter;
            while (!qstruct.m_queryThread.ShallStop())
            {
                if (qstruct.m_queryThread.ShallStop())
                {
                    return;
                }
                if (qstruct.bAutoUpdate)
                {
                    // Get joblist.
                    FastListUpdate(qstruct, false);
                }

                // Sleeping in 200 ms slices lets a stop request end the thread within about 200 ms
                // instead of after the full interval.
                int iWaitTime = qstruct.iBreakInterval / 200;
                //Sleep for configurable seconds.
                while ((!qstruct.m_queryThread.ShallStop()) && iWaitTime-- != 0)
                {
                    Thread.Sleep(200);
                }
            }
        }


        // automatic mode
        void MaintainThread_GetJobSummary()
        {
            // Needed before the Invoke in the loop below.
            WaitForInvokeHandle();
            CarbonIntJobs _intJob = new CarbonIntJobs();

            // Refreshes the summary labels about once a second until the thread is stopped or a
            // server switch is signalled.
            while (!m_MaintainThread_JobSummary.ShallStop())
            {
                if (m_EventStopSwitchServerThread.WaitOne(0, true))
                {
                    return;
                }
                Nullable<CarbonIntJobs.JOBS_SUMMARY> _summary = _intJob.GetJobSummary(m_strCurrentServer);
                // A null summary is skipped, so the labels keep their last values.
                if (_summary != null)
                {
                    CarbonIntJobs.JOBS_SUMMARY summary = _summary.Value;
                    this.Invoke(m_DelegateUpdateJobsSummary, new Object[] { summary });
                }

                Thread.Sleep(1000); // every second
            }
        }

        #region Job list context menu
        /// <summary>
        /// Cancels the menu only on a job tab with nothing selected; on any other tab it opens.
        /// </summary>
        private void jobListContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // nothing to offer if no job is selected in the current job tab
            if ((AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsActive && tabJobs_JobActiveListView.SelectedItems.Count == 0) ||
                (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsQueued && tabJobs_JobQueuedListView.SelectedItems.Count == 0) ||
                (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsComplete && tabJobs_JobCompletedListView.SelectedItems.Count == 0) ||
                (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsError && tabJobs_JobErrorListView.SelectedItems.Count == 0))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Maps raw tab indexes 0 to 4 to their detail views; for any other tab the menu opens
        /// unchanged.
        /// </summary>
        private void contextMenuCopyListItem_Opening(object sender, CancelEventArgs e)
        {
            ListView detailView = null;
            switch (AppTabCtrl.SelectedIndex)
            {
                case 0: detailView = tabJobsActive_listDetails; break;
                case 1: detailView = TabQueuedJobs_ListDetail; break;
                case 2: detailView = TabCompletedJobs_ListDetail; break;
                case 3: detailView = TabFailedJobs_ListDetail; break;
                case 4: detailView = tabWatches_DetailView; break;
            }
            if (detailView == null) return;

            if (detailView.SelectedItems.Count == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Copies the second column of the first selected detail row only.
        /// </summary>
        private void copyToClipboard_Click(object sender, EventArgs e)
        {
            ListView detailView = null;
            switch (AppTabCtrl.SelectedIndex)
            {
                case 0: detailView = tabJobsActive_listDetails; break;
                case 1: detailView = TabQueuedJobs_ListDetail; break;
                case 2: detailView = TabCompletedJobs_ListDetail; break;
                case 3: detailView = TabFailedJobs_ListDetail; break;
                case 4: detailView = tabWatches_DetailView; break;
            }
            if (detailView == null) return;

            // copy the value column of the selected detail row
            if (detailView.SelectedItems.Count != 0)
                Clipboard.SetText(detailView.SelectedItems[0].SubItems[1].Text);
        }

        // stop the selected jobs
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Sends "Stop" for every selected job; a failing cast or command is caught per item so
            // the remaining jobs are still sent.
            CarbonIntJobs _intJob = new CarbonIntJobs();
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null) return;

            foreach (ListViewItem item in jobListView.SelectedItems)
            {
                try
                {
                    JobListItem jobItem = (JobListItem)item.Tag;
                    if (jobItem != null)
                        _intJob.JobNoParamCommand(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, "Stop");
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the delete dialog for the current tab's selection; does nothing outside the job
        /// tabs or with nothing selected.
        /// </summary>
        private void jobListContext_KillJob_Click(object sender, EventArgs e)
        {
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null || jobListView.SelectedItems.Count == 0) return;

            using (Form_WaitDeleteJobs WaitDeleteJobDlg = new Form_WaitDeleteJobs(jobListView, m_strCurrentServer, m_MainJobKeeper))
            {
                WaitDeleteJobDlg.Owner = this;
                WaitDeleteJobDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Sends "Requeue" for each selected job; errors are ignored per item.
        /// </summary>
        private void requeueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CarbonIntJobs _intJob = new CarbonIntJobs();
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null) return;

            foreach (ListViewItem item in jobListView.SelectedItems)
            {
                try
                {
                    JobListItem jobItem = (JobListItem)item.Tag;
                    if (jobItem != null)
                        _intJob.JobNoParamCommand(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, "Requeue");
                }
                catch { }
            }
        }

        /// <summary>
        /// Raises each selected job to priority 255.
        /// </summary>
        private void startNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CarbonIntJobs _intJob = new CarbonIntJobs();
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null) return;

            foreach (ListViewItem item in jobListView.SelectedItems)
            {
                try
                {
                    JobListItem jobItem = (JobListItem)item.Tag;
                    if (jobItem != null)
                    {
                        // highest priority; jobs that are not running yet are requeued as well
                        _intJob.SetJobPriority(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, 255);
                        // Jobs outside the active tab are also requeued after the priority change.
                        if (iTab != (int)eTabsIndex.tiJobsActive)
                            _intJob.JobNoParamCommand(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, "Requeue");
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Selects every row in the current job tab's list.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null) return;

            foreach (ListViewItem item in jobListView.Items)
                item.Selected = true;
        }

        /// <summary>
        /// The sender's text picks the priority: an entry whose text is "1" to "10" gives that
        /// number, e.g. "7" gives 7, and any other text keeps 255.
        /// </summary>
        private void renderNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // the menu entries "1".."10" give the priority, any other entry means highest priority
            int iPriority = 255;
            for (int i = 1; i < 11; i++)
            {
                if (sender.ToString().Equals(i.ToString()))
                {
                    iPriority = i;
                    break;
                }
            }

            CarbonIntJobs _intJob = new CarbonIntJobs();
            int iTab = AppTabCtrl.SelectedIndex;

            ListViewAdvanced.ListViewAdvanced jobListView = null;
            if (iTab == (int)eTabsIndex.tiJobsActive) jobListView = tabJobs_JobActiveListView;
            else if (iTab == (int)eTabsIndex.tiJobsQueued) jobListView = tabJobs_JobQueuedListView;
            else if (iTab == (int)eTabsIndex.tiJobsComplete) jobListView = tabJobs_JobCompletedListView;
            else if (iTab == (int)eTabsIndex.tiJobsError) jobListView = tabJobs_JobErrorListView;
            if (jobListView == null) return;

            foreach (ListViewItem item in jobListView.SelectedItems)
            {
                try
                {
                    JobListItem jobItem = (JobListItem)item.Tag;
                    if (jobItem != null)
                        _intJob.SetJobPriority(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, iPriority);
                }
                catch { }
            }
        }

        /// <summary>
        /// Passes the same sender on, so the priority comes from the clicked entry; unlike
        /// startNow, the requeue then runs for every job tab, the active one included.
        /// </summary>
        private void changePriorityAndrenderNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            renderNowToolStripMenuItem_Click(sender, e);
            requeueToolStripMenuItem_Click(sender, e);
        }
        #endregion
    }
}
