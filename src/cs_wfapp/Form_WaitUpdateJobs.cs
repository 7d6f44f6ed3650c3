using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// The manual update of one job list: once shown, it runs the list's FastListUpdate on a
	/// worker thread (which brings its results to the main form through Invoke, so the main form
	/// must keep pumping messages, as it does under ShowDialog) and closes itself when it is done.
	/// </summary>
	public class Form_WaitUpdateJobs : System.Windows.Forms.Form
	{
		private CarbonManager m_MainForm;
		private CarbonManager.CJobQuery m_Query;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;

		public Form_WaitUpdateJobs(CarbonManager mainForm, CarbonManager.CJobQuery query)
		{
			InitializeComponent();
			m_MainForm = mainForm;
			m_Query = query;
		}

		private void Form_WaitUpdateJobs_Shown(object sender, EventArgs e)
		{
			Thread thdUpdate = new Thread(UpdateThread);
			thdUpdate.IsBackground = true;
			thdUpdate.Start();
		}

		private void UpdateThread()
		{
			try
			{
				m_MainForm.FastListUpdate(m_Query, true);
			}
			catch { } // the main form is closing or the server went away
			finally
			{
				try
				{
					BeginInvoke(new MethodInvoker(Close));
				}
				catch { }
			}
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
			this.label1.Text = "Please wait while the job list is being updated...";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(15, 40);
			this.progressBar1.MarqueeAnimationSpeed = 50;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(313, 18);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar1.TabIndex = 1;
			// 
			// Form_WaitUpdateJobs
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
			this.Name = "Form_WaitUpdateJobs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Updating Jobs";
			this.Shown += new System.EventHandler(this.Form_WaitUpdateJobs_Shown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
