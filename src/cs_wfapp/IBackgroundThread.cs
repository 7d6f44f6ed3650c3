using System.Windows.Forms;

namespace cs_wfapp
{
  /// <summary>
  /// We seperate from the GUI and legacy structure within the acutal base class and define
  /// an interface, which has to be implemented for background jobs.
  /// </summary>
  internal interface IBackgroundThread
  {
    /// <summary>
    /// Mandatory start function.
    /// </summary>
    void Start();
    /// <summary>
    /// Mandatory stop and cleanup function.
    /// </summary>
    void Stop();
    /// <summary>
    /// Polling object for progress bar to interrupt.
    /// </summary>
    bool ShallStop();
  }
}
