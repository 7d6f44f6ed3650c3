/*
 * Moves a watch's settings between CarbonIntWatches data objects and this dialog's controls, tree
 * and tab pages. The Fill* methods load the watch fields, rules, retrievals, targets, notifiers
 * and filters, mostly by calling AOU_* methods that add one tree node per item. The FillFrom*
 * methods and FillContainerFromForm read the settings back by walking those nodes and asking each
 * node's tab form for its data. Each node's Tag holds a CNodeContainer that links the node to its
 * form and tab page, and the removal methods use these tags to keep the tree, the list pages and
 * the tab control in step. OnSaveWatch validates, commits and gathers the data before closing with
 * m_closedToSave set, while OnCancel closes with it cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace cs_wfapp
{
	public partial class AddEditWatch : System.Windows.Forms.Form, IAddRetrievalFolder, IAddRetrievalFTP, IAddRetrievalServer, IAddTarget, IListSelectTab, IAddDeliveryFolder, IAddDeliveryLegacyFTP, IAddDeliveryServer, IAddNotifyProcess, IAddNotifyWeb, IAddNotifyEmail, IAddFilter, IAddRule
	{
		/// <summary>
		/// Copies the watch's scalar settings into the Watch Folder controls. FillContainerFromForm
		/// reads the same controls back, except the incomplete-watch box, which is derived here and
		/// not stored.
		/// </summary>
		public void FillWatchPage(CarbonIntWatches.COneWatch oneWatch, bool bHasTargets)
		{
			edtWatchName.Text				= oneWatch.strWatchName;
			WatchFolder_Folder.Text			= oneWatch.strWatchFolder;
			WatchFolder_WatchSubChk.Checked	= oneWatch.bWatchSub;
			WatchFolder_DeleteSource.Checked= oneWatch.bDeleteSource;
			WatchFolder_DeleteLinkedFile.Checked = oneWatch.bDeleteLinkedSource;
			WatchFolder_PrefetchSource.Checked = oneWatch.bPrefetchSource;
			WatchFolder_AcceptFolders.Checked = oneWatch.bAllowsFolderAsAsset;
			WatchFolder_OneJobPerTarget.Checked = oneWatch.bOneJobPerTarget;
			WatchFolder_ExistsDrop.SelectedIndex = oneWatch.iOverWriteMode;
			WatchFolder_AppendSubCheck.Checked = oneWatch.bAppendSubFolder;
			WatchFolder_intPriority.Value	= (decimal)oneWatch.iPriority;
			// The incomplete-watch box is ticked exactly when the caller reports that the watch
			// has no targets.
			WatchFolder_AllowIncompleteWatch.Checked = (!bHasTargets);
			WatchFolder_LeadingClip.Text = oneWatch.strLeadingSource;
			WatchFolder_TrailingClip.Text = oneWatch.strTrailingSource;
			WatchFolder_EnableGrid.Checked = oneWatch.bAllowGridEncoding;
			WatchFolder_ExclusionTextBox.Text = oneWatch.strFileExclusionList;
			WatchFolder_InclusionTextBox.Text = oneWatch.strFileInclusionList;

			// Brings the segment count into the 1..31 range before it reaches the numeric control.
			// A value below 1 becomes 8 rather than 1, so 0 gives 8, 40 gives 31 and 16 stays 16.
			// The clamped value is also written back into oneWatch.
			if (oneWatch.iNrOfSegments < 1)
			{
				oneWatch.iNrOfSegments = 8;
			}

			if (oneWatch.iNrOfSegments > 31)
			{
				oneWatch.iNrOfSegments = 31;
			}

			WatchFolder_MaxGridSegments.Value = (decimal) oneWatch.iNrOfSegments;
		}

		/// <summary>
		/// Validation runs in a fixed order: targets first, then the watch tab, which may rewrite
		/// mapped-drive paths in the text boxes. Only after both pass is the selected page
		/// committed and the dialog's data gathered by FillContainerFromDialog.
		/// </summary>
		private void OnSaveWatch(Object sender, System.EventArgs e) 
		{
			if (!CheckWatchTarget())
			{
				return;
			}
					
			if (!CheckWatchTab())	// Check for Mapped drive
			{
				return;
			}
					
			// Assumes a node is selected and that its Tag is a CNodeContainer. Otherwise the cast
			// or the member access throws.
			TreeNode theNode = treeWatchDlg.SelectedNode;
			CNodeContainer nodeCont = (CNodeContainer) theNode.Tag;

			if (nodeCont.m_NodeType == E_NODE_TYPE.NT_NEWITEM)
			{
				Form_TabFormBaseClass frm = (Form_TabFormBaseClass) nodeCont.m_Form;

				// A failed commit blocks the save only when the page supplies an error message.
				// With a null message the watch is saved and the dialog closes anyway.
				if (!frm.CommitChange(sender, e))
				{
					if (frm.strErrMsg != null)
					{
						MessageBox.Show(frm.strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						// The message is cleared after it is shown, so a later failure with no new
						// message does not repeat it. The item-page branch below does not clear
						// it.
						frm.strErrMsg = null;
						return;
					}
				}

				FillContainerFromDialog();
				m_closedToSave = true;
				Close();
				return;
			}
			else if (nodeCont.m_Form != null)
			{
				if (nodeCont.m_Form.IsItemPage())
				{
					Form_TabFormBaseClass frm = (Form_TabFormBaseClass) nodeCont.m_Form;

					if (!frm.CommitChange(sender, e))
					{
						if (frm.strErrMsg != null)
						{
							MessageBox.Show(frm.strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}

					FillContainerFromDialog();
					m_closedToSave = true;
					Close();
					return;
				}
			}
			// Reached when the selected node is neither a new item nor an item page, including
			// nodes with no form. The data is gathered without committing any page.
			FillContainerFromDialog();
			m_closedToSave = true;
			Close();	
		}

		/// <summary>
		/// Before closing without saving, warns about each target page whose preset is no longer
		/// attached. It also selects that target's node, so the last such target stays selected in
		/// the tree.
		/// </summary>
		private void OnCancel(Object sender, System.EventArgs e) 
		{
			TreeNode theTemp = null;

			// The node at the last index is never checked. Among the rest, only m_node_New is
			// skipped, and every other node's Tag must be a CTargetNodeContainer whose form is a
			// Form_TabTarget.
			for(int i = 0; i < m_target_data.m_TargetLeaf.m_node_Root.Nodes.Count - 1; i++)
			{
				if (m_target_data.m_TargetLeaf.m_node_Root.Nodes[i] != m_target_data.m_TargetLeaf.m_node_New)
				{
					theTemp = m_target_data.m_TargetLeaf.m_node_Root.Nodes[i];
					CTargetNodeContainer nodeCont = (CTargetNodeContainer) theTemp.Tag;

					Form_TabTarget frm = (Form_TabTarget) nodeCont.m_Form;
					bool isPresentAttached = frm.isPresetAttached();
					if (isPresentAttached == false)
					{
						this.treeWatchDlg.SelectedNode = theTemp;
						MessageBox.Show("One of the preset is not valid anymore or has been removed from the preset list", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			// The flag tells the dialog's caller that the dialog closed without saving.
			this.m_closedToSave = false;
			Close();
		}

		/// <summary>
		/// Writes every Watch Folder control back into the watch, mirroring FillWatchPage. The
		/// priority and segment counts are truncated from the numeric controls' decimal values.
		/// </summary>
		private void FillContainerFromForm(ref CarbonIntWatches.COneWatch oneWatch)
		{
			oneWatch.strWatchName = edtWatchName.Text;
			oneWatch.strWatchFolder = WatchFolder_Folder.Text;
			oneWatch.bWatchSub = WatchFolder_WatchSubChk.Checked;
			oneWatch.bPrefetchSource = WatchFolder_PrefetchSource.Checked;
			oneWatch.bDeleteSource = WatchFolder_DeleteSource.Checked;
			oneWatch.bDeleteLinkedSource = WatchFolder_DeleteLinkedFile.Checked;
			oneWatch.iOverWriteMode = WatchFolder_ExistsDrop.SelectedIndex;
			oneWatch.bAppendSubFolder = WatchFolder_AppendSubCheck.Checked;
			oneWatch.iPriority = (int) WatchFolder_intPriority.Value;
			oneWatch.bAllowsFolderAsAsset = WatchFolder_AcceptFolders.Checked;
			oneWatch.bOneJobPerTarget = WatchFolder_OneJobPerTarget.Checked;
			oneWatch.strLeadingSource = WatchFolder_LeadingClip.Text;
			oneWatch.strTrailingSource = WatchFolder_TrailingClip.Text;
			oneWatch.strFileExclusionList = WatchFolder_ExclusionTextBox.Text;
			oneWatch.strFileInclusionList = WatchFolder_InclusionTextBox.Text;
			oneWatch.bAllowGridEncoding = WatchFolder_EnableGrid.Checked;
			oneWatch.iNrOfSegments = (int) WatchFolder_MaxGridSegments.Value;
		}

		/// <summary>
		/// The browse dialog opens at the folder already typed in. If the box is empty, it opens at
		/// the last location stored in the admin registry under LastWatchBrowse, or at an empty
		/// path if none is stored.
		/// </summary>
		private void OnBrowseWatchFolder(Object sender, System.EventArgs e)
		{
		
			// get last browse location from registry
			if ((WatchFolder_Folder.Text != null) && (WatchFolder_Folder.Text.Length > 0))
			{
				dlgBrowseWatchFolder.SelectedPath = WatchFolder_Folder.Text;
			}
			else
			{
				// ToString is called on the registry value, with an empty string passed as the
				// default when the value is absent.
				dlgBrowseWatchFolder.SelectedPath = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastWatchBrowse", "").ToString();
			}

			dlgBrowseWatchFolder.ShowNewFolderButton = true;
			DialogResult theResult;	
			theResult = dlgBrowseWatchFolder.ShowDialog();
			// The text box and the registry are updated only on OK, so cancelling leaves both
			// unchanged.
			if (theResult == DialogResult.OK)
			{
				// store current browse location in registry
				CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastWatchBrowse", dlgBrowseWatchFolder.SelectedPath);

				// use new browse folder
				WatchFolder_Folder.Text = dlgBrowseWatchFolder.SelectedPath; 
			}
		}

		// get to know if the user mapped a drive to set the watch folder if this is not the case
		// we return FALSE
		private bool CheckWatchTab()
		{
			// A CarbonIntWatches instance is created to provide the path checks.
			// ResolveIfMappedDrive may rewrite the path it receives by ref, and it returns false
			// to stop the save.
			CarbonIntWatches cw = new CarbonIntWatches();

			string checkText;

			// An empty watch folder is rejected first, before any path resolution. The dialog then
			// shows the watch folder tab, selects the first root node and focuses the box.
			if (WatchFolder_Folder.Text.Length == 0)		// Watch Folder
			{
				tabWatchTarget.SelectedTab = tabWatchFolder;
				treeWatchDlg.SelectedNode = treeWatchDlg.Nodes[0];
				WatchFolder_Folder.Focus();
				System.Windows.Forms.MessageBox.Show("No Watch Folder specified", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);	
				return false;
			}

			// The optional leading and trailing clip folders are resolved only when they are
			// filled in. The rewritten path is copied back into the box, so the saved watch holds
			// the resolved form.
			if (WatchFolder_LeadingClip.Text.Length > 0)		// Leading Clip Folder
			{
				checkText = WatchFolder_LeadingClip.Text;
				if (!cw.ResolveIfMappedDrive("Leading Clip", ref checkText))
				{
					return false;
				}
				else
				{
					// drive letter found and replaced
					WatchFolder_LeadingClip.Text = checkText;
				}
			}

			if (WatchFolder_TrailingClip.Text.Length > 0)		// Trailing Clip Folder
			{
				checkText = WatchFolder_TrailingClip.Text;
				if (!cw.ResolveIfMappedDrive("Trailing Clip", ref checkText))
				{
					return false;
				}
				else
				{
					// drive letter found and replaced
					WatchFolder_TrailingClip.Text = checkText;
				}
			}


			// The watch folder is resolved last, after both clip folders. A clip folder that fails
			// to resolve therefore stops the check before the watch folder is touched.
			if (WatchFolder_Folder.Text.Length > 0)			// Watch Folder
			{
				checkText = WatchFolder_Folder.Text;
				if (cw.ResolveIfMappedDrive("Watch Folder", ref checkText))
				{
					WatchFolder_Folder.Text = checkText;			// drive letter found and replaced
				}
				else
				{
					return false;
				}
			}

			// If the Watch folder is not accessible by the transcoding engine, ask the user whether to store it anyway

			if (!cw.CheckKernelAccess(m_strServer, WatchFolder_Folder.Text, false, "", "" ))
			{
				// Before asking, the dialog moves focus to the watch folder so the user can see
				// which path failed. Choosing OK keeps the folder and passes the check, while
				// Cancel fails it.
				this.tabWatchTarget.SelectedTab = this.tabWatchFolder;
				this.treeWatchDlg.SelectedNode = treeWatchDlg.Nodes[0];
				this.WatchFolder_Folder.Focus();
				DialogResult dr = System.Windows.Forms.MessageBox.Show("Folder not accessible for transcoding engine.\r\nPlease check Nexus service user credentials and access credentials for the selected folder.\r\n\r\nDo you want to store this watch folder anyway?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (dr == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		private void ColorTheTree(TreeNodeCollection startNodes)
		{
			if (startNodes == null)
			{
				startNodes = this.treeWatchDlg.Nodes;
			}

			foreach(TreeNode nextNode in startNodes)
			{
				ColorTheTree(nextNode.Nodes);
			}
		}

		/// <summary>
		/// Removes the node's tab page from the list page of every ancestor that has a list form.
		/// The walk goes up through the parents and stops at the first ancestor whose form is null,
		/// or whose Tag cannot be cast to CNodeContainer.
		/// </summary>
		private void RemoveNodeFromListPages(TreeNode thisnode)
		{
			CNodeContainer nodecont;

			// Get Watch node container
			try
			{
				// A Tag of another type ends the method through the catch, so such a node is
				// skipped silently.
				nodecont = (CNodeContainer) thisnode.Tag;
			}
			catch
			{
				return;
			}

			// Search the watch node upwards
			while (thisnode.Parent != null)
			{
				// thisnode is reused as the walk cursor. After the loop it no longer refers to the
				// node passed in.
				thisnode = thisnode.Parent;

				// Get parent node container
				CNodeContainer parentNodeCont;
				try
				{
					parentNodeCont = (CNodeContainer) thisnode.Tag;
				}
				catch
				{
					return;
				}

				// Only list pages are changed; ancestors with other kinds of forms are passed over
				// and the walk continues upward.
				Form_WithTab frm = parentNodeCont.m_Form;

				// return if no form, remove the item if list page
				if (frm == null)
				{
					return;
				}
				else
				{
					if (frm.IsListPage())
					{
						((Form_TabNodeListview) frm).RemoveItem(nodecont.m_TabPage);
					}
				}
			}
		}

		/// <summary>
		/// After the children, the node's own list entries are removed, then its form is taken out
		/// of the tab control, and finally the node itself is detached from the tree.
		/// </summary>
		private void RemoveWatchNode(TreeNode thisnode)
		{
			// Children are removed first, so their list entries and tab pages go before the
			// parent's do. The loop runs over a copy, as each call removes a child from
			// thisnode.Nodes.
			TreeNode[] children = new TreeNode[thisnode.Nodes.Count];
			thisnode.Nodes.CopyTo(children, 0);
			foreach(TreeNode node in children)
			{
				RemoveWatchNode(node);
			}

			RemoveNodeFromListPages(thisnode);

			CNodeContainer nodecont = (CNodeContainer) thisnode.Tag;

			if (nodecont != null)
			{
				if (nodecont.m_Form != null)
				{
					this.tabWatchTarget.Controls.Remove(nodecont.m_Form);
				}
			}

			// remove node from TreeView
			TreeNode parentnode;
			if (thisnode.Parent != null)
			{
				parentnode = thisnode.Parent;
				// The count is taken before this node is removed. With a parent holding only the
				// News node and this one, the count is 2, so the parent is reset to black because
				// only News will remain.
				if (parentnode.Nodes.Count <= 2)	// no node except News left then reset the color
				{
					parentnode.ForeColor = Color.Black;
				}
			}
			
			// Detaches the node last. Its parent is still reachable until now, which the list-page
			// walk and the colour reset both need.
			thisnode.Remove();	
		}

		/// <summary>
		/// Depth-first search for the node whose container owns thisTab, removing the first match
		/// found in each subtree it visits.
		/// </summary>
		private void RemoveWatchNode(TreeNode startnode, TabPage thisTab)
		{
			foreach(TreeNode node in startnode.Nodes)
			{
				CNodeContainer nodecont = (CNodeContainer) node.Tag;
				
				if (nodecont != null)
				{
					if (nodecont.m_TabPage == thisTab)
					{
						RemoveWatchNode(node);
						// Returns at once after removing the node, because the foreach over
						// startnode.Nodes cannot go on after that collection has changed.
						return;
					}
				}
				
				RemoveWatchNode(node, thisTab);
			}
		}

		/// <summary>
		/// Starts the tab-page search from each root node of the tree.
		/// </summary>
		public void RemoveWatchNode(TabPage thisTab)
		{
			foreach(TreeNode node in treeWatchDlg.Nodes)
			{
				RemoveWatchNode(node, thisTab);
			}
		}

		/// <summary>
		/// Adds one rule node per non-null rule under the rule leaf. A null array adds nothing.
		/// </summary>
		private void FillRulesPage(CarbonIntWatches.CWatchRule[] aWatchRules)
		{
			if (aWatchRules == null)
			{
				return;
			}

			for (int i = 0; i < aWatchRules.Length; i++)
			{
				if (aWatchRules[i] != null)
				{
					AOU_WatchRule(null, m_rule_data.m_RuleLeaf, aWatchRules[i], true);
				}
			}
		}

		/// <summary>
		/// Adds a node for each non-null retrieval of the three kinds, in the order folder, legacy
		/// FTP, then server. A null array is treated as empty.
		/// </summary>
		private void FillRetrievePage(CarbonIntWatches.CFileRetrieval[] aFileRetrievals, CarbonIntWatches.CLegacyFTPRetrieval[] aFTPRetrievals, CarbonIntWatches.CServerRetrieval[] aServerRetrievals)
		{
			// A null array has no entries of its kind.
			if (aFileRetrievals == null && aFTPRetrievals == null && aServerRetrievals == null)
			{
				return;
			}

			// LOCAL FOLDER RETRIEVAL ---
			for (int i = 0; aFileRetrievals != null && i < aFileRetrievals.Length; i++)
			{
				if (aFileRetrievals[i] != null)
				{
					AOU_RetrievalFolder(null, m_retrieval_data.m_RetrieveFile, aFileRetrievals[i], true);
				}
			}
			
			// LEGACY FTP RETRIEVAL ---
			for (int i = 0; aFTPRetrievals != null && i < aFTPRetrievals.Length; i++)
			{
				if (aFTPRetrievals[i] != null)
				{
					AOU_RetrievalFTP(null, m_retrieval_data.m_RetrieveFTP, aFTPRetrievals[i], true);
				}
			}

			// SERVER RETRIEVAL ---
			for (int i = 0; aServerRetrievals != null && i < aServerRetrievals.Length; i++)
			{
				if (aServerRetrievals[i] != null)
				{
					// The server list is read from the admin registry once for each server
					// retrieval, not once for the whole loop.
					CarbonServerConnect.SERVER_CLASS_ENTRY[] server_entry = CarbonServerConnect.GetServers(CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg());

					for (int j = 0; j < server_entry.Length; j++)
					{
						if (server_entry[j].stServerConnect.strServerGUID.Equals(aServerRetrievals[i].cServerConnect.strServerGUID, StringComparison.CurrentCultureIgnoreCase))
						{
							// The same index j selects both the registry entry and
							// m_RetrieveServer, so m_RetrieveServer[j] must belong to
							// server_entry[j]. A retrieval whose GUID matches no server is not
							// added, and the GUID comparison ignores case.
							AOU_ServerRetrieval(null, m_retrieval_data.m_RetrieveServer[j], server_entry[j], aServerRetrievals[i], true, null);
						}
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds all three retrieval arrays from the tree in two passes each. The first pass
		/// counts the matching nodes to size the array, and the second fills one new container per
		/// node through that node's form. The arrays are always replaced, even when they come back
		/// empty.
		/// </summary>
		private void FillFromRetrievalNodes(ref CarbonIntWatches.CFileRetrieval[] aFileRetrievals, ref CarbonIntWatches.CLegacyFTPRetrieval[] aFTPRetrievals, ref CarbonIntWatches.CServerRetrieval[] aServerRetrievals)
		{
			CNodeContainer nodeCont = new CNodeContainer(null);

			// Local Folder
			{
				aFileRetrievals = null;

				int count = 0;
				CarbonIntWatches.CFileRetrieval fileRetrievalType = new CarbonIntWatches.CFileRetrieval();

				for (int i = 0; i < m_retrieval_data.m_RetrieveFile.m_node_Root.Nodes.Count; i++)
				{
					TreeNode node = m_retrieval_data.m_RetrieveFile.m_node_Root.Nodes[i];
					// The probe nodeCont has the exact type CNodeContainer, and GetType equality
					// demands that exact type. A Tag of a derived type is therefore not counted.
					if (node.Tag.GetType() == nodeCont.GetType()) 
					{
						nodeCont = (CNodeContainer) node.Tag;
						if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_FILE)
						{
							count++;
						}
					}
				}

				// For example, a folder root holding an add node and two user folder nodes gives
				// count 2, so the array has two slots filled in tree order.
				aFileRetrievals = new CarbonIntWatches.CFileRetrieval[count] ;

				count = 0;
				for(int i = 0; i < m_retrieval_data.m_RetrieveFile.m_node_Root.Nodes.Count; i++)
				{
					TreeNode node = m_retrieval_data.m_RetrieveFile.m_node_Root.Nodes[i];
					if (node.Tag.GetType() == nodeCont.GetType()) 
					{
						nodeCont = (CNodeContainer) node.Tag;
						if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_FILE)
						{
							aFileRetrievals[count] = new CarbonIntWatches.CFileRetrieval();
							Form_TabRetrieveFile frm = (Form_TabRetrieveFile)(nodeCont.m_Form);
							frm.FillContainerFromForm(ref aFileRetrievals[count], false);
							count ++;
						}
					}
				}
			}
			// Legacy FTP 
			{
				aFTPRetrievals = null;

				int count = 0;
				CarbonIntWatches.CLegacyFTPRetrieval FTPRetrievalType = new CarbonIntWatches.CLegacyFTPRetrieval();

				for (int i = 0; i < m_retrieval_data.m_RetrieveFTP.m_node_Root.Nodes.Count; i++)
				{
					TreeNode node = m_retrieval_data.m_RetrieveFTP.m_node_Root.Nodes[i];
					if (node.Tag.GetType() == nodeCont.GetType()) 
					{
						nodeCont = (CNodeContainer) node.Tag;
						if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_FTP_LEGACY)
						{
							count++;
						}
					}
				}

				aFTPRetrievals = new CarbonIntWatches.CLegacyFTPRetrieval[count] ;

				count = 0;
				for(int i = 0; i < m_retrieval_data.m_RetrieveFTP.m_node_Root.Nodes.Count; i++)
				{
					TreeNode node = m_retrieval_data.m_RetrieveFTP.m_node_Root.Nodes[i];
					if (node.Tag.GetType() == nodeCont.GetType()) 
					{
						nodeCont = (CNodeContainer) node.Tag;
						if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_FTP_LEGACY)
						{
							aFTPRetrievals[count] = new CarbonIntWatches.CLegacyFTPRetrieval();
							Form_TabRetrieveFTP frm = (Form_TabRetrieveFTP)(nodeCont.m_Form);
							frm.FillContainerFromForm(ref aFTPRetrievals[count]);
							count ++;
						}
					}
				}
			}

			// Server
			{
				aServerRetrievals = null;

				int count = 0;
				CarbonIntWatches.CServerRetrieval ServerRetrievalType = new CarbonIntWatches.CServerRetrieval();
				// Server retrievals from all server leaves are merged into one array in server
				// order. Leaves with 2 and 1 entries give an array of 3.
				for(int i = 0; i < m_retrieval_data.m_RetrieveServer.Length; i++)
				{
					for(int j = 0; j < m_retrieval_data.m_RetrieveServer[i].m_node_Root.Nodes.Count; j++)
					{
						TreeNode node = m_retrieval_data.m_RetrieveServer[i].m_node_Root.Nodes[j];
						if (node.Tag.GetType() == nodeCont.GetType()) 
						{
							nodeCont = (CNodeContainer) node.Tag;
							if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_SERVER)
							{
								count++;
							}
						}
					}
				}

				// Sized from the first pass, so both passes must select the same nodes for the
				// fill to stay within bounds.
				aServerRetrievals = new CarbonIntWatches.CServerRetrieval[count] ;

				count = 0;
				for(int i = 0; i < m_retrieval_data.m_RetrieveServer.Length; i++)
				{
					for(int j = 0; j < m_retrieval_data.m_RetrieveServer[i].m_node_Root.Nodes.Count; j++)
					{
						TreeNode node = m_retrieval_data.m_RetrieveServer[i].m_node_Root.Nodes[j];
						if (node.Tag.GetType() == nodeCont.GetType()) 
						{
							nodeCont = (CNodeContainer) node.Tag;
							if (nodeCont.m_NodeType == E_NODE_TYPE.NT_USR_RETRIEVE_SERVER)
							{
								aServerRetrievals[count] = new CarbonIntWatches.CServerRetrieval();
								Form_TabRetrieveServer frm = (Form_TabRetrieveServer) (nodeCont.m_Form);
								frm.FillContainerFromForm(ref aServerRetrievals[count]);
								count ++;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Adds one target node per entry under the target leaf.
		/// </summary>
		public void FillTargetPage(CarbonIntWatches.COneTargetContainer[] aTargets)
		{
			if (aTargets == null)
			{
				return;
			}

			for (int i = 0; i < aTargets.Length; i++)
			{
				// A null entry ends the loop, so any targets after it are not added.
				if (aTargets[i] == null)
				{
					return;
				}
				AOU_WatchTarget(null, m_target_data.m_TargetLeaf, aTargets[i], true);
			}

		
		}

		/// <summary>
		/// Adds nodes for the process, web and e-mail notifiers into the given workset. Null arrays
		/// and null entries are skipped.
		/// </summary>
		public void FillNotifiersPage(CarbonIntWatches.CNotifiers aNotifiers, CNotifyWorkset notify_data, TreeNode tBaseNode)
		{
			if (aNotifiers == null)
			{
				return;
			}
			
			// Notify via Process
			if (aNotifiers.m_NotifyProcesses != null)
			{
				for(int i = 0; i < aNotifiers.m_NotifyProcesses.Length; i++)
				{
					if (aNotifiers.m_NotifyProcesses[i] != null)
					{
						AOU_NotifyProcess(null, notify_data.m_NotifyProcess, aNotifiers.m_NotifyProcesses[i], true);
					}
				}
			}

			// Notify via WEB
			if (aNotifiers.m_NotifyWeb != null)
			{
				for(int i = 0; i < aNotifiers.m_NotifyWeb.Length; i++)
				{
					if (aNotifiers.m_NotifyWeb[i] != null)
					{
						AOU_NotifyWeb(null, notify_data.m_NotifyWeb, aNotifiers.m_NotifyWeb[i], true);
					}
				}
			}
			
			// Notify via E-Mail
			if (aNotifiers.m_NotifyEmail != null)
			{
				for(int i = 0; i < aNotifiers.m_NotifyEmail.Length; i++)
				{
					if (aNotifiers.m_NotifyEmail[i] != null)
					{
						AOU_NotifyEmail(null, notify_data.m_NotifyEmail, aNotifiers.m_NotifyEmail[i], true);
					}
				}
			}
		}

		/// <summary>
		/// Always replaces aNotifiers with a new object. If the notify root has no child besides
		/// News, the arrays are left as the constructor sets them.
		/// </summary>
		private void FillFromNotifyPage(ref CarbonIntWatches.CNotifiers aNotifiers, CNotifyWorkset notify_data)
		{
			aNotifiers = new CarbonIntWatches.CNotifiers();

			if (notify_data.m_node_NotifyRoot.Nodes.Count <= 1) // News is always present
			{
				return;
			}

			// ---------------------
			// Notify via Process
			aNotifiers.m_NotifyProcesses = new CarbonIntWatches.CNotifyProcess[notify_data.m_NotifyProcess.m_node_Root.Nodes.Count - 1] ;
			// Each kind's array is sized as its root's child count minus one, because one child is
			// expected to be that kind's add node. A process root with the add node and two
			// processes gives 3 - 1 = 2 slots.
			int count = 0;
			foreach(TreeNode node in notify_data.m_NotifyProcess.m_node_Root.Nodes)
			{
				if (node != notify_data.m_NotifyProcess.m_node_Add)
				{
					CNodeContainer nodeCont = (CNodeContainer) node.Tag;
					Form_TabNotifyProcess frm = (Form_TabNotifyProcess) nodeCont.m_Form;

					aNotifiers.m_NotifyProcesses[count] = new CarbonIntWatches.CNotifyProcess();
					frm.FillContainerFromForm(ref aNotifiers.m_NotifyProcesses[count]);
					count++;
				}
			}

			// ---------------------
			// Notify via WEB
			aNotifiers.m_NotifyWeb = new CarbonIntWatches.CNotifyWeb[notify_data.m_NotifyWeb.m_node_Root.Nodes.Count - 1] ;
			count = 0;
			foreach(TreeNode node in notify_data.m_NotifyWeb.m_node_Root.Nodes)
			{
				if (node != notify_data.m_NotifyWeb.m_node_Add)
				{
					CNodeContainer nodeCont = (CNodeContainer) node.Tag;
					Form_TabNotifyWeb frm = (Form_TabNotifyWeb) nodeCont.m_Form;

					aNotifiers.m_NotifyWeb[count] = new CarbonIntWatches.CNotifyWeb();
					frm.FillContainerFromForm(ref aNotifiers.m_NotifyWeb[count]);
					count++;
				}
			}

			// ---------------------
			// Notify via E-Mal
			aNotifiers.m_NotifyEmail= new CarbonIntWatches.CNotifyEmail[notify_data.m_NotifyEmail.m_node_Root.Nodes.Count - 1] ;
			count = 0;
			foreach(TreeNode node in notify_data.m_NotifyEmail.m_node_Root.Nodes)
			{
				if (node != notify_data.m_NotifyEmail.m_node_Add)
				{
					CNodeContainer nodeCont = (CNodeContainer) node.Tag;
					Form_TabNotifyEmail frm = (Form_TabNotifyEmail) nodeCont.m_Form;

					aNotifiers.m_NotifyEmail[count] = new CarbonIntWatches.CNotifyEmail();
					frm.FillContainerFromForm(ref aNotifiers.m_NotifyEmail[count]);
					count++;
				}
			}

		}


		/// <summary>
		/// Adds a node for each non-null audio filter, then each non-null video filter, into the
		/// given workset.
		/// </summary>
		public void FillFilterPage(CarbonIntWatches.CFilterCollection aFilters, CFiltersWorkset filter_data)
		{
			if (aFilters == null)
			{
				return;
			}

			// AUDIO FILTERS ---
			if (aFilters.m_AudioFilters != null)
			{
				for (int i = 0; i < aFilters.m_AudioFilters.Length; i++)
				{
					if (aFilters.m_AudioFilters[i] != null)
					{
						// Each call is made with that kind's add node selected. After both loops,
						// the selection returns to the first root node.
						treeWatchDlg.SelectedNode = filter_data.m_AFilter.m_node_Add;
						AOU_WatchFilters(null, filter_data.m_AFilter, aFilters.m_AudioFilters[i], CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER, true);
					}
				}
			}

			// VIDEO FILTERS ---
			if (aFilters.m_VideoFilters != null)
			{
				for (int i = 0; i < aFilters.m_VideoFilters.Length; i++)
				{
					if (aFilters.m_VideoFilters[i] != null)
					{
						treeWatchDlg.SelectedNode = filter_data.m_VFilter.m_node_Add;
						AOU_WatchFilters(null, filter_data.m_VFilter, aFilters.m_VideoFilters[i], CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER, true);
					}
				}
			}

			treeWatchDlg.SelectedNode = treeWatchDlg.Nodes[0];
		}

		/// <summary>
		/// Always replaces aFilters. A kind's array is built only when its root has more than one
		/// child, and otherwise it is left as the constructor sets it.
		/// </summary>
		private void FillFromFilterPage(ref CarbonIntWatches.CFilterCollection aFilters, CFiltersWorkset filter_data)
		{
			aFilters = new CarbonIntWatches.CFilterCollection();

			// AUDIO FILTERS ------
			if (filter_data.m_AFilter.m_node_Root.Nodes.Count > 1)
			{
				int count = 0;
				CNodeContainer nodeCont = new CNodeContainer(null);
				foreach(TreeNode node in filter_data.m_AFilter.m_node_Root.Nodes)
				{
					// The counting pass skips the New and Add nodes and any Tag that is not
					// exactly CNodeContainer. For a root holding Add, New and two filters, count
					// is 2.
					if ((node.Tag.GetType() == nodeCont.GetType()) && (node != filter_data.m_AFilter.m_node_New) && (node != filter_data.m_AFilter.m_node_Add))
					{
						count++;
					}
				}

				aFilters.m_AudioFilters = new CarbonIntWatches.CSingleFilter[count];
				count = 0;
				foreach(TreeNode node in filter_data.m_AFilter.m_node_Root.Nodes)
				{
					// The filling pass excludes only the New and Add nodes, without the type test.
					// Every other child must hold a container whose form is a Form_TabFilters.
					if ((node != filter_data.m_AFilter.m_node_Add) && (node != filter_data.m_AFilter.m_node_New))
					{
						nodeCont = (CNodeContainer) node.Tag;
						Form_TabFilters frm = (Form_TabFilters) nodeCont.m_Form;
						aFilters.m_AudioFilters[count] = new CarbonIntWatches.CSingleFilter();
						frm.MakeContainerFromForm(out aFilters.m_AudioFilters[count]);
						count++;
					}
				}
			}

			// VIDEO FILTERS ------
			{
				if (filter_data.m_VFilter.m_node_Root.Nodes.Count > 1)
				{
					int count = 0;
					CNodeContainer nodeCont = new CNodeContainer(null);
					foreach(TreeNode node in filter_data.m_VFilter.m_node_Root.Nodes)
					{
						if ((node.Tag.GetType() == nodeCont.GetType()) && (node != filter_data.m_VFilter.m_node_New) && (node != filter_data.m_VFilter.m_node_Add))
						{
							count++;
						}
					}

					aFilters.m_VideoFilters = new CarbonIntWatches.CSingleFilter[count];
					count = 0;
					foreach(TreeNode node in filter_data.m_VFilter.m_node_Root.Nodes)
					{
						if ((node != filter_data.m_VFilter.m_node_Add) && (node != filter_data.m_VFilter.m_node_New))
						{
							nodeCont = (CNodeContainer) node.Tag;
							Form_TabFilters frm = (Form_TabFilters) nodeCont.m_Form;
							aFilters.m_VideoFilters[count] = new CarbonIntWatches.CSingleFilter();
							frm.MakeContainerFromForm(out aFilters.m_VideoFilters[count]);
							count++;
						}
					}
				}
			}
		}


		// Fill ListViews
		private void AddListForm(TreeNode node, E_NODE_TYPE eType, string strText)
		{
			// Creates a list form for the node and adds the form's ext_TabRetrieveList to the tab
			// control. It then tags the node with a container that links it to this form, so later
			// lookups and removal can find it.
			Form_TabNodeListview frmNodeForm = new Form_TabNodeListview(this, eType, strText);

			this.tabWatchTarget.Controls.Add(frmNodeForm.ext_TabRetrieveList);
			node.Tag = new CNodeContainer(frmNodeForm, eType);
		}
	}
}
