/*
 * Edits and draws a numeric column of a Windows Forms DataGrid through one hidden text box laid
 * over the active cell. On first use, Edit adds the text box to the grid and subscribes to the
 * bound DataTable's ColumnChanged. Each Edit then stores the row and currency manager and loads
 * the cell value. Commit or EndEditing parse the text back into a number, write it when it
 * differs, and hide the box. While the box is open, OnCellContentsChanged keeps its text in step
 * with changes made to the table.
 */
using System.Data;
using System.Drawing;
using System;
using System.Windows.Forms;

using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
	public class GisGridBandBoundsColumnStyle : DataGridColumnStyle
	{
		// reference to table.
		private DataTable parentTable;
		/// <summary>
		/// Captured by Edit so that EndEditing and OnCellContentsChanged can reach the edited cell
		/// without arguments.
		/// </summary>
		private int rowNum;
		private CurrencyManager source;
		private Autodesk.Spatial.Studio.UI.Forms.CustomDataGridTextBox textBox;

		public GisGridBandBoundsColumnStyle()
			: base()
		{
			// Created hidden and only added to the grid's controls on the first Edit, once the
			// grid is reachable.
			this.textBox = new Autodesk.Spatial.Studio.UI.Forms.CustomDataGridTextBox();
			this.textBox.Visible = false;
		}

		#region IDisposable
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.parentTable != null)
				{
					// Unsubscribes the handler that Edit hooked; a new delegate for the same
					// target and method removes it.
					this.parentTable.ColumnChanged -= new DataColumnChangeEventHandler(this.OnCellContentsChanged);
				}
				// Requires the style to still be attached to a table style and grid when disposed.
				this.DataGridTableStyle.DataGrid.Controls.Remove(this.textBox);
				this.textBox.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region overrides
		/// <summary>
		/// Leaves both the text box and the cell untouched.
		/// </summary>
		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit
			(CurrencyManager source, int rowNum)
		{
			if (this.textBox.Visible)
			{
				try
				{
					try
					{
						ulong temp;
						// Text starting with "0x" (case-insensitive) is read as hex, so "0x1F"
						// gives 31, and other text as a decimal integer. Text shorter than two
						// characters throws in Substring and falls to the inner catch.
						if (String.Compare(textBox.Text.Substring(0, 2), "0x", true) == 0)
						{
							temp = System.Convert.ToUInt64(this.textBox.Text, 16);
						}
						else
						{
							temp = System.Convert.ToUInt64(this.textBox.Text);
						}

						// Boxed doubles compare by value, so the cell is only written, and
						// ColumnChanged raised, when the number actually changes.
						if (!object.Equals(this.GetColumnValueAtRow(source, rowNum), (double)temp))
						{
							this.SetColumnValueAtRow(source, rowNum, (double)temp);
						}
					}
					catch (Exception)
					{
						// This path handles what the integer parse rejects: negatives, fractions,
						// exponents, overflow or short text, such as "-2.5" or "1e3", parsed with
						// the current culture. Unparsable text leaves the cell unchanged without
						// an error.
						double temp;
						bool parsed = System.Double.TryParse(this.textBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out temp);
						if (parsed)
						{
							if (!object.Equals(this.GetColumnValueAtRow(source, rowNum), temp))
							{
								this.SetColumnValueAtRow(source, rowNum, (double)temp);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Reached only when something in the fallback branch throws, such as a failing
					// cell read or write. The box is still hidden afterwards.
					StyleUIUtil.HandleError(ex);
				}
				this.textBox.Visible = false;
			}

			// Returns true whether or not a value was stored, so the grid ends the edit and
			// unparsable text is dropped.
			return true;
		}

		protected override void Edit(System.Windows.Forms.CurrencyManager source,
			int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// Editing is gated on the grid-wide ReadOnly flag.
			if (!this.DataGridTableStyle.DataGrid.ReadOnly)
			{
				// parentTable serves as a first-use flag, so the control is added and the event
				// hooked once. The cast expects the grid's DataSource to be a DataTable.
				if (this.parentTable == null)
				{
					// at this time, parentDataGridTableStyle, and textBox collection of the dataGrid come across
					this.DataGridTableStyle.DataGrid.Controls.Add(this.textBox);

					// get geometry table to listen event on
					this.parentTable = this.DataGridTableStyle.DataGrid.DataSource as DataTable;
					this.parentTable.ColumnChanged += new
						DataColumnChangeEventHandler(this.OnCellContentsChanged);
				}

				this.source = source;
				this.rowNum = rowNum;

				try
				{
					// Null and DBNull cells open as an empty box. Other values are cast to double,
					// and a non-double value throws into the catch, which also clears the box.
					if (this.GetColumnValueAtRow(source, rowNum) != null &&
						!(this.GetColumnValueAtRow(source, rowNum) is DBNull))
					{
						this.textBox.Text = this.ValueToString((double)this.GetColumnValueAtRow(source, rowNum));
					}
					else
					{
						this.textBox.Text = "";
					}
				}
				catch (Exception)
				{
					this.textBox.Text = "";
				}
				// Overlays the box on the cell and selects its text so typing replaces the old
				// value.
				textBox.Bounds = bounds;
				textBox.Visible = true;
				textBox.Focus();
				textBox.SelectAll();
			}
		}

		/// <summary>
		/// Commits the open box using the row and source stored by Edit, with the same parse rules
		/// as Commit. If the fallback branch throws, the error is reported, the box is hidden and
		/// the method returns early.
		/// </summary>
		public void EndEditing()
		{
			if (this.textBox.Visible)
			{
				try
				{
					try
					{
						ulong temp;
						if (String.Compare(textBox.Text.Substring(0, 2), "0x", true) == 0)
						{
							temp = System.Convert.ToUInt64(this.textBox.Text, 16);
						}
						else
						{
							temp = System.Convert.ToUInt64(this.textBox.Text);
						}

						if (!object.Equals(this.GetColumnValueAtRow(this.source, this.rowNum), (double)temp))
						{
							this.SetColumnValueAtRow(this.source, this.rowNum, temp);
						}
					}
					catch (Exception)
					{
						double temp;
						bool parsed = System.Double.TryParse(textBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out temp);
						if (parsed)
						{
							if (!object.Equals(this.GetColumnValueAtRow(this.source, this.rowNum), temp))
							{
								SetColumnValueAtRow(this.source, this.rowNum, (double)temp);
							}
						}
					}
				}
				catch (Exception exception)
				{
					StyleUIUtil.HandleError(exception);

					// invisible/close text box. This happens when user XTCH away errorness text
					this.textBox.Visible = false;
					return;
				}

				this.textBox.Visible = false;
			}
		}
		#endregion
		/// <summary>
		/// Updates the textbox from the cell's new value while the textbox is open
		/// </summary>
		private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
		{
			// Reacts only while editing and only to a change in the grid's current cell. The
			// row-count test guards the Rows indexer when the current row index is not below the
			// number of rows.
			if (this.textBox.Visible)
			{
				if (e.Column == this.parentTable.Columns[this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] &&
					this.DataGridTableStyle.DataGrid.CurrentRowIndex < this.parentTable.Rows.Count &&
					e.Row == this.parentTable.Rows[this.DataGridTableStyle.DataGrid.CurrentRowIndex])
				{
					try
					{
						double temp = (double)this.GetColumnValueAtRow(this.source, this.rowNum);
						// Rewrites the text only when the formatted value differs, so an equal
						// value leaves what is typed alone.
						if (ValueToString(temp) != this.textBox.Text)
						{
							this.textBox.Text = ValueToString(temp);
						}
					}
					catch (Exception)
					{
						this.textBox.Text = "";
					}
				}
			}
		}

		/// <summary>
		/// Heights are a fixed 20 pixels and the preferred size is 104 x 20, regardless of content
		/// or font.
		/// </summary>
		protected override int GetMinimumHeight()
		{
			return 20;
		}

		protected override int GetPreferredHeight(System.Drawing.Graphics g,
			object o)
		{
			return 20;
		}

		protected override Size GetPreferredSize(System.Drawing.Graphics g,
			object o)
		{
			return new Size(104, 20);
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
			// The cell is active when it is in the grid's current row and the current column maps
			// to this style.
			bool isCellActive =
				(cell.RowNumber == rowNum && this.DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);

			Color backgroundColor = (isCellActive ? Color.FromKnownColor(KnownColor.Highlight) : Color.White);
			Color textColor = (isCellActive ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black);

			// backBrush holds the text colour and foreBrush the background colour. The fill uses
			// foreBrush, then the text is drawn over it with backBrush.
			SolidBrush backBrush = new SolidBrush(textColor);
			SolidBrush foreBrush = new SolidBrush(backgroundColor);

			g.FillRectangle(foreBrush, bounds);

			// Null and DBNull cells stay a blank fill. Other values are cast to double and drawn
			// one pixel in from the top-left corner.
			if (this.GetColumnValueAtRow(source, rowNum) != null &&
				!(this.GetColumnValueAtRow(source, rowNum) is DBNull))
			{
				g.DrawString(this.ValueToString((double)this.GetColumnValueAtRow(source, rowNum)),
							this.DataGridTableStyle.DataGrid.Font, backBrush,
							bounds.X + 1, bounds.Y + 1);
			}

			backBrush.Dispose();
			foreBrush.Dispose();
		}

		#region utility
		private Autodesk.Gis.MgdGisBand.MdfBandDataType CurrentDataType
		{
			get
			{
				if (this.parentTable != null)
				{
					// Column 0 of the remembered row holds the band name and column 1 a
					// BandStyleHelper whose grid supplies the band. The result is Unknown when no
					// table is attached yet or no band is returned.
					string bandName = this.parentTable.Rows[this.rowNum][0] as string;
					BandStyleHelper helper = this.parentTable.Rows[this.rowNum][1] as BandStyleHelper;
					Autodesk.Gis.MgdGisBand band = helper.GetGisBand(bandName);

					if (band != null)
					{
						return band.DataType;
					}
				}

				return Autodesk.Gis.MgdGisBand.MdfBandDataType.Unknown;
			}
		}

		/// <summary>
		/// Finds out the maximum value length in hex
		/// </summary>
		private uint GetHexLength(Autodesk.Gis.MgdGisBand.MdfBandDataType dataType, double value)
		{
			if (dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Bit1 ||
				dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Bit2 ||
				dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Bit4)
			{
				return 1;
			}

			if (dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.UnsignedInt8)
			{
				return 2;
			}

			if (dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.UnsignedInt16 || Math.Abs(value) < 65535d)
			{
				return 4;
			}

			if (dataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.UnsignedInt32 || Math.Abs(value) < 4294967295d)
			{
				return 8;
			}

			return 16;
		}

		private string ValueToString(double val)
		{
			// Uses the current culture, matching the TryParse fallback, so displayed text parses
			// back to the same value.
			return val.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
		}
		#endregion
	}
}
