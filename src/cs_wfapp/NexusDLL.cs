using System.Runtime.InteropServices;

namespace cs_wfapp
{
  /// <summary>
  /// This class holds ALL the external references to the nexus.dll function set
  /// </summary>
  static class NexusDLL
  {
    /// <summary>
    /// The string of a BSTR the library returned, which is freed here (null stays null).
    /// </summary>
    private static string FromBSTR(System.IntPtr bstr)
    {
      if (bstr == System.IntPtr.Zero) return null;
      string str = Marshal.PtrToStringBSTR(bstr);
      Marshal.FreeBSTR(bstr);
      return str;
    }

    private static System.IntPtr ToBSTR(string str)
    {
      return (str == null) ? System.IntPtr.Zero : Marshal.StringToBSTR(str);
    }

    private static void FreeBSTR(System.IntPtr bstr)
    {
      if (bstr != System.IntPtr.Zero) Marshal.FreeBSTR(bstr);
    }

    /// <summary>
    /// Return the GUID of server entry iNr starting with 0.
    /// The GUID will be returned in BSTR and
    /// the handle later to be used to RELEASE the string with SysFreeString.
    /// </summary>
    /// <param name="iNr">number of server entry starting with 0</param>
    /// <param name="resultName">reutned in bstr GUID string</param>
    /// <param name="iHandle">handle of the server entry (its number)</param>
    /// <returns>true on success</returns>
    public static bool GetServerGUID(int iNr, [MarshalAs(UnmanagedType.BStr)] out string resultName, out System.IntPtr iHandle)
    {
      System.IntPtr bstr;
      bool bResult = NexusNWInterface.Exports.GetServerGUID(iNr, out bstr, out iHandle);
      resultName = FromBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Returns the name of server entry iNr.
    /// The name will be returned in BSTR and
    /// the handle later to be used to RELEASE the string with SysFreeString.
    /// </summary>
    /// <param name="iNr">number of server entry starting with 0</param>
    /// <param name="resultName">reutned in bstr string</param>
    /// <param name="iHandle">handle of the server entry (its number)</param>
    /// <returns>true on success</returns>
    public static bool GetServerName(int iNr, [MarshalAs(UnmanagedType.BStr)] out string resultName, out System.IntPtr iHandle)
    {
      System.IntPtr bstr;
      bool bResult = NexusNWInterface.Exports.GetServerName(iNr, out bstr, out iHandle);
      resultName = FromBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Internal key, display name and description can be read out using this call.
    /// </summary>
    /// <param name="iHandle">handle to the server root element</param>
    /// <param name="iNr">aids to ask for each connection value server, starting with 0</param>
    /// <param name="bstrInternalKey">internal key</param>
    /// <param name="bstrReadableName">name to display</param>
    /// <param name="bstrDescription">description text explaining</param>
    /// <returns>true on success</returns>
    public static bool GetServerConnectKLV(System.IntPtr iHandle, int iNr,
      [MarshalAs(UnmanagedType.BStr)] out string bstrInternalKey,
      [MarshalAs(UnmanagedType.BStr)] out string bstrReadableName,
      [MarshalAs(UnmanagedType.BStr)] out string bstrDescription)
    {
      System.IntPtr bstrKey, bstrName, bstrDesc;
      bool bResult = NexusNWInterface.Exports.GetServerConnectKLV(iHandle, iNr, out bstrKey, out bstrName, out bstrDesc);
      bstrInternalKey = FromBSTR(bstrKey);
      bstrReadableName = FromBSTR(bstrName);
      bstrDescription = FromBSTR(bstrDesc);
      return bResult;
    }

    /// <summary>
    /// Internal key, display name and description can be read out using this call.
    /// </summary>
    /// <param name="iHandle">handle to the server root element</param>
    /// <param name="iNr">aids to ask for each connection value server, starting with 0</param>
    /// <param name="bstrInternalKey">internal key</param>
    /// <param name="bstrReadableName">name to display</param>
    /// <param name="bstrDescription">description text explaining</param>
    /// <returns>true on success</returns>
    public static bool GetServerAssetMetadataKLV(System.IntPtr iHandle, int iNr,
      [MarshalAs(UnmanagedType.BStr)] out string bstrInternalKey,
      [MarshalAs(UnmanagedType.BStr)] out string bstrReadableName,
      [MarshalAs(UnmanagedType.BStr)] out string bstrDescription)
    {
      System.IntPtr bstrKey, bstrName, bstrDesc;
      bool bResult = NexusNWInterface.Exports.GetServerAssetMetadataKLV(iHandle, iNr, out bstrKey, out bstrName, out bstrDesc);
      bstrInternalKey = FromBSTR(bstrKey);
      bstrReadableName = FromBSTR(bstrName);
      bstrDescription = FromBSTR(bstrDesc);
      return bResult;
    }

    /// <summary>
    /// Create a new server instance copy
    /// </summary>
    /// <param name="iServerHandle">server, which holds the GUID unique execution connection</param>
    /// <param name="iInstanceHandle">new instance handle</param>
    /// <returns>true on success</returns>
    public static bool CreateServerInstance(System.IntPtr iServerHandle, ref System.IntPtr iInstanceHandle)
    {
      return NexusNWInterface.Exports.CreateServerInstance(iServerHandle, ref iInstanceHandle);
    }

    /// <summary>
    /// Set the internal execution connection information after asking the var queue
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="bstrInternalKey">BSTR key</param>
    /// <param name="bstrValue">BSTR value</param>
    /// <returns>true on success</returns>
    public static bool SetServerInstanceKLV(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] string bstrInternalKey,
      [MarshalAs(UnmanagedType.BStr)] string bstrValue)
    {
      System.IntPtr bstrKey = ToBSTR(bstrInternalKey), bstrVal = ToBSTR(bstrValue);
      bool bResult = NexusNWInterface.Exports.SetServerInstanceKLV(iInstanceHandle, bstrKey, bstrVal);
      FreeBSTR(bstrKey);
      FreeBSTR(bstrVal);
      return bResult;
    }

    /// <summary>
    /// Loads the server entries
    /// </summary>
    /// <param name="bstrBasePath">BSTR string of the application base path</param>
    /// <returns>true on success</returns>
    public static bool InitServers([MarshalAs(UnmanagedType.BStr)] string bstrBasePath)
    {
      System.IntPtr bstr = ToBSTR(bstrBasePath);
      bool bResult = NexusNWInterface.Exports.InitServers(bstr);
      FreeBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Releasing the server handle - to be called before unloading.
    /// </summary>
    public static void ReleaseServers()
    {
      NexusNWInterface.Exports.ReleaseServers();
    }

    /// <summary>
    /// @brief Connecting the instance with a root path or ID in the tree.<p>
    /// <p>
    /// We export the root folders name (mainly machine name), its asset GUID identifier and the identifier<br>
    /// to where the pointer has been set right afterwards - handily the root folders ID. Run "GetServerCurrentFolderItem()"<br>
    /// to read the GUID identifier.</p>
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="bstrCurrentFolderName">out parameter for the root folder name or machine network/name</param>
    /// <param name="bstrCurrentFolderID">out parameter for the ID of the machine root and where the pointer has been set.<br>Run GetServerCurrentFolderItem() for read that identifier</param>
    /// <returns>true on success</returns>
    public static bool ConnectInstance(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] out string bstrCurrentFolderName,
      [MarshalAs(UnmanagedType.BStr)] out string bstrCurrentFolderID)
    {
      System.IntPtr bstrName, bstrID;
      bool bResult = NexusNWInterface.Exports.ConnectInstance(iInstanceHandle, out bstrName, out bstrID);
      bstrCurrentFolderName = FromBSTR(bstrName);
      bstrCurrentFolderID = FromBSTR(bstrID);
      return bResult;
    }

    /// <summary>
    /// Releasing the instance handle
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    public static void ReleaseInstance(ref System.IntPtr iInstanceHandle)
    {
      NexusNWInterface.Exports.ReleaseInstance(ref iInstanceHandle);
    }

    /// <summary>
    /// Return the root element entry (first one would be "/")
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="iNr">iteration number starting with 0</param>
    /// <param name="bstrItem">BSTR folder name of this iteration</param>
    /// <param name="bstrItemID">BSTR GUID identifier also needed for reading metadata</param>
    /// <returns>true on success (so as long you want to loop through all)</returns>
    public static bool GetServerItem(System.IntPtr iInstanceHandle, int iNr,
      [MarshalAs(UnmanagedType.BStr)] out string bstrItem,
      [MarshalAs(UnmanagedType.BStr)] out string bstrItemID)
    {
      System.IntPtr bstrName, bstrID;
      bool bResult = NexusNWInterface.Exports.GetServerItem(iInstanceHandle, iNr, out bstrName, out bstrID);
      bstrItem = FromBSTR(bstrName);
      bstrItemID = FromBSTR(bstrID);
      return bResult;
    }

    /// <summary>
    /// Retrieve the folder root entries (up, forward, root dir). Successive call after moving up or down.
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="iNr">start for this folder - child iteration number</param>
    /// <param name="bstrItem">BSTR folder name of this iteration</param>
    /// <param name="bstrItemID">BSTR GUID identifier also needed for reading metadata</param>
    /// <returns>true on success (so as long you want to loop through all)</returns>
    public static bool GetServerFolderItem(System.IntPtr iInstanceHandle, int iNr,
      [MarshalAs(UnmanagedType.BStr)] out string bstrItem,
      [MarshalAs(UnmanagedType.BStr)] out string bstrItemID)
    {
      System.IntPtr bstrName, bstrID;
      bool bResult = NexusNWInterface.Exports.GetServerFolderItem(iInstanceHandle, iNr, out bstrName, out bstrID);
      bstrItem = FromBSTR(bstrName);
      bstrItemID = FromBSTR(bstrID);
      return bResult;
    }

    /// <summary>
    /// @brief Set somewhere in the tree by a valid identifier - could be also valid one from "up" path name only.<p>
    /// <p>
    /// After setting, we can run "GetServerCurrentFolderItem()" to look where we got.<br>
    /// If the specified identifier does not exist, we should find our way to a valid place, or end up at the root</p>
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="bstrPathID">identifier path from the tree</param>
    /// <returns>true on success</returns>
    public static bool SetServerPathID(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] string bstrPathID)
    {
      System.IntPtr bstr = ToBSTR(bstrPathID);
      bool bResult = NexusNWInterface.Exports.SetServerPathID(iInstanceHandle, bstr);
      FreeBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Current folder in the tree.<br>
    /// If the folder is a media object, we would get back its GUID identifier. This API might put<br>
    /// the media object into off-line and recall it. So maybe better to skip here and reset back.<br>
    /// For folders (not asset ones), we can use the "metadata" call to read out some informations.<br>
    /// This is the preferred querying mechanism, since metadata will also work for media assets<p>
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="bstrPathName">current folder name</param>
    /// <param name="bstrPathID">current folder GUID identifier</param>
    /// <returns>true on success</returns>
    public static bool GetServerCurrentFolderItem(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] out string bstrPathName,
      [MarshalAs(UnmanagedType.BStr)] out string bstrPathID)
    {
      System.IntPtr bstrName, bstrID;
      bool bResult = NexusNWInterface.Exports.GetServerCurrentFolderItem(iInstanceHandle, out bstrName, out bstrID);
      bstrPathName = FromBSTR(bstrName);
      bstrPathID = FromBSTR(bstrID);
      return bResult;
    }

    /// <summary>
    /// Getting to the values in item meta data Key-Value-Pairs
    /// </summary>
    /// <param name="iInstanceHandle">the connect instance handle</param>
    /// <param name="bstrItemID">the folder ID</param>
    /// <param name="bstrMetaID">Our Meta-ID for the value of asset metadata</param>
    /// <param name="bstrMetaData">return string here</param>
    /// <returns>true on success</returns>
    public static bool GetItemMetaData(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] string bstrItemID,
      [MarshalAs(UnmanagedType.BStr)] string bstrMetaID,
      [MarshalAs(UnmanagedType.BStr)] out string bstrMetaData)
    {
      System.IntPtr bstrItem = ToBSTR(bstrItemID), bstrMeta = ToBSTR(bstrMetaID), bstrData;
      bool bResult = NexusNWInterface.Exports.GetItemMetaData(iInstanceHandle, bstrItem, bstrMeta, out bstrData);
      FreeBSTR(bstrItem);
      FreeBSTR(bstrMeta);
      bstrMetaData = FromBSTR(bstrData);
      return bResult;
    }

    /// <summary>
    /// Connect to a remote instance and start using its DirectAPI via COM.
    /// Called once, the handle will stay until we reset it
    /// </summary>
    /// <param name="bstrAPIPath">path to COM file</param>
    /// <returns>true on success</returns>
    public static bool StartUseDirectAPI([MarshalAs(UnmanagedType.BStr)] string bstrAPIPath)
    {
      System.IntPtr bstr = ToBSTR(bstrAPIPath);
      bool bResult = NexusNWInterface.Exports.StartUseDirectAPI(bstr);
      FreeBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Disconnect from that remote dll, again set handle to 0
    /// </summary>
    public static void StopUseDirectAPI()
    {
      NexusNWInterface.Exports.StopUseDirectAPI();
    }

    /// <summary>
    /// Call to small interface functions
    /// </summary>
    /// <param name="bstrCommand">keyword like GetModuleDesc()</param>
    /// <param name="bstrResult">return string</param>
    /// <returns>true on success</returns>
    public static bool DirectAPICommand(
      [MarshalAs(UnmanagedType.BStr)] string bstrCommand,
      [MarshalAs(UnmanagedType.BStr)] out string bstrResult)
    {
      System.IntPtr bstr = ToBSTR(bstrCommand), bstrOut;
      bool bResult = NexusNWInterface.Exports.DirectAPICommand(bstr, out bstrOut);
      FreeBSTR(bstr);
      bstrResult = FromBSTR(bstrOut);
      return bResult;
    }

    #region Carbon Default COM DirectAPI
    /// <summary>
    /// Create the editor. When the user does not exit the editor via "OK" or "Cancel" but the<br>
    /// X box, the handle will be reset by Carbon ActiveX first, and we automatically call<br>
    ///  this for cleanup - so the handle might not be reliable and needs updated checking.<p>
    /// </summary>
    /// <param name="bstrBasePath">application base path for translations</param>
    /// <param name="iInstanceHandle">returned handle for all other calls</param>
    /// <param name="bstrModuleDesc">module description that can also be queried</param>
    /// <returns>true on success</returns>
    public static bool DirectAPIInitEditor(
      [MarshalAs(UnmanagedType.BStr)] string bstrBasePath,
      out System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] out string bstrModuleDesc)
    {
      System.IntPtr bstr = ToBSTR(bstrBasePath), bstrDesc;
      bool bResult = NexusNWInterface.Exports.DirectAPIInitEditor(bstr, out iInstanceHandle, out bstrDesc);
      FreeBSTR(bstr);
      bstrModuleDesc = FromBSTR(bstrDesc);
      return bResult;
    }

    /// <summary>
    /// Show the conveyor preset dialog, all parameters are in BSTR
    /// </summary>
    /// <param name="bstrConfig">the initial state and current configration</param>
    /// <param name="bstrResult">the changed configuration</param>
    /// <param name="iWindow">parent window to capture to modal mode</param>
    /// <returns>true with change values</returns>
    public static bool DirectAPIShowPIDialog(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] string bstrConfig,
      [MarshalAs(UnmanagedType.BStr)] out string bstrResult,
      System.IntPtr iWindow)
    {
      System.IntPtr bstr = ToBSTR(bstrConfig), bstrOut;
      bool bResult = NexusNWInterface.Exports.DirectAPIShowPIDialog(iInstanceHandle, bstr, out bstrOut, iWindow);
      FreeBSTR(bstr);
      bstrResult = FromBSTR(bstrOut);
      return bResult;
    }

    /// <summary>
    /// Parsing out list of available preset strings
    /// </summary>
    /// <param name="bstrConfig">input presets</param>
    /// <param name="bstrResult">all found presets with description, GUID and type information</param>
    /// <returns>true on success</returns>
    public static bool DirectAPIPresetCommand(System.IntPtr iInstanceHandle,
      [MarshalAs(UnmanagedType.BStr)] string bstrConfig,
      [MarshalAs(UnmanagedType.BStr)] out string bstrResult)
    {
      System.IntPtr bstr = ToBSTR(bstrConfig), bstrOut;
      bool bResult = NexusNWInterface.Exports.DirectAPIPresetCommand(iInstanceHandle, bstr, out bstrOut);
      FreeBSTR(bstr);
      bstrResult = FromBSTR(bstrOut);
      return bResult;
    }

    /// <summary>
    /// Closing the editor
    /// </summary>
    /// <param name="iInstanceHandle">the handle to close</param>
    /// <returns>true on success</returns>
    public static bool DirectAPICloseEditor(System.IntPtr iInstanceHandle)
    {
      return NexusNWInterface.Exports.DirectAPICloseEditor(iInstanceHandle);
    }
    #endregion

    #region Remote CML Control Interface

    /// <summary>
    /// Private, but kind of need anyway
    /// </summary>
    /// <param name="bstrAPIPath">path of remote CML call to dll</param>
    /// <returns>true on success</returns>
    public static bool StartUseCMLRules([MarshalAs(UnmanagedType.BStr)] string bstrAPIPath)
    {
      System.IntPtr bstr = ToBSTR(bstrAPIPath);
      bool bResult = NexusNWInterface.Exports.StartUseCMLRules(bstr);
      FreeBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Add the DLLs one by one
    /// </summary>
    /// <param name="bstrDLL">the filename of the dll itself</param>
    /// <returns>true on success of loading</returns>
    public static bool CMLRuleAddDLL([MarshalAs(UnmanagedType.BStr)] string bstrDLL)
    {
      System.IntPtr bstr = ToBSTR(bstrDLL);
      bool bResult = NexusNWInterface.Exports.CMLRuleAddDLL(bstr);
      FreeBSTR(bstr);
      return bResult;
    }

    /// <summary>
    /// Get all the descriptors one by one
    /// </summary>
    /// <param name="iNr">rule nr starting with 0, also not empty until null</param>
    /// <param name="bstrGUID">the GUID</param>
    /// <param name="bstrTitle">nicely visible title</param>
    /// <param name="bstrDesc">long descriptive text</param>
    /// <param name="bstrArguments">parameters with double pipes - will be parsed back</param>
    /// <param name="bstrDLL">filename again for identification</param>
    /// <returns>true on success</returns>
    public static bool CMLRuleGetRule(int iNr,
      [MarshalAs(UnmanagedType.BStr)] out string bstrGUID,
      [MarshalAs(UnmanagedType.BStr)] out string bstrTitle,
      [MarshalAs(UnmanagedType.BStr)] out string bstrDesc,
      [MarshalAs(UnmanagedType.BStr)] out string bstrArguments,
      [MarshalAs(UnmanagedType.BStr)] out string bstrDLL)
    {
      System.IntPtr pGUID, pTitle, pDesc, pArguments, pDLL;
      bool bResult = NexusNWInterface.Exports.CMLRuleGetRule(iNr, out pGUID, out pTitle, out pDesc, out pArguments, out pDLL);
      bstrGUID = FromBSTR(pGUID);
      bstrTitle = FromBSTR(pTitle);
      bstrDesc = FromBSTR(pDesc);
      bstrArguments = FromBSTR(pArguments);
      bstrDLL = FromBSTR(pDLL);
      return bResult;
    }
    #endregion
  }
}
