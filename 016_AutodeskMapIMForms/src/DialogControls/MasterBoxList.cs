/*
 * A borderless pop-up form that lists rows from the table named by its MasterBox, lets the user
 * narrow them by typing a prefix, and writes the chosen row's key back to that box. Init stores
 * the box and its dialog, sets the filter from the given key, and calls RequeryList. RequeryList
 * caches up to 500 key and text pairs in two hashtables keyed by 1-based row number. The grid asks
 * for each row's text through Grid_ReadData, and rows that are not cached are loaded by ReadBlock.
 * Keys typed into the text box either move the selection or rerun the query, and choosing a row or
 * leaving the form hides it and clears both caches.
 */
#pragma warning disable CS0108, CS0114
namespace Autodesk.Map.IM.Forms.DialogControls
{
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.Collections;
	using System.Resources;
	using System.Runtime.CompilerServices;

	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Provider;
	using Autodesk.Map.IM.Data.UnitSupport;
	using Autodesk.Map.IM.Data.Tools;
	using Autodesk.Map.IM.Forms;
	using Autodesk.Map.IM.Forms.GridControl;

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;

	internal class MasterBoxList : Form
	{
		private IContainer components;

		//Form-Objekt überschreibt Dispose, um die Komponentenliste zu bereinigen.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components is not null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Für den Windows Form-Designer ist die folgende Prozedur erforderlich
		//Sie kann mit dem Windows Form-Designer modifiziert werden.
		//Modifizieren Sie sie nicht mit dem Code-Editor.
		internal virtual DropDownList Grid
		{
			get => withEventsField__Grid;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				DropDownList.RowClickedEventHandler rowClickedHandler = Grid_RowClicked;
				DropDownList.ReadDataEventHandler readDataHandler = Grid_ReadData;
				// Both handlers are detached from the previous grid before the new one is stored,
				// so a replaced grid no longer raises RowClicked or ReadData into this form.
				var localUserGrid = withEventsField__Grid;
				if (localUserGrid is not null)
				{
					localUserGrid.RowClicked -= rowClickedHandler;
					localUserGrid.ReadData -= readDataHandler;
				}

				withEventsField__Grid = value;
				localUserGrid = withEventsField__Grid;
				if (localUserGrid is not null)
				{
					localUserGrid.RowClicked += rowClickedHandler;
					localUserGrid.ReadData += readDataHandler;
				}
			}
		}
		internal virtual System.Windows.Forms.Panel Panel1
		{
			get => withEventsField__Panel1;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => withEventsField__Panel1 = value;
		}
		internal virtual System.Windows.Forms.Button ButtonDropDown
		{
			get => withEventsField__ButtonDropDown;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ButtonDropDown_Click;
				var localButtonDropDown = withEventsField__ButtonDropDown;
				if (localButtonDropDown is not null)
				{
					localButtonDropDown.Click -= eventHandler;
				}

				withEventsField__ButtonDropDown = value;
				localButtonDropDown = withEventsField__ButtonDropDown;
				if (localButtonDropDown is not null)
				{
					localButtonDropDown.Click += eventHandler;
				}
			}
		}
		internal virtual System.Windows.Forms.TextBox ctl_TextBox
		{
			get => withEventsField_ctl_TextBox;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				KeyEventHandler eventHandler = ctl_TextBox_KeyUp;
				// Only KeyUp is hooked, so filtering and navigation run after the key is released.
				var localctl_TextBox = withEventsField_ctl_TextBox;
				if (localctl_TextBox is not null)
				{
					localctl_TextBox.KeyUp -= eventHandler;
				}

				withEventsField_ctl_TextBox = value;
				localctl_TextBox = withEventsField_ctl_TextBox;
				if (localctl_TextBox is not null)
				{
					localctl_TextBox.KeyUp += eventHandler;
				}
			}
		}

		/// <summary>
		/// The drop-down button is placed on the form at (200,0) here, and ComboBoxList_Load later
		/// moves it inside the text box.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(MasterBoxList));
			Grid = new DropDownList();
			ctl_TextBox = new System.Windows.Forms.TextBox();
			Panel1 = new System.Windows.Forms.Panel();
			ButtonDropDown = new System.Windows.Forms.Button();
			Panel1.SuspendLayout();
			SuspendLayout();
			// 
			//Grid
			// 
			Grid.Dock = DockStyle.Fill;
			Grid.Location = new Point(0, 0);
			Grid.Name = "Grid";
			Grid.Rows = 0L;
			Grid.Size = new Size(358, 304);
			Grid.TabIndex = 0;
			// 
			//ctl_TextBox
			// 
			ctl_TextBox.Dock = DockStyle.Top;
			ctl_TextBox.Location = new Point(0, 0);
			ctl_TextBox.Name = "ctl_TextBox";
			ctl_TextBox.Size = new Size(360, 22);
			ctl_TextBox.TabIndex = 1;
			ctl_TextBox.Text = "";
			ctl_TextBox.AutoSize = false;
			// 
			//Panel1
			// 
			Panel1.BorderStyle = BorderStyle.FixedSingle;
			Panel1.Controls.Add(Grid);
			Panel1.Dock = DockStyle.Fill;
			Panel1.Location = new Point(0, 22);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(360, 306);
			Panel1.TabIndex = 2;
			// 
			//ButtonDropDown
			// 
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.Image = (Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
			ButtonDropDown.Location = new Point(200, 0);
			ButtonDropDown.Name = "ButtonDropDown";
			ButtonDropDown.Size = new Size(20, 23);
			ButtonDropDown.TabIndex = 3;
			//MasterBoxList
			// 
			ClientSize = new Size(360, 328);
			Controls.Add(ButtonDropDown);
			Controls.Add(Panel1);
			Controls.Add(ctl_TextBox);
			FormBorderStyle = FormBorderStyle.None;
			Name = "MasterBoxList";
			StartPosition = FormStartPosition.Manual;
			Text = "ComboBoxList";
			ShowInTaskbar = false;
			Panel1.ResumeLayout(false);
			AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			AutoScaleMode = AutoScaleMode.Font;
			PerformAutoScale();
			ResumeLayout(false);
			PerformLayout();
		}

		private DropDownList withEventsField__Grid;
		private System.Windows.Forms.Panel withEventsField__Panel1;
		private System.Windows.Forms.Button withEventsField__ButtonDropDown;
		private System.Windows.Forms.TextBox withEventsField_ctl_TextBox;
		/// <summary>
		/// The Row argument is not used, because KeySelected reads the row from Grid.SelectedRow.
		/// </summary>
		private void Grid_RowClicked(long Row)
		{
			KeySelected();
		}

		private void KeySelected()
		{
			// The key must be read before CloseThis, because CloseThis clears mKeys.
			string mSelKey = Conversions.ToString(mKeys[Grid.SelectedRow]);

			CloseThis();

			// A dialog still in filter mode is returned to its default mode before the key is
			// written.
			if (mDialog.Mode == DialogMode.Filter)
				mDialog.Mode = (DialogMode)mDialog.DefaultMode;

			// The key is written, and the child value cleared, only when the choice differs from
			// the current key, so picking the current entry again keeps the dependent value.
			if (Operators.CompareString(mCombobox.MasterKeyValue, mSelKey, false) != 0)
			{
				mCombobox.MasterKeyValue = mSelKey;
				mCombobox.ClearChildValue();
			}
		}

		/// <summary>
		/// The text box shows Key as given, while the filter is its upper-cased form. The caret
		/// goes after its length, so "ab" puts it at 2. After a successful query with an empty
		/// filter, the box's current text replaces the typed text.
		/// </summary>
		public void Init(MasterBox combobox, string Key)
		{
			mCombobox = combobox;
			mDialog = combobox.Dialog;
			mFilter = Key?.ToUpper();
			ctl_TextBox.Text = Key;
			ctl_TextBox.SelectionStart = (int)Strings.Len(mFilter);
			if (RequeryList())
			{
				InitGrid();
				if (Operators.CompareString(mFilter, "", false) == 0)
					ctl_TextBox.Text = mCombobox.TextValue;
			}
		}

		private void InitGrid()
		{
			// mCount can exceed 500 when the count query supplied the total, so the grid may show
			// rows that are not cached yet.
			Grid.Rows = mCount;
			Grid.SelectedRow = 1L;

			ctl_TextBox.Focus();
		}
		/// <summary>
		/// mKeys and mData share long row numbers starting at 1, holding the key column and the
		/// display column of the same result row.
		/// </summary>
		private Hashtable mKeys;
		private Hashtable mData;
		private Dialog mDialog;
		private bool mDataError;
		/// <summary>
		/// Total number of matching rows, either counted while reading or taken from the count
		/// query.
		/// </summary>
		private long mCount;
		private string mFilter;
		private MasterBox mCombobox;

		public MasterBoxList()
		{
			Deactivate += ComboBoxList_Deactivate;
			Load += ComboBoxList_Load;

			//This call is required by the Windows Form Designer.
			mKeys = new Hashtable();
			mData = new Hashtable();
			InitializeComponent();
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
		/// Clearing both caches makes the next Init or keystroke load fresh rows.
		/// </summary>
		private void CloseThis()
		{
			mKeys.Clear();
			mData.Clear();
			Hide();
		}

		private void ComboBoxList_Load(object sender, EventArgs e)
		{
			// The button is docked inside the text box, so it sits at the box's right edge like a
			// combo box arrow.
			ctl_TextBox.Controls.Add(ButtonDropDown);
			ButtonDropDown.Dock = DockStyle.Right;
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.ForeColor = System.Drawing.SystemColors.ControlText;
			ButtonDropDown.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

		/// <summary>
		/// When a row is missing from the cache, a block is read and the cached text is returned.
		/// </summary>
		private void Grid_ReadData(long row, ref string value)
		{
			if (!mData.ContainsKey(row))
				ReadBlock(row);
			value = Conversions.ToString(mData[row]);
		}

		private bool RequeryList()
		{
			bool result = true;
			mDataError = false;
			mData.Clear();
			mKeys.Clear();

			string mSQL;

			var mRR = new RecordReader(mDialog.Connection);
			// Column 0 is the key and column 1 the list text, matching StrValue(0) and StrValue(1)
			// below. "(0=0)" lets every later condition begin with AND.
			mSQL = "select " + mCombobox.MasterFieldName + " as XXXX1," + mCombobox.MasterList + " from " + mCombobox.MasterTable;
			mSQL = mSQL + " WHERE (0=0)";
			if (Operators.CompareString(mCombobox.MasterFilter.Trim(), "", false) > 0)
				mSQL = mSQL + " AND (" + mCombobox.MasterFilter + ")";
			if (Operators.CompareString(mFilter, "", false) > 0)
				mSQL = mSQL + " AND upper(" + mCombobox.MasterList + ") like '" + mFilter.Replace("'", "''") + "%'";
			if (Operators.CompareString(mCombobox.DetailFilter.Trim(), "", false) > 0)
				mSQL = mSQL + " AND (" + mCombobox.DetailFilter + ")";
			if (Operators.CompareString(mCombobox.MasterOrderBy.Trim(), "", false) > 0)
				mSQL = mSQL + " ORDER BY " + mCombobox.MasterOrderBy;
			mCount = 0L;
			bool hasData = false;
			var openedReader = false;
			try
			{
				mRR.Open(mSQL);
				openedReader = true;
				while (mRR.Read())
				{
					mCount = checked(mCount + 1L);
					if (mCount > 500L)
						break;
					mKeys.Add(mCount, mRR.StrValue(0));
					mData.Add(mCount, mRR.StrValue(1));
					if (!hasData)
						hasData = true;
				}
				// The 501st row stops the loop without being stored, so mCount is 501 here. The
				// total then comes from a count query that applies the same filters, and rows
				// past 500 are fetched later by ReadBlock.
				if (mCount > 500L)
				{
					// The count query repeats the same conditions but has no ORDER BY.
					mSQL = "select count(*) from " + mCombobox.MasterTable + " WHERE (0=0)";
					if (Operators.CompareString(mCombobox.MasterFilter.Trim(), "", false) > 0)
						mSQL = mSQL + " AND (" + mCombobox.MasterFilter + ")";
					if (Operators.CompareString(mFilter, "", false) > 0)
						mSQL = mSQL + " AND upper(" + mCombobox.MasterList + ") like '" + mFilter.Replace("'", "''") + "%'";
					if (Operators.CompareString(mCombobox.DetailFilter.Trim(), "", false) > 0)
						mSQL = mSQL + " AND (" + mCombobox.DetailFilter + ")";
					mCount = mDialog.ConnectionTools.LngValue(mSQL);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				mDataError = true;
				mData.Clear();
				mKeys.Clear();
				// If no row was stored, the error is shown and false is returned, so callers skip
				// InitGrid. After rows were read, the exception is rethrown with both caches
				// already emptied.
				if (!hasData || !openedReader)
				{
					mDialog.ApplicationObject.MessageBox(ex.Message, My.Resources.Resources.ErrorOccured, true);
					result = false;
					ProjectData.ClearProjectError();
				}
				else
				{
					throw;
				}
			}
			finally
			{
				// Close runs only when Open succeeded.
				if (openedReader)
				{
					mRR.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Rows are read from the start of the result and cached up to Row + 502. With rows 1 to
		/// 500 cached, ReadBlock(600) adds rows 501 to 1102.
		/// </summary>
		public void ReadBlock(long Row)
		{
			string mSQL;
			var mRR = new RecordReader(mDialog.Connection);
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			mSQL = "select " + mCombobox.MasterFieldName + " as XXXX1," + mCombobox.MasterList + " from " + mCombobox.MasterTable;
			mSQL = mSQL + " WHERE (0=0)";
			if (Operators.CompareString(mCombobox.MasterFilter.Trim(), "", false) > 0)
				mSQL = mSQL + " AND (" + mCombobox.MasterFilter + ")";
			if (Operators.CompareString(mFilter, "", false) > 0)
				mSQL = mSQL + " AND upper(" + mCombobox.MasterList + ") like '" + mFilter.Replace("'", "''") + "%'";
			if (Operators.CompareString(mCombobox.DetailFilter.Trim(), "", false) > 0)
				mSQL = mSQL + " AND (" + mCombobox.DetailFilter + ")";
			if (Operators.CompareString(mCombobox.MasterOrderBy.Trim(), "", false) > 0)
				mSQL = mSQL + " ORDER BY " + mCombobox.MasterOrderBy;
			long count = 0L;
			mRR.Open(mSQL);
			while (mRR.Read())
			{
				count = checked(count + 1L);
				if (count > checked(Row + 502L))
					break;
				// Rows that are already cached are skipped, because Hashtable.Add would throw on a
				// duplicate row number.
				if (!mData.ContainsKey(count))
				{
					mKeys.Add(count, mRR.StrValue(0));
					mData.Add(count, mRR.StrValue(1));
				}
			}
			mRR.Close();
			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void ctl_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Handle Event
			var KeyCode = e.KeyCode;
			switch (KeyCode)
			{
				case Keys.PageUp:
					{
						// Moves the selection up by one screen of rows.
						Grid.SelectedRow = checked(Grid.SelectedRow - Grid.VisibleRows);
						e.Handled = true;
						break;
					}

				case Keys.PageDown:
					{
						// The net step is +VisibleRows. From row 10 with 15 visible rows, the
						// selection goes to 40 and then to 25.
						Grid.SelectedRow = checked(Grid.SelectedRow + checked(Grid.VisibleRows * 2));
						Grid.SelectedRow = checked(Grid.SelectedRow - Grid.VisibleRows);
						e.Handled = true;
						break;
					}

				case Keys.Down:
					{
						Grid.SelectedRow = checked(Grid.SelectedRow + 1L);
						e.Handled = true;
						break;
					}

				case Keys.Up:
					{
						Grid.SelectedRow = checked(Grid.SelectedRow - 1L);
						e.Handled = true;
						break;
					}

				case Keys.Enter:
					{
						KeySelected();
						e.Handled = true;
						break;
					}

				default:
					{
						// Any other key, including ordinary typing, reruns the query with the
						// trimmed, upper-cased text, and the grid is reset only when the query
						// succeeds.
						mFilter = ctl_TextBox.Text.Trim().ToUpper();
						if (RequeryList())
							InitGrid();
						break;
					}
			}
		}
	}
}
