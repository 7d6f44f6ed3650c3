/*
 * Shows an About dialog whose controls InitializeComponent builds before the constructor fills
 * them: the product and company names come from the resources, the version from
 * Application.ProductVersion, and the licence text from the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
    /// <summary>
    /// The About box: the program's name and version, and the licence text the server reported
    /// (with the days left when the licence expires).
    /// </summary>
    public class AboutCarbonAdmin : Form
    {
        internal System.Windows.Forms.Label lblProduct;
        internal System.Windows.Forms.Label lblVersion;
        internal System.Windows.Forms.Label lblCompany;
        internal System.Windows.Forms.GroupBox groupLicence;
        internal System.Windows.Forms.TextBox txtLicence;
        /// <summary>
        /// OK is both the accept and the cancel button and carries DialogResult.OK, so Enter,
        /// Escape and a click all close the dialog with OK.
        /// </summary>
        internal System.Windows.Forms.Button btnOK;

        public AboutCarbonAdmin(string strLicence)
        {
            InitializeComponent();
            this.lblProduct.Text = cs_wfapp.Properties.Resources.PRODUCT_NAME_CARBON;
            this.Text = "About " + cs_wfapp.Properties.Resources.PRODUCT_NAME_CARBON;
            this.lblVersion.Text = "Version " + Application.ProductVersion;
            this.lblCompany.Text = cs_wfapp.Properties.Resources.COMPANY_NAME_LORRIDEX;
            // A null licence shows as an empty box; any other text has its surrounding whitespace
            // trimmed first.
            this.txtLicence.Text = (strLicence != null) ? strLicence.Trim() : "";
        }

        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.groupLicence = new System.Windows.Forms.GroupBox();
            this.txtLicence = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupLicence.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProduct.Location = new System.Drawing.Point(12, 12);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(396, 24);
            this.lblProduct.TabIndex = 0;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(12, 40);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(396, 18);
            this.lblVersion.TabIndex = 1;
            // 
            // lblCompany
            // 
            this.lblCompany.Location = new System.Drawing.Point(12, 60);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(396, 18);
            this.lblCompany.TabIndex = 2;
            // 
            // groupLicence
            // 
            this.groupLicence.Controls.Add(this.txtLicence);
            this.groupLicence.Location = new System.Drawing.Point(12, 86);
            this.groupLicence.Name = "groupLicence";
            this.groupLicence.Padding = new System.Windows.Forms.Padding(6);
            this.groupLicence.Size = new System.Drawing.Size(396, 110);
            this.groupLicence.TabIndex = 3;
            this.groupLicence.TabStop = false;
            this.groupLicence.Text = "Licence";
            // 
            // txtLicence
            // 
            this.txtLicence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLicence.Multiline = true;
            this.txtLicence.Name = "txtLicence";
            this.txtLicence.ReadOnly = true;
            this.txtLicence.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLicence.TabIndex = 0;
            this.txtLicence.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(333, 206);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // AboutCarbonAdmin
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(420, 240);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupLicence);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProduct);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutCarbonAdmin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupLicence.ResumeLayout(false);
            this.groupLicence.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
