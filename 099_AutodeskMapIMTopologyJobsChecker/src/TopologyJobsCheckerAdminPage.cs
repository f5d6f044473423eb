/*
 * Builds an admin page where, for each topology, a user picks which job state transitions should
 * trigger topology checks and whether a transition may go ahead despite errors, plus one switch
 * that turns all these checks off. InitializeUI gathers the transitions, adds one grid column and
 * one header checkbox per transition, then fills the binding list with one
 * TopologyJobStateChangeSettings row per topology. Each row exposes its transitions as generated
 * bool properties through ICustomTypeDescriptor, so columns bind by name. Saving writes every row
 * back through the static accessors, which keep values in document settings for all users, keyed
 * by topology ID. Initialize must be called before Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.TopologyJobsChecker
{
	public partial class TopologyJobsCheckerAdminPage : UserControl
	{
		/// <summary>
		/// Theme and key of the global switch, used only by GetTopologyChecksDisabled and
		/// SetTopologyChecksDisabled.
		/// </summary>
		private const string SETTINGS_THEMA = "TopologyAndJobs";
		private const string SETTINGS_KEY_DISABLED = "AreaTopologyChecksOnJobChangesDisabled";
		/// <summary>
		/// Under this theme each key is a topology ID and each value a comma-separated list of
		/// transition IDs.
		/// </summary>
		private const string SETTINGS_THEMA_CHANGES = "TopologyAndJobs_CheckesOnJobChangesTransitions";
		/// <summary>
		/// Under this theme each key is a topology ID and each value the allow-on-error boolean.
		/// </summary>
		private const string SETTINGS_THEMA_CHANGE_ALLOWED = "TopologyAndJobs_JobChangeAllowedOnError";

		private Document Document { get; set; }

		/// <summary>
		/// Rebuilt by InitializeUI; this same list object is handed to every row, which iterates it
		/// when generating properties and when saving.
		/// </summary>
		private readonly ICollection<JobStateTransition> availableTransitions = new List<JobStateTransition>();

		/// <summary>
		/// Grid data source; string values are sorted with StringNumericComparer, other values with
		/// Comparer.Default.
		/// </summary>
		private readonly SortableBindingList<TopologyJobStateChangeSettings> dataSource =
			new SortableBindingList<TopologyJobStateChangeSettings>(new DefaultComparerWithStringNumericComparer());

		/// <summary>
		/// Header checkboxes above the grid; each Tag holds the grid column it mirrors, and
		/// cbAllowTransition is always added first.
		/// </summary>
		private readonly ICollection<CheckBox> checkboxes = new List<CheckBox>();

		/// <summary>
		/// Transition columns added at runtime, kept so InitializeDataGrid can remove them before
		/// rebuilding while the designer columns stay.
		/// </summary>
		private readonly ICollection<DataGridViewColumn> dinamicallyAddedColumns = new List<DataGridViewColumn>();

		/// <summary>
		/// Guards against the loop where a header checkbox writes cells, which raises
		/// CellValueChanged, which would set the checkbox again.
		/// </summary>
		private bool areCheckboxesAlreadyUpdating;
		private bool disableAll;
		/// <summary>
		/// Negated horizontal scroll position in pixels, added to each header checkbox X so it
		/// follows its scrolled column.
		/// </summary>
		private int horizontalScrollOffset;

		public TopologyJobsCheckerAdminPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// AutoGenerateColumns is turned off so only designer and transition columns appear; the
		/// ListChanged handler hides the header checkbox panel while there are no rows.
		/// </summary>
		public void Initialize([NotNull] Document document)
		{
			if (document == null) throw new ArgumentNullException("document");

			Document = document;
			dataGridView1.AutoGenerateColumns = false;
			dataGridView1.DataSource = dataSource;
			dataSource.ListChanged += (sender, e) =>
				{
					panelComboboxes.Visible = dataSource.Count > 0;
				};
		}

		/// <summary>
		/// Rescales designer bounds for high DPI and lines the buttons up at btnX; panelSettings
		/// gets the given width and fills the remaining height.
		/// </summary>
		public void ReLayoutUnderHiPPI(int width, int btnX)
		{
			lineLabel1.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(lineLabel1.Bounds);

			btnPassword.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(btnPassword.Bounds);
			btnPassword.Left = btnX;

			btnReset.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(btnReset.Bounds);
			btnReset.Left = btnX;

			btnSave.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(btnSave.Bounds);
			btnSave.Left = btnX;

			btnHelp.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(btnHelp.Bounds);
			btnHelp.Left = btnX;

			// Anchoring is cleared while the panel is moved and resized, so the anchors don't
			// change the explicit size, and then restored.
			panelSettings.Anchor = AnchorStyles.None;
			panelSettings.Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(panelSettings.Location);
			panelSettings.Width = width;
			panelSettings.Height = Height - panelSettings.Top;
			panelSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			cbDisableAll.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(cbDisableAll.Bounds);
			lblDoFollowing.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(lblDoFollowing.Bounds);
			panelComboboxes.Bounds = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(panelComboboxes.Bounds);

			foreach (DataGridViewColumn column in dataGridView1.Columns)
			{
				column.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(column.Width);
			}
		}

		private void TopologyJobsCheckerAdminPage_Load(object sender, EventArgs e)
		{
			// In the designer there is no Document, so nothing is loaded.
			if (DesignMode) return;

			if (Document == null)
			{
				throw new InvalidOperationException("The property Document is still null, please call the method Initialize before the event Load occurs.");
			}

			// After metadata reloads, the page is rebuilt so new topologies and transitions
			// appear.
			Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;

			InitializeUI();
		}

		private void TopologyJobsCheckerAdminPage_Disposed(object sender, EventArgs e)
		{
			// Both handlers are removed; the Paint handler may still be attached if metadata
			// loaded but no paint followed.
			Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
			Paint -= TopologyJobsCheckerAdminPage_Paint;
		}

		private void Connection_MetaTablesLoaded(object sender, EventArgs e)
		{
			// The rebuild is deferred to the next Paint instead of running inside the connection
			// event.
			Paint += TopologyJobsCheckerAdminPage_Paint;
		}

		private void TopologyJobsCheckerAdminPage_Paint(object sender, PaintEventArgs e)
		{
			// Detaches itself first, so each metadata reload causes one rebuild only.
			Paint -= TopologyJobsCheckerAdminPage_Paint;
			InitializeUI();
		}

		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Errors that carry an exception are rethrown rather than handled by the grid.
			if (e.Exception == null)
				return;
			e.ThrowException = true;
		}

		private void dataGridView1_Scroll(object sender, ScrollEventArgs e)
		{
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				// For example, scrolling right by 40 pixels stores -40, moving every header
				// checkbox 40 pixels left.
				horizontalScrollOffset = -e.NewValue;
				UpdateCheckboxLocation();
			}
		}

		private void dataGridView1_RowHeadersWidthChanged(object sender, EventArgs e)
		{
			UpdateCheckboxLocation();
		}

		private void dataGridView1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			UpdateCheckboxLocation();
		}

		private void dataGridView1_Resize(object sender, EventArgs e)
		{
			// A resize can change the scroll position without a Scroll event, so it is read again
			// here.
			horizontalScrollOffset = -dataGridView1.HorizontalScrollingOffset;
			UpdateCheckboxLocation();
		}

		/// <summary>
		/// Copies the header checkbox state into every row's cell in its tagged column, while the
		/// guard stops CellValueChanged from recomputing the header meanwhile.
		/// </summary>
		private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			if (areCheckboxesAlreadyUpdating)
				return;

			try
			{
				areCheckboxesAlreadyUpdating = true;

				CheckBox senderCheckbox = (CheckBox)sender;
				// The Tag is a column object, so its index is looked up to address the cells.
				DataGridViewCheckBoxColumn columnToUpdateValue = (DataGridViewCheckBoxColumn)senderCheckbox.Tag;
				int index = dataGridView1.Columns.IndexOf(columnToUpdateValue);
				foreach (DataGridViewRow row in dataGridView1.Rows)
				{
					var checkBoxCell = (DataGridViewCheckBoxCell)row.Cells[index];
					checkBoxCell.Value = senderCheckbox.Checked;
				}
			}
			finally
			{
				areCheckboxesAlreadyUpdating = false;
			}
		}

		/// <summary>
		/// Recomputes the header checkbox of the changed column from all rows: Checked if every
		/// value is true, Unchecked if every value is false (a null cell counts as false),
		/// Indeterminate at the first disagreement. For example true, true, false gives
		/// Indeterminate; with no rows it stays Unchecked. Only ColumnIndex is used, which lets the
		/// DataBindingComplete handler pass row 0 for any column.
		/// </summary>
		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (areCheckboxesAlreadyUpdating)
				return;

			try
			{
				areCheckboxesAlreadyUpdating = true;

				int columnIndex = e.ColumnIndex;
				DataGridViewColumn column = dataGridView1.Columns[columnIndex];
				// Returning here still runs the finally block, which clears the guard.
				if (!(column is DataGridViewCheckBoxColumn))
					return;

				foreach (CheckBox checkBox in checkboxes)
				{
					if (checkBox.Tag == column)
					{
						bool first = true;
						bool tempResult = false;
						CheckState checkstate = CheckState.Unchecked;
						foreach (DataGridViewRow row in dataGridView1.Rows)
						{
							var checkBoxCell = (DataGridViewCheckBoxCell)row.Cells[columnIndex];
							bool value = (Boolean?)checkBoxCell.Value ?? false;
							if (first)
							{
								tempResult = value;
								checkstate = tempResult ? CheckState.Checked : CheckState.Unchecked;
								first = false;
							}
							else if (tempResult != value)
							{
								checkstate = CheckState.Indeterminate;
								break;
							}
						}
						checkBox.CheckState = checkstate;
						break;
					}
				}
			}
			finally
			{
				areCheckboxesAlreadyUpdating = false;
			}
		}

		private void cbDisableAll_CheckedChanged(object sender, EventArgs e)
		{
			// Only the UI state changes here; the flag is stored when Save is clicked.
			disableAll = cbDisableAll.Checked;
			SetEnableState();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveSettingsInDatabse();
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// Rebuilds everything from stored settings, so unsaved edits are lost.
			InitializeUI();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			Document.ApplicationObject.ShowHelp(Properties.Resources.help_TopologyJobsCheckerDocumentOptions);
		}

		private void btnPassword_Click(object sender, EventArgs e)
		{
			var frm = new AdminFormJobSelectPwd(Document);
			frm.ShowDialog();
		}

		/// <summary>
		/// Centres each header checkbox over its column: 2 pixels plus the widths of all earlier
		/// columns, plus half of (column width minus divider minus checkbox width) rounded up, plus
		/// the row header width if visible, plus the scroll offset. For example, after a 150 pixel
		/// first column, a 70 pixel column with no divider and a 15 pixel checkbox gives 2 + 150 +
		/// ceil(27.5) = 180. A checkbox is hidden unless it lies right of the frozen first column.
		/// </summary>
		private void UpdateCheckboxLocation()
		{
			if (checkboxes != null)
			{
				foreach (CheckBox checkBox in checkboxes)
				{
					DataGridViewColumn column = (DataGridViewColumn)checkBox.Tag;
					int left = 2;
					for (int i = 0; i < column.Index; i++)
					{
						left += dataGridView1.Columns[i].Width;
					}

					checkBox.Left = left + ((int)Math.Ceiling((column.Width - column.DividerWidth - checkBox.Width) / 2D)) + (dataGridView1.RowHeadersVisible ? dataGridView1.RowHeadersWidth : 0) + horizontalScrollOffset;
					checkBox.Visible = checkBox.Left > dataGridView1.Columns[0].Width + (dataGridView1.RowHeadersVisible ? dataGridView1.RowHeadersWidth : 0);
				}
			}
		}

		/// <summary>
		/// Each new row reads its own stored transitions and flag in its constructor; the global
		/// flag goes into disableAll only, and InitializeUI then copies it to cbDisableAll.
		/// </summary>
		private void LoadSettingsFromDatabase()
		{
			dataSource.Clear();
			foreach (Topology topology in Document.Connection.Topologies)
			{
				dataSource.Add(new TopologyJobStateChangeSettings(topology, Document, availableTransitions));
			}

			disableAll = GetTopologyChecksDisabled(Document);
		}
		/// <summary>
		/// The global flag is written first, then each row writes its own topology keys.
		/// </summary>
		private void SaveSettingsInDatabse()
		{
			SetTopologyChecksDisabled(Document, disableAll);

			foreach (TopologyJobStateChangeSettings setting in dataSource)
			{
				setting.Save();
			}
		}

		/// <summary>
		/// Order matters: transitions must be collected before the grid columns are built from them
		/// and before rows generate their properties from the same list; checkboxes are positioned
		/// only after the columns exist.
		/// </summary>
		private void InitializeUI()
		{
			availableTransitions.Clear();
			foreach (JobStateTransition transition in Document.Connection.JobStateTransitions)
			{
				// Transitions of type 'D' get no column and no row property.
				if (transition.Type == 'D')
					continue;

				availableTransitions.Add(transition);
			}

			InitializeDataGrid();

			LoadSettingsFromDatabase();

			UpdateCheckboxLocation();

			// After binding, each column gets a simulated cell change so every header checkbox
			// shows the loaded values; non-checkbox columns return early.
			dataGridView1.DataBindingComplete += (sender, e) =>
				{
					for (int i = 0; i < dataGridView1.Columns.Count; i++)
					{
						dataGridView1_CellValueChanged(null, new DataGridViewCellEventArgs(i, 0));
					}
				};
			// Setting Checked raises CheckedChanged only when the value changes, so SetEnableState
			// is also called directly.
			cbDisableAll.Checked = disableAll;
			SetEnableState();
		}

		/// <summary>
		/// Removes the previous transition columns and checkboxes, then registers cbAllowTransition
		/// with its designer column. New columns are inserted from index 1, between the topology
		/// column and the allow-on-error column, which ends up last.
		/// </summary>
		private void InitializeDataGrid()
		{
			foreach (DataGridViewColumn column in dinamicallyAddedColumns)
			{
				dataGridView1.Columns.Remove(column);
			}

			foreach (CheckBox checkbox in checkboxes)
			{
				panelComboboxes.Controls.Remove(checkbox);
			}

			checkboxes.Clear();
			dinamicallyAddedColumns.Clear();

			cbAllowTransition.Tag = ColumnAllowTransitionWithErrors;
			checkboxes.Add(cbAllowTransition);
			if (!panelComboboxes.Controls.Contains(cbAllowTransition))
			{
				panelComboboxes.Controls.Add(cbAllowTransition);
			}

			DataGridViewCheckBoxColumn checkBoxColumn = null;
			int columnIndex = 1;
			// Base column width of 70 pixels, scaled for the current DPI.
			int stdWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(70);
			foreach (JobStateTransition transition in availableTransitions)
			{
				JobState predecessor = transition.PredecessorState, successor = transition.SuccessorState;

				// When a state object is missing, its numeric ID is shown instead of a name.
				string predName = predecessor == null ? transition.PredecessorStateID.ToString() : predecessor.Name,
				       succName = successor == null ? transition.SuccessorStateID.ToString() : successor.Name;

				// DataPropertyName must match the row's generated property name, for example
				// transition ID 12 binds to "Transition12Checked".
				checkBoxColumn = new DataGridViewCheckBoxColumn
					{
                        Width = stdWidth,
						HeaderText =
							string.Format(Properties.Resources.TransitionRepresentation, predName, succName),
						ToolTipText =
							string.Format(Properties.Resources.ColumnToolTip, predName.ToLower(), succName.ToLower()),
						DataPropertyName =
							string.Format(TopologyJobStateChangeSettings.TRANSITION_PROPERTY_FORMAT, transition.ID),
						SortMode = DataGridViewColumnSortMode.Automatic
					};

				dataGridView1.Columns.Insert(columnIndex++, checkBoxColumn);
				dinamicallyAddedColumns.Add(checkBoxColumn);

				// Takes the size and vertical position of the designer checkbox; its X position is
				// set later by UpdateCheckboxLocation.
				var newCheckbox = new CheckBox {Top = cbAllowTransition.Top, Size = cbAllowTransition.Size, Tag = checkBoxColumn};
				checkboxes.Add(newCheckbox);
				panelComboboxes.Controls.Add(newCheckbox);
			}

			// The last transition column gets a 3 pixel divider and 3 more pixels of width,
			// setting it apart from the allow-on-error column.
			if (checkBoxColumn != null)
			{
				checkBoxColumn.Width += 3;
				checkBoxColumn.DividerWidth = 3;
			}

			foreach (CheckBox checkBox in checkboxes)
			{
				toolTip1.SetToolTip(checkBox, Properties.Resources.CheckboxToolTip);
				checkBox.CheckedChanged += checkBox_CheckedChanged;
			}
		}

		private void SetEnableState()
		{
			// While the switch is on, the whole settings panel is disabled and rows reject edits.
			panelSettings.Enabled = !disableAll;
			dataSource.AllowEdit = !disableAll;
		}

		public static bool GetTopologyChecksDisabled(Document doc)
		{
			// Returns false when nothing is stored.
			return doc.Settings.ReadBoolean(SETTINGS_THEMA, SETTINGS_KEY_DISABLED, Dependency.AllUsers, false);
		}

		public static void SetTopologyChecksDisabled(Document doc, bool disabled)
		{
			doc.Settings.Write(SETTINGS_THEMA, SETTINGS_KEY_DISABLED, Dependency.AllUsers, disabled);
		}

		/// <summary>
		/// Reads the stored ID list for the topology and maps each ID to a current transition. For
		/// example "3,7,x,99" yields transitions 3 and 7, skips "x" because it doesn't parse, and
		/// skips 99 if no such transition exists. A missing or empty value gives an empty list.
		/// Lookup uses all transitions, including type 'D'.
		/// </summary>
		public static ICollection<JobStateTransition> GetJobStateChangesToCheck(Document doc, Topology topology)
		{
			List<JobStateTransition> result = new List<JobStateTransition>();

			string instruction = doc.Settings.ReadString(SETTINGS_THEMA_CHANGES, topology.ID.ToString(CultureInfo.InvariantCulture), Dependency.AllUsers);

			if (instruction == null || string.Empty.Equals(instruction))
				return result;

			HashMap<long, JobStateTransition> availableTransitions = new HashMap<long, JobStateTransition>();
			foreach (JobStateTransition transition in doc.Connection.JobStateTransitions)
			{
				availableTransitions.Add(transition.ID, transition);
			}

			string[] valueIdList = instruction.Split(',');

			JobStateTransition value = null;
			foreach (string s in valueIdList)
			{
				long id;
				if (long.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out id) &&
				    availableTransitions.TryGetValue(id, out value))
				{
					result.Add(value);
				}
			}

			return result;
		}

		/// <summary>
		/// Joins the IDs with commas in invariant culture, for example 3 and 7 become "3,7"; an
		/// empty collection stores an empty string, which reads back as no transitions.
		/// </summary>
		public static void SetJobStateChangesToCheck(Document doc, Topology topology, ICollection<JobStateTransition> transitions)
		{
			StringBuilder sb = new StringBuilder();

			foreach (JobStateTransition transition in transitions)
			{
				sb.Append(transition.ID.ToString(CultureInfo.InvariantCulture));
				sb.Append(',');
			}
			if (sb.Length > 0)
				sb.Length--; //remove last comma

			doc.Settings.Write(SETTINGS_THEMA_CHANGES, topology.ID.ToString(CultureInfo.InvariantCulture), Dependency.AllUsers, sb.ToString());
		}

		public static bool GetJobStateChangeAllowedOnError(Document doc, Topology topology)
		{
			return doc.Settings.ReadBoolean(SETTINGS_THEMA_CHANGE_ALLOWED, topology.ID.ToString(CultureInfo.InvariantCulture),
			                                Dependency.AllUsers, false);
		}

		public static void SetJobStateChangeAllowedOnError(Document doc, Topology topology, bool allowed)
		{
			doc.Settings.Write(SETTINGS_THEMA_CHANGE_ALLOWED, topology.ID.ToString(CultureInfo.InvariantCulture),
			                   Dependency.AllUsers, allowed);
		}

		/// <summary>
		/// One grid row per topology. GetProperties returns a generated bool property per
		/// transition plus the type's public properties, so the grid can bind columns that no
		/// declared property backs; those values live in transitionsValues keyed by property name.
		/// </summary>
		internal class TopologyJobStateChangeSettings : ICustomTypeDescriptor
		{
			public const string TRANSITION_PROPERTY_FORMAT = "Transition{0}Checked";
			/// <summary>
			/// Key for caching the generated descriptors in the connection's UserTags, so rows of
			/// the same connection share them.
			/// </summary>
			private static readonly UserTagKey VIRTUAL_TRANSITION_USER_TAG_KEY = new UserTagKey(typeof(ICollection<PropertyDescriptor>), typeof(TopologyJobStateChangeSettings).FullName);

			private readonly Topology topology;
			private readonly Document document;
			private readonly IEnumerable<JobStateTransition> availableTransitions;
			private readonly ICollection<PropertyDescriptor> virtualPropertyDescriptors;

			/// <summary>
			/// Public properties TypeDescriptor finds on the type, gathered once in the static
			/// constructor and keyed by name.
			/// </summary>
			private static readonly IDictionary<string, PropertyDescriptor> realPropertyDescriptors;

			private readonly PropertyDescriptorCollection propertyDescriptors;

			static TopologyJobStateChangeSettings()
			{
				realPropertyDescriptors = new Dictionary<string, PropertyDescriptor>();
				foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(typeof(TopologyJobStateChangeSettings)))
				{
					realPropertyDescriptors.Add(descriptor.Name, descriptor);
				}
			}

			public TopologyJobStateChangeSettings([NotNull] Topology topology, [NotNull] Document document, [NotNull] IEnumerable<JobStateTransition> availableTransitions)
			{
				if (topology == null)
					throw new ArgumentNullException("topology");

				if (document == null)
					throw new ArgumentNullException("document");

				if (availableTransitions == null)
					throw new ArgumentNullException("availableTransitions");

				this.topology = topology;
				this.document = document;
				this.availableTransitions = availableTransitions;
                
                // If descriptors are already cached for this connection, they are reused as they
                // are rather than built from the current transition list.
                if (document.Connection.UserTags.ContainsKey(VIRTUAL_TRANSITION_USER_TAG_KEY))
				{
					document.Connection.UserTags.TryGetValue(VIRTUAL_TRANSITION_USER_TAG_KEY, out virtualPropertyDescriptors);
				}
				else
				{
					lock (descriptorLoaderLock)
					{
						if (document.Connection.UserTags.ContainsKey(VIRTUAL_TRANSITION_USER_TAG_KEY))
						{
							document.Connection.UserTags.TryGetValue(VIRTUAL_TRANSITION_USER_TAG_KEY, out virtualPropertyDescriptors);
						}

						virtualPropertyDescriptors = GenerateVirtualProperties();
						document.Connection.UserTags.Add(VIRTUAL_TRANSITION_USER_TAG_KEY, virtualPropertyDescriptors, true);
					}
				}

				// Every generated property starts false, so the indexer in SaveSettings finds a
				// key for each transition that has a descriptor; LoadSettings then sets stored
				// ones true.
				foreach (PropertyDescriptor descriptor in virtualPropertyDescriptors)
				{
					transitionsValues.Add(descriptor.Name, false);
				}

				// Generated properties come first, then the declared ones; this one collection is
				// returned for any attribute filter.
				propertyDescriptors =
					new PropertyDescriptorCollection(
						virtualPropertyDescriptors.Concat(realPropertyDescriptors.Values).ToArray());

				LoadSettings();
			}

			/// <summary>
			/// Builds one bool descriptor per transition, named by TRANSITION_PROPERTY_FORMAT. Its
			/// getter and setter work on the component passed in, so a descriptor built for one row
			/// works for any row. The getter returns false for a missing key; a name equal to a
			/// declared property throws.
			/// </summary>
			private ICollection<PropertyDescriptor> GenerateVirtualProperties()
			{
				IList<PropertyDescriptor> virtualPropertyDescriptors = new List<PropertyDescriptor>();
				foreach (JobStateTransition transition in availableTransitions)
				{
					string propName = string.Format(TRANSITION_PROPERTY_FORMAT, transition.ID);
					if (realPropertyDescriptors.ContainsKey(propName))
						throw new InvalidOperationException(string.Format("A property named {0} already exist", propName));

					PropertyDescriptor propertyDescriptor = PropertyDescriptorFactory.CreatePropertyDescriptor(propName, typeof(TopologyJobStateChangeSettings), typeof(bool),
						component =>
						{
							bool value;
							((TopologyJobStateChangeSettings)component).transitionsValues.TryGetValue(propName, out value);
							return value;
						},
						(component, value) => ((TopologyJobStateChangeSettings)component).transitionsValues[propName] = (bool)value);
					virtualPropertyDescriptors.Add(propertyDescriptor);
				}

				return virtualPropertyDescriptors;
			}

			/// <summary>
			/// Per-row check state for each transition, keyed by generated property name.
			/// </summary>
			private readonly IDictionary<string, bool> transitionsValues = new Dictionary<string, bool>();

			private readonly object descriptorLoaderLock = new object();

			//ReSharper disable UnusedMember.Global
			#region Properties for databinding
			[Obfuscation(Exclude = true)]
			public String TopologyCaption
			{
				get { return topology.Caption; }
			}

			[Obfuscation(Exclude = true)]
			public Boolean AllowTransitionWithErrors { get; set; }

			#endregion
			//ReSharper restore UnusedMember.Global

			public void Reset()
			{
				LoadSettings();
			}

			public void Save()
			{
				SaveSettings();
			}

			private void LoadSettings()
			{
				// Only stored transitions are set true; other entries keep their current value.
				ICollection<JobStateTransition> transitions = GetJobStateChangesToCheck(document, topology);
				AllowTransitionWithErrors = GetJobStateChangeAllowedOnError(document, topology);

				foreach (JobStateTransition transition in transitions)
				{
					transitionsValues[string.Format(TRANSITION_PROPERTY_FORMAT, transition.ID)] = true;
				}
			}

			private void SaveSettings()
			{
				// Collects transitions whose entry is true, in the order of the shared list, and
				// writes them with the allow-on-error flag.
				List<JobStateTransition> transitions = new List<JobStateTransition>();

				foreach (JobStateTransition transition in availableTransitions)
				{
					if (transitionsValues[string.Format(TRANSITION_PROPERTY_FORMAT, transition.ID)])
					{
						transitions.Add(transition);
					}
				}

				SetJobStateChangesToCheck(document, topology, transitions);

				SetJobStateChangeAllowedOnError(document, topology, AllowTransitionWithErrors);
			}

			public AttributeCollection GetAttributes()
			{
				return TypeDescriptor.GetAttributes(this, true);
			}

			public string GetClassName()
			{
				return TypeDescriptor.GetClassName(this, true);
			}

			public string GetComponentName()
			{
				return TypeDescriptor.GetComponentName(this, true);
			}

			public TypeConverter GetConverter()
			{
				return TypeDescriptor.GetConverter(this, true);
			}

			public EventDescriptor GetDefaultEvent()
			{
				return TypeDescriptor.GetDefaultEvent(this, true);
			}

			public PropertyDescriptor GetDefaultProperty()
			{
				return TypeDescriptor.GetDefaultProperty(this, true);
			}

			public object GetEditor(Type editorBaseType)
			{
				return TypeDescriptor.GetEditor(this, editorBaseType, true);
			}

			public EventDescriptorCollection GetEvents()
			{
				return TypeDescriptor.GetEvents(this, true);
			}

			public EventDescriptorCollection GetEvents(Attribute[] attributes)
			{
				return TypeDescriptor.GetEvents(this, attributes, true);
			}

			public PropertyDescriptorCollection GetProperties()
			{
				return propertyDescriptors;
			}

			public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				return propertyDescriptors;
			}

			public object GetPropertyOwner(PropertyDescriptor pd)
			{
				foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
				{
					if (propertyDescriptor.Equals(propertyDescriptor))
					{
						return this;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// BindingList that sorts its items in place by one property using the given comparer; the
		/// sort casts Items to List&lt;T&gt;, which is what the parameterless base constructor
		/// creates.
		/// </summary>
		internal class SortableBindingList<T> : BindingList<T>
		{
			private readonly IComparer comparer = Comparer.Default;
			private ListSortDirection sortDirection;
			private PropertyDescriptor sortProperty;

			public SortableBindingList() { }

			public SortableBindingList([NotNull] IComparer comparer)
			{
				if (comparer == null)
					throw new ArgumentNullException("comparer");

				this.comparer = comparer;
			}

			protected override bool SupportsSortingCore
			{
				get { return true; }
			}

			protected override bool IsSortedCore
			{
				get
				{
					// Reports sorted only if each neighbouring pair compares strictly ascending;
					// with no sort property Compare returns 0, so any list of two or more items
					// reports unsorted.
					for (int i = 0; i < Items.Count - 1; i++)
					{
						T lhs = Items[i];
						T rhs = Items[i + 1];
						if (Compare(lhs, rhs) >= 0)
						{
							return false;
						}
					}
					return true;
				}
			}

			protected override ListSortDirection SortDirectionCore
			{
				get { return sortDirection; }
			}

			protected override PropertyDescriptor SortPropertyCore
			{
				get { return sortProperty; }
			}

			protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
			{
				sortProperty = prop;
				sortDirection = direction;
				List<T> itemsList = (List<T>)Items;

				itemsList.Sort(Compare);
			}

			/// <summary>
			/// A null item or value sorts first when ascending; descending negates the result, so
			/// nulls then come last.
			/// </summary>
			private int Compare(T lhs, T rhs)
			{
				if (sortProperty != null)
				{
					object lhsValue = lhs == null ? null : SortPropertyCore.GetValue(lhs);
					object rhsValue = rhs == null ? null : SortPropertyCore.GetValue(rhs);

					int result;
					if (lhsValue == null)
					{
						result = -1;
					}
					else if (rhsValue == null)
					{
						result = 1;
					}
					else
					{
						result = comparer.Compare(lhsValue, rhsValue);
					}
					if (sortDirection == ListSortDirection.Descending)
					{
						result = -result;
					}
					return result;
				}
				return 0;
			}

			protected override void RemoveSortCore()
			{
				sortDirection = ListSortDirection.Ascending;
				sortProperty = null;
			}
		}

		/// <summary>
		/// Passes pairs of strings to StringNumericComparer and every other pair to
		/// Comparer.Default.
		/// </summary>
		internal class DefaultComparerWithStringNumericComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				if (x is string && y is string)
				{
					return StringNumericComparer.Instance.Compare((string)x, (string)y);
				}
				return Comparer.Default.Compare(x, y);
			}
		}
	}
}
