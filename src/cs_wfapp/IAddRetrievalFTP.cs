using static cs_wfapp.CarbonIntWatches;

namespace cs_wfapp
{
  /// <summary>
  /// Takes a CLegacyFTPRetrieval container, so only that FTP retrieval kind can be passed for
  /// editing.
  /// </summary>
  public interface IAddRetrievalFTP
  {
    /// <summary>
    /// Add or update a FTP retrieval path
    /// </summary>
    /// <param name="myform">parent form</param>
    /// <param name="myleaf">tree element</param>
    /// <param name="cContainer">the passed in FTP instance or null when none for update</param>
    /// <param name="bIsSilent">edit mode or not</param>
    void AOU_RetrievalFTP(Form_TabFormBaseClass myform, CWatchLeaf myleaf, CLegacyFTPRetrieval cContainer, bool bIsSilent);
  }
}
