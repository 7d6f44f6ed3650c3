using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using cs_wfapp;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// Starting the admin program: it ends at the splash's licence error, or at "no server".
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartWithServerBuildsTheRoleTabsAndStopsAtTheLicenceCheck()
        {
            AdminServer server = AdminServer.Shared;
            string role = server.Server.Role;
            server.Server.Role = "CLIENT";
            try
            {
                CarbonManager manager;
                string error;
                using (SplashCloser closer = new SplashCloser())
                {
                    manager = new CarbonManager();
                    error = closer.Error;
                }
                try
                {
                    Assert.False(manager.canRun);
                    Assert.False(manager.Visible);
                    Assert.Contains("licence", error);
                    // The role came from the server's ping: a client has no machines tab.
                    Assert.Equal(new TabPage[] { manager.tabJobsActive, manager.tabJobQueued, manager.tabJobsCompleted, manager.tabJobsFailed, manager.tabWatches },
                                 AdminStart.Tabs(manager));
                }
                finally
                {
                    manager.Dispose();
                }
            }
            finally
            {
                server.Server.Role = role;
            }
        }

        [Fact]
        public void StartWithoutServerShowsTheNoServerError()
        {
            AdminServer server = AdminServer.Shared;
            AdminStart.SetApiPort(AdminServer.FreePort());
            try
            {
                using (SplashCloser closer = new SplashCloser())
                {
                    CarbonManager manager = new CarbonManager();
                    Assert.False(manager.canRun);
                    Assert.Contains("No transcoding server", closer.Error);
                    manager.Dispose();
                }
            }
            finally
            {
                AdminStart.SetApiPort(server.Port);
            }
        }
    }

    /// <summary>
    /// Ends the first open dialog of type T whose read-out is not null (the start waits for the
    /// user at the splash's error, a menu waits at its dialog) and keeps that read-out. The dialog
    /// ends with close, or with a cancel result when there is none.
    /// </summary>
    sealed class FormCloser<T> : IDisposable where T : Form
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public string Text;
        public DialogResult Result;

        public FormCloser(Func<T, string> readOut, Action<T> close = null)
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    T shown = form as T;
                    string text = (shown != null) ? readOut(shown) : null;
                    if (text != null)
                    {
                        Text = text;
                        if (close != null)
                            close(shown);
                        // A dialog that close left open ends anyway, so that the start returns.
                        Result = shown.DialogResult;
                        if (Result == DialogResult.None)
                            shown.DialogResult = DialogResult.Cancel;
                        return;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    sealed class SplashCloser : IDisposable
    {
        // As a user ends it: with a click of its Close button; the error counts once the click ended it.
        readonly FormCloser<SplashForm> closer = new FormCloser<SplashForm>(splash => splash.lblError.Visible ? splash.lblError.Text : null,
                                                                              splash => splash.btnClose.PerformClick());

        public string Error
        {
            get { return closer.Result == DialogResult.OK ? closer.Text : null; }
        }

        public void Dispose()
        {
            closer.Dispose();
        }
    }

    /// <summary>
    /// Starting the admin program behind the licence check, as tests have to: against the shared
    /// server stand-in the start stops at the licence error, then the rest of the constructor's
    /// set-up is done here (threads, watch, farm and server combo set-up), which connects to the
    /// server chosen in the combo.
    /// </summary>
    static class AdminStart
    {
        public static void SetApiPort(int port)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Lorridex\\CarbonServer Farm\\Nexus"))
                key.SetValue("CarbonAPIPort", port, RegistryValueKind.DWord);
        }

        public static TabPage[] Tabs(CarbonManager manager)
        {
            return manager.AppTabCtrl.TabPages.Cast<TabPage>().ToArray();
        }

        public static CarbonManager Connected()
        {
            _ = AdminServer.Shared;
            CarbonManager manager;
            using (new SplashCloser())
                manager = new CarbonManager();

            manager.m_PingAndStartThread = new BackgroundThread(Work(manager, "PingAndStartThread"), "Pinging");
            manager.m_Init_UpdateJobsThread = new BackgroundThread(Work(manager, "ServerChangeThread_UpdateJobs"), "UpdateJobs");
            manager.m_UpdateWatchesThread = new BackgroundThread(Work(manager, "ServerChangeThread_UpdateWatches"), "UpdateWatches");
            manager.m_InitThread_UpdatePresets = new BackgroundThread(Work(manager, "InitThread_UpdatePresets"), "UpdatePresets");
            manager.m_UpdateAgentsThread = new BackgroundThread(Work(manager, "ServerChangeThread_UpdateFarms"), "UpdateFarms");
            manager.m_MaintainThread_FastJobLists = new CarbonManager.CJobQuery[]
            {
                FastList(manager, manager.lblQueuedUpdateMode, manager.btnQueueManualUpdate, 500, 1),
                FastList(manager, null, null, 500, 140),
                FastList(manager, manager.lblCompletedUpdateMode, manager.btnCompletedManualUpdate, 2000, 512),
                FastList(manager, manager.lblFailedUpdateMode, manager.btnFailedManualUpdate, 5000, 1280),
            };
            manager.m_GetWatchDetailsThread = new BackgroundThread(Work(manager, "GetWatchDetailsThread"), "GetWatchDetails");
            manager.m_GetNodeDetailsThread = new BackgroundThread(Work(manager, "GetNodeDetailsThread"), "GetNodeDetails");
            manager.m_MaintainThread_JobSummary = new BackgroundThread(Work(manager, "MaintainThread_GetJobSummary"), "GetJobSummary");

            // Worker results come back through Invoke, which needs the window handle.
            IntPtr handle = manager.Handle;
            manager.WatchTab_Setup();
            manager.FarmTab_Setup();
            manager.ServerCombo_Setup();
            WaitFor(() => manager.AppCombo_ServerSelect.Control.Enabled);
            return manager;
        }

        static ThreadStart Work(CarbonManager manager, string method)
        {
            return (ThreadStart)Delegate.CreateDelegate(typeof(ThreadStart), manager, method);
        }

        static CarbonManager.CJobQuery FastList(CarbonManager manager, Label label, Button button, int interval, uint mask)
        {
            CarbonManager.CJobQuery query = new CarbonManager.CJobQuery(label, button);
            query.iBreakInterval = interval;
            query.dwStatusMask = mask;
            query.m_queryThread = new BackgroundThreadParam(
                (ParameterizedThreadStart)Delegate.CreateDelegate(typeof(ParameterizedThreadStart), manager, "FastJobListUpdateThreadEx"), query, "FastUpdate");
            return query;
        }

        /// <summary>
        /// Types a server name into the combo and presses F5, then waits for the connection's end.
        /// </summary>
        public static void SwitchTo(CarbonManager manager, string server)
        {
            // Typing leaves no selected entry; the disabled combo keeps that from refreshing.
            manager.AppCombo_ServerSelect.Control.Enabled = false;
            manager.AppCombo_ServerSelect.SelectedIndex = -1;
            manager.AppCombo_ServerSelect.Text = server;
            manager.AppCombo_ServerSelect.Control.Enabled = true;
            PressKey(manager, Keys.F5);
            WaitFor(() => manager.AppCombo_ServerSelect.Control.Enabled);
        }

        public static void PressKey(CarbonManager manager, Keys key)
        {
            Handler(manager, "CarbonManager_KeyDown", new KeyEventArgs(key));
        }

        /// <summary>
        /// Runs one of the window's event handlers as its control would.
        /// </summary>
        public static void Handler(CarbonManager manager, string name, EventArgs e)
        {
            typeof(CarbonManager).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(manager, new object[] { manager, e });
        }

        /// <summary>
        /// Stops what the connection started and closes the window.
        /// </summary>
        public static void Shutdown(CarbonManager manager)
        {
            if (!manager.IsDisposed)
            {
                manager.m_EventStopSwitchServerThread.Set();
                manager.StopBackgroundRetrievals();
                manager.Dispose();
            }
        }

        /// <summary>
        /// Runs the window's messages until the condition holds (at most 20 s).
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
