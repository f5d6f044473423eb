/*
 * Three popups let a user pick a value for a host TextBox, and each writes its choice back through
 * that TextBox's Value property. TextBoxDate is a borderless calendar. TextBoxFilterDialog lists
 * the bound column's distinct values inside a dialog form. TextBoxList is a borderless drop-down
 * that re-queries the distinct values as the user types and reads grid rows lazily from a numbered
 * key cache. Each control property setter moves its event handler from the old control to the new
 * one, so InitializeComponent wires events just by assigning controls.
 */
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.GridControl;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.PlugInHandler;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// Borderless calendar popup. It is hidden rather than closed when dismissed, so one instance
	/// can be shown again after another Init call.
	/// </summary>
	internal class TextBoxDate : System.Windows.Forms.Form
	{
		private IContainer components;

		[AccessedThroughProperty("Calendar")]
		private MonthCalendar _Calendar;

		[AccessedThroughProperty("Panel1")]
		private System.Windows.Forms.Panel _Panel1;

		private TextBox mCtrl;

		/// <summary>
		/// The setter detaches DateSelected from the previous calendar before attaching it to the
		/// new one, so replacing the control never leaves two handlers firing.
		/// </summary>
		internal virtual MonthCalendar Calendar
		{
			get
			{
				return _Calendar;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				DateRangeEventHandler handler = Calendar_DateSelected;
				MonthCalendar calendar = _Calendar;
				if (calendar != null)
				{
					calendar.DateSelected -= handler;
				}
				_Calendar = value;
				calendar = _Calendar;
				if (calendar != null)
				{
					calendar.DateSelected += handler;
				}
			}
		}

		internal virtual System.Windows.Forms.Panel Panel1
		{
			get
			{
				return _Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel1 = value;
			}
		}

		/// <summary>
		/// The handlers are attached before InitializeComponent, so they are already in place when
		/// the form first loads or deactivates.
		/// </summary>
		public TextBoxDate()
		{
			base.Load += TextBoxDate_Load;
			base.Deactivate += TextBoxDate_Deactivate;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			Calendar = new MonthCalendar();
			Panel1 = new System.Windows.Forms.Panel();
			Panel1.SuspendLayout();
			SuspendLayout();
			Calendar.Location = new Point(0, 0);
			Calendar.Name = "Calendar";
			Calendar.TabIndex = 0;
			Panel1.BorderStyle = BorderStyle.FixedSingle;
			Panel1.Controls.Add(Calendar);
			Panel1.Dock = DockStyle.Fill;
			Panel1.Location = new Point(0, 0);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(292, 268);
			Panel1.TabIndex = 1;
			base.AutoScaleBaseSize = new Size(6, 15);
			ClientSize = new Size(292, 268);
			base.Controls.Add(Panel1);
			FormBorderStyle = FormBorderStyle.None;
			base.Name = "TextBoxDate";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.Manual;
			Text = "TextBoxDate";
			Panel1.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Init must run before the user can pick a date, because Calendar_DateSelected reads
		/// mCtrl. The form is then sized to the calendar so that no border shows around it.
		/// </summary>
		public void Init(TextBox ctrl)
		{
			mCtrl = ctrl;
			// Allows dates back to the earliest the calendar takes, 1 January 1753.
			Calendar.MinDate = System.Windows.Forms.DateTimePicker.MinimumDateTime;
			Calendar.SetSelectionRange(System.Windows.Forms.DateTimePicker.MinimumDateTime, new DateTime(5000, 12, 30));
			base.Width = Calendar.Width;
			base.Height = Calendar.Height;
		}

		private void TextBoxDate_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clicking anywhere outside the popup deactivates it, which dismisses it without writing a
		/// value.
		/// </summary>
		private void TextBoxDate_Deactivate(object sender, EventArgs e)
		{
			CloseThis();
		}

		private void CloseThis()
		{
			Hide();
		}

		private void Calendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			// A dialog without a record (NoRecord) is switched to its default mode before the date is written.
			if (mCtrl.Dialog.Mode == DialogMode.NoRecord)
			{
				mCtrl.Dialog.Mode = (DialogMode)mCtrl.Dialog.DefaultMode;
			}
			// SelectionStart is the first day of the picked range, turned into text by the Visual
			// Basic runtime's date conversion.
			mCtrl.Value = Conversions.ToString(Calendar.SelectionStart);
			CloseThis();
		}
	}
}

namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// Dialog form listing every distinct value of the TextBox's column. OK writes the selected
	/// value back only while the dialog is in Filter mode.
	/// </summary>
	internal class TextBoxFilterDialog : DialogForm
	{
		[AccessedThroughProperty("ListValues")]
		private ListBox _ListValues;

		[AccessedThroughProperty("ButtonOK")]
		private Button _ButtonOK;

		[AccessedThroughProperty("ButtonCancel")]
		private Button _ButtonCancel;

		private TextBox mControl;

		internal virtual ListBox ListValues
		{
			get
			{
				return _ListValues;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListValues = value;
			}
		}

		internal virtual Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonOK_Click;
				Button buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click -= handler;
				}
				_ButtonOK = value;
				buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click += handler;
				}
			}
		}

		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonCancel_Click;
				Button buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click -= handler;
				}
				_ButtonCancel = value;
				buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click += handler;
				}
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TextBoxFilterDialog));
			ListValues = new ListBox();
			ButtonOK = new Button();
			ButtonCancel = new Button();
			resources.ApplyResources(ListValues, "ListValues");
			resources.ApplyResources(ButtonOK, "ButtonOK");
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			ClientSize = new Size(312, 360);
			ContainerName = "ListValues";
			Controls.Add(ListValues);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			Dock = DockStyle.Left;
			resources.ApplyResources(this, "$this");
		}

		/// <summary>
		/// The base dialog is the one that owns the TextBox. mControl is stored here because Load
		/// reads its ColumnName.
		/// </summary>
		public TextBoxFilterDialog(TextBox textBox)
			: base(textBox.Dialog)
		{
			base.Load += TextBoxFilterDialog_Load;
			mControl = textBox;
			InitializeComponent();
		}

		public TextBoxFilterDialog()
			: base(null)
		{
			base.Load += TextBoxFilterDialog_Load;
			InitializeComponent();
		}

		/// <summary>
		/// The write and close run through Dialog.Synchronize instead of directly in the click
		/// handler.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			base.Dialog.Synchronize(SyncHandler);
		}

		private void SyncHandler()
		{
			// In any other mode the selection is dropped and the form just closes.
			if (base.Dialog.Mode == DialogMode.Filter)
			{
				mControl.Value = ListValues.Items.SelectedKey;
			}
			Close();
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void TextBoxFilterDialog_Load(object sender, EventArgs e)
		{
			// The list is filled from a query of distinct column values, sorted by that column.
			ListValues.Items.Add(base.Dialog.Connection, "select distinct(" + mControl.ColumnName + ") from " + base.Dialog.TableName + " order by " + mControl.ColumnName);
		}
	}
}

namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// Type-ahead drop-down over the distinct values of the TextBox's column. The typed text
	/// filters by prefix, the grid asks for rows by number, and mKeys supplies them, falling back
	/// to ReadBlock for rows that were not loaded.
	/// </summary>
	internal class TextBoxList : System.Windows.Forms.Form
	{
		private IContainer components;

		[AccessedThroughProperty("Grid")]
		private DropDownList _Grid;

		[AccessedThroughProperty("Panel1")]
		private System.Windows.Forms.Panel _Panel1;

		[AccessedThroughProperty("ButtonDropDown")]
		private System.Windows.Forms.Button _ButtonDropDown;

		[AccessedThroughProperty("ctl_TextBox")]
		private System.Windows.Forms.TextBox _ctl_TextBox;

		/// <summary>
		/// Maps a 1-based row number (long) to that row's column value as text. It is filled by
		/// RequeryList and ReadBlock and emptied by CloseThis.
		/// </summary>
		private Hashtable mKeys;

		private Dialog mDialog;

		private bool mDataError;

		/// <summary>
		/// Row count handed to the grid: the number of rows loaded when there are 500 or fewer,
		/// otherwise a separate distinct count.
		/// </summary>
		private long mCount;

		/// <summary>
		/// Upper-cased prefix passed through ToSQLValue, or null when Init receives a null key.
		/// </summary>
		private string mFilter;

		private TextBox mTextbox;

		public TextBoxList()
		{
			base.Deactivate += ComboBoxList_Deactivate;
			base.Load += ComboBoxList_Load;
			mKeys = new Hashtable();
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal virtual DropDownList Grid
		{
			get
			{
				return _Grid;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				DropDownList.RowClickedEventHandler rowClickedHandler = Grid_RowClicked;
				DropDownList.ReadDataEventHandler readDataHandler = Grid_ReadData;
				DropDownList grid = _Grid;
				if (grid != null)
				{
					grid.RowClicked -= rowClickedHandler;
					grid.ReadData -= readDataHandler;
				}
				_Grid = value;
				grid = _Grid;
				if (grid != null)
				{
					grid.RowClicked += rowClickedHandler;
					grid.ReadData += readDataHandler;
				}
			}
		}

		internal virtual System.Windows.Forms.Panel Panel1
		{
			get
			{
				return _Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel1 = value;
			}
		}

		internal virtual System.Windows.Forms.Button ButtonDropDown
		{
			get
			{
				return _ButtonDropDown;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonDropDown_Click;
				System.Windows.Forms.Button buttonDropDown = _ButtonDropDown;
				if (buttonDropDown != null)
				{
					buttonDropDown.Click -= handler;
				}
				_ButtonDropDown = value;
				buttonDropDown = _ButtonDropDown;
				if (buttonDropDown != null)
				{
					buttonDropDown.Click += handler;
				}
			}
		}

		internal virtual System.Windows.Forms.TextBox ctl_TextBox
		{
			get
			{
				return _ctl_TextBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				KeyEventHandler handler = ctl_TextBox_KeyUp;
				System.Windows.Forms.TextBox control_TextBox = _ctl_TextBox;
				if (control_TextBox != null)
				{
					control_TextBox.KeyUp -= handler;
				}
				_ctl_TextBox = value;
				control_TextBox = _ctl_TextBox;
				if (control_TextBox != null)
				{
					control_TextBox.KeyUp += handler;
				}
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			new ResourceManager(typeof(ComboBoxList));
			Grid = new DropDownList();
			ctl_TextBox = new System.Windows.Forms.TextBox();
			Panel1 = new System.Windows.Forms.Panel();
			ButtonDropDown = new System.Windows.Forms.Button();
			Panel1.SuspendLayout();
			SuspendLayout();
			Grid.Dock = DockStyle.Fill;
			Grid.Name = "Grid";
			Grid.Size = new System.Drawing.Size(358, 304);
			Grid.TabIndex = 0;
			ctl_TextBox.Dock = DockStyle.Top;
			ctl_TextBox.Name = "ctl_TextBox";
			ctl_TextBox.Size = new Size(360, 22);
			ctl_TextBox.TabIndex = 1;
			ctl_TextBox.Text = "";
			ctl_TextBox.AutoSize = false;
			Panel1.BorderStyle = BorderStyle.FixedSingle;
			Panel1.Controls.AddRange(new System.Windows.Forms.Control[] { Grid });
			Panel1.Dock = DockStyle.Fill;
			Panel1.Location = new Point(0, 22);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(360, 306);
			Panel1.TabIndex = 2;
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.Image = IconAsImage.DropDown;
			ButtonDropDown.Location = new Point(200, 0);
			ButtonDropDown.Name = "ButtonDropDown";
			ButtonDropDown.Size = new Size(20, 23);
			ButtonDropDown.TabIndex = 3;
			base.AutoScaleBaseSize = new Size(6, 15);
			ClientSize = new Size(360, 328);
			base.Controls.AddRange(new System.Windows.Forms.Control[] { ButtonDropDown, Panel1, ctl_TextBox });
			FormBorderStyle = FormBorderStyle.None;
			base.Name = "ComboBoxList";
			base.StartPosition = FormStartPosition.Manual;
			base.ShowInTaskbar = false;
			Text = "ComboBoxList";
			Panel1.ResumeLayout(false);
			base.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			AutoScaleMode = AutoScaleMode.Dpi;
			PerformAutoScale();
			ResumeLayout(false);
			PerformLayout();
		}

		private void Grid_RowClicked(long Row)
		{
			KeySelected();
		}

		/// <summary>
		/// Typed NULL words take priority over the grid. For example, "  not null " is trimmed and
		/// upper-cased to "NOT NULL", which becomes "IS NOT NULL". Any other text takes the
		/// selected grid row's cached value.
		/// </summary>
		private void KeySelected()
		{
			string selectedValue = ctl_TextBox.Text.Trim().ToUpper();
			if (selectedValue == "NULL" || selectedValue == "IS NULL")
			{
				selectedValue = "IS NULL";
			}
			else if (selectedValue == "NOT NULL" || selectedValue == "IS NOT NULL")
			{
				selectedValue = "IS NOT NULL";
			}
			else
			{
				selectedValue = Conversions.ToString(mKeys[Grid.SelectedRow]);
			}
			// CloseThis clears mKeys, so the value must already be read into selectedValue before
			// this call.
			CloseThis();
			// A dialog without a record (NoRecord) is switched to its default mode before the value is written.
			if (mDialog.Mode == DialogMode.NoRecord)
			{
				mDialog.Mode = (DialogMode)mDialog.DefaultMode;
			}
			mTextbox.Value = selectedValue;
		}

		/// <summary>
		/// Key may be null. The VB string comparisons treat null as "", so a null key adds no where
		/// clause and also shows the TextBox's current value.
		/// </summary>
		public void Init(TextBox textbox, string Key)
		{
			mTextbox = textbox;
			mDialog = textbox.Dialog;
			mFilter = (Key == null) ? Key : Forms.Tools.ToSQLValue(Key);
			ctl_TextBox.Text = Key;
			// Places the caret after the key. Strings.Len returns 0 for null.
			ctl_TextBox.SelectionStart = Strings.Len(Key);
			RequeryList();
			InitGrid();
			// With no key, the text box starts with the current value. The list itself was still
			// queried unfiltered.
			if (Operators.CompareString(Key, "", TextCompare: false) == 0)
			{
				ctl_TextBox.Text = mTextbox.Value;
			}
		}

		/// <summary>
		/// The grid numbers rows from 1, so row 1 is the first cached value.
		/// </summary>
		private void InitGrid()
		{
			Grid.Rows = mCount;
			Grid.SelectedRow = 1L;
			ctl_TextBox.Focus();
		}

		private void ComboBoxList_Deactivate(object sender, EventArgs e)
		{
			CloseThis();
		}

		private void ButtonDropDown_Click(object sender, EventArgs e)
		{
			CloseThis();
		}

		/// <summary>
		/// The cache is emptied on every close, so each later Init starts from a fresh query.
		/// </summary>
		private void CloseThis()
		{
			mKeys.Clear();
			Hide();
		}

		/// <summary>
		/// The drop-down button is moved inside the text box and docked to its right edge. Clicking
		/// it only closes the popup.
		/// </summary>
		private void ComboBoxList_Load(object sender, EventArgs e)
		{
			ctl_TextBox.Controls.Add(ButtonDropDown);
			ButtonDropDown.Dock = DockStyle.Right;
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.ForeColor = System.Drawing.SystemColors.ControlText;
			ButtonDropDown.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

		/// <summary>
		/// A cache miss loads a whole block first, so scrolling on does not query again for every
		/// row.
		/// </summary>
		private void Grid_ReadData(long row, ref string value)
		{
			if (!mKeys.ContainsKey(row))
			{
				ReadBlock(row);
			}
			value = Conversions.ToString(mKeys[row]);
		}

		/// <summary>
		/// Loads at most 500 values, keyed 1 to 500. With 750 distinct values, the counter reaches
		/// 501 and stops without adding that row. The count query then sets mCount to 750, and
		/// ReadData fills rows 501 to 750 later.
		/// </summary>
		private void RequeryList()
		{
			mDataError = false;
			mKeys.Clear();
			RecordReader recordReader = new RecordReader(mDialog.Connection);
			string sql = "select distinct(" + mTextbox.ColumnName + ") from " + mTextbox.Dialog.TableName;
			// A result greater than zero means mFilter is non-empty. Null and "" both skip the
			// where clause.
			if (Operators.CompareString(mFilter, "", TextCompare: false) > 0)
			{
				sql = sql + " where upper(" + mTextbox.ColumnName + ") like '" + mFilter + "%'";
			}
			sql = sql + " order by " + mTextbox.ColumnName;
			mCount = 0L;
			try
			{
				recordReader.Open(sql);
			}
			catch (System.Exception ex)
			{
				ProjectData.SetProjectError(ex);
				mDialog.ApplicationObject.MessageBox(ex.Message, Autodesk.Map.IM.Forms.My.Resources.Resources.Information, true);
				ProjectData.ClearProjectError();
				return;
			}
			while (recordReader.Read())
			{
				checked
				{
					mCount++;
					if (mCount > 500)
					{
						break;
					}
					mKeys.Add(mCount, recordReader.StrValue(0));
				}
			}
			recordReader.Close();
			if (mCount > 500)
			{
				sql = "select count(distinct(" + mTextbox.ColumnName + ")) from " + mTextbox.Dialog.TableName;
				mCount = mDialog.ConnectionTools.LngValue(sql);
			}
		}

		/// <summary>
		/// Reads again from the first row up to Row + 500 and adds only the row numbers that are
		/// missing. For Row = 600, rows 1 to 1100 are read and rows 501 to 1100 are added.
		/// </summary>
		public void ReadBlock(long Row)
		{
			RecordReader recordReader = new RecordReader(mDialog.Connection);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			string sql = "select distinct(" + mTextbox.ColumnName + ") from " + mTextbox.Dialog.TableName + " order by " + mTextbox.ColumnName;
			checked
			{
				long lastRow = Row + 500;
				long rowNumber = 0L;
				recordReader.Open(sql);
				while (recordReader.Read())
				{
					rowNumber++;
					if (rowNumber > lastRow)
					{
						break;
					}
					if (!mKeys.ContainsKey(rowNumber))
					{
						mKeys.Add(rowNumber, recordReader.StrValue(0));
					}
				}
				recordReader.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Navigation keys move the grid selection and are marked handled. Every other key
		/// re-filters the list.
		/// </summary>
		private void ctl_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Prior:
				Grid.SelectedRow = checked(Grid.SelectedRow - Grid.VisibleRows);
				e.Handled = true;
				break;
			case Keys.Return:
				KeySelected();
				e.Handled = true;
				break;
			case Keys.Up:
				Grid.SelectedRow = checked(Grid.SelectedRow - 1);
				e.Handled = true;
				break;
			// Moves forward two pages, then back one, for a net move of one page. With row 10 and
			// 15 visible rows, the selection goes to 40 and then to 25.
			case Keys.Next:
				Grid.SelectedRow = checked(Grid.SelectedRow + Grid.VisibleRows * 2);
				Grid.SelectedRow = checked(Grid.SelectedRow - Grid.VisibleRows);
				e.Handled = true;
				break;
			case Keys.Down:
				Grid.SelectedRow = checked(Grid.SelectedRow + 1);
				e.Handled = true;
				break;
			// Any other key, including letters and Backspace, rebuilds the list from the trimmed,
			// upper-cased text and selects row 1 again.
			default:
				mFilter = ctl_TextBox.Text.Trim().ToUpper();
				mFilter = Forms.Tools.ToSQLValue(mFilter);
				RequeryList();
				InitGrid();
				break;
			}
		}
	}
}
