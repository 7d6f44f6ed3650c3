using System.Windows.Forms;

namespace cs_wfapp
{
	// SHELL: to be written
	public class Form_WaitDlg : Form
	{
		public void UpdateProgress(double d, string s) { }
	}
}
