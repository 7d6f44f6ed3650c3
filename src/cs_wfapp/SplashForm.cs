using System;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// The start-up screen: what the program is loading, the days left on the licence and, when
    /// the start has to stop, the reason, which stays on screen until the user closes it.
    /// </summary>
    public class SplashForm : Form
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblExpDate;
        internal System.Windows.Forms.Label lblError;
        internal System.Windows.Forms.Button btnClose;

        public SplashForm()
        {
            InitializeComponent();
            this.BackgroundImage = cs_wfapp.Properties.Resources.AdminSplash;
            this.lblTitle.Text = cs_wfapp.Properties.Resources.PRODUCT_NAME_CARBON;
        }

        public void LoadStatus(string strStatus)
        {
            lblStatus.Text = strStatus;
            // The program is busy while the splash is up, so it is painted at once.
            Refresh();
        }

        public void LoadExpDate(string strDaysLeft)
        {
            lblExpDate.Text = "Licence expires in " + strDaysLeft + " days.";
            lblExpDate.Visible = true;
            Refresh();
        }

        /// <summary>
        /// Shows why the program cannot start (1 licence expired or missing, 2 no server on this
        /// machine, 3 no dongle on the server) and returns when the user closes the splash.
        /// </summary>
        public void ShowErrorMessage(int iError)
        {
            switch (iError)
            {
                case 1:
                    lblError.Text = "No valid licence was found, or the licence has expired.";
                    break;
                case 2:
                    lblError.Text = "No transcoding server answers on this machine. Please start the transcoding server and try again.";
                    break;
                case 3:
                    lblError.Text = "The transcoding server has no dongle. Please check the dongle on the server.";
                    break;
                default:
                    lblError.Text = "The program cannot start (error " + iError + ").";
                    break;
            }
            lblStatus.Text = "The program will close.";
            lblError.Visible = true;
            btnClose.Visible = true;

            // A visible form cannot become modal; hiding it first lets the dialog loop keep it up
            // until the Close button (a dialog result) ends it. Its window is made anew: Mono keeps
            // a form that was shown, hidden and then shown modally disabled.
            Hide();
            DestroyHandle();
            ShowDialog();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblExpDate = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(20, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(440, 40);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Location = new System.Drawing.Point(20, 250);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(330, 20);
            this.lblStatus.TabIndex = 1;
            // 
            // lblExpDate
            // 
            this.lblExpDate.BackColor = System.Drawing.Color.Transparent;
            this.lblExpDate.Location = new System.Drawing.Point(20, 225);
            this.lblExpDate.Name = "lblExpDate";
            this.lblExpDate.Size = new System.Drawing.Size(330, 20);
            this.lblExpDate.TabIndex = 2;
            this.lblExpDate.Visible = false;
            // 
            // lblError
            // 
            this.lblError.BackColor = System.Drawing.Color.Transparent;
            this.lblError.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(20, 110);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(440, 80);
            this.lblError.TabIndex = 3;
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblError.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(380, 245);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            // 
            // SplashForm
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(480, 290);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblExpDate);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
