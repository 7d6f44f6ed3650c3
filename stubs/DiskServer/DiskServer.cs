// Stands in for a media-server plug-in of the interface library: it serves this machine's disk below a base
// folder. IDs are full paths; the metadata keys are Size and Modified.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NexusNWInterface;

namespace DiskServer
{
    public class DiskServerPlugin : IServerPlugin
    {
        public string GUID => "{3A8E6C21-5B7F-4D0E-9C14-7F2B6A90D5E3}";

        public string Name => "Local Disk";

        public ServerKey[] ConnectKeys => new[] { new ServerKey("BaseFolder", "Base Folder", "The folder shown as the server's root") };

        public ServerKey[] MetaDataKeys => new[]
        {
            new ServerKey("Size", "Size", "File size in bytes"),
            new ServerKey("Modified", "Modified", "Time of the last change"),
        };

        public IServerSession Connect(IDictionary<string, string> values)
        {
            string baseFolder;
            if (!values.TryGetValue("BaseFolder", out baseFolder) || string.IsNullOrEmpty(baseFolder) || !Directory.Exists(baseFolder))
                return null;
            return new DiskSession(Path.GetFullPath(baseFolder));
        }
    }

    public class DiskSession : IServerSession
    {
        private readonly string m_strRoot;

        public DiskSession(string root)
        {
            m_strRoot = root.Length > 1 ? root.TrimEnd(Path.DirectorySeparatorChar) : root;
        }

        public string RootID => m_strRoot;

        /// <summary>The full path of a folder at or below the root, or null.</summary>
        private string Resolve(string id)
        {
            try
            {
                string path = Path.GetFullPath(id);
                if (path.Length > 1)
                    path = path.TrimEnd(Path.DirectorySeparatorChar);
                bool below = path == m_strRoot || path.StartsWith(m_strRoot.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal);
                return below && Directory.Exists(path) ? path : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool GetFolder(string id, out string name)
        {
            string path = Resolve(id);
            name = null;
            if (path == null)
                return false;
            name = Path.GetFileName(path);
            if (name.Length == 0)
                name = path;
            return true;
        }

        public ServerItem[] List(string folderID)
        {
            string path = Resolve(folderID);
            List<ServerItem> items = new List<ServerItem>();
            if (path == null)
                return items.ToArray();
            if (path != m_strRoot)
                items.Add(new ServerItem("..", Path.GetDirectoryName(path), true));
            try
            {
                string[] folders = Directory.GetDirectories(path);
                string[] files = Directory.GetFiles(path);
                Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string folder in folders)
                    items.Add(new ServerItem(Path.GetFileName(folder), folder, true));
                foreach (string file in files)
                    items.Add(new ServerItem(Path.GetFileName(file), file, false));
            }
            catch (Exception)
            {
            }
            return items.ToArray();
        }

        public string GetMetaData(string itemID, string metaKey)
        {
            try
            {
                FileSystemInfo info = File.Exists(itemID) ? new FileInfo(itemID) : (FileSystemInfo)new DirectoryInfo(itemID);
                string parent = Path.GetDirectoryName(info.FullName);
                bool inside = Resolve(info.FullName) != null || (parent != null && Resolve(parent) != null);
                if (!info.Exists || !inside)
                    return null;
                switch (metaKey)
                {
                    case "Size":
                        return info is FileInfo file ? file.Length.ToString(CultureInfo.InvariantCulture) : "";
                    case "Modified":
                        return info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public void Dispose()
        {
        }
    }
}
