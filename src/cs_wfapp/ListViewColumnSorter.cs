using System.Collections;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// Sorts a list view by one column, through the list's own comparison when one is set and by
	/// the column's text otherwise.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		private CaseInsensitiveComparer ObjectCompare = new CaseInsensitiveComparer();
		private IMyCompareObject m_Comparer;

		public int SortColumn { get; set; }

		public SortOrder Order { get; set; }

		public void SetComparer(IMyCompareObject comparer)
		{
			m_Comparer = comparer;
		}

		public int Compare(object x, object y)
		{
			ListViewItem lvX = (ListViewItem)x;
			ListViewItem lvY = (ListViewItem)y;
			int result;
			if (m_Comparer != null)
				result = m_Comparer.CompareThose(lvX, lvY, SortColumn, ObjectCompare);
			else
				result = ObjectCompare.Compare(lvX.SubItems[SortColumn].Text, lvY.SubItems[SortColumn].Text);

			if (Order == SortOrder.Ascending)
				return result;
			if (Order == SortOrder.Descending)
				return -result;
			return 0;
		}
	}
}
