using System.Windows.Forms;

namespace cs_wfapp
{
	// SHELL: to be written (issue 4)
	public class SplashForm : Form
	{
		public void LoadStatus(string s) { }
		public void LoadExpDate(string s) { }
		public void ShowErrorMessage(int i) { }
	}
}
