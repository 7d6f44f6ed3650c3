#region FileComment
/***********************************************************************
*
@doc
*
*@module     CarbonAdmin.cs  |  
*
*            Carbon Admin Main Application - Program to setup and monitor Carbon Server
*
*
*@subsystem  Admin Application
*
*@End
***********************************************************************/
#endregion FileComment

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Management;
using Microsoft.Win32;
using System.Globalization;

using System.Diagnostics;

namespace cs_wfapp
	{
	public partial class CarbonManager : System.Windows.Forms.Form, IUpdatePresetListInMainForm, IWatchChangeListener
		{
		/// <summary>
		/// Stops all background retrieval threads
		/// </summary>

		public void StopBackgroundRetrievals()
			{
			// Every thread is checked for null because this runs from the finalizer and from
			// RefreshServer, which can both come before the constructor has created the threads.
			if (m_PingAndStartThread != null)
				{
				m_PingAndStartThread.Stop();
				}
			if (m_Init_UpdateJobsThread != null)
				{
				m_Init_UpdateJobsThread.Stop();
				}
			if (m_UpdateWatchesThread != null)
				{
				m_UpdateWatchesThread.Stop();
				}
			if (m_GetWatchDetailsThread != null)
				{
				m_GetWatchDetailsThread.Stop();
				}
			if (m_MaintainThread_JobSummary != null)
				{
				m_MaintainThread_JobSummary.Stop();
				}
			if (m_InitThread_UpdatePresets != null)
				{
				m_InitThread_UpdatePresets.Stop();
				}
			if (m_UpdateAgentsThread != null)
				{
				m_UpdateAgentsThread.Stop();
				}
			if (m_GetNodeDetailsThread != null)
				{
				m_GetNodeDetailsThread.Stop();
				}
			// The loop bound TS_MAX must match the size of m_MaintainThread_FastJobLists; the null
			// checks cover a close or refresh that happens before the constructor has built the
			// array.
			for (int i = 0; i < (int)TS_THREADSELECT.TS_MAX; i++)
				{
				if (m_MaintainThread_FastJobLists != null && m_MaintainThread_FastJobLists[i] != null && m_MaintainThread_FastJobLists[i].m_queryThread != null)
					{
					m_MaintainThread_FastJobLists[i].m_queryThread.Stop();
					}
				}
			}

		private System.Net.Sockets.Socket[] m_workerSocket = new System.Net.Sockets.Socket[10];
		private int WCOLUMN_WNAME			=	1;
		private int WCOLUMN_WPATH			=	2;
		private int WCOLUMN_WPRIORITY		=	3;
		private int WCOLUMN_WNOTARGETS		=	4;
		private int WCOLUMN_WNORETRIEVALS	=	5;
		private int WCOLUMN_WMAXCOLUMN		=	6;
		private int m_iMaxJobQueryCount		=	500;
		private SplashForm SplashScreen		=	new SplashForm();
		private HaspHelper HaspDongle		=	new HaspHelper();
		public bool canRun					=	true;

		/// <summary>
		/// Ctor
		/// </summary>
		public CarbonManager()
			{
			System.Diagnostics.Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;

			SplashScreen = new SplashForm();
			SplashScreen.Show();
			SplashScreen.LoadStatus("Loading Resources");

			m_appResources						=	new CAppResources();
			m_appResources.strProductGroup		=	cs_wfapp.Properties.Resources.PRODUCT_GROUP_LORRIDEX;
 			m_appResources.strProductNameShort	=	cs_wfapp.Properties.Resources.PRODUCT_NAME_SHORT_CARBON;
			m_appResources.strProductName		=	cs_wfapp.Properties.Resources.PRODUCT_NAME_CARBON;
			m_appResources.strCompanyName		=	cs_wfapp.Properties.Resources.COMPANY_NAME_LORRIDEX;
			m_appResources.strCompanyNameShort	=	cs_wfapp.Properties.Resources.COMPANY_NAME_SHORT_LORRIDEX;
			m_appResources.strCompanyWeb		=	cs_wfapp.Properties.Resources.WLINK_LORRIDEX;
			m_appResources.strProductWeb		=	cs_wfapp.Properties.Resources.WLINK_CARBON;


			// GetAppSettings opens the registry key under the company and product name, so the
			// product and company strings above must be set first.
			if ( GetAppSettings() == false)
				{
				throw new Exception("This application requires to be run with administrative rights.");

				}

			m_Randomizer	=	new	Random();
			m_DBGRandomizer	=	new	Random();

			/// init. variables
			m_bPreviewTimerProcessing			=	false;
			m_bMaintainJobListProcessing		=	false;
			m_bCornerPreviewDisabled			=	false;
			m_bListPreviewDisabled			=	false;
						
			m_WatchRepos						=	new	ReposWatches();
			// The repository is created and registered before InitializeComponent, so watch change
			// callbacks can reach this form from the start.
			m_WatchRepos.RegisterListener( this );

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Assure US cultures for floats etc.
			Application.CurrentCulture	=	new CultureInfo("en-US", false);

			// Add help system
			this.SuspendLayout();

			helpProvider1 = new System.Windows.Forms.HelpProvider();
			helpProvider1.HelpNamespace    =   "pnxadmin.chm";
			this.HelpButton = true;
			helpProvider1.SetShowHelp(this, true);
			SplashScreen.LoadStatus("Loading Presentation");

			//Register the default call to Nexus to Nexus Client Windows Messages
			m_uNexusMsgToAppsMessage	=	(int)RegisterWindowMessage("RCCNexusNexusToAppCallBackMessage");

			// Build juggernauts
			m_EventStopSwitchServerThread		=	new ManualResetEvent(false);

			m_DelegateUpdateJobListQuick				=	new Delegate_UpdateJobListQuick(this.UpdateJobListQuick);
			m_DelegateUpdateJobDetail					=	new DelegateUpdateJobDetail	(this.UpdateJobDetail);
			m_DelegateRemoveJobs						=	new DelegateJobTab_RemoveJobEntry(this.JobTab_RemoveJobEntry);
			m_DelegateUpdateJobsSummary					=	new DelegateUpdateJobsSummary(this.UpdateJobsSummary);	

			m_UpdateAutoMode							=	new DelegateUpdateAutoMode	(this.UpdateAutoMode);

			m_DelegateSwitchServer_UpdateWatches		=	new DelegateSwitchServer_UpdateWatches(this.SwitchServer_UpdateWatches);
			m_DelegateGetWatchDetail					=	new DelegateGetWatchDetail(this.GetWatchDetail);
			m_DelegateSwitchServer_PostFillTable		=	new DelegateSwitchServer_PostFillTable(this.Post_FillTable);

			m_DelegateSwitchServer_UpdateFarms			=	new DelegateSwitchServer_UpdateFarms(this.SwitchServer_UpdateFarms);
			m_DelegateGetFarmDetail						=	new DelegateGetFarmDetail(this.GetFarmDetail);
			m_DelegateSwitchServer_UpdatePresets		=	new DelegateSwitchServer_UpdateTargetPresets(this.SwitchServer_UpdateTargetPresets);

			m_DelegateCreateTabs						=	new DelegateCreateTabs(this.CreateTabs);
			m_DelegateUpdateAgentName					=	new DelegateUpdateAgentName(this.UpdateAgentName);

			//Initialize grouping functionality
			ListViewGroup queuedgroup	= new ListViewGroup("Queued", HorizontalAlignment.Left);
			ListViewGroup activegroup	= new ListViewGroup("Active", HorizontalAlignment.Left);
			ListViewGroup stoppedgroup	= new ListViewGroup("Stopped", HorizontalAlignment.Left);
			ListViewGroup completedgroup	= new ListViewGroup("Completed", HorizontalAlignment.Left);

			queuedgroup.Header		= "Queued";
			activegroup.Header		= "Active";
			stoppedgroup.Header		= "Stopped";
			completedgroup.Header	= "Completed";

			queuedgroup.Name		= "lvgrpQueued";
			activegroup.Name		= "lvgrpActive";
			stoppedgroup.Name		= "lvgrpFailed";
			completedgroup.Name		= "lvgrpCompleted";

			this.tabJobs_JobActiveListView.Groups.AddRange( new ListViewGroup[] { queuedgroup, activegroup, stoppedgroup, completedgroup });

			//initialize main keeper of server jobs
			m_MainJobKeeper				= new CJobsKeeper();

			//initialize different job lists based on the shared keeper
			m_JobActiveList				= new CJobList(-1, m_MainJobKeeper, 252 );
			// Each list pairs a status code with a mask from the shared keeper; the failed list's
			// 3328 is 256+1024+2048, so it covers several failure states, not one.
			m_JobFailedList				= new CJobList(6,  m_MainJobKeeper, 3328 );
			m_JobQueuedList				= new CJobList(1,  m_MainJobKeeper, 3 );
			// The queued list's mask 3 is 1+2, and the completed list's 512 matches the completed
			// fast-query mask below, so these values must stay in step with dwStatusMask.
			m_JobCompletedList			= new CJobList(4,  m_MainJobKeeper, 512 );

			
			// m_CarbonAdminAppSettings exists only after GetAppSettings has succeeded, so this
			// read must stay below that check.
			m_iMaxJobQueryCount			=	m_CarbonAdminAppSettings.GetMaxJobQueryCount();

			//Setup tabs
			JobTab_Setup();

			// Add help panel text to the help panels
			tabWatches_WatchListView.SetHelpPanel(WatchFolder_HelpPanel);
			TabFarm_ListView.SetHelpPanel(AgentMachines_HelpPanel);
			SetHelpPanelText();

			// The flag is reset to false and then read back; the read result is not kept here.
			m_CarbonAdminAppSettings.SetCarbonate(false);
			m_CarbonAdminAppSettings.GetCarbonate();

			this.Text = m_appResources.strProductName;
			for (int i =0; i<AppTabCtrl.TabPages.Count; i++)
				{
				AppTabCtrl.TabPages[i].Text		= MakeStringResource(AppTabCtrl.TabPages[i].Text);
				
				}
			SplashScreen.LoadStatus("Initializing Communication");
			string roleout	=	null;

			try
				{
				string strAPIdir;
				string serverVersionOut;
				string serverMachineName;
				// The loopback address is tried first, then "localhost"; the two branches run the
				// same steps, so a change to one must be copied to the other.
				if (CarbonDLLIntClass.Ping("127.0.0.1", out serverVersionOut, out serverMachineName, out roleout))
					{
					if (CarbonDLLIntClass.GetAPIFolders("127.0.0.1", out strAPIdir) == true) ///Check if the dll exits
						{
						NexusDLL.InitServers(strAPIdir);
						}

					// Tabs are built from the role before the dongle checks, so the role chosen in
					// CreateTabs is in place even when start-up stops below.
					CreateTabs(roleout);
					// The dongle session opened here stays open until Logout near the end of the
					// constructor, and the early returns below leave it open.
					HaspDongle.Login (roleout);

					//is dongle expired
					m_bDongleExpired = HaspDongle.isDongleExpired(roleout);

					// show error message if dongle is expired and end the program
					if (m_bDongleExpired)
					{
					SplashScreen.ShowErrorMessage(1);
					canRun = false;
					return;
					}

					//if not expired get the dongle ID
					HaspID = HaspDongle.GetHaspId();

					//Get ExpirationDate
					DateTime daysExp = new DateTime();


					if (HaspDongle.GetExpirationDate(ref daysExp))
						{
						//add days to remain in dongle.
						DateTime ServertimeNow = HaspDongle.HaspGetRtc();
						// DaysLeft is expiry minus the dongle's own clock, not the PC clock; for
						// example, expiry on the 30th and a dongle clock on the 20th gives 10
						// days.
						this.DaysLeft = daysExp.Subtract(ServertimeNow);
						SplashScreen.LoadExpDate(this.DaysLeft.Days.ToString());
						}


					// The server reports a missing dongle through the machine name text. This
					// check is skipped for AGENT and for a null role, which are allowed to run
					// without a dongle.
					if ((serverMachineName != null)&&(serverMachineName.Contains("no dongle info available"))&&(roleout != null)&&(roleout != "AGENT"))
					{
					SplashScreen.ShowErrorMessage(3);
					canRun = false;
					return;
					}

					}
				else if (CarbonDLLIntClass.Ping("localhost", out serverVersionOut, out serverMachineName, out roleout))
					{
					if(CarbonDLLIntClass.GetAPIFolders("localhost", out strAPIdir) == true)
						{
						NexusDLL.InitServers(strAPIdir);
						}

					CreateTabs(roleout);
					HaspDongle.Login (roleout);
					//is dongle expired
					m_bDongleExpired=HaspDongle.isDongleExpired(roleout);

					// show error message if dongle is expired and end the program
					if (m_bDongleExpired)
					{
					SplashScreen.ShowErrorMessage(1);
					canRun = false;
					return;
					}

					//if not expired get the dongle ID
					HaspID = HaspDongle.GetHaspId();

					//Get ExpirationDate
					DateTime daysExp = new DateTime();


					if (HaspDongle.GetExpirationDate(ref daysExp))
						{
						//add days to remain in dongle.
						DateTime ServertimeNow = HaspDongle.HaspGetRtc();
						this.DaysLeft = daysExp.Subtract(ServertimeNow);
						SplashScreen.LoadExpDate(this.DaysLeft.Days.ToString());
						}




					if ((serverMachineName != null)&&(serverMachineName.Contains("no dongle info available"))&&(roleout != null)&&(roleout != "AGENT"))
					{
					SplashScreen.ShowErrorMessage(3);
					canRun = false;
					return;
					}

					}
				else
					{					
					// Neither address answered the ping, so no role is known and the application
					// stops with error 2.
					SplashScreen.ShowErrorMessage(2);
					canRun = false;
					return;
					}
					
				}
			catch(Exception exp)
				{				
				System.Windows.Forms.MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

			this.CompanyOnTheWebToolStripMenuItem.Text	= MakeStringResource(CompanyOnTheWebToolStripMenuItem.Text);
			this.carbonCoderOnTheWebToolStripMenuItem.Text		= MakeStringResource(carbonCoderOnTheWebToolStripMenuItem.Text);
			this.aboutToolStripMenuItem.Text			= MakeStringResource(aboutToolStripMenuItem.Text);

			//Initialize different background threads
			m_PingAndStartThread		= new BackgroundThread( new System.Threading.ThreadStart(this.PingAndStartThread), "Pinging" );
			m_Init_UpdateJobsThread		= new BackgroundThread( new System.Threading.ThreadStart(this.ServerChangeThread_UpdateJobs), "UpdateJobs" );
			m_UpdateWatchesThread		= new BackgroundThread( new System.Threading.ThreadStart(this.ServerChangeThread_UpdateWatches), "UpdateWatches" );
			m_InitThread_UpdatePresets	= new BackgroundThread( new System.Threading.ThreadStart(this.InitThread_UpdatePresets), "UpdatePresets");
			m_UpdateAgentsThread		= new BackgroundThread( new System.Threading.ThreadStart(this.ServerChangeThread_UpdateFarms), "UpdateFarms");
			
			// Index order matters: 0 queued, 1 active, 2 completed, 3 failed.
			// StopBackgroundRetrievals walks all four.
			m_MaintainThread_FastJobLists	= new CarbonManager.CJobQuery[(int)TS_THREADSELECT.TS_MAX];
			
			//queued jobs
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED]	=	new CarbonManager.CJobQuery( lblQueuedUpdateMode, btnQueueManualUpdate );
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED].iBreakInterval	= 500;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED].dwStatusMask	= 1;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED].m_queryThread	= new BackgroundThreadParam( new System.Threading.ParameterizedThreadStart(this.FastJobListUpdateThreadEx), m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_QUEUED], "QueuedFastUpdate");

			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_ACTIVE]	=	new CarbonManager.CJobQuery( null, null ); //active
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_ACTIVE].iBreakInterval	=	500;
			// 140 is 4+8+128, so the active poll fetches several running states at once; it has no
			// label or button because it never switches to manual update.
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_ACTIVE].dwStatusMask	= 140;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_ACTIVE].m_queryThread	= new BackgroundThreadParam( new System.Threading.ParameterizedThreadStart(this.FastJobListUpdateThreadEx), m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_ACTIVE], "ActiveFastUpdate");

			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED]	=	new CarbonManager.CJobQuery( lblCompletedUpdateMode, btnCompletedManualUpdate ); //completed
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED].iBreakInterval =	2000;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED].dwStatusMask	= 512;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED].m_queryThread	= new BackgroundThreadParam( new System.Threading.ParameterizedThreadStart(this.FastJobListUpdateThreadEx), m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_COMPLETED], "CompletedFastUpdate");

			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED] 	=	new CarbonManager.CJobQuery( lblFailedUpdateMode, btnFailedManualUpdate ); //Logically groups together failed jobs
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED].iBreakInterval =	5000;
			// 1280 is 256+1024, a subset of the failed list's 3328; the failed tab polls every
			// 5000 ms because those jobs change least often.
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED].dwStatusMask	= 1280;
			m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED].m_queryThread	= new BackgroundThreadParam( new System.Threading.ParameterizedThreadStart(this.FastJobListUpdateThreadEx), m_MaintainThread_FastJobLists[(int)TS_THREADSELECT.TS_FAILED], "FailedFastUpdate");

			m_GetWatchDetailsThread			=	new BackgroundThread( new System.Threading.ThreadStart(this.GetWatchDetailsThread), "GetWatchDetails" );
			m_GetNodeDetailsThread			=	new BackgroundThread(new System.Threading.ThreadStart(this.GetNodeDetailsThread), "GetNodeDetails"); //Carbon farm


			m_MaintainThread_JobSummary		=	new BackgroundThread( new System.Threading.ThreadStart(this.MaintainThread_GetJobSummary), "GetJobSummary" ); //Dashboard details
			
			WatchTab_Setup();
			FarmTab_Setup();
			ServerCombo_Setup();

			//Initialize the retrieval tab
			tabRetrieve_Init();

			if (m_CarbonAdminAppSettings.GetShowIconView())
				{
				listStyleToolStripMenuItem.Visible = true;
				}


			timerGetPrvImage.Interval =	m_CarbonAdminAppSettings.GetListViewPrvTimer();

			// The registry value is cast straight to int, so a value of another type throws and
			// stops the constructor.
			ctrlPreviewMode.SelectedIndex		= (int)m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastPreviewSetting", 0);
			int lastpreviewsel	= (int)m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastPreviewSelection", 1);
			// Only 0, 1 and 2 choose a preview mode; any other stored value leaves the preview as
			// the designer set it.
			if (lastpreviewsel == 0)
				{
				menuItemNoPreview_Click(null, null);
				}
			if (lastpreviewsel == 1)
				{
				menuItemPreviewInCorner_Click(null, null);
				}
			if (lastpreviewsel == 2)
				{
				mediumPreviewToolStripMenuItem_Click(null, null);
				}

			noneToolStripMenuItem_Click(null, null);

			//Temp Hide this so that queued jobs are not grouped in the tree view
			jobQueueGroupingToolStripMenuItem.Visible = false;

			//Resume layout
			this.ResumeLayout();

			//Enable Timer
			timerMaintain.Enabled = true;

			//Closing Splash screen
			SplashScreen.Close();
			// SplashScreen is set to null so that RefreshServer, which checks for null, no longer
			// writes status to a closed form.
			SplashScreen = null;

			//ALL UI IS READY - RESET PROCESSING PRIORITY
			System.Diagnostics.Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;

			AppTabCtrl.Focus();

			//Close HASP connection
			HaspDongle.Logout();

			base.Show();

			}

		/// <summary>
		/// SetHelpPanelText
		/// </summary>

		private void SetHelpPanelText()
		{
		Completed_HelpLabel.Text		= cs_wfapp.Properties.Resources.COMPLETED_JOB_HELPTEXT;
		Queued_HelpLabel.Text			= cs_wfapp.Properties.Resources.QUEUED_JOB_HELPTEXT;
		Active_HelpLabel.Text			= cs_wfapp.Properties.Resources.ACTIVE_JOB_HELPTEXT;
		Failed_HelpLabel.Text			= cs_wfapp.Properties.Resources.FAILED_JOB_HELPTEXT;
		WatchFolder_HelpLabel.Text		= cs_wfapp.Properties.Resources.WATCH_FOLDER_HELPTEXT;
		AgentMachine_HelpLabel.Text = cs_wfapp.Properties.Resources.AGENT_MACHINE_CARBON_HELPTEXT;
		}
		

		/// <summary>
		/// Create TabPages based on the servers Role.
		/// </summary>

		private void CreateTabs(string strRole)
			{
			if ((this.AppTabCtrl.TabPages != null)&&(strRole!=null))
				{ 
				// The tab control is locked because this method can be reached through
				// m_DelegateCreateTabs as well as from the constructor.
				lock (this.AppTabCtrl)
					{
					//Remember the current selected tab
					TabPage currenttab = AppTabCtrl.SelectedTab;

					// The focus leaves the pages first: Mono moves it off a removed page through the
					// tab control, which then reads a selected tab that is gone.
					AppTabCtrl.Focus();
					//Clear off all the tabs that are currently open in the TabCtrl
					this.AppTabCtrl.TabPages.Clear();

					if ((strRole != null) && ((strRole == "CLIENT")))
						{
						this.AppTabCtrl.TabPages.Add(tabJobsActive);
						this.AppTabCtrl.TabPages.Add(tabJobQueued);
						this.AppTabCtrl.TabPages.Add(tabJobsCompleted);
						this.AppTabCtrl.TabPages.Add(tabJobsFailed);
						this.AppTabCtrl.TabPages.Add(tabWatches);
						splitContainer8.Visible			=	true; 
						groupBox4.Visible				=	false;
						presetSettingsToolStripMenuItem.Visible	=	true;
						applicationSettingsToolStripMenuItem.Visible	=	false;
						// Only CLIENT and AGENT turn remote management off; SERVER leaves the
						// stored setting as it is.
						m_CarbonAdminAppSettings.SetManageRemote(false);
						m_CarbonAdminAppSettings.SetLastRoleGiven(strRole); //Save the roles as defined in the registry

						}
					
					else if ((strRole != null) && (strRole == "AGENT"))
						{
						this.AppTabCtrl.TabPages.Add(tabJobsActive);
						this.AppTabCtrl.TabPages.Add(tabJobQueued);
						this.AppTabCtrl.TabPages.Add(tabJobsCompleted);
						this.AppTabCtrl.TabPages.Add(tabJobsFailed);
						splitContainer8.Visible			=	false; 
						groupBox4.Visible				=	false;
						presetSettingsToolStripMenuItem.Visible	=	false;
						applicationSettingsToolStripMenuItem.Visible	=	false;
						m_CarbonAdminAppSettings.SetManageRemote(false);
						m_CarbonAdminAppSettings.SetLastRoleGiven(strRole); //Save the roles as defined in the registry
						// AGENT and SERVER replace "Coder" in the menu and title text; CLIENT
						// keeps the default names.
						aboutToolStripMenuItem.Text = aboutToolStripMenuItem.Text.Replace("Coder","Agent");
						carbonCoderOnTheWebToolStripMenuItem.Text = carbonCoderOnTheWebToolStripMenuItem.Text.Replace("Coder","Agent");
						this.Text	= m_appResources.strProductName.Replace("Coder", "Agent");
						}

					else if ((strRole != null) && (strRole == "SERVER"))
						{
						this.AppTabCtrl.TabPages.Add(tabJobsActive);
						this.AppTabCtrl.TabPages.Add(tabJobQueued);
						this.AppTabCtrl.TabPages.Add(tabJobsCompleted);
						this.AppTabCtrl.TabPages.Add(tabJobsFailed);
						this.AppTabCtrl.TabPages.Add(tabWatches);
						this.AppTabCtrl.TabPages.Add(tabCarbonMachines);					
						splitContainer8.Visible			=	true; 
						groupBox4.Visible				=	true;
						presetSettingsToolStripMenuItem.Visible	=	true;
						m_CarbonAdminAppSettings.SetLastRoleGiven(strRole); //Save the roles as defined in the registry
						aboutToolStripMenuItem.Text = aboutToolStripMenuItem.Text.Replace("Coder","Server");
						carbonCoderOnTheWebToolStripMenuItem.Text = carbonCoderOnTheWebToolStripMenuItem.Text.Replace("Coder","Server");
						this.Text	= m_appResources.strProductName.Replace("Coder", "Server");
						}
					else
						{
						// An unknown role falls back to the last role saved in the registry. If
						// that saved role is also unknown or null, the method keeps calling itself
						// with no end.
						strRole = m_CarbonAdminAppSettings.GetLastRoleGiven(); //Get from the registry which role was operated last
						CreateTabs(strRole);
						}
					//Select the tab that was selected before...
					if( this.AppTabCtrl.TabPages.Contains( currenttab ) )
						{
						AppTabCtrl.SelectedTab = currenttab;
						}
					}
				}
			else
				{
				// A null role or null tab collection also uses the saved role, with the same risk
				// of calling itself again and again.
				strRole = m_CarbonAdminAppSettings.GetLastRoleGiven(); //Get from the registry which role was operated last
				CreateTabs(strRole);
				}
			}

		/// <summary>
		/// Instantiate Nexus settings and other app registry setting
		/// </summary>
		/// <returns></returns>

		bool GetAppSettings()
			{
			try
				{
				// Any failure to open the key is reported as false, and the constructor turns that
				// into the administrative rights error.
				m_CarbonAdminAppSettings	=	new AppSettingReg("Software\\" + m_appResources.strCompanyName + "\\"+ m_appResources.strProductNameShort, "AppSettings");

				return	true;
				}
			catch
				{
				return	false;
				}
			}

		
		/// <summary>
		/// Destructor
		/// </summary>

		~CarbonManager()
			{
			if (m_EventStopSwitchServerThread != null)
				{
				m_EventStopSwitchServerThread.Set();
				}
			this.StopBackgroundRetrievals();

			try
				{
				// ReleaseServers is also called from OnFormClosing, so on a normal close it runs
				// twice; any exception is swallowed both times.
				NexusDLL.ReleaseServers(); 
				}
			catch  (Exception)
				{
				}

			}

		/// <summary>
		/// When the user closes the form.
		/// </summary>
		/// <param name="e"></param>

		protected override void OnFormClosing(FormClosingEventArgs e)
			{
			// The stop event is set before the threads are stopped, so a server switch thread that
			// is waiting can leave first.
			m_EventStopSwitchServerThread.Set();
			this.StopBackgroundRetrievals();
			try
				{
				NexusDLL.ReleaseServers();
				}
			catch  (Exception)
				{
				}
			base.OnFormClosing (e);
			}

		
		/// <summary>
		/// ServerCombo_Setup
		/// </summary>

		public void ServerCombo_Setup()
			{		
			// Entry 0 is always the local machine; code later in this file forces index 0 when
			// remote management is off.
			ComboBoxItem_WithTag component =new ComboBoxItem_WithTag("local machine", "127.0.0.1");
			AppCombo_ServerSelect.Items.Add(component);

			AppCombo_ServerSelect.SelectedIndex = 0;

			m_CarbonMachinesMRU = new CMRUReg("Software\\" + this.m_appResources.strCompanyName + "\\"+ this.m_appResources.strProductNameShort , "ServerMRU", 10);

			string CompleteName;
			string bareName;
			int i =0;
			// The MRU entries are read in order until GetMRU returns false; the list holds at most
			// 10 entries, as set when it was created.
			while( m_CarbonMachinesMRU.GetMRU (i, out CompleteName, out bareName) )
				{
				component =new ComboBoxItem_WithTag (CompleteName, bareName);
				AppCombo_ServerSelect.Items.Add(component);
				i++;
				}
					// Select the previous Server used!
					try
						{ 
						string recentservername = (string)m_CarbonAdminAppSettings.GetAdminBaseReg().GetValue("LastServer");
						if( (recentservername != null) && ( recentservername.Length>0 ) )
							{
							for( int index=0; index< AppCombo_ServerSelect.Items.Count; index++ )
								{
								ComboBoxItem_WithTag comboItem = (ComboBoxItem_WithTag)AppCombo_ServerSelect.Items[index];
								// Entries are matched on their Tag, the bare address, not on the
								// display text.
								if( ((string)(comboItem.Tag)).Equals( recentservername ) )
									{
									AppCombo_ServerSelect.SelectedIndex = index;
									break;
									}
								}
							}
						}
					catch
						{
						//Ok for it to throw here - no reply so just point to the localhost
						}
				
				// Without remote management the combo is hidden and put back on index 0, which
				// overrides the saved last server.
				if (m_CarbonAdminAppSettings.GetManageRemote() == false)
					{
					this.AppCombo_ServerSelect.Visible = false;
					AppCombo_ServerSelect.SelectedIndex = 0;
					}
			}

		/// <summary>
		/// Post_FillTable
		/// </summary>
		/// <param name="bSuccess"></param>
		/// <returns></returns>

		public void Post_FillTable (bool bSuccess, string strReasonforError )
			{
			// This re-entry guard drops nested calls, for example the server combo events raised
			// while this method updates the UI.
			if (m_bInPostFillTable)
				{
				return;
				}
			m_bInPostFillTable = true;
			try
			{

				AppCombo_ServerSelect.Control.Enabled = true;  /// Enable the comboBox
				this.toolStripProgressBar.Style = ProgressBarStyle.Continuous;

				string VersionOut;
				string dongleInfo;
				string roleOut;
				if (bSuccess && CarbonDLLIntClass.Ping(m_strCurrentServer, out VersionOut, out dongleInfo, out roleOut))
					{
					toolStripStatusLabel.Text = "Connected.";

					try
						{
						// A failed DNS lookup falls back to showing the raw server text in both
						// labels.
						System.Net.IPHostEntry hostentrydata	=	System.Net.Dns.GetHostEntry(this.m_strCurrentServer);
						
						this.VersionLabel.Text					=	hostentrydata.AddressList[0].ToString();
						this.MachineNameLabel.Text				=	hostentrydata.HostName;
						}
					catch
						{
						this.VersionLabel.Text					=	this.m_strCurrentServer;
						this.MachineNameLabel.Text				=	this.m_strCurrentServer;
						}
					
					// The version string is split on "ver. "; without the marker the whole string
					// is the product and the version label keeps the address set above.
					string[]	splitversions						=	VersionOut.Split(new string[]{"ver. "}, StringSplitOptions.None);
					
					this.ProductLabel.Text					=	splitversions[0];
					if (splitversions.Length > 1)
						this.VersionLabel.Text				=	splitversions[1];
					}
				else 
					{
					if (!bSuccess)
						{
						toolStripStatusLabel.Text = "Not Connected (" + strReasonforError + ")";
						}
					else
						toolStripStatusLabel.Text = "Not Connected (ping failed)";

					
					// Clear status window
					this.ClearStatusLabel();

					// Clear jobs display
					m_MainJobKeeper.ClearJobs();

					// Clear watches display
					this.SwitchServer_UpdateWatches(null);

					// Clear farm display
					this.SwitchServer_UpdateFarms(null);

					// Clear Target presets
					this.SwitchServer_UpdateTargetPresets(null, null, null);


					}

				btnRefreshServer.Text =	"Refresh";
				}
			catch
				{


				}

			//Didn't signal the event stop, just reset it
			m_EventStopSwitchServerThread.Reset();
			m_bInPostFillTable = false;
			}

		/// <summary>
		/// ClearStatusLabel()
		/// </summary>

		private void ClearStatusLabel( )
			{
			MachineNameLabel.Text		=	"Not Connected.";
			ProductLabel.Text			=	"";
			VersionLabel.Text			=	"";
			ActiveJobLabel.Text			=	"0";
			QueuedJobLabel.Text			=	"0";
			CompletedJobLabel.Text		=	"0";
			FailedJobLabel.Text			=	"0";
			TotalJobLabel.Text			=	"0";

			TotalWatchLabel.Text		=	"0";
			ActiveWatchLabel.Text		=	"0";
			InactiveWatchLabel.Text		=	"0";


			TotalMachineLabel.Text		=	"0";
			ActiveMachineLabel.Text		=	"0";
			InactiveMachineLabel.Text	=	"0";
			TotalSlotLabel.Text			=	"0";
			ServerSlotsLabel.Text		=	"0";
			}

		/// <summary>
		/// RefreshServer
		/// </summary>

		private void RefreshServer()
			{			
			// The disabled combo marks a refresh in progress; Post_FillTable enables it again.
			if( !AppCombo_ServerSelect.Control.Enabled )
				{
				return;
				}
			AppCombo_ServerSelect.Control.Enabled = false;
			// The old server's threads are stopped before the jobs are cleared, so no late results
			// refill the lists.
			this.StopBackgroundRetrievals();	
			this.toolStripProgressBar.Style = ProgressBarStyle.Marquee;
			toolStripStatusLabel.Text = "Connecting...";
			this.btnRefreshServer.Text = "Stop";

			string strOldServer = null;
			if (m_strCurrentServer != null)
				{
				strOldServer = m_strCurrentServer;
				}
			
			//Clear job list	
			m_MainJobKeeper.ClearJobs();
		
			//Clear out old algorithmic info
			ClearStatusLabel();
			
			// SelectedIndex is -1 when the user has typed a server name instead of picking one
			// from the list.
			if( AppCombo_ServerSelect.SelectedIndex == -1 )
				{
				m_strCurrentServer = AppCombo_ServerSelect.Text;

				//If not in MRU, then add to MRU
				int mruindex = AppCombo_ServerSelect.FindStringExact( m_strCurrentServer );
				if( mruindex == -1 )
					{
					ComboBoxItem_WithTag component =new ComboBoxItem_WithTag (m_strCurrentServer, m_strCurrentServer);
	
					// A new name is put at the top of the list, so the selection below resolves to
					// it.
					AppCombo_ServerSelect.Items.Insert(0, component);
					AppCombo_ServerSelect.SelectedIndex = 0;

					//Only add to MRU if we're sure its safe...
					if (m_CarbonMachinesMRU != null)
						{
						m_CarbonMachinesMRU.AddMRU( m_strCurrentServer, m_strCurrentServer );
						}
					
					}
				else //already in MRU, select it
					{
					AppCombo_ServerSelect.SelectedIndex = mruindex;
					}
				}

			m_strCurrentServer = (string)((ComboBoxItem_WithTag)AppCombo_ServerSelect.Items[AppCombo_ServerSelect.SelectedIndex]).Tag;

			if (m_CarbonMachinesMRU != null)
				{
				m_CarbonMachinesMRU.UpdateMRU( m_strCurrentServer ); //Propagate Server list MRU
				}

			if( SplashScreen != null)
				{
				SplashScreen.LoadStatus("Loading Third Party Resources");
				}
			
			//Check if server changed or this is the first time we're running.
			if (strOldServer == null || !strOldServer.Equals( m_strCurrentServer, StringComparison.CurrentCultureIgnoreCase))
				{
				string APIFolder;
				
				if (CarbonDLLIntClass.GetAPIFolders("127.0.0.1", out APIFolder) == true) ///Check if the dll exits
					{
					// localhost always uses the direct API, 127.0.0.1 only if dongle not expired
					if (m_strCurrentServer.Equals( "localhost", StringComparison.CurrentCultureIgnoreCase) || (m_strCurrentServer.Equals( "127.0.0.1", StringComparison.CurrentCultureIgnoreCase) && !m_bDongleExpired) )
						{
						NexusDLL.StartUseDirectAPI(APIFolder);

						if( SplashScreen != null)
							{
							SplashScreen.LoadStatus("Launching Application");
							}							
						}
					}
				// APIFolder is an out value, so it is assigned even when GetAPIFolders returns
				// false, and it is passed on in either case.
				if (NexusDLL.StartUseCMLRules(APIFolder)) 
					m_CarbonAdminAppSettings.SetSupportRules (true);
				}
			// The ping thread goes on with the connection; its result ends up in Post_FillTable.
			m_PingAndStartThread.Start();
			}

		private void combo_ServerSelect_SelctedIndexChanged(object sender, System.EventArgs e)
			{
			RefreshServer();
			}

		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message m)
			{
			if( m.Msg == m_uNexusMsgToAppsMessage )
				{
				// The message is matched by its registered id, but the value read here is not
				// used.
				long nWParam = m.WParam.ToInt64();
				}

			base.WndProc(ref m);
			}

		private void CarbonManager_Load(object sender, System.EventArgs e)
			{
		
			}

		/// <summary>
		/// GetPresetFromGUID
		/// </summary>
		/// <param name="strGUID"></param>
		/// <returns></returns>

		public string GetPresetFromGUID(string strGUID)
		{
			bool found					=	false;
			// The default text carries the GUID so that an unmatched preset can still be
			// identified.
			string strGUIDNAMEOUT	=	"unknown preset" + " (" + strGUID + ")";
			/// If not empty search in the preset and retreive the preset properties for it ///
			if( m_TargetPresets != null )
				{
				for (int i=0, length = m_TargetPresets.GetLength(0); i<length; i++)
					{
					// strGUID is dereferenced, so a null GUID throws here once any presets are
					// loaded.
					if( m_TargetPresets[i].str_guid != null && strGUID.Equals( m_TargetPresets[i].str_guid, StringComparison.CurrentCultureIgnoreCase ) )
						{
						strGUIDNAMEOUT = m_TargetPresets[i].str_name;
						found = true;
						break;
						}
					}
				//#2492 Job Queue is blank for preset in Agent view's job queue tab if local server presets have not been loaded yet.
				//It seems like a cross-thread event that Job Queue tab is rendered before presets are loaded.

				if (!found && m_CarbonAdminAppSettings.GetLastRoleGiven().Equals("AGENT") ) //Presets will not have been loaded
					strGUIDNAMEOUT = strGUIDNAMEOUT.Replace("unknown preset", "server supplied preset");
				}
			else if(m_CarbonAdminAppSettings.GetLastRoleGiven().Equals("AGENT") )   //if null and client machine then if agent
				{

				strGUIDNAMEOUT = strGUIDNAMEOUT.Replace("unknown preset", "server supplied preset"); 
				}		

			
			return	strGUIDNAMEOUT;
			}

		/// <summary>
		/// When the Add button is pressed, a new watch folder is added
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

		private void tabWatches_AddWatchBtn_Click(object sender, System.EventArgs e)
			{

			Form_PresetWaitDlg presetdlgtemp	=	null;

			//We need the list of presets before opening up the Add window ...

			if( m_TargetPresets == null ||  m_TargetPresets.Length == 0 )
				{
				string strOut;
				string strVersionOut;
				string strMachineOut;
				if (CarbonDLLIntClass.Ping( this.m_strCurrentServer, out strVersionOut, out strMachineOut, out strOut ))
					{
					// A missing dongle blocks adding a watch, because no target presets can be
					// served.
					if ((strMachineOut != null)&&(strMachineOut.Contains("no dongle info available")  ))
					{
						//#4216 message appearing even when dongle exists.  Dongle display may not be updated.
						//Tell user that dongle not found
						System.Windows.Forms.MessageBox.Show("No Dongle found.\n\nThis message indicates that either the transcoding service is in the process of starting up or no dongle is connected.\nPlease check your dongle or try again in a short while.", "Dongle Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;

					}

				presetdlgtemp				   =	new Form_PresetWaitDlg( this.m_strCurrentServer, ref m_TargetPresets, CarbonIntPresets.E_PRESET_TYPE.PT_TARGET, true );
				presetdlgtemp.ShowDialog();
				m_TargetPresets					=	presetdlgtemp.m_preset;
					CarbonIntPresets presetapicall          =       new CarbonIntPresets();
					m_AFilterPresets                        =       presetapicall.GeListOfPresets(
							  this.m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER);
					m_VFilterPresets                        =       presetapicall.GeListOfPresets(
							  this.m_strCurrentServer, CarbonIntPresets.E_PRESET_TYPE.PT_VIDEOFILTER);
				}
				else
					{
					MessageBox.Show("PNXKernel is not initialized. Please check if the background service for Carbon Server is started on the target machine.\n", "Carbon Ping Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

			//if wait dlg: if user cancel then if ready then good, else do not display add watch...
			//if target presets: if 0 then do not display add watch...
			if( ( presetdlgtemp != null && presetdlgtemp.isPresetListReady() ) || ( (m_TargetPresets != null) && ( m_TargetPresets.Length > 0 ) && (!m_bDongleExpired) ) )
				{
				CarbonIntWatches.CCompleteWatch watchtoadd		=	 new CarbonIntWatches.CCompleteWatch();

				AddEditWatch dlgWindow					=	new AddEditWatch(this, watchtoadd, this.m_strCurrentServer, m_CarbonAdminAppSettings.GetVerifyUpdate());
				dlgWindow.ShowDialog();
				if (dlgWindow.m_closedToSave) //i.e. OK was hit with valid fields
					{
					watchtoadd							=	dlgWindow.GetResultWatch();

					CarbonIntWatches watchapicall	=	new CarbonIntWatches();					
					watchapicall.SubmitWatchStruct( m_strCurrentServer, watchtoadd, null );

					// The watch list is refreshed on the UI thread straight after submit, so the
					// new watch shows up at once.
					ServerChangeThread_UpdateWatches();						
					}
				}
			}

		}
	}
