/*
 * Provides a static Init that takes the form by reference and has an empty body.
 */
using System.Net.Mail;
using System.Windows.Forms;

namespace cs_wfapp
{
    class AddEditWatch_TargetTab
    {
        public static void Init(ref cs_wfapp.AddEditWatch m_Form)
        {
        }
    }
}
