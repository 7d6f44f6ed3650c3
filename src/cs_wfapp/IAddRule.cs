using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Same add-or-update contract as the other watch elements: a null rule creates one.
  /// </summary>
  public interface IAddRule
  {
    /// <summary>
    /// Interface to add new or update rule structure
    /// </summary>
    /// <param name="myform">parent form</param>
    /// <param name="myleaf">tree element linked here</param>
    /// <param name="mRule">null for new</param>
    /// <param name="bIsSilent">update mode?</param>
    void AOU_WatchRule(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CWatchRule mRule, bool bIsSilent);
  }
}
