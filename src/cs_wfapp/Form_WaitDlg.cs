/*
 * Shows a small fixed dialog with no control box, holding a title label, a text label and a
 * continuous progress bar. Callers use StartWaitDlg once, then UpdateProgress any number of times,
 * then Finish.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// A modeless progress window for work that runs on the UI thread: StartWaitDlg shows it,
	/// UpdateProgress moves the bar and repaints at once (the caller does not pump messages), and
	/// Finish closes it.
	/// </summary>
	public class Form_WaitDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.ProgressBar progressBar1;

		public Form_WaitDlg()
		{
			InitializeComponent();
		}

		public void StartWaitDlg(Form owner, string strCaption, string strTitle)
		{
			Text = strCaption;
			lblTitle.Text = strTitle;
			// Show(owner) does not block, so the caller's work goes on while the dialog is up.
			Show(owner);
			Refresh();
		}

		/// <summary>
		/// dPercent is clamped to 0..100.
		/// </summary>
		public void UpdateProgress(double dPercent, string strText)
		{
			// The value is clamped first and then truncated, so 150.7 shows 100, -3 shows 0 and
			// 42.9 shows 42.
			progressBar1.Value = (int)Math.Max(0, Math.Min(100, dPercent));
			lblText.Text = strText;
			// Before StartWaitDlg the dialog is not visible, so the call only sets the values.
			if (Visible)
				Refresh();
		}

		public void Finish()
		{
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(316, 18);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Please wait...";
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(12, 34);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(316, 18);
			this.lblText.TabIndex = 1;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(15, 58);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(313, 18);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 2;
			// 
			// Form_WaitDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 102);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_WaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Please wait";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
