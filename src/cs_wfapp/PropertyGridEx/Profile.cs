using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;

namespace PropertyGridEx
{
	/// <summary>
	/// The control a setting definition asks for. Its Control attribute names the member
	/// without the CPI_CFGTYPE_ prefix; any other text gives CPI_CFGTYPE_INVALID.
	/// </summary>
	public enum ControlType
	{
		CPI_CFGTYPE_INVALID,
		CPI_CFGTYPE_TITLE,
		CPI_CFGTYPE_CHECKBOX,
		CPI_CFGTYPE_EDITINT,
		CPI_CFGTYPE_EDITFLOAT,
		CPI_CFGTYPE_SLIDER,
		CPI_CFGTYPE_DROPDOWNLIST,
		CPI_CFGTYPE_PIDIALOG
	}

	/// <summary>
	/// One setting read from a definition node of QueryConfigInfo's ModuleData. Numbers are
	/// read with the invariant culture; CurrentValue, MinimumValue and MaximumValue are boxed
	/// int for EDITINT, double for EDITFLOAT and SLIDER. A list keeps its entry names and
	/// values in parallel and its current value as the entry name.
	/// </summary>
	public class Profile
	{
		public string Name;
		public string Description;
		public string XMLTag;
		public ControlType Control;
		public object CurrentValue;
		public object HiddenValue;
		public object MinimumValue;
		public object MaximumValue;
		public string Category;
		public bool isHidden;
		public Type ListEntry;
		public ArrayList ListEntryNames = new ArrayList();
		public ArrayList ListEntryvalues = new ArrayList();

		static ModuleBuilder s_ListEntryModule;
		static int s_ListEntryCount;

		public Profile(XmlNode node, int index)
		{
			XMLTag = Attr(node, "XMLTag");
			Name = Attr(node, "Name");
			if (Name == null)
				Name = XMLTag;
			Description = Attr(node, "Description");
			HiddenValue = Attr(node, "HiddenValue");
			isHidden = Attr(node, "Hidden") == "1";

			Control = ControlType.CPI_CFGTYPE_INVALID;
			string control = Attr(node, "Control");
			if (control != null && Enum.IsDefined(typeof(ControlType), "CPI_CFGTYPE_" + control))
				Control = (ControlType)Enum.Parse(typeof(ControlType), "CPI_CFGTYPE_" + control);

			string current = Attr(node, "Current");
			switch (Control)
			{
				case ControlType.CPI_CFGTYPE_TITLE:
					// A title carries the category of the settings that follow it.
					Category = Name;
					break;
				case ControlType.CPI_CFGTYPE_CHECKBOX:
					CurrentValue = current == "1";
					break;
				case ControlType.CPI_CFGTYPE_EDITINT:
					MinimumValue = ToInt(Attr(node, "Min"), int.MinValue);
					MaximumValue = ToInt(Attr(node, "Max"), int.MaxValue);
					CurrentValue = ToInt(current, 0);
					break;
				case ControlType.CPI_CFGTYPE_EDITFLOAT:
				case ControlType.CPI_CFGTYPE_SLIDER:
					MinimumValue = ToDouble(Attr(node, "Min"), Control == ControlType.CPI_CFGTYPE_SLIDER ? 0 : double.MinValue);
					MaximumValue = ToDouble(Attr(node, "Max"), Control == ControlType.CPI_CFGTYPE_SLIDER ? 100 : double.MaxValue);
					CurrentValue = ToDouble(current, 0);
					break;
				case ControlType.CPI_CFGTYPE_DROPDOWNLIST:
					foreach (XmlNode entry in node.SelectNodes("Entry"))
					{
						ListEntryNames.Add(Attr(entry, "Name"));
						ListEntryvalues.Add(Attr(entry, "Value"));
					}
					ListEntry = BuildListEntry();
					int at = ListEntryvalues.IndexOf(current);
					CurrentValue = at >= 0 ? ListEntryNames[at] : current;
					break;
				default:
					CurrentValue = current;
					break;
			}
		}

		static string Attr(XmlNode node, string name)
		{
			XmlAttribute a = node.Attributes == null ? null : node.Attributes[name];
			return a == null ? null : a.Value;
		}

		static int ToInt(string text, int def)
		{
			int v;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		static double ToDouble(string text, double def)
		{
			double v;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		/// <summary>
		/// An enum with one member per entry (name = entry name, value = entry value), so that
		/// EnumConverter turns a stored value into its entry name.
		/// </summary>
		Type BuildListEntry()
		{
			lock (typeof(Profile))
			{
				if (s_ListEntryModule == null)
				{
					AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(
						new AssemblyName("PropertyGridExListEntries"), AssemblyBuilderAccess.Run);
					s_ListEntryModule = ab.DefineDynamicModule("PropertyGridExListEntries");
				}
				EnumBuilder eb = s_ListEntryModule.DefineEnum("ListEntry" + (s_ListEntryCount++), TypeAttributes.Public, typeof(int));
				for (int i = 0; i < ListEntryNames.Count; i++)
				{
					eb.DefineLiteral((string)ListEntryNames[i], ToInt((string)ListEntryvalues[i], i));
				}
				return eb.CreateType();
			}
		}
	}
}
