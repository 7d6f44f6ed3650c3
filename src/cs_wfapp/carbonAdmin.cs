/*
 * Backs two parts of an admin UI: a folder picker that fills a ListView with a folder's files and
 * turns the selection into a ModuleData XML fragment, and a job store that keeps job records and
 * mirrors them into any number of job list views. FileFolderSelectSubPage hooks itself to the
 * passed controls in its constructor; Browse opens the folder dialog, SetFolder fills the list,
 * and a folder that loads is written back to an admin registry setting. CJobsKeeper holds m_Jobs,
 * where each JobListItem pairs a JOB_ITEM with the JobListViewItem rows that show it. UpdateJob
 * merges incoming data and UpdateJobItem pushes it into every row, while CleanUpList adds and
 * removes rows by each list's status mask. Most reads and writes of m_Jobs happen under a lock on
 * that list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Collections.Generic;
using System.Security;



namespace cs_wfapp
{
	/// <summary>
	/// Works on controls it does not create; ctrlBrowse is subscribed to without a null check,
	/// while the list view may be null, which GetXML, IsValidSelection and OnClickAssetColumn allow
	/// but InitTab and SetFolder do not.
	/// </summary>
	public class FileFolderSelectSubPage : IFileFolderSelectSubPage
	{	
		ListView			m_ctrlListView;			
		Button				m_ctrlBrowse;
        FolderBrowserDialog m_dlgFolderBrowse;
        TextBox				m_ctrlTextFolder;

        /// <summary>
        /// True makes IsValidSelection require selected list items; false makes it require only
        /// non-empty folder text.
        /// </summary>
        bool m_bSelectFile = false;
        /// <summary>
        /// Value name under the admin base registry key where the last folder that loaded is read
        /// and stored.
        /// </summary>
        string              m_strRegistry;
		/// <summary>
		/// Shared with the list view; OnClickAssetColumn changes its SortColumn and Order before
		/// asking the list to re-sort.
		/// </summary>
		ListViewColumnSorter lvwColumnSorter;

		// constructor
        public FileFolderSelectSubPage(bool bSelectFile, ListView ctrlListView, Button ctrlBrowse, FolderBrowserDialog dlgFolderBrowse, TextBox ctrlTextFolder,  string strRegistry)
		{
            m_bSelectFile = bSelectFile;
            m_strRegistry = strRegistry;

			m_ctrlListView = ctrlListView;
			if (m_ctrlListView != null)
				m_ctrlListView.SelectedIndexChanged +=new EventHandler(ListSelectIndexChanged);		
			m_ctrlBrowse = ctrlBrowse;										
			m_ctrlBrowse.Click += new EventHandler(OnBrowse);

            m_dlgFolderBrowse = dlgFolderBrowse;
			m_ctrlTextFolder  = ctrlTextFolder;

			lvwColumnSorter = new ListViewColumnSorter();

			// Set the ListViewItemSorter property to an instance of the custom sorter.	
			if (m_ctrlListView != null)
			{
				// Once this comparer is the ListViewItemSorter, every Sort() call orders the items
				// by the sorter's current column and direction.
				m_ctrlListView.ListViewItemSorter = lvwColumnSorter;
				m_ctrlListView.ColumnClick += new ColumnClickEventHandler(OnClickAssetColumn);
			}
		}

		/// <summary>
		/// Clicking the sorted column flips its direction; clicking another column starts it
		/// ascending, so two clicks on column 1 give ascending, then descending.
		/// </summary>
		void  OnClickAssetColumn(object sender, ColumnClickEventArgs e) 
		{
			// Determine if clicked column is already the column that is being sorted.
			if (e.Column == lvwColumnSorter.SortColumn) 
			{
				// Reverse the current sort direction for this column.
				if (lvwColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending) 
				{
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
				} 
				else 
				{
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
				}
			} 
			else 
			{
				// Set the column number that is to be sorted; default to ascending.
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}

			// Changing the sorter's properties does not reorder the items by itself, so Sort() is
			// called explicitly.
			if (m_ctrlListView != null)
				m_ctrlListView.Sort();
		}

		void ListSelectIndexChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Builds one ModuleData element with ServerType "Share". The folder and file names are
		/// XML-escaped. With folder C:\in and files a.mov and b.mov selected,
		/// the assets come out as Asset_0 and Asset_1, both with AssetPath C:\in. This method
		/// always returns true.
		/// </summary>
		public bool GetXML(out string strXML)
		{
			string	strBaseAttr = "";

			string	strAssetsTag= "";
			{

                // The base path is taken from the text box, so it matches whatever text is shown,
                // not necessarily the last folder that loaded.
                strBaseAttr = strBaseAttr + "BasePath=\"" + SecurityElement.Escape(m_ctrlTextFolder.Text) + "\" ";

				if(m_ctrlListView!=null)
				{
					// Indices follow the order of SelectedItems, so numbering always starts at 0
					// and does not reflect an item's place in the full list.
					for(int iAsset = 0;  iAsset < m_ctrlListView.SelectedItems.Count; iAsset++)
					{
						string	strAsset = strAssetsTag;
						strAsset+= "<Asset_"+iAsset.ToString()+" AssetID=\""+SecurityElement.Escape(m_ctrlListView.SelectedItems[iAsset].Text)+"\"  AssetPath=\""+SecurityElement.Escape(m_ctrlTextFolder.Text)+"\""+" />";
						strAssetsTag = strAsset;
					}
				}
			}	
			// With no list view or no selection the Assets element is empty but the ModuleData
			// element with BasePath is still built.
			string	strModuleData = " <ModuleData "+"ServerType=\"Share\" "+strBaseAttr+" >"+"<Assets>"+strAssetsTag+"</Assets>"+"</ModuleData>";
			
			strXML = strModuleData;
			
			return true;
		}	
		
	
		/// <summary>
		/// Folder mode only checks that text is present; it does not check that the folder exists.
		/// </summary>
		public bool IsValidSelection()
		{
			if( m_bSelectFile)
			{
				if(m_ctrlListView!=null && m_ctrlListView.SelectedItems.Count!=0)
					return true;
				else
					return false;
			}
			else
			{
				if(m_ctrlTextFolder.Text.Length !=0)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// ListView.Clear removes both items and columns, so the three headers are rebuilt on each
		/// call without piling up duplicates.
		/// </summary>
		public void	 InitTab()
		{
			m_ctrlListView.Clear();
				
			ColumnHeader columnFile = m_ctrlListView.Columns.Add("File");
			columnFile.Width = 300;

			ColumnHeader columnSize = m_ctrlListView.Columns.Add("Size");
			columnSize.Width = 80;

			ColumnHeader columnDate = m_ctrlListView.Columns.Add("Date");
			columnDate.Width = 130;
		}

		/// <summary>
		/// Lists only the files directly in the directory. GetFiles runs before the list is
		/// cleared, so a missing or denied folder leaves the old items shown; any exception returns
		/// false, and one thrown mid-loop leaves a partly filled list.
		/// </summary>
		public bool SetFolder(string directory)
		{
			try
			{
				//get the files in the selected folder
				string[] files = System.IO.Directory.GetFiles(directory);
          
				this.m_ctrlListView.Items.Clear();
				for (int i = 0; i < files.Length; i++)
				{
					FileInfo fileInfo = new FileInfo(files[i]);

					ListViewItem item = new ListViewItem(Path.GetFileName(files[i]));
              
					item.SubItems.Add(CSTools.FileSizeHumanReadable(fileInfo.Length));
					// The Date column shows the creation time, not the last write time, in the
					// current culture's short formats.
					item.SubItems.Add(fileInfo.CreationTime.ToShortDateString() + " " + fileInfo.CreationTime.ToShortTimeString());
					this.m_ctrlListView.Items.Add(item);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Starts the dialog at the folder in the text box, or else at the stored registry value.
		/// The registry and text box change only when SetFolder succeeds, so a folder that fails to
		/// load is not remembered.
		/// </summary>
		void OnBrowse(object sender, EventArgs e)
		{          
			m_dlgFolderBrowse.ShowNewFolderButton = false;
			if (m_ctrlTextFolder.Text != null && m_ctrlTextFolder.Text.Length != 0)
			{
				m_dlgFolderBrowse.SelectedPath = m_ctrlTextFolder.Text;
			}
			else
			{
                m_dlgFolderBrowse.SelectedPath = CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue(m_strRegistry, "").ToString();
			}
			m_dlgFolderBrowse.ShowNewFolderButton = true;
            
			DialogResult result = m_dlgFolderBrowse.ShowDialog();
			if (DialogResult.OK == result)
			{
				if (SetFolder(m_dlgFolderBrowse.SelectedPath))
				{
                    CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg().SetValue(m_strRegistry, m_dlgFolderBrowse.SelectedPath);
					m_ctrlTextFolder.Text = m_dlgFolderBrowse.SelectedPath;
				}
				else
				{
					MessageBox.Show("Folder inaccessible", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
	}

	/*****************************************************************************************/
	//****************************************************************************************
	public class CJobsKeeper
	{
		/// <summary>
		/// Passed as iCount to GetJobDescriptors or GetJobItems to request every job from iStart to
		/// the end.
		/// </summary>
		const int kALL_JOBS = -1;
		/// <summary>
		/// Column index a CJobList uses for a column it does not show; such columns are skipped
		/// when rows are filled.
		/// </summary>
		const int COL_NOT_SET = -1;
		/// <summary>
		/// Status is treated as bit flags elsewhere, but here a job counts as started only when its
		/// status equals this value exactly.
		/// </summary>
		const int JOB_STATUS_STARTED = 8;

		/// <summary>
		/// The list itself is the lock object for all jobs; Monitor locks are reentrant, so locked
		/// methods can call each other on one thread.
		/// </summary>
		public List<JobListItem>			m_Jobs = new List<JobListItem>();
		public List<CJobList>				m_JobLists = new List<CJobList>();


		/// <summary>
		/// Clears the records first, then asks each list to drop its rows while holding that list's
		/// lock.
		/// </summary>
		public void		ClearJobs()
		{
			lock (m_Jobs)
			{
				m_Jobs.Clear();
			}
			for(int iList = 0; iList < m_JobLists.Count; iList++)
			{
				lock (m_JobLists[iList])
				{
					m_JobLists[iList].Keeper2JobListClearJobList();
				}
			}
		}

		/// <summary>
		/// Scans from the end and returns the last matching index, or -1; the GUID comparison is
		/// ordinal and case-sensitive.
		/// </summary>
		public int		FindJobIndex(string strGUID)
		{
			lock (m_Jobs)
			{
				if(m_Jobs.Count >0)
				{
					for(int iJob = m_Jobs.Count-1; iJob>=0; iJob--)
					{
						if(m_Jobs[iJob].m_jobItem.job_descriptor.str_guid.Equals(strGUID)== true)
						{
							return iJob;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Two passes under one lock: count the started jobs, then fill an array of exactly that
		/// size, so the count cannot change in between.
		/// </summary>
		public  JobListItem[] GetStartedJobs()
		{
			lock (m_Jobs)
			{
				int	iCount = 0;
				for(int iJob = 0; iJob < m_Jobs.Count; iJob++)
				{
					if(m_Jobs[iJob].m_jobItem.job_variables.iStatus == JOB_STATUS_STARTED)
					{
						iCount++;
					}
				}
				JobListItem[] jobs = new JobListItem[iCount];
				int iStartedJob = 0;
				for(int iJob = 0; iJob < m_Jobs.Count; iJob++)
				{
					if( m_Jobs[iJob].m_jobItem.job_variables.iStatus == JOB_STATUS_STARTED)
					{
						jobs[iStartedJob] = m_Jobs[iJob];
						iStartedJob++;
					}
				}
				return jobs;
			}
		}

		/// <summary>
		/// Same two-pass scheme as GetStartedJobs for the other jobs, but returns their GUIDs
		/// rather than the records.
		/// </summary>
		public  string[] GetNonStartedJobs()
		{
			lock (m_Jobs)
			{
				int	iCount = 0;
				for(int iJob = 0; iJob < m_Jobs.Count; iJob++)
				{
					if(m_Jobs[iJob].m_jobItem.job_variables.iStatus != JOB_STATUS_STARTED)
					{
						iCount++;
					}
				}
				string[] jobs = new string[iCount];
				int iNonStartedJob = 0;
				for(int iJob = 0; iJob < m_Jobs.Count; iJob++)
				{
					if( m_Jobs[iJob].m_jobItem.job_variables.iStatus != JOB_STATUS_STARTED)
					{
						jobs[iNonStartedJob] = m_Jobs[iJob].m_jobItem.job_descriptor.str_guid;
						iNonStartedJob++;
					}
				}
				return jobs;
			}
		}


		/// <summary>
		/// A full item creates the record if its GUID is new and then replaces the whole stored
		/// JOB_ITEM. A variables-only item replaces just job_variables, keeping descriptor and
		/// statics, and is dropped if the GUID is unknown. In both cases every row showing the job
		/// is refreshed.
		/// </summary>
		public void		UpdateJob(CarbonIntJobs.JOB_ITEM job)
		{
			lock (m_Jobs)
			{
				int iJob = 0;
				if(job.contains_variables_only == false)
				{
					iJob = AddJob(job.job_descriptor);
				}
				else
				{
					iJob = FindJobIndex(job.job_descriptor.str_guid);
				}
				if(iJob != -1)
				{
					if(job.contains_variables_only == true)
					{
						m_Jobs[iJob].m_jobItem.job_variables = job.job_variables;
					}
					else
					{
						m_Jobs[iJob].m_jobItem = job;
					}
					UpdateJobItem(m_Jobs[iJob]);
				}
			}
		}

		/// <summary>
		/// Progress is computed in double, so job 3 of 12 reports 300/12 = 25; an empty array skips
		/// the loop and never divides. The lock is taken per job, not for the whole batch.
		/// </summary>
		public	void    UpdateJobs(CarbonIntJobs.JOB_ITEM[] jobs, Form_WaitDlg waitDlg)
		{
			int iCurr  = 0;
			double dTotCount = jobs.Length;
			foreach(CarbonIntJobs.JOB_ITEM job in jobs)
			{
				iCurr++;
				if(waitDlg!=null)
				{
					waitDlg.UpdateProgress((iCurr*100)/(dTotCount), "Adding Job "+ iCurr.ToString());
				}
				UpdateJob(job);
			}
		}

		/// <summary>
		/// Only registers descriptors; jobs whose GUID is already known are left unchanged.
		/// </summary>
		public	void    AddJobs(CarbonIntJobs.JOB_DESCRIPTOR[] jobs)
		{
			foreach(CarbonIntJobs.JOB_DESCRIPTOR job in jobs)
			{
				AddJob(job);
			}
		}

		/// <summary>
		/// Adds a row for the job at iJob to thisList, records it in the job's entries, and
		/// reapplies the stored item so the new row's columns get filled.
		/// </summary>
		public	void    AddKnownJobToList(int iJob, CJobList thisList)
		{
			lock (m_Jobs)
			{
				JobListViewItem		jobEntry = new JobListViewItem(thisList);
				jobEntry.m_ListViewItem  = thisList.AddListViewItemItem(m_Jobs[iJob].m_jobItem.job_descriptor.str_name);
				jobEntry.m_ListViewItem.Tag = m_Jobs[iJob]; 
			
				// The COLUMN_* values index SubItems, where index 0 is the job name, so
				// COLUMN_COUNT blank sub-items must exist before UpdateJobItem writes to them.
				for(int j= 0; j < thisList.COLUMN_COUNT; j++)
				{
					jobEntry.m_ListViewItem.SubItems.Add("");
				}
	
				PictureBox      pb = new PictureBox();
				pb.SizeMode = PictureBoxSizeMode.Zoom;
				ProgressBar     bar = new ProgressBar();
				bar.Style = ProgressBarStyle.Continuous;
				bar.Value = 0;
				bar.Minimum = 0;
				bar.Maximum = 100;
				// Both the bar and the picture box are stored in the entry even when the list has
				// no column for them, so UpdateJobItem can set them without checks.
				if(thisList.COLUMN_PROGRESSBAR!= COL_NOT_SET)
				{
					thisList.AddEmbeddedControl(bar, thisList.COLUMN_PROGRESSBAR, jobEntry.m_ListViewItem.Index, DockStyle.Fill, true);
				}
				if(thisList.COLUMN_PICTURE!= COL_NOT_SET)
				{
					thisList.AddEmbeddedControl(pb, thisList.COLUMN_PICTURE, jobEntry.m_ListViewItem.Index, DockStyle.Fill, false);
				}
				jobEntry.m_bar = bar;
				jobEntry.m_picture = pb;
				if(m_Jobs[iJob].m_listEntries ==null)
				{
					m_Jobs[iJob].m_listEntries = new List<JobListViewItem>();
				}

				m_Jobs[iJob].m_listEntries.Add(jobEntry);

				UpdateJob(m_Jobs[iJob].m_jobItem);
			}
		}

		/// <summary>
		/// Returns the existing index for a known GUID; otherwise appends a record holding only the
		/// descriptor and no rows.
		/// </summary>
		public	int     AddJob(CarbonIntJobs.JOB_DESCRIPTOR job)
		{
			int iIndex=-1;
			iIndex=FindJobIndex(job.str_guid);
			if(iIndex==-1)
			{
				JobListItem item = new JobListItem(new CarbonIntJobs.JOB_ITEM() { job_descriptor = job }, null);
				lock(m_Jobs)
				{
					m_Jobs.Add(item);
					iIndex = m_Jobs.Count-1;
				}
			}
			return iIndex;
		}

		/// <summary>
		/// Suspends repainting of every registered list; pair each call with EndUpdateJobLists so
		/// the lists paint again.
		/// </summary>
		public void     BeginUpdateJobLists()
		{
			if(m_JobLists !=null && m_JobLists.Count!=0)
			{
				for(int iList = 0; iList < m_JobLists.Count; iList++)
				{
					m_JobLists[iList].m_JobListView.BeginUpdate();
				}
			}
		}

		public void     EndUpdateJobLists()
		{
			if(m_JobLists !=null && m_JobLists.Count!=0)
			{
				for(int iList = 0; iList < m_JobLists.Count; iList++)
				{
					m_JobLists[iList].m_JobListView.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Writes the job's fields into each row, only for columns the row's list defines. A null
		/// string gives empty text, while the status and time cells also keep raw values in Tag for
		/// use beyond the shown text.
		/// </summary>
		public	void     UpdateJobItem(JobListItem job)
		{
			if(job.m_listEntries == null)
				return;
			for(int i = 0;i < job.m_listEntries.Count; i++)
			{
				lock(job.m_listEntries[i])
				{
					string	strColText ="";
					if(job.m_listEntries[i].m_myJobListView.COLUMN_DESCRIPTION !=  COL_NOT_SET)
					{
						if(job.m_jobItem.job_statics.str_description!=null)
							strColText= job.m_jobItem.job_statics.str_description;
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_DESCRIPTION].Text = strColText;
					} 

					if(job.m_listEntries[i].m_myJobListView.COLUMN_PRIORITY !=  COL_NOT_SET)
					{
						strColText = job.m_jobItem.job_variables.iPriority.ToString();
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_PRIORITY].Text =strColText;
					}

					if(job.m_listEntries[i].m_myJobListView.COLUMN_PROGRESS !=  COL_NOT_SET)
					{
						strColText = job.m_jobItem.job_variables.iProgress.ToString();
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_PROGRESS].Text = strColText+"%";
					}
					// The bar's range is 0 to 100, so iProgress outside that range makes
					// ProgressBar throw.
					job.m_listEntries[i].m_bar.Value = job.m_jobItem.job_variables.iProgress;

					// A null image leaves the previous picture in place instead of clearing it.
					if(job.m_jobItem.job_variables.iImage!=null)
					{
						job.m_listEntries[i].m_picture.Image		= job.m_jobItem.job_variables.iImage;
					}

					if(job.m_listEntries[i].m_myJobListView.COLUMN_STATUS !=  COL_NOT_SET)
					{
						strColText = "";
						int	iStatus =-1;
						if(job.m_jobItem.job_variables.strStatus!=null)
						{
							strColText = job.m_jobItem.job_variables.strStatus;
							iStatus = job.m_jobItem.job_variables.iStatus;
						}
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_STATUS].Text = strColText;
						// The status Tag is -1 whenever strStatus is null, even if iStatus holds a
						// value.
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_STATUS].Tag = iStatus;
					}

					if(job.m_listEntries[i].m_myJobListView.COLUMN_TIME !=  COL_NOT_SET)
					{
						strColText = "";
						if(job.m_jobItem.job_statics.strCheckInTime!=null)
							strColText= job.m_jobItem.job_statics.strCheckInTime;
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_TIME].Text = strColText;
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_TIME].Tag = job.m_jobItem.job_statics.uint64CheckInTime;
					}

					if(job.m_listEntries[i].m_myJobListView.COLUMN_MACHINE !=  COL_NOT_SET)
					{
						strColText = "";
						if(job.m_jobItem.job_variables.strMachine !=null)
							strColText = job.m_jobItem.job_variables.strMachine; 
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_MACHINE].Text = strColText;
					}

					if(job.m_listEntries[i].m_myJobListView.COLUMN_WARNING !=  COL_NOT_SET)
					{
						strColText = "";
						if(job.m_jobItem.job_variables.strError !=null)
							strColText = job.m_jobItem.job_variables.strError; 
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_WARNING].Text = strColText;
					}
					if(job.m_listEntries[i].m_myJobListView.COLUMN_DURATION !=  COL_NOT_SET)
					{
						strColText = "";
						// Both strings are parsed with the current culture; start 10:00:00 and
						// completion 10:05:30 show as 00:05:30, and an unparsable string throws.
						if( job.m_jobItem.job_statics.strStartTime != null &&  job.m_jobItem.job_statics.strCompletedTime!= null)
						{
							DateTime d1; 
							DateTime d0 ; 
							TimeSpan t;
							d1 = Convert.ToDateTime(job.m_jobItem.job_statics.strCompletedTime);
							d0 = Convert.ToDateTime(job.m_jobItem.job_statics.strStartTime);
							t = d1.Subtract(d0); 
							strColText = t.ToString();
						}
						job.m_listEntries[i].m_ListViewItem.SubItems[job.m_listEntries[i].m_myJobListView.COLUMN_DURATION].Text = strColText; 
					}
				}
			}
		} 

		/// <summary>
		/// Sets the same image on every row of the job; passing null clears them.
		/// </summary>
		public void UpdateJobPicture(JobListItem job, Image iPicture)
		{
			if(job ==null || job.m_listEntries==null)
				return;
			for(int i = 0; i < job.m_listEntries.Count; i++)
			{
				lock(job.m_listEntries[i])
				{
					job.m_listEntries[i].m_picture.Image =          iPicture;
				}
			}
		}

		/// <summary>
		/// Reconciles rows with status masks: a list whose mask shares a bit with the job's status
		/// gets a row if it lacks one, and rows in lists sharing no bit are removed. For a mask of
		/// 8|16, status 16 adds a row and status 4 removes it. Pictures of jobs that are not
		/// started are cleared first.
		/// </summary>
		public   void  CleanUpList()
		{
			lock(m_Jobs)	
			{
				for(int iJob= 0; iJob < m_Jobs.Count; iJob++ )
				{
					if(m_Jobs[iJob].m_jobItem.job_variables.iStatus!= JOB_STATUS_STARTED && m_Jobs[iJob].m_listEntries !=null)
					{
						for(int i = 0; i < m_Jobs[iJob].m_listEntries.Count; i++)
						{
							if(m_Jobs[iJob].m_listEntries[i].m_picture !=null)
								m_Jobs[iJob].m_listEntries[i].m_picture.Image=null;
						}
					}
	
					int	 iStatus = m_Jobs[iJob].m_jobItem.job_variables.iStatus;
					for(int iList=0; iList < m_JobLists.Count; iList++)
					{
						bool bAlreadyAdded = false;
						if(m_Jobs[iJob].m_listEntries != null)
						{
							for(int i=0; i < m_Jobs[iJob].m_listEntries.Count; i++)
							{
								if(m_Jobs[iJob].m_listEntries[i].m_myJobListView == m_JobLists[iList])
								{
									bAlreadyAdded = true;
								}
							}
						}
						if(!bAlreadyAdded)
						{
							int iUseMask =  m_JobLists[iList].m_iStatusMask;
							if(0 !=(iUseMask & iStatus))
							{
								// add this Entry
								AddKnownJobToList(iJob, m_JobLists[iList]);
							}
						}
					}
					if(m_Jobs[iJob].m_listEntries != null)
					{
						for(int i=0; i < m_Jobs[iJob].m_listEntries.Count; i++)
						{
							int iUseMask = m_Jobs[iJob].m_listEntries[i].m_myJobListView.m_iStatusMask;
							if(0==(iUseMask & iStatus))
							{
								JobListViewItem item = m_Jobs[iJob].m_listEntries[i];
								m_Jobs[iJob].m_listEntries[i].m_myJobListView.RemoveItem(item.m_ListViewItem);
								m_Jobs[iJob].m_listEntries.Remove(item);
								// Stepping back keeps the index on the entry that moved into the
								// removed slot.
								i--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the job's rows from their lists, then the record; it stops at the first GUID
		/// match.
		/// </summary>
		public	void     RemoveJob(string strGUID)
		{
			lock(m_Jobs)	
			{
				for(int iJob= 0; iJob < m_Jobs.Count; iJob++ )
				{
					if(m_Jobs[iJob].m_jobItem.job_descriptor.str_guid.Equals(strGUID) )
					{
						if(m_Jobs[iJob].m_listEntries !=null)
						{
							for(int i = 0; i < m_Jobs[iJob].m_listEntries.Count; i++)
							{
								lock(m_Jobs[iJob].m_listEntries[i])
								{
									m_Jobs[iJob].m_listEntries[i].m_myJobListView.RemoveItem(m_Jobs[iJob].m_listEntries[i].m_ListViewItem);
								}
							}
						}
						m_Jobs.RemoveAt(iJob);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Reads the count without taking the lock.
		/// </summary>
		public	int      NrOfJobs()
		{
			return m_Jobs.Count;
		}

		/// <summary>
		/// Paged copy of descriptors, with iCount as in and out: for 10 jobs, iStart 8 and iCount 5
		/// clamp iCount to 2 and return jobs 8 and 9. A start past the end or a zero count returns
		/// false with jobs left null.
		/// </summary>
		public	bool     GetJobDescriptors(int iStart, ref int iCount, out CarbonIntJobs.JOB_DESCRIPTOR[] jobs )
		{
			lock(m_Jobs)
			{
				jobs = null;
				if(iStart >= m_Jobs.Count)
				{
					iCount = 0;
					return false;
				}
				if(iCount == kALL_JOBS)
				{
					iCount  = m_Jobs.Count- iStart;;
				}
				if(iStart + iCount > m_Jobs.Count)
				{
					iCount = m_Jobs.Count-iStart;
				}
				if(iCount ==0)
				{
					return false;
				}
				jobs   = new CarbonIntJobs.JOB_DESCRIPTOR[iCount];
				for(int iJob= iStart; iJob < iStart+iCount; iJob++)
				{
					jobs[iJob-iStart] = m_Jobs[iJob].m_jobItem.job_descriptor;
				}
			}
			if(jobs.Length !=0)
				return true;
			return false;
		}

		/// <summary>
		/// Paged copy filtered by status: a job is kept when all its status bits lie inside
		/// uiStatusMask, so status 0 always passes. For statuses 8, 2, 8 and mask 8 it returns two
		/// items and sets iCount to 2; unlike GetJobDescriptors it returns true even with an empty
		/// result.
		/// </summary>
		public	bool     GetJobItems(int iStart, ref int iCount, out CarbonIntJobs.JOB_ITEM[] jobs, uint uiStatusMask)
		{
			lock(m_Jobs)
			{
				jobs = null;
				if(iStart >= m_Jobs.Count && m_Jobs.Count!=0)
				{
					iCount = 0;
					return false;
				}
				if(iCount == kALL_JOBS)
				{
					iCount  = m_Jobs.Count- iStart;;
				}
				if(iStart + iCount > m_Jobs.Count)
				{
					iCount = m_Jobs.Count-iStart;
				}
				// Catches a negative count left after clamping, for example iStart 3 on an empty
				// store, where -1 becomes -3.
				if(iCount < kALL_JOBS)
				{
					iCount = 0;
					return false;
				}

				jobs   = new CarbonIntJobs.JOB_ITEM[iCount];
				// iDest starts at iStart so iDest - iStart is the next output slot; the array is
				// then trimmed to the number of jobs kept.
				int iDest= iStart;
				for(int iJob= iStart; iJob < iStart+iCount; iJob++)
				{
					if( (m_Jobs[iJob].m_jobItem.job_variables.iStatus & uiStatusMask) == m_Jobs[iJob].m_jobItem.job_variables.iStatus)
					{
						jobs[iDest-iStart] = m_Jobs[iJob].m_jobItem;
						iDest++;
					}
				}
				Array.Resize<CarbonIntJobs.JOB_ITEM>(ref jobs, iDest - iStart);
				iCount = iDest - iStart;
			}

			return true;
		}

	}

	/// <summary>
	/// One row of one job in one list: the owning list, its ListViewItem, and the embedded bar and
	/// picture box; UpdateJobItem locks on this object while writing the row.
	/// </summary>
	public class JobListViewItem
	{
		public CJobList							m_myJobListView;
		public System.Windows.Forms.ListViewItem m_ListViewItem;
		public System.Windows.Forms.ProgressBar	 m_bar;
		public System.Windows.Forms.PictureBox	 m_picture;
		public JobListViewItem(CJobList mylist)
		{
			m_myJobListView = mylist;
		}
	}

	/// <summary>
	/// A job record: the latest JOB_ITEM and the rows that show it; m_listEntries stays null until
	/// the first row is added.
	/// </summary>
	public class JobListItem
	{
		public JobListItem(CarbonIntJobs.JOB_ITEM item, List<JobListViewItem> listEntry)
		{
			m_jobItem = item;
			m_listEntries = listEntry;
		}
		public CarbonIntJobs.JOB_ITEM			m_jobItem;
		public List<JobListViewItem>			m_listEntries;
	}

}
