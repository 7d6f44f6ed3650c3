/*
 * Base for item tab pages that may hold a CWatchLeaf. Subclasses override IsFormComplete and
 * OnCommitChanges, and a commit runs only when IsFormComplete returns true. By default the page
 * reports no changes, an incomplete form and no TabPage.
 */
using System;
using System.Windows.Forms;



namespace cs_wfapp
{
	public class Form_TabFormBaseClass : Form_WithTab
	{
		private CWatchLeaf m_Leaf;

		/// <summary>
		/// Set to false by tabUpdate_Click before its commit attempt.
		/// </summary>
		public bool b_init = true;

		public string strErrMsg;

		public Form_TabFormBaseClass()
		{
			m_Leaf = null;

		}

		public Form_TabFormBaseClass(CWatchLeaf myLeaf)
		{
			m_Leaf = myLeaf;

			

		}
		public override bool IsItemPage() {
			return true;
		}
		public CWatchLeaf GetLeaf()
		{
			return m_Leaf;

		}

		public virtual bool IsChanged()
		{
			return false;
		}
		public virtual bool IsFormComplete()
		{
			return false;
		}
		public virtual void OnCommitChanges(Object sender, System.EventArgs e)
		{
		}
		public virtual bool CommitChange(Object sender, System.EventArgs e)
		{
			if (IsFormComplete())
			{
				OnCommitChanges(sender, e);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only for a nonempty string made entirely of spaces, e.g. "  "; an empty
		/// string gives false.
		/// </summary>
		public static bool IsSpaces(string input)
		{
			if (input.Length == 0)
			{
				return false;
			}

			return input.Replace(" ", "").Length == 0;
		}

		public void tabUpdate_Click(Object sender, System.EventArgs e)
		{
			b_init = false;
			if (IsFormComplete())
			{
				OnCommitChanges(sender, e);
			}

			// Shows a pending error message once, then clears it so the next click doesn't repeat
			// it.
			if (strErrMsg != null)
			{
				MessageBox.Show(strErrMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				strErrMsg = null;
			}
		}



		public virtual void RollBack()
		{

		}
		public virtual void ClearForm()
		{

		}

		public override TabPage GetTabPage()
		{
			return null;
		}

	}
}
