namespace cs_wfapp
{
	partial class Form_TabDeliverFile
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_TabDeliverFile));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ext_TabDeliveryPage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.DeliveryTab_SharePasswordEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_label25 = new System.Windows.Forms.Label();
			this.DeliveryTab_ShareUserEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_BrowseBtn = new System.Windows.Forms.Button();
			this.DeliveryTab_label26 = new System.Windows.Forms.Label();
			this.DeliveryTab_ShareEdit = new System.Windows.Forms.TextBox();
			this.DeliveryTab_label24 = new System.Windows.Forms.Label();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.tabUpdate = new System.Windows.Forms.Button();
			this.dlgBrowseDeliveryFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl1.SuspendLayout();
			this.ext_TabDeliveryPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ext_TabDeliveryPage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(608, 525);
			this.tabControl1.TabIndex = 0;
			// 
			// ext_TabDeliveryPage
			// 
			this.ext_TabDeliveryPage.Controls.Add(this.groupBox1);
			this.ext_TabDeliveryPage.Controls.Add(this.richTextBox1);
			this.ext_TabDeliveryPage.Controls.Add(this.tabUpdate);
			this.ext_TabDeliveryPage.Location = new System.Drawing.Point(4, 22);
			this.ext_TabDeliveryPage.Name = "ext_TabDeliveryPage";
			this.ext_TabDeliveryPage.Padding = new System.Windows.Forms.Padding(3);
			this.ext_TabDeliveryPage.Size = new System.Drawing.Size(600, 499);
			this.ext_TabDeliveryPage.TabIndex = 1;
			this.ext_TabDeliveryPage.Text = "tabPage1";
			this.ext_TabDeliveryPage.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.DeliveryTab_SharePasswordEdit);
			this.groupBox1.Controls.Add(this.DeliveryTab_label25);
			this.groupBox1.Controls.Add(this.DeliveryTab_ShareUserEdit);
			this.groupBox1.Controls.Add(this.DeliveryTab_BrowseBtn);
			this.groupBox1.Controls.Add(this.DeliveryTab_label26);
			this.groupBox1.Controls.Add(this.DeliveryTab_ShareEdit);
			this.groupBox1.Controls.Add(this.DeliveryTab_label24);
			this.groupBox1.Location = new System.Drawing.Point(6, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(584, 105);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Delivery Settings";
			// 
			// DeliveryTab_SharePasswordEdit
			// 
			this.DeliveryTab_SharePasswordEdit.Location = new System.Drawing.Point(133, 74);
			this.DeliveryTab_SharePasswordEdit.Name = "DeliveryTab_SharePasswordEdit";
			this.DeliveryTab_SharePasswordEdit.Size = new System.Drawing.Size(117, 20);
			this.DeliveryTab_SharePasswordEdit.TabIndex = 4;
			this.DeliveryTab_SharePasswordEdit.UseSystemPasswordChar = true;
			this.DeliveryTab_SharePasswordEdit.TextChanged += new System.EventHandler(this.DeliveryTab_ShareEdit_TextChanged);
			// 
			// DeliveryTab_label25
			// 
			this.DeliveryTab_label25.AutoSize = true;
			this.DeliveryTab_label25.Location = new System.Drawing.Point(9, 78);
			this.DeliveryTab_label25.Name = "DeliveryTab_label25";
			this.DeliveryTab_label25.Size = new System.Drawing.Size(102, 13);
			this.DeliveryTab_label25.TabIndex = 4;
			this.DeliveryTab_label25.Text = "Password (optional):";
			// 
			// DeliveryTab_ShareUserEdit
			// 
			this.DeliveryTab_ShareUserEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_ShareUserEdit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_ShareUserEdit.Location = new System.Drawing.Point(133, 47);
			this.DeliveryTab_ShareUserEdit.Name = "DeliveryTab_ShareUserEdit";
			this.DeliveryTab_ShareUserEdit.Size = new System.Drawing.Size(117, 20);
			this.DeliveryTab_ShareUserEdit.TabIndex = 3;
			this.DeliveryTab_ShareUserEdit.TextChanged += new System.EventHandler(this.DeliveryTab_ShareEdit_TextChanged);
			// 
			// DeliveryTab_BrowseBtn
			// 
			this.DeliveryTab_BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.DeliveryTab_BrowseBtn.Location = new System.Drawing.Point(495, 17);
			this.DeliveryTab_BrowseBtn.Name = "DeliveryTab_BrowseBtn";
			this.DeliveryTab_BrowseBtn.Size = new System.Drawing.Size(83, 22);
			this.DeliveryTab_BrowseBtn.TabIndex = 2;
			this.DeliveryTab_BrowseBtn.Text = "Browse...";
			this.DeliveryTab_BrowseBtn.UseVisualStyleBackColor = true;
			this.DeliveryTab_BrowseBtn.Click += new System.EventHandler(this.OnDeliveryBrowse);
			// 
			// DeliveryTab_label26
			// 
			this.DeliveryTab_label26.AutoSize = true;
			this.DeliveryTab_label26.Location = new System.Drawing.Point(9, 50);
			this.DeliveryTab_label26.Name = "DeliveryTab_label26";
			this.DeliveryTab_label26.Size = new System.Drawing.Size(78, 13);
			this.DeliveryTab_label26.TabIndex = 3;
			this.DeliveryTab_label26.Text = "User (optional):";
			// 
			// DeliveryTab_ShareEdit
			// 
			this.DeliveryTab_ShareEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.DeliveryTab_ShareEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.DeliveryTab_ShareEdit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.RecentlyUsedList;
			this.DeliveryTab_ShareEdit.Location = new System.Drawing.Point(133, 19);
			this.DeliveryTab_ShareEdit.Name = "DeliveryTab_ShareEdit";
			this.DeliveryTab_ShareEdit.Size = new System.Drawing.Size(356, 20);
			this.DeliveryTab_ShareEdit.TabIndex = 1;
			this.DeliveryTab_ShareEdit.TextChanged += new System.EventHandler(this.DeliveryTab_ShareEdit_TextChanged);
			this.DeliveryTab_ShareEdit.Leave += new System.EventHandler(this.DeliveryTab_ShareEdit_Leave);
			// 
			// DeliveryTab_label24
			// 
			this.DeliveryTab_label24.AutoSize = true;
			this.DeliveryTab_label24.Location = new System.Drawing.Point(9, 22);
			this.DeliveryTab_label24.Name = "DeliveryTab_label24";
			this.DeliveryTab_label24.Size = new System.Drawing.Size(105, 13);
			this.DeliveryTab_label24.TabIndex = 1;
			this.DeliveryTab_label24.Text = "Delivery Path (UNC):";
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Info;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(6, 374);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(584, 122);
			this.richTextBox1.TabIndex = 8;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			// 
			// tabUpdate
			// 
			this.tabUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tabUpdate.Location = new System.Drawing.Point(501, 117);
			this.tabUpdate.Name = "tabUpdate";
			this.tabUpdate.Size = new System.Drawing.Size(83, 23);
			this.tabUpdate.TabIndex = 5;
			this.tabUpdate.Text = "Update";
			this.tabUpdate.UseVisualStyleBackColor = true;
			this.tabUpdate.Visible = false;
			// 
			// Form_TabDeliverFile
			// 
			this.ClientSize = new System.Drawing.Size(608, 525);
			this.Controls.Add(this.tabControl1);
			this.Name = "Form_TabDeliverFile";
			this.Text = "Form_TabDeliverFile";
			this.tabControl1.ResumeLayout(false);
			this.ext_TabDeliveryPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		public System.Windows.Forms.TabPage ext_TabDeliveryPage;
		private System.Windows.Forms.Button DeliveryTab_BrowseBtn;
		private System.Windows.Forms.TextBox DeliveryTab_ShareEdit;
		private System.Windows.Forms.Label DeliveryTab_label24;
		private System.Windows.Forms.TextBox DeliveryTab_SharePasswordEdit;
		private System.Windows.Forms.TextBox DeliveryTab_ShareUserEdit;
		private System.Windows.Forms.Label DeliveryTab_label25;
		private System.Windows.Forms.Label DeliveryTab_label26;
		private System.Windows.Forms.FolderBrowserDialog dlgBrowseDeliveryFolder;

		private System.Windows.Forms.Button tabUpdate;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.GroupBox groupBox1;

	}
}
