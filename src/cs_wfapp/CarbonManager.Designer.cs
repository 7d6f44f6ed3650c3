namespace cs_wfapp
{
    partial class CarbonManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jobQueueGroupingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNoPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPreviewInCorner = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPreviewInList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presetSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kernelSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.applicationSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.farmManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.migrateCarbon2xTo3xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.systemRequirementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CompanyOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.carbonCoderOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripServer = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelServer = new System.Windows.Forms.ToolStripLabel();
            this.AppCombo_ServerSelect = new System.Windows.Forms.ToolStripComboBox();
            this.btnRefreshServer = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.groupBoxServer = new System.Windows.Forms.GroupBox();
            this.labelCaption1 = new System.Windows.Forms.Label();
            this.MachineNameLabel = new System.Windows.Forms.Label();
            this.labelCaption2 = new System.Windows.Forms.Label();
            this.ProductLabel = new System.Windows.Forms.Label();
            this.labelCaption3 = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.groupBoxJobs = new System.Windows.Forms.GroupBox();
            this.labelCaption4 = new System.Windows.Forms.Label();
            this.ActiveJobLabel = new System.Windows.Forms.Label();
            this.labelCaption5 = new System.Windows.Forms.Label();
            this.QueuedJobLabel = new System.Windows.Forms.Label();
            this.labelCaption6 = new System.Windows.Forms.Label();
            this.CompletedJobLabel = new System.Windows.Forms.Label();
            this.labelCaption7 = new System.Windows.Forms.Label();
            this.FailedJobLabel = new System.Windows.Forms.Label();
            this.labelCaption8 = new System.Windows.Forms.Label();
            this.TotalJobLabel = new System.Windows.Forms.Label();
            this.groupBoxWatches = new System.Windows.Forms.GroupBox();
            this.labelCaption9 = new System.Windows.Forms.Label();
            this.TotalWatchLabel = new System.Windows.Forms.Label();
            this.labelCaption10 = new System.Windows.Forms.Label();
            this.ActiveWatchLabel = new System.Windows.Forms.Label();
            this.labelCaption11 = new System.Windows.Forms.Label();
            this.InactiveWatchLabel = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labelCaption12 = new System.Windows.Forms.Label();
            this.TotalMachineLabel = new System.Windows.Forms.Label();
            this.labelCaption13 = new System.Windows.Forms.Label();
            this.ActiveMachineLabel = new System.Windows.Forms.Label();
            this.labelCaption14 = new System.Windows.Forms.Label();
            this.InactiveMachineLabel = new System.Windows.Forms.Label();
            this.labelCaption15 = new System.Windows.Forms.Label();
            this.TotalSlotLabel = new System.Windows.Forms.Label();
            this.labelCaption16 = new System.Windows.Forms.Label();
            this.ServerSlotsLabel = new System.Windows.Forms.Label();
            this.labelCaption17 = new System.Windows.Forms.Label();
            this.SlotsUsedLabel = new System.Windows.Forms.Label();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.AppTabCtrl = new System.Windows.Forms.TabControl();
            this.HelpPanel_ActiveJobs = new cs_wfapp.ShadowPanel();
            this.Active_HelpLabel = new System.Windows.Forms.Label();
            this.tabJobs_JobActiveListView = new ListViewAdvanced.ListViewAdvanced();
            this.tabJobsActive_listDetails = new System.Windows.Forms.ListView();
            this.hdrtabJobsActive_listDetails_Property = new System.Windows.Forms.ColumnHeader();
            this.hdrtabJobsActive_listDetails_Value = new System.Windows.Forms.ColumnHeader();
            this.ctrlPreviewPicture = new System.Windows.Forms.PictureBox();
            this.ctrlPreviewMode = new System.Windows.Forms.ComboBox();
            this.splitJobsBottom = new System.Windows.Forms.SplitContainer();
            this.splitJobsActive = new System.Windows.Forms.SplitContainer();
            this.tabJobsActive = new System.Windows.Forms.TabPage();
            this.QueuedJobs_HelpPanel = new cs_wfapp.ShadowPanel();
            this.Queued_HelpLabel = new System.Windows.Forms.Label();
            this.tabJobs_JobQueuedListView = new ListViewAdvanced.ListViewAdvanced();
            this.TabQueuedJobs_ListDetail = new System.Windows.Forms.ListView();
            this.hdrTabQueuedJobs_ListDetail_Property = new System.Windows.Forms.ColumnHeader();
            this.hdrTabQueuedJobs_ListDetail_Value = new System.Windows.Forms.ColumnHeader();
            this.lblQueuedUpdateMode = new System.Windows.Forms.Label();
            this.btnQueueManualUpdate = new System.Windows.Forms.Button();
            this.panelQueuedUpdate = new System.Windows.Forms.Panel();
            this.splitJobsQueued = new System.Windows.Forms.SplitContainer();
            this.tabJobQueued = new System.Windows.Forms.TabPage();
            this.CompletedJobs_HelpPanel = new cs_wfapp.ShadowPanel();
            this.Completed_HelpLabel = new System.Windows.Forms.Label();
            this.tabJobs_JobCompletedListView = new ListViewAdvanced.ListViewAdvanced();
            this.TabCompletedJobs_ListDetail = new System.Windows.Forms.ListView();
            this.hdrTabCompletedJobs_ListDetail_Property = new System.Windows.Forms.ColumnHeader();
            this.hdrTabCompletedJobs_ListDetail_Value = new System.Windows.Forms.ColumnHeader();
            this.lblCompletedUpdateMode = new System.Windows.Forms.Label();
            this.btnCompletedManualUpdate = new System.Windows.Forms.Button();
            this.panelCompletedUpdate = new System.Windows.Forms.Panel();
            this.splitJobsCompleted = new System.Windows.Forms.SplitContainer();
            this.tabJobsCompleted = new System.Windows.Forms.TabPage();
            this.FailedJobs_HelpPanel = new cs_wfapp.ShadowPanel();
            this.Failed_HelpLabel = new System.Windows.Forms.Label();
            this.tabJobs_JobErrorListView = new ListViewAdvanced.ListViewAdvanced();
            this.TabFailedJobs_ListDetail = new System.Windows.Forms.ListView();
            this.hdrTabFailedJobs_ListDetail_Property = new System.Windows.Forms.ColumnHeader();
            this.hdrTabFailedJobs_ListDetail_Value = new System.Windows.Forms.ColumnHeader();
            this.lblFailedUpdateMode = new System.Windows.Forms.Label();
            this.btnFailedManualUpdate = new System.Windows.Forms.Button();
            this.panelFailedUpdate = new System.Windows.Forms.Panel();
            this.splitJobsFailed = new System.Windows.Forms.SplitContainer();
            this.tabJobsFailed = new System.Windows.Forms.TabPage();
            this.WatchFolder_HelpPanel = new cs_wfapp.ShadowPanel();
            this.WatchFolder_HelpLabel = new System.Windows.Forms.Label();
            this.tabWatches_WatchListView = new ListViewAdvanced.ListViewAdvanced();
            this.tabWatches_DetailView = new System.Windows.Forms.ListView();
            this.tabWatches_AddWatchBtn = new System.Windows.Forms.Button();
            this.btnEditWatch = new System.Windows.Forms.Button();
            this.btnDeleteWatch = new System.Windows.Forms.Button();
            this.btnAddJob = new System.Windows.Forms.Button();
            this.panelWatchButtons = new System.Windows.Forms.Panel();
            this.splitWatches = new System.Windows.Forms.SplitContainer();
            this.tabWatches = new System.Windows.Forms.TabPage();
            this.AgentMachines_HelpPanel = new cs_wfapp.ShadowPanel();
            this.AgentMachine_HelpLabel = new System.Windows.Forms.Label();
            this.TabFarm_ListView = new ListViewAdvanced.ListViewAdvanced();
            this.btn_EditNodeSettings = new System.Windows.Forms.Button();
            this.panelFarmButtons = new System.Windows.Forms.Panel();
            this.tabCarbonMachines = new System.Windows.Forms.TabPage();
            this.tabRetrieve_ServerBrowse_AssetsListView = new System.Windows.Forms.ListView();
            this.tabRetrieve_tabDst_PresetList = new System.Windows.Forms.ListBox();
            this.TargetPresetDefault = new System.Windows.Forms.CheckBox();
            this.tabRetrieve_tabDst_PresetFileFolder = new System.Windows.Forms.TextBox();
            this.panelRetrieveDestination = new System.Windows.Forms.Panel();
            this.tabRetrieve = new System.Windows.Forms.TabPage();
            this.priority1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderNow10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requeueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setPriorityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePriorityAndRenderNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.jobListContext_KillJob = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jobListContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuWatchList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuCopyListItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.machineSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kernelPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripFarmTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.timerMaintainJobList = new System.Windows.Forms.Timer(this.components);
            this.timerMaintainWatchList = new System.Windows.Forms.Timer(this.components);
            this.timerGetPrvImage = new System.Windows.Forms.Timer(this.components);
            this.timerGetPrvImageList = new System.Windows.Forms.Timer(this.components);
            this.timerMaintain = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.toolStripServer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.groupBoxServer.SuspendLayout();
            this.groupBoxJobs.SuspendLayout();
            this.groupBoxWatches.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            this.AppTabCtrl.SuspendLayout();
            this.HelpPanel_ActiveJobs.SuspendLayout();
            this.splitJobsBottom.Panel1.SuspendLayout();
            this.splitJobsBottom.Panel2.SuspendLayout();
            this.splitJobsBottom.SuspendLayout();
            this.splitJobsActive.Panel1.SuspendLayout();
            this.splitJobsActive.Panel2.SuspendLayout();
            this.splitJobsActive.SuspendLayout();
            this.tabJobsActive.SuspendLayout();
            this.QueuedJobs_HelpPanel.SuspendLayout();
            this.panelQueuedUpdate.SuspendLayout();
            this.splitJobsQueued.Panel1.SuspendLayout();
            this.splitJobsQueued.Panel2.SuspendLayout();
            this.splitJobsQueued.SuspendLayout();
            this.tabJobQueued.SuspendLayout();
            this.CompletedJobs_HelpPanel.SuspendLayout();
            this.panelCompletedUpdate.SuspendLayout();
            this.splitJobsCompleted.Panel1.SuspendLayout();
            this.splitJobsCompleted.Panel2.SuspendLayout();
            this.splitJobsCompleted.SuspendLayout();
            this.tabJobsCompleted.SuspendLayout();
            this.FailedJobs_HelpPanel.SuspendLayout();
            this.panelFailedUpdate.SuspendLayout();
            this.splitJobsFailed.Panel1.SuspendLayout();
            this.splitJobsFailed.Panel2.SuspendLayout();
            this.splitJobsFailed.SuspendLayout();
            this.tabJobsFailed.SuspendLayout();
            this.WatchFolder_HelpPanel.SuspendLayout();
            this.panelWatchButtons.SuspendLayout();
            this.splitWatches.Panel1.SuspendLayout();
            this.splitWatches.Panel2.SuspendLayout();
            this.splitWatches.SuspendLayout();
            this.tabWatches.SuspendLayout();
            this.AgentMachines_HelpPanel.SuspendLayout();
            this.panelFarmButtons.SuspendLayout();
            this.tabCarbonMachines.SuspendLayout();
            this.panelRetrieveDestination.SuspendLayout();
            this.tabRetrieve.SuspendLayout();
            this.jobListContextMenu.SuspendLayout();
            this.contextMenuWatchList.SuspendLayout();
            this.contextMenuCopyListItem.SuspendLayout();
            this.contextMenuStripFarmTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listStyleToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // listStyleToolStripMenuItem
            // 
            this.listStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jobQueueGroupingToolStripMenuItem,
            this.previewToolStripMenuItem});
            this.listStyleToolStripMenuItem.Name = "listStyleToolStripMenuItem";
            this.listStyleToolStripMenuItem.Text = "&List Style";
            this.listStyleToolStripMenuItem.Visible = false;
            // 
            // jobQueueGroupingToolStripMenuItem
            // 
            this.jobQueueGroupingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.statusToolStripMenuItem});
            this.jobQueueGroupingToolStripMenuItem.Name = "jobQueueGroupingToolStripMenuItem";
            this.jobQueueGroupingToolStripMenuItem.Text = "Job Queue &Grouping";
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            this.noneToolStripMenuItem.Text = "&None";
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
            // 
            // statusToolStripMenuItem
            // 
            this.statusToolStripMenuItem.Name = "statusToolStripMenuItem";
            this.statusToolStripMenuItem.Text = "By &Status";
            this.statusToolStripMenuItem.Click += new System.EventHandler(this.statusToolStripMenuItem_Click);
            // 
            // previewToolStripMenuItem
            // 
            this.previewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNoPreview,
            this.menuItemPreviewInCorner,
            this.menuItemPreviewInList});
            this.previewToolStripMenuItem.Name = "previewToolStripMenuItem";
            this.previewToolStripMenuItem.Text = "&Preview";
            // 
            // menuItemNoPreview
            // 
            this.menuItemNoPreview.Name = "menuItemNoPreview";
            this.menuItemNoPreview.Text = "&No Preview";
            this.menuItemNoPreview.Click += new System.EventHandler(this.menuItemNoPreview_Click);
            // 
            // menuItemPreviewInCorner
            // 
            this.menuItemPreviewInCorner.Name = "menuItemPreviewInCorner";
            this.menuItemPreviewInCorner.Text = "Preview in &Corner";
            this.menuItemPreviewInCorner.Click += new System.EventHandler(this.menuItemPreviewInCorner_Click);
            // 
            // menuItemPreviewInList
            // 
            this.menuItemPreviewInList.Name = "menuItemPreviewInList";
            this.menuItemPreviewInList.Text = "Preview in &List";
            this.menuItemPreviewInList.Click += new System.EventHandler(this.mediumPreviewToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.presetSettingsToolStripMenuItem,
            this.kernelSettingsToolStripMenuItem,
            this.applicationSettingsToolStripMenuItem,
            this.farmManagerToolStripMenuItem,
            this.toolStripSeparator1,
            this.migrateCarbon2xTo3xToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // presetSettingsToolStripMenuItem
            // 
            this.presetSettingsToolStripMenuItem.Name = "presetSettingsToolStripMenuItem";
            this.presetSettingsToolStripMenuItem.Text = "&Presets...";
            this.presetSettingsToolStripMenuItem.Click += new System.EventHandler(this.presetSettingsToolStripMenuItem_Click);
            // 
            // kernelSettingsToolStripMenuItem
            // 
            this.kernelSettingsToolStripMenuItem.Name = "kernelSettingsToolStripMenuItem";
            this.kernelSettingsToolStripMenuItem.Text = "&Kernel Settings...";
            this.kernelSettingsToolStripMenuItem.Click += new System.EventHandler(this.kernelSettingsToolStripMenuItem_Click);
            // 
            // applicationSettingsToolStripMenuItem
            // 
            this.applicationSettingsToolStripMenuItem.Name = "applicationSettingsToolStripMenuItem";
            this.applicationSettingsToolStripMenuItem.Text = "&Application Settings...";
            this.applicationSettingsToolStripMenuItem.Click += new System.EventHandler(this.applicationSettingsToolStripMenuItem_Click);
            // 
            // farmManagerToolStripMenuItem
            // 
            this.farmManagerToolStripMenuItem.Name = "farmManagerToolStripMenuItem";
            this.farmManagerToolStripMenuItem.Text = "&Farm Manager...";
            this.farmManagerToolStripMenuItem.Click += new System.EventHandler(this.farmManagerToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // migrateCarbon2xTo3xToolStripMenuItem
            // 
            this.migrateCarbon2xTo3xToolStripMenuItem.Name = "migrateCarbon2xTo3xToolStripMenuItem";
            this.migrateCarbon2xTo3xToolStripMenuItem.Text = "&Migrate Settings from Version 2...";
            this.migrateCarbon2xTo3xToolStripMenuItem.Click += new System.EventHandler(this.migrateCarbon2xTo3xToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.systemRequirementsToolStripMenuItem,
            this.toolStripSeparator2,
            this.CompanyOnTheWebToolStripMenuItem,
            this.carbonCoderOnTheWebToolStripMenuItem,
            this.toolStripSeparator3,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpToolStripMenuItem1.Text = "&Help";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // systemRequirementsToolStripMenuItem
            // 
            this.systemRequirementsToolStripMenuItem.Name = "systemRequirementsToolStripMenuItem";
            this.systemRequirementsToolStripMenuItem.Text = "&System Requirements";
            this.systemRequirementsToolStripMenuItem.Click += new System.EventHandler(this.systemRequirementsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // CompanyOnTheWebToolStripMenuItem
            // 
            this.CompanyOnTheWebToolStripMenuItem.Name = "CompanyOnTheWebToolStripMenuItem";
            this.CompanyOnTheWebToolStripMenuItem.Text = "$(COMPANY) on the &Web";
            this.CompanyOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.CompanyOnTheWebToolStripMenuItem_Click);
            // 
            // carbonCoderOnTheWebToolStripMenuItem
            // 
            this.carbonCoderOnTheWebToolStripMenuItem.Name = "carbonCoderOnTheWebToolStripMenuItem";
            this.carbonCoderOnTheWebToolStripMenuItem.Text = "$(PRODUCT) on the W&eb";
            this.carbonCoderOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.carbonOnTheWebToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About $(PRODUCT)";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // toolStripServer
            // 
            this.toolStripServer.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripServer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelServer,
            this.AppCombo_ServerSelect,
            this.btnRefreshServer});
            this.toolStripServer.Location = new System.Drawing.Point(0, 24);
            this.toolStripServer.Name = "toolStripServer";
            this.toolStripServer.Size = new System.Drawing.Size(1000, 25);
            this.toolStripServer.TabIndex = 1;
            // 
            // toolStripLabelServer
            // 
            this.toolStripLabelServer.Name = "toolStripLabelServer";
            this.toolStripLabelServer.Text = "Server:";
            // 
            // AppCombo_ServerSelect
            // 
            this.AppCombo_ServerSelect.Name = "AppCombo_ServerSelect";
            this.AppCombo_ServerSelect.Size = new System.Drawing.Size(200, 25);
            this.AppCombo_ServerSelect.SelectedIndexChanged += new System.EventHandler(this.combo_ServerSelect_SelctedIndexChanged);
            this.AppCombo_ServerSelect.Leave += new System.EventHandler(this.AppCombo_ServerSelect_Leave);
            this.AppCombo_ServerSelect.Click += new System.EventHandler(this.AppCombo_ServerSelect_Click);
            // 
            // btnRefreshServer
            // 
            this.btnRefreshServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnRefreshServer.Name = "btnRefreshServer";
            this.btnRefreshServer.Text = "Refresh";
            this.btnRefreshServer.Click += new System.EventHandler(this.btnRefreshServer_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 678);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 3;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(883, 17);
            this.toolStripStatusLabel.Spring = true;
            this.toolStripStatusLabel.Text = "Not Connected.";
            this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMain.Location = new System.Drawing.Point(0, 49);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.splitContainer8);
            this.splitMain.Panel1.Controls.Add(this.groupBoxJobs);
            this.splitMain.Panel1.Controls.Add(this.groupBoxServer);
            this.splitMain.Panel2.Controls.Add(this.AppTabCtrl);
            this.splitMain.Size = new System.Drawing.Size(1000, 629);
            this.splitMain.SplitterDistance = 220;
            this.splitMain.TabIndex = 2;
            // 
            // labelCaption1
            // 
            this.labelCaption1.AutoSize = true;
            this.labelCaption1.Location = new System.Drawing.Point(8, 20);
            this.labelCaption1.Name = "labelCaption1";
            this.labelCaption1.TabIndex = 0;
            this.labelCaption1.Text = "Machine:";
            // 
            // MachineNameLabel
            // 
            this.MachineNameLabel.Location = new System.Drawing.Point(60, 20);
            this.MachineNameLabel.Name = "MachineNameLabel";
            this.MachineNameLabel.Size = new System.Drawing.Size(155, 15);
            this.MachineNameLabel.TabIndex = 1;
            this.MachineNameLabel.Text = "Not Connected.";
            // 
            // labelCaption2
            // 
            this.labelCaption2.AutoSize = true;
            this.labelCaption2.Location = new System.Drawing.Point(8, 40);
            this.labelCaption2.Name = "labelCaption2";
            this.labelCaption2.TabIndex = 0;
            this.labelCaption2.Text = "Product:";
            // 
            // ProductLabel
            // 
            this.ProductLabel.Location = new System.Drawing.Point(60, 40);
            this.ProductLabel.Name = "ProductLabel";
            this.ProductLabel.Size = new System.Drawing.Size(155, 15);
            this.ProductLabel.TabIndex = 1;
            this.ProductLabel.Text = "";
            // 
            // labelCaption3
            // 
            this.labelCaption3.AutoSize = true;
            this.labelCaption3.Location = new System.Drawing.Point(8, 60);
            this.labelCaption3.Name = "labelCaption3";
            this.labelCaption3.TabIndex = 0;
            this.labelCaption3.Text = "Version:";
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(60, 60);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(155, 15);
            this.VersionLabel.TabIndex = 1;
            this.VersionLabel.Text = "";
            // 
            // groupBoxServer
            // 
            this.groupBoxServer.Controls.Add(this.labelCaption1);
            this.groupBoxServer.Controls.Add(this.MachineNameLabel);
            this.groupBoxServer.Controls.Add(this.labelCaption2);
            this.groupBoxServer.Controls.Add(this.ProductLabel);
            this.groupBoxServer.Controls.Add(this.labelCaption3);
            this.groupBoxServer.Controls.Add(this.VersionLabel);
            this.groupBoxServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxServer.Location = new System.Drawing.Point(0, 0);
            this.groupBoxServer.Name = "groupBoxServer";
            this.groupBoxServer.Size = new System.Drawing.Size(220, 85);
            this.groupBoxServer.TabIndex = 0;
            this.groupBoxServer.TabStop = false;
            this.groupBoxServer.Text = "Server";
            // 
            // labelCaption4
            // 
            this.labelCaption4.AutoSize = true;
            this.labelCaption4.Location = new System.Drawing.Point(8, 20);
            this.labelCaption4.Name = "labelCaption4";
            this.labelCaption4.TabIndex = 0;
            this.labelCaption4.Text = "Active:";
            // 
            // ActiveJobLabel
            // 
            this.ActiveJobLabel.Location = new System.Drawing.Point(100, 20);
            this.ActiveJobLabel.Name = "ActiveJobLabel";
            this.ActiveJobLabel.Size = new System.Drawing.Size(110, 15);
            this.ActiveJobLabel.TabIndex = 1;
            this.ActiveJobLabel.Text = "0";
            // 
            // labelCaption5
            // 
            this.labelCaption5.AutoSize = true;
            this.labelCaption5.Location = new System.Drawing.Point(8, 40);
            this.labelCaption5.Name = "labelCaption5";
            this.labelCaption5.TabIndex = 0;
            this.labelCaption5.Text = "Queued:";
            // 
            // QueuedJobLabel
            // 
            this.QueuedJobLabel.Location = new System.Drawing.Point(100, 40);
            this.QueuedJobLabel.Name = "QueuedJobLabel";
            this.QueuedJobLabel.Size = new System.Drawing.Size(110, 15);
            this.QueuedJobLabel.TabIndex = 1;
            this.QueuedJobLabel.Text = "0";
            // 
            // labelCaption6
            // 
            this.labelCaption6.AutoSize = true;
            this.labelCaption6.Location = new System.Drawing.Point(8, 60);
            this.labelCaption6.Name = "labelCaption6";
            this.labelCaption6.TabIndex = 0;
            this.labelCaption6.Text = "Completed:";
            // 
            // CompletedJobLabel
            // 
            this.CompletedJobLabel.Location = new System.Drawing.Point(100, 60);
            this.CompletedJobLabel.Name = "CompletedJobLabel";
            this.CompletedJobLabel.Size = new System.Drawing.Size(110, 15);
            this.CompletedJobLabel.TabIndex = 1;
            this.CompletedJobLabel.Text = "0";
            // 
            // labelCaption7
            // 
            this.labelCaption7.AutoSize = true;
            this.labelCaption7.Location = new System.Drawing.Point(8, 80);
            this.labelCaption7.Name = "labelCaption7";
            this.labelCaption7.TabIndex = 0;
            this.labelCaption7.Text = "Failed:";
            // 
            // FailedJobLabel
            // 
            this.FailedJobLabel.Location = new System.Drawing.Point(100, 80);
            this.FailedJobLabel.Name = "FailedJobLabel";
            this.FailedJobLabel.Size = new System.Drawing.Size(110, 15);
            this.FailedJobLabel.TabIndex = 1;
            this.FailedJobLabel.Text = "0";
            // 
            // labelCaption8
            // 
            this.labelCaption8.AutoSize = true;
            this.labelCaption8.Location = new System.Drawing.Point(8, 100);
            this.labelCaption8.Name = "labelCaption8";
            this.labelCaption8.TabIndex = 0;
            this.labelCaption8.Text = "Total:";
            // 
            // TotalJobLabel
            // 
            this.TotalJobLabel.Location = new System.Drawing.Point(100, 100);
            this.TotalJobLabel.Name = "TotalJobLabel";
            this.TotalJobLabel.Size = new System.Drawing.Size(110, 15);
            this.TotalJobLabel.TabIndex = 1;
            this.TotalJobLabel.Text = "0";
            // 
            // groupBoxJobs
            // 
            this.groupBoxJobs.Controls.Add(this.labelCaption4);
            this.groupBoxJobs.Controls.Add(this.ActiveJobLabel);
            this.groupBoxJobs.Controls.Add(this.labelCaption5);
            this.groupBoxJobs.Controls.Add(this.QueuedJobLabel);
            this.groupBoxJobs.Controls.Add(this.labelCaption6);
            this.groupBoxJobs.Controls.Add(this.CompletedJobLabel);
            this.groupBoxJobs.Controls.Add(this.labelCaption7);
            this.groupBoxJobs.Controls.Add(this.FailedJobLabel);
            this.groupBoxJobs.Controls.Add(this.labelCaption8);
            this.groupBoxJobs.Controls.Add(this.TotalJobLabel);
            this.groupBoxJobs.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxJobs.Location = new System.Drawing.Point(0, 0);
            this.groupBoxJobs.Name = "groupBoxJobs";
            this.groupBoxJobs.Size = new System.Drawing.Size(220, 125);
            this.groupBoxJobs.TabIndex = 0;
            this.groupBoxJobs.TabStop = false;
            this.groupBoxJobs.Text = "Jobs";
            // 
            // labelCaption9
            // 
            this.labelCaption9.AutoSize = true;
            this.labelCaption9.Location = new System.Drawing.Point(8, 20);
            this.labelCaption9.Name = "labelCaption9";
            this.labelCaption9.TabIndex = 0;
            this.labelCaption9.Text = "Total:";
            // 
            // TotalWatchLabel
            // 
            this.TotalWatchLabel.Location = new System.Drawing.Point(100, 20);
            this.TotalWatchLabel.Name = "TotalWatchLabel";
            this.TotalWatchLabel.Size = new System.Drawing.Size(110, 15);
            this.TotalWatchLabel.TabIndex = 1;
            this.TotalWatchLabel.Text = "0";
            // 
            // labelCaption10
            // 
            this.labelCaption10.AutoSize = true;
            this.labelCaption10.Location = new System.Drawing.Point(8, 40);
            this.labelCaption10.Name = "labelCaption10";
            this.labelCaption10.TabIndex = 0;
            this.labelCaption10.Text = "Active:";
            // 
            // ActiveWatchLabel
            // 
            this.ActiveWatchLabel.Location = new System.Drawing.Point(100, 40);
            this.ActiveWatchLabel.Name = "ActiveWatchLabel";
            this.ActiveWatchLabel.Size = new System.Drawing.Size(110, 15);
            this.ActiveWatchLabel.TabIndex = 1;
            this.ActiveWatchLabel.Text = "0";
            // 
            // labelCaption11
            // 
            this.labelCaption11.AutoSize = true;
            this.labelCaption11.Location = new System.Drawing.Point(8, 60);
            this.labelCaption11.Name = "labelCaption11";
            this.labelCaption11.TabIndex = 0;
            this.labelCaption11.Text = "Inactive:";
            // 
            // InactiveWatchLabel
            // 
            this.InactiveWatchLabel.Location = new System.Drawing.Point(100, 60);
            this.InactiveWatchLabel.Name = "InactiveWatchLabel";
            this.InactiveWatchLabel.Size = new System.Drawing.Size(110, 15);
            this.InactiveWatchLabel.TabIndex = 1;
            this.InactiveWatchLabel.Text = "0";
            // 
            // groupBoxWatches
            // 
            this.groupBoxWatches.Controls.Add(this.labelCaption9);
            this.groupBoxWatches.Controls.Add(this.TotalWatchLabel);
            this.groupBoxWatches.Controls.Add(this.labelCaption10);
            this.groupBoxWatches.Controls.Add(this.ActiveWatchLabel);
            this.groupBoxWatches.Controls.Add(this.labelCaption11);
            this.groupBoxWatches.Controls.Add(this.InactiveWatchLabel);
            this.groupBoxWatches.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxWatches.Location = new System.Drawing.Point(0, 0);
            this.groupBoxWatches.Name = "groupBoxWatches";
            this.groupBoxWatches.Size = new System.Drawing.Size(220, 85);
            this.groupBoxWatches.TabIndex = 0;
            this.groupBoxWatches.TabStop = false;
            this.groupBoxWatches.Text = "Watch Folders";
            // 
            // labelCaption12
            // 
            this.labelCaption12.AutoSize = true;
            this.labelCaption12.Location = new System.Drawing.Point(8, 20);
            this.labelCaption12.Name = "labelCaption12";
            this.labelCaption12.TabIndex = 0;
            this.labelCaption12.Text = "Machines:";
            // 
            // TotalMachineLabel
            // 
            this.TotalMachineLabel.Location = new System.Drawing.Point(100, 20);
            this.TotalMachineLabel.Name = "TotalMachineLabel";
            this.TotalMachineLabel.Size = new System.Drawing.Size(110, 15);
            this.TotalMachineLabel.TabIndex = 1;
            this.TotalMachineLabel.Text = "0";
            // 
            // labelCaption13
            // 
            this.labelCaption13.AutoSize = true;
            this.labelCaption13.Location = new System.Drawing.Point(8, 40);
            this.labelCaption13.Name = "labelCaption13";
            this.labelCaption13.TabIndex = 0;
            this.labelCaption13.Text = "Active:";
            // 
            // ActiveMachineLabel
            // 
            this.ActiveMachineLabel.Location = new System.Drawing.Point(100, 40);
            this.ActiveMachineLabel.Name = "ActiveMachineLabel";
            this.ActiveMachineLabel.Size = new System.Drawing.Size(110, 15);
            this.ActiveMachineLabel.TabIndex = 1;
            this.ActiveMachineLabel.Text = "0";
            // 
            // labelCaption14
            // 
            this.labelCaption14.AutoSize = true;
            this.labelCaption14.Location = new System.Drawing.Point(8, 60);
            this.labelCaption14.Name = "labelCaption14";
            this.labelCaption14.TabIndex = 0;
            this.labelCaption14.Text = "Inactive:";
            // 
            // InactiveMachineLabel
            // 
            this.InactiveMachineLabel.Location = new System.Drawing.Point(100, 60);
            this.InactiveMachineLabel.Name = "InactiveMachineLabel";
            this.InactiveMachineLabel.Size = new System.Drawing.Size(110, 15);
            this.InactiveMachineLabel.TabIndex = 1;
            this.InactiveMachineLabel.Text = "0";
            // 
            // labelCaption15
            // 
            this.labelCaption15.AutoSize = true;
            this.labelCaption15.Location = new System.Drawing.Point(8, 80);
            this.labelCaption15.Name = "labelCaption15";
            this.labelCaption15.TabIndex = 0;
            this.labelCaption15.Text = "Total slots:";
            // 
            // TotalSlotLabel
            // 
            this.TotalSlotLabel.Location = new System.Drawing.Point(100, 80);
            this.TotalSlotLabel.Name = "TotalSlotLabel";
            this.TotalSlotLabel.Size = new System.Drawing.Size(110, 15);
            this.TotalSlotLabel.TabIndex = 1;
            this.TotalSlotLabel.Text = "0";
            // 
            // labelCaption16
            // 
            this.labelCaption16.AutoSize = true;
            this.labelCaption16.Location = new System.Drawing.Point(8, 100);
            this.labelCaption16.Name = "labelCaption16";
            this.labelCaption16.TabIndex = 0;
            this.labelCaption16.Text = "Server slots:";
            // 
            // ServerSlotsLabel
            // 
            this.ServerSlotsLabel.Location = new System.Drawing.Point(100, 100);
            this.ServerSlotsLabel.Name = "ServerSlotsLabel";
            this.ServerSlotsLabel.Size = new System.Drawing.Size(110, 15);
            this.ServerSlotsLabel.TabIndex = 1;
            this.ServerSlotsLabel.Text = "0";
            // 
            // labelCaption17
            // 
            this.labelCaption17.AutoSize = true;
            this.labelCaption17.Location = new System.Drawing.Point(8, 120);
            this.labelCaption17.Name = "labelCaption17";
            this.labelCaption17.TabIndex = 0;
            this.labelCaption17.Text = "Slots used:";
            // 
            // SlotsUsedLabel
            // 
            this.SlotsUsedLabel.Location = new System.Drawing.Point(100, 120);
            this.SlotsUsedLabel.Name = "SlotsUsedLabel";
            this.SlotsUsedLabel.Size = new System.Drawing.Size(110, 15);
            this.SlotsUsedLabel.TabIndex = 1;
            this.SlotsUsedLabel.Text = "0";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.labelCaption12);
            this.groupBox4.Controls.Add(this.TotalMachineLabel);
            this.groupBox4.Controls.Add(this.labelCaption13);
            this.groupBox4.Controls.Add(this.ActiveMachineLabel);
            this.groupBox4.Controls.Add(this.labelCaption14);
            this.groupBox4.Controls.Add(this.InactiveMachineLabel);
            this.groupBox4.Controls.Add(this.labelCaption15);
            this.groupBox4.Controls.Add(this.TotalSlotLabel);
            this.groupBox4.Controls.Add(this.labelCaption16);
            this.groupBox4.Controls.Add(this.ServerSlotsLabel);
            this.groupBox4.Controls.Add(this.labelCaption17);
            this.groupBox4.Controls.Add(this.SlotsUsedLabel);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(220, 145);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Machines";
            // 
            // splitContainer8
            // 
            this.splitContainer8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer8.Location = new System.Drawing.Point(0, 210);
            this.splitContainer8.Name = "splitContainer8";
            this.splitContainer8.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer8.Panel1.Controls.Add(this.groupBoxWatches);
            this.splitContainer8.Panel2.Controls.Add(this.groupBox4);
            this.splitContainer8.Size = new System.Drawing.Size(220, 419);
            this.splitContainer8.SplitterDistance = 95;
            this.splitContainer8.TabIndex = 2;
            // 
            // AppTabCtrl
            // 
            this.AppTabCtrl.Controls.Add(this.tabJobsActive);
            this.AppTabCtrl.Controls.Add(this.tabJobQueued);
            this.AppTabCtrl.Controls.Add(this.tabJobsCompleted);
            this.AppTabCtrl.Controls.Add(this.tabJobsFailed);
            this.AppTabCtrl.Controls.Add(this.tabWatches);
            this.AppTabCtrl.Controls.Add(this.tabCarbonMachines);
            this.AppTabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppTabCtrl.Location = new System.Drawing.Point(0, 0);
            this.AppTabCtrl.Name = "AppTabCtrl";
            this.AppTabCtrl.SelectedIndex = 0;
            this.AppTabCtrl.Size = new System.Drawing.Size(776, 629);
            this.AppTabCtrl.TabIndex = 0;
            this.AppTabCtrl.SelectedIndexChanged += new System.EventHandler(this.AppTabCtrl_SelectedIndexChanged);
            // 
            // HelpPanel_ActiveJobs
            // 
            this.HelpPanel_ActiveJobs.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.HelpPanel_ActiveJobs.BorderColor = System.Drawing.Color.Empty;
            this.HelpPanel_ActiveJobs.Controls.Add(this.Active_HelpLabel);
            this.HelpPanel_ActiveJobs.Location = new System.Drawing.Point(200, 60);
            this.HelpPanel_ActiveJobs.Name = "HelpPanel_ActiveJobs";
            this.HelpPanel_ActiveJobs.PanelColor = System.Drawing.SystemColors.Info;
            this.HelpPanel_ActiveJobs.Size = new System.Drawing.Size(360, 170);
            this.HelpPanel_ActiveJobs.TabIndex = 2;
            // 
            // Active_HelpLabel
            // 
            this.Active_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.Active_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Active_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Active_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.Active_HelpLabel.Name = "Active_HelpLabel";
            this.Active_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.Active_HelpLabel.TabIndex = 0;
            // 
            // tabJobs_JobActiveListView
            // 
            this.tabJobs_JobActiveListView.ContextMenuStrip = this.jobListContextMenu;
            this.tabJobs_JobActiveListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabJobs_JobActiveListView.FullRowSelect = true;
            this.tabJobs_JobActiveListView.HideSelection = false;
            this.tabJobs_JobActiveListView.Location = new System.Drawing.Point(0, 0);
            this.tabJobs_JobActiveListView.Name = "tabJobs_JobActiveListView";
            this.tabJobs_JobActiveListView.Size = new System.Drawing.Size(760, 300);
            this.tabJobs_JobActiveListView.TabIndex = 0;
            this.tabJobs_JobActiveListView.UseCompatibleStateImageBehavior = false;
            this.tabJobs_JobActiveListView.View = System.Windows.Forms.View.Details;
            this.tabJobs_JobActiveListView.SelectedIndexChanged += new System.EventHandler(this.JobListView_SelectedIndexChanged);
            this.tabJobs_JobActiveListView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.tabJobs_JobListView_ColumnWidthChanged);
            this.tabJobs_JobActiveListView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.tabJobs_JobListView_ColumnWidthChanging);
            this.tabJobs_JobActiveListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabJobs_JobActiveListView_MouseClick);
            // 
            // tabJobsActive_listDetails
            // 
            this.tabJobsActive_listDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrtabJobsActive_listDetails_Property,
            this.hdrtabJobsActive_listDetails_Value});
            this.tabJobsActive_listDetails.ContextMenuStrip = this.contextMenuCopyListItem;
            this.tabJobsActive_listDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabJobsActive_listDetails.FullRowSelect = true;
            this.tabJobsActive_listDetails.HideSelection = false;
            this.tabJobsActive_listDetails.Location = new System.Drawing.Point(0, 0);
            this.tabJobsActive_listDetails.MultiSelect = false;
            this.tabJobsActive_listDetails.Name = "tabJobsActive_listDetails";
            this.tabJobsActive_listDetails.Size = new System.Drawing.Size(760, 300);
            this.tabJobsActive_listDetails.TabIndex = 0;
            this.tabJobsActive_listDetails.UseCompatibleStateImageBehavior = false;
            this.tabJobsActive_listDetails.View = System.Windows.Forms.View.Details;
            // 
            // hdrtabJobsActive_listDetails_Property
            // 
            this.hdrtabJobsActive_listDetails_Property.Text = "Property";
            this.hdrtabJobsActive_listDetails_Property.Width = 200;
            // 
            // hdrtabJobsActive_listDetails_Value
            // 
            this.hdrtabJobsActive_listDetails_Value.Text = "Value";
            this.hdrtabJobsActive_listDetails_Value.Width = 500;
            // 
            // ctrlPreviewPicture
            // 
            this.ctrlPreviewPicture.BackColor = System.Drawing.Color.Black;
            this.ctrlPreviewPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlPreviewPicture.Location = new System.Drawing.Point(0, 21);
            this.ctrlPreviewPicture.Name = "ctrlPreviewPicture";
            this.ctrlPreviewPicture.Size = new System.Drawing.Size(200, 242);
            this.ctrlPreviewPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ctrlPreviewPicture.TabIndex = 1;
            this.ctrlPreviewPicture.TabStop = false;
            // 
            // ctrlPreviewMode
            // 
            this.ctrlPreviewMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlPreviewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctrlPreviewMode.Items.AddRange(new object[] {
            "No Preview",
            "Small, every 5 seconds",
            "Small, every second",
            "Large, every 5 seconds",
            "Large, every second"});
            this.ctrlPreviewMode.Location = new System.Drawing.Point(0, 0);
            this.ctrlPreviewMode.Name = "ctrlPreviewMode";
            this.ctrlPreviewMode.Size = new System.Drawing.Size(200, 21);
            this.ctrlPreviewMode.TabIndex = 0;
            this.ctrlPreviewMode.SelectedIndexChanged += new System.EventHandler(this.ctrlPreviewMode_SelectedIndexChanged);
            // 
            // splitJobsBottom
            // 
            this.splitJobsBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitJobsBottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitJobsBottom.Location = new System.Drawing.Point(3, 3);
            this.splitJobsBottom.Name = "splitJobsBottom";
            this.splitJobsBottom.Panel1.Controls.Add(this.tabJobsActive_listDetails);
            this.splitJobsBottom.Panel2.Controls.Add(this.ctrlPreviewPicture);
            this.splitJobsBottom.Panel2.Controls.Add(this.ctrlPreviewMode);
            this.splitJobsBottom.Size = new System.Drawing.Size(762, 597);
            this.splitJobsBottom.SplitterDistance = 556;
            this.splitJobsBottom.TabIndex = 0;
            // 
            // splitJobsActive
            // 
            this.splitJobsActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitJobsActive.Location = new System.Drawing.Point(3, 3);
            this.splitJobsActive.Name = "splitJobsActive";
            this.splitJobsActive.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitJobsActive.Panel1.Controls.Add(this.HelpPanel_ActiveJobs);
            this.splitJobsActive.Panel1.Controls.Add(this.tabJobs_JobActiveListView);
            this.splitJobsActive.Panel2.Controls.Add(this.splitJobsBottom);
            this.splitJobsActive.Size = new System.Drawing.Size(762, 597);
            this.splitJobsActive.SplitterDistance = 330;
            this.splitJobsActive.TabIndex = 0;
            // 
            // tabJobsActive
            // 
            this.tabJobsActive.Controls.Add(this.splitJobsActive);
            this.tabJobsActive.Location = new System.Drawing.Point(4, 22);
            this.tabJobsActive.Name = "tabJobsActive";
            this.tabJobsActive.Padding = new System.Windows.Forms.Padding(3);
            this.tabJobsActive.Size = new System.Drawing.Size(768, 603);
            this.tabJobsActive.TabIndex = 0;
            this.tabJobsActive.Text = "Active Jobs";
            this.tabJobsActive.UseVisualStyleBackColor = true;
            // 
            // QueuedJobs_HelpPanel
            // 
            this.QueuedJobs_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.QueuedJobs_HelpPanel.BorderColor = System.Drawing.Color.Empty;
            this.QueuedJobs_HelpPanel.Controls.Add(this.Queued_HelpLabel);
            this.QueuedJobs_HelpPanel.Location = new System.Drawing.Point(200, 60);
            this.QueuedJobs_HelpPanel.Name = "QueuedJobs_HelpPanel";
            this.QueuedJobs_HelpPanel.PanelColor = System.Drawing.SystemColors.Info;
            this.QueuedJobs_HelpPanel.Size = new System.Drawing.Size(360, 170);
            this.QueuedJobs_HelpPanel.TabIndex = 2;
            // 
            // Queued_HelpLabel
            // 
            this.Queued_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.Queued_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Queued_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Queued_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.Queued_HelpLabel.Name = "Queued_HelpLabel";
            this.Queued_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.Queued_HelpLabel.TabIndex = 0;
            // 
            // tabJobs_JobQueuedListView
            // 
            this.tabJobs_JobQueuedListView.ContextMenuStrip = this.jobListContextMenu;
            this.tabJobs_JobQueuedListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabJobs_JobQueuedListView.FullRowSelect = true;
            this.tabJobs_JobQueuedListView.HideSelection = false;
            this.tabJobs_JobQueuedListView.Location = new System.Drawing.Point(0, 0);
            this.tabJobs_JobQueuedListView.Name = "tabJobs_JobQueuedListView";
            this.tabJobs_JobQueuedListView.Size = new System.Drawing.Size(760, 300);
            this.tabJobs_JobQueuedListView.TabIndex = 0;
            this.tabJobs_JobQueuedListView.UseCompatibleStateImageBehavior = false;
            this.tabJobs_JobQueuedListView.View = System.Windows.Forms.View.Details;
            this.tabJobs_JobQueuedListView.SelectedIndexChanged += new System.EventHandler(this.tabJobs_JobQueuedListView_SelectedIndexChanged);
            // 
            // TabQueuedJobs_ListDetail
            // 
            this.TabQueuedJobs_ListDetail.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrTabQueuedJobs_ListDetail_Property,
            this.hdrTabQueuedJobs_ListDetail_Value});
            this.TabQueuedJobs_ListDetail.ContextMenuStrip = this.contextMenuCopyListItem;
            this.TabQueuedJobs_ListDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabQueuedJobs_ListDetail.FullRowSelect = true;
            this.TabQueuedJobs_ListDetail.HideSelection = false;
            this.TabQueuedJobs_ListDetail.Location = new System.Drawing.Point(0, 0);
            this.TabQueuedJobs_ListDetail.MultiSelect = false;
            this.TabQueuedJobs_ListDetail.Name = "TabQueuedJobs_ListDetail";
            this.TabQueuedJobs_ListDetail.Size = new System.Drawing.Size(760, 300);
            this.TabQueuedJobs_ListDetail.TabIndex = 0;
            this.TabQueuedJobs_ListDetail.UseCompatibleStateImageBehavior = false;
            this.TabQueuedJobs_ListDetail.View = System.Windows.Forms.View.Details;
            // 
            // hdrTabQueuedJobs_ListDetail_Property
            // 
            this.hdrTabQueuedJobs_ListDetail_Property.Text = "Property";
            this.hdrTabQueuedJobs_ListDetail_Property.Width = 200;
            // 
            // hdrTabQueuedJobs_ListDetail_Value
            // 
            this.hdrTabQueuedJobs_ListDetail_Value.Text = "Value";
            this.hdrTabQueuedJobs_ListDetail_Value.Width = 500;
            // 
            // lblQueuedUpdateMode
            // 
            this.lblQueuedUpdateMode.BackColor = System.Drawing.Color.Green;
            this.lblQueuedUpdateMode.ForeColor = System.Drawing.Color.White;
            this.lblQueuedUpdateMode.Location = new System.Drawing.Point(3, 3);
            this.lblQueuedUpdateMode.Name = "lblQueuedUpdateMode";
            this.lblQueuedUpdateMode.Size = new System.Drawing.Size(90, 23);
            this.lblQueuedUpdateMode.TabIndex = 0;
            this.lblQueuedUpdateMode.Text = "Automatic";
            this.lblQueuedUpdateMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnQueueManualUpdate
            // 
            this.btnQueueManualUpdate.Enabled = false;
            this.btnQueueManualUpdate.Location = new System.Drawing.Point(99, 3);
            this.btnQueueManualUpdate.Name = "btnQueueManualUpdate";
            this.btnQueueManualUpdate.Size = new System.Drawing.Size(90, 23);
            this.btnQueueManualUpdate.TabIndex = 1;
            this.btnQueueManualUpdate.Text = "Update";
            this.btnQueueManualUpdate.UseVisualStyleBackColor = true;
            this.btnQueueManualUpdate.Click += new System.EventHandler(this.btnQueueManualUpdate_Click);
            // 
            // panelQueuedUpdate
            // 
            this.panelQueuedUpdate.Controls.Add(this.btnQueueManualUpdate);
            this.panelQueuedUpdate.Controls.Add(this.lblQueuedUpdateMode);
            this.panelQueuedUpdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelQueuedUpdate.Location = new System.Drawing.Point(0, 0);
            this.panelQueuedUpdate.Name = "panelQueuedUpdate";
            this.panelQueuedUpdate.Size = new System.Drawing.Size(762, 29);
            this.panelQueuedUpdate.TabIndex = 1;
            // 
            // splitJobsQueued
            // 
            this.splitJobsQueued.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitJobsQueued.Location = new System.Drawing.Point(3, 3);
            this.splitJobsQueued.Name = "splitJobsQueued";
            this.splitJobsQueued.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitJobsQueued.Panel1.Controls.Add(this.QueuedJobs_HelpPanel);
            this.splitJobsQueued.Panel1.Controls.Add(this.tabJobs_JobQueuedListView);
            this.splitJobsQueued.Panel1.Controls.Add(this.panelQueuedUpdate);
            this.splitJobsQueued.Panel2.Controls.Add(this.TabQueuedJobs_ListDetail);
            this.splitJobsQueued.Size = new System.Drawing.Size(762, 597);
            this.splitJobsQueued.SplitterDistance = 330;
            this.splitJobsQueued.TabIndex = 0;
            // 
            // tabJobQueued
            // 
            this.tabJobQueued.Controls.Add(this.splitJobsQueued);
            this.tabJobQueued.Location = new System.Drawing.Point(4, 22);
            this.tabJobQueued.Name = "tabJobQueued";
            this.tabJobQueued.Padding = new System.Windows.Forms.Padding(3);
            this.tabJobQueued.Size = new System.Drawing.Size(768, 603);
            this.tabJobQueued.TabIndex = 0;
            this.tabJobQueued.Text = "Queued Jobs";
            this.tabJobQueued.UseVisualStyleBackColor = true;
            // 
            // CompletedJobs_HelpPanel
            // 
            this.CompletedJobs_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.CompletedJobs_HelpPanel.BorderColor = System.Drawing.Color.Empty;
            this.CompletedJobs_HelpPanel.Controls.Add(this.Completed_HelpLabel);
            this.CompletedJobs_HelpPanel.Location = new System.Drawing.Point(200, 60);
            this.CompletedJobs_HelpPanel.Name = "CompletedJobs_HelpPanel";
            this.CompletedJobs_HelpPanel.PanelColor = System.Drawing.SystemColors.Info;
            this.CompletedJobs_HelpPanel.Size = new System.Drawing.Size(360, 170);
            this.CompletedJobs_HelpPanel.TabIndex = 2;
            // 
            // Completed_HelpLabel
            // 
            this.Completed_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.Completed_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Completed_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Completed_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.Completed_HelpLabel.Name = "Completed_HelpLabel";
            this.Completed_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.Completed_HelpLabel.TabIndex = 0;
            // 
            // tabJobs_JobCompletedListView
            // 
            this.tabJobs_JobCompletedListView.ContextMenuStrip = this.jobListContextMenu;
            this.tabJobs_JobCompletedListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabJobs_JobCompletedListView.FullRowSelect = true;
            this.tabJobs_JobCompletedListView.HideSelection = false;
            this.tabJobs_JobCompletedListView.Location = new System.Drawing.Point(0, 0);
            this.tabJobs_JobCompletedListView.Name = "tabJobs_JobCompletedListView";
            this.tabJobs_JobCompletedListView.Size = new System.Drawing.Size(760, 300);
            this.tabJobs_JobCompletedListView.TabIndex = 0;
            this.tabJobs_JobCompletedListView.UseCompatibleStateImageBehavior = false;
            this.tabJobs_JobCompletedListView.View = System.Windows.Forms.View.Details;
            this.tabJobs_JobCompletedListView.SelectedIndexChanged += new System.EventHandler(this.tabJobs_JobCompletedListView_SelectedIndexChanged);
            // 
            // TabCompletedJobs_ListDetail
            // 
            this.TabCompletedJobs_ListDetail.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrTabCompletedJobs_ListDetail_Property,
            this.hdrTabCompletedJobs_ListDetail_Value});
            this.TabCompletedJobs_ListDetail.ContextMenuStrip = this.contextMenuCopyListItem;
            this.TabCompletedJobs_ListDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabCompletedJobs_ListDetail.FullRowSelect = true;
            this.TabCompletedJobs_ListDetail.HideSelection = false;
            this.TabCompletedJobs_ListDetail.Location = new System.Drawing.Point(0, 0);
            this.TabCompletedJobs_ListDetail.MultiSelect = false;
            this.TabCompletedJobs_ListDetail.Name = "TabCompletedJobs_ListDetail";
            this.TabCompletedJobs_ListDetail.Size = new System.Drawing.Size(760, 300);
            this.TabCompletedJobs_ListDetail.TabIndex = 0;
            this.TabCompletedJobs_ListDetail.UseCompatibleStateImageBehavior = false;
            this.TabCompletedJobs_ListDetail.View = System.Windows.Forms.View.Details;
            // 
            // hdrTabCompletedJobs_ListDetail_Property
            // 
            this.hdrTabCompletedJobs_ListDetail_Property.Text = "Property";
            this.hdrTabCompletedJobs_ListDetail_Property.Width = 200;
            // 
            // hdrTabCompletedJobs_ListDetail_Value
            // 
            this.hdrTabCompletedJobs_ListDetail_Value.Text = "Value";
            this.hdrTabCompletedJobs_ListDetail_Value.Width = 500;
            // 
            // lblCompletedUpdateMode
            // 
            this.lblCompletedUpdateMode.BackColor = System.Drawing.Color.Green;
            this.lblCompletedUpdateMode.ForeColor = System.Drawing.Color.White;
            this.lblCompletedUpdateMode.Location = new System.Drawing.Point(3, 3);
            this.lblCompletedUpdateMode.Name = "lblCompletedUpdateMode";
            this.lblCompletedUpdateMode.Size = new System.Drawing.Size(90, 23);
            this.lblCompletedUpdateMode.TabIndex = 0;
            this.lblCompletedUpdateMode.Text = "Automatic";
            this.lblCompletedUpdateMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCompletedManualUpdate
            // 
            this.btnCompletedManualUpdate.Enabled = false;
            this.btnCompletedManualUpdate.Location = new System.Drawing.Point(99, 3);
            this.btnCompletedManualUpdate.Name = "btnCompletedManualUpdate";
            this.btnCompletedManualUpdate.Size = new System.Drawing.Size(90, 23);
            this.btnCompletedManualUpdate.TabIndex = 1;
            this.btnCompletedManualUpdate.Text = "Update";
            this.btnCompletedManualUpdate.UseVisualStyleBackColor = true;
            this.btnCompletedManualUpdate.Click += new System.EventHandler(this.btnCompletedManualUpdate_Click);
            // 
            // panelCompletedUpdate
            // 
            this.panelCompletedUpdate.Controls.Add(this.btnCompletedManualUpdate);
            this.panelCompletedUpdate.Controls.Add(this.lblCompletedUpdateMode);
            this.panelCompletedUpdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCompletedUpdate.Location = new System.Drawing.Point(0, 0);
            this.panelCompletedUpdate.Name = "panelCompletedUpdate";
            this.panelCompletedUpdate.Size = new System.Drawing.Size(762, 29);
            this.panelCompletedUpdate.TabIndex = 1;
            // 
            // splitJobsCompleted
            // 
            this.splitJobsCompleted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitJobsCompleted.Location = new System.Drawing.Point(3, 3);
            this.splitJobsCompleted.Name = "splitJobsCompleted";
            this.splitJobsCompleted.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitJobsCompleted.Panel1.Controls.Add(this.CompletedJobs_HelpPanel);
            this.splitJobsCompleted.Panel1.Controls.Add(this.tabJobs_JobCompletedListView);
            this.splitJobsCompleted.Panel1.Controls.Add(this.panelCompletedUpdate);
            this.splitJobsCompleted.Panel2.Controls.Add(this.TabCompletedJobs_ListDetail);
            this.splitJobsCompleted.Size = new System.Drawing.Size(762, 597);
            this.splitJobsCompleted.SplitterDistance = 330;
            this.splitJobsCompleted.TabIndex = 0;
            // 
            // tabJobsCompleted
            // 
            this.tabJobsCompleted.Controls.Add(this.splitJobsCompleted);
            this.tabJobsCompleted.Location = new System.Drawing.Point(4, 22);
            this.tabJobsCompleted.Name = "tabJobsCompleted";
            this.tabJobsCompleted.Padding = new System.Windows.Forms.Padding(3);
            this.tabJobsCompleted.Size = new System.Drawing.Size(768, 603);
            this.tabJobsCompleted.TabIndex = 0;
            this.tabJobsCompleted.Text = "Completed Jobs";
            this.tabJobsCompleted.UseVisualStyleBackColor = true;
            // 
            // FailedJobs_HelpPanel
            // 
            this.FailedJobs_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.FailedJobs_HelpPanel.BorderColor = System.Drawing.Color.Empty;
            this.FailedJobs_HelpPanel.Controls.Add(this.Failed_HelpLabel);
            this.FailedJobs_HelpPanel.Location = new System.Drawing.Point(200, 60);
            this.FailedJobs_HelpPanel.Name = "FailedJobs_HelpPanel";
            this.FailedJobs_HelpPanel.PanelColor = System.Drawing.SystemColors.Info;
            this.FailedJobs_HelpPanel.Size = new System.Drawing.Size(360, 170);
            this.FailedJobs_HelpPanel.TabIndex = 2;
            // 
            // Failed_HelpLabel
            // 
            this.Failed_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.Failed_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Failed_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Failed_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.Failed_HelpLabel.Name = "Failed_HelpLabel";
            this.Failed_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.Failed_HelpLabel.TabIndex = 0;
            // 
            // tabJobs_JobErrorListView
            // 
            this.tabJobs_JobErrorListView.ContextMenuStrip = this.jobListContextMenu;
            this.tabJobs_JobErrorListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabJobs_JobErrorListView.FullRowSelect = true;
            this.tabJobs_JobErrorListView.HideSelection = false;
            this.tabJobs_JobErrorListView.Location = new System.Drawing.Point(0, 0);
            this.tabJobs_JobErrorListView.Name = "tabJobs_JobErrorListView";
            this.tabJobs_JobErrorListView.Size = new System.Drawing.Size(760, 300);
            this.tabJobs_JobErrorListView.TabIndex = 0;
            this.tabJobs_JobErrorListView.UseCompatibleStateImageBehavior = false;
            this.tabJobs_JobErrorListView.View = System.Windows.Forms.View.Details;
            this.tabJobs_JobErrorListView.SelectedIndexChanged += new System.EventHandler(this.tabJobs_JobErrorListView_SelectedIndexChanged);
            // 
            // TabFailedJobs_ListDetail
            // 
            this.TabFailedJobs_ListDetail.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrTabFailedJobs_ListDetail_Property,
            this.hdrTabFailedJobs_ListDetail_Value});
            this.TabFailedJobs_ListDetail.ContextMenuStrip = this.contextMenuCopyListItem;
            this.TabFailedJobs_ListDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabFailedJobs_ListDetail.FullRowSelect = true;
            this.TabFailedJobs_ListDetail.HideSelection = false;
            this.TabFailedJobs_ListDetail.Location = new System.Drawing.Point(0, 0);
            this.TabFailedJobs_ListDetail.MultiSelect = false;
            this.TabFailedJobs_ListDetail.Name = "TabFailedJobs_ListDetail";
            this.TabFailedJobs_ListDetail.Size = new System.Drawing.Size(760, 300);
            this.TabFailedJobs_ListDetail.TabIndex = 0;
            this.TabFailedJobs_ListDetail.UseCompatibleStateImageBehavior = false;
            this.TabFailedJobs_ListDetail.View = System.Windows.Forms.View.Details;
            // 
            // hdrTabFailedJobs_ListDetail_Property
            // 
            this.hdrTabFailedJobs_ListDetail_Property.Text = "Property";
            this.hdrTabFailedJobs_ListDetail_Property.Width = 200;
            // 
            // hdrTabFailedJobs_ListDetail_Value
            // 
            this.hdrTabFailedJobs_ListDetail_Value.Text = "Value";
            this.hdrTabFailedJobs_ListDetail_Value.Width = 500;
            // 
            // lblFailedUpdateMode
            // 
            this.lblFailedUpdateMode.BackColor = System.Drawing.Color.Green;
            this.lblFailedUpdateMode.ForeColor = System.Drawing.Color.White;
            this.lblFailedUpdateMode.Location = new System.Drawing.Point(3, 3);
            this.lblFailedUpdateMode.Name = "lblFailedUpdateMode";
            this.lblFailedUpdateMode.Size = new System.Drawing.Size(90, 23);
            this.lblFailedUpdateMode.TabIndex = 0;
            this.lblFailedUpdateMode.Text = "Automatic";
            this.lblFailedUpdateMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnFailedManualUpdate
            // 
            this.btnFailedManualUpdate.Enabled = false;
            this.btnFailedManualUpdate.Location = new System.Drawing.Point(99, 3);
            this.btnFailedManualUpdate.Name = "btnFailedManualUpdate";
            this.btnFailedManualUpdate.Size = new System.Drawing.Size(90, 23);
            this.btnFailedManualUpdate.TabIndex = 1;
            this.btnFailedManualUpdate.Text = "Update";
            this.btnFailedManualUpdate.UseVisualStyleBackColor = true;
            this.btnFailedManualUpdate.Click += new System.EventHandler(this.btnFailedManualUpdate_Click);
            // 
            // panelFailedUpdate
            // 
            this.panelFailedUpdate.Controls.Add(this.btnFailedManualUpdate);
            this.panelFailedUpdate.Controls.Add(this.lblFailedUpdateMode);
            this.panelFailedUpdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFailedUpdate.Location = new System.Drawing.Point(0, 0);
            this.panelFailedUpdate.Name = "panelFailedUpdate";
            this.panelFailedUpdate.Size = new System.Drawing.Size(762, 29);
            this.panelFailedUpdate.TabIndex = 1;
            // 
            // splitJobsFailed
            // 
            this.splitJobsFailed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitJobsFailed.Location = new System.Drawing.Point(3, 3);
            this.splitJobsFailed.Name = "splitJobsFailed";
            this.splitJobsFailed.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitJobsFailed.Panel1.Controls.Add(this.FailedJobs_HelpPanel);
            this.splitJobsFailed.Panel1.Controls.Add(this.tabJobs_JobErrorListView);
            this.splitJobsFailed.Panel1.Controls.Add(this.panelFailedUpdate);
            this.splitJobsFailed.Panel2.Controls.Add(this.TabFailedJobs_ListDetail);
            this.splitJobsFailed.Size = new System.Drawing.Size(762, 597);
            this.splitJobsFailed.SplitterDistance = 330;
            this.splitJobsFailed.TabIndex = 0;
            // 
            // tabJobsFailed
            // 
            this.tabJobsFailed.Controls.Add(this.splitJobsFailed);
            this.tabJobsFailed.Location = new System.Drawing.Point(4, 22);
            this.tabJobsFailed.Name = "tabJobsFailed";
            this.tabJobsFailed.Padding = new System.Windows.Forms.Padding(3);
            this.tabJobsFailed.Size = new System.Drawing.Size(768, 603);
            this.tabJobsFailed.TabIndex = 0;
            this.tabJobsFailed.Text = "Failed Jobs";
            this.tabJobsFailed.UseVisualStyleBackColor = true;
            // 
            // WatchFolder_HelpPanel
            // 
            this.WatchFolder_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.WatchFolder_HelpPanel.BorderColor = System.Drawing.Color.Empty;
            this.WatchFolder_HelpPanel.Controls.Add(this.WatchFolder_HelpLabel);
            this.WatchFolder_HelpPanel.Location = new System.Drawing.Point(200, 60);
            this.WatchFolder_HelpPanel.Name = "WatchFolder_HelpPanel";
            this.WatchFolder_HelpPanel.PanelColor = System.Drawing.SystemColors.Info;
            this.WatchFolder_HelpPanel.Size = new System.Drawing.Size(360, 170);
            this.WatchFolder_HelpPanel.TabIndex = 2;
            // 
            // WatchFolder_HelpLabel
            // 
            this.WatchFolder_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.WatchFolder_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WatchFolder_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WatchFolder_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.WatchFolder_HelpLabel.Name = "WatchFolder_HelpLabel";
            this.WatchFolder_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.WatchFolder_HelpLabel.TabIndex = 0;
            // 
            // tabWatches_WatchListView
            // 
            this.tabWatches_WatchListView.CheckBoxes = true;
            this.tabWatches_WatchListView.ContextMenuStrip = this.contextMenuWatchList;
            this.tabWatches_WatchListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWatches_WatchListView.FullRowSelect = true;
            this.tabWatches_WatchListView.HideSelection = false;
            this.tabWatches_WatchListView.Location = new System.Drawing.Point(0, 0);
            this.tabWatches_WatchListView.Name = "tabWatches_WatchListView";
            this.tabWatches_WatchListView.Size = new System.Drawing.Size(760, 300);
            this.tabWatches_WatchListView.TabIndex = 0;
            this.tabWatches_WatchListView.UseCompatibleStateImageBehavior = false;
            this.tabWatches_WatchListView.View = System.Windows.Forms.View.Details;
            this.tabWatches_WatchListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.tabWatches_WatchListView_ItemCheck);
            this.tabWatches_WatchListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.tabWatches_WatchListView_ItemChecked);
            this.tabWatches_WatchListView.SelectedIndexChanged += new System.EventHandler(this.tabWatches_WatchListView_SelectedIndexChanged);
            this.tabWatches_WatchListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabWatches_WatchListView_MouseDown);
            this.tabWatches_WatchListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabWatches_WatchListView_MouseUp);
            // 
            // tabWatches_DetailView
            // 
            this.tabWatches_DetailView.ContextMenuStrip = this.contextMenuCopyListItem;
            this.tabWatches_DetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWatches_DetailView.FullRowSelect = true;
            this.tabWatches_DetailView.HideSelection = false;
            this.tabWatches_DetailView.Location = new System.Drawing.Point(0, 0);
            this.tabWatches_DetailView.MultiSelect = false;
            this.tabWatches_DetailView.Name = "tabWatches_DetailView";
            this.tabWatches_DetailView.Size = new System.Drawing.Size(762, 263);
            this.tabWatches_DetailView.TabIndex = 0;
            this.tabWatches_DetailView.UseCompatibleStateImageBehavior = false;
            this.tabWatches_DetailView.View = System.Windows.Forms.View.Details;
            // 
            // tabWatches_AddWatchBtn
            // 
            this.tabWatches_AddWatchBtn.Location = new System.Drawing.Point(3, 3);
            this.tabWatches_AddWatchBtn.Name = "tabWatches_AddWatchBtn";
            this.tabWatches_AddWatchBtn.Size = new System.Drawing.Size(90, 23);
            this.tabWatches_AddWatchBtn.TabIndex = 1;
            this.tabWatches_AddWatchBtn.Text = "Add...";
            this.tabWatches_AddWatchBtn.UseVisualStyleBackColor = true;
            this.tabWatches_AddWatchBtn.Click += new System.EventHandler(this.tabWatches_AddWatchBtn_Click);
            // 
            // btnEditWatch
            // 
            this.btnEditWatch.Enabled = false;
            this.btnEditWatch.Location = new System.Drawing.Point(99, 3);
            this.btnEditWatch.Name = "btnEditWatch";
            this.btnEditWatch.Size = new System.Drawing.Size(90, 23);
            this.btnEditWatch.TabIndex = 1;
            this.btnEditWatch.Text = "Edit...";
            this.btnEditWatch.UseVisualStyleBackColor = true;
            this.btnEditWatch.Click += new System.EventHandler(this.btnEditWatch_Click);
            // 
            // btnDeleteWatch
            // 
            this.btnDeleteWatch.Enabled = false;
            this.btnDeleteWatch.Location = new System.Drawing.Point(195, 3);
            this.btnDeleteWatch.Name = "btnDeleteWatch";
            this.btnDeleteWatch.Size = new System.Drawing.Size(90, 23);
            this.btnDeleteWatch.TabIndex = 1;
            this.btnDeleteWatch.Text = "Delete";
            this.btnDeleteWatch.UseVisualStyleBackColor = true;
            this.btnDeleteWatch.Click += new System.EventHandler(this.btnDeleteWatch_Click);
            // 
            // btnAddJob
            // 
            this.btnAddJob.Location = new System.Drawing.Point(291, 3);
            this.btnAddJob.Name = "btnAddJob";
            this.btnAddJob.Size = new System.Drawing.Size(90, 23);
            this.btnAddJob.TabIndex = 1;
            this.btnAddJob.Text = "Add Job...";
            this.btnAddJob.UseVisualStyleBackColor = true;
            this.btnAddJob.Click += new System.EventHandler(this.btnAddJob_Click);
            // 
            // panelWatchButtons
            // 
            this.panelWatchButtons.Controls.Add(this.btnAddJob);
            this.panelWatchButtons.Controls.Add(this.btnDeleteWatch);
            this.panelWatchButtons.Controls.Add(this.btnEditWatch);
            this.panelWatchButtons.Controls.Add(this.tabWatches_AddWatchBtn);
            this.panelWatchButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWatchButtons.Location = new System.Drawing.Point(0, 0);
            this.panelWatchButtons.Name = "panelWatchButtons";
            this.panelWatchButtons.Size = new System.Drawing.Size(762, 29);
            this.panelWatchButtons.TabIndex = 1;
            // 
            // splitWatches
            // 
            this.splitWatches.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitWatches.Location = new System.Drawing.Point(3, 3);
            this.splitWatches.Name = "splitWatches";
            this.splitWatches.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitWatches.Panel1.Controls.Add(this.WatchFolder_HelpPanel);
            this.splitWatches.Panel1.Controls.Add(this.tabWatches_WatchListView);
            this.splitWatches.Panel1.Controls.Add(this.panelWatchButtons);
            this.splitWatches.Panel2.Controls.Add(this.tabWatches_DetailView);
            this.splitWatches.Size = new System.Drawing.Size(762, 597);
            this.splitWatches.SplitterDistance = 330;
            this.splitWatches.TabIndex = 0;
            // 
            // tabWatches
            // 
            this.tabWatches.Controls.Add(this.splitWatches);
            this.tabWatches.Location = new System.Drawing.Point(4, 22);
            this.tabWatches.Name = "tabWatches";
            this.tabWatches.Padding = new System.Windows.Forms.Padding(3);
            this.tabWatches.Size = new System.Drawing.Size(768, 603);
            this.tabWatches.TabIndex = 0;
            this.tabWatches.Text = "Watch Folders";
            this.tabWatches.UseVisualStyleBackColor = true;
            // 
            // AgentMachines_HelpPanel
            // 
            this.AgentMachines_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.AgentMachines_HelpPanel.BorderColor = System.Drawing.Color.Empty;
            this.AgentMachines_HelpPanel.Controls.Add(this.AgentMachine_HelpLabel);
            this.AgentMachines_HelpPanel.Location = new System.Drawing.Point(200, 60);
            this.AgentMachines_HelpPanel.Name = "AgentMachines_HelpPanel";
            this.AgentMachines_HelpPanel.PanelColor = System.Drawing.SystemColors.Info;
            this.AgentMachines_HelpPanel.Size = new System.Drawing.Size(360, 170);
            this.AgentMachines_HelpPanel.TabIndex = 2;
            // 
            // AgentMachine_HelpLabel
            // 
            this.AgentMachine_HelpLabel.BackColor = System.Drawing.Color.Transparent;
            this.AgentMachine_HelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AgentMachine_HelpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AgentMachine_HelpLabel.Location = new System.Drawing.Point(4, 4);
            this.AgentMachine_HelpLabel.Name = "AgentMachine_HelpLabel";
            this.AgentMachine_HelpLabel.Size = new System.Drawing.Size(347, 157);
            this.AgentMachine_HelpLabel.TabIndex = 0;
            // 
            // TabFarm_ListView
            // 
            this.TabFarm_ListView.CheckBoxes = true;
            this.TabFarm_ListView.ContextMenuStrip = this.contextMenuStripFarmTab;
            this.TabFarm_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabFarm_ListView.FullRowSelect = true;
            this.TabFarm_ListView.HideSelection = false;
            this.TabFarm_ListView.Location = new System.Drawing.Point(0, 0);
            this.TabFarm_ListView.Name = "TabFarm_ListView";
            this.TabFarm_ListView.Size = new System.Drawing.Size(760, 300);
            this.TabFarm_ListView.TabIndex = 0;
            this.TabFarm_ListView.UseCompatibleStateImageBehavior = false;
            this.TabFarm_ListView.View = System.Windows.Forms.View.Details;
            this.TabFarm_ListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.TabFarm_ListView_ItemCheck);
            this.TabFarm_ListView.SelectedIndexChanged += new System.EventHandler(this.TabFarm_ListView_SelectedIndexChanged);
            // 
            // btn_EditNodeSettings
            // 
            this.btn_EditNodeSettings.Enabled = false;
            this.btn_EditNodeSettings.Location = new System.Drawing.Point(3, 3);
            this.btn_EditNodeSettings.Name = "btn_EditNodeSettings";
            this.btn_EditNodeSettings.Size = new System.Drawing.Size(140, 23);
            this.btn_EditNodeSettings.TabIndex = 1;
            this.btn_EditNodeSettings.Text = "Edit Node Settings...";
            this.btn_EditNodeSettings.UseVisualStyleBackColor = true;
            this.btn_EditNodeSettings.Click += new System.EventHandler(this.btn_EditNodeSettings_Click);
            // 
            // panelFarmButtons
            // 
            this.panelFarmButtons.Controls.Add(this.btn_EditNodeSettings);
            this.panelFarmButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFarmButtons.Location = new System.Drawing.Point(0, 0);
            this.panelFarmButtons.Name = "panelFarmButtons";
            this.panelFarmButtons.Size = new System.Drawing.Size(762, 29);
            this.panelFarmButtons.TabIndex = 1;
            // 
            // tabCarbonMachines
            // 
            this.tabCarbonMachines.Controls.Add(this.AgentMachines_HelpPanel);
            this.tabCarbonMachines.Controls.Add(this.TabFarm_ListView);
            this.tabCarbonMachines.Controls.Add(this.panelFarmButtons);
            this.tabCarbonMachines.Location = new System.Drawing.Point(4, 22);
            this.tabCarbonMachines.Name = "tabCarbonMachines";
            this.tabCarbonMachines.Padding = new System.Windows.Forms.Padding(3);
            this.tabCarbonMachines.Size = new System.Drawing.Size(768, 603);
            this.tabCarbonMachines.TabIndex = 0;
            this.tabCarbonMachines.Text = "Machines";
            this.tabCarbonMachines.UseVisualStyleBackColor = true;
            // 
            // tabRetrieve_ServerBrowse_AssetsListView
            // 
            this.tabRetrieve_ServerBrowse_AssetsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRetrieve_ServerBrowse_AssetsListView.FullRowSelect = true;
            this.tabRetrieve_ServerBrowse_AssetsListView.Location = new System.Drawing.Point(3, 3);
            this.tabRetrieve_ServerBrowse_AssetsListView.Name = "tabRetrieve_ServerBrowse_AssetsListView";
            this.tabRetrieve_ServerBrowse_AssetsListView.Size = new System.Drawing.Size(512, 597);
            this.tabRetrieve_ServerBrowse_AssetsListView.TabIndex = 0;
            this.tabRetrieve_ServerBrowse_AssetsListView.UseCompatibleStateImageBehavior = false;
            this.tabRetrieve_ServerBrowse_AssetsListView.View = System.Windows.Forms.View.Details;
            this.tabRetrieve_ServerBrowse_AssetsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.tabRetrieve_ServerBrowse_AssetsListView_ColumnClick);
            this.tabRetrieve_ServerBrowse_AssetsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabRetrieve_ServerBrowse_AssetsListView_MouseDown);
            // 
            // tabRetrieve_tabDst_PresetList
            // 
            this.tabRetrieve_tabDst_PresetList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRetrieve_tabDst_PresetList.Location = new System.Drawing.Point(0, 0);
            this.tabRetrieve_tabDst_PresetList.Name = "tabRetrieve_tabDst_PresetList";
            this.tabRetrieve_tabDst_PresetList.Size = new System.Drawing.Size(250, 550);
            this.tabRetrieve_tabDst_PresetList.TabIndex = 0;
            // 
            // TargetPresetDefault
            // 
            this.TargetPresetDefault.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TargetPresetDefault.Location = new System.Drawing.Point(0, 550);
            this.TargetPresetDefault.Name = "TargetPresetDefault";
            this.TargetPresetDefault.Size = new System.Drawing.Size(250, 24);
            this.TargetPresetDefault.TabIndex = 1;
            this.TargetPresetDefault.Text = "Use the preset's default folder";
            this.TargetPresetDefault.UseVisualStyleBackColor = true;
            // 
            // tabRetrieve_tabDst_PresetFileFolder
            // 
            this.tabRetrieve_tabDst_PresetFileFolder.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabRetrieve_tabDst_PresetFileFolder.Location = new System.Drawing.Point(0, 574);
            this.tabRetrieve_tabDst_PresetFileFolder.Name = "tabRetrieve_tabDst_PresetFileFolder";
            this.tabRetrieve_tabDst_PresetFileFolder.Size = new System.Drawing.Size(250, 20);
            this.tabRetrieve_tabDst_PresetFileFolder.TabIndex = 2;
            // 
            // panelRetrieveDestination
            // 
            this.panelRetrieveDestination.Controls.Add(this.tabRetrieve_tabDst_PresetList);
            this.panelRetrieveDestination.Controls.Add(this.TargetPresetDefault);
            this.panelRetrieveDestination.Controls.Add(this.tabRetrieve_tabDst_PresetFileFolder);
            this.panelRetrieveDestination.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRetrieveDestination.Location = new System.Drawing.Point(515, 3);
            this.panelRetrieveDestination.Name = "panelRetrieveDestination";
            this.panelRetrieveDestination.Size = new System.Drawing.Size(250, 597);
            this.panelRetrieveDestination.TabIndex = 1;
            // 
            // tabRetrieve
            // 
            this.tabRetrieve.Controls.Add(this.tabRetrieve_ServerBrowse_AssetsListView);
            this.tabRetrieve.Controls.Add(this.panelRetrieveDestination);
            this.tabRetrieve.Location = new System.Drawing.Point(4, 22);
            this.tabRetrieve.Name = "tabRetrieve";
            this.tabRetrieve.Padding = new System.Windows.Forms.Padding(3);
            this.tabRetrieve.Size = new System.Drawing.Size(768, 603);
            this.tabRetrieve.TabIndex = 0;
            this.tabRetrieve.Text = "Retrieve";
            this.tabRetrieve.UseVisualStyleBackColor = true;
            // 
            // priority1ToolStripMenuItem
            // 
            this.priority1ToolStripMenuItem.Name = "priority1ToolStripMenuItem";
            this.priority1ToolStripMenuItem.Text = "1";
            this.priority1ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority2ToolStripMenuItem
            // 
            this.priority2ToolStripMenuItem.Name = "priority2ToolStripMenuItem";
            this.priority2ToolStripMenuItem.Text = "2";
            this.priority2ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority3ToolStripMenuItem
            // 
            this.priority3ToolStripMenuItem.Name = "priority3ToolStripMenuItem";
            this.priority3ToolStripMenuItem.Text = "3";
            this.priority3ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority4ToolStripMenuItem
            // 
            this.priority4ToolStripMenuItem.Name = "priority4ToolStripMenuItem";
            this.priority4ToolStripMenuItem.Text = "4";
            this.priority4ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority5ToolStripMenuItem
            // 
            this.priority5ToolStripMenuItem.Name = "priority5ToolStripMenuItem";
            this.priority5ToolStripMenuItem.Text = "5";
            this.priority5ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority6ToolStripMenuItem
            // 
            this.priority6ToolStripMenuItem.Name = "priority6ToolStripMenuItem";
            this.priority6ToolStripMenuItem.Text = "6";
            this.priority6ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority7ToolStripMenuItem
            // 
            this.priority7ToolStripMenuItem.Name = "priority7ToolStripMenuItem";
            this.priority7ToolStripMenuItem.Text = "7";
            this.priority7ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority8ToolStripMenuItem
            // 
            this.priority8ToolStripMenuItem.Name = "priority8ToolStripMenuItem";
            this.priority8ToolStripMenuItem.Text = "8";
            this.priority8ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority9ToolStripMenuItem
            // 
            this.priority9ToolStripMenuItem.Name = "priority9ToolStripMenuItem";
            this.priority9ToolStripMenuItem.Text = "9";
            this.priority9ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // priority10ToolStripMenuItem
            // 
            this.priority10ToolStripMenuItem.Name = "priority10ToolStripMenuItem";
            this.priority10ToolStripMenuItem.Text = "10";
            this.priority10ToolStripMenuItem.Click += new System.EventHandler(this.renderNowToolStripMenuItem_Click);
            // 
            // renderNow1ToolStripMenuItem
            // 
            this.renderNow1ToolStripMenuItem.Name = "renderNow1ToolStripMenuItem";
            this.renderNow1ToolStripMenuItem.Text = "1";
            this.renderNow1ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow2ToolStripMenuItem
            // 
            this.renderNow2ToolStripMenuItem.Name = "renderNow2ToolStripMenuItem";
            this.renderNow2ToolStripMenuItem.Text = "2";
            this.renderNow2ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow3ToolStripMenuItem
            // 
            this.renderNow3ToolStripMenuItem.Name = "renderNow3ToolStripMenuItem";
            this.renderNow3ToolStripMenuItem.Text = "3";
            this.renderNow3ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow4ToolStripMenuItem
            // 
            this.renderNow4ToolStripMenuItem.Name = "renderNow4ToolStripMenuItem";
            this.renderNow4ToolStripMenuItem.Text = "4";
            this.renderNow4ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow5ToolStripMenuItem
            // 
            this.renderNow5ToolStripMenuItem.Name = "renderNow5ToolStripMenuItem";
            this.renderNow5ToolStripMenuItem.Text = "5";
            this.renderNow5ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow6ToolStripMenuItem
            // 
            this.renderNow6ToolStripMenuItem.Name = "renderNow6ToolStripMenuItem";
            this.renderNow6ToolStripMenuItem.Text = "6";
            this.renderNow6ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow7ToolStripMenuItem
            // 
            this.renderNow7ToolStripMenuItem.Name = "renderNow7ToolStripMenuItem";
            this.renderNow7ToolStripMenuItem.Text = "7";
            this.renderNow7ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow8ToolStripMenuItem
            // 
            this.renderNow8ToolStripMenuItem.Name = "renderNow8ToolStripMenuItem";
            this.renderNow8ToolStripMenuItem.Text = "8";
            this.renderNow8ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow9ToolStripMenuItem
            // 
            this.renderNow9ToolStripMenuItem.Name = "renderNow9ToolStripMenuItem";
            this.renderNow9ToolStripMenuItem.Text = "9";
            this.renderNow9ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // renderNow10ToolStripMenuItem
            // 
            this.renderNow10ToolStripMenuItem.Name = "renderNow10ToolStripMenuItem";
            this.renderNow10ToolStripMenuItem.Text = "10";
            this.renderNow10ToolStripMenuItem.Click += new System.EventHandler(this.changePriorityAndrenderNowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Stop";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Text = "Pause";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
            // 
            // requeueToolStripMenuItem
            // 
            this.requeueToolStripMenuItem.Name = "requeueToolStripMenuItem";
            this.requeueToolStripMenuItem.Text = "Requeue";
            this.requeueToolStripMenuItem.Click += new System.EventHandler(this.requeueToolStripMenuItem_Click);
            // 
            // setPriorityToolStripMenuItem
            // 
            this.setPriorityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.priority1ToolStripMenuItem,
            this.priority2ToolStripMenuItem,
            this.priority3ToolStripMenuItem,
            this.priority4ToolStripMenuItem,
            this.priority5ToolStripMenuItem,
            this.priority6ToolStripMenuItem,
            this.priority7ToolStripMenuItem,
            this.priority8ToolStripMenuItem,
            this.priority9ToolStripMenuItem,
            this.priority10ToolStripMenuItem});
            this.setPriorityToolStripMenuItem.Name = "setPriorityToolStripMenuItem";
            this.setPriorityToolStripMenuItem.Text = "Set Priority";
            // 
            // startNowToolStripMenuItem
            // 
            this.startNowToolStripMenuItem.Name = "startNowToolStripMenuItem";
            this.startNowToolStripMenuItem.Text = "Start Now";
            this.startNowToolStripMenuItem.Click += new System.EventHandler(this.startNowToolStripMenuItem_Click);
            // 
            // changePriorityAndRenderNowToolStripMenuItem
            // 
            this.changePriorityAndRenderNowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renderNow1ToolStripMenuItem,
            this.renderNow2ToolStripMenuItem,
            this.renderNow3ToolStripMenuItem,
            this.renderNow4ToolStripMenuItem,
            this.renderNow5ToolStripMenuItem,
            this.renderNow6ToolStripMenuItem,
            this.renderNow7ToolStripMenuItem,
            this.renderNow8ToolStripMenuItem,
            this.renderNow9ToolStripMenuItem,
            this.renderNow10ToolStripMenuItem});
            this.changePriorityAndRenderNowToolStripMenuItem.Name = "changePriorityAndRenderNowToolStripMenuItem";
            this.changePriorityAndRenderNowToolStripMenuItem.Text = "Change Priority and Render Now";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // jobListContext_KillJob
            // 
            this.jobListContext_KillJob.Name = "jobListContext_KillJob";
            this.jobListContext_KillJob.ShortcutKeyDisplayString = "Del";
            this.jobListContext_KillJob.Text = "Delete";
            this.jobListContext_KillJob.Click += new System.EventHandler(this.jobListContext_KillJob_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+A";
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // jobListContextMenu
            // 
            this.jobListContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.pauseToolStripMenuItem,
            this.requeueToolStripMenuItem,
            this.setPriorityToolStripMenuItem,
            this.startNowToolStripMenuItem,
            this.changePriorityAndRenderNowToolStripMenuItem,
            this.toolStripSeparator4,
            this.jobListContext_KillJob,
            this.selectAllToolStripMenuItem});
            this.jobListContextMenu.Name = "jobListContextMenu";
            this.jobListContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.jobListContextMenu_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // cloneToolStripMenuItem
            // 
            this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
            this.cloneToolStripMenuItem.Text = "Clone";
            this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Text = "Edit...";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.contextMenuWatchList_edit_Click);
            // 
            // goToFolderToolStripMenuItem
            // 
            this.goToFolderToolStripMenuItem.Name = "goToFolderToolStripMenuItem";
            this.goToFolderToolStripMenuItem.Text = "Go to Folder";
            this.goToFolderToolStripMenuItem.Click += new System.EventHandler(this.goToFolderToolStripMenuItem_Click);
            // 
            // contextMenuWatchList
            // 
            this.contextMenuWatchList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.cloneToolStripMenuItem,
            this.editToolStripMenuItem,
            this.goToFolderToolStripMenuItem});
            this.contextMenuWatchList.Name = "contextMenuWatchList";
            this.contextMenuWatchList.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuWatchList_Opening);
            // 
            // copyToClipboard
            // 
            this.copyToClipboard.Name = "copyToClipboard";
            this.copyToClipboard.Text = "Copy Value";
            this.copyToClipboard.Click += new System.EventHandler(this.copyToClipboard_Click);
            // 
            // contextMenuCopyListItem
            // 
            this.contextMenuCopyListItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboard});
            this.contextMenuCopyListItem.Name = "contextMenuCopyListItem";
            this.contextMenuCopyListItem.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuCopyListItem_Opening);
            // 
            // machineSetupToolStripMenuItem
            // 
            this.machineSetupToolStripMenuItem.Name = "machineSetupToolStripMenuItem";
            this.machineSetupToolStripMenuItem.Text = "Machine Setup...";
            this.machineSetupToolStripMenuItem.Click += new System.EventHandler(this.machineSetupToolStripMenuItem_Click);
            // 
            // kernelPropertiesToolStripMenuItem
            // 
            this.kernelPropertiesToolStripMenuItem.Name = "kernelPropertiesToolStripMenuItem";
            this.kernelPropertiesToolStripMenuItem.Text = "Kernel Properties...";
            this.kernelPropertiesToolStripMenuItem.Click += new System.EventHandler(this.kernelPropertiesToolStripMenuItem_Click);
            // 
            // contextMenuStripFarmTab
            // 
            this.contextMenuStripFarmTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.machineSetupToolStripMenuItem,
            this.kernelPropertiesToolStripMenuItem});
            this.contextMenuStripFarmTab.Name = "contextMenuStripFarmTab";
            this.contextMenuStripFarmTab.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFarmTab_Opening);
            // 
            // timerMaintainJobList
            // 
            this.timerMaintainJobList.Enabled = true;
            this.timerMaintainJobList.Interval = 1000;
            this.timerMaintainJobList.Tick += new System.EventHandler(this.timerMaintainJobList_Tick);
            // 
            // timerMaintainWatchList
            // 
            this.timerMaintainWatchList.Enabled = true;
            this.timerMaintainWatchList.Interval = 2000;
            this.timerMaintainWatchList.Tick += new System.EventHandler(this.timerMaintainWatchList_Tick);
            // 
            // timerGetPrvImage
            // 
            this.timerGetPrvImage.Enabled = true;
            this.timerGetPrvImage.Interval = 5000;
            this.timerGetPrvImage.Tick += new System.EventHandler(this.timerGetPrvImage_Tick);
            // 
            // timerGetPrvImageList
            // 
            this.timerGetPrvImageList.Enabled = true;
            this.timerGetPrvImageList.Interval = 1000;
            this.timerGetPrvImageList.Tick += new System.EventHandler(this.timerGetPrvImageList_Tick);
            // 
            // timerMaintain
            // 
            this.timerMaintain.Interval = 1000;
            this.timerMaintain.Tick += new System.EventHandler(this.timerMaintain_Tick);
            // 
            // CarbonManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.toolStripServer);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "CarbonManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Transcoding Admin";
            this.Load += new System.EventHandler(this.CarbonManager_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CarbonManager_KeyDown);
            this.contextMenuStripFarmTab.ResumeLayout(false);
            this.contextMenuCopyListItem.ResumeLayout(false);
            this.contextMenuWatchList.ResumeLayout(false);
            this.jobListContextMenu.ResumeLayout(false);
            this.tabRetrieve.ResumeLayout(false);
            this.panelRetrieveDestination.ResumeLayout(false);
            this.tabCarbonMachines.ResumeLayout(false);
            this.panelFarmButtons.ResumeLayout(false);
            this.AgentMachines_HelpPanel.ResumeLayout(false);
            this.tabWatches.ResumeLayout(false);
            this.splitWatches.Panel1.ResumeLayout(false);
            this.splitWatches.Panel2.ResumeLayout(false);
            this.splitWatches.ResumeLayout(false);
            this.panelWatchButtons.ResumeLayout(false);
            this.WatchFolder_HelpPanel.ResumeLayout(false);
            this.tabJobsFailed.ResumeLayout(false);
            this.splitJobsFailed.Panel1.ResumeLayout(false);
            this.splitJobsFailed.Panel2.ResumeLayout(false);
            this.splitJobsFailed.ResumeLayout(false);
            this.panelFailedUpdate.ResumeLayout(false);
            this.FailedJobs_HelpPanel.ResumeLayout(false);
            this.tabJobsCompleted.ResumeLayout(false);
            this.splitJobsCompleted.Panel1.ResumeLayout(false);
            this.splitJobsCompleted.Panel2.ResumeLayout(false);
            this.splitJobsCompleted.ResumeLayout(false);
            this.panelCompletedUpdate.ResumeLayout(false);
            this.CompletedJobs_HelpPanel.ResumeLayout(false);
            this.tabJobQueued.ResumeLayout(false);
            this.splitJobsQueued.Panel1.ResumeLayout(false);
            this.splitJobsQueued.Panel2.ResumeLayout(false);
            this.splitJobsQueued.ResumeLayout(false);
            this.panelQueuedUpdate.ResumeLayout(false);
            this.QueuedJobs_HelpPanel.ResumeLayout(false);
            this.tabJobsActive.ResumeLayout(false);
            this.splitJobsActive.Panel1.ResumeLayout(false);
            this.splitJobsActive.Panel2.ResumeLayout(false);
            this.splitJobsActive.ResumeLayout(false);
            this.splitJobsBottom.Panel1.ResumeLayout(false);
            this.splitJobsBottom.Panel2.ResumeLayout(false);
            this.splitJobsBottom.ResumeLayout(false);
            this.HelpPanel_ActiveJobs.ResumeLayout(false);
            this.AppTabCtrl.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel2.ResumeLayout(false);
            this.splitContainer8.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBoxWatches.ResumeLayout(false);
            this.groupBoxWatches.PerformLayout();
            this.groupBoxJobs.ResumeLayout(false);
            this.groupBoxJobs.PerformLayout();
            this.groupBoxServer.ResumeLayout(false);
            this.groupBoxServer.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripServer.ResumeLayout(false);
            this.toolStripServer.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.MenuStrip menuStrip1;
        internal System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem listStyleToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem jobQueueGroupingToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem noneToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem statusToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem previewToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem menuItemNoPreview;
        internal System.Windows.Forms.ToolStripMenuItem menuItemPreviewInCorner;
        internal System.Windows.Forms.ToolStripMenuItem menuItemPreviewInList;
        internal System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem presetSettingsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem kernelSettingsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem applicationSettingsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem farmManagerToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem migrateCarbon2xTo3xToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem systemRequirementsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripMenuItem CompanyOnTheWebToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem carbonCoderOnTheWebToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        internal System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        internal System.Windows.Forms.ToolStrip toolStripServer;
        internal System.Windows.Forms.ToolStripLabel toolStripLabelServer;
        internal System.Windows.Forms.ToolStripComboBox AppCombo_ServerSelect;
        internal System.Windows.Forms.ToolStripButton btnRefreshServer;
        internal System.Windows.Forms.StatusStrip statusStrip1;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        internal System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        internal System.Windows.Forms.SplitContainer splitMain;
        internal System.Windows.Forms.GroupBox groupBoxServer;
        internal System.Windows.Forms.Label labelCaption1;
        internal System.Windows.Forms.Label MachineNameLabel;
        internal System.Windows.Forms.Label labelCaption2;
        internal System.Windows.Forms.Label ProductLabel;
        internal System.Windows.Forms.Label labelCaption3;
        internal System.Windows.Forms.Label VersionLabel;
        internal System.Windows.Forms.GroupBox groupBoxJobs;
        internal System.Windows.Forms.Label labelCaption4;
        internal System.Windows.Forms.Label ActiveJobLabel;
        internal System.Windows.Forms.Label labelCaption5;
        internal System.Windows.Forms.Label QueuedJobLabel;
        internal System.Windows.Forms.Label labelCaption6;
        internal System.Windows.Forms.Label CompletedJobLabel;
        internal System.Windows.Forms.Label labelCaption7;
        internal System.Windows.Forms.Label FailedJobLabel;
        internal System.Windows.Forms.Label labelCaption8;
        internal System.Windows.Forms.Label TotalJobLabel;
        internal System.Windows.Forms.GroupBox groupBoxWatches;
        internal System.Windows.Forms.Label labelCaption9;
        internal System.Windows.Forms.Label TotalWatchLabel;
        internal System.Windows.Forms.Label labelCaption10;
        internal System.Windows.Forms.Label ActiveWatchLabel;
        internal System.Windows.Forms.Label labelCaption11;
        internal System.Windows.Forms.Label InactiveWatchLabel;
        internal System.Windows.Forms.GroupBox groupBox4;
        internal System.Windows.Forms.Label labelCaption12;
        internal System.Windows.Forms.Label TotalMachineLabel;
        internal System.Windows.Forms.Label labelCaption13;
        internal System.Windows.Forms.Label ActiveMachineLabel;
        internal System.Windows.Forms.Label labelCaption14;
        internal System.Windows.Forms.Label InactiveMachineLabel;
        internal System.Windows.Forms.Label labelCaption15;
        internal System.Windows.Forms.Label TotalSlotLabel;
        internal System.Windows.Forms.Label labelCaption16;
        internal System.Windows.Forms.Label ServerSlotsLabel;
        internal System.Windows.Forms.Label labelCaption17;
        internal System.Windows.Forms.Label SlotsUsedLabel;
        internal System.Windows.Forms.SplitContainer splitContainer8;
        internal System.Windows.Forms.TabControl AppTabCtrl;
        internal cs_wfapp.ShadowPanel HelpPanel_ActiveJobs;
        internal System.Windows.Forms.Label Active_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced tabJobs_JobActiveListView;
        internal System.Windows.Forms.ListView tabJobsActive_listDetails;
        internal System.Windows.Forms.ColumnHeader hdrtabJobsActive_listDetails_Property;
        internal System.Windows.Forms.ColumnHeader hdrtabJobsActive_listDetails_Value;
        internal System.Windows.Forms.PictureBox ctrlPreviewPicture;
        internal System.Windows.Forms.ComboBox ctrlPreviewMode;
        internal System.Windows.Forms.SplitContainer splitJobsBottom;
        internal System.Windows.Forms.SplitContainer splitJobsActive;
        internal System.Windows.Forms.TabPage tabJobsActive;
        internal cs_wfapp.ShadowPanel QueuedJobs_HelpPanel;
        internal System.Windows.Forms.Label Queued_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced tabJobs_JobQueuedListView;
        internal System.Windows.Forms.ListView TabQueuedJobs_ListDetail;
        internal System.Windows.Forms.ColumnHeader hdrTabQueuedJobs_ListDetail_Property;
        internal System.Windows.Forms.ColumnHeader hdrTabQueuedJobs_ListDetail_Value;
        internal System.Windows.Forms.Label lblQueuedUpdateMode;
        internal System.Windows.Forms.Button btnQueueManualUpdate;
        internal System.Windows.Forms.Panel panelQueuedUpdate;
        internal System.Windows.Forms.SplitContainer splitJobsQueued;
        internal System.Windows.Forms.TabPage tabJobQueued;
        internal cs_wfapp.ShadowPanel CompletedJobs_HelpPanel;
        internal System.Windows.Forms.Label Completed_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced tabJobs_JobCompletedListView;
        internal System.Windows.Forms.ListView TabCompletedJobs_ListDetail;
        internal System.Windows.Forms.ColumnHeader hdrTabCompletedJobs_ListDetail_Property;
        internal System.Windows.Forms.ColumnHeader hdrTabCompletedJobs_ListDetail_Value;
        internal System.Windows.Forms.Label lblCompletedUpdateMode;
        internal System.Windows.Forms.Button btnCompletedManualUpdate;
        internal System.Windows.Forms.Panel panelCompletedUpdate;
        internal System.Windows.Forms.SplitContainer splitJobsCompleted;
        internal System.Windows.Forms.TabPage tabJobsCompleted;
        internal cs_wfapp.ShadowPanel FailedJobs_HelpPanel;
        internal System.Windows.Forms.Label Failed_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced tabJobs_JobErrorListView;
        internal System.Windows.Forms.ListView TabFailedJobs_ListDetail;
        internal System.Windows.Forms.ColumnHeader hdrTabFailedJobs_ListDetail_Property;
        internal System.Windows.Forms.ColumnHeader hdrTabFailedJobs_ListDetail_Value;
        internal System.Windows.Forms.Label lblFailedUpdateMode;
        internal System.Windows.Forms.Button btnFailedManualUpdate;
        internal System.Windows.Forms.Panel panelFailedUpdate;
        internal System.Windows.Forms.SplitContainer splitJobsFailed;
        internal System.Windows.Forms.TabPage tabJobsFailed;
        internal cs_wfapp.ShadowPanel WatchFolder_HelpPanel;
        internal System.Windows.Forms.Label WatchFolder_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced tabWatches_WatchListView;
        internal System.Windows.Forms.ListView tabWatches_DetailView;
        internal System.Windows.Forms.Button tabWatches_AddWatchBtn;
        internal System.Windows.Forms.Button btnEditWatch;
        internal System.Windows.Forms.Button btnDeleteWatch;
        internal System.Windows.Forms.Button btnAddJob;
        internal System.Windows.Forms.Panel panelWatchButtons;
        internal System.Windows.Forms.SplitContainer splitWatches;
        internal System.Windows.Forms.TabPage tabWatches;
        internal cs_wfapp.ShadowPanel AgentMachines_HelpPanel;
        internal System.Windows.Forms.Label AgentMachine_HelpLabel;
        internal ListViewAdvanced.ListViewAdvanced TabFarm_ListView;
        internal System.Windows.Forms.Button btn_EditNodeSettings;
        internal System.Windows.Forms.Panel panelFarmButtons;
        internal System.Windows.Forms.TabPage tabCarbonMachines;
        internal System.Windows.Forms.ListView tabRetrieve_ServerBrowse_AssetsListView;
        internal System.Windows.Forms.ListBox tabRetrieve_tabDst_PresetList;
        internal System.Windows.Forms.CheckBox TargetPresetDefault;
        internal System.Windows.Forms.TextBox tabRetrieve_tabDst_PresetFileFolder;
        internal System.Windows.Forms.Panel panelRetrieveDestination;
        internal System.Windows.Forms.TabPage tabRetrieve;
        internal System.Windows.Forms.ToolStripMenuItem priority1ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority2ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority3ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority4ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority5ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority6ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority7ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority8ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority9ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem priority10ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow1ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow2ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow3ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow4ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow5ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow6ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow7ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow8ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow9ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem renderNow10ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem requeueToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem setPriorityToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem startNowToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem changePriorityAndRenderNowToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripMenuItem jobListContext_KillJob;
        internal System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip jobListContextMenu;
        internal System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem cloneToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem goToFolderToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuWatchList;
        internal System.Windows.Forms.ToolStripMenuItem copyToClipboard;
        internal System.Windows.Forms.ContextMenuStrip contextMenuCopyListItem;
        internal System.Windows.Forms.ToolStripMenuItem machineSetupToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem kernelPropertiesToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripFarmTab;
        internal System.Windows.Forms.Timer timerMaintainJobList;
        internal System.Windows.Forms.Timer timerMaintainWatchList;
        internal System.Windows.Forms.Timer timerGetPrvImage;
        internal System.Windows.Forms.Timer timerGetPrvImageList;
        internal System.Windows.Forms.Timer timerMaintain;
        internal System.Windows.Forms.HelpProvider helpProvider1;
    }
}
