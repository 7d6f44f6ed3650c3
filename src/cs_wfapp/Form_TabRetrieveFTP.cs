/*
 * Edits an FTP retrieval for one watch leaf: server, remote folder, port, user, password and the
 * shared settings held in a RetrievalSettingsBox. The controls are compared with m_cContainer to
 * detect edits; any change event enables Update, and leaving a control with unsaved edits calls
 * tabUpdate_Click. OnCommitChanges copies the controls into a new container, passes it to the
 * IAddRetrievalFTP callback and reloads the form from it through InitFormFromContainer and
 * RollBack. A read-only form disables the site fields and the settings box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Settings tab for a retrieval from an FTP site; m_cContainer holds the last loaded or
	/// committed values.
	/// </summary>
	public class Form_TabRetrieveFTP : Form_TabFormBaseClass
	{
		/// <summary>
		/// Callback stored by the constructor; OnCommitChanges passes it every committed container.
		/// </summary>
		private IAddRetrievalFTP m_ifctAddRetrieval;

		/// <summary>
		/// All five strings are kept non-null by ClearForm and InitFormFromContainer, which
		/// IsChanged needs because it calls Equals on each.
		/// </summary>
		private CarbonIntWatches.CLegacyFTPRetrieval m_cContainer;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabControl tabControl1;
		public System.Windows.Forms.TabPage ext_TabRetrievePage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox RetrieveTab_FTPEdit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox RetrieveTab_FTPFolder;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox RetrieveTab_FTPPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox RetrieveTab_FTPUserEdit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox RetrieveTab_FTPPasswordEdit;
		private System.Windows.Forms.Label label5;
		private RetrievalSettingsBox retrievalSettings;
		private System.Windows.Forms.Button tabUpdate;
		private System.Windows.Forms.RichTextBox richTextBox1;


		//------------------------------------------------------------------
		public override TabPage GetTabPage() 
		{ 
			return ext_TabRetrievePage; 
		}

		//------------------------------------------------------------------
		public override void ClearForm() 
		{ 
			m_cContainer.strServer		= "";
			// The standard FTP port, so a cleared form already passes the numeric port check in
			// IsFormComplete.
			m_cContainer.strPort		= "21";
			m_cContainer.strPassword	= "";
			m_cContainer.strRemoteFolder= "";
			m_cContainer.strUser		= "";
			m_cContainer.cSharedSettings= RetrievalSettingsBox.DefaultSettings();

			RollBack();
		}

		//------------------------------------------------------------------
		public override void RollBack() 
		{
			RetrieveTab_FTPEdit.Text			= m_cContainer.strServer;
			RetrieveTab_FTPFolder.Text			= m_cContainer.strRemoteFolder;
			RetrieveTab_FTPPasswordEdit.Text	= m_cContainer.strPassword;
			RetrieveTab_FTPPort.Text			= m_cContainer.strPort;
			RetrieveTab_FTPUserEdit.Text		= m_cContainer.strUser;
			// The settings box shows the stored shared settings; IsChanged later asks it whether
			// it still matches them.
			retrievalSettings.SetSettings(m_cContainer.cSharedSettings);
			// Disabled last because each assignment above can fire RetrieveTab_Changed and enable
			// the button while the fields only partly match.
			tabUpdate.Enabled = false;
		}

		//------------------------------------------------------------------
		public override bool IsChanged() 
		{	
			// True as soon as any one of the six values differs; for example stored port "21"
			// against typed "2121" is enough.
			return ( ! m_cContainer.strServer.Equals(RetrieveTab_FTPEdit.Text)			||
						! m_cContainer.strRemoteFolder.Equals(RetrieveTab_FTPFolder.Text)	||
						! m_cContainer.strPassword.Equals(RetrieveTab_FTPPasswordEdit.Text)	||
						! m_cContainer.strPort.Equals(RetrieveTab_FTPPort.Text)			||
						! m_cContainer.strUser.Equals(RetrieveTab_FTPUserEdit.Text)			||
						retrievalSettings.Differs(m_cContainer.cSharedSettings)
					);
		}

		//------------------------------------------------------------------
		public Form_TabRetrieveFTP( CWatchLeaf myleaf, bool bReadOnly,
												IAddRetrievalFTP iRetrievalFct ) : base(myleaf)
		{
			InitializeComponent();
			tabUpdate.Click += new EventHandler(tabUpdate_Click);
			// Read-only mode disables the site fields and shared settings, so neither can raise
			// edits.
			groupBox1.Enabled = !bReadOnly;
			retrievalSettings.Enabled = !bReadOnly;

			m_ifctAddRetrieval						= iRetrievalFct;
			m_cContainer							= new CarbonIntWatches.CLegacyFTPRetrieval();

			ClearForm();
		}

		//------------------------------------------------------------------
		public void InitFormFromContainer( CarbonIntWatches.CLegacyFTPRetrieval cContainer ) 
		{ 
			// A stored retrieval may lack any of the values; a missing port is the standard one.
			m_cContainer.strServer			= (cContainer.strServer != null) ? (String)cContainer.strServer.Clone() : "";
			m_cContainer.strPort			= (cContainer.strPort != null) ? (String)cContainer.strPort.Clone() : "21";
			m_cContainer.strPassword		= (cContainer.strPassword != null) ? (String)cContainer.strPassword.Clone() : "";
			m_cContainer.strRemoteFolder	= (cContainer.strRemoteFolder != null) ? (String)cContainer.strRemoteFolder.Clone() : "";
			m_cContainer.strUser			= (cContainer.strUser != null) ? (String)cContainer.strUser.Clone() : "";
			// Unlike the strings, the settings object is stored as given rather than cloned.
			m_cContainer.cSharedSettings	= (cContainer.cSharedSettings != null) ? cContainer.cSharedSettings : RetrievalSettingsBox.DefaultSettings();

			RollBack();
		}


		//------------------------------------------------------------------
		public bool FillContainerFromForm( ref CarbonIntWatches.CLegacyFTPRetrieval cContainer )
		{
			// Text is copied as typed, so the port stays a string here; IsFormComplete is where it
			// is checked as a number.
			cContainer.strServer		= RetrieveTab_FTPEdit.Text;
			cContainer.strRemoteFolder	= RetrieveTab_FTPFolder.Text;
			cContainer.strPassword		= RetrieveTab_FTPPasswordEdit.Text;
			cContainer.strPort			= RetrieveTab_FTPPort.Text;
			cContainer.strUser			= RetrieveTab_FTPUserEdit.Text;
			cContainer.cSharedSettings	= retrievalSettings.GetSettings();

			return true;
		}

		//------------------------------------------------------------------
		public override void OnCommitChanges( object sender, EventArgs e )
		{
			// Raised for the whole commit; RetrieveTab_Leave skips its automatic commit while it
			// is set.
			b_init = true;
			CarbonIntWatches.CLegacyFTPRetrieval cContainer = new CarbonIntWatches.CLegacyFTPRetrieval();
			FillContainerFromForm(ref cContainer);

			m_ifctAddRetrieval.AOU_RetrievalFTP(this, GetLeaf(), cContainer, false);

			// Reloading from the committed container makes it the new baseline, so IsChanged
			// becomes false and Update is disabled again.
			InitFormFromContainer(cContainer);
			b_init = false;
		}

		//------------------------------------------------------------------
		public override bool IsFormComplete()
		{
			string strBuff = RetrieveTab_FTPEdit.Text;
			// Rejects an empty site or one IsSpaces flags, leaving the message in strErrMsg and
			// focus on the box.
			if (strBuff.Length == 0 || IsSpaces(strBuff))
			{
				strErrMsg = "Required FTP site field is empty";
				RetrieveTab_FTPEdit.Focus();
				return false;
			}
			int iPort;
			// Only parseability is checked: "21" passes, "" and "ftp" fail, and "-1" passes since
			// int.TryParse accepts a sign.
			if (!int.TryParse(RetrieveTab_FTPPort.Text, out iPort))
			{
				strErrMsg = "The FTP port must be a number";
				RetrieveTab_FTPPort.Focus();
				return false;
			}
			return true;
		}

		private void RetrieveTab_Changed(object sender, EventArgs e)
		{
			// Also wired to the settings box's SettingsChanged event; only a real difference
			// enables Update and clears b_init.
			if (IsChanged())
			{
				tabUpdate.Enabled = true;
				b_init = false;
			}
		}

		private void RetrieveTab_Leave(object sender, EventArgs e)
		{
			// Unless a commit is running, leaving any field or the settings box with edits commits
			// them through the Update handler.
			if (!b_init && IsChanged())
			{
				tabUpdate_Click(null, null);
			}
		}

		//------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit dispose, not from a finalizer, before the
			// base form is disposed.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabRetrieveFTP));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabRetrievePage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.RetrieveTab_FTPEdit = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.RetrieveTab_FTPFolder = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.RetrieveTab_FTPPort = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.RetrieveTab_FTPUserEdit = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.RetrieveTab_FTPPasswordEdit = new System.Windows.Forms.TextBox();
			this.retrievalSettings = new cs_wfapp.RetrievalSettingsBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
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
			this.groupBox1.Controls.Add(this.RetrieveTab_FTPEdit);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.RetrieveTab_FTPFolder);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.RetrieveTab_FTPPort);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.RetrieveTab_FTPUserEdit);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.RetrieveTab_FTPPasswordEdit);
			this.groupBox1.Location = new System.Drawing.Point(6, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(588, 160);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "FTP Site";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "FTP Site:";
			// 
			// RetrieveTab_FTPEdit
			// 
			this.RetrieveTab_FTPEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RetrieveTab_FTPEdit.Location = new System.Drawing.Point(132, 19);
			this.RetrieveTab_FTPEdit.Name = "RetrieveTab_FTPEdit";
			this.RetrieveTab_FTPEdit.Size = new System.Drawing.Size(446, 20);
			this.RetrieveTab_FTPEdit.TabIndex = 1;
			this.RetrieveTab_FTPEdit.TextChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.RetrieveTab_FTPEdit.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(79, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Remote Folder:";
			// 
			// RetrieveTab_FTPFolder
			// 
			this.RetrieveTab_FTPFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RetrieveTab_FTPFolder.Location = new System.Drawing.Point(132, 47);
			this.RetrieveTab_FTPFolder.Name = "RetrieveTab_FTPFolder";
			this.RetrieveTab_FTPFolder.Size = new System.Drawing.Size(446, 20);
			this.RetrieveTab_FTPFolder.TabIndex = 3;
			this.RetrieveTab_FTPFolder.TextChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.RetrieveTab_FTPFolder.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 78);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "FTP Port:";
			// 
			// RetrieveTab_FTPPort
			// 
			this.RetrieveTab_FTPPort.Location = new System.Drawing.Point(132, 75);
			this.RetrieveTab_FTPPort.Name = "RetrieveTab_FTPPort";
			this.RetrieveTab_FTPPort.Size = new System.Drawing.Size(117, 20);
			this.RetrieveTab_FTPPort.TabIndex = 5;
			this.RetrieveTab_FTPPort.TextChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.RetrieveTab_FTPPort.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 106);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(55, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "FTP User:";
			// 
			// RetrieveTab_FTPUserEdit
			// 
			this.RetrieveTab_FTPUserEdit.Location = new System.Drawing.Point(132, 103);
			this.RetrieveTab_FTPUserEdit.Name = "RetrieveTab_FTPUserEdit";
			this.RetrieveTab_FTPUserEdit.Size = new System.Drawing.Size(117, 20);
			this.RetrieveTab_FTPUserEdit.TabIndex = 7;
			this.RetrieveTab_FTPUserEdit.TextChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.RetrieveTab_FTPUserEdit.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 134);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(79, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "FTP Password:";
			// 
			// RetrieveTab_FTPPasswordEdit
			// 
			this.RetrieveTab_FTPPasswordEdit.Location = new System.Drawing.Point(132, 131);
			this.RetrieveTab_FTPPasswordEdit.Name = "RetrieveTab_FTPPasswordEdit";
			this.RetrieveTab_FTPPasswordEdit.Size = new System.Drawing.Size(117, 20);
			this.RetrieveTab_FTPPasswordEdit.TabIndex = 9;
			this.RetrieveTab_FTPPasswordEdit.UseSystemPasswordChar = true;
			this.RetrieveTab_FTPPasswordEdit.TextChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.RetrieveTab_FTPPasswordEdit.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// retrievalSettings
			// 
			this.retrievalSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.retrievalSettings.Location = new System.Drawing.Point(6, 166);
			this.retrievalSettings.Name = "retrievalSettings";
			this.retrievalSettings.Size = new System.Drawing.Size(588, 130);
			this.retrievalSettings.TabIndex = 1;
			this.retrievalSettings.SettingsChanged += new System.EventHandler(this.RetrieveTab_Changed);
			this.retrievalSettings.Leave += new System.EventHandler(this.RetrieveTab_Leave);
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(6, 374);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(588, 122);
			this.richTextBox1.TabIndex = 3;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Enabled = false;
			this.tabUpdate.Location = new System.Drawing.Point(511, 302);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 2;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Visible = false;
			// 
			// Form_TabRetrieveFTP
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabRetrieveFTP";
			this.Text = "Form_TabRetrieveFTP";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabRetrievePage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
