/*
 * Edits the file delivery settings of a watch leaf: a UNC target folder plus optional user name
 * and password, on one tab page a host form embeds. The private container m_cContainer holds the
 * last accepted values; RollBack copies it into the text boxes and IsChanged compares the boxes
 * against it. Committing fills a fresh container from the boxes, hands it to the delivery
 * interface, then reloads the form from it.
 */
using System;
using System.Windows.Forms;


namespace cs_wfapp
{
	/// <summary>
	/// Form for file delivery settings
	/// </summary>
	public partial class Form_TabDeliverFile : Form_TabFormBaseClass
	{
		IAddDeliveryFolder m_ifctAddDelivery;
		CarbonIntWatches.CFileDelivery m_cContainer;

		// implementation forms for modular tab pages
		public override TabPage GetTabPage()	
		{
			return ext_TabDeliveryPage;
		}

		public override void ClearForm()
		{
			// Blanking the baseline before RollBack empties all three boxes, so IsChanged starts
			// out false.
			m_cContainer.strTargetFolder = "";
			m_cContainer.strPswrd = "";
			m_cContainer.strUsrName = "";
			RollBack();
		}

		public override void RollBack()
		{
			DeliveryTab_ShareEdit.Text =m_cContainer.strTargetFolder;
			DeliveryTab_SharePasswordEdit.Text = m_cContainer.strPswrd;
			DeliveryTab_ShareUserEdit.Text = m_cContainer.strUsrName;
		}

		public override bool IsChanged()
		{
			// Ordinal comparison: any difference in any field, even whitespace, counts as a
			// change. Container strings must be non-null or Equals throws.
			return 
				!m_cContainer.strTargetFolder.Equals(DeliveryTab_ShareEdit.Text) ||
				!m_cContainer.strPswrd.Equals(DeliveryTab_SharePasswordEdit.Text)||
				!m_cContainer.strUsrName.Equals(DeliveryTab_ShareUserEdit.Text);
		}

		public Form_TabDeliverFile(CWatchLeaf myleaf,IAddDeliveryFolder iDeliveryFct)
			:base(myleaf)
		{
			InitializeComponent();
			tabUpdate.Click +=new EventHandler(tabUpdate_Click);
			m_ifctAddDelivery = iDeliveryFct;
			// The container must exist before ClearForm, which writes into it.
			m_cContainer = new CarbonIntWatches.CFileDelivery();
			ClearForm();
		}


		public void  InitFormFromContainer(CarbonIntWatches.CFileDelivery cContainer)
		{
			// The caller's values become the new baseline; RollBack then shows them, leaving
			// IsChanged false.
			m_cContainer.strTargetFolder =(string) cContainer.strTargetFolder.Clone();
			m_cContainer.strPswrd =(string) cContainer.strPswrd.Clone();
			m_cContainer.strUsrName =(string) cContainer.strUsrName.Clone();
			RollBack();
		}
	
		private void OnDeliveryBrowse(object sender, EventArgs e)
		{
			// An existing path seeds the dialog; otherwise the saved LastDeliveryBrowse value is
			// used, or an empty string when it is absent.
			if ( null != DeliveryTab_ShareEdit.Text && DeliveryTab_ShareEdit.Text.Length > 0)
			{
				dlgBrowseDeliveryFolder.SelectedPath = DeliveryTab_ShareEdit.Text;
			}
			else
			{
				dlgBrowseDeliveryFolder.SelectedPath =	
					CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastDeliveryBrowse","").ToString();
			}

			dlgBrowseDeliveryFolder.ShowNewFolderButton = true;
			DialogResult result = dlgBrowseDeliveryFolder.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The chosen folder is remembered for the next browse before it fills the path
				// box.
				CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue("LastDeliveryBrowse",dlgBrowseDeliveryFolder.SelectedPath);
				DeliveryTab_ShareEdit.Text = dlgBrowseDeliveryFolder.SelectedPath;
				tabUpdate_Click(null,null);
			}

		}

		public bool FillContainerFromForm(ref CarbonIntWatches.CFileDelivery cContainer)
		{
			// Texts are copied as they stand, without validation; the result is always true.
			cContainer.strTargetFolder = DeliveryTab_ShareEdit.Text;
			cContainer.strPswrd = DeliveryTab_SharePasswordEdit.Text;
			cContainer.strUsrName = DeliveryTab_ShareUserEdit.Text;
			return true;
		}


		public override void OnCommitChanges(object sender, EventArgs e)
		{
			// While b_init is set, the Leave handler skips its update.
			b_init = true;
			CarbonIntWatches.CFileDelivery cCont = new CarbonIntWatches.CFileDelivery();
			FillContainerFromForm(ref cCont);
			m_ifctAddDelivery.AOU_DeliveryFolder(this,GetLeaf(),cCont,false);
			InitFormFromContainer(cCont);
			b_init = false;

		}

		/// <summary>
		/// test form for completeness needed to enable ok button
		/// </summary>
		/// <returns></returns>
		public override bool IsFormComplete()
		{
			string strTestResult = DeliveryTab_ShareEdit.Text;
			// An empty path always fails; an all-space path fails unless b_init is set.
			if (strTestResult.Length == 0 || (IsSpaces(strTestResult) && !b_init))
			{
				strErrMsg = "No valid delivery path specified.";
				return false;
			}

			Cursor cOldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			CarbonIntWatches appWatches = new CarbonIntWatches();
			if (DeliveryTab_ShareEdit.Text.Length > 0)
			{
				String strResolvedDest = DeliveryTab_ShareEdit.Text ;
				if (!appWatches.ResolveIfMappedDrive("File Delivery Folder",ref strResolvedDest))
				{
					Cursor.Current = cOldCursor;
					strErrMsg = "No valid/resolved delivery path specified.";
					return false;
				}
				// Writing the resolved path fires TextChanged, which can mark the form changed.
				DeliveryTab_ShareEdit.Text = strResolvedDest;
				Cursor.Current = cOldCursor;

			}
			return true;

		}

		private void DeliveryTab_ShareEdit_Leave(object sender, EventArgs e)
		{
			if (!b_init && IsChanged())
			{
				tabUpdate_Click(null,null);
			}
		}

		private void DeliveryTab_ShareEdit_TextChanged(object sender, EventArgs e)
		{
			// Any edit that differs from the baseline enables Update and clears b_init.
			if (IsChanged())
			{
				tabUpdate.Enabled = true;
				b_init = false;
			}
		}

	}
}
