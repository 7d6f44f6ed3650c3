using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ListViewAdvanced
{
	/// <summary>
	/// A list view that shows controls (progress bars, pictures) inside its cells. Each embedded
	/// control follows its row and column on scroll, resize, sort and column width changes and goes
	/// away with its row. A help panel can be laid over the list while it has no rows.
	/// </summary>
	public class ListViewAdvanced : ListView
	{
		const int WM_PAINT = 0x000F;
		const int WM_HSCROLL = 0x0114;
		const int WM_VSCROLL = 0x0115;
		const int WM_MOUSEWHEEL = 0x020A;

		class EmbeddedControl
		{
			public Control Control;
			public ListViewItem Item;
			public int Column;
			public DockStyle Dock;
			public bool IsProgressBar;
		}

		List<EmbeddedControl> m_Embedded = new List<EmbeddedControl>();
		cs_wfapp.ShadowPanel m_HelpPanel;
		// Placement inside the cell: X/Y offset, Width/Height (0 = the rest of the cell).
		Rectangle m_ProgressPlacement = Rectangle.Empty;
		Rectangle m_PicturePlacement = Rectangle.Empty;
		ImageList m_RowHeightImages;
		// Rows can be added and removed without any event, so positions and the help panel are
		// also checked a few times a second.
		System.Windows.Forms.Timer m_LayoutTimer;
		bool m_bInLayout;

		public ListViewAdvanced()
		{
			m_LayoutTimer = new System.Windows.Forms.Timer();
			m_LayoutTimer.Interval = 200;
			m_LayoutTimer.Tick += delegate { UpdateEmbeddedLayout(); };
		}

		/// <summary>
		/// Shows the panel over the list while the list is empty and hides it otherwise.
		/// </summary>
		public void SetHelpPanel(cs_wfapp.ShadowPanel panel)
		{
			m_HelpPanel = panel;
			UpdateHelpPanel();
		}

		/// <summary>
		/// Puts c into the cell (col, row). Progress bars and pictures take the placement set with
		/// SetProgressControlSize / SetPictureControlSize; DockStyle.Fill fills the cell, any other
		/// dock keeps the control's own size at the cell's corner.
		/// </summary>
		public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock, bool bIsProgressBar)
		{
			if (c == null)
				throw new ArgumentNullException("c");
			if (col < 0 || col >= Columns.Count)
				throw new ArgumentOutOfRangeException("col");
			if (row < 0 || row >= Items.Count)
				throw new ArgumentOutOfRangeException("row");

			EmbeddedControl ec = new EmbeddedControl();
			ec.Control = c;
			ec.Item = Items[row];
			ec.Column = col;
			ec.Dock = dock;
			ec.IsProgressBar = bIsProgressBar;
			m_Embedded.Add(ec);

			c.Visible = false;
			Controls.Add(c);
			c.BringToFront();
			UpdateEmbeddedLayout();
		}

		public void SetProgressControlSize(int left, int top, int width, int height)
		{
			m_ProgressPlacement = new Rectangle(left, top, width, height);
			UpdateEmbeddedLayout();
		}

		public void SetPictureControlSize(int left, int top, int width, int height)
		{
			m_PicturePlacement = new Rectangle(left, top, width, height);
			UpdateEmbeddedLayout();
		}

		/// <summary>
		/// Sets the row height through an empty small image list of that height; 0 goes back to
		/// the normal rows.
		/// </summary>
		public void SetImageHeight(int height)
		{
			SmallImageList = null;
			if (height > 0)
			{
				if (m_RowHeightImages == null)
					m_RowHeightImages = new ImageList();
				m_RowHeightImages.ImageSize = new Size(1, Math.Min(height, 256));
				SmallImageList = m_RowHeightImages;
			}
			UpdateEmbeddedLayout();
		}

		void UpdateHelpPanel()
		{
			if (m_HelpPanel == null)
				return;
			bool bShow = Items.Count == 0;
			if (bShow && m_HelpPanel.Parent == Parent)
			{
				m_HelpPanel.Location = new Point(Left + Math.Max(0, (Width - m_HelpPanel.Width) / 2),
												 Top + Math.Max(0, (Height - m_HelpPanel.Height) / 2));
				m_HelpPanel.BringToFront();
			}
			if (m_HelpPanel.Visible != bShow)
				m_HelpPanel.Visible = bShow;
		}

		Rectangle CellBounds(ListViewItem item, int col)
		{
			Rectangle row = item.GetBounds(ItemBoundsPortion.Entire);
			int x = row.X;
			int order = Columns[col].DisplayIndex;
			foreach (ColumnHeader ch in Columns)
			{
				if (ch.DisplayIndex < order)
					x += ch.Width;
			}
			return new Rectangle(x, row.Y, Columns[col].Width, row.Height);
		}

		/// <summary>
		/// Drops the controls of removed rows and moves the others onto their cells.
		/// </summary>
		void UpdateEmbeddedLayout()
		{
			if (m_bInLayout)
				return;
			m_bInLayout = true;
			try
			{
				for (int i = m_Embedded.Count - 1; i >= 0; i--)
				{
					EmbeddedControl ec = m_Embedded[i];
					if (ec.Item.ListView != this || ec.Column >= Columns.Count || ec.Control.IsDisposed)
					{
						m_Embedded.RemoveAt(i);
						if (!ec.Control.IsDisposed)
						{
							Controls.Remove(ec.Control);
							ec.Control.Dispose();
						}
					}
				}

				if (View != View.Details || !IsHandleCreated)
				{
					foreach (EmbeddedControl ec in m_Embedded)
						ec.Control.Visible = false;
				}
				else
				{
					// Rows scrolled above the first visible one would be drawn over the header.
					int iTop = (TopItem != null) ? TopItem.GetBounds(ItemBoundsPortion.Entire).Top : 0;
					Size client = ClientSize;
					foreach (EmbeddedControl ec in m_Embedded)
					{
						Rectangle cell = CellBounds(ec.Item, ec.Column);
						Rectangle placement = ec.IsProgressBar ? m_ProgressPlacement : m_PicturePlacement;
						Rectangle r;
						if (ec.Dock == DockStyle.Fill)
						{
							int x = Math.Min(placement.X, cell.Width);
							int y = Math.Min(placement.Y, cell.Height);
							int w = placement.Width > 0 ? Math.Min(placement.Width, cell.Width - x) : cell.Width - x;
							int h = placement.Height > 0 ? Math.Min(placement.Height, cell.Height - y) : cell.Height - y;
							r = new Rectangle(cell.X + x, cell.Y + y, w, h);
						}
						else
						{
							r = new Rectangle(cell.Location, ec.Control.Size);
						}

						bool bVisible = r.Width > 0 && r.Height > 0 && cell.Top >= iTop && cell.Top < client.Height && r.Right > 0 && r.Left < client.Width;
						if (bVisible && ec.Control.Bounds != r)
							ec.Control.Bounds = r;
						if (ec.Control.Visible != bVisible)
							ec.Control.Visible = bVisible;
					}
				}
				UpdateHelpPanel();
			}
			finally
			{
				m_bInLayout = false;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			m_LayoutTimer.Start();
			UpdateEmbeddedLayout();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			m_LayoutTimer.Stop();
			base.OnHandleDestroyed(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateEmbeddedLayout();
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			UpdateEmbeddedLayout();
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == WM_PAINT || m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
				UpdateEmbeddedLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_LayoutTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
