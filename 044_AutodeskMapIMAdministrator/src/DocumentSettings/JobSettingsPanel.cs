/*
 * Provides a WinForms panel for a document's job settings: turning jobs on, choosing optimistic or
 * pessimistic feature locking, the job-locking and live-history options, and a perimeter feature
 * class and buffer for each topic. Init stores the application and document, subscribes to the
 * connection's MetaTablesLoaded event, loads the current perimeter settings into two maps and
 * calls RefreshUI, which rebuilds every sub-panel. Those maps, fcToPerimFc and fcToPerimBuffer,
 * are the shared state. The summary combo box, the buffer text box and the grid cells all write
 * into them, and AnalyseCurrentSettings reads them back to redraw the grid and the combo box.
 * Callers read the outcome through the public properties and persist the two options with the Save
 * methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.UserControls;
using System.Globalization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Administrator.Properties;
using Application = Autodesk.Map.IM.Forms.Application;

namespace Autodesk.Map.IM.Administrator.DocumentSettings {
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Administrator.JobAdministration;
	using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
	using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

	/// <summary>
	/// Init must be called before anything that reaches Connection, because until then
	/// documentExists is false and Connection throws.
	/// </summary>
	public class JobSettingsPanel : UserControl
	{
		#region fields

		/// <summary>
		/// Column names are assigned in InitPerimeterDataGridView and used to find columns and
		/// cells by name, so renaming one here renames it everywhere.
		/// </summary>
		private const string GRID_COL_TOPIC_NAME = "GridTopicName";
		private const string GRID_COL_PERIM_BUFFER = "GridPerimeterBuffer";
		private const string GRID_COL_PERIM_FC = "GridPerimeterFc";

		/// <summary>
		/// When false, the perimeter panel is hidden, Connection throws InvalidOperationException,
		/// and SupportsJob falls back to the application's connection.
		/// </summary>
		private bool documentExists;

		private Application application;
		private Document document;

		/// <summary>
		/// Records whether the buffer text box was empty when it got focus. An empty box stands for
		/// mixed buffers, so leaving it untouched must not overwrite the per-topic values.
		/// </summary>
		private bool tbxCellEmptyOnEntry;

		/// <summary>
		/// When true, InitWarningPanel hides the warning panel whatever the configuration check
		/// would say.
		/// </summary>
		private bool supendWarningPanel;
		/// <summary>
		/// Set only while SetJobClearHistoryUI assigns the checkbox, so that programmatic change
		/// does not open the confirmation dialog in cbxClearHistory_CheckedChanged.
		/// </summary>
		private bool initializeWorkJobClearHistory;

		#region load current job settings into hash maps

		/// <summary>
		/// Keys are the job-enabled feature classes that allow a perimeter and have a parent topic,
		/// as loaded by InitializeCurrentSetting; the value is the chosen perimeter feature class,
		/// or null for none. Every edit handler only overwrites values of existing keys, so the key
		/// set changes only on reload.
		/// </summary>
		private HashMap<FeatureClass, FeatureClass> fcToPerimFc = new HashMap<FeatureClass, FeatureClass>();
		/// <summary>
		/// Same keys as fcToPerimFc, mapped to the buffer value that is shown and edited per topic.
		/// </summary>
		private HashMap<FeatureClass, double> fcToPerimBuffer = new HashMap<FeatureClass, double>();
		/// <summary>
		/// Filled by InitPerimeterDataGridView so ApplySettingsInDataGrid can find the row of each
		/// topic; a topic without an entry is skipped when cells are filled.
		/// </summary>
		private HashMap<Topic, DataGridViewRow> topicToRow = new HashMap<Topic, DataGridViewRow>();

		/// <summary>
		/// The three negative keys mark pseudo entries in the combo boxes, next to real entries
		/// keyed by feature class ID. noPerimeterFcKey also serves as the "no perimeter" marker in
		/// AnalyseCurrentSettings.
		/// </summary>
		private static long noPerimeterFcKey = -1;
		private readonly KeyValuePair<long, string> noPerimeterFcComboBoxEntry = new KeyValuePair<long, string>(noPerimeterFcKey, (string) Resources.JobSettingsPanelNoPerimeterFc.Clone());

		private static long moreThanOnePerimeterFcInTopicKey = -2;
		/// <summary>
		/// Added only to a grid cell whose topic has several perimeter IDs; CellEndEdit ignores a
		/// cell that still holds this key.
		/// </summary>
		private readonly KeyValuePair<long, string> moreThanOnePerimeterFcInTopicComboBoxEntry = new KeyValuePair<long, string>(moreThanOnePerimeterFcInTopicKey, (string) Resources.JobSettingsPanelMoreThanOnePerimFc.Clone());

		private static long advancedSettingsKey = -3;
		/// <summary>
		/// Added to the summary combo box only when the feature classes use a mix of perimeter
		/// settings. Selecting it changes nothing, and cbxPerimeterFc_SelectedIndexChanged removes
		/// it once another entry is chosen.
		/// </summary>
		private readonly KeyValuePair<long, string> advancedSettingsComboBoxEntry = new KeyValuePair<long, string>(advancedSettingsKey, (string) Resources.JobAdvancedPerimeterSettings.Clone());

		#endregion

        #endregion
        #region properties

        /// <summary>
        /// Returns NotJobEnabled while the enable checkbox is cleared; otherwise optimistic when
        /// that radio button is checked and pessimistic in every other case.
        /// </summary>
        public FeatureLockingType FeatureLockingType {
			get {
				if (cbxEnableJobs.Checked) {
					if (rbOptimisticLocking.Checked) {
						return FeatureLockingType.OptimisticLocking;
					} else {
						return FeatureLockingType.PessimisticLocking;
					}
				} else {
					return FeatureLockingType.NotJobEnabled;
				}
			}
		}

		/// <summary>
		/// Returns a new map rather than fcToPerimFc itself. Any feature class that serves as the
		/// perimeter of another one is mapped to null. For example, A→P and P→Q yields A→P and
		/// P→null, because P is in the collected perimeter set while A is not.
		/// </summary>
		public HashMap<FeatureClass, FeatureClass> FeatureClassesToPerimFc {
			get {
				// First pass: collect every perimeter feature class in use, skipping null (no
				// perimeter).
				HashSet<FeatureClass> perimFeatureClasses = new HashSet<FeatureClass>();
				foreach (KeyValuePair<FeatureClass, FeatureClass> pair in fcToPerimFc) {
					FeatureClass featureClass = pair.Key;
					FeatureClass perimFc = pair.Value;

					if (perimFc != null) {
						perimFeatureClasses.Put(perimFc);
					}
				}

				// do not allow this to add perimeter feature classes to topology feature classes
				HashMap<FeatureClass, FeatureClass> retVal = new HashMap<FeatureClass, FeatureClass>();
				foreach (KeyValuePair<FeatureClass, FeatureClass> pair in fcToPerimFc) {
					FeatureClass featureClass = pair.Key;
					FeatureClass perimFc = pair.Value;

					if (perimFeatureClasses.Contains(featureClass)) {
						// is perimeter, do not allow this
						retVal.Add(pair.Key, null);
					} else {
						retVal.Add(pair.Key, pair.Value);
					}
				}

				return retVal;
			}
		}

		/// <summary>
		/// Returns the panel's own map, not a copy, so changes made through it become the panel's
		/// state.
		/// </summary>
		public HashMap<FeatureClass, double> FeatureClassesToPerimBuffer {
			get { return fcToPerimBuffer; }
		}

		/// <summary>
		/// Reads the summary combo box. It returns null when the selection is not a key/value
		/// entry; otherwise the entry's key is looked up as a feature class ID.
		/// </summary>
		[CanBeNull] // if perimeter fc is not selected
		public FeatureClass PerimeterFeatureClass {
			get {
				Object selectedItem = cbxPerimeterFc.SelectedItem;
				return (selectedItem is KeyValuePair<long, string>) ? Connection.FeatureClasses[((KeyValuePair<long, string>) selectedItem).Key] : null;
			}
		}

		/// <summary>
		/// Parses the text box in the current culture and returns 0.005 when the text does not
		/// parse. That includes the empty text InitPerimeterComboBox writes when several buffer
		/// values are in use.
		/// </summary>
		public double PerimeterBuffer {
			get {
                double perimeterBuffer;
                if (!double.TryParse(tbxPerimeterBuffer.Text, out perimeterBuffer)) {
                    perimeterBuffer = 0.005;
                }
                return perimeterBuffer;
            }
        }

		/// <summary>
		/// Setting the flag re-evaluates the warning panel at once.
		/// </summary>
		public bool SupendWarningPanel 
        {
			get { return supendWarningPanel; }
			set 
            {
				supendWarningPanel = value;
				InitWarningPanel();
			}
		}

        #endregion

        #region private helpers

        /// <summary>
        /// Throws when no document is set. Init and Dispose test documentExists first, so their
        /// Connection != null checks never reach this throw.
        /// </summary>
        private TBConnection Connection {
			get {
				if (!documentExists) { throw new System.InvalidOperationException(); }
				return document.Connection;
			}
		}

		/// <summary>
		/// Without a document, job support is taken from the application's connection instead of
		/// the document's.
		/// </summary>
		private bool SupportsJob {
			get {
				if (documentExists) {
					return ((Autodesk.Map.IM.Data.Provider.Connection) Connection).SupportsJobs;
				} else {
					return ((Autodesk.Map.IM.Data.Provider.Connection) application.Connection).SupportsJobs;
				}
			}
		}

		/// <summary>
		/// The locking flag as last read from or written to the settings; SaveJobLockStatus
		/// compares the checkbox against it so it writes only on change.
		/// </summary>
		private bool JobCanBeLocked { get; set; }

		/// <summary>
		/// Baseline for the clear-history option, used by SaveJobClearHistoryStatus in the same way
		/// as JobCanBeLocked.
		/// </summary>
		private bool JobClearHistory { get; set; }

		#endregion

		/// <summary>
		/// Sets up the controls and a DPI-aware error icon; nothing that needs a document happens
		/// until Init.
		/// </summary>
		public JobSettingsPanel() {
			InitializeComponent();

            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.enableJobsErrorProvider);
            picBoxAdPerimSettingsExpander.Image = IconAsImage.ExpanderCollapse;
			picBoxAdPerimSettingsExpander.InitialImage = IconAsImage.ExpanderCollapse;
		}

		/// <summary>
		/// Can be called again, as btnRepair_Click does after a repair. It throws for a null
		/// application, or when a document is claimed but none is given.
		/// </summary>
		public void Init(Application application, Document document, bool documentExists) {
			if (application == null) { throw new ArgumentNullException("application"); }
			if (documentExists && document == null) { throw new System.InvalidOperationException(); }

			// Runs before the fields are replaced, so it unsubscribes from the previous document's
			// connection and a re-Init does not leave a second handler attached.
			if (this.documentExists && Connection != null) { Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded; }
			this.application = application;
			this.document = document;
			this.documentExists = documentExists;
			if (this.documentExists) {
				// The unit label shows the connection's length unit symbol, which is also the unit
				// of the buffer values.
				UnitDefinition unitDef = UnitDefinitions.UnitDef(Connection.GetUnit(MeasuringUnitType.Length));
                lblUnit.Text = string.Format(Resources.jobEnablingUnitText, unitDef.DefaultSymbol);

                Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
				// The maps must be loaded before RefreshUI, because InitPerimeterPanel analyses
				// them to fill the grid and combo box.
				InitializeCurrentSetting();
			}

			RefreshUI();
		}

		/// <summary>
		/// Reloads the maps on the thread that raised the event, then runs RefreshUI on the UI
		/// thread through Invoke when the event came from another thread.
		/// </summary>
		private void Connection_MetaTablesLoaded(object sender, EventArgs e) {
			InitializeCurrentSetting();
			if (InvokeRequired) {
				Invoke(new GenericDelegate(RefreshUI));
			} else {
				RefreshUI();
			}
		}

        #region event handling
        #region UI

        /// <summary>
        /// Makes the advanced panel visible and then toggles it, so the control always starts with
        /// the advanced perimeter settings collapsed.
        /// </summary>
        private void JobSettingsPanel_Load(object sender, EventArgs e)
        {
			panelAdvancedPerimeterSettings.Visible = true;
			ToggleAdvandPerimeterSettings();
		}

		private void picBoxAdPerimSettingsExpander_Click(object sender, EventArgs e)
        {
			ToggleAdvandPerimeterSettings();
		}

		private void lblAdvPerimSettingsExpand_Click(object sender, EventArgs e)
        {
			ToggleAdvandPerimeterSettings();
		}


		/// <summary>
		/// Changing the enable checkbox re-evaluates the enabled state of the panels, and rereads
		/// the lock and clear-history options, which apply only while jobs are enabled.
		/// </summary>
		private void cbxEnableJobs_CheckedChanged(object sender, EventArgs e) {
			SetJobEnabledDisabled();
			SetJobLockingUI();
			SetJobClearHistoryUI();
		}

		/// <summary>
		/// Reacts only to a user checking the box: during SetJobClearHistoryUI, or without a
		/// document, it returns at once. Unchecking needs no confirmation.
		/// </summary>
		private void cbxClearHistory_CheckedChanged(object sender, EventArgs e) {
			if (initializeWorkJobClearHistory) {
				return;
			}
			if (!documentExists) {
				return;
			}

			if (cbxClearHistory.Checked) {
				using (new OverrideCursorWait()) {
					bool historyTableExists;
					// Only the number of historic jobs older than now is used: when there are any,
					// a second paragraph is added to the message and to the extra information.
					System.Collections.ICollection historyJobs = Connection.Jobs.GetHistoricJobsOlderThan(DateTime.Now, out historyTableExists);
					bool containsJobs = historyJobs.Count > 0;
				

					string message = Resources.WarningOneEnableClearJobHistory;
					if (containsJobs) {
						message += Environment.NewLine + Environment.NewLine + Resources.WarningTwoEnableClearJobHistory;
					}

					string additionalInfo = Resources.AdditionalInfoOneEnableClearJobHistory;
					if (containsJobs) {
						additionalInfo += Environment.NewLine + Environment.NewLine + Resources.AdditionalInfoTwoEnableClearJobHistory ;
					}

					TaskDialogResult result = TaskDialog.Show(this, message, Resources.TitleEnableClearJobHistory , TaskDialogButtons.OkCancel, TaskDialogIcons.Warning, additionalInfo, false);
					// Cancelling unchecks the box; that raises this handler again, but with
					// Checked false it does nothing.
					if (result != TaskDialogResult.Ok) {
						cbxClearHistory.Checked = false;
					}
				}
			}

		}

		/// <summary>
		/// When the job configuration check fails, either lists the reasons it cannot be repaired,
		/// or lists the repair actions and asks for confirmation. On Yes the repair runs as a
		/// background job inside a modal status form. Afterwards the panel is re-initialised, old
		/// perimeters are removed and the database is optimised. Any exception goes to
		/// HandleException and, if that does not handle it, to the exception dialog.
		/// </summary>
		private void btnRepair_Click(object sender, EventArgs e) {
			try {
				bool reparable;
				ICollection<string> repairActions;
				ICollection<string> irreparableReasons;

                // If a job configuration check is not successful
                if (!Connection.CheckJobConfiguration(out reparable, out repairActions, out irreparableReasons)) {
					// shows errors why irreparable
					StringBuilder message = new StringBuilder();
					// Not reparable: only the reasons are shown and nothing is changed.
					if (!reparable) {
						foreach (string irreparableReason in irreparableReasons) {
							message.AppendLine(irreparableReason);
						}
						MessageBoxWithTextBoxForm.Show(Resources.ReparationNotPossible, message.ToString(), ProductInfo.CurrentProductName,  MessageBoxWithTextBoxForm.MessageBoxWithTextBoxButtons.Ok);
					}
					// shows potential repair actions
					else {
						foreach (string repairAction in repairActions) {
							message.AppendLine(repairAction);
						}

						if (MessageBoxWithTextBoxForm.Show(Resources.ReparationQuestion, message.ToString(), ProductInfo.CurrentProductName,  MessageBoxWithTextBoxForm.MessageBoxWithTextBoxButtons.YesNo) == DialogResult.Yes) {
							// Captured by the delegate; the background job sets it when
							// TryRepairJobConfiguration returns false.
							bool showMessage = false;
							string exceptionMessage = "";
							try {
								Forms.Desktop.BackgroundJob<object> job = new Forms.Desktop.BackgroundJob<object>(delegate(IStatusDisplay status, object[] parameters) 
                                {
									if (!Connection.TryRepairJobConfiguration(status)) {
										showMessage = true;
									}
								});
								using (StatusForm<object> repairStatus = new StatusForm<object>(job)) {
									repairStatus.ShowDialog(this);
								}
							} catch (Forms.Desktop.StatusFormException exception) {
								// Only an IndustryModelException wrapped in the status form
								// exception is reported as a failed repair; any other exception is
								// rethrown to the outer catch.
								if (exception.InnerException is Exception.IndustryModelException) {
									if (exception.InnerException.Message != null) exceptionMessage = "\n" + exception.InnerException.Message;
									showMessage = true;
								} else {
									throw;
								}
							}

							if (showMessage)
								MessageBox.Show(Resources.JobConfigurationReparationFailed + exceptionMessage,
									ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							// Runs whether or not the repair succeeded, so the panel, warning and
							// maps reflect the database as it is now.
							Init(application, document, documentExists);
							Connection.Jobs.RemoveOldPerimeters();

							JobAdministrationSupport jobAdministrationSupport = new JobAdministrationSupport(document.Connection);
							jobAdministrationSupport.OptimizeDatabaseAfterJobStateChange();
						}
					}
				}
			} catch(System.Exception ex) {
				// The exception is handled against the document when one is set, otherwise against
				// the application.
				if (document != null) {
					if (!ex.HandleException(document, ProductInfo.CurrentProductName)) {
						ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
					}
				} else {
					if (!ex.HandleException(application, ProductInfo.CurrentProductName)) {
						ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
					}
				}
			}
		}

		/// <summary>
		/// After a grid edit, the new value is copied into the maps for every feature class of the
		/// row's topic (row.Tag), and then the grid and combo box are redrawn from the maps. An
		/// unparsable buffer falls back to 0.005 and is written back into the cell.
		/// </summary>
		private void dataGridPerimeterSettings_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0) {
				DataGridViewRow selectedRow = dataGridPerimeterSettings.Rows[e.RowIndex];
				if (selectedRow != null) {
					Topic topic = selectedRow.Tag as Topic;
					if (topic != null) {
						if (e.ColumnIndex == dataGridPerimeterSettings.Columns[GRID_COL_PERIM_BUFFER].Index) {
							double perimBufferNewValue;
							string perimBufferNewValueStr = selectedRow.Cells[GRID_COL_PERIM_BUFFER].EditedFormattedValue.ToString();
							// GetPerimeterBufferValue returns false for invalid text and then
							// supplies 0.005, which replaces the edited text in the cell.
							if (!GetPerimeterBufferValue(perimBufferNewValueStr, out perimBufferNewValue)) {
								dataGridPerimeterSettings.Rows[e.RowIndex].Cells[GRID_COL_PERIM_BUFFER].Value = perimBufferNewValue;
							}
							// change all fc of that topic
							HashMap<FeatureClass, double> fcToPerimBufferClone = fcToPerimBuffer.Clone();
							foreach (FeatureClass fc in fcToPerimBufferClone.Keys) {
								if (fc.ParentTopic.ID == topic.ID) {
									fcToPerimBuffer[fc] = perimBufferNewValue;
								}
							}

						} else if (e.ColumnIndex == dataGridPerimeterSettings.Columns[GRID_COL_PERIM_FC].Index) {
							DataGridViewComboBoxCell selectedComboBoxCell = (DataGridViewComboBoxCell) selectedRow.Cells[GRID_COL_PERIM_FC];
							// check if equal null as addet manually
							long? perimFcIdNullable = (long?) selectedComboBoxCell.Value;
							if (perimFcIdNullable != null && perimFcIdNullable.Value != moreThanOnePerimeterFcInTopicComboBoxEntry.Key) {
								FeatureClass perimeterFc = Connection.FeatureClasses[perimFcIdNullable.Value];

								// apply to all fc of that topic
								HashMap<FeatureClass, FeatureClass> fcToPerimFcClone = fcToPerimFc.Clone();
								foreach (FeatureClass fc in fcToPerimFcClone.Keys) {
									if (fc.ParentTopic.ID == topic.ID) {
										fcToPerimFc[fc] = perimeterFc;
									}
								}
							}
						}
						// Recomputes the analysis from the maps, so a topic edited to match the
						// others can collapse the summary combo box back to a single entry.
						ApplySettingsInDataGrid(true);
					}
				}
			}
		}

		/// <summary>
		/// Ignores the mixed-settings entry. Any other choice sets the same perimeter feature
		/// class, or null when the item is not a key/value entry, on every feature class. It then
		/// redraws only the grid and drops the mixed entry, since the settings are now uniform.
		/// </summary>
		private void cbxPerimeterFc_SelectedIndexChanged(object sender, EventArgs e) {
			if (!Object.Equals(cbxPerimeterFc.SelectedItem, advancedSettingsComboBoxEntry)) {
				Object selectedItem = cbxPerimeterFc.SelectedItem;
				FeatureClass perimeterFc = (selectedItem is KeyValuePair<long, string>) ? Connection.FeatureClasses[((KeyValuePair<long, string>) selectedItem).Key] : null;
				// apply perimeter fc
                HashMap<FeatureClass, FeatureClass> fcToPerimFcClone = fcToPerimFc.Clone();
				foreach (FeatureClass fc in fcToPerimFcClone.Keys) {
					fcToPerimFc[fc] = perimeterFc;
				}
				
				ApplySettingsInDataGrid(false);

                if (cbxPerimeterFc.Items.Contains(advancedSettingsComboBoxEntry)) {
					cbxPerimeterFc.Items.Remove(advancedSettingsComboBoxEntry);
				}
			}
		}

		private void tbxPerimeterBuffer_Enter(object sender, EventArgs e)
        {
			// Remembered here and tested in the Leave handler.
			tbxCellEmptyOnEntry = string.IsNullOrEmpty(tbxPerimeterBuffer.Text);
		}

		private void tbxPerimeterBuffer_Leave(object sender, EventArgs e)
        {
			// Leaving applies the text unless the box was empty on entry and is still empty. That
			// case keeps mixed per-topic buffers intact.
			if (!(tbxCellEmptyOnEntry && string.IsNullOrEmpty(tbxPerimeterBuffer.Text))) {
				ApplyActualPerimeterInTextBox();
			}
		}

		private void tbxPerimeterBuffer_KeyDown(object sender, KeyEventArgs e)
        {
			// A plain Enter, with no modifier key, applies the buffer at once without leaving the
			// box.
			if (e.KeyCode == Keys.Enter && e.Alt == false && e.Control == false && e.Shift == false) {
				ApplyActualPerimeterInTextBox();
			}
		}

		private void dataGridPerimeterSettings_Resize(object sender, EventArgs e)
        {
			SetDataGridColumnWidth();
		}

		#endregion
		#endregion
		#region UI members

		/// <summary>
		/// Rebuilds both maps from the connection's feature classes. Only those that are
		/// job-enabled, allow a perimeter feature class and have a parent topic are kept. The
		/// stored perimeter feature class and job buffer become the starting values.
		/// </summary>
		private void InitializeCurrentSetting() {
			fcToPerimBuffer.Clear();
			fcToPerimFc.Clear();
			foreach (FeatureClass fc in Connection.FeatureClasses) {
				// only the case if topology loaded
				if (fc.IsJobEnabled && fc.PerimeterFeatureClassAllowed && fc.ParentTopic != null) {
					fcToPerimFc.Add(fc, fc.PerimeterFeatureClass);
					fcToPerimBuffer.Add(fc, fc.JobBuffer);
				}
			}
		}


		/// <summary>
		/// Without a document the panel is hidden, disabled and left with an empty grid. With job
		/// support, the grid and summary combo box are built from the analysed maps, and the
		/// advanced panel is shown only for a job-enabled connection.
		/// </summary>
		private void InitPerimeterPanel() {
			pictureBox6.Image = IconAsImage.DocumentJobSettings;
			panelPerimeterSettings.Visible = documentExists;
			panelPerimeterSettings.Enabled = documentExists;
			dataGridPerimeterSettings.Rows.Clear();
			dataGridPerimeterSettings.Columns.Clear();
			
			if (documentExists) {
                if (SupportsJob) {
					MultiHashMap<Topic, long, List<long>> topicToPerimeterFcIds;
					MultiHashMap<Topic, double, List<double>> topicToPerimeterBuffers;
					HashSet<long> usedPerimeterFeautreClasses;
					HashSet<double> usedPerimeterBufferValues;
                    
					// initialize the hash maps from loaded document	
					AnalyseCurrentSettings(out topicToPerimeterFcIds, out topicToPerimeterBuffers, out usedPerimeterFeautreClasses, out usedPerimeterBufferValues);
					// set the settings in the data grid view
					InitPerimeterDataGridView(topicToPerimeterFcIds, topicToPerimeterBuffers);
					ApplySettingsInDataGrid(topicToPerimeterFcIds, topicToPerimeterBuffers);
					// set the settings in the combo box
					InitPerimeterComboBox(usedPerimeterFeautreClasses, usedPerimeterBufferValues);
					
					panelAdvancedPerimeterSettings.Visible = Connection.IsJobEnabled;
					lblAdvPerimSettingsExpand.Visible = Connection.IsJobEnabled;
					picBoxAdPerimSettingsExpander.Visible = Connection.IsJobEnabled;
					
				} else {
					panelAdvancedPerimeterSettings.Visible = false;
					lblAdvPerimSettingsExpand.Visible = false;
					picBoxAdPerimSettingsExpander.Visible = false;
				}

				// Flips whatever visibility was just set. For example, on a job-enabled connection
				// the advanced panel is set visible and this hides it again, showing the expand
				// icon.
				ToggleAdvandPerimeterSettings();

			}
		}

		/// <summary>
		/// The item list is the "no perimeter" entry followed by the candidate perimeter classes.
		/// The selection depends on how many distinct perimeter IDs are in use: for example, two
		/// feature classes both using P give {P.ID} and P is selected, while one using P and one
		/// with none give {P.ID, -1}, which adds and selects the mixed-settings entry.
		/// </summary>
		private void InitPerimeterComboBox(HashSet<long> usedPerimeterFeautreClasses, HashSet<double> usedPerimeterBufferValues) {
			cbxPerimeterFc.Items.Clear();
			cbxPerimeterFc.Items.Add(noPerimeterFcComboBoxEntry);
			foreach (FeatureClass fc in GetPerimeterFeatureClasses(Connection.IsJobEnabled)) {
				cbxPerimeterFc.Items.Add(new KeyValuePair<long, string>(fc.ID, fc.Caption));
			}

			if (usedPerimeterFeautreClasses.Count == 0) {
				// set as not perimeter feature class
				cbxPerimeterFc.SelectedItem = noPerimeterFcComboBoxEntry;
			} else if (usedPerimeterFeautreClasses.Count == 1) {
				// perimeter feature class configured
				foreach (long perimFcId in usedPerimeterFeautreClasses) {
					FeatureClass perimFc = Connection.FeatureClasses[perimFcId];
					if (perimFc == null) {
						// if not found, set as not perimeter 
						cbxPerimeterFc.SelectedItem = noPerimeterFcComboBoxEntry;
					} else {
						// select perim fc
						cbxPerimeterFc.SelectedItem = cbxPerimeterFc.Items.Cast<KeyValuePair<long, string>>().Where(pair => pair.Key == perimFc.ID).First();
					}
				}
			} else {
				// mix of perimeter fc configured
				cbxPerimeterFc.Items.Add(advancedSettingsComboBoxEntry);
				cbxPerimeterFc.SelectedItem = advancedSettingsComboBoxEntry;
			}

			// The text box shows 0.005 when no buffer is collected, the single value when all
			// agree, and stays empty for a mix such as {0.5, 1}.
			if (usedPerimeterBufferValues.Count == 0) {
				tbxPerimeterBuffer.Text = 0.005.ToString(CultureInfo.CurrentCulture);
			} else if (usedPerimeterBufferValues.Count == 1) {
				foreach (double perimeterBuffer in usedPerimeterBufferValues) {
					tbxPerimeterBuffer.Text = perimeterBuffer.ToString(CultureInfo.CurrentCulture);
					break;
				}
				
			} else {
				tbxPerimeterBuffer.Text = string.Empty;
			}
		}

		/// <summary>
		/// Also called from the SupendWarningPanel setter, so it must work before and after Init.
		/// </summary>
		private void InitWarningPanel() {
			pictureBox.Image = IconAsImage.Warning;
			if (supendWarningPanel) {
				// if edit dialog is displayed, disable warning panel
				panelInvalidJobSettings.Visible = false;
			} else {
				// if document exists and configuration is not full-filled -> display warning panel
				if (documentExists && SupportsJob) {
					bool reparable;
					// The panel is visible exactly when CheckJobConfiguration reports the
					// configuration as not fulfilled; the reparable flag is not used here.
					panelInvalidJobSettings.Visible = !Connection.CheckJobConfiguration(out reparable);
				} else {
					panelInvalidJobSettings.Visible = false;
				}
			}
		}

		/// <summary>
		/// Recreates the three columns, then adds one row per topic, sorted by caption, and only
		/// for a job-enabled connection. Each row's Tag holds its topic, which CellEndEdit reads. A
		/// cell is read-only when its topic has no collected values. Cell values are filled later
		/// by ApplySettingsInDataGrid.
		/// </summary>
		private void InitPerimeterDataGridView(MultiHashMap<Topic, long, List<long>> topicToPerimeterFcIds, MultiHashMap<Topic, double, List<double>> topicToPerimeterBuffers) {
			dataGridPerimeterSettings.Rows.Clear();
			dataGridPerimeterSettings.Columns.Clear();
			topicToRow.Clear();

			// create topic name column
			DataGridViewTextBoxColumn topicColumn = new DataGridViewTextBoxColumn();
            topicColumn.HeaderText = Resources.JobSettingsPanelTopicName;
			topicColumn.Name = GRID_COL_TOPIC_NAME;
			dataGridPerimeterSettings.Columns.Add(topicColumn);

			// create perimeter buffer column;
			DataGridViewTextBoxColumn perimeterBufferColumn = new DataGridViewTextBoxColumn();
			UnitDefinition unitDef = UnitDefinitions.UnitDef(Connection.GetUnit(MeasuringUnitType.Length));
            perimeterBufferColumn.HeaderText = string.Format(Resources.JobSettingsPanelPerimBuffer, unitDef.DefaultSymbol);
			perimeterBufferColumn.Name = GRID_COL_PERIM_BUFFER;
			dataGridPerimeterSettings.Columns.Add(perimeterBufferColumn);

			// create perimeter fc column
			DataGridViewComboBoxColumn perimeterFcColumn = new DataGridViewComboBoxColumn();
            perimeterFcColumn.HeaderText = Resources.JobSettingsPanelPerimFc;
			perimeterFcColumn.Name = GRID_COL_PERIM_FC;
			perimeterFcColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			dataGridPerimeterSettings.Columns.Add(perimeterFcColumn);

            if (documentExists && SupportsJob && Connection.IsJobEnabled) {
				List<Topic> topics = new List<Topic>(topicToPerimeterFcIds.Keys);
				topics.Sort(Topic.TopicByCaptionComparer.Instance);
				foreach (Topic topic in topics) {
					ICollection<long> perimFcIds;
					ICollection<double> perimBuffers;
					if (topicToPerimeterFcIds.TryGetValue(topic, out perimFcIds) && topicToPerimeterBuffers.TryGetValue(topic, out perimBuffers)) {
						// create the row
						DataGridViewRow row = new DataGridViewRow();
						row.Tag = topic; // for reference
						// initialize row
						DataGridViewTextBoxCell topicNameCell = new DataGridViewTextBoxCell();
						row.Cells.Add(topicNameCell);
						topicNameCell.Value = topic.Caption;
						topicNameCell.ReadOnly = true;

						DataGridViewTextBoxCell buffCell = new DataGridViewTextBoxCell();
						row.Cells.Add(buffCell);
						buffCell.ReadOnly = perimBuffers.Count == 0;

						DataGridViewComboBoxCell perimFcCell = new DataGridViewComboBoxCell();
						row.Cells.Add(perimFcCell);
						perimFcCell.ReadOnly = perimFcIds.Count == 0;

						// The cell displays each entry's Value and stores its Key, which is why
						// CellEndEdit reads the cell value back as a nullable long.
						perimFcCell.DisplayMember = ReflectionUtilities.GetPropertyName<KeyValuePair<long, string>, string>(keyValuePair => keyValuePair.Value);
						perimFcCell.ValueMember = ReflectionUtilities.GetPropertyName<KeyValuePair<long, string>, long>(keyValuePair => keyValuePair.Key);

						// finally put the row to DataGridView
						topicToRow.Add(topic, row);
						dataGridPerimeterSettings.Rows.Add(row);
					}
				}
			}

			SetDataGridColumnWidth();
		}

		/// <summary>
		/// Runs a fresh analysis of the maps; the combo box is rebuilt only on request, because its
		/// own handler calls this with false.
		/// </summary>
		private void ApplySettingsInDataGrid(bool initComboboxAsWell) {
			MultiHashMap<Topic, long, List<long>> topicToPerimeterFcIds;
			MultiHashMap<Topic, double, List<double>> topicToPerimeterBuffers;
			HashSet<long> usedPerimeterFeautreClasses;
			HashSet<double> usedPerimeterBufferValues;

			// analyse current settings for initializing the data grid and the combo box
			AnalyseCurrentSettings(out topicToPerimeterFcIds, out topicToPerimeterBuffers, out usedPerimeterFeautreClasses, out usedPerimeterBufferValues);
			ApplySettingsInDataGrid(topicToPerimeterFcIds, topicToPerimeterBuffers);
			if (initComboboxAsWell) {
				InitPerimeterComboBox(usedPerimeterFeautreClasses, usedPerimeterBufferValues);
			}
		}

		/// <summary>
		/// For each topic that has a row, the buffer cell shows the single value, "N/A" when there
		/// is none (and becomes read-only), or empty for several. The feature class cell gets fresh
		/// items and selects the single ID, the "none" key, or an added "more than one" entry.
		/// </summary>
		private void ApplySettingsInDataGrid(MultiHashMap<Topic, long, List<long>> topicToPerimeterFcIds, MultiHashMap<Topic, double, List<double>> topicToPerimeterBuffers) {
			ICollection<long> possiblePerimFcIds;
			ICollection<double> possiblePerimBuffers;
            if (documentExists && SupportsJob && Connection.IsJobEnabled) {
				List<FeatureClass> perimeterFeatureClasses = GetPerimeterFeatureClasses(true);
				foreach (Topic topic in topicToPerimeterFcIds.Keys) {
					DataGridViewRow row;
					if (topicToPerimeterFcIds.TryGetValue(topic, out possiblePerimFcIds) && topicToPerimeterBuffers.TryGetValue(topic, out possiblePerimBuffers) && topicToRow.TryGetValue(topic, out row)) {
						// initialize perim buff cell
						DataGridViewTextBoxCell perimBufferCell = (DataGridViewTextBoxCell) row.Cells[GRID_COL_PERIM_BUFFER];
						if (possiblePerimBuffers.Count == 1) {
							foreach (double perimBuff in possiblePerimBuffers) {
								perimBufferCell.Value = perimBuff.ToString(CultureInfo.CurrentCulture);
								break;
							}
						} else if (possiblePerimBuffers.Count == 0) {
							perimBufferCell.Value = Resources.NA;
						} else {
							perimBufferCell.Value = string.Empty;
						}
						// set read only if no fc for buffer
						perimBufferCell.ReadOnly = possiblePerimBuffers.Count == 0;

						// initialize perim fc cell
						DataGridViewComboBoxCell perimFcCell = (DataGridViewComboBoxCell) row.Cells[GRID_COL_PERIM_FC];
						// fill it again, because the displayed fc captions may be changed
						perimFcCell.Items.Clear();
						perimFcCell.Items.Add(noPerimeterFcComboBoxEntry);
						foreach (FeatureClass featureClass in perimeterFeatureClasses) { 
							perimFcCell.Items.Add(new KeyValuePair<long, string>(featureClass.ID, featureClass.Caption));
						}

						// internal set values in dictionary, because no real changing happend.
						if (possiblePerimFcIds.Count == 1) {
							FeatureClass perimFc = null;
							foreach (long perimFcId in possiblePerimFcIds) {
								perimFc = Connection.FeatureClasses[perimFcId];
								break;
							}

							if (perimFc != null) {
								perimFcCell.Value = perimFc.ID;
							} else {
								perimFcCell.Value = noPerimeterFcComboBoxEntry.Key;
							}
						} else if (possiblePerimFcIds.Count > 1) {
							// more than one perimeter Fc for that topic
							perimFcCell.Items.Add(moreThanOnePerimeterFcInTopicComboBoxEntry);
							perimFcCell.Value = moreThanOnePerimeterFcInTopicComboBoxEntry.Key;
						} else {
							perimFcCell.Value = noPerimeterFcComboBoxEntry.Key;
						}
						perimFcCell.ReadOnly = possiblePerimFcIds.Count == 0;
					}
				}
			}
		}

		/// <summary>
		/// Groups the maps by topic. Feature classes that are themselves the perimeter of another
		/// class are left out, matching FeatureClassesToPerimFc. A missing perimeter becomes -1 and
		/// a missing buffer 0. The two sets collect every ID and buffer in use, for the summary
		/// combo box.
		/// </summary>
		private void AnalyseCurrentSettings(out MultiHashMap<Topic, long, List<long>> topicToPerimeterFcIds, out MultiHashMap<Topic, double, List<double>> topicToPerimeterBuffers, out HashSet<long> usedPerimeterFcs, out HashSet<double> usedPerimeterBuffersForNonPerimeterFcs) {
			HashSet<FeatureClass> perimFeatureClasses = new HashSet<FeatureClass>();
			// get perimeter fc
			foreach (FeatureClass fc in fcToPerimFc.Keys) {
				if (fcToPerimFc[fc] != null) {
					perimFeatureClasses.Put(fcToPerimFc[fc]);
				}
			}

			topicToPerimeterFcIds = new MultiHashMap<Topic, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);
			topicToPerimeterBuffers = new MultiHashMap<Topic, double, List<double>>(ContainerManipulators.ListManipulator<double>.Instance);
			usedPerimeterBuffersForNonPerimeterFcs = new HashSet<double>();
			usedPerimeterFcs = new HashSet<long>();

			foreach (KeyValuePair<FeatureClass, FeatureClass> pair in fcToPerimFc) {
				FeatureClass topologyFc = pair.Key;
				FeatureClass perimFc = pair.Value;
				double perimBuffer;
				if (!fcToPerimBuffer.TryGetValue(topologyFc, out perimBuffer)) {
					perimBuffer = 0;
				}
				// Skipped classes contribute neither an ID nor a buffer, so their values do not
				// affect the grid or the summary.
				if (!perimFeatureClasses.Contains(topologyFc)) {
					// do not allow to set perimeter feature class to topology fc if that fc is perimeter feature class of another fc
					long perimFcId = noPerimeterFcKey;
					if (perimFc != null) {
						perimFcId = perimFc.ID;
					}
					usedPerimeterBuffersForNonPerimeterFcs.Put(perimBuffer);
					usedPerimeterFcs.Put(perimFcId);
					topicToPerimeterFcIds.PutValue(topologyFc.ParentTopic, perimFcId);
					topicToPerimeterBuffers.PutValue(topologyFc.ParentTopic, perimBuffer);
				}
			}
			// A topic that only holds perimeter classes still gets a row, with the "none" key and
			// a buffer of 0.
			foreach (FeatureClass perimFc in perimFeatureClasses) {
				if (!topicToPerimeterFcIds.ContainsKey(perimFc.ParentTopic) || !topicToPerimeterBuffers.ContainsKey(perimFc.ParentTopic)) {
					// add that topic missing at the end, as these topics may also exist in simple topologies
					topicToPerimeterFcIds.PutValue(perimFc.ParentTopic, noPerimeterFcKey);
					topicToPerimeterBuffers.PutValue(perimFc.ParentTopic, 0);
				} 
			}
		}

		/// <summary>
		/// Invalid text is replaced by 0.005 in the box. The resulting value is written for every
		/// feature class, and only the grid is redrawn, leaving the combo box selection as it is.
		/// </summary>
		private void ApplyActualPerimeterInTextBox() {
			double newPerimeter;
			if (!GetPerimeterBufferValue(tbxPerimeterBuffer.Text, out newPerimeter)) {
				tbxPerimeterBuffer.Text = newPerimeter.ToString(CultureInfo.CurrentCulture);
			}

			HashMap<FeatureClass, double> fcToPerimBufferClone = fcToPerimBuffer.Clone();
			foreach (FeatureClass fc in fcToPerimBufferClone.Keys) {
				fcToPerimBuffer[fc] = newPerimeter;
			}
			ApplySettingsInDataGrid(false);
		}

		/// <summary>
		/// Accepts a value only if it parses as a double in the current culture and its invariant
		/// text then parses as a decimal. Otherwise it supplies 0.005 and returns false. For
		/// example, "NaN" parses as a double, but "NaN" is not a decimal, so the result is 0.005.
		/// </summary>
		private bool GetPerimeterBufferValue(string value, out double perimeterValue) {
			decimal newPerimeterDecimal;
			if (!double.TryParse(value, out perimeterValue) || !decimal.TryParse(perimeterValue.ToString(CultureInfo.InvariantCulture), out newPerimeterDecimal)) {
				perimeterValue = 0.005;
				return false;
			} else {
				return true;
			}
		}

		#endregion

		#region helping methods
		/// <summary>
		/// Without job support, both panels are disabled. Otherwise the perimeter panel follows the
		/// checkbox, and the locking-type panel stays disabled once the connection is already
		/// job-enabled.
		/// </summary>
		private void SetJobEnabledDisabled() {
            if (SupportsJob) {
				panelPerimeterSettings.Enabled = cbxEnableJobs.Checked;
				if (documentExists && Connection.IsJobEnabled) {
					panelFeatureLockingType.Enabled = false;
				} else {
					panelFeatureLockingType.Enabled = cbxEnableJobs.Checked;
				}
			} else {
				panelFeatureLockingType.Enabled = false;
				panelPerimeterSettings.Enabled = false;
			}


		}

		/// <summary>
		/// For a job-enabled connection with the box checked, it reads the all-users
		/// JOB_LOCKING_ENABLED setting into both the checkbox and the baseline. In every other case
		/// it only clears the checkbox and leaves the baseline unchanged.
		/// </summary>
		private void SetJobLockingUI() {
			cbxLockJobs.Enabled = cbxEnableJobs.Checked;

			if (documentExists && Connection.IsJobEnabled && cbxEnableJobs.Checked) {

				cbxLockJobs.Checked = JobCanBeLocked = Connection.GetSettings().ReadBoolean("TOPOBASE.JOBS.OPTIONS", "JOB_LOCKING_ENABLED", Dependency.AllUsers);


			} else {
				cbxLockJobs.Checked = false;
			}
		}

		/// <summary>
		/// The guard flag is reset in finally, so a failing settings read cannot leave the
		/// confirmation dialog turned off.
		/// </summary>
		private void SetJobClearHistoryUI() {
			try {
				initializeWorkJobClearHistory = true;

				cbxClearHistory.Enabled = cbxEnableJobs.Checked;
				if (documentExists && Connection.IsJobEnabled && cbxEnableJobs.Checked) {

					// Reads JOB_CLEAR_LIVE_HISTORY for all users with a default of false, and
					// stores it as the baseline for SaveJobClearHistoryStatus.
					cbxClearHistory.Checked = JobClearHistory = ((SettingsBase) Connection.GetSettings()).ReadBoolean("TOPOBASE.JOBS.OPTIONS", "JOB_CLEAR_LIVE_HISTORY", Dependency.AllUsers, false);


				} else {
					cbxClearHistory.Checked = false;
				}
			} finally {
				initializeWorkJobClearHistory = false;
			}
		}

		/// <summary>
		/// Besides flipping visibility, it resizes the perimeter panel to the header alone or to
		/// header plus advanced panel, and swaps the expander icon.
		/// </summary>
		private void ToggleAdvandPerimeterSettings() {
			if (panelAdvancedPerimeterSettings.Visible) {
				panelAdvancedPerimeterSettings.Visible = false;
				panelPerimeterSettings.Height = panelPerimeterSettingsHeader.Height;
				picBoxAdPerimSettingsExpander.Image = IconAsImage.ExpanderExpand;
			} else {
				panelAdvancedPerimeterSettings.Visible = true;
				panelPerimeterSettings.Height = panelPerimeterSettingsHeader.Height + panelAdvancedPerimeterSettings.Height;
				picBoxAdPerimSettingsExpander.Image = IconAsImage.ExpanderCollapse;
			}
		}

		/// <summary>
		/// Sets the enable checkbox from the connection and locks it with an error message when
		/// jobs cannot be turned off or are not supported, then re-initialises every sub-panel. The
		/// order matters: SetJobEnabledDisabled runs after InitPerimeterPanel and overrides the
		/// Enabled state that one sets.
		/// </summary>
		private void RefreshUI() {
			cbxEnableJobs.Enabled = true;

			if (documentExists) {
                // Set job settings in dialog (checkbox and perimeter configuration)
				cbxEnableJobs.Checked = Connection.IsJobEnabled;

				// When jobs are enabled and cannot be disabled, the checkbox is locked and the
				// error provider shows the reason.
				if (document.Connection.IsJobEnabled) {
					String jobDisablePossibleReason;
					if (document.Connection.JobDisablePossible(out jobDisablePossibleReason)) {
						enableJobsErrorProvider.Clear();
					} else {
						cbxEnableJobs.Enabled = false;
						enableJobsErrorProvider.SetError(cbxEnableJobs, jobDisablePossibleReason);
					}

					rbOptimisticLocking.Checked = document.Connection.DefaultFeatureLockingType == FeatureLockingType.OptimisticLocking;
					rbPessimisticLocking.Checked = document.Connection.DefaultFeatureLockingType == FeatureLockingType.PessimisticLocking;
				} else {
					String diabledReason = null;
					if (Connection.Identifier.DatabaseType == "Oracle") {
						IDatabaseVersion dbVersion = Factory.GetInstance(Connection).CreateDatabaseInfo(Connection).GetDatabaseVersion();
						if (dbVersion.CompareVersionTo(11) >= 0 && dbVersion.CompareVersionTo(11, 1, 0, 7) < 0) {
							StringBuilder sb = new StringBuilder();
							int[] versionNumbers = dbVersion.VersionNumbers;
							for (int i = 0; i < 4 && i < versionNumbers.Length; i++) {
								sb.Append(versionNumbers[i]);
								sb.Append('.');
							}
							sb.Length--; // remove last '.'
                            diabledReason = string.Format(Resources.JobsNotSupportedWithOracle_11_1,sb);
						}
					}

					if (!string.IsNullOrEmpty(diabledReason)) {
						cbxEnableJobs.Enabled = false;
						enableJobsErrorProvider.SetError(cbxEnableJobs, diabledReason);
					}
				}
			} else {
				cbxEnableJobs.Checked = false;
			}

			InitPerimeterPanel();
			InitWarningPanel();
			SetJobEnabledDisabled();
			SetJobLockingUI();
			SetJobClearHistoryUI();

			// Without job support the whole control is disabled, after the sub-panels have already
			// been set up.
			if (!SupportsJob) {
				Enabled = false;
			}
		}

		/// <summary>
		/// Candidates are polygon feature classes whose table exists and which are not an area
		/// topology's polygon class or an intersection's feature class. With jobEnabled set, only
		/// job-enabled classes qualify. A job-enabled class that already has its own perimeter
		/// feature class is left out. The list is sorted by caption.
		/// </summary>
		private List<FeatureClass> GetPerimeterFeatureClasses(bool jobEnabled) {
			HashSet<FeatureClass> areaTopologyFcs = new HashSet<FeatureClass>();
			foreach (Topology topo in Connection.Topologies) {
				AreaTopology aTopo = topo as AreaTopology;
				if (aTopo != null) {
					areaTopologyFcs.Add(aTopo.PolygonClass);
				}
			}
			foreach (Intersection intersection in Connection.Intersections) {
				if (intersection.IntersectionFeatureClass != null) {
					areaTopologyFcs.Add(intersection.IntersectionFeatureClass);
				}
			}

			List<FeatureClass> perimFcs = new List<FeatureClass>();

			foreach (FeatureClass fc in Connection.FeatureClasses) {
				if (fc.Type == FeatureClassType.Polygon && !areaTopologyFcs.Contains(fc) && !fc.TableDoesNotExist) {
					if (!jobEnabled || fc.IsJobEnabled) {
						if (!fc.IsJobEnabled || fc.PerimeterFeatureClass == null) {
							perimFcs.Add(fc);
						}
					}
				}
			}

			// sort list
			perimFcs.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

			return perimFcs;
		}

		/// <summary>
		/// Sizes the columns to their content, then only widens them. The available width is the
		/// grid width minus a 2-pixel border, the row headers, and the scroll bar when the rows
		/// exceed the visible height. For example, a content width of 200 in 300 available pixels
		/// gives a factor of 1.5, so an 80-pixel column becomes 120.
		/// </summary>
		private void SetDataGridColumnWidth() {
			dataGridPerimeterSettings.AutoResizeColumns();
			int gridWidth = dataGridPerimeterSettings.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
			int gridSetWidth = (dataGridPerimeterSettings.Width-2);
			if (dataGridPerimeterSettings.RowHeadersVisible) {
				gridSetWidth -= dataGridPerimeterSettings.RowHeadersWidth;
			}

			int gridHeight = (dataGridPerimeterSettings.Height - 2) - (dataGridPerimeterSettings.ColumnHeadersVisible
				                                                           ? dataGridPerimeterSettings.ColumnHeadersHeight
				                                                           : 0);
			if (dataGridPerimeterSettings.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > gridHeight) {
				// has to shorten, because of scroll bar
				gridSetWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			if (gridWidth < gridSetWidth && gridWidth > 0) {
				float factor = gridSetWidth*1f/gridWidth;
				for (int i = 0; i < dataGridPerimeterSettings.Columns.Count; i++) {
					dataGridPerimeterSettings.Columns[i].Width = (int) (dataGridPerimeterSettings.Columns[i].Width * factor);
				}
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Writes the all-users locking setting only when the checkbox differs from the baseline,
		/// then moves the baseline so a repeated call does not write again.
		/// </summary>
		public void SaveJobLockStatus() {
			if (JobCanBeLocked != cbxLockJobs.Checked) {
				((SettingsBase) Connection.GetSettings()).Write("TOPOBASE.JOBS.OPTIONS", "JOB_LOCKING_ENABLED", Dependency.AllUsers, cbxLockJobs.Checked);
                JobCanBeLocked = cbxLockJobs.Checked;
			}
		}

		/// <summary>
		/// Same rule as SaveJobLockStatus, for the clear-history setting.
		/// </summary>
		internal void SaveJobClearHistoryStatus() {
			if (JobClearHistory != cbxClearHistory.Checked) {
				((SettingsBase) Connection.GetSettings()).Write("TOPOBASE.JOBS.OPTIONS", "JOB_CLEAR_LIVE_HISTORY", Dependency.AllUsers, cbxClearHistory.Checked);
				JobClearHistory = cbxClearHistory.Checked;
			}
		}
		#endregion
		
		/// <summary>
		/// Scales the error provider icon from 16 pixels to the current DPI.
		/// </summary>
		private void ResizeErrorIcon() {
			int newSideLength = ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(16);
			
			enableJobsErrorProvider.Icon = Icons.ResizeIcon(enableJobsErrorProvider.Icon, new System.Drawing.Size(newSideLength, newSideLength));
        }

		#region designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.Panel pnlSeperatorFeatureLockingType;
		private System.Windows.Forms.Label lblFeatureLockingType;
		private System.Windows.Forms.Panel pnlSeperatorPerimSettings;
		private System.Windows.Forms.Label lblPerimeterSettings;
		private System.Windows.Forms.RadioButton rbOptimisticLocking;
		private System.Windows.Forms.RadioButton rbPessimisticLocking;
		private System.Windows.Forms.Label lblDescriptionPerimeter;
		private System.Windows.Forms.CheckBox cbxEnableJobs;
		private System.Windows.Forms.Panel panelAll;
		private System.Windows.Forms.Panel panelContent;
		private System.Windows.Forms.Panel panelPerimeterSettings;
		private System.Windows.Forms.Panel panelInvalidJobSettings;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label lblWarningInfo;
		private System.Windows.Forms.Button btnRepair;
		private System.Windows.Forms.Panel panelFeatureLockingType;
		private System.Windows.Forms.DataGridView dataGridPerimeterSettings;
		private System.Windows.Forms.Panel panelAdvancedPerimeterSettings;
		private System.Windows.Forms.Panel panelPerimeterSettingsHeader;
		private System.Windows.Forms.PictureBox picBoxAdPerimSettingsExpander;
		private System.Windows.Forms.Label lblAdvPerimSettingsExpand;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbxPerimeterFc;
		private System.Windows.Forms.TextBox tbxPerimeterBuffer;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelEnableJobs;
		private System.Windows.Forms.ErrorProvider enableJobsErrorProvider;
		private System.Windows.Forms.CheckBox cbxLockJobs;
		private System.Windows.Forms.CheckBox cbxClearHistory;

		/// <summary>
		/// Detaches the MetaTablesLoaded handler from the document's connection before the child
		/// components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && documentExists && Connection != null) { Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded; }
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child controls, applies the localized resources and wires the event handlers
		/// used above.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobSettingsPanel));
			this.label25 = new System.Windows.Forms.Label();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.pnlSeperatorFeatureLockingType = new System.Windows.Forms.Panel();
			this.cbxEnableJobs = new System.Windows.Forms.CheckBox();
			this.lblFeatureLockingType = new System.Windows.Forms.Label();
			this.pnlSeperatorPerimSettings = new System.Windows.Forms.Panel();
			this.lblPerimeterSettings = new System.Windows.Forms.Label();
			this.rbOptimisticLocking = new System.Windows.Forms.RadioButton();
			this.rbPessimisticLocking = new System.Windows.Forms.RadioButton();
			this.lblDescriptionPerimeter = new System.Windows.Forms.Label();
			this.panelAll = new System.Windows.Forms.Panel();
			this.panelContent = new System.Windows.Forms.Panel();
			this.panelEnableJobs = new System.Windows.Forms.Panel();
			this.cbxClearHistory = new System.Windows.Forms.CheckBox();
			this.cbxLockJobs = new System.Windows.Forms.CheckBox();
			this.panelPerimeterSettings = new System.Windows.Forms.Panel();
			this.panelAdvancedPerimeterSettings = new System.Windows.Forms.Panel();
			this.dataGridPerimeterSettings = new System.Windows.Forms.DataGridView();
			this.panelPerimeterSettingsHeader = new System.Windows.Forms.Panel();
			this.tbxPerimeterBuffer = new System.Windows.Forms.TextBox();
			this.lblUnit = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbxPerimeterFc = new System.Windows.Forms.ComboBox();
			this.lblAdvPerimSettingsExpand = new System.Windows.Forms.Label();
			this.picBoxAdPerimSettingsExpander = new System.Windows.Forms.PictureBox();
			this.panelFeatureLockingType = new System.Windows.Forms.Panel();
			this.panelInvalidJobSettings = new System.Windows.Forms.Panel();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.btnRepair = new System.Windows.Forms.Button();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.lblWarningInfo = new System.Windows.Forms.Label();
			this.enableJobsErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).BeginInit();
			this.panelAll.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelEnableJobs.SuspendLayout();
			this.panelPerimeterSettings.SuspendLayout();
			this.panelAdvancedPerimeterSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.dataGridPerimeterSettings)).BeginInit();
			this.panelPerimeterSettingsHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.picBoxAdPerimSettingsExpander)).BeginInit();
			this.panelFeatureLockingType.SuspendLayout();
			this.panelInvalidJobSettings.SuspendLayout();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.enableJobsErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// pictureBox6
			// 
			resources.ApplyResources(this.pictureBox6, "pictureBox6");
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.TabStop = false;
			// 
			// pnlSeperatorFeatureLockingType
			// 
			resources.ApplyResources(this.pnlSeperatorFeatureLockingType, "pnlSeperatorFeatureLockingType");
			this.pnlSeperatorFeatureLockingType.BackColor = System.Drawing.Color.Gray;
			this.pnlSeperatorFeatureLockingType.Name = "pnlSeperatorFeatureLockingType";
			// 
			// cbxEnableJobs
			// 
			resources.ApplyResources(this.cbxEnableJobs, "cbxEnableJobs");
			this.cbxEnableJobs.AutoEllipsis = true;
			this.cbxEnableJobs.Name = "cbxEnableJobs";
			this.cbxEnableJobs.UseVisualStyleBackColor = true;
			this.cbxEnableJobs.CheckedChanged += new System.EventHandler(this.cbxEnableJobs_CheckedChanged);
			// 
			// lblFeatureLockingType
			// 
			resources.ApplyResources(this.lblFeatureLockingType, "lblFeatureLockingType");
			this.lblFeatureLockingType.Name = "lblFeatureLockingType";
			// 
			// pnlSeperatorPerimSettings
			// 
			resources.ApplyResources(this.pnlSeperatorPerimSettings, "pnlSeperatorPerimSettings");
			this.pnlSeperatorPerimSettings.BackColor = System.Drawing.Color.Gray;
			this.pnlSeperatorPerimSettings.Name = "pnlSeperatorPerimSettings";
			// 
			// lblPerimeterSettings
			// 
			resources.ApplyResources(this.lblPerimeterSettings, "lblPerimeterSettings");
			this.lblPerimeterSettings.Name = "lblPerimeterSettings";
			// 
			// rbOptimisticLocking
			// 
			resources.ApplyResources(this.rbOptimisticLocking, "rbOptimisticLocking");
			this.rbOptimisticLocking.Name = "rbOptimisticLocking";
			this.rbOptimisticLocking.TabStop = true;
			this.rbOptimisticLocking.UseVisualStyleBackColor = true;
			// 
			// rbPessimisticLocking
			// 
			resources.ApplyResources(this.rbPessimisticLocking, "rbPessimisticLocking");
			this.rbPessimisticLocking.Checked = true;
			this.rbPessimisticLocking.Name = "rbPessimisticLocking";
			this.rbPessimisticLocking.TabStop = true;
			this.rbPessimisticLocking.UseVisualStyleBackColor = true;
			// 
			// lblDescriptionPerimeter
			// 
			resources.ApplyResources(this.lblDescriptionPerimeter, "lblDescriptionPerimeter");
			this.lblDescriptionPerimeter.Name = "lblDescriptionPerimeter";
			// 
			// panelAll
			// 
			this.panelAll.Controls.Add(this.panelContent);
			this.panelAll.Controls.Add(this.panelInvalidJobSettings);
			resources.ApplyResources(this.panelAll, "panelAll");
			this.panelAll.Name = "panelAll";
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.panelPerimeterSettings);
			this.panelContent.Controls.Add(this.panelFeatureLockingType);
			this.panelContent.Controls.Add(this.panelEnableJobs);
			resources.ApplyResources(this.panelContent, "panelContent");
			this.panelContent.Name = "panelContent";
			this.panelContent.AutoScroll = true;
			// 
			// panelEnableJobs
			// 
			resources.ApplyResources(this.panelEnableJobs, "panelEnableJobs");
			this.panelEnableJobs.Controls.Add(this.cbxClearHistory);
			this.panelEnableJobs.Controls.Add(this.cbxLockJobs);
			this.panelEnableJobs.Controls.Add(this.cbxEnableJobs);
			this.panelEnableJobs.Name = "panelEnableJobs";
			// 
			// cbxClearHistory
			// 
			resources.ApplyResources(this.cbxClearHistory, "cbxClearHistory");
			this.cbxClearHistory.AutoEllipsis = true;
			this.cbxClearHistory.Name = "cbxClearHistory";
			this.cbxClearHistory.UseVisualStyleBackColor = true;
			this.cbxClearHistory.CheckedChanged += new System.EventHandler(this.cbxClearHistory_CheckedChanged);
			// 
			// cbxLockJobs
			// 
			resources.ApplyResources(this.cbxLockJobs, "cbxLockJobs");
			this.cbxLockJobs.AutoEllipsis = true;
			this.cbxLockJobs.Name = "cbxLockJobs";
			this.cbxLockJobs.UseVisualStyleBackColor = true;
			// 
			// panelPerimeterSettings
			// 
			resources.ApplyResources(this.panelPerimeterSettings, "panelPerimeterSettings");
			this.panelPerimeterSettings.Controls.Add(this.panelAdvancedPerimeterSettings);
			this.panelPerimeterSettings.Controls.Add(this.panelPerimeterSettingsHeader);
			this.panelPerimeterSettings.Name = "panelPerimeterSettings";
			// 
			// panelAdvancedPerimeterSettings
			// 
			this.panelAdvancedPerimeterSettings.Controls.Add(this.dataGridPerimeterSettings);
			resources.ApplyResources(this.panelAdvancedPerimeterSettings, "panelAdvancedPerimeterSettings");
			this.panelAdvancedPerimeterSettings.Name = "panelAdvancedPerimeterSettings";
			// 
			// dataGridPerimeterSettings
			// 
			this.dataGridPerimeterSettings.AllowUserToAddRows = false;
			this.dataGridPerimeterSettings.AllowUserToDeleteRows = false;
			this.dataGridPerimeterSettings.AllowUserToResizeColumns = false;
			this.dataGridPerimeterSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dataGridPerimeterSettings, "dataGridPerimeterSettings");
			this.dataGridPerimeterSettings.Name = "dataGridPerimeterSettings";
			this.dataGridPerimeterSettings.RowHeadersVisible = false;
			this.dataGridPerimeterSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridPerimeterSettings.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPerimeterSettings_CellEndEdit);
			this.dataGridPerimeterSettings.Resize += new System.EventHandler(this.dataGridPerimeterSettings_Resize);
			// 
			// panelPerimeterSettingsHeader
			// 
			this.panelPerimeterSettingsHeader.Controls.Add(this.tbxPerimeterBuffer);
			this.panelPerimeterSettingsHeader.Controls.Add(this.lblUnit);
			this.panelPerimeterSettingsHeader.Controls.Add(this.label3);
			this.panelPerimeterSettingsHeader.Controls.Add(this.label2);
			this.panelPerimeterSettingsHeader.Controls.Add(this.cbxPerimeterFc);
			this.panelPerimeterSettingsHeader.Controls.Add(this.lblAdvPerimSettingsExpand);
			this.panelPerimeterSettingsHeader.Controls.Add(this.picBoxAdPerimSettingsExpander);
			this.panelPerimeterSettingsHeader.Controls.Add(this.lblPerimeterSettings);
			this.panelPerimeterSettingsHeader.Controls.Add(this.lblDescriptionPerimeter);
			this.panelPerimeterSettingsHeader.Controls.Add(this.pnlSeperatorPerimSettings);
			resources.ApplyResources(this.panelPerimeterSettingsHeader, "panelPerimeterSettingsHeader");
			this.panelPerimeterSettingsHeader.Name = "panelPerimeterSettingsHeader";
			// 
			// tbxPerimeterBuffer
			// 
			resources.ApplyResources(this.tbxPerimeterBuffer, "tbxPerimeterBuffer");
			this.tbxPerimeterBuffer.Name = "tbxPerimeterBuffer";
			this.tbxPerimeterBuffer.Enter += new System.EventHandler(this.tbxPerimeterBuffer_Enter);
			this.tbxPerimeterBuffer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxPerimeterBuffer_KeyDown);
			this.tbxPerimeterBuffer.Leave += new System.EventHandler(this.tbxPerimeterBuffer_Leave);
			// 
			// lblUnit
			// 
			resources.ApplyResources(this.lblUnit, "lblUnit");
			this.lblUnit.Name = "lblUnit";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.AutoEllipsis = true;
			this.label2.Name = "label2";
			// 
			// cbxPerimeterFc
			// 
			resources.ApplyResources(this.cbxPerimeterFc, "cbxPerimeterFc");
			this.cbxPerimeterFc.DisplayMember = "Value";
			this.cbxPerimeterFc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxPerimeterFc.Name = "cbxPerimeterFc";
			this.cbxPerimeterFc.ValueMember = "Key";
			this.cbxPerimeterFc.SelectedIndexChanged += new System.EventHandler(this.cbxPerimeterFc_SelectedIndexChanged);
			// 
			// lblAdvPerimSettingsExpand
			// 
			resources.ApplyResources(this.lblAdvPerimSettingsExpand, "lblAdvPerimSettingsExpand");
			this.lblAdvPerimSettingsExpand.AutoEllipsis = true;
			this.lblAdvPerimSettingsExpand.Name = "lblAdvPerimSettingsExpand";
			this.lblAdvPerimSettingsExpand.Click += new System.EventHandler(this.lblAdvPerimSettingsExpand_Click);
			// 
			// picBoxAdPerimSettingsExpander
			// 
			resources.ApplyResources(this.picBoxAdPerimSettingsExpander, "picBoxAdPerimSettingsExpander");
			this.picBoxAdPerimSettingsExpander.Name = "picBoxAdPerimSettingsExpander";
			this.picBoxAdPerimSettingsExpander.TabStop = false;
			this.picBoxAdPerimSettingsExpander.Click += new System.EventHandler(this.picBoxAdPerimSettingsExpander_Click);
			// 
			// panelFeatureLockingType
			// 
			resources.ApplyResources(this.panelFeatureLockingType, "panelFeatureLockingType");
			this.panelFeatureLockingType.Controls.Add(this.rbOptimisticLocking);
			this.panelFeatureLockingType.Controls.Add(this.rbPessimisticLocking);
			this.panelFeatureLockingType.Controls.Add(this.lblFeatureLockingType);
			this.panelFeatureLockingType.Controls.Add(this.pnlSeperatorFeatureLockingType);
			this.panelFeatureLockingType.Name = "panelFeatureLockingType";
			// 
			// panelInvalidJobSettings
			// 
			this.panelInvalidJobSettings.BackColor = System.Drawing.Color.Transparent;
			this.panelInvalidJobSettings.Controls.Add(this.groupBox);
			resources.ApplyResources(this.panelInvalidJobSettings, "panelInvalidJobSettings");
			this.panelInvalidJobSettings.Name = "panelInvalidJobSettings";
			// 
			// groupBox
			// 
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.BackColor = System.Drawing.Color.Transparent;
			this.groupBox.Controls.Add(this.btnRepair);
			this.groupBox.Controls.Add(this.pictureBox);
			this.groupBox.Controls.Add(this.lblWarningInfo);
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// btnRepair
			// 
			resources.ApplyResources(this.btnRepair, "btnRepair");
			this.btnRepair.Name = "btnRepair";
			this.btnRepair.UseVisualStyleBackColor = true;
			this.btnRepair.Click += new System.EventHandler(this.btnRepair_Click);
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// lblWarningInfo
			// 
			resources.ApplyResources(this.lblWarningInfo, "lblWarningInfo");
			this.lblWarningInfo.Name = "lblWarningInfo";
			// 
			// enableJobsErrorProvider
			// 
			this.enableJobsErrorProvider.ContainerControl = this;
			// 
			// JobSettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelAll);
			this.Controls.Add(this.label25);
			this.Controls.Add(this.pictureBox6);
			this.Name = "JobSettingsPanel";
			this.Load += new System.EventHandler(this.JobSettingsPanel_Load);
			((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).EndInit();
			this.panelAll.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelEnableJobs.ResumeLayout(false);
			this.panelPerimeterSettings.ResumeLayout(false);
			this.panelAdvancedPerimeterSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.dataGridPerimeterSettings)).EndInit();
			this.panelPerimeterSettingsHeader.ResumeLayout(false);
			this.panelPerimeterSettingsHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.picBoxAdPerimSettingsExpander)).EndInit();
			this.panelFeatureLockingType.ResumeLayout(false);
			this.panelFeatureLockingType.PerformLayout();
			this.panelInvalidJobSettings.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.enableJobsErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
