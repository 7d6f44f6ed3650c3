using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Web service counterpart of the e-mail and process calls; the form is passed in for refreshing.
  /// </summary>
  public interface IAddNotifyWeb
  {
    /// <summary>
    /// Interface to add or update new webservice notification entries
    /// </summary>
    /// <param name="myform">parent form for refresh</param>
    /// <param name="myleaf">tree node for watch element</param>
    /// <param name="mNotify">new if null passed in</param>
    /// <param name="bIsSilent">update mode?</param>
    void AOU_NotifyWeb(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CNotifyWeb mNotify, bool bIsSilent);
  }
}
