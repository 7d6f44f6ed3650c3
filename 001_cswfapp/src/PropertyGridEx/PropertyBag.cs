using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

namespace PropertyGridEx
{
	// SHELL: to be written (issue 8)
	public enum ControlType { CPI_CFGTYPE_INVALID, CPI_CFGTYPE_TITLE, CPI_CFGTYPE_CHECKBOX, CPI_CFGTYPE_EDITINT, CPI_CFGTYPE_EDITFLOAT, CPI_CFGTYPE_SLIDER, CPI_CFGTYPE_DROPDOWNLIST, CPI_CFGTYPE_PIDIALOG }
	public class Profile
	{
		public Profile(XmlNode n, int i) { }
		public string XMLTag; public ControlType Control; public object CurrentValue; public object HiddenValue;
		public object MaximumValue; public object MinimumValue; public string Category; public bool isHidden; public Type ListEntry;
		public ArrayList ListEntryNames; public ArrayList ListEntryvalues;
	}
	public class ProfileCollection : CollectionBase
	{
		public Profile this[string name] { get { return null; } }
		public Profile this[string name, string category] { get { return null; } }
		public Profile this[int i] { get { return (Profile)List[i]; } }
		public void Add(Profile p) { List.Add(p); }
		public int IndexOf(Profile p) { return List.IndexOf(p); }
	}
	public class ProfileEventArgs : EventArgs { public Profile Property; public object Value { get; set; } }
	public delegate void ProfileEventHandler(object sender, ProfileEventArgs e);
	public class PropertyBag
	{
		public PropertyBag(XmlDocument d) { }
		public event ProfileEventHandler GetValue; public event ProfileEventHandler SetValue;
		public ProfileCollection Properties = new ProfileCollection();
		public uint ParentHandle; public IntPtr DirectAPIInstance; public cs_wfapp.CarbonIntPresets.PRESET_DESCRIPTOR PresetDescriptor;
		public XmlDocument XmlDoc; public bool bUseDirectAPI;
	}
	public class CarbonCFGPropertyGrid : PropertyGrid
	{
		public CarbonCFGPropertyGrid(object o) { }
		public cs_wfapp.PropertyChangesValues ChangesList;
	}
	public class SliderBarForm : UserControl
	{
		public TrackBar trackBar1; public Label label1; public System.Windows.Forms.Design.IWindowsFormsEditorService _wfes;
	}
}
