/*
 * Edits an e-mail notification made of a recipient, a subject and a body on a tab page.
 * m_cContainer holds the committed strings and is kept non-null, since RollBack and IsChanged read
 * them directly. Typing in any box enables the Update button once the text differs from the
 * committed values, and leaving a box while it differs commits at once. A commit copies the boxes
 * into a fresh container, hands it to the notifier interface and reloads the form from it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
    public class Form_TabNotifyEmail : Form_TabFormBaseClass
    {
        IAddNotifyEmail m_ifctAddNotifier = null;
        private CarbonIntWatches.CNotifyEmail m_cContainer = null;

        private System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage ext_TabNotifyPage;
        private System.Windows.Forms.TextBox NotifyEmail_Recipient;
        private System.Windows.Forms.TextBox NotifyEmail_Subject;
        private System.Windows.Forms.TextBox NotifyEmail_Body;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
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
            // Empty strings are used rather than null, because IsChanged calls Equals on these
            // fields.
            m_cContainer.strReceipient = "";
            m_cContainer.strSubject = "";
            m_cContainer.strBody = "";
            RollBack();
        }
        public override void RollBack()
        {
            NotifyEmail_Recipient.Text = m_cContainer.strReceipient;
            NotifyEmail_Subject.Text = m_cContainer.strSubject;
            NotifyEmail_Body.Text = m_cContainer.strBody;
            // The button is disabled last because each Text assignment above raises TextChanged.
            // While later boxes still hold old text, IsChanged is true and the button gets
            // enabled.
            tabUpdate.Enabled = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsChanged()
        {
            // Ordinal, case-sensitive comparison; a change in any one of the three fields counts.
            return !m_cContainer.strReceipient.Equals(NotifyEmail_Recipient.Text) ||
                !m_cContainer.strSubject.Equals(NotifyEmail_Subject.Text) ||
                !m_cContainer.strBody.Equals(NotifyEmail_Body.Text);
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public Form_TabNotifyEmail(CWatchLeaf myleaf, IAddNotifyEmail iAddNotifierFct) : base(myleaf)
        {
            InitializeComponent();
            tabUpdate.Click += new System.EventHandler(tabUpdate_Click);

            m_ifctAddNotifier = iAddNotifierFct;
            // Must exist before ClearForm, which writes its fields.
            m_cContainer = new CarbonIntWatches.CNotifyEmail();
            ClearForm();
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public void InitFormFromContainer(CarbonIntWatches.CNotifyEmail cContainer)
        {
            // Subject and body are optional in a stored watch, so a missing one shows as empty.
            m_cContainer.strReceipient = (cContainer.strReceipient != null) ? (string)cContainer.strReceipient.Clone() : "";
            m_cContainer.strSubject = (cContainer.strSubject != null) ? (string)cContainer.strSubject.Clone() : "";
            m_cContainer.strBody = (cContainer.strBody != null) ? (string)cContainer.strBody.Clone() : "";
            RollBack();
        }

        public bool FillContainerFromForm(ref CarbonIntWatches.CNotifyEmail cContainer)
        {
            cContainer.strReceipient = NotifyEmail_Recipient.Text;
            cContainer.strSubject = NotifyEmail_Subject.Text;
            cContainer.strBody = NotifyEmail_Body.Text;
            // Always reports success; whether the form is usable is checked separately by
            // IsFormComplete.
            return true;
        }

        public override void OnCommitChanges(object sender, System.EventArgs e)
        {
            // b_init is raised for the duration of the commit and lowered once the form shows the
            // committed values.
            b_init = true;

            CarbonIntWatches.CNotifyEmail cContainer = new CarbonIntWatches.CNotifyEmail();

            FillContainerFromForm(ref cContainer);
            m_ifctAddNotifier.AOU_NotifyEmail(this, GetLeaf(), cContainer, false);
            InitFormFromContainer(cContainer);

            b_init = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public override bool IsFormComplete()
        {
            string strBuff = NotifyEmail_Recipient.Text;
            // Only the recipient is required, so a subject or body may be empty. A recipient that
            // is not empty but is flagged by IsSpaces also fails.
            if (strBuff.Length == 0 || IsSpaces(strBuff))
            {
                strErrMsg = "Required recipient field is empty";
                NotifyEmail_Recipient.Focus();
                return false;
            }
            return true;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        private void NotifyEmail_TextChanged(object sender, System.EventArgs e)
        {
            // Shared by all three boxes. An edit that brings the text back to the committed values
            // leaves the button as it is.
            if (IsChanged())
            {
                tabUpdate.Enabled = true;
                b_init = false;
            }
        }

        private void NotifyEmail_Leave(object sender, System.EventArgs e)
        {
            // Commits on leaving a box, but only when b_init is false and the text differs from
            // the committed values. tabUpdate_Click receives a null sender and null args.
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
            // components may be null here; base.Dispose runs either way.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Initialize Component
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabNotifyEmail));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabNotifyPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.NotifyEmail_Recipient = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.NotifyEmail_Subject = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.NotifyEmail_Body = new System.Windows.Forms.TextBox();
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
            this.groupBox1.Controls.Add(this.NotifyEmail_Recipient);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.NotifyEmail_Subject);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.NotifyEmail_Body);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 220);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "E-Mail Notification Setting";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Recipient:";
            // 
            // NotifyEmail_Recipient
            // 
            this.NotifyEmail_Recipient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyEmail_Recipient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.NotifyEmail_Recipient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
            this.NotifyEmail_Recipient.Location = new System.Drawing.Point(131, 19);
            this.NotifyEmail_Recipient.Name = "NotifyEmail_Recipient";
            this.NotifyEmail_Recipient.Size = new System.Drawing.Size(455, 20);
            this.NotifyEmail_Recipient.TabIndex = 1;
            this.NotifyEmail_Recipient.TextChanged += new System.EventHandler(this.NotifyEmail_TextChanged);
            this.NotifyEmail_Recipient.Leave += new System.EventHandler(this.NotifyEmail_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Subject:";
            // 
            // NotifyEmail_Subject
            // 
            this.NotifyEmail_Subject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyEmail_Subject.Location = new System.Drawing.Point(131, 45);
            this.NotifyEmail_Subject.Name = "NotifyEmail_Subject";
            this.NotifyEmail_Subject.Size = new System.Drawing.Size(455, 20);
            this.NotifyEmail_Subject.TabIndex = 3;
            this.NotifyEmail_Subject.TextChanged += new System.EventHandler(this.NotifyEmail_TextChanged);
            this.NotifyEmail_Subject.Leave += new System.EventHandler(this.NotifyEmail_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Body:";
            // 
            // NotifyEmail_Body
            // 
            this.NotifyEmail_Body.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyEmail_Body.Location = new System.Drawing.Point(131, 71);
            this.NotifyEmail_Body.Multiline = true;
            this.NotifyEmail_Body.Name = "NotifyEmail_Body";
            this.NotifyEmail_Body.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.NotifyEmail_Body.Size = new System.Drawing.Size(455, 140);
            this.NotifyEmail_Body.TabIndex = 5;
            this.NotifyEmail_Body.TextChanged += new System.EventHandler(this.NotifyEmail_TextChanged);
            this.NotifyEmail_Body.Leave += new System.EventHandler(this.NotifyEmail_Leave);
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
            this.tabUpdate.Location = new System.Drawing.Point(509, 226);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 2;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            // 
            // Form_TabNotifyEmail
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabNotifyEmail";
            this.Text = "Form_TabNotifyEmail";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabNotifyPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
