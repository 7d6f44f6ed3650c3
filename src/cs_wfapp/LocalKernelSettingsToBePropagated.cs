namespace cs_wfapp
{
  /// <summary>
  /// This structure holds the bit flags, which indicates, that a certain value shall be used
  /// for party copying into after activating.
  /// </summary>
  public struct LocalKernelSettingsToBePropagated
  {
    /// <summary>
    /// User wants to copy the machine tag along
    /// </summary>
    public bool b_machineTag;

    /// <summary>
    /// Media submission path, whis sometimes has the same value as storage path
    /// </summary>
    public bool b_mediaSubmmisionPath;

    /// <summary>
    /// Value flag for storage location
    /// </summary>
    public bool b_storageLocation;

    /// <summary>
    /// Flag the log file path to be copied to
    /// </summary>
    public bool b_logFilePath;
  }
}
