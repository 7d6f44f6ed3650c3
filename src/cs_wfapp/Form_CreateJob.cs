/*
 * Lets the user queue one job on a server from a modal dialog. The constructor fills the watch
 * combo box from the caller's list view and keeps each watch's GUID as the item's tag. When Queue
 * is pressed, QueueJob makes two server calls in order. It first reads the chosen watch's details.
 * It then copies that watch's Destinations element into a new JobQueue document, together with the
 * source file and the job name, and sends that document. The dialog closes with OK only when the
 * second reply carries Success="TRUE"; otherwise an error box is shown and the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;

namespace cs_wfapp
{
	/// <summary>
	/// Queues one job by hand: a source file, sent to the targets of a chosen watch folder. The
	/// watch's Destinations are read from the server (WatchCommand Query) and the job goes to the
	/// server as a JobQueue document.
	/// </summary>
	public class Form_CreateJob : System.Windows.Forms.Form
	{
		/// <summary>
		/// Server given by the caller; both requests in QueueJob are sent to it.
		/// </summary>
		private string m_strServer;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSourceFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbWatch;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtJobName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		/// <summary>
		/// The watch folders offered are the rows of the main form's watch list; a single
		/// selected row is preselected.
		/// </summary>
		public Form_CreateJob(string strServer, ListView watchListView)
		{
			InitializeComponent();
			m_strServer = strServer;

			// Rows whose Tag is neither a WATCH_ITEM nor a WATCH_DESCRIPTOR are skipped, so the
			// combo box can hold fewer entries than the list has rows.
			foreach (ListViewItem item in watchListView.Items)
			{
				CarbonIntWatches.WATCH_DESCRIPTOR watch;
				if (item.Tag is CarbonIntWatches.WATCH_ITEM)
					watch = ((CarbonIntWatches.WATCH_ITEM)item.Tag).watch_descriptor;
				else if (item.Tag is CarbonIntWatches.WATCH_DESCRIPTOR)
					watch = (CarbonIntWatches.WATCH_DESCRIPTOR)item.Tag;
				else
					continue;
				// Add returns the new entry's index, which is kept so that this row can be
				// preselected; the shown text falls back to the row text when the watch has no
				// name.
				int iIndex = cbWatch.Items.Add(new ComboBoxItem_WithTag(watch.str_WatchName != null ? watch.str_WatchName : item.Text, watch.str_guid));
				// A row is preselected only when it is the single selected row; with several rows
				// selected, none is preselected here.
				if (item.Selected && watchListView.SelectedItems.Count == 1)
					cbWatch.SelectedIndex = iIndex;
			}
			// Falls back to the first entry; with no entries the box stays empty and QueueJob
			// reports that no watch folder is selected.
			if (cbWatch.SelectedIndex == -1 && cbWatch.Items.Count != 0)
				cbWatch.SelectedIndex = 0;
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				txtSourceFile.Text = openFileDialog1.FileName;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string strError;
			if (QueueJob(out strError))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show(strError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sends the job; on failure strError says why. An empty job name becomes the source
		/// file's name.
		/// </summary>
		private bool QueueJob(out string strError)
		{
			// Trimmed, so a path made only of spaces counts as no source file.
			string strSource = txtSourceFile.Text.Trim();
			ComboBoxItem_WithTag watch = cbWatch.SelectedItem as ComboBoxItem_WithTag;
			strError = null;
			if (strSource.Length == 0)
				strError = "Please select a source file.";
			else if (watch == null)
				strError = "Please select a watch folder for the targets.";
			if (strError != null)
				return false;

			string strReply;
			// strError is set before each server step, so every early false return below carries
			// the message for the step that failed; it is cleared only on success.
			strError = "The watch folder's targets could not be read from the server.";
			// The GUID is escaped so that a quote or an ampersand in it cannot break the XML
			// attribute.
			if (!CarbonDLLIntClass.CallCarbonAPI(m_strServer, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
				"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"WatchCommand\"><WatchCommand Command=\"Query\" GUID=\"" +
				SecurityElement.Escape((string)watch.Tag) + "\" /></cnpsXML>", out strReply))
				return false;
			XmlDocument watchDoc = new XmlDocument();
			// With no resolver, parsing the reply fetches no external DTDs or entities.
			watchDoc.XmlResolver = null;
			try
			{
				watchDoc.LoadXml(strReply);
			}
			catch (XmlException)
			{
				return false;
			}
			// The path is relative to the document node, so the reply's root must be Reply;
			// without Destinations the job is not sent.
			XmlNode destNode = watchDoc.SelectSingleNode("Reply/Watch/Destinations");
			if (destNode == null)
				return false;

			string strJobName = txtJobName.Text.Trim();
			// For example, a source of D:\in\clip.mov gives the job name clip.mov.
			if (strJobName.Length == 0)
				strJobName = Path.GetFileName(strSource);

			// Built through the DOM, so SetAttribute escapes any quotes or angle brackets in the
			// job name and path.
			XmlDocument jobDoc = new XmlDocument();
			jobDoc.AppendChild(jobDoc.CreateXmlDeclaration("1.0", "UTF-8", "no"));
			XmlElement root = jobDoc.CreateElement("cnpsXML");
			root.SetAttribute("CarbonAPIVer", "1.2");
			root.SetAttribute("TaskType", "JobQueue");
			root.SetAttribute("JobName", strJobName);
			jobDoc.AppendChild(root);
			XmlElement module = jobDoc.CreateElement("Module_0");
			module.SetAttribute("Filename", strSource);
			root.AppendChild(jobDoc.CreateElement("Sources")).AppendChild(module);
			// ImportNode makes a deep copy owned by jobDoc, because XmlDocument will not append a
			// node that belongs to another document.
			root.AppendChild(jobDoc.ImportNode(destNode, true));

			strError = "The job could not be queued on the server.";
			if (!CarbonDLLIntClass.CallCarbonAPI(m_strServer, jobDoc.OuterXml, out strReply))
				return false;
			XmlDocument replyDoc = new XmlDocument();
			replyDoc.XmlResolver = null;
			try
			{
				replyDoc.LoadXml(strReply);
			}
			catch (XmlException)
			{
				return false;
			}
			// The compare is case-sensitive, so only the exact string TRUE counts; a missing
			// Success attribute is a failure.
			XmlNode success = replyDoc.SelectSingleNode("/Reply/@Success");
			if (success == null || success.Value != "TRUE")
			{
				XmlNode error = replyDoc.SelectSingleNode("/Reply/@Error");
				// The server's own Error text, when present, goes on a new line below the fixed
				// message.
				if (error != null)
					strError += "\n" + error.Value;
				return false;
			}
			strError = null;
			return true;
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSourceFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cbWatch = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtJobName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtSourceFile);
			this.groupBox1.Controls.Add(this.btnBrowse);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cbWatch);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txtJobName);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 108);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Job";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Source file:";
			// 
			// txtSourceFile
			// 
			this.txtSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSourceFile.Location = new System.Drawing.Point(110, 19);
			this.txtSourceFile.Name = "txtSourceFile";
			this.txtSourceFile.Size = new System.Drawing.Size(259, 20);
			this.txtSourceFile.TabIndex = 1;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowse.Location = new System.Drawing.Point(375, 17);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Targets of watch:";
			// 
			// cbWatch
			// 
			this.cbWatch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbWatch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWatch.Location = new System.Drawing.Point(110, 47);
			this.cbWatch.Name = "cbWatch";
			this.cbWatch.Size = new System.Drawing.Size(340, 21);
			this.cbWatch.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 78);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Job name:";
			// 
			// txtJobName
			// 
			this.txtJobName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtJobName.Location = new System.Drawing.Point(110, 75);
			this.txtJobName.Name = "txtJobName";
			this.txtJobName.Size = new System.Drawing.Size(340, 20);
			this.txtJobName.TabIndex = 6;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(312, 130);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "Queue";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(393, 130);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Title = "Select the source file";
			// 
			// Form_CreateJob
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(480, 165);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_CreateJob";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Job";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
