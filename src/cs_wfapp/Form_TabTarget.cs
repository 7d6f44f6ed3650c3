/*
 * Edits the settings of one watch output target: a preset picked from a list, an output folder, a
 * file name template, tags and a delete-after-delivery flag. The constructor seeds defaults
 * through ClearForm, and InitFormFromContainer loads an existing target; both fill m_cContainer
 * first and then call RollBack to push those values into the controls. Edits in the text boxes and
 * the checkbox run textBox1_TextChanged, which compares the controls to m_cContainer through
 * IsChanged and enables the Update button. OnCommitChanges builds a new container with
 * MakeContainerFromForm, hands it to m_iAddTargetInterface, and reloads it as the new baseline.
 * The folder browse, the preset browse, the preset edit and leaving the folder or file name box
 * call tabUpdate_Click directly, committing at once when a folder, a preset and a %s template are
 * all present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace cs_wfapp
{
    /// <summary>
    /// Edit tab for one watch output target. m_cContainer holds the last committed values, and
    /// textBox1.Tag holds the selected PRESET_DESCRIPTOR or null.
    /// </summary>
    public class Form_TabTarget : Form_TabFormBaseClass
    {
        /// <summary>
        /// Replaced with a refreshed list after the preset dialogs, so selections are always
        /// matched against the latest list.
        /// </summary>
        public CarbonIntPresets.PRESET_DESCRIPTOR[] m_presets;
        public CarbonIntPresets.PRESET_DESCRIPTOR pSelectedPreset;
        /// <summary>
        /// Server passed to the kernel access check, the preset selector, both config requests, the
        /// profile dialog and the wait dialogs.
        /// </summary>
        public string m_strServer;
        /// <summary>
        /// Receives the committed container, together with this tab and its leaf, through
        /// AOU_WatchTarget in OnCommitChanges.
        /// </summary>
        public IAddTarget m_iAddTargetInterface;
        /// <summary>
        /// Handed on to the preset selector, and asked for a refreshed target preset list after the
        /// selector or the direct-API preset editor closes.
        /// </summary>
        public IUpdatePresetListInMainForm m_iIUpdatePresetListInMainForm;
        public ListBox m_MainAppPresets;
        public bool m_bVerificationEnabled;
        
        /// <summary>
        /// Compares each control with m_cContainer and returns true at the first difference. The
        /// string comparisons are exact and case-sensitive, so a folder box showing "C:\Out"
        /// against a stored "c:\out" counts as changed. Equals is called on the container's folder,
        /// file name and tags strings, so those must be non-null.
        /// </summary>
        public override bool IsChanged()
        {
            // The preset is compared only while one is selected; with Tag null this part never
            // reports a change.
            if (textBox1.Tag != null)
            {
                CarbonIntPresets.PRESET_DESCRIPTOR pSelected = (CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag;
                // A selected descriptor must carry a GUID, because Equals is called on it on the
                // next line.
                string strGUID = pSelected.str_guid;
                // After ClearForm the stored GUID is null, and Equals(null) is false, so any
                // selected preset then counts as a change.
                if (!strGUID.Equals(m_cContainer.strGUID))
                {
                    return true;
                }
            }

            if (TargetTab_DeleteAfterDelivery.Checked != m_cContainer.bDeleteAfterDelivery)
                return true;

            if (!m_cContainer.strFolder.Equals(editTargetFolder.Text))
                return true;
            if (!m_cContainer.strLocalFileName.Equals(Target_FileNameEdit.Text))
            {
                return true;
            }
            
            if (!m_cContainer.strTargetTags.Equals(editTargetTags.Text))
            {
                return true;
            }
            
            return false;
        }
        /// <summary>
        /// Returns the page that holds the editing controls; tabControl1 and the form itself only
        /// contain it.
        /// </summary>
        public override TabPage GetTabPage()
        {
            return ext_TabPageTargetEdit;
        }
        /// <summary>
        /// This is the baseline for IsChanged and RollBack. Only InitFormFromContainer and
        /// ClearForm change it.
        /// </summary>
        private CarbonIntWatches.COneTargetContainer m_cContainer;

        /// <summary>
        /// Stores the preset list, server and callbacks, builds the controls, and then resets to
        /// defaults. A null presets array gets through construction, because ClearForm passes a
        /// null GUID and selectPresetGUID returns before it reads the list.
        /// </summary>
        public Form_TabTarget(CWatchLeaf myleaf, IAddTarget iAddTargetInterface, CarbonIntPresets.PRESET_DESCRIPTOR[] presets, 
            ListBox MainAppPresets, string strServer, bool EnableVerification, IUpdatePresetListInMainForm IUpdatePresetListInMainFormInterface)
            : base(myleaf)
        {
            m_MainAppPresets = MainAppPresets;
            m_iAddTargetInterface = iAddTargetInterface;
            m_iIUpdatePresetListInMainForm = IUpdatePresetListInMainFormInterface;
            m_presets = presets;
            m_strServer = strServer;
            m_bVerificationEnabled = EnableVerification;
            
            InitializeComponent();

            // tabUpdate_Click is also called directly with null sender and args by the auto-update
            // paths below.
            this.tabUpdate.Click += new System.EventHandler(this.tabUpdate_Click);
            m_cContainer = new CarbonIntWatches.COneTargetContainer();
            // The container must exist and InitializeComponent must have run before ClearForm,
            // because it writes defaults into the container and then into the controls.
            ClearForm();
        }
        /// <summary>
        /// Copies the control values into a fresh container with no trimming or checking; those
        /// checks live in IsFormComplete.
        /// </summary>
        public void MakeContainerFromForm(out CarbonIntWatches.COneTargetContainer cContainer)
        {
            // strGUID is left unset when no preset is selected.
            cContainer = new CarbonIntWatches.COneTargetContainer();

            cContainer.strFolder = editTargetFolder.Text;
            cContainer.strLocalFileName = Target_FileNameEdit.Text;
            cContainer.bDeleteAfterDelivery = TargetTab_DeleteAfterDelivery.Checked;
            cContainer.strTargetTags = editTargetTags.Text;

            if (textBox1.Tag != null)
            {
                cContainer.strGUID = ((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).str_guid;
            }
        }
        /// <summary>
        /// Commits the controls as they stand without calling IsFormComplete, then makes them the
        /// baseline.
        /// </summary>
        public override void OnCommitChanges(object sender, EventArgs e)
        {
            // b_init stays true while the committed values are written back into the controls, so
            // editTargetFolder_Leave does not start another commit from this one.
            b_init = true;
            this.tabUpdate.Text = "Update";
            CarbonIntWatches.COneTargetContainer cContainer;
            MakeContainerFromForm(out cContainer);
            // The receiver gets the values exactly as typed, before the tab reloads them.
            m_iAddTargetInterface.AOU_WatchTarget(this, GetLeaf(), cContainer, false);

            // Reloading from the committed container makes it the new baseline, so IsChanged
            // reports false until the user edits again.
            InitFormFromContainer(cContainer);

            this.tabUpdate.Enabled = false;
            b_init = false; 
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure: preset, non-blank folder,
        /// folder resolution, access warning, file name present, %s present. Each failure except
        /// the access prompt sets strErrMsg, and most move focus to the control at fault.
        /// </summary>
        public override bool IsFormComplete()
        {
            // A fresh CarbonIntWatches supplies the mapped-drive and kernel-access helpers used
            // below.
            CarbonIntWatches myWatch = new CarbonIntWatches();
             //Test if preset exists
            if (textBox1.Tag == null)
            {
                strErrMsg = "No target preset selected.";
                this.button1.Focus(); //browse button
                return false;
            }
            //TEST IF OUTPUT FOLDER IS SPECIFIED:
            string strTestFolder = editTargetFolder.Text;
            // Empty text, or text that IsSpaces accepts, is rejected as a missing folder.
            if (strTestFolder.Length == 0 || IsSpaces(strTestFolder))
            {
                strErrMsg = "No target path specified.";
                this.editTargetFolder.Focus();
                return false;
            }

            // The text is non-empty by this point, so the resolve step runs for each folder that
            // passed the blank check.
            if (editTargetFolder.Text.Length != 0)
            {
                string TestString = editTargetFolder.Text;
                // ResolveIfMappedDrive rewrites TestString through the ref argument; a false
                // result rejects the form without moving focus.
                if (!myWatch.ResolveIfMappedDrive("Target Folder", ref TestString))
                {
                    strErrMsg = "No valid/resolved target path specified.";
                    return false;
                }
                // Writing the resolved path back fires textBox1_TextChanged, so the Update button
                // can become enabled even when only the drive notation differed.
                editTargetFolder.Text = TestString;
            }

            // Access failure is only a warning: OK keeps the folder, and Cancel rejects without
            // setting strErrMsg. This prompt comes before the file name checks, so it can appear
            // for a form that is rejected right after.
            if (false == myWatch.CheckKernelAccess(m_strServer, editTargetFolder.Text, true, "", ""))
            {
                if (MessageBox.Show("Output Folder not accessible for transcoding engine.\r\nPlease check Nexus service user credentials and access credentials for the selected folder.\r\n\r\nDo you want to use this output folder anyway?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            //TEST FILE NAME...
            if (Target_FileNameEdit.Text.Length == 0)
            {
                strErrMsg = "No target file name specified.";
                Target_FileNameEdit.Focus();
                return false;
            }

            // The template must contain %s, the slot for the source file name. For example,
            // "%s_proxy" passes and "proxy" fails.
            if (!Target_FileNameEdit.Text.Contains("%s"))
            {
                strErrMsg = "You must include %s in the Target File Name template.";
                Target_FileNameEdit.Focus();
                return false;
            }
           
            return true;
        }
        /// <summary>
        /// The values are copied into the tab's own container instead of keeping the caller's
        /// object, so later changes to the fields of cContainer do not move the baseline.
        /// </summary>
        public void InitFormFromContainer(CarbonIntWatches.COneTargetContainer cContainer)
        {
            // Clone is called on every string, strGUID included, so each must be non-null here.
            m_cContainer.strLocalFileName = (string)cContainer.strLocalFileName.Clone();
            m_cContainer.strGUID = (string)cContainer.strGUID.Clone();
            m_cContainer.strFolder = (string)cContainer.strFolder.Clone();
            m_cContainer.strTargetTags = (string)cContainer.strTargetTags.Clone();
            m_cContainer.bDeleteAfterDelivery = cContainer.bDeleteAfterDelivery;
            // RollBack then shows the new baseline in the controls and leaves Update disabled.
            RollBack();
        }

        /// <summary>
        /// Discards unsaved edits by writing each baseline value back into its control.
        /// </summary>
        public override void RollBack()
        {
            editTargetTags.Text = m_cContainer.strTargetTags;
            editTargetFolder.Text = m_cContainer.strFolder;
            Target_FileNameEdit.Text = m_cContainer.strLocalFileName;
            TargetTab_DeleteAfterDelivery.Checked = m_cContainer.bDeleteAfterDelivery;
            // The preset is restored last and, like the fields above, fires textBox1_TextChanged.
            // Because the controls then match the container, Update stays disabled.
            selectPresetGUID(m_cContainer.strGUID);
            // TextChanged events fire while only some controls have been reloaded. For example,
            // after the tags are written the folder box still shows the old folder, so IsChanged
            // is true and Update is enabled; this line turns it off again.
            this.tabUpdate.Enabled = false;
            
        }

        /// <summary>
        /// Resets the baseline to an empty target with no preset and the "%s" template, then shows
        /// it. A form reset this way fails IsFormComplete at its first check, because no preset is
        /// selected.
        /// </summary>
        public override void ClearForm()
        {
            //INIT DEFAULTS
            m_cContainer.strFolder = "";
            m_cContainer.bDeleteAfterDelivery = false;
            m_cContainer.strTargetTags = "";
            m_cContainer.strGUID = null;
            // The default template is the bare source file name.
            m_cContainer.strLocalFileName = "%s";
            button2.Enabled = false;

            RollBack();
        }

        //LET'S SELECT A FORM A GUID... USED WITH EXISTING CONTAINERS
        private bool selectPresetGUID(string strGUID)
        {
            // Null is the cleared state that ClearForm stores; the prompt text and null Tag match
            // the designer's initial state.
            if (strGUID == null)
            {
                textBox1.Text = "Click on Browse to choose a preset";
                textBox1.Tag = null;
                button2.Enabled = false;
                return false;
            }
            // This is a linear search and the first matching GUID wins. A GUID not in m_presets
            // clears the selection like null does.
            for (int i = 0; i < m_presets.Length; i++)
            {
                CarbonIntPresets.PRESET_DESCRIPTOR thisPreset = m_presets[i];
                if (strGUID.Equals(thisPreset.str_guid))
                {
                    textBox1.Tag = thisPreset;
                    // Display form is category, backslash, name. For example, category "Web" and
                    // name "HD" shows "Web\HD".
                    textBox1.Text = thisPreset.str_category + @"\" + thisPreset.str_name;
                    button2.Enabled = true;
                    // Factory presets get the View label and others the Edit label; both open the
                    // same ShowConfigListDialog.
                    if (thisPreset.bl_isfactorypreset)
                    {
                        button2.Text = "View Preset";
                    }
                    else
                    {
                        button2.Text = "Edit Preset";
                    }
                    return true;
                }
            }
            textBox1.Text = "Click on Browse to choose a preset";
            textBox1.Tag = null;
            button2.Enabled = false;
            return false;
        }

        //BUTTON: BROWSE FOR A FOLDER
        private void OnBrowseTargetFolder(object sender, EventArgs e)
        {
            if ((editTargetFolder.Text == null) || (editTargetFolder.Text.Length == 0))
            {
                // With no folder typed, the dialog starts at the last folder picked, kept under
                // the registry value LastPresetBrowse.
                dlgBrowseTargetFolder.SelectedPath = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastPresetBrowse", "").ToString();
            }
            else
            {
                dlgBrowseTargetFolder.SelectedPath = this.editTargetFolder.Text;
            }


            // Lets the user create the output folder from inside the dialog.
            dlgBrowseTargetFolder.ShowNewFolderButton = true;
            DialogResult result = dlgBrowseTargetFolder.ShowDialog();

            if (DialogResult.OK == result)
            {
                // Only an OK result updates the remembered folder and the box; Cancel leaves both
                // unchanged.
                CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastPresetBrowse", dlgBrowseTargetFolder.SelectedPath);
                // Setting the text fires textBox1_TextChanged, which enables Update when the new
                // folder differs from the baseline.
                editTargetFolder.Text = dlgBrowseTargetFolder.SelectedPath;

                //AUTO UPDATE SAY FILE NAME IF IT MAKES SENSE...
                if (textBox1.Tag != null)
                {
                    if (Target_FileNameEdit.Text.Contains("%s"))
                    {
                        // A new folder is committed at once only when a preset is chosen and the
                        // template contains %s.
                        tabUpdate_Click(null, null);
                    }
                }
            }
        }

        //BUTTON: PRESET SELECTION...
        private void presetSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With a null or empty preset list the preset Browse button does nothing, so no preset
            // can be picked from it.
            if (m_presets != null)
            {
                if (m_presets.Length > 0)
                {
                    Form_PresetSelector PSdlg;

                    // A current selection is handed to the selector through the longer
                    // constructor; with none, the shorter one is used.
                    if(textBox1.Tag==null)
                    {
                        PSdlg = new Form_PresetSelector(m_presets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, m_strServer, CarbonManager.m_CarbonAdminAppSettings.GetVerifyUpdate(), this.m_iIUpdatePresetListInMainForm);
                        PSdlg.ShowDialog();
                    }
                    else
                    {
                        CarbonIntPresets.PRESET_DESCRIPTOR lastPreset = (CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag;
                        PSdlg = new Form_PresetSelector(m_presets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, m_strServer, CarbonManager.m_CarbonAdminAppSettings.GetVerifyUpdate(), this.m_iIUpdatePresetListInMainForm,lastPreset);
                        PSdlg.ShowDialog();
                    }

                    // The preset dialog may add or remove presets, so the list is refreshed before
                    // the chosen GUID is looked up in it.
                    this.m_presets = m_iIUpdatePresetListInMainForm.UpdatePresetRefresh(CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);

                    // Closing the dialog with nothing selected also drops the preset that was
                    // selected before.
                    if (PSdlg.pLastSelectedPreset.str_guid == null)  //nothing selected....
                    {
                        textBox1.Tag = null;
                        textBox1.Text = "Click on Browse to choose a preset";
                        button2.Enabled = false;
                        return; 
                    }

                    // Each non-matching entry before the match clears the selection, and a match
                    // restores it and stops. If no entry matches, the preset is left cleared. If
                    // the refreshed list is empty, the body never runs and the previous selection
                    // stays.
                    foreach (CarbonIntPresets.PRESET_DESCRIPTOR thePreset in m_presets)
                    {
                        // Matching is by exact GUID string against the refreshed list.
                        if (PSdlg.pLastSelectedPreset.str_guid.Equals(thePreset.str_guid))
                        {
                            // The Tag takes the dialog's descriptor, not the entry from the
                            // refreshed list.
                            textBox1.Tag = PSdlg.pLastSelectedPreset;
                            // Tag must be set before Text, because the Text change fires
                            // textBox1_TextChanged, which reads the new Tag to enable button2 and
                            // choose its label.
                            textBox1.Text = PSdlg.pLastSelectedPreset.str_category + @"\" + PSdlg.pLastSelectedPreset.str_name;

                            //AUTO UPDATE SAY FILE NAME IF IT MAKES SENSE...
                            if (editTargetFolder.Text.Length != 0)
                            {
                                if (Target_FileNameEdit.Text.Contains("%s"))
                                {
                                    tabUpdate_Click(null, null);
                                    return;
                                }
                            }
                            break;
                        }
                        else
                        {
                            textBox1.Tag = null;
                            textBox1.Text = "Click on Browse to choose a preset";
                            button2.Enabled = false;
                        }
                    }
                 
                }
            }
        }
        /// <summary>
        /// This is the same preset check and message as IsFormComplete.
        /// </summary>
        private bool IsTargetPresetExist()
        {
            if (textBox1.Tag == null)
            {
                strErrMsg = "No target preset selected.";
                this.button1.Focus(); //browse button
                return false;
            }
            
            return true;
        }
        private void editPresetBtn_Click(object sender, EventArgs e)
        {
            ShowConfigListDialog();
        }
        /// <summary>
        /// Fetches the preset's setting list and current values from the server and shows them in
        /// Form_ProfileConfigList. If that dialog reports a new preset, the new preset becomes the
        /// selection through one of two paths.
        /// </summary>
        private void ShowConfigListDialog()
        {
            // Without a selected preset there is nothing to fetch; button2, which calls this, is
            // disabled in that state.
            if (textBox1.Tag == null)
            {
                return;
            }
            // Both branches below put the cursor back to Default after the two server requests.
            this.Cursor = Cursors.WaitCursor;
          
            XmlDocument listDoc = CarbonIntPresets.GetConfigListXml(((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).str_guid, m_strServer);
            XmlDocument valueDoc = CarbonIntPresets.GetConfigValueXml(((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).str_guid, m_strServer);

            // Success must be the exact string "TRUE".
            if ((listDoc != null) && (listDoc.SelectSingleNode("/Reply") != null) && (listDoc.SelectSingleNode("/Reply").Attributes["Success"].Value.Equals("TRUE")))
            {
                Form_ProfileConfigList TheProfile = new Form_ProfileConfigList(listDoc, valueDoc, (CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag, ((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).pType, m_strServer, true, this.m_presets);
                this.Cursor = Cursors.Default;

                if (TheProfile.HasSettingValues == true)
                {
                    TheProfile.ShowDialog();
                }
                else
                {
                    MessageBox.Show("This preset does not have any configurable setting.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The dialog is closed unshown, but its NewPresetCreated and RetValue are
                    // still read below.
                    TheProfile.Close();
                }

                // A new preset arrives in two ways. Through the direct API its GUID is read from
                // RetValue. Otherwise the reply is handed to CallBackgroundWorker.
                if ((TheProfile.myBag.bUseDirectAPI == true) && (TheProfile.NewPresetCreated))
                {
                    string theGUID = TheProfile.RetValue.SelectSingleNode("/Reply").Attributes["GUID"].Value;
                    // ShowDialog blocks, so the preset list is refreshed only after the wait
                    // dialog for the new GUID has closed.
                    Form_saveAsWaitDlg D = new Form_saveAsWaitDlg(theGUID, m_strServer);
                    D.ShowDialog();
                    CarbonIntPresets myPresetManager = new CarbonIntPresets();
                    this.m_presets = m_iIUpdatePresetListInMainForm.UpdatePresetRefresh(CarbonIntPresets.E_PRESET_TYPE.PT_TARGET);

                    foreach (CarbonIntPresets.PRESET_DESCRIPTOR p in m_presets)
                    {
                        // There is no break, so a GUID listed twice is applied, and
                        // auto-committed, once per match.
                        if (p.str_guid.Equals(theGUID))
                        {
                            CarbonIntPresets.PRESET_DESCRIPTOR newPreset = p;
                            // The type is set to target, the same type this tab asks for when it
                            // refreshes the list.
                            newPreset.pType = CarbonIntPresets.E_PRESET_TYPE.PT_TARGET;
                            textBox1.Tag = newPreset;
                            textBox1.Text = newPreset.str_category + @"\" + newPreset.str_name;

                            //AUTO UPDATE SAY FILE NAME IF IT MAKES SENSE...
                            if (editTargetFolder.Text.Length != 0)
                            {
                                if (Target_FileNameEdit.Text.Contains("%s"))
                                {
                                    tabUpdate_Click(null, null);
                                }
                            }
                        }
                    }
                }
                else if((TheProfile.NewPresetCreated) && (TheProfile.RetValue != null))
                {
                    // In this branch the wait dialog receives the whole reply document, and the
                    // GUID comes back from it.
                    CallBackgroundWorker(TheProfile.RetValue);
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show("Error getting preset settings!\nPlease make sure that preset is still exist and/or the license is enabled for this exporter", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Shows a wait dialog over the reply and, on success, builds a user descriptor that is
        /// neither factory nor base module from the returned document and selects it. Unlike the
        /// direct-API branch, it neither refreshes m_presets nor calls tabUpdate_Click.
        /// </summary>
        private void CallBackgroundWorker(XmlDocument Xdoc)
        {
            Form_saveAsWaitDlg D = new Form_saveAsWaitDlg(Xdoc, m_strServer);

            D.ShowDialog();

            // Nothing changes unless the dialog reports success and returns a document.
            if ((D.bSuccess == true) && (D.newXmlDoc != null))
            {
                XmlDocument Reply = D.newXmlDoc;
                CarbonIntPresets.PRESET_DESCRIPTOR newPreset = new CarbonIntPresets.PRESET_DESCRIPTOR();

                // Only the first ProfileAttributes element of the reply is used.
                XmlNodeList myNL = Reply.GetElementsByTagName("ProfileAttributes");
                XmlNode myProfileNode = myNL[0];

                newPreset.bl_isbasemodule = false;
                newPreset.bl_isfactorypreset = false;
                newPreset.str_name = myProfileNode.Attributes["Name"].Value;
                newPreset.str_category = myProfileNode.Attributes["Category"].Value;
                // Presets in the Video Filter and Audio Filter categories are listed under System.
                if ((newPreset.str_category.Equals("Video Filter")) || (newPreset.str_category.Equals("Audio Filter")))
                {
                    newPreset.str_category = "System";
                }
                
                newPreset.str_description = myProfileNode.Attributes["Description"].Value;
                // The GUID comes from the wait dialog, not from the reply document.
                newPreset.str_guid = D.retGUID;
                newPreset.pType = CarbonIntPresets.E_PRESET_TYPE.PT_TARGET;
                // Tag is set before Text, so the resulting textBox1_TextChanged sees a non-factory
                // preset and labels button2 "Edit Preset".
                textBox1.Tag = newPreset;
                textBox1.Text = newPreset.str_category + @"\" + newPreset.str_name;

            }
        }

        /// <summary>
        /// This handler is shared by the tag, folder, file name and preset boxes, and by the
        /// checkbox's TextChanged and CheckedChanged. It only ever enables Update; RollBack and
        /// OnCommitChanges disable it again.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // b_init is cleared once a change is seen, so a later editTargetFolder_Leave can
            // auto-commit.
            if (IsChanged())
            {
                b_init = false;
                this.tabUpdate.Enabled = true;
            }

            // button2 follows the Tag on each event. For example, a preset with bl_isfactorypreset
            // false shows "Edit Preset", and a null Tag disables the button.
            if (textBox1.Tag != null)
            {
                button2.Enabled = true;
                if (!((CarbonIntPresets.PRESET_DESCRIPTOR)textBox1.Tag).bl_isfactorypreset)
                {
                    button2.Text = "Edit Preset";
                }
                else
                {
                    button2.Text = "View Preset";
                }
            }
            else
            {
                button2.Enabled = false;
            }
        }
        /// <summary>
        /// Reports whether a preset is selected, the same test IsFormComplete starts with.
        /// </summary>
        public bool isPresetAttached()
        {
            if (textBox1.Tag == null)
            {
                return false;
            }
            return true;
        }

        private void editTargetFolder_Leave(object sender, EventArgs e)
        {
            // This also runs when leaving the file name box. It auto-commits only when a folder
            // and preset are set and the template still contains %s.
            if (!b_init)
            {
                // IsChanged keeps focus passing through an unedited box from committing anything.
                if (IsChanged())
                {
                    //AUTO UPDATE SAY FILE NAME IF IT MAKES SENSE...
                    if (editTargetFolder.Text.Length != 0)
                    {
                        if (textBox1.Tag != null)
                        {
                            if (Target_FileNameEdit.Text.Contains("%s"))
                            {
                                tabUpdate_Click(null, null);
                            }
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose reaches only the
        /// base class.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. Each of the four text boxes and the checkbox
        /// feed textBox1_TextChanged, the folder and file name boxes also feed
        /// editTargetFolder_Leave, and button1, TargetFolder_Browse and button2 open the preset
        /// selector, the folder dialog and the preset editor. Each initial text is assigned before
        /// its handler is attached, so building fires no change events; tabUpdate.Click is attached
        /// later, in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabTarget));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ext_TabPageTargetEdit = new System.Windows.Forms.TabPage();
            this.panel11 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TargetTab_DeleteAfterDelivery = new System.Windows.Forms.CheckBox();
            this.editTargetTags = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.Target_FileNameEdit = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TargetFolder_Browse = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.editTargetFolder = new System.Windows.Forms.TextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tabUpdate = new System.Windows.Forms.Button();
            this.dlgBrowseTargetFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControl1.SuspendLayout();
            this.ext_TabPageTargetEdit.SuspendLayout();
            this.panel11.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.ext_TabPageTargetEdit);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 525);
            this.tabControl1.TabIndex = 0;
            // 
            // ext_TabPageTargetEdit
            // 
            this.ext_TabPageTargetEdit.Controls.Add(this.panel11);
            this.ext_TabPageTargetEdit.Location = new System.Drawing.Point(4, 22);
            this.ext_TabPageTargetEdit.Name = "ext_TabPageTargetEdit";
            this.ext_TabPageTargetEdit.Padding = new System.Windows.Forms.Padding(3);
            this.ext_TabPageTargetEdit.Size = new System.Drawing.Size(600, 499);
            this.ext_TabPageTargetEdit.TabIndex = 0;
            this.ext_TabPageTargetEdit.Text = "tabPage1";
            this.ext_TabPageTargetEdit.UseVisualStyleBackColor = true;
            // 
            // panel11
            // 
            this.panel11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel11.Controls.Add(this.groupBox2);
            this.panel11.Controls.Add(this.groupBox1);
            this.panel11.Controls.Add(this.richTextBox1);
            this.panel11.Controls.Add(this.tabUpdate);
            this.panel11.Location = new System.Drawing.Point(3, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(594, 493);
            this.panel11.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.TargetTab_DeleteAfterDelivery);
            this.groupBox2.Controls.Add(this.editTargetTags);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(3, 161);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(591, 86);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Optional Settings";
            // 
            // TargetTab_DeleteAfterDelivery
            // 
            this.TargetTab_DeleteAfterDelivery.AutoSize = true;
            this.TargetTab_DeleteAfterDelivery.Location = new System.Drawing.Point(9, 22);
            this.TargetTab_DeleteAfterDelivery.Name = "TargetTab_DeleteAfterDelivery";
            this.TargetTab_DeleteAfterDelivery.Size = new System.Drawing.Size(204, 17);
            this.TargetTab_DeleteAfterDelivery.TabIndex = 11;
            this.TargetTab_DeleteAfterDelivery.Text = "Delete Local Target File after Delivery";
            this.TargetTab_DeleteAfterDelivery.UseVisualStyleBackColor = true;
            this.TargetTab_DeleteAfterDelivery.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.TargetTab_DeleteAfterDelivery.CheckedChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // editTargetTags
            // 
            this.editTargetTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTargetTags.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.editTargetTags.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.editTargetTags.Location = new System.Drawing.Point(103, 55);
            this.editTargetTags.Name = "editTargetTags";
            this.editTargetTags.Size = new System.Drawing.Size(482, 20);
            this.editTargetTags.TabIndex = 13;
            this.editTargetTags.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 55);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label1.Size = new System.Drawing.Size(68, 16);
            this.label1.TabIndex = 12;
            this.label1.Text = "Target Tags:";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.Target_FileNameEdit);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.TargetFolder_Browse);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.editTargetFolder);
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(591, 155);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Required Settings";
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(502, 45);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(83, 23);
            this.button2.TabIndex = 21;
            this.button2.Text = "Edit Preset";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.editPresetBtn_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(413, 45);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(83, 23);
            this.button1.TabIndex = 19;
            this.button1.Text = "Browse...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.presetSettingsToolStripMenuItem_Click);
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
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label22.Location = new System.Drawing.Point(6, 132);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(353, 13);
            this.label22.TabIndex = 26;
            this.label22.Text = "Note: always include %s as part of the name to insert the source file name";
            // 
            // Target_FileNameEdit
            // 
            this.Target_FileNameEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.Target_FileNameEdit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
            this.Target_FileNameEdit.Location = new System.Drawing.Point(103, 105);
            this.Target_FileNameEdit.Name = "Target_FileNameEdit";
            this.Target_FileNameEdit.Size = new System.Drawing.Size(262, 20);
            this.Target_FileNameEdit.TabIndex = 25;
            this.Target_FileNameEdit.Text = "%s";
            this.Target_FileNameEdit.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.Target_FileNameEdit.Leave += new System.EventHandler(this.editTargetFolder_Leave);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 108);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(91, 13);
            this.label16.TabIndex = 24;
            this.label16.Text = "Target File Name:";
            // 
            // TargetFolder_Browse
            // 
            this.TargetFolder_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TargetFolder_Browse.Location = new System.Drawing.Point(502, 75);
            this.TargetFolder_Browse.Name = "TargetFolder_Browse";
            this.TargetFolder_Browse.Size = new System.Drawing.Size(83, 23);
            this.TargetFolder_Browse.TabIndex = 23;
            this.TargetFolder_Browse.Text = "Browse...";
            this.TargetFolder_Browse.UseVisualStyleBackColor = true;
            this.TargetFolder_Browse.Click += new System.EventHandler(this.OnBrowseTargetFolder);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 77);
            this.label17.Name = "label17";
            this.label17.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label17.Size = new System.Drawing.Size(73, 16);
            this.label17.TabIndex = 20;
            this.label17.Text = "Target Folder:";
            // 
            // editTargetFolder
            // 
            this.editTargetFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editTargetFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.editTargetFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.editTargetFolder.Location = new System.Drawing.Point(103, 77);
            this.editTargetFolder.Name = "editTargetFolder";
            this.editTargetFolder.Size = new System.Drawing.Size(393, 20);
            this.editTargetFolder.TabIndex = 22;
            this.editTargetFolder.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.editTargetFolder.Leave += new System.EventHandler(this.editTargetFolder_Leave);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.Location = new System.Drawing.Point(3, 378);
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
            this.tabUpdate.Location = new System.Drawing.Point(506, 256);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(83, 23);
            this.tabUpdate.TabIndex = 14;
            this.tabUpdate.Text = "Update";
            this.tabUpdate.UseVisualStyleBackColor = true;
            this.tabUpdate.Visible = false;
            // 
            // Form_TabTarget
            // 
            this.ClientSize = new System.Drawing.Size(608, 525);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form_TabTarget";
            this.Text = "Form_BTabTarget";
            this.tabControl1.ResumeLayout(false);
            this.ext_TabPageTargetEdit.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }


        private TabControl tabControl1;
        /// <summary>
        /// The page returned by GetTabPage.
        /// </summary>
        public TabPage ext_TabPageTargetEdit;
        private Panel panel11;
        /// <summary>
        /// Created hidden and disabled, but its Enabled state still tracks unsaved edits.
        /// </summary>
        private Button tabUpdate;
        /// <summary>
        /// Edit or View Preset button, enabled only while a preset is selected.
        /// </summary>
        private Button button2;
        /// <summary>
        /// Preset Browse button; IsFormComplete and IsTargetPresetExist focus it when no preset is
        /// selected.
        /// </summary>
        private Button button1;
        /// <summary>
        /// Read-only, so its text changes only through code, and each change runs
        /// textBox1_TextChanged.
        /// </summary>
        private TextBox textBox1;
        private GroupBox groupBox1;
        private RichTextBox richTextBox1;
        private FolderBrowserDialog dlgBrowseTargetFolder;
        private GroupBox groupBox2;
        private CheckBox TargetTab_DeleteAfterDelivery;
        private TextBox editTargetTags;
        private Label label1;
        private Label label2;
        private Label label22;
        /// <summary>
        /// File name template; both its designer default and its ClearForm value are "%s".
        /// </summary>
        private TextBox Target_FileNameEdit;
        private Label label16;
        private Button TargetFolder_Browse;
        private Label label17;
        /// <summary>
        /// Output folder box; IsFormComplete may replace its text with the resolved path.
        /// </summary>
        private TextBox editTargetFolder;
        #endregion
    }
}
