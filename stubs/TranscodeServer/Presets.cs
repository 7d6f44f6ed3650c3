// Stand-in for the transcoding server the admin program administers: its presets and engine
// settings, loaded from presets.xml beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace TranscodeServerStub
{
    public partial class StubServer
    {
        class Preset
        {
            public string Type, Guid, Name, Category, Description;
            public int Flags;
            public XmlElement Data;
        }

        static readonly string[] ProfileTypes = { "Destination", "Filter_Audio", "Filter_Video", "Setting" };
        readonly XmlDocument presetStore = new XmlDocument();
        readonly List<Preset> presets = new List<Preset>();
        readonly Dictionary<string, XmlElement> definitions = new Dictionary<string, XmlElement>();

        static string ModuleId(string type) => type == "Destination" ? "Destinations" : type;

        Preset FindPreset(string guid) => presets.FirstOrDefault(p => p.Guid == guid);

        void LoadPresets()
        {
            // Presets saved or removed while the stub runs live only in memory. Nothing here
            // writes presets.xml back, so a restart returns to the file's contents.
            presetStore.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "presets.xml"));
            foreach (XmlElement e in presetStore.DocumentElement.ChildNodes.OfType<XmlElement>())
                if (e.Name == "Definitions") definitions[e.GetAttribute("Type")] = e;
                else presets.Add(new Preset
                {
                    Type = e.GetAttribute("Type"), Guid = e.GetAttribute("GUID"), Name = e.GetAttribute("Name"), Category = e.GetAttribute("Category"),
                    Description = e.GetAttribute("Description"), Flags = int.Parse(e.GetAttribute("ProfileFlags.DWD")), Data = e["ModuleData"]
                });
        }

        string ProfileList(XmlElement root)
        {
            string type = root["ProfileAttributes"]?.GetAttribute("ProfileType");
            if (!ProfileTypes.Contains(type)) return Fail("Unknown ProfileType " + type);
            var sb = new StringBuilder("<ProfileList>");
            int i = 0;
            lock (sync)
                foreach (var p in presets.Where(p => p.Type == type))
                    sb.Append("<Profile_" + i++ + " GUID=\"" + Esc(p.Guid) + "\" Name=\"" + Esc(p.Name) + "\" Description=\"" + Esc(p.Description) +
                        "\" Category=\"" + Esc(p.Category) + "\" ProfileFlags.DWD=\"" + p.Flags + "\"/>");
            return Ok(sb.Append("</ProfileList>").ToString());
        }

        static string Module(string wrapper, Preset p, string data) =>
            "<" + wrapper + "><" + ModuleId(p.Type) + "><Module_0 ModuleGUID=\"" + Esc(p.Guid) + "\">" + data + "</Module_0></" + ModuleId(p.Type) + "></" + wrapper + ">";

        string ProfileCommand(XmlElement cmd)
        {
            string command = cmd?.GetAttribute("Command");
            lock (sync)
            {
                var preset = FindPreset(cmd?.GetAttribute("GUID"));
                if (preset == null) return Fail("No preset " + cmd?.GetAttribute("GUID") + " for ProfileCommand " + command);
                switch (command)
                {
                    case "Query": return Ok(Module("ProfileData", preset, preset.Data.OuterXml));
                    case "QueryConfigInfo":
                        var defs = (XmlElement)definitions[preset.Type].CloneNode(true);
                        foreach (XmlElement d in defs.ChildNodes.OfType<XmlElement>())
                        {
                            var value = preset.Data.Attributes.OfType<XmlAttribute>().FirstOrDefault(a => a.Name.Split('.')[0] == d.GetAttribute("XMLTag"));
                            if (value != null) d.SetAttribute(d.GetAttribute("Control") == "PIDIALOG" ? "HiddenValue" : "Current", value.Value);
                        }
                        return Ok(Module("ProfileParameters", preset, "<ModuleData>" + defs.InnerXml + "</ModuleData>"));
                    case "Remove":
                        if ((preset.Flags & 4) != 0 || preset.Type == "Setting") return Fail("Preset " + preset.Name + " cannot be removed");
                        presets.Remove(preset);
                        Console.WriteLine("Removed preset {0} \"{1}\"", preset.Guid, preset.Name);
                        return Ok(null, "GUID", preset.Guid);
                }
                return Fail("Unknown ProfileCommand " + command);
            }
        }

        // ProfileSave creates a preset (no GUID, or one not known yet) or updates it; ProfileUpdate
        // only updates. Setting saves the engine values.
        string ProfileSave(XmlElement root, bool updateOnly)
        {
            var attrs = root["ProfileAttributes"];
            string type = attrs?.GetAttribute("ProfileType");
            if (!ProfileTypes.Contains(type)) return Fail("Unknown ProfileType " + type);
            var module = root[ModuleId(type)]?["Module_0"];
            var data = module?["ModuleData"];
            string guid = attrs.GetAttribute("GUID");
            if (type == "Setting" && data != null && !int.TryParse(data.GetAttribute("rndr"), out _)) return Fail("Engine Settings need an integer rndr");
            lock (sync)
            {
                var preset = guid == "" ? null : FindPreset(guid);
                if (preset == null)
                {
                    var source = FindPreset(module?.GetAttribute("ModuleGUID"));
                    if (updateOnly || type == "Setting" || (data == null && source == null)) return Fail("No preset " + guid + " to " + (updateOnly ? "update" : "save"));
                    preset = new Preset { Type = type, Guid = guid == "" ? NewGuid() : guid, Data = (XmlElement)(data == null ? source.Data.CloneNode(true) : null) };
                    presets.Add(preset);
                }
                else if (preset.Type != type) return Fail("Preset " + guid + " is not of type " + type);
                else if ((preset.Flags & 4) != 0) return Fail("Factory preset " + preset.Name + " is read-only");
                if (attrs.HasAttribute("Name")) preset.Name = attrs.GetAttribute("Name");
                if (attrs.HasAttribute("Category")) preset.Category = attrs.GetAttribute("Category");
                if (attrs.HasAttribute("Description")) preset.Description = attrs.GetAttribute("Description");
                if (data != null) preset.Data = (XmlElement)presetStore.ImportNode(data, true);
                Console.WriteLine("Saved preset {0} \"{1}\"{2}", preset.Guid, preset.Name, root.HasAttribute("AgentIP") ? " for agent " + root.GetAttribute("AgentIP") : "");
                return Ok(null, "GUID", preset.Guid);
            }
        }

        string ProfileVerifyChange(XmlElement root)
        {
            string type = root["ProfileAttributes"]?.GetAttribute("ProfileType");
            if (!ProfileTypes.Contains(type)) return Fail("Unknown ProfileType " + type);
            var module = root[ModuleId(type)]?["Module_0"];
            var data = (XmlElement)module?["ModuleData"]?.CloneNode(true);
            if (data == null) return Fail("ProfileVerifyChange without ModuleData");
            foreach (XmlAttribute a in module["ModuleData_Changed"]?.Attributes.OfType<XmlAttribute>() ?? Enumerable.Empty<XmlAttribute>())
            {
                string suffix = a.Name.Contains(".") ? a.Name.Substring(a.Name.IndexOf('.') + 1) : "";
                bool valid = suffix == "DWD" ? int.TryParse(a.Value, out _)
                    : suffix == "DBL" ? double.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                    : suffix != "BIN" || IsBase64(a.Value);
                if (!valid) return Fail("Bad value " + a.Value + " for " + a.Name);
                data.SetAttribute(a.Name, a.Value);
            }
            return Ok("<ProfileData><" + ModuleId(type) + "><Module_0 ModuleGUID=\"" + Esc(module.GetAttribute("ModuleGUID")) + "\">" + data.OuterXml +
                "</Module_0></" + ModuleId(type) + "></ProfileData>");
        }

        static bool IsBase64(string s)
        {
            try { Convert.FromBase64String(s); return true; }
            catch (FormatException) { return false; }
        }
    }
}
