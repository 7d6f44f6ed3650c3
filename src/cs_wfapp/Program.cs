/*
 * Builds a CarbonManager as the main form, shows any construction exception in an error box and
 * exits, and runs its message loop only when canRun is set.
 */
using System;
using System.Windows.Forms;

namespace cs_wfapp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

			CarbonManager Adm=null;
			try
			{
				Adm = new CarbonManager();
			}
			catch(Exception Ex) {
				if( Ex.Message != null )
					MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
					MessageBox.Show("Error in launching application", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning here keeps Adm from being used while still null.
				return;
			}

			if ( Adm.canRun )
			{
				Application.Run(Adm);
			}            
        }

    }
}
