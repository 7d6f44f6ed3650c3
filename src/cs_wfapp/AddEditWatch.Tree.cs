/*
 * Builds and reads back the watch editor's tree, in which each list root holds item nodes followed
 * by a final "Add" node, and each node's Tag holds a CNodeContainer tying it to a tab page form.
 * The Add…Nodes methods create the delivery, notifier and filter branches under a target node and
 * fill them from a stored target container. The FillFrom… methods walk those branches the other
 * way, asking each item form to write its settings into fresh watch objects. The tree event
 * handlers keep the selected node and the visible tab in step, turn the Add node into an editable
 * New node, and commit or discard edits when the user leaves a page. The AOU_ methods add or
 * update one retrieval item in the tree and in the list views above it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace cs_wfapp
{
    public partial class AddEditWatch : Form, IAddRetrievalFolder, IAddRetrievalFTP, IAddRetrievalServer, IAddTarget, IListSelectTab, IAddDeliveryFolder, IAddDeliveryLegacyFTP, IAddDeliveryServer, IAddNotifyProcess, IAddNotifyWeb, IAddNotifyEmail, IAddFilter, IAddRule
    {
        /// <summary>
        /// Creates a "Remote Deliveries" branch under targetNode, with one file delivery list and
        /// one list per server that GetServers returns, and stores every new node and leaf in
        /// delivery_data so FillFromTargetPage can read them back later. Each list gets its own New
        /// form and tab page before any stored items are loaded into it.
        /// </summary>
        public void AddDeliveryNodes(TreeNode targetNode, CarbonIntWatches.COneTargetContainer cContainer, AddEditWatch.CDeliveryWorkSet delivery_data)
        {
            delivery_data.m_nodeDeliverRoot = new TreeNode("Remote Deliveries");
            // AddListForm is given the list node type and help text for the node; the same remote
            // delivery help text is reused for every list in this branch.
            AddListForm(delivery_data.m_nodeDeliverRoot, cs_wfapp.E_NODE_TYPE.NT_LIST_DELIVERYS, m_resources.GetString("HELPTEXT_REMOTEDELIVERY"));
            targetNode.Nodes.Add(delivery_data.m_nodeDeliverRoot);

            delivery_data.m_DeliverFile.m_node_Root = new TreeNode("File Deliveries");
            AddListForm(delivery_data.m_DeliverFile.m_node_Root, cs_wfapp.E_NODE_TYPE.NT_LIST_DELIVERYS,m_resources.GetString("HELPTEXT_REMOTEDELIVERY"));

            delivery_data.m_nodeDeliverRoot.Nodes.Add(delivery_data.m_DeliverFile.m_node_Root);
            delivery_data.m_DeliverFile.m_NewForm
                = new Form_TabDeliverFile(delivery_data.m_DeliverFile, this);
            // The New form's tab page must be in tabWatchTarget before the leaf is wired up, so
            // that selecting the New node can later show that page.
            tabWatchTarget.Controls.Add(delivery_data.m_DeliverFile.m_NewForm.GetTabPage());

            AddWatchLeafStd(delivery_data.m_DeliverFile, "New File Delivery");
            // A null or empty stored array just leaves the list with its New and Add nodes.
            if(cContainer.m_FileDelivery!=null && cContainer.m_FileDelivery.Length != 0)
            {
                for(int i = 0; i < cContainer.m_FileDelivery.Length; i++)
                {
                    // The null form argument tells AOU_DeliveryFolder to create a new item node,
                    // and true keeps it silent, so no tab is selected and the tree does not scroll
                    // while loading.
                    AOU_DeliveryFolder(null, delivery_data.m_DeliverFile, cContainer.m_FileDelivery[i],true);
                }
            }
             
            CarbonServerConnect.SERVER_CLASS_ENTRY[] servers = CarbonServerConnect.GetServers(cs_wfapp.CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg());
            int iServer;  string strTitle;
            // One leaf per configured server, in the order GetServers returns them;
            // FillFromTargetPage walks this array by index when it saves.
            delivery_data.m_DeliverServer = new CWatchLeaf[servers.Length];
            for (iServer = 0; iServer < servers.Length; iServer++)
            {
                strTitle = servers[iServer].stServerConnect.strServerName + " Deliveries";
                delivery_data.m_DeliverServer[iServer] = new CWatchLeaf();
                delivery_data.m_DeliverServer[iServer].m_node_Root = new TreeNode(strTitle);
                AddListForm(delivery_data.m_DeliverServer[iServer].m_node_Root, cs_wfapp.E_NODE_TYPE.NT_LIST_DELIVERYS, m_resources.GetString("HELPTEXT_REMOTEDELIVERY"));
                delivery_data.m_nodeDeliverRoot.Nodes.Add(delivery_data.m_DeliverServer[iServer].m_node_Root);
                delivery_data.m_DeliverServer[iServer].m_NewForm
                    = new Form_TabDeliverServer(delivery_data.m_DeliverServer[iServer], this, servers[iServer],null);
                tabWatchTarget.Controls.Add(delivery_data.m_DeliverServer[iServer].m_NewForm.GetTabPage());
                AddWatchLeafStd(delivery_data.m_DeliverServer[iServer], "New " + servers[iServer].stServerConnect.strServerName + " Delivery");
                if(cContainer.m_ServerDelivery!=null && cContainer.m_ServerDelivery.Length!=0)
                {
                    for(int k = 0; k < cContainer.m_ServerDelivery.Length; k++)
                    {
                        // Stored server deliveries are matched to servers by GUID, ignoring case
                        // under the current culture, so a delivery whose server GUID is not among
                        // the configured servers is not shown in the tree.
                        if(cContainer.m_ServerDelivery[k].cServerConnect.strServerGUID.Equals(servers[iServer].stServerConnect.strServerGUID, StringComparison.CurrentCultureIgnoreCase))
                        {
                            AOU_DeliveryServer(null, delivery_data.m_DeliverServer[iServer], cContainer.m_ServerDelivery[k],true,null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a "Target Notifiers" branch with three groups, and notify_data must hold at least
        /// three worksets: index 0 for start, 1 for completion and 2 for error. FillFromTargetPage
        /// reads these same three indexes back into the matching notifier arrays, so the order here
        /// must stay the same as there.
        /// </summary>
        public void AddNotifierNodes(TreeNode targetNode, CarbonIntWatches.COneTargetContainer cContainer, CNotifyWorkset[] notify_data)
        {
            TreeNode tnNotify = new TreeNode("Target Notifiers");
            AddListForm(tnNotify, cs_wfapp.E_NODE_TYPE.NT_LIST_NOTIFIERS, m_resources.GetString("HELPTEXT_TARGETNOTIFIER"));
            targetNode.Nodes.Add(tnNotify);
            CreateNotifyNodes(tnNotify, "On Start", notify_data[0], m_resources.GetString("HELPTEXT_TARGETNOTIFIER"));
            // Each group is filled right after it is created, because FillNotifiersPage needs the
            // group's m_node_NotifyRoot that CreateNotifyNodes has just set.
            FillNotifiersPage(cContainer.m_StartNotifiers, notify_data[0], notify_data[0].m_node_NotifyRoot);
            CreateNotifyNodes(tnNotify, "On Completion", notify_data[1], m_resources.GetString("HELPTEXT_TARGETNOTIFIER"));
            FillNotifiersPage(cContainer.m_CompletedNotifiers, notify_data[1], notify_data[1].m_node_NotifyRoot);
            CreateNotifyNodes(tnNotify, "On Error", notify_data[2], m_resources.GetString("HELPTEXT_TARGETNOTIFIER"));
            FillNotifiersPage(cContainer.m_ErrorNotifiers, notify_data[2], notify_data[2].m_node_NotifyRoot);
        }

        /// <summary>
        /// Adds a "Target Filters" branch under targetNode and loads the target's stored filters
        /// into filter_data, which both filter groups share.
        /// </summary>
        public void AddFilterNodes(TreeNode targetNode, CarbonIntWatches.COneTargetContainer cContainer, AddEditWatch.CFiltersWorkset filter_data)
        {
            TreeNode tnFilter = new TreeNode("Target Filters");
            AddListForm(tnFilter, cs_wfapp.E_NODE_TYPE.NT_LIST_FILTERS, m_resources.GetString("HELPTEXT_TARGETFILTER"));
            targetNode.Nodes.Add(tnFilter);
            // Audio and video filter groups, as a target stores both.
            CreateFilterNodes(tnFilter, "Audio", filter_data, m_resources.GetString("HELPTEXT_TARGETFILTER"));
            CreateFilterNodes(tnFilter, "Video", filter_data, m_resources.GetString("HELPTEXT_TARGETFILTER"));

            // Filling happens only after both groups exist, so that stored filters can be placed
            // under either of them.
            FillFilterPage(cContainer.m_TargetFilters, filter_data);
        }

        /// <summary>
        /// Rebuilds the rules array from the rule list under m_rule_data. Two passes are made over
        /// the same nodes: the first counts the rule items to size the array and the second fills
        /// it, so both passes must use the same test or the index i runs past the end. For example,
        /// a root with two rule nodes and the Add node gives a two-element array.
        /// </summary>
        public void FillFromRulesPage(ref CarbonIntWatches.CWatchRule[] aRules)
        {
            // With one child or fewer, only the Add node is left, and aRules is set to null rather
            // than to an empty array.
            if (m_rule_data.m_RuleLeaf.m_node_Root.Nodes.Count <= 1)
            {
                aRules = null;
                return;
            }
            Int32 iNumOfRules=0;
            CNodeContainer nTemp = new CNodeContainer(null);
            foreach (TreeNode tn in m_rule_data.m_RuleLeaf.m_node_Root.Nodes)
            {
                // A node counts as a rule only when its Tag is exactly a CNodeContainer and it is
                // neither the New node nor the Add node.
                if (tn.Tag.GetType() == nTemp.GetType()
                    && tn != m_rule_data.m_RuleLeaf.m_node_New
                    && tn != m_rule_data.m_RuleLeaf.m_node_Add)
                {
                    iNumOfRules++;
                }
            }
            aRules = new CarbonIntWatches.CWatchRule[iNumOfRules];
            Int32 i = 0;
            foreach (TreeNode tn in m_rule_data.m_RuleLeaf.m_node_Root.Nodes)
            {
                if (tn.Tag.GetType() == nTemp.GetType()
                    && tn != m_rule_data.m_RuleLeaf.m_node_New
                    && tn != m_rule_data.m_RuleLeaf.m_node_Add)
                {
                    CNodeContainer container = (CNodeContainer)tn.Tag;
                    Form_TabRule fmTabRule = (Form_TabRule)container.m_Form;

                    aRules[i] = new CarbonIntWatches.CWatchRule();
                    // Each rule form writes its own settings into the new CWatchRule.
                    fmTabRule.FillContainerFromForm(ref aRules[i]);
                    i++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the target array from the target list, and for each target also builds its
        /// file, FTP and server deliveries, its three notifier lists and its filters from the
        /// branches under that target node. When the list holds only the Add node, the method
        /// returns without assigning aTargets, so the caller's array stays as it was.
        /// </summary>
        public void FillFromTargetPage(ref CarbonIntWatches.COneTargetContainer[] aTargets)
        {
            if (m_target_data.m_TargetLeaf.m_node_Root.Nodes.Count <= 1)
            {
                return;
            }
            Int32 iNumOfTargets = 0;
            CNodeContainer nTemp = new CNodeContainer(null);
            foreach (TreeNode tn in m_target_data.m_TargetLeaf.m_node_Root.Nodes)
            {
                // Target item nodes are picked by their Tag not being exactly CNodeContainer; the
                // cast to CTargetNodeContainer further down depends on those nodes carrying target
                // containers.
                if (tn.Tag.GetType() != nTemp.GetType()
                    && tn != m_target_data.m_TargetLeaf.m_node_New
                    && tn != m_target_data.m_TargetLeaf.m_node_Add)
                {
                    iNumOfTargets++;
                }
            }
            aTargets = new CarbonIntWatches.COneTargetContainer[iNumOfTargets];
            Int32 i = 0;
            foreach (TreeNode tnTargetContainer in m_target_data.m_TargetLeaf.m_node_Root.Nodes)
            {
                if (tnTargetContainer.Tag.GetType() != nTemp.GetType()
                    && tnTargetContainer != m_target_data.m_TargetLeaf.m_node_New
                    && tnTargetContainer != m_target_data.m_TargetLeaf.m_node_Add)
                {
                    CNodeContainer container = (CNodeContainer)tnTargetContainer.Tag;
                    Form_TabTarget fmTabTarget = (Form_TabTarget)container.m_Form;
                    // The target form creates the target container itself, and the deliveries,
                    // notifiers and filters are then attached to it.
                    fmTabTarget.MakeContainerFromForm(out aTargets[i]);

                    //-load target deliverables
                    CTargetNodeContainer t_container = (CTargetNodeContainer)tnTargetContainer.Tag;

                    //file deliverratables
                    Int32 l = 0;
                    // Every delivery list ends with its Add node, so Count - 1 is the number of
                    // delivery items. For example, two file deliveries plus Add gives Count 3 and
                    // a two-element array.
                    if (t_container.m_delivery_data.m_DeliverFile.m_node_Root.Nodes.Count > 1)
                    {
                        aTargets[i].m_FileDelivery
                            = new CarbonIntWatches.CFileDelivery[t_container.m_delivery_data.m_DeliverFile.m_node_Root.Nodes.Count - 1];
                        foreach (TreeNode tn in t_container.m_delivery_data.m_DeliverFile.m_node_Root.Nodes)
                        {
                            // Only the Add node is skipped here; every other child's Tag is read
                            // as a CNodeContainer holding a delivery form.
                            if (t_container.m_delivery_data.m_DeliverFile.m_node_Add != tn)
                            {
                                aTargets[i].m_FileDelivery[l] = new CarbonIntWatches.CFileDelivery();
                                CNodeContainer cntn = (CNodeContainer)tn.Tag;
                                Form_TabDeliverFile tabdf = (Form_TabDeliverFile)cntn.m_Form;
                                tabdf.FillContainerFromForm(ref aTargets[i].m_FileDelivery[l]);
                                l++;
                            }
                        }
                    }

                    //ftp deliverratables
                    l = 0;
                    // Same layout as the file list: children before the final Add node are FTP
                    // delivery items.
                    if (t_container.m_delivery_data.m_DeliverFTP.m_node_Root.Nodes.Count > 1)
                    {
                        aTargets[i].m_FTPDelivery
                            = new CarbonIntWatches.CLegacyFTPDelivery[t_container.m_delivery_data.m_DeliverFTP.m_node_Root.Nodes.Count - 1];
                        foreach (TreeNode tn in t_container.m_delivery_data.m_DeliverFTP.m_node_Root.Nodes)
                        {
                            if (t_container.m_delivery_data.m_DeliverFTP.m_node_Add != tn)
                            {
                                aTargets[i].m_FTPDelivery[l] = new CarbonIntWatches.CLegacyFTPDelivery();
                                CNodeContainer cntn = (CNodeContainer)tn.Tag;
                                Form_TabDeliverFTP tabdFTP = (Form_TabDeliverFTP)cntn.m_Form;
                                tabdFTP.FillContainerFromForm(ref aTargets[i].m_FTPDelivery[l]);
                                l++;
                            }
                        }
                    }

                    //server deliverratables
                    l = 0;
                    // Server deliveries from all per-server lists go into one flat array, so the
                    // total is summed first. For example, with two servers whose lists hold 3 and
                    // 1 nodes, the total is (3-1) + 0 = 2.
                    Int32 iNumOfServerDeliveries = 0;
                    for (Int32 k = 0; k < t_container.m_delivery_data.m_DeliverServer.Length; k++)
                    {
                        if (t_container.m_delivery_data.m_DeliverServer[k].m_node_Root.Nodes.Count > 1)
                        {
                            iNumOfServerDeliveries += t_container.m_delivery_data.m_DeliverServer[k].m_node_Root.Nodes.Count - 1;
                        }
                    }
                    // With no server deliveries, m_ServerDelivery is not assigned at all.
                    if (iNumOfServerDeliveries > 0)
                    {
                        aTargets[i].m_ServerDelivery = new CarbonIntWatches.CServerDelivery[iNumOfServerDeliveries];
                    }
                    // l runs on across all servers, so items are stored in server order and then
                    // in tree order within each server.
                    for (Int32 k = 0; k < t_container.m_delivery_data.m_DeliverServer.Length; k++)
                    {
                        if (t_container.m_delivery_data.m_DeliverServer[k].m_node_Root.Nodes.Count > 1)
                        {
                            foreach (TreeNode tn in t_container.m_delivery_data.m_DeliverServer[k].m_node_Root.Nodes)
                            {
                                if (t_container.m_delivery_data.m_DeliverServer[k].m_node_Add != tn)
                                {
                                    aTargets[i].m_ServerDelivery[l] = new CarbonIntWatches.CServerDelivery();
                                    CNodeContainer cntn = (CNodeContainer)tn.Tag;
                                    Form_TabDeliverServer tabds = (Form_TabDeliverServer)cntn.m_Form;
                                    tabds.FillContainerFromForm(ref aTargets[i].m_ServerDelivery[l]);
                                    l++;
                                }
                            }
                        }
                    }


                    //-load target notifiers
                    FillFromNotifyPage(ref aTargets[i].m_StartNotifiers, t_container.m_notify_data[0]);
                    // The indexes 0, 1 and 2 match the start, completion and error groups that
                    // AddNotifierNodes created.
                    FillFromNotifyPage( ref aTargets[i].m_CompletedNotifiers, t_container.m_notify_data[1]);
                    FillFromNotifyPage(ref aTargets[i].m_ErrorNotifiers, t_container.m_notify_data[2]);

                    //-load filters
                    FillFromFilterPage(ref aTargets[i].m_TargetFilters, t_container.m_filter_data);

                    // i moves on only for target nodes, which keeps the array dense in the same
                    // order as the count pass.
                    i++;
                }
            }
        }

        /// <summary>
        /// Checks before saving that the watch has at least one real target and that each target's
        /// preset is still attached. On any failure it selects the node at fault, shows an error
        /// box and returns false.
        /// </summary>
        private Boolean CheckWatchTarget()
        {
            // One child or fewer means only the Add node is present.
            if (m_target_data.m_TargetLeaf.m_node_Root.Nodes.Count <= 1)
            {
                this.treeWatchDlg.SelectedNode = m_target_data.m_TargetLeaf.m_node_Add;

                MessageBox.Show("Please add at least one target before saving the watch", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            else if (m_target_data.m_TargetLeaf.m_node_Root.Nodes.Count == 2)
            {
                // Two children where the first is the New node means the only target is the
                // unfinished New one plus the Add node.
                if (m_target_data.m_TargetLeaf.m_node_Root.Nodes[0] == m_target_data.m_TargetLeaf.m_node_New)
                {
                    this.treeWatchDlg.SelectedNode = m_target_data.m_TargetLeaf.m_node_New;

                    MessageBox.Show("Please add at least one target before saving the watch", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }
            }

            // Stops before the last child, which is the Add node, and skips the New node, because
            // only real targets hold a Form_TabTarget in a CTargetNodeContainer.
            for (int i = 0; i < m_target_data.m_TargetLeaf.m_node_Root.Nodes.Count - 1; i++)
            {
                if (m_target_data.m_TargetLeaf.m_node_Root.Nodes[i] != m_target_data.m_TargetLeaf.m_node_New)
                {
                    Form_TabTarget f = (Form_TabTarget)((CTargetNodeContainer)m_target_data.m_TargetLeaf.m_node_Root.Nodes[i].Tag).m_Form;
                    if (!f.isPresetAttached())
                    {
                        treeWatchDlg.SelectedNode = m_target_data.m_TargetLeaf.m_node_Root.Nodes[i];

                        MessageBox.Show("One of the preset is not valid anymore or has been removed from the preset list", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps the tab control in step with the tree selection and turns a click on an Add node
        /// into editing a New item.
        /// </summary>
        private void treeWatchDlg_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeWatchDlg.SelectedNode == null)
            {
                return;
            }

            TreeNode tn = treeWatchDlg.SelectedNode;
            CNodeContainer nTemp = new CNodeContainer(null);
            CTargetNodeContainer tTemp = new CTargetNodeContainer(null);
            // Only nodes tagged exactly CNodeContainer or CTargetNodeContainer are handled, and
            // both are read as CNodeContainer.
            if ((tn.Tag.GetType() == nTemp.GetType() || tn.Tag.GetType() == tTemp.GetType()))
            {
                CNodeContainer container = (CNodeContainer)tn.Tag;
                if (container.m_NodeType == cs_wfapp.E_NODE_TYPE.NT_ADDBUTTON)
                {
                    // The New node is inserted just before the Add node, which stays the last
                    // child, and only if it is not there yet. Its form is cleared so that a
                    // previous unsaved edit does not show again.
                    if (!tn.Parent.Nodes.Contains(container.m_NewTreeNode))
                    {
                        tn.Parent.Nodes.Insert(tn.Parent.Nodes.Count - 1, container.m_NewTreeNode);
                        CNodeContainer newContainer = (CNodeContainer)container.m_NewTreeNode.Tag;
                        ((Form_TabFormBaseClass)newContainer.m_Form).ClearForm();
                    }
                    // Selecting the New node raises AfterSelect again for that node, and that call
                    // shows its tab; this call returns so it does not select the Add node's own
                    // tab.
                    treeWatchDlg.SelectedNode = container.m_NewTreeNode;
                    return;
                }
            }

            if (tn.Tag != null)
            {
                if (tn.Tag.GetType() == nTemp.GetType() || tn.Tag.GetType() == tTemp.GetType())
                {
                    if (((CNodeContainer)tn.Tag).m_TabPage != null)
                    {
                        // Nodes without a tab page leave the current tab as it is.
                        tabWatchTarget.SelectTab(((CNodeContainer)tn.Tag).m_TabPage);
                    }
                    treeWatchDlg.Focus();
                }
            }
        }

        /// <summary>
        /// Runs before the selection moves away from the current node and decides what happens to
        /// its pending edits. Setting e.Cancel keeps the user on the current node.
        /// </summary>
        private void treeWatchDlg_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode tn = treeWatchDlg.SelectedNode;
            TreeNode to = e.Node;

            if (tn == null || to == null)
            {
                return;
            }

            TreeNodeCollection tnFiltersRoot = m_target_data.m_TargetLeaf.m_node_Root.Nodes;
            CNodeContainer nTemp = new CNodeContainer(null);
            CTargetNodeContainer tTemp = new CTargetNodeContainer(null);
            // The test looks at the node being left (tn), not the node being entered.
            if (tn.Tag.GetType() == nTemp.GetType() || tn.Tag.GetType() == tTemp.GetType())
            {
                CNodeContainer container = (CNodeContainer)tn.Tag;
                // Leaving a New item: if it changed and the commit fails with a message, the user
                // picks between discarding it and staying on it.
                if (container.m_NodeType == cs_wfapp.E_NODE_TYPE.NT_NEWITEM)
                {
                    Form_TabFormBaseClass form = (Form_TabFormBaseClass)container.m_Form;
                    if (form.IsChanged() && !form.CommitChange(sender,e))
                    {
                        DialogResult result;
                        if (form.strErrMsg != null)
                        {
                            // OK is the default here, so pressing Enter discards the unfinished
                            // New item.
                            result = MessageBox.Show(form.strErrMsg+"\r\nYour settings are incomplete, do you want to delete the screen you were working on and move to the new screen?", "",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            switch (result)
                            {
                                case DialogResult.OK:
                                    {
                                        // The selection is cleared before RemoveWatchNode, and
                                        // b_init is set on the form after removal.
                                        treeWatchDlg.SelectedNode = null;
                                        RemoveWatchNode(tn);
                                        form.b_init = true;
                                        break;
                                    }
                                // Cancel clears the stored error text, stops the move and puts
                                // focus back on the form so the user can finish the entry.
                                case DialogResult.Cancel:
                                    form.strErrMsg = null;
                                    e.Cancel = true;
                                    form.Focus();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A New item that is unchanged, or whose commit succeeded, has its New
                        // node removed; the Add node brings a New node back when needed.
                        treeWatchDlg.SelectedNode = null;
                        RemoveWatchNode(tn);
                    }
                }
                else
                {
                    CNodeContainer from_container = (CNodeContainer)tn.Tag;
                    // Leaving an existing item page: only a changed page is committed, and a
                    // commit failure with a message leads to the same question as for a New item.
                    if (from_container.m_Form != null && from_container.m_Form.IsItemPage())
                    {
                        // container and from_container are the same Tag object, so this is the
                        // form of the page being left.
                        Form_TabFormBaseClass form = (Form_TabFormBaseClass)container.m_Form;
                        if (form.IsChanged())
                        {

                            DialogResult result;
                            if (!form.CommitChange(sender,e))
                            {
                                if (form.strErrMsg != null)
                                {
                                    // Unlike the New item case, Cancel is the default here, so
                                    // pressing Enter keeps the existing item rather than deleting
                                    // it.
                                    result = MessageBox.Show(form.strErrMsg+"\r\nYour settings are incomplete, do you want to delete the screen you were working on and move to the new screen?", "",
                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                    switch (result)
                                    {
                                        case DialogResult.OK:
                                            {
                                                treeWatchDlg.SelectedNode = null;
                                                RemoveWatchNode(tn);
                                                form.b_init = true;
                                                break;
                                            }
                                        case DialogResult.Cancel:
                                            form.strErrMsg = null;
                                            e.Cancel = true;
                                            form.Focus();
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Enables Delete, Clone and Edit Preset only when the selected node's form is an item
        /// page, so list roots, New and Add nodes cannot be deleted or cloned from the menu.
        /// </summary>
        private void contextTreeView_Opening(object sender, CancelEventArgs e)
        {
            if (treeWatchDlg.SelectedNode == null)
            {
                deleteToolStripMenuItem.Enabled = false;
                cloneToolStripMenuItem.Enabled = false;
                editPresetToolStripMenuItem.Enabled = false;
                return;
            }

            CNodeContainer container;
            // A Tag that cannot be cast to CNodeContainer lands in the catch, which disables all
            // three items.
            try
            {
                container = (CNodeContainer)treeWatchDlg.SelectedNode.Tag;
            }
            catch
            {
                deleteToolStripMenuItem.Enabled = false;
                cloneToolStripMenuItem.Enabled = false;
                editPresetToolStripMenuItem.Enabled = false;
                return;
            }

            if (container.m_Form != null && container.m_Form.IsItemPage())
            {
                deleteToolStripMenuItem.Enabled = true;
                cloneToolStripMenuItem.Enabled = true;
                editPresetToolStripMenuItem.Enabled = true;
            }
            else
            {
                deleteToolStripMenuItem.Enabled = false;
                cloneToolStripMenuItem.Enabled = false;
                editPresetToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the selected target by reading its form into a new target container and adding
        /// that container as a new target node.
        /// </summary>
        private void cloneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeWatchDlg.SelectedNode == null)
            {
                return;
            }

            TreeNode tn = treeWatchDlg.SelectedNode;
            CNodeContainer nc = (CNodeContainer)treeWatchDlg.SelectedNode.Tag;


            CTargetNodeContainer nTemp = new CTargetNodeContainer(null);
            // Cloning is allowed only for target nodes, and only while no New target node is in
            // the list.
            if (tn.Tag.GetType() == nTemp.GetType() && (!tn.Parent.Nodes.Contains(m_target_data.m_TargetLeaf.m_node_New)))
            {
                CTargetNodeContainer cntnTarget = (CTargetNodeContainer)nc;
                Form_TabTarget tt = (Form_TabTarget)nc.m_Form;
                CarbonIntWatches.COneTargetContainer ot;
                tt.MakeContainerFromForm(out ot);
                // Passing null as the form follows the AOU_ pattern in this file, where a null
                // form means a new item node is created, and true keeps it silent.
                AOU_WatchTarget(null, m_target_data.m_TargetLeaf, ot, true);
            }
        }

        /// <summary>
        /// Reads one email notifier form into a new CNotifyEmail and hands it back through
        /// notifiers, replacing whatever the caller passed in.
        /// </summary>
        private void FillFromEmailNotifyPage(ref CarbonIntWatches.CNotifyEmail notifiers, cs_wfapp.AddEditWatch.CNodeContainer SelectedNodeContainer)
        {
            Form_TabNotifyEmail etf = (Form_TabNotifyEmail)SelectedNodeContainer.m_Form;
            notifiers = new CarbonIntWatches.CNotifyEmail();
            etf.FillContainerFromForm(ref notifiers);
        }

        /// <summary>
        /// Deletes the selected item node using the same rules as the context menu: the Tag must
        /// cast to CNodeContainer and its form must be an item page, otherwise the call does
        /// nothing.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeWatchDlg.SelectedNode == null)
            {
                return;
            }

            CNodeContainer container;
            try
            {
                container = (CNodeContainer)treeWatchDlg.SelectedNode.Tag;
            }
            catch
            {
                return;
            }

            if (container.m_Form == null || !container.m_Form.IsItemPage())
            {
                return;
            }

            // The selection moves to the item's list root before removal, and that move runs
            // treeWatchDlg_BeforeSelect for the item being deleted.
            CWatchLeaf leaf = ((Form_TabFormBaseClass)container.m_Form).GetLeaf();
            TreeNode tn = treeWatchDlg.SelectedNode;
            if (leaf!=null && leaf.m_node_Root!=null)
            {
                treeWatchDlg.SelectedNode = leaf.m_node_Root;
            }
            RemoveWatchNode(tn);
        }
        /// <summary>
        /// Returns the tree node that a saved item should use. If the form being saved is the
        /// leaf's New form, the New node itself becomes the item and CloneNewLeaf is called on the
        /// leaf. Otherwise, including a null form, a new node is inserted just before the last
        /// child so the Add node stays at the end.
        /// </summary>
        private TreeNode AddUpdateAssignProperLeaf(Form myform, CWatchLeaf theLeaf)
        {
            TreeNode tn = theLeaf.m_node_New;
            if(myform != theLeaf.m_NewForm)
            {
                tn = new TreeNode();
                theLeaf.m_node_Root.Nodes.Insert(theLeaf.m_node_Root.Nodes.Count-1, tn);
            }
            else
            {
                CloneNewLeaf(theLeaf);
            }
            return tn;
        }
        /// <summary>
        /// Renames the first child of the leaf whose container holds myform. Every child's Tag is
        /// cast to CNodeContainer, and nothing changes if no child matches.
        /// </summary>
        private void UpdateLeafString(Form_TabFormBaseClass myform, CWatchLeaf myleaf,string mystring)
        {
            foreach(TreeNode tn in myleaf.m_node_Root.Nodes)
            {
                CNodeContainer cntn = (CNodeContainer)tn.Tag;
                if(cntn.m_Form == myform)
                {
                    tn.Text = mystring;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds or updates one folder retrieval. A null form or the leaf's New form creates a new
        /// tab page and node from cContainer; any other form means an existing item, which is only
        /// renamed. Both cases then add the entry to the folder list view and to the retrieval
        /// root's list view, paired with the tab page.
        /// </summary>
        public void AOU_RetrievalFolder(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CFileRetrieval cContainer,bool bIsSilent)
        {
            // For an update, tp stays the existing form's page; the create branch replaces it with
            // the new form's page.
            TabPage tp = myform!=null?myform.GetTabPage():null;
            if(myform == myleaf.m_NewForm || myform==null)
            {
                Form_TabRetrieveFile trf = new Form_TabRetrieveFile(myleaf,false, m_strServer,this);
                trf.InitFormFromContainer(cContainer);
                tabWatchTarget.Controls.Add(trf.GetTabPage());
                // The node is placed in m_retrieval_data.m_RetrieveFile, while the green colour
                // below is applied to myleaf and its parent.
                TreeNode tn = AddUpdateAssignProperLeaf(myform, m_retrieval_data.m_RetrieveFile);
                tn.Text = cContainer.strSourceFolder;
                // Green marks the item and its enclosing list nodes as having content.
                tn.ForeColor = Color.Green;
                // The Tag is what the tree handlers and the FillFrom methods later use to find
                // this form.
                tn.Tag = new CNodeContainer(trf, E_NODE_TYPE.NT_USR_RETRIEVE_FILE);

                myleaf.m_node_Root.ForeColor = Color.Green;
                myleaf.m_node_Root.Parent.ForeColor = Color.Green;
                if(!bIsSilent)tn.EnsureVisible();
                tp = trf.GetTabPage();
            }
            else
            {
                UpdateLeafString(myform, myleaf, cContainer.strSourceFolder);
            }
            // The list views are reached through the Tags of the list root nodes, whose forms must
            // be Form_TabNodeListview.
            CNodeContainer cntn = (CNodeContainer)m_retrieval_data.m_RetrieveFile.m_node_Root.Tag;
            Form_TabNodeListview tfl = (Form_TabNodeListview)cntn.m_Form;
            tfl.AddRetrieval(cContainer, tp);

            CNodeContainer cntn2 = (CNodeContainer)m_retrieval_data.m_nodeRetrieveRoot.Tag;
            Form_TabNodeListview tfl2 = (Form_TabNodeListview)cntn2.m_Form;
            tfl2.AddRetrieval(cContainer, tp);

            // Silent calls leave the visible tab alone; focus still moves to the Save button.
            if(!bIsSilent)SelectTab(tp);
            btnSaveWatch.Focus();
        }



        /// <summary>
        /// Same create-or-rename flow as AOU_RetrievalFolder for an FTP retrieval, with the node
        /// titled by server and remote folder, for example "host(/in)".
        /// </summary>
        public void AOU_RetrievalFTP(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CLegacyFTPRetrieval cContainer, bool bIsSilent)
        {
            TabPage tp = myform != null ? myform.GetTabPage() : null;
            if (myform == myleaf.m_NewForm || myform==null)
            {
                Form_TabRetrieveFTP tdf = new Form_TabRetrieveFTP(myleaf, false, this);
                tdf.InitFormFromContainer(cContainer);
                tabWatchTarget.Controls.Add(tdf.GetTabPage());
                // As with folder retrievals, the node goes under m_retrieval_data.m_RetrieveFTP
                // whatever myleaf is.
                TreeNode tn = AddUpdateAssignProperLeaf(myform, m_retrieval_data.m_RetrieveFTP);
                tn.Text = cContainer.strServer + "(" + cContainer.strRemoteFolder + ")";
                tn.ForeColor = Color.Green;
                tn.Tag = new CNodeContainer(tdf, E_NODE_TYPE.NT_USR_RETRIEVE_FTP_LEGACY);

                myleaf.m_node_Root.ForeColor = Color.Green;
                myleaf.m_node_Root.Parent.ForeColor = Color.Green;
                if(!bIsSilent)tn.EnsureVisible();
                tp = tdf.GetTabPage();
            }
            else
            {
                UpdateLeafString(myform, myleaf, cContainer.strServer + "(" + cContainer.strRemoteFolder + ")");
            }
            CNodeContainer cntn = (CNodeContainer)m_retrieval_data.m_RetrieveFTP.m_node_Root.Tag;
            Form_TabNodeListview tfl = (Form_TabNodeListview)cntn.m_Form;
            // Both the FTP list and the retrieval root list get the entry, linked to tp.
            tfl.AddLegacyFTPRetrieval(cContainer, tp);

            CNodeContainer cntn2 = (CNodeContainer)m_retrieval_data.m_nodeRetrieveRoot.Tag;
            Form_TabNodeListview tfl2 = (Form_TabNodeListview)cntn2.m_Form;
            tfl2.AddLegacyFTPRetrieval(cContainer, tp);


            if(!bIsSilent)SelectTab(tp);
            btnSaveWatch.Focus();
        }

        /// <summary>
        /// Same create-or-rename flow for a server retrieval, except that the node goes under
        /// myleaf itself and the list views are found on myleaf's root and that root's parent. The
        /// server entry and the server control page are handed to a newly built form.
        /// </summary>
        public void AOU_ServerRetrieval(Form_TabFormBaseClass myform, CWatchLeaf myleaf,CarbonServerConnect.SERVER_CLASS_ENTRY stEntry, CarbonIntWatches.CServerRetrieval cContainer, bool bIsSilent, ServerSubPageCtrl m_ServerControlPage_Retrieve)
        {
            TabPage tp = myform!=null?myform.GetTabPage():null;
            String new_title;
            //+build new title
            try
            {
                // The title is the first connection value, " / " and the current folder's asset
                // ID, for example "Main / 1234".
                new_title = cContainer.cServerConnect.aConnectionValues[0].strValue + " / ";
                new_title += cContainer.cServerConnect.aiCurrentFolder.stAssetID;
            }
            catch
            {
                // Any exception while building the title, such as an empty connection array or a
                // missing part, falls back to this fixed title.
                new_title = "Server Retrieve";
            }

            if (myform == myleaf.m_NewForm || myform==null)
            {
                Form_TabRetrieveServer tsf = new Form_TabRetrieveServer(myleaf, stEntry, this, m_ServerControlPage_Retrieve);
                tsf.InitFormFromContainer(cContainer);
                tabWatchTarget.Controls.Add(tsf.GetTabPage());
                // Placing the node in myleaf lets each server have its own list.
                TreeNode tn = AddUpdateAssignProperLeaf(myform, myleaf);
                tn.Text = new_title;
                tn.ForeColor = Color.Green;
                tn.Tag = new CNodeContainer(tsf, E_NODE_TYPE.NT_USR_RETRIEVE_SERVER);

                myleaf.m_node_Root.ForeColor = Color.Green;
                myleaf.m_node_Root.Parent.ForeColor = Color.Green;
                if(!bIsSilent)tn.EnsureVisible();
                tp = tsf.GetTabPage();
            }
            else
            {
                UpdateLeafString(myform, myleaf, new_title);
            }
            CNodeContainer cntn = (CNodeContainer)myleaf.m_node_Root.Tag;
            Form_TabNodeListview tfl = (Form_TabNodeListview)cntn.m_Form;
            tfl.AddServerRetrieval(cContainer, tp);

            // The parent of the leaf root is taken to be the retrieval root, whose Tag must also
            // hold a Form_TabNodeListview.
            CNodeContainer cntn2 = (CNodeContainer)myleaf.m_node_Root.Parent.Tag;
            Form_TabNodeListview tfl2 = (Form_TabNodeListview)cntn2.m_Form;
            tfl2.AddServerRetrieval(cContainer, tp);

            // In silent mode the tree is not scrolled and no tab is selected, which keeps bulk
            // loading from jumping through pages.
            if(!bIsSilent) SelectTab(tp);
            btnSaveWatch.Focus();
        }
    }
}
