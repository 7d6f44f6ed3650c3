namespace cs_wfapp
{
  /// <summary>
  /// Interface to the base class calling the sub page for initializing
  /// </summary>
  internal interface IWatchSelectSubPage
  {
    /// <summary>
    /// Call back for drop-down changes
    /// </summary>
    void OnFillList();
  }
}
