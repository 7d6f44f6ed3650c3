/*
 * Declares the main form's state that is not a control and that the UI thread shares with the
 * worker threads. Workers read m_strCurrentServer and check m_EventStopSwitchServerThread before
 * each step. They hand their results to the UI thread by invoking the delegate fields. The farm
 * threads, for example, go through m_DelegateSwitchServer_UpdateFarms and then
 * m_DelegateGetFarmDetail.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace cs_wfapp
{
    /// <summary>
    /// The main form's state that is not a control: the server it talks to, settings, worker
    /// threads, job lists and the delegates that bring worker results to the UI thread.
    /// </summary>
    public partial class CarbonManager : System.Windows.Forms.Form, IUpdatePresetListInMainForm, IWatchChangeListener
    {
        /// <summary>
        /// Tab page positions; the job menus rely on these numbers (CreateTabs adds the tabs in
        /// this order).
        /// </summary>
        public enum eTabsIndex
        {
            tiJobsActive = 0,
            tiJobsQueued = 1,
            tiJobsComplete = 2,
            tiJobsError = 3
        }

        /// <summary>
        /// For a given string, RegisterWindowMessage returns the same message number in every
        /// process of the session, so separate programs can agree on one private message; it
        /// returns zero if it fails.
        /// </summary>
        [DllImport("user32.dll")]
        static extern uint RegisterWindowMessage(string lpString);

        public static AppSettingReg m_CarbonAdminAppSettings;

        /// <summary>
        /// Every farm call takes this server name, and the worker threads read it without taking a
        /// lock.
        /// </summary>
        internal string m_strCurrentServer;
        internal CAppResources m_appResources;

        Random m_Randomizer;
        Random m_DBGRandomizer;

        bool m_bPreviewTimerProcessing;
        bool m_bMaintainJobListProcessing;
        bool m_bCornerPreviewDisabled;
        bool m_bListPreviewDisabled;
        internal bool m_bDongleExpired;
        bool m_bInPostFillTable;
        bool m_bInJobListcolumnAdjustment;
        bool mouseDownStatus;
        bool bUnprettyWatchListFeedbackPreventor;
        bool bUnprettyDoubleKLVPreventer;

        internal ReposWatches m_WatchRepos;

        int m_uNexusMsgToAppsMessage;
        int m_iJobListcolumnWidth;
        int m_clientCount;

        /// <summary>
        /// Workers test it with WaitOne(0, true), which returns at once. When it is set,
        /// ServerChangeThread_UpdateFarms only posts "Shutting Down..." through
        /// m_DelegateSwitchServer_PostFillTable and returns, and GetNodeDetailsThread stops between
        /// slices without touching the GUI.
        /// </summary>
        internal ManualResetEvent m_EventStopSwitchServerThread;

        Delegate_UpdateJobListQuick m_DelegateUpdateJobListQuick;
        DelegateUpdateJobDetail m_DelegateUpdateJobDetail;
        DelegateJobTab_RemoveJobEntry m_DelegateRemoveJobs;
        DelegateUpdateJobsSummary m_DelegateUpdateJobsSummary;
        DelegateUpdateAutoMode m_UpdateAutoMode;
        DelegateSwitchServer_UpdateWatches m_DelegateSwitchServer_UpdateWatches;
        DelegateGetWatchDetail m_DelegateGetWatchDetail;
        /// <summary>
        /// The farm threads pass these to Control.Invoke, which blocks until the UI thread has run
        /// the method; they swallow any exception Invoke throws.
        /// </summary>
        DelegateSwitchServer_PostFillTable m_DelegateSwitchServer_PostFillTable;
        DelegateSwitchServer_UpdateFarms m_DelegateSwitchServer_UpdateFarms;
        DelegateGetFarmDetail m_DelegateGetFarmDetail;
        DelegateSwitchServer_UpdateTargetPresets m_DelegateSwitchServer_UpdatePresets;
        DelegateCreateTabs m_DelegateCreateTabs;

        /// <summary>
        /// This is passed to GetNodeDetails together with the server name.
        /// </summary>
        internal CJobsKeeper m_MainJobKeeper;
        internal CJobList m_JobActiveList;
        internal CJobList m_JobFailedList;
        internal CJobList m_JobQueuedList;
        internal CJobList m_JobCompletedList;

        internal BackgroundThread m_PingAndStartThread;
        internal BackgroundThread m_Init_UpdateJobsThread;
        internal BackgroundThread m_UpdateWatchesThread;
        internal BackgroundThread m_InitThread_UpdatePresets;
        /// <summary>
        /// ServerChangeThread_UpdateFarms polls ShallStop on this object before it changes the GUI.
        /// </summary>
        internal BackgroundThread m_UpdateAgentsThread;
        internal BackgroundThread m_GetWatchDetailsThread;
        /// <summary>
        /// SwitchServer_UpdateFarms starts this only after m_FarmNodeList holds the new rows; it
        /// reads that array in slices of ten.
        /// </summary>
        internal BackgroundThread m_GetNodeDetailsThread;
        internal BackgroundThread m_MaintainThread_JobSummary;
        // Four entries: 0 queued, 1 active, 2 completed, 3 failed.
        internal CJobQuery[] m_MaintainThread_FastJobLists;

        internal TimeSpan DaysLeft;
        internal string HaspID;

        internal CMRUReg m_CarbonMachinesMRU;
        internal CarbonIntWatches.WATCH_DESCRIPTOR[] m_CurrentWatches;
        ListViewColumnSorter lvwWatchColumnSorter;
        CarbonIntJobs.JOB_DESCRIPTOR[] m_JobDescList;

        /// <summary>
        /// ProfileTab_FillTable sets all three together; a null list from the server stays null, so
        /// readers must check for it.
        /// </summary>
        public CarbonIntPresets.PRESET_DESCRIPTOR[] m_TargetPresets;
        public CarbonIntPresets.PRESET_DESCRIPTOR[] m_AFilterPresets;
        public CarbonIntPresets.PRESET_DESCRIPTOR[] m_VFilterPresets;

        System.Net.Sockets.Socket m_mainSocket;
        AsyncCallback pfnWorkerCallBack;
    }
}
