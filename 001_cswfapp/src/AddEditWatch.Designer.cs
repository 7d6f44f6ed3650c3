using System.Windows.Forms;

namespace cs_wfapp
{
	// SHELL: to be written (issue 7)
	public partial class AddEditWatch
	{
		public void SelectTab(TabPage tab) { }
	}
}
