/*
 * Fills the form's shared dataGridView for whichever kind of object is selected in the tree:
 * location definitions with their schematic plans, one schematic plan's settings, a label
 * definition, a domain's entries, the feature classes of a topic tree, or the attributes of one
 * feature class. It also drives the status-bar clock and two long jobs, emptying a feature class
 * and recreating spatial indices, each run through a StatusForm between StateWorking and
 * StateReady. Each UpdateDataGrid method sets the grid's mode, adds its own columns and writes a
 * line into the sbpInfo status-bar item. Each also keeps the source object in the grid's or a
 * row's Tag. None of these methods removes existing columns or rows, so the grid is expected to be
 * empty when one is called. SetColumnWidthDataGrid can then stretch the columns to fill the
 * visible width.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools.Localization;


namespace Autodesk.Map.IM.Administrator
{
	public partial class MainForm : TBTreeForm
	{
		/// <summary>
		/// Finds the sbpTime item by its index in the status bar's items and overwrites its text
		/// with the current time in long format on every tick.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs eArgs)
		{
			((ToolStrip) _statusBar).Items[((ToolStrip) _statusBar).Items.IndexOf(sbpTime)].Text =
				DateTime.Now.ToLongTimeString();
		}

		/// <summary>
		/// Acts only when the selected tree node's Tag is a FeatureClass and the user answers Yes;
		/// any other tag ends the handler without a message.
		/// </summary>
		private void miEmptyFeatureClass_Click(object sender, EventArgs e)
		{
			FeatureClass clearFC = TbtTreeView.SelectedNode.Tag as FeatureClass;
			if (clearFC != null &&
				MessageBox.Show(string.Format(Administrator.Properties.Resources.MainFormDeleteFeatureClass,
											  clearFC.Caption),
								Config.ProductInfo.CurrentProductName,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					// StateWorking here and StateReady in the finally block stay paired even when
					// the dialog or the job throws.
					StateWorking();

					// The continuous status form runs EmptyFeatureClassBackground with the
					// arguments given to SetParameters, so the class set below arrives as
					// parameters[0].
					var formStatus = StatusForm<object>.CreateContinuousForm(EmptyFeatureClassBackground);
					formStatus.Status = string.Format(Administrator.Properties.Resources.MainFormClearingFeatureClass,
													  clearFC.Caption);
					formStatus.SetParameters(clearFC);
					formStatus.ShowDialog();
				}
				catch (System.Exception exception)
				{
					// Exceptions that the shared handler does not take care of are shown in the
					// exception dialog instead of leaving the click handler.
					if (!Autodesk.Map.IM.Forms.Extensions.HandleException(exception, Application,
					                                                      miEmptyFeatureClass.Text))
					{
						Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, exception, false, true);
					}
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Background process that does the actual EmptyFeatureClass.
		/// </summary>
		private void EmptyFeatureClassBackground(IStatusDisplay form, params object[] parameters)
		{
			// The cast depends on miEmptyFeatureClass_Click passing exactly one FeatureClass
			// through SetParameters.
			FeatureClass clearFC = (FeatureClass) parameters[0];
			try
			{
				// Children whose table does not exist are skipped and the parent is added last; a
				// parent with child A (table present) and child B (no table) empties [A, parent].
				IList<FeatureClass> lClear = new List<FeatureClass>();
				foreach (FeatureClass child in clearFC.ChildFeatureClasses)
				{
					if (!child.TableDoesNotExist)
						lClear.Add(child);
				}
				lClear.Add(clearFC);

				Connection.EmptyFeatureClasses(lClear, null);

			}
			catch (System.Exception exception)
			{
				// Exceptions the shared handler does not take care of are rethrown unchanged.
				if (!Autodesk.Map.IM.Forms.Extensions.HandleException(exception, Application, miEmptyFeatureClass.Text))
					throw;
			}
		}

		private void miCreateOrReplaceAllSpatialIndices_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Administrator.Properties.Resources.MainFormRecreateSpatialIndices,
			                    Config.ProductInfo.CurrentProductName,
			                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				StateWorking();
				try
				{
					// Cancel is disabled and the thread is not aborted on cancel, so once started
					// the job cannot be stopped from the dialog; the progress maximum is the
					// number of feature classes in the connection.
					StatusForm<object> frmProgress = new StatusForm<object>(CreateOrReplaceAllSpatialIndicesBackground);
					frmProgress.CancelButtonEnabled = false;
					frmProgress.AbortThreadOnCancel = false;
					frmProgress.Maximum = Connection.FeatureClasses.Count;
					frmProgress.ShowDialog();
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Fills the data grid with the location definitions and schematic plans.
		/// </summary>
		private void UpdateDataGridSchematics()
		{
			// This datagridview is in readonly mode.
			dataGridView.ReadOnly = true;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

			// Seven columns in a fixed order; each row added below supplies exactly seven values
			// in this same order.
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicName);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicType);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicPointFeatureClass);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicLineStringFeatureClass);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicPolygonFeatureClass);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicCollectionFeatureClass);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicTopology);

			// The location definitions are copied into an array so they can be sorted by name
			// without reordering the connection's own list.
			LocationDef[] locationDefsArray = new LocationDef[Connection.LocationDefs.Count];
			LocationDefList locationDefList = Connection.LocationDefs;
			locationDefList.CopyTo(locationDefsArray, 0);
			Array.Sort(locationDefsArray, new LocationDef.DefaultNameComparer());
			foreach (LocationDef locationDef in locationDefsArray)
			{
				bool bIsSchematic = false;
				// A location definition counts as schematic when any schema plan refers to its ID;
				// the search stops at the first match.
				foreach (Autodesk.Map.IM.Data.Doc.Schematics.SchemaPlan schemaPlan in Connection.SchemaPlans)
				{
					if (schemaPlan.LocationDefID.Equals(locationDef.ID))
					{
						bIsSchematic = true;
						break;
					}
				}

				if (bIsSchematic)
				{
					// A new SchemaPlanList is built for each schematic definition and indexed by
					// the definition's name. A plan whose name differs from its location
					// definition's name therefore produces no row.
					var schemaPlanList = new SchemaPlanList<SchemaPlan>(Connection);
					if (schemaPlanList.Count > 0)
					{
						var schemaPlan = schemaPlanList[locationDef.Name];
						if (schemaPlan != null)
						{
							// Schematic rows fill the type and topology columns and leave the
							// polygon and collection columns empty; ?. leaves a cell empty when
							// the plan has no point, line or topology class.
							dataGridView.Rows.Add(new object[] {
								schemaPlan.Name,
								schemaPlan.SchemaType.GetEnumDescription(),
								schemaPlan.PointFeatures?.Name,
								schemaPlan.LineFeatures?.Name,
								null,
								null,
								schemaPlan.Topology?.Name
							});
						}
					}
				}
				else
				{
					// Non-schematic rows look up the four feature classes by ID and show their
					// captions, leaving the type and topology columns empty; ?. leaves a cell
					// empty where a lookup gives null.
					FeatureClass fcFeaturePoint = Connection.FeatureClasses[locationDef.PointFeatureClassID];
					FeatureClass fcFeatureLine = Connection.FeatureClasses[locationDef.LineFeatureClassID];
					FeatureClass fcFeaturePolygon = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
					FeatureClass fcFeatureCollection = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

					dataGridView.Rows.Add(new object[] {
						locationDef.Name,
						null,
						fcFeaturePoint?.Caption,
						fcFeatureLine?.Caption,
						fcFeaturePolygon?.Caption,
						fcFeatureCollection?.Caption,
						null
					});
				}
			}
		}

		private void UpdateDataGridSchema(SchemaPlan schemaPlan)
		{
			// The grid's Tag comes from the selected tree node, not from the schemaPlan argument.
			dataGridView.Tag = TbtTreeView.SelectedNode.Tag;
			// This datagridview is in readonly mode.
			dataGridView.ReadOnly = true;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicSetting);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicValue);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.SchematicDescription);
			// With a null plan only the three column headers appear and the status bar is left
			// unchanged.
			if (schemaPlan != null)
			{
				((ToolStrip) _statusBar).Items[((ToolStrip) _statusBar).Items.IndexOf(sbpInfo)].Text =
					Administrator.Properties.Resources.SchematicStatusBarTitle + schemaPlan.Name;

				// The settings list is wrapped in its default collection view so it can be sorted
				// by Caption ascending; if the view cannot sort, rows keep the list's own order.
				ICollectionView settingView = CollectionViewSource.GetDefaultView(new SchemaSettingList<SchemaSetting>(schemaPlan));
				if (settingView.CanSort)
				{
					settingView.SortDescriptions.Clear();
					var sortDescr = new SortDescription("Caption", ListSortDirection.Ascending);
					settingView.SortDescriptions.Add(sortDescr);
					settingView.Refresh();
				}

				// Enumerating the view, not the list, yields the settings in the sorted order.
				foreach (SchemaSetting schemaSetting in settingView)
				{
					dataGridView.Rows.Add(new object[] {
						schemaSetting.Caption,
						schemaSetting.Value,
						schemaSetting.Description
					});
				}
			}
		}

		/// <summary>
		/// Shows a single read-only row holding the label definition's ID and select statement, and
		/// names it in the status bar.
		/// </summary>
		private void UpdateDataGridLabelDef(LabelDef labelDef)
		{
			dataGridView.Tag = TbtTreeView.SelectedNode.Tag;
			dataGridView.ReadOnly = true;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

			dataGridView.Columns.Add("", Administrator.Properties.Resources.MainFormID);
			dataGridView.Columns.Add("", Administrator.Properties.Resources.MainFormSelectStatement);
			if (labelDef != null)
			{
				// One multi-line tooltip with name, definition ID, label ID and active flag is
				// built once and put on both cells of the row.
				string strTip = Administrator.Properties.Resources.MainFormLabelName + labelDef.Name + "\n" +
					Administrator.Properties.Resources.MainFormLabelLabelDefID + labelDef.ID + "\n" +
					Administrator.Properties.Resources.MainFormLabelLabelID + labelDef.LabelID + "\n" +
					Administrator.Properties.Resources.MainFormLabelActive + labelDef.Active;

				((ToolStrip) _statusBar).Items[((ToolStrip) _statusBar).Items.IndexOf(sbpInfo)].Text =
					Administrator.Properties.Resources.MainFormLabelDefinition + labelDef.Name;

				int iRow = dataGridView.Rows.Add(new object[] {
					labelDef.ID.ToString(), labelDef.SelectStatement
				});
				// The row's Tag keeps the LabelDef itself, so the object can be read back from the
				// selected row.
				dataGridView.Rows[iRow].Tag = labelDef;

				dataGridView.Rows[iRow].Cells[0].ToolTipText = strTip;
				dataGridView.Rows[iRow].Cells[1].ToolTipText = strTip;
			}
		}

		/// <summary>
		/// Creates the schema of the dataview and fills it with the contents of the provided <paramref name="domainTable"/>.
		/// </summary>
		/// <param name="domainTable">The domain whose entries are shown in the table.</param>
		private void UpdateDataGridDomain(Domain domainTable)
		{
			// Unlike the other grids this one is editable: users may add rows but not delete them,
			// and cells are selected one at a time.
			dataGridView.Tag = domainTable;
			dataGridView.ContextMenuStrip = cmsLVDomain;
			dataGridView.ReadOnly = false;
			dataGridView.AllowUserToAddRows = true;
			dataGridView.RowHeadersVisible = true;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;

			// Existing keys are made read-only cell by cell in the loop below, so stored IDs
			// cannot be edited while the key cell of a newly added row stays editable.
			dataGridView.Columns.Add(GRID_COL_DOMAIN_KEY, Administrator.Properties.Resources.MainFormKey);

			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.HeaderText = Administrator.Properties.Resources.MainFormValue;
			column.Name = GRID_COL_DOMAIN_VALUE;
			// The text box columns cap input at 255 characters for the value and 20 for the short
			// value.
			column.MaxInputLength = 255;
			dataGridView.Columns.Add(column);

			column = new DataGridViewTextBoxColumn();
			column.HeaderText = Administrator.Properties.Resources.MainFormShortValue;
			column.Name = GRID_COL_DOMAIN_SHORTVAL;
			column.MaxInputLength = 20;
			dataGridView.Columns.Add(column);


			var cboColumn = new DataGridViewCheckBoxColumn();
			cboColumn.HeaderText = Administrator.Properties.Resources.MainFormActive;
			cboColumn.Name = GRID_COL_DOMAIN_ACTIVE;
			dataGridView.Columns.Add(cboColumn);

			if (domainTable != null)
			{
				_statusBar.Items[_statusBar.Items.IndexOf(sbpInfo)].Text = Administrator.Properties.Resources.MainFormDomain +
																		   domainTable.Caption + @" (" + domainTable.Name + @")";

				// Each entry gets one row whose Tag holds the DomainEntry, with ID, value, short
				// value and active flag written into the named columns.
				foreach (DomainEntry domainText in domainTable.Entries)
				{
					int iRow = dataGridView.Rows.Add();
					DataGridViewRow row = dataGridView.Rows[iRow];
					row.Tag = domainText;
					row.Cells[GRID_COL_DOMAIN_KEY].Value = domainText.ID;
					row.Cells[GRID_COL_DOMAIN_VALUE].Value = domainText.Value;
					row.Cells[GRID_COL_DOMAIN_SHORTVAL].Value = domainText.ShortValue;
					row.Cells[GRID_COL_DOMAIN_ACTIVE].Value = domainText.Active;
					row.Cells[GRID_COL_DOMAIN_KEY].ReadOnly = true;
				}
			}
		}

		/// <summary>
		/// Returns the relations of an attribute as text.
		/// </summary>
		/// <param name="parentTables">Parent table names with their column names.</param>
		/// <returns>Relations separated by " | ".</returns>
		private static string AttributeRelations(IDictionaryEnumerator parentTables)
		{
			// Appends "key.value | " for every entry and trims trailing spaces and pipes at the
			// end. For example, {PARENT_A: ID, PARENT_B: FID} gives "PARENT_A.ID | PARENT_B.FID".
			// A null key or value drops that part, and the order follows the Hashtable's
			// enumeration rather than insertion order.
			string relationString = "";

			// Reset makes the walk start at the first entry even if the enumerator was already
			// advanced.
			parentTables.Reset();
			while (parentTables.MoveNext())
			{
				if (parentTables.Key != null)
					relationString += parentTables.Key;

				if (parentTables.Value != null)
					relationString += @"." + parentTables.Value;

				relationString += " | ";
			}
			relationString = relationString.TrimEnd(' ', '|');
			return relationString;
		}

		/// <summary>
		/// Sizes columns to their content first, then scales every column by the same factor when
		/// the visible columns are narrower than the grid's usable width.
		/// </summary>
		private void SetColumnWidthDataGrid()
		{
			// Width of DataGridView.
			dataGridView.AutoResizeColumns();
			int columnsWidth = dataGridView.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
			// The usable width is the grid width minus 2 border pixels, minus the row headers when
			// shown, minus the vertical scroll bar when the visible rows are taller than the area
			// below the column headers.
			int visibleWidthDataGridView = dataGridView.Width - 2; // 2 is border thickness
			if (dataGridView.RowHeadersVisible)
				visibleWidthDataGridView -= dataGridView.RowHeadersWidth;

			// Height of DataGridView.
			int heightDataGridView = dataGridView.Height - 2 - (dataGridView.ColumnHeadersVisible
																	? dataGridView.ColumnHeadersHeight
																	: 0);
			if (dataGridView.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > heightDataGridView)
				visibleWidthDataGridView -= SystemInformation.VerticalScrollBarWidth;

			// Resize columns width to full DataGridView width.
			if (columnsWidth < visibleWidthDataGridView && columnsWidth > 0)
			{
				// For example, visible columns totalling 400 px in a 600 px area give a factor of
				// 1.5, so a 100 px column becomes 150; truncation to int can leave a few pixels
				// unused. When the columns are already wide enough or total 0, nothing is scaled.
				float factor = (float) visibleWidthDataGridView / columnsWidth;

				// The loop scales every column, including hidden ones, although the factor was
				// computed from visible columns only.
				for (int i = 0; i < dataGridView.Columns.Count; i++)
				{
					dataGridView.Columns[i].Width = (int) (dataGridView.Columns[i].Width * factor);
				}
			}
		}

		//List the FeatureClasses in a Topic with DataGrid
		private void FillListViewWithFeatureClassesDataGrid(Topic topic)
		{
			// Adds one row per feature class of the topic, then recurses into the child topics
			// depth-first. The GRID_COL_TOPIC_* columns must already exist, because this method
			// writes to them by name.
			foreach (FeatureClass featureClass in topic.FeatureClasses)
			{
				string strTip;
				// Exists() decides between the detailed tooltip and the not-exists message, and
				// later whether the row is coloured.
				bool tableExists = featureClass.Exists();

				if (tableExists)
				{
					strTip = Administrator.Properties.Resources.MainFormTopic + featureClass.ParentTopic.Caption;
					// Attribute tables get no geometry details in their tooltip.
					if (featureClass.Type != FeatureClassType.Attribute)
					{
						strTip += "\n" +
							Administrator.Properties.Resources.MainFormDimension + featureClass.Dimensions + "\n" +
							Administrator.Properties.Resources.MainFormReferenceID +
								(featureClass.CoordinateSystem == null ? "Null" : featureClass.CoordinateSystem.Id.ToString()) + "\n" +
							Administrator.Properties.Resources.MainFormTolerance + featureClass.Tolerance + "\n" +
							Administrator.Properties.Resources.MainFormSDODimension + featureClass.SDODimensions + "\n" +
							Administrator.Properties.Resources.MainFormSDOReferenceID +
								(featureClass.SDOCoordinateSystem == null
									? "Null"
									: featureClass.SDOCoordinateSystem.Id.ToString()) + "\n" +
							Administrator.Properties.Resources.MainFormSDOTolerance + featureClass.SDOTolerance;
						// The label ID is appended only when it is zero or more; the format
						// resource receives the newline as its argument.
						if (featureClass.LabelID >= 0)
						{
							strTip += string.Format(Administrator.Properties.Resources.MainFormLabelID, Environment.NewLine) +
								featureClass.LabelID;
						}
					}
				}
				else
				{
					strTip = string.Format(Administrator.Properties.Resources.TableNotExists, featureClass.Name);
				}

				int iRow = dataGridView.Rows.Add();
				DataGridViewRow row = dataGridView.Rows[iRow];
				row.Cells[GRID_COL_TOPIC_ID].Value = featureClass.ID;
				row.Cells[GRID_COL_TOPIC_FC_NAME].Value = featureClass.Caption;
				row.Cells[GRID_COL_TOPIC_TYPE].Value = featureClass.Type.GetEnumDescription();
				row.Tag = featureClass;

				if (!tableExists)
				{
					// Rows whose table does not exist get a wheat background.
					row.DefaultCellStyle.BackColor = Color.Wheat;
				}

				row.Cells[GRID_COL_TOPIC_ID].ToolTipText = strTip;
				row.Cells[GRID_COL_TOPIC_FC_NAME].ToolTipText = strTip;
				row.Cells[GRID_COL_TOPIC_TYPE].ToolTipText = strTip;

				row.ContextMenuStrip = cmsLVFeatureClasses;
			}

			foreach (Topic childTopic in topic.ChildTopics)
			{
				FillListViewWithFeatureClassesDataGrid(childTopic);
			}
		}

		/// <summary>
		/// Forwards to the domain's own GetNextFreeId.
		/// </summary>
		private static long GetNextFreeIdDomain(Domain domain)
		{
			return domain.GetNextFreeId();
		}

		private void UpdateDataGridViewFc([NotNull] FeatureClass featureClass)
		{
			// Null is checked at runtime as well, despite the NotNull annotation.
			if (featureClass == null)
				throw new ArgumentNullException(nameof(featureClass));

			bool isView;
			// When the schema info knows the table, isView comes from it; otherwise a missing
			// table is treated like a view, which hides the caption column.
			if (Data.DAL.Extensions.GetSchemaInfo(Connection).TryGetTable(featureClass.Name, out ITable table))
			{
				isView = table.IsView;
			}
			else
			{
				isView = featureClass.TableDoesNotExist;
			}

			dataGridView.ContextMenuStrip = cmsLVAttributes;

			dataGridView.Tag = TbtTreeView.SelectedNode.Tag;
			dataGridView.ReadOnly = true;
			dataGridView.RowHeadersVisible = false;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

			dataGridView.Columns.Add(GRID_COL_FC_NAME, Administrator.Properties.Resources.MainFormName);
			// The caption column exists only for non-views, and every later write to it checks
			// isView the same way.
			if (!isView)
			{
				dataGridView.Columns.Add(GRID_COL_FC_CAPTION, Administrator.Properties.Resources.MainFormCaption);
			}

			dataGridView.Columns.Add(GRID_COL_FC_UNIT, Administrator.Properties.Resources.MainFormUnit);
			dataGridView.Columns.Add(GRID_COL_FC_DATA_TYPE, Administrator.Properties.Resources.MainFormDataType);
			dataGridView.Columns.Add(GRID_COL_FC_LENGTH_PRECISION,
									 Administrator.Properties.Resources.MainFormLengthPrecision);
			dataGridView.Columns.Add(GRID_COL_FC_SCALE, Administrator.Properties.Resources.MainFormScale);
			dataGridView.Columns.Add(GRID_COL_FC_OPTIONAL, Administrator.Properties.Resources.MainFormOptional);
			dataGridView.Columns.Add(GRID_COL_FC_DEFAULT, Administrator.Properties.Resources.MainFormDefault);
			dataGridView.Columns.Add(GRID_COL_FC_RELATIONS, Administrator.Properties.Resources.MainFormRelations);


			_statusBar.Items[_statusBar.Items.IndexOf(sbpInfo)].Text =
				string.Format(CultureInfo.CurrentCulture,
							  Administrator.Properties.Resources.MainFormFeatureClass, featureClass.Caption,
							  featureClass.Name);

			// An invalid class colours its tree node wheat, and an error box appears only when its
			// table exists. The method then returns with the columns added but no rows.
			bool validOnDb = featureClass.IsValidOnDb();
			if (!validOnDb)
			{
				// corrupt data! 
				TbtTreeView.SelectedNode.BackColor = Color.Wheat;
				if (featureClass.Exists())
				{
					// if table doesnt exist no warning! 
					MessageBox.Show(string.Format(Administrator.Properties.Resources.ViewXYHasErrors, featureClass.Name),
									Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK,
									MessageBoxIcon.Error);
				}

				return;
			}

			foreach (Attribute attribute in featureClass.Attributes)
			{
				// Geometry attributes get no row.
				if (attribute.Type == DataType.Geometry)
				{
					continue;
				}

				int iRow = dataGridView.Rows.Add();
				DataGridViewRow row = dataGridView.Rows[iRow];
				row.Tag = attribute;

				// Relations are keyed by parent table name; only the first parent column per table
				// is kept, so a second relation to the same table is dropped.
				Hashtable parentTables = new Hashtable();
				List<Relation> relations = Connection.Relations[attribute.Table.Name, attribute.Name];
				foreach (Relation relation in relations)
				{
					if (!parentTables.ContainsKey(relation.ParentTableName))
						parentTables.Add(relation.ParentTableName, relation.ParentColumnName);
				}

				// An attribute not found in TBAttribute has Update called before its values are
				// read, unless the feature class table does not exist.
				if (!attribute.IsFoundInTBAttribute && !featureClass.TableDoesNotExist)
				{
					attribute.Update();
				}

				string strTip = Administrator.Properties.Resources.MainFormAttributeName + attribute.Name + "\n" +
					Administrator.Properties.Resources.MainFormAttributeCaption + attribute.Caption + "\n" +
					Administrator.Properties.Resources.MainFormAttributeDescription + attribute.Description + "\n";
				// The unit line is added only for a non-zero UnitID, the same rule that decides
				// whether the unit cell is filled.
				if (attribute.UnitID != 0)
				{
					strTip += Administrator.Properties.Resources.MainFormAttributeUnit + attribute.Unit.DefaultCaption + "\n";
				}

				strTip += Administrator.Properties.Resources.MainFormAttributeDataType + attribute.Type + "\n";
				strTip += Administrator.Properties.Resources.MainFormAttributeLengthPrecision;
				// For Number attributes the precision is shown, for all other types the length. The
				// tooltip always shows the value, while the cell shows a non-Number length only when
				// it is greater than 0.
				if (attribute.Type == DataType.Number)
				{
					strTip += attribute.Precision;
				}
				else
				{
					strTip += attribute.Length;
				}

				strTip += "\n";

				if (attribute.Scale > 0)
				{
					strTip += Administrator.Properties.Resources.MainFormAttributeScale + attribute.Scale + "\n";
				}

				strTip += Administrator.Properties.Resources.MainFormAttributeOptional + attribute.Nullable;
				if (attribute.Default != null)
				{
					strTip += "\n" + Administrator.Properties.Resources.MainFormAttributeDefault + attribute.Default;
				}

				// AttributeRelations is called twice with separate enumerators over the same
				// table, so the tooltip and the relations cell show the same text.
				IDictionaryEnumerator enumeratorParentTables = parentTables.GetEnumerator();
				string relationString = AttributeRelations(enumeratorParentTables);
				if (relationString.Length > 0)
				{
					strTip += "\n" +
						Administrator.Properties.Resources.MainFormAttributeRelations + relationString;
				}

				row.Cells[GRID_COL_FC_NAME].ToolTipText = strTip;
				if (!isView)
				{
					row.Cells[GRID_COL_FC_CAPTION].ToolTipText = strTip;
				}

				row.Cells[GRID_COL_FC_UNIT].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_DATA_TYPE].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_LENGTH_PRECISION].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_SCALE].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_OPTIONAL].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_DEFAULT].ToolTipText = strTip;
				row.Cells[GRID_COL_FC_RELATIONS].ToolTipText = strTip;

				row.Cells[GRID_COL_FC_NAME].Value = attribute.Name;
				if (!isView)
				{
					row.Cells[GRID_COL_FC_CAPTION].Value = attribute.Caption;
				}

				if (attribute.UnitID != 0)
				{
					row.Cells[GRID_COL_FC_UNIT].Value = attribute.Unit.DefaultCaption;
				}

				row.Cells[GRID_COL_FC_DATA_TYPE].Value = attribute.Type.ToString();
				if (attribute.Type == DataType.Number)
				{
					row.Cells[GRID_COL_FC_LENGTH_PRECISION].Value = attribute.Precision.ToString();
				}
				else if (attribute.Length > 0)
				{
					row.Cells[GRID_COL_FC_LENGTH_PRECISION].Value = attribute.Length.ToString();
				}

				// The scale cell stays empty for a scale of zero or less, matching the tooltip.
				if (attribute.Scale > 0)
				{
					row.Cells[GRID_COL_FC_SCALE].Value = attribute.Scale.ToString();
				}

				row.Cells[GRID_COL_FC_OPTIONAL].Value = attribute.Nullable.ToString();
				// A null default shows as an empty cell rather than null.
				row.Cells[GRID_COL_FC_DEFAULT].Value = attribute.Default == null ? "" : attribute.Default.ToString();

				IDictionaryEnumerator enumeratorParentTablesChart = parentTables.GetEnumerator();
				string relationStringTable = AttributeRelations(enumeratorParentTablesChart);
				row.Cells[GRID_COL_FC_RELATIONS].Value = relationStringTable;
			}
		}
	}
}
