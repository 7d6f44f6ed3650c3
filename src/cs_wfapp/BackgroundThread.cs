/*
 * Runs a delegate on a worker thread that is stopped cooperatively. Stop raises a flag that the
 * worker can read through ShallStop, then waits on the calling thread until the worker ends,
 * pumping Windows messages while it waits. Start always calls Stop first, so any earlier thread
 * has finished before a new one is created. The second class does the same but passes a stored
 * object to the delegate.
 */
using System.Threading;
using System.Windows.Forms;

namespace cs_wfapp
{
    public class BackgroundThread : IBackgroundThread
    {
        bool m_bStopping = false;
        Thread m_UpdateThread;
        ThreadStart m_startProc;
        string m_name;
        public BackgroundThread(ThreadStart startProc, string name)
        {
            m_name = name;
            m_startProc = startProc;
        }
		public bool ShallStop()
		{
			return m_bStopping;
		}
		public void Stop()
		{
			// If no thread was started or it has already ended, the loop is skipped and the flag
			// stays as it was.
			while (m_UpdateThread != null && m_UpdateThread.IsAlive)
			{
				m_bStopping = true;
                // Pumping messages lets a worker that is waiting on the UI thread finish; without
                // it, this wait could deadlock.
                Application.DoEvents();
				Thread.Sleep(25);//deal with message suspended
			}
		}

		public void Start()
		{
                Stop();
                // The flag is cleared only after the old thread has ended, so the new thread does
                // not see a stale stop request.
                m_bStopping = false;
                m_UpdateThread = new Thread(m_startProc);
                m_UpdateThread.Start();
		}



	};
	/// <summary>
	/// Same stop and start protocol as BackgroundThread, but the object given to the constructor is
	/// passed to the delegate on every Start.
	/// </summary>
	public class BackgroundThreadParam : IBackgroundThread
	{
        bool m_bStopping = false;
        bool m_bStopped = false;

        Thread m_UpdateThread;
        ParameterizedThreadStart m_startProc;
        string m_name;
        object m_param;
        public BackgroundThreadParam(ParameterizedThreadStart startProc, object param, string name)
        {
            m_name = name;
            m_bStopped = true;
            m_startProc = startProc;
            
            m_param = param;
        }
        public bool ShallStop()
        {
            return m_bStopping;
        }
		public void Stop()
		{
            while (m_UpdateThread!=null&&m_UpdateThread.IsAlive)
			{
				m_bStopping = true;
                Application.DoEvents();
				Thread.Sleep(25);//deal with message suspended
			}
            
			m_bStopped = true;
		}

		public void Start()
		{
            Stop();
            m_bStopped = false;
            m_bStopping = false;
            m_UpdateThread = new Thread(m_startProc);
            // The same m_param object is passed on each restart.
            m_UpdateThread.Start(m_param);
		}


	};
}
