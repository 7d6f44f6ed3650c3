using System;
using System.Collections.Generic;

namespace NexusNWInterface
{
    /// <summary>A connection value or metadata key of a server.</summary>
    public class ServerKey
    {
        public string Key { get; }
        public string Name { get; }
        public string Description { get; }

        public ServerKey(string key, string name, string description)
        {
            Key = key;
            Name = name;
            Description = description;
        }
    }

    /// <summary>An entry of a server folder.</summary>
    public class ServerItem
    {
        public string Name { get; }
        public string ID { get; }
        public bool IsFolder { get; }

        public ServerItem(string name, string id, bool isFolder)
        {
            Name = name;
            ID = id;
            IsFolder = isFolder;
        }
    }

    /// <summary>
    /// A media server: the first public class implementing it in each library of the folder given to
    /// InitServers is one server entry.
    /// </summary>
    public interface IServerPlugin
    {
        string GUID { get; }
        string Name { get; }
        ServerKey[] ConnectKeys { get; }
        ServerKey[] MetaDataKeys { get; }

        /// <summary>A session with the values of the connection keys, or null when it cannot connect.</summary>
        IServerSession Connect(IDictionary<string, string> values);
    }

    public interface IServerSession : IDisposable
    {
        string RootID { get; }

        /// <summary>False when id is not a folder of this server.</summary>
        bool GetFolder(string id, out string name);

        /// <summary>The entries of a folder; a folder below the root lists ".." (its parent) first.</summary>
        ServerItem[] List(string folderID);

        /// <summary>The value of a metadata key for an entry, or null.</summary>
        string GetMetaData(string itemID, string metaKey);
    }

    public class CMLRule
    {
        public string GUID { get; }
        public string Title { get; }
        public string Description { get; }
        /// <summary>Parameters separated by double pipes.</summary>
        public string Arguments { get; }

        public CMLRule(string guid, string title, string description, string arguments)
        {
            GUID = guid;
            Title = title;
            Description = description;
            Arguments = arguments;
        }
    }

    /// <summary>The rules of a CML rule library (the first public class implementing it).</summary>
    public interface ICMLRuleProvider
    {
        CMLRule[] Rules { get; }
    }

    /// <summary>The DirectAPI preset editor of the transcoding server (the first public class implementing it).</summary>
    public interface IDirectAPI
    {
        bool Command(string command, out string result);
        bool InitEditor(string basePath, out int handle, out string moduleDesc);
        bool ShowPIDialog(int handle, string config, out string result, IntPtr window);
        bool PresetCommand(int handle, string config, out string result);
        bool CloseEditor(int handle);
    }
}
