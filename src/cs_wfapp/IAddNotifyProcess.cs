using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Same contract as the e-mail and web notifications: null creates, the silent flag selects
  /// update mode.
  /// </summary>
  public interface IAddNotifyProcess
  {
    /// <summary>
    /// interface to add or update new watch entry
    /// </summary>
    /// <param name="myform">parent form for eventual update</param>
    /// <param name="myleaf">tree for watch elements</param>
    /// <param name="mNotify">new or null</param>
    /// <param name="bIsSilent">silent update mode</param>
    void AOU_NotifyProcess(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CNotifyProcess mNotify, bool bIsSilent);
  }
}
