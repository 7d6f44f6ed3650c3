using System;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	public partial class AddEditWatch
	{
		public bool m_closedToSave = false;

		private string m_strServer;
		private CarbonManager m_baseManager;
		private bool m_UpdateEnabled;
		private System.Resources.ResourceManager m_resources;

		private CTargetWorkset m_target_data;
		private CRetrievalWorkset m_retrieval_data;
		private CRuleWorkset m_rule_data;
		private CNotifyWorkset[] m_source_notify_data;
		private CFiltersWorkset m_source_filter_data;

		private CarbonIntWatches.CCompleteWatch m_ResultWatch;

		/// <summary>
		/// Builds the page tree (watch, targets, retrievals, source notifiers and filters, rules)
		/// and fills it from the watch. A new watch comes without m_OneWatch and gets defaults.
		/// </summary>
		public AddEditWatch(CarbonManager baseManager, CarbonIntWatches.CCompleteWatch watch, string server, bool verifyUpdate)
		{
			InitializeComponent();

			m_baseManager = baseManager;
			m_strServer = server;
			m_UpdateEnabled = verifyUpdate;
			m_resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditWatch));

			AddEditWatch thisForm = this;
			AddEditWatch_TargetTab.Init(ref thisForm);

			if (watch.m_OneWatch == null)
			{
				watch.m_OneWatch = new CarbonIntWatches.COneWatch();
				watch.m_OneWatch.iPriority = 5;
				watch.m_OneWatch.iNrOfSegments = 8;
				watch.m_OneWatch.strFileInclusionList = "*";
				watch.m_OneWatch.strFileExclusionList = "";
			}

			TreeNode watchNode = new TreeNode("Watch Folder");
			watchNode.Tag = new CNodeContainer(tabWatchFolder);
			treeWatchDlg.Nodes.Add(watchNode);

			// TARGETS ---
			m_target_data = new CTargetWorkset();
			AddLeafWithForm(treeWatchDlg.Nodes, m_target_data.m_TargetLeaf, "Targets", E_NODE_TYPE.NT_LIST_TARGETS, m_resources.GetString("HELPTEXT_TARGETS"),
				new Form_TabTarget(m_target_data.m_TargetLeaf, this, m_baseManager.m_TargetPresets, tabRetrieve_tabDst_PresetList, m_strServer, m_UpdateEnabled, m_baseManager), "New Target");

			// RETRIEVALS ---
			m_retrieval_data = new CRetrievalWorkset();
			m_retrieval_data.m_nodeRetrieveRoot = new TreeNode("Retrievals");
			AddListForm(m_retrieval_data.m_nodeRetrieveRoot, E_NODE_TYPE.NT_LIST_RETRIEVALS, m_resources.GetString("HELPTEXT_RETRIEVAL"));
			treeWatchDlg.Nodes.Add(m_retrieval_data.m_nodeRetrieveRoot);

			TreeNodeCollection retrieveNodes = m_retrieval_data.m_nodeRetrieveRoot.Nodes;
			AddLeafWithForm(retrieveNodes, m_retrieval_data.m_RetrieveFile, "File Retrievals", E_NODE_TYPE.NT_LIST_RETRIEVALS, m_resources.GetString("HELPTEXT_RETRIEVAL"),
				new Form_TabRetrieveFile(m_retrieval_data.m_RetrieveFile, false, m_strServer, this), "New File Retrieval");
			AddLeafWithForm(retrieveNodes, m_retrieval_data.m_RetrieveFTP, "FTP Retrievals", E_NODE_TYPE.NT_LIST_RETRIEVALS, m_resources.GetString("HELPTEXT_RETRIEVAL"),
				new Form_TabRetrieveFTP(m_retrieval_data.m_RetrieveFTP, false, this), "New FTP Retrieval");

			// One leaf per configured server, in the order FillRetrievePage matches them by index.
			CarbonServerConnect.SERVER_CLASS_ENTRY[] servers = CarbonServerConnect.GetServers(CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg());
			m_retrieval_data.m_RetrieveServer = new CWatchLeaf[servers.Length];
			for (int i = 0; i < servers.Length; i++)
			{
				string strName = servers[i].stServerConnect.strServerName;
				m_retrieval_data.m_RetrieveServer[i] = new CWatchLeaf();
				AddLeafWithForm(retrieveNodes, m_retrieval_data.m_RetrieveServer[i], strName + " Retrievals", E_NODE_TYPE.NT_LIST_RETRIEVALS, m_resources.GetString("HELPTEXT_RETRIEVAL"),
					new Form_TabRetrieveServer(m_retrieval_data.m_RetrieveServer[i], servers[i], this, null), "New " + strName + " Retrieval");
			}

			// SOURCE NOTIFIERS AND FILTERS ---
			TreeNode tnNotify = new TreeNode("Source Notifiers");
			AddListForm(tnNotify, E_NODE_TYPE.NT_LIST_NOTIFIERS, m_resources.GetString("HELPTEXT_SOURCENOTIFIER"));
			treeWatchDlg.Nodes.Add(tnNotify);
			m_source_notify_data = new CNotifyWorkset[] { new CNotifyWorkset(), new CNotifyWorkset(), new CNotifyWorkset() };
			CreateNotifyNodes(tnNotify, "On Start", m_source_notify_data[0], m_resources.GetString("HELPTEXT_SOURCENOTIFIER"));
			CreateNotifyNodes(tnNotify, "On Completion", m_source_notify_data[1], m_resources.GetString("HELPTEXT_SOURCENOTIFIER"));
			CreateNotifyNodes(tnNotify, "On Error", m_source_notify_data[2], m_resources.GetString("HELPTEXT_SOURCENOTIFIER"));

			TreeNode tnFilter = new TreeNode("Source Filters");
			AddListForm(tnFilter, E_NODE_TYPE.NT_LIST_FILTERS, m_resources.GetString("HELPTEXT_SOURCEFILTER"));
			treeWatchDlg.Nodes.Add(tnFilter);
			m_source_filter_data = new CFiltersWorkset();
			CreateFilterNodes(tnFilter, "Video", m_source_filter_data, m_resources.GetString("HELPTEXT_SOURCEFILTER"));
			CreateFilterNodes(tnFilter, "Audio", m_source_filter_data, m_resources.GetString("HELPTEXT_SOURCEFILTER"));

			// RULES ---
			m_rule_data = new CRuleWorkset();
			AddLeafWithForm(treeWatchDlg.Nodes, m_rule_data.m_RuleLeaf, "Rules", E_NODE_TYPE.NT_LIST_RULES, m_resources.GetString("HELPTEXT_RULES"),
				new Form_TabRule(m_rule_data.m_RuleLeaf, this), "New Rule");

			// FILL FROM THE WATCH ---
			FillWatchPage(watch.m_OneWatch, (watch.m_Targets != null && watch.m_Targets.Length > 0));
			FillTargetPage(watch.m_Targets);
			FillRetrievePage(watch.m_FileRetrievals, watch.m_FTPRetrievals, watch.m_ServerRetrievals);
			FillRulesPage(watch.m_WatchRules);
			FillNotifiersPage(watch.m_StartSourceNotifiers, m_source_notify_data[0], m_source_notify_data[0].m_node_NotifyRoot);
			FillNotifiersPage(watch.m_CompletedSourceNotifiers, m_source_notify_data[1], m_source_notify_data[1].m_node_NotifyRoot);
			FillNotifiersPage(watch.m_ErrorSourceNotifiers, m_source_notify_data[2], m_source_notify_data[2].m_node_NotifyRoot);
			FillFilterPage(watch.m_SourceFilters, m_source_filter_data);

			ExpandLeaves(m_target_data.m_TargetLeaf.m_node_Add);
			treeWatchDlg.SelectedNode = watchNode;
			tabWatchTarget.SelectedTab = tabWatchFolder;
		}

		public CarbonIntWatches.CCompleteWatch GetResultWatch()
		{
			return m_ResultWatch;
		}

		/// <summary>
		/// Reads every page of the tree into a new watch: the watch page, the retrievals, the
		/// targets with their deliveries, notifiers and filters, the rules and the source pages.
		/// </summary>
		private void FillContainerFromDialog()
		{
			CarbonIntWatches.CCompleteWatch watch = new CarbonIntWatches.CCompleteWatch();
			watch.m_OneWatch = new CarbonIntWatches.COneWatch();

			FillContainerFromForm(ref watch.m_OneWatch);
			FillFromRetrievalNodes(ref watch.m_FileRetrievals, ref watch.m_FTPRetrievals, ref watch.m_ServerRetrievals);
			FillFromTargetPage(ref watch.m_Targets);
			FillFromRulesPage(ref watch.m_WatchRules);
			FillFromNotifyPage(ref watch.m_StartSourceNotifiers, m_source_notify_data[0]);
			FillFromNotifyPage(ref watch.m_CompletedSourceNotifiers, m_source_notify_data[1]);
			FillFromNotifyPage(ref watch.m_ErrorSourceNotifiers, m_source_notify_data[2]);
			FillFromFilterPage(ref watch.m_SourceFilters, m_source_filter_data);

			m_ResultWatch = watch;
		}

		/// <summary>
		/// Selects the tree node that owns the page and shows the page, unless the page being
		/// left keeps the selection.
		/// </summary>
		public void SelectTab(TabPage tab)
		{
			TreeNode node = FindNodeOfTab(treeWatchDlg.Nodes, tab);
			if (node != null)
			{
				treeWatchDlg.SelectedNode = node;
			}
			if (node == null || treeWatchDlg.SelectedNode == node)
			{
				tabWatchTarget.SelectTab(tab);
			}
		}

		private TreeNode FindNodeOfTab(TreeNodeCollection nodes, TabPage tab)
		{
			foreach (TreeNode node in nodes)
			{
				CNodeContainer nodeCont = node.Tag as CNodeContainer;
				if (nodeCont != null && nodeCont.m_NodeType != E_NODE_TYPE.NT_ADDBUTTON && nodeCont.m_TabPage == tab)
				{
					return node;
				}
				TreeNode found = FindNodeOfTab(node.Nodes, tab);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The leaf's new node (out of the tree until its add node is clicked) edits on the leaf's
		/// new form. The add node stays the last child of the leaf root.
		/// </summary>
		private void AddWatchLeafStd(CWatchLeaf leaf, string newNodeText)
		{
			leaf.m_node_New.Text = newNodeText;
			leaf.m_node_New.Tag = new CNodeContainer(leaf.m_NewForm, E_NODE_TYPE.NT_NEWITEM);

			CNodeContainer addCont = new CNodeContainer(null, E_NODE_TYPE.NT_ADDBUTTON);
			addCont.m_NewTreeNode = leaf.m_node_New;
			leaf.m_node_Add.Text = "<" + newNodeText + ">";
			leaf.m_node_Add.ForeColor = Color.Gray;
			leaf.m_node_Add.Tag = addCont;
			leaf.m_node_Root.Nodes.Add(leaf.m_node_Add);
		}

		/// <summary>
		/// The new node has just become a saved item, so the leaf gets a fresh new node (same text
		/// and new-item container) for its add node.
		/// </summary>
		private void CloneNewLeaf(CWatchLeaf leaf)
		{
			leaf.m_node_New = (TreeNode) leaf.m_node_New.Clone();
			((CNodeContainer) leaf.m_node_Add.Tag).m_NewTreeNode = leaf.m_node_New;
		}

		private void AddLeafWithForm(TreeNodeCollection parent, CWatchLeaf leaf, string title, E_NODE_TYPE eType, string helpText, Form_TabFormBaseClass newForm, string newNodeText)
		{
			leaf.m_node_Root.Text = title;
			AddListForm(leaf.m_node_Root, eType, helpText);
			parent.Add(leaf.m_node_Root);

			leaf.m_NewForm = newForm;
			tabWatchTarget.Controls.Add(newForm.GetTabPage());
			AddWatchLeafStd(leaf, newNodeText);
		}

		public void CreateNotifyNodes(TreeNode parent, string title, CNotifyWorkset notify_data, string helpText)
		{
			notify_data.m_node_NotifyRoot = new TreeNode(title);
			AddListForm(notify_data.m_node_NotifyRoot, E_NODE_TYPE.NT_LIST_NOTIFIERS, helpText);
			parent.Nodes.Add(notify_data.m_node_NotifyRoot);

			TreeNodeCollection nodes = notify_data.m_node_NotifyRoot.Nodes;
			AddLeafWithForm(nodes, notify_data.m_NotifyProcess, "Process", E_NODE_TYPE.NT_LIST_NOTIFIERS, helpText,
				new Form_TabNotifyProcess(notify_data.m_NotifyProcess, this), "New Process Notifier");
			AddLeafWithForm(nodes, notify_data.m_NotifyWeb, "Web", E_NODE_TYPE.NT_LIST_NOTIFIERS, helpText,
				new Form_TabNotifyWeb(notify_data.m_NotifyWeb, this), "New Web Notifier");
			AddLeafWithForm(nodes, notify_data.m_NotifyEmail, "E-Mail", E_NODE_TYPE.NT_LIST_NOTIFIERS, helpText,
				new Form_TabNotifyEmail(notify_data.m_NotifyEmail, this), "New E-Mail Notifier");
		}

		/// <summary>
		/// Adds the filter list of one kind: "Audio" builds the audio leaf, any other title the
		/// video leaf.
		/// </summary>
		public void CreateFilterNodes(TreeNode parent, string title, CFiltersWorkset filter_data, string helpText)
		{
			bool bAudio = title.Equals("Audio");
			CWatchLeaf leaf = bAudio ? filter_data.m_AFilter : filter_data.m_VFilter;
			CarbonIntPresets.E_PRESET_TYPE eType = bAudio ? CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER : CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER;
			CarbonIntPresets.PRESET_DESCRIPTOR[] presets = bAudio ? m_baseManager.m_AFilterPresets : m_baseManager.m_VFilterPresets;

			AddLeafWithForm(parent.Nodes, leaf, title + " Filters", E_NODE_TYPE.NT_LIST_FILTERS, helpText,
				new Form_TabFilters(leaf, this, presets, tabRetrieve_tabDst_PresetList, m_strServer, m_UpdateEnabled, eType, m_baseManager), "New " + title + " Filter");
		}

		/// <summary>
		/// Opens the node and every node above it, so the node's children show.
		/// </summary>
		private void ExpandLeaves(TreeNode node)
		{
			for (TreeNode tn = node; tn != null; tn = tn.Parent)
			{
				tn.Expand();
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditWatch));
			this.treeWatchDlg = new System.Windows.Forms.TreeView();
			this.contextTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabWatchTarget = new System.Windows.Forms.TabControl();
			this.tabWatchFolder = new System.Windows.Forms.TabPage();
			this.tabRetrieve_tabSrc_FilePanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.edtWatchName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.WatchFolder_Folder = new System.Windows.Forms.TextBox();
			this.btnBrowseWatchFolder = new System.Windows.Forms.Button();
			this.WatchFolder_WatchSubChk = new System.Windows.Forms.CheckBox();
			this.WatchFolder_AppendSubCheck = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.WatchFolder_DeleteSource = new System.Windows.Forms.CheckBox();
			this.WatchFolder_DeleteLinkedFile = new System.Windows.Forms.CheckBox();
			this.WatchFolder_PrefetchSource = new System.Windows.Forms.CheckBox();
			this.WatchFolder_AcceptFolders = new System.Windows.Forms.CheckBox();
			this.WatchFolder_OneJobPerTarget = new System.Windows.Forms.CheckBox();
			this.WatchFolder_AllowIncompleteWatch = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.WatchFolder_ExistsDrop = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.WatchFolder_intPriority = new System.Windows.Forms.NumericUpDown();
			this.WatchFolder_EnableGrid = new System.Windows.Forms.CheckBox();
			this.WatchFolder_MaxGridSegments = new System.Windows.Forms.NumericUpDown();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.WatchFolder_LeadingClip = new System.Windows.Forms.TextBox();
			this.btnSelectLeadingClip = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.WatchFolder_TrailingClip = new System.Windows.Forms.TextBox();
			this.btnSelectTrailingClip = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.WatchFolder_InclusionTextBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.WatchFolder_ExclusionTextBox = new System.Windows.Forms.TextBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabRetrieve_tabDst_PresetList = new System.Windows.Forms.ListBox();
			this.btnSaveWatch = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dlgBrowseWatchFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.dlgOpenFileLeadingClip = new System.Windows.Forms.OpenFileDialog();
			this.dlgOpenFileTrailingClip = new System.Windows.Forms.OpenFileDialog();
			this.contextTreeView.SuspendLayout();
			this.tabWatchTarget.SuspendLayout();
			this.tabWatchFolder.SuspendLayout();
			this.tabRetrieve_tabSrc_FilePanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.WatchFolder_intPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.WatchFolder_MaxGridSegments)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeWatchDlg
			// 
			this.treeWatchDlg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)));
			this.treeWatchDlg.ContextMenuStrip = this.contextTreeView;
			this.treeWatchDlg.HideSelection = false;
			this.treeWatchDlg.Location = new System.Drawing.Point(8, 8);
			this.treeWatchDlg.Name = "treeWatchDlg";
			this.treeWatchDlg.Size = new System.Drawing.Size(240, 525);
			this.treeWatchDlg.TabIndex = 0;
			this.treeWatchDlg.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeWatchDlg_BeforeSelect);
			this.treeWatchDlg.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeWatchDlg_AfterSelect);
			this.treeWatchDlg.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeWatchDlg_NodeMouseClick);
			// 
			// contextTreeView
			// 
			this.contextTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.deleteToolStripMenuItem,
			this.cloneToolStripMenuItem,
			this.editPresetToolStripMenuItem});
			this.contextTreeView.Name = "contextTreeView";
			this.contextTreeView.Size = new System.Drawing.Size(137, 70);
			this.contextTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.contextTreeView_Opening);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// cloneToolStripMenuItem
			// 
			this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
			this.cloneToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.cloneToolStripMenuItem.Text = "Clone";
			this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
			// 
			// editPresetToolStripMenuItem
			// 
			this.editPresetToolStripMenuItem.Name = "editPresetToolStripMenuItem";
			this.editPresetToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.editPresetToolStripMenuItem.Text = "Edit Preset";
			this.editPresetToolStripMenuItem.Click += new System.EventHandler(this.editPresetToolStripMenuItem_Click);
			// 
			// tabWatchTarget
			// 
			this.tabWatchTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabWatchTarget.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabWatchTarget.Controls.Add(this.tabWatchFolder);
			this.tabWatchTarget.ItemSize = new System.Drawing.Size(0, 1);
			this.tabWatchTarget.Location = new System.Drawing.Point(254, 8);
			this.tabWatchTarget.Name = "tabWatchTarget";
			this.tabWatchTarget.SelectedIndex = 0;
			this.tabWatchTarget.Size = new System.Drawing.Size(608, 525);
			this.tabWatchTarget.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabWatchTarget.TabIndex = 1;
			// 
			// tabWatchFolder
			// 
			this.tabWatchFolder.Controls.Add(this.tabRetrieve_tabSrc_FilePanel);
			this.tabWatchFolder.Location = new System.Drawing.Point(4, 5);
			this.tabWatchFolder.Name = "tabWatchFolder";
			this.tabWatchFolder.Padding = new System.Windows.Forms.Padding(3);
			this.tabWatchFolder.Size = new System.Drawing.Size(600, 516);
			this.tabWatchFolder.TabIndex = 0;
			this.tabWatchFolder.Text = "Watch Folder";
			this.tabWatchFolder.UseVisualStyleBackColor = true;
			// 
			// tabRetrieve_tabSrc_FilePanel
			// 
			this.tabRetrieve_tabSrc_FilePanel.Controls.Add(this.groupBox1);
			this.tabRetrieve_tabSrc_FilePanel.Controls.Add(this.groupBox2);
			this.tabRetrieve_tabSrc_FilePanel.Controls.Add(this.groupBox3);
			this.tabRetrieve_tabSrc_FilePanel.Controls.Add(this.groupBox4);
			this.tabRetrieve_tabSrc_FilePanel.Controls.Add(this.richTextBox1);
			this.tabRetrieve_tabSrc_FilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabRetrieve_tabSrc_FilePanel.Location = new System.Drawing.Point(3, 3);
			this.tabRetrieve_tabSrc_FilePanel.Name = "tabRetrieve_tabSrc_FilePanel";
			this.tabRetrieve_tabSrc_FilePanel.Size = new System.Drawing.Size(594, 510);
			this.tabRetrieve_tabSrc_FilePanel.TabIndex = 0;
			this.tabRetrieve_tabSrc_FilePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.tabRetrieve_tabSrc_FilePanel_Paint);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.edtWatchName);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.WatchFolder_Folder);
			this.groupBox1.Controls.Add(this.btnBrowseWatchFolder);
			this.groupBox1.Controls.Add(this.WatchFolder_WatchSubChk);
			this.groupBox1.Controls.Add(this.WatchFolder_AppendSubCheck);
			this.groupBox1.Location = new System.Drawing.Point(3, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(588, 104);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Watch Folder";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// edtWatchName
			// 
			this.edtWatchName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.edtWatchName.Location = new System.Drawing.Point(110, 19);
			this.edtWatchName.Name = "edtWatchName";
			this.edtWatchName.Size = new System.Drawing.Size(469, 20);
			this.edtWatchName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(74, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Watch Folder:";
			// 
			// WatchFolder_Folder
			// 
			this.WatchFolder_Folder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.WatchFolder_Folder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.WatchFolder_Folder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.WatchFolder_Folder.Location = new System.Drawing.Point(110, 46);
			this.WatchFolder_Folder.Name = "WatchFolder_Folder";
			this.WatchFolder_Folder.Size = new System.Drawing.Size(380, 20);
			this.WatchFolder_Folder.TabIndex = 3;
			// 
			// btnBrowseWatchFolder
			// 
			this.btnBrowseWatchFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseWatchFolder.Location = new System.Drawing.Point(496, 45);
			this.btnBrowseWatchFolder.Name = "btnBrowseWatchFolder";
			this.btnBrowseWatchFolder.Size = new System.Drawing.Size(83, 23);
			this.btnBrowseWatchFolder.TabIndex = 4;
			this.btnBrowseWatchFolder.Text = "Browse...";
			this.btnBrowseWatchFolder.UseVisualStyleBackColor = true;
			this.btnBrowseWatchFolder.Click += new System.EventHandler(this.OnBrowseWatchFolder);
			// 
			// WatchFolder_WatchSubChk
			// 
			this.WatchFolder_WatchSubChk.AutoSize = true;
			this.WatchFolder_WatchSubChk.Location = new System.Drawing.Point(110, 75);
			this.WatchFolder_WatchSubChk.Name = "WatchFolder_WatchSubChk";
			this.WatchFolder_WatchSubChk.Size = new System.Drawing.Size(111, 17);
			this.WatchFolder_WatchSubChk.TabIndex = 5;
			this.WatchFolder_WatchSubChk.Text = "Watch subfolders";
			this.WatchFolder_WatchSubChk.UseVisualStyleBackColor = true;
			this.WatchFolder_WatchSubChk.CheckedChanged += new System.EventHandler(this.WatchFolder_WatchSubChk_CheckedChanged);
			// 
			// WatchFolder_AppendSubCheck
			// 
			this.WatchFolder_AppendSubCheck.AutoSize = true;
			this.WatchFolder_AppendSubCheck.Enabled = false;
			this.WatchFolder_AppendSubCheck.Location = new System.Drawing.Point(300, 75);
			this.WatchFolder_AppendSubCheck.Name = "WatchFolder_AppendSubCheck";
			this.WatchFolder_AppendSubCheck.Size = new System.Drawing.Size(185, 17);
			this.WatchFolder_AppendSubCheck.TabIndex = 6;
			this.WatchFolder_AppendSubCheck.Text = "Append subfolder to target folder";
			this.WatchFolder_AppendSubCheck.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.WatchFolder_DeleteSource);
			this.groupBox2.Controls.Add(this.WatchFolder_DeleteLinkedFile);
			this.groupBox2.Controls.Add(this.WatchFolder_PrefetchSource);
			this.groupBox2.Controls.Add(this.WatchFolder_AcceptFolders);
			this.groupBox2.Controls.Add(this.WatchFolder_OneJobPerTarget);
			this.groupBox2.Controls.Add(this.WatchFolder_AllowIncompleteWatch);
			this.groupBox2.Location = new System.Drawing.Point(3, 108);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(588, 96);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Source Handling";
			// 
			// WatchFolder_DeleteSource
			// 
			this.WatchFolder_DeleteSource.AutoSize = true;
			this.WatchFolder_DeleteSource.Location = new System.Drawing.Point(12, 20);
			this.WatchFolder_DeleteSource.Name = "WatchFolder_DeleteSource";
			this.WatchFolder_DeleteSource.Size = new System.Drawing.Size(176, 17);
			this.WatchFolder_DeleteSource.TabIndex = 0;
			this.WatchFolder_DeleteSource.Text = "Delete source after processing";
			this.WatchFolder_DeleteSource.UseVisualStyleBackColor = true;
			this.WatchFolder_DeleteSource.CheckedChanged += new System.EventHandler(this.WatchFolder_DeleteSource_CheckedChanged);
			// 
			// WatchFolder_DeleteLinkedFile
			// 
			this.WatchFolder_DeleteLinkedFile.AutoSize = true;
			this.WatchFolder_DeleteLinkedFile.Enabled = false;
			this.WatchFolder_DeleteLinkedFile.Location = new System.Drawing.Point(300, 20);
			this.WatchFolder_DeleteLinkedFile.Name = "WatchFolder_DeleteLinkedFile";
			this.WatchFolder_DeleteLinkedFile.Size = new System.Drawing.Size(107, 17);
			this.WatchFolder_DeleteLinkedFile.TabIndex = 1;
			this.WatchFolder_DeleteLinkedFile.Text = "Delete linked file";
			this.WatchFolder_DeleteLinkedFile.UseVisualStyleBackColor = true;
			// 
			// WatchFolder_PrefetchSource
			// 
			this.WatchFolder_PrefetchSource.AutoSize = true;
			this.WatchFolder_PrefetchSource.Location = new System.Drawing.Point(12, 44);
			this.WatchFolder_PrefetchSource.Name = "WatchFolder_PrefetchSource";
			this.WatchFolder_PrefetchSource.Size = new System.Drawing.Size(101, 17);
			this.WatchFolder_PrefetchSource.TabIndex = 2;
			this.WatchFolder_PrefetchSource.Text = "Prefetch source";
			this.WatchFolder_PrefetchSource.UseVisualStyleBackColor = true;
			// 
			// WatchFolder_AcceptFolders
			// 
			this.WatchFolder_AcceptFolders.AutoSize = true;
			this.WatchFolder_AcceptFolders.Location = new System.Drawing.Point(300, 44);
			this.WatchFolder_AcceptFolders.Name = "WatchFolder_AcceptFolders";
			this.WatchFolder_AcceptFolders.Size = new System.Drawing.Size(144, 17);
			this.WatchFolder_AcceptFolders.TabIndex = 3;
			this.WatchFolder_AcceptFolders.Text = "Accept folders as assets";
			this.WatchFolder_AcceptFolders.UseVisualStyleBackColor = true;
			// 
			// WatchFolder_OneJobPerTarget
			// 
			this.WatchFolder_OneJobPerTarget.AutoSize = true;
			this.WatchFolder_OneJobPerTarget.Location = new System.Drawing.Point(12, 68);
			this.WatchFolder_OneJobPerTarget.Name = "WatchFolder_OneJobPerTarget";
			this.WatchFolder_OneJobPerTarget.Size = new System.Drawing.Size(115, 17);
			this.WatchFolder_OneJobPerTarget.TabIndex = 4;
			this.WatchFolder_OneJobPerTarget.Text = "One job per target";
			this.WatchFolder_OneJobPerTarget.UseVisualStyleBackColor = true;
			// 
			// WatchFolder_AllowIncompleteWatch
			// 
			this.WatchFolder_AllowIncompleteWatch.AutoSize = true;
			this.WatchFolder_AllowIncompleteWatch.Location = new System.Drawing.Point(300, 68);
			this.WatchFolder_AllowIncompleteWatch.Name = "WatchFolder_AllowIncompleteWatch";
			this.WatchFolder_AllowIncompleteWatch.Size = new System.Drawing.Size(139, 17);
			this.WatchFolder_AllowIncompleteWatch.TabIndex = 5;
			this.WatchFolder_AllowIncompleteWatch.Text = "Allow incomplete watch";
			this.WatchFolder_AllowIncompleteWatch.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.WatchFolder_ExistsDrop);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.WatchFolder_intPriority);
			this.groupBox3.Controls.Add(this.WatchFolder_EnableGrid);
			this.groupBox3.Controls.Add(this.WatchFolder_MaxGridSegments);
			this.groupBox3.Location = new System.Drawing.Point(3, 208);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(588, 76);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Processing";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 22);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "If target exists:";
			// 
			// WatchFolder_ExistsDrop
			// 
			this.WatchFolder_ExistsDrop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WatchFolder_ExistsDrop.Items.AddRange(new object[] {
			"Do not overwrite",
			"Overwrite"});
			this.WatchFolder_ExistsDrop.Location = new System.Drawing.Point(110, 19);
			this.WatchFolder_ExistsDrop.Name = "WatchFolder_ExistsDrop";
			this.WatchFolder_ExistsDrop.Size = new System.Drawing.Size(160, 21);
			this.WatchFolder_ExistsDrop.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(300, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(41, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Priority:";
			// 
			// WatchFolder_intPriority
			// 
			this.WatchFolder_intPriority.Location = new System.Drawing.Point(360, 19);
			this.WatchFolder_intPriority.Maximum = new decimal(new int[] {
			9,
			0,
			0,
			0});
			this.WatchFolder_intPriority.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.WatchFolder_intPriority.Name = "WatchFolder_intPriority";
			this.WatchFolder_intPriority.Size = new System.Drawing.Size(50, 20);
			this.WatchFolder_intPriority.TabIndex = 3;
			this.WatchFolder_intPriority.Value = new decimal(new int[] {
			5,
			0,
			0,
			0});
			// 
			// WatchFolder_EnableGrid
			// 
			this.WatchFolder_EnableGrid.AutoSize = true;
			this.WatchFolder_EnableGrid.Location = new System.Drawing.Point(12, 48);
			this.WatchFolder_EnableGrid.Name = "WatchFolder_EnableGrid";
			this.WatchFolder_EnableGrid.Size = new System.Drawing.Size(150, 17);
			this.WatchFolder_EnableGrid.TabIndex = 4;
			this.WatchFolder_EnableGrid.Text = "Grid encoding, segments:";
			this.WatchFolder_EnableGrid.UseVisualStyleBackColor = true;
			this.WatchFolder_EnableGrid.CheckedChanged += new System.EventHandler(this.WatchFolder_EnableGrid_CheckedChanged);
			// 
			// WatchFolder_MaxGridSegments
			// 
			this.WatchFolder_MaxGridSegments.Enabled = false;
			this.WatchFolder_MaxGridSegments.Location = new System.Drawing.Point(180, 47);
			this.WatchFolder_MaxGridSegments.Maximum = new decimal(new int[] {
			31,
			0,
			0,
			0});
			this.WatchFolder_MaxGridSegments.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.WatchFolder_MaxGridSegments.Name = "WatchFolder_MaxGridSegments";
			this.WatchFolder_MaxGridSegments.Size = new System.Drawing.Size(50, 20);
			this.WatchFolder_MaxGridSegments.TabIndex = 5;
			this.WatchFolder_MaxGridSegments.Value = new decimal(new int[] {
			8,
			0,
			0,
			0});
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.WatchFolder_LeadingClip);
			this.groupBox4.Controls.Add(this.btnSelectLeadingClip);
			this.groupBox4.Controls.Add(this.label6);
			this.groupBox4.Controls.Add(this.WatchFolder_TrailingClip);
			this.groupBox4.Controls.Add(this.btnSelectTrailingClip);
			this.groupBox4.Controls.Add(this.label7);
			this.groupBox4.Controls.Add(this.WatchFolder_InclusionTextBox);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.WatchFolder_ExclusionTextBox);
			this.groupBox4.Location = new System.Drawing.Point(3, 288);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(588, 106);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Clips and Files";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(9, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(70, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Leading Clip:";
			// 
			// WatchFolder_LeadingClip
			// 
			this.WatchFolder_LeadingClip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.WatchFolder_LeadingClip.Location = new System.Drawing.Point(110, 19);
			this.WatchFolder_LeadingClip.Name = "WatchFolder_LeadingClip";
			this.WatchFolder_LeadingClip.Size = new System.Drawing.Size(380, 20);
			this.WatchFolder_LeadingClip.TabIndex = 1;
			// 
			// btnSelectLeadingClip
			// 
			this.btnSelectLeadingClip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectLeadingClip.Location = new System.Drawing.Point(496, 18);
			this.btnSelectLeadingClip.Name = "btnSelectLeadingClip";
			this.btnSelectLeadingClip.Size = new System.Drawing.Size(83, 23);
			this.btnSelectLeadingClip.TabIndex = 2;
			this.btnSelectLeadingClip.Text = "Browse...";
			this.btnSelectLeadingClip.UseVisualStyleBackColor = true;
			this.btnSelectLeadingClip.Click += new System.EventHandler(this.btnSelectLeadingClip_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(9, 49);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(68, 13);
			this.label6.TabIndex = 3;
			this.label6.Text = "Trailing Clip:";
			// 
			// WatchFolder_TrailingClip
			// 
			this.WatchFolder_TrailingClip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.WatchFolder_TrailingClip.Location = new System.Drawing.Point(110, 46);
			this.WatchFolder_TrailingClip.Name = "WatchFolder_TrailingClip";
			this.WatchFolder_TrailingClip.Size = new System.Drawing.Size(380, 20);
			this.WatchFolder_TrailingClip.TabIndex = 4;
			// 
			// btnSelectTrailingClip
			// 
			this.btnSelectTrailingClip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectTrailingClip.Location = new System.Drawing.Point(496, 45);
			this.btnSelectTrailingClip.Name = "btnSelectTrailingClip";
			this.btnSelectTrailingClip.Size = new System.Drawing.Size(83, 23);
			this.btnSelectTrailingClip.TabIndex = 5;
			this.btnSelectTrailingClip.Text = "Browse...";
			this.btnSelectTrailingClip.UseVisualStyleBackColor = true;
			this.btnSelectTrailingClip.Click += new System.EventHandler(this.btnSelectTrailingClip_Click);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 76);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(71, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "Include Files:";
			// 
			// WatchFolder_InclusionTextBox
			// 
			this.WatchFolder_InclusionTextBox.Location = new System.Drawing.Point(110, 73);
			this.WatchFolder_InclusionTextBox.Name = "WatchFolder_InclusionTextBox";
			this.WatchFolder_InclusionTextBox.Size = new System.Drawing.Size(170, 20);
			this.WatchFolder_InclusionTextBox.TabIndex = 7;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(300, 76);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(71, 13);
			this.label8.TabIndex = 8;
			this.label8.Text = "Exclude Files:";
			// 
			// WatchFolder_ExclusionTextBox
			// 
			this.WatchFolder_ExclusionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.WatchFolder_ExclusionTextBox.Location = new System.Drawing.Point(380, 73);
			this.WatchFolder_ExclusionTextBox.Name = "WatchFolder_ExclusionTextBox";
			this.WatchFolder_ExclusionTextBox.Size = new System.Drawing.Size(199, 20);
			this.WatchFolder_ExclusionTextBox.TabIndex = 9;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(3, 400);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(588, 107);
			this.richTextBox1.TabIndex = 4;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
			// 
			// tabRetrieve_tabDst_PresetList
			// 
			this.tabRetrieve_tabDst_PresetList.Location = new System.Drawing.Point(8, 540);
			this.tabRetrieve_tabDst_PresetList.Name = "tabRetrieve_tabDst_PresetList";
			this.tabRetrieve_tabDst_PresetList.Size = new System.Drawing.Size(120, 17);
			this.tabRetrieve_tabDst_PresetList.TabIndex = 4;
			this.tabRetrieve_tabDst_PresetList.Visible = false;
			// 
			// btnSaveWatch
			// 
			this.btnSaveWatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveWatch.Location = new System.Drawing.Point(690, 541);
			this.btnSaveWatch.Name = "btnSaveWatch";
			this.btnSaveWatch.Size = new System.Drawing.Size(83, 23);
			this.btnSaveWatch.TabIndex = 2;
			this.btnSaveWatch.Text = "Save";
			this.btnSaveWatch.UseVisualStyleBackColor = true;
			this.btnSaveWatch.Click += new System.EventHandler(this.OnSaveWatch);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(779, 541);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(83, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// dlgOpenFileLeadingClip
			// 
			this.dlgOpenFileLeadingClip.Title = "Select Leading Clip";
			// 
			// dlgOpenFileTrailingClip
			// 
			this.dlgOpenFileTrailingClip.Title = "Select Trailing Clip";
			// 
			// AddEditWatch
			// 
			this.ClientSize = new System.Drawing.Size(870, 572);
			this.Controls.Add(this.treeWatchDlg);
			this.Controls.Add(this.tabWatchTarget);
			this.Controls.Add(this.tabRetrieve_tabDst_PresetList);
			this.Controls.Add(this.btnSaveWatch);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(700, 480);
			this.Name = "AddEditWatch";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Watch Folder";
			this.contextTreeView.ResumeLayout(false);
			this.tabWatchTarget.ResumeLayout(false);
			this.tabWatchFolder.ResumeLayout(false);
			this.tabRetrieve_tabSrc_FilePanel.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.WatchFolder_intPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.WatchFolder_MaxGridSegments)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView treeWatchDlg;
		private System.Windows.Forms.ContextMenuStrip contextTreeView;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cloneToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editPresetToolStripMenuItem;
		private System.Windows.Forms.TabControl tabWatchTarget;
		private System.Windows.Forms.TabPage tabWatchFolder;
		private System.Windows.Forms.Panel tabRetrieve_tabSrc_FilePanel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox edtWatchName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox WatchFolder_Folder;
		private System.Windows.Forms.Button btnBrowseWatchFolder;
		private System.Windows.Forms.CheckBox WatchFolder_WatchSubChk;
		private System.Windows.Forms.CheckBox WatchFolder_AppendSubCheck;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox WatchFolder_DeleteSource;
		private System.Windows.Forms.CheckBox WatchFolder_DeleteLinkedFile;
		private System.Windows.Forms.CheckBox WatchFolder_PrefetchSource;
		private System.Windows.Forms.CheckBox WatchFolder_AcceptFolders;
		private System.Windows.Forms.CheckBox WatchFolder_OneJobPerTarget;
		private System.Windows.Forms.CheckBox WatchFolder_AllowIncompleteWatch;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox WatchFolder_ExistsDrop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown WatchFolder_intPriority;
		private System.Windows.Forms.CheckBox WatchFolder_EnableGrid;
		private System.Windows.Forms.NumericUpDown WatchFolder_MaxGridSegments;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox WatchFolder_LeadingClip;
		private System.Windows.Forms.Button btnSelectLeadingClip;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox WatchFolder_TrailingClip;
		private System.Windows.Forms.Button btnSelectTrailingClip;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox WatchFolder_InclusionTextBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox WatchFolder_ExclusionTextBox;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.ListBox tabRetrieve_tabDst_PresetList;
		private System.Windows.Forms.Button btnSaveWatch;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.FolderBrowserDialog dlgBrowseWatchFolder;
		private System.Windows.Forms.OpenFileDialog dlgOpenFileLeadingClip;
		private System.Windows.Forms.OpenFileDialog dlgOpenFileTrailingClip;
	}
}
