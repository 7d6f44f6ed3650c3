/*
 * Shows the engine settings of a server or of one agent in a property grid and sends the edited
 * values back. GetKernelSettings makes three calls through CarbonDLLIntClass.CallCarbonAPI. The
 * profile list gives the engine GUID, the parameter definitions fill KernelConfigList, and the
 * current values fill KernelConfigValue. BuildCollection turns the definitions into profiles in
 * myBag and must run before FillGrid, which finds those profiles by attribute name and sets their
 * values. Grid edits pass through myBag_SetValue into ChangesList, and button1_Click writes that
 * list into the value document before calling UpdateSetting for the server or for each selected
 * agent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace cs_wfapp
{
	public class Form_KernelSetting : System.Windows.Forms.Form
	{
        PropertyGridEx.CarbonCFGPropertyGrid CarbonCFGPropertyGrid1;			// Selection Proprety Grid


        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Every request in GetKernelSettings and every UpdateSetting call goes to this server,
        /// including those meant for an agent.
        /// </summary>
        private string currentServer = null;
        /// <summary>
        /// GUID of the profile named Engine Settings, set by GetKernelSettings; it names the engine
        /// in the two later queries and in each UpdateSetting call.
        /// </summary>
        private string EngineGUID = null;
        /// <summary>
        /// Set only by the agent constructor; button1_Click reads its host entry to tell the
        /// displayed agent from the other selected agents.
        /// </summary>
        private CarbonIntFarm.AGENT_DESCRIPTOR m_Agent;

        /// <summary>
        /// Profiles shown in the grid, built from KernelConfigList and filled from
        /// KernelConfigValue; both constructors give it the same KernelConfigValue instance that
        /// GetKernelSettings refills with LoadXml.
        /// </summary>
        public PropertyGridEx.PropertyBag myBag;
        /// <summary>
        /// Set to true only after button1_Click has sent the settings, just before the form closes;
        /// the Cancel button leaves it false.
        /// </summary>
        public bool closeToSave = false;
        /// <summary>
        /// Parameter definitions read from /Reply/ProfileParameters, used only to build the
        /// profiles.
        /// </summary>
        private XmlDocument KernelConfigList;
        /// <summary>
        /// Current values under /Reply/ProfileData; button1_Click edits its ModuleData attributes
        /// in place before sending them.
        /// </summary>
        private XmlDocument KernelConfigValue;
        /// <summary>
        /// One entry per agent with a selected flag; it stays null in the server constructor, and
        /// that null sends button1_Click down the single-server path.
        /// </summary>
        private Agent_Selection[] m_AgentSel;
        private CarbonIntFarm.AGENT_IDENTIFIER[] m_Agents;
        /// <summary>
        /// Read in button1_Click to decide whether logfilepath, tagentry, MediaSubmitFolder and
        /// frmdd1 are kept for agents other than the displayed one; replaced by the result of
        /// Form_ApplyToSelectedNode.
        /// </summary>
        private LocalKernelSettingsToBePropagated m_Settings;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button KernelCancelButton;
        /// <summary>
        /// Set only by the agent constructor and only when loading succeeded, because that
        /// constructor does not show the form itself.
        /// </summary>
        public bool bShowKernelSetting = false;
        private System.Windows.Forms.Button ApplyToAllFarm;

        /// <summary>
        /// Server variant: the agent-selection button is hidden, and once loading succeeds the form
        /// shows itself modally, so the constructor returns only after the dialog closes. On
        /// failure only an error box appears and the form is never shown.
        /// </summary>
        public Form_KernelSetting(string server)
		{
			InitializeComponent();
            ApplyToAllFarm.Visible = false;

            CarbonCFGPropertyGrid1 = new PropertyGridEx.CarbonCFGPropertyGrid(null);
            KernelConfigList = new XmlDocument();
            KernelConfigValue = new XmlDocument();
            this.panel1.Controls.Add(CarbonCFGPropertyGrid1);

            currentServer = server;

            //Initial XML Value
            if (GetKernelSettings(null))
            {
                myBag = new PropertyGridEx.PropertyBag(KernelConfigValue);
                myBag.GetValue += new PropertyGridEx.ProfileEventHandler(myBag_GetValue);
                myBag.SetValue += new PropertyGridEx.ProfileEventHandler(myBag_SetValue);
                XmlNode ModuleData = KernelConfigList.SelectSingleNode("/Reply/ProfileParameters/Setting/Module_0/ModuleData");

                // BuildCollection must create the profiles before FillGrid looks them up by name,
                // or no value would find its profile.
                BuildCollection(ModuleData);
                ModuleData = KernelConfigValue.SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
                FillGrid(ModuleData);

                ShowDialog();
            }
            else
            {
                MessageBox.Show("PNXKernel is not initialized. Please check if the background service for Carbon Server is started on the target machine.\n", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        /// <summary>
        /// Agent variant: shows the selection button and prefills m_AgentSel from Agents, selecting
        /// each entry whose strIP equals the displayed agent's. It loads settings with the agent's
        /// IP but does not show the form.
        /// </summary>
        public Form_KernelSetting(string server, CarbonIntFarm.AGENT_DESCRIPTOR agent, CarbonIntFarm.AGENT_IDENTIFIER[] Agents)
        {
            InitializeComponent();
            ApplyToAllFarm.Visible = true;
            this.Text = "Agent " + agent.cIdentifier.strIP + " Kernel Settings";
            CarbonCFGPropertyGrid1 = new PropertyGridEx.CarbonCFGPropertyGrid(null);
            KernelConfigList = new XmlDocument();
            KernelConfigValue = new XmlDocument();
            myBag = new PropertyGridEx.PropertyBag(KernelConfigValue);
            myBag.GetValue += new PropertyGridEx.ProfileEventHandler(myBag_GetValue);
            myBag.SetValue += new PropertyGridEx.ProfileEventHandler(myBag_SetValue);
            this.panel1.Controls.Add(CarbonCFGPropertyGrid1);

            currentServer = server;
            m_Agent = agent;
            m_Agents = Agents;
            // The array matches Agents in length and order; for three agents with the displayed
            // one second, the selected flags start as false, true, false.
            m_AgentSel = new Agent_Selection[m_Agents.Length];
            m_Settings = new LocalKernelSettingsToBePropagated();
            for (int i = 0; i < m_Agents.Length; i++)
            {

                m_AgentSel[i].agent = m_Agents[i];
                if (agent.cIdentifier.strIP.Equals(m_Agents[i].strIP))
                    m_AgentSel[i].selected = true;
                else
                    m_AgentSel[i].selected = false;
            }
            //Initial XML Value
            if (GetKernelSettings(m_Agent.cIdentifier.strIP))
            {
                XmlNode ModuleData = KernelConfigList.SelectSingleNode("/Reply/ProfileParameters/Setting/Module_0/ModuleData");
                BuildCollection(ModuleData);
                ModuleData = KernelConfigValue.SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
                FillGrid(ModuleData);
                bShowKernelSetting = true;
            }
            else
            {
                MessageBox.Show("Unable to show Kernel Setting, Please check the Node Connectivity", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Copies each ModuleData attribute into the profile it names. An attribute maxerrcount.DWD
        /// with value 5 looks up profile maxerrcount and parses 5 as Int32; a DBL suffix parses a
        /// double, and any other suffix or a bare name keeps the raw string. Attributes for which
        /// the lookup gives null are skipped.
        /// </summary>
        private void FillGrid(XmlNode ModuleData)
        {
            if (ModuleData != null)
            {
                foreach (XmlAttribute TempAtt in ModuleData.Attributes)	// Go Through all Settings from /Reply/ProfileData
                {
                    PropertyGridEx.Profile profile = null;
                    object val = null;
                    if (TempAtt.Name.Contains("."))
                    {
                        profile = myBag.Properties[TempAtt.Name.Split('.')[0]];
                        if (TempAtt.Name.Split('.')[1] == "DWD")
                        {
                            val = (new System.ComponentModel.Int32Converter()).ConvertFromString(TempAtt.Value);
                        }
                        else if (TempAtt.Name.Split('.')[1] == "DBL")
                        {
                            val = (new System.ComponentModel.DoubleConverter()).ConvertFromString(TempAtt.Value);
                        }
                    }
                    else
                    {
                        profile = myBag.Properties[TempAtt.Name];
                    }
                     
                    if (profile != null)
                    {
                        // The control type takes precedence over the parsed val: a checkbox is
                        // true only for the exact text "1", and a dropdown converts the stored
                        // text to a member of profile.ListEntry and keeps that member's name.
                        if (profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_CHECKBOX)
                        {
                            if (TempAtt.Value == "1")
                            {
                                profile.CurrentValue = true;
                            }
                            else
                            {
                                profile.CurrentValue = false;
                            }
                        }
                        else if (profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_DROPDOWNLIST)
                        {
                            profile.CurrentValue = new System.ComponentModel.EnumConverter(profile.ListEntry).ConvertFromString(TempAtt.Value).ToString();
                        }
                        else if (val != null)
                        {
                            profile.CurrentValue = val;
                        }
                        else
                        {
                            profile.CurrentValue = TempAtt.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks ModuleData's children in document order and makes a profile from each, with its
        /// position as index. Title entries start a category that later entries take, and entries
        /// before the first title keep a null category. Hidden entries are left out of the bag but
        /// still count toward the index and can still start a category.
        /// </summary>
        private void BuildCollection(XmlNode ModuleData)
        {
                if (ModuleData != null)
                {
                    XmlNode CurrentNode = ModuleData.FirstChild;
                    int NumOfNodes = ModuleData.ChildNodes.Count;
                    string currentCategory = null;
                    for (int inx = 0; inx < NumOfNodes; inx++)
                    {
                        PropertyGridEx.Profile p = new PropertyGridEx.Profile(CurrentNode, inx);

                        if (p.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_TITLE)
                        {
                            currentCategory = p.Category;
                            // Each new title adds one zero-width space in front of the category of
                            // every profile added so far. With titles A, B and C, the final
                            // categories are A with two such spaces, B with one and C with none,
                            // so they read the same but differ as strings.
                            for (int i = myBag.Properties.Count - 1; i >= 0; i--)
                            {
                                myBag.Properties[i].Category = '\u200b' + myBag.Properties[i].Category;
                            }
                        }
                        else
                        {
                            p.Category = currentCategory;
                        }

                        if (!p.isHidden)
                        {
                            InsertToCollection(p);                            
                        }
                        
                        CurrentNode = CurrentNode.NextSibling;
                    }
                    // The grid is bound only after every profile has been added.
                    CarbonCFGPropertyGrid1.SelectedObject = myBag;
                }
        }

        // Insert your new settings to Collection
        private void InsertToCollection(PropertyGridEx.Profile CurrentProfile)
        {
			// Title profiles only set categories and are never stored in the bag.
			if (CurrentProfile.Control != PropertyGridEx.ControlType.CPI_CFGTYPE_TITLE)
			{
                myBag.Properties.Add(CurrentProfile);

            }
        }


        /// <summary>
        /// Returns true only after all three replies parse: the profile list, the QueryConfigInfo
        /// reply loaded into KernelConfigList, and the Query reply loaded into KernelConfigValue. A
        /// failed call, an unparsable reply, a Success attribute other than exactly TRUE, a missing
        /// ProfileList or a missing Engine Settings profile returns false, and KernelConfigList may
        /// already have been reloaded by then.
        /// </summary>
        private bool GetKernelSettings(string AgentIP)
        {
            string szResult;
            string szInputParam;
            if (AgentIP == null)
            {
                szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\"><ProfileAttributes ProfileType=\"Setting\" /></cnpsXML>";
            }
            else
            {
                szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\" AgentIP=\"" + AgentIP + "\"><ProfileAttributes ProfileType=\"Setting\" /></cnpsXML>";
            }

            // All three requests go to currentServer. A null AgentIP omits the AgentIP attribute,
            // so the server's own engine is queried.
            if (CarbonDLLIntClass.CallCarbonAPI(currentServer, szInputParam, out szResult))
            {

                XmlDocument xdoc = new XmlDocument();
                // External references in the reply are not resolved; the two stored documents get
                // the same setting before loading.
                xdoc.XmlResolver = null;
                try
                {
                    xdoc.LoadXml(szResult);
                } 
                catch(XmlException)
                {
                    return false;
                }
                
                XmlNode reply = xdoc.SelectSingleNode("/Reply");
                if (reply.Attributes["Success"].Value != "TRUE")
                {
                    return false;
                }

                reply = xdoc.SelectSingleNode("/Reply/ProfileList");
                if (reply == null)
                {
                    return false;
                }

                // The first profile named exactly Engine Settings is used, and the loop stops
                // there.
                foreach (XmlNode New_Item in reply)
                {
                    if (New_Item.Attributes["Name"].Value == "Engine Settings")
                    {
                        EngineGUID  = New_Item.Attributes["GUID"].Value;
                        break;
                    }
                }

                if (EngineGUID == null)
                {
                    return false;
                }

                // The second request asks for the parameter definitions with QueryConfigInfo, and
                // the third, built the same way, asks for the current values with Query.
                if (AgentIP == null)
                {
                    szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\"><ProfileCommand Command=\"QueryConfigInfo\" GUID=\"" + EngineGUID + "\" /></cnpsXML>";
                }
                else
                {
                    szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\" AgentIP=\"" + AgentIP + "\"><ProfileCommand Command=\"QueryConfigInfo\" GUID=\"" + EngineGUID + "\" /></cnpsXML>";
                }

                if (!CarbonDLLIntClass.CallCarbonAPI(currentServer, szInputParam, out szResult))
                {
                    return false;
                }

                try
                {
                    KernelConfigList.XmlResolver = null;
                    KernelConfigList.LoadXml(szResult);
                }
                catch (XmlException)
                {
                    return false;
                }

                if (AgentIP == null)
                {
                    szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\"><ProfileCommand Command=\"Query\" GUID=\"" + EngineGUID + "\" /></cnpsXML>";
                }
                else
                {
                    szInputParam = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileCommand\" AgentIP=\"" + AgentIP + "\"><ProfileCommand Command=\"Query\" GUID=\"" + EngineGUID + "\" /></cnpsXML>";
                }

                if (!CarbonDLLIntClass.CallCarbonAPI(currentServer, szInputParam, out szResult))
                {
                    return false;
                }

                try
                {
                    KernelConfigValue.XmlResolver = null;
                    KernelConfigValue.LoadXml(szResult);
                }
                catch (XmlException)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// INVALID controls leave e.Value untouched; every other kind reads the stored
        /// CurrentValue.
        /// </summary>
        private void myBag_GetValue(object sender, PropertyGridEx.ProfileEventArgs e)
        {
            if (e.Property.Control != PropertyGridEx.ControlType.CPI_CFGTYPE_INVALID)
            {
                e.Value = e.Property.CurrentValue;
            }
        }

        /// <summary>
        /// Stores an edited value and records the property in the grid's ChangesList for
        /// button1_Click to write back. Numeric kinds are clamped: for EDITINT with range 0 to 10,
        /// entering 15 stores 10 and entering -3 stores 0.
        /// </summary>
        private void myBag_SetValue(object sender, PropertyGridEx.ProfileEventArgs e)
        {
            if (e.Property.Control != PropertyGridEx.ControlType.CPI_CFGTYPE_INVALID)
            {
                switch (e.Property.Control)
                {
                    case PropertyGridEx.ControlType.CPI_CFGTYPE_EDITINT:
                        // The casts unbox, so for EDITINT the value and both limits must be boxed
                        // int, and for EDITFLOAT and SLIDER boxed double.
                        if ((int)e.Value > (int)e.Property.MaximumValue)
                            e.Property.CurrentValue = e.Property.MaximumValue;
                        else if ((int)e.Value < (int)e.Property.MinimumValue)
                            e.Property.CurrentValue = e.Property.MinimumValue;
                        else
                            e.Property.CurrentValue = e.Value;
                        break;
                    case PropertyGridEx.ControlType.CPI_CFGTYPE_EDITFLOAT:
                    case PropertyGridEx.ControlType.CPI_CFGTYPE_SLIDER:
                        if ((double)e.Value > (double)e.Property.MaximumValue)
                            e.Property.CurrentValue = e.Property.MaximumValue;
                        else if ((double)e.Value < (double)e.Property.MinimumValue)
                            e.Property.CurrentValue = e.Property.MinimumValue;
                        else
                            e.Property.CurrentValue = e.Value;
                        break;
                    default:
                        e.Property.CurrentValue = e.Value;
                        break;
                }
                // Every accepted set is recorded, clamped or not; INVALID controls are neither
                // stored nor recorded.
                CarbonCFGPropertyGrid1.ChangesList.Add(e.Property);
            }

        }

        /// <summary>
        /// Checks Maximum Node Errors against the number of active agents, writes ChangesList into
        /// ModuleData, sends it, then closes with closeToSave set. Choosing Cancel in the warning
        /// returns before anything is written or sent, and the form stays open.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
		{

            CarbonIntPresets myCarbonIntPreset = new CarbonIntPresets();

            XmlNode ModuleData = KernelConfigValue.SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");

            // The check runs when maxerrcount is stored with a DWD suffix or has a pending change,
            // and a pending change wins over the stored value.
            if (ModuleData.Attributes["maxerrcount.DWD"] != null || CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.Contains("maxerrcount"))
            {
                int maxErrCount = 0;
                if (CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.Contains("maxerrcount"))
                {
                    maxErrCount = Convert.ToInt32(CarbonCFGPropertyGrid1.ChangesList.valueColl[CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.IndexOf("maxerrcount")]);
                }
                else
                {
                    maxErrCount = Convert.ToInt32(ModuleData.Attributes["maxerrcount.DWD"].Value);    
                }
            
            
                int NumberOfActiveAgents = CarbonManager.numberOfActiveAgents;
                // Adds one agent when rndr is above zero. The stored rndr is tested first, so a
                // stored value above zero adds one whatever the pending change holds. With 3
                // active agents and rndr 1 the total is 4, and a maxerrcount of 4 or more raises
                // the question.
                if (Convert.ToInt32(ModuleData.Attributes["rndr"].Value) > 0 || CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.Contains("rndr") && Convert.ToInt32(CarbonCFGPropertyGrid1.ChangesList.valueColl[CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.IndexOf("rndr")]) > 0)
                    NumberOfActiveAgents++;
                // The check applies only when the last role is not AGENT and m_Agent carries no
                // identifier, as in the server constructor.
                if (CarbonManager.m_CarbonAdminAppSettings.GetLastRoleGiven() != "AGENT" && m_Agent.cIdentifier == null && maxErrCount >= NumberOfActiveAgents)
                {
                    // Yes stores the total minus one, so a total of 4 sets maxerrcount to 3, both
                    // in ModuleData and in the pending change if there is one; No keeps the
                    // entered value.
                    DialogResult ret = MessageBox.Show("Maximum Node Errors is larger than number of active agents, which may cause problems. \r\nDo you want to set Maximum Node Errors to the number of active agents?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    switch (ret)
                    {
                        case DialogResult.Yes:
                        {
                           NumberOfActiveAgents--;
                            ModuleData.Attributes["maxerrcount.DWD"].Value = NumberOfActiveAgents.ToString();
                            if (CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.Contains("maxerrcount"))
                            {
                                CarbonCFGPropertyGrid1.ChangesList.valueColl[CarbonCFGPropertyGrid1.ChangesList.XmlTagColl.IndexOf("maxerrcount")] = NumberOfActiveAgents.ToString();
                            }
                        }
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                        {
                            return;
                        }
                    }
                }
            }
            
            // Changes are written back with their type suffix, for example maxerrcount.DWD, and
            // STR values have none; a value stored without suffix (rndr) keeps its bare name. A
            // change whose attribute is absent from ModuleData is skipped, not created.
            for (int i = 0; i < CarbonCFGPropertyGrid1.ChangesList.Count(); i++)
			{
                string field = (string)CarbonCFGPropertyGrid1.ChangesList.XmlTagColl[i];
                if (CarbonCFGPropertyGrid1.ChangesList.valueTypeColl[i].ToString() != "STR")
                {
                    field += "." + CarbonCFGPropertyGrid1.ChangesList.valueTypeColl[i].ToString();
                }

                XmlAttribute att = ModuleData.Attributes[field] ?? ModuleData.Attributes[(string)CarbonCFGPropertyGrid1.ChangesList.XmlTagColl[i]];
                if (att != null)
                {
                    att.Value = (string)CarbonCFGPropertyGrid1.ChangesList.valueColl[i];
                }
            }
            // Only the server constructor leaves m_AgentSel null, and then one UpdateSetting is
            // sent without an agent IP.
            if (m_AgentSel == null)
            {
                myCarbonIntPreset.UpdateSetting(ModuleData, currentServer, EngineGUID);
            }
            else
            {
                // The displayed agent gets its values as they were before any removal below.
                XmlNode OwnData = ModuleData.CloneNode(true);
                foreach (Agent_Selection n in m_AgentSel)
                {
                    if (n.selected == false)
                        continue;

                    // Settings are being copied from the displayed agent to another agent. sbipa
                    // is always dropped for the other agent. The other four attributes are dropped
                    // unless their propagation flag is set. Removals change ModuleData itself, so
                    // they carry over to every other agent after this one in m_AgentSel.
                    if (object.Equals(n.agent.cAgentIPHostEntry, m_Agent.cIdentifier.cAgentIPHostEntry) == false)
                    {
                        if (ModuleData.Attributes["sbipa"] != null)
                        {
                            ModuleData.Attributes.RemoveNamedItem("sbipa");
                        }

                        if (m_Settings.b_logFilePath == false)
                        {
                            if (ModuleData.Attributes["logfilepath"] != null)
                            {
                                ModuleData.Attributes.RemoveNamedItem("logfilepath");
                            }
                        }

                        if (m_Settings.b_machineTag == false)
                        {
                            if (ModuleData.Attributes["tagentry"] != null)
                            {
                                ModuleData.Attributes.RemoveNamedItem("tagentry");
                            }
                        }

                        if (m_Settings.b_mediaSubmmisionPath == false)
                        {
                            if (ModuleData.Attributes["MediaSubmitFolder"] != null)
                            {
                                ModuleData.Attributes.RemoveNamedItem("MediaSubmitFolder");
                            }
                        }

                        if (m_Settings.b_storageLocation == false)
                        {
                            if (ModuleData.Attributes["frmdd1"] != null)
                            {
                                ModuleData.Attributes.RemoveNamedItem("frmdd1");
                            }
                        }

                    }
                    // Each selected agent gets its own call with its strIP. The agent whose host
                    // entry equals the displayed agent's receives OwnData, and all others receive
                    // the possibly reduced ModuleData.
                    myCarbonIntPreset.UpdateSetting(object.Equals(n.agent.cAgentIPHostEntry, m_Agent.cIdentifier.cAgentIPHostEntry) ? OwnData : ModuleData, currentServer, EngineGUID, n.agent.strIP);
                }
            }

            // Close runs only after every UpdateSetting call has returned.
            closeToSave = true;
            Close();
		}

        /// <summary>
        /// Opens the selection dialog modally with the current selection and propagation flags,
        /// then takes both back from the dialog however it was closed, so they apply to the next
        /// OK.
        /// </summary>
        private void ApplyToAllFarm_Click(object sender, EventArgs e)
        {
            Form_ApplyToSelectedNode Atsc = new Form_ApplyToSelectedNode(m_AgentSel, m_Settings);
            Atsc.ShowDialog();
            m_AgentSel = Atsc.m_AgentsSel;
            m_Settings = Atsc.m_Settings;
            Atsc.Dispose();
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_KernelSetting));
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.KernelCancelButton = new System.Windows.Forms.Button();
            this.ApplyToAllFarm = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(442, 303);
            this.panel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(298, 323);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // KernelCancelButton
            // 
            this.KernelCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.KernelCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.KernelCancelButton.Location = new System.Drawing.Point(379, 323);
            this.KernelCancelButton.Name = "KernelCancelButton";
            this.KernelCancelButton.Size = new System.Drawing.Size(75, 23);
            this.KernelCancelButton.TabIndex = 3;
            this.KernelCancelButton.Text = "Cancel";
            this.KernelCancelButton.UseVisualStyleBackColor = true;
            // 
            // ApplyToAllFarm
            // 
            this.ApplyToAllFarm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ApplyToAllFarm.Location = new System.Drawing.Point(12, 323);
            this.ApplyToAllFarm.Name = "ApplyToAllFarm";
            this.ApplyToAllFarm.Size = new System.Drawing.Size(185, 23);
            this.ApplyToAllFarm.TabIndex = 1;
            this.ApplyToAllFarm.Text = "Select Agents to Apply Settings...";
            this.ApplyToAllFarm.UseVisualStyleBackColor = true;
            this.ApplyToAllFarm.Click += new System.EventHandler(this.ApplyToAllFarm_Click);
            // 
            // Form_KernelSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.button1;
            this.CancelButton = this.KernelCancelButton;
            this.ClientSize = new System.Drawing.Size(466, 358);
            this.Controls.Add(this.ApplyToAllFarm);
            this.Controls.Add(this.KernelCancelButton);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_KernelSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kernel Settings";
            this.ResumeLayout(false);
		}


		#endregion
	}
}
