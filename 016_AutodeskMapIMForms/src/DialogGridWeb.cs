/*
 * Builds the HTML for a scrollable, paged data grid inside a dialog, and caches row values that
 * are fetched on demand. GetHtml works out a window of rows around RowIndex. For each row it has
 * not cached yet it raises ReadData through FillBufferData. It writes the selected row as the
 * columns' own controls and every other row as text cells. Init must run after Columns is filled,
 * because it builds the buffer table whose column positions GetHtml reads by index. Clicks in the
 * browser post back through four WebEvent objects, whose handlers raise them again as HeaderClick,
 * PageUp, PageDown and MoveToRow.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;

using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms
{
	internal class DialogGridWeb : GuidBase
	{
		/// <summary>
		/// Owning dialog, read on every render for its Mode, the browser type and the context menu
		/// Guid.
		/// </summary>
		private Dialog Dialog;
		private DialogGridWebColumns mColumns = new DialogGridWebColumns();
		/// <summary>
		/// Number of the selected row, in the same numbering as the rendered rows (the first row
		/// shown is never below 1).
		/// </summary>
		private long mRowIndex;
		private long mRowCount;

		private int mScrollTop;
		private int mScrollLeft;

		/// <summary>
		/// Rows per page; it sets the size of the window GetHtml draws, and PageUp and PageDown
		/// receive it as the page size.
		/// </summary>
		private int mMaxVisibleRows = 50;
		private int mHeight = 200;

		/// <summary>
		/// Cache of fetched row values, one string column per grid column after a leading ROWNUMBER
		/// column.
		/// </summary>
		private DataTable mDataBuffer = new DataTable();
		/// <summary>
		/// Maps a boxed long row number to its DataRow in mDataBuffer, so a row already fetched is
		/// not read again.
		/// </summary>
		private Hashtable mDataPointer = new Hashtable();

		internal DialogGridWeb(Dialog dialogValue)
		{
			WebPageUp = new Events.WebEvent();
			WebPageDown = new Events.WebEvent();
			WebCaptionClick = new Events.WebEvent();
			WebRowClick = new Events.WebEvent();

			this.Dialog = dialogValue;
		}

		/// <summary>
		/// Drops cached rows but keeps the column schema, so the next GetHtml raises ReadData again
		/// for every visible row.
		/// </summary>
		public void ClearBuffer()
		{
			//buffer functions must be called after init which generates the table structure
			mDataBuffer.Clear();
			mDataPointer.Clear();
		}
		public void Init()
		{
			//buffer functions must be called after init which generates the table structure
			mDataPointer.Clear();
			mDataBuffer.Clear();
			mDataBuffer.Columns.Clear();
			// Column 0 is never filled; grid column i is stored at index i, and both
			// FillBufferData and the cell loop in GetHtml rely on this offset.
			mDataBuffer.Columns.Add("ROWNUMBER", Type.GetType("System.String"));
			foreach (DialogGridWebColumn x in this.Columns)
			{
				mDataBuffer.Columns.Add(x.Name, Type.GetType("System.String"));
			}

		}
		public long RowIndex
		{
			get
			{
				return mRowIndex;
			}
			set
			{
				mRowIndex = value;
			}
		}
		public long RowCount
		{
			get
			{
				return mRowCount;
			}
			set
			{
				mRowCount = value;
			}
		}
		public DialogGridWebColumns Columns
		{
			get
			{
				return mColumns;
			}
			set
			{
				mColumns = value;
			}
		}
		public int Height
		{
			get
			{
				return mHeight;
			}
			set
			{
				// Values outside 0 to 1049 are ignored without error, and the old height stays.
				if ((value >= 0) && (value < 1050))
				{
					mHeight = value;
				}
			}
		}

		public string GetHtml()
		{
			var retur = default(string);

			
		    var vmob_Html = new Web.Stream();
			
	        var dialogMode = Dialog.Mode;
		    var vmob_Width = 0;
		    foreach (DialogGridWebColumn vmob_Column in Columns)
			{
				// Total table width is the sum of the column widths; checked arithmetic throws
				// OverflowException if the sum passes int range.
				vmob_Width = checked(vmob_Width + vmob_Column.Width);
			}

			//beregn visengives indeks
			if (mFirstVisibleRow == 0)
			{
				mFirstVisibleRow = 1;
			}
			// Example with 50 rows per page and a window starting at 1: selecting row 120 meets
			// the else branch (120 >= 50), so the window starts at 120. Selecting row 10 while the
			// window starts at 120 gives 10 - 50 + 2 = -38, which is later clamped to 1.
			if (mRowIndex < mFirstVisibleRow)
			{
				mFirstVisibleRow = checked(mRowIndex - mMaxVisibleRows + 2);
			}
			else if (mRowIndex >= checked(mFirstVisibleRow + mMaxVisibleRows - 1))
			{
				mFirstVisibleRow = mRowIndex;
			}
			// If the window starts past the last row, it is pulled back by one page from the end
			// and then clamped to 1 below.
			if (mFirstVisibleRow > RowCount)
			{
				mFirstVisibleRow = checked(RowCount - mMaxVisibleRows);
			}
			if (mFirstVisibleRow < 1L)
			{
				mFirstVisibleRow = 1L;
			}

			//set verdi for start og slut
			var vmob_Start = mFirstVisibleRow;
		    // The row loop below includes vmob_End, so a window starting at 120 with 200 rows
		    // draws rows 120 to 170.
		    var vmob_End = checked(vmob_Start + mMaxVisibleRows);
			if (vmob_End > RowCount)
			{
				vmob_End = RowCount;
			}
			//Creates a DIV
			vmob_Html.Append("<div\r\n");
			// Internet Explorer reports the clicked element and position through srcElement and
			// clientX/Y, other browsers through target and pageX/Y. Clicking a named element
			// records its name in TBG_ActiveControl; any other click opens the dialog's context
			// menu.
			if (Dialog.ApplicationObject.Web.Browser == Autodesk.Map.IM.Forms.BrowserType.InternetExplorer)
			{
				vmob_Html.Append(" onmousedown=\"if (event.srcElement.name){window.document._Generic.TBG_ActiveControl.value=event.srcElement.name} else {mnu_" + Dialog.ContextMenu.Guid + "_Show(this,event,event.button,event.clientX,event.clientY)};\"");
			}
			else
			{
				vmob_Html.Append(" onmousedown=\"if (event.target.name){window.document._Generic.TBG_ActiveControl.value=event.target.name} else { mnu_" + Dialog.ContextMenu.Guid + "_Show(this,event,event.button,event.pageX,event.pageY)};\"");
			}

            vmob_Html.AppendFormatLine(" id='{0}' style='BORDER: 2px inset;height:{1}px;width:100%;overflow: auto;'>", Guid, Height);


			//skal der vises en knap herover
			if (vmob_Start > 1L)
			{
				// A page-up button appears only when the window does not start at the first row.
				vmob_Html.Append("<input type = \"Button\"  style = 'text-align:left; font-family:arial; font-Size:8pt; border-style:groove; border-width:2px; Left:0px; height:20px; width:100%;' value='&#9660; &#9660; &#9660; &#9660; &#9660; &#9660; &#9660; &#9660; &#9660; &#9660;' onclick=\"javascript:Fire('" + WebPageUp.Guid + "');\"/>\r\n");
			}

            vmob_Html.Append("<table border='0' cellpadding='0' cellspacing='0'  width='" + System.Convert.ToString(vmob_Width) + "' style='table-layout: auto; background-color:white;'>\r\n");

			//Creates the header
			vmob_Html.Append("<tr>\r\n");
			foreach (DialogGridWebColumn vmob_Column in Columns)
			{

                vmob_Html.Append("<th class= \"GridHead\" style='cursor:hand; font-size:8pt;white-space: nowrap; background-color:Silver;height:20px;width: " + System.Convert.ToString(vmob_Column.Width) + "px;'\r\n");
				// Header and row clicks only post back in View mode.
				if (Dialog.Mode == DialogMode.View)
				{
					vmob_Html.Append(" onclick=\"FireWithValue('" + WebCaptionClick.Guid + "','" + vmob_Column.Name + "');\"");
				}
                vmob_Html.Append(">"); 
				// Colons are removed from the caption before it goes through Tools.ToHtml.
				vmob_Html.Append(Tools.ToHtml(vmob_Column.Caption.Replace(":", "")));
				vmob_Html.Append("</th>\r\n");
			}
			vmob_Html.Append("</tr>\r\n");

			RenderEventArgs vmob_RenderEventArgs;
			// With no rows, a single row holds the column controls that support both web and grid,
			// so there is still something to edit.
			if (RowCount == 0L)
			{
				vmob_Html.Append("<tr>\r\n");
				var vmob_Max = Columns.Count;
				for (var i = 1; i <= vmob_Max; i = checked(i + 1))
				{
					var vmob_Control = (DialogControls.Control) Columns[checked(i - 1)].Control;
					vmob_RenderEventArgs = new RenderEventArgs();
					if (vmob_Control.SupportsWeb && vmob_Control.SupportsGrid)
					{
						vmob_Html.Append("<td style='white-space:nowrap;'>");
						vmob_RenderEventArgs.x = 0;
						vmob_RenderEventArgs.y = 0;

						vmob_RenderEventArgs.Stream = vmob_Html;
						vmob_Control.TBOnRender(vmob_RenderEventArgs);
						vmob_Html.Append("</td>");
					}
				}
			}

			//invoke event handler

			if (BeginReadData != null)
			{
				// BeginReadData and EndReadData bracket the row loop and are raised even when
				// every visible row is already cached.
				BeginReadData();
			}

			//lav tabel

			var vmob_For = vmob_End;
			// When RowCount is 0, vmob_End is 0 and this loop does not run.
			for (var vmob_Row = vmob_Start; vmob_Row <= vmob_For; vmob_Row = checked(vmob_Row + 1L))
			{
				vmob_Html.Append("<tr \r\n");

				// The key is a long, matching the type FillBufferData stores, so boxed keys
				// compare equal.
				var dataRow = (DataRow) mDataPointer[vmob_Row];
				if (dataRow == null)
				{
					// The row is fetched even when it is the selected one, so ReadData still fires
					// for it, though its cells are drawn from controls.
					dataRow = FillBufferData(vmob_Row);
				}

				//hvis row er den valgte row, vis med kontroller
				if (vmob_Row == mRowIndex)
				{
					vmob_Html.Append(" style='cursor:default;'");
					vmob_Html.Append(">\r\n");

					vmob_RenderEventArgs = new RenderEventArgs();
					var vmob_Max = Columns.Count;
					for (var i = 1; i <= vmob_Max; i = checked(i + 1))
					{
						var vmob_Control = (DialogControls.Control) Columns[checked(i - 1)].Control;
						if (vmob_Control.SupportsWeb)
						{
							vmob_Html.Append("<td class= \"GridItem\" style = 'white-space:nowrap;' >");
							vmob_RenderEventArgs.Stream = vmob_Html;
							vmob_RenderEventArgs.x = 0;
							vmob_RenderEventArgs.y = 0;
							vmob_Control.TBOnRender(vmob_RenderEventArgs);
							vmob_Html.Append("</td>");
						}
					}
				}
				else
				{
					vmob_Html.Append(" style='cursor:hand;'");
					if (dialogMode == DialogMode.View)
					{
						// The row number is sent back and reaches MoveToRow through
						// WebRowClick_Execute.
						vmob_Html.Append(" onclick=\"FireWithValue('" + WebRowClick.Guid + "','" + System.Convert.ToString(vmob_Row) + "');\"");
					}
					vmob_Html.Append(">\r\n");

					var vmob_Max = Columns.Count;
					for (var i = 1; i <= vmob_Max; i = checked(i + 1))
					{
						// Columns whose format alignment is Far are right-aligned; all others use
						// the default alignment.
						if (Columns[checked(i - 1)].Format.Alignment == StringAlignment.Far)
						{
                            vmob_Html.Append("<td class = \"GridItem\" style = 'white-space:nowrap; text-align:right;'>&nbsp;" + Tools.ToHtml(System.Convert.ToString(dataRow[i])) + "</td>");
						}
						else
						{
                            vmob_Html.Append("<td class=\"GridItem\" style = 'white-space:nowrap;' >&nbsp;" + Tools.ToHtml(System.Convert.ToString(dataRow[i])) + "</td>");

						}
					}
				}
				vmob_Html.Append("</tr> \r\n");
			}
			if (EndReadData != null)
			{
				EndReadData();
			}
			vmob_Html.Append("</table>\r\n");
			//Sluttegn den knap der skal være hertil hvis tabellen ikke er slut
			if (vmob_End != RowCount)
			{
				vmob_Html.Append("<input type=\"Button\"  style='text-align:left;font-family:arial;font-size:8pt;border-style:groove; border-width:2px;left:0px; height:20px; width:100%;' value='&#9650; &#9650; &#9650; &#9650; &#9650; &#9650; &#9650; &#9650; &#9650; &#9650;' onclick=\"javascript:Fire('" + WebPageDown.Guid + "');\"/>");
			}
			vmob_Html.Append("</div>\r\n");


			retur = vmob_Html.ToString();
			return retur;
		}

		private DataRow FillBufferData(long rowValue)
		{
			DataRow retur;

			// A ReadData handler is expected to set each column's Value for this row, and these
			// are then copied into the buffer.
			if (ReadData != null)
			{
				ReadData(rowValue, Columns);
			}

			var vmob_MemoryDataRow = mDataBuffer.NewRow();
			var vmob_ColumnIndex = 0;
			foreach (DialogGridWebColumn vmob_GridColumn in Columns)
			{
				vmob_ColumnIndex = checked(vmob_ColumnIndex + 1);
				// Starts at index 1 to skip the ROWNUMBER column.
				vmob_MemoryDataRow[vmob_ColumnIndex] = vmob_GridColumn.Value;
			}

			mDataBuffer.Rows.Add(vmob_MemoryDataRow);

			// Hashtable.Add throws on a duplicate key; this runs only after GetHtml found no entry
			// for the row.
			mDataPointer.Add(rowValue,vmob_MemoryDataRow);

			retur = vmob_MemoryDataRow;
			return retur;
		}

		private Events.WebEvent _WebPageUp;
		/// <summary>
		/// Setting the property moves the Execute handler from the old WebEvent to the new one; the
		/// four WebEvent properties below follow the same pattern.
		/// </summary>
		private Events.WebEvent WebPageUp
		{
			get
			{
				return _WebPageUp;
			}
			set
			{
				Events.WebEventHandler handler = WebPageUp_Execute;
				if (_WebPageUp != null)
				{
					_WebPageUp.Execute -= handler;
				}

				_WebPageUp = value;
				if (_WebPageUp != null)
				{
					_WebPageUp.Execute += handler;
				}
			}
		}

		private Events.WebEvent _WebPageDown;
		private Events.WebEvent WebPageDown
		{
			get
			{
				return _WebPageDown;
			}
			set
			{

				Events.WebEventHandler handler = WebPageDown_Execute;
				if (_WebPageDown != null)
				{
					_WebPageDown.Execute -= handler;
				}

				_WebPageDown = value;
				if (_WebPageDown != null)
				{
					_WebPageDown.Execute += handler;
				}
			}
		}

		private Events.WebEvent _WebCaptionClick;
		private Events.WebEvent WebCaptionClick
		{
			get
			{
				return _WebCaptionClick;
			}
			set
			{

				Events.WebEventHandler handler = WebCaptionClick_Execute;
				if (_WebCaptionClick != null)
				{
					_WebCaptionClick.Execute -= handler;
				}

				_WebCaptionClick = value;
				if (_WebCaptionClick != null)
				{
					_WebCaptionClick.Execute += handler;
				}
			}
		}

		private Events.WebEvent _WebRowClick;
		private Events.WebEvent WebRowClick
		{
			get
			{
				return _WebRowClick;
			}
			set
			{

				Events.WebEventHandler handler = WebRowClick_Execute;
				if (_WebRowClick != null)
				{
					_WebRowClick.Execute -= handler;
				}

				_WebRowClick = value;
				if (_WebRowClick != null)
				{
					_WebRowClick.Execute += handler;
				}
			}
		}

		private void WebCaptionClick_Execute(System.Object sender, Events.WebEventArgs e)
		{
			if (HeaderClick != null)
			{
				HeaderClick(e.Value);
			}
		}

		private void WebPageDown_Execute(System.Object sender, Events.WebEventArgs e)
		{
			//sendt værdien er den aktuelle visengives størrelse
			//den fysiske visengives størrelse justeres ikke (div højden ændres således ikke)
			//da det går ud over brugen af cursoren, brugeren kan se, hvor langt der er tilbage
			//(ville føre til at siden rullede længere ned)
			//den viste visengives størrelse kan heller ikke ændres, da det er en finjustering
			if (PageDown != null)
			{
				// The current page size is passed, and neither the div height nor mMaxVisibleRows
				// changes here.
				PageDown(mMaxVisibleRows);
			}

		}
		private void WebPageUp_Execute(System.Object sender, Events.WebEventArgs e)
		{
			if (PageUp != null)
			{
				PageUp(mMaxVisibleRows);
			}
		}

		private void WebRowClick_Execute(System.Object sender, Events.WebEventArgs e)
		{
			if (MoveToRow != null)
			{
				// A null value becomes an empty string, which Convert.ToInt64 rejects with a
				// FormatException.
				MoveToRow(System.Convert.ToInt64(e.Value ?? ""));
			}
		}

		public delegate void ReadDataEventHandler(long Row, DialogGridWebColumns Columns);
		public event ReadDataEventHandler ReadData; //event declaration

		public delegate void BeginReadDataEventHandler();
		public event BeginReadDataEventHandler BeginReadData; //event declaration

		public delegate void EndReadDataEventHandler();
		public event EndReadDataEventHandler EndReadData; //event declaration

		public delegate void HeaderClickEventHandler(string columnName);
		public event HeaderClickEventHandler HeaderClick; //event declaration

		public delegate void PageUpEventHandler(int pageSize);
		public event PageUpEventHandler PageUp; //event declaration

		public delegate void PageDownEventHandler(int pageSize);
		public event PageDownEventHandler PageDown; //event declaration

		public delegate void MoveToRowEventHandler(long index);
		public event MoveToRowEventHandler MoveToRow; //event declaration
		/// <summary>
		/// Kept between GetHtml calls, so the window moves only when the selected row leaves it.
		/// </summary>
		private long mFirstVisibleRow;

		/// <summary>
		/// Rebuilds the buffer schema from the current Columns and drops every cached row.
		/// </summary>
		internal void RefreshAll()
		{
			Init();
		}
	}
}
