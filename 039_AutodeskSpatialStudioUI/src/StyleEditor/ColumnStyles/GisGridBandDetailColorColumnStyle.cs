/*
 * Edits and draws a colour column whose cells hold GisGridColorRule objects, using one
 * ColorComboBox laid over the active cell. On first use, Edit adds the combo box and hooks the
 * DataTable's ColumnChanged; each Edit stores the row and source and loads the rule's
 * ForegroundColor. Commit and EndEditing write the chosen colour into the rule object itself and
 * hide the box, while Abort only hides it. Paint fills the cell with the rule's colour beside a
 * drop-down triangle, whose pixel offsets the constructor scales for high-DPI mode. The column
 * also registers with the IdleManager and re-raises the combo box's drop-down events.
 */
using System.Data;
using System.Drawing;
using System;
using System.Windows.Forms;

using Autodesk.Gis.Map.HiPPI;

using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
	public class GisGridBandDetailColorColumnStyle : DataGridColumnStyle, IdleInterface
	{
		private Autodesk.Spatial.Studio.UI.Forms.ColorComboBox	colorComboBox;

		/// <summary>
		/// These are pixel offsets from the cell's right and bottom edges for the three triangle
		/// points, plus the width reserved for the triangle. They are readonly but may be rescaled
		/// once in the constructor.
		/// </summary>
		private readonly int leftPointIndentation = 14;
		private readonly int midPointIndentation = 10;
		private readonly int rightPointIndentation = 5;
		private readonly int topPointIndentation = 10;
		private readonly int bottomPointIndentation = 5;
		private readonly int widthIndentation = 16;

		/// <summary>
		/// When true, the idle handler restores the arrow cursor and clears it.
		/// </summary>
		private bool waitCursorSet = false;

		// reference to table.
		private DataTable parentTable;
		private int rowNum;
		private CurrencyManager source;

		/// <summary>
		/// Re-raised from the combo box so owners can react when its list opens or closes.
		/// </summary>
		public event EventHandler ComboboxDropDown;
		public event EventHandler ComboboxDropDownClose;

		#region IdleInterface implementation
		private bool m_bIdleRequested;
		bool IdleInterface.IdleRequested
		{
			get { return m_bIdleRequested; }
			set { m_bIdleRequested = value; }
		}

		private int m_iPriority;
		int IdleInterface.Priority
		{
			get { return m_iPriority; }
			set { m_iPriority = value; }
		}
		#endregion

		public GisGridBandDetailColorColumnStyle()
			: base()
		{
			// Horizontal offsets scale by the X factor and vertical ones by Y. At 1.5,
			// leftPointIndentation 14 becomes 21 and widthIndentation 16 becomes 24, and 5 becomes
			// 8 because Convert.ToInt32 rounds halves to even.
			if (HiDpi.IsHiPPIMode())
			{
				double scaleX = HiDpi.GetMonitorDpiXScale(System.IntPtr.Zero);
				double scaleY = HiDpi.GetMonitorDpiYScale(System.IntPtr.Zero);
				this.leftPointIndentation = Convert.ToInt32(this.leftPointIndentation * scaleX);
				this.rightPointIndentation = Convert.ToInt32(this.rightPointIndentation * scaleX);
				this.midPointIndentation = Convert.ToInt32(this.midPointIndentation * scaleX);
				this.topPointIndentation = Convert.ToInt32(this.topPointIndentation * scaleY);
				this.bottomPointIndentation = Convert.ToInt32(this.bottomPointIndentation * scaleY);
				this.widthIndentation = Convert.ToInt32(this.widthIndentation * scaleX);
			}
			// Registers with priority 0 so Application_Idle is called. Dispose removes the
			// registration.
			IdleManager.Instance().AddIdle(this, 0);

			// The combo box is not added to the grid here; the first Edit adds it.
			this.colorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox(new Autodesk.Spatial.Studio.UI.Forms.CustomDataGridComboBox());

			this.colorComboBox.ComboboxDropDown += new EventHandler(this.ComboboxDropDownHandler);
			this.colorComboBox.ComboboxDropDownClose += new EventHandler(this.ComboboxDropDownCloseHandler);
		}

		#region IDisposable
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IdleManager.Instance().RemoveIdle(this);

				if (this.parentTable != null)
				{
					this.parentTable.ColumnChanged -= new DataColumnChangeEventHandler(this.OnCellContentsChanged);
				}

				this.DataGridTableStyle.DataGrid.Controls.Remove(this.colorComboBox);
				this.colorComboBox.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region overrides
		protected override void Abort(int rowNum)
		{
			// Hides the box without writing its colour, so the rule keeps its previous colour.
			this.colorComboBox.Visible = false;
		}

		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			try
			{
				if (this.colorComboBox.Visible)
				{
					// The rule in the cell is changed in place; the cell itself is never
					// reassigned. If the cell is not a GisGridColorRule, the assignment throws,
					// Commit returns false and the box stays visible.
					GisGridColorRule rule = this.GetColumnValueAtRow(source, rowNum) as GisGridColorRule;
					rule.ForegroundColor = this.colorComboBox.Color;
					this.colorComboBox.Visible = false;
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		protected override void Edit(System.Windows.Forms.CurrencyManager source,
												int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// Unlike the bounds column, editing also requires this column and the requested edit
			// to be writable.
			if (!this.DataGridTableStyle.DataGrid.ReadOnly && !this.ReadOnly && !readOnly)
			{
				// The first Edit adds the combo box to the grid and hooks ColumnChanged once. The
				// cast expects a DataTable data source.
				if (this.parentTable == null)
				{
					// at this time, parentDataGridTableStyle, and colorComboBox collection of the dataGrid come across
					this.DataGridTableStyle.DataGrid.Controls.Add(this.colorComboBox);

					// get geometry table to listen event on
					this.parentTable = this.DataGridTableStyle.DataGrid.DataSource as DataTable;
					this.parentTable.ColumnChanged += new
						DataColumnChangeEventHandler(this.OnCellContentsChanged);
				}

				this.source = source;
				this.rowNum = rowNum;
				// Preloads the combo box with the rule's colour; a cell value that is not a rule
				// throws here.
				Color color = (this.GetColumnValueAtRow(source, rowNum) as GisGridColorRule).ForegroundColor;
				this.colorComboBox.Color = color;
				this.colorComboBox.Bounds = bounds;
				this.colorComboBox.Visible = true;
				this.colorComboBox.Focus();
			}
		}

		/// <summary>
		/// Same write-back as Commit but through the row and source stored by Edit. Any exception
		/// is swallowed, so a failure leaves the box open.
		/// </summary>
		public void EndEditing()
		{
			try
			{
				if (this.colorComboBox.Visible)
				{
					GisGridColorRule rule = this.GetColumnValueAtRow(this.source, this.rowNum) as GisGridColorRule;
					rule.ForegroundColor = this.colorComboBox.Color;
					this.colorComboBox.Visible = false;
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		/// <summary>
		/// Updates the combo box from the cell's new value while the combo box is open
		/// </summary>
		private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (this.colorComboBox.Visible)
			{
				// Refreshes only for a change in the grid's current cell, and only when the colour
				// differs.
				if (e.Column == this.parentTable.Columns[this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] &&
					this.DataGridTableStyle.DataGrid.CurrentRowIndex < this.parentTable.Rows.Count &&
					e.Row == this.parentTable.Rows[this.DataGridTableStyle.DataGrid.CurrentRowIndex])
				{
					GisGridColorRule rule = this.GetColumnValueAtRow(this.source, this.rowNum) as GisGridColorRule;
					if (rule.ForegroundColor != this.colorComboBox.Color)
					{
						this.colorComboBox.Color = rule.ForegroundColor;
					}
				}
			}
		}

		/// <summary>
		/// Heights are a fixed 16 pixels and the preferred size is 104 x 16.
		/// </summary>
		protected override int GetMinimumHeight()
		{
			return 16;
		}

		protected override int GetPreferredHeight(System.Drawing.Graphics g,
															object o)
		{
			return 16;
		}

		protected override Size GetPreferredSize(System.Drawing.Graphics g,
															object o)
		{
			return new Size(104, 16);
		}

		protected override void Paint(System.Drawing.Graphics g,
												System.Drawing.Rectangle bounds,
												System.Windows.Forms.CurrencyManager source,
												int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(
			Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int rowNum,
			bool alignToRight)
		{
			DataGridCell cell = this.DataGridTableStyle.DataGrid.CurrentCell;
			bool isCellActive =
				(cell.RowNumber == rowNum && this.DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);

			Color backgroundColor = (isCellActive ? Color.FromKnownColor(KnownColor.Highlight) : Color.White);

			Rectangle rec;
			GisGridColorRule rule;
			SolidBrush brush;

			// Writable columns get a background fill and the triangle. Read-only columns skip
			// both, so only the swatch is painted.
			if (!this.ReadOnly)
			{
				Color textColor = (isCellActive ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black);

				SolidBrush backBrush = new SolidBrush(textColor);
				SolidBrush foreBrush = new SolidBrush(backgroundColor);

				g.FillRectangle(foreBrush, bounds);

				// For a 100 x 16 cell at (0,0) with default offsets, the points are (86,6),
				// (90,11) and (95,6), an arrow pointing down.
				Point[] dropDownTriangle = new Point[3]
				{
					new Point(bounds.X + bounds.Width - this.leftPointIndentation,
							bounds.Y + bounds.Height - this.topPointIndentation),
					new Point(bounds.X + bounds.Width - this.midPointIndentation,
							bounds.Y + bounds.Height - this.bottomPointIndentation),
					new Point(bounds.X + bounds.Width - this.rightPointIndentation,
							bounds.Y + bounds.Height - this.topPointIndentation)
				};

				g.FillPolygon(backBrush, dropDownTriangle);

				backBrush.Dispose();
				foreBrush.Dispose();
			}

			// The swatch covers the cell minus widthIndentation on the right, such as 84 of 100
			// pixels, leaving the triangle visible. It is drawn in every mode and needs the cell
			// to hold a GisGridColorRule.
			rec = new Rectangle(bounds.X, bounds.Y, bounds.Width - this.widthIndentation, bounds.Height);
			rule = this.GetColumnValueAtRow(source, rowNum) as GisGridColorRule;
			brush = new SolidBrush(rule.ForegroundColor);

			g.FillRectangle(brush, rec);
			brush.Dispose();
		}

		// IdleInterface implementation
		void IdleInterface.Application_Idle(object sender, EventArgs e)
		{
			// Restores the arrow cursor on an idle tick while the flag is set, then clears the
			// flag so it runs once.
			if (this.waitCursorSet)
			{
				WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.Arrow);
				this.waitCursorSet = false;
			}
		}

		// events
		private void ComboboxDropDownHandler(object sender, EventArgs e)
		{
			if (this.ComboboxDropDown != null)
			{
				// Forwards with the combo box as sender, not this column.
				this.ComboboxDropDown(sender, e);
			}
		}

		private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
		{
			if (this.ComboboxDropDownClose != null)
			{
				this.ComboboxDropDownClose(sender, e);
			}
		}
	}
}
