/*
 * Keeps the native records of server plug-ins and their connections. InitServers wraps each
 * library's IServerPlugin in a CDLLServerManager and a reference-counted CServerContainer. The
 * container's index in g_pstServers is the server handle. CreateInstance appends a
 * CServerInstanceContainer, whose address is the instance handle, to the server's instance list.
 * That container gathers connection keys and values, holds a rooted IServerSession after Connect,
 * and caches the current folder's subfolders and items for indexed lookup. Managed objects sit in
 * int slots as GCHandles. Release finalizes either container kind when its count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NexusNWInterface;

/// <summary>
/// The server list, its containers and the exports around them that Module1 lacks.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Stored in m_iKind so Release can pick the right finalize; any kind other than KIND_SERVER is
    /// finalized as an instance.
    /// </summary>
    internal const int KIND_SERVER = 1;
    internal const int KIND_INSTANCE = 2;

    /// <summary>The server entries; null before InitServers and after ReleaseServers.</summary>
    internal unsafe static ServerList* g_pstServers;

    /// <summary>
    /// Every list shares the ServerArray layout; a new list is empty with no entry buffer, and
    /// AppendEntry allocates the buffer on the first add.
    /// </summary>
    internal unsafe static void* NewArray()
    {
        ServerArray* array = (ServerArray*)@new((uint)sizeof(ServerArray));
        array->m_pVtbl = 0;
        array->m_nCount = 0;
        array->m_nCapacity = 0;
        array->m_pEntries = 0;
        return array;
    }

    /// <summary>
    /// Frees only the pointer buffer and the array itself; the entries belong to the caller, who
    /// frees them first, as DeleteStrings and ClearCache do.
    /// </summary>
    internal unsafe static void DeleteArray(void* this_)
    {
        ServerArray* array = (ServerArray*)this_;
        if (array->m_pEntries != 0)
        {
            FreeBytes((void*)array->m_pEntries);
        }
        delete(this_);
    }

    internal unsafe static void AppendEntry(void* this_, void* Entry)
    {
        ServerArray* array = (ServerArray*)this_;
        // Grows only when full, with capacity going 0 → 8 → 16 → 32. For example, appending the
        // ninth entry copies 8 pointers into a new 64-byte buffer of 16 slots.
        if (array->m_nCount == array->m_nCapacity)
        {
            int capacity = ((array->m_nCapacity == 0) ? 8 : (array->m_nCapacity * 2));
            // Four bytes per slot, because every entry pointer is an int in this layout.
            int* entries = (int*)AllocBytes((uint)(capacity * 4));
            for (int i = 0; i < array->m_nCount; i++)
            {
                entries[i] = ((int*)array->m_pEntries)[i];
            }
            if (array->m_pEntries != 0)
            {
                FreeBytes((void*)array->m_pEntries);
            }
            array->m_pEntries = (int)entries;
            array->m_nCapacity = capacity;
        }
        ((int*)array->m_pEntries)[array->m_nCount] = (int)Entry;
        array->m_nCount++;
    }

    /// <summary>
    /// Removes only the first slot equal to Entry and shifts later slots left to keep the order;
    /// for example, removing B from [A,B,C] leaves [A,C] with count 2. An absent entry leaves the
    /// array unchanged, and the entry itself is never freed.
    /// </summary>
    internal unsafe static void RemoveEntry(void* this_, void* Entry)
    {
        ServerArray* array = (ServerArray*)this_;
        int* entries = (int*)array->m_pEntries;
        for (int i = 0; i < array->m_nCount; i++)
        {
            if (entries[i] == (int)Entry)
            {
                array->m_nCount--;
                for (; i < array->m_nCount; i++)
                {
                    entries[i] = entries[i + 1];
                }
                break;
            }
        }
    }

    /// <summary>Entry iIndex, or null when there is none.</summary>
    internal unsafe static void* GetEntry(void* this_, int iIndex)
    {
        ServerArray* array = (ServerArray*)this_;
        // This bounds check makes every get_internal overload return null for a bad index instead
        // of reading outside the buffer.
        if (iIndex < 0 || iIndex >= array->m_nCount)
        {
            return null;
        }
        return (void*)((int*)array->m_pEntries)[iIndex];
    }

    /// <summary>
    /// The overloads only cast the stored pointer to the type that list holds; nothing checks that
    /// the entry really is of that type.
    /// </summary>
    internal unsafe static CServerContainer* get_internal(ServerArray* this_, int iIndex)
    {
        return (CServerContainer*)GetEntry(this_, iIndex);
    }

    internal unsafe static CMLString* get_internal(StringArray* this_, int iIndex)
    {
        return (CMLString*)GetEntry(this_, iIndex);
    }

    internal unsafe static CAssetCache* get_internal(AssetCacheArray* this_, int iIndex)
    {
        return (CAssetCache*)GetEntry(this_, iIndex);
    }

    internal unsafe static CRule* get_internal(RuleArray* this_, int iIndex)
    {
        return (CRule*)GetEntry(this_, iIndex);
    }

    /// <summary>Roots a managed object in an int slot, as a gcroot member does.</summary>
    internal static int RootObject(object value)
    {
        // A normal GCHandle keeps the object from being collected while only native memory refers
        // to it; each RootObject needs exactly one FreeRoot.
        return (int)GCHandle.ToIntPtr(GCHandle.Alloc(value));
    }

    internal static object GetRooted(int hRoot)
    {
        // 0 marks an empty slot, so unset handles read back as null instead of being passed to
        // FromIntPtr.
        return (hRoot == 0) ? null : GCHandle.FromIntPtr((IntPtr)hRoot).Target;
    }

    internal static void FreeRoot(int hRoot)
    {
        if (hRoot != 0)
        {
            GCHandle.FromIntPtr((IntPtr)hRoot).Free();
        }
    }

    internal unsafe static void SetString(CMLString* this_, string strValue)
    {
        // Encodes with the system's default encoding and appends a NUL terminator; null is stored
        // the same way as an empty string.
        byte[] bytes = Encoding.Default.GetBytes((strValue ?? "") + "\0");
        fixed (byte* pszString = bytes)
        {
            // The pinned bytes are valid only inside this fixed block, so the sbyte* overload
            // receives a pointer that lives only for the duration of the call.
            SetString(this_, (sbyte*)pszString);
        }
    }

    internal unsafe static string GetManagedString(CMLString* this_)
    {
        sbyte* pszString = Get(this_);
        // A null text pointer returns null, not "". Otherwise the text up to the NUL is decoded
        // with the same default encoding SetString used.
        return (pszString == null) ? null : new string(pszString, 0, (int)strlen(pszString), Encoding.Default);
    }

    /// <summary>
    /// A heap CMLString for list entries; its text pointer starts at 0 before SetString fills it.
    /// </summary>
    internal unsafe static CMLString* NewString(string strValue)
    {
        CMLString* this_ = (CMLString*)@new((uint)sizeof(CMLString));
        this_->m_pVtbl = 0;
        this_->m_pszString = 0;
        SetString(this_, strValue);
        return this_;
    }

    /// <summary>
    /// Each entry's text is reset and its CMLString deleted before the array itself is deleted.
    /// </summary>
    internal unsafe static void DeleteStrings(StringList* this_)
    {
        for (int i = 0; i < GetNumObjects((StringArray*)this_); i++)
        {
            CMLString* entry = get_internal((StringArray*)this_, i);
            ResetString(entry);
            delete(entry);
        }
        DeleteArray(this_);
    }

    /// <summary>A BSTR of a managed string; null stays null.</summary>
    internal unsafe static char* MakeBSTR(string strValue)
    {
        // A null managed string gives a null BSTR rather than an empty one.
        if (strValue == null)
        {
            return null;
        }
        // fixed pins the string while SysAllocString copies it into a new BSTR, which the caller
        // then owns.
        fixed (char* pszValue = strValue)
        {
            return SysAllocString(pszValue);
        }
    }

    /// <summary>
    /// The plug-in is stored as a GCHandle in the CDLLServerManager that the container's manager
    /// pointer leads to.
    /// </summary>
    internal unsafe static IServerPlugin GetPlugin(CServerContainer* this_)
    {
        CDLLServerManager* manager = (CDLLServerManager*)GetServerManager(this_);
        return (IServerPlugin)GetRooted(manager->m_hPlugin);
    }

    /// <summary>
    /// Null while m_hSession is 0, which is the case before Connect succeeds and after
    /// CloseSession.
    /// </summary>
    internal unsafe static IServerSession GetSession(CServerInstanceContainer* this_)
    {
        return (IServerSession)GetRooted(this_->m_hSession);
    }

    /// <summary>The server manager of a library, or null when the library holds no server plug-in.</summary>
    internal unsafe static CDLLServerManager* CreateDLLServerManager(string strFile)
    {
        HINSTANCE__* hModule;
        fixed (char* pszFile = strFile)
        {
            hModule = LoadLibraryW(pszFile);
        }
        // A file that cannot be loaded yields null, and InitServers skips it.
        if (hModule == null)
        {
            return null;
        }
        IServerPlugin plugin = CreateModuleObject(hModule, typeof(IServerPlugin)) as IServerPlugin;
        if (plugin == null)
        {
            // A library without a plug-in is freed at once, so only libraries that hold one stay
            // loaded.
            FreeLibrary(hModule);
            return null;
        }
        CDLLServerManager* manager = (CDLLServerManager*)@new((uint)sizeof(CDLLServerManager));
        manager->m_ServerManager.m_pVtbl = 0;
        manager->m_hModule = (int)hModule;
        manager->m_hPlugin = RootObject(plugin);
        return manager;
    }

    /// <summary>
    /// Frees the plug-in's handle before FreeLibrary unloads its library, and zeroes both fields.
    /// </summary>
    internal unsafe static void finalize(CDLLServerManager* this_)
    {
        FreeRoot(this_->m_hPlugin);
        this_->m_hPlugin = 0;
        FreeLibrary((HINSTANCE__*)this_->m_hModule);
        this_->m_hModule = 0;
    }

    internal unsafe static CServerContainer* CreateServerContainer(CServerManager* pManager)
    {
        // Starts with one reference, taken for its slot in g_pstServers, and an empty instance
        // list.
        CServerContainer* this_ = (CServerContainer*)@new((uint)sizeof(CServerContainer));
        this_->m_RefObject.m_RefObject.m_iKind = KIND_SERVER;
        this_->m_RefObject.m_RefObject.m_iRefCount = 1;
        this_->m_pManager = (int)pManager;
        this_->m_pInstances = (int)NewArray();
        return this_;
    }

    internal unsafe static void finalize(CServerContainer* this_)
    {
        // DestroyInstance removes entry 0 each time, so the loop takes instances from the front
        // until the list is empty.
        InstanceArray* instances = (InstanceArray*)this_->m_pInstances;
        while (GetNumObjects(instances) > 0)
        {
            DestroyInstance(this_, (CServerInstanceContainer*)GetEntry(instances, 0));
        }
        DeleteArray(instances);
        // The manager is finalized last, after every instance of this server is destroyed, so the
        // plug-in library is unloaded only after their sessions are closed.
        CDLLServerManager* manager = (CDLLServerManager*)GetServerManager(this_);
        finalize(manager);
        delete(manager);
    }

    internal unsafe static CServerInstanceContainer* CreateInstance(CServerContainer* pServer)
    {
        if (pServer == null)
        {
            return null;
        }
        // The new instance starts with one reference, no session, empty key, value and cache
        // lists, and empty folder strings; its address becomes the instance handle.
        CServerInstanceContainer* this_ = (CServerInstanceContainer*)@new((uint)sizeof(CServerInstanceContainer));
        this_->m_RefObject.m_RefObject.m_iKind = KIND_INSTANCE;
        this_->m_RefObject.m_RefObject.m_iRefCount = 1;
        this_->m_pServer = (int)pServer;
        this_->m_hSession = 0;
        this_->m_pKeys = (int)NewArray();
        this_->m_pValues = (int)NewArray();
        this_->m_FolderName.m_pVtbl = 0;
        this_->m_FolderName.m_pszString = 0;
        this_->m_FolderID.m_pVtbl = 0;
        this_->m_FolderID.m_pszString = 0;
        this_->m_pFolders = (int)NewArray();
        this_->m_pItems = (int)NewArray();
        AppendEntry((void*)pServer->m_pInstances, this_);
        return this_;
    }

    internal unsafe static void DestroyInstance(CServerContainer* pServer, CServerInstanceContainer* pInstance)
    {
        RemoveEntry((void*)pServer->m_pInstances, pInstance);
        // The instance is removed from the server's list before ReleaseEntry is given it.
        ReleaseEntry((InstanceList*)pServer->m_pInstances, pInstance);
    }

    internal unsafe static void CloseSession(CServerInstanceContainer* this_)
    {
        // With no session, Dispose is skipped, FreeRoot does nothing and m_hSession stays 0.
        IServerSession session = GetSession(this_);
        if (session != null)
        {
            session.Dispose();
        }
        FreeRoot(this_->m_hSession);
        this_->m_hSession = 0;
    }

    /// <summary>
    /// Reached from Release once the count reaches 0. It closes the session, then frees the cached
    /// entries with their arrays, the key and value lists and the two folder strings.
    /// </summary>
    internal unsafe static void finalize(CServerInstanceContainer* this_)
    {
        CloseSession(this_);
        ClearCache((AssetCacheList*)this_->m_pFolders);
        ClearCache((AssetCacheList*)this_->m_pItems);
        DeleteArray((void*)this_->m_pFolders);
        DeleteArray((void*)this_->m_pItems);
        DeleteStrings((StringList*)this_->m_pKeys);
        DeleteStrings((StringList*)this_->m_pValues);
        ResetString(&this_->m_FolderName);
        ResetString(&this_->m_FolderID);
    }

    /// <summary>Drops a reference; the last one finalizes and deletes the object.</summary>
    internal unsafe static uint Release(CGenericRefObject* this_)
    {
        // InterlockedDecrement makes the decrement atomic, so only one caller sees 0 and runs
        // finalize.
        int iRefCount = InterlockedDecrement(&this_->m_RefObject.m_iRefCount);
        if (iRefCount == 0)
        {
            // The kind tag selects the finalize overload; the memory is deleted for both kinds.
            if (this_->m_RefObject.m_iKind == KIND_SERVER)
            {
                finalize((CServerContainer*)this_);
            }
            else
            {
                finalize((CServerInstanceContainer*)this_);
            }
            delete(this_);
        }
        // Returns the remaining count; for example, a count of 2 returns 1 and leaves the object
        // alive.
        return (uint)iRefCount;
    }

    internal unsafe static void finalize(CAssetCache* this_)
    {
        ResetString(&this_->m_Name);
        ResetString(&this_->m_ID);
    }

    internal unsafe static void ClearCache(AssetCacheList* this_)
    {
        for (int i = 0; i < GetNumObjects((AssetCacheArray*)this_); i++)
        {
            // Each cached entry is passed to DeleteEntry. Zeroing the count afterwards keeps the
            // buffer and its capacity for the next MoveTo.
            DeleteEntry(this_, get_internal((AssetCacheArray*)this_, i));
        }
        ((ServerArray*)this_)->m_nCount = 0;
    }

    /// <summary>Makes id the current folder and caches its entries; an unknown id leads to the root (false).</summary>
    internal unsafe static bool MoveTo(CServerInstanceContainer* this_, string strID)
    {
        // The session is used unchecked here, so every caller ensures m_hSession is set before
        // calling.
        IServerSession session = GetSession(this_);
        string strName = null;
        // A null ID, or one the session does not report as a folder, falls back to RootID, and the
        // method returns false.
        bool result = strID != null && session.GetFolder(strID, out strName);
        if (!result)
        {
            strID = session.RootID;
            session.GetFolder(strID, out strName);
        }
        SetString(&this_->m_FolderName, strName);
        SetString(&this_->m_FolderID, strID);
        AssetCacheList* folders = (AssetCacheList*)this_->m_pFolders;
        AssetCacheList* items = (AssetCacheList*)this_->m_pItems;
        ClearCache(folders);
        ClearCache(items);
        // A null listing counts as an empty folder. Entries are sorted into folders or items by
        // IsFolder in the session's order, so folder index 0 is the first folder the session
        // listed.
        foreach (ServerItem item in session.List(strID) ?? new ServerItem[0])
        {
            CAssetCache* entry = (CAssetCache*)@new((uint)sizeof(CAssetCache));
            entry->m_Name.m_pVtbl = 0;
            entry->m_Name.m_pszString = 0;
            entry->m_ID.m_pVtbl = 0;
            entry->m_ID.m_pszString = 0;
            SetString(&entry->m_Name, item.Name);
            SetString(&entry->m_ID, item.ID);
            AppendEntry(item.IsFolder ? folders : items, entry);
        }
        return result;
    }

    /// <summary>Connects with the values set so far and goes to the server's root folder.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Connect(CServerInstanceContainer* this_)
    {
        StringArray* keys = (StringArray*)this_->m_pKeys;
        StringArray* values = (StringArray*)this_->m_pValues;
        Dictionary<string, string> connectValues = new Dictionary<string, string>();
        // SetServerInstanceKLV appends keys and values in pairs, so index i in both lists belongs
        // together.
        for (int i = 0; i < GetNumObjects(keys); i++)
        {
            connectValues[GetManagedString(get_internal(keys, i))] = GetManagedString(get_internal(values, i));
        }
        // The plug-in receives all values at once; a null session returns false and leaves any
        // earlier session in place.
        IServerSession session = GetPlugin((CServerContainer*)this_->m_pServer).Connect(connectValues);
        if (session == null)
        {
            return false;
        }
        // The previous session is disposed only after the new one exists, and the new one is
        // rooted in its place.
        CloseSession(this_);
        this_->m_hSession = RootObject(session);
        // Going to RootID fills the folder caches; the result is ignored because the root is also
        // the fallback.
        MoveTo(this_, session.RootID);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetCurrentFolderItem(CServerInstanceContainer* psInstance, char** bstrFolderName, char** bstrFolderID)
    {
        // Without a session the call returns false instead of returning BSTRs for folder strings
        // that Connect never set.
        if (psInstance->m_hSession == 0)
        {
            return false;
        }
        *bstrFolderName = MyMakeBSTR(Get(&psInstance->m_FolderName));
        *bstrFolderID = MyMakeBSTR(Get(&psInstance->m_FolderID));
        return true;
    }

    /// <summary>
    /// Goes to the folder with that ID. ".." is the parent when the current folder lists one, else the
    /// current folder; an ID that is no folder leads to the root.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SetPathID(CServerInstanceContainer* psInstance, char* bstrFolderID)
    {
        if (psInstance->m_hSession == 0)
        {
            return false;
        }
        string strID = (bstrFolderID == null) ? null : new string(bstrFolderID);
        // If the current folder F lists a folder entry named ".." with ID P, strID becomes P.
        // Without such an entry, strID stays F and MoveTo reloads F. If several such entries
        // exist, the last one wins.
        if (strID == "..")
        {
            strID = GetManagedString(&psInstance->m_FolderID);
            AssetCacheArray* folders = (AssetCacheArray*)psInstance->m_pFolders;
            for (int i = 0; i < GetNumObjects(folders); i++)
            {
                if (GetManagedString(&get_internal(folders, i)->m_Name) == "..")
                {
                    strID = GetManagedString(&get_internal(folders, i)->m_ID);
                }
            }
        }
        // A null ID goes to the root through MoveTo's fallback and returns false.
        return MoveTo(psInstance, strID);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetCachedItem(AssetCacheArray* pCache, int iNr, char** bstrItem, char** bstrItemID)
    {
        CAssetCache* entry = get_internal(pCache, iNr);
        if (entry == null)
        {
            return false;
        }
        *bstrItem = MyMakeBSTR(Get(&entry->m_Name));
        *bstrItemID = MyMakeBSTR(Get(&entry->m_ID));
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetFolderItem(CServerInstanceContainer* psInstance, int iNr, char** bstrItem, char** bstrItemID)
    {
        // The session check comes first, so both lookups return false before Connect, when the
        // caches are still empty.
        return psInstance->m_hSession != 0 && GetCachedItem((AssetCacheArray*)psInstance->m_pFolders, iNr, bstrItem, bstrItemID);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetItem(CServerInstanceContainer* psInstance, int iNr, char** bstrItem, char** bstrItemID)
    {
        return psInstance->m_hSession != 0 && GetCachedItem((AssetCacheArray*)psInstance->m_pItems, iNr, bstrItem, bstrItemID);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetItemMetaData(CServerInstanceContainer* psInstance, char* bstrItemID, char* bstrMetaID, char** bstrMetaData)
    {
        if (psInstance->m_hSession == 0 || bstrItemID == null || bstrMetaID == null)
        {
            return false;
        }
        // A null value from GetMetaData means no such value; the method returns false and leaves
        // bstrMetaData unwritten.
        string strValue = GetSession(psInstance).GetMetaData(new string(bstrItemID), new string(bstrMetaID));
        if (strValue == null)
        {
            return false;
        }
        *bstrMetaData = MakeBSTR(strValue);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool InitServers(char* bstrBasePath)
    {
        // Releasing first means that a call with a bad path leaves g_pstServers null, so the
        // exports that check it return false.
        ReleaseServers();
        string strBasePath = (bstrBasePath == null) ? null : new string(bstrBasePath);
        if (string.IsNullOrEmpty(strBasePath) || !Directory.Exists(strBasePath))
        {
            return false;
        }
        string[] astrFiles = Directory.GetFiles(strBasePath, "*.dll");
        Array.Sort(astrFiles, StringComparer.OrdinalIgnoreCase);
        // The list is created even if no DLL holds a plug-in, so an empty folder still returns
        // true with no servers.
        g_pstServers = (ServerList*)NewArray();
        foreach (string strFile in astrFiles)
        {
            CDLLServerManager* manager = CreateDLLServerManager(strFile);
            if (manager != null)
            {
                // The server's index in this list is its handle, and GetServer looks it up by that
                // index.
                AppendEntry(g_pstServers, CreateServerContainer((CServerManager*)manager));
            }
        }
        return true;
    }

    /// <summary>Releases the servers with their instances, the CML rules and the DirectAPI.</summary>
    internal unsafe static void ReleaseServers()
    {
        // The rule catalogue and the DirectAPI editor are released before the server list is
        // checked, so they go even when no servers exist.
        ReleaseCMLRules();
        ReleaseDirectAPI();
        ServerList* servers = g_pstServers;
        if (servers == null)
        {
            return;
        }
        // The global is cleared before the entries are released, so during teardown the entry
        // points that check it already return false.
        g_pstServers = null;
        // Servers are passed to ReleaseEntry in reverse order, from the last loaded to the first.
        for (int i = GetNumObjects((ServerArray*)servers) - 1; i >= 0; i--)
        {
            ReleaseEntry(servers, get_internal((ServerArray*)servers, i));
        }
        DeleteArray(servers);
    }

    /// <summary>The server entry of a server handle (its index), or null.</summary>
    internal unsafe static CServerContainer* GetServer(int iHandle)
    {
        // A handle outside 0 to count−1 yields null through GetEntry's bounds check.
        return (g_pstServers == null) ? null : get_internal((ServerArray*)g_pstServers, iHandle);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerGUID(int iNr, char** bstrGUID, int* iHandle)
    {
        CServerContainer* server = GetServer(iNr);
        if (server == null)
        {
            return false;
        }
        *bstrGUID = MakeBSTR(GetPlugin(server).GUID);
        *iHandle = iNr;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerName(int iNr, char** bstrName, int* iHandle)
    {
        CServerContainer* server = GetServer(iNr);
        if (server == null)
        {
            return false;
        }
        *bstrName = MakeBSTR(GetPlugin(server).Name);
        *iHandle = iNr;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerKey(ServerKey[] aKeys, int iNr, char** bstrInternalKey, char** bstrReadableName, char** bstrDescription)
    {
        // A plug-in with a null key array, or an index outside it, returns false with nothing
        // written.
        if (aKeys == null || iNr < 0 || iNr >= aKeys.Length)
        {
            return false;
        }
        *bstrInternalKey = MakeBSTR(aKeys[iNr].Key);
        *bstrReadableName = MakeBSTR(aKeys[iNr].Name);
        *bstrDescription = MakeBSTR(aKeys[iNr].Description);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerConnectKLV(int iHandle, int iNr, char** bstrInternalKey, char** bstrReadableName, char** bstrDescription)
    {
        CServerContainer* server = GetServer(iHandle);
        return server != null && GetServerKey(GetPlugin(server).ConnectKeys, iNr, bstrInternalKey, bstrReadableName, bstrDescription);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetServerAssetMetadataKLV(int iHandle, int iNr, char** bstrInternalKey, char** bstrReadableName, char** bstrDescription)
    {
        CServerContainer* server = GetServer(iHandle);
        return server != null && GetServerKey(GetPlugin(server).MetaDataKeys, iNr, bstrInternalKey, bstrReadableName, bstrDescription);
    }

    /// <summary>Sets the value of a connection key for the next ConnectInstance.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SetServerInstanceKLV(int iInstanceHandle, char* bstrInternalKey, char* bstrValue)
    {
        if (g_pstServers == null || iInstanceHandle == 0 || bstrInternalKey == null)
        {
            return false;
        }
        // The handle is cast straight to a container, so it must be an address returned by
        // CreateInstance.
        CServerInstanceContainer* psInstance = (CServerInstanceContainer*)iInstanceHandle;
        string strKey = new string(bstrInternalKey);
        // A null value is stored as an empty string, so the key is still passed to Connect.
        string strValue = (bstrValue == null) ? "" : new string(bstrValue);
        StringArray* keys = (StringArray*)psInstance->m_pKeys;
        for (int i = 0; i < GetNumObjects(keys); i++)
        {
            // Keys are compared case-sensitively; an existing key only has its value replaced, at
            // the same index in m_pValues.
            if (GetManagedString(get_internal(keys, i)) == strKey)
            {
                SetString(get_internal((StringArray*)psInstance->m_pValues, i), strValue);
                return true;
            }
        }
        // A new key is appended together with its value, so both lists keep the same length.
        AppendEntry(keys, NewString(strKey));
        AppendEntry((void*)psInstance->m_pValues, NewString(strValue));
        return true;
    }
}
