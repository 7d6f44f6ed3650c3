using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Shared add-or-update shape: passing null creates an entry, passing one edits that entry.
  /// </summary>
  public interface IAddNotifyEmail
  {
    /// <summary>
    /// interface to add or update email notifications
    /// </summary>
    /// <param name="myform">parent</param>
    /// <param name="myleaf">tree</param>
    /// <param name="mNotify">null for new</param>
    /// <param name="bIsSilent">update mode?</param>
    void AOU_NotifyEmail(Form_TabFormBaseClass myform, CWatchLeaf myleaf, 
      CNotifyEmail mNotify, bool bIsSilent);
  }
}
