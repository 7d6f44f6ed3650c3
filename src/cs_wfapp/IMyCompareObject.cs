using System.Windows.Forms;

namespace cs_wfapp
{
  /// <summary>
  /// Lets a list supply its own per-column comparison to the column sorter.
  /// </summary>
  public interface IMyCompareObject
  {
    /// <summary>
    /// Compares two rows by the given column; iOrgCompare is the sorter's plain comparer.
    /// </summary>
    int CompareThose(ListViewItem lvX, ListViewItem lvY, int iColumn, System.Collections.CaseInsensitiveComparer iOrgCompare);
  }
}
