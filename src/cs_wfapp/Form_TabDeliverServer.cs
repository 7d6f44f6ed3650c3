/*
 * Edits one delivery target, a folder on a media server, as a tab page whose server box and page
 * control handle the connection and the browsing. m_cContainer keeps the last committed connection
 * and folder. RollBack pushes that folder back into the box, and IsChanged compares the box
 * against it. A commit builds a fresh container from the page control and hands it, with the page
 * control, to the delivery interface. It then reloads the form from that container, so the page
 * reads as unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Form for a delivery into a media server folder. The connection, the folder browse and the
	/// asset list are driven by a ServerSubPageCtrl; choosing a folder commits the page.
	/// </summary>
	public class Form_TabDeliverServer : Form_TabFormBaseClass
	{
		IAddDeliveryServer m_ifctAddDelivery;
		CarbonIntWatches.CServerDelivery m_cContainer;
		ServerSubPageCtrl m_ServerControlPage;

		public override TabPage GetTabPage()
		{
			return ext_TabDeliveryPage;
		}

		public override void ClearForm()
		{
			m_cContainer.aiTargetFolder = new SERVER_ASSET_ITEM();
			RollBack();
		}

		public override void RollBack()
		{
			serverSelect.SetFolder(m_cContainer.aiTargetFolder);
			// The button is left disabled after every reset, since the box now matches the
			// committed folder.
			tabUpdate.Enabled = false;
		}

		public override bool IsChanged()
		{
			return serverSelect.FolderDiffers(m_cContainer.aiTargetFolder);
		}

		/// <summary>
		/// A page made from another one's commit (serverControlPage not null) takes over that
		/// page's connection.
		/// </summary>
		public Form_TabDeliverServer(CWatchLeaf myleaf, IAddDeliveryServer iDeliveryFct, CarbonServerConnect.SERVER_CLASS_ENTRY stServer, ServerSubPageCtrl serverControlPage)
			: base(myleaf)
		{
			InitializeComponent();
			tabUpdate.Click += new EventHandler(tabUpdate_Click);
			m_ifctAddDelivery = iDeliveryFct;

			m_ServerControlPage = serverSelect.CreatePageCtrl(this, "DeliverServerColumns");
			m_ServerControlPage.SetServer(stServer);
			if (serverControlPage != null)
			{
				m_ServerControlPage.KeepUIEntries(serverControlPage);
			}

			// Created before ClearForm, which writes its target folder and would otherwise
			// dereference null.
			m_cContainer = new CarbonIntWatches.CServerDelivery();
			ClearForm();
		}

		public void InitFormFromContainer(CarbonIntWatches.CServerDelivery cContainer)
		{
			m_cContainer.cServerConnect = cContainer.cServerConnect;
			m_cContainer.aiTargetFolder = cContainer.aiTargetFolder;
			m_ServerControlPage.SetServerConnect(cContainer.cServerConnect);
			RollBack();
		}

		public bool FillContainerFromForm(ref CarbonIntWatches.CServerDelivery cContainer)
		{
			// The folder stored is the connection's current folder as read back from the page
			// control, not a separate selection. It is copied even when GetServerConnectEntry
			// returns false.
			bool bResult = m_ServerControlPage.GetServerConnectEntry(ref cContainer.cServerConnect);
			cContainer.aiTargetFolder = cContainer.cServerConnect.aiCurrentFolder;
			return bResult;
		}

		public override void OnCommitChanges(object sender, EventArgs e)
		{
			// b_init is held true across the hand-off and the reload, and is cleared only after
			// the form shows the committed values.
			b_init = true;
			CarbonIntWatches.CServerDelivery cCont = new CarbonIntWatches.CServerDelivery();
			FillContainerFromForm(ref cCont);
			m_ifctAddDelivery.AOU_DeliveryServer(this, GetLeaf(), cCont, false, m_ServerControlPage);
			InitFormFromContainer(cCont);
			b_init = false;
		}

		public override bool IsFormComplete()
		{
			if (!serverSelect.HasFolder())
			{
				strErrMsg = "No server folder selected.";
				return false;
			}
			return true;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabDeliverServer));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabDeliveryPage = new System.Windows.Forms.TabPage();
			this.serverSelect = new cs_wfapp.ServerSelectBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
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
			this.ext_TabDeliveryPage.Controls.Add(this.serverSelect);
			this.ext_TabDeliveryPage.Controls.Add(this.richTextBox1);
			this.ext_TabDeliveryPage.Controls.Add(this.tabUpdate);
			this.ext_TabDeliveryPage.Location = new System.Drawing.Point(4, 22);
			this.ext_TabDeliveryPage.Name = "ext_TabDeliveryPage";
			this.ext_TabDeliveryPage.Padding = new System.Windows.Forms.Padding(3);
			this.ext_TabDeliveryPage.Size = new System.Drawing.Size(600, 499);
			this.ext_TabDeliveryPage.TabIndex = 1;
			this.ext_TabDeliveryPage.Text = "tabPage1";
			this.ext_TabDeliveryPage.UseVisualStyleBackColor = true;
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
			this.richTextBox1.TabIndex = 8;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Enabled = false;
			this.tabUpdate.Location = new System.Drawing.Point(511, 306);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 5;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Visible = false;
			// 
			// Form_TabDeliverServer
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabDeliverServer";
			this.Text = "Form_TabDeliverServer";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabDeliveryPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		public System.Windows.Forms.TabPage ext_TabDeliveryPage;
		private ServerSelectBox serverSelect;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Button tabUpdate;
	}
}
