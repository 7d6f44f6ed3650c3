/*
 * Fills a list view with the rule catalogue read from NexusDLL at construction, and keeps the last
 * loaded or committed rule in m_cContainer. FillContainerFromForm builds a rule from the selected
 * row and the arguments box. IsChanged, IsFormComplete and OnCommitChanges all start from that
 * rule. RollBack pushes the stored rule back into the controls while m_bRollingBack is set, so the
 * selection handler does not treat that selection as a user's choice. OnCommitChanges passes the
 * filled rule to the IAddRule callback and then reloads it as the stored rule.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// Edit tab for one watch rule: the CML rules the library knows are listed; the selected row
    /// (Tag: GUID, DLL, default arguments) and the arguments text make the rule.
    /// </summary>
    public class Form_TabRule : Form_TabFormBaseClass
    {
        /// <summary>
        /// Receives each committed rule, together with this tab and its leaf, in OnCommitChanges.
        /// </summary>
        IAddRule m_ifctAddRule = null;
        /// <summary>
        /// RollBack restores the controls from this rule and IsChanged compares against it; it is
        /// created in the constructor before ClearForm writes its fields.
        /// </summary>
        private CarbonIntWatches.CWatchRule m_cContainer = null;
        /// <summary>
        /// True only inside RollBack, so Rule_ListView_SelectedIndexChanged ignores the selection
        /// RollBack makes.
        /// </summary>
        private bool m_bRollingBack = false;

        private System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage ext_TabRulePage;
        private System.Windows.Forms.ListView Rule_ListView;
        private System.Windows.Forms.ColumnHeader hdr_Title;
        private System.Windows.Forms.ColumnHeader hdr_Description;
        private System.Windows.Forms.ColumnHeader hdr_DLL;
        private System.Windows.Forms.TextBox Rule_Arguments;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button tabUpdate;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.ComponentModel.IContainer components;

        public override TabPage GetTabPage()
        {
            return ext_TabRulePage;
        }
        public override void ClearForm()
        {
            // Empty strings rather than null keep the later Equals calls and the GUID Length check
            // working.
            m_cContainer.strRuleGUID = "";
            m_cContainer.strDLL = "";
            m_cContainer.strRuleDescription = "";
            m_cContainer.strRuleArguments = "";
            RollBack();
        }
        public override void RollBack()
        {
            m_bRollingBack = true;
            // Clearing first means a GUID the catalogue lacks, such as the empty one after
            // ClearForm, leaves no row selected, so FillContainerFromForm falls back to the stored
            // GUID and DLL.
            Rule_ListView.SelectedItems.Clear();
            foreach (ListViewItem item in Rule_ListView.Items)
            {
                string[] rule = (string[])item.Tag;
                // Tag[0] holds the GUID; the first row that matches, ignoring case, is selected.
                if (rule[0].Equals(m_cContainer.strRuleGUID, StringComparison.CurrentCultureIgnoreCase))
                {
                    item.Selected = true;
                    break;
                }
            }
            Rule_Arguments.Text = m_cContainer.strRuleArguments;
            // The button is disabled after the Text assignment, whose TextChanged handler may
            // enable it.
            tabUpdate.Enabled = false;
            m_bRollingBack = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsChanged()
        {
            // Only the GUID and the arguments are compared, with case-sensitive Equals; a
            // different DLL or description alone does not count as a change.
            CarbonIntWatches.CWatchRule cRule = new CarbonIntWatches.CWatchRule();
            FillContainerFromForm(ref cRule);
            return !m_cContainer.strRuleGUID.Equals(cRule.strRuleGUID) ||
                !m_cContainer.strRuleArguments.Equals(cRule.strRuleArguments);
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public Form_TabRule(CWatchLeaf myleaf, IAddRule iAddRuleFct) : base(myleaf)
        {
            InitializeComponent();
            // The click handler is attached here, not in InitializeComponent.
            tabUpdate.Click += new System.EventHandler(tabUpdate_Click);

            m_ifctAddRule = iAddRuleFct;

            // The rule catalogue is read by index until the library has no more rules.
            string strGUID, strTitle, strDesc, strArguments, strDLL;
            // Indices start at 0, and the loop stops at the first index for which CMLRuleGetRule
            // returns false.
            for (int i = 0; NexusDLL.CMLRuleGetRule(i, out strGUID, out strTitle, out strDesc, out strArguments, out strDLL); i++)
            {
                ListViewItem item = new ListViewItem(strTitle);
                item.SubItems.Add(strDesc);
                item.SubItems.Add(strDLL);
                // Tag layout by index: 0 GUID, 1 DLL, 2 default arguments, read by RollBack,
                // FillContainerFromForm and the selection handler.
                item.Tag = new string[] { strGUID, strDLL, strArguments };
                Rule_ListView.Items.Add(item);
            }

            m_cContainer = new CarbonIntWatches.CWatchRule();
            ClearForm();
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public void InitFormFromContainer(CarbonIntWatches.CWatchRule cContainer)
        {
            // A null field becomes an empty string, so the stored rule never holds null.
            m_cContainer.strRuleGUID = (cContainer.strRuleGUID != null) ? (string)cContainer.strRuleGUID.Clone() : "";
            m_cContainer.strDLL = (cContainer.strDLL != null) ? (string)cContainer.strDLL.Clone() : "";
            m_cContainer.strRuleDescription = (cContainer.strRuleDescription != null) ? (string)cContainer.strRuleDescription.Clone() : "";
            m_cContainer.strRuleArguments = (cContainer.strRuleArguments != null) ? (string)cContainer.strRuleArguments.Clone() : "";
            RollBack();
        }

        /// <summary>
        /// A rule whose DLL the catalogue does not list keeps its stored GUID and DLL, so an edit
        /// of its arguments does not lose it.
        /// </summary>
        public bool FillContainerFromForm(ref CarbonIntWatches.CWatchRule cContainer)
        {
            // With a selected row, the description is taken from its Description column
            // (SubItems[1]).
            if (Rule_ListView.SelectedItems.Count > 0)
            {
                string[] rule = (string[])Rule_ListView.SelectedItems[0].Tag;
                cContainer.strRuleGUID = rule[0];
                cContainer.strDLL = rule[1];
                cContainer.strRuleDescription = Rule_ListView.SelectedItems[0].SubItems[1].Text;
            }
            else
            {
                cContainer.strRuleGUID = m_cContainer.strRuleGUID;
                cContainer.strDLL = m_cContainer.strDLL;
                cContainer.strRuleDescription = m_cContainer.strRuleDescription;
            }
            // The arguments always come from the text box, whether or not a row is selected.
            cContainer.strRuleArguments = Rule_Arguments.Text;
            return true;
        }

        public override void OnCommitChanges(object sender, System.EventArgs e)
        {
            // b_init stays true during the commit, and Rule_Arguments_Leave does nothing while it
            // is set.
            b_init = true;

            CarbonIntWatches.CWatchRule cContainer = new CarbonIntWatches.CWatchRule();

            FillContainerFromForm(ref cContainer);
            m_ifctAddRule.AOU_WatchRule(this, GetLeaf(), cContainer, false);
            // Reloading the committed rule as the stored one makes IsChanged false until the next
            // edit.
            InitFormFromContainer(cContainer);

            b_init = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////

        public override bool IsFormComplete()
        {
            CarbonIntWatches.CWatchRule cRule = new CarbonIntWatches.CWatchRule();
            FillContainerFromForm(ref cRule);
            // The GUID is empty only when no row is selected and the stored GUID is empty, as
            // after ClearForm.
            if (cRule.strRuleGUID.Length == 0)
            {
                strErrMsg = "No rule selected.";
                Rule_ListView.Focus();
                return false;
            }
            return true;
        }
        ////////////////////////////////////////////////////////////////////////////////////////
        private void Rule_ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An empty selection, such as a row being deselected, is also skipped.
            if (m_bRollingBack || Rule_ListView.SelectedItems.Count == 0)
            {
                return;
            }
            // Choosing another rule starts from that rule's default arguments.
            string[] rule = (string[])Rule_ListView.SelectedItems[0].Tag;
            // Reselecting the stored rule keeps the arguments already typed; only a different GUID
            // loads rule[2].
            if (!rule[0].Equals(m_cContainer.strRuleGUID, StringComparison.CurrentCultureIgnoreCase))
            {
                Rule_Arguments.Text = rule[2];
            }
            tabUpdate_Click(null, null);
        }

        private void Rule_Arguments_TextChanged(object sender, System.EventArgs e)
        {
            if (IsChanged())
            {
                // Once enabled, the button stays enabled until RollBack disables it, even if the
                // text is edited back to match.
                tabUpdate.Enabled = true;
                b_init = false;
            }
        }

        private void Rule_Arguments_Leave(object sender, System.EventArgs e)
        {
            // On leaving the arguments box, tabUpdate_Click runs only outside a commit and only
            // when the form differs from the stored rule.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabRule));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabRulePage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Rule_ListView = new System.Windows.Forms.ListView();
            this.hdr_Title = new System.Windows.Forms.ColumnHeader();
            this.hdr_Description = new System.Windows.Forms.ColumnHeader();
            this.hdr_DLL = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.Rule_Arguments = new System.Windows.Forms.TextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tabUpdate = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.ext_TabRulePage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.ext_TabRulePage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 525);
            this.tabControl1.TabIndex = 0;
            // 
            // ext_TabRulePage
            // 
            this.ext_TabRulePage.Controls.Add(this.groupBox1);
            this.ext_TabRulePage.Controls.Add(this.richTextBox1);
            this.ext_TabRulePage.Controls.Add(this.tabUpdate);
            this.ext_TabRulePage.Location = new System.Drawing.Point(4, 22);
            this.ext_TabRulePage.Name = "ext_TabRulePage";
            this.ext_TabRulePage.Padding = new System.Windows.Forms.Padding(3);
            this.ext_TabRulePage.Size = new System.Drawing.Size(600, 499);
            this.ext_TabRulePage.TabIndex = 1;
            this.ext_TabRulePage.Text = "tabPage1";
            this.ext_TabRulePage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.Rule_ListView);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.Rule_Arguments);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 290);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rule Setting";
            // 
            // Rule_ListView
            // 
            this.Rule_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Rule_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdr_Title,
            this.hdr_Description,
            this.hdr_DLL});
            this.Rule_ListView.FullRowSelect = true;
            this.Rule_ListView.HideSelection = false;
            this.Rule_ListView.Location = new System.Drawing.Point(10, 19);
            this.Rule_ListView.MultiSelect = false;
            this.Rule_ListView.Name = "Rule_ListView";
            this.Rule_ListView.Size = new System.Drawing.Size(576, 228);
            this.Rule_ListView.TabIndex = 1;
            this.Rule_ListView.UseCompatibleStateImageBehavior = false;
            this.Rule_ListView.View = System.Windows.Forms.View.Details;
            this.Rule_ListView.SelectedIndexChanged += new System.EventHandler(this.Rule_ListView_SelectedIndexChanged);
            // 
            // hdr_Title
            // 
            this.hdr_Title.Text = "Rule";
            this.hdr_Title.Width = 150;
            // 
            // hdr_Description
            // 
            this.hdr_Description.Text = "Description";
            this.hdr_Description.Width = 280;
            // 
            // hdr_DLL
            // 
            this.hdr_DLL.Text = "Library";
            this.hdr_DLL.Width = 140;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 260);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Arguments:";
            // 
            // Rule_Arguments
            // 
            this.Rule_Arguments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Rule_Arguments.Location = new System.Drawing.Point(131, 257);
            this.Rule_Arguments.Name = "Rule_Arguments";
            this.Rule_Arguments.Size = new System.Drawing.Size(455, 20);
            this.Rule_Arguments.TabIndex = 3;
            this.Rule_Arguments.TextChanged += new System.EventHandler(this.Rule_Arguments_TextChanged);
            this.Rule_Arguments.Leave += new System.EventHandler(this.Rule_Arguments_Leave);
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
            this.tabUpdate.Location = new System.Drawing.Point(509, 296);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 2;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            // 
            // Form_TabRule
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabRule";
            this.Text = "Form_TabRule";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabRulePage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
