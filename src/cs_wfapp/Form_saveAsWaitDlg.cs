/*
 * Runs one preset save step behind a small wait dialog. Once the form is shown, a 100 ms timer
 * fires a single time. The tick either submits the stored save request or checks the given GUID
 * through CarbonIntPresets, writes the outcome into the public fields and closes the form. Callers
 * read bSuccess, retGUID and newXmlDoc after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace cs_wfapp
{
	/// <summary>
	/// Shown while a preset is saved. Given a ProfileSave request it sends it and waits until the
	/// server can be queried for the preset it reports; given a GUID (a preset already saved
	/// through the direct API) it only waits for that. It closes itself when done: bSuccess,
	/// retGUID and newXmlDoc (the request that was saved) tell the result.
	/// </summary>
	public class Form_saveAsWaitDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays false until the tick sets it.
		/// </summary>
		public bool bSuccess = false;
		public XmlDocument newXmlDoc = null;
		public string retGUID = null;

		private string m_strServer;
		private XmlDocument m_SaveRequest;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Timer timerStart;

		public Form_saveAsWaitDlg(string guid, string server)
		{
			InitializeComponent();
			// With this constructor m_SaveRequest stays null, so the tick takes the check-only
			// branch.
			retGUID = guid;
			m_strServer = server;
		}

		public Form_saveAsWaitDlg(XmlDocument saveRequest, string server)
		{
			InitializeComponent();
			m_SaveRequest = saveRequest;
			m_strServer = server;
		}

		private void Form_saveAsWaitDlg_Shown(object sender, EventArgs e)
		{
			timerStart.Start();
		}

		private void timerStart_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the save run only once, even if the call takes longer than the
			// interval.
			timerStart.Stop();
			CarbonIntPresets presets = new CarbonIntPresets();
			if (m_SaveRequest != null)
			{
				retGUID = presets.AddDstUserPreset(m_SaveRequest, m_strServer);
				// A null GUID from AddDstUserPreset counts as failure, and newXmlDoc then stays
				// null.
				bSuccess = retGUID != null;
				if (bSuccess)
					newXmlDoc = m_SaveRequest;
			}
			else
			{
				// If the GUID given to the constructor is null, the server is not asked and
				// bSuccess is false.
				bSuccess = retGUID != null && presets.CheckGUIDReadyInNexus(retGUID, m_strServer);
			}
			// Closes on success and failure alike, so callers must check bSuccess.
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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timerStart = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(316, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please wait while the preset is being saved...";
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
			// timerStart
			// 
			this.timerStart.Interval = 100;
			this.timerStart.Tick += new System.EventHandler(this.timerStart_Tick);
			// 
			// Form_saveAsWaitDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 72);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_saveAsWaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Saving Preset";
			this.Shown += new System.EventHandler(this.Form_saveAsWaitDlg_Shown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
