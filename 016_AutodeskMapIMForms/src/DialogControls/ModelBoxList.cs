/*
 * Shows a borderless drop-down form for picking a model record by its display text. A text box on
 * top filters the records, a virtual grid below lists the matches, and choosing a row passes that
 * record's FID to the owning ModelBox. Init stores the ModelBox and its dialog, runs RequeryList
 * and sizes the grid through InitGrid. RequeryList caches the first rows in two hashtables keyed
 * by grid row, and when the grid asks for a row that is not cached, Grid_ReadData fills it through
 * ReadBlock. Row 1 holds a blank entry, and closing hides the form rather than disposing it and
 * empties both caches.
 */
using Autodesk.Map.IM.Data;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Forms.GridControl;
using ImageResources = Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	internal class ModelBoxList : System.Windows.Forms.Form
	{
		private IContainer components;
		private DropDownList _Grid;
		private System.Windows.Forms.Panel _Panel1;
		private System.Windows.Forms.Button _ButtonDropDown;
		private System.Windows.Forms.TextBox _ctl_TextBox;
		/// <summary>
		/// Maps grid row number to FID string, with row 1 mapped to an empty string; RequeryList
		/// and ReadBlock fill it and CloseThis empties it. Keys are boxed long values, so lookups
		/// must pass a long, because a boxed int row number would not match.
		/// </summary>
		private Hashtable mKeys;
		/// <summary>
		/// Maps the same row numbers to the display column text that the grid shows.
		/// </summary>
		private Hashtable mData;
		private Dialog mDialog;
		private bool mDataError;
		/// <summary>
		/// Number of rows given to the grid, counting the blank row. When more than 500 records
		/// match, it holds the count(*) of the matching records plus the blank row instead.
		/// </summary>
		private long mCount;
		/// <summary>
		/// Upper-cased prefix used in the LIKE clause of both queries; when null or empty, no WHERE
		/// filter is added.
		/// </summary>
		private string mFilter;
		private ModelBox mCombobox;
		public ModelBoxList()
		{
			Deactivate += ComboBoxList_Deactivate;
			Load += ComboBoxList_Load;

			mKeys = new Hashtable();
			mData = new Hashtable();
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Reassigning the grid moves the RowClicked and ReadData handlers from the old instance to
        /// the new one, so only the current grid feeds this form.
        /// </summary>
        internal virtual DropDownList Grid
        {
            get
            {
                return _Grid;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                DropDownList.RowClickedEventHandler rowClicked = new DropDownList.RowClickedEventHandler(Grid_RowClicked);
                DropDownList.ReadDataEventHandler readData = new DropDownList.ReadDataEventHandler(Grid_ReadData);
                DropDownList grid = _Grid;
                if (grid != null)
                {
                    grid.RowClicked -= rowClicked;
                    grid.ReadData -= readData;
                }
                _Grid = value;
                grid = _Grid;
                if (grid != null)
                {
                    grid.RowClicked += rowClicked;
                    grid.ReadData += readData;
                }
            }
        }

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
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
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = new System.EventHandler(ButtonDropDown_Click);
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
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                KeyEventHandler keyUp = new KeyEventHandler(ctl_TextBox_KeyUp);
                MouseEventHandler mouseWheel = new MouseEventHandler(ctl_TextBox_MouseWheel);
                System.Windows.Forms.TextBox textBox = _ctl_TextBox;
                if (textBox != null)
                {
                    textBox.KeyUp -= keyUp;
                    textBox.MouseWheel -= mouseWheel;
                }
                _ctl_TextBox = value;
                textBox = _ctl_TextBox;
                if (textBox != null)
                {
                    textBox.KeyUp += keyUp;
                    textBox.MouseWheel += mouseWheel;
                }
            }
        }

		/// <summary>
		/// Docks the text box at the top and fills a bordered panel with the grid; the drop-down
		/// button is moved into the text box later, in ComboBoxList_Load.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			new ComponentResourceManager(typeof(ComboBoxList));
			Grid = new DropDownList();
			ctl_TextBox = new System.Windows.Forms.TextBox();
			Panel1 = new System.Windows.Forms.Panel();
			ButtonDropDown = new System.Windows.Forms.Button();
			Panel1.SuspendLayout();
			SuspendLayout();

			Grid.Dock = DockStyle.Fill;
			Grid.Location = new Point(0, 0);
			Grid.Name = "Grid";
			Grid.Rows = 0L;
			Grid.SelectedRow = 1L;
			Grid.Size = new Size(358, 306);
			Grid.TabIndex = 0;

			ctl_TextBox.Dock = DockStyle.Top;
			ctl_TextBox.Location = new Point(0, 0);
			ctl_TextBox.Name = "ctl_TextBox";
			ctl_TextBox.Size = new Size(360, 20);
			ctl_TextBox.TabIndex = 1;
			ctl_TextBox.AutoSize = false;

			Panel1.BorderStyle = BorderStyle.FixedSingle;
			Panel1.Controls.Add(Grid);
			Panel1.Dock = DockStyle.Fill;
			Panel1.Location = new Point(0, 20);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(360, 308);
			Panel1.TabIndex = 2;

			ButtonDropDown.BackColor = SystemColors.Control;
			ButtonDropDown.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
			ButtonDropDown.Location = new Point(167, 0);
			ButtonDropDown.Name = "ButtonDropDown";
			ButtonDropDown.Size = new Size(16, 20);
			ButtonDropDown.TabIndex = 3;
			ButtonDropDown.UseVisualStyleBackColor = false;

			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new Size(360, 328);
			Controls.Add(ButtonDropDown);
			Controls.Add(Panel1);
			Controls.Add(ctl_TextBox);
			FormBorderStyle = FormBorderStyle.None;
			Name = "ComboBoxList";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "ComboBoxList";
			Panel1.ResumeLayout(false);
			AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			AutoScaleMode = AutoScaleMode.Dpi;
			PerformAutoScale();
			ResumeLayout(false);
			PerformLayout();
		}

        /// <summary>
        /// The clicked row's display text is copied into the text box first, because KeySelected
        /// reads that text to detect the NULL keywords.
        /// </summary>
        private void Grid_RowClicked(long Row)
        {
            ctl_TextBox.Text = Conversions.ToString(mData[Grid.SelectedRow]);
            KeySelected();
        }

        /// <summary>
        /// Turns the current text and the selected row into a model choice: typed NULL or IS NULL
        /// become IS NULL, NOT NULL or IS NOT NULL become IS NOT NULL, and any other text uses the
        /// FID cached for the selected row.
        /// </summary>
        private void KeySelected()
        {

            var key = ctl_TextBox.Text.Trim().ToUpper();

            if (key == "NULL")
                key = "IS NULL";
            else if (key == "IS NULL")
                key = "IS NULL";
            else if (key == "NOT NULL")
                key = "IS NOT NULL";
            else if (key == "IS NOT NULL")
                key = "IS NOT NULL";
            else
                key = Conversions.ToString(mKeys[Grid.SelectedRow]);

            // The key must be read before this call, since CloseThis empties mKeys.
            CloseThis();
            if (mDialog.Mode == DialogMode.NoRecord)
                mDialog.Mode = (DialogMode)mDialog.DefaultMode;

          
            // Only a key that parses as a whole number reaches SetSelectedModel; the blank row's
            // empty string and the IS NULL or IS NOT NULL words leave the model unchanged.
            if (long.TryParse(key, out long modelID))
            {
                mCombobox.SetSelectedModel(modelID);
            }
        }
		/// <summary>
		/// Key seeds both the text box and the filter, with quotes doubled for the SQL literal, so
		/// it's becomes IT''S. If the list loads and Key is empty, the text box shows the
		/// ModelBox's DisplayValue instead.
		/// </summary>
		public void Init(ModelBox combobox, string Key)
		{
			mCombobox = combobox;
			mDialog = combobox.Dialog;
			mFilter = Key?.ToUpper().Replace("'", "''");
			ctl_TextBox.Text = Key;
			ctl_TextBox.SelectionStart = Strings.Len(Key);

			if (RequeryList())
			{
				InitGrid();
				if (Key == "")
					ctl_TextBox.Text = mCombobox.DisplayValue;
			}
		}

        /// <summary>
        /// Gives the grid mCount rows and picks the start row: with only the blank row, row 1 is
        /// selected; otherwise the row is 4 in Filter mode, 3 in GlobalUpdate mode and 2 in any
        /// other mode. Focus returns to the text box so that typing keeps filtering.
        /// </summary>
        private void InitGrid()
        {
            Grid.Rows = mCount;
            if (Grid.Rows > 1)
            {
                switch (mDialog.Mode)
                {
                    case DialogMode.Filter:
                        {
                            Grid.SelectedRow = 4;
                            break;
                        }
                    case DialogMode.GlobalUpdate:
                        {
                            Grid.SelectedRow = 3;
                            break;
                        }

                    default:
                        {
                            Grid.SelectedRow = 2;
                            break;
                        }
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

		/// <summary>
		/// Hides instead of closing, so the form is not disposed and can be shown again.
		/// </summary>
		private void CloseThis()
		{
			mKeys.Clear();
			mData.Clear();
			Hide();
		}

        /// <summary>
        /// Docks the drop-down button inside the text box at its right edge.
        /// </summary>
        private void ComboBoxList_Load(object sender, EventArgs e)
        {
            ctl_TextBox.Controls.Add(ButtonDropDown);
            ButtonDropDown.Dock = DockStyle.Right;
            ButtonDropDown.BackColor = System.Drawing.SystemColors.Control;
            ButtonDropDown.ForeColor = SystemColors.ControlText;
            ButtonDropDown.Cursor = Cursors.Arrow;
        }

		/// <summary>
		/// Grid callback that returns one row's text; on a cache miss, ReadBlock fills rows up to
		/// the requested row plus 500 before the lookup.
		/// </summary>
		private void Grid_ReadData(long row, ref string value)
		{
			if (!mData.ContainsKey(row))
				ReadBlock(row);


			value = Conversions.ToString(mData[row]);

		}

		/// <summary>
		/// Rebuilds both caches from the first matching records, ordered by display text, and sets
		/// mCount. Returns false only when the read fails before any row was cached or before the
		/// reader opened, after showing and logging the message; a failure after rows were read is
		/// rethrown. Either kind of failure leaves both caches empty.
		/// </summary>
		private bool RequeryList()
		{
			bool ret_val = true;

            var txt = new RecordReader(ConnectionTools.Connection);
			string qry;

			mDataError = false;
			

			mData.Clear();
			mKeys.Clear();

			
			qry = "select FID as XXXX1," + mCombobox.ModelDisplayColumnName + " from " + mCombobox.ModelTableName;
			if (!string.IsNullOrEmpty(mFilter))
			{
				qry += (" WHERE upper(" + mCombobox.ModelDisplayColumnName + ") like '" + mFilter + "%'");
			}

			qry += (" order by " + mCombobox.ModelDisplayColumnName);

			mCount = 0L;
			// Row 1 is the blank entry, so records start at row 2.
			mCount += 1L;
			mKeys.Add(mCount, string.Empty);
			mData.Add(mCount, string.Empty);

			bool hasRows = false;
			bool dbOpen = false;
			try
			{
				txt.Open(qry);
				dbOpen = true;
				while (txt.Read())
				{
					mCount += 1L;
					// Reading the 501st row stops the loop before it is cached, so at most rows 2
					// to 500 hold records.
					if (mCount > 500)
						break;

					mKeys.Add(mCount, txt.StrValue(0));
					mData.Add(mCount, txt.StrValue(1));
					if (!hasRows)
						hasRows = true;
				}

				// mCount becomes the count(*) of the matching records plus the blank row, and the grid fetches rows past
				// 500 through ReadBlock. Example: with 600 matches, 499 are cached here.
				if (mCount > 500)
				{
					qry = "select count(*) from " + mCombobox.ModelTableName;
					if (!string.IsNullOrEmpty(mFilter))
					{
						qry += (" WHERE upper(" + mCombobox.ModelDisplayColumnName + ") like '" + mFilter + "%'");
					}
					mCount = ConnectionTools.LngValue(qry) + 1L;
				}
			}
			
			catch (System.Exception ex)
			{
				mDataError = true;
				mData.Clear();
				mKeys.Clear();


				if (!hasRows || !dbOpen)
				{
					mDialog.ApplicationObject.MsgBox(ex.Message);
					mDialog.ApplicationObject.LogFile.WriteLine(ex.Message);
					ret_val = false;
				}
				else
				{
					throw;
				}
			}
			finally
			{
				// The reader is closed only if Open succeeded.
				if (dbOpen)
				{
					txt.Close();
				}
			}

			return ret_val;
		}

		private ConnectionTools ConnectionTools
		{
			get
			{

                ConnectionTools tools = mCombobox.Dialog.ConnectionTools;
				return tools;
			}
		}

		/// <summary>
		/// Re-runs the query from the first record and caches each record not yet cached, up to row
		/// Row + 500. Example: with rows 2 to 500 cached, Row 700 reads records up to row 1200 and
		/// adds rows 501 to 1200. The wait cursor is shown while reading.
		/// </summary>
		public void ReadBlock(long Row)
		{
			string qry;

            var txt = new RecordReader(ConnectionTools.Connection);
			Cursor.Current = Cursors.WaitCursor;

			qry = "select FID as XXXX1," + mCombobox.ModelDisplayColumnName + " from " + mCombobox.ModelTableName;
			qry += (" WHERE (1=1)");
			if (!string.IsNullOrEmpty(mFilter))
			{
				qry = qry + " AND upper(" + mCombobox.ModelDisplayColumnName + ") like '" + mFilter + "%'";
			}

			qry = qry + " ORDER BY " + mCombobox.ModelDisplayColumnName;
		
			var recNo = Row + 500L;
			// i starts at 1 and is incremented before use, so the first record gets row 2,
			// matching the numbering in RequeryList.
			long i = 1L;

			txt.Open(qry);
			while (txt.Read())
			{
				i += 1L;

				if (i > recNo)
					break;
				
				if (!mData.ContainsKey(i))
				{
					mKeys.Add(i, txt.StrValue(0));
					mData.Add(i, txt.StrValue(1));
				}
				
			}

			txt.Close();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Return confirms the choice and the arrow and page keys move the grid selection. Any
		/// other key, modifiers included, rebuilds the filter from the current text and requeries.
		/// </summary>
		private void ctl_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			 Keys keys = e.KeyCode;
			switch (keys)
			{
				case Keys.Return:
					{
						KeySelected();
						e.Handled = true;
						return;
					}
				case Keys.PageUp:
					{
						Grid.SelectedRow -= Grid.VisibleRows;
						e.Handled = true;
						return;
					}
				case Keys.PageDown:
					{
						// The two steps give a net move of one page down.
						Grid.SelectedRow += 2 * Grid.VisibleRows;
						Grid.SelectedRow -= Grid.VisibleRows;
						e.Handled = true;
						return;
					}
				case Keys.Up:
					{
						Grid.SelectedRow -= 1L;
						e.Handled = true;
						return;
					}
				case Keys.Down:
					{
						Grid.SelectedRow += 1L;
						e.Handled = true;
						return;
					}
				default:
					{
						// Unlike the filter set in Init, this one is trimmed and passed through
						// Forms.Tools.ToSQLValue before it is used in the LIKE clause.
						mFilter = ctl_TextBox.Text.Trim().ToUpper();
						mFilter = Forms.Tools.ToSQLValue(mFilter);
						var b = RequeryList();
						if (b)
							InitGrid();

						return;
					}
			}
		}

        /// <summary>
        /// A wheel notch reports a Delta of 120, so one notch forward subtracts 1.2: for example,
        /// row 10 becomes 8.8, which rounds to 9, one row up.
        /// </summary>
        private void ctl_TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            Grid.SelectedRow = (long)Math.Round(Grid.SelectedRow - e.Delta / 100.0d);
        }
	}
}
