/*
 * Runs the schema analysis and table conversion dialog. The grid has one row per table conversion
 * job held by the converter, and a detail panel is used to resolve each job's conflicts. When the
 * form is shown it runs a restarting analysis, then fills the grid and the counts. Selecting rows
 * rebuilds the detail panel, and edits there resolve conflicts on the jobs before refreshing the
 * rows and the statistics. Each row's first cell holds the table name, which is the key into
 * TableConversionJobs. The title label holds the same key for a single selected job. Converting
 * restores UFIDs on the target feature classes and rebuilds the grid, and closing the form closes
 * both connections.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Converter.Oracle;
using Autodesk.Map.IM.Data.Provider;
using IStatusDisplay = Autodesk.Map.IM.Data.Util.IStatusDisplay;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Converter.Properties;

namespace Autodesk.Map.IM.Converter.Forms
{
	public class ConverterForm : Form
	{
		/// <summary>
		/// The order matters: a combo index chosen from this list is turned into a TableType by the
		/// switch in tableTypeComboBox_SelectionChangeCommitted_ProcessJob (0 Attribute, 1 Point, 2
		/// Line, 3 Polygon, 4 Collection). A job's TableType cast to int is also used directly as
		/// an index into this list.
		/// </summary>
		private static readonly string[] FCLASS_TYPE_SELECTION = {
			Resources.Type_Attribute,
			Resources.Type_Point,
			Resources.Type_Line,
			Resources.Type_Polygon,
			Resources.Type_Collection
		};

		/// <summary>
		/// The order matches the NoGeometryColumnConflict.ResolveType chosen by index in
		/// tableTypeComboBox_SelectionChangeCommitted_ProcessJob. Its length of 3 differs from the
		/// 5 type entries, and that difference is how that method tells which list the combo
		/// currently holds.
		/// </summary>
		private static readonly string[] NO_GEOM_TYPE_SELECTIONS = {
			Resources.Cmd_DoNotConvert,
			Resources.Cmd_ConvertToAttributeFC,
			Resources.Cmd_ConvertToDomainTable
		};

		readonly Connection connection;
		readonly AbstractConverter converter;

		/// <summary>
		/// Decides whether the Analyze button asks for a restarting analysis: it does not after an
		/// analysis, and it does after a conversion.
		/// </summary>
		CommandType lastCommandPerformed;

		private System.ComponentModel.IContainer components;
		private DataGridView converterGridView;
		private TextBox detailsTextBox;
		private RadioButton ShowErrorsRB;
		private RadioButton showAllRB;
		private Button closeButton;
		private Button helpButton;
		private Panel buttonPanel;
		private Panel leftPanel;
		private Panel tableDetailsPanel;
		private Button convertButton;
		private Label displayLabel;
		private Label analyzeLabel;
		private Label statisticsLabel;
		private Button analyzeButton;
		private Label tableNameTitleLabel;
		private ComboBox primGeomComboBox;
		private ComboBox tableTypeComboBox;
		private TextBox tableNameTextBox;
		private Label primGeomLabel;
		private Label tableTypeLabel;
		private Label tableNameLabel;
		private Label stateDescLabel;
		private ErrorProvider tableNameErrorProvider;
		private ErrorProvider tableTypeErrorProvider;
		private ErrorProvider primGeomErrorProvider;
		private DataGridViewTextBoxColumn tableNameColumn;
		private DataGridViewTextBoxColumn stateColumn;
		private Panel displayPanel;
		private Panel panel1;
		private Panel statisticsPanel;
		private Label label1;
		private Label label4;
		private Label label3;
		private Label label2;
		private Label unassignedNumLabel;
		private Label label7;
		private Label label6;
		private Label convertedSuccessNumLabel;
		private Label conflictNumLabel;
		private Label readyNumLabel;
		private Label convertedErrorNumLabel;

		private enum CommandType
		{
			Analyze = 0,
			Convert = 1,
		}

		/// <summary>
		/// Set to true in the constructor and again by the close button handler.
		/// </summary>
		public bool AddToTopobase { get; private set; }

		public ConverterForm(AbstractConverter converter)
		{
			InitializeComponent();
			// These calls must follow InitializeComponent, which creates the providers. They are
			// passed by ref so the helper can replace the instances.
			Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.tableNameErrorProvider);
			Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.tableTypeErrorProvider);
			Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.primGeomErrorProvider);

			this.connection = converter.Connection;

			this.converter = converter;

			this.AddToTopobase = true;

			// The first analysis in ConverterForm_Shown passes restart explicitly, so this initial
			// value only matters if Analyze were clicked before Shown.
			this.lastCommandPerformed = CommandType.Analyze;
		}

		private void ConverterForm_Shown(object sender, System.EventArgs e)
		{
			// Runs with restart true so the grid is built from a fresh analysis each time the form
			// appears, and only then counts the jobs.
			CallConverterForAnalysis(true);
			CalculateStatistics();

			lastCommandPerformed = CommandType.Analyze;
		}

		/// <summary>
		/// Populates the content of the dataGridView each time the converter form shows up.
		/// </summary>
		private void PopulateDataGridViewContent()
		{
			// Rows are rebuilt from scratch, so any row selection and visibility filter are lost
			// and must be reapplied by the caller. CallConverterForAnalysis and
			// convertButton_Click both call FilterDataGridViewRows next.
			converterGridView.Rows.Clear();

			foreach (TableConversionJob tableJob in this.converter.TableConversionJobs.Values)
			{
				// Only the name cell is given here; UpdateRowForJob fills the state cell so that
				// its logic is shared with later single-row refreshes.
				string[] name_state = { tableJob.TableName };
				int rowIndex = this.converterGridView.Rows.Add(name_state);

				UpdateRowForJob(converterGridView.Rows[rowIndex], tableJob);
			}
		}

		/// <summary>
		/// Filters the displayed content of the dataGridView.
		/// </summary>
		private void FilterDataGridViewRows()
		{
			// In "show errors" mode, a row stays visible only when its job still has unresolved
			// conflicts. In "show all" mode, every row is made visible again.
			bool filter = this.ShowErrorsRB.Checked;
			foreach (DataGridViewRow row in converterGridView.Rows)
			{
				string tableName = row.Cells[0].Value.ToString();
				AbstractTableConversionJob job = this.converter.TableConversionJobs[tableName];

				row.Visible = true;
				if (filter && !job.HasUnresovedConflicts())
				{
					row.Visible = false;
				}
			}
		}

		/// <summary>
		/// Updates the row and the detail panel adapting to the content of the table conversion job
		/// which is responsible for the updates.
		/// </summary>
		/// <param name="job">The specified table conversion job that triggered the updates.</param>
		private void UpdateRowAndDetailPanelForJob(AbstractTableConversionJob job)
		{
			this.FindAndUpdateRowForJob(job);

			this.UpdateTableDetailPanelForJob(job);
		}

		/// <summary>
		/// Refreshes only the grid rows; the detail panel is left alone so the multi-selection
		/// choice in the type combo stays as the user set it.
		/// </summary>
		private void UpdateRowAndDetailPanelForMultipleJobs(List<AbstractTableConversionJob> jobs)
		{
			foreach (AbstractTableConversionJob job in jobs)
			{
				this.FindAndUpdateRowForJob(job);
			}
		}

		/// <summary>
		/// Finds the row by a linear scan comparing the first cell to job.TableName. If the job was
		/// renamed and the cell still holds an older name, no row matches and nothing is updated.
		/// </summary>
		private void FindAndUpdateRowForJob(AbstractTableConversionJob job)
		{
			DataGridViewRow row = null;
			foreach (DataGridViewRow r in converterGridView.Rows)
			{
				string rTableName = r.Cells[0].Value.ToString();
				if (job.TableName == rTableName)
				{
					row = r;
					break;
				}
			}

			if (row != null)
			{
				UpdateRowForJob(row, job);
			}
		}

		/// <summary>
		/// Updates a given row to reflect the table name and state from the table conversion job.
		/// </summary>
		/// <param name="row">The specified DataGridViewRow object to be updated.</param>
		/// <param name="job">The specified table conversion job.</param>
		private void UpdateRowForJob(DataGridViewRow row, AbstractTableConversionJob job)
		{
			// A job counts as converted when it succeeded or when the converter left ActionText on
			// it. Converted-but-not-succeeded is reported as "converted with errors". Unconverted
			// jobs are split into error and ready by whether any conflict is unresolved.
			// CalculateStatistics uses the same four-way split.
			if (job.ConversionSucceeded || !string.IsNullOrEmpty(job.ActionText))
			{
				if (job.ConversionSucceeded)
				{
					row.Cells[1].Value = Resources.State_ConversionSucceeded;
					row.Cells[1].ErrorText = null;
				}
				else
				{
					row.Cells[1].Value = Resources.State_ConvertedWithErrors;

					row.Cells[1].ErrorText = Resources.Conversion_Error_Hint;
				}
			}
			else
			{
				if (job.HasUnresovedConflicts())
				{
					row.Cells[1].Value = Resources.State_Error;

					row.Cells[1].ErrorText = Resources.Analyze_Error_Hint;
				}
				else
				{
					row.Cells[1].Value = Resources.State_Ready;
					row.Cells[1].ErrorText = null;
				}
			}
		}

		/// <summary>
		/// Updates the table detail panel adapting to the content of the table conversion job.
		/// </summary>
		/// <param name="job">The specified table conversion job that triggered the updates.</param>
		private void UpdateTableDetailPanelForJob(AbstractTableConversionJob job)
		{
			this.tableNameTitleLabel.Text = job.TableName;

			// Error icons are cleared first, so only conflicts that are still unresolved get an
			// icon again below.
			this.tableNameErrorProvider.Clear();
			this.tableTypeErrorProvider.Clear();
			this.primGeomErrorProvider.Clear();
			this.UpdateDetailsBox(job);

			// Table Name

			this.tableNameTextBox.Text = job.TableName;
			// Disabled by default; only an unresolved TableNameTooLongConflict enables renaming.
			this.tableNameTextBox.Enabled = false;

			// Table Type

			this.tableTypeComboBox.Items.Clear();
			this.tableTypeComboBox.Enabled = false;
			// The current type is shown only when the cast value falls inside the 5-entry list.
			// Any other value leaves the combo empty and disabled.
			int i = (int)job.TableType;
			if (i >= 0 && i < FCLASS_TYPE_SELECTION.Length)
			{
				this.tableTypeComboBox.Items.AddRange(FCLASS_TYPE_SELECTION);
				this.tableTypeComboBox.SelectedIndex = i;
			}

			// Geometry Column Name

			this.primGeomComboBox.Items.Clear();
			this.primGeomComboBox.Enabled = false;

			// Without a conflict the geometry combo shows just the primary column, disabled, or
			// stays empty when there is none.
			if (!string.IsNullOrEmpty(job.PrimaryGeomColumn))
			{
				this.primGeomComboBox.Items.AddRange(new string[] { job.PrimaryGeomColumn });
				this.primGeomComboBox.SelectedIndex = 0;
			}

			// Conflict Binding

			if (job.ConversionSucceeded || !string.IsNullOrEmpty(job.ActionText))
			{
				if (job.TableType == TableType.Domain)
				{
					this.tableTypeComboBox.Items.Clear();
					this.tableTypeComboBox.Items.AddRange(new string[] { NO_GEOM_TYPE_SELECTIONS[2] });
					this.tableTypeComboBox.SelectedIndex = 0;
				}
			}
			else
			{
				// Conflicts are applied in list order, so a later conflict can refill or clear a
				// combo that an earlier conflict set up. For example, an unresolved
				// MultipleGeometryColumnsConflict clears the type combo, and a later
				// UnspecifiedTypeConflict fills it again.
				foreach (TableConversionConflict conflict in job.ConversionConflicts)
				{
					if (conflict is TableNameTooLongConflict && !conflict.Resolved)
					{
						this.tableNameTextBox.Enabled = true;
						this.tableNameErrorProvider.SetError(
							this.tableNameTextBox,
							string.Format(CultureInfo.InvariantCulture,
							Resources.Table_name_too_long_Hint,
							25));
					}

					// For an Attribute table with an unsupported type, only the current type entry
					// is shown and it cannot be changed.
					if (conflict is UnsupportedTypeConflict && job.TableType == TableType.Attribute)
					{
						this.tableTypeComboBox.Items.Clear();
						this.tableTypeComboBox.Items.AddRange(new string[] { FCLASS_TYPE_SELECTION[i] });
						this.tableTypeComboBox.SelectedIndex = 0;
						this.tableTypeComboBox.Enabled = false;
					}
					else if (conflict is NoGeometryColumnConflict)
					{
						// The three options are reloaded only when the combo does not already hold
						// three entries. The selection then reflects how the conflict is currently
						// resolved: Attribute shows "convert to attribute feature class", Domain
						// shows "convert to domain table", and anything else shows "do not
						// convert".
						if (this.tableTypeComboBox.Items.Count != NO_GEOM_TYPE_SELECTIONS.Length)
						{
							this.tableTypeComboBox.Items.Clear();
							this.tableTypeComboBox.Items.AddRange(NO_GEOM_TYPE_SELECTIONS);
						}

						switch (job.TableType)
						{
							case TableType.Attribute:
								this.tableTypeComboBox.SelectedIndex = 1;
								break;
							case TableType.Domain:
								this.tableTypeComboBox.SelectedIndex = 2;
								break;
							default:
								this.tableTypeComboBox.SelectedIndex = 0;
								break;
						}

						this.tableTypeComboBox.Enabled = true;

						if (!conflict.Resolved)
						{
							this.tableTypeErrorProvider.SetError(
								this.tableTypeComboBox,
								Resources.No_Geometry_Column_Hint);
						}

						// A table without a geometry column has no primary geometry to choose.
						this.primGeomComboBox.Items.Clear();
						this.primGeomComboBox.Enabled = false;
					}
					else if (conflict is MultipleGeometryColumnsConflict)
					{
						this.primGeomComboBox.Items.Clear();
						int primGeomIndex = 0;

						// Lists every geometry column and preselects the primary one. If none
						// matches, index 0 stays selected.
						string[] items = new string[job.GeomColumns.Count];
						for (int j = 0; j < items.Length; j++)
						{
							items[j] = job.GeomColumns[j];
							if (items[j] == job.PrimaryGeomColumn)
							{
								primGeomIndex = j;
							}
						}

						this.primGeomComboBox.Items.AddRange(items);
						this.primGeomComboBox.SelectedIndex = primGeomIndex;
						this.primGeomComboBox.Enabled = true;

						if (!conflict.Resolved)
						{
							// While the primary geometry is undecided, the type cannot be chosen,
							// so the type combo is emptied. Once the conflict is resolved, the
							// type combo keeps what earlier steps put there.
							this.tableTypeComboBox.Items.Clear();
							this.tableTypeComboBox.Enabled = false;

							this.primGeomErrorProvider.SetError(
								this.primGeomComboBox,
								Resources.Multiple_Geometry_Columns_Hint);
						}
					}
					else if (conflict is UnspecifiedTypeConflict
						&& (conflict as UnspecifiedTypeConflict).GeomColumnName == job.PrimaryGeomColumn)
					{
						if (this.tableTypeComboBox.Items.Count != FCLASS_TYPE_SELECTION.Length)
						{
							this.tableTypeComboBox.Items.Clear();
							this.tableTypeComboBox.Items.AddRange(FCLASS_TYPE_SELECTION);
						}

						if (conflict.Resolved)
						{
							// A resolved conflict shows the job's current type. An unresolved one
							// falls back to the first entry and gets the error icon.
							this.tableTypeComboBox.SelectedIndex = i;
						}
						else
						{
							this.tableTypeComboBox.SelectedIndex = 0;

							this.tableTypeErrorProvider.SetError(
								this.tableTypeComboBox,
								Resources.Unspecified_Geometry_Type_Hint);
						}

						this.tableTypeComboBox.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Updates the table detail panel adapting to the content of multiple selected table conversion jobs.
		/// </summary>
		/// <param name="selectedJobsList">The specified list of selected table conversion jobs</param>
		private void UpdateTableDetailPanelForMultipleJobs(List<AbstractTableConversionJob> selectedJobsList)
		{
			// The title no longer holds a table name. Handlers that look up a job from this label,
			// such as the rename and geometry handlers, find no single job while several rows are
			// selected.
			this.tableNameTitleLabel.Text = string.Format(Resources.MultipleTablesSelected_Title, selectedJobsList.Count);
			this.tableNameErrorProvider.Clear();
			this.tableTypeErrorProvider.Clear();
			this.primGeomErrorProvider.Clear();

			this.detailsTextBox.Clear();
			this.tableNameTextBox.Clear();
			this.tableNameTextBox.Enabled = false;
			this.tableTypeComboBox.Items.Clear();
			this.tableTypeComboBox.Enabled = false;
			this.primGeomComboBox.Items.Clear();
			this.primGeomComboBox.Enabled = false;

			// The loop stops at the first converted job or at the first multiple-geometry
			// conflict, since either makes a shared choice impossible. The counters count
			// conflicts, not jobs.
			bool succConverted = false;
			bool hasMultiGeomConflict = false;
			int noGeomTypeConflict = 0;
			int unspeciGeomTypeConfliict = 0;
			foreach (AbstractTableConversionJob job in selectedJobsList)
			{
				if (hasMultiGeomConflict)
				{
					break;
				}

				if (job.ConversionSucceeded || !string.IsNullOrEmpty(job.ActionText))
				{
					succConverted = true;
					break;
				}
				else
				{
					foreach (TableConversionConflict conflict in job.ConversionConflicts)
					{
						if (conflict is NoGeometryColumnConflict)
						{
							noGeomTypeConflict++;
						}
						else if (conflict is UnspecifiedTypeConflict)
						{
							unspeciGeomTypeConfliict++;
						}
						else if (conflict is MultipleGeometryColumnsConflict)
						{
							hasMultiGeomConflict = true;
							break;
						}
					}
				}
			}

			if (succConverted)
			{
				this.detailsTextBox.Text = Resources.MultipleTablesSelected_ConvTablesInSet;
			}
			else if (hasMultiGeomConflict)
			{
				this.detailsTextBox.Text = Resources.MultipleTablesSelected_InvalidConflictsInSet;
			}
			else
			{
				// The shared no-geometry choices are offered only when the no-geometry count
				// equals the selection size and no unspecified-type conflict was seen. Example:
				// three selected tables, each with one NoGeometryColumnConflict, give 3 == 3, so
				// the three no-geometry options are offered.
				if (noGeomTypeConflict == selectedJobsList.Count
					&& unspeciGeomTypeConfliict == 0)
				{
					this.tableTypeComboBox.Items.AddRange(NO_GEOM_TYPE_SELECTIONS);
					this.tableTypeComboBox.SelectedIndex = 0;
					this.tableTypeComboBox.Enabled = true;

					this.tableTypeErrorProvider.SetError(
						this.tableTypeComboBox,
						Resources.No_Geometry_Column_Hint);

					this.detailsTextBox.Text = Resources.MultipleTablesSelected_AllNoGeom;
				}
				else if (unspeciGeomTypeConfliict == selectedJobsList.Count && noGeomTypeConflict == 0)
				{
					this.tableTypeComboBox.Items.AddRange(FCLASS_TYPE_SELECTION);
					this.tableTypeComboBox.SelectedIndex = 0;
					this.tableTypeComboBox.Enabled = true;

					this.tableTypeErrorProvider.SetError(
						this.tableTypeComboBox,
						Resources.Unspecified_Geometry_Type_Hint);

					this.detailsTextBox.Text = Resources.MultipleTablesSelected_AllEmpty;
				}
				else
				{
					this.detailsTextBox.Text = Resources.MultipleTablesSelected_DifferentStatesInSet;
				}
			}
		}

		/// <summary>
		/// Event handler for the event type tableNameTextBox_KeyUp.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		private void tableNameTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// The name is committed only on Enter. The checks run in order (empty, too long,
			// already used), and each failure shows a message and leaves the job unchanged.
			if (e.KeyCode == Keys.Enter)
			{
				string newName = this.tableNameTextBox.Text;
				if (string.IsNullOrEmpty(newName))
				{
					MessageBox.Show(Resources.Empty_Table_Name_Ex_Msg,
									null,
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					return;
				}

				// Names are compared and stored in upper case without surrounding spaces. The text
				// box also forces upper case as the user types.
				newName = newName.ToUpper().Trim();
				var maxNameLength = 25;
				if (newName.Length > maxNameLength)
				{
					MessageBox.Show(string.Format(
						CultureInfo.InvariantCulture,
						Resources.Table_name_too_long,
						newName,
						maxNameLength),
					null,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
					return;
				}

				if (this.converter.TableConversionJobs.ContainsKey(newName))
				{
					MessageBox.Show(
						string.Format(Resources.Table_name_already_exists, newName),
						null,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return;
				}

				// The title label holds the job's current name, which is the key into
				// TableConversionJobs.
				string oldName = this.tableNameTitleLabel.Text;
				AbstractTableConversionJob job = this.converter.TableConversionJobs[oldName];

				TableNameTooLongConflict conflict = null;
				foreach (TableConversionConflict currConflict in job.ConversionConflicts)
				{
					if (currConflict is TableNameTooLongConflict)
					{
						conflict = currConflict as TableNameTooLongConflict;
						break;
					}
				}

				if (conflict != null)
				{
					try
					{
						conflict.Resolve(newName);
					}
					catch (IndustryModelException imex)
					{
						// Shows the inner exception's message when there is one, since it carries
						// the underlying cause. Processing then goes on with the row refresh
						// below.
						string errorMessage = imex.InnerException == null ? imex.Message : imex.InnerException.Message;
						MessageBox.Show(errorMessage,
										null,
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
				}

				DataGridViewRow row = null;
				foreach (DataGridViewRow r in converterGridView.Rows)
				{
					string rTableName = r.Cells[0].Value.ToString();
					if (oldName == rTableName)
					{
						row = r;
						break;
					}
				}
				if (row != null)
				{
					// The row's name cell takes whatever name the job now reports, so later
					// lookups by cell value match the job's name.
					row.Cells[0].Value = job.TableName;
				}

				this.UpdateRowAndDetailPanelForJob(job);
				this.CalculateStatistics();
			}
		}

		/// <summary>
		/// With one selected row, the title label identifies the job. With several, each selected
		/// row's job receives the same resolution, and then only the rows are refreshed. Statistics
		/// are recounted in both cases.
		/// </summary>
		private void tableTypeComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (this.converterGridView.SelectedRows.Count == 1)
			{
				string tableName = this.tableNameTitleLabel.Text;
				AbstractTableConversionJob job;
				this.converter.TableConversionJobs.TryGetValue(tableName, out job);

				if (job != null)
				{
					tableTypeComboBox_SelectionChangeCommitted_ProcessJob(job);

					this.UpdateRowAndDetailPanelForJob(job);
				}
			}
			else if (this.converterGridView.SelectedRows.Count > 1)
			{
				List<AbstractTableConversionJob> selectedJobsList = new List<AbstractTableConversionJob>();
				foreach (DataGridViewRow row in this.converterGridView.SelectedRows)
				{
					string rTableName = row.Cells[0].Value.ToString();
					AbstractTableConversionJob job;
					this.converter.TableConversionJobs.TryGetValue(rTableName, out job);
					if (job != null)
					{
						selectedJobsList.Add(job);
						tableTypeComboBox_SelectionChangeCommitted_ProcessJob(job);
					}
				}

				UpdateRowAndDetailPanelForMultipleJobs(selectedJobsList);
			}

			this.CalculateStatistics();
		}

		private void tableTypeComboBox_SelectionChangeCommitted_ProcessJob(AbstractTableConversionJob job)
		{
			// The combo's item count tells which list is shown. Three items means the no-geometry
			// choices; any other count is treated as the table type list.
			int lastSelectedIndex = this.tableTypeComboBox.SelectedIndex;

			if (this.tableTypeComboBox.Items.Count == NO_GEOM_TYPE_SELECTIONS.Length)
			{
				NoGeometryColumnConflict.ResolveType resolveType;
				switch (lastSelectedIndex)
				{
					case 1:
						resolveType = NoGeometryColumnConflict.ResolveType.ConvertToAttributeFeatureClass;
						break;
					case 2:
						resolveType = NoGeometryColumnConflict.ResolveType.ConvertToDomainTable;
						break;
					default:
						resolveType = NoGeometryColumnConflict.ResolveType.DoNotConvert;
						break;
				}

				// Only the first NoGeometryColumnConflict of the job is resolved.
				foreach (TableConversionConflict conflict in job.ConversionConflicts)
				{
					if (conflict is NoGeometryColumnConflict)
					{
						(conflict as NoGeometryColumnConflict).Resolve(resolveType);
						break;
					}
				}
			}
			else
			{
				TableType resolveTableType;
				// Indices 0 to 3 map to Attribute, Point, Line and Polygon. Every other value,
				// including 4 and -1, becomes Collection.
				switch (lastSelectedIndex)
				{
					case 0:
						resolveTableType = TableType.Attribute;
						break;
					case 1:
						resolveTableType = TableType.Point;
						break;
					case 2:
						resolveTableType = TableType.Line;
						break;
					case 3:
						resolveTableType = TableType.Polygon;
						break;
					default:
						resolveTableType = TableType.Collection;
						break;
				}

				UnspecifiedTypeConflict unspecifiedTypeConflict = null;
				foreach (TableConversionConflict conflict in job.ConversionConflicts)
				{
					// Matches the rule used to build the panel: only the unspecified-type conflict
					// on the primary geometry column takes the chosen type. If the job has none,
					// nothing is resolved.
					if (conflict is UnspecifiedTypeConflict &&
						(conflict as UnspecifiedTypeConflict).GeomColumnName == job.PrimaryGeomColumn)
					{
						unspecifiedTypeConflict = conflict as UnspecifiedTypeConflict;
						break;
					}
				}

				if (unspecifiedTypeConflict != null)
				{
					unspecifiedTypeConflict.Resolve(resolveTableType);
				}
			}
		}

		private void primGeomComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			string tableName = this.tableNameTitleLabel.Text;
			AbstractTableConversionJob job;
			this.converter.TableConversionJobs.TryGetValue(tableName, out job);

			if (job != null)
			{
				// The first MultipleGeometryColumnsConflict gets the chosen column. The panel
				// refresh then rebuilds the type combo, which was emptied while this conflict was
				// unresolved.
				string selectedGeomColumn = (sender as ComboBox).SelectedItem.ToString();

				foreach (TableConversionConflict conflict in job.ConversionConflicts)
				{
					if (conflict is MultipleGeometryColumnsConflict)
					{
						(conflict as MultipleGeometryColumnsConflict).Resolve(selectedGeomColumn);
						break;
					}
				}

				this.UpdateRowAndDetailPanelForJob(job);
				this.CalculateStatistics();
			}
		}

		/// <summary>
		/// Event handler for the event type ShowAllRB_CheckedChanged.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		private void ShowAllRB_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on both radio buttons when the choice switches. Testing Checked
			// makes the filter run once, from the button that became checked.
			if (this.converter != null && (sender as RadioButton).Checked)
			{
				this.FilterDataGridViewRows();
			}
		}

		/// <summary>
		/// Event handler for the event type ShowErrorsRB_CheckedChanged.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		private void ShowErrorsRB_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.converter != null && (sender as RadioButton).Checked)
			{
				this.FilterDataGridViewRows();
			}
		}

		/// <summary>
		/// Event handler for Analyze button click event.
		/// </summary>
		/// <param name="sender">
		/// Source of the event.
		/// </param>
		/// <param name="e">
		/// Event information to send to registered event handlers.
		/// </param>
		private void analyzeButton_Click(object sender, System.EventArgs e)
		{
			// A repeated analysis continues (restart false), while an analysis after a conversion
			// starts over (restart true).
			if (this.lastCommandPerformed == CommandType.Analyze)
			{
				this.CallConverterForAnalysis(false);
			}
			else
			{
				this.CallConverterForAnalysis(true);
			}

			this.CalculateStatistics();

			this.lastCommandPerformed = CommandType.Analyze;
		}

		/// <summary>
		/// Calls the converter to analysis the schema.
		/// </summary>
		/// <param name="restart">
		/// Specifies if it is a restart analysis.
		/// </param>
		private void CallConverterForAnalysis(bool restart)
		{
			// The analysis needs an open source connection. It is opened here if closed, and
			// ConverterForm_FormClosed closes it.
			if (!this.connection.IsOpen)
			{
				this.connection.Open();
			}

			try
			{
				// AnalyzeSchema runs as a background job while a modal status form without a
				// cancel button is shown. The restart flag reaches it through SetParameters.
				BackgroundJob<object> bgJob = new BackgroundJob<object>(this.converter.AnalyzeSchema);
				using (StatusForm<object> statusForm = new StatusForm<object>(bgJob))
				{
					statusForm.Type = ProgressBarType.ContinuousProgressBar;
					statusForm.Minimum = 0;
					statusForm.CancelButtonEnabled = false;
					statusForm.CancelButtonVisible = false;
					statusForm.Status = Resources.AnalyzerInitMessage;
					statusForm.SetParameters(new object[] { restart });
					statusForm.ShowDialog(this);
				}
			}
			catch (IndustryModelException imex)
			{
				string errorMessage = imex.InnerException == null ? imex.Message : imex.InnerException.Message;
				MessageBox.Show(
					errorMessage,
					Resources.AnalysisErrorHeader,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}

			// The grid is rebuilt and filtered even when the analysis threw an
			// IndustryModelException, so it shows whatever state the jobs were left in.
			this.PopulateDataGridViewContent();
			this.FilterDataGridViewRows();
		}

		private void converterGridView_SelectionChanged(object sender, System.EventArgs e)
		{
			// A single selection shows the full detail panel for that job; several selected rows
			// get the combined view; no selection leaves the panel as it was.
			if (converterGridView.SelectedRows.Count == 1)
			{
				string tableName = this.converterGridView.SelectedRows[0].Cells[0].Value.ToString();
				AbstractTableConversionJob job = this.converter.TableConversionJobs[tableName];
				UpdateTableDetailPanelForJob(job);
			}
			else if (converterGridView.SelectedRows.Count > 1)
			{
				List<AbstractTableConversionJob> selectedJobsList = new List<AbstractTableConversionJob>();
				foreach (DataGridViewRow row in this.converterGridView.SelectedRows)
				{
					string rTableName = row.Cells[0].Value.ToString();
					selectedJobsList.Add(this.converter.TableConversionJobs[rTableName]);
				}

				UpdateTableDetailPanelForMultipleJobs(selectedJobsList);
			}
		}

		private void UpdateDetailsBox(AbstractTableConversionJob job)
		{
			this.detailsTextBox.Clear();

			// After conversion, the job's ActionText replaces the conflict list. Its line feeds
			// are widened to CR LF, because a multiline TextBox breaks lines only on CR LF.
			if (string.IsNullOrEmpty(job.ActionText))
			{
				StringBuilder detailsMsg = new StringBuilder();
				// Only conflicts flagged ShowMessage are listed, one "- " line each.
				foreach (TableConversionConflict conflict in job.ConversionConflicts)
				{
					if (conflict.ShowMessage)
					{
						detailsMsg.Append("- ");
						detailsMsg.Append(conflict.Message);
						detailsMsg.Append(System.Environment.NewLine);
					}
				}

				this.detailsTextBox.Text = detailsMsg.ToString();
			}
			else
			{
				this.detailsTextBox.Text = job.ActionText.Replace("\n", "\r\n");
			}
		}

		private void CalculateStatistics()
		{
			int unassignedNum = 0;
			int readyNum = 0;
			int conflictNum = 0;
			int successNum = 0;
			int errorNum = 0;

			foreach (AbstractTableConversionJob job in this.converter.TableConversionJobs.Values)
			{
				if (job.ConversionSucceeded || !string.IsNullOrEmpty(job.ActionText))
				{
					if (job.ConversionSucceeded)
					{
						successNum++;
					}
					else
					{
						errorNum++;
					}
				}
				else
				{
					if (job.HasUnresovedConflicts())
					{
						conflictNum++;
					}
					else
					{
						readyNum++;
					}
				}
			}

			// Everything not converted successfully counts as unassigned. Example: 10 jobs with 4
			// succeeded, 1 converted with errors, 2 in conflict and 3 ready give unassigned = 3 +
			// 2 + 1 = 6.
			unassignedNum = readyNum + conflictNum + errorNum;

			this.unassignedNumLabel.Text = unassignedNum.ToString();
			this.readyNumLabel.Text = readyNum.ToString();
			this.conflictNumLabel.Text = conflictNum.ToString();
			this.convertedSuccessNumLabel.Text = successNum.ToString();
			this.convertedErrorNumLabel.Text = errorNum.ToString();
		}

		private void convertButton_Click(object sender, System.EventArgs e)
		{
			// Nothing happens unless the user confirms the warning with OK.
			if (DialogResult.OK == MessageBox.Show(
					Resources.Convert_Warning,
					Resources.Convert_Warning_Header,
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning))
			{
				try
				{
					// ConvertSchema runs as a background job under a modal status form that cannot
					// be cancelled. An IndustryModelException is reported with its inner message
					// when there is one.
					BackgroundJob<object> bgJob = new BackgroundJob<object>(this.converter.ConvertSchema);
					using (StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(bgJob))
					{
						statusForm.CancelButtonEnabled = false;
						statusForm.CancelButtonVisible = false;
						statusForm.Status = Resources.ConverterServerSideRunningMessage;
						statusForm.ShowDialog(this);
					}
				}
				catch (IndustryModelException imex)
				{
					string errorMessage = imex.InnerException == null ? imex.Message : imex.InnerException.Message;
					MessageBox.Show(errorMessage,
									Resources.ConversionErrorHeader,
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
				}
				finally
				{
					//Restore UFID Background Job
					BackgroundJob<object> bgJob = new BackgroundJob<object>(this.RestoreUFIDBackgroundJob);
					using (StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(bgJob))
					{
						statusForm.CancelButtonEnabled = false;
						statusForm.CancelButtonVisible = false;
						statusForm.Status = Resources.RestoreUFIDMessage;
						statusForm.ShowDialog(this);
					}

					this.lastCommandPerformed = CommandType.Convert;

					this.PopulateDataGridViewContent();
					this.FilterDataGridViewRows();
					this.CalculateStatistics();
					// The rebuilt grid loses its selection, so the detail panel is emptied rather
					// than left showing a job that may have changed.
					this.ResetDetailPanel();
				}
			}
		}

		/// <summary>
		/// Resets the content of the detail panel where we choose the type and geometry field
		/// for each table to be added.
		/// </summary>
		private void ResetDetailPanel()
		{
			this.tableNameErrorProvider.Clear();
			this.tableTypeErrorProvider.Clear();
			this.primGeomErrorProvider.Clear();

			// An empty title matches no job key, so the rename and geometry handlers find nothing
			// until a row is selected again.
			this.tableNameTitleLabel.Text = string.Empty;
			this.detailsTextBox.Clear();

			// Table Name

			this.tableNameTextBox.Clear();
			this.tableNameTextBox.Enabled = false;

			// Table Type

			this.tableTypeComboBox.Items.Clear();
			this.tableTypeComboBox.Enabled = false;

			// Geometry Column Name

			this.primGeomComboBox.Items.Clear();
			this.primGeomComboBox.Enabled = false;
		}

		/// <summary>
		/// Click event handler for closeButton.
		/// </summary>
		private void CloseAndAddButton_Click(object sender, System.EventArgs e)
		{
			this.AddToTopobase = true;
			this.Close();			
		}

		/// <summary>
		/// Click handler for the help button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HelpButton_Click(object sender, System.EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, Resources.Help_ConverterForm);
		}

		/// <summary>
		/// Executed when the form is closed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ConverterForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Closes the source connection and, when open, the converter's target connection.
				// Any exception thrown while closing is caught and discarded so the form still
				// finishes closing.
				this.connection.Close();
				if (this.converter.TBConnection != null && this.converter.TBConnection.IsOpen)
				{
					this.converter.TBConnection.Close();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on a background job from convertButton_Click and calls UFID.Restore for each
		/// feature class of the target connection. The progress bar is then set to its maximum,
		/// since no per-item progress is reported.
		/// </summary>
		private void RestoreUFIDBackgroundJob(IStatusDisplay form, params object[] parameters)
		{
			//restore the ufid for the target fcs
			foreach (FeatureClass targetFc in this.converter.TBConnection.FeatureClasses)
			{
				this.converter.TBConnection.UFID.Restore(targetFc);
			}
			form.Value = form.Maximum;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the three ErrorProviders created with it, so disposing
			// it releases them.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls and wires every handler in this class.
		/// SelectionChangeCommitted is used on both combos because it fires only on user choices.
		/// Because of that, the SelectedIndex assignments made while rebuilding the detail panel do
		/// not resolve conflicts again.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConverterForm));
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			this.converterGridView = new DataGridView();
			this.tableNameColumn = new DataGridViewTextBoxColumn();
			this.stateColumn = new DataGridViewTextBoxColumn();
			this.detailsTextBox = new TextBox();
			this.showAllRB = new RadioButton();
			this.ShowErrorsRB = new RadioButton();
			this.closeButton = new Button();
			this.helpButton = new Button();
			this.buttonPanel = new Panel();
			this.convertButton = new Button();
			this.leftPanel = new Panel();
			this.displayPanel = new Panel();
			this.displayLabel = new Label();
			this.panel1 = new Panel();
			this.label1 = new Label();
			this.analyzeLabel = new Label();
			this.analyzeButton = new Button();
			this.statisticsPanel = new Panel();
			this.convertedErrorNumLabel = new Label();
			this.convertedSuccessNumLabel = new Label();
			this.conflictNumLabel = new Label();
			this.readyNumLabel = new Label();
			this.unassignedNumLabel = new Label();
			this.label7 = new Label();
			this.label6 = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.label2 = new Label();
			this.statisticsLabel = new Label();
			this.tableDetailsPanel = new Panel();
			this.primGeomLabel = new Label();
			this.tableTypeLabel = new Label();
			this.tableNameLabel = new Label();
			this.stateDescLabel = new Label();
			this.primGeomComboBox = new ComboBox();
			this.tableTypeComboBox = new ComboBox();
			this.tableNameTextBox = new TextBox();
			this.tableNameTitleLabel = new Label();
			this.tableNameErrorProvider = new ErrorProvider(this.components);
			this.tableTypeErrorProvider = new ErrorProvider(this.components);
			this.primGeomErrorProvider = new ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.converterGridView)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.displayPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.statisticsPanel.SuspendLayout();
			this.tableDetailsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tableNameErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tableTypeErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.primGeomErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// converterGridView
			// 
			this.converterGridView.AllowUserToAddRows = false;
			this.converterGridView.AllowUserToDeleteRows = false;
			this.converterGridView.AllowUserToResizeRows = false;
			this.converterGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.converterGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.converterGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.tableNameColumn,
				this.stateColumn});
			resources.ApplyResources(this.converterGridView, "converterGridView");
			this.converterGridView.Name = "converterGridView";
			this.converterGridView.RowHeadersVisible = false;
			this.converterGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.converterGridView.SelectionChanged += new System.EventHandler(this.converterGridView_SelectionChanged);
			// 
			// tableNameColumn
			// 
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Silver;
			this.tableNameColumn.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.tableNameColumn, "tableNameColumn");
			this.tableNameColumn.Name = "tableNameColumn";
			this.tableNameColumn.ReadOnly = true;
			// 
			// stateColumn
			// 
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Silver;
			this.stateColumn.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.stateColumn, "stateColumn");
			this.stateColumn.Name = "stateColumn";
			this.stateColumn.ReadOnly = true;
			// 
			// detailsTextBox
			// 
			resources.ApplyResources(this.detailsTextBox, "detailsTextBox");
			this.detailsTextBox.Cursor = Cursors.IBeam;
			this.detailsTextBox.Name = "detailsTextBox";
			this.detailsTextBox.ReadOnly = true;
			// 
			// showAllRB
			// 
			this.showAllRB.Checked = true;
			resources.ApplyResources(this.showAllRB, "showAllRB");
			this.showAllRB.Name = "showAllRB";
			this.showAllRB.TabStop = true;
			this.showAllRB.UseVisualStyleBackColor = true;
			this.showAllRB.CheckedChanged += new System.EventHandler(this.ShowAllRB_CheckedChanged);
			// 
			// ShowErrorsRB
			// 
			resources.ApplyResources(this.ShowErrorsRB, "ShowErrorsRB");
			this.ShowErrorsRB.Name = "ShowErrorsRB";
			this.ShowErrorsRB.UseVisualStyleBackColor = true;
			this.ShowErrorsRB.CheckedChanged += new System.EventHandler(this.ShowErrorsRB_CheckedChanged);
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.CloseAndAddButton_Click);
			// 
			// helpButton
			// 
			resources.ApplyResources(this.helpButton, "helpButton");
			this.helpButton.Name = "helpButton";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.helpButton);
			this.buttonPanel.Controls.Add(this.closeButton);
			resources.ApplyResources(this.buttonPanel, "buttonPanel");
			this.buttonPanel.Name = "buttonPanel";
			// 
			// convertButton
			// 
			resources.ApplyResources(this.convertButton, "convertButton");
			this.convertButton.Name = "convertButton";
			this.convertButton.UseVisualStyleBackColor = true;
			this.convertButton.Click += new System.EventHandler(this.convertButton_Click);
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.Add(this.displayPanel);
			this.leftPanel.Controls.Add(this.panel1);
			this.leftPanel.Controls.Add(this.statisticsPanel);
			resources.ApplyResources(this.leftPanel, "leftPanel");
			this.leftPanel.Name = "leftPanel";
			// 
			// displayPanel
			// 
			this.displayPanel.Controls.Add(this.displayLabel);
			this.displayPanel.Controls.Add(this.ShowErrorsRB);
			this.displayPanel.Controls.Add(this.showAllRB);
			resources.ApplyResources(this.displayPanel, "displayPanel");
			this.displayPanel.Name = "displayPanel";
			// 
			// displayLabel
			// 
			resources.ApplyResources(this.displayLabel, "displayLabel");
			this.displayLabel.Name = "displayLabel";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.convertButton);
			this.panel1.Controls.Add(this.analyzeLabel);
			this.panel1.Controls.Add(this.analyzeButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// analyzeLabel
			// 
			resources.ApplyResources(this.analyzeLabel, "analyzeLabel");
			this.analyzeLabel.Name = "analyzeLabel";
			// 
			// analyzeButton
			// 
			resources.ApplyResources(this.analyzeButton, "analyzeButton");
			this.analyzeButton.Name = "analyzeButton";
			this.analyzeButton.UseVisualStyleBackColor = true;
			this.analyzeButton.Click += new System.EventHandler(this.analyzeButton_Click);
			// 
			// statisticsPanel
			// 
			this.statisticsPanel.Controls.Add(this.convertedErrorNumLabel);
			this.statisticsPanel.Controls.Add(this.convertedSuccessNumLabel);
			this.statisticsPanel.Controls.Add(this.conflictNumLabel);
			this.statisticsPanel.Controls.Add(this.readyNumLabel);
			this.statisticsPanel.Controls.Add(this.unassignedNumLabel);
			this.statisticsPanel.Controls.Add(this.label7);
			this.statisticsPanel.Controls.Add(this.label6);
			this.statisticsPanel.Controls.Add(this.label4);
			this.statisticsPanel.Controls.Add(this.label3);
			this.statisticsPanel.Controls.Add(this.label2);
			this.statisticsPanel.Controls.Add(this.statisticsLabel);
			resources.ApplyResources(this.statisticsPanel, "statisticsPanel");
			this.statisticsPanel.Name = "statisticsPanel";
			// 
			// convertedErrorNumLabel
			// 
			resources.ApplyResources(this.convertedErrorNumLabel, "convertedErrorNumLabel");
			this.convertedErrorNumLabel.Name = "convertedErrorNumLabel";
			// 
			// convertedSuccessNumLabel
			// 
			resources.ApplyResources(this.convertedSuccessNumLabel, "convertedSuccessNumLabel");
			this.convertedSuccessNumLabel.Name = "convertedSuccessNumLabel";
			// 
			// conflictNumLabel
			// 
			resources.ApplyResources(this.conflictNumLabel, "conflictNumLabel");
			this.conflictNumLabel.Name = "conflictNumLabel";
			// 
			// readyNumLabel
			// 
			resources.ApplyResources(this.readyNumLabel, "readyNumLabel");
			this.readyNumLabel.Name = "readyNumLabel";
			// 
			// unassignedNumLabel
			// 
			resources.ApplyResources(this.unassignedNumLabel, "unassignedNumLabel");
			this.unassignedNumLabel.Name = "unassignedNumLabel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// statisticsLabel
			// 
			resources.ApplyResources(this.statisticsLabel, "statisticsLabel");
			this.statisticsLabel.Name = "statisticsLabel";
			// 
			// tableDetailsPanel
			// 
			this.tableDetailsPanel.Controls.Add(this.primGeomLabel);
			this.tableDetailsPanel.Controls.Add(this.tableTypeLabel);
			this.tableDetailsPanel.Controls.Add(this.tableNameLabel);
			this.tableDetailsPanel.Controls.Add(this.stateDescLabel);
			this.tableDetailsPanel.Controls.Add(this.detailsTextBox);
			this.tableDetailsPanel.Controls.Add(this.primGeomComboBox);
			this.tableDetailsPanel.Controls.Add(this.tableTypeComboBox);
			this.tableDetailsPanel.Controls.Add(this.tableNameTextBox);
			this.tableDetailsPanel.Controls.Add(this.tableNameTitleLabel);
			resources.ApplyResources(this.tableDetailsPanel, "tableDetailsPanel");
			this.tableDetailsPanel.Name = "tableDetailsPanel";
			// 
			// primGeomLabel
			// 
			resources.ApplyResources(this.primGeomLabel, "primGeomLabel");
			this.primGeomLabel.Name = "primGeomLabel";
			// 
			// tableTypeLabel
			// 
			resources.ApplyResources(this.tableTypeLabel, "tableTypeLabel");
			this.tableTypeLabel.Name = "tableTypeLabel";
			// 
			// tableNameLabel
			// 
			resources.ApplyResources(this.tableNameLabel, "tableNameLabel");
			this.tableNameLabel.BackColor = System.Drawing.SystemColors.Control;
			this.tableNameLabel.Name = "tableNameLabel";
			// 
			// stateDescLabel
			// 
			resources.ApplyResources(this.stateDescLabel, "stateDescLabel");
			this.stateDescLabel.Name = "stateDescLabel";
			// 
			// primGeomComboBox
			// 
			resources.ApplyResources(this.primGeomComboBox, "primGeomComboBox");
			this.primGeomComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.primGeomComboBox.FormattingEnabled = true;
			this.tableNameErrorProvider.SetIconAlignment(this.primGeomComboBox, ((ErrorIconAlignment)(resources.GetObject("primGeomComboBox.IconAlignment"))));
			this.primGeomErrorProvider.SetIconAlignment(this.primGeomComboBox, ((ErrorIconAlignment)(resources.GetObject("primGeomComboBox.IconAlignment1"))));
			this.tableTypeErrorProvider.SetIconAlignment(this.primGeomComboBox, ((ErrorIconAlignment)(resources.GetObject("primGeomComboBox.IconAlignment2"))));
			this.primGeomComboBox.Name = "primGeomComboBox";
			this.primGeomComboBox.SelectionChangeCommitted += new System.EventHandler(this.primGeomComboBox_SelectionChangeCommitted);
			// 
			// tableTypeComboBox
			// 
			resources.ApplyResources(this.tableTypeComboBox, "tableTypeComboBox");
			this.tableTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tableTypeComboBox.FormattingEnabled = true;
			this.tableNameErrorProvider.SetIconAlignment(this.tableTypeComboBox, ((ErrorIconAlignment)(resources.GetObject("tableTypeComboBox.IconAlignment"))));
			this.tableTypeErrorProvider.SetIconAlignment(this.tableTypeComboBox, ((ErrorIconAlignment)(resources.GetObject("tableTypeComboBox.IconAlignment1"))));
			this.primGeomErrorProvider.SetIconAlignment(this.tableTypeComboBox, ((ErrorIconAlignment)(resources.GetObject("tableTypeComboBox.IconAlignment2"))));
			this.tableTypeComboBox.Name = "tableTypeComboBox";
			this.tableTypeComboBox.SelectionChangeCommitted += new System.EventHandler(this.tableTypeComboBox_SelectionChangeCommitted);
			// 
			// tableNameTextBox
			// 
			resources.ApplyResources(this.tableNameTextBox, "tableNameTextBox");
			this.tableNameTextBox.CharacterCasing = CharacterCasing.Upper;
			this.tableTypeErrorProvider.SetIconAlignment(this.tableNameTextBox, ((ErrorIconAlignment)(resources.GetObject("tableNameTextBox.IconAlignment"))));
			this.primGeomErrorProvider.SetIconAlignment(this.tableNameTextBox, ((ErrorIconAlignment)(resources.GetObject("tableNameTextBox.IconAlignment1"))));
			this.tableNameErrorProvider.SetIconAlignment(this.tableNameTextBox, ((ErrorIconAlignment)(resources.GetObject("tableNameTextBox.IconAlignment2"))));
			this.tableNameTextBox.Name = "tableNameTextBox";
			this.tableNameTextBox.KeyUp += new KeyEventHandler(this.tableNameTextBox_KeyUp);
			// 
			// tableNameTitleLabel
			// 
			resources.ApplyResources(this.tableNameTitleLabel, "tableNameTitleLabel");
			this.tableNameTitleLabel.Name = "tableNameTitleLabel";
			// 
			// tableNameErrorProvider
			// 
			this.tableNameErrorProvider.ContainerControl = this;
			// 
			// tableTypeErrorProvider
			// 
			this.tableTypeErrorProvider.ContainerControl = this;
			// 
			// primGeomErrorProvider
			// 
			this.primGeomErrorProvider.ContainerControl = this;
			// 
			// ConverterForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.converterGridView);
			this.Controls.Add(this.tableDetailsPanel);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.buttonPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConverterForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new FormClosedEventHandler(this.ConverterForm_FormClosed);
			this.Shown += new System.EventHandler(this.ConverterForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.converterGridView)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.leftPanel.ResumeLayout(false);
			this.displayPanel.ResumeLayout(false);
			this.displayPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.statisticsPanel.ResumeLayout(false);
			this.statisticsPanel.PerformLayout();
			this.tableDetailsPanel.ResumeLayout(false);
			this.tableDetailsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tableNameErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tableTypeErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.primGeomErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
