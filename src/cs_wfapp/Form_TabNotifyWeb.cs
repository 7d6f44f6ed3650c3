/*
 * Edits the URL of one web notification on a tab page and hands it to an IAddNotifyWeb on commit.
 * m_cContainer holds the last loaded or committed URL as a baseline. IsChanged compares the text
 * box with it, and RollBack restores the box from it and disables Update. OnCommitChanges builds a
 * new container from the box, passes it to AOU_NotifyWeb and then makes it the new baseline.
 * Leaving the box while its text differs from the baseline calls tabUpdate_Click unless b_init is
 * set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
    public class Form_TabNotifyWeb : Form_TabFormBaseClass
    {
        IAddNotifyWeb m_ifctAddNotifier = null;
        private CarbonIntWatches.CNotifyWeb m_cContainer = null;

        private System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage ext_TabNotifyPage;
        private System.Windows.Forms.TextBox NotifyWeb_URL;
        private System.Windows.Forms.Label DeliveryTab_label24;
        private System.Windows.Forms.Button tabUpdate;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.ComponentModel.IContainer components;

        public override TabPage GetTabPage()
        {
            return ext_TabNotifyPage;
        }
        /// <summary>
        /// Clears the baseline, then RollBack empties the box; the constructor calls this so a new
        /// tab starts empty.
        /// </summary>
        public override void ClearForm()
        {
            m_cContainer.strURL = "";            
            RollBack();
        }
        public override void RollBack()
        {
            NotifyWeb_URL.Text = m_cContainer.strURL;            
            tabUpdate.Enabled = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsChanged()
        {            
            // String.Equals is ordinal and case-sensitive here, so a change of letter case or an
            // added trailing space counts as a change.
            return !m_cContainer.strURL.Equals(NotifyWeb_URL.Text);
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public Form_TabNotifyWeb(CWatchLeaf myleaf, IAddNotifyWeb iAddNotifierFct) : base(myleaf)
        {
            InitializeComponent();
            tabUpdate.Click += new System.EventHandler(tabUpdate_Click);
            
            m_ifctAddNotifier = iAddNotifierFct;
            m_cContainer = new CarbonIntWatches.CNotifyWeb();
            ClearForm();
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public void InitFormFromContainer(CarbonIntWatches.CNotifyWeb cContainer)
        {            
            // we do not directly change the form , since we wanted to keep local copy of the container
            m_cContainer.strURL = (string)cContainer.strURL.Clone();            
            RollBack();
        }

        /// <summary>
        /// Copies the text as typed, without trimming, and always returns true.
        /// </summary>
        public bool FillContainerFromForm(ref CarbonIntWatches.CNotifyWeb cContainer)
        {
            cContainer.strURL = NotifyWeb_URL.Text;                        
            return true; 
        }


        public override void OnCommitChanges(object sender, System.EventArgs e)
        {
            // b_init stays true while the notifier runs and the baseline is reloaded, so a Leave
            // raised during that time does not call tabUpdate_Click.
            b_init = true;

            CarbonIntWatches.CNotifyWeb cContainer = new CarbonIntWatches.CNotifyWeb();
                     
            FillContainerFromForm(ref cContainer);            
            m_ifctAddNotifier.AOU_NotifyWeb(this, GetLeaf(), cContainer, false);
            InitFormFromContainer(cContainer);          
            
            b_init = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public override bool IsFormComplete() {
            string strBuff;

            strBuff = NotifyWeb_URL.Text;
            // Only empty or all-space text is rejected; the URL format is not checked. On failure
            // strErrMsg is set and focus moves to the box.
            if (strBuff.Length == 0 || IsSpaces(strBuff))
            {
                strErrMsg = "Required URL field is empty";
                NotifyWeb_URL.Focus();
                return false;
            }


            return true;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        private void NotifyWeb_URL_TextChanged(object sender, System.EventArgs e)
        {
            // Typing the text back to the baseline does not disable Update again; only RollBack
            // does.
            if (IsChanged())
            {
                tabUpdate.Enabled = true;
                // Clearing b_init lets the following Leave call tabUpdate_Click.
                b_init = false;
            }
        }

        private void NotifyWeb_URL_Leave(object sender, System.EventArgs e)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabNotifyWeb));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabNotifyPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.NotifyWeb_URL = new System.Windows.Forms.TextBox();
            this.DeliveryTab_label24 = new System.Windows.Forms.Label();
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
            this.groupBox1.Controls.Add(this.NotifyWeb_URL);
            this.groupBox1.Controls.Add(this.DeliveryTab_label24);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 63);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Web Notification Setting";
            // 
            // NotifyWeb_URL
            // 
            this.NotifyWeb_URL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyWeb_URL.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.NotifyWeb_URL.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
            this.NotifyWeb_URL.Location = new System.Drawing.Point(131, 19);
            this.NotifyWeb_URL.Name = "NotifyWeb_URL";
            this.NotifyWeb_URL.Size = new System.Drawing.Size(455, 20);
            this.NotifyWeb_URL.TabIndex = 1;
            this.NotifyWeb_URL.TextChanged += new System.EventHandler(this.NotifyWeb_URL_TextChanged);
            this.NotifyWeb_URL.Leave += new System.EventHandler(this.NotifyWeb_URL_Leave);
            // 
            // DeliveryTab_label24
            // 
            this.DeliveryTab_label24.AutoSize = true;
            this.DeliveryTab_label24.Location = new System.Drawing.Point(7, 22);
            this.DeliveryTab_label24.Name = "DeliveryTab_label24";
            this.DeliveryTab_label24.Size = new System.Drawing.Size(97, 13);
            this.DeliveryTab_label24.TabIndex = 0;
            this.DeliveryTab_label24.Text = "Web Service URL:";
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
            this.tabUpdate.Location = new System.Drawing.Point(509, 69);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 2;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            this.tabUpdate.Click += new System.EventHandler(this.OnCommitChanges);
            // 
            // Form_TabNotifyWeb
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabNotifyWeb";
            this.Text = "Form_TabNotifyWeb";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabNotifyPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
