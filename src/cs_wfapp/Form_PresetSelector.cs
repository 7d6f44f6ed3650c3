/*
 * Shows preset descriptors as a category tree beside a list of the presets in the selected
 * category, and lets the user view, edit, copy, move, delete and pick presets. Copies, edits and
 * moves are sent to a server as XML ProfileSave requests. The constructors store the descriptors
 * and build the tree through FillCategoryAndPresets, which first creates every category path with
 * InsertToTree and then puts each preset item into the ListBox.ObjectCollection held in its
 * category node's Tag. Selecting a node copies that collection into ProfileListBox, and selecting
 * an item fills the detail fields and sets which buttons are enabled. After a save,
 * CleanAndRestoreForm and RefreshFormEx fetch the list again through
 * m_iIUpdatePresetListInMainForm, rebuild the tree and reselect the previous category and preset.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Security;

namespace cs_wfapp
{
	public class Form_PresetSelector : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Category tree. For every node built by InsertToTree, Name equals Text, and the key
        /// lookups in InsertPresetInTree and RemovePresetFromTree depend on that.
        /// </summary>
        private TreeView ProfileCategoryTreeView;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button RenameButton;

		/// <summary>
		/// Descriptors the tree is built from. RefreshFormEx replaces them with the list returned
		/// by UpdatePresetRefresh. When the array is null, FillCategoryAndPresets returns without
		/// touching the tree.
		/// </summary>
		CarbonIntPresets.PRESET_DESCRIPTOR[] m_presets;

		/// <summary>
		/// Server string passed unchanged to every CarbonIntPresets, CarbonDLLIntClass and
		/// wait-dialog call that reads or writes presets.
		/// </summary>
		string strServer;

		private System.Windows.Forms.Button cancelButton;

		private BackgroundThread m_UpdatePresetsThread;
		/// <summary>
		/// Passed as-is to Form_ProfileConfigList; this form does not read it otherwise.
		/// </summary>
		private bool EnableVerify;

		/// <summary>
		/// Source of fresh preset lists, called in RefreshFormEx with m_eType. The constructors
		/// assign it after the first FillCategoryAndPresets, so the initial fill does not use it.
		/// </summary>
		public IUpdatePresetListInMainForm m_iIUpdatePresetListInMainForm;
		/// <summary>
		/// Preset type. Every request built here uses it for the ProfileType attribute and for the
		/// module element name, and RefreshFormEx uses it to ask for a new list.
		/// </summary>
		private CarbonIntPresets.E_PRESET_TYPE  m_eType;

		/// <summary>
		/// Set to true only by button5_Click, and only when a preset is selected as OK is pressed.
		/// </summary>
		public bool bCloseToSave;
		/// <summary>
		/// Last preset picked in code by SelectPresetInForm or SelectNewAddedListItem, or confirmed
		/// with OK in button5_Click.
		/// </summary>
		public CarbonIntPresets.PRESET_DESCRIPTOR pLastSelectedPreset;

		/// <summary>
		/// Holds GUID strings; button5_Click casts each element to string and removes that preset
		/// on the server.
		/// </summary>
		private ArrayList removedPreset = new ArrayList();

		bool bInit;

		/// <summary>
		/// Builds the tree before storing the refresh interface, then selects the root node whose
		/// text is exactly "System". When no root has that text, no node is selected and the list
		/// stays empty.
		/// </summary>
		public Form_PresetSelector(CarbonIntPresets.PRESET_DESCRIPTOR[] presets, CarbonIntPresets.E_PRESET_TYPE eType, string sServer, bool VerifyEnabled, IUpdatePresetListInMainForm IUpdatePresetListInMainFormInterface)
		{
			m_eType = eType;
			InitializeComponent();

			m_presets=presets;
			strServer=sServer;
			this.EnableVerify = VerifyEnabled;
			this.FillCategoryAndPresets();
			m_iIUpdatePresetListInMainForm = IUpdatePresetListInMainFormInterface;

			// The detail fields start read-only and Update starts disabled; an item selection
			// changes both later.
			NameTextBox.ReadOnly = true;
			CategoryTextBox.ReadOnly = true;
			button4.Enabled = false;

			// bInit is set after the tree is filled, so the AfterSelect raised by the selection
			// below runs TreeViewAfterSelectsNode. The second constructor leaves bInit false, so
			// its first AfterSelect is swallowed and SelectPresetInForm fills the list itself.
			bInit = true;
			TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;

			// Only root nodes are searched, so a "System" category nested deeper is not chosen.
			foreach (TreeNode node in nodes)
			{
				if (node.Text.Equals("System"))
				{
					ProfileCategoryTreeView.SelectedNode = node;
					break;
				}
			}
		}
        protected System.Windows.Forms.Button RefreshBtn;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Button button3;
        protected System.Windows.Forms.Button button2;
        protected System.Windows.Forms.Button button5;
        protected System.Windows.Forms.Button button4;
        protected System.Windows.Forms.Button button1;
        protected System.Windows.Forms.Button DeleteCategoryButton;
        protected System.Windows.Forms.TextBox GUIDTextBox;
        protected System.Windows.Forms.TextBox CategoryTextBox;
        protected System.Windows.Forms.TextBox NameTextBox;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        protected System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.RichTextBox DescTextBox;
        protected System.Windows.Forms.ListBox ProfileListBox;
        /// <summary>
        /// Does the same setup as the first constructor, but opens the category of SelectedPreset
        /// and selects that preset instead of the System category. bInit is left false here.
        /// </summary>
        public Form_PresetSelector(CarbonIntPresets.PRESET_DESCRIPTOR[] presets, CarbonIntPresets.E_PRESET_TYPE eType, string sServer, bool VerifyEnabled, IUpdatePresetListInMainForm IUpdatePresetListInMainFormInterface, CarbonIntPresets.PRESET_DESCRIPTOR SelectedPreset)
		{
			m_eType = eType;
			InitializeComponent();

			m_presets=presets;
			strServer=sServer;
			this.EnableVerify = VerifyEnabled;
			this.FillCategoryAndPresets();
			m_iIUpdatePresetListInMainForm = IUpdatePresetListInMainFormInterface;

			NameTextBox.ReadOnly = true;
			CategoryTextBox.ReadOnly = true;
			button4.Enabled = false;

			SelectPresetInForm(SelectedPreset);
		}

		/// <summary>
		/// Opens the descriptor's category path in the tree, reloads the list for it and selects
		/// the item with the same GUID. A GUID that is not listed leaves the category open with no
		/// item selected.
		/// </summary>
		void SelectPresetInForm(CarbonIntPresets.PRESET_DESCRIPTOR SelectedPreset)
		{
			// A descriptor with no GUID leaves the form with no category selected and an empty
			// list.
			if (SelectedPreset.str_guid == null)
			{
				ProfileListBox.Items.Clear();
				ProfileCategoryTreeView.SelectedNode = null;
				return;
			}
			// str_category must not be null when the GUID is set. A category without a backslash
			// is a single segment.
			string path = SelectedPreset.str_category;
			ArrayList strPath = new ArrayList(path.Split('\\'));
			TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;
			TreeNode selNode = null;

			// Each path segment is looked for among the children of the last match. When a segment
			// is not found, the search stays at the same level, so selNode ends on the deepest
			// segment that matched.
			for (int i = 0; i < strPath.Count; i++)
			{
				foreach (TreeNode node in nodes)
				{
					if (node.Text.Equals((string)strPath[i]))
					{
						nodes = node.Nodes;
						selNode = node;
						break;
					}
				}
			}
			// selNode stays null when the first segment matches no root. That clears the tree
			// selection, and TreeViewAfterSelectsNode then returns without changing the list.
			ProfileCategoryTreeView.SelectedNode = selNode; 

            // This is called directly because the SelectedNode assignment above may not raise
            // AfterSelect, for example when the node is already selected or bInit is still false.
            TreeViewAfterSelectsNode();

			if (ProfileListBox.Items != null)
			{
				foreach (object obj in ProfileListBox.Items)
				{
					CarbonIntPresets.PRESET_DESCRIPTOR presetFromBox = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)obj).Tag);

					// str_guid of every listed preset must be non-null here, or Equals throws.
					if (presetFromBox.str_guid.Equals(SelectedPreset.str_guid))
					{
						// Setting SelectedItem raises SelectedIndexChanged when the index changes,
						// and that handler fills the detail fields and button states.
						ProfileListBox.SelectedItem = obj;
						pLastSelectedPreset = presetFromBox;
						break;
					}
				}
			}
			// Focus is moved to the list so keyboard navigation starts on the selected preset.
			this.ProfileListBox.Focus();
        }

		/// <summary>
		/// Clears the tree, creates a branch for each descriptor's category, and then places the
		/// items. A category shared by several descriptors is created once, because InsertToTree
		/// reuses matching nodes.
		/// </summary>
		public void FillCategoryAndPresets()
		{
			if(m_presets == null)
				return;

			ProfileCategoryTreeView.Nodes.Clear();

			int count = m_presets.GetLength(0);
			for(int i=0; i< count; i++)
			{
				InsertToTree(m_presets[i].str_category);
			}
			this.FillPresets();
		}

		/// <summary>
		/// Needs a non-null m_presets because there is no guard here. It does not clear the tree or
		/// the item collections; a name already in a category is skipped through IndexOfName.
		/// </summary>
		public void FillPresets()
		{
			int count = m_presets.GetLength(0);
			for(int i=0; i< count; i++)
			{
				InsertPresetInTree(m_presets[i]);
			}
		}

		/// <summary>
		/// Returns the new item even when it was not inserted, that is when the name already exists
		/// in the category or the tree is empty. Returns null when the descriptor has no name.
		/// </summary>
		public ComboBoxItem_WithTag InsertPresetInTree(CarbonIntPresets.PRESET_DESCRIPTOR preset)
		{

			ComboBoxItem_WithTag newItem = null;
			if(preset.str_name != null)
			{

				newItem = new ComboBoxItem_WithTag(preset.str_name, preset);
				TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;

				// An empty tree means no categories exist, so nothing is inserted and the returned
				// item belongs to no node.
				if(nodes.Count > 0)
				{
					string path = preset.str_category;
					ArrayList strPath = new ArrayList(path.Split('\\'));

					int i = 0;
					// The loop walks every segment except the last, so afterwards i indexes the
					// last segment.
					for(i = 0; i < strPath.Count - 1; i++)
					{
						// The category path must already exist in the tree. FillCategoryAndPresets
						// builds every path with InsertToTree before this runs, so the lookup by
						// key finds each level.
						nodes = nodes[(string)strPath[i]].Nodes;
					}

					// The string indexer of TreeNodeCollection looks up by Name, which
					// InsertToTree sets to the segment text.
					TreeNode foundNode = nodes[(string)strPath[i]];
					// Each category node's Tag holds that category's preset items; the list box
					// only receives copies of them in TreeViewAfterSelectsNode.
					ListBox.ObjectCollection nodeItems = (ListBox.ObjectCollection)foundNode.Tag;
					// Matching is by name within one category, so a second preset with the same
					// name in the same category is not listed.
					int index = IndexOfName(nodeItems, preset.str_name);
					if(index < 0)
					{
						//Indexof return -1 if item not found in the list.
                        if (newItem.ToString() != null)
						{
							// IndexOfInsert keeps each category's items sorted by name, with
							// "[Legacy]" names at the end.
							index = IndexOfInsert(nodeItems, preset.str_name);

							nodeItems.Insert(index, newItem);
						}
					}
				}
			}
			return newItem;

		}
        
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

			// While bInit is false, only the first AfterSelect is skipped; it then becomes true
			// for the rest of the form's life.
			if (!bInit)
			{
				bInit = true;
				return;
			}
            TreeViewAfterSelectsNode();
		}

        /// <summary>
        /// Loads the selected category's stored items into ProfileListBox and resets the detail
        /// panel, because the freshly loaded list has no selection. A node whose Tag is null only
        /// empties the list and leaves the category buttons as they were.
        /// </summary>
        void TreeViewAfterSelectsNode()
        {
            if (ProfileCategoryTreeView.SelectedNode == null)
                return;
            if (ProfileCategoryTreeView.SelectedNode.Tag != null)
            {
                ProfileListBox.Items.Clear();
                ProfileListBox.BeginUpdate();
                // AddRange copies the item references. The node's collection remains the master
                // list, so a removal must change both, as removeToolStripMenuItem_Click does.
                ProfileListBox.Items.AddRange((ListBox.ObjectCollection)ProfileCategoryTreeView.SelectedNode.Tag);
                ProfileListBox.EndUpdate();
                GUIDTextBox.Clear();
                GUIDTextBox.ReadOnly = true;
                NameTextBox.Clear();
                this.NameTextBox.ReadOnly = true;
                DescTextBox.Clear();
                DescTextBox.ReadOnly = true;
                DescTextBox.BackColor = SystemColors.Control;
                CategoryTextBox.Clear();
                CategoryTextBox.ReadOnly = true;
                this.button4.Enabled = false;
                // A category that holds a factory preset, checked through CheckForSystemPreset,
                // cannot be renamed or deleted.
                if (CheckForSystemPreset(ProfileCategoryTreeView.SelectedNode))
                {
                    DeleteCategoryButton.Enabled = false;
                    RenameButton.Enabled = false;
                    return;
                }
                DeleteCategoryButton.Enabled = true;
                RenameButton.Enabled = true;
            }
            else
            {
                ProfileListBox.Items.Clear();
            }
        }
		
		/// <summary>
		/// Searches depth first and returns true when the node or any of its descendants lists a
		/// factory preset.
		/// </summary>
		private bool CheckForSystemPreset(TreeNode treeNode)
		{
			if (checkNodeForSystemPreset(treeNode))
				return true;
			else
			{
				// Every child at each level is searched until one holds a factory preset.
				for (int i = 0; i < treeNode.Nodes.Count; i++)
				{
					bool ret = CheckForSystemPreset(treeNode.Nodes[i]);
					if (ret)
						return ret;
				}
				
				return false;
			}
		}
        /// <summary>
        /// Checks only this node's own items. Each element is expected to be a ComboBoxItem_WithTag
        /// that wraps a PRESET_DESCRIPTOR.
        /// </summary>
        bool checkNodeForSystemPreset(TreeNode treeNode)
		{
			if (treeNode.Tag == null)
				return false;
			else
			{
				ListBox.ObjectCollection list = (ListBox.ObjectCollection)treeNode.Tag;
				for (int i = 0; i < list.Count; i++)
				{
					CarbonIntPresets.PRESET_DESCRIPTOR preset = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)list[i]).Tag);
					if (preset.bl_isfactorypreset)
					{
						return true;
					}
				}
                return false;
			} 
		}

		/// <summary>
		/// Runs for the list box event and is also called directly from ProfileListBox_MouseDown.
		/// Every detail field is reset first, so with no selection the panel stays empty and
		/// read-only.
		/// </summary>
		public void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GUIDTextBox.Clear();
			GUIDTextBox.ReadOnly = true;
			this.NameTextBox.Clear();
			this.NameTextBox.ReadOnly = true;
			DescTextBox.Clear();
			DescTextBox.ReadOnly = true;
			DescTextBox.BackColor = SystemColors.Control;
			CategoryTextBox.Clear();
			CategoryTextBox.ReadOnly = true;
			this.button4.Enabled = false;

			if (ProfileListBox.SelectedItem != null)
			{
				// The boxes were cleared just above, so appending with += leaves each box holding
				// only the field's value.
				GUIDTextBox.Text += ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid;
				NameTextBox.Text += ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name;
				DescTextBox.Text += ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_description;
				CategoryTextBox.Text += ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_category;

				// A factory preset is shown read-only: Update and Delete are disabled and the main
				// button reads View Preset. A user preset gets editable fields, Update and Delete.
				if (((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).bl_isfactorypreset)
				{
					NameTextBox.ReadOnly = true;
					DescTextBox.ReadOnly = true;
					CategoryTextBox.ReadOnly = true;
					this.button4.Enabled = false;
					button2.Enabled = false;
					button3.Enabled = true;
					DescTextBox.BackColor = SystemColors.Control;
					button1.Text = "View Preset";
				}
				else
				{
					NameTextBox.ReadOnly = false;
					DescTextBox.ReadOnly = false;
					CategoryTextBox.ReadOnly = false;
					this.button4.Enabled = true;
					button2.Enabled = true;
					button3.Enabled = true;
					DescTextBox.BackColor = SystemColors.Window;
					button1.Text = "Edit Preset";
				}
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_PresetSelector));
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.DeleteCategoryButton = new System.Windows.Forms.Button();
            this.ProfileCategoryTreeView = new System.Windows.Forms.TreeView();
            this.RenameButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.RefreshBtn = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DescTextBox = new System.Windows.Forms.RichTextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.GUIDTextBox = new System.Windows.Forms.TextBox();
            this.CategoryTextBox = new System.Windows.Forms.TextBox();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.ProfileListBox = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Location = new System.Drawing.Point(12, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(768, 581);
            this.panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.DeleteCategoryButton);
            this.splitContainer1.Panel1.Controls.Add(this.ProfileCategoryTreeView);
            this.splitContainer1.Panel1.Controls.Add(this.RenameButton);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.cancelButton);
            this.splitContainer1.Panel2.Controls.Add(this.button5);
            this.splitContainer1.Panel2.Controls.Add(this.RefreshBtn);
            this.splitContainer1.Panel2.Controls.Add(this.button3);
            this.splitContainer1.Panel2.Controls.Add(this.button2);
            this.splitContainer1.Panel2.Controls.Add(this.button1);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.ProfileListBox);
            this.splitContainer1.Size = new System.Drawing.Size(768, 581);
            this.splitContainer1.SplitterDistance = 260;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // DeleteCategoryButton
            // 
            this.DeleteCategoryButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.DeleteCategoryButton.Location = new System.Drawing.Point(195, 545);
            this.DeleteCategoryButton.Name = "DeleteCategoryButton";
            this.DeleteCategoryButton.Size = new System.Drawing.Size(57, 23);
            this.DeleteCategoryButton.TabIndex = 2;
            this.DeleteCategoryButton.TabStop = false;
            this.DeleteCategoryButton.Text = "Delete";
            this.DeleteCategoryButton.UseVisualStyleBackColor = true;
            this.DeleteCategoryButton.Visible = false;
            this.DeleteCategoryButton.Click += new System.EventHandler(this.DeleteCategoryButton_Click);
            // 
            // ProfileCategoryTreeView
            // 
            this.ProfileCategoryTreeView.AllowDrop = true;
            this.ProfileCategoryTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProfileCategoryTreeView.HideSelection = false;
            this.ProfileCategoryTreeView.LabelEdit = true;
            this.ProfileCategoryTreeView.Location = new System.Drawing.Point(0, 0);
            this.ProfileCategoryTreeView.Name = "ProfileCategoryTreeView";
            this.ProfileCategoryTreeView.Size = new System.Drawing.Size(260, 581);
            this.ProfileCategoryTreeView.TabIndex = 0;
            this.ProfileCategoryTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ProfileCategoryTreeView_AfterLabelEdit);
            this.ProfileCategoryTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ProfileCategoryTreeView_DragDrop);
            this.ProfileCategoryTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.ProfileCategoryTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ProfileCategoryTreeView_DragOver);
            // 
            // RenameButton
            // 
            this.RenameButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.RenameButton.Location = new System.Drawing.Point(132, 545);
            this.RenameButton.Name = "RenameButton";
            this.RenameButton.Size = new System.Drawing.Size(57, 23);
            this.RenameButton.TabIndex = 1;
            this.RenameButton.Text = "Rename";
            this.RenameButton.UseVisualStyleBackColor = true;
            this.RenameButton.Visible = false;
            this.RenameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(344, 552);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(69, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Visible = false;
            // 
            // button5
            // 
            this.button5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button5.Location = new System.Drawing.Point(419, 552);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 22);
            this.button5.TabIndex = 10;
            this.button5.Text = "OK";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // RefreshBtn
            // 
            this.RefreshBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RefreshBtn.Location = new System.Drawing.Point(3, 299);
            this.RefreshBtn.Name = "RefreshBtn";
            this.RefreshBtn.Size = new System.Drawing.Size(75, 23);
            this.RefreshBtn.TabIndex = 2;
            this.RefreshBtn.Text = "Refresh";
            this.RefreshBtn.UseVisualStyleBackColor = true;
            this.RefreshBtn.Click += new System.EventHandler(this.RefreshBtn_Click);
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.Enabled = false;
            this.button3.Location = new System.Drawing.Point(263, 299);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(69, 23);
            this.button3.TabIndex = 3;
            this.button3.Text = "Copy";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Enabled = false;
            this.button2.Location = new System.Drawing.Point(338, 299);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(69, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "Delete";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(413, 299);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(81, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Edit Preset";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.DescTextBox);
            this.groupBox1.Controls.Add(this.button4);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.GUIDTextBox);
            this.groupBox1.Controls.Add(this.CategoryTextBox);
            this.groupBox1.Controls.Add(this.NameTextBox);
            this.groupBox1.Location = new System.Drawing.Point(3, 328);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(491, 218);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preset Description";
            // 
            // DescTextBox
            // 
            this.DescTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DescTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.DescTextBox.Location = new System.Drawing.Point(72, 112);
            this.DescTextBox.Name = "DescTextBox";
            this.DescTextBox.Size = new System.Drawing.Size(413, 70);
            this.DescTextBox.TabIndex = 8;
            this.DescTextBox.Text = "";
            // 
            // button4
            // 
            this.button4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button4.Location = new System.Drawing.Point(416, 188);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(69, 23);
            this.button4.TabIndex = 9;
            this.button4.Text = "Update";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "GUID";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Category";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Description";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Name";
            // 
            // GUIDTextBox
            // 
            this.GUIDTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.GUIDTextBox.Location = new System.Drawing.Point(72, 75);
            this.GUIDTextBox.Name = "GUIDTextBox";
            this.GUIDTextBox.ReadOnly = true;
            this.GUIDTextBox.Size = new System.Drawing.Size(413, 20);
            this.GUIDTextBox.TabIndex = 8;
            this.GUIDTextBox.TabStop = false;
            // 
            // CategoryTextBox
            // 
            this.CategoryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CategoryTextBox.Location = new System.Drawing.Point(72, 49);
            this.CategoryTextBox.Name = "CategoryTextBox";
            this.CategoryTextBox.Size = new System.Drawing.Size(413, 20);
            this.CategoryTextBox.TabIndex = 7;
            // 
            // NameTextBox
            // 
            this.NameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.NameTextBox.Location = new System.Drawing.Point(72, 24);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(413, 20);
            this.NameTextBox.TabIndex = 6;
            // 
            // ProfileListBox
            // 
            this.ProfileListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProfileListBox.ContextMenuStrip = this.contextMenuStrip1;
            this.ProfileListBox.FormattingEnabled = true;
            this.ProfileListBox.Location = new System.Drawing.Point(3, 3);
            this.ProfileListBox.Name = "ProfileListBox";
            this.ProfileListBox.Size = new System.Drawing.Size(491, 290);
            this.ProfileListBox.TabIndex = 1;
            this.ProfileListBox.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.ProfileListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProfileListBox_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.removeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 48);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // Form_PresetSelector
            // 
            this.AcceptButton = this.button5;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(792, 606);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "Form_PresetSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preset Editor";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Returns the node for the last segment of the category path and creates any missing
		/// levels. Each created node has Name equal to its text and an empty item collection in
		/// Tag.
		/// </summary>
		TreeNode InsertToTree(string category)
		{
            string path = category;
				
			// The category is split on backslash. For example, "User\\Video\\HD" gives three
			// levels: User, Video and HD.
			ArrayList strPath = new ArrayList(path.Split('\\'));
			// A single-level first category becomes the first root node directly. A nested one
			// goes through the loop below, which creates all of its levels.
			if(ProfileCategoryTreeView.Nodes.Count == 0 && strPath.Count == 1)
			{
				TreeNode root = new TreeNode((string)strPath[0]);
				root.Name = (string)strPath[0];
				ListBox.ObjectCollection nodeItems = new ListBox.ObjectCollection(ProfileListBox);
				root.Tag = nodeItems;
				ProfileCategoryTreeView.Nodes.Add(root);
				return root;
			}	

			TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;
			TreeNode foundNode = null;
			for(int i = 0; i < strPath.Count; i++)
			{

					
				// Existing levels are matched by Text, and string == compares ordinally and with
				// case.
				int pointer = 0;
				for(; pointer < nodes.Count; pointer++)
				{
					if((string)strPath[i] == nodes[pointer].Text)
					{
						break;
					}
				}

				//
				//This node does not exist already.
				//
				if(pointer >= nodes.Count)
				{
					foundNode = new TreeNode((string)strPath[i]);
					foundNode.Name = (string)strPath[i];
					ListBox.ObjectCollection nodeItems = new ListBox.ObjectCollection(ProfileListBox);
					foundNode.Tag = nodeItems;
					int j = 0;
					if(nodes.Count > 0)
					{
						// A "System" node in first place stays first. New siblings are kept in
						// ordinal order after it. For example, adding "B" to [System, A, C] gives
						// [System, A, B, C].
						if(nodes[0].Text == "System")
						{
							j = 1;
						}
						for(;j < nodes.Count; j++)
						{
							// String.CompareTo compares using the current culture, so the sibling
							// order can depend on the machine's locale.
							if(nodes[j].Text.CompareTo(foundNode.Text) <= 0)
							{
								continue;
							}
							else
							{
								break;
							}
						}
					}
					nodes.Insert(j, foundNode);
					
					// The search descends into the node just inserted, so the remaining segments
					// are created under it.
					nodes = nodes[j].Nodes;
				}
				//
				//We found the node.
				//And we go deeper.
				//
				else
				{
					// An existing level is reused, so descriptors that share a category add no
					// duplicate nodes.
					foundNode = nodes[pointer];
					nodes = nodes[pointer].Nodes;
				}
			}
			// foundNode is the node of the last segment, whether it was created or already
			// existed.
			return foundNode;
		}

		/// <summary>
		/// Sets the menu items each time the menu opens. With no selection both items are disabled
		/// and the menu still opens.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			if (ProfileListBox.SelectedItem == null)
			{
				this.copyToolStripMenuItem.Enabled = false;
				this.removeToolStripMenuItem.Enabled = false;
				return;
			}
			else
			{
				this.copyToolStripMenuItem.Enabled = true;
			}

			// Factory presets can be copied but not removed.
			bool res = ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).bl_isfactorypreset;

            if (res == true)
			{
				this.removeToolStripMenuItem.Enabled = false;
			}
			else
			{
				this.removeToolStripMenuItem.Enabled = true;
			}
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CopyPreset();
		}

		/// <summary>
		/// Builds a ProfileSave request named "Copy of &lt;name&gt;" in the source category, with
		/// no GUID attribute and with ModuleGUID set to the source GUID. Its Module_0 is filled
		/// with the source preset's settings. The request is saved through the direct editor API
		/// when DirectAPIInitEditor succeeds, and through CallBackgroundWorker otherwise.
		/// </summary>
		private void CopyPreset()
		{
			if(ProfileListBox.SelectedItem != null)
			{
				// hEditor stays IntPtr.Zero unless DirectAPIInitEditor sets it.
				IntPtr hEditor;
				hEditor = IntPtr.Zero;

				string res;
				res = null;

				
				XmlDocument retDoc;
				XmlNode dataNode;
				retDoc = CarbonIntPresets.GetConfigValueXml(
					((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid,
					strServer
					);
				// The existing settings are read from /Reply/ProfileData/<module id>/Module_0 and
				// copied into the new save request below.
				dataNode = retDoc.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0");

				XmlDocument newXmlDoc;
				XmlNode xNode_PrfileData;
				newXmlDoc = new XmlDocument();
				// Name, category and description are escaped with SecurityElement.Escape because
				// they go into XML attributes. The GUID and type strings are inserted unescaped.
				newXmlDoc.LoadXml(
					"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" + 
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" + 
					"<ProfileAttributes Name=\"Copy of " + SecurityElement.Escape(((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name) + "\" Category=\"" + SecurityElement.Escape(((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_category) + "\" Description=\"Copy of " + SecurityElement.Escape(((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name) +
					" Preset\"" + " ProfileType=\"" + CarbonIntPresets.GetProfileTypeString(m_eType) +"\" /><" + 
					CarbonIntPresets.GetProfileModuleIDString(m_eType) + "><Module_0 ModuleGUID=\""+ 
					((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid + 
					"\" /></" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "></cnpsXML>"
					);
				// InnerXml replaces only the children of Module_0, so the ModuleGUID attribute
				// written above is kept while the settings come from the source preset.
				xNode_PrfileData = newXmlDoc.SelectSingleNode("/cnpsXML/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0");
				xNode_PrfileData.InnerXml = dataNode.InnerXml;

				XmlNode retXmlNode;
				bool bRval;
				bRval = (NexusDLL.DirectAPIInitEditor(((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid, out hEditor, out res));
				// If DirectAPIInitEditor returns false, the save goes through Form_saveAsWaitDlg.
				// Otherwise the save request is sent to the editor handle returned in hEditor.
				if (!bRval)
				{
					CallBackgroundWorker(newXmlDoc);

					CleanAndRestoreForm();

					// The copy is found again by the name "Copy of <name>" in the source category.
					// This depends on SelectedItem still being the source preset after
					// CleanAndRestoreForm.
					SelectNewAddedListItem("Copy of " + ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name, 
						((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_category
						);

					return;
				}


				// The reply string in res is parsed as XML and must have a Reply root that carries
				// Success and GUID attributes.
				if(NexusDLL.DirectAPIPresetCommand(hEditor, newXmlDoc.InnerXml, out res))
				{
					try
					{
						newXmlDoc.LoadXml(res);

						retXmlNode = newXmlDoc.SelectSingleNode("/Reply");

						// A reply without Success="TRUE" is ignored with no message. An exception
						// while reading the reply or refreshing the list is reported.
						if(retXmlNode.Attributes["Success"].Value == "TRUE")
						{
							// The new preset's GUID comes from the reply. RefreshUserPresetInNexus
							// receives it before the wait dialog opens for that GUID.
							string strGUID = retXmlNode.Attributes["GUID"].Value;
							CarbonIntPresets.RefreshUserPresetInNexus(strServer, m_eType, strGUID);

							Form_saveAsWaitDlg saveAsForm = new Form_saveAsWaitDlg(strGUID, strServer);
							saveAsForm.ShowDialog();
							saveAsForm.Dispose();
							CleanAndRestoreForm();
							SelectNewAddedListItem("Copy of " + ((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name, 
									((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_category
								);

						}
					}
					catch
					{
						MessageBox.Show("Error copying preset!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				// The editor is closed whatever the command's reply.
				NexusDLL.DirectAPICloseEditor(hEditor);
			}
		}
		/// <summary>
		/// Shows Form_saveAsWaitDlg modally for the request. Its result fields bSuccess, newXmlDoc
		/// and retGUID are read after the dialog has been disposed.
		/// </summary>
		public void CallBackgroundWorker(XmlDocument Xdoc)
		{
			Form_saveAsWaitDlg Sform = new Form_saveAsWaitDlg(Xdoc, strServer);
			Sform.ShowDialog();
			Sform.Dispose();

			if (Sform.bSuccess)
			{
				if (Sform.newXmlDoc != null)
				{
					CarbonIntPresets.PRESET_DESCRIPTOR preset_1 = new CarbonIntPresets.PRESET_DESCRIPTOR();
					XmlNodeList nList = Sform.newXmlDoc.GetElementsByTagName("ProfileAttributes");
					// The first ProfileAttributes element must carry Name, Category and
					// Description attributes, or the reads below throw.
					XmlNode profileAtt = nList[0];

					preset_1.bl_isbasemodule = false;
					preset_1.bl_isfactorypreset = false;

					preset_1.str_name = profileAtt.Attributes["Name"].Value;
					preset_1.str_category = profileAtt.Attributes["Category"].Value;
					// Presets saved under "Video Filter" or "Audio Filter" are shown under
					// "System".
					if (preset_1.str_category.Equals("Video Filter")
						|| preset_1.str_category.Equals("Audio Filter"))
						preset_1.str_category = "System";

					preset_1.str_description = profileAtt.Attributes["Description"].Value;
					preset_1.str_guid = Sform.retGUID;
				}
			}
		}

		/// <summary>
		/// Rebuilds the tree from the current m_presets without fetching a new list and without
		/// selecting any category afterwards.
		/// </summary>
		void RefreshForm()
		{
			ProfileCategoryTreeView.Nodes.Clear();
			ProfileListBox.ClearSelected();
			FillCategoryAndPresets();
		}

		public virtual void ProfileListBox_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ShowConfigListDialog();
		}

		/// <summary>
		/// Fetches the selected preset's setting list and values and shows Form_ProfileConfigList.
		/// When that dialog reports a new preset, the preset is saved or waited for, the form is
		/// rebuilt, and the new preset is reselected by name and category.
		/// </summary>
		void ShowConfigListDialog()
		{
			if(ProfileListBox.SelectedItem == null)
				return;

			// The cursor is reset to the default before the dialog opens and again at the end,
			// which also covers the error path.
			this.Cursor = Cursors.WaitCursor;

			XmlDocument configListDoc;
			XmlDocument configValueDoc;

			configListDoc = CarbonIntPresets.GetConfigListXml(
				((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid,
				strServer
				);
			configValueDoc = CarbonIntPresets.GetConfigValueXml(
				((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid,
				strServer
				);

            // The settings dialog opens only when the config-list reply reports Success="TRUE".
            // Otherwise an error is shown.
            if (configListDoc != null && configListDoc.SelectNodes("/Reply")[0].Attributes["Success"].Value.Equals("TRUE"))
			{
				Form_ProfileConfigList frmProfileConfigList = new Form_ProfileConfigList(configListDoc, configValueDoc, ProfileCategoryTreeView.Nodes, (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag), m_eType, strServer, EnableVerify, m_presets);

				this.Cursor = Cursors.Default;

				// The dialog form is built before HasSettingValues is checked, so a preset without
				// settings still creates the form, which is then closed without being shown.
				if (frmProfileConfigList.HasSettingValues)
				{
					frmProfileConfigList.ShowDialog();
				}
				else
				{
					MessageBox.Show("This preset does not have any configurable setting.", "Error", MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					frmProfileConfigList.Close();
				}

				// With the direct API, the new preset's GUID comes from the reply in RetValue.
				// Otherwise RetValue is the save request itself and is sent through
				// CallBackgroundWorker.
				if (frmProfileConfigList.myBag.bUseDirectAPI && frmProfileConfigList.NewPresetCreated)
				{
					string strGUID = frmProfileConfigList.RetValue.SelectSingleNode("/Reply").Attributes["GUID"].Value;
					Form_saveAsWaitDlg saveAsForm = new Form_saveAsWaitDlg(strGUID, strServer);
					saveAsForm.ShowDialog();
					saveAsForm.Dispose();
					CleanAndRestoreForm();
					SelectNewAddedListItem(
						frmProfileConfigList.newPresetDescription.str_name,
						frmProfileConfigList.newPresetDescription.str_category);

				}
				else
					if (frmProfileConfigList.NewPresetCreated && frmProfileConfigList.RetValue != null)
					{
						CallBackgroundWorker(frmProfileConfigList.RetValue);

						CleanAndRestoreForm();


						// Name and category of the new preset are read from the request document's
						// ProfileAttributes, not from a server reply.
						XmlNodeList nList = frmProfileConfigList.RetValue.GetElementsByTagName("ProfileAttributes");
						XmlNode profileAtt = nList[0];

						string strName = profileAtt.Attributes["Name"].Value;
						string strCategory = profileAtt.Attributes["Category"].Value;

						SelectNewAddedListItem(strName, strCategory);


					}
			}
			else
			{
				MessageBox.Show("Error getting preset settings!\nPlease make sure that preset is still exist and/or the license is enabled for this exporter", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Adds a sibling labelled "Category" beside the selected node, at root level when the
		/// selected node is a root. The node is appended at the end, outside the sorted order that
		/// InsertToTree keeps, and nothing is sent to the server.
		/// </summary>
		private void AddDirButton_Click(object sender, System.EventArgs e)
		{
			if(ProfileCategoryTreeView.SelectedNode != null)
			{			  
				TreeNode newNode = new TreeNode("Category");
				newNode.Tag = new ListBox.ObjectCollection(ProfileListBox);
				if(ProfileCategoryTreeView.SelectedNode.Parent == null)
				{
					ProfileCategoryTreeView.Nodes.Add(newNode);
				}
				else
				{
					ProfileCategoryTreeView.SelectedNode.Parent.Nodes.Add(newNode);
				}
			}
		}

		/// <summary>
		/// Adds a child labelled "Category" under the selected node and expands the parent so the
		/// new node is visible.
		/// </summary>
		private void AddSubButton_Click(object sender, System.EventArgs e)
		{
			if(ProfileCategoryTreeView.SelectedNode != null)
			{			  
				TreeNode newNode = new TreeNode("Category");
				newNode.Tag = new ListBox.ObjectCollection(ProfileListBox);
				ProfileCategoryTreeView.SelectedNode.Nodes.Add(newNode);
				ProfileCategoryTreeView.SelectedNode.Expand();
			}
		}

		/// <summary>
		/// Removes the selected node and its subtree from the tree only. No server request is sent,
		/// and the next rebuild from a fetched list brings back whatever categories the presets
		/// still name.
		/// </summary>
		private void DeleteCategoryButton_Click(object sender, System.EventArgs e)
		{
			if(ProfileCategoryTreeView.SelectedNode != null)
			{
				TreeNode removeNode = ProfileCategoryTreeView.SelectedNode;
				if(ProfileCategoryTreeView.SelectedNode.Parent == null)
				{
					ProfileCategoryTreeView.Nodes.Remove(removeNode);
				}
				else
				{
					ProfileCategoryTreeView.SelectedNode.Parent.Nodes.Remove(removeNode);
				}
			}
		}

		private void RenameButton_Click(object sender, System.EventArgs e)
		{
			if(ProfileCategoryTreeView.SelectedNode != null)
			{
				// In-place editing works because LabelEdit is enabled on the tree in
				// InitializeComponent.
				ProfileCategoryTreeView.SelectedNode.BeginEdit();
			}
		}
		
		/// <summary>
		/// An accepted label edit changes only the node's Text, not its Name, and is not sent to
		/// the server, so SelectLastSelectedCategory still matches the old name.
		/// </summary>
		private void ProfileCategoryTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (!RenameButton.Enabled)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Asks for confirmation, removes the preset on the server by GUID, then deletes the item
		/// from the selected category's stored collection and reloads the list from that
		/// collection.
		/// </summary>
		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ProfileListBox.SelectedItem != null)
			{
				string strNodeName = (((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Contents);
				DialogResult ChoiceBox;
				ChoiceBox = MessageBox.Show("Are you sure you want to delete the Preset: " + strNodeName + "?", "Confirm Preset Delete",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

				// The box offers only Yes and No, so only No stops the removal.
				switch (ChoiceBox)
				{
					case DialogResult.No:
						return;

					case DialogResult.Yes:

						break;
				}

				CarbonIntPresets.RemovePreset(
					strServer,
					((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_guid
					);
				if (ProfileCategoryTreeView.SelectedNode != null)
				{
					// The index and item are captured before the list is reloaded, because
					// Items.Clear drops the selection.
					int iSelItem = ProfileListBox.SelectedIndex;
					ComboBoxItem_WithTag deletedItem = (ComboBoxItem_WithTag)ProfileListBox.SelectedItem;
					((ListBox.ObjectCollection)ProfileCategoryTreeView.SelectedNode.Tag).Remove(deletedItem);
					ProfileListBox.Invalidate();
					ProfileListBox.Items.Clear();
					ProfileListBox.Items.AddRange((ListBox.ObjectCollection)ProfileCategoryTreeView.SelectedNode.Tag);
					this.ProfileCategoryTreeView.Refresh();
					this.ProfileListBox.Refresh();

					// Selection after a delete: a following item moves up, otherwise the previous
					// item is chosen. For example, deleting index 2 of 5 selects the new index 2.
					if (ProfileListBox.Items.Count > iSelItem)
						ProfileListBox.SelectedIndex = iSelItem;
					else
					{
						// When the last item is deleted, the one before it is selected, so
						// deleting index 4 of 5 selects index 3. Deleting the only item leaves the
						// list empty with nothing selected.
						if (iSelItem != 0)
							ProfileListBox.SelectedIndex = iSelItem - 1;
						else if (ProfileListBox.Items.Count != 0)
							ProfileListBox.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Opens the same settings dialog as a double-click; listBox1_SelectedIndexChanged sets the
		/// button label to View or Edit.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			ShowConfigListDialog();
		}

		/// <summary>
		/// Rebuilds the tree from the current m_presets, like RefreshForm, but keeps the list box
		/// selection state.
		/// </summary>
		private void Refresh()
		{
			FillCategoryAndPresets();
		}

		/// <summary>
		/// Trim removes leading whitespace as well as trailing, so " Name " becomes "Name".
		/// </summary>
		private string RemoveTrailingWhiteSpace(string strText)
		{
			if (strText == null)
				return null;
			return (strText.Trim());
		}

		/// <summary>
		/// Converts each LF to CRLF, so "a\nb" becomes "a\r\nb".
		/// </summary>
		private string ReplaceEndlineChar(string p)
		{
			if (p == null)
				return null;
			return (p.Replace("\n", "\r\n"));
		}

		/// <summary>
		/// Saves edits to the name, description or category of the selected preset. It checks the
		/// lengths and looks for a name clash in the target category. It then sends a ProfileSave
		/// request with the preset's GUID and its current Module_0 settings, waits for the change,
		/// rebuilds the form and reselects the preset.
		/// </summary>
		private void button4_Click(object sender, System.EventArgs e)
		{
			if (ProfileListBox.SelectedItem == null)
				return;

			if (CheckTextLengths() == false)
				return;
			// Only changed fields trigger a save. The comparison uses the raw text, but the saved
			// values are trimmed and use CRLF line endings.
			if (
				((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_description != this.DescTextBox.Text ||
				((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_name != this.NameTextBox.Text ||
				((CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag)).str_category != this.CategoryTextBox.Text
				)
			{
				CarbonIntPresets.PRESET_DESCRIPTOR preset = new CarbonIntPresets.PRESET_DESCRIPTOR();
				preset.str_name = RemoveTrailingWhiteSpace(this.NameTextBox.Text);
				// The GUID comes from the read-only GUID box, so the request carries the existing
				// preset's GUID.
				preset.str_guid = RemoveTrailingWhiteSpace(GUIDTextBox.Text);
				preset.str_description = RemoveTrailingWhiteSpace(this.DescTextBox.Text);
				preset.str_category = RemoveTrailingWhiteSpace(this.CategoryTextBox.Text);
				preset.str_description = ReplaceEndlineChar(preset.str_description);
				// pType is set so that Form_PresetWaitDlg receives the form's preset type with the
				// descriptor.
				preset.pType = m_eType;

				preset.bl_isbasemodule = false;
				preset.bl_isfactorypreset = false;

				// InsertToTree creates the target category if it is missing, so typing a new
				// category path makes it appear before the save.
				TreeNode foundNode = this.InsertToTree(preset.str_category);

				ListBox.ObjectCollection nodeItems = (ListBox.ObjectCollection)foundNode.Tag;
				if(IndexOfName(nodeItems, preset.str_name) >= 0)
				{
					CarbonIntPresets.PRESET_DESCRIPTOR name_p = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)nodeItems[IndexOfName(nodeItems, preset.str_name)]).Tag);
					// The same name in the target category is allowed only when it belongs to this
					// same GUID, which is the case when the preset is being re-saved in place.
					if(name_p.str_guid.Equals(preset.str_guid) == false)
					{
						MessageBox.Show("The preset name or GUID already exists in this category");
						return;
					}
					else if(
						name_p.str_category.Equals(preset.str_category) &&
						name_p.str_description.Equals(preset.str_description) &&
						name_p.str_name.Equals(preset.str_name)
					    )
					{
						// Nothing differs once the text is trimmed and the line endings converted,
						// so no request is sent.
						return;
					}
				}

				XmlDocument newXmlDoc;
				XmlDocument retDoc;
				newXmlDoc = new XmlDocument();
				// Settings are read again from the server by GUID, so the save carries the
				// preset's current module data and ModuleGUID.
				retDoc = CarbonIntPresets.GetConfigValueXml(
					GUIDTextBox.Text,
					strServer
					);

				newXmlDoc.LoadXml(
					"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" + 
					"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" + 
					"<ProfileAttributes Name=\"" + SecurityElement.Escape(preset.str_name) + "\" Category=\"" + SecurityElement.Escape(preset.str_category) + 
					"\" Description=\"" + SecurityElement.Escape(preset.str_description) + "\" GUID=\"" + SecurityElement.Escape(preset.str_guid) + "\" ProfileType=\"" + CarbonIntPresets.GetProfileTypeString(m_eType) +
					"\" /><" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "><Module_0 ModuleGUID=\"" + 
					retDoc.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").Attributes["ModuleGUID"].Value + 
					"\"/> " + "</" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "></cnpsXML>"
					);
				newXmlDoc.SelectSingleNode("/cnpsXML/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").InnerXml = 
					retDoc.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").InnerXml;

				string outRetStr;
				// When the API call fails, the method returns without a message and the form is
				// unchanged.
				if(!CarbonDLLIntClass.CallCarbonAPI(strServer, newXmlDoc.InnerXml, out outRetStr))
					return;

				Form_PresetWaitDlg presetWaitDlg = new Form_PresetWaitDlg(strServer, preset, m_eType);
				
				presetWaitDlg.ShowDialog();
				presetWaitDlg.Dispose();
				this.CleanAndRestoreForm();
				// Reselection follows preset.str_category and matches by GUID, so a preset whose
				// category was changed is found in its new category.
				SelectPresetInForm(preset);

			}
		}
		/// <summary>
		/// Ends with the category that was selected before the refresh, even when the reselection
		/// inside RefreshFormEx opened the old item in a different category.
		/// </summary>
		void CleanAndRestoreForm()
		{
			// The full path is captured before the refresh clears the tree, so the same category
			// can be selected again afterwards. There must be a selected node here.
			String strPath = ProfileCategoryTreeView.SelectedNode.FullPath;
			string[] strPathArray = strPath.Split(new char[] { '\\' });

			RefreshFormEx();
			SelectLastSelectedCategory(strPathArray);
		}

		bool CheckTextLengths()
		{
			// Name and category must each be 1 to 64 characters long, counted before trimming.
			if (NameTextBox.Text.Length <= 0 || NameTextBox.Text.Length > 64)
			{
				MessageBox.Show("The length of the name must be > 0 or <= 64");
				this.NameTextBox.Focus();
				return (false);
			}

			if (CategoryTextBox.Text.Length <= 0 || CategoryTextBox.Text.Length > 64)
			{
				MessageBox.Show("The length of the category must be > 0 or <= 64");
				this.CategoryTextBox.Focus();
				return (false);
			}

			return (true);
		}

		/// <summary>
		/// Copy button; does the same as the Copy entry of the context menu.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			this.CopyPreset();
		}

		/// <summary>
		/// Delete button; uses the context menu handler, including its confirmation box.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.removeToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// The button is disabled while the rebuild runs, and the queued removals are dropped
		/// afterwards, so OK no longer removes them.
		/// </summary>
		private void RefreshBtn_Click(object sender, System.EventArgs e)
		{
			RefreshBtn.Enabled = false;
			RefreshFormEx();
            removedPreset.Clear();
			RefreshBtn.Enabled = true;
		}

		/// <summary>
		/// Saves the selected item and category path, clears the list and the tree, fetches a new
		/// list, refills the tree, and then restores the category and the item.
		/// </summary>
		private void RefreshFormEx()
		{
			ComboBoxItem_WithTag selConfig = null;
			if (ProfileListBox.SelectedItem != null)
			{
				selConfig = (ComboBoxItem_WithTag)ProfileListBox.SelectedItem;
			}

			// SelectedNode must not be null here; FullPath is read before the tree is cleared.
			String strPath = ProfileCategoryTreeView.SelectedNode.FullPath;
			string[] strPathArray = strPath.Split(new char[] { '\\' });


			// BeginUpdate stops both controls from repainting while they are cleared and refilled;
			// each is paired with EndUpdate below.
			ProfileListBox.BeginUpdate();
			ProfileCategoryTreeView.BeginUpdate();

			ProfileListBox.Items.Clear();
			ProfileCategoryTreeView.SelectedNode = null;
			ProfileCategoryTreeView.Nodes.Clear();


			// The preset list is fetched again from the main form, so the tree reflects the server
			// and not the local edits.
			m_presets = m_iIUpdatePresetListInMainForm.UpdatePresetRefresh(m_eType);

			this.FillCategoryAndPresets();
			ProfileListBox.EndUpdate();
			ProfileCategoryTreeView.EndUpdate();

			// When the old path no longer exists, SelectLastSelectedCategory falls back to the
			// first root node, so the fetched list must produce at least one category.
			SelectLastSelectedCategory(strPathArray);

			//Reselect the previously selected item.
			if (selConfig != null)
			{
				// The old item is reselected by its descriptor's GUID and category, and this may
				// open a different category than the one restored above.
				SelectPresetInForm((CarbonIntPresets.PRESET_DESCRIPTOR)selConfig.Tag);
			}
		}

		/// <summary>
		/// Opens the given category path the same way SelectPresetInForm does, but picks the item
		/// by name. A null name or category does nothing.
		/// </summary>
		private void SelectNewAddedListItem(string a_strNewItem, string a_strCategory)
		{
			TreeNode SelNode=null;
			if(a_strCategory == null)
				return;
			if(a_strNewItem == null)
				return;
			
			TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;

			string path = a_strCategory;

			ArrayList strPath = new ArrayList(path.Split('\\'));

			for (int i = 0; i < strPath.Count; i++)
			{
				foreach (TreeNode node in nodes)
				{
					if (node.Text.Equals((string)strPath[i]))
					{
						nodes = node.Nodes;
						SelNode = node;
						break;
					}
				}
			}
			// Segments that are not found are skipped, so an unknown path ends on its deepest
			// matching ancestor, or on null when no root matches.
			ProfileCategoryTreeView.SelectedNode = SelNode;
			

			TreeViewAfterSelectsNode();

			if(ProfileListBox.Items != null)
			{
				foreach(object obj in ProfileListBox.Items)
				{
					CarbonIntPresets.PRESET_DESCRIPTOR presetFromBox = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)obj).Tag);

					// The new item is matched by name only. The first preset with that name in the
					// category is selected.
					if(presetFromBox.str_name.Equals(a_strNewItem))
					{
						ProfileListBox.SelectedItem = obj;
						pLastSelectedPreset = presetFromBox;
						break;
					}
				}
			}
			this.ProfileListBox.Focus();
		}

		/// <summary>
		/// Walks the path by node Name, one level at a time. foundNode is reset at each level, so
		/// it is non-null only when the last segment matched. For [User, Gone], where User exists
		/// and Gone does not, the first root is selected.
		/// </summary>
		private void SelectLastSelectedCategory(string[] path)
		{

			// Even when a null path selects the first node here, path.Length below still runs and
			// throws.
			if (path == null)
				ProfileCategoryTreeView.SelectedNode = ProfileCategoryTreeView.Nodes[0];

			TreeNodeCollection nodes = ProfileCategoryTreeView.Nodes;
			TreeNode foundNode = null;
			int pointer = 0;
			for (int i = 0; i < path.Length; i++)
			{
				foundNode = null;
				pointer = 0;
				for (; pointer < nodes.Count; pointer++)
				{
					// Matching is by Name, which InsertToTree sets equal to Text. Nodes made by
					// AddDirButton or AddSubButton have no Name and never match.
					if (nodes[pointer].Name == path[i])
					{
						foundNode = nodes[pointer];
						nodes = nodes[pointer].Nodes;
						break;
					}
				}
			}
			if (foundNode != null)
			{
				ProfileCategoryTreeView.SelectedNode = foundNode;
			}
			else
			{
				ProfileCategoryTreeView.SelectedNode = ProfileCategoryTreeView.Nodes[0];
			}
			
		}

		/// <summary>
		/// Factory presets are never dragged, but they still get their details refreshed and can be
		/// opened by a double-click.
		/// </summary>
		public virtual void ProfileListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (ProfileListBox.SelectedItem != null)
			{
				ComboBoxItem_WithTag defConfig = (ComboBoxItem_WithTag)ProfileListBox.SelectedItem;
				if (!((CarbonIntPresets.PRESET_DESCRIPTOR)defConfig.Tag).bl_isfactorypreset)
				{
					// A left-button press on a non-factory preset starts a drag. DoDragDrop blocks
					// until the drop ends, before the details are refreshed below.
					if ((Control.MouseButtons & MouseButtons.Left) != 0)
					{
						this.ProfileListBox.DoDragDrop(ProfileListBox.SelectedItem, DragDropEffects.Copy);
					}
				}

				listBox1_SelectedIndexChanged(sender, e);
				// A double-click is detected here through e.Clicks, because the MouseDoubleClick
				// handler is not wired in InitializeComponent.
				if (e.Clicks == 2) 
					this.ShowConfigListDialog();
			}
			
		}

		/// <summary>
		/// Moves the dragged preset to the category under the drop point by sending a save request
		/// with the new category path.
		/// </summary>
		private void ProfileCategoryTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(ComboBoxItem_WithTag)))
			{
				Point point = new Point(e.X, e.Y);
				point = ProfileCategoryTreeView.PointToClient(point);

				// A drop outside every node is ignored.
				TreeNode newPresetNode = ProfileCategoryTreeView.GetNodeAt(point);
				if (newPresetNode == null)
					return;
				CarbonIntPresets.PRESET_DESCRIPTOR preset = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)e.Data.GetData(typeof(ComboBoxItem_WithTag))).Tag);

				// A name already present in the target category stops the move. The check is by
				// name only, despite the message text.
				if (IndexOfName(newPresetNode.Tag as ListBox.ObjectCollection, preset.str_name) >= 0)
				{
					MessageBox.Show("The preset name or GUID already exists in this category");
					return;
				}


				// The dragged item is taken as the list box's current selection, which is the item
				// that DoDragDrop was started with.
				ComboBoxItem_WithTag deletedItem = (ComboBoxItem_WithTag)ProfileListBox.SelectedItem;
				this.ProfileListBox.Items.Remove(deletedItem);
				// FullPath joins node texts with the tree's PathSeparator. That is a backslash by
				// default and is not changed in InitializeComponent, so it matches how categories
				// are split.
				CategorySwitch(preset, newPresetNode.FullPath);
			}
		}

		/// <summary>
		/// Saves the preset again on the server with a new category. Name, description and GUID
		/// stay the same, and the current Module_0 settings are read again by GUID.
		/// </summary>
		void CategorySwitch(CarbonIntPresets.PRESET_DESCRIPTOR preset, string new_cat)
		{
			XmlDocument newXmlDoc = new XmlDocument();
			XmlDocument retDoc = CarbonIntPresets.GetConfigValueXml(preset.str_guid, strServer);

			newXmlDoc.LoadXml(
				"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
				"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
				"<ProfileAttributes Name=\"" + SecurityElement.Escape(preset.str_name) + "\" Category=\"" + SecurityElement.Escape(new_cat) +
				"\" Description=\"" + SecurityElement.Escape(preset.str_description) + "\" GUID=\"" + SecurityElement.Escape(preset.str_guid) + "\" ProfileType=\"" + CarbonIntPresets.GetProfileTypeString(m_eType) +
				"\" /><" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "><Module_0 ModuleGUID=\"" +
				retDoc.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").Attributes["ModuleGUID"].Value +
				"\"/> " + "</" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "></cnpsXML>"
				);
			newXmlDoc.SelectSingleNode("/cnpsXML/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").InnerXml =
				retDoc.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0").InnerXml;

			string outRetStr;
			// When the call fails, the method returns before the wait dialog and the refresh.
			if (!CarbonDLLIntClass.CallCarbonAPI(strServer, newXmlDoc.InnerXml, out outRetStr))
				return;

			// preset is a local copy, so changing its category affects only the wait dialog's
			// input, not the entry in m_presets.
			preset.str_category = new_cat;
			preset.pType = m_eType;

			Form_PresetWaitDlg presetWaitDlg = new Form_PresetWaitDlg(strServer, preset, m_eType);
			
			presetWaitDlg.ShowDialog();
			presetWaitDlg.Dispose();
			// DragOver selected the drop target, so CleanAndRestoreForm reopens the target
			// category after the refresh.
			this.CleanAndRestoreForm();
		}

		/// <summary>
		/// Finds the category node by key at each level and removes the first item with the
		/// preset's name. The node is deleted once it has neither children nor items. Every level
		/// of the path must exist, because a missing key gives a null node.
		/// </summary>
		private void RemovePresetFromTree(CarbonIntPresets.PRESET_DESCRIPTOR preset)
		{

			string path = preset.str_category;

			ArrayList strPath = new ArrayList(path.Split('\\'));

			TreeNode foundNode = ProfileCategoryTreeView.Nodes[(string)strPath[0]];
			for(int i = 1; i < strPath.Count; i++)
			{
				foundNode = foundNode.Nodes[(string)strPath[i]];
			}
			ComboBoxItem_WithTag deletedItem = new ComboBoxItem_WithTag(preset.str_name, preset);

			if(IndexOfName((ListBox.ObjectCollection)foundNode.Tag, preset.str_name) >= 0)
			{
				((ListBox.ObjectCollection)foundNode.Tag).RemoveAt(
					IndexOfName((ListBox.ObjectCollection)foundNode.Tag, preset.str_name));
			}

			if(foundNode.Nodes.Count == 0 && (((ListBox.ObjectCollection)foundNode.Tag).Count==0))
			{
				foundNode.Remove();
			}
		}

		/// <summary>
		/// Returns the position of the first item whose descriptor GUID equals guid, or -1. Every
		/// listed descriptor must have a non-null GUID.
		/// </summary>
		private int IndexOfGUID(ListBox.ObjectCollection list, string guid)
		{
			int foundIndex = -1;
			for(int i = 0 ; i < list.Count; i++)
			{
				if(((CarbonIntPresets.PRESET_DESCRIPTOR)((ComboBoxItem_WithTag)list[i]).Tag).str_guid.Equals(guid))
				{
					foundIndex = i;
					break;
				}
			}
			return foundIndex;
		}
		/// <summary>
		/// Compares names ordinally and with case, and returns the first matching position or -1.
		/// Each item must be a ComboBoxItem_WithTag with a non-null name.
		/// </summary>
		private int IndexOfName(ListBox.ObjectCollection list, string name)
		{
			int foundIndex = -1;

			for (int i = 0; i < list.Count; i++)
			{
                if (((CarbonIntPresets.PRESET_DESCRIPTOR)((ComboBoxItem_WithTag)list[i]).Tag).str_name.Equals(name))
				{
					foundIndex = i;
					break;
				}
			}
			return foundIndex;
		}

		/// <summary>
		/// The returned position keeps names sorted, with "[Legacy]" names at the end. For example,
		/// inserting "B" into [A, C, [Legacy] X] returns 1, and any "[Legacy]" name returns Count.
		/// </summary>
		private int IndexOfInsert(ListBox.ObjectCollection list, string name)
		{
			if (list.Count == 0)
				return 0;

			int foundIndex = -1;
			if (name.StartsWith("[Legacy]"))
			{
				return list.Count;
			}

			// The scan runs from the end. The first non-Legacy name that sorts before the new name
			// sets the slot just after it, and Legacy entries are passed over.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (!(((CarbonIntPresets.PRESET_DESCRIPTOR)((ComboBoxItem_WithTag)list[i]).Tag).str_name.StartsWith("[Legacy]"))
					&& (((CarbonIntPresets.PRESET_DESCRIPTOR)((ComboBoxItem_WithTag)list[i]).Tag).str_name.CompareTo(name) < 0))
				{
					foundIndex = i + 1;
					break;
				}

			}

			if (foundIndex != -1)
				return foundIndex;

			// When no name sorts before the new one, it goes first, so inserting "A" into [B, C]
			// returns 0.
			return 0;
		}

		/// <summary>
		/// Accepts only ComboBoxItem_WithTag data. Over a node the effect is Copy, the node becomes
		/// selected, and it is expanded when it has children. Over empty space the effect is left
		/// unchanged.
		/// </summary>
		private void ProfileCategoryTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(ComboBoxItem_WithTag)))
			{
				Point point = new Point(e.X, e.Y);
				point = ProfileCategoryTreeView.PointToClient(point);

				TreeNode foundNode = ProfileCategoryTreeView.GetNodeAt(point);

				if (foundNode != null)
				{
					e.Effect = DragDropEffects.Copy;
					// Selecting the hovered node also makes it the category that
					// CleanAndRestoreForm reopens after a drop.
					ProfileCategoryTreeView.SelectedNode = foundNode;
					if (foundNode.Nodes.Count > 0)
						foundNode.Expand();
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void CleanUpTree(TreeNodeCollection T_Nodes)
		{
			for (int i = 0; i < T_Nodes.Count; i++)
			{
			}
		}

		/// <summary>
		/// Records the selection, then runs the Update logic, whose early returns or messages do
		/// not stop the close. After that it removes the queued GUIDs on the server and closes the
		/// form.
		/// </summary>
		public void button5_Click(object sender, EventArgs e)
		{
			if (ProfileListBox.SelectedItem != null)
			{
				pLastSelectedPreset = (CarbonIntPresets.PRESET_DESCRIPTOR)(((ComboBoxItem_WithTag)ProfileListBox.SelectedItem).Tag);
				// OK saves any pending edits to the selected preset through button4_Click before
				// closing.
				this.button4_Click(sender, e);
				bCloseToSave = true;
			}
            if (removedPreset.Count != 0)
            {
                // removedPreset is emptied only by Refresh, so GUIDs queued here are removed from
                // the server when OK is pressed.
                foreach (string guid in removedPreset)
                {
                    CarbonIntPresets.RemovePreset(strServer, guid);
                }
            }
			this.Close();
		}
    }
}
