// Layouts of the library's objects as the 32-bit library keeps them: every pointer is an int, and the
// offsets Module1 reads are those of the fields below.

/// <summary>Layout of every array and list: the count at +4, the capacity at +8, the entries' pointers at +12.</summary>
internal struct ServerArray
{
    public int m_pVtbl;
    public int m_nCount;
    public int m_nCapacity;
    public int m_pEntries;
}

internal struct ServerList
{
    public ServerArray m_Array;
}

internal struct InstanceArray
{
    public ServerArray m_Array;
}

internal struct InstanceList
{
    public ServerArray m_Array;
}

internal struct StringArray
{
    public ServerArray m_Array;
}

internal struct StringList
{
    public ServerArray m_Array;
}

internal struct RuleArray
{
    public ServerArray m_Array;
}

internal struct RuleList
{
    public ServerArray m_Array;
}

internal struct AssetCacheArray
{
    public ServerArray m_Array;
}

internal struct AssetCacheList
{
    public ServerArray m_Array;
}

/// <summary>A narrow string: its text (AllocBytes) at +4, 0 when empty.</summary>
internal struct CMLString
{
    public int m_pVtbl;
    public int m_pszString;
}

/// <summary>The kind of object (the vtable of the original) at +0, the reference count at +4.</summary>
internal struct CRefObject
{
    public int m_iKind;
    public int m_iRefCount;
}

internal struct CGenericRefObject
{
    public CRefObject m_RefObject;
}

internal struct CServerManager
{
    public int m_pVtbl;
}

/// <summary>A server manager whose server is the plug-in of a library.</summary>
internal struct CDLLServerManager
{
    public CServerManager m_ServerManager;
    public int m_hModule;   // HINSTANCE__*
    public int m_hPlugin;   // GCHandle of the IServerPlugin
}

internal struct ServerManagerPtr
{
    public int m_pManager;  // CDLLServerManager*
}

/// <summary>An entry of g_pstServers.</summary>
internal struct CServerContainer
{
    public CGenericRefObject m_RefObject;
    public int m_pManager;    // +8 CServerManager*
    public int m_pInstances;  // +12 InstanceList*
}

/// <summary>A connection to a server: its handle is the address of this object.</summary>
internal struct CServerInstanceContainer
{
    public CGenericRefObject m_RefObject;
    public int m_pServer;         // +8 CServerContainer*, the owner
    public int m_hSession;        // +12 GCHandle of the IServerSession, 0 until connected
    public int m_pKeys;           // +16 StringList* of the connection keys
    public int m_pValues;         // +20 StringList* of their values
    public CMLString m_FolderName; // +24 the current folder
    public CMLString m_FolderID;   // +32
    public int m_pFolders;        // +40 AssetCacheList* of the current folder's folders
    public int m_pItems;          // +44 AssetCacheList* of its items
}

/// <summary>An entry of the current folder.</summary>
internal struct CAssetCache
{
    public CMLString m_Name;
    public CMLString m_ID;
}

internal struct CRule
{
    public CMLString m_GUID;
    public CMLString m_Title;
    public CMLString m_Description;
    public CMLString m_Arguments;
    public CMLString m_DLL;
}

/// <summary>A rule library while its rules are read: the provider at +4, the library's handle at +8.</summary>
internal struct CCMLAPIContainer
{
    public int m_pVtbl;
    public int m_hProvider;  // GCHandle of the ICMLRuleProvider
    public int m_hModule;    // HINSTANCE__*
}
