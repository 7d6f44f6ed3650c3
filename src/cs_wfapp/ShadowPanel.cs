using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	/// <summary>
	/// A panel drawn as a coloured note with a border and a drop shadow at its lower right; the
	/// lists use it for their help text while they are empty.
	/// </summary>
	public class ShadowPanel : Panel
	{
		const int ShadowSize = 5;
		Color m_BorderColor = Color.Empty;
		Color m_PanelColor = SystemColors.Info;

		public ShadowPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Padding = new Padding(4, 4, 4 + ShadowSize, 4 + ShadowSize);
		}

		/// <summary>
		/// Colour of the frame; Empty draws it in the system's dark control colour.
		/// </summary>
		public Color BorderColor
		{
			get { return m_BorderColor; }
			set { m_BorderColor = value; Invalidate(); }
		}

		public Color PanelColor
		{
			get { return m_PanelColor; }
			set { m_PanelColor = value; Invalidate(); }
		}

		// Drawn as the background, so transparent labels on the panel show the panel colour.
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			Rectangle face = new Rectangle(0, 0, Width - ShadowSize - 1, Height - ShadowSize - 1);
			if (face.Width <= 0 || face.Height <= 0)
				return;
			using (SolidBrush shadow = new SolidBrush(Color.FromArgb(96, Color.Black)))
				e.Graphics.FillRectangle(shadow, face.X + ShadowSize, face.Y + ShadowSize, face.Width + 1, face.Height + 1);
			using (SolidBrush fill = new SolidBrush(m_PanelColor))
				e.Graphics.FillRectangle(fill, face);
			using (Pen border = new Pen(m_BorderColor.IsEmpty ? SystemColors.ControlDark : m_BorderColor))
				e.Graphics.DrawRectangle(border, face);
		}
	}
}
