/*
 * Edits one file-folder retrieval: the source folder, the optional share user and password, the
 * shortcut flag and the shared retrieval settings. m_cContainer holds the last loaded or committed
 * values. RollBack copies them into the controls, IsChanged compares the controls against them,
 * and the Changed handler enables the hidden Update button when they differ. Leaving a control or
 * browsing with pending changes calls tabUpdate_Click. OnCommitChanges reads the controls into a
 * fresh container, hands it to the IAddRetrievalFolder callback and reloads the form from it.
 * RetrievalSettingsBox, also used by the server page, builds its controls in code and reports each
 * edit through one SettingsChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Form for a retrieval from a local or shared folder. The folder browse and the file list
	/// of the chosen folder are driven by a FileFolderSelectSubPage.
	/// </summary>
	public class Form_TabRetrieveFile : Form_TabFormBaseClass
	{
		IAddRetrievalFolder m_ifctAddRetrieval;
		/// <summary>
		/// Last loaded or committed values. Its strings are non-null once ClearForm or
		/// InitFormFromContainer has run, and the Equals calls in IsChanged rely on that.
		/// </summary>
		CarbonIntWatches.CFileRetrieval m_cContainer;
		/// <summary>
		/// Built over the folder box, browse button, dialog and file list. RollBack asks it to show
		/// a folder, and IsFormComplete asks whether its selection is valid.
		/// </summary>
		FileFolderSelectSubPage m_FolderSelect;
		/// <summary>
		/// Server handed to CheckKernelAccess when IsFormComplete tests whether the folder is
		/// accessible.
		/// </summary>
		string m_strServer;

		public override TabPage GetTabPage()
		{
			return ext_TabRetrievePage;
		}

		public override void ClearForm()
		{
			// Resets the stored values, not only the controls, so after RollBack the form shows no
			// pending change.
			m_cContainer.strSourceFolder = "";
			m_cContainer.strShareUser = "";
			m_cContainer.strSharePassword = "";
			m_cContainer.bWriteShortcut = false;
			m_cContainer.cSharedSettings = RetrievalSettingsBox.DefaultSettings();
			RollBack();
		}

		public override void RollBack()
		{
			RetrieveFile_Folder.Text = m_cContainer.strSourceFolder;
			RetrieveFile_User.Text = m_cContainer.strShareUser;
			RetrieveFile_Password.Text = m_cContainer.strSharePassword;
			RetrieveFile_WriteShortcut.Checked = m_cContainer.bWriteShortcut;
			retrievalSettings.SetSettings(m_cContainer.cSharedSettings);
			// Short-circuit: SetFolder is only tried for a non-empty folder. An empty or refused
			// folder leaves the list cleared instead of showing an earlier folder's files.
			if (m_cContainer.strSourceFolder.Length == 0 || !m_FolderSelect.SetFolder(m_cContainer.strSourceFolder))
			{
				RetrieveFile_FileList.Items.Clear();
			}
			// Must stay last. Each control set above raises RetrieveFile_Changed, which can see a
			// half-copied form (new folder, old user) and enable Update.
			tabUpdate.Enabled = false;
		}

		public override bool IsChanged()
		{
			// Any one differing field or setting counts as a change. Example: stored folder ""
			// against box text "" with equal settings gives false, so a cleared form has nothing
			// to commit.
			return
				!m_cContainer.strSourceFolder.Equals(RetrieveFile_Folder.Text) ||
				!m_cContainer.strShareUser.Equals(RetrieveFile_User.Text) ||
				!m_cContainer.strSharePassword.Equals(RetrieveFile_Password.Text) ||
				m_cContainer.bWriteShortcut != RetrieveFile_WriteShortcut.Checked ||
				retrievalSettings.Differs(m_cContainer.cSharedSettings);
		}

		public Form_TabRetrieveFile(CWatchLeaf myleaf, bool bSelectFile, string strServer, IAddRetrievalFolder iRetrievalFct)
			: base(myleaf)
		{
			InitializeComponent();
			tabUpdate.Click += new EventHandler(tabUpdate_Click);
			m_ifctAddRetrieval = iRetrievalFct;
			m_strServer = strServer;

			// Built after InitializeComponent, because it takes the designer's controls.
			m_FolderSelect = new FileFolderSelectSubPage(bSelectFile, RetrieveFile_FileList, RetrieveFile_BrowseBtn, dlgBrowseRetrieveFolder, RetrieveFile_Folder, "LastRetrieveBrowse");
			m_FolderSelect.InitTab();
			// Runs after the sub page's own browse handler: a newly chosen folder is committed.
			RetrieveFile_BrowseBtn.Click += new EventHandler(RetrieveFile_Leave);

			// Created before ClearForm because RollBack's control updates fire handlers that call
			// IsChanged, which reads m_cContainer.
			m_cContainer = new CarbonIntWatches.CFileRetrieval();
			ClearForm();
		}

		public void InitFormFromContainer(CarbonIntWatches.CFileRetrieval cContainer)
		{
			// Null strings become "" so that IsChanged and RollBack can use them. Missing settings
			// fall back to DefaultSettings (interval 30, wildcard "*").
			m_cContainer.strSourceFolder = (cContainer.strSourceFolder != null) ? (string)cContainer.strSourceFolder.Clone() : "";
			m_cContainer.strShareUser = (cContainer.strShareUser != null) ? (string)cContainer.strShareUser.Clone() : "";
			m_cContainer.strSharePassword = (cContainer.strSharePassword != null) ? (string)cContainer.strSharePassword.Clone() : "";
			m_cContainer.bWriteShortcut = cContainer.bWriteShortcut;
			m_cContainer.cSharedSettings = (cContainer.cSharedSettings != null) ? cContainer.cSharedSettings : RetrievalSettingsBox.DefaultSettings();
			RollBack();
		}

		/// <summary>
		/// With bCheckSelection the result also tells whether the folder page holds a valid
		/// selection (a folder path).
		/// </summary>
		public bool FillContainerFromForm(ref CarbonIntWatches.CFileRetrieval cContainer, bool bCheckSelection)
		{
			// Copies control values as typed, without trimming or resolving. IsFormComplete does
			// the resolving.
			cContainer.strSourceFolder = RetrieveFile_Folder.Text;
			cContainer.strShareUser = RetrieveFile_User.Text;
			cContainer.strSharePassword = RetrieveFile_Password.Text;
			cContainer.bWriteShortcut = RetrieveFile_WriteShortcut.Checked;
			cContainer.cSharedSettings = retrievalSettings.GetSettings();
			// Example: with bCheckSelection false this returns true without asking the sub page,
			// which is how OnCommitChanges calls it.
			return !bCheckSelection || m_FolderSelect.IsValidSelection();
		}

		public override void OnCommitChanges(object sender, EventArgs e)
		{
			// b_init stays true for the whole commit, so Leave events raised while the form
			// reloads don't start a second commit.
			b_init = true;
			CarbonIntWatches.CFileRetrieval cCont = new CarbonIntWatches.CFileRetrieval();
			// The result is ignored here. Completeness is checked only by IsFormComplete.
			FillContainerFromForm(ref cCont, false);
			m_ifctAddRetrieval.AOU_RetrievalFolder(this, GetLeaf(), cCont, false);
			// Reloading from cCont makes the stored values match the controls again, so IsChanged
			// turns false and RollBack disables Update.
			InitFormFromContainer(cCont);
			b_init = false;
		}

		public override bool IsFormComplete()
		{
			CarbonIntWatches.CFileRetrieval cTest = new CarbonIntWatches.CFileRetrieval();
			// Fails first on an invalid sub page selection or a folder that IsSpaces rejects,
			// before any drive resolution is tried.
			if (!FillContainerFromForm(ref cTest, true) || IsSpaces(cTest.strSourceFolder))
			{
				strErrMsg = "No source folder specified.";
				RetrieveFile_Folder.Focus();
				return false;
			}

			CarbonIntWatches appWatches = new CarbonIntWatches();
			string strResolved = cTest.strSourceFolder;
			// strResolved is passed by ref. On success it holds the resolved path, which then
			// replaces the box text and raises RetrieveFile_Changed.
			if (!appWatches.ResolveIfMappedDrive("Source Folder", ref strResolved))
			{
				strErrMsg = "No valid/resolved source folder specified.";
				return false;
			}
			RetrieveFile_Folder.Text = strResolved;

			// As for targets, an inaccessible folder is only a warning.
			if (!appWatches.CheckKernelAccess(m_strServer, strResolved, false, cTest.strShareUser, cTest.strSharePassword))
			{
				// OK keeps the folder and falls through to return true. Only Cancel rejects the
				// form.
				if (MessageBox.Show("Source Folder not accessible for transcoding engine.\r\nPlease check Nexus service user credentials and access credentials for the selected folder.\r\n\r\nDo you want to use this source folder anyway?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		private void RetrieveFile_Leave(object sender, EventArgs e)
		{
			// Treats leaving a changed control as pressing the hidden Update button. b_init
			// suppresses this while OnCommitChanges runs.
			if (!b_init && IsChanged())
			{
				tabUpdate_Click(null, null);
			}
		}

		private void RetrieveFile_Changed(object sender, EventArgs e)
		{
			// Clearing b_init here means a later Leave after a real edit can commit.
			if (IsChanged())
			{
				tabUpdate.Enabled = true;
				b_init = false;
			}
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabRetrieveFile));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabRetrievePage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.RetrieveFile_Folder = new System.Windows.Forms.TextBox();
			this.RetrieveFile_BrowseBtn = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.RetrieveFile_User = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.RetrieveFile_Password = new System.Windows.Forms.TextBox();
			this.RetrieveFile_WriteShortcut = new System.Windows.Forms.CheckBox();
			this.retrievalSettings = new cs_wfapp.RetrievalSettingsBox();
			this.RetrieveFile_FileList = new System.Windows.Forms.ListView();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
			this.dlgBrowseRetrieveFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl1.SuspendLayout();
			this.ext_TabRetrievePage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ext_TabRetrievePage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(608, 525);
			this.tabControl1.TabIndex = 0;
			// 
			// ext_TabRetrievePage
			// 
			this.ext_TabRetrievePage.Controls.Add(this.groupBox1);
			this.ext_TabRetrievePage.Controls.Add(this.retrievalSettings);
			this.ext_TabRetrievePage.Controls.Add(this.RetrieveFile_FileList);
			this.ext_TabRetrievePage.Controls.Add(this.richTextBox1);
			this.ext_TabRetrievePage.Controls.Add(this.tabUpdate);
			this.ext_TabRetrievePage.Location = new System.Drawing.Point(4, 22);
			this.ext_TabRetrievePage.Name = "ext_TabRetrievePage";
			this.ext_TabRetrievePage.Padding = new System.Windows.Forms.Padding(3);
			this.ext_TabRetrievePage.Size = new System.Drawing.Size(600, 499);
			this.ext_TabRetrievePage.TabIndex = 1;
			this.ext_TabRetrievePage.Text = "tabPage1";
			this.ext_TabRetrievePage.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.RetrieveFile_Folder);
			this.groupBox1.Controls.Add(this.RetrieveFile_BrowseBtn);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.RetrieveFile_User);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.RetrieveFile_Password);
			this.groupBox1.Controls.Add(this.RetrieveFile_WriteShortcut);
			this.groupBox1.Location = new System.Drawing.Point(6, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(588, 105);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Source Folder";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(110, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Source Folder (UNC):";
			// 
			// RetrieveFile_Folder
			// 
			this.RetrieveFile_Folder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RetrieveFile_Folder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.RetrieveFile_Folder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.RetrieveFile_Folder.Location = new System.Drawing.Point(133, 19);
			this.RetrieveFile_Folder.Name = "RetrieveFile_Folder";
			this.RetrieveFile_Folder.Size = new System.Drawing.Size(356, 20);
			this.RetrieveFile_Folder.TabIndex = 1;
			this.RetrieveFile_Folder.TextChanged += new System.EventHandler(this.RetrieveFile_Changed);
			this.RetrieveFile_Folder.Leave += new System.EventHandler(this.RetrieveFile_Leave);
			// 
			// RetrieveFile_BrowseBtn
			// 
			this.RetrieveFile_BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.RetrieveFile_BrowseBtn.Location = new System.Drawing.Point(495, 17);
			this.RetrieveFile_BrowseBtn.Name = "RetrieveFile_BrowseBtn";
			this.RetrieveFile_BrowseBtn.Size = new System.Drawing.Size(83, 22);
			this.RetrieveFile_BrowseBtn.TabIndex = 2;
			this.RetrieveFile_BrowseBtn.Text = "Browse...";
			this.RetrieveFile_BrowseBtn.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "User (optional):";
			// 
			// RetrieveFile_User
			// 
			this.RetrieveFile_User.Location = new System.Drawing.Point(133, 47);
			this.RetrieveFile_User.Name = "RetrieveFile_User";
			this.RetrieveFile_User.Size = new System.Drawing.Size(117, 20);
			this.RetrieveFile_User.TabIndex = 4;
			this.RetrieveFile_User.TextChanged += new System.EventHandler(this.RetrieveFile_Changed);
			this.RetrieveFile_User.Leave += new System.EventHandler(this.RetrieveFile_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 78);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(102, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Password (optional):";
			// 
			// RetrieveFile_Password
			// 
			this.RetrieveFile_Password.Location = new System.Drawing.Point(133, 74);
			this.RetrieveFile_Password.Name = "RetrieveFile_Password";
			this.RetrieveFile_Password.Size = new System.Drawing.Size(117, 20);
			this.RetrieveFile_Password.TabIndex = 6;
			this.RetrieveFile_Password.UseSystemPasswordChar = true;
			this.RetrieveFile_Password.TextChanged += new System.EventHandler(this.RetrieveFile_Changed);
			this.RetrieveFile_Password.Leave += new System.EventHandler(this.RetrieveFile_Leave);
			// 
			// RetrieveFile_WriteShortcut
			// 
			this.RetrieveFile_WriteShortcut.AutoSize = true;
			this.RetrieveFile_WriteShortcut.Location = new System.Drawing.Point(300, 49);
			this.RetrieveFile_WriteShortcut.Name = "RetrieveFile_WriteShortcut";
			this.RetrieveFile_WriteShortcut.Size = new System.Drawing.Size(180, 17);
			this.RetrieveFile_WriteShortcut.TabIndex = 7;
			this.RetrieveFile_WriteShortcut.Text = "Write shortcut instead of copying";
			this.RetrieveFile_WriteShortcut.UseVisualStyleBackColor = true;
			this.RetrieveFile_WriteShortcut.CheckedChanged += new System.EventHandler(this.RetrieveFile_Changed);
			this.RetrieveFile_WriteShortcut.Leave += new System.EventHandler(this.RetrieveFile_Leave);
			// 
			// retrievalSettings
			// 
			this.retrievalSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.retrievalSettings.Location = new System.Drawing.Point(6, 111);
			this.retrievalSettings.Name = "retrievalSettings";
			this.retrievalSettings.Size = new System.Drawing.Size(588, 130);
			this.retrievalSettings.TabIndex = 1;
			this.retrievalSettings.SettingsChanged += new System.EventHandler(this.RetrieveFile_Changed);
			this.retrievalSettings.Leave += new System.EventHandler(this.RetrieveFile_Leave);
			// 
			// RetrieveFile_FileList
			// 
			this.RetrieveFile_FileList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RetrieveFile_FileList.Location = new System.Drawing.Point(6, 247);
			this.RetrieveFile_FileList.Name = "RetrieveFile_FileList";
			this.RetrieveFile_FileList.Size = new System.Drawing.Size(588, 123);
			this.RetrieveFile_FileList.TabIndex = 2;
			this.RetrieveFile_FileList.UseCompatibleStateImageBehavior = false;
			this.RetrieveFile_FileList.View = System.Windows.Forms.View.Details;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(6, 376);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(588, 120);
			this.richTextBox1.TabIndex = 8;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Enabled = false;
			this.tabUpdate.Location = new System.Drawing.Point(511, 350);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 5;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Visible = false;
			// 
			// Form_TabRetrieveFile
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabRetrieveFile";
			this.Text = "Form_TabRetrieveFile";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabRetrievePage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		public System.Windows.Forms.TabPage ext_TabRetrievePage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox RetrieveFile_Folder;
		private System.Windows.Forms.Button RetrieveFile_BrowseBtn;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox RetrieveFile_User;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox RetrieveFile_Password;
		private System.Windows.Forms.CheckBox RetrieveFile_WriteShortcut;
		private RetrievalSettingsBox retrievalSettings;
		private System.Windows.Forms.ListView RetrieveFile_FileList;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Button tabUpdate;
		private System.Windows.Forms.FolderBrowserDialog dlgBrowseRetrieveFolder;
	}

	/// <summary>
	/// The settings every kind of retrieval shares (CRetrievalSharedSettings), as one group box
	/// used by the file, FTP and server retrieval pages.
	/// </summary>
	public class RetrievalSettingsBox : GroupBox
	{
		/// <summary>
		/// Raised by OnChanged for each checkbox, number box and wildcard edit, with this box as
		/// sender.
		/// </summary>
		public event EventHandler SettingsChanged;

		private CheckBox chkWatchSubFolders = new CheckBox();
		private CheckBox chkPropagateSubFolders = new CheckBox();
		private CheckBox chkRetrieveToAgent = new CheckBox();
		private CheckBox chkDeleteAfterTranscode = new CheckBox();
		private NumericUpDown numWatchInterval = new NumericUpDown();
		private NumericUpDown numMinFileSize = new NumericUpDown();
		private TextBox edtWildCard = new TextBox();
		/// <summary>
		/// Not shown in any control. SetSettings keeps it and GetSettings writes it back, so a
		/// round trip preserves it; Differs does not compare it.
		/// </summary>
		private int m_iOrgAcqNr;

		/// <summary>
		/// Only the interval and wildcard are set. Every other field keeps the value a new
		/// CRetrievalSharedSettings has.
		/// </summary>
		public static CarbonIntWatches.CRetrievalSharedSettings DefaultSettings()
		{
			CarbonIntWatches.CRetrievalSharedSettings cSettings = new CarbonIntWatches.CRetrievalSharedSettings();
			cSettings.iWatchInterval = 30;
			cSettings.str_WildCard = "*";
			return cSettings;
		}

		public RetrievalSettingsBox()
		{
			this.Text = "Retrieval Settings";
			this.TabStop = false;
			this.Size = new Size(588, 130);
			AddCheck(chkWatchSubFolders, "Watch subfolders", 12, 20);
			AddCheck(chkPropagateSubFolders, "Keep subfolder structure", 300, 20);
			AddCheck(chkRetrieveToAgent, "Retrieve to render node", 12, 44);
			AddCheck(chkDeleteAfterTranscode, "Delete source after transcoding", 300, 44);
			AddLabel("Interval (seconds):", 9, 74);
			// Interval range is 0 to 86400 seconds and size range is 0 to 100000000 KB.
			// SetSettings clamps stored values into these ranges.
			AddNumber(numWatchInterval, 133, 71, 0, 86400);
			AddLabel("Min. File Size (KB):", 297, 74);
			AddNumber(numMinFileSize, 420, 71, 0, 100000000);
			AddLabel("Wildcard:", 9, 102);
			edtWildCard.Location = new Point(133, 99);
			edtWildCard.Size = new Size(445, 20);
			edtWildCard.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			edtWildCard.TextChanged += new EventHandler(OnChanged);
			Controls.Add(edtWildCard);
		}

		private void AddCheck(CheckBox chk, string strText, int x, int y)
		{
			chk.AutoSize = true;
			chk.Location = new Point(x, y);
			chk.Text = strText;
			chk.UseVisualStyleBackColor = true;
			chk.CheckedChanged += new EventHandler(OnChanged);
			Controls.Add(chk);
		}

		private void AddLabel(string strText, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(x, y);
			label.Text = strText;
			Controls.Add(label);
		}

		private void AddNumber(NumericUpDown num, int x, int y, int iMin, int iMax)
		{
			num.Location = new Point(x, y);
			num.Size = new Size(80, 20);
			num.Minimum = iMin;
			num.Maximum = iMax;
			num.ValueChanged += new EventHandler(OnChanged);
			Controls.Add(num);
		}

		private void OnChanged(object sender, EventArgs e)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		public void SetSettings(CarbonIntWatches.CRetrievalSharedSettings cSettings)
		{
			chkWatchSubFolders.Checked = cSettings.bWatchSubFolders;
			chkPropagateSubFolders.Checked = cSettings.bPropagateSubFolders;
			chkRetrieveToAgent.Checked = cSettings.bRetrievetoAgent;
			chkDeleteAfterTranscode.Checked = cSettings.bDeleteAfterTranscode;
			// Values outside the boxes' ranges are clamped, as a NumericUpDown throws on them.
			numWatchInterval.Value = Math.Max(numWatchInterval.Minimum, Math.Min(numWatchInterval.Maximum, cSettings.iWatchInterval));
			numMinFileSize.Value = Math.Max(numMinFileSize.Minimum, Math.Min(numMinFileSize.Maximum, cSettings.iMinFileSizeKB));
			edtWildCard.Text = (cSettings.str_WildCard != null) ? cSettings.str_WildCard : "";
			m_iOrgAcqNr = cSettings.iOrgAcqNr;
		}

		public CarbonIntWatches.CRetrievalSharedSettings GetSettings()
		{
			CarbonIntWatches.CRetrievalSharedSettings cSettings = new CarbonIntWatches.CRetrievalSharedSettings();
			cSettings.bWatchSubFolders = chkWatchSubFolders.Checked;
			cSettings.bPropagateSubFolders = chkPropagateSubFolders.Checked;
			cSettings.bRetrievetoAgent = chkRetrieveToAgent.Checked;
			cSettings.bDeleteAfterTranscode = chkDeleteAfterTranscode.Checked;
			// The decimal values fit an int because both boxes' ranges stop at 100000000.
			cSettings.iWatchInterval = (int)numWatchInterval.Value;
			cSettings.iMinFileSizeKB = (int)numMinFileSize.Value;
			cSettings.str_WildCard = edtWildCard.Text;
			cSettings.iOrgAcqNr = m_iOrgAcqNr;
			return cSettings;
		}

		/// <summary>
		/// Builds the form's settings with GetSettings and compares them field by field. A null
		/// stored wildcard counts as "", as in SetSettings, so loading a null wildcard doesn't show
		/// as a change.
		/// </summary>
		public bool Differs(CarbonIntWatches.CRetrievalSharedSettings cSettings)
		{
			CarbonIntWatches.CRetrievalSharedSettings cForm = GetSettings();
			return cForm.bWatchSubFolders != cSettings.bWatchSubFolders ||
				cForm.bPropagateSubFolders != cSettings.bPropagateSubFolders ||
				cForm.bRetrievetoAgent != cSettings.bRetrievetoAgent ||
				cForm.bDeleteAfterTranscode != cSettings.bDeleteAfterTranscode ||
				cForm.iWatchInterval != cSettings.iWatchInterval ||
				cForm.iMinFileSizeKB != cSettings.iMinFileSizeKB ||
				!cForm.str_WildCard.Equals(cSettings.str_WildCard ?? "");
		}
	}
}
