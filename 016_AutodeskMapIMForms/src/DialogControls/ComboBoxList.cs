/*
 * Shows a borderless drop-down form for a dialog combo box, with a text box on top whose typed
 * prefix filters a grid of key and display rows read from the database. Init stores the combo box
 * and its dialog, builds the filter and calls RequeryList, which caches a first block of rows in
 * two hashtables keyed by row number before InitGrid sizes the grid. The grid asks for rows that
 * are not cached through its ReadData event, which calls ReadBlock. Choosing a row by click or
 * Enter runs KeySelected, which hides the form, clears both tables and writes the chosen key to
 * the combo box's Value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.ImageResources;

using System.Collections;
using Autodesk.Map.IM.Forms.GridControl;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls.Helper;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	internal class ComboBoxList : Form
	{
		
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Both tables map a 1-based row number to a string: mKeys holds the value handed to the
		/// combo box, mData the text shown in the grid.
		/// </summary>
		private Hashtable mKeys;
		private Hashtable mData;
		private Dialog mDialog;
		private bool mDataError;
		/// <summary>
		/// Row count given to the grid; once more than 500 rows are read it comes from a count
		/// query rather than from the rows held.
		/// </summary>
		private long mCount;
		/// <summary>
		/// Upper-cased typed prefix, already passed through Forms.Tools.ToSQLValue, used in the
		/// LIKE condition.
		/// </summary>
		private string mFilter;
		/// <summary>
		/// Number of leading rows placed before the database rows: 1 normally, 2 in GlobalUpdate
		/// mode, 3 in Filter mode.
		/// </summary>
		private long mFixedRows;
		private ComboBox mCombobox;

		public ComboBoxList()
		{
			Deactivate += new EventHandler(ComboBoxList_Deactivate);
			Load += new EventHandler(ComboBoxList_Load);
			mKeys = new Hashtable();
			mData = new Hashtable();
			InitializeComponent();
		}
		
		//Form remplace la méthode Dispose pour nettoyer la liste des composants.
		protected override void Dispose(bool disposing)
		{
			if (disposing && ((components != null))) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
        private DropDownList _Grid;
		
		internal virtual DropDownList Grid {
			get { return _Grid; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set 
            {

                // Handlers come off the previous grid before the new one is wired, so swapping
                // grids leaves no doubled subscriptions; -= works with a fresh delegate because
                // delegates to the same method and target compare equal.
                DropDownList.RowClickedEventHandler RowClickedEventHandler = new DropDownList.RowClickedEventHandler(Grid_RowClicked);
                DropDownList.ReadDataEventHandler ReadDataEventHandler = new DropDownList.ReadDataEventHandler(Grid_ReadData);
				if ((_Grid != null)) {
					_Grid.RowClicked -= RowClickedEventHandler;
					_Grid.ReadData -= ReadDataEventHandler;
				}
				_Grid = value;
				if ((_Grid != null)) {
					_Grid.RowClicked += RowClickedEventHandler;
					_Grid.ReadData += ReadDataEventHandler;
				}
			}
		}
		
		private System.Windows.Forms.Panel _Panel1;
		internal virtual System.Windows.Forms.Panel Panel1 {
			get { return _Panel1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _Panel1 = value; }
		}
		
		private System.Windows.Forms.Button _ButtonDropDown;
		internal virtual System.Windows.Forms.Button ButtonDropDown {
			get { return _ButtonDropDown; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
				EventHandler ButtonDropDown_ClickEventHandler = new EventHandler(ButtonDropDown_Click);
				if ((_ButtonDropDown != null)) {
					_ButtonDropDown.Click -= ButtonDropDown_ClickEventHandler;
				}
				_ButtonDropDown = value;
				if ((_ButtonDropDown != null)) {
					_ButtonDropDown.Click += ButtonDropDown_ClickEventHandler;
				}
			}
		}
		
		private System.Windows.Forms.TextBox _ctl_TextBox;
		
		internal virtual System.Windows.Forms.TextBox ctl_TextBox {
			get { return _ctl_TextBox; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                KeyEventHandler ctl_TextBox_KeyUpEventHandler = new KeyEventHandler(ctl_TextBox_KeyUp);
                MouseEventHandler ctl_TextBox_MouseWheelEventHandler = new MouseEventHandler(ctl_TextBox_MouseWheel);
				if ((_ctl_TextBox != null)) {
					_ctl_TextBox.KeyUp -= ctl_TextBox_KeyUpEventHandler;
					_ctl_TextBox.MouseWheel -= ctl_TextBox_MouseWheelEventHandler;
				}
				_ctl_TextBox = value;
				if ((_ctl_TextBox != null)) {
					_ctl_TextBox.KeyUp += ctl_TextBox_KeyUpEventHandler;
					_ctl_TextBox.MouseWheel += ctl_TextBox_MouseWheelEventHandler;
				}
			}
		}
		
		//Remarque : la procédure suivante est requise par le Concepteur Windows Form
		//Elle peut être modifiée en utilisant le Concepteur Windows Form.  
		//Ne la modifiez pas en utilisant l'éditeur de code.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboBoxList));
			this.Grid = new Autodesk.Map.IM.Forms.GridControl.DropDownList();
			ctl_TextBox = new System.Windows.Forms.TextBox();
			Panel1 = new System.Windows.Forms.Panel();
			ButtonDropDown = new System.Windows.Forms.Button();
			Panel1.SuspendLayout();
			SuspendLayout();
			//
			//Grid
			//
			this.Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Grid.Location = new System.Drawing.Point(0, 0);
			this.Grid.Name = "Grid";
			this.Grid.Rows = 0;
			this.Grid.SelectedRow = 1;
			this.Grid.Size = new System.Drawing.Size(358, 306);
			this.Grid.TabIndex = 0;
			//
			//ctl_TextBox
			//
			ctl_TextBox.Dock = System.Windows.Forms.DockStyle.Top;
			ctl_TextBox.Location = new System.Drawing.Point(0, 0);
			ctl_TextBox.Name = "ctl_TextBox";
			ctl_TextBox.Size = new System.Drawing.Size(360, 20);
			ctl_TextBox.TabIndex = 1;
			ctl_TextBox.AutoSize = false;
			//
			//Panel1
			//
			Panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Panel1.Controls.Add(this.Grid);
			Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			Panel1.Location = new System.Drawing.Point(0, 20);
			Panel1.Name = "Panel1";
			Panel1.Size = new System.Drawing.Size(360, 308);
			Panel1.TabIndex = 2;
			//
			//ButtonDropDown
			//
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.Image = (System.Drawing.Image)(Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(Autodesk.Map.IM.ImageResources.Desktop.ImageNames.iconeComboTri, true));
			ButtonDropDown.Location = new System.Drawing.Point(167, 0);
			ButtonDropDown.Name = "ButtonDropDown";
			ButtonDropDown.Size = new System.Drawing.Size(20, 20);
			ButtonDropDown.TabIndex = 3;
			ButtonDropDown.UseVisualStyleBackColor = false;
			//
			//ComboBoxList
			//
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(360, 328);
			Controls.Add(ButtonDropDown);
			Controls.Add(Panel1);
			Controls.Add(ctl_TextBox);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Name = "ComboBoxList";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "ComboBoxList";
			Panel1.ResumeLayout(false);


			this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.PerformAutoScale();

			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private void Grid_RowClicked(long Row)
		{
			// The row's display text goes into the text box first because KeySelected reads that
			// text to detect the null choices.
			ctl_TextBox.Text = Convert.ToString(mData[Grid.SelectedRow]);
			KeySelected();
		}
		// Called when a row has been selected, either by double click, or by pressing enter
		private void KeySelected()
		{
			string sValue;
			sValue = ctl_TextBox.Text.Trim().ToUpper();
            switch (sValue) 
            {
				case "NULL":
                case "IS NULL":
					sValue = "IS NULL";
					break;
				case "NOT NULL":
                case "IS NOT NULL":
					sValue = "IS NOT NULL";
					break;
				default:
					// Any other text, including a partly typed prefix, gives way to the key of the
					// highlighted row, so the selection and not the typed text decides the value.
					sValue = Convert.ToString(mKeys[Grid.SelectedRow]);
					break;
			}
			// The key is read before this call, which empties mKeys and mData.
			CloseThis();
			// A dialog without a record (NoRecord) is reset to the dialog's default mode before the value is handed back.
			if (mDialog.Mode == DialogMode.NoRecord) {
				mDialog.Mode = (DialogMode)mDialog.DefaultMode;
			}
			mCombobox.Value = sValue;
		}
		// Initializes the list for the drop down
		public void Init(ComboBox combobox, string Key)
		{
			mCombobox = combobox;
			mDialog = combobox.Dialog;
			// The null-conditional keeps a null key null; the cursor is then placed after the
			// typed text so further typing appends.
			mFilter = Forms.Tools.ToSQLValue(Key?.ToUpper());
			ctl_TextBox.Text = Key;
			ctl_TextBox.SelectionStart = Strings.Len(Key);
			if (RequeryList()) {
				InitGrid();
				// With no typed key the text box falls back to the combo box's current display
				// value.
				if (Key == "") {
					ctl_TextBox.Text = mCombobox.DisplayValue;
				}
			}
		}
		// Initializes the grid
		private void InitGrid()
		{
			Grid.Rows = mCount;
			// The selection skips the fixed rows and lands on the first database row: rows 1 to 3
			// are fixed in Filter mode, so row 4; rows 1 and 2 in GlobalUpdate, so row 3;
			// otherwise row 2.
			if (Grid.Rows > 1) {
                switch (mDialog.Mode) 
                {
                    case DialogMode.Filter:
						Grid.SelectedRow = 4;
						break;
                    case DialogMode.GlobalUpdate:
						Grid.SelectedRow = 3;
						break;
					default:
						Grid.SelectedRow = 2;
						break;
				}
			}
            else 
            {
				Grid.SelectedRow = 1;
			}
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
		
		private void CloseThis()
		{
			// Both caches are dropped on every close, whether by deactivation, the button or a
			// selection; the next Init rebuilds them.
			mKeys.Clear();
			mData.Clear();
			this.Hide();
		}
		
		private void ComboBoxList_Load(object sender, EventArgs e)
		{
			// Moving the button into the text box's own controls makes it sit inside the right end
			// of the text box rather than beside it on the form.
			ctl_TextBox.Controls.Add(ButtonDropDown);
			ButtonDropDown.Dock = System.Windows.Forms.DockStyle.Right; // dock in parent's Top-Right corner
			ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
			ButtonDropDown.ForeColor = System.Drawing.SystemColors.ControlText;
			ButtonDropDown.Cursor = Cursors.Arrow;
		}
		
		private void Grid_ReadData(long row, ref string value)
		{
			// A row that is not cached triggers ReadBlock, which also fills the following 500
			// rows, so nearby scrolling then finds them cached.
			if ((!mData.ContainsKey(row))) {
				ReadBlock(row);
			}
			value = Convert.ToString(mData[row]);
		}

		private bool IsMultiTable
		{
			get { return SqlHelper.IsMultiTable(mCombobox.DetailTable); }
		}

		private string MangleKeyColumn(string column)
		{
			string mangled = SqlHelper.MangleKeyColumn(column);
			// For a single table the query must alias the key column itself, e.g. ID becomes "ID
			// as KEYCOLXXX"; for a multi-table source only the alias name is selected, matching
			// the alias SqlHelper.DetailTableSql gives the key column in its union.
			if (!IsMultiTable) {
				mangled = column + " as " + SqlHelper.MangleKeyColumn(column);
			}
			return mangled;
		}

		private string MangleDisplayColumn(string column)
		{
			// A single-table display column is used as written; for a multi-table source SqlHelper
			// swaps it for its alias only when it joins fields with || or +.
			if (!IsMultiTable) {
				return column;
			}
			return SqlHelper.MangleDisplayColumn(column);
		}

		private string MangleWhere(string whereClause)
		{
			return SqlHelper.MangleWhere(whereClause, mCombobox.DetailTable, mCombobox.DetailFieldName, mCombobox.DetailList);
		}

		private string MangleOrderBy(string orderbyCol)
		{
			if (!IsMultiTable) {
				return orderbyCol;
			}
			return SqlHelper.MangleOrderBy(orderbyCol);
		}

		// Builds the select statement for the list content, or with count its number of rows
		private string PrepareSelDataSql(bool count = false)
		{
			DbSpecificFormSqlHelper dbSqlHelper = DbSpecificFormSqlHelper.Create(mDialog.Connection);
			if (dbSqlHelper == null) {
				throw new InvalidOperationException("Database specific SQL helper not found!");
			}

			string filterColumn = mCombobox.DetailList;
			if (IsMultiTable) {
				filterColumn = RemoveFields(filterColumn);
			}

			// Count mode replaces only the select list with count(*); the FROM and WHERE parts are
			// the same, so the count covers the same rows as the data query.
			string sql = (count ? "select count(*)" : "select " + MangleKeyColumn(mCombobox.DetailFieldName) + "," + MangleDisplayColumn(mCombobox.DetailList)) + " from " + mCombobox.DetailTableSql + " f ";
			// The always-true condition lets every optional condition below start with AND.
			sql += " WHERE (1=1)";
			if (!string.IsNullOrEmpty(mCombobox.DetailFilter)) {
				sql += " AND (" + MangleWhere(mCombobox.DetailFilter) + ")";
			}
			if (!string.IsNullOrEmpty(mFilter)) {
				// This is a prefix match. The typed text is upper-cased in Init and KeyUp and
				// compared with the upper-cased display column. With several display fields, only
				// the first one returned by RemoveFields is compared.
				sql += " AND " + dbSqlHelper.SqlHelperUpper(MangleDisplayColumn(filterColumn)) + " like '" + mFilter + "%'";
			}
			// A count query takes no ORDER BY.
			if (!count && !string.IsNullOrEmpty(mCombobox.DetailOrderBy)) {
				sql += " ORDER BY " + MangleOrderBy(mCombobox.DetailOrderBy);
			}
			return sql;
		}

		// Reloads the first block of the list
		private bool RequeryList()
		{
			bool success = true;
			// State is reset first so an early return leaves no rows from an earlier query.
			mDataError = false;
			mData.Clear();
			mKeys.Clear();

			ConnectionTools connectionTools = ConnectionTools;
			if (connectionTools == null) {
				// Without connection tools a message is shown and the method still returns true,
				// so callers go on to InitGrid.
				mDialog.ApplicationObject.MsgBox(My.Resources.Resources.msgInvalidConnectionCombobox);
				return success;
			}

			RecordReader reader = new RecordReader(connectionTools.Connection);
			string sql = PrepareSelDataSql();

			// Numbering starts at 1 with an empty entry, so the blank choice is the first row.
			mCount = 0;
			mCount += 1;
			mKeys.Add(mCount, "");
			mData.Add(mCount, "");

			switch (mDialog.Mode) {
				case DialogMode.Filter:
					mCount += 1;
					mKeys.Add(mCount, "IS NULL");
					mData.Add(mCount, "Is Null");
					mCount += 1;
					mKeys.Add(mCount, "IS NOT NULL");
					mData.Add(mCount, "Is Not Null");
					break;
				case DialogMode.GlobalUpdate:
					mCount += 1;
					mKeys.Add(mCount, "NULL");
					mData.Add(mCount, "Null");
					break;
			}
			mFixedRows = mCount;

			bool hasRows = false;
			bool isOpen = false;
			try {
				reader.Open(sql);
				isOpen = true;
				while (reader.Read()) {
					mCount += 1;
					// mCount passes 500 on the record that would become row 501; that record is
					// not stored and the loop stops, so rows up to 500 stay cached. E.g. with one
					// fixed row, 499 database rows are cached.
					if (mCount > 500) {
						break;
					}
					mKeys.Add(mCount, reader.StrValue(0));
					mData.Add(mCount, reader.StrValue(1));
					hasRows = true;
				}
				if (mCount > 500) {
					// The count applies the list's filters and adds the blank and null rows.
					mCount = connectionTools.LngValue(PrepareSelDataSql(true)) + mFixedRows;
				}
			} catch (System.Exception ex) {
				mDataError = true;
				mData.Clear();
				mKeys.Clear();
				// Once rows have been read from an open reader the failure is rethrown; a failure
				// before any row, such as in Open, is shown, logged and turned into false, and the
				// finally block closes an opened reader either way.
				if (hasRows && isOpen) {
					throw;
				}
				mDialog.ApplicationObject.MsgBox(ex.Message);
				mDialog.ApplicationObject.LogFile.WriteLine(ex.Message);
				success = false;
			} finally {
				if (isOpen) {
					reader.Close();
				}
			}
			return success;
		}

		private ConnectionTools ConnectionTools
		{
			get { return mCombobox.ComboBoxConnectionTools; }
		}

		// Reads the rows up to the given row plus one block
		public void ReadBlock(long Row)
		{
			ConnectionTools connectionTools = ConnectionTools;
			if (connectionTools == null) {
				return;
			}

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			string sql = PrepareSelDataSql();
			RecordReader reader = new RecordReader(connectionTools.Connection);
			// The query reruns from its start with numbering resumed after the fixed rows, and
			// reading stops 500 rows past the requested one. E.g. Row 700 with one fixed row fills
			// rows 2 to 1200, adding only rows not yet cached.
			long lastRow = Row + 500;
			long currentRow = mFixedRows;
			reader.Open(sql);
			while (reader.Read()) {
				currentRow += 1;
				if (currentRow > lastRow) {
					break;
				}
				if (!mData.ContainsKey(currentRow)) {
					mKeys.Add(currentRow, reader.StrValue(0));
					mData.Add(currentRow, reader.StrValue(1));
				}
			}
			reader.Close();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		
		private void ctl_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case System.Windows.Forms.Keys.Up:
					Grid.SelectedRow -= 1;
					e.Handled = true;
					break;
				case System.Windows.Forms.Keys.PageUp:
					// Page moves use the grid's VisibleRows as the page size.
					Grid.SelectedRow -= Grid.VisibleRows;
					e.Handled = true;
					break;
				case System.Windows.Forms.Keys.PageDown:
					// The selection first jumps two pages down, then settles one page below where
					// it started.
					Grid.SelectedRow += Grid.VisibleRows * 2;
					Grid.SelectedRow -= Grid.VisibleRows;
					e.Handled = true;
					break;
				case System.Windows.Forms.Keys.Down:
					Grid.SelectedRow += 1;
					e.Handled = true;
					break;
				case System.Windows.Forms.Keys.Enter:
					KeySelected();
					e.Handled = true;
					break;
				// Any other key rebuilds the filter from the whole text and requeries, so each
				// such key press runs a new database query.
				default:
					// A text holding just a backspace character is cleared so it is not used as a
					// filter.
					if (string.Equals(ctl_TextBox.Text, "\b")) {
						ctl_TextBox.Text = "";
					}
					mFilter = ctl_TextBox.Text.Trim().ToUpper();

					mFilter = Forms.Tools.ToSQLValue(mFilter);

					if (RequeryList()) {
						InitGrid();
					}
					break;
			}
		}
		
		// remove fields names (between commas) that don't belong to the
		// same table as detailfiledname (ie, multitable detailtable sql)
		private string RemoveFields(string value)
		{
			string funcResult = null;
			string result = "";
			// Collects characters up to the first comma outside single quotes; a quote toggles the
			// flag. E.g. "'a,b',NAME" keeps the quoted comma and returns "'a,b'"; "NAME,CODE"
			// returns "NAME".
			bool inTicks = true;
			int vLen = Strings.Len(value);

			for (int charInd = 0; charInd < vLen; charInd++) {
				string currChar = value[charInd].ToString();
				if (inTicks && string.Equals(currChar, ",")) {
					break;
				}
				result += currChar;
				if (string.Equals(currChar, "'")) {
					inTicks = !inTicks;
				}
			}
			funcResult = result;
			return funcResult;
		}
		
		private void ctl_TextBox_MouseWheel(object sender, MouseEventArgs e)
		{
			// One wheel notch usually gives a Delta of 120: from row 10 that is 10 - 1.2 = 8.8,
			// rounded to 9; a Delta of -240 gives 12.4, rounded to 12.
			Grid.SelectedRow = (long)Math.Round(Grid.SelectedRow - (e.Delta / 100.0));
		}
	}
}
