using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Unlike the other entry points, this one requires a Form_TabTarget, not the generic tab base
  /// form.
  /// </summary>
  public interface IAddTarget
  {
    /// <summary>
    /// Interface to new or update all targets
    /// </summary>
    /// <param name="myform">the target tab instance</param>
    /// <param name="myleaf">tree element of this node</param>
    /// <param name="cContainer">null or passed in container with all the values to update</param>
    /// <param name="bSilentMode">update mode?</param>
    void AOU_WatchTarget(Form_TabTarget myform, CWatchLeaf myleaf,
      COneTargetContainer cContainer, bool bSilentMode);
  }
}
