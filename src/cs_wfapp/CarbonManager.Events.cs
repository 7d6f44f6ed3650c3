/*
 * Handles the main form's menu, button, list-selection and timer events. It saves choices such as
 * the last server, job grouping and preview mode under the admin registry key, opens modal dialogs
 * for presets, farm nodes, settings and jobs, and fills detail lists when a job is selected. Both
 * preview timers share the m_bPreviewTimerProcessing flag, which is tested and set under a lock,
 * so only one preview fetch runs at a time; each early return after setting it clears it again.
 * The ColumnWidthChanging and ColumnWidthChanged handlers keep the active list's picture column
 * between 24 and 256 pixels and route widths through SetJoblistSize, whose
 * m_bInJobListcolumnAdjustment flag stops its own changes from re-entering. A maintenance timer
 * recounts farm nodes, slots and watches into the status labels, asking the server for the local
 * slot count with two XML requests.
 */
namespace cs_wfapp
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Windows.Forms;
    using System.Xml;

    public partial class CarbonManager : System.Windows.Forms.Form, IUpdatePresetListInMainForm, IWatchChangeListener
    {
        /// <summary>
        /// Saves the selected server's Tag as LastServer before closing. With no selection,
        /// SelectedIndex is -1 and the indexer throws; the empty catch then skips the save and the
        /// form still closes.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ComboBoxItem_WithTag SelectedComboBoxItem_WithTag = (ComboBoxItem_WithTag)AppCombo_ServerSelect.Items[AppCombo_ServerSelect.SelectedIndex];
                m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastServer", (String)SelectedComboBoxItem_WithTag.Tag);
            }
            catch { };

            Close();
        }

        private void btnRefreshServer_Click(object sender, EventArgs e)
        {
            // A disabled server combo is treated as the "None" choice: server switching is
            // signalled to stop, background retrievals end, and the table shows "No Server
            // Selected" instead of refreshing.
            if (AppCombo_ServerSelect.Control.Enabled == true)
            {
                RefreshServer();
            }
            else // Case of "None"
            {
                m_EventStopSwitchServerThread.Set();
                StopBackgroundRetrievals();
                Post_FillTable(false, "No Server Selected");
            }
        }

        private void tabRetrieve_ServerBrowse_AssetsListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void tabRetrieve_ServerBrowse_AssetsListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
        }

        private void btnAddJob_Click(object sender, EventArgs e)
        {
            // Passes the current server and the watch list view to the job dialog; ShowDialog
            // blocks until the dialog closes.
            Form_CreateJob diag = new Form_CreateJob(m_strCurrentServer, tabWatches_WatchListView);
            diag.ShowDialog();
        }

        private void AppCombo_ServerSelect_Leave(object sender, EventArgs e)
        {
            // Refreshes the server first and then stores the selection as LastServer. Unlike the
            // exit handler, an empty selection (-1) is checked explicitly and skips the write
            // without relying on the catch.
            RefreshServer();
            try
            {
                if (AppCombo_ServerSelect.SelectedIndex != -1)
                {
                    ComboBoxItem_WithTag SelectedComboBoxItem_WithTag = (ComboBoxItem_WithTag)AppCombo_ServerSelect.Items[AppCombo_ServerSelect.SelectedIndex];
                    m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastServer", (String)SelectedComboBoxItem_WithTag.Tag);
                }
            }
            catch { };

        }

        private void AppCombo_ServerSelect_Click(object sender, EventArgs e)
        {
        }

        private void presetSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_PresetWaitDlg preset_wait_dlg = null;

            // Presets are fetched only when none are cached. The server is pinged first so the
            // wait dialog isn't opened against a server that doesn't answer.
            if (m_TargetPresets == null || m_TargetPresets.Length == 0)
            {
                string strOutString;
                string strLocale;
                string strOSNameVer;

                if (CarbonDLLIntClass.Ping(m_strCurrentServer, out strOutString, out strLocale, out strOSNameVer) == false)
                {
                    MessageBox.Show("PNXKernel is not initialized. Please check if the background service for Carbon Server is started on the target machine.\n", "Carbon Ping Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // A locale reply containing "no dongle info available" is treated as a missing
                    // dongle, so no preset fetch is started.
                    if (strLocale != null && strLocale.Contains("no dongle info available"))
                    {
                        MessageBox.Show(@"No Dongle found.

This message indicates that either the transcoding service is in the process of starting up or no dongle is connected.
Please check your dongle or try again in a short while.", "Dongle Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        preset_wait_dlg = new Form_PresetWaitDlg(m_strCurrentServer, ref m_TargetPresets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, false);

                        preset_wait_dlg.ShowDialog();
                        // Reads the fetched list back from the dialog's m_preset after the modal
                        // dialog closes.
                        m_TargetPresets = preset_wait_dlg.m_preset;
                    }
                }
            }

            // The selector opens when the wait dialog reports a ready list, or when cached presets
            // exist and m_bDongleExpired is false. After a failed ping with an empty cache,
            // preset_wait_dlg stays null and nothing opens.
            if ((preset_wait_dlg != null && preset_wait_dlg.isPresetListReady()) || (m_TargetPresets != null && m_TargetPresets.Length > 0 && !m_bDongleExpired))
            {
                Form_PresetSelector preset_selector = new Form_PresetSelector(m_TargetPresets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, m_strCurrentServer, m_CarbonAdminAppSettings.GetVerifyUpdate(), this);
                preset_selector.ShowDialog();

                // After the selector closes, UpdatePresetRefresh reloads all three preset lists
                // from the server and the target list is cached again.
                m_TargetPresets = UpdatePresetRefresh(CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);
            }
        }

        private void farmManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_FarmManager FarmManagerForm = new Form_FarmManager();

            FarmManagerForm.ShowDialog();
        }

        private void applicationSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_AppSettings AppSettingsForm = new Form_AppSettings(m_CarbonAdminAppSettings);

            AppSettingsForm.ShowDialog();
        }

        private void kernelSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An expired dongle flag shows the same no-dongle message as the preset path;
            // otherwise a kernel settings form is built for the current server.
            if (m_bDongleExpired)
                MessageBox.Show(@"No Dongle found.

This message indicates that either the transcoding service is in the process of starting up or no dongle is connected.
Please check your dongle or try again in a short while.", "Dongle Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
            {
                Form_KernelSetting kernelSettingsForm = new Form_KernelSetting(m_strCurrentServer);
            }
        }

        private void CompanyOnTheWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the web address held in the app resources through OpenWithShell.
            OpenWithShell(m_appResources.strCompanyWeb);
        }

        private void carbonOnTheWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenWithShell(m_appResources.strProductWeb);
        }

        /// <summary>
        /// Builds the licence text for the About box from the locale string returned by the ping.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strOutString;
            string strLocale;
            string strOSNameVer;

            if (CarbonDLLIntClass.Ping(m_strCurrentServer, out strOutString, out strLocale, out strOSNameVer) == false)
            {
                // When the ping fails, this text replaces whatever the out parameter holds.
                strLocale = "No Dongle Found.";
            }

            // When the ping reports strOSNameVer as "AGENT", the locale text is replaced by
            // "HaspID:" plus HaspID.
            if (strOSNameVer == "AGENT")
                strLocale = "HaspID:" + HaspID;

            // For an expiring dongle, appends the day count from DaysLeft.
            if (HaspDongle.m_bExpriringDongle)
            {
                strLocale += " License expires in " + DaysLeft.Days + " days.";

                if (strLocale.Contains("Expires"))
                {
                    int pos = strLocale.IndexOf('(');
                    strLocale = strLocale.Remove(pos, 33);
                }
            }

            // Strips the "(not expiring)" marker from the text shown.
            if (strLocale.Contains("(not expiring)"))
                strLocale = strLocale.Replace("(not expiring)", "");

            // When a day count was appended and the server also said it had no expiration info,
            // that bracketed note is dropped so the two statements don't both appear.
            if (strLocale.Contains("License expires in") && strLocale.Contains("no dongle expiration info available"))
                strLocale = strLocale.Replace("(no dongle expiration info available)", "");

            AboutCarbonAdmin aboutForm = new AboutCarbonAdmin(strLocale);

            aboutForm.ShowDialog();
        }

        /// <summary>
        /// Returns "HaspID:" followed by the value from HaspDongle.GetHaspId().
        /// </summary>
        string ConstructDongleID()
        {
            string outMessage = "HaspID:";

            outMessage += HaspDongle.GetHaspId();

            return outMessage;
        }

        private void btnDeleteWatch_Click(object sender, System.EventArgs e)
        {
            // The delete button reuses the delete menu handler with the same sender and arguments.
            deleteToolStripMenuItem_Click(sender, e);
        }

        private void TabFarm_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The edit button is disabled first and enabled again only when the first selected
            // farm row has a Tag, because btn_EditNodeSettings_Click needs that Tag as the node
            // descriptor.
            btn_EditNodeSettings.Enabled = false;

            if (TabFarm_ListView.SelectedItems.Count == 0)
                return;

            if (TabFarm_ListView.SelectedItems[0].Tag != null)
            {
                btn_EditNodeSettings.Enabled = true;
            }
        }

        private void btn_EditNodeSettings_Click(object sender, EventArgs e)
        {
            // Exactly one selected farm row is required; zero or several selections do nothing.
            if (TabFarm_ListView.SelectedItems.Count != 1)
                return;

            ListViewItem SelectedItem = TabFarm_ListView.SelectedItems[0];

            if (SelectedItem.Tag != null)
            {
                // The row Tag holds the node's AGENT_DESCRIPTOR, which FillValueOneFarm stores.
                CarbonIntFarm.AGENT_DESCRIPTOR DescriptorRef = (CarbonIntFarm.AGENT_DESCRIPTOR)SelectedItem.Tag;

                // The dialog gets the descriptor, the current server and m_FarmNodeList.
                Form_FarmManager FarmNodeSetupForm = new Form_FarmManager(DescriptorRef, m_strCurrentServer, m_FarmNodeList);

                FarmNodeSetupForm.ShowDialog();

                // Update fields at clicking OK button.
                if (FarmNodeSetupForm.ClosedToSave == true)
                {
                    // Only when the dialog closed to save, the edited descriptor is sent to the
                    // server and the row is then redrawn from that same descriptor.
                    CarbonIntFarm.SetNodeAndServerStatus(m_strCurrentServer, FarmNodeSetupForm.UpdateNodeDesc);

                    FillValueOneFarm(SelectedItem, FarmNodeSetupForm.UpdateNodeDesc);
                }
            }
            else
            {
                // A null Tag means the row exists but its node details have not been filled in
                // yet.
                MessageBox.Show("Node details are not retrieved yet, please try a gain later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one node's descriptor into the farm list. It updates the row whose IP matches, or
        /// appends a new row when none matches.
        /// </summary>
        private void FillValueOneFarm(ListViewItem SelectedItem, CarbonIntFarm.AGENT_DESCRIPTOR agent)
        {
            if (SelectedItem == null)
                return;

            Boolean AddNew = true;
            int i;
            // Rows are matched by the AGENT_IDENTIFIER stored in SubItems[1].Tag. A match replaces
            // the passed-in row, so the row updated is the one with the same IP, which may not be
            // SelectedItem.
            for (i = 0; i < TabFarm_ListView.Items.Count; i++)
            {
                CarbonIntFarm.AGENT_IDENTIFIER id = (CarbonIntFarm.AGENT_IDENTIFIER)TabFarm_ListView.Items[i].SubItems[1].Tag;

                if (id.strIP.Equals(agent.cIdentifier.strIP))
                {
                    SelectedItem = TabFarm_ListView.Items[i];
                    AddNew = false;
                    break;
                }
            }

            String IPString = agent.cIdentifier.strIP;

            // A new row gets an empty first column plus seven more subitems, eight in all (indexes
            // 0 to 7), enough for columns 1 to 6 written below.
            if (AddNew)
            {
                SelectedItem = TabFarm_ListView.Items.Add("");

                for (int j = 0; j < 7; j++)
                {
                    SelectedItem.SubItems.Add("");
                }
            }

            // update states
            SelectedItem.Tag = agent;
            // The checkbox mirrors the server-side enabled flag; UpdateMachineLabels counts
            // checked rows as active.
            SelectedItem.Checked = agent.cfServerNodeStatus.bEnabled;

            {
                if (agent.cIdentifier.cAgentIPHostEntry != null)
                {
                    if (agent.cIdentifier.cAgentIPHostEntry.HostName != null)
                    {
                        int LeftPosition = 15 - IPString.Length;
                        if (LeftPosition < 0)
                            LeftPosition = 0;

                        IPString = IPString + string.Empty.PadLeft(LeftPosition, '\u00A0') + " (" + agent.cIdentifier.cAgentIPHostEntry.HostName + ")";
                    }
                }
            }
            SelectedItem.SubItems[1].Text = IPString;

            // A missing version is shown as "unknown".
            if (agent.cfNodeProperties.strVersion != null)
                SelectedItem.SubItems[2].Text = agent.cfNodeProperties.strVersion;
            else
                SelectedItem.SubItems[2].Text = "unknown";

            // Column 3 shows the node's own enabled flag; UpdateMachineLabels only adds a row's
            // slots when this column reads "Yes".
            if (agent.cfNodeStatus.bEnabled)
                SelectedItem.SubItems[3].Text = "Yes";
            else
                SelectedItem.SubItems[3].Text = "No";

            SelectedItem.SubItems[4].Text = agent.cfNodeProperties.strTags;

            // Column 5 shows the smaller of the node's and the server's slot counts: node "4" and
            // server "2" shows "2". When the server count is null, columns 5 and 6 keep their
            // previous text, which is empty on a new row.
            if (agent.cfServerNodeStatus.strSlots != null)
            {
                SelectedItem.SubItems[5].Text = (Convert.ToInt32(agent.cfNodeStatus.strSlots) < Convert.ToInt32(agent.cfServerNodeStatus.strSlots)) ? (agent.cfNodeStatus.strSlots) : (agent.cfServerNodeStatus.strSlots);
                SelectedItem.SubItems[6].Text = agent.cfServerNodeStatus.strPriority;
            }
        }

        private void JobListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears the detail list on every selection change. For a single selected active job,
            // GetJobKLVs fills the list using the job's guid; the empty catch drops any error and
            // leaves whatever was added.
            CarbonIntJobs CarbonJobs = new CarbonIntJobs();

            // Clear whether there is or not selected item.
            tabJobsActive_listDetails.Items.Clear();

            // Updates existing item
            if (tabJobs_JobActiveListView.SelectedItems.Count == 1)
            {
                try
                {
                    JobListItem JobItem = (JobListItem)tabJobs_JobActiveListView.SelectedItems[0].Tag;

                    if (JobItem != null)
                    {
                        CarbonJobs.GetJobKLVs(this, m_strCurrentServer, JobItem.m_jobItem.job_descriptor.str_guid, tabJobsActive_listDetails);
                    }

                    // Clears the corner preview so the previous job's frame isn't shown until the
                    // preview timer fetches one for the new selection.
                    ctrlPreviewPicture.Image = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Each tick fetches one thumbnail for a started job and hands it to
        /// m_MainJobKeeper.UpdateJobPicture. It skips the tick when the picture column is under 16
        /// pixels or list preview is off.
        /// </summary>
        private void timerGetPrvImageList_Tick(object sender, EventArgs e)
        {
            // If the list has no statted column for the picture
            if (m_iJobListcolumnWidth < 16 || m_bListPreviewDisabled)
                return;

            // The busy flag is tested and set inside the lock, so this timer and the corner timer
            // never fetch at once; a tick that finds the flag set is skipped.
            lock ("PreviewTimerAccess")
            {
                if (m_bPreviewTimerProcessing)
                    return;

                m_bPreviewTimerProcessing = true;
            }

            JobListItem[] jobItems = m_MainJobKeeper.GetStartedJobs();

            if (jobItems.Length > 0)
            {
                CarbonIntJobs CarbonJobs = new CarbonIntJobs();

                // A random started job is chosen, so repeated ticks refresh different jobs, one
                // per tick.
                int thumbnailIdx = m_Randomizer.Next(jobItems.Length);

                MemoryStream stream;
                // Requests a square image with both sides set to m_iJobListcolumnWidth.
                if (CarbonJobs.GetJobPreviewJPG(m_strCurrentServer, jobItems[thumbnailIdx].m_jobItem.job_descriptor.str_guid, m_iJobListcolumnWidth, m_iJobListcolumnWidth, out stream))
                {
                    Image img = System.Drawing.Image.FromStream(stream);

                    m_MainJobKeeper.UpdateJobPicture(jobItems[thumbnailIdx], img);
                }
            }

            // Releases the busy flag under the same lock so the next tick of either timer can run.
            lock ("PreviewTimerAccess")
            {
                m_bPreviewTimerProcessing = false;
            }
        }

        /// <summary>
        /// Fetches the preview for the single selected active job into the corner picture box,
        /// unless corner preview is off.
        /// </summary>
        private void timerGetPrvImage_Tick(object sender, System.EventArgs e)
        {
            if (m_bCornerPreviewDisabled)
                return;

            lock ("PreviewTimerAccess")
            {
                if (m_bPreviewTimerProcessing)
                    return;

                m_bPreviewTimerProcessing = true;
            }

            // Preview mode index 0, or no mode selected (-1), means off: the image is cleared, the
            // busy flag is released and the tick ends.
            if (ctrlPreviewMode.SelectedIndex <= 0)
            {
                ctrlPreviewPicture.Image = null;
                lock ("PreviewTimerAccess")
                {
                    m_bPreviewTimerProcessing = false;
                }
                return;
            }

            // Needs exactly one selected active job; otherwise the image is cleared and the flag
            // released.
            if (tabJobs_JobActiveListView.SelectedItems.Count != 1)
            {
                ctrlPreviewPicture.Image = null;

                lock ("PreviewTimerAccess")
                {
                    m_bPreviewTimerProcessing = false;
                }

                return;
            }

            CarbonIntJobs CarbonJobs = new CarbonIntJobs();

            JobListItem jobItem = (JobListItem)tabJobs_JobActiveListView.SelectedItems[0].Tag;

            System.Drawing.Size picSize = ctrlPreviewPicture.ClientSize;

            // Modes 1 and 2 request a fixed 96x72 frame shown centred; higher modes request the
            // box's client size and zoom.
            if (ctrlPreviewMode.SelectedIndex <= 2)
            {
                ctrlPreviewPicture.SizeMode = PictureBoxSizeMode.CenterImage;
                picSize.Height = 72;
                picSize.Width = 96;
            }
            else
                ctrlPreviewPicture.SizeMode = PictureBoxSizeMode.Zoom;

            MemoryStream stream;
            // If the fetch fails, the picture box is emptied rather than keeping a stale frame.
            if (CarbonJobs.GetJobPreviewJPG(m_strCurrentServer, jobItem.m_jobItem.job_descriptor.str_guid, picSize.Width, picSize.Height, out stream))
            {
                Image img = System.Drawing.Image.FromStream(stream);
                if (ctrlPreviewPicture.SizeMode == PictureBoxSizeMode.Zoom)
                {
                    // In zoom mode this compares the image's width and height with the requested
                    // size. When both are smaller, the image is centred instead of stretched.
                    if (img.Width < picSize.Width && img.Height < picSize.Height)
                    {
                        ctrlPreviewPicture.SizeMode = PictureBoxSizeMode.CenterImage;
                    }
                }
                // The previous frame is released once the new one replaces it.
                Image old = ctrlPreviewPicture.Image;
                ctrlPreviewPicture.Image = img;
                if (old != null)
                    old.Dispose();
            }
            else
                ctrlPreviewPicture.Image = null;

            // The busy flag is released last, after the image has been swapped.
            lock ("PreviewTimerAccess")
            {
                m_bPreviewTimerProcessing = false;
            }
        }

        private void ctrlPreviewMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Modes 2 and above, except 3, refresh every second; modes 0, 1 and 3 refresh every
            // five seconds. For example, index 4 gives 1000 ms and index 3 gives 5000 ms.
            if (ctrlPreviewMode.SelectedIndex > 1 && ctrlPreviewMode.SelectedIndex != 3)
                timerGetPrvImage.Interval = 1000;
            else
                timerGetPrvImage.Interval = 5000;

            // Stores the index as LastPreviewSetting, which menuItemPreviewInCorner_Click
            // restores.
            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastPreviewSetting", ctrlPreviewMode.SelectedIndex);
        }

        /// <summary>
        /// Reloads all three lists (target, audio filter, video filter) whatever eType is, then
        /// returns the one asked for; an unmatched type returns null after the reload.
        /// </summary>
        public CarbonIntPresets.PRESET_DESCRIPTOR[] UpdatePresetRefresh(CarbonIntPresets.E_PRESET_TYPE eType)
        {
            CarbonIntPresets preset_search_file = new CarbonIntPresets();
            m_TargetPresets = preset_search_file.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);
            m_AFilterPresets = preset_search_file.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER);
            m_VFilterPresets = preset_search_file.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER);

            if (eType == CarbonIntPresets.E_PRESET_TYPE.PT_TARGET)
                return m_TargetPresets;
            else if (eType == CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER)
                return m_AFilterPresets;
            else if (eType == CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER)
                return m_VFilterPresets;
            else
                return null;
        }

        /// <summary>
        /// Sizes the picture column, image height and embedded controls of the active job list for
        /// a thumbnail height of iSize. It does nothing when the list has no picture field.
        /// </summary>
        public void SetJoblistSize(int iSize)
        {
            if (!m_JobActiveList.HasPictureField())
                return;

            // Caps the height: any value above 255 becomes 256.
            if (iSize > 255)
                iSize = 256;

            // This flag makes tabJobs_JobListView_ColumnWidthChanged ignore the width changes made
            // here.
            m_bInJobListcolumnAdjustment = true;

            // Zero hides the progress and picture controls and collapses the picture column.
            if (iSize == 0)
            {
                tabJobs_JobActiveListView.SetProgressControlSize(0, 0, 0, 0);
                tabJobs_JobActiveListView.SetPictureControlSize(0, 0, 0, 0);
                m_iJobListcolumnWidth = 0;
                tabJobs_JobActiveListView.SetImageHeight(0);
                tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 0;
            }
            else
            {
                // Centres the 16-pixel progress control vertically. For iSize 48, the offset is
                // (48+4-16)/2 = 18.
                int iOffset = (iSize + 4 - 16) / 2;
                tabJobs_JobActiveListView.SetProgressControlSize(0, iOffset, 0, 16);
                // The picture width is 4:3 of the height. For 48 it is 64, and the column gets two
                // extra pixels, 66.
                m_iJobListcolumnWidth = (iSize * 4) / 3;
                tabJobs_JobActiveListView.SetPictureControlSize(1, 0, m_iJobListcolumnWidth, iSize);

                tabJobs_JobActiveListView.SetImageHeight(iSize);

                tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = ((iSize * 4) / 3) + 2;
            }
            // Cleared only after every size is set, so the column events react to user changes
            // again.
            m_bInJobListcolumnAdjustment = false;
        }

        private void tabJobs_JobListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Skips widths this class set itself in SetJoblistSize.
            if (m_bInJobListcolumnAdjustment)
                return;

            if (!m_JobActiveList.HasPictureField())
                return;

            if (e.ColumnIndex == m_JobActiveList.COLUMN_PICTURE)
            {
                // While list preview isn't chosen, any width on the picture column is forced back
                // to 0.
                if (!menuItemPreviewInList.Checked)
                {
                    if (tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width != 0)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 0;
                    }
                }
                else
                {
                    // Out-of-range widths are clamped to 24 or 256. Only a width already in range
                    // is turned into a new thumbnail size.
                    if (tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width > 256)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 256;
                    }
                    else if (tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width < 24)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 24;
                    }
                    else
                    {
                        // Inverts SetJoblistSize's width rule. Width 66 gives 3*64/4 = 48, the
                        // height that produced 66; width 24 gives 16, the floor.
                        int tmpSize = (3 * (tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width - 2)) / 4;
                        if (tmpSize < 16) tmpSize = 16;
                        this.SetJoblistSize(tmpSize);
                    }
                }
            }
        }

        private void timerMaintainJobList_Tick(object sender, EventArgs e)
        {
            // The same test-and-set pattern as the preview timers, using its own flag, keeps ticks
            // from overlapping.
            lock ("m_bMaintainJobListProcessing")
            {
                if (m_bMaintainJobListProcessing)
                    return;

                m_bMaintainJobListProcessing = true;
            }

            // While mouseDownStatus is true, the tick clears its flag and does nothing.
            if (mouseDownStatus == true)
            {
                m_bMaintainJobListProcessing = false;
                return;
            }

            DateTime dtPre = DateTime.Now;
            long lPreTicks = dtPre.Ticks;

            // Layout on the selected tab is suspended during cleanup and label updates and resumed
            // afterwards.
            this.AppTabCtrl.SelectedTab.SuspendLayout();

            m_MainJobKeeper.CleanUpList();

            // update watch folder labels
            UpdateWatchLabels();
            // update labels
            UpdateMachineLabels();

            this.AppTabCtrl.SelectedTab.ResumeLayout();

            DateTime dtPost = DateTime.Now;
            long lInterval = (dtPost.Ticks - lPreTicks) / (TimeSpan.TicksPerMillisecond);

            lock ("m_bMaintainJobListProcessing")
            {
                m_bMaintainJobListProcessing = false;
            }
        }

        /// <summary>
        /// Checked farm rows count as active and unchecked ones as inactive. Only active rows whose
        /// column 3 reads "Yes" add their column 5 slots, and the local slots are added on top. For
        /// example, two such rows with 2 and 4 slots and 8 local slots give 14.
        /// </summary>
        private void UpdateMachineLabels()
        {
            int TotalNumberOfAgents = TabFarm_ListView.Items.Count;
            numberOfActiveAgents = 0;
            int NumberOfInactiveAgents = 0;
            int TotalNumberSlots = 0;

            for (int i = 0; i < TotalNumberOfAgents; i++)
            {
                if (TabFarm_ListView.Items[i].Checked)
                {
                    numberOfActiveAgents++;

                    if (TabFarm_ListView.Items[i].SubItems[3].Text == "Yes")
                        TotalNumberSlots += GetNumberOfSlotsAvailable(TabFarm_ListView.Items[i]);
                }
                else
                {
                    NumberOfInactiveAgents++;
                }
            }

            // Queries the server for the local slot count on every call, using two API requests.
            m_LocalNumberOfSlots = GetLocalNumberOfSlots(m_strCurrentServer);
            ServerSlotsLabel.Text = m_LocalNumberOfSlots.ToString();
            TotalNumberSlots += m_LocalNumberOfSlots;

            TotalMachineLabel.Text = TotalNumberOfAgents.ToString();
            ActiveMachineLabel.Text = numberOfActiveAgents.ToString();
            InactiveMachineLabel.Text = NumberOfInactiveAgents.ToString();
            TotalSlotLabel.Text = TotalNumberSlots.ToString();

            // The used-slots label copies the text of ActiveJobLabel.
            SlotsUsedLabel.Text = ActiveJobLabel.Text;
        }

        /// <summary>
        /// Two-step query: list the Setting profiles, take the GUID of the one named "Engine
        /// Settings", query that profile, and read its rndr attribute. An API failure, malformed
        /// XML, a Success value other than "TRUE", or a missing list or GUID each return 0.
        /// </summary>
        private int GetLocalNumberOfSlots(string strServer)
        {
            string strReply;
            string strGUID = null;

            string strXMLRequest =
                  "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>"
                + "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\">"
                +   "<ProfileAttributes ProfileType=\"Setting\" />"
                + "</cnpsXML>";

            if (CarbonDLLIntClass.CallCarbonAPI(strServer, strXMLRequest, out strReply) == false)
            {
                return 0;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the reply resolves no external resources.
            doc.XmlResolver = null;

            try
            {
                doc.LoadXml(strReply);
            }
            catch (XmlException) { return 0; }


            XmlNode nodeTmp = doc.SelectSingleNode("/Reply");

            // Success must read exactly "TRUE"; any other value counts as failure.
            if (nodeTmp.Attributes["Success"].Value != "TRUE")
            {
                return 0;
            }

            nodeTmp = doc.SelectSingleNode("/Reply/ProfileList");
            if (nodeTmp == null)
                return 0;

            // The first child named "Engine Settings" wins; later ones are ignored.
            foreach (XmlNode node in nodeTmp)
            {
                if (node.Attributes["Name"].Value == "Engine Settings")
                {
                    strGUID = node.Attributes["GUID"].Value;
                    break;
                }
            }
            if (strGUID == null)
                return 0;

            // The second request embeds the GUID found above in a Query command.
            strXMLRequest =
                  "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>"
                + "<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\">"
                +   "<ProfileCommand Command=\"Query\" GUID=\"" + strGUID + "\" />"
                + "</cnpsXML>";

            if (CarbonDLLIntClass.CallCarbonAPI(strServer, strXMLRequest, out strReply) == false)
            {
                return 0;
            }

            doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                doc.LoadXml(strReply);
            }
            catch (XmlException) { return 0; }


            XmlNode node_attribute = doc.SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");

            // The rndr attribute of the first module's data holds the local slot count; a reply
            // without either yields 0 slots too.
            if (node_attribute == null || node_attribute.Attributes["rndr"] == null)
                return 0;
            // Convert.ToInt32 parses the rndr text as the slot count.
            return Convert.ToInt32(node_attribute.Attributes["rndr"].Value);
        }

        private int GetNumberOfSlotsAvailable(ListViewItem listViewItem)
        {
            // Column 5 is empty when the server gave no slot count; that counts as 0 slots.
            int slots;
            // TryParse leaves slots at 0 when the text is empty or not a number.
            int.TryParse(listViewItem.SubItems[5].Text, out slots);
            return slots;
        }

        /// <summary>
        /// Counts checked watches as active and the rest as inactive, so active plus inactive
        /// always equals the total shown.
        /// </summary>
        private void UpdateWatchLabels()
        {
            if (tabWatches_WatchListView.Items == null)
                return;

            int TotalNumberOfWatches = tabWatches_WatchListView.Items.Count;
            int numberOfActiveWatches = 0;
            int NumberOfInactiveWatches = 0;

            for (int i = 0; i < TotalNumberOfWatches; i++)
            {
                if (tabWatches_WatchListView.Items[i].Checked)
                {
                    numberOfActiveWatches++;
                }
                else
                {
                    NumberOfInactiveWatches++;
                }
            }

            TotalWatchLabel.Text = TotalNumberOfWatches.ToString();
            ActiveWatchLabel.Text = numberOfActiveWatches.ToString();
            InactiveWatchLabel.Text = NumberOfInactiveWatches.ToString();
        }

        private void noneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The two grouping items act as a radio pair; this one stores 0 as
            // LastGroupingSelection.
            noneToolStripMenuItem.Checked = true;
            statusToolStripMenuItem.Checked = false;

            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastGroupingSelection", 0);

            tabJobs_JobActiveListView.ShowGroups = false;
            tabJobs_JobActiveListView.ShowGroups = false;
        }

        private void statusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Marks status grouping and stores 1 as LastGroupingSelection.
            statusToolStripMenuItem.Checked = true;
            noneToolStripMenuItem.Checked = false;

            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastGroupingSelection", 1);

            tabJobs_JobActiveListView.ShowGroups = false;
        }

        /// <summary>
        /// The three preview items form a radio group, and each stores its index (0, 1 or 2) as
        /// LastPreviewSelection. This one collapses the corner panel, stops both preview timers
        /// from fetching and hides the picture column.
        /// </summary>
        private void menuItemNoPreview_Click(object sender, EventArgs e)
        {
            menuItemNoPreview.Checked = true;
            menuItemPreviewInCorner.Checked = false;
            menuItemPreviewInList.Checked = false;

            splitJobsBottom.Panel2Collapsed = true;
            m_bCornerPreviewDisabled = true;
            m_bListPreviewDisabled = true;
            this.SetJoblistSize(0);

            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastPreviewSelection", 0);
        }

        private void menuItemPreviewInCorner_Click(object sender, EventArgs e)
        {
            menuItemNoPreview.Checked = false;
            menuItemPreviewInCorner.Checked = true;
            menuItemPreviewInList.Checked = false;

            splitJobsBottom.Panel2Collapsed = false;
            // Restores the last corner mode from LastPreviewSetting, defaulting to 0. The int cast
            // matches the int that ctrlPreviewMode_SelectedIndexChanged stores, and a changed
            // index also resets the timer interval through that handler.
            ctrlPreviewMode.SelectedIndex = (int)m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastPreviewSetting", 0);
            m_bCornerPreviewDisabled = false;
            m_bListPreviewDisabled = true;
            this.SetJoblistSize(0);

            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastPreviewSelection", 1);
        }

        /// <summary>
        /// List preview uses height 48, which SetJoblistSize turns into 64-pixel-wide thumbnails in
        /// a 66-pixel column; the corner panel is collapsed.
        /// </summary>
        private void mediumPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            menuItemNoPreview.Checked = false;
            menuItemPreviewInCorner.Checked = false;
            menuItemPreviewInList.Checked = true;

            splitJobsBottom.Panel2Collapsed = true;
            m_bCornerPreviewDisabled = true;
            m_bListPreviewDisabled = false;
            this.SetJoblistSize(48);

            m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastPreviewSelection", 2);
        }

        /// <summary>
        /// Cancels drags of the picture column outside the allowed widths and sets the limit width
        /// directly. While list preview is off, any nonzero width is cancelled and the column set
        /// to 0; otherwise widths are kept between 24 and 256.
        /// </summary>
        private void tabJobs_JobListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            if (!m_JobActiveList.HasPictureField())
                return;


            if (e.ColumnIndex == m_JobActiveList.COLUMN_PICTURE)
            {
                if (!menuItemPreviewInList.Checked)
                {
                    if (e.NewWidth != 0)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 0;
                        e.Cancel = true;
                    }
                }
                else
                {
                    if (e.NewWidth > 256)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 256;
                        e.Cancel = true;
                    }
                    else if (e.NewWidth < 24)
                    {
                        tabJobs_JobActiveListView.Columns[m_JobActiveList.COLUMN_PICTURE].Width = 24;
                        e.Cancel = true;
                    }
                }
            }
        }

        private void migrateCarbon2xTo3xToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the migration against the current server.
            CMigrateCarbon.MigrateToCarbon3(m_strCurrentServer);
        }

        private void machineSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Ignore in case of multiple selection
            if (TabFarm_ListView.SelectedItems.Count != 1)
                return;

            btn_EditNodeSettings_Click(sender, e);
        }

        private void kernelPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ignore in case of multiple selection
            if (TabFarm_ListView.SelectedItems.Count != 1)
                return;

            // Only a row whose descriptor has arrived can open kernel properties.
            if (TabFarm_ListView.SelectedItems[0].Tag != null)
            {
                Form_KernelSetting kernelSettingsForm = new Form_KernelSetting(m_strCurrentServer, (CarbonIntFarm.AGENT_DESCRIPTOR)TabFarm_ListView.SelectedItems[0].Tag, m_FarmNodeList);
                // The form is built first, and shown only when construction leaves
                // bShowKernelSetting true.
                if (kernelSettingsForm.bShowKernelSetting)
                {
                    kernelSettingsForm.ShowDialog();
                }
            }
        }

        private void tabJobs_JobQueuedListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same pattern as the active list, for the queued-jobs detail list; this one does not
            // clear the corner preview.
            CarbonIntJobs CarbonJobs = new CarbonIntJobs();

            // Clear whether there is or not selected item.
            TabQueuedJobs_ListDetail.Items.Clear();

            // Updates existing item
            if (tabJobs_JobQueuedListView.SelectedItems.Count == 1)
            {
                try
                {
                    JobListItem JobItem = (JobListItem)tabJobs_JobQueuedListView.SelectedItems[0].Tag;

                    if (JobItem != null)
                    {
                        CarbonJobs.GetJobKLVs(this, m_strCurrentServer, JobItem.m_jobItem.job_descriptor.str_guid, TabQueuedJobs_ListDetail);
                    }
                }
                catch { }
            }
        }

        private void tabJobs_JobCompletedListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same pattern for the completed-jobs detail list; errors are swallowed and the list
            // stays cleared.
            CarbonIntJobs CarbonJobs = new CarbonIntJobs();

            // Clear whether there is or not selected item.
            TabCompletedJobs_ListDetail.Items.Clear();

            // Updates existing item
            if (tabJobs_JobCompletedListView.SelectedItems.Count == 1)
            {
                try
                {
                    JobListItem JobItem = (JobListItem)tabJobs_JobCompletedListView.SelectedItems[0].Tag;

                    if (JobItem != null)
                    {
                        CarbonJobs.GetJobKLVs(this, m_strCurrentServer, JobItem.m_jobItem.job_descriptor.str_guid, TabCompletedJobs_ListDetail);
                    }
                }
                catch { }
            }
        }

        private void tabJobs_JobErrorListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same pattern for the failed-jobs detail list; a selection count other than one
            // leaves the list empty.
            CarbonIntJobs CarbonJobs = new CarbonIntJobs();

            // Clear whether there is or not selected item.
            TabFailedJobs_ListDetail.Items.Clear();

            // Updates existing item
            if (tabJobs_JobErrorListView.SelectedItems.Count == 1)
            {
                try
                {
                    JobListItem JobItem = (JobListItem)tabJobs_JobErrorListView.SelectedItems[0].Tag;

                    if (JobItem != null)
                    {
                        CarbonJobs.GetJobKLVs(this, m_strCurrentServer, JobItem.m_jobItem.job_descriptor.str_guid, TabFailedJobs_ListDetail);
                    }
                }
                catch { }
            }
        }
    }
}
