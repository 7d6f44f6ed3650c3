/*
 * Records edited profile properties and turns the most recent edit into a ProfileVerifyChange XML
 * request, then sends it either through the direct API or through a server call.
 * PropertyChangesValues keeps three parallel lists, indexed alike, of XML tag, value type and
 * string value. Add stores or updates an entry and sets LastChange, which the UpdateChanges
 * methods read, so Add must run before them. The file also holds a byte-size formatter, a combo
 * item with a tag, and a TCP connector that holds a client and a stream.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections;

namespace cs_wfapp
{
	public class PropertyChangesValues
	{
		/// <summary>
		/// Entry i of XmlTagColl, valueTypeColl and valueColl describe the same property; every
		/// insert in Add appends to all three.
		/// </summary>
		public ArrayList XmlTagColl;
		public ArrayList valueTypeColl;
		public ArrayList valueColl;
		string strServer;
		public enum ValueType{DWD, DBL, STR, BIN};
		/// <summary>
		/// Index of the entry written by the latest Add; it starts at -1, and UpdateChangesInt uses
		/// it as an index.
		/// </summary>
		public int LastChange;

		public PropertyChangesValues(string server)
		{
			XmlTagColl = new ArrayList();
			valueColl = new ArrayList();
			valueTypeColl = new ArrayList();
			strServer = server;
			LastChange = -1;
		}
		
		/// <summary>
		/// A tag seen before keeps its position and its original value type; only its value is
		/// replaced.
		/// </summary>
		public void Add(PropertyGridEx.Profile CurrentProfile)
		{
			//XmlTags should always be an array that adds up bottom- up
			int insert = IndexOf(CurrentProfile.XMLTag);
			if (insert == -1)
			{
				//Its not here yet so add it
				XmlTagColl.Add(CurrentProfile.XMLTag);
				// Checkbox, integer and dropdown map to DWD, float and slider to DBL, and the PI
				// dialog to BIN; every other control type maps to STR.
				if (CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_CHECKBOX ||
					CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_EDITINT ||
					CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_DROPDOWNLIST)
				{
					valueTypeColl.Add(ValueType.DWD);
				}
				else if (CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_EDITFLOAT ||
					CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_SLIDER)
				{
					valueTypeColl.Add(ValueType.DBL);
				}
				else if (CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_PIDIALOG)
				{
					valueTypeColl.Add(ValueType.BIN);
				}
				else
				{
					valueTypeColl.Add(ValueType.STR);
				}
				
				if (CurrentProfile.Control ==  PropertyGridEx.ControlType.CPI_CFGTYPE_DROPDOWNLIST)
				{
					// The stored value is the ListEntryvalues item at the same position as the
					// list name equal to CurrentValue.
					int CurrentIndex=0;
					for (CurrentIndex = 0; CurrentIndex < CurrentProfile.ListEntryNames.Count; CurrentIndex++) 
					{
						if (CurrentProfile.ListEntryNames[CurrentIndex].Equals(CurrentProfile.CurrentValue))
						{
							break;
						}
					}
					valueColl.Add(CurrentProfile.ListEntryvalues[CurrentIndex]);
				}
				else if (CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_CHECKBOX)
				{
					// Checkbox values are stored as "1" for true and "0" for false.
					if ((bool)CurrentProfile.CurrentValue){
						valueColl.Add("1");
					}else{
						valueColl.Add("0");
					}
				}
				else
				{
					valueColl.Add(CurrentProfile.CurrentValue.ToString());
				}
				// The new entry is last, so with three entries LastChange becomes 2.
				LastChange = XmlTagColl.Count-1;
			}
			else
			{
				if (CurrentProfile.Control ==  PropertyGridEx.ControlType.CPI_CFGTYPE_DROPDOWNLIST)
				{
					int CurrentIndex=0;
					for (CurrentIndex = 0; CurrentIndex < CurrentProfile.ListEntryNames.Count; CurrentIndex++) 
					{
						if (CurrentProfile.ListEntryNames[CurrentIndex].Equals(CurrentProfile.CurrentValue))
						{
							break;
						}
					}
					valueColl[insert] = CurrentProfile.ListEntryvalues[CurrentIndex];
				}
				else if (CurrentProfile.Control == PropertyGridEx.ControlType.CPI_CFGTYPE_CHECKBOX)
				{
					if ((bool)CurrentProfile.CurrentValue){
						valueColl[insert] = "1";
					}else{
						valueColl[insert] = "0";
					}
				}
				else
				{
					valueColl[insert] = CurrentProfile.CurrentValue.ToString();
				}			
				LastChange = insert;
			}
		}

		/// <summary>
		/// Linear search using ordinal string equality; returns the first matching position or -1.
		/// </summary>
		public int IndexOf(string XmlTag)
		{
			for (int i = 0; i < XmlTagColl.Count; i++)
			{
				if (XmlTag == ((string)XmlTagColl[i]))
				{
					return (i);
				}
			}
			return -1;
		}

		public int Count()
		{
			return XmlTagColl.Count;
		}

		/// <summary>
		/// Builds the change request, hands it to the direct API and parses the reply; a reply that
		/// is not well-formed XML gives null.
		/// </summary>
		public System.Xml.XmlDocument UpdateChangesDirectAPI(System.IntPtr iHandle, System.Xml.XmlDocument ConfigValueXml, CarbonIntPresets.E_PRESET_TYPE eType, CarbonIntPresets.PRESET_DESCRIPTOR presetDescription)
		{
			System.Xml.XmlDocument PresetXmlDoc = UpdateChangesInt(ConfigValueXml, eType, presetDescription);
			string strResult;
			NexusDLL.DirectAPIPresetCommand(iHandle, PresetXmlDoc.InnerXml.ToString(), out strResult);
			XmlDocument xmlResultDoc = new XmlDocument();
			try{
				xmlResultDoc.LoadXml(strResult);
			}catch(System.Xml.XmlException ){
				return null;
			}
			return xmlResultDoc;
		}

		/// <summary>
		/// Sends the same request built by UpdateChangesInt to the server named in the constructor.
		/// </summary>
		public System.Xml.XmlDocument UpdateChanges(System.Xml.XmlDocument ConfigValueXml, CarbonIntPresets.E_PRESET_TYPE eType, CarbonIntPresets.PRESET_DESCRIPTOR presetDescription)
		{
			System.Xml.XmlDocument ConfigIssuevalueXml = UpdateChangesInt(ConfigValueXml, eType, presetDescription);
			System.Xml.XmlDocument xmlUpdatedProfile = 
				CarbonIntPresets.GetUpdateConfigValueXml(ConfigIssuevalueXml,
				strServer);
			return xmlUpdatedProfile;
		}


		/// <summary>
		/// Only the entry at LastChange goes into the request, so one call carries one change.
		/// </summary>
		public System.Xml.XmlDocument UpdateChangesInt(System.Xml.XmlDocument ConfigValueXml, CarbonIntPresets.E_PRESET_TYPE eType, CarbonIntPresets.PRESET_DESCRIPTOR presetDescription)
		{
			//get node with current value BIN and ModuleGUID
			System.Xml.XmlNode ValueNode = ConfigValueXml.SelectSingleNode(
				"/Reply/ProfileData/" +
				CarbonIntPresets.GetProfileModuleIDString(eType) + "/Module_0");
			// Without Module_0 under the profile's module element there is no ModuleGUID or data
			// to copy, so null is returned before any request is built.
			if (ValueNode == null){
				//this should never happen...
				return null;
			}
			string ModuleGUID = ValueNode.Attributes["ModuleGUID"].Value;
			System.Xml.XmlDocument ConfigIssueXml = new System.Xml.XmlDocument();
			ConfigIssueXml.LoadXml(
				@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no"" ?>" +
				@"<cnpsXML CarbonAPIVer=""1.2"" TaskType=""ProfileVerifyChange""><ProfileAttributes /></cnpsXML>");
			System.Xml.XmlNode ProfileAttributes = ConfigIssueXml.SelectSingleNode("/cnpsXML/ProfileAttributes");
			// Attributes are added through the DOM, so the preset name, category and description
			// are escaped by the XML writer.
			System.Xml.XmlAttribute NameAttribute = ConfigIssueXml.CreateAttribute("Name");
			NameAttribute.Value = presetDescription.str_name;
			ProfileAttributes.Attributes.Append(NameAttribute);
			NameAttribute = ConfigIssueXml.CreateAttribute("Category");
			NameAttribute.Value = presetDescription.str_category;
			ProfileAttributes.Attributes.Append(NameAttribute);
			NameAttribute = ConfigIssueXml.CreateAttribute("Description");
			NameAttribute.Value = presetDescription.str_description;
			ProfileAttributes.Attributes.Append(NameAttribute);
			NameAttribute = ConfigIssueXml.CreateAttribute("ProfileType");
			NameAttribute.Value = cs_wfapp.CarbonIntPresets.GetProfileTypeString(eType);
			ProfileAttributes.Attributes.Append(NameAttribute);
			System.Xml.XmlNode cnpsXML = ConfigIssueXml.SelectSingleNode("/cnpsXML");
					
			// Setting InnerXml reparses the whole string, so ModuleGUID must not contain
			// characters that break the markup.
			cnpsXML.InnerXml = cnpsXML.InnerXml + 
				"<" +
				cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(eType) +
				"><Module_0 ModuleGUID=\"" +
				ModuleGUID +
				"\" /> </" +
				cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(eType) +
				">";

			System.Xml.XmlNode ModuleNode = ConfigIssueXml.SelectSingleNode("/cnpsXML/" +
				cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(eType) + "/Module_0");
			// The first child of the current Module_0 becomes the module's body, and the change
			// node is appended after it.
			ModuleNode.InnerXml = ValueNode.FirstChild.OuterXml; 


			System.Xml.XmlNode ChangedNode = ConfigIssueXml.CreateNode(System.Xml.XmlNodeType.Element, "ModuleData_Changed", "");
			System.Xml.XmlAttribute ChangedAttr;
			// Non-string values get their type as a suffix: tag "Gain" with DBL becomes attribute
			// "Gain.DBL", while an STR tag is used bare.
			if ((PropertyChangesValues.ValueType) valueTypeColl[LastChange] != PropertyChangesValues.ValueType.STR)
			{
				ChangedAttr = ConfigIssueXml.CreateAttribute(
					(string)XmlTagColl[LastChange] + "." +((PropertyChangesValues.ValueType) valueTypeColl[LastChange]).ToString());
			}else{
				ChangedAttr = ConfigIssueXml.CreateAttribute((string)XmlTagColl[LastChange]);
			}
			ChangedAttr.Value = (string)valueColl[LastChange];
			ChangedNode.Attributes.Append(ChangedAttr);
			ModuleNode.AppendChild(ChangedNode);
			return ConfigIssueXml;
		}
	}
	//-------------------------------------------------------------------------
	public static class CSTools
	{
		/// <summary>
		/// Thresholds are 2^30, 2^20 and 2^10 bytes. 1536 gives 1536/1024 = "1.50 KB"; 1048576
		/// gives "1.00 MB"; 512 stays "512 Bytes".
		/// </summary>
		public static String FileSizeHumanReadable(long iLength){
			float fLength = iLength;
			if (iLength >= 1073741824){
				fLength = fLength/1024/1024/1024;
				return fLength.ToString("0.00")+" GB";
			}else if (iLength >= 1048576){
				fLength = fLength/1024/1024;
				return fLength.ToString("0.00")+" MB";
			}else if (iLength >= 1024){
				fLength = fLength/1024;
				return fLength.ToString("0.00")+" KB";
			}
			return iLength.ToString()+" Bytes";
		}
	}


	/// <summary> Holder for comboitems consisting of content and corresponding
	/// tag. </summary>
	public class ComboBoxItem_WithTag
	{
		string _Contents;
		object _Tag;

		public string Contents
		{
			get {return _Contents;}
			set {_Contents = value;}
		}

		public object Tag
		{
			get { return _Tag; }
			set {_Tag = value;}
		}

		public ComboBoxItem_WithTag(string contents, object strTag)
		{
			_Contents = contents;
			_Tag      = strTag;
		}
		/// <summary>
		/// A ComboBox shows an item by its ToString, so the text is Contents while Tag travels with
		/// it.
		/// </summary>
		public override string ToString() 
		{
			return _Contents;
		}
	}
	class CarbonCSTools
	{
		public CarbonCSTools()
		{
		}
	}
	public class CarbonConnector
	{
		public TcpClient    m_StaticClient;
		public NetworkStream m_StaticStream;
		public string		m_strAddr;

		/// <summary>
		/// A null address falls back to the loopback address 127.0.0.1.
		/// </summary>
		public CarbonConnector(string strAddr)
		{
			if(strAddr == null)
			{
				m_strAddr = "127.0.0.1";
			}
			else
			{
				m_strAddr = strAddr;
			}

			m_StaticClient = null;
			m_StaticStream = null;
		}

	/// <summary>
	/// Exceptions from closing the stream are swallowed, and both references are cleared; the
	/// client itself is not closed here.
	/// </summary>
	public void Reset()
		{
			if (m_StaticStream != null)
			{
				try{
					m_StaticStream.Close();
					m_StaticStream = null;
				}catch{}
			}
			m_StaticClient = null;
			m_StaticStream = null;
		}
		/// <summary>
		/// The finalizer runs Reset so the stream is closed when the object is collected.
		/// </summary>
		~CarbonConnector()
		{
			Reset();
		}
	}
}
