using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using cs_wfapp;
using PropertyGridEx;
using Xunit;
using static cs_wfapp.CarbonIntPresets;

namespace Admin.Tests
{
    /// <summary>
    /// The preset editor, the preset settings, the kernel settings and the application settings,
    /// driven through the program's dialogs and CarbonIntPresets against the server stand-in's
    /// presets (stubs/TranscodeServer/presets.xml).
    /// </summary>
    public class PresetTests
    {
        const string Server = "127.0.0.1";

        public PresetTests()
        {
            // Fails early if the shared server cannot be created, and makes sure it exists before
            // any call to 127.0.0.1.
            Assert.NotNull(AdminServer.Shared);
        }

        // What the main form does for the preset editor (UpdatePresetRefresh).
        class MainFormLists : IUpdatePresetListInMainForm
        {
            /// <summary>
            /// Reloads the list from the server on each call, so the editor sees copies and deletes
            /// made in the meantime.
            /// </summary>
            public PRESET_DESCRIPTOR[] UpdatePresetRefresh(E_PRESET_TYPE eType)
            {
                return new CarbonIntPresets().GeListOfPresets(Server, eType);
            }
        }

        // A grid context: the bag and the property the grid is editing.
        class GridContext : ITypeDescriptorContext
        {
            /// <summary>
            /// Only Instance and PropertyDescriptor carry values. The other members return null or
            /// accept changes, which is enough for the VideoCodec converter to list its values
            /// below.
            /// </summary>
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        /// <summary>
        /// Searches child controls recursively. Single throws when the name is missing or used
        /// twice, so a renamed control fails the test here.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static PRESET_DESCRIPTOR Preset(E_PRESET_TYPE type, string name)
        {
            // Single requires the name to be unique within the list for that type.
            return new CarbonIntPresets().GeListOfPresets(Server, type).Single(p => p.str_name == name);
        }

        /// <summary>
        /// Opens the settings dialog with the preset's field list and current values, both fetched
        /// from the server, plus every preset of the same type.
        /// </summary>
        static Form_ProfileConfigList OpenSettings(PRESET_DESCRIPTOR preset)
        {
            // Form_TabTarget.ShowConfigListDialog
            return new Form_ProfileConfigList(GetConfigListXml(preset.str_guid, Server), GetConfigValueXml(preset.str_guid, Server),
                preset, preset.pType, Server, true, new CarbonIntPresets().GeListOfPresets(Server, preset.pType));
        }

        static XmlNode Values(PRESET_DESCRIPTOR preset)
        {
            // Returns the ModuleData element of the preset's first module, whose attributes carry
            // saved values such as Width.DWD. The path segment comes from GetProfileModuleIDString
            // for the type.
            return GetConfigValueXml(preset.str_guid, Server).SelectSingleNode("/Reply/ProfileData/" + GetProfileModuleIDString(preset.pType) + "/Module_0/ModuleData");
        }

        // Runs action on the UI thread once a dialog of type T is shown (server calls pump
        // messages before that).
        static void WhenShown<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            // Only visible forms count, so a dialog that is constructed but not yet shown is
            // skipped. The timer is stopped and disposed before action runs, so action runs once
            // even if it opens another dialog.
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        // Answers the next message box with the given button.
        static void AnswerMessageBox(string button)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Looks at buttons placed directly on any open form, with & removed. The first
                // match is clicked, so this assumes only one box is open.
                Button b = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Button>())
                    .FirstOrDefault(c => c.Text.Replace("&", "") == button);
                if (b == null)
                    return;
                timer.Stop();
                timer.Dispose();
                b.PerformClick();
            };
            timer.Start();
        }

        static string EngineGuid()
        {
            string reply;
            Assert.True(CarbonDLLIntClass.CallCarbonAPI(Server, "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileList\"><ProfileAttributes ProfileType=\"Setting\" /></cnpsXML>", out reply));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            // Returns the GUID of the Setting profile named Engine Settings. GetAttribute throws
            // on a null element if there is none.
            return ((XmlElement)doc.SelectSingleNode("/Reply/ProfileList/*[@Name='Engine Settings']")).GetAttribute("GUID");
        }

        // A server at 127.0.0.2 on the stand-in's port: it passes each request on to the stand-in
        // and answers with the reply laid out with line breaks and indents.
        static TcpListener IndentingServer()
        {
            // The caller must stop the returned listener. XDocument.ToString re-emits the reply
            // with indentation, so the list parser is checked against whitespace between elements.
            return AdminServer.AnswerOn("127.0.0.2", request =>
            {
                string reply;
                CarbonDLLIntClass.CallCarbonAPIEx(Server, request, out reply, false);
                return XDocument.Parse(reply).ToString();
            });
        }

        [Fact]
        public void PresetsAreListedPerTypeAndTheEditorShowsTheirCategories()
        {
            // Covers every value of E_PRESET_TYPE.
            foreach (E_PRESET_TYPE type in Enum.GetValues(typeof(E_PRESET_TYPE)))
            {
                // presetSettingsToolStripMenuItem_Click: the wait dialog, then the editor.
                PRESET_DESCRIPTOR[] presets = null;
                // presets is passed by ref, but the loaded list is read from wait.m_preset
                // afterwards.
                Form_PresetWaitDlg wait = new Form_PresetWaitDlg(Server, ref presets, type, false);
                wait.ShowDialog();
                Assert.True(wait.isPresetListReady());
                Assert.NotEmpty(wait.m_preset);
                Assert.All(wait.m_preset, p => Assert.Equal(type, p.pType));

                using (Form_PresetSelector editor = new Form_PresetSelector(wait.m_preset, type, Server, true, new MainFormLists()))
                {
                    TreeView tree = Find<TreeView>(editor, "ProfileCategoryTreeView");
                    foreach (PRESET_DESCRIPTOR p in wait.m_preset)
                    {
                        TreeNodeCollection nodes = tree.Nodes;
                        TreeNode node = null;
                        // Categories are backslash-separated paths such as System\Web. Each level
                        // must be a tree node keyed by its name under the previous level. The
                        // leaf's Tag holds the list items for that category.
                        foreach (string level in p.str_category.Split('\\'))
                        {
                            node = nodes[level];
                            Assert.NotNull(node);
                            nodes = node.Nodes;
                        }
                        Assert.Contains(p.str_name, ((ListBox.ObjectCollection)node.Tag).Cast<object>().Select(o => o.ToString()));
                    }
                }
            }
            // At least one video filter must lie in the System category.
            Assert.Contains(new CarbonIntPresets().GeListOfPresets(Server, E_PRESET_TYPE.PT_VIDEOFILTER), p => p.str_category == "System");

            // An indented reply gives the same lists.
            TcpListener indenting = IndentingServer();
            try
            {
                foreach (E_PRESET_TYPE type in Enum.GetValues(typeof(E_PRESET_TYPE)))
                    Assert.Equal(new CarbonIntPresets().GeListOfPresets(Server, type), new CarbonIntPresets().GeListOfPresets("127.0.0.2", type));
            }
            finally
            {
                indenting.Stop();
            }
        }

        [Fact]
        public void ACopyAppearsInItsCategoryAndADeleteRemovesIt()
        {
            PRESET_DESCRIPTOR[] presets = new CarbonIntPresets().GeListOfPresets(Server, E_PRESET_TYPE.PT_AUDIOFILTER);
            using (Form_PresetSelector editor = new Form_PresetSelector(presets, E_PRESET_TYPE.PT_AUDIOFILTER, Server, true, new MainFormLists()))
            {
                // Shown modeless, so the test can select items and click buttons directly.
                editor.Show();
                TreeView tree = Find<TreeView>(editor, "ProfileCategoryTreeView");
                ListBox list = Find<ListBox>(editor, "ProfileListBox");
                tree.SelectedNode = tree.Nodes["Correction"];
                list.SelectedItem = list.Items.Cast<ComboBoxItem_WithTag>().Single(i => i.Contents == "Mono Downmix");

                // button3 makes the copy. The assertions below expect a new preset named Copy of
                // Mono Downmix in the same category, selected in the list, with module values
                // equal to the original's.
                Find<Button>(editor, "button3").PerformClick();

                PRESET_DESCRIPTOR copy = new CarbonIntPresets().GeListOfPresets(Server, E_PRESET_TYPE.PT_AUDIOFILTER).Single(p => p.str_name == "Copy of Mono Downmix");
                Assert.Equal("Correction", copy.str_category);
                Assert.Equal("Copy of Mono Downmix", list.SelectedItem.ToString());
                Assert.Equal(Values(Preset(E_PRESET_TYPE.PT_AUDIOFILTER, "Mono Downmix")).OuterXml, Values(copy).OuterXml);

                // Queued before the click, because the delete asks for confirmation in a modal
                // box.
                AnswerMessageBox("Yes");
                // button2 deletes the selected copy, and the list falls back to showing the
                // original.
                Find<Button>(editor, "button2").PerformClick();

                Assert.DoesNotContain(new CarbonIntPresets().GeListOfPresets(Server, E_PRESET_TYPE.PT_AUDIOFILTER), p => p.str_guid == copy.str_guid);
                Assert.DoesNotContain("Copy of Mono Downmix", list.Items.Cast<object>().Select(o => o.ToString()));
                Assert.Contains("Mono Downmix", list.Items.Cast<object>().Select(o => o.ToString()));
            }
        }

        [Fact]
        public void AnEditedSettingIsSavedAndReadBack()
        {
            PRESET_DESCRIPTOR preset = Preset(E_PRESET_TYPE.PT_VIDEOFILTER, "Brighten");
            // Picks a width different from the stored one (800 if it is 720, otherwise 720), so
            // the save visibly changes something whatever an earlier run left.
            int width = int.Parse(Values(preset).Attributes["Width.DWD"].Value) == 720 ? 800 : 720;
            using (Form_ProfileConfigList settings = OpenSettings(preset))
            {
                Assert.True(settings.HasSettingValues);
                settings.Show();
                // Edits go through the bag's PropertyDescriptors, as the property grid would apply
                // them.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(settings.myBag)["Width"];
                Assert.Equal("Width", prop.DisplayName);
                prop.SetValue(settings.myBag, prop.Converter.ConvertFromString(width.ToString()));
                TypeDescriptor.GetProperties(settings.myBag)["Deinterlace"].SetValue(settings.myBag, true);

                Find<Button>(settings, "SaveButton").PerformClick();
                Assert.Equal(DialogResult.OK, settings.DialogResult);
                // Saving an existing preset updates it in place instead of creating a new one.
                Assert.False(settings.NewPresetCreated);
            }
            XmlNode values = Values(preset);
            Assert.Equal(width.ToString(), values.Attributes["Width.DWD"].Value);
            // The boolean Deinterlace is stored as the DWD value 1.
            Assert.Equal("1", values.Attributes["Deinterlace.DWD"].Value);
            Assert.Equal("Brighten", Preset(E_PRESET_TYPE.PT_VIDEOFILTER, "Brighten").str_name);
        }

        [Fact]
        public void AListValueAndANumberOutsideItsRangeAreTakenAsTheConvertersSay()
        {
            PRESET_DESCRIPTOR preset = Preset(E_PRESET_TYPE.PT_TARGET, "H.264 720p");
            using (Form_ProfileConfigList settings = OpenSettings(preset))
            {
                settings.Show();
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(settings.myBag);

                PropertyDescriptor codec = props["VideoCodec"];
                GridContext context = new GridContext { Instance = settings.myBag, PropertyDescriptor = codec };
                // Exclusive means only the listed values are accepted.
                Assert.True(codec.Converter.GetStandardValuesExclusive(context));
                Assert.Equal(new[] { "H264", "MPEG2", "Intermediate" }, codec.Converter.GetStandardValues(context).Cast<string>());
                Assert.Equal("H264", codec.GetValue(settings.myBag));
                // The shown name Intermediate is converted to its stored code. The Save As below
                // writes it as VideoCodec.DWD 2.
                codec.SetValue(settings.myBag, codec.Converter.ConvertFromString(context, null, "Intermediate"));

                PropertyDescriptor bitRate = props["VideoBitRate"];
                // 60000 lies above the allowed range, and the stored value is clamped to 50000.
                bitRate.SetValue(settings.myBag, bitRate.Converter.ConvertFromString("60000"));
                Assert.Equal(50000, bitRate.GetValue(settings.myBag));

                PropertyDescriptor gain = props["AudioGain"];
                // -25.5 lies below the range and is clamped to -20.0.
                gain.SetValue(settings.myBag, gain.Converter.ConvertFromInvariantString("-25.5"));
                Assert.Equal(-20.0, gain.GetValue(settings.myBag));

                // A factory preset is saved as a new one.
                Assert.False(Find<Button>(settings, "SaveButton").Enabled);
                // Save is disabled, so Save As is used. The ProfileSave request it builds is read
                // back from RetValue.
                Find<Button>(settings, "SaveAsButton").PerformClick();
                Assert.True(settings.NewPresetCreated);
                Assert.Equal("Copy of H.264 720p", settings.newPresetDescription.str_name);
                XmlElement attributes = (XmlElement)settings.RetValue.SelectSingleNode("/cnpsXML[@TaskType='ProfileSave']/ProfileAttributes");
                // The request has no GUID, so it describes a new preset, and it keeps the
                // original's category.
                Assert.False(attributes.HasAttribute("GUID"));
                Assert.Equal("System\\Web", attributes.GetAttribute("Category"));
                XmlElement data = (XmlElement)settings.RetValue.SelectSingleNode("/cnpsXML/Destinations/Module_0/ModuleData");
                Assert.Equal("2", data.GetAttribute("VideoCodec.DWD"));
                Assert.Equal("50000", data.GetAttribute("VideoBitRate.DWD"));
                Assert.Equal("-20", data.GetAttribute("AudioGain.DBL"));
            }
            // The factory preset itself still stores codec 0.
            Assert.Equal("0", Values(preset).Attributes["VideoCodec.DWD"].Value);
        }

        [Fact]
        public void KernelSettingsAreSavedWithAChangedRenderSlotCount()
        {
            string engine = EngineGuid();
            XmlNode before = GetConfigValueXml(engine, Server).SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
            // Chooses 6 if 5 is stored, otherwise 5, so the save changes the value.
            int slots = before.Attributes["rndr"].Value == "5" ? 6 : 5;
            int agents = CarbonManager.numberOfActiveAgents;
            // The static agent count is set to 8 while the dialog runs and restored in finally, so
            // later tests do not see 8.
            CarbonManager.numberOfActiveAgents = 8;
            try
            {
                Form_KernelSetting shown = null;
                // Queued before the constructor, which shows the dialog modally itself.
                WhenShown<Form_KernelSetting>(delegate(Form_KernelSetting f)
                {
                    shown = f;
                    PropertyDescriptor prop = TypeDescriptor.GetProperties(f.myBag)["rndr"];
                    Assert.Equal("Render slots", prop.DisplayName);
                    prop.SetValue(f.myBag, prop.Converter.ConvertFromString(slots.ToString()));
                    f.AcceptButton.PerformClick();
                });
                // kernelSettingsToolStripMenuItem_Click: the dialog runs inside the constructor.
                Form_KernelSetting form = new Form_KernelSetting(Server);
                Assert.Same(form, shown);
                Assert.True(form.closeToSave);

                XmlNode after = GetConfigValueXml(engine, Server).SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
                Assert.Equal(slots.ToString(), after.Attributes["rndr"].Value);
                // The saved render slot count is written under the plain name rndr, with no
                // rndr.DWD attribute, while maxerrcount keeps its suffixed name and value.
                Assert.Null(after.Attributes["rndr.DWD"]);
                Assert.Equal(before.Attributes["maxerrcount.DWD"].Value, after.Attributes["maxerrcount.DWD"].Value);
            }
            finally
            {
                CarbonManager.numberOfActiveAgents = agents;
                // Writes the earlier ModuleData back to the server's engine settings.
                new CarbonIntPresets().UpdateSetting(before, Server, engine);
            }
        }

        [Fact]
        public void AgentKernelSettingsComeThroughTheServerAndTheShownAgentKeepsItsOwnValues()
        {
            string engine = EngineGuid();
            XmlNode before = GetConfigValueXml(engine, Server).SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
            // A copy tagged with tagentry is stored first. The final value shows which machine's
            // settings were written last.
            XmlElement tagged = (XmlElement)before.Clone();
            tagged.SetAttribute("tagentry", "Rack 2");
            new CarbonIntPresets().UpdateSetting(tagged, Server, engine);
            try
            {
                // kernelPropertiesToolStripMenuItem_Click on the second machine (no server listens
                // at its address); the picker adds the first machine, which is updated first.
                CarbonIntFarm farm = new CarbonIntFarm();
                // The farm list comes from the server. Entry 1 of the node details is the machine
                // the dialog shows.
                CarbonIntFarm.AGENT_IDENTIFIER[] agents = farm.GetListOfFarm(null, Server);
                using (Form_KernelSetting form = new Form_KernelSetting(Server, farm.GetNodeDetails(Server, agents, null)[1], agents))
                {
                    Assert.True(form.bShowKernelSetting);
                    WhenShown<Form_KernelSetting>(delegate(Form_KernelSetting f)
                    {
                        // The picker opens only when ApplyToAllFarm is clicked, so its timer is
                        // queued inside the kernel dialog's handler, before that click.
                        WhenShown<Form_ApplyToSelectedNode>(delegate(Form_ApplyToSelectedNode picker)
                        {
                            // Checks the first machine in the picker, then confirms.
                            Find<CheckedListBox>(picker, "AgentsList").SetItemChecked(0, true);
                            Find<Button>(picker, "btnOK").PerformClick();
                        });
                        Find<Button>(f, "ApplyToAllFarm").PerformClick();
                        // OK closes the kernel dialog and saves.
                        f.AcceptButton.PerformClick();
                    });
                    form.ShowDialog();
                    Assert.True(form.closeToSave);
                }
                // The stand-in keeps the last update, the shown machine's: its tag is not dropped.
                XmlNode after = GetConfigValueXml(engine, Server).SelectSingleNode("/Reply/ProfileData/Setting/Module_0/ModuleData");
                Assert.Equal("Rack 2", ((XmlElement)after).GetAttribute("tagentry"));
            }
            finally
            {
                new CarbonIntPresets().UpdateSetting(before, Server, engine);
            }
        }

        [Fact]
        public void AnApplicationSettingIsChangedAndReadBack()
        {
            // Uses its own registry path, apart from the program's settings.
            AppSettingReg settings = new AppSettingReg("Software\\TestCompany\\PresetTests", "AppSettings");
            // Chooses 760 if 750 is stored, otherwise 750, so the change is visible.
            int count = settings.GetMaxJobQueryCount() == 750 ? 760 : 750;
            using (Form_AppSettings form = new Form_AppSettings(settings))
            {
                form.Show();
                NumericUpDown max = Find<NumericUpDown>(form, "numMaxJobQueryCount");
                Assert.Equal(settings.GetMaxJobQueryCount(), (int)max.Value);
                max.Value = count;
                // AcceptButton saves to the registry. A fresh AppSettingReg then reads the value
                // back.
                form.AcceptButton.PerformClick();
            }
            Assert.Equal(count, new AppSettingReg("Software\\TestCompany\\PresetTests", "AppSettings").GetMaxJobQueryCount());
        }

        [Fact]
        public void ASaveTheServerRefusesIsReportedAsFailed()
        {
            // Overwriting a factory preset: the server answers Success="FALSE" without a GUID.
            PRESET_DESCRIPTOR factory = Preset(E_PRESET_TYPE.PT_TARGET, "H.264 720p");
            XmlDocument request = new XmlDocument();
            request.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><cnpsXML CarbonAPIVer=\"1.2\" TaskType=\"ProfileSave\">" +
                "<ProfileAttributes Name=\"Changed\" Category=\"System\\Web\" Description=\"\" GUID=\"" + factory.str_guid + "\" ProfileType=\"Destination\" />" +
                "<Destinations><Module_0 ModuleGUID=\"" + factory.str_guid + "\">" + Values(factory).OuterXml + "</Module_0></Destinations></cnpsXML>");

            // The wait dialog sends the request and records bSuccess and retGUID from the reply.
            Form_saveAsWaitDlg wait = new Form_saveAsWaitDlg(request, Server);
            wait.ShowDialog();

            Assert.False(wait.bSuccess);
            Assert.Null(wait.retGUID);
            // The factory preset keeps its name after the refused save.
            Assert.Equal("H.264 720p", Preset(E_PRESET_TYPE.PT_TARGET, "H.264 720p").str_name);
        }
    }
}
