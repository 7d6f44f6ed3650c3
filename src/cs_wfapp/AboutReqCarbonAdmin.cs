/*
 * Shows a fixed, read-only list of requirements in a dialog; the controls must exist before the
 * constructor sets the text, and only the product name comes from the resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// Lists what the admin program needs to run.
    /// </summary>
    public class AboutReqCarbonAdmin : Form
    {
        internal System.Windows.Forms.TextBox txtRequirements;
        /// <summary>
        /// OK is both the accept and the cancel button and carries DialogResult.OK, so Enter and
        /// Escape close the dialog as a click does.
        /// </summary>
        internal System.Windows.Forms.Button btnOK;

        public AboutReqCarbonAdmin()
        {
            InitializeComponent();
            this.Text = "System Requirements";
            // Environment.NewLine ends each requirement so that it starts its own line in the
            // multiline box.
            this.txtRequirements.Text =
                  "System requirements of " + cs_wfapp.Properties.Resources.PRODUCT_NAME_CARBON + ":" + Environment.NewLine + Environment.NewLine
                + "- .NET Framework 4.8 or a compatible runtime (on Linux: Mono 6.8 or later)" + Environment.NewLine
                + "- A display of at least 1024 x 768" + Environment.NewLine
                + "- 512 MB of free memory" + Environment.NewLine
                + "- Write access to the local machine's registry (administrative rights)" + Environment.NewLine
                + "- A TCP connection to the transcoding server's API port (1120 unless set otherwise)" + Environment.NewLine
                + "- The transcoding server running on this machine, with its licence";
        }

        private void InitializeComponent()
        {
            this.txtRequirements = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtRequirements
            // 
            this.txtRequirements.Location = new System.Drawing.Point(12, 12);
            this.txtRequirements.Multiline = true;
            this.txtRequirements.Name = "txtRequirements";
            this.txtRequirements.ReadOnly = true;
            this.txtRequirements.Size = new System.Drawing.Size(456, 170);
            this.txtRequirements.TabIndex = 0;
            this.txtRequirements.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(393, 192);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // AboutReqCarbonAdmin
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(480, 226);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtRequirements);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutReqCarbonAdmin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
