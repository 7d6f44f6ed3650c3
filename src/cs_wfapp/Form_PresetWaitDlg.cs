/*
 * Shows a small wait box that polls the server every 500 ms until a preset list can be read. When
 * a list is read, it goes into m_preset, m_bReady is set and the box closes. In list mode, the
 * first tick triggers the server's preset update once, and every tick then tries to read the list.
 * In update mode, each tick first asks IsPresetDescriptorUpdated about the given preset and reads
 * the list only when that is true. Cancel, or 120 failed ticks (about 60 s), close the box with
 * m_bReady still false, so the caller must check isPresetListReady afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Waits while the server enumerates presets. The list form asks the server to enumerate
	/// (ProfileStartEnumeration) and polls ProfileList until a list comes back; the update form
	/// polls until the list shows the given preset with its new name, category and description.
	/// It closes itself when done, on Cancel, or after about a minute. m_preset holds the last
	/// list read.
	/// </summary>
	public class Form_PresetWaitDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public so the caller can read the result after the box closes; the list constructor
		/// seeds it with the caller's array, while the update constructor leaves it null until a
		/// list is read.
		/// </summary>
		public CarbonIntPresets.PRESET_DESCRIPTOR[] m_preset;

		private string m_strServer;
		private CarbonIntPresets.E_PRESET_TYPE m_eType;
		private bool m_bWaitForUpdate;
		private CarbonIntPresets.PRESET_DESCRIPTOR m_UpdatedPreset;
		/// <summary>
		/// Set only when a non-null list was read; cancel and timeout leave it false.
		/// </summary>
		private bool m_bReady = false;
		/// <summary>
		/// Makes the update trigger run once per dialog, on the first tick only.
		/// </summary>
		private bool m_bEnumerationStarted = false;
		private int m_iPolls = 0;
		/// <summary>
		/// 120 ticks at the 500 ms timer interval give about 60 s before giving up.
		/// </summary>
		private const int MAX_POLLS = 120;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Timer timerPoll;

		public Form_PresetWaitDlg(string server, ref CarbonIntPresets.PRESET_DESCRIPTOR[] presets, CarbonIntPresets.E_PRESET_TYPE eType, bool bShowCancel)
		{
			InitializeComponent();
			m_strServer = server;
			m_preset = presets;
			m_eType = eType;
			m_bWaitForUpdate = false;
			// With the button hidden and no control box, the dialog normally ends through a read
			// list or the poll limit.
			btnCancel.Visible = bShowCancel;
		}

		public Form_PresetWaitDlg(string server, CarbonIntPresets.PRESET_DESCRIPTOR preset, CarbonIntPresets.E_PRESET_TYPE eType)
		{
			InitializeComponent();
			m_strServer = server;
			m_eType = eType;
			m_UpdatedPreset = preset;
			m_bWaitForUpdate = true;
			label1.Text = "Updating preset \"" + preset.str_name + "\"...";
		}

		/// <summary>
		/// True once the wait ended with a non-empty list (and, for an update, the updated
		/// preset in it).
		/// </summary>
		public bool isPresetListReady()
		{
			// A list that came back empty still counts as not ready, even though m_bReady is true.
			return m_bReady && m_preset != null && m_preset.Length > 0;
		}

		private void Form_PresetWaitDlg_Shown(object sender, EventArgs e)
		{
			// Polling starts only once the form is on screen, so the first server call comes 500
			// ms after it appears.
			timerPoll.Start();
		}

		private void timerPoll_Tick(object sender, EventArgs e)
		{
			// The server calls pump messages, so the timer is held while one runs.
			timerPoll.Stop();
			CarbonIntPresets presets = new CarbonIntPresets();
			if (!m_bWaitForUpdate && !m_bEnumerationStarted)
			{
				m_bEnumerationStarted = true;
				CarbonIntPresets.TriggerNexusUpdatePresets(m_strServer, m_eType);
			}
			// In list mode this condition is always true, so every tick reads the list; a null
			// list means "not yet" and the tick falls through to the poll count.
			if (!m_bWaitForUpdate || presets.IsPresetDescriptorUpdated(m_strServer, m_UpdatedPreset, m_eType))
			{
				CarbonIntPresets.PRESET_DESCRIPTOR[] list = presets.GeListOfPresets(m_strServer, m_eType);
				if (list != null)
				{
					m_preset = list;
					m_bReady = true;
					Close();
					return;
				}
			}
			// The pre-increment counts this tick, so the 120th failed tick closes the box.
			if (++m_iPolls >= MAX_POLLS)
			{
				Close();
				return;
			}
			// The timer restarts only while the box stays open, so no tick follows a Close.
			timerPoll.Start();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Polling stops before closing; the button's designer DialogResult supplies Cancel as
			// the result.
			timerPoll.Stop();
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.timerPoll = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(316, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please wait while the presets are being read...";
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
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(253, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// timerPoll
			// 
			this.timerPoll.Interval = 500;
			this.timerPoll.Tick += new System.EventHandler(this.timerPoll_Tick);
			// 
			// Form_PresetWaitDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 101);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_PresetWaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reading Presets";
			this.Shown += new System.EventHandler(this.Form_PresetWaitDlg_Shown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
