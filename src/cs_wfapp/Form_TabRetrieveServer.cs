/*
 * Edits one media-server-folder retrieval: the chosen server folder and the shared retrieval
 * settings. m_cContainer holds the last loaded or committed values. RollBack puts its folder into
 * ServerSelectBox and its settings into RetrievalSettingsBox, and IsChanged compares both back. A
 * ServerSubPageCtrl built over ServerSelectBox's controls handles connecting and browsing, and
 * FillContainerFromForm reads the connection entry from it. OnCommitChanges passes that entry, the
 * server and the sub page to the IAddRetrievalServer callback, then reloads the form.
 * ServerSelectBox keeps the chosen folder's item in the folder box's Tag, and HasFolder and
 * FolderDiffers read that Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Form for a retrieval from a media server folder. The connection, the folder browse and the
	/// asset list are driven by a ServerSubPageCtrl; choosing a folder commits the page.
	/// </summary>
	public class Form_TabRetrieveServer : Form_TabFormBaseClass
	{
		IAddRetrievalServer m_ifctAddRetrieval;
		CarbonIntWatches.CServerRetrieval m_cContainer;
		/// <summary>
		/// Server this page was made for. It supplies the server name when a loaded connection has
		/// none.
		/// </summary>
		CarbonServerConnect.SERVER_CLASS_ENTRY m_stServer;
		ServerSubPageCtrl m_ServerControlPage;

		public override TabPage GetTabPage()
		{
			return ext_TabRetrievePage;
		}

		public override void ClearForm()
		{
			// Empty folder item. If its stAssetID is null, SetFolder clears the Tag and
			// IsFormComplete fails until a folder is chosen.
			m_cContainer.cServerConnect.aiCurrentFolder = new SERVER_ASSET_ITEM();
			m_cContainer.cSharedSettings = RetrievalSettingsBox.DefaultSettings();
			RollBack();
		}

		public override void RollBack()
		{
			serverSelect.SetFolder(m_cContainer.cServerConnect.aiCurrentFolder);
			retrievalSettings.SetSettings(m_cContainer.cSharedSettings);
			// Kept last, since setting the settings box above can fire RetrieveServer_Changed and
			// enable Update.
			tabUpdate.Enabled = false;
		}

		public override bool IsChanged()
		{
			// Folders are compared by stAssetID only, so a folder with a different name but the
			// same ID is not a change.
			return serverSelect.FolderDiffers(m_cContainer.cServerConnect.aiCurrentFolder) ||
				retrievalSettings.Differs(m_cContainer.cSharedSettings);
		}

		/// <summary>
		/// A page made from another one's commit (serverControlPage not null) takes over that
		/// page's connection.
		/// </summary>
		public Form_TabRetrieveServer(CWatchLeaf myleaf, CarbonServerConnect.SERVER_CLASS_ENTRY stServer, IAddRetrievalServer iRetrievalFct, ServerSubPageCtrl serverControlPage)
			: base(myleaf)
		{
			InitializeComponent();
			tabUpdate.Click += new EventHandler(tabUpdate_Click);
			m_ifctAddRetrieval = iRetrievalFct;
			m_stServer = stServer;

			// Needs serverSelect from InitializeComponent. SetServer runs before KeepUIEntries.
			m_ServerControlPage = serverSelect.CreatePageCtrl(this, "RetrieveServerColumns");
			m_ServerControlPage.SetServer(stServer);
			if (serverControlPage != null)
			{
				m_ServerControlPage.KeepUIEntries(serverControlPage);
			}

			// Created before ClearForm, which writes into this container's cServerConnect and
			// cSharedSettings.
			m_cContainer = new CarbonIntWatches.CServerRetrieval();
			ClearForm();
		}

		public void InitFormFromContainer(CarbonIntWatches.CServerRetrieval cContainer)
		{
			m_cContainer.cServerConnect = cContainer.cServerConnect;
			// Example: a container loaded with a null server name takes the name from m_stServer.
			if (m_cContainer.cServerConnect.strServerName == null)
			{
				m_cContainer.cServerConnect.strServerName = m_stServer.stServerConnect.strServerName;
			}
			m_cContainer.cSharedSettings = (cContainer.cSharedSettings != null) ? cContainer.cSharedSettings : RetrievalSettingsBox.DefaultSettings();
			// The page control gets the connection before RollBack shows its folder.
			m_ServerControlPage.SetServerConnect(m_cContainer.cServerConnect);
			RollBack();
		}

		public bool FillContainerFromForm(ref CarbonIntWatches.CServerRetrieval cContainer)
		{
			// Settings are filled even when GetServerConnectEntry fails. The bool is only that
			// call's result.
			cContainer.cSharedSettings = retrievalSettings.GetSettings();
			return m_ServerControlPage.GetServerConnectEntry(ref cContainer.cServerConnect);
		}

		public override void OnCommitChanges(object sender, EventArgs e)
		{
			b_init = true;
			CarbonIntWatches.CServerRetrieval cCont = new CarbonIntWatches.CServerRetrieval();
			// The result is ignored here. IsFormComplete checks the folder separately.
			FillContainerFromForm(ref cCont);
			m_ifctAddRetrieval.AOU_ServerRetrieval(this, GetLeaf(), m_stServer, cCont, false, m_ServerControlPage);
			InitFormFromContainer(cCont);
			b_init = false;
		}

		public override bool IsFormComplete()
		{
			// Only the presence of a folder (a Tag on the folder box) is checked. Settings are not
			// validated.
			if (!serverSelect.HasFolder())
			{
				strErrMsg = "No server folder selected.";
				return false;
			}
			return true;
		}

		/// <summary>
		/// In this file's designer code only retrievalSettings raises this handler and
		/// RetrieveServer_Leave.
		/// </summary>
		private void RetrieveServer_Changed(object sender, EventArgs e)
		{
			if (IsChanged())
			{
				tabUpdate.Enabled = true;
				b_init = false;
			}
		}

		private void RetrieveServer_Leave(object sender, EventArgs e)
		{
			// Same rule as the file page: a leave with pending changes presses the hidden Update
			// button unless a commit is running.
			if (!b_init && IsChanged())
			{
				tabUpdate_Click(null, null);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabRetrieveServer));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabRetrievePage = new System.Windows.Forms.TabPage();
			this.serverSelect = new cs_wfapp.ServerSelectBox();
			this.retrievalSettings = new cs_wfapp.RetrievalSettingsBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.ext_TabRetrievePage.SuspendLayout();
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
			this.ext_TabRetrievePage.Controls.Add(this.serverSelect);
			this.ext_TabRetrievePage.Controls.Add(this.retrievalSettings);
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
			// serverSelect
			// 
			this.serverSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.serverSelect.Location = new System.Drawing.Point(6, 0);
			this.serverSelect.Name = "serverSelect";
			this.serverSelect.Size = new System.Drawing.Size(588, 300);
			this.serverSelect.TabIndex = 0;
			// 
			// retrievalSettings
			// 
			this.retrievalSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.retrievalSettings.Location = new System.Drawing.Point(6, 306);
			this.retrievalSettings.Name = "retrievalSettings";
			this.retrievalSettings.Size = new System.Drawing.Size(588, 130);
			this.retrievalSettings.TabIndex = 1;
			this.retrievalSettings.SettingsChanged += new System.EventHandler(this.RetrieveServer_Changed);
			this.retrievalSettings.Leave += new System.EventHandler(this.RetrieveServer_Leave);
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(6, 442);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(588, 54);
			this.richTextBox1.TabIndex = 8;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Enabled = false;
			this.tabUpdate.Location = new System.Drawing.Point(511, 413);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 5;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Visible = false;
			// 
			// Form_TabRetrieveServer
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabRetrieveServer";
			this.Text = "Form_TabRetrieveServer";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabRetrievePage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		public System.Windows.Forms.TabPage ext_TabRetrievePage;
		private ServerSelectBox serverSelect;
		private RetrievalSettingsBox retrievalSettings;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Button tabUpdate;
	}

	/// <summary>
	/// The controls a ServerSubPageCtrl drives (connect, disconnect, folder combo, folder select,
	/// chosen folder, asset list), as one group box for the server retrieval and delivery pages.
	/// The chosen folder text box keeps the folder's SERVER_ASSET_ITEM in its Tag.
	/// </summary>
	public class ServerSelectBox : GroupBox
	{
		private TextBox txtServerName = new TextBox();
		private TextBox txtServerStatus = new TextBox();
		private Button btnConnect = new Button();
		private Button btnDisconnect = new Button();
		private ComboBox comboFolders = new ComboBox();
		private Button btnSelectFolder = new Button();
		private TextBox txtFolder = new TextBox();
		private ListView listAssets = new ListView();

		public ServerSelectBox()
		{
			this.Text = "Server";
			this.TabStop = false;
			this.Size = new Size(588, 300);
			AddLabel("Server:", 9, 22);
			AddBox(txtServerName, 133, 19, 200);
			AddButton(btnConnect, "Connect...", 345, 18);
			AddButton(btnDisconnect, "Disconnect", 434, 18);
			AddLabel("Status:", 9, 50);
			AddBox(txtServerStatus, 133, 47, 200);
			AddLabel("Browse Folder:", 9, 78);
			comboFolders.Location = new Point(133, 75);
			comboFolders.Size = new Size(356, 21);
			comboFolders.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(comboFolders);
			AddButton(btnSelectFolder, "Select", 495, 74);
			btnSelectFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			AddLabel("Selected Folder:", 9, 106);
			AddBox(txtFolder, 133, 103, 445);
			txtFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			listAssets.Location = new Point(10, 131);
			listAssets.Size = new Size(568, 160);
			listAssets.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			listAssets.View = View.Details;
			listAssets.FullRowSelect = true;
			Controls.Add(listAssets);
		}

		private void AddLabel(string strText, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(x, y);
			label.Text = strText;
			Controls.Add(label);
		}

		/// <summary>
		/// Each box added here is read-only, txtFolder included, so the chosen folder only changes
		/// through code.
		/// </summary>
		private void AddBox(TextBox box, int x, int y, int iWidth)
		{
			box.Location = new Point(x, y);
			box.Size = new Size(iWidth, 20);
			box.ReadOnly = true;
			Controls.Add(box);
		}

		private void AddButton(Button btn, string strText, int x, int y)
		{
			btn.Location = new Point(x, y);
			btn.Size = new Size(83, 23);
			btn.Text = strText;
			btn.UseVisualStyleBackColor = true;
			Controls.Add(btn);
		}

		public ServerSubPageCtrl CreatePageCtrl(Form_TabFormBaseClass formParent, string strRegistry)
		{
			// Hands this box's own controls to the new page control. strRegistry and the last
			// argument pass through unchanged.
			return new ServerSubPageCtrl(formParent, btnConnect, btnDisconnect, txtServerName, txtServerStatus,
				comboFolders, btnSelectFolder, txtFolder, listAssets, strRegistry, false);
		}

		public void SetFolder(SERVER_ASSET_ITEM folder)
		{
			// Example: a folder with a null name and ID "A1" shows "A1". With a null ID the Tag is
			// cleared, so HasFolder turns false.
			txtFolder.Text = (folder.strAssetName != null) ? folder.strAssetName : folder.stAssetID;
			txtFolder.Tag = (folder.stAssetID != null) ? (object)folder : null;
		}

		public bool HasFolder()
		{
			return txtFolder.Tag != null;
		}

		public bool FolderDiffers(SERVER_ASSET_ITEM folder)
		{
			string strID = (txtFolder.Tag != null) ? ((SERVER_ASSET_ITEM)txtFolder.Tag).stAssetID : null;
			// string.Equals treats two nulls as equal, so an empty box against an item with no ID
			// is not a difference.
			return !string.Equals(strID, folder.stAssetID);
		}
	}
}
