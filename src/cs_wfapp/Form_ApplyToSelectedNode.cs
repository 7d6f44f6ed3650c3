/*
 * A dialog that shows one checkable row per agent, in array order, and four checkboxes for the
 * values to copy to the other agents. OK reads the row check states back by the same index into a
 * copy of the array. It then replaces m_AgentsSel and sets the four flags of m_Settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Picks the agents the kernel settings go to, and which machine-specific values go along to
	/// the other agents. OK writes the choice into m_AgentsSel and m_Settings; Cancel leaves both
	/// as they were given.
	/// </summary>
	public class Form_ApplyToSelectedNode : System.Windows.Forms.Form
	{
		public Agent_Selection[] m_AgentsSel;
		public LocalKernelSettingsToBePropagated m_Settings;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox AgentsList;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkMachineTag;
		private System.Windows.Forms.CheckBox chkMediaSubmissionPath;
		private System.Windows.Forms.CheckBox chkStorageLocation;
		private System.Windows.Forms.CheckBox chkLogFilePath;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public Form_ApplyToSelectedNode(Agent_Selection[] agentsSel, LocalKernelSettingsToBePropagated settings)
		{
			InitializeComponent();
			m_AgentsSel = agentsSel;
			m_Settings = settings;

			// Rows are added in array order, and the list is not sorted, so row i stays agent i;
			// btnOK_Click depends on this.
			for (int i = 0; i < m_AgentsSel.Length; i++)
			{
				string text = m_AgentsSel[i].agent.strIP;
				// The host name is shown only once the agent's reverse look-up has filled
				// cAgentIPHostEntry.
				if (m_AgentsSel[i].agent.cAgentIPHostEntry != null)
					text += " (" + m_AgentsSel[i].agent.cAgentIPHostEntry.HostName + ")";
				// The second argument sets the row's starting check state from the agent's current
				// selection.
				AgentsList.Items.Add(text, m_AgentsSel[i].selected);
			}
			chkMachineTag.Checked = m_Settings.b_machineTag;
			chkMediaSubmissionPath.Checked = m_Settings.b_mediaSubmmisionPath;
			chkStorageLocation.Checked = m_Settings.b_storageLocation;
			chkLogFilePath.Checked = m_Settings.b_logFilePath;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The new choice is built in a copy of the array, and m_AgentsSel is replaced only
			// after every row has been read.
			Agent_Selection[] sel = (Agent_Selection[])m_AgentsSel.Clone();
			for (int i = 0; i < sel.Length; i++)
			{
				sel[i].selected = AgentsList.GetItemChecked(i);
			}
			m_AgentsSel = sel;
			m_Settings.b_machineTag = chkMachineTag.Checked;
			m_Settings.b_mediaSubmmisionPath = chkMediaSubmissionPath.Checked;
			m_Settings.b_storageLocation = chkStorageLocation.Checked;
			m_Settings.b_logFilePath = chkLogFilePath.Checked;
			DialogResult = DialogResult.OK;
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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.AgentsList = new System.Windows.Forms.CheckedListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkMachineTag = new System.Windows.Forms.CheckBox();
			this.chkMediaSubmissionPath = new System.Windows.Forms.CheckBox();
			this.chkStorageLocation = new System.Windows.Forms.CheckBox();
			this.chkLogFilePath = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(206, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Apply the kernel settings to these agents:";
			// 
			// AgentsList
			// 
			this.AgentsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.AgentsList.CheckOnClick = true;
			this.AgentsList.FormattingEnabled = true;
			this.AgentsList.Location = new System.Drawing.Point(15, 28);
			this.AgentsList.Name = "AgentsList";
			this.AgentsList.Size = new System.Drawing.Size(330, 139);
			this.AgentsList.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.chkMachineTag);
			this.groupBox1.Controls.Add(this.chkMediaSubmissionPath);
			this.groupBox1.Controls.Add(this.chkStorageLocation);
			this.groupBox1.Controls.Add(this.chkLogFilePath);
			this.groupBox1.Location = new System.Drawing.Point(15, 175);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(330, 115);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Also copy to the other agents";
			// 
			// chkMachineTag
			// 
			this.chkMachineTag.AutoSize = true;
			this.chkMachineTag.Location = new System.Drawing.Point(12, 20);
			this.chkMachineTag.Name = "chkMachineTag";
			this.chkMachineTag.Size = new System.Drawing.Size(87, 17);
			this.chkMachineTag.TabIndex = 0;
			this.chkMachineTag.Text = "Machine tag";
			this.chkMachineTag.UseVisualStyleBackColor = true;
			// 
			// chkMediaSubmissionPath
			// 
			this.chkMediaSubmissionPath.AutoSize = true;
			this.chkMediaSubmissionPath.Location = new System.Drawing.Point(12, 43);
			this.chkMediaSubmissionPath.Name = "chkMediaSubmissionPath";
			this.chkMediaSubmissionPath.Size = new System.Drawing.Size(134, 17);
			this.chkMediaSubmissionPath.TabIndex = 1;
			this.chkMediaSubmissionPath.Text = "Media submission path";
			this.chkMediaSubmissionPath.UseVisualStyleBackColor = true;
			// 
			// chkStorageLocation
			// 
			this.chkStorageLocation.AutoSize = true;
			this.chkStorageLocation.Location = new System.Drawing.Point(12, 66);
			this.chkStorageLocation.Name = "chkStorageLocation";
			this.chkStorageLocation.Size = new System.Drawing.Size(105, 17);
			this.chkStorageLocation.TabIndex = 2;
			this.chkStorageLocation.Text = "Storage location";
			this.chkStorageLocation.UseVisualStyleBackColor = true;
			// 
			// chkLogFilePath
			// 
			this.chkLogFilePath.AutoSize = true;
			this.chkLogFilePath.Location = new System.Drawing.Point(12, 89);
			this.chkLogFilePath.Name = "chkLogFilePath";
			this.chkLogFilePath.Size = new System.Drawing.Size(84, 17);
			this.chkLogFilePath.TabIndex = 3;
			this.chkLogFilePath.Text = "Log file path";
			this.chkLogFilePath.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(189, 300);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(270, 300);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Form_ApplyToSelectedNode
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(357, 335);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.AgentsList);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_ApplyToSelectedNode";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Agents to Apply Settings";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
