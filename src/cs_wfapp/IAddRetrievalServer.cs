using static cs_wfapp.CarbonIntWatches;
using static cs_wfapp.CarbonServerConnect;

namespace cs_wfapp
{
  /// <summary>
  /// Takes both a server class entry and a watch instance; the retrieve control page is handed in
  /// so its activation state can follow the edit.
  /// </summary>
  public interface IAddRetrievalServer
  {
    /// <summary>
    /// Interface to add new or update existing watch entry for media server
    /// </summary>
    /// <param name="myform">parent form in case we need to refresh</param>
    /// <param name="myleaf">tree leaf to identify watch entry</param>
    /// <param name="stEntry">server structure entry when update, else empty on new</param>
    /// <param name="cPassContainer">watch instance to update or null on new</param>
    /// <param name="bIsSilent">edit mode or not</param>
    /// <param name="m_ServerControlPage_Retrieve">server activation control for tracking update</param>
    void AOU_ServerRetrieval(Form_TabFormBaseClass myform, CWatchLeaf myleaf,
      SERVER_CLASS_ENTRY stEntry, CServerRetrieval cPassContainer, bool bIsSilent, ServerSubPageCtrl m_ServerControlPage_Retrieve);
  }
}
