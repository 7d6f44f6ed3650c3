// Stand-in for the transcoding server the admin program administers and for the job controller
// the console tool queues to: the job queue, its progress, and the job requests.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

namespace TranscodeServerStub
{
    public class QueuedJob
    {
        public string Guid;
        public string JobName;
        public XmlDocument Document;
        public string State = "NEX_JOB_QUEUE";
        public int Progress;
        public int Priority = 5;
        public string AgentIP = "";
        public string Error = "";
        public DateTime CheckInTime = DateTime.Now;
        public DateTime? StartTime, CompletedTime;
        // The state each checksum sent to a client stood for, so a changed state is told apart.
        internal readonly Dictionary<int, string> SentStates = new Dictionary<int, string>();

        internal QueuedJob Copy() => (QueuedJob)MemberwiseClone();
    }

    public partial class StubServer
    {
        static readonly string[] States = { "NEX_JOB_QUEUE", "NEX_JOB_PREPARING", "NEX_JOB_STARTING", "NEX_JOB_STARTED", "NEX_JOB_PAUSING",
            "NEX_JOB_PAUSED", "NEX_JOB_RESUMING", "NEX_JOB_STOPPING", "NEX_JOB_STOPPED", "NEX_JOB_COMPLETED", "NEX_JOB_ERROR", "NEX_JOB_INVALID" };
        readonly List<QueuedJob> jobs = new List<QueuedJob>();
        Timer jobTimer;

        public QueuedJob[] GetJobs()
        {
            lock (sync) return jobs.Select(j => j.Copy()).ToArray();
        }

        static int StateBit(string state) => Array.IndexOf(States, state) < 0 ? 0 : 1 << Array.IndexOf(States, state);

        static string Date(DateTime? d) => d?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        QueuedJob QueueJob(XmlDocument doc)
        {
            var root = doc.DocumentElement;
            var job = new QueuedJob { Guid = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}", Document = doc, JobName = root.GetAttribute("JobName") };
            if (job.JobName == "") job.JobName = Path.GetFileName(SourceFiles(doc).FirstOrDefault() ?? "Job");
            lock (sync) jobs.Add(job);
            Console.WriteLine("Queued job {0} \"{1}\"", job.Guid, job.JobName);
            return job;
        }

        static List<string> SourceFiles(XmlDocument doc)
        {
            var files = new List<string>();
            var sources = doc.DocumentElement["Sources"];
            for (int i = 0; sources?["Module_" + i] is XmlElement m; i++)
            {
                if (m.HasAttribute("MultiSource.DWD"))
                    for (int k = 0; m.SelectSingleNode("ModuleData/SourceModules/MultiSrcModule_" + k) is XmlElement s; k++)
                        files.Add(s.GetAttribute("Filename"));
                else if (m.HasAttribute("Filename"))
                    files.Add(m.GetAttribute("Filename"));
            }
            return files;
        }

        void StartJobTimer() => jobTimer = new Timer(_ => Tick(), null, 500, 500);

        void StopJobTimer() => jobTimer?.Dispose();

        // Every half second a started job gains 10%; a queued job that has waited a second starts
        // on a free node, by priority then age. A source file missing here fails the job.
        void Tick()
        {
            lock (sync)
            {
                var now = DateTime.Now;
                foreach (var job in jobs.Where(j => j.State == "NEX_JOB_STARTED"))
                {
                    // No media is read or written by this stub: a started job only gains 10
                    // progress per tick, so it completes after ten ticks, about five seconds,
                    // whatever its sources. A real transcoding server's progress follows the
                    // actual conversion.
                    job.Progress = Math.Min(100, job.Progress + 10);
                    if (job.Progress == 100) { job.State = "NEX_JOB_COMPLETED"; job.CompletedTime = now; }
                }
                foreach (var job in jobs.Where(j => j.State == "NEX_JOB_QUEUE" && (now - j.CheckInTime).TotalSeconds >= 1)
                    .OrderByDescending(j => j.Priority).ThenBy(j => j.CheckInTime).ToList())
                {
                    var node = FreeNode();
                    if (node == null) break;
                    job.StartTime = now;
                    job.AgentIP = node.IP;
                    var missing = SourceFiles(job.Document).FirstOrDefault(f => !File.Exists(f) && !Directory.Exists(f));
                    if (missing == null) { job.State = "NEX_JOB_STARTED"; continue; }
                    job.State = "NEX_JOB_ERROR";
                    job.Error = "Source file not found: " + missing;
                    job.CompletedTime = now;
                }
            }
        }

        string FastJobsUpdate(XmlElement root)
        {
            int.TryParse(root.GetAttribute("StatusMask.DWD"), out int mask);
            var known = new Dictionary<string, string>();
            foreach (XmlElement k in Child(root, "KnownJobs")?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
                known[k.GetAttribute("GUID")] = k.GetAttribute("ChkSum.DWD");
            var sb = new StringBuilder("<FastJobsUpdate>");
            int n = 0;
            lock (sync)
            {
                var removed = known.Keys.Where(g => !jobs.Any(j => j.Guid == g)).ToList();
                if (removed.Count > 0)
                    sb.Append("<RemovedJobs>" + string.Concat(removed.Select((g, i) => "<Job_" + i + " GUID=\"" + Esc(g) + "\"/>")) + "</RemovedJobs>");
                foreach (var job in jobs)
                {
                    int sum = (StateBit(job.State) + 1) * (job.Progress + 1) * (job.Priority + 1);
                    bool isKnown = known.TryGetValue(job.Guid, out string chk);
                    if (isKnown && chk == sum.ToString()) continue;
                    if (!isKnown && (StateBit(job.State) & mask) == 0) continue;
                    sb.Append("<Job_" + n++ + " GUID=\"" + Esc(job.Guid) + "\"");
                    // A job whose state changed since the client's copy goes as a full record,
                    // so the client gets its start and completion times.
                    bool stateKept = isKnown && int.TryParse(chk, out int c) && job.SentStates.TryGetValue(c, out string was) && was == job.State;
                    job.SentStates[sum] = job.State;
                    if (!stateKept)
                        sb.Append(" NewJob.DWD=\"1\" Name=\"" + Esc(job.JobName) + "\" Description=\"" + Esc(Description(job)) + "\" User=\"" + Esc(job.Document.DocumentElement.GetAttribute("User")) +
                            "\" CheckInTime=\"" + Date(job.CheckInTime) + "\" CheckInTimePrecise.QWD=\"" + job.CheckInTime.Ticks + "\"" +
                            (job.StartTime != null ? " StartTime_CNLT=\"" + Date(job.StartTime) + "\"" : "") +
                            (job.CompletedTime != null ? " CompletedTime_CNLT=\"" + Date(job.CompletedTime) + "\"" : ""));
                    sb.Append(" Priority.DWD=\"" + job.Priority + "\" Progress.DWD=\"" + job.Progress + "\" State=\"" + job.State +
                        "\" AgentIP=\"" + Esc(job.AgentIP) + "\" Error=\"" + Esc(job.Error) + "\"/>");
                }
            }
            return Ok(sb.Append("</FastJobsUpdate>").ToString());
        }

        static string Description(QueuedJob job) =>
            string.Join(", ", SourceFiles(job.Document).Select(Path.GetFileName)) is string s && s != "" ? s : job.JobName;

        string JobQueueInfo()
        {
            lock (sync)
            {
                int Count(params string[] s) => jobs.Count(j => s.Contains(j.State));
                return Ok("<JobQueueInfo TotalNrOfJobs.DWD=\"" + jobs.Count + "\" QUEUED.DWD=\"" + Count("NEX_JOB_QUEUE") +
                    "\" PREPARING.DWD=\"" + Count("NEX_JOB_PREPARING", "NEX_JOB_STARTING") + "\" STARTED.DWD=\"" + Count("NEX_JOB_STARTED") +
                    "\" PAUSED.DWD=\"" + Count("NEX_JOB_PAUSED") + "\" STOPPED.DWD=\"" + Count("NEX_JOB_STOPPED") +
                    "\" COMPLETED.DWD=\"" + Count("NEX_JOB_COMPLETED") + "\" ERROR.DWD=\"" + Count("NEX_JOB_ERROR") + "\"/>");
            }
        }

        string JobCommand(XmlElement cmd)
        {
            string command = cmd?.GetAttribute("Command");
            lock (sync)
            {
                var job = jobs.FirstOrDefault(j => j.Guid == cmd?.GetAttribute("GUID"));
                if (job == null) return Fail("No job " + cmd?.GetAttribute("GUID") + " for JobCommand " + command);
                switch (command)
                {
                    case "Query": return JobQuery(job);
                    case "QueryInfo":
                        return Ok("<JobInfo CheckInTime_CNLT=\"" + Date(job.CheckInTime) + "\"" +
                            (job.StartTime != null ? " StartTime_CNLT=\"" + Date(job.StartTime) + "\"" : "") +
                            (job.CompletedTime != null ? " CompletedTime_CNLT=\"" + Date(job.CompletedTime) + "\"" : "") +
                            (job.State == "NEX_JOB_ERROR" ? "><Failures><Errors><Error_0 Error=\"" + Esc(job.Error) + "\"/></Errors><Warnings/></Failures></JobInfo>" : "/>"));
                    case "GetPreviewJPG":
                        int.TryParse(cmd.GetAttribute("HintX.DWD"), out int w);
                        int.TryParse(cmd.GetAttribute("HintY.DWD"), out int h);
                        var image = Preview(job, w, h);
                        return Ok("<PreviewPicture ImageSize.DWD=\"" + image.Length + "\" Image.BIN=\"" + Convert.ToBase64String(image) + "\"/>");
                    case "Stop":
                        if (job.State == "NEX_JOB_QUEUE" || job.State == "NEX_JOB_STARTED" || job.State == "NEX_JOB_PAUSED")
                        {
                            job.State = "NEX_JOB_STOPPED";
                            job.CompletedTime = DateTime.Now;
                        }
                        break;
                    case "Pause":
                        if (job.State == "NEX_JOB_STARTED") job.State = "NEX_JOB_PAUSED";
                        else if (job.State == "NEX_JOB_PAUSED") job.State = "NEX_JOB_STARTED";
                        break;
                    case "Requeue":
                        Requeue(job);
                        break;
                    case "SetPriority":
                        if (!int.TryParse(cmd.GetAttribute("Priority.DWD"), out int p) || p < 0) return Fail("Bad priority " + cmd.GetAttribute("Priority.DWD"));
                        job.Priority = p;
                        break;
                    case "Remove":
                        jobs.Remove(job);
                        Console.WriteLine("Removed job {0} \"{1}\"", job.Guid, job.JobName);
                        break;
                    default: return Fail("Unknown JobCommand " + command);
                }
                return Ok(null, "GUID", job.Guid);
            }
        }

        static void Requeue(QueuedJob job)
        {
            job.State = "NEX_JOB_QUEUE";
            job.Progress = 0;
            job.AgentIP = job.Error = "";
            job.StartTime = job.CompletedTime = null;
        }

        string JobQuery(QueuedJob job)
        {
            var root = job.Document.DocumentElement;
            var sb = new StringBuilder("<Job>");
            var sources = root["Sources"];
            if (sources != null)
            {
                var copy = (XmlElement)sources.CloneNode(true);
                if (job.StartTime != null && job.State != "NEX_JOB_ERROR")
                {
                    var files = copy.OwnerDocument.CreateElement("SourceFiles");
                    var list = SourceFiles(job.Document);
                    for (int i = 0; i < list.Count; i++) files.SetAttribute("File_" + i, list[i]);
                    copy.AppendChild(files);
                }
                sb.Append(copy.OuterXml);
            }
            var dests = root["Destinations"];
            if (dests != null)
            {
                var copy = (XmlElement)dests.CloneNode(true);
                if (job.State == "NEX_JOB_COMPLETED")
                    foreach (XmlElement m in copy.ChildNodes.OfType<XmlElement>())
                    {
                        var data = m["ModuleData"] ?? m;
                        var files = copy.OwnerDocument.CreateElement("TargetFiles");
                        var list = SourceFiles(job.Document);
                        for (int i = 0; i < list.Count; i++)
                        {
                            string baseName = data.GetAttribute("CML_P_BaseFileName");
                            string name = Path.GetFileNameWithoutExtension(list[i].Replace('\\', '/'));
                            // This stub writes no output file. The target names it lists are only
                            // composed from CML_P_Path and CML_P_BaseFileName, with %s replaced by
                            // the source name without its extension.
                            files.SetAttribute("File_" + i, data.GetAttribute("CML_P_Path") + "\\" + (baseName == "" ? name : baseName.Replace("%s", name)));
                        }
                        m.AppendChild(files);
                    }
                sb.Append(copy.OuterXml);
            }
            return Ok(sb.Append("</Job>").ToString());
        }

        static byte[] Preview(QueuedJob job, int w, int h)
        {
            w = Math.Max(16, Math.Min(w <= 0 ? 160 : w, 1024));
            h = Math.Max(16, Math.Min(h <= 0 ? 120 : h, 1024));
            using (var bmp = new Bitmap(w, h))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(6, h / 10), GraphicsUnit.Pixel))
            using (var ms = new MemoryStream())
            {
                // The preview here is a drawn placeholder: a gray image with the job name, its
                // percentage and a progress bar. It is not a frame taken from the job's media.
                g.Clear(Color.DimGray);
                g.FillRectangle(Brushes.SteelBlue, 0, h - h / 6, w * job.Progress / 100, h / 6);
                g.DrawString(job.JobName + "\n" + job.Progress + "%", font, Brushes.White, new RectangleF(2, 2, w - 4, h - h / 6 - 4));
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }
}
