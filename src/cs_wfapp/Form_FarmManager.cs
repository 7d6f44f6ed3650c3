/*
 * Shows and edits the enabled flag, slots and priority that the server side and the node side each
 * hold for a farm node. ShowNode copies a descriptor into the controls and remembers it in
 * UpdateNodeDesc. ReadNode rebuilds the edited descriptor from that remembered copy, so ShowNode
 * must run before ReadNode. In list mode, each selection change calls ShowNode, and Apply or OK
 * writes the edited descriptor to the server through SetNodeAndServerStatus and refreshes the row.
 * In single-node mode nothing is sent from here: OK only stores the edits and sets ClosedToSave
 * for the caller.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// Settings of farm nodes. With a node it edits that node and hands the result back in
    /// UpdateNodeDesc (the caller saves it); without one it lists the farm of the current server
    /// and saves the selected node itself.
    /// </summary>
    public class Form_FarmManager : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by OK in single-node mode; Cancel leaves it false, and list mode leaves it
        /// false even after OK because the save already happened there.
        /// </summary>
        public bool ClosedToSave = false;
        /// <summary>
        /// Last descriptor passed to ShowNode, or the edited result after Apply or OK.
        /// </summary>
        public CarbonIntFarm.AGENT_DESCRIPTOR UpdateNodeDesc;

        /// <summary>
        /// Stays null in the parameterless constructor when no CarbonManager window is open.
        /// </summary>
        private string m_strServer = null;
        /// <summary>
        /// Null in single-node mode; btnOK_Click uses that to tell the two modes apart.
        /// </summary>
        private CarbonIntFarm.AGENT_DESCRIPTOR[] m_Nodes = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView listNodes;
        private System.Windows.Forms.Label lblMachine;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.GroupBox groupServer;
        private System.Windows.Forms.CheckBox chkServerEnabled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numServerSlots;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numServerPriority;
        private System.Windows.Forms.GroupBox groupNode;
        private System.Windows.Forms.CheckBox chkNodeEnabled;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numNodeSlots;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numNodePriority;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTags;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtMandatoryTags;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// The farm manager menu: the nodes of the server the main window shows.
        /// </summary>
        public Form_FarmManager()
        {
            InitializeComponent();

            // If several CarbonManager windows are open, the last one in Application.OpenForms
            // sets the server.
            foreach (Form form in Application.OpenForms)
            {
                if (form is CarbonManager)
                    m_strServer = ((CarbonManager)form).m_strCurrentServer;
            }

            CarbonIntFarm farm = new CarbonIntFarm();
            CarbonIntFarm.AGENT_IDENTIFIER[] nodes = farm.GetListOfFarm(null, m_strServer);
            // A null farm list is replaced by an empty array, so GetNodeDetails always gets an
            // array.
            m_Nodes = farm.GetNodeDetails(m_strServer, nodes ?? new CarbonIntFarm.AGENT_IDENTIFIER[0], null);

            // Rows are added in array order, so a row's index equals its node's index in m_Nodes;
            // btnApply_Click relies on that.
            for (int i = 0; i < m_Nodes.Length; i++)
            {
                // Each row needs its three sub-items before FillNodeRow writes to SubItems[1] to
                // SubItems[3].
                ListViewItem item = listNodes.Items.Add("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                FillNodeRow(item, m_Nodes[i]);
            }

            this.Text = "Farm Manager";
            // Clears the editors first, so an empty farm shows "none selected" with both groups
            // disabled.
            ShowNode(new CarbonIntFarm.AGENT_DESCRIPTOR());
            if (listNodes.Items.Count > 0)
            {
                // The first node is both selected and shown, so the editors match the highlighted
                // row.
                listNodes.Items[0].Selected = true;
                ShowNode(m_Nodes[0]);
            }
        }

        /// <summary>
        /// Machine setup of one node of the farm Agents.
        /// </summary>
        public Form_FarmManager(CarbonIntFarm.AGENT_DESCRIPTOR node, string server, CarbonIntFarm.AGENT_IDENTIFIER[] Agents)
        {
            InitializeComponent();
            m_strServer = server;

            // Only the one node is edited: the list and the Apply button are not shown.
            int listHeight = lblMachine.Top - listNodes.Top;
            // With the designer layout, listHeight is 142 - 12 = 130.
            listNodes.Visible = false;
            btnApply.Visible = false;
            foreach (Control control in this.Controls)
            {
                // Only controls anchored exactly Top|Left move up by listHeight; the list is
                // anchored to the right edge as well and stays put. The bottom-anchored buttons
                // follow the client height, which shrinks from 393 to 263.
                if (control.Anchor == (AnchorStyles.Top | AnchorStyles.Left))
                    control.Top -= listHeight;
            }
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - listHeight);

            this.Text = "Machine Setup " + node.cIdentifier.strIP;
            ShowNode(node);
        }

        private static string NodeName(CarbonIntFarm.AGENT_IDENTIFIER id)
        {
            // The host name is appended in parentheses only when it exists and differs from the IP
            // text.
            if (id.cAgentIPHostEntry != null && id.cAgentIPHostEntry.HostName != null && id.cAgentIPHostEntry.HostName != id.strIP)
                return id.strIP + " (" + id.cAgentIPHostEntry.HostName + ")";
            return id.strIP;
        }

        private void FillNodeRow(ListViewItem item, CarbonIntFarm.AGENT_DESCRIPTOR node)
        {
            item.Tag = node;
            item.Text = NodeName(node.cIdentifier);
            // A null server slot count shows the node as unknown; ShowNode uses the same test to
            // disable the Server group.
            item.SubItems[1].Text = node.cfServerNodeStatus.strSlots == null ? "unknown" : (node.cfServerNodeStatus.bEnabled ? "Yes" : "No");
            item.SubItems[2].Text = node.cfServerNodeStatus.strSlots;
            item.SubItems[3].Text = node.cfServerNodeStatus.strPriority;
        }

        private static void SetNumber(NumericUpDown control, string value)
        {
            int number;
            // A null or non-numeric value leaves number at 0.
            int.TryParse(value, out number);
            // The range is widened to hold the value, because assigning a Value outside
            // Minimum..Maximum throws. For example, a slot count of 96 raises numServerSlots'
            // Maximum from 64 to 96. The range is never narrowed back.
            control.Minimum = Math.Min(control.Minimum, number);
            control.Maximum = Math.Max(control.Maximum, number);
            control.Value = number;
        }

        /// <summary>
        /// A status the server did not report stays null and cannot be edited.
        /// </summary>
        private void ShowNode(CarbonIntFarm.AGENT_DESCRIPTOR node)
        {
            UpdateNodeDesc = node;
            // An empty descriptor has no identifier, so both groups are disabled whatever its
            // statuses hold.
            bool known = node.cIdentifier != null;

            lblMachine.Text = known ? "Machine: " + NodeName(node.cIdentifier) : "Machine: none selected";
            lblVersion.Text = "Version: " + (node.cfNodeProperties.strVersion ?? "unknown");
            txtTags.Text = node.cfNodeProperties.strTags;
            txtMandatoryTags.Text = node.cfNodeProperties.strMandatoryTags;

            groupServer.Enabled = known && node.cfServerNodeStatus.strSlots != null;
            chkServerEnabled.Checked = node.cfServerNodeStatus.bEnabled;
            SetNumber(numServerSlots, node.cfServerNodeStatus.strSlots);
            SetNumber(numServerPriority, node.cfServerNodeStatus.strPriority);

            groupNode.Enabled = known && node.cfNodeStatus.strSlots != null;
            chkNodeEnabled.Checked = node.cfNodeStatus.bEnabled;
            SetNumber(numNodeSlots, node.cfNodeStatus.strSlots);
            SetNumber(numNodePriority, node.cfNodeStatus.strPriority);

            btnApply.Enabled = groupServer.Enabled || groupNode.Enabled;
        }

        private CarbonIntFarm.AGENT_DESCRIPTOR ReadNode()
        {
            // Starts from the shown descriptor, so the tags and any group that was not editable
            // keep their original values, including nulls.
            CarbonIntFarm.AGENT_DESCRIPTOR node = UpdateNodeDesc;

            if (groupServer.Enabled)
            {
                node.cfServerNodeStatus.bEnabled = chkServerEnabled.Checked;
                // Stored back as a whole-number string, for example a value of 4 becomes "4".
                node.cfServerNodeStatus.strSlots = ((int)numServerSlots.Value).ToString();
                node.cfServerNodeStatus.strPriority = ((int)numServerPriority.Value).ToString();
            }
            if (groupNode.Enabled)
            {
                node.cfNodeStatus.bEnabled = chkNodeEnabled.Checked;
                node.cfNodeStatus.strSlots = ((int)numNodeSlots.Value).ToString();
                node.cfNodeStatus.strPriority = ((int)numNodePriority.Value).ToString();
            }
            return node;
        }

        private void listNodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection other than exactly one row shows an empty descriptor, which disables
            // Apply.
            if (listNodes.SelectedItems.Count == 1)
                ShowNode((CarbonIntFarm.AGENT_DESCRIPTOR)listNodes.SelectedItems[0].Tag);
            else
                ShowNode(new CarbonIntFarm.AGENT_DESCRIPTOR());
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Does nothing without exactly one selected row, so an OK press in list mode then
            // closes without saving.
            if (listNodes.SelectedItems.Count != 1)
                return;

            CarbonIntFarm.AGENT_DESCRIPTOR node = ReadNode();
            CarbonIntFarm.SetNodeAndServerStatus(m_strServer, node);

            // The row index is used as the m_Nodes index, which holds because rows were added in
            // array order.
            m_Nodes[listNodes.SelectedIndices[0]] = node;
            FillNodeRow(listNodes.SelectedItems[0], node);
            // Keeps UpdateNodeDesc in line with what was just sent, so a later ReadNode starts
            // from the saved values.
            UpdateNodeDesc = node;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a node the edits of the selected one are saved here; with a node the
            // caller saves UpdateNodeDesc.
            if (m_Nodes != null)
            {
                btnApply_Click(sender, e);
            }
            else
            {
                UpdateNodeDesc = ReadNode();
                ClosedToSave = true;
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listNodes = new System.Windows.Forms.ListView();
            this.lblMachine = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.groupServer = new System.Windows.Forms.GroupBox();
            this.chkServerEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numServerSlots = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numServerPriority = new System.Windows.Forms.NumericUpDown();
            this.groupNode = new System.Windows.Forms.GroupBox();
            this.chkNodeEnabled = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numNodeSlots = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numNodePriority = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTags = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtMandatoryTags = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numServerSlots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPriority)).BeginInit();
            this.groupNode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNodeSlots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNodePriority)).BeginInit();
            this.SuspendLayout();
            // 
            // listNodes
            // 
            this.listNodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listNodes.Columns.Add("Machine", 200);
            this.listNodes.Columns.Add("Enabled", 60);
            this.listNodes.Columns.Add("Slots", 60);
            this.listNodes.Columns.Add("Priority", 60);
            this.listNodes.FullRowSelect = true;
            this.listNodes.HideSelection = false;
            this.listNodes.Location = new System.Drawing.Point(12, 12);
            this.listNodes.MultiSelect = false;
            this.listNodes.Name = "listNodes";
            this.listNodes.Size = new System.Drawing.Size(402, 120);
            this.listNodes.TabIndex = 0;
            this.listNodes.UseCompatibleStateImageBehavior = false;
            this.listNodes.View = System.Windows.Forms.View.Details;
            this.listNodes.SelectedIndexChanged += new System.EventHandler(this.listNodes_SelectedIndexChanged);
            // 
            // lblMachine
            // 
            this.lblMachine.AutoSize = true;
            this.lblMachine.Location = new System.Drawing.Point(12, 142);
            this.lblMachine.Name = "lblMachine";
            this.lblMachine.Size = new System.Drawing.Size(51, 13);
            this.lblMachine.TabIndex = 1;
            this.lblMachine.Text = "Machine:";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(12, 162);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "Version:";
            // 
            // groupServer
            // 
            this.groupServer.Controls.Add(this.chkServerEnabled);
            this.groupServer.Controls.Add(this.label1);
            this.groupServer.Controls.Add(this.numServerSlots);
            this.groupServer.Controls.Add(this.label2);
            this.groupServer.Controls.Add(this.numServerPriority);
            this.groupServer.Location = new System.Drawing.Point(12, 184);
            this.groupServer.Name = "groupServer";
            this.groupServer.Size = new System.Drawing.Size(196, 104);
            this.groupServer.TabIndex = 3;
            this.groupServer.TabStop = false;
            this.groupServer.Text = "Server";
            // 
            // chkServerEnabled
            // 
            this.chkServerEnabled.AutoSize = true;
            this.chkServerEnabled.Location = new System.Drawing.Point(10, 20);
            this.chkServerEnabled.Name = "chkServerEnabled";
            this.chkServerEnabled.Size = new System.Drawing.Size(150, 17);
            this.chkServerEnabled.TabIndex = 0;
            this.chkServerEnabled.Text = "Send jobs to this machine";
            this.chkServerEnabled.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Slots:";
            // 
            // numServerSlots
            // 
            this.numServerSlots.Location = new System.Drawing.Point(110, 46);
            this.numServerSlots.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            this.numServerSlots.Name = "numServerSlots";
            this.numServerSlots.Size = new System.Drawing.Size(70, 20);
            this.numServerSlots.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Priority:";
            // 
            // numServerPriority
            // 
            this.numServerPriority.Location = new System.Drawing.Point(110, 74);
            this.numServerPriority.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numServerPriority.Name = "numServerPriority";
            this.numServerPriority.Size = new System.Drawing.Size(70, 20);
            this.numServerPriority.TabIndex = 4;
            // 
            // groupNode
            // 
            this.groupNode.Controls.Add(this.chkNodeEnabled);
            this.groupNode.Controls.Add(this.label3);
            this.groupNode.Controls.Add(this.numNodeSlots);
            this.groupNode.Controls.Add(this.label4);
            this.groupNode.Controls.Add(this.numNodePriority);
            this.groupNode.Location = new System.Drawing.Point(218, 184);
            this.groupNode.Name = "groupNode";
            this.groupNode.Size = new System.Drawing.Size(196, 104);
            this.groupNode.TabIndex = 4;
            this.groupNode.TabStop = false;
            this.groupNode.Text = "Node";
            // 
            // chkNodeEnabled
            // 
            this.chkNodeEnabled.AutoSize = true;
            this.chkNodeEnabled.Location = new System.Drawing.Point(10, 20);
            this.chkNodeEnabled.Name = "chkNodeEnabled";
            this.chkNodeEnabled.Size = new System.Drawing.Size(90, 17);
            this.chkNodeEnabled.TabIndex = 0;
            this.chkNodeEnabled.Text = "Node active";
            this.chkNodeEnabled.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Slots:";
            // 
            // numNodeSlots
            // 
            this.numNodeSlots.Location = new System.Drawing.Point(110, 46);
            this.numNodeSlots.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            this.numNodeSlots.Name = "numNodeSlots";
            this.numNodeSlots.Size = new System.Drawing.Size(70, 20);
            this.numNodeSlots.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Priority:";
            // 
            // numNodePriority
            // 
            this.numNodePriority.Location = new System.Drawing.Point(110, 74);
            this.numNodePriority.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numNodePriority.Name = "numNodePriority";
            this.numNodePriority.Size = new System.Drawing.Size(70, 20);
            this.numNodePriority.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 301);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Tags:";
            // 
            // txtTags
            // 
            this.txtTags.Location = new System.Drawing.Point(122, 298);
            this.txtTags.Name = "txtTags";
            this.txtTags.ReadOnly = true;
            this.txtTags.Size = new System.Drawing.Size(292, 20);
            this.txtTags.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 327);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Mandatory tags:";
            // 
            // txtMandatoryTags
            // 
            this.txtMandatoryTags.Location = new System.Drawing.Point(122, 324);
            this.txtMandatoryTags.Name = "txtMandatoryTags";
            this.txtMandatoryTags.ReadOnly = true;
            this.txtMandatoryTags.Size = new System.Drawing.Size(292, 20);
            this.txtMandatoryTags.TabIndex = 8;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.Location = new System.Drawing.Point(12, 358);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(258, 358);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(339, 358);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // Form_FarmManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(426, 393);
            this.Controls.Add(this.listNodes);
            this.Controls.Add(this.lblMachine);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.groupServer);
            this.Controls.Add(this.groupNode);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTags);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtMandatoryTags);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_FarmManager";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Machine Setup";
            this.groupServer.ResumeLayout(false);
            this.groupServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numServerSlots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPriority)).EndInit();
            this.groupNode.ResumeLayout(false);
            this.groupNode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNodeSlots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNodePriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
