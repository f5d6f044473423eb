/*
 * Edits a list of profile sub-details in a WinForms grid with four columns (title, profile feature
 * class, reference detail, label definition), while the WPF coordinate and width/height controls
 * bind to the selected sub-detail through container.DataContext. On load the grid is rebuilt from
 * UiContextData.ProfileSubDetails and the first row with a sub-detail is selected. Editing a cell
 * on a fresh row creates a sub-detail through DefinitionDao and registers it with UiContextData;
 * deleting a row by context menu or keyboard removes it again. Selecting a row rebinds the
 * container, and a point feature class disables the end-coordinate controls. Validate reports the
 * first problem it meets through UiContextData.ValidateMessage and ValidateTarget.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Windows;
using AdskDataGridView = System.Windows.Forms.DataGridView;
using AdskTextBox = System.Windows.Controls.TextBox;
using AdskCheckBox = System.Windows.Controls.CheckBox;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
	public partial class LabelsPage : Page, IDesignerPage
	{
		/// <summary>
		/// Column names serve as keys into row.Cells; the title cell's Tag holds the row's
		/// DefinitionSubDetail. Code that uses Cells[0] depends on the title column being added
		/// first in InitalGridView.
		/// </summary>
		internal const string GRID_COLUMN_SUBDETAILTITLE = "SubDetailTitle";
		internal const string GRID_COLUMN_PROFILEFEATURE = "ProfileFC";
		internal const string GRID_COLUMN_REFFEATURE = "ReferenceFeature";
		internal const string GRID_COLUMN_LABELDEF = "LabelDefinition";
		/// <summary>
		/// Attached to each row that carries a sub-detail; its one item deletes the selected row
		/// after confirmation.
		/// </summary>
		private ContextMenuStrip contextMenuDesigner;
		private ToolStripMenuItem deleteProfileDefinitionToolStripMenuItem;

		/// <summary>
		/// InitialContextMenu runs here, before PageLoaded, because AddSubDetailsIntoDataGrid hands
		/// contextMenuDesigner to every row it fills. CellValueChanged is hooked in PageLoaded
		/// instead, after the rows are filled.
		/// </summary>
		public LabelsPage()
		{
			this.InitializeComponent();
			InitialContextMenu();
			base.Loaded += new RoutedEventHandler(PageLoaded);
			base.Unloaded += new RoutedEventHandler(PageUnloaded);
			labelFeatureList.SelectionChanged += new EventHandler(gridViewSelectionChanged);
			labelFeatureList.CellMouseDown += new DataGridViewCellMouseEventHandler(gridViewCellMouseDown);
			labelFeatureList.UserDeletedRow += new DataGridViewRowEventHandler(gridViewUserDeletedRow);
			SizeChanged += new SizeChangedEventHandler(LabelsPage_SizeChanged);
		}

		/// <summary>
		/// Throws InvalidCastException if the page's DataContext is not a UiContextData.
		/// </summary>
		public UiContextData UiContextData
		{
			get
			{
				return (UiContextData)DataContext;
			}
		}

		/// <summary>
		/// Clears only the eight coordinate fields of the sub-detail bound to the container; title,
		/// feature class, reference and label stay, and other sub-details are untouched.
		/// </summary>
		public void Reset()
		{
			if (container.DataContext != null)
			{
				DefinitionSubDetail detailToReset = container.DataContext as DefinitionSubDetail;
				detailToReset.StartEasting = null;
				detailToReset.StartNorthing = null;
				detailToReset.EndEasting = null;
				detailToReset.EndNorthing = null;

				detailToReset.AddStartEasting = null;
				detailToReset.AddStartNorthing = null;
				detailToReset.AddEndEasting = null;
				detailToReset.AddEndNorthing = null;
				Modified = true;
			}
		}

		/// <summary>
		/// The four empty-field checks break out at the first failing sub-detail. The feature-class
		/// checks do not break, so the loop continues and a later failing sub-detail can replace
		/// the message; result stays false once cleared.
		/// </summary>
		public bool Validate()
		{
			bool result = true;
			foreach (DefinitionSubDetail subDetail in UiContextData.ProfileSubDetails)
			{
				if (string.IsNullOrEmpty(subDetail.Title))
				{
					result = false;
					UiContextData.ValidateMessage = Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyTitle;
					break;
				}

				if (string.IsNullOrEmpty(subDetail.ProfileFeatureClassName))
				{
					result = false;
					UiContextData.ValidateMessage = string.Format(
						Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyProfileFeatureClassName, subDetail.Title);
					break;
				}

				if (string.IsNullOrEmpty(subDetail.DefinitionDetailID))
				{
					result = false;
					UiContextData.ValidateMessage = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyReferenceFeature, subDetail.Title);
					break;
				}

				if (subDetail.LableDefinitionID == null)
				{
					result = false;
					UiContextData.ValidateMessage = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyLabelDefinition, subDetail.Title);
					break;
				}


				// Looks the class up by name; a null result is reported with the same message as
				// an empty class name.
				FeatureClass profileFC = UiContextData.Document.Connection.FeatureClasses[subDetail.ProfileFeatureClassName];
				if (profileFC == null) {
					result = false;
					UiContextData.ValidateMessage = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyProfileFeatureClassName, subDetail.Title);
				} else if (profileFC.Type == FeatureClassType.LineString || profileFC.Type == FeatureClassType.Point) {
					if (subDetail.StartEasting == null && subDetail.StartNorthing == null) {
						result = false;
						UiContextData.ValidateMessage = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyStartEastNorth);
					}
				} else if (profileFC.Type == FeatureClassType.Polygon) {
					if (subDetail.EndEasting == null && subDetail.EndNorthing == null) {
						result = false;
						UiContextData.ValidateMessage = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageEmptyEndEastNorth);
					}
				}
			}
			// ValidateTarget follows the message rather than result, so any non-empty message
			// present at this point names this page.
			if (!string.IsNullOrEmpty(UiContextData.ValidateMessage))
			{
				UiContextData.ValidateTarget = Identity;
			}
			return result;
		}

		public string Identity
		{
			get
			{
				// The runtime type name, "LabelsPage" for this class.
				return GetType().Name;
			}
		}

		public bool Modified { get; private set; }

		private void OnTargetUpdated(object sender, DataTransferEventArgs args)
		{
			Modified = true;
		}

		private void PageLoaded(object sender, RoutedEventArgs e)
		{
			// Rows and columns are both cleared, so a repeated load rebuilds the grid instead of
			// adding duplicate columns.
			ChangeUIControlsState(false);
			labelFeatureList.Rows.Clear();
			labelFeatureList.Columns.Clear();
			InitalGridView(labelFeatureList, UiContextData.Document.Connection);
			AddSubDetailsIntoDataGrid(UiContextData.ProfileSubDetails, labelFeatureList, UiContextData.Document.Connection);
			SelectFirstRow(labelFeatureList);
			// Hooked only after the rows are filled, so values written by
			// AddSubDetailsIntoDataGrid don't reach gridViewCellValueChanged. PageUnloaded removes
			// it, so each load leaves a single handler.
			labelFeatureList.CellValueChanged += new DataGridViewCellEventHandler(gridViewCellValueChanged);
			Modified = false;
		}

		private void PageUnloaded(object sender, RoutedEventArgs e)
		{
			labelFeatureList.CellValueChanged -= new DataGridViewCellEventHandler(gridViewCellValueChanged);
		}

		/// <summary>
		/// Controls are disabled first and re-enabled only when the title cell's Tag holds a
		/// sub-detail. The grid's empty new row has no Tag, so the container gets null and the
		/// controls stay off.
		/// </summary>
		private void gridViewSelectionChanged(object sender, System.EventArgs e)
		{
			this.ChangeUIControlsState(false);
			if (labelFeatureList.SelectedRows.Count == 0)
			{
				return;
			}
			System.Windows.Forms.DataGridViewRow row = labelFeatureList.SelectedRows[0];
			DefinitionSubDetail subDetail = row.Cells[0].Tag as DefinitionSubDetail;
			this.container.DataContext = subDetail;
			if (subDetail != null)
			{
				this.ChangeUIControlsState(true);
				CheckPointProfileFC(subDetail);
			}
		}

		private void gridViewCellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Relies on a selected row; the grid is single-select with full-row selection.
			System.Windows.Forms.DataGridViewRow row = labelFeatureList.SelectedRows[0];
			DefinitionSubDetail subDetail = row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag as DefinitionSubDetail;

			// A null Tag marks a row typed into the grid's new row. The first edited cell creates
			// a sub-detail with the DAO's next ID, binds it, attaches the menu and adds it to
			// UiContextData; later edits on that row find it in the Tag.
			if (subDetail == null)
			{
				ChangeUIControlsState(true);
				row.ContextMenuStrip = contextMenuDesigner;

				// Create new and set for related row
				DefinitionDao<DefinitionSubDetail> dao = new DefinitionDao<DefinitionSubDetail>(UiContextData.Document.Connection);
				subDetail = dao.CreateOne();
				subDetail.ID = dao.NextID().ToString();
				container.DataContext = subDetail;

				row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag = subDetail;

				// Add it into list
				UiContextData.AddProfileSubDetail(subDetail);
			}

			// A cleared cell (null Value) leaves the sub-detail's property as it was.
			if (row.Cells[e.ColumnIndex].Value != null)
			{
				// Indexes follow the add order in InitalGridView: 0 title, 1 profile class, 2
				// reference detail, 3 label definition. Reordering the columns there means
				// changing these cases.
				switch (e.ColumnIndex)
				{
					case 0:
						subDetail.Title = row.Cells[e.ColumnIndex].Value.ToString();
						break;

					case 1:
						subDetail.ProfileFeatureClassName = row.Cells[e.ColumnIndex].Value.ToString();
						// A new profile class can switch the end-coordinate controls between point
						// and non-point behaviour.
						this.CheckPointProfileFC(subDetail);
						break;

					case 2:
						subDetail.DefinitionDetailID = row.Cells[e.ColumnIndex].Value.ToString();
						break;

					case 3:
						// The unboxing cast requires the cell value to be a boxed long; any other
						// type throws InvalidCastException.
						subDetail.LableDefinitionID = (long)row.Cells[e.ColumnIndex].Value;
						break;

					default:
						break;
				}
			}

		}

		private void deleteProfileDefinitionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Rows without a sub-detail in their title Tag are ignored.
			DefinitionSubDetail subDetail = this.labelFeatureList.SelectedRows[0].Cells[0].Tag as DefinitionSubDetail;
			if (subDetail != null)
			{
				string taskDialogTitle = string.Format("{0} - {1}", Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridViewDeleteCaption);
				Autodesk.Windows.TaskDialog dlg = new Autodesk.Windows.TaskDialog()
				{
					AllowDialogCancellation = false,
					WindowTitle = taskDialogTitle,
					MainInstruction = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridViewDeleteConfirmMsg,
					CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
					MainIcon = Autodesk.Windows.TaskDialogIcon.Warning
				};

				// The sub-detail is removed from UiContextData before its row, while
				// SelectedRows[0] still refers to it.
				if (dlg.Show() == (int)DialogResult.Yes)
				{
					UiContextData.RemoveProfileSubDetail(subDetail);
					labelFeatureList.Rows.Remove(labelFeatureList.SelectedRows[0]);
				}
			}
		}

		private void gridViewCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A right click selects the row under the cursor, so the menu's delete acts on that
			// row; RowIndex -1 is the header row.
			if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && !labelFeatureList.Rows[e.RowIndex].Selected)
			{
				labelFeatureList.Rows[e.RowIndex].Selected = true;
			}
		}

		/// <summary>
		/// Keyboard deletion path: the grid has already removed the row, so only the model list is
		/// updated. Rows without a sub-detail are skipped.
		/// </summary>
		private void gridViewUserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			DefinitionSubDetail subDetail = e.Row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag as DefinitionSubDetail;
			if (subDetail != null)
			{
				UiContextData.RemoveProfileSubDetail(subDetail);
			}
		}

		private void LabelsPage_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			AdminUtility.SetColumnWidthDataGrid(labelFeatureList);
		}

		/// <summary>
		/// The cell values written by AddSubDetailsIntoDataGrid and read by
		/// gridViewCellValueChanged must match the ValueMembers set here: the class name for the
		/// profile column, and ID for the reference and label columns.
		/// </summary>
		internal void InitalGridView(AdskDataGridView grid, TBConnection connection)
		{
			grid.ReadOnly = false;
			grid.MultiSelect = false;
			grid.RowHeadersVisible = false;
			grid.AllowUserToAddRows = true;
			grid.AllowUserToDeleteRows = true;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.AllowUserToResizeRows = false;

			DataGridViewTextBoxColumn columnTitle = new DataGridViewTextBoxColumn();
			columnTitle.HeaderText = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridHeaderSubDetailTitle;
			columnTitle.Name = GRID_COLUMN_SUBDETAILTITLE;
			// Titles typed into the grid are capped at 255 characters.
			columnTitle.MaxInputLength = 255;
			grid.Columns.Add(columnTitle);

			DataGridViewComboBoxColumn columnProfileFC = new DataGridViewComboBoxColumn();
			columnProfileFC.HeaderText = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridHeaderProfileFeatureClass;
			columnProfileFC.Name = GRID_COLUMN_PROFILEFEATURE;
			columnProfileFC.DataSource = AdminUtility.GetProfileFCListForSubDetail(connection);
			columnProfileFC.ValueMember = "Name";
			grid.Columns.Add(columnProfileFC);

			DataGridViewComboBoxColumn columnReferenceFC = new DataGridViewComboBoxColumn();
			columnReferenceFC.HeaderText = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridHeaderReferenceFeature;
			columnReferenceFC.Name = GRID_COLUMN_REFFEATURE;
			columnReferenceFC.DataSource = UiContextData.ProfileDetails;
			columnReferenceFC.DisplayMember = "Title";
			columnReferenceFC.ValueMember = "ID";
			grid.Columns.Add(columnReferenceFC);

			DataGridViewComboBoxColumn columnLabelDef = new DataGridViewComboBoxColumn();
			columnLabelDef.HeaderText = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridHeaderLabelDefinition;
			columnLabelDef.Name = GRID_COLUMN_LABELDEF;
			columnLabelDef.DataSource = UiContextData.LabelDefinitions;
			columnLabelDef.DisplayMember = "Name";
			columnLabelDef.ValueMember = "ID";
			grid.Columns.Add(columnLabelDef);

			grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			grid.AutoResizeRows();
		}

		/// <summary>
		/// Switches all eight coordinate and size controls together. CheckPointProfileFC may then
		/// disable the end controls again, so it has to run after this.
		/// </summary>
		private void ChangeUIControlsState(bool enabled)
		{
			StartEasting.IsEnabled = enabled;
			StartNorthing.IsEnabled = enabled;
			EndEasting.IsEnabled = enabled;
			EndNorthing.IsEnabled = enabled;
			AddProfileWidth1.IsEnabled = enabled;
			AddProfileWidth2.IsEnabled = enabled;
			AddProfileHeight1.IsEnabled = enabled;
			AddProfileHeight2.IsEnabled = enabled;
		}

		/// <summary>
		/// Stops at the first row holding a sub-detail. With no such row nothing is selected and
		/// the controls stay disabled from PageLoaded.
		/// </summary>
		private void SelectFirstRow(AdskDataGridView gridView)
		{
			foreach (System.Windows.Forms.DataGridViewRow row in gridView.Rows)
			{
				if(row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag != null && row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag is DefinitionSubDetail) {
					DefinitionSubDetail subDetail = row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag as DefinitionSubDetail;
					row.Selected = true;
					ChangeUIControlsState(true);
					this.container.DataContext = subDetail;
					CheckPointProfileFC(subDetail);
					break;
				}
			} 
		}

		/// <summary>
		/// Each sub-detail gets a row, but a cell is filled only when its target resolves: the
		/// class in the connection, the detail in UiContextData, the label definition in the
		/// connection. For example, a sub-detail naming a missing feature class shows an empty
		/// profile cell but keeps its name until that cell is edited.
		/// </summary>
		private void AddSubDetailsIntoDataGrid(ICollection<DefinitionSubDetail> subDetails, AdskDataGridView gridView, Autodesk.Map.IM.Data.TBConnection connection)
		{
			foreach (DefinitionSubDetail subDetail in subDetails)
			{
				int rowIndex = gridView.Rows.Add();
				var row = gridView.Rows[rowIndex];
				row.ContextMenuStrip = contextMenuDesigner;

				row.Cells[GRID_COLUMN_SUBDETAILTITLE].Tag = subDetail;
				row.Cells[GRID_COLUMN_SUBDETAILTITLE].Value = subDetail.Title;

				if (!string.IsNullOrEmpty(subDetail.ProfileFeatureClassName) && connection.FeatureClasses.Contains(subDetail.ProfileFeatureClassName))
				{
					var featureClass = connection.FeatureClasses.Get(subDetail.ProfileFeatureClassName);
					row.Cells[GRID_COLUMN_PROFILEFEATURE].Value = featureClass.Name;
				}

				if (!string.IsNullOrEmpty(subDetail.DefinitionDetailID))
				{
					DefinitionDetail dummyForChinese = UiContextData.GetDetailFromID(subDetail.DefinitionDetailID);
					if (dummyForChinese != null)
					{
						// Writes the detail's ID, matching the reference column's ValueMember.
						row.Cells[GRID_COLUMN_REFFEATURE].Value = dummyForChinese.ID;
					}
					
				}

				if (subDetail.LableDefinitionID != null)
				{
					var labelDef = connection.LabelDefs[(long)subDetail.LableDefinitionID];
					if (labelDef != null)
					{
						row.Cells[GRID_COLUMN_LABELDEF].Value = labelDef.ID;
					}
				}
			}
			// Sets column widths after all rows are present.
			AdminUtility.SetColumnWidthDataGrid(gridView);
		}

		/// <summary>
		/// Builds the one-item delete menu in code; contextMenuDesigner is shared by all rows.
		/// </summary>
		private void InitialContextMenu()
		{
			// Setup context menu only for DataGridView - labelFeatureList
			this.contextMenuDesigner = new ContextMenuStrip();
			this.deleteProfileDefinitionToolStripMenuItem = new ToolStripMenuItem();

			// contextMenuDesigner
			this.contextMenuDesigner.Items.AddRange(new ToolStripItem[] {
				this.deleteProfileDefinitionToolStripMenuItem});
			this.contextMenuDesigner.Name = "contextMenuDesigner";
			this.contextMenuDesigner.Size = new System.Drawing.Size(100, 35);
			// deleteProfileDefinitionToolStripMenuItem
			this.deleteProfileDefinitionToolStripMenuItem.Name = "deleteProfileDefinitionToolStripMenuItem";
			this.deleteProfileDefinitionToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
			this.deleteProfileDefinitionToolStripMenuItem.Text = Autodesk.Map.IM.Profile.Properties.Resources.AdminDataGridViewDeleteContextMenu;
			this.deleteProfileDefinitionToolStripMenuItem.Click += new EventHandler(deleteProfileDefinitionToolStripMenuItem_Click);
		}

		/// <summary>
		/// When the class name is empty or not found, the end controls keep whatever state they
		/// already had.
		/// </summary>
		private void CheckPointProfileFC(DefinitionSubDetail subDetail)
		{
			if (!string.IsNullOrEmpty(subDetail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(subDetail.ProfileFeatureClassName))
			{
				var featureClass = UiContextData.Document.Connection.FeatureClasses.Get(subDetail.ProfileFeatureClassName);
				UpdateLastCoordControls(featureClass.Type == FeatureClassType.Point);
			}
		}

		/// <summary>
		/// A point profile has no end coordinates, so the end controls and the second width and
		/// height are disabled and the end texts are emptied; other classes re-enable all four.
		/// </summary>
		private void UpdateLastCoordControls(bool isPointFC)
		{
			EndEasting.IsEnabled = !isPointFC;
			EndNorthing.IsEnabled = !isPointFC;
			AddProfileHeight2.IsEnabled = !isPointFC;
			AddProfileWidth2.IsEnabled = !isPointFC;
			if (isPointFC)
			{
				EndEasting.Text = string.Empty;
				EndNorthing.Text = string.Empty;
			}
		}
	}
}
