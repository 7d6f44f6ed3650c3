using System;

namespace cs_wfapp
{
  /// <summary>
  /// Internal key value structure
  /// </summary>
  public struct KV_PAIR 
  {
    /// <summary>
    /// name to display
    /// </summary>
    public string strReadableName;
    /// <summary>
    /// internal key
    /// </summary>
    public string strInternalKey;
    /// <summary>
    /// the transmitted value
    /// </summary>
    public string strValue;
    /// <summary>
    /// explanatory description
    /// </summary>
    public string strDescription;
  }

  /// <summary>
  /// Asset item from the MAM/MEF
  /// </summary>
  public struct SERVER_ASSET_ITEM
  {
    /// <summary>
    /// Asset ID - only needed for metadata to read scheme keys
    /// </summary>
    public string stAssetID;

    /// <summary>
    /// Asset name
    /// </summary>
    public string strAssetName;

    /// <summary>
    /// Array of key value pairs for the metadata
    /// </summary>
    public string[] strAssetMetadata;
  }

  /// <summary>
  /// Set of server structures
  /// </summary>
  public struct SERVER_CONNECT_ENTRY
  {
    /// <summary>
    /// Global-Unique-ID of that specific server type
    /// </summary>
    public string strServerGUID;

    /// <summary>
    /// Name of the server
    /// </summary>
    public string strServerName;

    /// <summary>
    /// transmittable connection values within KLV table
    /// </summary>
    public KV_PAIR[] aConnectionValues;

    /// <summary>
    /// Current folder structure
    /// </summary>
    public SERVER_ASSET_ITEM aiCurrentFolder;
  }
}
