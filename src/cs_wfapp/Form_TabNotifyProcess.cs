/*
 * Edits the settings of a process-notification entry for one watch leaf: a command line and a flag
 * shown as "Process creates a new job". m_cContainer holds the last loaded or committed values,
 * and the controls are compared against it to detect edits. Text and check changes enable the
 * Update button, and leaving either control with unsaved edits calls tabUpdate_Click.
 * OnCommitChanges builds a fresh container from the controls, hands it to the IAddNotifyProcess
 * callback, then reloads the form from it, so ClearForm, InitFormFromContainer and a commit all
 * reach RollBack.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
    public class Form_TabNotifyProcess : Form_TabFormBaseClass
    {
        /// <summary>
        /// Callback stored by the constructor; OnCommitChanges passes it every committed container.
        /// </summary>
        IAddNotifyProcess m_ifctAddNotifier = null;
        /// <summary>
        /// Never null after construction, and its command line is never null either, since
        /// ClearForm and InitFormFromContainer both store "" in place of null; IsChanged relies on
        /// that when it calls Equals.
        /// </summary>
        private CarbonIntWatches.CNotifyProcess m_cContainer = null;

        private System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage ext_TabNotifyPage;
        private System.Windows.Forms.TextBox NotifyProcess_CommandLine;
        private System.Windows.Forms.CheckBox NotifyProcess_CreateJob;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button tabUpdate;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.ComponentModel.IContainer components;

        public override TabPage GetTabPage()
        {
            return ext_TabNotifyPage;
        }
        public override void ClearForm()
        {
            // The stored values are reset first so that RollBack shows them and IsChanged then
            // reports false.
            m_cContainer.strCommandLine = "";
            m_cContainer.bCreateNewJob = false;
            RollBack();
        }
        public override void RollBack()
        {
            NotifyProcess_CommandLine.Text = m_cContainer.strCommandLine;
            NotifyProcess_CreateJob.Checked = m_cContainer.bCreateNewJob;
            // Disabled last because setting Text and Checked above fires NotifyProcess_Changed,
            // which can enable the button while only one control matches.
            tabUpdate.Enabled = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsChanged()
        {
            // Example: stored "" and false, box still empty but the check box ticked, gives true.
            return !m_cContainer.strCommandLine.Equals(NotifyProcess_CommandLine.Text) ||
                m_cContainer.bCreateNewJob != NotifyProcess_CreateJob.Checked;
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public Form_TabNotifyProcess(CWatchLeaf myleaf, IAddNotifyProcess iAddNotifierFct) : base(myleaf)
        {
            InitializeComponent();
            tabUpdate.Click += new System.EventHandler(tabUpdate_Click);

            m_ifctAddNotifier = iAddNotifierFct;
            m_cContainer = new CarbonIntWatches.CNotifyProcess();
            ClearForm();
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public void InitFormFromContainer(CarbonIntWatches.CNotifyProcess cContainer)
        {
            // The stored copy is updated before RollBack so the change events RollBack raises
            // compare against the new values.
            m_cContainer.strCommandLine = (cContainer.strCommandLine != null) ? (string)cContainer.strCommandLine.Clone() : "";
            m_cContainer.bCreateNewJob = cContainer.bCreateNewJob;
            RollBack();
        }

        public bool FillContainerFromForm(ref CarbonIntWatches.CNotifyProcess cContainer)
        {
            cContainer.strCommandLine = NotifyProcess_CommandLine.Text;
            cContainer.bCreateNewJob = NotifyProcess_CreateJob.Checked;
            return true;
        }

        public override void OnCommitChanges(object sender, System.EventArgs e)
        {
            // Raised for the whole commit; NotifyProcess_Leave skips its automatic commit while it
            // is set.
            b_init = true;

            CarbonIntWatches.CNotifyProcess cContainer = new CarbonIntWatches.CNotifyProcess();

            FillContainerFromForm(ref cContainer);
            m_ifctAddNotifier.AOU_NotifyProcess(this, GetLeaf(), cContainer, false);
            InitFormFromContainer(cContainer);

            b_init = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public override bool IsFormComplete()
        {
            string strBuff = NotifyProcess_CommandLine.Text;
            // Rejects an empty command line or one IsSpaces flags, leaving the message in
            // strErrMsg and focus on the box.
            if (strBuff.Length == 0 || IsSpaces(strBuff))
            {
                strErrMsg = "Required command line field is empty";
                NotifyProcess_CommandLine.Focus();
                return false;
            }
            return true;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        private void NotifyProcess_Changed(object sender, System.EventArgs e)
        {
            // Only a real difference enables Update and clears b_init; an event that restores the
            // stored value changes neither.
            if (IsChanged())
            {
                tabUpdate.Enabled = true;
                b_init = false;
            }
        }

        private void NotifyProcess_Leave(object sender, System.EventArgs e)
        {
            // Unless b_init is set, leaving a control with edits commits them through the same
            // handler the Update button uses.
            if (!b_init)
            {
                if (IsChanged())
                {
                    tabUpdate_Click(null, null);
                }
            }
        }


        // Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Initialize Component
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabNotifyProcess));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabNotifyPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.NotifyProcess_CommandLine = new System.Windows.Forms.TextBox();
            this.NotifyProcess_CreateJob = new System.Windows.Forms.CheckBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tabUpdate = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.ext_TabNotifyPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.ext_TabNotifyPage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 525);
            this.tabControl1.TabIndex = 0;
            // 
            // ext_TabNotifyPage
            // 
            this.ext_TabNotifyPage.Controls.Add(this.groupBox1);
            this.ext_TabNotifyPage.Controls.Add(this.richTextBox1);
            this.ext_TabNotifyPage.Controls.Add(this.tabUpdate);
            this.ext_TabNotifyPage.Location = new System.Drawing.Point(4, 22);
            this.ext_TabNotifyPage.Name = "ext_TabNotifyPage";
            this.ext_TabNotifyPage.Padding = new System.Windows.Forms.Padding(3);
            this.ext_TabNotifyPage.Size = new System.Drawing.Size(600, 499);
            this.ext_TabNotifyPage.TabIndex = 1;
            this.ext_TabNotifyPage.Text = "tabPage1";
            this.ext_TabNotifyPage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.NotifyProcess_CommandLine);
            this.groupBox1.Controls.Add(this.NotifyProcess_CreateJob);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 75);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Process Notification Setting";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Command Line:";
            // 
            // NotifyProcess_CommandLine
            // 
            this.NotifyProcess_CommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyProcess_CommandLine.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.NotifyProcess_CommandLine.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
            this.NotifyProcess_CommandLine.Location = new System.Drawing.Point(131, 19);
            this.NotifyProcess_CommandLine.Name = "NotifyProcess_CommandLine";
            this.NotifyProcess_CommandLine.Size = new System.Drawing.Size(455, 20);
            this.NotifyProcess_CommandLine.TabIndex = 1;
            this.NotifyProcess_CommandLine.TextChanged += new System.EventHandler(this.NotifyProcess_Changed);
            this.NotifyProcess_CommandLine.Leave += new System.EventHandler(this.NotifyProcess_Leave);
            // 
            // NotifyProcess_CreateJob
            // 
            this.NotifyProcess_CreateJob.AutoSize = true;
            this.NotifyProcess_CreateJob.Location = new System.Drawing.Point(131, 47);
            this.NotifyProcess_CreateJob.Name = "NotifyProcess_CreateJob";
            this.NotifyProcess_CreateJob.Size = new System.Drawing.Size(150, 17);
            this.NotifyProcess_CreateJob.TabIndex = 2;
            this.NotifyProcess_CreateJob.Text = "Process creates a new job";
            this.NotifyProcess_CreateJob.UseVisualStyleBackColor = true;
            this.NotifyProcess_CreateJob.CheckedChanged += new System.EventHandler(this.NotifyProcess_Changed);
            this.NotifyProcess_CreateJob.Leave += new System.EventHandler(this.NotifyProcess_Leave);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.Location = new System.Drawing.Point(6, 324);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(594, 175);
            this.richTextBox1.TabIndex = 3;
            this.richTextBox1.TabStop = false;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // tabUpdate
            // 
            this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUpdate.Enabled = false;
            this.tabUpdate.Location = new System.Drawing.Point(509, 81);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 2;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            // 
            // Form_TabNotifyProcess
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabNotifyProcess";
            this.Text = "Form_TabNotifyProcess";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabNotifyPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
