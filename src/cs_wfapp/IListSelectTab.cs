using System.Windows.Forms;

namespace cs_wfapp
{
  /// <summary>
  /// Lets any dialog select or drop a tab page via callbacks.
  /// </summary>
  public interface IListSelectTab
  {
    /// <summary>
    /// Calllback for tab selection from any dialog
    /// </summary>
    /// <param name="EditTab">tab root</param>
    void SelectTab(TabPage EditTab);
    /// <summary>
    /// callback to remove a specific watch node due to content changes
    /// </summary>
    void RemoveWatchNode(TabPage EditTab);
  }
}
