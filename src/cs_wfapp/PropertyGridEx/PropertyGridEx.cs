using System; 
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace PropertyGridEx
{
	using cs_wfapp;
    /// <summary>
    /// Modal editor for plug-in dialog settings. It builds a ProfileVerifyChange request around the
    /// module's current data, shows the plug-in dialog through the direct API and returns the
    /// dialog's result string as the new value.
    /// </summary>
    public class UICustomForm : UITypeEditor
    {
        /// <summary>
        /// Modal only when the grid supplies a context. Without one the grid offers no editor
        /// button.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
			{
				return UITypeEditorEditStyle.Modal  ;
			}
			return UITypeEditorEditStyle.None;
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, Object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(
					typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (svc != null){
				PropertyBag pb = (PropertyBag) context.Instance;
				// The profile entry is found by the property's name and category, so both must
				// match an entry in the bag.
				Profile p = ((PropertyBag)context.Instance).Properties[context.PropertyDescriptor.Name,context.PropertyDescriptor.Category];
				string resultstr;
				uint hWnd = pb.ParentHandle;
				System.IntPtr DirectAPIInstance = pb.DirectAPIInstance;
				cs_wfapp.CarbonIntPresets.PRESET_DESCRIPTOR currentPresetProfile = pb.PresetDescriptor;
				//get node with current value BIN and ModuleGUID
				System.Xml.XmlNode ValueNode = ((PropertyBag) context.Instance).XmlDoc.SelectSingleNode(
					"/Reply/ProfileData/" +
					cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(currentPresetProfile.pType) + "/Module_0");
				// With no Module_0 in the reply, null is returned instead of the current value.
				if (ValueNode == null){
					//this should never happen...
					return null;
				}
				// The request's Module_0 must carry the same ModuleGUID as the reply so the server
				// can match the module.
				string ModuleGUID = ValueNode.Attributes["ModuleGUID"].Value;
				System.Xml.XmlDocument DialogXml = new System.Xml.XmlDocument();
				// Name, category and description are escaped because they are spliced into
				// attribute text. A quote or ampersand in them would otherwise make LoadXml throw.
				DialogXml.LoadXml(
					@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no"" ?>" +
					@"<cnpsXML CarbonAPIVer=""1.2"" TaskType=""ProfileVerifyChange""><ProfileAttributes Name=""" +
					System.Security.SecurityElement.Escape(currentPresetProfile.str_name) +
					@""" Category=""" +
					System.Security.SecurityElement.Escape(currentPresetProfile.str_category) +
					@""" Description=""" +
					System.Security.SecurityElement.Escape(currentPresetProfile.str_description) +
					@""" ProfileType=""" +
					cs_wfapp.CarbonIntPresets.GetProfileTypeString(
						currentPresetProfile.pType) +
					@""" /><" +
					cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(
						currentPresetProfile.pType) +
					@"><Module_0 ModuleGUID=""" +
					ModuleGUID +
					@""" /> </" +
					cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(
						currentPresetProfile.pType) +
					@"></cnpsXML>");
				System.Xml.XmlNode ModuleNode = DialogXml.SelectSingleNode("/cnpsXML/" +
					cs_wfapp.CarbonIntPresets.GetProfileModuleIDString(currentPresetProfile.pType) + "/Module_0");
				// The reply's module data is copied in as XML text, because nodes from another
				// XmlDocument cannot be appended directly. The changed-value node then follows it
				// as a sibling.
				ModuleNode.InnerXml = ValueNode.FirstChild.OuterXml; 
				System.Xml.XmlNode ChangedNode = DialogXml.CreateNode(System.Xml.XmlNodeType.Element, "ModuleData_Changed", "");
				System.Xml.XmlAttribute ChangedAttr;
				// The attribute name is the entry's XML tag with ".BIN" appended, e.g. tag "Foo"
				// gives "Foo.BIN". HiddenValue must be a string.
				ChangedAttr = DialogXml.CreateAttribute(p.XMLTag + ".BIN");
				ChangedAttr.Value = (string)p.HiddenValue;
				ChangedNode.Attributes.Append(ChangedAttr);
				ModuleNode.AppendChild(ChangedNode);
				// The dialog is shown only on the direct API path. Otherwise execution falls
				// through and the current value is kept.
				if (pb.bUseDirectAPI){
					cs_wfapp.NexusDLL.DirectAPIShowPIDialog(DirectAPIInstance,
						DialogXml.InnerXml,
						out resultstr, 
						(System.IntPtr)hWnd);
					// The dialog's result string becomes the property value as returned.
					return resultstr;
				}
			}
            return value;
        }
    }

    /// <summary>
    /// This UITypeEditor is used for selecting an enum value from a drop down list
    /// </summary>
    public class UIEnumEditor : UITypeEditor
    {
        //used to display the drop down control 
        private IWindowsFormsEditorService _wfes;
        private ListBox ctrl;

        /// <summary>
        /// Indicates what kind of UI will pop up. In this case the DropDown style is used.
        /// </summary>
        /// <param name="context">The context parameter allows us to query various pieces of information about the property we are editing</param>
        /// <returns>System.Drawing.Design.UITypeEditorEditStyle.DropDown if it has an instance context, 
        /// System.Drawing.Design.UITypeEditorEditStyle.None otherwise.</returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        
        /// <summary>
        /// The EditValue method of the UITypeEditor.
        /// </summary>
        /// <param name="context">The context parameter allows us to query various pieces of information about the property we are editing</param>
        /// <param name="provider"> The provider parameter provides IWindowsFormsService access, so we can show the drop down list.</param>
        /// <param name="value">Current value of the variable</param>
         /// <returns>Object that indicates the value of the edited object</returns>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
                                            IServiceProvider provider,
                                                object value)
        {
            // Service and list are kept in fields so RefreshList can read and close them after
            // DropDownControl returns.
            _wfes = provider.GetService(typeof(IWindowsFormsEditorService))
                                                    as IWindowsFormsEditorService;
            ctrl = new ListBox();
            ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            ctrl.BorderStyle = BorderStyle.None;
            // The list holds the names of the value's own enum type, so value must be a non-null
            // enum.
            ctrl.Items.AddRange(System.Enum.GetNames(value.GetType()));

            // The item is selected by name so the current value is highlighted when the list
            // opens.
            ctrl.SelectedItem = value.ToString();
            // This blocks until the drop-down closes.
            _wfes.DropDownControl(ctrl);
            // The selected name is returned as a value of the enum; with nothing selected the
            // value is kept.
            string name = RefreshList();
            if (name != null)
                value = System.Enum.Parse(value.GetType(), name);
            return (value);
        }
        /// <summary>
        /// Reads the selected item of the drop down list and closes the drop down.
        /// </summary>
        /// <returns>the name of the selected item</returns>
        private string RefreshList()
        {
            string def = null;
            
            int i;
            for (i = 0; i < ctrl.Items.Count; i++)
            {
                string tst = (string)ctrl.Items[i];
            }
            def = (string)ctrl.SelectedItem;
            _wfes.CloseDropDown();
            return def;
        }
    }

    /// <summary>
    /// File picker that returns only the file's base name, without directory or extension.
    /// </summary>
    public class UIFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return UITypeEditorEditStyle.None;
        }   
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, Object value)
		{
			// Without a grid context the base editor is used, which returns the value unchanged.
			if (context == null || provider == null || context.Instance == null)
			{
				return base.EditValue(provider, value);
			}

			FileDialog fileDialog = new OpenFileDialog();
			fileDialog.CheckFileExists = true;
			fileDialog.CheckPathExists = true;
			fileDialog.Title = "Select Filename";
			// A non-string value gives null here, so the dialog opens with no preset name.
			fileDialog.FileName = value as string;
			fileDialog.Filter = "All Files (*.*)|*.*";
			// On cancel, or if the file no longer exists, the incoming value is returned
			// unchanged.
			if (fileDialog.ShowDialog() == DialogResult.OK && System.IO.File.Exists(fileDialog.FileName))
			{
				//remove extention and path
				string strFilename = fileDialog.FileName;
				// Everything after the first dot is dropped, e.g. "C:\media\clip.v2.mov" gives
				// "clip.v2.mov" and then "clip".
				string[] strarr0 = strFilename.Split(new char[]{'\\'});
				value = strarr0[strarr0.Length-1];//path, done

				string[] strarr1 = ((string)value).Split(new char[]{'.'});
				value = strarr1[0]; //extention done
			}
			return value;
		}		
	}
	

	/// <summary>
	/// Only the CML_P_BaseFileName entry is reduced to a bare name. Every other entry gets the full
	/// selected path.
	/// </summary>
	public class UISaveFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return UITypeEditorEditStyle.None;
        }   
        
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, Object value)
		{
			if (context == null || provider == null || context.Instance == null)
			{
				return base.EditValue(provider, value);
			}

			// A save dialog, so a file that does not exist yet can be named.
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.OverwritePrompt = false;
			fileDialog.CheckPathExists = true;
			fileDialog.Title = "Select Filename";
			fileDialog.FileName = value as string;
			fileDialog.Filter = "All Files (*.*)|*.*";
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				PropertyGridEx.Profile p = ((PropertyBag)context.Instance).Properties[context.PropertyDescriptor.Name,context.PropertyDescriptor.Category];
				if(System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(fileDialog.FileName)))
				{
					// The tag comparison is exact and case-sensitive.
					if(p.XMLTag.Equals("CML_P_BaseFileName"))
					{
						//remove extention and path
						string strFilename = fileDialog.FileName;
						string[] strarr0 = strFilename.Split(new char[]{'\\'});
						value = strarr0[strarr0.Length-1];//path, done

						string[] strarr1 = ((string)value).Split(new char[]{'.'});
						value = strarr1[0]; //extention done
					}
					else
					{
						//return path
						return fileDialog.FileName;
					}
				}
			}
			return value;
		}
	}

    /// <summary>
    /// Drop-down trackbar. Ranges with a maximum above 100 move in whole units. Smaller ranges are
    /// scaled by 100 to give steps of 0.01, e.g. 0..2.5 with value 1.37 becomes 0..250 at 137 and
    /// comes back as 1.37.
    /// </summary>
    public class UISliderEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return UITypeEditorEditStyle.None;
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, Object value)
        {
			//This service object is provided by the property grid and allows this custom control to close when the focus moves to another property
            IWindowsFormsEditorService svc = provider.GetService(
					typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (svc != null)
            {
                //Instantiate the slider bar control and set it up from the minimum and maximum values
                // of the profile entry; large ranges are handled as integers, small ones as doubles.
				SliderBarForm mycontrol = new SliderBarForm();
				
				PropertyGridEx.Profile p = ((PropertyBag)context.Instance).Properties[context.PropertyDescriptor.Name,context.PropertyDescriptor.Category];
				// MaximumValue, MinimumValue and value must be boxed doubles. Unboxing any other
				// type throws InvalidCastException.
				if ((double)p.MaximumValue > 100)
				{
					// The casts truncate toward zero, e.g. 250.7 becomes 250.
					mycontrol.trackBar1.Minimum = (int)(double)p.MinimumValue;
					mycontrol.trackBar1.Maximum = (int)(double)p.MaximumValue;
					// TrackBar throws ArgumentOutOfRangeException if the value lies outside
					// Minimum..Maximum.
					mycontrol.trackBar1.Value = (int)(double)value;
					//hack: use Tag to encode if its int or dbl
					mycontrol.trackBar1.Tag = true;
					mycontrol.trackBar1.TickStyle = TickStyle.None;
					mycontrol.label1.Text = mycontrol.trackBar1.Value.ToString();
				}
				else
				{
					mycontrol.trackBar1.Minimum = (int)Math.Round((double)p.MinimumValue*100);
					mycontrol.trackBar1.Maximum = (int)Math.Round((double)p.MaximumValue*100);
					// The scaled product is rounded, so 0.57 stays 57 and comes back as 0.57.
					mycontrol.trackBar1.Value = (int)Math.Round((double)value*100);
					//hack: use Tag to encode if its int or dbl
					mycontrol.trackBar1.Tag = false;
					mycontrol.trackBar1.TickStyle = TickStyle.None;
					mycontrol.label1.Text = (mycontrol.trackBar1.Value/100.0).ToString();
					
				}

                //send the editorservice copy to the slider bar control so it may determine when to close itself
                mycontrol._wfes = svc;
                //Create the UIEditor TypeEditor object in the slider bar, passing my trackbar object to be displayed
                //in the propertygrid dropdown.
                svc.DropDownControl(mycontrol);

				// Tag records which scaling was used. Both branches return a double.
				if ((bool)mycontrol.trackBar1.Tag)
				{ 
					//its a int
					value = (double)mycontrol.trackBar1.Value;
				}
				else
				{
					//its a double
					value = (double)mycontrol.trackBar1.Value/100.0;
				}
            }
            // Without the editor service the value is returned unchanged.
            return value;
        }
    }
    /// <summary>
    /// Modal editor for pixel aspect ratios stored as "XxY" strings.
    /// </summary>
    public class UIAspectRatioEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
			{
				return UITypeEditorEditStyle.Modal  ;
			}
			return UITypeEditorEditStyle.None;
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, Object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(
					typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (svc != null){
				// The value must contain an 'x' with an integer on each side, e.g. "16x9" gives 16
				// and 9.
				string[] testparse = value.ToString().Split(new char[]{'x'});
				System.ComponentModel.Int32Converter intconv = new System.ComponentModel.Int32Converter();
				AspectRatioForm mycontrol = new AspectRatioForm((int) intconv.ConvertFromString(testparse[0]), (int) intconv.ConvertFromString(testparse[1]));

				PropertyGridEx.Profile p = ((PropertyBag)context.Instance).Properties[context.PropertyDescriptor.Name,context.PropertyDescriptor.Category];
				
                mycontrol._wfes = svc;
                //Show the aspect ratio form as a modal dialog
                svc.ShowDialog(mycontrol);

				// The result is rebuilt from Ratio. If the form is closed other than by its
				// button, Ratio still holds the initial numbers.
				value = mycontrol.Ratio.X.ToString() + "x" + mycontrol.Ratio.Y.ToString();
				mycontrol.Dispose();
		   }
            return value;
        }

	}

	
    /// <summary>
    /// Exclusive standard values make the grid show a list that accepts only the entry's names.
    /// </summary>
    public class ListEntryTypeConverter : System.ComponentModel.StringConverter
    {
        public override bool GetStandardValuesSupported(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            PropertyBag pb = (PropertyBag) context.Instance;
            Profile p = ((PropertyBag)context.Instance).Properties[context.PropertyDescriptor.Name
				,context.PropertyDescriptor.Category];
			//just to make sure these are the ones displayed in the property window
			int listIndex = pb.Properties.IndexOf(p);
			// For an entry not in the bag no list is returned.
			if (listIndex != -1){
				return new StandardValuesCollection(pb.Properties[listIndex].ListEntryNames);
			}
			return null;
        }
    }

    /// <summary>
    /// A string that is not a valid int shows a message and yields 0 instead of throwing.
    /// Non-string input goes to the base converter.
    /// </summary>
    public class MyIntConverter : System.ComponentModel.Int32Converter
    {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value)
        {
            if( value is string ) 
            {
                try
                {
                    return int.Parse(value.ToString());
                } 
                catch( Exception e )
                {
                    MessageBox.Show("Invalid Number");
                    return 0;
                }
            }
            return base.ConvertFrom(context,culture,value);
        }
    }
    public class MyDoubleConverter : System.ComponentModel.DoubleConverter
    {
		public object ConvertFromStringDoublePrecision(string text, int precision )
		{
			return ConvertFromString(text);
		}
	}

	public class AspectRatioForm : System.Windows.Forms.Form
	{
        public IWindowsFormsEditorService _wfes;
		private System.Windows.Forms.TextBox X_Val;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox Y_Val;
		private System.Windows.Forms.Button CloseButton;
		public AspectRatio Ratio;
		public struct AspectRatio
		{
			public int X;
			public int Y;
		};

		/// <summary>
		/// TopMost keeps the dialog above the property grid that opened it.
		/// </summary>
		public AspectRatioForm(int X_in, int Y_in)
		{
			InitializeComponent();
			this.Ratio.X = X_in;
			this.Ratio.Y = Y_in;
			X_Val.Text = Ratio.X.ToString();
			Y_Val.Text = Ratio.Y.ToString();

			this.TopLevel = true;
			this.TopMost = true;
		}

		private void InitializeComponent() 
		{
			this.X_Val = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Y_Val = new System.Windows.Forms.TextBox();
			this.CloseButton = new System.Windows.Forms.Button();

			this.SuspendLayout();

			// PAR X textbox
			this.X_Val.Location = new System.Drawing.Point(116, 12);
			this.X_Val.Name = "X_Val";
			this.X_Val.Size = new System.Drawing.Size(100, 20);
			this.X_Val.TabIndex = 1;

			// label 1 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Pixel Aspect Ratio X";
			// label 2 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Pixel Aspect Ratio Y";
			
			// PAR Y textbox
			this.Y_Val.Location = new System.Drawing.Point(116, 49);
			this.Y_Val.Name = "Y_Val";
			this.Y_Val.Size = new System.Drawing.Size(100, 20);
			this.Y_Val.TabIndex = 3;

			// Close Button
			this.CloseButton.Location = new System.Drawing.Point(121, 75);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(75, 23);
			this.CloseButton.TabIndex = 4;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);

			// Set Up Form
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(222, 107);
			this.Controls.Add(this.Y_Val);
			this.Controls.Add(label2);
			this.Controls.Add(this.X_Val);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CloseButton);
			
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AspectRatioForm";
			this.Text = "Pixel Aspect Ratio";

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Convert.ToInt32 throws FormatException on non-numeric text, and then the form stays
		/// open.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
        {
			//Convert into integers
			Ratio.X = Convert.ToInt32(X_Val.Text);
			Ratio.Y = Convert.ToInt32(Y_Val.Text);
			this.Close();
        }

	};

	public class Base64Decoder
	{
		private char[] InBase64;
		public Base64Decoder(string strIn)
		{
			InBase64 = new char[strIn.Length];
			for (int i = 0; i < strIn.Length; i++)
			{
				InBase64[i] = strIn[i];
			}
		}

		/// <summary>
		/// Accepts the 64 Base64 alphabet characters plus the '=' padding character.
		/// </summary>
		public static bool IsBase64Char(char input)
		{
			if (input >= 'A' && input <= 'Z' ||
				input >= 'a' && input <= 'z' ||
				input >= '0' && input <= '9' ||
				input == '+' || input == '/' ||
				input == '=')
				return true;

			return false;
		}
	}
}
