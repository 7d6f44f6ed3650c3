/*
 * Exposes Module1's functions as public static methods that take and return IntPtr instead of raw
 * pointers. Each wrapper narrows handles to int with ToInt and gives Module1 the addresses of
 * local char* or int variables to fill. It then copies those locals into the out or ref
 * parameters. The locals start as null or 0, so any out value that Module1 does not write comes
 * back as IntPtr.Zero. The static constructor runs Module1.ModuleConstructor before the first
 * export executes.
 */
using System;

namespace NexusNWInterface
{
    /// <summary>
    /// The library's exported functions. Strings are BSTRs: the caller frees those it gets back and owns
    /// those it passes. A server handle is the server's number, an instance handle the instance's address;
    /// 0 is none. Every function answers false before InitServers and after ReleaseServers.
    /// </summary>
    public static unsafe class Exports
    {
        /// <summary>
        /// The runtime runs this once, before any static member of Exports is used, so Module1's
        /// setup always precedes the first exported call.
        /// </summary>
        static Exports()
        {
            Module1.ModuleConstructor();
        }

        /// <summary>
        /// Keeps the low 32 bits of the value through ToInt64 and an unchecked cast, which is the
        /// whole address in the 32-bit process the layouts describe; for example, 0x00A1F2C0 passes
        /// through unchanged.
        /// </summary>
        private static int ToInt(IntPtr value)
        {
            return unchecked((int)value.ToInt64());
        }

        /// <summary>
        /// On success Module1 writes iNr itself back as the handle, so the returned server handle
        /// is the server's index; handle stays 0 when iNr matches no server.
        /// </summary>
        public static bool GetServerGUID(int iNr, out IntPtr bstrGUID, out IntPtr iHandle)
        {
            char* bstr = null;
            int handle = 0;
            bool result = Module1.GetServerGUID(iNr, &bstr, &handle);
            bstrGUID = (IntPtr)bstr;
            iHandle = (IntPtr)handle;
            return result;
        }

        public static bool GetServerName(int iNr, out IntPtr bstrName, out IntPtr iHandle)
        {
            char* bstr = null;
            int handle = 0;
            bool result = Module1.GetServerName(iNr, &bstr, &handle);
            bstrName = (IntPtr)bstr;
            iHandle = (IntPtr)handle;
            return result;
        }

        /// <summary>
        /// iHandle is a server handle from GetServerGUID or GetServerName, and iNr selects one of
        /// that plug-in's connection keys; the three BSTRs stay zero when iNr lies outside the
        /// plug-in's key array.
        /// </summary>
        public static bool GetServerConnectKLV(IntPtr iHandle, int iNr, out IntPtr bstrInternalKey, out IntPtr bstrReadableName, out IntPtr bstrDescription)
        {
            char* key = null, name = null, description = null;
            bool result = Module1.GetServerConnectKLV(ToInt(iHandle), iNr, &key, &name, &description);
            bstrInternalKey = (IntPtr)key;
            bstrReadableName = (IntPtr)name;
            bstrDescription = (IntPtr)description;
            return result;
        }

        /// <summary>
        /// Works like GetServerConnectKLV, but enumerates the plug-in's metadata keys, whose
        /// internal names are the bstrMetaID values GetItemMetaData accepts.
        /// </summary>
        public static bool GetServerAssetMetadataKLV(IntPtr iHandle, int iNr, out IntPtr bstrInternalKey, out IntPtr bstrReadableName, out IntPtr bstrDescription)
        {
            char* key = null, name = null, description = null;
            bool result = Module1.GetServerAssetMetadataKLV(ToInt(iHandle), iNr, &key, &name, &description);
            bstrInternalKey = (IntPtr)key;
            bstrReadableName = (IntPtr)name;
            bstrDescription = (IntPtr)description;
            return result;
        }

        /// <summary>
        /// The handle travels both ways: the caller's current value goes in, and whatever Module1
        /// leaves in handle is copied back, even when the call returns false.
        /// </summary>
        public static bool CreateServerInstance(IntPtr iServerHandle, ref IntPtr iInstanceHandle)
        {
            int handle = ToInt(iInstanceHandle);
            bool result = Module1.CreateServerInstance(ToInt(iServerHandle), &handle);
            iInstanceHandle = (IntPtr)handle;
            return result;
        }

        /// <summary>
        /// Both BSTRs are only read; the caller still owns them and frees them after the call.
        /// </summary>
        public static bool SetServerInstanceKLV(IntPtr iInstanceHandle, IntPtr bstrInternalKey, IntPtr bstrValue)
        {
            return Module1.SetServerInstanceKLV(ToInt(iInstanceHandle), (char*)bstrInternalKey, (char*)bstrValue);
        }

        /// <summary>
        /// A repeated call first releases every server, instance, rule catalogue and DirectAPI
        /// editor built so far, and then starts over from the given folder.
        /// </summary>
        public static bool InitServers(IntPtr bstrBasePath)
        {
            return Module1.InitServers((char*)bstrBasePath);
        }

        public static void ReleaseServers()
        {
            Module1.ReleaseServers();
        }

        /// <summary>
        /// The two folder BSTRs stay zero unless Module1 writes them; when it does, the caller
        /// frees them.
        /// </summary>
        public static bool ConnectInstance(IntPtr iInstanceHandle, out IntPtr bstrCurrentFolderName, out IntPtr bstrCurrentFolderID)
        {
            char* name = null, id = null;
            bool result = Module1.ConnectInstance(ToInt(iInstanceHandle), &name, &id);
            bstrCurrentFolderName = (IntPtr)name;
            bstrCurrentFolderID = (IntPtr)id;
            return result;
        }

        /// <summary>
        /// The final value of handle is copied back to the caller's variable even when the call
        /// fails, just as in CreateServerInstance.
        /// </summary>
        public static bool ReleaseInstance(ref IntPtr iInstanceHandle)
        {
            int handle = ToInt(iInstanceHandle);
            bool result = Module1.ReleaseInstance(&handle);
            iInstanceHandle = (IntPtr)handle;
            return result;
        }

        /// <summary>
        /// Each successful call yields two caller-owned BSTRs for one entry: its display name and
        /// the ID used with SetServerPathID or GetItemMetaData.
        /// </summary>
        public static bool GetServerItem(IntPtr iInstanceHandle, int iNr, out IntPtr bstrItem, out IntPtr bstrItemID)
        {
            char* item = null, id = null;
            bool result = Module1.GetServerItem(ToInt(iInstanceHandle), iNr, &item, &id);
            bstrItem = (IntPtr)item;
            bstrItemID = (IntPtr)id;
            return result;
        }

        public static bool GetServerFolderItem(IntPtr iInstanceHandle, int iNr, out IntPtr bstrItem, out IntPtr bstrItemID)
        {
            char* item = null, id = null;
            bool result = Module1.GetServerFolderItem(ToInt(iInstanceHandle), iNr, &item, &id);
            bstrItem = (IntPtr)item;
            bstrItemID = (IntPtr)id;
            return result;
        }

        public static bool SetServerPathID(IntPtr iInstanceHandle, IntPtr bstrPathID)
        {
            return Module1.SetServerPathID(ToInt(iInstanceHandle), (char*)bstrPathID);
        }

        /// <summary>
        /// The name and ID describe the folder most recently reached through ConnectInstance or
        /// SetServerPathID.
        /// </summary>
        public static bool GetServerCurrentFolderItem(IntPtr iInstanceHandle, out IntPtr bstrPathName, out IntPtr bstrPathID)
        {
            char* name = null, id = null;
            bool result = Module1.GetServerCurrentFolderItem(ToInt(iInstanceHandle), &name, &id);
            bstrPathName = (IntPtr)name;
            bstrPathID = (IntPtr)id;
            return result;
        }

        /// <summary>
        /// bstrMetaID is one of the internal keys listed by GetServerAssetMetadataKLV; bstrMetaData
        /// stays zero when Module1 writes nothing.
        /// </summary>
        public static bool GetItemMetaData(IntPtr iInstanceHandle, IntPtr bstrItemID, IntPtr bstrMetaID, out IntPtr bstrMetaData)
        {
            char* data = null;
            bool result = Module1.GetItemMetaData(ToInt(iInstanceHandle), (char*)bstrItemID, (char*)bstrMetaID, &data);
            bstrMetaData = (IntPtr)data;
            return result;
        }

        public static bool StartUseDirectAPI(IntPtr bstrAPIPath)
        {
            return Module1.StartUseDirectAPI((char*)bstrAPIPath);
        }

        public static void StopUseDirectAPI()
        {
            Module1.StopUseDirectAPI();
        }

        /// <summary>
        /// Needs an editor loaded by StartUseDirectAPI; the result BSTR stays zero when the command
        /// fails.
        /// </summary>
        public static bool DirectAPICommand(IntPtr bstrCommand, out IntPtr bstrResult)
        {
            char* bstr = null;
            bool result = Module1.DirectAPICommand((char*)bstrCommand, &bstr);
            bstrResult = (IntPtr)bstr;
            return result;
        }

        /// <summary>
        /// The handle returned here is the editor's own number from the DirectAPI, not the address
        /// of an instance container, and it is what the other DirectAPI exports expect.
        /// </summary>
        public static bool DirectAPIInitEditor(IntPtr bstrBasePath, out IntPtr iInstanceHandle, out IntPtr bstrModuleDesc)
        {
            int handle = 0;
            char* bstr = null;
            bool result = Module1.DirectAPIInitEditor((char*)bstrBasePath, &handle, &bstr);
            iInstanceHandle = (IntPtr)handle;
            bstrModuleDesc = (IntPtr)bstr;
            return result;
        }

        /// <summary>
        /// iWindow passes through unchanged, not narrowed with ToInt like the handle; bstrResult
        /// can be set even when false comes back, so the caller checks it either way.
        /// </summary>
        public static bool DirectAPIShowPIDialog(IntPtr iInstanceHandle, IntPtr bstrConfig, out IntPtr bstrResult, IntPtr iWindow)
        {
            char* bstr = null;
            bool result = Module1.DirectAPIShowPIDialog(ToInt(iInstanceHandle), (char*)bstrConfig, &bstr, iWindow);
            bstrResult = (IntPtr)bstr;
            return result;
        }

        public static bool DirectAPIPresetCommand(IntPtr iInstanceHandle, IntPtr bstrConfig, out IntPtr bstrResult)
        {
            char* bstr = null;
            bool result = Module1.DirectAPIPresetCommand(ToInt(iInstanceHandle), (char*)bstrConfig, &bstr);
            bstrResult = (IntPtr)bstr;
            return result;
        }

        public static bool DirectAPICloseEditor(IntPtr iInstanceHandle)
        {
            return Module1.DirectAPICloseEditor(ToInt(iInstanceHandle));
        }

        /// <summary>
        /// Starts a new rule catalogue, which CMLRuleAddDLL then extends library by library and
        /// CMLRuleGetRule reads by index.
        /// </summary>
        public static bool StartUseCMLRules(IntPtr bstrAPIPath)
        {
            return Module1.StartUseCMLRules((char*)bstrAPIPath);
        }

        public static bool CMLRuleAddDLL(IntPtr bstrDLL)
        {
            return Module1.CMLRuleAddDLL((char*)bstrDLL);
        }

        /// <summary>
        /// Returns five caller-owned BSTRs for the rule at index iNr, counted from 0; an index past
        /// the last rule returns false and leaves all five zero.
        /// </summary>
        public static bool CMLRuleGetRule(int iNr, out IntPtr bstrGUID, out IntPtr bstrTitle, out IntPtr bstrDesc, out IntPtr bstrArguments, out IntPtr bstrDLL)
        {
            char* guid = null, title = null, desc = null, arguments = null, dll = null;
            bool result = Module1.CMLRuleGetRule(iNr, &guid, &title, &desc, &arguments, &dll);
            bstrGUID = (IntPtr)guid;
            bstrTitle = (IntPtr)title;
            bstrDesc = (IntPtr)desc;
            bstrArguments = (IntPtr)arguments;
            bstrDLL = (IntPtr)dll;
            return result;
        }
    }
}
