using System.Windows.Forms;

namespace ListViewAdvanced
{
	// SHELL: to be written (issue 4/6)
	public class ListViewAdvanced : ListView
	{
		public void SetHelpPanel(cs_wfapp.ShadowPanel panel) { }
		public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock, bool bIsProgressBar) { }
		public void SetProgressControlSize(int a, int b, int c, int d) { }
		public void SetPictureControlSize(int a, int b, int c, int d) { }
		public void SetImageHeight(int h) { }
	}
}
