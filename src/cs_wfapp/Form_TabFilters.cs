/*
 * Edits the single preset, identified by its GUID, that an audio or video filter uses. The
 * selected preset lives in textBox1.Tag and is picked through a modal selector, while m_cContainer
 * keeps the GUID last committed. RollBack and selectPresetGUID map that GUID back to an entry of
 * m_presets, and IsChanged compares the two GUIDs. Choosing a preset in the selector commits at
 * once: the form builds a container, passes it with m_eType to the filter interface and reloads
 * from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// Edit tab for one audio or video filter. textBox1.Tag holds the selected PRESET_DESCRIPTOR
    /// or null; m_cContainer holds the last committed filter.
    /// </summary>
    public class Form_TabFilters : Form_TabFormBaseClass
    {
        /// <summary>
        /// Presets offered for lookup and browsing. The array is replaced by the refreshed list
        /// after each browse, and a GUID missing from it shows as no selection.
        /// </summary>
        public CarbonIntPresets.PRESET_DESCRIPTOR[] m_presets;
        public string m_strServer;
        public IAddFilter m_iAddFilterInterface;
        public IUpdatePresetListInMainForm m_iIUpdatePresetListInMainForm;
        public ListBox m_MainAppPresets;
        public bool m_bVerificationEnabled;
        public CarbonIntPresets.E_PRESET_TYPE m_eType;

        private CarbonIntWatches.CSingleFilter m_cContainer;

        public override TabPage GetTabPage()
        {
            return ext_TabPageFilterEdit;
        }

        public override bool IsChanged()
        {
            // Null-safe ordinal compare: no selection and no committed GUID count as unchanged. A
            // committed GUID that is not in m_presets leaves Tag null, so it counts as changed.
            string strGUID = (textBox1.Tag != null) ? ((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).str_guid : null;
            return !string.Equals(strGUID, m_cContainer.strGUID);
        }

        public Form_TabFilters(CWatchLeaf myleaf, IAddFilter iAddFilterInterface, CarbonIntPresets.PRESET_DESCRIPTOR[] presets,
            ListBox MainAppPresets, string strServer, bool EnableVerification, CarbonIntPresets.E_PRESET_TYPE eType, IUpdatePresetListInMainForm IUpdatePresetListInMainFormInterface)
            : base(myleaf)
        {
            m_MainAppPresets = MainAppPresets;
            m_iAddFilterInterface = iAddFilterInterface;
            m_iIUpdatePresetListInMainForm = IUpdatePresetListInMainFormInterface;
            m_presets = presets;
            m_strServer = strServer;
            m_bVerificationEnabled = EnableVerification;
            m_eType = eType;

            InitializeComponent();
            // Only the audio filter type gets the audio caption; every other type is captioned as
            // video.
            groupBox1.Text = (eType == CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER) ? "Audio Filter" : "Video Filter";

            this.tabUpdate.Click += new System.EventHandler(this.tabUpdate_Click);
            m_cContainer = new CarbonIntWatches.CSingleFilter();
            ClearForm();
        }

        public void MakeContainerFromForm(out CarbonIntWatches.CSingleFilter cContainer)
        {
            cContainer = new CarbonIntWatches.CSingleFilter();
            // With no preset selected, the new container keeps whatever GUID its constructor gives
            // it.
            if (textBox1.Tag != null)
            {
                cContainer.strGUID = ((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).str_guid;
            }
        }

        public override void OnCommitChanges(object sender, EventArgs e)
        {
            b_init = true;
            CarbonIntWatches.CSingleFilter cContainer;
            MakeContainerFromForm(out cContainer);
            m_iAddFilterInterface.AOU_WatchFilters(this, GetLeaf(), cContainer, m_eType, false);
            InitFormFromContainer(cContainer);
            b_init = false;
        }

        public override bool IsFormComplete()
        {
            if (textBox1.Tag == null)
            {
                strErrMsg = "No filter preset selected.";
                // Focus moves to the Browse button because the text box is read-only and a preset
                // can only be chosen there.
                this.button1.Focus();
                return false;
            }
            return true;
        }

        public void InitFormFromContainer(CarbonIntWatches.CSingleFilter cContainer)
        {
            // Only the GUID is copied; RollBack then resolves it against m_presets to show the
            // preset.
            m_cContainer.strGUID = cContainer.strGUID;
            RollBack();
        }

        public override void RollBack()
        {
            selectPresetGUID(m_cContainer.strGUID);
            // The button is disabled afterwards in any case, including when the GUID was not found
            // and TextChanged saw a difference.
            this.tabUpdate.Enabled = false;
        }

        public override void ClearForm()
        {
            m_cContainer.strGUID = null;
            RollBack();
        }

        private bool selectPresetGUID(string strGUID)
        {
            // The first case-insensitive match wins; for category Audio and name Gain the box
            // shows Audio\Gain. A null GUID, a null list or no match clears Tag and shows the
            // prompt text, and the method returns false.
            if (strGUID != null && m_presets != null)
            {
                foreach (CarbonIntPresets.PRESET_DESCRIPTOR thisPreset in m_presets)
                {
                    if (strGUID.Equals(thisPreset.str_guid, StringComparison.CurrentCultureIgnoreCase))
                    {
                        textBox1.Tag = thisPreset;
                        textBox1.Text = thisPreset.str_category + @"\" + thisPreset.str_name;
                        return true;
                    }
                }
            }
            textBox1.Tag = null;
            textBox1.Text = "Click on Browse to choose a preset";
            return false;
        }

        //BUTTON: PRESET SELECTION...
        private void OnBrowsePreset(object sender, EventArgs e)
        {
            // With nothing to choose from, the selector is not opened at all.
            if (m_presets == null || m_presets.Length == 0)
            {
                return;
            }

            Form_PresetSelector PSdlg;
            if (textBox1.Tag == null)
            {
                PSdlg = new Form_PresetSelector(m_presets, m_eType, m_strServer, CarbonManager.m_CarbonAdminAppSettings.GetVerifyUpdate(), this.m_iIUpdatePresetListInMainForm);
            }
            else
            {
                PSdlg = new Form_PresetSelector(m_presets, m_eType, m_strServer, CarbonManager.m_CarbonAdminAppSettings.GetVerifyUpdate(), this.m_iIUpdatePresetListInMainForm, (CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag);
            }
            PSdlg.ShowDialog();

            // The selector may have added or removed presets, so the choice is looked up in the
            // refreshed list; a filter is committed as soon as one is chosen.
            this.m_presets = m_iIUpdatePresetListInMainForm.UpdatePresetRefresh(m_eType);
            // A null GUID keeps the current selection and skips the commit. A GUID absent from the
            // refreshed list clears the selection without committing. Only a preset that is found
            // is committed through tabUpdate_Click.
            if (PSdlg.pLastSelectedPreset.str_guid != null && selectPresetGUID(PSdlg.pLastSelectedPreset.str_guid))
            {
                tabUpdate_Click(null, null);
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // The box is read-only, so its text changes only through selectPresetGUID, which sets
            // Tag before Text. The button is enabled only when the Tag's GUID then differs from
            // the committed one.
            if (IsChanged())
            {
                b_init = false;
                this.tabUpdate.Enabled = true;
            }
        }

        #region Windows Form Designer generated code

        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabFilters));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabPageFilterEdit = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tabUpdate = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.ext_TabPageFilterEdit.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.ext_TabPageFilterEdit);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 525);
            this.tabControl1.TabIndex = 0;
            // 
            // ext_TabPageFilterEdit
            // 
            this.ext_TabPageFilterEdit.Controls.Add(this.groupBox1);
            this.ext_TabPageFilterEdit.Controls.Add(this.richTextBox1);
            this.ext_TabPageFilterEdit.Controls.Add(this.tabUpdate);
            this.ext_TabPageFilterEdit.Location = new System.Drawing.Point(4, 22);
            this.ext_TabPageFilterEdit.Name = "ext_TabPageFilterEdit";
            this.ext_TabPageFilterEdit.Padding = new System.Windows.Forms.Padding(3);
            this.ext_TabPageFilterEdit.Size = new System.Drawing.Size(600, 499);
            this.ext_TabPageFilterEdit.TabIndex = 0;
            this.ext_TabPageFilterEdit.Text = "tabPage1";
            this.ext_TabPageFilterEdit.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(6, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(591, 80);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(502, 45);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(83, 23);
            this.button1.TabIndex = 19;
            this.button1.Text = "Browse...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnBrowsePreset);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(103, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(482, 20);
            this.textBox1.TabIndex = 18;
            this.textBox1.Text = "Click on Browse to choose a preset";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "Preset:";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.Location = new System.Drawing.Point(6, 378);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(588, 112);
            this.richTextBox1.TabIndex = 15;
            this.richTextBox1.TabStop = false;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // tabUpdate
            // 
            this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUpdate.Enabled = false;
            this.tabUpdate.Location = new System.Drawing.Point(506, 86);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 14;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            // 
            // Form_TabFilters
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabFilters";
            this.Text = "Form_TabFilters";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabPageFilterEdit.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }


        private TabControl tabControl1;
        public TabPage ext_TabPageFilterEdit;
        private Button tabUpdate;
        private Button button1;
        private TextBox textBox1;
        private GroupBox groupBox1;
        private RichTextBox richTextBox1;
        private Label label2;
        #endregion
    }
}
