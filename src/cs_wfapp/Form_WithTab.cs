/*
 * Subclasses supply their TabPage; the item and list page flags default to false.
 */
using System.Windows.Forms;

namespace cs_wfapp
{
	public abstract class Form_WithTab : System.Windows.Forms.Form
	{
		public abstract TabPage GetTabPage();
		public virtual bool IsItemPage() {
			return false;
		}
		public virtual bool IsListPage() {
			return false;
		}
	}
}
