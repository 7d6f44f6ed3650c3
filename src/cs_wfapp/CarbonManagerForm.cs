/*
 * Handles the main form's events: tab switches that reshape the job context menu, keyboard
 * shortcuts, checkbox toggles in the farm and watch lists, job commands, manual job list updates
 * and help or folder opening. Changes go to the server named by m_strCurrentServer through new
 * CarbonIntFarm, CarbonIntWatches or CarbonIntJobs objects made per action. The farm list's
 * ItemCheck handler first runs the watch list's ItemCheck guard, so the same click rules apply to
 * both lists before anything is sent. The mouseDownStatus field is shared: MouseDown sets it,
 * while MouseUp and the multi-selection branch of the ItemCheck guard clear it. While it is set,
 * the watch list's selection handler skips refreshing the detail view. While
 * bUnprettyAgentListFeedbackPreventor or bUnprettyWatchListFeedbackPreventor is set, the matching
 * check handler returns without contacting the server.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

using cs_wfapp.Properties;

namespace cs_wfapp
{
    /// <summary>
    /// Carbon Manager main Form class
    /// </summary>
    public partial class CarbonManager : System.Windows.Forms.Form, IUpdatePresetListInMainForm, IWatchChangeListener
    {
        #region --Methods--

        /// <summary>
        /// Shows only the context menu items that fit the selected tab. Each selected index from 0
        /// to 3 gets the item set of whichever job tab constant it equals, and an index that
        /// matches none of them leaves the menu as it was. Any other index, including -1 when no
        /// tab is selected, gets the same set as the active jobs tab.
        /// </summary>
        private void AppTabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (this.AppTabCtrl.SelectedIndex >= 0 && this.AppTabCtrl.SelectedIndex <= 3)
            {
                if (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsActive)
                {
                    requeueToolStripMenuItem.Visible = false;
                    jobListContext_KillJob.Visible = true;
                    toolStripMenuItem1.Visible = true;
                    setPriorityToolStripMenuItem.Visible = false;
                    startNowToolStripMenuItem.Visible = false;
                }

                if (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsQueued)
                {
                    requeueToolStripMenuItem.Visible = false;
                    jobListContext_KillJob.Visible = true;
                    toolStripMenuItem1.Visible = false;
                    setPriorityToolStripMenuItem.Visible = true;
                    startNowToolStripMenuItem.Visible = true;
                }

                if (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsComplete)
                {
                    requeueToolStripMenuItem.Visible = true;
                    jobListContext_KillJob.Visible = true;
                    toolStripMenuItem1.Visible = false;
                    setPriorityToolStripMenuItem.Visible = false;
                    startNowToolStripMenuItem.Visible = false;
                }
                if (AppTabCtrl.SelectedIndex == (int)eTabsIndex.tiJobsError)
                {
                    requeueToolStripMenuItem.Visible = true;
                    jobListContext_KillJob.Visible = true;
                    toolStripMenuItem1.Visible = false;
                    setPriorityToolStripMenuItem.Visible = false;
                    startNowToolStripMenuItem.Visible = false;
                }
            }
            else
            {
                requeueToolStripMenuItem.Visible = false;
                jobListContext_KillJob.Visible = true;
                toolStripMenuItem1.Visible = true;
                setPriorityToolStripMenuItem.Visible = false;
                startNowToolStripMenuItem.Visible = false;
            }
        }

        /// <summary>
        /// Hands a page, link or folder to the desktop's opener: Mono's shell start fails on Unix,
        /// where xdg-open takes the target (with the separators Unix uses).
        /// </summary>
        private static void OpenWithShell(string target)
        {
            // The target is wrapped in quotes so that xdg-open gets a path with spaces as a single
            // argument.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + target.Replace('\\', '/') + "\"");
            else
                System.Diagnostics.Process.Start(target);
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The path is built with backslashes; on Unix OpenWithShell turns them into forward
            // slashes before opening.
            string file = System.Windows.Forms.Application.StartupPath + "\\ProductHelp\\Default.htm" ;           
            if (File.Exists(file) == true)
            {
                OpenWithShell(file);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Help file does not exists", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
            }
        }

        /// <summary>
        /// F5, Ctrl+A, Delete and Ctrl+Tab are handled here. Delete goes to the same handler as the
        /// kill job menu item, so it acts on the current selection.
        /// </summary>
        private void CarbonManager_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                RefreshServer();
            }
            if (e.Control && e.KeyCode == Keys.A)
            {
                this.selectAllToolStripMenuItem_Click(sender, e);
            }

            if (e.KeyCode == Keys.Delete)
            {
                this.jobListContext_KillJob_Click(sender, e);
            }
            if (e.Control && e.KeyCode == Keys.Tab)
            {
                // Moves to the next tab and wraps around at the end. With 5 tabs and index 4
                // selected, index becomes 5, which equals TabCount, so it goes back to 0.
                int index = AppTabCtrl.SelectedIndex + 1;
                if (index == AppTabCtrl.TabCount)
                    index = 0;
                AppTabCtrl.SelectedIndex = index;
                // The tab control gets no second step from the same key.
                e.Handled = true;
            }
        }

        private void TabFarm_ListView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // The shared guard may already have set e.NewValue back to e.CurrentValue because of a
            // modifier key or a click on a multi-selection. In that case the test below finds no
            // change.
            this.tabWatches_WatchListView_ItemCheck(sender, e);

            // A click the guard put back changes nothing on the server either.
            if (true == this.bUnprettyAgentListFeedbackPreventor || e.NewValue == e.CurrentValue)
            {
                return;
            }

            try
            {
                // update server to enable/disable
                ListViewItem farmItem = this.TabFarm_ListView.Items[e.Index];

                if (null != farmItem)
                {
                    if (null != farmItem.Tag)
                    {
                        // The Tag holds this row's agent descriptor, and its
                        // cfServerNodeStatus.bEnabled flag is compared with the checkbox state.
                        // Any exception thrown in this block is caught and dropped, and the
                        // checkbox change still goes ahead.
                        CarbonIntFarm.AGENT_DESCRIPTOR agent = (CarbonIntFarm.AGENT_DESCRIPTOR)farmItem.Tag;

                        // verify that we need to update it
                        if (((CheckState.Checked == e.CurrentValue) && (agent.cfServerNodeStatus.bEnabled == true))
                            || ((CheckState.Unchecked == e.CurrentValue) && (agent.cfServerNodeStatus.bEnabled == false)))
                        {

                            CarbonIntFarm fm = new CarbonIntFarm();

                            // show mouse as wait icon
                            Cursor oldCursor = Cursor.Current;
                            Cursor.Current = Cursors.WaitCursor;

                            // update server
                            fm.EnableNode(m_strCurrentServer, agent, !agent.cfServerNodeStatus.bEnabled);

                            // update local memory copy
                            agent.cfServerNodeStatus.bEnabled = !agent.cfServerNodeStatus.bEnabled;

                            // restore mouse icon
                            Cursor.Current = oldCursor;

                            // need to update local copy or listview would not reflect correct checked status if we had to wait for next
                            // server UI refresh
                            farmItem.Tag = agent;

                        } // if
                    } // if
                } // if
            } // try
            catch
            {
            } // catch
        } // TabFarm_ListView_ItemCheck

        private void tabWatches_WatchListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // While this flag is set, check changes are not sent to the server.
            if (true == this.bUnprettyWatchListFeedbackPreventor)
            {
                return;
            }

            if (null != e.Item)
            {
                if (null != e.Item.Tag)
                {
                    // Only tags of exactly type WATCH_ITEM are sent. A row whose Tag is a bare
                    // WATCH_DESCRIPTOR, which goToFolderToolStripMenuItem_Click also accepts,
                    // changes only on screen.
                    if (typeof(CarbonIntWatches.WATCH_ITEM) == e.Item.Tag.GetType())
                    {
                        CarbonIntWatches.WATCH_ITEM wi = (CarbonIntWatches.WATCH_ITEM)e.Item.Tag;
                        CarbonIntWatches wUpd = new CarbonIntWatches();

                        // update server
                        wUpd.EnableWatch(m_strCurrentServer, wi.watch_descriptor, e.Item.Checked);
                    } // if
                } // if
            } // if
        } // tabWatches_WatchListView_ItemChecked

        private void tabWatches_WatchListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // update state of watch buttons
            btnDeleteWatch.Enabled = (this.tabWatches_WatchListView.SelectedItems.Count > 0);
            // Delete works on any non-empty selection, but edit needs exactly one watch.
            btnEditWatch.Enabled = (this.tabWatches_WatchListView.SelectedItems.Count == 1);

            // During a mouse press the buttons are updated but the detail view is left as it is.
            // It is rebuilt on the next selection change after the flag is cleared.
            if ( mouseDownStatus == true )
                return ;
            // clear watch detail view
            tabWatches_DetailView.Items.Clear();

            // do we have a single entry selected?
            if (this.tabWatches_WatchListView.SelectedItems.Count != 1)
            {
                // no - leave
                return;
            }

            if (this.tabWatches_WatchListView.SelectedItems.Count == 1)
            {
                // Runs the watch list timer handler right away, with null sender and args, instead
                // of waiting for its next tick.
                timerMaintainWatchList_Tick(null, null);
                // enable edit button
                btnEditWatch.Enabled = true;
            }
            else
            {
                // clear details
                tabWatches_DetailView.Items.Clear();
            }
        } // tabWatches_WatchListView_SelectedIndexChanged

        private void btnQueueManualUpdate_Click(object sender, EventArgs e)
        {
            // Each manual update button opens the same wait dialog. Only the entry of
            // m_MaintainThread_FastJobLists it passes differs, selected by TS_THREADSELECT: queued
            // here, failed and completed in the two handlers below.
            Form_WaitUpdateJobs newFrm = new Form_WaitUpdateJobs(this, m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED]);
            if (null != newFrm)
            {
                newFrm.Owner = this;
                // ShowDialog will prevent user to interact with other windows; the closed dialog is disposed here
                newFrm.ShowDialog();
                newFrm.Dispose();
            } // if
        }

        private void btnFailedManualUpdate_Click(object sender, EventArgs e)
        {
            Form_WaitUpdateJobs newFrm = new Form_WaitUpdateJobs(this, m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED]);
            if (null != newFrm)
            {
                newFrm.Owner = this;
                // ShowDialog will prevent user to interact with other windows; the closed dialog is disposed here
                newFrm.ShowDialog();
                newFrm.Dispose();
            } // if
        }

        private void btnCompletedManualUpdate_Click(object sender, EventArgs e)
        {
            Form_WaitUpdateJobs newFrm = new Form_WaitUpdateJobs(this, m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED]);
            if (null != newFrm)
            {
                newFrm.Owner = this;
                // ShowDialog will prevent user to interact with other windows; the closed dialog is disposed here
                newFrm.ShowDialog();
                newFrm.Dispose();
            } // if
        }

        private void timerMaintain_Tick(object sender, EventArgs e)
        {

        }

        private void tabJobs_JobActiveListView_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // One CarbonIntJobs instance sends the same "Pause" command to every selected job on
            // whichever of the four job tabs is active. Only one tab index can match, so only that
            // tab's list is walked.
            CarbonIntJobs jobCmd = new CarbonIntJobs();
            int idxSelectedTab = this.AppTabCtrl.SelectedIndex;
            JobListItem jli;

            if (idxSelectedTab == (int)CarbonManager.eTabsIndex.tiJobsActive)
            {
                foreach (ListViewItem lv in this.tabJobs_JobActiveListView.SelectedItems)
                {
                    // The try is inside the loop. A Tag that is not a JobListItem, or a failed
                    // command, therefore skips only that row and the remaining selected jobs are
                    // still paused.
                    try
                    {
                        // get selected job
                        jli = (JobListItem)lv.Tag;

                        if (null != jli)
                        {
                            jobCmd.JobNoParamCommand(m_strCurrentServer, jli.m_jobItem.job_descriptor.str_guid, "Pause");
                        } // if
                    } // try
                    catch { }
                } // foreach
            } // if tiJobsActive

            if (idxSelectedTab == (int)CarbonManager.eTabsIndex.tiJobsError)
            {
                foreach (ListViewItem lv in this.tabJobs_JobErrorListView.SelectedItems)
                {
                    try
                    {
                        // get selected job
                        jli = (JobListItem)lv.Tag;

                        if (null != jli)
                        {
                            jobCmd.JobNoParamCommand(m_strCurrentServer, jli.m_jobItem.job_descriptor.str_guid, "Pause");
                        } // if
                    } // try
                    catch { }
                } // foreach
            } // if tiJobsError

            if (idxSelectedTab == (int)CarbonManager.eTabsIndex.tiJobsQueued)
            {
                foreach (ListViewItem lv in this.tabJobs_JobQueuedListView.SelectedItems)
                {
                    try
                    {
                        // get selected job
                        jli = (JobListItem)lv.Tag;

                        if (null != jli)
                        {
                            jobCmd.JobNoParamCommand(m_strCurrentServer, jli.m_jobItem.job_descriptor.str_guid, "Pause");
                        } // if
                    } // try
                    catch { }
                } // foreach
            } // if tiJobsQueued

            if (idxSelectedTab == (int)CarbonManager.eTabsIndex.tiJobsComplete)
            {
                foreach (ListViewItem lv in this.tabJobs_JobCompletedListView.SelectedItems)
                {
                    try
                    {
                        // get selected job
                        jli = (JobListItem)lv.Tag;

                        if (null != jli)
                        {
                            jobCmd.JobNoParamCommand(m_strCurrentServer, jli.m_jobItem.job_descriptor.str_guid, "Pause");
                        } // if
                    } // try
                    catch { }
                } // foreach
            } // if tiJobsComplete
        } // pauseToolStripMenuItem_Click

        private void contextMenuStripFarmTab_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling the opening keeps the farm menu from showing when no agent row is
            // selected, so its handlers always have a selection to act on.
            if (TabFarm_ListView.SelectedItems.Count == 0)
            {
                e.Cancel = true;
            }
        }


        private void goToFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // make at least on item selected
            if (this.tabWatches_WatchListView.SelectedItems.Count == 1)
            {
                CarbonIntWatches.WATCH_DESCRIPTOR[] wd = new CarbonIntWatches.WATCH_DESCRIPTOR[1];
                // A watch row's Tag can be either a WATCH_DESCRIPTOR or a WATCH_ITEM. Both lead to
                // the same str_WatchPath.
                if (typeof(CarbonIntWatches.WATCH_DESCRIPTOR) == this.tabWatches_WatchListView.SelectedItems[0].Tag.GetType())
                {
                    wd[0] = (CarbonIntWatches.WATCH_DESCRIPTOR)this.tabWatches_WatchListView.SelectedItems[0].Tag;
                } // if
                else
                {
                    wd[0] = ((CarbonIntWatches.WATCH_ITEM)this.tabWatches_WatchListView.SelectedItems[0].Tag).watch_descriptor;
                } // else

                OpenWithShell(wd[0].str_WatchPath);
            } // if
        } // goToFolderToolStripMenuItem_Click

        private void tabWatches_WatchListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Holding Shift or Control cancels the check change, so extending a selection does not
            // also toggle the box under the cursor.
            if ((ModifierKeys & (Keys.Shift | Keys.Control)) != 0)
                e.NewValue = e.CurrentValue;
            // The farm list runs this guard too, so it measures the list that raised the event.
            ListView checkedList = (ListView)sender;
            // With more than one row selected, the change is cancelled when the cursor is over
            // either of two screen rectangles, both sized like the first selected row. One starts
            // at that row's position plus the width of column 0. The other starts at the list's
            // client origin. For example, with the client area at screen (100,200), row bounds
            // (0,40,300,17) and column 0 150 wide, these are (250,240,300,17) and
            // (100,200,300,17).
            if ( checkedList.SelectedItems.Count > 1 ) 
            {
                ListViewItem lvi = checkedList.SelectedItems[0] ;
                Rectangle rectListArea = lvi.GetBounds(ItemBoundsPortion.ItemOnly);
                Rectangle recListViewScreenCoordinat = checkedList.RectangleToScreen(
                    checkedList.ClientRectangle);
                Rectangle recScreenListview = new Rectangle(recListViewScreenCoordinat.X + rectListArea.X +checkedList.Columns[0].Width,
                    recListViewScreenCoordinat.Y + rectListArea.Y, rectListArea.Width, rectListArea.Height);
                Rectangle recScreenItemRowRange = new Rectangle(recListViewScreenCoordinat.X, recListViewScreenCoordinat.Y, rectListArea.Width, rectListArea.Height);
                Point pl = Cursor.Position;
                Point pt = new Point(pl.X, Cursor.Position.Y);
                if ( recScreenListview.Contains(pt) || recScreenItemRowRange.Contains(pt) )
                    e.NewValue = e.CurrentValue;
                // Clearing the flag here means the next selection change refreshes the watch
                // detail view even before MouseUp.
                mouseDownStatus = false;
            }
        }

        private void tabWatches_WatchListView_MouseDown(object sender, MouseEventArgs e)
        {
            // This flag stays set until MouseUp or a multi-selection check click, and meanwhile
            // selection changes skip the detail refresh.
            mouseDownStatus = true;
            if ( e.Button == MouseButtons.Left && e.Clicks == 2 ) 
            {
                // A left double-click opens the watch editor. List layout is suspended while the
                // editor runs and resumed once it returns.
                tabWatches_WatchListView.SuspendLayout();
                contextMenuWatchList_edit_Click(sender, e );
                tabWatches_WatchListView.ResumeLayout();
            }
        }

        private void tabWatches_WatchListView_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDownStatus = false;
        }

        private void systemRequirementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The requirements dialog is modal and is disposed as soon as it closes.
            AboutReqCarbonAdmin _reqSys = new AboutReqCarbonAdmin();
            _reqSys.ShowDialog();
            _reqSys.Dispose();
        }

        #endregion--Methods--

        #region Code généré par le Concepteur Windows Form

        protected override void Dispose(bool disposing)
        {
            // Objects held by components are disposed only on an explicit Dispose call, when
            // disposing is true. base.Dispose runs on both paths.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
