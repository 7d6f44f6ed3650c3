using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	// SHELL: to be written (issue 4)
	public class ShadowPanel : Panel
	{
		public Color BorderColor { get; set; }
		public Color PanelColor { get; set; }
	}
}
