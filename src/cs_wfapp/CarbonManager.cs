/*
 * Keeps a TCP listener on a fixed port that accepts up to m_workerSocket.Length clients and posts
 * receives on each one, and runs the watch-folder tab: loading a server's watches, filling in
 * their details, showing one watch's properties, and editing, cloning and deleting watches. Work
 * that talks to the server runs on worker threads, which wait for the window handle, poll
 * m_EventStopSwitchServerThread and hand results to the UI thread through the stored delegates and
 * Invoke. ServerChangeThread_UpdateWatches fetches the watch list and invokes
 * SwitchServer_UpdateWatches, which rebuilds the list view, stores m_CurrentWatches and starts the
 * detail thread. The detail thread copies m_CurrentWatches in slices of ten under a lock and
 * invokes GetWatchDetail for each slice. A timer refreshes the detail view of the single selected
 * watch by calling GetWatchKLVs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Windows.Forms;



using System.Resources;

using System.Net.Sockets;
using System.Net;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using System.Xml.XPath;


namespace cs_wfapp
{
    public partial class CarbonManager : System.Windows.Forms.Form
                                        , IUpdatePresetListInMainForm
                                        , IWatchChangeListener
    {
        #region 2. member: Event handler functions

        #region 2.1 CarbonManager::OnRetrieveTargetPresetChanged

        /// <summary>
        /// Reads the preset guid from the Tag of the first selected destination preset and asks
        /// CarbonIntPresets for that preset's default folder and filename on m_strCurrentServer.
        /// The folder box changes only when the lookup returns true, so after a failed lookup the
        /// previous text stays.
        /// </summary>
        void OnRetrieveTargetPresetChanged(System.Object sender, EventArgs e)
        {
            // The folder is filled only when the default option is checked and a preset is
            // selected.
            if (this.TargetPresetDefault.Checked == true && this.tabRetrieve_tabDst_PresetList.SelectedItems.Count > 0)
            {
                // Items in this list are expected to be ComboBoxItem_WithTag whose Tag holds the
                // preset guid as a string; any other item type makes this cast throw.
                ComboBoxItem_WithTag cb = (ComboBoxItem_WithTag)this.tabRetrieve_tabDst_PresetList.SelectedItems[0];
                string guid = (string)cb.Tag;
                string str_folder, str_filename;
                CarbonIntPresets presets = new CarbonIntPresets();
                if (presets.GetTargetPresetDefaultFolderandFilename(m_strCurrentServer, guid, out str_folder, out str_filename) == true)
                {
                    this.tabRetrieve_tabDst_PresetFileFolder.Text = str_folder;
                }
            }
        }

        #endregion

        #endregion

        #region 6. socket code

        #region 6.1 CarbonManager::InitSocket
        /// <summary>
        /// Returns true as soon as the first accept is posted. BeginAccept returns at once, and
        /// OnClientConnect runs later on a thread-pool thread for each incoming connection.
        /// </summary>
        public bool InitSocket()
        {
            try
            {
                // The listening port is fixed. Bind throws if the port is taken, and that is
                // reported only as a false return, with the socket closed.
                int pn = 1194;
                this.m_mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, pn);
                this.m_mainSocket.Bind(ipLocal);
                // Up to 4 connections can wait in the queue before they are accepted.
                this.m_mainSocket.Listen(4);
                // The state object is null because OnClientConnect reads m_mainSocket directly
                // from the field.
                this.m_mainSocket.BeginAccept(new AsyncCallback(this.OnClientConnect), null);
            }
            catch
            {
                // If the Socket constructor itself threw, the field still holds whatever it held
                // before, so it may be null here.
                if (this.m_mainSocket != null)
                    this.m_mainSocket.Close();
                return false;
            }
            return true;
        }

        #endregion

        #region 6.2 CarbonManager::OnClientConnect

        public void OnClientConnect(IAsyncResult asyn)
        {
            try
            {
                // EndAccept completes the accept posted earlier. If m_mainSocket has been closed,
                // it throws ObjectDisposedException (caught below), no new accept is posted, and
                // listening ends.
                Socket clientSocket = this.m_mainSocket.EndAccept(asyn);
                // m_clientCount is the next free index in m_workerSocket. Slots fill in order, so
                // with an array of length 4 the fifth client finds m_clientCount == 4 and is
                // closed at once.
                if (this.m_clientCount >= 0 && this.m_clientCount < this.m_workerSocket.Length)
                {
                    this.m_workerSocket[this.m_clientCount] = clientSocket;
                    // The receive is posted before the count is incremented. The receive callbacks
                    // find their socket through the SocketPacket state, not through this index.
                    this.WaitForData(this.m_workerSocket[this.m_clientCount]);
                    this.m_clientCount++;
                }
                else
                {
                    // no free slot for another client
                    clientSocket.Close();
                }

                // Re-arms the accept so the next client can connect. Any exception above skips
                // this line, and then no further connections are accepted.
                this.m_mainSocket.BeginAccept(new AsyncCallback(this.OnClientConnect), null);
            }
            catch (ObjectDisposedException)
            {
                // This is the normal path after m_mainSocket is closed. The message goes only to
                // an attached debugger.
                System.Diagnostics.Debugger.Log(0, "1", "\n OnClientConnection: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                // This runs on the callback thread, not on the form's UI thread.
                MessageBox.Show(se.Message);
            }
        }

        #endregion

        #region 6.3 CarbonManager::WaitForData

        /// <summary>
        /// Posts one asynchronous receive for soc. The SocketPacket carries both the socket and its
        /// buffer to OnDataReceived, so several client sockets can have receives pending at the
        /// same time without sharing a buffer.
        /// </summary>
        public void WaitForData(System.Net.Sockets.Socket soc)
        {
            try
            {
                // One callback delegate is created lazily and reused for every socket and every
                // receive.
                if (this.pfnWorkerCallBack == null)
                {
                    this.pfnWorkerCallBack = new AsyncCallback(this.OnDataReceived);
                }
                // A fresh packet is used for each receive, so a completed buffer is never
                // overwritten by the next pending read.
                SocketPacket theSocPkt = new SocketPacket();
                theSocPkt.m_currentSocket = soc;
                soc.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length, SocketFlags.None, this.pfnWorkerCallBack, theSocPkt);
            }
            catch (SocketException sex)
            {
                MessageBox.Show(sex.Message);
            }
        }

        #endregion

        #region 6.4 CarbonManager::OnDataReceived

        /// <summary>
        /// Completes one receive and posts the next for the same socket, so each connection keeps
        /// exactly one receive outstanding until the peer closes it or an exception ends the chain.
        /// </summary>
        public void OnDataReceived(IAsyncResult asyn)
        {
            try
            {
                // AsyncState is the SocketPacket created in WaitForData for this socket.
                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                // EndRecieve either (1) returns 0 for end of file or (2) throws an error
                // Problem: a WSAECONNRESET in case of a (transcoding) target disconnecting
                // Quest: Why does the transcoding target even try to connect if it does not have a target ready?
                int iRx = 0;
                // A socket closed locally makes EndReceive throw ObjectDisposedException. That
                // case is caught and ignored, which silently ends the receive chain for that
                // socket.
                iRx = theSockId.m_currentSocket.EndReceive(asyn);
                // An iRx of 0 means the peer closed: its socket is closed and no receive is
                // posted again.
                if (iRx == 0)
                {
                    theSockId.m_currentSocket.Close();
                    return;
                }
                // The extra char gives the decoder room. The decoded chars are not used beyond
                // this point.
                char[] chars = new char[iRx + 1];
                System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                // Decodes iRx bytes as UTF-8; charLen is the number of chars produced, which is at
                // most iRx.
                int charLen = d.GetChars(theSockId.dataBuffer, 0, iRx, chars, 0);

                // Posting the next receive keeps this connection's loop alive. It is skipped when
                // iRx was 0 or EndReceive threw.
                WaitForData(theSockId.m_currentSocket);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException se)
            {
                MessageBox.Show(se.Message);
            }
        }

        #endregion

        # endregion

        #region 7. Watch Folder Tab

        #region 7.1 CarbonManager::SwitchServer_UpdateWatches

        /// <summary>
        /// Runs on the UI thread through m_DelegateSwitchServer_UpdateWatches. The order matters:
        /// the repository is reset and refilled, the list shows the names, then m_CurrentWatches is
        /// stored, and only after that is the detail thread started, because that thread reads its
        /// entries from m_CurrentWatches.
        /// </summary>
        void SwitchServer_UpdateWatches(CarbonIntWatches.WATCH_DESCRIPTOR[] _watches)
        {
            m_WatchRepos.ClearList();
            m_WatchRepos.UpdateWatches(_watches);

            // Builds rows showing only names. The other columns stay empty until GetWatchDetail
            // fills them from the detail thread's results.
            WatchTab_FillTable(ref _watches);
            Post_FillTable(true, "");
            // This assignment must come before the Start below, since GetWatchDetailsThread takes
            // its count and its slices from this field.
            m_CurrentWatches = _watches;

            m_GetWatchDetailsThread.Start();
        }

        #endregion

        #region 7.2 CarbonManager::GetWatchDetailsThread

        public void WatchEntryChanged(CarbonIntWatches.WATCH_ITEM witem)
        {
        }

        /// <summary>
        /// Worker-thread body that asks the server for watch details in slices of at most 10. With
        /// 23 watches, for example, the slices are positions 0-9, 10-19 and 20-22 (3 entries). The
        /// stop event is polled with a zero timeout, so it never blocks. It is checked before each
        /// remote call and again before each Invoke, so a stop request ends the loop at the next
        /// slice boundary.
        /// </summary>
        void GetWatchDetailsThread()
        {
            // Invoke needs the window handle, so the thread waits for it before doing anything
            // else.
            WaitForInvokeHandle();

            CarbonIntWatches watches = new CarbonIntWatches();

            // 1. Determine number of Watch entries
            int noOfWatchIDs = 0;
            // String literals are interned, so every lock on this literal locks the same object,
            // and the copy loop below uses the same one.
            lock ("m_CurrentWatches")
            {
                if (m_CurrentWatches != null)
                    noOfWatchIDs = m_CurrentWatches.Length;
            }

            // 4. Process them in slices of 10
            for (int arrayPos = 0; arrayPos < noOfWatchIDs; arrayPos += 10)
            {
                // 4.1 How many can you get
                int noOfEntries = noOfWatchIDs - arrayPos;
                // Caps the slice at 10. The last slice takes whatever remains, which is from 1 to
                // 10 entries.
                if (noOfEntries > 10)
                    noOfEntries = 10;

                // 4.2 Fill an array with Watch Entries in the geValue format (CarbonIntWatches.WATCH_DESCRIPTOR)
                CarbonIntWatches.WATCH_DESCRIPTOR[] watchEntries
                    = new CarbonIntWatches.WATCH_DESCRIPTOR[noOfEntries];
                lock ("m_CurrentWatches")
                {
                    // idx - arrayPos runs from 0 to noOfEntries - 1, which matches the size of
                    // watchEntries.
                    for (int idx = arrayPos; idx < noOfWatchIDs && idx < (arrayPos + 10); idx++)
                    {
                        // Copies the whole struct into the slice array, so the remote call works
                        // on that array and not on m_CurrentWatches.
                        watchEntries[idx - arrayPos] = m_CurrentWatches[idx];
                    }
                }

                //
                // if you were aksed to stop, do so before you start asking for details
                //

                if (m_EventStopSwitchServerThread.WaitOne(0, true))
                    return;

                // 4.3 Call the SPAPI
                CarbonIntWatches.WATCH_ITEM[] resultValues = watches.GetWatchDetails(m_strCurrentServer, watchEntries);

                //
                // if you were aksed to stop, do so before you start making changes to the Gui
                //

                if (m_EventStopSwitchServerThread.WaitOne(0, true))
                    return;

                // 4.4 run strategy to fill into the List of Watch Entry-s
                if (resultValues != null)
                {
                    // Invoke blocks this worker until GetWatchDetail has finished on the UI
                    // thread, so slices reach the list one at a time and in order.
                    try
                    {
                        // GetWatchDetail touches ListView items, so it runs on the window's
                        // thread. Any exception it throws is swallowed, so one failing slice does
                        // not stop the later ones.
                        this.Invoke(m_DelegateGetWatchDetail, new object[] { resultValues });
                    }
                    catch
                    {
                        // hull...
                    }
                }
            }
        }

        #endregion

        #region 7.3 CarbonManager::ServerChangeThread_UpdateWatches

        /// <summary>
        /// Fetches the current server's watch list on the calling thread and hands it to the UI
        /// thread. It is used as a thread body, and it is also called directly from the delete and
        /// clone handlers on the UI thread; there, WaitForInvokeHandle returns at once and Invoke
        /// runs the delegate synchronously. Two separate stop signals are honoured:
        /// m_UpdateWatchesThread.ShallStop() and m_EventStopSwitchServerThread.
        /// </summary>
        void ServerChangeThread_UpdateWatches()
        {
            WaitForInvokeHandle();


            // 2. Get the Watches
            CarbonIntWatches watches = new CarbonIntWatches();
            // This is the slow remote call. The stop checks come after it, so a stop request
            // arriving during the call still waits for it to return.
            CarbonIntWatches.WATCH_DESCRIPTOR[] watchEntries = watches.GetWatchList(m_strCurrentServer);

            //
            // if you were aksed to stop, do so before you start making changes to the Gui
            //
            if (m_UpdateWatchesThread.ShallStop())
            {
                // Exceptions from Invoke, for example while the form is closing, are swallowed so
                // the thread can exit quietly.
                try
                {
                    // allow GetWatchStatus/Details Thread to wrap up
                    this.Invoke(m_DelegateSwitchServer_PostFillTable, new object[] { false, "Shutting Down..."});
                }
                catch
                {
                    // ignore any exception
                }
                // On stop, the list is left as it was and only the "Shutting Down..." message is
                // posted.
                return;
            }

            // Polls the shared stop event without waiting; this is the same event the detail and
            // preset threads poll.
            if (m_EventStopSwitchServerThread.WaitOne(0, true))
            {
                try
                {
                    // allow GetWatchStatus/Details Thread to wrap up
                    this.Invoke(m_DelegateSwitchServer_PostFillTable, new object[] { false, "Shutting Down..."});
                }
                catch
                {
                    // ignore any exception
                }
                return;
            }

            // Hands the list to SwitchServer_UpdateWatches on the UI thread. WatchTab_FillTable
            // accepts a null array and then leaves the list empty.
            try
            {
                // Update the Gui (will also kick-off the GetWatchDetailThread
                this.Invoke(m_DelegateSwitchServer_UpdateWatches, new object[] { watchEntries });
            }
            catch
            {
                // ignore any exception
            }
        }

        #endregion

        #region 7.4 CarbonManager::OnClickAssetColumnWatch
        /// <summary>
        /// This method handles as to how to react when the user clicks on a column in the list view.
        /// </summary>
        /// <param name="sender"> Form that calls the method </param>
        /// <param name="e"> Event Handlers </param>
        /// <returns> Nothing </returns>
        private void OnClickAssetColumnWatch(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // check to see if the column clicked is the same as previous column clicke
            if (e.Column == lvwWatchColumnSorter.SortColumn)
            {
                // change the sort order from previous state
                if (lvwWatchColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwWatchColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwWatchColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // change the column to be sorted
                lvwWatchColumnSorter.SortColumn = e.Column;
                // set the sorting method to Ascending Order
                lvwWatchColumnSorter.Order = SortOrder.Ascending;
            }
           
            // sort using the sorter
            if (this.tabWatches_WatchListView != null)
                this.tabWatches_WatchListView.Sort();
        }

        #endregion

        #region 7.5 CarbonManager::WatchTab_Setup

        /// <summary>
        /// Adds the six list columns and the two detail columns, then attaches the sorter and the
        /// column-click handler. Sub-item indices used elsewhere (the WCOLUMN_ constants) address
        /// these columns by position. Each call adds another set of columns and another handler, so
        /// it is run once.
        /// </summary>
        public void WatchTab_Setup()
        {
            // The sorter must exist before the ColumnClick handler can fire, because
            // OnClickAssetColumnWatch reads and changes its SortColumn and Order.
            lvwWatchColumnSorter = new ListViewColumnSorter();
            ColumnHeader ch;
            
            ch = this.tabWatches_WatchListView.Columns.Add("Active");
            ch.Width = 50;
            ch = this.tabWatches_WatchListView.Columns.Add("Name");
            ch.Width = 150;
            ch = this.tabWatches_WatchListView.Columns.Add("Folder");
            ch.Width = 200;
            ch = this.tabWatches_WatchListView.Columns.Add("Priority");
            ch.Width = 100;
            ch = this.tabWatches_WatchListView.Columns.Add("# of Targets");
            ch.Width = 100;
            ch = this.tabWatches_WatchListView.Columns.Add("# of Retrievals");
            ch.Width = 100;

            ch = this.tabWatches_DetailView.Columns.Add("Property");
            ch.Width = 200;
            ch = this.tabWatches_DetailView.Columns.Add("Value");
            ch.Width = 500;

            //
            // sorting field
            //

            tabWatches_WatchListView.ListViewItemSorter = lvwWatchColumnSorter;

            // Sort order is driven only by this handler changing the shared sorter and then
            // calling Sort.
            this.tabWatches_WatchListView.ColumnClick += new ColumnClickEventHandler(this.OnClickAssetColumnWatch);
        }
        #endregion

        #region 7.6 CarbonManager::GetWatchDetail

        /// <summary>
        /// UI-thread target of m_DelegateGetWatchDetail. It updates the repository first and then
        /// the visible rows for the same slice of results.
        /// </summary>
        void GetWatchDetail(CarbonIntWatches.WATCH_ITEM[] _watch)
        {
            m_WatchRepos.UpdateWatches(_watch);
            
            this.WatchTab_FillWatchEntry(ref _watch);
        }

        #endregion

        #region 7.7 CarbonManager::WatchTab_FillWatchEntry

        /// <summary>
        /// For every row, takes the watch guid from the row's Tag and looks it up in the given
        /// slice. A matching row gets its path and priority (only when they are non-null), its
        /// enabled state and both counts, and its Tag is replaced by the WATCH_ITEM. Rows not in
        /// this slice are left unchanged, so the slices fill the list step by step.
        /// </summary>
        public void WatchTab_FillWatchEntry(ref CarbonIntWatches.WATCH_ITEM[] watch)
        {
            // Uses the same interned-literal lock as WatchTab_FillTable, so filling details and
            // rebuilding the list never overlap.
            lock ("tabWatchList")
            {
                // bUnprettyWatchListFeedbackPreventor stays true while the rows' Checked values
                // are set below, and it is cleared only after the loop.
                bUnprettyWatchListFeedbackPreventor = true;

                for (int idx = 0; idx < this.tabWatches_WatchListView.Items.Count; idx++)
                {
                    ListViewItem viewitem = this.tabWatches_WatchListView.Items[idx];
                    // Find the watch in the Populated Array
                    string watchid = null;
                    try
                    {
                        // A Tag is a WATCH_DESCRIPTOR when set by WatchTab_FillTable, or a
                        // WATCH_ITEM once details have arrived.
                        if (viewitem.Tag.GetType() == typeof(CarbonIntWatches.WATCH_DESCRIPTOR))
                        {
                            watchid = ((CarbonIntWatches.WATCH_DESCRIPTOR)viewitem.Tag).str_guid;
                        }
                        else if (viewitem.Tag.GetType() == typeof(CarbonIntWatches.WATCH_ITEM))
                        {
                            watchid = ((CarbonIntWatches.WATCH_ITEM)viewitem.Tag).watch_descriptor.str_guid;
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // if the item is not yet filled we may get this
                    }

                    for (int watchidx = 0; watchidx < watch.Length; watchidx++)
                    {
                        // Strings are compared by value. watchid stays null when the Tag is
                        // neither type, and then only an entry whose guid is also null would
                        // match.
                        if (watch[watchidx].watch_descriptor.str_guid == watchid)
                        {
                            if (watch[watchidx].watch_descriptor.str_WatchPath != null)
                                viewitem.SubItems[WCOLUMN_WPATH].Text = watch[watchidx].watch_descriptor.str_WatchPath;

                            if (watch[watchidx].str_watchpriority != null)
                                viewitem.SubItems[WCOLUMN_WPRIORITY].Text = watch[watchidx].str_watchpriority;

                            // Setting Checked raises the ListView's ItemCheck and ItemChecked
                            // events while the flag above is still true.
                            viewitem.Checked = watch[watchidx].bEnabled;

                            viewitem.SubItems[WCOLUMN_WNOTARGETS].Text = watch[watchidx].i_nrOfTargets.ToString();
                            viewitem.SubItems[WCOLUMN_WNORETRIEVALS].Text = watch[watchidx].i_noOfRetrievals.ToString();

                            // From now on this row takes the WATCH_ITEM branch in every place that
                            // reads Tag.
                            viewitem.Tag = watch[watchidx];
                        }
                    }
                }
                // re enable
                bUnprettyWatchListFeedbackPreventor = false;
                this.tabWatches_WatchListView.CheckBoxes = true;
            }
        }

        #endregion

        #region 7.8 CarbonManager::contextMenuWatchList_Opening

        /// <summary>
        /// Cancels the menu when nothing is selected. The Enabled assignments still run in that
        /// case. Items 0 and 1 are always enabled, and item 2 is enabled only when exactly one row
        /// is selected.
        /// </summary>
        private void contextMenuWatchList_Opening(object sender, CancelEventArgs e)
        {
            // Execute the following logic for Opening event.
            if (this.tabWatches_WatchListView.SelectedItems.Count == 0)
            {
                // do not open Menu at all
                e.Cancel = true;
            }
            
            // Clone is disabled when more than one items are selected
            // only edit is enabled when one item is selected
            if (this.tabWatches_WatchListView.SelectedItems.Count != 1)
            {
                contextMenuWatchList.Items[0].Enabled = true;
                contextMenuWatchList.Items[1].Enabled = true;
                contextMenuWatchList.Items[2].Enabled = false;	// only enable edit when one item was selected
            }
            else
            {
                contextMenuWatchList.Items[0].Enabled = true;
                contextMenuWatchList.Items[1].Enabled = true;
                contextMenuWatchList.Items[2].Enabled = true;	// only enable edit when one item was selected
            }
        }

        #endregion

        #region 7.9 CarbonManager::btnEditWatch_Click

        /// <summary>
        /// The button and the context menu share one handler, so both go through the same selection
        /// and preset checks.
        /// </summary>
        private void btnEditWatch_Click(object sender, EventArgs e)
        {
            this.contextMenuWatchList_edit_Click(sender, e);
        }

        #endregion

        #region 7.10 CarbonManager::contextMenuWatchList_edit_Click

        /// <summary>
        /// Loads the target presets when the cache is empty, then resolves the selected watch's
        /// guid and fetches its full structure. It shows AddEditWatch modally and, if the user
        /// saved, submits the result and rewrites the row's visible columns from the edited watch.
        /// </summary>
        private void contextMenuWatchList_edit_Click(object sender, EventArgs e)
        {
            // proceed only if 1 item has been selected
            if (this.tabWatches_WatchListView.SelectedItems.Count != 1)
                return;

            Form_PresetWaitDlg presetdlg = null;
            // populate the preset list if they haven't been yet or after server switch
            if (m_TargetPresets == null || m_TargetPresets.Length == 0)
            {
                string product_name;
                string dongle_serial;
                string hostname;
                
                // Ping returns false when the server cannot be reached. The product, serial and
                // host values come back through the out parameters.
                if (CarbonDLLIntClass.Ping(m_strCurrentServer, out product_name, out dongle_serial, out hostname))
                {
                    // The null check comes first so that Contains is never called on a null
                    // serial.
                    if (dongle_serial != null && dongle_serial.Contains("no dongle info available"))
                    {
                        MessageBox.Show("No Dongle found.\n\nThis message indicates that either the transcoding service is in the process of starting up or no dongle is connected.\nPlease check your dongle or try again in a short while.", "Dongle Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The cached preset array is passed by ref, and the final list is read
                        // back from presetdlg.m_preset after the modal dialog closes.
                        presetdlg = new Form_PresetWaitDlg(m_strCurrentServer, ref m_TargetPresets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, true);
                        presetdlg.ShowDialog();

                        m_TargetPresets = presetdlg.m_preset;

                        CarbonIntPresets pPres = new CarbonIntPresets();
                        // Audio and video filter presets are refreshed at the same moment as the
                        // target presets, so the three caches come from the same server.
                        m_AFilterPresets = pPres.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER);
                        m_VFilterPresets = pPres.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER);
                    }
                                
                }
                else
                {
                    MessageBox.Show("PNXKernel is not initialized. Please check if the background service for Carbon Server is started on the target machine.\n", "Carbon Ping Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // if we can proceed at all
            if (presetdlg != null && presetdlg.isPresetListReady() ||
                (m_TargetPresets != null && m_TargetPresets.Length > 0 && m_bDongleExpired == false))
            {
                // This branch runs when the dialog reported a ready list, or when presets are
                // cached and m_bDongleExpired is false. && binds tighter than ||, so the dongle
                // check applies only to the cached case.
                string string_guid = null;
                // string_guid stays null if the Tag is neither type, and that null is then passed
                // on to GetWatchStruct.
                if (this.tabWatches_WatchListView.SelectedItems[0].Tag.GetType() == typeof(CarbonIntWatches.WATCH_DESCRIPTOR))
                {
                    string_guid = ((CarbonIntWatches.WATCH_DESCRIPTOR)this.tabWatches_WatchListView.SelectedItems[0].Tag).str_guid;
                }
                else if (this.tabWatches_WatchListView.SelectedItems[0].Tag.GetType() == typeof(CarbonIntWatches.WATCH_ITEM))
                {
                    string_guid = ((CarbonIntWatches.WATCH_ITEM)this.tabWatches_WatchListView.SelectedItems[0].Tag).watch_descriptor.str_guid;
                }
                // pull Watch Struct for current subscription
			    CarbonIntWatches iwatches =	new CarbonIntWatches();
                // A null result is handled just below with an error box and an early return.
                CarbonIntWatches.CCompleteWatch watch = iwatches.GetWatchStruct(m_strCurrentServer, string_guid);

                // keep status of "activation" checkbox
                bool watchCheckbox = this.tabWatches_WatchListView.SelectedItems[0].Checked;

                if (watch == null)
                {
                    MessageBox.Show("The transcoder can currently not edit your watch folder.\n", "Watch Folder Editing Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The dialog gets this form, the watch, the server and the verify-update setting
                // from m_CarbonAdminAppSettings.
                AddEditWatch dlgEditWatch = new AddEditWatch(this, watch, m_strCurrentServer, m_CarbonAdminAppSettings.GetVerifyUpdate());
                dlgEditWatch.ShowDialog();

                //
                // if user has pressed save, then submit changes
                //

                if (dlgEditWatch.m_closedToSave)
                {
                    // The edited copy replaces watch, so the row refresh below shows the values
                    // that were submitted.
                    watch = dlgEditWatch.GetResultWatch();
			        CarbonIntWatches watches =	new CarbonIntWatches();
                    
                    // idx is the row's position in Items and is used both for the submit and for
                    // the row refresh.
                    int idx = this.tabWatches_WatchListView.SelectedIndices[0];
                    // watchCheckbox was captured before the dialog opened, so the activation state
                    // from that moment is sent with the edited watch.
                    watches.SubmitWatchStructWithPrevCheckedStatus(m_strCurrentServer, watch, string_guid, this.tabWatches_WatchListView.Items[idx], watchCheckbox);

                    //
                    // bug: need to refresh visible entry
                    //

                    this.tabWatches_WatchListView.Items[idx].SubItems[WCOLUMN_WNAME].Text = watch.m_OneWatch.strWatchName;
                    this.tabWatches_WatchListView.Items[idx].SubItems[WCOLUMN_WPATH].Text = watch.m_OneWatch.strWatchFolder;
                    this.tabWatches_WatchListView.Items[idx].SubItems[WCOLUMN_WPRIORITY].Text = watch.m_OneWatch.iPriority.ToString();
                    this.tabWatches_WatchListView.Items[idx].SubItems[WCOLUMN_WNOTARGETS].Text = watch.m_Targets.Length.ToString();
                    // The retrieval column shows the sum of the three retrieval kinds. For
                    // example, 2 file, 1 server and 0 FTP retrievals show as 3.
                    int iRetrievals = watch.m_FileRetrievals.Length + watch.m_ServerRetrievals.Length + watch.m_FTPRetrievals.Length;
                    this.tabWatches_WatchListView.Items[idx].SubItems[WCOLUMN_WNORETRIEVALS].Text = iRetrievals.ToString();

                    // Re-selects the edited row so the detail view keeps showing it.
                    this.tabWatches_WatchListView.Items[idx].Selected = true;
                }
            }
        }

        #endregion

        #region 7.11 CarbonManager::WatchTab_FillTable

        /// <summary>
        /// Rebuilds the list from the descriptors. A row is added only for an entry with a non-null
        /// name, its Tag is the descriptor, and only the name column is filled;
        /// WatchTab_FillWatchEntry fills the rest later by matching guids.
        /// </summary>
        public void WatchTab_FillTable(ref CarbonIntWatches.WATCH_DESCRIPTOR[] watches)
        {
            // The rows are about to be cleared, which also clears the selection that edit relies
            // on.
            btnEditWatch.Enabled = false;
            lock ("tabWatchList")
            {
                bUnprettyWatchListFeedbackPreventor = true;

                // make sure we allow checkboxes
                this.tabWatches_WatchListView.CheckBoxes = true;

                this.tabWatches_WatchListView.Items.Clear();       // delete old content
                if (watches != null)
                {
                    // For this one-dimensional array, GetLength(0) is the same as Length.
                    int   iWatches = watches.GetLength(0);

                    // Now populate Gui
                    for (int idx = 0; idx < iWatches; idx++)
                    {
                        // Entries without a name get no row, so the detail pass never finds them
                        // in the list.
                        if (watches[idx].str_WatchName != null)
                        {
                            ListViewItem viewitem = new ListViewItem("");
                            viewitem.Tag = watches[idx];
                            // Adds WCOLUMN_WMAXCOLUMN sub-items on top of the item's own text
                            // column, so indices up to WCOLUMN_WMAXCOLUMN can be assigned without
                            // going out of range. The row goes into the list only then, because
                            // the list's sorter compares it as soon as it is added.
                            for (int sidx = 0; sidx < WCOLUMN_WMAXCOLUMN; sidx++)
                            {
                                viewitem.SubItems.Add("");
                            }
                            viewitem.SubItems[WCOLUMN_WNAME].Text = watches[idx].str_WatchName;
                            this.tabWatches_WatchListView.Items.Add(viewitem);
                        }
                    }
                }

                // re enable
                bUnprettyWatchListFeedbackPreventor = false;
            }
        }

        #endregion

        #region 7.12 CarbonManager::GetWatchKLVs

        /// <summary>
        /// Updates the property list in place using mark and sweep. Every row is first tagged
        /// false, each row written or added here is tagged true, and the rows still false at the
        /// end are removed. Rows are found by key: "Watched Folder", "Watch Status", "Retrieval n
        /// Status" counted from 1, and "Target n File" counted from 0. The server is queried on the
        /// calling thread.
        /// </summary>
        public void GetWatchKLVs(string strServer, string str_guid, ListView ctrlListView)
        {
            // While this flag is true, timerMaintainWatchList_Tick returns at once, so a tick
            // during this update does not start a second one.
            bUnprettyDoubleKLVPreventer = true;

            CarbonIntWatches watches = new CarbonIntWatches();
            CarbonIntWatches.CCompleteWatch watch = watches.GetWatchStruct(strServer, str_guid);

            if (ctrlListView.Items.Count != 0)
            {
                foreach (ListViewItem orgListViewItem in ctrlListView.Items)
                {
                    // The mark step: any row not touched below stays false and is removed by the
                    // sweep.
                    orgListViewItem.Tag = false;
                }
            }

            //
            // update or new entrie
            //

            if (watch != null)
            {
                ListViewItem dstListViewItem = null;

                // watch folder
                if (ctrlListView.Items.IndexOfKey("Watched Folder") == -1)
                {
                    // The three-argument Add sets the item's key, which is what IndexOfKey looks
                    // up in later refreshes.
                    dstListViewItem = ctrlListView.Items.Add("Watched Folder", "Watched Folder", null);
                    dstListViewItem.SubItems.Add(watch.m_OneWatch.strWatchFolder);

                    dstListViewItem.Tag = true;
                }
                else
                {
                    ctrlListView.Items[ctrlListView.Items.IndexOfKey("Watched Folder")].SubItems[1].Text = watch.m_OneWatch.strWatchFolder;
                    ctrlListView.Items[ctrlListView.Items.IndexOfKey("Watched Folder")].Tag = true;
                }

                // Action Strings for Watch State/Action and Acquisition State/Action
                CarbonIntWatches.WATCH_STATUS ws;
                // Get Status & Action
                ws = watches.GetWatchStatus(m_strCurrentServer, str_guid);

                if (ws.strWatchAction != null)
                {
                    if (ctrlListView.Items.IndexOfKey("Watch Status") == -1)
                    {
                        dstListViewItem = ctrlListView.Items.Add("Watch Status", "Watch Status", null);
                        dstListViewItem.SubItems.Add(ws.strWatchAction);

                        dstListViewItem.Tag = true;
                    }
                    else
                    {
                        ctrlListView.Items[ctrlListView.Items.IndexOfKey("Watch Status")].SubItems[1].Text = ws.strWatchAction;
                        ctrlListView.Items[ctrlListView.Items.IndexOfKey("Watch Status")].Tag = true;
                    }
                }

                // ok, so this is quite strange - acquisitions can have more than one status!
                // as the log list is cumulative we try to use the order to "paste in" the new values correctly
                // think we might need a concept of IDs to make this safe sometime...
                if (ws.strAcqAction != null)
                {
                    // The nth action string goes to row "Retrieval n Status". If 2 actions were
                    // shown and later only 1 comes back, "Retrieval 2 Status" stays marked false
                    // and is removed by the sweep.
                    int ridx = 1;
                    foreach (string strAction in ws.strAcqAction)
                    {
                        if (ctrlListView.Items.IndexOfKey("Retrieval " + ridx.ToString() + " Status") == -1)
                        {
                            dstListViewItem = ctrlListView.Items.Add("Retrieval " + ridx.ToString() + " Status", "Retrieval " + ridx.ToString() + " Status", null);
                            dstListViewItem.SubItems.Add(strAction);

                            dstListViewItem.Tag = true;
                        }
                        else
                        {
                            ctrlListView.Items[ctrlListView.Items.IndexOfKey("Retrieval " + ridx.ToString() + " Status")].SubItems[1].Text = strAction;
                            ctrlListView.Items[ctrlListView.Items.IndexOfKey("Retrieval " + ridx.ToString() + " Status")].Tag = true;
                        }
                        ridx++;
                    }
                }

                if (watch.m_Targets != null)
                {
                    // Targets are keyed by position from 0, so "Target 0 File" is the first
                    // target.
                    for (int x =0; x < watch.m_Targets.Length; x++)
                {
                    // ok so it might be we have to delete / remove?
                        if (ctrlListView.Items.IndexOfKey("Target " + x.ToString() + " File") == -1)
                        {
                            dstListViewItem = ctrlListView.Items.Add("Target " + x.ToString() + " File", "Target " + x.ToString() + " File", null);
                            // find target preset from fetched list
                            string preset = "unknown preset";
                            // Finds the preset name by a case-insensitive match of the target's
                            // strGUID against the cached m_TargetPresets. It shows "unknown
                            // preset" when the cache is null or nothing matches. This branch stops
                            // at the first match, while the update branch below keeps the last
                            // one.
                            if (m_TargetPresets != null)
                            {
                                int size = m_TargetPresets.GetLength(0);
                                for (int i = 0; i < size; i++)
                                {
                                    if (m_TargetPresets[i].str_guid != null)
                                    {
                                        if (watch.m_Targets[x].strGUID.Equals( m_TargetPresets[i].str_guid, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            preset = m_TargetPresets[i].str_name; break;
                                        }
                                    }
                                }
                            }
                            // The detail text is "folder , preset" with ", filename" added only
                            // when a local filename is set. For example, folder Out and preset A
                            // give "Out , A".
                            if (watch.m_Targets[x].strLocalFileName != null)
                                    dstListViewItem.SubItems.Add(watch.m_Targets[x].strFolder + " , " + preset + " , " + watch.m_Targets[x].strLocalFileName);
                            else
                                dstListViewItem.SubItems.Add(watch.m_Targets[x].strFolder + " , " + preset);

                            dstListViewItem.Tag = true;
                        }
                        else
                        {
                            string preset = "unknown preset";
                            if (m_TargetPresets != null)
                            {
                                int size = m_TargetPresets.GetLength(0);
                                for (int i = 0; i < size; i++)
                                {
                                    if (m_TargetPresets[i].str_guid != null)
                                    {
                                        if (watch.m_Targets[x].strGUID.Equals(m_TargetPresets[i].str_guid, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            preset = m_TargetPresets[i].str_name;
                                        }
                                    }
                                }
                            }
                            if (watch.m_Targets[x].strLocalFileName != null)
                                ctrlListView.Items[ctrlListView.Items.IndexOfKey("Target " + x.ToString() + " File")].SubItems[1].Text = watch.m_Targets[x].strFolder + " , " + preset + " , " + watch.m_Targets[x].strLocalFileName;
                            else
                                ctrlListView.Items[ctrlListView.Items.IndexOfKey("Target " + x.ToString() + " File")].SubItems[1].Text = watch.m_Targets[x].strFolder + " , " + preset;
                            ctrlListView.Items[ctrlListView.Items.IndexOfKey("Target " + x.ToString() + " File")].Tag = true;
                        }
                    }
                }
            }

            // remove all entries with Tag == false
            foreach (ListViewItem orgListViewItem in ctrlListView.Items)
            {
                // Every row's Tag is a bool at this point, set false in the mark step or true when
                // it was written above.
                if (!((bool)orgListViewItem.Tag))
                    ctrlListView.Items.Remove(orgListViewItem);
            }

            // activate
            bUnprettyDoubleKLVPreventer = false;
        }

        #endregion

        #region 7.13 CarbonManager::timerMaintainWatchList_Tick

        /// <summary>
        /// Runs on the UI thread. When exactly one watch is selected, it refreshes the detail view
        /// through GetWatchKLVs; otherwise it empties the view. Layout is suspended around the
        /// update so the rows are not laid out one change at a time.
        /// </summary>
        private void timerMaintainWatchList_Tick(object sender, EventArgs e)
        {
            // if the event handler has had calls during execution that would make it re-entrant
            if (bUnprettyDoubleKLVPreventer)
                return;

            //
            // work over all currynrt selections
            //

            tabWatches_DetailView.SuspendLayout();

            // With several rows or none selected, the else branch clears the details instead of
            // choosing one.
            if (this.tabWatches_WatchListView.SelectedItems.Count == 1)
            {
                // even if we use a result array - it's odd code if you have for only 1 entry
                CarbonIntWatches.WATCH_DESCRIPTOR[] descriptor = new CarbonIntWatches.WATCH_DESCRIPTOR[1];
                
                // Any Tag that is not a WATCH_DESCRIPTOR is cast as a WATCH_ITEM, the only other
                // type the fill methods store.
                if (this.tabWatches_WatchListView.SelectedItems[0].Tag.GetType() == typeof(CarbonIntWatches.WATCH_DESCRIPTOR))
                {
                    descriptor[0] = (CarbonIntWatches.WATCH_DESCRIPTOR) this.tabWatches_WatchListView.SelectedItems[0].Tag;
                }
                else
                {
                    descriptor[0] = ((CarbonIntWatches.WATCH_ITEM) this.tabWatches_WatchListView.SelectedItems[0].Tag).watch_descriptor;
                }

                // This makes remote calls for the watch structure and its status on each tick
                // while a single row stays selected.
                GetWatchKLVs(m_strCurrentServer, descriptor[0].str_guid, tabWatches_DetailView);
                CarbonIntWatches iwatches =	new CarbonIntWatches();
            }
            else
            {
                tabWatches_DetailView.Items.Clear();
            }

            tabWatches_DetailView.ResumeLayout();
        }


        #endregion

        #region 7.14 CarbonManager::deleteToolStripMenuItem_Click

        /// <summary>
        /// Collects the descriptors of all selected rows, asks for confirmation listing their
        /// names, deletes each one on the current server, and then reloads the list synchronously.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabWatches_WatchListView.SelectedItems.Count == 0)
                return;

            List<CarbonIntWatches.WATCH_DESCRIPTOR> bufferToDelete = new List<CarbonIntWatches.WATCH_DESCRIPTOR>();
            CarbonIntWatches.WATCH_DESCRIPTOR watchDesc;
            foreach (ListViewItem item in tabWatches_WatchListView.SelectedItems)
            {
                if (item.Tag.GetType() == typeof(CarbonIntWatches.WATCH_DESCRIPTOR))
                {
                    watchDesc = (CarbonIntWatches.WATCH_DESCRIPTOR) item.Tag;
                }
                else
                {
                    watchDesc = ((CarbonIntWatches.WATCH_ITEM) item.Tag).watch_descriptor;
                }
                bufferToDelete.Add(watchDesc);
            }


            string strWatchfolders = String.Empty;
            foreach (CarbonIntWatches.WATCH_DESCRIPTOR watchfolder in bufferToDelete)
            {
                strWatchfolders += watchfolder.str_WatchName + ", ";
            }

            // Removes the trailing separator, so "A, B, " becomes "A, B".
            strWatchfolders = strWatchfolders.TrimEnd(new char[] { ',', ' ' });

            // Button2 makes No the default, so pressing Enter does not delete.
            DialogResult dlgResult = MessageBox.Show("Are you sure you want to delete the Watch Folder: " + strWatchfolders + "?",
                            "Confirm Watch Delete",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);

            switch (dlgResult)
            {
                case DialogResult.No: return;
                case DialogResult.Yes:
                // Any result other than No leads to deletion. With YesNo buttons that can only be
                // Yes.
                default:
                    CarbonIntWatches watches = new CarbonIntWatches();
                    foreach (CarbonIntWatches.WATCH_DESCRIPTOR watch in bufferToDelete)
                    {
                        watches.DeleteWatch(m_strCurrentServer, watch);
                    }

                    // Reloads on the UI thread. The reload invokes SwitchServer_UpdateWatches,
                    // which rebuilds the rows and starts the detail thread again.
                    ServerChangeThread_UpdateWatches();
                    return;
            }
        }

        #endregion

        #region 7.15 CarbonManager::cloneToolStripMenuItem_Click

        /// <summary>
        /// Copies the single selected watch on the current server, passing the current watch array
        /// to CopyWatch, and then reloads the list so the copy appears.
        /// </summary>
        private void cloneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Execute the following logic for Clicking event.
            // proceed only if 1 item has been selected
            if (this.tabWatches_WatchListView.SelectedItems.Count != 1)
                return;

            CarbonIntWatches.WATCH_DESCRIPTOR watch_descriptor;
            if (this.tabWatches_WatchListView.SelectedItems[0].Tag.GetType() == typeof(CarbonIntWatches.WATCH_DESCRIPTOR))
            {
                watch_descriptor = ((CarbonIntWatches.WATCH_DESCRIPTOR)this.tabWatches_WatchListView.SelectedItems[0].Tag);
            }
            else
            {
                watch_descriptor = ((CarbonIntWatches.WATCH_ITEM) this.tabWatches_WatchListView.SelectedItems[0].Tag).watch_descriptor;
            }

            // copy the current Watch
            CarbonIntWatches watches = new CarbonIntWatches();
            // The clone comes from the descriptor in the row's Tag, whichever of the two Tag types
            // the row holds.
            watches.CopyWatch(m_strCurrentServer, watch_descriptor, m_CurrentWatches);

            ServerChangeThread_UpdateWatches();
        }


        #endregion

        #region 7.16 CarbonManager::WaitForInvokeHandle

        /// <summary>
        /// Use this function before you do any "Invoke" on the main thread
        ///  -> this routine will block up to 10sec or until the Form's handle 
        ///     has been created - if we are too early to invoke.
        /// Use this function before any method invoked by SwitchServer has been called 
        ///     - as these call are invoked using this.Invoke() and this might cause exception. 
        /// </summary>
        public void WaitForInvokeHandle()
        {
            // Polls up to 100 times with a 100 ms sleep, about 10 seconds in all. It returns at
            // once when the handle already exists, and after the limit it returns without any
            // signal whether or not the handle was created.
            int waitHandleCreationCounter = 0;
            while (!this.IsHandleCreated && waitHandleCreationCounter < 100)
            {
                waitHandleCreationCounter++;
                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion

        #region 7.17 CarbonManager::ServerChangeThread_UpdatePresets

        /// <summary>
        /// UI-thread target for the three preset lists; it passes them unchanged to
        /// ProfileTab_FillTable.
        /// </summary>
        private void SwitchServer_UpdateTargetPresets(CarbonIntPresets.PRESET_DESCRIPTOR[] _presets, CarbonIntPresets.PRESET_DESCRIPTOR[] _afltpresets, CarbonIntPresets.PRESET_DESCRIPTOR[] _vfltpresets)
        {
            this.ProfileTab_FillTable(_presets, _afltpresets, _vfltpresets);
        }

        /// <summary>
        /// Replaces only the first placeholder kind found, checking in the order written. For
        /// example, "$(COMPANY) $(PRODUCT)" replaces $(COMPANY) and leaves $(PRODUCT) as it is.
        /// Text with no placeholder is returned unchanged.
        /// </summary>
        public string MakeStringResource(string strText)
        {
            if (strText.Contains("$(COMPANY_SHORT)"))
                return strText.Replace("$(COMPANY_SHORT)", m_appResources.strCompanyNameShort);
            else if (strText.Contains("$(PRODUCT_SHORT)"))
                return strText.Replace("$(PRODUCT_SHORT)", m_appResources.strProductName);
            else if (strText.Contains("$(PRODUCT_GROUP)"))
                return strText.Replace("$(PRODUCT_GROUP)", m_appResources.strProductGroup);
            else if (strText.Contains("$(PRODUCT_WEB)"))
                return strText.Replace("$(PRODUCT_WEB)", m_appResources.strProductWeb);
            else if ( strText.Contains("$(COMPANY_WEB)"))
                return strText.Replace("$(COMPANY_WEB)", m_appResources.strCompanyWeb);
            else if (strText.Contains("$(COMPANY)"))
                return strText.Replace("$(COMPANY)", m_appResources.strCompanyName);
            else if (strText.Contains("$(PRODUCT)"))
                return strText.Replace("$(PRODUCT)", m_appResources.strProductName);
            else 
                return strText;
        }

        /// <summary>
        /// Worker-thread body that fetches the target, audio filter and video filter presets, then
        /// either posts "Shutting Down..." or hands the three arrays to the UI thread through
        /// m_DelegateSwitchServer_UpdatePresets, whose argument list matches
        /// SwitchServer_UpdateTargetPresets.
        /// </summary>
        private void InitThread_UpdatePresets()
        {
            // if there has been a race getWatchDetails could cause a crash here.
            WaitForInvokeHandle();

            // Now start the Get...Thread Requests
            CarbonIntPresets iPresets = new CarbonIntPresets();
            CarbonIntPresets.PRESET_DESCRIPTOR[] tPresets = iPresets.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);
            CarbonIntPresets.PRESET_DESCRIPTOR[] aPresets = iPresets.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER);
            CarbonIntPresets.PRESET_DESCRIPTOR[] vPresets = iPresets.GeListOfPresets(m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER);

            // The stop event is checked only after all three fetches, so a stop request waits for
            // them. Unlike the watch threads, these Invoke calls are not wrapped in try.
            if (m_EventStopSwitchServerThread.WaitOne( 0, true) == true)
            {
                this.Invoke(m_DelegateSwitchServer_PostFillTable, new object[] { false, "Shutting Down..." });
                return;
            }

            // now post results to the GUI thread
            this.Invoke(m_DelegateSwitchServer_UpdatePresets, new object[] { tPresets, aPresets, vPresets });
        }
        #endregion
        
        #endregion
    }
}
