/*
 * Shows a tab page that lists one kind of watch node, one row per node, where each row's Tag holds
 * the TabPage that edits that node. The Add, Update and Remove methods find a row by comparing its
 * Tag with the given TabPage by reference. When a match exists, the Add and Update methods rewrite
 * that row's two columns in place; otherwise they insert a new row at the top. The Edit and Delete
 * menu items pass the selected rows' TabPages to the IListSelectTab owner, which selects or
 * removes the node. The node type given to the constructor decides the column headings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
	public class Form_TabNodeListview : Form_WithTab
	{
		/// <summary>
		/// Owner that receives SelectTab and RemoveWatchNode calls with a row's Tag page, from the
		/// menu handlers and from a recursive RemoveItem.
		/// </summary>
		private IListSelectTab	m_TabSelect;
		private E_NODE_TYPE	m_eType;

		/// <summary>
		/// Returns the designer-built page rather than this form; the list view and the help panel
		/// sit on that page.
		/// </summary>
		public override System.Windows.Forms.TabPage GetTabPage()
		{
			return ext_TabRetrieveList;
		}
		public override bool IsListPage()
		{
			return true;
		}
		public Form_TabNodeListview(
			IListSelectTab mTabSelect,
			E_NODE_TYPE eType,
			string strText)
		{
			this.m_TabSelect = mTabSelect;
			this.m_eType = eType;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Pairs the list view with the info panel, which holds label1; label1's text is set
			// from strText at the end of the constructor.
			this.TabNodeList_ListView.SetHelpPanel(shadowPanel1);

			// Delivery types, and any type not named here, keep the designer headings "Name" and
			// "Property".
			switch (eType)
			{
				case E_NODE_TYPE.NT_USR_TARGET:
				case E_NODE_TYPE.NT_LIST_TARGETS:
					this.hdr_TypeColumn.Text = "Exporter";
					this.hdr_DescriptorColumn.Text = "Path";
					break;
				case E_NODE_TYPE.NT_USR_RETRIEVE_FILE:
				case E_NODE_TYPE.NT_USR_RETRIEVE_FTP_LEGACY:
				case E_NODE_TYPE.NT_USR_RETRIEVE_SERVER:
				case E_NODE_TYPE.NT_LIST_RETRIEVALS:
					this.hdr_TypeColumn.Text = "Type";
					this.hdr_DescriptorColumn.Text = "Path";
					break;
				case E_NODE_TYPE.NT_LIST_RULES:
					this.hdr_TypeColumn.Text = "Rule";
					this.hdr_DescriptorColumn.Text = "GUID";
					break;
				case E_NODE_TYPE.NT_USR_DELIVERY_FILE:
				case E_NODE_TYPE.NT_USR_DELIVERY_FTP_LEGACY:
				case E_NODE_TYPE.NT_USR_DELIVERY_SERVER:
					break;
			}
			this.label1.Text = strText;
		}
		/// <summary>
		/// The first row whose Tag is EditTab is renamed and the method returns, so at most one row
		/// changes. For example, strName "A" gives the text "Filter A". Of all the add and update
		/// methods, only this one calls Invalidate after inserting.
		/// </summary>
		public void UpdateFilter(CSingleFilter cContainer, string strName, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "Filter " + strName;
					current.SubItems[1].Text = cContainer.strGUID;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("Filter " + strName);
			aNewItem.SubItems.Add(cContainer.strGUID);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
			TabNodeList_ListView.Invalidate();
		}
		/// <summary>
		/// Follows the UpdateFilter upsert pattern, with the source folder shown both inside the
		/// row text and in the second column.
		/// </summary>
		public void AddRetrieval(CFileRetrieval cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "File Retrieval (" + cContainer.strSourceFolder  + ")";
					current.SubItems[1].Text = cContainer.strSourceFolder;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("File Retrieval (" + cContainer.strSourceFolder  + ")");
			aNewItem.SubItems.Add(cContainer.strSourceFolder);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// Same upsert pattern, keyed on EditTab, with the URL in both columns.
		/// </summary>
		public void AddNotifyWeb(CNotifyWeb cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "Notify Web (" + cContainer.strURL  + ")";
					current.SubItems[1].Text = cContainer.strURL;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("Notify Web (" + cContainer.strURL  + ")");
			aNewItem.SubItems.Add(cContainer.strURL);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// Same upsert pattern, with the recipient in both columns.
		/// </summary>
		public void AddNotifyEmail(CNotifyEmail cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "Notify Email (" + cContainer.strReceipient  + ")";
					current.SubItems[1].Text = cContainer.strReceipient;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("Notify Email (" + cContainer.strReceipient  + ")");
			aNewItem.SubItems.Add(cContainer.strReceipient);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// Same upsert pattern, with the command line in both columns.
		/// </summary>
		public void AddNotifyProcess(CNotifyProcess cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "Notify Process (" + cContainer.strCommandLine  + ")";
					current.SubItems[1].Text = cContainer.strCommandLine;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("Notify Process (" + cContainer.strCommandLine  + ")");
			aNewItem.SubItems.Add(cContainer.strCommandLine);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// The caller builds the row text; the second column shows the rule GUID.
		/// </summary>
		public void AddRule (CWatchRule cContainer, string strdescriptive, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = strdescriptive;
					current.SubItems[1].Text = cContainer.strRuleGUID;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem(strdescriptive);
			aNewItem.SubItems.Add(cContainer.strRuleGUID);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		public void AddLegacyFTPRetrieval(CLegacyFTPRetrieval cContainer, TabPage EditTab) 
		{
		}
		/// <summary>
		/// Indexing aConnectionValues[0] sits inside the try, so an empty array or a null one
		/// leaves the bare server name. For example, name "S" with first value "v" gives "S (v)".
		/// The row lookup below is outside the try, so its exceptions still propagate.
		/// </summary>
		public void AddServerRetrieval(CServerRetrieval cContainer, TabPage EditTab) 
		{
			string strServer = cContainer.cServerConnect.strServerName;
			try
			{
				strServer = strServer + " (" + cContainer.cServerConnect.aConnectionValues[0].strValue + ")";
			}
			catch
			{
			}
				foreach (ListViewItem current in TabNodeList_ListView.Items)
				{
					if (current.Tag == EditTab)
					{
						current.Text = strServer;
						current.SubItems[1].Text = cContainer.cServerConnect.aiCurrentFolder.strAssetName;
						return;
					}
				}
				ListViewItem aNewItem = new ListViewItem(strServer);
				aNewItem.SubItems.Add(cContainer.cServerConnect.aiCurrentFolder.strAssetName);
				aNewItem.Tag = EditTab;
				TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// Removes only the list rows and does not call back to the owner.
		/// </summary>
		public void RemoveItem(TabPage EditTab) 
		{
			RemoveItem(EditTab, false);
		}
		/// <summary>
		/// Unlike the add methods, this keeps scanning after a match, so it handles every row
		/// tagged with EditTab. When bRecursive is true, it also asks the owner to drop each
		/// matching node.
		/// </summary>
		private void RemoveItem(TabPage EditTab, bool bRecursive) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					if (bRecursive)
						m_TabSelect.RemoveWatchNode((TabPage)current.Tag);

					TabNodeList_ListView.Items.Remove(current);
				}
			}
		}


		/// <summary>
		/// The path column joins folder and file with a backslash. For example, folder "C:\out" and
		/// file "a.txt" give "C:\out\a.txt".
		/// </summary>
		public void UpdateTarget(string strType, COneTargetContainer cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = strType;
					current.SubItems[1].Text = cContainer.strFolder + "\\" + cContainer.strLocalFileName;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem(strType);
			aNewItem.SubItems.Add(cContainer.strFolder + "\\" + cContainer.strLocalFileName);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		/// <summary>
		/// Does nothing unless exactly one row is selected, so zero or several selected rows are
		/// ignored.
		/// </summary>
		private void OnEditNodeItem(object sender, System.EventArgs e) 
		{
			if (TabNodeList_ListView.SelectedItems.Count != 1)
				return;
			ListViewItem aItem = TabNodeList_ListView.SelectedItems[0];
			m_TabSelect.SelectTab((TabPage)aItem.Tag);
		}
		/// <summary>
		/// Walks the selection from its last index down. If removing a node takes its row out of
		/// SelectedItems, the lower indices still to be visited stay valid.
		/// </summary>
		private void OnDeleteNodeItem(object sender, System.EventArgs e) 
		{
			if (TabNodeList_ListView.SelectedItems.Count >=1)
				for(int i=TabNodeList_ListView.SelectedItems.Count-1;i >=0 ;i-- )
				{
					ListViewItem aItem = TabNodeList_ListView.SelectedItems[i];
					m_TabSelect.RemoveWatchNode((TabPage)aItem.Tag);
				}
		}
		/// <summary>
		/// Same upsert pattern, with the target folder in both columns.
		/// </summary>
		public void AddFileDelivery(CFileDelivery cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "File Delivery (" + cContainer.strTargetFolder  + ")";
					current.SubItems[1].Text = cContainer.strTargetFolder;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("File Delivery (" + cContainer.strTargetFolder  + ")");
			aNewItem.SubItems.Add(cContainer.strTargetFolder);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}
		public void AddLegacyFTPDelivery(CLegacyFTPDelivery cContainer, TabPage EditTab) 
		{
		}
		/// <summary>
		/// Same upsert pattern, with the server name in both columns.
		/// </summary>
		public void AddServerDelivery(CServerDelivery cContainer, TabPage EditTab) 
		{
			foreach (ListViewItem current in TabNodeList_ListView.Items)
			{
				if (current.Tag == EditTab)
				{
					current.Text = "Server Delivery (" + cContainer.cServerConnect.strServerName  + ")";
					current.SubItems[1].Text = cContainer.cServerConnect.strServerName;
					return;
				}
			}
			ListViewItem aNewItem = new ListViewItem("Server Delivery (" + cContainer.cServerConnect.strServerName  + ")");
			aNewItem.SubItems.Add(cContainer.cServerConnect.strServerName);
			aNewItem.Tag = EditTab;
			TabNodeList_ListView.Items.Insert(0,aNewItem);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call with disposing true releases the designer components; the base class is
			// always called.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveToEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RetrieveList_contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.hdr_TypeColumn = new System.Windows.Forms.ColumnHeader();
			this.hdr_DescriptorColumn = new System.Windows.Forms.ColumnHeader();
			this.TabNodeList_ListView = new ListViewAdvanced.ListViewAdvanced();
			this.shadowPanel1 = new cs_wfapp.ShadowPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.ext_TabRetrieveList = new System.Windows.Forms.TabPage();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.RetrieveList_contextMenu.SuspendLayout();
			this.shadowPanel1.SuspendLayout();
			this.ext_TabRetrieveList.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.OnDeleteNodeItem);
			// 
			// moveToEditorToolStripMenuItem
			// 
			this.moveToEditorToolStripMenuItem.Name = "moveToEditorToolStripMenuItem";
			this.moveToEditorToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.moveToEditorToolStripMenuItem.Text = "Edit";
			this.moveToEditorToolStripMenuItem.Click += new System.EventHandler(this.OnEditNodeItem);
			// 
			// RetrieveList_contextMenu
			// 
			this.RetrieveList_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.moveToEditorToolStripMenuItem});
			this.RetrieveList_contextMenu.Name = "contextMenuRetrieveList";
			this.RetrieveList_contextMenu.Size = new System.Drawing.Size(117, 48);
			// 
			// hdr_TypeColumn
			// 
			this.hdr_TypeColumn.Text = "Name";
			this.hdr_TypeColumn.Width = 252;
			// 
			// hdr_DescriptorColumn
			// 
			this.hdr_DescriptorColumn.Text = "Property";
			this.hdr_DescriptorColumn.Width = 271;
			// 
			// TabNodeList_ListView
			// 
			this.TabNodeList_ListView.BackColor = System.Drawing.SystemColors.Window;
			this.TabNodeList_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdr_TypeColumn,
            this.hdr_DescriptorColumn});
			this.TabNodeList_ListView.ContextMenuStrip = this.RetrieveList_contextMenu;
			this.TabNodeList_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TabNodeList_ListView.FullRowSelect = true;
			this.TabNodeList_ListView.Location = new System.Drawing.Point(0, 0);
			this.TabNodeList_ListView.Name = "TabNodeList_ListView";
			this.TabNodeList_ListView.Size = new System.Drawing.Size(600, 413);
			this.TabNodeList_ListView.TabIndex = 1;
			this.TabNodeList_ListView.UseCompatibleStateImageBehavior = false;
			this.TabNodeList_ListView.View = System.Windows.Forms.View.Details;
			// 
			// shadowPanel1
			// 
			this.shadowPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.shadowPanel1.BorderColor = System.Drawing.Color.Empty;
			this.shadowPanel1.Controls.Add(this.label1);
			this.shadowPanel1.Location = new System.Drawing.Point(129, 38);
			this.shadowPanel1.Name = "shadowPanel1";
			this.shadowPanel1.PanelColor = System.Drawing.SystemColors.Info;
			this.shadowPanel1.Size = new System.Drawing.Size(350, 346);
			this.shadowPanel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(24, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(299, 304);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			// 
			// ext_TabRetrieveList
			// 
			this.ext_TabRetrieveList.Controls.Add(this.shadowPanel1);
			this.ext_TabRetrieveList.Controls.Add(this.TabNodeList_ListView);
			this.ext_TabRetrieveList.Location = new System.Drawing.Point(4, 22);
			this.ext_TabRetrieveList.Name = "ext_TabRetrieveList";
			this.ext_TabRetrieveList.Size = new System.Drawing.Size(600, 413);
			this.ext_TabRetrieveList.TabIndex = 5;
			this.ext_TabRetrieveList.Text = "Retrievals";
			this.ext_TabRetrieveList.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ext_TabRetrieveList);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(608, 439);
			this.tabControl1.TabIndex = 0;
			// 
			// Form_TabNodeListview
			// 
			this.ClientSize = new System.Drawing.Size(608, 439);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabNodeListview";
			this.Text = "Form_TabRetrieveList";
			this.RetrieveList_contextMenu.ResumeLayout(false);
			this.shadowPanel1.ResumeLayout(false);
			this.ext_TabRetrieveList.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip RetrieveList_contextMenu;
		private System.Windows.Forms.ColumnHeader hdr_TypeColumn;
		private System.Windows.Forms.ColumnHeader hdr_DescriptorColumn;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveToEditorToolStripMenuItem;
		/// <summary>
		/// Each item's Tag holds the TabPage that edits that node, and every lookup in this class
		/// relies on that.
		/// </summary>
		private ListViewAdvanced.ListViewAdvanced TabNodeList_ListView;
		private System.Windows.Forms.TabControl tabControl1;
		/// <summary>
		/// Public so the page can be reached directly; GetTabPage returns this same page.
		/// </summary>
		public System.Windows.Forms.TabPage ext_TabRetrieveList;
		private ShadowPanel shadowPanel1;
		private System.Windows.Forms.Label label1;
	}
}
