/*
 * Lets the user edit the connection values of one server entry in a dialog. The constructor builds
 * one label and text box in groupBox1 for each KV_PAIR and fills the history combo. Choosing a
 * history item copies its values into the boxes. Connect writes the boxes back, puts a new history
 * item first and closes. GetResults returns the entry and whether Connect closed the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Asks for the connection values of a media server (one row per connection key) before
	/// ServerSubPageCtrl connects. Earlier connections are offered from the server's history, and
	/// the one confirmed here goes to the top of it.
	/// </summary>
	public class ServerConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cap on the history length, counting the new entry.
		/// </summary>
		private const int kMAX_HISTORY = 10;

		private CarbonServerConnect.SERVER_CLASS_ENTRY m_stServer;
		private TextBox[] m_aValueBoxes;
		/// <summary>
		/// Only OnConnect sets it to true; Cancel, Escape or any other way of closing leaves it
		/// false.
		/// </summary>
		private bool m_bClosedToConnect = false;

		public ServerConfig(ref CarbonServerConnect.SERVER_CLASS_ENTRY stServer)
		{
			InitializeComponent();

			// The values are edited on a copy, so a cancelled dialog leaves the server unchanged.
			m_stServer = stServer;
			// A null value array counts as empty: the dialog then shows no rows, and Connect names
			// its history entry after the server.
			KV_PAIR[] aValues = stServer.stServerConnect.aConnectionValues ?? new KV_PAIR[0];
			m_stServer.stServerConnect.aConnectionValues = (KV_PAIR[])aValues.Clone();
			if (m_stServer.aConnectionHistory == null)
			{
				m_stServer.aConnectionHistory = new CarbonServerConnect.HISTORY_ITEM[0];
			}

			lblServerName.Text = m_stServer.stServerConnect.strServerName;
			// Box i belongs to value i; OnConnect relies on this order when it writes back.
			m_aValueBoxes = new TextBox[aValues.Length];
			for (int i = 0; i < aValues.Length; i++)
			{
				Label label = new Label();
				label.AutoSize = true;
				// Rows are 28 pixels apart: with three values the boxes sit at y 19, 47 and 75,
				// and groupBox1 gets height 30 + 84 = 114.
				label.Location = new Point(9, 22 + i * 28);
				label.Text = aValues[i].strReadableName + ":";
				groupBox1.Controls.Add(label);

				m_aValueBoxes[i] = new TextBox();
				m_aValueBoxes[i].Location = new Point(150, 19 + i * 28);
				m_aValueBoxes[i].Size = new Size(270, 20);
				m_aValueBoxes[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				m_aValueBoxes[i].Text = aValues[i].strValue;
				groupBox1.Controls.Add(m_aValueBoxes[i]);
				if (aValues[i].strDescription != null)
				{
					toolTip1.SetToolTip(m_aValueBoxes[i], aValues[i].strDescription);
				}
			}
			groupBox1.Height = 30 + aValues.Length * 28;
			// The form height follows the group box, leaving 45 pixels for the bottom-anchored
			// buttons.
			this.ClientSize = new Size(this.ClientSize.Width, groupBox1.Bottom + 45);

			foreach (CarbonServerConnect.HISTORY_ITEM item in m_stServer.aConnectionHistory)
			{
				if (item.aValues != null)
				{
					// Items with no values are skipped; the item's array becomes the tag that
					// OnHistorySelected reads back.
					comboHistory.Items.Add(new ComboBoxItem_WithTag(item.strHistoryEntry, item.aValues));
				}
			}
			comboHistory.Enabled = comboHistory.Items.Count > 0;
		}

		/// <summary>
		/// False when the dialog was cancelled. Otherwise stServer carries the entered values and
		/// the updated history.
		/// </summary>
		public bool GetResults(out CarbonServerConnect.SERVER_CLASS_ENTRY stServer, out string strStatus)
		{
			// The entry is handed back even after a cancel, in which case the return value is
			// false.
			stServer = m_stServer;
			strStatus = m_bClosedToConnect ? "Connected" : "Disconnected";
			return m_bClosedToConnect;
		}

		private void OnHistorySelected(object sender, EventArgs e)
		{
			ComboBoxItem_WithTag item = (ComboBoxItem_WithTag)comboHistory.SelectedItem;
			if (item == null)
			{
				return;
			}
			KV_PAIR[] aValues = (KV_PAIR[])item.Tag;
			// Copies by position up to the shorter array, so an item saved with fewer keys fills
			// only the first boxes; key names are not compared.
			for (int i = 0; i < m_aValueBoxes.Length && i < aValues.Length; i++)
			{
				m_aValueBoxes[i].Text = aValues[i].strValue;
			}
		}

		private void OnConnect(object sender, EventArgs e)
		{
			KV_PAIR[] aValues = m_stServer.stServerConnect.aConnectionValues;
			for (int i = 0; i < aValues.Length; i++)
			{
				aValues[i].strValue = m_aValueBoxes[i].Text;
			}

			// The entry is named by its first value; an older entry of that name is replaced.
			CarbonServerConnect.HISTORY_ITEM newItem = new CarbonServerConnect.HISTORY_ITEM();
			newItem.strHistoryEntry = (aValues.Length > 0) ? aValues[0].strValue : m_stServer.stServerConnect.strServerName;
			// The history item gets its own array, apart from the live connection values.
			newItem.aValues = (KV_PAIR[])aValues.Clone();
			System.Collections.Generic.List<CarbonServerConnect.HISTORY_ITEM> history = new System.Collections.Generic.List<CarbonServerConnect.HISTORY_ITEM>();
			history.Add(newItem);
			foreach (CarbonServerConnect.HISTORY_ITEM item in m_stServer.aConnectionHistory)
			{
				// With ten earlier entries that all have different names, the new entry plus the
				// first nine are kept and the last is dropped.
				if (item.aValues != null && item.strHistoryEntry != newItem.strHistoryEntry && history.Count < kMAX_HISTORY)
				{
					history.Add(item);
				}
			}
			m_stServer.aConnectionHistory = history.ToArray();

			m_bClosedToConnect = true;
			Close();
		}

		private void OnCancel(object sender, EventArgs e)
		{
			// The edited copy is left as loaded; GetResults then returns false.
			m_bClosedToConnect = false;
			Close();
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.lblServerName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboHistory = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnConnect = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Server:";
			// 
			// lblServerName
			// 
			this.lblServerName.AutoSize = true;
			this.lblServerName.Location = new System.Drawing.Point(159, 12);
			this.lblServerName.Name = "lblServerName";
			this.lblServerName.Size = new System.Drawing.Size(0, 13);
			this.lblServerName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Recent Connections:";
			// 
			// comboHistory
			// 
			this.comboHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboHistory.Location = new System.Drawing.Point(159, 37);
			this.comboHistory.Name = "comboHistory";
			this.comboHistory.Size = new System.Drawing.Size(270, 21);
			this.comboHistory.TabIndex = 3;
			this.comboHistory.SelectedIndexChanged += new System.EventHandler(this.OnHistorySelected);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Location = new System.Drawing.Point(9, 66);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(429, 58);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Connection";
			// 
			// btnConnect
			// 
			this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnConnect.Location = new System.Drawing.Point(266, 133);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new System.Drawing.Size(83, 23);
			this.btnConnect.TabIndex = 5;
			this.btnConnect.Text = "Connect";
			this.btnConnect.UseVisualStyleBackColor = true;
			this.btnConnect.Click += new System.EventHandler(this.OnConnect);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(355, 133);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(83, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// ServerConfig
			// 
			this.AcceptButton = this.btnConnect;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(447, 165);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblServerName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboHistory);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnConnect);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServerConfig";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Server Connection";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblServerName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboHistory;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
