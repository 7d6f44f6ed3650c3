namespace cs_wfapp
{
  /// <summary>
  /// Interface to the base class calling the sub page for initializing
  /// </summary>
  internal interface IFileFolderSelectSubPage
  {
    /// <summary>
    /// Call back for form changes
    /// </summary>
    void InitTab();
  }
}
