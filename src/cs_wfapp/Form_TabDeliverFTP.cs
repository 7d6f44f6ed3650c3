/*
 * Shows a tab page for editing an FTP delivery: server, port, remote folder, user and password.
 * The private m_cContainer holds the last committed values. RollBack copies those values into the
 * text boxes, IsChanged compares the boxes against them, and ClearForm resets them to defaults
 * before rolling back. The Update button runs OnCommitChanges, which reads the boxes into a new
 * container, hands it to the delivery interface, and then adopts it as the committed state.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
 
namespace cs_wfapp 
{
	public class Form_TabDeliverFTP : Form_TabFormBaseClass
	{
		/// <summary>
		/// Receives every committed container in OnCommitChanges; it is stored without a null
		/// check.
		/// </summary>
		private IAddDeliveryLegacyFTP m_ifctAddDelivery;

		/// <summary>
		/// Committed baseline: RollBack restores the boxes from it and IsChanged measures edits
		/// against it, so its strings must never be null.
		/// </summary>
		private CarbonIntWatches.CLegacyFTPDelivery	m_cContainer;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabControl			tabControl1;
		public System.Windows.Forms.TabPage				ext_TabDeliveryPage;
		private System.Windows.Forms.TextBox			DeliveryTab_FTPEdit;
		private System.Windows.Forms.Label				DeliveryTab_label24;
		private System.Windows.Forms.TextBox			DeliveryTab_FTPPasswordEdit;
		private System.Windows.Forms.TextBox			DeliveryTab_FTPUserEdit;
		private System.Windows.Forms.Label				DeliveryTab_label25;
		private System.Windows.Forms.Label				DeliveryTab_label26;
		private System.Windows.Forms.FolderBrowserDialog dlgBrowseDeliveryFolder;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox DeliveryTab_FTPPort;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox DeliveryTab_FTPFolder;
		private System.Windows.Forms.Button tabUpdate;
		private System.Windows.Forms.RichTextBox richTextBox1;


		//------------------------------------------------------------------
		public override TabPage GetTabPage() 
		{ 
			return ext_TabDeliveryPage; 
		}

		//------------------------------------------------------------------
		public override void ClearForm() 
		{ 
			m_cContainer.strFTPServer	= "";
			// The port resets to "21", not "", so a cleared form already shows a port and
			// IsChanged treats an emptied port box as a change.
			m_cContainer.strFTPPort		= "21";
			m_cContainer.strPassword	= "";
			m_cContainer.strRemoteFolder= "";
			m_cContainer.strUser		= "";

			RollBack();
		}

		//------------------------------------------------------------------
		public override void RollBack() 
		{
			DeliveryTab_FTPEdit.Text			= m_cContainer.strFTPServer;
			DeliveryTab_FTPFolder.Text			= m_cContainer.strRemoteFolder;
			DeliveryTab_FTPPasswordEdit.Text	= m_cContainer.strPassword;
			DeliveryTab_FTPPort.Text			= m_cContainer.strFTPPort;
			DeliveryTab_FTPUserEdit.Text		= m_cContainer.strUser;
		}

		//------------------------------------------------------------------
		public override bool IsChanged() 
		{	
			// Uses ordinal, case-sensitive comparison, so "Ftp" versus "ftp" or a trailing space
			// counts as a change.
			return ( ! m_cContainer.strFTPServer.Equals(DeliveryTab_FTPEdit.Text)			||
						! m_cContainer.strRemoteFolder.Equals(DeliveryTab_FTPFolder.Text)	||
						! m_cContainer.strPassword.Equals(DeliveryTab_FTPPasswordEdit.Text)	||
						! m_cContainer.strFTPPort.Equals(DeliveryTab_FTPPort.Text)			||
						! m_cContainer.strUser.Equals(DeliveryTab_FTPUserEdit.Text)
					);
		}

		

		//------------------------------------------------------------------
		public Form_TabDeliverFTP( CWatchLeaf myleaf, 
												IAddDeliveryLegacyFTP iDeliveryFct ) : base(myleaf)
		{
		//	Constructor
			InitializeComponent();

			m_ifctAddDelivery						= iDeliveryFct;
			m_cContainer							= new CarbonIntWatches.CLegacyFTPDelivery();

			// Must follow InitializeComponent, because ClearForm ends in RollBack, which writes to
			// the text boxes.
			ClearForm();
		}

		

		//------------------------------------------------------------------
		public void InitFormFromContainer( CarbonIntWatches.CLegacyFTPDelivery	cContainer ) 
		{ 
			// Copies field by field into the form's own container, so it never aliases the
			// caller's object; a null field in the argument throws here.
			m_cContainer.strFTPPort			= (String)cContainer.strFTPPort.Clone();
			m_cContainer.strFTPServer		= (String)cContainer.strFTPServer.Clone();
			m_cContainer.strPassword		= (String)cContainer.strPassword.Clone();
			m_cContainer.strRemoteFolder	= (String)cContainer.strRemoteFolder.Clone();
			m_cContainer.strUser			= (String)cContainer.strUser.Clone();

			RollBack();
		}


		//------------------------------------------------------------------
		public bool FillContainerFromForm( ref CarbonIntWatches.CLegacyFTPDelivery	cContainer )
		{
			// Text is copied as typed with no validation, so a port such as "abc" passes through
			// unchanged.
			cContainer.strFTPServer		= DeliveryTab_FTPEdit.Text;
			cContainer.strRemoteFolder	= DeliveryTab_FTPFolder.Text;
			cContainer.strPassword		= DeliveryTab_FTPPasswordEdit.Text;
			cContainer.strFTPPort		= DeliveryTab_FTPPort.Text;
			cContainer.strUser			= DeliveryTab_FTPUserEdit.Text;

			// Returns true on every path.
			return true;
		}

		//------------------------------------------------------------------
		public override void OnCommitChanges( object sender, EventArgs e )
		{
			CarbonIntWatches.CLegacyFTPDelivery cContainer = new CarbonIntWatches.CLegacyFTPDelivery();
			FillContainerFromForm(ref cContainer);

			// Whatever the interface leaves in cContainer becomes the new baseline on the next
			// line, so IsChanged returns false until the user edits again.
			m_ifctAddDelivery.AOU_DeliveryLegacyFTP(this, GetLeaf(), cContainer, false);

			InitFormFromContainer(cContainer);
		}


	

		//------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is released here; base.Dispose handles the
			// rest.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout, masks the password box, and wires the Update button's Click event to
		/// OnCommitChanges.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabDeliverFTP));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabDeliveryPage = new System.Windows.Forms.TabPage();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.DeliveryTab_FTPPort = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.DeliveryTab_FTPFolder = new System.Windows.Forms.TextBox();
			this.DeliveryTab_FTPEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_label24 = new System.Windows.Forms.Label();
			this.DeliveryTab_FTPPasswordEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_label26 = new System.Windows.Forms.Label();
			this.DeliveryTab_FTPUserEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_label25 = new System.Windows.Forms.Label();
			this.dlgBrowseDeliveryFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl1.SuspendLayout();
			this.ext_TabDeliveryPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ext_TabDeliveryPage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(608, 525);
			this.tabControl1.TabIndex = 0;
			// 
			// ext_TabDeliveryPage
			// 
			this.ext_TabDeliveryPage.Controls.Add(this.richTextBox1);
			this.ext_TabDeliveryPage.Controls.Add(this.tabUpdate);
			this.ext_TabDeliveryPage.Controls.Add(this.label2);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_FTPPort);
			this.ext_TabDeliveryPage.Controls.Add(this.label1);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_FTPFolder);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_FTPEdit);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_label24);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_FTPPasswordEdit);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_label26);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_FTPUserEdit);
			this.ext_TabDeliveryPage.Controls.Add(this.DeliveryTab_label25);
			this.ext_TabDeliveryPage.Location = new System.Drawing.Point(4, 22);
			this.ext_TabDeliveryPage.Name = "ext_TabDeliveryPage";
			this.ext_TabDeliveryPage.Padding = new System.Windows.Forms.Padding(3);
			this.ext_TabDeliveryPage.Size = new System.Drawing.Size(600, 499);
			this.ext_TabDeliveryPage.TabIndex = 1;
			this.ext_TabDeliveryPage.Text = "tabPage1";
			this.ext_TabDeliveryPage.UseVisualStyleBackColor = true;
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.richTextBox1.Location = new System.Drawing.Point(3, 374);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(594, 122);
			this.richTextBox1.TabIndex = 11;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Location = new System.Drawing.Point(514, 345);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 10;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Click += new System.EventHandler(this.OnCommitChanges);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(52, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "FTP Port:";
			// 
			// DeliveryTab_FTPPort
			// 
			this.DeliveryTab_FTPPort.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_FTPPort.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_FTPPort.Location = new System.Drawing.Point(132, 67);
			this.DeliveryTab_FTPPort.Name = "DeliveryTab_FTPPort";
			this.DeliveryTab_FTPPort.Size = new System.Drawing.Size(117, 20);
			this.DeliveryTab_FTPPort.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Remote Folder:";
			// 
			// DeliveryTab_FTPFolder
			// 
			this.DeliveryTab_FTPFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.DeliveryTab_FTPFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_FTPFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_FTPFolder.Location = new System.Drawing.Point(132, 39);
			this.DeliveryTab_FTPFolder.Name = "DeliveryTab_FTPFolder";
			this.DeliveryTab_FTPFolder.Size = new System.Drawing.Size(460, 20);
			this.DeliveryTab_FTPFolder.TabIndex = 3;
			// 
			// DeliveryTab_FTPEdit
			// 
			this.DeliveryTab_FTPEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.DeliveryTab_FTPEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_FTPEdit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_FTPEdit.Location = new System.Drawing.Point(132, 11);
			this.DeliveryTab_FTPEdit.Name = "DeliveryTab_FTPEdit";
			this.DeliveryTab_FTPEdit.Size = new System.Drawing.Size(460, 20);
			this.DeliveryTab_FTPEdit.TabIndex = 1;
			// 
			// DeliveryTab_label24
			// 
			this.DeliveryTab_label24.AutoSize = true;
			this.DeliveryTab_label24.Location = new System.Drawing.Point(8, 14);
			this.DeliveryTab_label24.Name = "DeliveryTab_label24";
			this.DeliveryTab_label24.Size = new System.Drawing.Size(51, 13);
			this.DeliveryTab_label24.TabIndex = 0;
			this.DeliveryTab_label24.Text = "FTP Site:";
			// 
			// DeliveryTab_FTPPasswordEdit
			// 
			this.DeliveryTab_FTPPasswordEdit.Location = new System.Drawing.Point(132, 145);
			this.DeliveryTab_FTPPasswordEdit.Name = "DeliveryTab_FTPPasswordEdit";
			this.DeliveryTab_FTPPasswordEdit.Size = new System.Drawing.Size(117, 20);
			this.DeliveryTab_FTPPasswordEdit.TabIndex = 9;
			this.DeliveryTab_FTPPasswordEdit.UseSystemPasswordChar = true;
			// 
			// DeliveryTab_label26
			// 
			this.DeliveryTab_label26.AutoSize = true;
			this.DeliveryTab_label26.Location = new System.Drawing.Point(8, 123);
			this.DeliveryTab_label26.Name = "DeliveryTab_label26";
			this.DeliveryTab_label26.Size = new System.Drawing.Size(55, 13);
			this.DeliveryTab_label26.TabIndex = 6;
			this.DeliveryTab_label26.Text = "FTP User:";
			// 
			// DeliveryTab_FTPUserEdit
			// 
			this.DeliveryTab_FTPUserEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_FTPUserEdit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_FTPUserEdit.Location = new System.Drawing.Point(132, 120);
			this.DeliveryTab_FTPUserEdit.Name = "DeliveryTab_FTPUserEdit";
			this.DeliveryTab_FTPUserEdit.Size = new System.Drawing.Size(117, 20);
			this.DeliveryTab_FTPUserEdit.TabIndex = 7;
			// 
			// DeliveryTab_label25
			// 
			this.DeliveryTab_label25.AutoSize = true;
			this.DeliveryTab_label25.Location = new System.Drawing.Point(8, 149);
			this.DeliveryTab_label25.Name = "DeliveryTab_label25";
			this.DeliveryTab_label25.Size = new System.Drawing.Size(79, 13);
			this.DeliveryTab_label25.TabIndex = 8;
			this.DeliveryTab_label25.Text = "FTP Password:";
			// 
			// Form_TabDeliverFTP
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabDeliverFTP";
			this.Text = "Form_TabDeliverFTP";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabDeliveryPage.ResumeLayout(false);
			this.ext_TabDeliveryPage.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
