/*
 * Drives one server page of a form. It connects to a server through a config dialog, lists the
 * server's folders in a combo box, and lists the current folder's assets with one optional column
 * per metadata field. Connect, folder change and disconnect all end in FillServerEntries, which
 * rebuilds the combo, the column headers, the column context menu and the asset rows from the
 * native instance held in m_stEntry. m_bInServerItemsRefill is raised while that state is rebuilt,
 * so the selection events the rebuild fires are ignored. Column visibility per server is read from
 * and written to the registry, and GetXML and GetServerConnectEntry hand the resulting selection
 * back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Threading;
using ListViewAdvanced;
using System.Management;
using System.Security;

namespace cs_wfapp
{
    public class ServerSubPageCtrl : IServerFullPageCtrl
    {
        /// <summary>
        /// Live connection state. A pInstanceHandle of IntPtr.Zero means not connected, and the
        /// methods check this before they call into NexusDLL for folders or items.
        /// </summary>
        protected CarbonServerConnect.SERVER_INSTANCE_ENTRY m_stEntry;
        /// <summary>
        /// Server description and connection settings, including the metadata fields that become
        /// asset columns.
        /// </summary>
        protected CarbonServerConnect.SERVER_CLASS_ENTRY m_stServer;
        protected bool m_bSuppressQuantel;

        protected ListViewColumnSorter lvwColumnSorter;

        private ComboBox m_comboServerFolders;
        private TextBox m_strServerStatusTextBox;
        private TextBox m_strServerNameTextBox;
        private ListView m_listAssets;
        private Button m_btnConnect;
        private Button m_btnDisConnect;
        private Button m_btnSelectFolder;
        private TextBox m_strCurrentFolder;

        private ContextMenuStrip m_stripCtx;
        protected string m_strRegistry;
        /// <summary>
        /// Raised while the folder combo or the server state is being rebuilt; while it is set,
        /// OnSelectIndexChanged returns at once.
        /// </summary>
        protected bool m_bInServerItemsRefill;
        protected Form_TabFormBaseClass m_formParent;

        protected bool m_bConnected;
        /// <summary>
        /// Result of the config dialog; the background connect thread reads it.
        /// </summary>
        protected CarbonServerConnect.SERVER_CLASS_ENTRY m_resultItem;

        public void SetServerConnect(SERVER_CONNECT_ENTRY stEntry)
        {
            m_stServer.stServerConnect = stEntry;
        }
        public void SetServer(CarbonServerConnect.SERVER_CLASS_ENTRY stServer)
        {
            m_stServer = stServer;
        }



        /// <summary>
        /// The connect, disconnect and folder-select buttons and the asset list may be null, but
        /// the name, status and combo controls are used unconditionally. When a folder-select
        /// button is present, the combo only picks a folder and the button applies it.
        /// </summary>
        public ServerSubPageCtrl(Form_TabFormBaseClass formParent, Button btnConnect, Button btnDisConnect,
            TextBox strServerNameTextBox, TextBox strServerStatusTextBox, ComboBox comboServerFolder, Button btnSelectFolder,
            TextBox strFolderSelectTextBox, ListView listAssets, string strRegistry, bool bSuppressQuantel)
        {
            m_formParent = formParent;

            m_strServerStatusTextBox = strServerStatusTextBox;
            m_strServerNameTextBox = strServerNameTextBox;

            m_strServerNameTextBox.Text = "None";
            m_strServerStatusTextBox.Text = "Disconnected";

            m_btnSelectFolder = btnSelectFolder;
            m_strCurrentFolder = strFolderSelectTextBox;
            m_comboServerFolders = comboServerFolder;
            m_listAssets = listAssets;
            if (btnConnect != null)
                m_btnConnect = btnConnect;
            if (btnDisConnect != null)
                m_btnDisConnect = btnDisConnect;

            m_bSuppressQuantel = bSuppressQuantel;
            m_strRegistry = strRegistry;

            m_comboServerFolders.SelectedIndexChanged += new EventHandler(ComboFolder_SelectedIndexChanged);

            // DropDownList rules out free text, so every selected item is a ComboBoxItem_WithTag
            // added by FillServerEntries.
            m_comboServerFolders.DropDownStyle = ComboBoxStyle.DropDownList;

            if (m_btnConnect != null)
                m_btnConnect.Click += new EventHandler(OnServerConnect);
            if (btnDisConnect != null)
                m_btnDisConnect.Click += new EventHandler(OnServerDisconnect);

            if (m_btnSelectFolder != null)
                btnSelectFolder.Click += new EventHandler(OnFolderSelect);

            // Create an instance of a ListView column sorter and assign it 
            // to the ListView.
            lvwColumnSorter = new ListViewColumnSorter();

            if (m_listAssets != null)
            {
                m_listAssets.ListViewItemSorter = lvwColumnSorter;

                m_listAssets.ColumnClick += new ColumnClickEventHandler(OnClickAssetColumn);

                // The context menu lists the metadata columns as checkable items and is filled in
                // FillServerEntries.
                m_stripCtx = new ContextMenuStrip();
                m_listAssets.ContextMenuStrip = m_stripCtx;
            }
            m_bInServerItemsRefill = false;
            // The page starts in the disconnected state: connect is enabled and everything else is
            // disabled.
            SetServerSel(false);
        }

        /// <summary>
        /// True enables disconnect, folder select and the combo and disables connect; false does
        /// the reverse.
        /// </summary>
        private void SetServerSel(bool bActive)
        {
            if (m_btnDisConnect != null)
                m_btnDisConnect.Enabled = bActive;
            if (m_btnConnect != null)
                m_btnConnect.Enabled = !bActive;

            if (m_btnSelectFolder != null)
                m_btnSelectFolder.Enabled = bActive;

            if (m_comboServerFolders != null)
                m_comboServerFolders.Enabled = bActive;



        }



        private void ComboFolder_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnSelectIndexChanged(false);
        }
        private void OnServerConnect(object sender, EventArgs e)
        {
            OnClickConnect(m_formParent, m_stServer);
        }


        private void OnFolderSelect(object sender, EventArgs e)
        {
            OnSelectIndexChanged(true);

        }
        private void OnServerDisconnect(object sender, EventArgs e)
        {
            OnClickDisconnect();

        }

        public bool IsValidSelection()
        {
            if (m_listAssets != null && m_listAssets.SelectedItems.Count > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Uses the same toggle as the job list: a click on the current sort column flips its
        /// order, and a click on another column sorts it ascending.
        /// </summary>
        void OnClickAssetColumn(object sender, ColumnClickEventArgs e)
        {

            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            if (m_listAssets != null)
                m_listAssets.Sort();
        }





        /// <summary>
        /// Applies the combo's selected folder. It does nothing when there is no instance, during a
        /// refill, or, when a select button exists, unless that button triggered the call.
        /// </summary>
        public void OnSelectIndexChanged(bool bTriggeredByButton)
        {
            if (m_stEntry.pInstanceHandle == IntPtr.Zero)
                return;

            if (m_bInServerItemsRefill)
                return;

            if (m_btnSelectFolder != null && !bTriggeredByButton)
                return;


            // Each combo item carries a folder ID in its Tag. The label entry at index 0 is tagged
            // "DONT.USE" and means stay in the current folder.
            ComboBoxItem_WithTag item = (ComboBoxItem_WithTag)m_comboServerFolders.SelectedItem;
            if (item == null)
                return;
            String strAssetID = (String)item.Tag;
            if (strAssetID == null)
            {
                if (m_strCurrentFolder != null)
                    m_strCurrentFolder.Text = "<invalid>";
                return;
            }

            // For the label entry the server path is left unchanged: the current folder is only
            // read back and shown, and the combo is not refilled.
            if (strAssetID.Equals("DONT.USE"))
            {
                if (m_strCurrentFolder != null)
                {
                    string strResultFolderID;
                    string strResultFolder;
                    // Stores the name and ID in the text box Tag, where GetXML and
                    // GetServerConnectEntry pick them up, and then asks the parent to refresh its
                    // tab.
                    if (NexusDLL.GetServerCurrentFolderItem(m_stEntry.pInstanceHandle, out strResultFolder, out strResultFolderID))
                    {
                        SERVER_ASSET_ITEM asset1 = new SERVER_ASSET_ITEM();
                        asset1.strAssetName = strResultFolder;
                        asset1.stAssetID = strResultFolderID;

                        m_strCurrentFolder.Text = strResultFolder;
                        m_strCurrentFolder.Tag = asset1;
                        m_formParent.tabUpdate_Click(null, null);
                    }
                    else
                    {
                        m_strCurrentFolder.Text = "<invalid>";
                        m_strCurrentFolder.Tag = null;
                    }
                }

            }
            else
            {

                // Moves the server to the chosen folder, ".." included, and then reads back where
                // it actually landed. The text box shows the server's name for that folder, not
                // the combo label.
                NexusDLL.SetServerPathID(m_stEntry.pInstanceHandle, strAssetID);
                if (m_strCurrentFolder != null)
                {
                    SERVER_ASSET_ITEM asset;
                    asset = new SERVER_ASSET_ITEM();
                    asset.stAssetID = strAssetID;

                    string strResultFolderID;
                    string strResultFolder;
                    if (NexusDLL.GetServerCurrentFolderItem(m_stEntry.pInstanceHandle, out strResultFolder, out strResultFolderID))
                    {
                        m_strCurrentFolder.Text = strResultFolder;
                        asset.strAssetName = strResultFolder;
                        asset.stAssetID = strResultFolderID;


                        m_strCurrentFolder.Tag = asset;


                        m_formParent.tabUpdate_Click(null, null);
                    }
                    else
                    {
                        m_strCurrentFolder.Text = "<invalid>";
                        m_strCurrentFolder.Tag = null;
                    }
                }

                // The refill lists the new folder's subfolders and assets. The combo selection it
                // sets is ignored because of the refill flag.
                FillServerEntries(m_stEntry);
            }
        }




        /// <summary>
        /// Runs on the background thread and writes m_bConnected and m_stEntry; the UI thread reads
        /// them only after the thread has ended.
        /// </summary>
        private void DoTheconnect()
        {
            m_bConnected = CarbonServerConnect.ConnectServer(m_resultItem, out m_stEntry);
        }


        /// <summary>
        /// Shows ServerConfig and, if it returns a result, saves that result to history, drops any
        /// existing instance, connects on a background thread behind a wait dialog and refills the
        /// page. Without a result, only m_stServer changes, to thisEntry.
        /// </summary>
        public void OnClickConnect(Form formParent, CarbonServerConnect.SERVER_CLASS_ENTRY thisEntry)
        {
            // Held for the whole method, so combo events fired while the controls change are
            // ignored.
            m_bInServerItemsRefill = true;
            m_stServer = thisEntry;

            ServerConfig serverconfig = new ServerConfig(ref thisEntry);
            serverconfig.ShowDialog();
            String strResult;
            if (serverconfig.GetResults(out m_resultItem, out strResult))
            {
                m_stServer = m_resultItem;
                m_strServerStatusTextBox.Text = strResult;
                m_strServerNameTextBox.Text = m_resultItem.stServerConnect.strServerName;
                CarbonServerConnect.SaveHistory(CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg(),m_resultItem);

                // The old native instance is released before connecting, so the page holds at most
                // one.
                if (m_stEntry.pInstanceHandle != IntPtr.Zero)
                {
                    NexusDLL.ReleaseInstance(ref m_stEntry.pInstanceHandle);
                    m_stEntry.pInstanceHandle = IntPtr.Zero;
                }
                String strTitle = "Connecting to " + m_resultItem.stServerConnect.strServerName;
                String strSecondary = "Server: " + m_resultItem.stServerConnect.aConnectionValues[0].strValue;

                m_bConnected = false;
                Thread thdConnect = new Thread(DoTheconnect);
                thdConnect.IsBackground = true;
                thdConnect.Start();
                // If the connect finishes within this 100 ms wait, the polling loop below never
                // runs and the dialog closes at once.
                Thread.Sleep(100);

                try
                {
                    Form_WaitDlg progress = new Form_WaitDlg();
                    progress.StartWaitDlg(formParent, "Server Connect", strTitle);

                    try
                    {
                        //main loop
                        double dVal = 0;
                        // Polls every 100 ms. dVal counts up from 1 to 99 and wraps to 0, so the
                        // bar repeats about every 10 seconds and does not show real progress.
                        while (thdConnect.IsAlive)
                        {
                            dVal++;
                            if (dVal >= 100)
                                dVal = 0;
                            progress.UpdateProgress(dVal, strSecondary);
                            Thread.Sleep(100);
                        }
                    }
                    finally
                    {
                        // The finally closes the dialog even if an update throws; the outer catch
                        // then shows the exception's message.
                        progress.Finish();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }


                // A failed connect resets the name and status boxes, and FillServerEntries still
                // runs so the page reflects whatever m_stEntry now holds.
                if (m_bConnected)
                {
                    SetServerSel(true);
                }
                else
                {
                    SetServerSel(false);
                    m_strServerStatusTextBox.Text = "Disconnected";
                    m_strServerNameTextBox.Text = "None";
                }


                FillServerEntries(m_stEntry);
            }

            m_bInServerItemsRefill = false;
        }

        /// <summary>
        /// Releases the instance and then refills with a zero handle. This empties the combo and
        /// leaves the asset list with headers but no rows.
        /// </summary>
        public void OnClickDisconnect()
        {
            if (m_stEntry.pInstanceHandle != IntPtr.Zero)
            {
                NexusDLL.ReleaseInstance(ref m_stEntry.pInstanceHandle);
                m_stEntry.pInstanceHandle = IntPtr.Zero;
            }
            FillServerEntries(m_stEntry);
            m_strServerStatusTextBox.Text = "Disconnected";
            SetServerSel(false);
        }

        /// <summary>
        /// Rebuilds the page from the server. It checks the handle in m_stEntry but fetches items
        /// through the stEntry argument, and the callers here pass m_stEntry.
        /// </summary>
        public void FillServerEntries(CarbonServerConnect.SERVER_INSTANCE_ENTRY stEntry)
        {
            m_bInServerItemsRefill = true;



            m_comboServerFolders.Items.Clear();
            if (m_stEntry.pInstanceHandle != IntPtr.Zero)
            {
                SERVER_ASSET_ITEM asset;
                // GetFolderItems also returns the current folder, which is stored both in the
                // instance entry and in the connect entry.
                SERVER_ASSET_ITEM[] astItems = CarbonServerConnect.GetFolderItems(stEntry, out asset);
                m_stEntry.aiCurrentFolder = asset;
                m_stServer.stServerConnect.aiCurrentFolder = asset;

                int iFoundCurrent = 0;
                int i = 0;
                bool bFoundUp = false;
                if (astItems != null)
                {
                    for (i = 0; i < astItems.Length; i++)
                    {
                        ComboBoxItem_WithTag item = new ComboBoxItem_WithTag(astItems[i].strAssetName, astItems[i].stAssetID);
                        m_comboServerFolders.Items.Add(item);
                        // Records which listed folder has the same name as the one in the folder
                        // text box Tag; if several match, the last one wins.
                        if (m_strCurrentFolder != null)
                            if (m_strCurrentFolder.Text != null)
                            {
                                if (m_strCurrentFolder.Tag != null)
                                {
                                    if (astItems[i].strAssetName.Equals(((SERVER_ASSET_ITEM)m_strCurrentFolder.Tag).strAssetName))
                                        iFoundCurrent = i;
                                }

                            }
                        if (astItems[i].strAssetName.Equals(".."))
                        {
                            bFoundUp = true;
                        }

                    }
                }

                // The final combo order is: index 0 is "(current name)" tagged DONT.USE, index 1
                // is ".." if the server listed none, then the server's items. For example, items
                // [A, B, C] with no ".." and current folder B at i = 1 give [(cur), .., A, B, C],
                // and SelectedIndex is 1 + 1 + 1 = 3, which is B.
                String label = "(" + asset.strAssetName + ")";
                ComboBoxItem_WithTag item1 = new ComboBoxItem_WithTag(label, "DONT.USE");
                m_comboServerFolders.Items.Insert(0, item1);
                if (!bFoundUp)
                {
                    ComboBoxItem_WithTag itemUp = new ComboBoxItem_WithTag("..", "..");
                    m_comboServerFolders.Items.Insert(1, itemUp);
                }
                // A match at position 0 is treated like no match and selects the label entry. The
                // try swallows an out-of-range index.
                if (iFoundCurrent > 0)
                {
                    try
                    {
                        m_comboServerFolders.SelectedIndex = iFoundCurrent + 1 + (bFoundUp ? 0 : 1);
                    }
                    catch
                    {
                    }
                }
                else
                    m_comboServerFolders.SelectedIndex = 0;
            }
            if (m_listAssets != null)
            {
                // The menu and the columns are rebuilt together, so menu item j corresponds to
                // aMetaDataValues[j].
                m_stripCtx.Items.Clear();
                {
                    // ListView.Clear removes columns as well as rows, so the headers are rebuilt
                    // from scratch.
                    m_listAssets.Clear();

                    ColumnHeader hd = m_listAssets.Columns.Add("Asset");
                    // Column Tags hold the original position: 0 for Asset and i + 1 for metadata
                    // field i. item_CheckedChanged relies on this to put shown columns back in
                    // order.
                    hd.Tag = 0;
                    for (int i = 0; i < m_stServer.aMetaDataValues.Length; i++)
                    {
                        // Visibility per field is stored under m_strRegistry, then the server
                        // GUID, as 1 or 0 with a default of 1. Writing it back creates the value
                        // on first use.
                        RegistryKey serverRegKey = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().CreateSubKey(m_strRegistry);
                        RegistryKey thisServerRegKey = serverRegKey.CreateSubKey(m_stServer.stServerConnect.strServerGUID);
                        int iVisible = (int)thisServerRegKey.GetValue(m_stServer.aMetaDataValues[i].strReadableName, 1);
                        thisServerRegKey.SetValue(m_stServer.aMetaDataValues[i].strReadableName, iVisible);
                        thisServerRegKey.Close();
                        serverRegKey.Close();

                        hd = m_listAssets.Columns.Add(m_stServer.aMetaDataValues[i].strReadableName);
                        hd.Tag = i + 1;
                        {
                            ColHdIContainer hc = new ColHdIContainer();
                            hc.iOrgIndex = i + 1;
                            hc.stHeader = hd;
                            hc.bIsDisplayed = iVisible == 1;
                            ToolStripMenuItem item = new ToolStripMenuItem(m_stServer.aMetaDataValues[i].strReadableName);
                            item.CheckOnClick = true;
                            item.Checked = iVisible == 1;
                            item.Tag = hc;
                            item.CheckedChanged += new EventHandler(item_CheckedChanged);


                            m_stripCtx.Items.Add(item);

                        }

                        // A hidden column is added and then removed, so its ColumnHeader still
                        // exists in the container for later reinsertion.
                        if (iVisible != 1)
                        {
                            m_listAssets.Columns.Remove(hd);
                        }


                    }


                    if (m_stEntry.pInstanceHandle != IntPtr.Zero)
                    {
                        SERVER_ASSET_ITEM[] astItems = CarbonServerConnect.GetItems(stEntry);
                        if (astItems != null)
                        {
                            for (int i = 0; i < astItems.Length; i++)
                            {
                                // Sub-items are added for every shown metadata field, in column
                                // order. A failed query adds an empty string so the positions stay
                                // aligned.
                                ListViewItem lv1 = new ListViewItem(astItems[i].strAssetName);
                                lv1.Tag = astItems[i];

                                for (int j = 0; j < m_stServer.aMetaDataValues.Length; j++)
                                {
                                    if (!((ToolStripMenuItem)m_stripCtx.Items[j]).Checked)
                                        continue;
                                    String strResult;
                                    // There is one metadata query per visible field and asset, so
                                    // a refill makes as many DLL calls as assets times visible
                                    // fields.
                                    if (NexusDLL.GetItemMetaData(m_stEntry.pInstanceHandle, astItems[i].stAssetID, m_stServer.aMetaDataValues[j].strInternalKey, out strResult))
                                        lv1.SubItems.Add(strResult);
                                    else
                                        lv1.SubItems.Add("");
                                }
                                m_listAssets.Items.Add(lv1);

                            }
                        }
                    }
                }
            }

            // Cleared only at the end, so the SelectedIndex assignments above do not trigger a
            // folder change.
            m_bInServerItemsRefill = false;
        }


        /// <summary>
        /// Applies every menu item's checked state, not only the one that changed, and saves each
        /// change to the registry. Unchecked columns are removed with their sub-items. Checked ones
        /// are inserted before the first column whose Tag is greater, or appended at the end, and
        /// a newly shown one gets its sub-items.
        /// </summary>
        void item_CheckedChanged(object sender, EventArgs e)
        {
            int iNIC = 0;
            RegistryKey serverRegKey = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().CreateSubKey(m_strRegistry);
            RegistryKey thisServerRegKey = serverRegKey.CreateSubKey(m_stServer.stServerConnect.strServerGUID);

            for (int i = 0; i < m_stripCtx.Items.Count; i++)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)m_stripCtx.Items[i];
                ColHdIContainer hc = (ColHdIContainer)item.Tag;
                // Removal uses the column's position j as the sub-item index, which matches
                // because each row's sub-items follow the column order.
                if (item.Checked == false)
                {
                    //need to remove

                    for (int j = 0; j < m_listAssets.Columns.Count; j++)
                    {
                        if ((int)m_listAssets.Columns[j].Tag == hc.iOrgIndex)
                        {
                            thisServerRegKey.SetValue(hc.stHeader.Text, 0);
                            foreach (ListViewItem lv in m_listAssets.Items)
                                lv.SubItems.RemoveAt(j);
                            m_listAssets.Columns.Remove(hc.stHeader);
                            hc.bIsDisplayed = false;
                        }

                    }



                    iNIC++;
                }
                else
                {
                    bool bAdded = false;
                    // Columns are kept in ascending Tag order, so the first larger Tag marks the
                    // insert point, and a column already present stops the search. For example,
                    // with visible Tags [0, 1, 4], showing Tag 3 inserts it at position 2.
                    for (int j = 0; j < m_listAssets.Columns.Count; j++)
                    {
                        if ((int)m_listAssets.Columns[j].Tag == hc.iOrgIndex)
                        {
                            bAdded = true;
                            break;
                        }

                        if ((int)m_listAssets.Columns[j].Tag > hc.iOrgIndex)
                        {
                            m_listAssets.Columns.Insert(j, hc.stHeader);
                            bAdded = true;
                            break;
                        }
                    }
                    if (!bAdded)
                        m_listAssets.Columns.Add(hc.stHeader);
                    // Only a column that was hidden needs new sub-items. iOrgIndex - 1 turns the
                    // 1-based column Tag back into the metadata index.
                    if (!hc.bIsDisplayed)
                        foreach (ListViewItem lv in m_listAssets.Items)
                        {
                            String strResult;
                            if (!NexusDLL.GetItemMetaData(m_stEntry.pInstanceHandle, ((SERVER_ASSET_ITEM)lv.Tag).stAssetID, m_stServer.aMetaDataValues[hc.iOrgIndex - 1].strInternalKey, out strResult))
                                strResult = "";
                            // hc.stHeader.Index is the position the header was just given, so the
                            // new sub-item lands under it.
                            lv.SubItems.Insert(hc.stHeader.Index, new ListViewItem.ListViewSubItem(lv, strResult));
                        }
                    hc.bIsDisplayed = true;

                    thisServerRegKey.SetValue(hc.stHeader.Text, 1);

                }
            }
            thisServerRegKey.Close();
            serverRegKey.Close();
        }

        /// <summary>
        /// Copies the connect settings and sets the current folder from the folder text box Tag
        /// when it is set, otherwise from the last refill. Always returns true.
        /// </summary>
        public bool GetServerConnectEntry(ref SERVER_CONNECT_ENTRY stConnect)
        {
            stConnect = m_stServer.stServerConnect;


            if (m_strCurrentFolder != null && m_strCurrentFolder.Text != null && m_strCurrentFolder.Tag != null)
                stConnect.aiCurrentFolder = (SERVER_ASSET_ITEM)m_strCurrentFolder.Tag;
            else
                stConnect.aiCurrentFolder = m_stEntry.aiCurrentFolder;


            {

                return true;
            }

        }



        /// <summary>
        /// Builds the module XML by concatenation, with the values escaped. Each selected asset
        /// becomes an element named Asset_&lt;n&gt;, numbered from 0 in selection order.
        /// </summary>
        public bool GetXML(out String strXML)
        {

            String strTemp = "";
            // Each connection value becomes an attribute named by its internal key, with the value
            // escaped; for example, a value a&b is written as a&amp;b.
            for (int i = 0; i < m_stServer.stServerConnect.aConnectionValues.Length; i++)
                strTemp += (m_stServer.stServerConnect.aConnectionValues[i].strInternalKey + "=\"" + SecurityElement.Escape(m_stServer.stServerConnect.aConnectionValues[i].strValue) + "\" ");

            // BasePath uses the same folder choice as GetServerConnectEntry: the text box Tag
            // first, then the instance's current folder.
            strTemp += "BasePath=\"";
            if (m_strCurrentFolder != null && m_strCurrentFolder.Text != null && m_strCurrentFolder.Tag != null)
                strTemp += SecurityElement.Escape(((SERVER_ASSET_ITEM)m_strCurrentFolder.Tag).stAssetID);
            else
                strTemp += SecurityElement.Escape(m_stEntry.aiCurrentFolder.stAssetID);

            strTemp += "\" ";

            String strTempAssets = "";
            if (m_listAssets != null)
            {
                int i;
                for (i = 0; i < m_listAssets.SelectedItems.Count; i++)
                {
                    SERVER_ASSET_ITEM item = (SERVER_ASSET_ITEM)m_listAssets.SelectedItems[i].Tag;

                    // Every asset gets the same AssetPath, the current base folder. For example,
                    // two selected assets produce Asset_0 and Asset_1.
                    strTempAssets = strTempAssets + "<Asset_" + i + " AssetID=\"" + SecurityElement.Escape(item.stAssetID) + "\"  AssetPath=\"";
                    if (m_strCurrentFolder != null && m_strCurrentFolder.Text != null && m_strCurrentFolder.Tag != null)
                        strTempAssets += SecurityElement.Escape(((SERVER_ASSET_ITEM)m_strCurrentFolder.Tag).stAssetID);
                    else
                        strTempAssets += SecurityElement.Escape(m_stEntry.aiCurrentFolder.stAssetID);

                    strTempAssets += "\" />";
                }
            }

            // The result is a ModuleData element with ServerGUID, connection and BasePath
            // attributes that wraps an Assets element; the method always returns true.
            strXML = " <ModuleData " +
                     "ServerGUID=\"" + SecurityElement.Escape(m_stServer.stServerConnect. strServerGUID) + "\" " +
                     strTemp + " " +
                    ">" +
                    "<Assets>" +
                    strTempAssets +
                    "</Assets>" +
                    "</ModuleData>";



            return true;
        }



        /// <summary>
        /// Links a metadata column's header to its 1-based original position and to whether it is
        /// shown; it is stored in the context menu item's Tag.
        /// </summary>
        private class ColHdIContainer
        {
            public int iOrgIndex;
            public ColumnHeader stHeader;
            public bool bIsDisplayed;
        }







        /// <summary>
        /// Takes over another page's display text, connection and server entry, marks this page
        /// connected and refills from the copied instance. Both pages then refer to the same
        /// instance handle.
        /// </summary>
        internal void KeepUIEntries(ServerSubPageCtrl serverControlPage_Retrieve)
        {


            m_strServerNameTextBox.Text = serverControlPage_Retrieve.m_strServerNameTextBox.Text;
            m_strServerStatusTextBox.Text = serverControlPage_Retrieve.m_strServerStatusTextBox.Text;

            m_stEntry = serverControlPage_Retrieve.m_stEntry;
            m_stServer = serverControlPage_Retrieve.m_stServer;

            SetServerSel(true);

            FillServerEntries(m_stEntry);

        }

        /// <summary>
        /// Resets the page to look disconnected and blanks the metadata values; the instance handle
        /// and the asset list are left as they are.
        /// </summary>
        internal void ClearUIEntries()
        {
            m_strServerNameTextBox.Text = "None";
            m_strServerStatusTextBox.Text = "Disconnected";
            m_comboServerFolders.Items.Clear();
            m_comboServerFolders.Text = "";


            for (int j = 0; j < m_stServer.aMetaDataValues.Length; j++)
            {
                m_stServer.aMetaDataValues[j].strValue = "";
            }

            SetServerSel(false);

        }







    }
}
