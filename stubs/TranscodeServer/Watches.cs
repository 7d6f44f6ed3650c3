// Stand-in for the transcoding server the admin program administers: its watch folders, stored in
// the layout the watch Query reply carries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace TranscodeServerStub
{
    public partial class StubServer
    {
        readonly List<XmlElement> watches = new List<XmlElement>();

        static string NewGuid() => "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";

        XmlElement FindWatch(string guid) => watches.FirstOrDefault(w => w["WatchSource"].GetAttribute("GUID") == guid);

        string WatchList()
        {
            var sb = new StringBuilder("<WatchList>");
            lock (sync)
                for (int i = 0; i < watches.Count; i++)
                {
                    var src = watches[i]["WatchSource"];
                    string path = src.GetAttribute("WatchPath");
                    sb.Append("<Watch_" + i + " GUID=\"" + Esc(src.GetAttribute("GUID")) + "\" Name=\"" + Esc(src.HasAttribute("Name") ? src.GetAttribute("Name") : path) +
                        "\" WatchPath=\"" + Esc(path) + "\"/>");
                }
            return Ok(sb.Append("</WatchList>").ToString());
        }

        // The request carries SourceModuleTemplate inside WatchSource; it is stored beside it.
        string WatchCreate(XmlElement root)
        {
            var request = root["WatchSource"];
            if (request == null || !request.HasAttribute("WatchPath")) return Fail("WatchCreate without WatchSource@WatchPath");
            var doc = new XmlDocument();
            var watch = doc.CreateElement("Watch");
            var src = (XmlElement)watch.AppendChild(doc.ImportNode(request, true));
            var template = src["SourceModuleTemplate"];
            if (template != null) watch.AppendChild(src.RemoveChild(template));
            foreach (XmlElement part in root.ChildNodes.OfType<XmlElement>().Where(e => e != request))
                watch.AppendChild(doc.ImportNode(part, true));
            string guid = src.GetAttribute("GUID");
            XmlElement old;
            lock (sync)
            {
                old = guid == "" ? null : FindWatch(guid);
                if (guid == "") src.SetAttribute("GUID", guid = NewGuid());
                if (!src.HasAttribute("Enabled.DWD")) src.SetAttribute("Enabled.DWD", old?["WatchSource"].GetAttribute("Enabled.DWD") ?? "1");
                if (old != null) watches[watches.IndexOf(old)] = watch;
                else watches.Add(watch);
            }
            Console.WriteLine("{0} watch {1} \"{2}\"", old != null ? "Updated" : "Created", guid, src.GetAttribute("Name"));
            return Ok(null, "GUID", guid);
        }

        // The clone re-submits a Query reply's <Watch> as it is: a new, disabled watch.
        string CloneWatch(XmlElement root)
        {
            var src = root["WatchSource"];
            if (src == null || !src.HasAttribute("WatchPath")) return Fail("Watch without WatchSource@WatchPath");
            string guid = NewGuid();
            src.SetAttribute("GUID", guid);
            src.SetAttribute("Enabled.DWD", "0");
            lock (sync) watches.Add(root);
            Console.WriteLine("Cloned watch {0} \"{1}\"", guid, src.GetAttribute("Name"));
            return Ok(null, "GUID", guid);
        }

        string WatchCommand(XmlElement cmd)
        {
            string command = cmd?.GetAttribute("Command");
            lock (sync)
            {
                var watch = FindWatch(cmd?.GetAttribute("GUID"));
                if (watch == null) return Fail("No watch " + cmd?.GetAttribute("GUID") + " for WatchCommand " + command);
                var src = watch["WatchSource"];
                bool enabled = src.GetAttribute("Enabled.DWD") != "0";
                switch (command)
                {
                    case "Query": return Ok(watch.OuterXml);
                    case "Enable":
                        string value = cmd.GetAttribute("Enabled.DWD");
                        if (value != "0" && value != "1") return Fail("Bad Enabled.DWD " + value);
                        src.SetAttribute("Enabled.DWD", value);
                        break;
                    case "Remove":
                        watches.Remove(watch);
                        Console.WriteLine("Removed watch {0}", src.GetAttribute("GUID"));
                        break;
                    case "QueryStatus":
                        int n = watch["AquisitionWatches"]?.ChildNodes.OfType<XmlElement>().Count() ?? 0;
                        return Ok("<WatchStatus Action.DWD=\"" + (enabled ? 4 : 5) + "\">" +
                            string.Concat(Enumerable.Range(0, n).Select(i => "<Retrieval_" + i + " Action.DWD=\"" + (enabled ? 3 : 5) + "\"/>")) + "</WatchStatus>");
                    default: return Fail("Unknown WatchCommand " + command);
                }
                return Ok(null, "GUID", src.GetAttribute("GUID"));
            }
        }
    }
}
