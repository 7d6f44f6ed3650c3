/*
 * Lets a PropertyGrid show and edit a list of Profile settings without a fixed class. PropertyBag
 * answers the grid's type-descriptor queries with one ProfileDescriptor per visible profile, and
 * gives each one a converter or editor that matches its control type. Reads and writes do not
 * touch the profiles themselves. Each grid read raises the bag's GetValue event, whose handler
 * must fill ProfileEventArgs.Value, and each non-null write raises SetValue. Profiles are found in
 * the ProfileCollection by XML tag, or by tag and category.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

namespace PropertyGridEx
{
	/// <summary>
	/// Passed to both events: for GetValue, Value starts null and the handler fills it; for
	/// SetValue, Value holds the new value from the grid.
	/// </summary>
	public class ProfileEventArgs : EventArgs
	{
		public Profile Property;
		private object m_value;

		public ProfileEventArgs(Profile property, object value)
		{
			Property = property;
			m_value = value;
		}

		public object Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}

	public delegate void ProfileEventHandler(object sender, ProfileEventArgs e);

	/// <summary>
	/// The profiles of a bag. A profile is found by its XML tag, or by tag and grid category
	/// (a profile without category is in the grid's default one).
	/// </summary>
	public class ProfileCollection : CollectionBase
	{
		public Profile this[int index]
		{
			get { return (Profile)List[index]; }
		}

		/// <summary>
		/// Returns the first profile with this tag, or null; when a tag occurs in several
		/// categories, use the two-key indexer.
		/// </summary>
		public Profile this[string name]
		{
			get
			{
				foreach (Profile p in List)
				{
					if (p.XMLTag == name)
						return p;
				}
				return null;
			}
		}

		/// <summary>
		/// Compares with the grid category, so a profile without a Category matches the grid's
		/// default category name, not null.
		/// </summary>
		public Profile this[string name, string category]
		{
			get
			{
				foreach (Profile p in List)
				{
					if (p.XMLTag == name && GridCategory(p) == category)
						return p;
				}
				return null;
			}
		}

		public void Add(Profile p)
		{
			List.Add(p);
		}

		public int IndexOf(Profile p)
		{
			return List.IndexOf(p);
		}

		/// <summary>
		/// The same mapping feeds ProfileDescriptor.Category, so a lookup by a row's shown category
		/// finds its profile.
		/// </summary>
		internal static string GridCategory(Profile p)
		{
			return p.Category ?? CategoryAttribute.Default.Category;
		}
	}

	/// <summary>
	/// The object a CarbonCFGPropertyGrid shows: one grid property per visible profile, named by
	/// its XML tag and shown with its display name. Values are read and written only through the
	/// GetValue and SetValue events; the editor and converter of each property follow its
	/// control type.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		private ProfileCollection m_properties = new ProfileCollection();
		public uint ParentHandle;
		public IntPtr DirectAPIInstance;
		public cs_wfapp.CarbonIntPresets.PRESET_DESCRIPTOR PresetDescriptor;
		public XmlDocument XmlDoc;
		public bool bUseDirectAPI;

		public event ProfileEventHandler GetValue;
		public event ProfileEventHandler SetValue;

		public PropertyBag(XmlDocument xmlDoc)
		{
			XmlDoc = xmlDoc;
		}

		public ProfileCollection Properties
		{
			get { return m_properties; }
		}

		/// <summary>
		/// With no subscriber, nothing runs and GetValue leaves e.Value null, so the grid shows an
		/// empty value.
		/// </summary>
		protected virtual void OnGetValue(ProfileEventArgs e)
		{
			if (GetValue != null)
				GetValue(this, e);
		}

		protected virtual void OnSetValue(ProfileEventArgs e)
		{
			if (SetValue != null)
				SetValue(this, e);
		}

		/// <summary>
		/// Builds a new descriptor set on each call, in the order the profiles were added.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();
			foreach (Profile p in m_properties)
			{
				// Titles and hidden profiles get no grid row.
				if (p.isHidden || p.Control == ControlType.CPI_CFGTYPE_TITLE)
					continue;
				ArrayList attrs = new ArrayList();
				if (p.Description != null)
					attrs.Add(new DescriptionAttribute(p.Description));
				// Checkbox and invalid settings get no extra attribute and fall back to the grid's
				// defaults for the PropertyType below (bool or string).
				switch (p.Control)
				{
					case ControlType.CPI_CFGTYPE_EDITINT:
						attrs.Add(new TypeConverterAttribute(typeof(MyIntConverter)));
						break;
					case ControlType.CPI_CFGTYPE_EDITFLOAT:
						attrs.Add(new TypeConverterAttribute(typeof(MyDoubleConverter)));
						break;
					case ControlType.CPI_CFGTYPE_SLIDER:
						attrs.Add(new TypeConverterAttribute(typeof(MyDoubleConverter)));
						attrs.Add(new EditorAttribute(typeof(UISliderEditor), typeof(UITypeEditor)));
						break;
					case ControlType.CPI_CFGTYPE_DROPDOWNLIST:
						attrs.Add(new TypeConverterAttribute(typeof(ListEntryTypeConverter)));
						break;
					case ControlType.CPI_CFGTYPE_PIDIALOG:
						attrs.Add(new EditorAttribute(typeof(UICustomForm), typeof(UITypeEditor)));
						break;
				}
				// The descriptor gets the bag, so its reads and writes go through the bag's
				// events.
				props.Add(new ProfileDescriptor(this, p, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor)));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Same result as with an empty attribute filter.
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
		/// <summary>
		/// No row is preselected as the default property.
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
		/// <summary>
		/// Every descriptor's component is the bag itself.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

		/// <summary>
		/// A profile as a grid property. Settings of an unknown control type are shown read-only.
		/// An editor that yields no value (null) leaves the setting unchanged.
		/// </summary>
		private class ProfileDescriptor : PropertyDescriptor
		{
			private PropertyBag m_bag;
			private Profile m_profile;

			/// <summary>
			/// The XML tag becomes the descriptor's Name, and DisplayName shows Profile.Name, which
			/// falls back to the tag when the definition has no Name.
			/// </summary>
			public ProfileDescriptor(PropertyBag bag, Profile profile, Attribute[] attrs)
				: base(profile.XMLTag, attrs)
			{
				m_bag = bag;
				m_profile = profile;
			}

			public override string DisplayName
			{
				get { return m_profile.Name; }
			}

			public override string Category
			{
				get { return ProfileCollection.GridCategory(m_profile); }
			}

			public override Type ComponentType
			{
				get { return typeof(PropertyBag); }
			}

			public override bool IsReadOnly
			{
				// Only CPI_CFGTYPE_INVALID settings are read-only; every other type can be edited.
				get { return m_profile.Control == ControlType.CPI_CFGTYPE_INVALID; }
			}

			public override Type PropertyType
			{
				get
				{
					// Drop-down lists, dialog settings and unknown types are typed as string.
					switch (m_profile.Control)
					{
						case ControlType.CPI_CFGTYPE_CHECKBOX:
							return typeof(bool);
						case ControlType.CPI_CFGTYPE_EDITINT:
							return typeof(int);
						case ControlType.CPI_CFGTYPE_EDITFLOAT:
						case ControlType.CPI_CFGTYPE_SLIDER:
							return typeof(double);
					}
					return typeof(string);
				}
			}

			/// <summary>
			/// No reset, and ShouldSerializeValue is false, so the grid never draws a value in bold
			/// as changed.
			/// </summary>
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) { return false; }

			/// <summary>
			/// Asks the bag's subscribers every time the grid reads the value; nothing is cached
			/// here.
			/// </summary>
			public override object GetValue(object component)
			{
				ProfileEventArgs e = new ProfileEventArgs(m_profile, null);
				m_bag.OnGetValue(e);
				return e.Value;
			}

			public override void SetValue(object component, object value)
			{
				if (value == null)
					return;
				// SetValue subscribers run before OnValueChanged notifies the descriptor's
				// value-changed listeners.
				m_bag.OnSetValue(new ProfileEventArgs(m_profile, value));
				OnValueChanged(component, EventArgs.Empty);
			}
		}
	}
}
