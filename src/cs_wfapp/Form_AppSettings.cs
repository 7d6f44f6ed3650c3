/*
 * A dialog that loads three settings from an AppSettingReg into its controls and writes them back
 * only when OK is clicked. Cancel writes nothing, because btnCancel's DialogResult ends the modal
 * dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Edits the application settings the program reads at start-up: remote management (the
	/// server selection), the corner preview interval and the job count above which the lists
	/// switch to manual update. OK writes them to the registry.
	/// </summary>
	public class Form_AppSettings : System.Windows.Forms.Form
	{
		private AppSettingReg m_Settings;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkManageRemote;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numPreviewTimer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numMaxJobQueryCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public Form_AppSettings(AppSettingReg settings)
		{
			InitializeComponent();
			m_Settings = settings;
			chkManageRemote.Checked = m_Settings.GetManageRemote();
			// NumericUpDown.Value throws outside Minimum..Maximum, so the stored values are
			// clamped first. A stored 5 shows as 10, and 70000 shows as 60000. A clamped value is
			// saved only if OK is clicked.
			numPreviewTimer.Value = Math.Max(numPreviewTimer.Minimum, Math.Min(numPreviewTimer.Maximum, m_Settings.GetListViewPrvTimer()));
			numMaxJobQueryCount.Value = Math.Max(numMaxJobQueryCount.Minimum, Math.Min(numMaxJobQueryCount.Maximum, m_Settings.GetMaxJobQueryCount()));
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			m_Settings.SetManageRemote(chkManageRemote.Checked);
			// These casts cannot overflow: the controls hold at most 100000 and show no decimal
			// places.
			m_Settings.SetListViewPrvTimer((int)numPreviewTimer.Value);
			m_Settings.SetMaxJobQueryCount((int)numMaxJobQueryCount.Value);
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
			this.chkManageRemote = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numPreviewTimer = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.numMaxJobQueryCount = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numPreviewTimer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxJobQueryCount)).BeginInit();
			this.SuspendLayout();
			// 
			// chkManageRemote
			// 
			this.chkManageRemote.AutoSize = true;
			this.chkManageRemote.Location = new System.Drawing.Point(15, 12);
			this.chkManageRemote.Name = "chkManageRemote";
			this.chkManageRemote.Size = new System.Drawing.Size(230, 17);
			this.chkManageRemote.TabIndex = 0;
			this.chkManageRemote.Text = "Manage remote servers";
			this.chkManageRemote.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Preview update interval (ms):";
			// 
			// numPreviewTimer
			// 
			this.numPreviewTimer.Location = new System.Drawing.Point(200, 40);
			this.numPreviewTimer.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
			this.numPreviewTimer.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numPreviewTimer.Name = "numPreviewTimer";
			this.numPreviewTimer.Size = new System.Drawing.Size(90, 20);
			this.numPreviewTimer.TabIndex = 2;
			this.numPreviewTimer.Value = new decimal(new int[] { 100, 0, 0, 0 });
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(180, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Jobs listed before manual update:";
			// 
			// numMaxJobQueryCount
			// 
			this.numMaxJobQueryCount.Location = new System.Drawing.Point(200, 68);
			this.numMaxJobQueryCount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.numMaxJobQueryCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numMaxJobQueryCount.Name = "numMaxJobQueryCount";
			this.numMaxJobQueryCount.Size = new System.Drawing.Size(90, 20);
			this.numMaxJobQueryCount.TabIndex = 4;
			this.numMaxJobQueryCount.Value = new decimal(new int[] { 500, 0, 0, 0 });
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 98);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(250, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "The new values are used from the next start on.";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(134, 124);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(215, 124);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Form_AppSettings
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(302, 159);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.numMaxJobQueryCount);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.numPreviewTimer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkManageRemote);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_AppSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Application Settings";
			((System.ComponentModel.ISupportInitialize)(this.numPreviewTimer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxJobQueryCount)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
