namespace cs_wfapp
{
  /// <summary>
  /// Notified with the changed watch item so listeners can react to edits.
  /// </summary>
  public interface IWatchChangeListener
  {
    /// <summary>
    /// Callback to check for change of watch element
    /// </summary>
    /// <param name="witem">selected item, that has been changed</param>
    void WatchEntryChanged(CarbonIntWatches.WATCH_ITEM witem);
  }
}
