/*
 * Builds the Windows Forms view of a data grid whose data, columns, mode and selected row all live
 * in an owning Forms.Grid. The owner's column list drives RefreshGrid, which creates one editor
 * control per column, writes it back onto the owner's column and sizes the inner GridControl.Grid
 * to the owner's row count. The inner grid then pulls cell values through ReadData and reports
 * clicks and row moves, which are forwarded to the owner as events. Keys, the button panels and
 * the owner's After* calls switch between View, Edit and AddNew, and RefreshMode restyles the
 * controls to match. The toolbar, rows and modes are owned by the owner; this control only mirrors
 * them.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.GridControl;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{

	/// <summary>
	/// Desktop user control that shows and edits the rows of its owning Forms.Grid, hidden from the
	/// designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class Grid : UserControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IGrid
	{
		//UserControl overrides dispose to clean up the component list.

		private Autodesk.Map.IM.Forms.Grid mOwner;
		/// <summary>
		/// The owner is stored before InitializeComponent because that method reads
		/// mOwner.ToolBarNav.Desktop, so a null owner fails during construction.
		/// </summary>
		internal Grid(Autodesk.Map.IM.Forms.Grid owner) : base()
		{
			this.Load += new EventHandler(GridView_Load);

			this.mOwner = owner;
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Returns the owning Forms.Grid, typed as Control.
		/// </summary>
		public Control Owner
		{
			get
			{
				Control functionReturnValue = default;
				functionReturnValue = mOwner;
				return functionReturnValue;
			}
		}
		/// <summary>
		/// Set on the first Dispose call so that later calls skip unhooking and only reach the base
		/// class.
		/// </summary>
		private bool mDisposedValue;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Text boxes created by RefreshGrid are unhooked and disposed here, and the owner's
			// column list is cleared and set to null. The owner's toolbar resize handler is
			// removed first so it stops calling back into this control.
			if (!this.mDisposedValue)
			{
				if (disposing)
				{
					if (this.mOwner != null)
					{
						if (this.mOwner.ToolBarNav != null && this.mOwner.ToolBarNav.Desktop != null)
						{
							this.mOwner.ToolBarNav.Desktop.Resize -= ToolBarNav_Resize;
						}
						if (this.mOwner.Columns != null && this.mOwner.Columns.Count > 0)
						{
							foreach (GridColumn column in this.mOwner.Columns)
							{
								if (column.Control != null && column.Control is TextBox)
								{
									TextBox txt = (TextBox)column.Control;
									txt.DoubleClick -= Desktop_DoubleClick;
									txt.KeyDown -= Desktop_KeyDown;
									txt.KeyUp -= Desktop_KeyUp;
									txt.Dispose();
								}
							}
							this.mOwner.Columns.Clear();
							this.mOwner.Columns = null;
						}
					}
				}
				this.mDisposedValue = true;
			}
			base.Dispose(disposing);
		}

		//Component Designer
		//NOTE: The following procedure is required by the Component Designer
		//It can be modified using the Windows Forms Designer.  
		//Do not modify it using the code editor.
		private System.Windows.Forms.Panel _PanelOutter;
		private System.Windows.Forms.Panel _PanelToolBar;
		private System.Windows.Forms.Panel _PanelUpdateButtons;
		private System.Windows.Forms.Button _ButtonEditCancel;
		private System.Windows.Forms.Button _ButtonEditUpdate;
		private System.Windows.Forms.Panel _PanelInsertButtons;
		private System.Windows.Forms.Button _ButtonAddNewUpdate;
		private System.Windows.Forms.Button _ButtonAddNewCancel;
		
		/// <summary>
		/// Each setter below first detaches its handlers from the old control and then attaches
		/// them to the new one, so assigning a control twice never doubles a handler.
		/// </summary>
		internal virtual Autodesk.Map.IM.Forms.GridControl.Grid DesktopGrid
		{
			get
			{
				return _DesktopGrid;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				GridControl.Grid.EndReadDataEventHandler obj1 = Grid_EndReadData;
				GridControl.Grid.BeginReadDataEventHandler obj2 = Grid_BeginReadData;
				GridControl.Grid.ReadDataEventHandler obj3 = Grid_ReadData;
				GridControl.Grid.HeaderClickedEventHandler obj4 = DesktopGrid_HeaderClicked;
				GridControl.Grid.RowChangedEventHandler obj5 = DesktopGrid_RowChanged;
				if (_DesktopGrid!= null)
				{
					_DesktopGrid.EndReadData -= obj1;
					_DesktopGrid.BeginReadData -= obj2;
					_DesktopGrid.ReadData -= obj3;
					_DesktopGrid.HeaderClicked -= obj4;
					_DesktopGrid.RowChanged -= obj5;
				}
				_DesktopGrid = value;
				if (_DesktopGrid!= null)
				{
					_DesktopGrid.EndReadData += obj1;
					_DesktopGrid.BeginReadData += obj2;
					_DesktopGrid.ReadData += obj3;
					_DesktopGrid.HeaderClicked += obj4;
					_DesktopGrid.RowChanged += obj5;
				}
			}
		}
		/// <summary>
		/// Backing field for DesktopGrid; assign through the property so the inner grid's events
		/// stay wired.
		/// </summary>
		private Autodesk.Map.IM.Forms.GridControl.Grid _DesktopGrid;
		internal virtual System.Windows.Forms.Panel PanelOutter
		{
			get
			{
				return _PanelOutter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelOutter = value;
			}
		}
		internal virtual System.Windows.Forms.Panel PanelToolBar
		{
			get
			{
				return _PanelToolBar;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelToolBar = value;
			}
		}
		internal virtual System.Windows.Forms.Panel PanelUpdateButtons
		{
			get
			{
				return _PanelUpdateButtons;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelUpdateButtons = value;
			}
		}
		internal virtual System.Windows.Forms.Button ButtonEditCancel
		{
			get
			{
				return _ButtonEditCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj1 = ButtonEditCancel_Click;
				if (_ButtonEditCancel!= null)
				{
					_ButtonEditCancel.Click -= obj1;
				}
				_ButtonEditCancel = value;
				if (_ButtonEditCancel!= null)
				{
					_ButtonEditCancel.Click += obj1;
				}
			}
		}
		internal virtual System.Windows.Forms.Button ButtonEditUpdate
		{
			get
			{
				return _ButtonEditUpdate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj1 = ButtonEditUpdate_Click;
				if (_ButtonEditUpdate!= null)
				{
					_ButtonEditUpdate.Click -= obj1;
				}
				_ButtonEditUpdate = value;
				if (_ButtonEditUpdate!= null)
				{
					_ButtonEditUpdate.Click += obj1;
				}
			}
		}
		internal virtual System.Windows.Forms.Panel PanelInsertButtons
		{
			get
			{
				return _PanelInsertButtons;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelInsertButtons = value;
			}
		}
		internal virtual System.Windows.Forms.Button ButtonAddNewUpdate
		{
			get
			{
				return _ButtonAddNewUpdate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj1 = ButtonAddNewUpdate_Click;
				if (_ButtonAddNewUpdate!= null)
				{
					_ButtonAddNewUpdate.Click -= obj1;
				}
				_ButtonAddNewUpdate = value;
				if (_ButtonAddNewUpdate!= null)
				{
					_ButtonAddNewUpdate.Click += obj1;
				}
			}
		}
		internal virtual System.Windows.Forms.Button ButtonAddNewCancel
		{
			get
			{
				return _ButtonAddNewCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj1 = ButtonAddNewCancel_Click;
				if (_ButtonAddNewCancel!= null)
				{
					_ButtonAddNewCancel.Click -= obj1;
				}
				_ButtonAddNewCancel = value;
				if (_ButtonAddNewCancel!= null)
				{
					_ButtonAddNewCancel.Click += obj1;
				}
			}
		}
		/// <summary>
		/// Lays out the grid to fill the outer panel, with a 32 px toolbar panel docked at the
		/// bottom. The toolbar panel holds the hidden insert and update button panels and the
		/// owner's navigation toolbar. The resize hook is attached after ResumeLayout, and the
		/// navigation toolbar is then docked to fill its panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.DesktopGrid = new GridControl.Grid();
			this.PanelOutter = new System.Windows.Forms.Panel();
			this.PanelToolBar = new System.Windows.Forms.Panel();
			this.PanelInsertButtons = new System.Windows.Forms.Panel();
			this.ButtonAddNewCancel = new System.Windows.Forms.Button();
			this.ButtonAddNewUpdate = new System.Windows.Forms.Button();
			this.PanelUpdateButtons = new System.Windows.Forms.Panel();
			this.ButtonEditCancel = new System.Windows.Forms.Button();
			this.ButtonEditUpdate = new System.Windows.Forms.Button();
			this.PanelOutter.SuspendLayout();
			this.PanelToolBar.SuspendLayout();
			this.PanelInsertButtons.SuspendLayout();
			this.PanelUpdateButtons.SuspendLayout();
			this.SuspendLayout();
			//
			//DesktopGrid
			//
			this.DesktopGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DesktopGrid.DontFillControls = false;
			this.DesktopGrid.EditMode = false;
			this.DesktopGrid.GroundColor = System.Drawing.Color.WhiteSmoke;
			this.DesktopGrid.Location = new System.Drawing.Point(0, 0);
			this.DesktopGrid.Name = "DesktopGrid";
			this.DesktopGrid.Row = 0L;
			this.DesktopGrid.RowMarkers = false;
			this.DesktopGrid.Rows = 0L;
			this.DesktopGrid.Size = new System.Drawing.Size(608, 288);
			this.DesktopGrid.TabIndex = 0;
			//
			//PanelOutter
			//
			this.PanelOutter.Controls.Add(this.DesktopGrid);
			this.PanelOutter.Controls.Add(this.PanelToolBar);
			this.PanelOutter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelOutter.Location = new System.Drawing.Point(0, 0);
			this.PanelOutter.Name = "PanelOutter";
			this.PanelOutter.Size = new System.Drawing.Size(608, 320);
			this.PanelOutter.TabIndex = 2;
			//
			//PanelToolBar
			//
			this.PanelToolBar.Controls.Add(this.PanelInsertButtons);
			this.PanelToolBar.Controls.Add(this.PanelUpdateButtons);
			this.PanelToolBar.Controls.Add(this.mOwner.ToolBarNav.Desktop);
			this.PanelToolBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PanelToolBar.Location = new System.Drawing.Point(0, 288);
			this.PanelToolBar.Name = "PanelToolBar";
			this.PanelToolBar.Size = new System.Drawing.Size(608, 32);
			this.PanelToolBar.TabIndex = 2;
			//
			//PanelInsertButtons
			//
			this.PanelInsertButtons.Controls.Add(this.ButtonAddNewCancel);
			this.PanelInsertButtons.Controls.Add(this.ButtonAddNewUpdate);
			this.PanelInsertButtons.Location = new System.Drawing.Point(288, 16);
			this.PanelInsertButtons.Name = "PanelInsertButtons";
			this.PanelInsertButtons.Size = new System.Drawing.Size(216, 40);
			this.PanelInsertButtons.TabIndex = 3;
			this.PanelInsertButtons.Visible = false;
			//
			//ButtonAddNewCancel
			//
			this.ButtonAddNewCancel.Location = new System.Drawing.Point(104, 0);
			this.ButtonAddNewCancel.Name = "ButtonAddNewCancel";
			this.ButtonAddNewCancel.Size = new System.Drawing.Size(100, 24);
			this.ButtonAddNewCancel.TabIndex = 1;
			this.ButtonAddNewCancel.Text = "Cancel";
			//
			//ButtonAddNewUpdate
			//
			this.ButtonAddNewUpdate.Location = new System.Drawing.Point(0, 0);
			this.ButtonAddNewUpdate.Name = "ButtonAddNewUpdate";
			this.ButtonAddNewUpdate.Size = new System.Drawing.Size(100, 24);
			this.ButtonAddNewUpdate.TabIndex = 0;
			this.ButtonAddNewUpdate.Text = "Insert";
			//
			//PanelUpdateButtons
			//
			this.PanelUpdateButtons.Controls.Add(this.ButtonEditCancel);
			this.PanelUpdateButtons.Controls.Add(this.ButtonEditUpdate);
			this.PanelUpdateButtons.Location = new System.Drawing.Point(40, 16);
			this.PanelUpdateButtons.Name = "PanelUpdateButtons";
			this.PanelUpdateButtons.Size = new System.Drawing.Size(224, 40);
			this.PanelUpdateButtons.TabIndex = 2;
			this.PanelUpdateButtons.Visible = false;
			//
			//ButtonEditCancel
			//
			this.ButtonEditCancel.Location = new System.Drawing.Point(104, 0);
			this.ButtonEditCancel.Name = "ButtonEditCancel";
			this.ButtonEditCancel.Size = new System.Drawing.Size(100, 24);
			this.ButtonEditCancel.TabIndex = 1;
			this.ButtonEditCancel.Text = "Cancel";
			//
			//ButtonEditUpdate
			//
			this.ButtonEditUpdate.Location = new System.Drawing.Point(0, 0);
			this.ButtonEditUpdate.Name = "ButtonEditUpdate";
			this.ButtonEditUpdate.Size = new System.Drawing.Size(100, 24);
			this.ButtonEditUpdate.TabIndex = 0;
			this.ButtonEditUpdate.Text = "Update";
			//
			//Grid
			//
			this.Controls.Add(this.PanelOutter);
			this.Name = "Grid";
			this.Size = new System.Drawing.Size(608, 320);
			this.PanelOutter.ResumeLayout(false);
			this.PanelToolBar.ResumeLayout(false);
			this.PanelInsertButtons.ResumeLayout(false);
			this.PanelUpdateButtons.ResumeLayout(false);
			this.ResumeLayout(false);

			this.mOwner.ToolBarNav.Desktop.Resize += new EventHandler(ToolBarNav_Resize);
			this.mOwner.ToolBarNav.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		/// <summary>
		/// Keeps the bottom panel as tall as the navigation toolbar, so the toolbar is neither
		/// clipped nor padded.
		/// </summary>
		private void ToolBarNav_Resize(object sender, EventArgs e)
		{
			this.PanelToolBar.Height = mOwner.ToolBarNav.Height;
		}
		private void GridView_Load(object sender, EventArgs e)
		{
			// The toolbar is only initialized at run time, not while the designer hosts the
			// control.
			if (!this.DesignMode)
			{
				mOwner.InitToolBar();
			}
		}
		/// <summary>
		/// On the desktop this rebuilds every inner column from the owner's columns. None and
		/// TextBox columns get a TextBox wired for double click and key handling. ComboBox columns
		/// get a ComboBox filled with each item converted to a string. Each new control is stored
		/// back on the owner's column, which is how ColumnRefreshed and Dispose find it later. The
		/// grid is then sized to the owner's row count and restyled for the current mode.
		/// </summary>
		public void RefreshGrid()
		{
			if (!Server.IsWeb())
			{
				this.DesktopGrid.Columns.Clear();
				foreach (GridColumn column in mOwner.Columns)
				{
					GridControl.GridColumn gridColumn = new GridControl.GridColumn();
					gridColumn.Caption = column.Caption;
					gridColumn.Name = column.Name;
					gridColumn.Width = column.Width;
					gridColumn.Format = column.Format;

					switch (column.ControlType)
					{
						case GridColumnControlType.None:
							{
								TextBox txt = new TextBox();
								gridColumn.Control = txt;
								txt.DoubleClick += new EventHandler(Desktop_DoubleClick);
								txt.KeyDown += new KeyEventHandler(Desktop_KeyDown);
								txt.KeyUp += new KeyEventHandler(Desktop_KeyUp);
								break;
							}
						case GridColumnControlType.TextBox:
							{
								TextBox txt2 = new TextBox();
								gridColumn.Control = txt2;
								txt2.DoubleClick += new EventHandler(Desktop_DoubleClick);
								txt2.KeyDown += new KeyEventHandler(Desktop_KeyDown);
								txt2.KeyUp += new KeyEventHandler(Desktop_KeyUp);
								break;
							}
						case GridColumnControlType.ComboBox:
							{
								ComboBox txt3 = new ComboBox();
								gridColumn.Control = txt3;
								txt3.Items.Clear();
								foreach (object item in column.Items)
								{
									txt3.Items.Add(Conversions.ToString(item));
								}
								break;
							}
					}

					column.Control = gridColumn.Control;
					this.DesktopGrid.Columns.Add(gridColumn);
				}
				this.DesktopGrid.Init(mOwner.Rows.Count);
				this.RefreshMode();
			}
		}
		/// <summary>
		/// Enter or Tab moves focus forward: the loop records the sender's column name, and on the
		/// next pass it shows that name and focuses that pass's control. If the sender is the last
		/// column, or matches no column, nothing is focused, but the key is still marked handled.
		/// </summary>
		private void Desktop_KeyUp(object sender, KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Enter || key == Keys.Tab)
			{
				string NextControlName = "";
				foreach (GridControl.GridColumn column in this.DesktopGrid.Columns)
				{
					// A name that compares greater than the empty string means the sender's column
					// was found on an earlier pass.
					if (Operators.CompareString(NextControlName, "", false) > 0)
					{
						this.DesktopGrid.ShowColumn(NextControlName);
						column.Control.Focus();
						break;
					}
					if (RuntimeHelpers.GetObjectValue(column.Control) == sender)
					{
						NextControlName = column.Name;
					}
				}
				e.Handled = true;
			}
		}
		/// <summary>
		/// Keys only act in View mode. Up and Down move the owner's selected row by one. Enter,
		/// Tab, Left and Right do nothing. Any other key switches to Edit when the owner allows
		/// updates.
		/// </summary>
		private void Desktop_KeyDown(object sender, KeyEventArgs e)
		{
			if (mOwner.Mode == GridMode.View)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
					case Keys.Tab:
					case Keys.Left:
					case Keys.Right:
						break;
					case Keys.Up:
						mOwner.SelectedRowIndex -= 1;
						break;
					case Keys.Down:
						mOwner.SelectedRowIndex += 1;
						break;
					default:
						if (mOwner.AllowUpdate)
						{
							this.SetModeEdit();
						}
						break;
				}
			}
		}
		/// <summary>
		/// Restyles every column control for the owner's mode: blue with white text in View, white
		/// with red text otherwise. None columns stay read-only in every mode, while TextBox
		/// columns become writable outside View. ComboBoxes are Simple in View and DropDownList
		/// otherwise. The cast to TextBox or ComboBox assumes the controls that RefreshGrid created
		/// for the same column type.
		/// </summary>
		private void RefreshMode()
		{
			if (!Server.IsWeb())
			{
				GridControl.GridColumn column = new GridControl.GridColumn();
				foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
				{
					column = column_loopVariable;
					GridColumnControlType objCtrlType = mOwner.Columns.Item(column.Name).ControlType;
					switch (objCtrlType)
					{
						case GridColumnControlType.None:
							{
								TextBox txt = (TextBox)column.Control;

								if (mOwner.Mode == GridMode.View)
								{
									txt.ReadOnly = true;
									txt.BackColor = System.Drawing.Color.Blue;
									txt.ForeColor = System.Drawing.Color.White;
								}
								else
								{
									txt.ReadOnly = true;
									txt.BackColor = System.Drawing.Color.White;
									txt.ForeColor = System.Drawing.Color.Red;
								}

								break;
							}
						case GridColumnControlType.TextBox:
							{
								TextBox txt = (TextBox)column.Control;

								if (mOwner.Mode == GridMode.View)
								{
									txt.ReadOnly = true;
									txt.BackColor = System.Drawing.Color.Blue;
									txt.ForeColor = System.Drawing.Color.White;
								}
								else
								{
									txt.ReadOnly = false;
									txt.BackColor = System.Drawing.Color.White;
									txt.ForeColor = System.Drawing.Color.Red;
								}
								break;
							}
						case GridColumnControlType.ComboBox:
							{
								ComboBox cbo = new ComboBox();
								cbo = (ComboBox)column.Control;
								if (mOwner.Mode == GridMode.View)
								{
									cbo.DropDownStyle = ComboBoxStyle.Simple;
									cbo.BackColor = System.Drawing.Color.Blue;
									cbo.ForeColor = System.Drawing.Color.White;
								}
								else
								{
									cbo.DropDownStyle = ComboBoxStyle.DropDownList;
									cbo.BackColor = System.Drawing.Color.White;
									cbo.ForeColor = System.Drawing.Color.Red;
								}
								break;
							}
					}
				}

				// Both button panels are hidden first, so at most one is visible afterwards:
				// insert buttons in AddNew, update buttons in Edit, none in View.
				this.PanelUpdateButtons.Visible = false;
				this.PanelInsertButtons.Visible = false;

				switch (mOwner.Mode)
				{
					case GridMode.View:
						{
							break;
						}
					case GridMode.AddNew:
						{
							this.PanelInsertButtons.Visible = true;
							break;
						}
					case GridMode.Edit:
						{
							this.PanelUpdateButtons.Visible = true;
							break;
						}
				}
			}
		}
		private void Grid_EndReadData()
		{
		}
		private void Grid_BeginReadData()
		{
		}
		/// <summary>
		/// RowValue is 1-based while the owner's rows are 0-based; for example RowValue 3 reads
		/// each named column from Rows.Item(2).
		/// </summary>
		private void Grid_ReadData(long RowValue, GridControl.GridColumns ColumnsValue)
		{
			foreach (GridControl.GridColumn Column in ColumnsValue)
			{
				Column.Value = mOwner.Rows.Item((int)(RowValue - 1L))[Column.Name];
			}
		}

		/// <summary>
		/// Forwards a header click to the owner as a column event carrying the column name, unless
		/// the owner has turned such events off. Any exception is shown in the exception dialog
		/// rather than thrown.
		/// </summary>
		private void DesktopGrid_HeaderClicked(GridControl.GridColumn Column)
		{
			try
			{
				if (mOwner.AllowColumnHeadClickEvent == false)
				{
					return;
				}

				GridColEventArgs e = new GridColEventArgs();
				e.ColumnName = Column.Name;
				mOwner.PerformColumnHeadClickEvent(e);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Converts the grid's 1-based row to the owner's 0-based index without going through
		/// SelectedRowIndex. Row 0 gives -1, which is stored but raises no selection event.
		/// </summary>
		private void DesktopGrid_RowChanged(long Row)
		{
			try
			{
				mOwner.SetSelectedRowIndexDirect = (int)(Row - 1L);
				if (mOwner.SelectedRowIndex < 0)
				{
					return;
				}
				mOwner.PerformSelectedRowChangedEvent();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// RefreshMode runs after the mode is set so that it styles for Edit and already shows the
		/// update panel. The panel is then docked to fill the toolbar area.
		/// </summary>
		internal void SetModeEdit()
		{
			mOwner.SetModeDirect = GridMode.Edit;
			RefreshMode();
			this.DesktopGrid.EditMode = true;
			this.PanelUpdateButtons.Dock = DockStyle.Fill;
			this.PanelUpdateButtons.Visible = true;
		}
		/// <summary>
		/// Returns to View and discards edits by copying the selected row's stored values back into
		/// each column control's text. The cancel event is raised before the controls are restyled.
		/// </summary>
		private void ButtonEditCancel_Click(object sender, EventArgs e)
		{
			mOwner.SetModeDirect = GridMode.View;
			this.DesktopGrid.EditMode = false;
			GridControl.GridColumn Column = new GridControl.GridColumn();
			foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
			{
				Column = column_loopVariable;
				Column.Control.Text = mOwner.SelectedRow[Column.Name];
			}
			mOwner.PerformUpdateCanceledEvent();
			RefreshMode();
		}
		/// <summary>
		/// Copies each control's text into the selected row under the column's name, then saves
		/// through the owner. The grid leaves edit mode and redraws only if UpdateData returns
		/// without throwing. RefreshMode does not set a mode itself; the panels follow whatever
		/// mode the owner reports at that point.
		/// </summary>
		private void ButtonAddNewUpdate_Click(object sender, EventArgs e)
		{
			try
			{
				GridControl.GridColumn column = new GridControl.GridColumn();
				foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
				{
					column = column_loopVariable;
					mOwner.SelectedRow[column.Name] = column.Control.Text;
				}
				mOwner.UpdateData();
				this.DesktopGrid.EditMode = false;
				this.DesktopGrid.RefreshAll();
				RefreshMode();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// The owner undoes the pending insert first, so the grid redraws without that row before
		/// the cancel event is raised.
		/// </summary>
		private void ButtonAddNewCancel_Click(object sender, EventArgs e)
		{
			try
			{
				mOwner.AddNewCancelClick();
				this.DesktopGrid.EditMode = false;
				this.DesktopGrid.RefreshAll();
				RefreshMode();
				mOwner.PerformRowInsertCanceledEvent();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Same steps as the insert button, used for the update panel shown in Edit mode.
		/// </summary>
		private void ButtonEditUpdate_Click(object sender, EventArgs e)
		{
			try
			{
				GridControl.GridColumn column = new GridControl.GridColumn();
				foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
				{
					column = column_loopVariable;
					mOwner.SelectedRow[column.Name] = column.Control.Text;
				}
				mOwner.UpdateData();
				this.DesktopGrid.EditMode = false;
				this.DesktopGrid.RefreshAll();
				RefreshMode();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Finds the column whose control raised the double click. The loop does not stop at a
		/// match, so the last matching column wins, and the name stays "???" when none match.
		/// </summary>
		private void Desktop_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				if (mOwner.AllowColumnDoubleClickEvent == false)
				{
					return;
				}
				GridColEventArgs args = new GridColEventArgs();
				GridControl.GridColumn column = new GridControl.GridColumn();
				args.ColumnName = "???";
				foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
				{
					column = column_loopVariable;
					if (RuntimeHelpers.GetObjectValue(column.Control) == sender)
					{
						args.ColumnName = column.Name;
					}
				}
				mOwner.PerformColumnDoubleClickEvent(args);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception exception = ex;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Desktop only. Writes the value into the named column's control when the column and its
		/// control exist, then redraws the current row either way.
		/// </summary>
		internal void ColumnRefreshed(string name, string value)
		{
			if (!Server.IsWeb())
			{
				if (mOwner.Columns.Item(name) != null && mOwner.Columns.Item(name).Control != null)
				{
					mOwner.Columns.Item(name).Control.Text = value;
				}
				this.DesktopGrid.RefreshRow();
			}
		}
		/// <summary>
		/// Resizes the grid to the owner's current row count.
		/// </summary>
		internal void RowCountChanged()
		{
			this.DesktopGrid.Rows = mOwner.Rows.Count;
		}
		/// <summary>
		/// Shows the newly added row by making the last row current; with 5 rows, Rows and Row both
		/// become 5, since the grid's rows are 1-based. The insert panel is then docked to fill the
		/// toolbar area and shown.
		/// </summary>
		internal void AfterAddNewClick()
		{
			RefreshMode();
			this.DesktopGrid.Rows = mOwner.Rows.Count;
			this.DesktopGrid.Row = mOwner.Rows.Count;
			this.DesktopGrid.EditMode = true;
			this.PanelInsertButtons.Dock = DockStyle.Fill;
			this.PanelInsertButtons.Visible = true;
		}

		/// <summary>
		/// Sizes the grid to one less than the owner's current count and pulls the current row back
		/// into that range; with 4 rows and Row 4, Row becomes 3 and Rows 3. When the owner reports
		/// exactly one row, every column control's text is cleared.
		/// </summary>
		internal void AfterDeleteClick()
		{
			if (this.DesktopGrid.Row > mOwner.Rows.Count - 1)
			{
				this.DesktopGrid.Row = mOwner.Rows.Count - 1;
			}
			this.DesktopGrid.Rows = mOwner.Rows.Count - 1;
			if (mOwner.Rows.Count == 1)
			{
				GridControl.GridColumn column = new GridControl.GridColumn();
				foreach (GridControl.GridColumn column_loopVariable in this.DesktopGrid.Columns)
				{
					column = column_loopVariable;
					column.Control.Text = "";
				}
			}
		}
		/// <summary>
		/// Write-only; passes the value straight to the grid's current row, which is 1-based in the
		/// handlers above.
		/// </summary>
		internal int SetRow
		{
			set
			{
				this.DesktopGrid.Row = value;
			}
		}
	}
}
