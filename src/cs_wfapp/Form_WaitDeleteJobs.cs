using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Deletes the jobs selected in a job list: once shown, each one is removed on the server
	/// (JobCommand Remove) and from every local list, with the progress shown, and the dialog
	/// closes itself. The selection is taken when the dialog is created.
	/// </summary>
	public class Form_WaitDeleteJobs : System.Windows.Forms.Form
	{
		private string m_strServer;
		private CJobsKeeper m_JobsKeeper;
		private List<JobListItem> m_Jobs = new List<JobListItem>();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;

		public Form_WaitDeleteJobs(ListViewAdvanced.ListViewAdvanced jobListView, string strServer, CJobsKeeper keeper)
		{
			InitializeComponent();
			m_strServer = strServer;
			m_JobsKeeper = keeper;
			foreach (ListViewItem item in jobListView.SelectedItems)
			{
				JobListItem jobItem = item.Tag as JobListItem;
				if (jobItem != null)
					m_Jobs.Add(jobItem);
			}
		}

		private void Form_WaitDeleteJobs_Shown(object sender, EventArgs e)
		{
			CarbonIntJobs _intJob = new CarbonIntJobs();
			for (int i = 0; i < m_Jobs.Count; i++)
			{
				CarbonIntJobs.JOB_DESCRIPTOR job = m_Jobs[i].m_jobItem.job_descriptor;
				label1.Text = "Deleting job " + (i + 1) + " of " + m_Jobs.Count + ": " + job.str_name;
				progressBar1.Value = (i * 100) / m_Jobs.Count;
				Refresh();
				// The reply is not read, like the other job commands'; a job the server still
				// holds comes back with the next list update.
				_intJob.JobNoParamCommand(m_strServer, job.str_guid, "Remove");
				m_JobsKeeper.RemoveJob(job.str_guid);
			}
			progressBar1.Value = 100;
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
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(316, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Deleting jobs...";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(15, 40);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(313, 18);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 1;
			// 
			// Form_WaitDeleteJobs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 84);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_WaitDeleteJobs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Deleting Jobs";
			this.Shown += new System.EventHandler(this.Form_WaitDeleteJobs_Shown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
