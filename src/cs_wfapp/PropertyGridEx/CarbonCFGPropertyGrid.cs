using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PropertyGridEx
{
	/// <summary>
	/// The settings grid. It fills its parent and keeps, in ChangesList, the settings changed
	/// since it was created; its owner adds each accepted change there.
	/// </summary>
	public class CarbonCFGPropertyGrid : PropertyGrid
	{
		public cs_wfapp.PropertyChangesValues ChangesList;

		public CarbonCFGPropertyGrid(string server)
		{
			ChangesList = new cs_wfapp.PropertyChangesValues(server);
			Dock = DockStyle.Fill;
			ToolbarVisible = false;
			PropertySort = PropertySort.Categorized;
		}
	}

	/// <summary>
	/// The drop-down of UISliderEditor. The label follows the bar (Tag true: whole units,
	/// false: hundredths); Enter or Escape closes the drop-down.
	/// </summary>
	public class SliderBarForm : UserControl
	{
		public TrackBar trackBar1;
		public Label label1;
		public IWindowsFormsEditorService _wfes;

		public SliderBarForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBar1
			// 
			this.trackBar1.Location = new System.Drawing.Point(3, 3);
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(180, 45);
			this.trackBar1.TabIndex = 0;
			this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
			this.trackBar1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trackBar1_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(189, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(50, 20);
			this.label1.TabIndex = 1;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SliderBarForm
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.trackBar1);
			this.Name = "SliderBarForm";
			this.Size = new System.Drawing.Size(242, 50);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void trackBar1_ValueChanged(object sender, EventArgs e)
		{
			if (trackBar1.Tag is bool && !(bool)trackBar1.Tag)
				label1.Text = (trackBar1.Value / 100.0).ToString();
			else
				label1.Text = trackBar1.Value.ToString();
		}

		private void trackBar1_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) && _wfes != null)
				_wfes.CloseDropDown();
		}
	}
}
