namespace cs_wfapp
{
  /// <summary>
  /// Thread selector
  /// </summary>
  public enum TS_THREADSELECT
  {
    /// <summary>
    /// Inactive thread, waiting for event from foreground
    /// </summary>
    TS_QUEUED = 0,
    /// <summary>
    /// Thread to perform job
    /// </summary>
    TS_ACTIVE = 1,
    /// <summary>
    /// Successfully performed job live, ready to be disabled
    /// </summary>
    TS_COMPLETED = 2,
    /// <summary>
    /// Error occured doing work, still waiting for GUI
    /// </summary>
    TS_FAILED = 3,
    /// <summary>
    /// used for indexing the array
    /// </summary>
    TS_MAX = 4
  }
}
