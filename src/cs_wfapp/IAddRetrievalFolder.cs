using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Covers local and network paths alike; FTP and media server sources use their own interfaces.
  /// </summary>
  public interface IAddRetrievalFolder
  {
    /// <summary>
    /// Update of add tab for new local or network file/folder retrieval tab
    /// </summary>
    /// <param name="myform">parent form</param>
    /// <param name="myleaf">tree item link</param>
    /// <param name="cContainer">null or container when update</param>
    /// <param name="bIsSilent">edit mode?</param>
    void AOU_RetrievalFolder(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CFileRetrieval cContainer, bool bIsSilent);
  }
}
