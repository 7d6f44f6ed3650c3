/*
 * Edits one preset's settings in a property grid and saves them back. The constructor builds
 * properties from the definition document and then fills their values from the value document. It
 * may also open a direct-API editor for the preset's GUID; when that succeeds, verify and save go
 * through the editor handle rather than server requests. Every grid edit passes through
 * myBag_SetValue, which clamps the value, records it, writes it into the value XML and, if asked,
 * verifies it and reloads the grid. Save updates the preset and closes with OK; Save As New
 * validates the new name and category first. The editor handle is closed once, from FormClosed or
 * Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Security;

namespace cs_wfapp
{
	/// <summary>
	/// A preset's settings over the property grid: the definitions come from QueryConfigInfo,
	/// the values from Query. Each change is kept in the grid's ChangesList and written into the
	/// value document; with verify on, the server checks it (ProfileVerifyChange) and its
	/// answer, when it carries ProfileData, becomes the new value document. Save stores the
	/// preset in place (ProfileSave with its GUID); Save As New hands a new preset to the caller
	/// in RetValue (the ProfileSave request, or the direct API's reply when that is in use).
	/// </summary>
	public class Form_ProfileConfigList : System.Windows.Forms.Form
	{
		/// <summary>
		/// True only when at least one visible property exists and the value document has the
		/// module's ModuleData.
		/// </summary>
		public bool HasSettingValues = false;
		public PropertyGridEx.PropertyBag myBag;
		public bool NewPresetCreated = false;
		/// <summary>
		/// Stays null unless Save As New succeeds.
		/// </summary>
		public XmlDocument RetValue = null;
		public CarbonIntPresets.PRESET_DESCRIPTOR newPresetDescription;

		PropertyGridEx.CarbonCFGPropertyGrid CarbonCFGPropertyGrid1;
		/// <summary>
		/// Replaced by any verify reply that carries ModuleData, so ValueModuleData always reads
		/// the latest values.
		/// </summary>
		private XmlDocument m_ConfigValue;
		private CarbonIntPresets.PRESET_DESCRIPTOR m_Preset;
		private CarbonIntPresets.E_PRESET_TYPE m_eType;
		private string m_strServer;
		private bool m_bVerify;
		/// <summary>
		/// Source of categories when no tree is passed, and of the duplicate check in Save As New.
		/// </summary>
		private CarbonIntPresets.PRESET_DESCRIPTOR[] m_presets;
		/// <summary>
		/// Lets CloseEditor call DirectAPICloseEditor at most once, although both FormClosed and
		/// Dispose call it.
		/// </summary>
		private bool m_bEditorOpen = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox NameTextBox;
		private System.Windows.Forms.ComboBox CategoryComboBox;
		private System.Windows.Forms.TextBox DescTextBox;
		private System.Windows.Forms.Button SaveButton;
		private System.Windows.Forms.Button SaveAsButton;
		private System.Windows.Forms.Button CancelBtn;

		/// <summary>
		/// Passes a null category tree, so the combo box is filled from the presets' own
		/// categories.
		/// </summary>
		public Form_ProfileConfigList(XmlDocument configList, XmlDocument configValue, CarbonIntPresets.PRESET_DESCRIPTOR preset, CarbonIntPresets.E_PRESET_TYPE eType, string server, bool verify, CarbonIntPresets.PRESET_DESCRIPTOR[] presets)
			: this(configList, configValue, null, preset, eType, server, verify, presets)
		{
		}

		public Form_ProfileConfigList(XmlDocument configList, XmlDocument configValue, TreeNodeCollection categories, CarbonIntPresets.PRESET_DESCRIPTOR preset, CarbonIntPresets.E_PRESET_TYPE eType, string server, bool verify, CarbonIntPresets.PRESET_DESCRIPTOR[] presets)
		{
			InitializeComponent();
			m_ConfigValue = configValue;
			m_Preset = preset;
			m_eType = eType;
			m_strServer = server;
			m_bVerify = verify;
			m_presets = presets;

			CarbonCFGPropertyGrid1 = new PropertyGridEx.CarbonCFGPropertyGrid(server);
			this.panel1.Controls.Add(CarbonCFGPropertyGrid1);

			myBag = new PropertyGridEx.PropertyBag(configValue);
			myBag.PresetDescriptor = preset;
			IntPtr hEditor;
			string strModuleDesc;
			// A true return routes verify and save through the editor handle instead of server
			// requests.
			myBag.bUseDirectAPI = NexusDLL.DirectAPIInitEditor(preset.str_guid, out hEditor, out strModuleDesc);
			myBag.DirectAPIInstance = hEditor;
			m_bEditorOpen = myBag.bUseDirectAPI;
			myBag.GetValue += new PropertyGridEx.ProfileEventHandler(myBag_GetValue);
			myBag.SetValue += new PropertyGridEx.ProfileEventHandler(myBag_SetValue);

			// Definitions must be built first, because FillGrid looks profiles up by tag in
			// myBag.Properties.
			BuildCollection(configList.SelectSingleNode("/Reply/ProfileParameters/" + CarbonIntPresets.GetProfileModuleIDString(eType) + "/Module_0/ModuleData"));
			FillGrid(ValueModuleData());
			CarbonCFGPropertyGrid1.SelectedObject = myBag;
			// TITLE and hidden entries are never added, so a definition made only of those gives
			// Count 0.
			HasSettingValues = myBag.Properties.Count > 0 && ValueModuleData() != null;

			FillCategories(categories);
			// Factory presets can be viewed and copied: Save is disabled, but Save As New stays
			// available.
			this.Text = (preset.bl_isfactorypreset ? "View Preset - " : "Edit Preset - ") + preset.str_name;
			SaveButton.Enabled = !preset.bl_isfactorypreset;
			// Name proposed for Save As New.
			NameTextBox.Text = "Copy of " + preset.str_name;
			CategoryComboBox.Text = preset.str_category;
			DescTextBox.Text = preset.str_description;
		}

		/// <summary>
		/// Returns null when there is no value document or it lacks the module's ModuleData path;
		/// FillGrid and WriteValue then do nothing.
		/// </summary>
		private XmlNode ValueModuleData()
		{
			if (m_ConfigValue == null)
				return null;
			return m_ConfigValue.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0/ModuleData");
		}

		/// <summary>
		/// Tree categories come as full paths, depth first; preset categories are added once each,
		/// skipping nulls; the list is sorted before filling.
		/// </summary>
		private void FillCategories(TreeNodeCollection categories)
		{
			ArrayList list = new ArrayList();
			if (categories != null)
			{
				AddCategories(categories, list);
			}
			else if (m_presets != null)
			{
				foreach (CarbonIntPresets.PRESET_DESCRIPTOR p in m_presets)
				{
					if (p.str_category != null && !list.Contains(p.str_category))
						list.Add(p.str_category);
				}
			}
			list.Sort();
			CategoryComboBox.Items.AddRange(list.ToArray());
		}

		private void AddCategories(TreeNodeCollection nodes, ArrayList list)
		{
			foreach (TreeNode node in nodes)
			{
				// FullPath joins the ancestor texts with the tree's PathSeparator, so a child
				// "Kicks" under "Drums" gives "Drums\Kicks" with the default separator.
				list.Add(node.FullPath);
				AddCategories(node.Nodes, list);
			}
		}

		/// <summary>
		/// As in the kernel settings: a TITLE starts a category, and each title puts a zero-width
		/// space before the categories already collected so the grid keeps their order.
		/// </summary>
		private void BuildCollection(XmlNode ModuleData)
		{
			if (ModuleData == null)
				return;
			string currentCategory = null;
			int inx = 0;
			foreach (XmlNode CurrentNode in ModuleData.ChildNodes)
			{
				if (CurrentNode.NodeType != XmlNodeType.Element)
					continue;
				// inx counts every element, titles and hidden ones included, so indexes follow
				// document order.
				PropertyGridEx.Profile p = new PropertyGridEx.Profile(CurrentNode, inx++);
				if (p.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_TITLE)
				{
					currentCategory = p.Category;
					// Each title prefixes only the properties added before it, so a property under
					// the k-th of n titles ends up with n−k zero-width spaces: with three titles
					// A, B and C, A's properties get two, B's one and C's none.
					for (int i = myBag.Properties.Count - 1; i >= 0; i--)
					{
						myBag.Properties[i].Category = '\u200b' + myBag.Properties[i].Category;
					}
				}
				else
				{
					// Elements before the first title get a null category, which a later title
					// turns into the zero-width space alone.
					p.Category = currentCategory;
					if (!p.isHidden)
						myBag.Properties.Add(p);
				}
			}
		}

		/// <summary>
		/// Takes each value attribute (tag plus type suffix) into its profile.
		/// </summary>
		private void FillGrid(XmlNode ModuleData)
		{
			if (ModuleData == null)
				return;
			foreach (XmlAttribute TempAtt in ModuleData.Attributes)
			{
				// For example, "Level.DBL" gives tag "Level" and suffix "DBL", while a bare
				// "Level" gives no suffix.
				string[] parts = TempAtt.Name.Split('.');
				PropertyGridEx.Profile profile = myBag.Properties[parts[0]];
				// Values with no visible property of that tag (hidden or unknown) are skipped.
				if (profile == null)
					continue;
				string suffix = parts.Length > 1 ? parts[1] : null;
				// The control type decides before the suffix: a checkbox is true only for "1", and
				// a dropdown value is parsed through its ListEntry enum and stored as the name
				// string.
				if (profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_CHECKBOX)
				{
					profile.CurrentValue = TempAtt.Value == "1";
				}
				else if (profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_DROPDOWNLIST)
				{
					profile.CurrentValue = new System.ComponentModel.EnumConverter(profile.ListEntry).ConvertFromString(TempAtt.Value).ToString();
				}
				else if (suffix == "DWD" || profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_EDITINT)
				{
					// Numbers are parsed in the invariant culture, so the XML's format does not
					// follow the user's locale.
					profile.CurrentValue = (new System.ComponentModel.Int32Converter()).ConvertFromInvariantString(TempAtt.Value);
				}
				else if (suffix == "DBL" || profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_EDITFLOAT || profile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_SLIDER)
				{
					profile.CurrentValue = (new System.ComponentModel.DoubleConverter()).ConvertFromInvariantString(TempAtt.Value);
				}
				else
				{
					profile.CurrentValue = TempAtt.Value;
				}
			}
		}

		private void myBag_GetValue(object sender, PropertyGridEx.ProfileEventArgs e)
		{
			e.Value = e.Property.CurrentValue;
		}

		/// <summary>
		/// Numbers outside the definition's range are clamped to it, as in the kernel settings.
		/// </summary>
		private void myBag_SetValue(object sender, PropertyGridEx.ProfileEventArgs e)
		{
			switch (e.Property.Control)
			{
				// Invalid entries are neither stored nor recorded as changes.
				case PropertyGridEx.ControlType.CPI_CFGTYPE_INVALID:
					return;
				case PropertyGridEx.ControlType.CPI_CFGTYPE_EDITINT:
					// With limits 0 and 100, an input of 150 stores 100 and −5 stores 0; the casts
					// expect the value and the limits to be boxed ints.
					if ((int)e.Value > (int)e.Property.MaximumValue)
						e.Property.CurrentValue = e.Property.MaximumValue;
					else if ((int)e.Value < (int)e.Property.MinimumValue)
						e.Property.CurrentValue = e.Property.MinimumValue;
					else
						e.Property.CurrentValue = e.Value;
					break;
				case PropertyGridEx.ControlType.CPI_CFGTYPE_EDITFLOAT:
				case PropertyGridEx.ControlType.CPI_CFGTYPE_SLIDER:
					// Same clamping for floats and sliders, with the value and limits as boxed
					// doubles.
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
			// The property is recorded after clamping, so the stored value is the one recorded.
			PropertyChangesValues changes = CarbonCFGPropertyGrid1.ChangesList;
			changes.Add(e.Property);
			// LastChange serves as the index of the entry WriteValue writes.
			WriteValue(ValueModuleData(), changes, changes.LastChange);
			// Verify runs after the write into m_ConfigValue, which it is passed.
			if (m_bVerify)
				VerifyChange();
		}

		/// <summary>
		/// Writes change i into ModuleData: into the attribute with the type suffix, or the bare
		/// one where the value is stored without suffix; a value not there yet is added with
		/// its suffix.
		/// </summary>
		private static void WriteValue(XmlNode ModuleData, PropertyChangesValues changes, int i)
		{
			if (ModuleData == null)
				return;
			// With tag "Level" and type DBL, this tries "Level.DBL", then "Level", and creates
			// "Level.DBL" if neither exists; STR values use the bare tag.
			string tag = (string)changes.XmlTagColl[i];
			string field = tag;
			if ((PropertyChangesValues.ValueType)changes.valueTypeColl[i] != PropertyChangesValues.ValueType.STR)
				field += "." + changes.valueTypeColl[i].ToString();
			XmlAttribute att = ModuleData.Attributes[field];
			if (att == null)
				att = ModuleData.Attributes[tag];
			if (att == null)
			{
				att = ModuleData.OwnerDocument.CreateAttribute(field);
				ModuleData.Attributes.Append(att);
			}
			att.Value = (string)changes.valueColl[i];
		}

		private void VerifyChange()
		{
			PropertyChangesValues changes = CarbonCFGPropertyGrid1.ChangesList;
			XmlDocument reply;
			if (myBag.bUseDirectAPI)
				reply = changes.UpdateChangesDirectAPI(myBag.DirectAPIInstance, m_ConfigValue, m_eType, m_Preset);
			else
				reply = changes.UpdateChanges(m_ConfigValue, m_eType, m_Preset);
			// A reply without the module's ModuleData is ignored and the local values stay; a good
			// reply replaces the document in the field, in the bag and in the grid values.
			if (reply != null && reply.SelectSingleNode("/Reply/ProfileData/" + CarbonIntPresets.GetProfileModuleIDString(m_eType) + "/Module_0/ModuleData") != null)
			{
				m_ConfigValue = reply;
				myBag.XmlDoc = reply;
				// FillGrid sets only the values present in the reply; any others keep their
				// current value.
				FillGrid(ValueModuleData());
				CarbonCFGPropertyGrid1.Refresh();
			}
		}

		/// <summary>
		/// The ProfileSave request of the current values; with a GUID it replaces that preset,
		/// without one it creates a new preset.
		/// </summary>
		private XmlDocument BuildSaveRequest(CarbonIntPresets.PRESET_DESCRIPTOR preset, bool bWithGUID)
		{
			string module = CarbonIntPresets.GetProfileModuleIDString(m_eType);
			XmlNode ValueModule = m_ConfigValue.SelectSingleNode("/Reply/ProfileData/" + module + "/Module_0");
			XmlDocument doc = new XmlDocument();
			// User texts pass through SecurityElement.Escape, so quotes, ampersands and angle
			// brackets cannot break the attribute values.
			doc.LoadXml(
				"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
				"<cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
				"<ProfileAttributes Name=\"" + SecurityElement.Escape(preset.str_name) +
				"\" Category=\"" + SecurityElement.Escape(preset.str_category) +
				"\" Description=\"" + SecurityElement.Escape(preset.str_description) +
				(bWithGUID ? "\" GUID=\"" + SecurityElement.Escape(preset.str_guid) : "") +
				"\" ProfileType=\"" + CarbonIntPresets.GetProfileTypeString(m_eType) +
				"\" /><" + module + "><Module_0 ModuleGUID=\"" + SecurityElement.Escape(ValueModule.Attributes["ModuleGUID"].Value) +
				"\" /></" + module + "></cnpsXML>");
			// Copies the whole ModuleData element (the first child of Module_0) as XML text;
			// setting InnerXml replaces only children, so the ModuleGUID attribute stays.
			doc.SelectSingleNode("/cnpsXML/" + module + "/Module_0").InnerXml = ValueModule.FirstChild.OuterXml;
			return doc;
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			CarbonIntPresets presets = new CarbonIntPresets();
			// Module_0, the parent of ModuleData, supplies both the ModuleGUID and the ModuleData
			// for the save call.
			XmlNode ValueModule = ValueModuleData().ParentNode;
			string moduleGUID = ValueModule.Attributes["ModuleGUID"].Value;
			string retGUID;
			if (myBag.bUseDirectAPI)
			{
				// After saving through the editor, the server is told to reload that preset by its
				// GUID.
				retGUID = presets.UpdateUserPresetDirectAPI(myBag.DirectAPIInstance, ValueModule.FirstChild, m_eType, m_Preset, moduleGUID);
				if (retGUID != null)
					CarbonIntPresets.RefreshUserPresetInNexus(m_strServer, m_eType, m_Preset.str_guid);
			}
			else
			{
				retGUID = presets.UpdateUserPreset(ValueModule.FirstChild, m_eType, m_Preset, m_strServer, moduleGUID);
			}
			// A null GUID from either path counts as failure, and the form stays open for another
			// try.
			if (retGUID == null)
			{
				MessageBox.Show("The preset could not be saved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void SaveAsButton_Click(object sender, EventArgs e)
		{
			CarbonIntPresets.PRESET_DESCRIPTOR preset = new CarbonIntPresets.PRESET_DESCRIPTOR();
			preset.str_name = NameTextBox.Text.Trim();
			preset.str_category = CategoryComboBox.Text.Trim();
			preset.str_description = DescTextBox.Text.Trim();
			preset.pType = m_eType;

			// The length is checked after trimming; NameTextBox's MaxLength caps input at 64, but
			// the category combo box has no such limit.
			if (preset.str_name.Length <= 0 || preset.str_name.Length > 64)
			{
				MessageBox.Show("The length of the name must be > 0 or <= 64");
				NameTextBox.Focus();
				return;
			}
			if (preset.str_category.Length <= 0 || preset.str_category.Length > 64)
			{
				MessageBox.Show("The length of the category must be > 0 or <= 64");
				CategoryComboBox.Focus();
				return;
			}
			// A duplicate means the same name and the same category, compared with ordinal,
			// case-sensitive Equals.
			if (m_presets != null)
			{
				foreach (CarbonIntPresets.PRESET_DESCRIPTOR p in m_presets)
				{
					if (preset.str_name.Equals(p.str_name) && preset.str_category.Equals(p.str_category))
					{
						MessageBox.Show("The preset name or GUID already exists in this category");
						NameTextBox.Focus();
						return;
					}
				}
			}

			// Without a GUID, the request creates a new preset.
			XmlDocument request = BuildSaveRequest(preset, false);
			if (myBag.bUseDirectAPI)
			{
				string strResult;
				XmlDocument reply = new XmlDocument();
				XmlNode replyNode = null;
				// Success needs all of these: the command returns true, the reply parses, and its
				// Reply root has Success='TRUE' and a GUID attribute; malformed XML counts as
				// failure.
				if (NexusDLL.DirectAPIPresetCommand(myBag.DirectAPIInstance, request.InnerXml, out strResult))
				{
					try
					{
						reply.LoadXml(strResult);
						replyNode = reply.SelectSingleNode("/Reply[@Success='TRUE' and @GUID]");
					}
					catch (XmlException)
					{
					}
				}
				if (replyNode == null)
				{
					MessageBox.Show("The preset could not be saved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				CarbonIntPresets.RefreshUserPresetInNexus(m_strServer, m_eType, replyNode.Attributes["GUID"].Value);
				RetValue = reply;
			}
			else
			{
				RetValue = request;
			}
			newPresetDescription = preset;
			NewPresetCreated = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void Form_ProfileConfigList_Load(object sender, EventArgs e)
		{
			// Passes the form's window handle to the bag as a uint, set at Load when the handle
			// exists.
			myBag.ParentHandle = (uint)this.Handle.ToInt64();
		}

		private void CloseEditor()
		{
			if (m_bEditorOpen)
			{
				// The flag is cleared before the call, so the second caller of CloseEditor does
				// nothing.
				m_bEditorOpen = false;
				NexusDLL.DirectAPICloseEditor(myBag.DirectAPIInstance);
			}
		}

		private void Form_ProfileConfigList_FormClosed(object sender, FormClosedEventArgs e)
		{
			CloseEditor();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseEditor();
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.NameTextBox = new System.Windows.Forms.TextBox();
			this.CategoryComboBox = new System.Windows.Forms.ComboBox();
			this.DescTextBox = new System.Windows.Forms.TextBox();
			this.SaveButton = new System.Windows.Forms.Button();
			this.SaveAsButton = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(12, 12);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(456, 340);
			this.panel1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.NameTextBox);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.CategoryComboBox);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.DescTextBox);
			this.groupBox1.Location = new System.Drawing.Point(12, 360);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 150);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "New preset (Save As New)";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// NameTextBox
			// 
			this.NameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.NameTextBox.Location = new System.Drawing.Point(90, 19);
			this.NameTextBox.MaxLength = 64;
			this.NameTextBox.Name = "NameTextBox";
			this.NameTextBox.Size = new System.Drawing.Size(355, 20);
			this.NameTextBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(52, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Category:";
			// 
			// CategoryComboBox
			// 
			this.CategoryComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.CategoryComboBox.FormattingEnabled = true;
			this.CategoryComboBox.Location = new System.Drawing.Point(90, 46);
			this.CategoryComboBox.Name = "CategoryComboBox";
			this.CategoryComboBox.Size = new System.Drawing.Size(355, 21);
			this.CategoryComboBox.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 76);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(63, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Description:";
			// 
			// DescTextBox
			// 
			this.DescTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.DescTextBox.Location = new System.Drawing.Point(90, 73);
			this.DescTextBox.Multiline = true;
			this.DescTextBox.Name = "DescTextBox";
			this.DescTextBox.Size = new System.Drawing.Size(355, 65);
			this.DescTextBox.TabIndex = 5;
			// 
			// SaveButton
			// 
			this.SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.SaveButton.Location = new System.Drawing.Point(222, 520);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Size = new System.Drawing.Size(75, 23);
			this.SaveButton.TabIndex = 2;
			this.SaveButton.Text = "Save";
			this.SaveButton.UseVisualStyleBackColor = true;
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// SaveAsButton
			// 
			this.SaveAsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.SaveAsButton.Location = new System.Drawing.Point(303, 520);
			this.SaveAsButton.Name = "SaveAsButton";
			this.SaveAsButton.Size = new System.Drawing.Size(84, 23);
			this.SaveAsButton.TabIndex = 3;
			this.SaveAsButton.Text = "Save As New";
			this.SaveAsButton.UseVisualStyleBackColor = true;
			this.SaveAsButton.Click += new System.EventHandler(this.SaveAsButton_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(393, 520);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 4;
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.UseVisualStyleBackColor = true;
			// 
			// Form_ProfileConfigList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(480, 555);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.SaveAsButton);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.MinimizeBox = false;
			this.Name = "Form_ProfileConfigList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Preset";
			this.Load += new System.EventHandler(this.Form_ProfileConfigList_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_ProfileConfigList_FormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
