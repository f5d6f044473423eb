/*
 * Lets the user pick an area or logical topology from a combo box and lists that topology's errors
 * in a feature explorer tree, with a prompt label shown while no topology is picked. Changing the
 * selection calls Rescan, which reuses or creates a controller of the matching type, runs the
 * error search and passes the result to the controller's RebuildTree. The perimeter-only checkbox
 * flips showAllErrors, which limits the search to the selected job's perimeter and triggers a
 * rescan. The settingExternalData flag keeps code-driven selection changes from rescanning, and
 * searchingForErrors makes job-selection events be ignored during a search. Meta-table and job
 * events from the connection rebuild or reset the combo on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Events;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.TopologyExplorer
{
	using Exception = System.Exception;
	using ComboBox = System.Windows.Forms.ComboBox;
	using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
	using Label = System.Windows.Forms.Label;

	public partial class TopologyCheckerFlyIn : DocumentFlyIn
	{
		/// <summary>
		/// True lists errors for the whole topology; false limits the search to the job perimeter.
		/// It is kept as the inverse of chkBoxPerimeterOnly.Checked.
		/// </summary>
		private bool showAllErrors;
		/// <summary>
		/// The topology chosen in the combo box, or null while the placeholder entry is selected.
		/// It is set before a rescan and put back if that rescan returns false.
		/// </summary>
		private Topology topology;
		/// <summary>
		/// Placeholder entry inserted at index 0 of the combo box. SetSelectItemInComboBox uses its
		/// presence in Items to tell whether the list has been filled.
		/// </summary>
		string selectTopologyItem = Properties.Resources.SelectTopology;
		/// <summary>
		/// Replaced by a new instance each time Rescan or SetData has to create a controller, so
		/// the panel and the controller share the same explorer.
		/// </summary>
		private FeatureExplorerUserControl featureExplorer = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
		/// <summary>
		/// Holds an area controller, a logical controller or null. Its runtime type decides whether
		/// Rescan can reuse it for the current topology.
		/// </summary>
		UniversalController controller = null;

		/// <summary>
		/// Fills pnlChecker while no topology is selected.
		/// </summary>
		Label label = new Label();
		/// <summary>
		/// Set while code changes the combo selection, so cbxTopologies_SelectedIndexChanged skips
		/// its rescan.
		/// </summary>
		bool settingExternalData = false;
		/// <summary>
		/// True for the duration of an error search; Connection_JobSelected returns early while it
		/// is set.
		/// </summary>
		bool searchingForErrors = false;

		#region Constructor and Co.
		////////////////////////////////////////////////////////////
		// Constructor and Co.
		////////////////////////////////////////////////////////////

		#region Constructor and Co.
		////////////////////////////////////////////////////////////
		// Constructor and Co.
		////////////////////////////////////////////////////////////


		public TopologyCheckerFlyIn()
		{
			InitializeComponent();

			// DPI scaling is applied after InitializeComponent, then PerformLayout lays the
			// controls out with it.
			AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			PerformLayout();

			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Text = Properties.Resources.SelectTopologyDescription;
			label.Dock = DockStyle.Fill;

			this.Text = Properties.Resources.TopologyCheckerName;
			// Seeds the flag from the checkbox's design-time state so both agree before any
			// CheckedChanged event.
			this.showAllErrors = !chkBoxPerimeterOnly.Checked;
			featureExplorer.Dock = DockStyle.Fill;

			// Setup that needs the document connection is deferred to PreLoad.
			this.PreLoad += TopologyExplorerFlyIn_PreLoad;

			ActivateLabel();
			featureExplorer.KeyDown += TopologyExplorerFlyIn_KeyDown;
			this.KeyDown += TopologyExplorerFlyIn_KeyDown;
			this.Load += TopologyExplorerFlyIn_Load;
		}



		/// <summary>
		/// Applies the current theme and registers the fly-in each time it loads.
		/// </summary>
		private void TopologyExplorerFlyIn_Load(object sender, EventArgs e)
		{
			RefreshForTheme();
			this.Register();
		}

		/// <summary>
		/// Runs only when IsAvailable holds. The combo is filled and its placeholder selected
		/// before SelectedIndexChanged is attached, so that first selection does not start a
		/// rescan.
		/// </summary>
		private void TopologyExplorerFlyIn_PreLoad(object sender, EventArgs e)
		{
			if (this.IsAvailable)
			{
				this.FillComboBox();
				if (!base.Document.Connection.IsJobEnabled)
				{
					// Without jobs there is no perimeter, so the perimeter-only option is hidden.
					chkBoxPerimeterOnly.Visible = false;
				}
				UpdateUI();
				cbxTopologies.SelectedIndexChanged += new EventHandler(cbxTopologies_SelectedIndexChanged);
				// Owner drawing lets cbxTopologies_DrawItem paint items in theme colours.
				cbxTopologies.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
				cbxTopologies.DrawItem += new DrawItemEventHandler(cbxTopologies_DrawItem);
				base.Document.Connection.MetaTablesCleared += new EventHandler(this.Connection_MetaTablesCleared);
				base.Document.Connection.MetaTablesLoaded += new EventHandler(this.Connection_MetaTablesLoaded);
				base.Document.Connection.JobSelected += new JobEventHandler(Connection_JobSelected);
				base.Document.Connection.JobUpdated += new JobEventHandler(Connection_JobUpdated);
			}
		}

		/// <summary>
		/// F5 with no modifier keys reruns the error search for the current topology. Exceptions go
		/// to HandleException first and to the exception dialog only if it returns false.
		/// </summary>
		private void TopologyExplorerFlyIn_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None)
				{
					Rescan();
				}
			}
			catch (Exception ex)
			{
				if (!Forms.Extensions.HandleException(ex, this.Document, Text))
					Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
			}
		}
		#endregion

		#region Event Handler Functions
		////////////////////////////////////////////////////////////
		// Event Handler Functions
		////////////////////////////////////////////////////////////

		private void cbxTopologies_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Topology previousTopology = topology;
				// The placeholder is a string, so choosing it makes topology null and Rescan then
				// shows the label.
				topology = cbxTopologies.SelectedItem as Topology;

				// Rescan returns false when the search was cancelled or failed. The previous
				// selection is then restored under settingExternalData so the restore does not
				// rescan again. With no previous topology the placeholder is reselected.
				if (!settingExternalData && !Rescan())
				{
					try
					{
						settingExternalData = true;
						topology = previousTopology;
						if (previousTopology != null)
						{
							cbxTopologies.SelectedItem = previousTopology;
						}
						else
						{
							cbxTopologies.SelectedItem = selectTopologyItem;
						}
					}
					finally
					{
						settingExternalData = false;
					}
				}
			}
			catch (Exception ex)
			{
				if (!Forms.Extensions.HandleException(ex, this.Document, Text))
					Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
			}
		}
		private void chkBoxPerimeterOnly_CheckedChanged(object sender, EventArgs e)
		{
			// The ShowAllErrors setter rescans only when the value actually changes.
			this.ShowAllErrors = !chkBoxPerimeterOnly.Checked;
		}
		private void Connection_MetaTablesLoaded(object sender, EventArgs e)
		{
			// Connection events may arrive off the UI thread, so the handler queues itself on the
			// control's thread with BeginInvoke and returns.
			if (InvokeRequired)
			{
				this.BeginInvoke(new GenericDelegate<object, EventArgs>(Connection_MetaTablesLoaded), sender, e);
				return;
			}

			// Refilling the list selects the placeholder, which drops the topology and shows the
			// label through the selection handler.
			FillComboBox();
			SetSelectItemInComboBox();
		}

		private void Connection_MetaTablesCleared(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new GenericDelegate<object, EventArgs>(Connection_MetaTablesCleared), sender, e);
				return;
			}

			// Empties the list and the panel, leaving neither the label nor the explorer visible.
			// The placeholder is gone as well, so the next call changes nothing.
			cbxTopologies.Items.Clear();
			pnlChecker.Controls.Clear();
			SetSelectItemInComboBox();
		}

		private void Connection_JobSelected(object sender, JobEventArgs e)
		{
			// Job events raised while an error search runs are ignored, so the search does not
			// reset its own selection.
			if (searchingForErrors)
			{
				return;
			}

			if (InvokeRequired)
			{
				this.BeginInvoke(new GenericDelegate(delegate { SetSelectItemInComboBox(); }));
				return;
			}

			SetSelectItemInComboBox();
		}

		private void Connection_JobUpdated(object sender, JobEventArgs e)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new GenericDelegate(delegate { SetSelectItemInComboBox(); }));
				return;
			}

			// After a job update the selection is reset to the placeholder, which also refreshes
			// the checkbox state.
			SetSelectItemInComboBox();
		}
		#endregion

		public override bool IsAvailable
		{
			get
			{
				// Available only when the base fly-in is available and the connection has at least
				// one area or logical topology, the only types this checker lists.
				if (!base.IsAvailable)
					return false;

				bool result = false;
				foreach (Topology topology in Document.Connection.Topologies)
				{
					if (topology.Type == TopologyType.Area || topology.Type == TopologyType.Logical)
					{
						result = true;
						break;
					}
				}
				return result;
			}
		}
		public override DocumentFlyInCategory Category()
		{
			return DocumentFlyInCategory.AddOn;
		}

		public override string PictureFile()
		{
			return "TopologyChecker";
		}

		public override void OnUnload(object sender, EventArgs e)
		{
			// Detaches every handler attached in Load and PreLoad, then disposes the explorer and
			// clears the field.
			this.Unregister();
			cbxTopologies.SelectedIndexChanged -= new EventHandler(cbxTopologies_SelectedIndexChanged);
			base.Document.Connection.MetaTablesCleared -= new EventHandler(this.Connection_MetaTablesCleared);
			base.Document.Connection.MetaTablesLoaded -= new EventHandler(this.Connection_MetaTablesLoaded);
			cbxTopologies.DrawItem -= new DrawItemEventHandler(cbxTopologies_DrawItem);
			base.Document.Connection.JobSelected -= new JobEventHandler(Connection_JobSelected);
			base.Document.Connection.JobUpdated -= new JobEventHandler(Connection_JobUpdated);
			featureExplorer.Dispose();
			featureExplorer = null;
			base.OnUnload(sender, e);
		}

		protected override void RefreshForTheme()
		{
			AcMapThemeHelper.RefreshForTheme(this);
		}
		#endregion

		void FillComboBox()
		{
			// Only area and logical topologies are listed. The placeholder is inserted at index 0
			// afterwards and selected.
			cbxTopologies.Items.Clear();
			foreach (Topology topology in Document.Connection.Topologies)
			{
				if (topology.Type == TopologyType.Area || topology.Type == TopologyType.Logical)
				{
					cbxTopologies.Items.Add(topology);
				}
			}
			cbxTopologies.Items.Insert(0, selectTopologyItem);
			cbxTopologies.SelectedItem = selectTopologyItem;
		}

		void SetSelectItemInComboBox()
		{
			// Does nothing until FillComboBox has added the placeholder. Otherwise it selects the
			// placeholder and re-evaluates the checkbox.
			if (cbxTopologies.Items.Contains(selectTopologyItem))
			{
				cbxTopologies.SelectedItem = selectTopologyItem;
				UpdateUI();
			}
		}

		void UpdateUI()
		{
			// With no perimeter the checkbox is unchecked and disabled. Unchecking raises
			// CheckedChanged, which sets ShowAllErrors to true and rescans if the value changed.
			if (Perimeter == null)
			{
				chkBoxPerimeterOnly.Checked = false;
				chkBoxPerimeterOnly.Enabled = false;
				return;
			}
			chkBoxPerimeterOnly.Enabled = true;
		}

		void ActivateFeatureExplorer()
		{
			// The panel content is swapped only when the explorer is not already shown. Clear
			// removes the label or the previous explorer first.
			if (!pnlChecker.Controls.Contains(featureExplorer))
			{
				pnlChecker.Controls.Clear();
				pnlChecker.Controls.Add(featureExplorer);
				featureExplorer.Dock = DockStyle.Fill;
			}
		}

		/// <summary>
		/// Shows the prompt label in the panel in place of any explorer.
		/// </summary>
		void ActivateLabel()
		{
			if (!pnlChecker.Controls.Contains(label))
			{
				pnlChecker.Controls.Clear();
				pnlChecker.Controls.Add(label);
			}
		}

		private void cbxTopologies_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox cbx = sender as ComboBox;
			if (cbx == null)
				return;

			// An index of -1 is passed when there is nothing to draw, so such calls are skipped.
			if (e.Index < 0 || e.Index >= cbx.Items.Count)
				return;

			e.DrawBackground();

			// The colours follow the fly-in's Enabled state, not the combo box's.
			Color backColor = Enabled ? AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
			Color foreColor = Enabled ? AcMapCurrentTheme.ComboBoxTextColor : AcMapCurrentTheme.ControlDisabledTextColor;

			using (System.Drawing.SolidBrush bgBrush = new System.Drawing.SolidBrush(backColor))
			{
				// The hover colour is used only for the highlighted item of the open list, not for
				// the closed box.
				if (cbx.DroppedDown && ((e.State & DrawItemState.Selected) == DrawItemState.Selected)) //"Highlighted item."
				{
					bgBrush.Color = AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
				}
				e.Graphics.FillRectangle(bgBrush, e.Bounds);
			}

			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(foreColor))
			{
				object item = cbx.Items[e.Index];
				// Topologies are drawn by their Caption; the placeholder string is drawn through
				// ToString.
				Topology mdl = item as Topology;
				if (mdl != null)
				{
					e.Graphics.DrawString(mdl.Caption, e.Font, brush, e.Bounds.X, e.Bounds.Y);
				}
				else
				{
					e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y);
				}
			}

			e.DrawFocusRectangle();
		}

		public void ShowFlyIn()
		{
			// Asks the desktop to make this add-on fly-in visible.
			this.Document.Desktop.MakeAddOnFlyInVisible(this);
		}

		////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////
		public JobPerimeter Perimeter
		{
			get
			{
				// With jobs disabled there is no perimeter at all.
				if (!Document.Connection.IsJobEnabled)
					return null;

				if (topology == null)
				{
					// Without a topology, takes the selected job's first perimeter whose
					// TopologyID and FeatureClassID are both negative, or null if none exists.
					return Document.Connection.Jobs.Selected.GetJobPerimeters()
						.Where(p => p.TopologyID < 0 && p.FeatureClassID < 0)
						.FirstOrDefault();
				}

				switch (topology.Type)
				{
					case TopologyType.Area:
						// Otherwise the perimeter is looked up by each topology type's own error
						// finder for the selected job.
						return Autodesk.Map.IM.AreaTopology.Analysis.PerimeterErrorFinder.GetPerimeter((AreaTopology)topology, Document.Connection.Jobs.Selected);
					case TopologyType.Logical:
						return Autodesk.Map.IM.LogicalTopology.Analysis.InsidePolygonErrorFinder.GetPerimeter((LogicalTopology)topology, Document.Connection.Jobs.Selected);
					default:
						return null;
				}
			}
		}

		public bool ShowAllErrors
		{
			get
			{
				return this.showAllErrors;
			}
			set
			{
				// Rescans only on an actual change. Off the UI thread the rescan is queued with
				// BeginInvoke.
				if (showAllErrors != value)
				{
					showAllErrors = value;
					if (InvokeRequired)
					{
						this.BeginInvoke(new GenericDelegate(delegate { Rescan(); }));
						return;
					}

					Rescan();
				}
			}
		}

		#region Public Function
		////////////////////////////////////////////////////////////
		// Public Functions
		////////////////////////////////////////////////////////////
		public void SetTopologyAndFindErrors(Topology topology)
		{
			// Only area and logical topologies are accepted, and only ones already in the combo
			// list. Selecting the item triggers the selection handler, which runs the search.
			if (topology.Type != TopologyType.Area && topology.Type != TopologyType.Logical)
				throw new NotSupportedException(Properties.Resources.TopologyTypeNotSupported);

			if (cbxTopologies.Items.Contains(topology))
			{
				cbxTopologies.SelectedItem = topology;
			}
			else
			{
				throw new ArgumentOutOfRangeException();
			}
		}
		#endregion

		/// <summary>
		/// Returns false only when the area or logical search is cancelled or fails. A controller
		/// of the matching type is reused; otherwise a new explorer and controller are created. The
		/// panel switch and the controller field are updated only after a successful search. With
		/// no topology it shows the label, drops the controller and returns true.
		/// </summary>
		public bool Rescan()
		{
			if (topology != null)
			{
				switch (topology.Type)
				{
					case TopologyType.Area:
						AreaTopology areaTopo = (AreaTopology)topology;
						Area.AreaTopologyCheckerController areaController = this.controller as Area.AreaTopologyCheckerController;
						if (areaController == null)
						{
							featureExplorer = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
							areaController = new Area.AreaTopologyCheckerController(this.Document, featureExplorer, RescanAreaTopology);
						}

						if (!RescanAreaTopo(areaTopo, areaController))
							return false;

						ActivateFeatureExplorer();
						this.controller = areaController;
						break;
					case TopologyType.Logical:
						LogicalTopology logicalTopo = (LogicalTopology)topology;
						Logical.LogicalTopologyCheckerController logicalController = this.controller as Logical.LogicalTopologyCheckerController;
						if (logicalController == null)
						{
							featureExplorer = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
							logicalController = new Logical.LogicalTopologyCheckerController(this.Document, RescanLogicalTopology, featureExplorer);
						}

						if (!RescanLogicalTopo(logicalTopo, logicalController))
							return false;

						ActivateFeatureExplorer();
						this.controller = logicalController;
						break;
					default:
						// Topologies other than area or logical never reach here through the
						// combo, which only lists those two types.
						throw new NotImplementedException();
				}
			}
			else
			{
				ActivateLabel();
				controller = null;
			}

			return true;
		}

		#region Area Topology
		/// <summary>
		/// Callback handed to the area controller. It returns false unless both the current
		/// controller and the current topology are of the area type.
		/// </summary>
		private bool RescanAreaTopology()
		{
			Area.AreaTopologyCheckerController areaController = this.controller as Area.AreaTopologyCheckerController;
			AreaTopology areaTopo = topology as AreaTopology;
			return areaController != null && areaTopo != null && RescanAreaTopo(areaTopo, areaController);
		}

		private bool RescanAreaTopo(AreaTopology areaTopology, Area.AreaTopologyCheckerController controller)
		{
			MapDrawBurst burst = null;
			try
			{
				// The draw burst holds back map redraws until it is disposed in the finally block.
				burst = Document.Map.InitiateDrawBurst();
				searchingForErrors = true;
				Area.AreaTopologyCheckerData data;

				if (showAllErrors)
				{
					data = Area.AreaTopologyCheckerData.GetAreaTopologyExplorerData(areaTopology);
				}
				else
				{
					JobPerimeter perimeter = Perimeter;
					// In perimeter-only mode, a missing perimeter or perimeter geometry yields
					// null data instead of a search.
					if (perimeter == null || perimeter.Geometry == null)
					{
						data = null;
					}
					else
					{
						data = Area.AreaTopologyCheckerData.GetAreaTopologyExplorerDataInPerimeter(areaTopology);
					}
				}


				// Null data is passed straight to the controller and counts as success, so no
				// status form is shown.
				if (data == null)
				{
					SetData(controller, data);
					return true;
				}

				Area.StatusFormSearchWrapper form = new Area.StatusFormSearchWrapper(data, true);

				// A false result from FindErrors makes Rescan fail, and the selection handler then
				// restores the previous topology.
				if (form.FindErrors())
				{
					SetData(controller, data);
					return true;
				}

				return false;
			}
			finally
			{
				// The finally block clears the flag and ends the burst even when the search
				// throws.
				searchingForErrors = false;

				if (burst != null)
				{
					burst.Dispose();
				}
			}
		}

		/// <summary>
		/// Entry point for showing area data computed elsewhere. Setting Checked raises
		/// CheckedChanged, but showAllErrors already holds the new value, so the setter does not
		/// rescan. The combo selection is changed under settingExternalData for the same reason.
		/// </summary>
		public void SetData(Area.AreaTopologyCheckerData data, bool showAllErrors)
		{
			this.showAllErrors = showAllErrors;
			this.chkBoxPerimeterOnly.Checked = !this.showAllErrors;
			this.chkBoxPerimeterOnly.Enabled = Document.Connection.IsJobEnabled && Perimeter != null;

			if (this.topology != data.Topology)
			{
				settingExternalData = true;
				try
				{
					cbxTopologies.SelectedItem = data.Topology;
				}
				finally
				{
					settingExternalData = false;
				}
			}

			// An area controller is created only if the current one is missing or of the logical
			// type.
			Area.AreaTopologyCheckerController controller = this.controller as Area.AreaTopologyCheckerController;
			if (controller == null)
			{
				featureExplorer = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
				controller = new Area.AreaTopologyCheckerController(this.Document, featureExplorer, RescanAreaTopology);
				this.controller = controller;
			}
			SetData(controller, data);
			ActivateFeatureExplorer();
		}


		void SetData(Area.AreaTopologyCheckerController controller, Area.AreaTopologyCheckerData data)
		{
			// The second argument tells the tree to show perimeter-only results.
			controller.RebuildTree(data, !showAllErrors);
		}
		#endregion

		#region Logical Topology
		private bool RescanLogicalTopology()
		{
			// The flag is set and cleared inside RescanLogicalTopo.
			Logical.LogicalTopologyCheckerController logicalController = this.controller as Logical.LogicalTopologyCheckerController;
			// Returns false unless both the current controller and the current topology are of the
			// logical type.
			LogicalTopology logicalTopo = topology as LogicalTopology;
			return logicalController != null && logicalTopo != null && RescanLogicalTopo(logicalTopo, logicalController);
		}

		private bool RescanLogicalTopo(LogicalTopology topology, Logical.LogicalTopologyCheckerController controller)
		{
			MapDrawBurst burst = null;
			try
			{
				burst = this.Document.Map.InitiateDrawBurst();
				searchingForErrors = true;
				// The status form runs RescanLogicalTopologyBackground with the topology and a
				// container. Cancelling does not abort the thread, so the worker checks
				// CancelRequested itself.
				Forms.Desktop.StatusForm<object> form = new StatusForm<object>(RescanLogicalTopologyBackground);
				form.Type = ProgressBarType.ContinuousProgressBar;
				form.Minimum = 0;
				form.Maximum = 1;
				form.CancelButtonEnabled = true;
				form.AbortThreadOnCancel = false;
				ObjectContainer container = new ObjectContainer();
				form.Parameters = new object[] { topology, container };

				// Any dialog result other than OK, such as a cancel, leaves the tree unchanged and
				// reports failure.
				if (form.ShowDialog() != DialogResult.OK)
					return false;

				// The worker leaves its result in the container; it stays null after a cancel or
				// when the plug-in is not found.
				Logical.LogicalTopologyCheckerData data = (Logical.LogicalTopologyCheckerData)container.O;

				SetData(controller, data);
				return true;
			}
			finally
			{
				searchingForErrors = false;
				if (burst != null)
					burst.Dispose();
			}
		}

		/// <summary>
		/// Same as the area overload: syncs the flag and checkbox without rescanning, selects the
		/// data's topology under settingExternalData and creates a logical controller if needed.
		/// </summary>
		public void SetData(Logical.LogicalTopologyCheckerData data, bool showAllErrors)
		{
			this.showAllErrors = showAllErrors;
			this.chkBoxPerimeterOnly.Checked = !this.showAllErrors;
			this.chkBoxPerimeterOnly.Enabled = Document.Connection.IsJobEnabled && Perimeter != null;

			if (this.topology != data.Topology)
			{
				settingExternalData = true;
				try
				{
					cbxTopologies.SelectedItem = data.Topology;
				}
				finally
				{
					settingExternalData = false;
				}
			}

			Logical.LogicalTopologyCheckerController controller = this.controller as Logical.LogicalTopologyCheckerController;
			if (controller == null)
			{
				featureExplorer = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
				controller = new Logical.LogicalTopologyCheckerController(this.Document, RescanLogicalTopology, featureExplorer);
				this.controller = controller;
			}
			SetData(controller, data);
			ActivateFeatureExplorer();
		}

		void SetData(Logical.LogicalTopologyCheckerController controller, Logical.LogicalTopologyCheckerData data)
		{
			// The logical tree is rebuilt from the data alone, without a perimeter-only flag.
			controller.RebuildTree(data);
		}

		private void RescanLogicalTopologyBackground(IStatusDisplay status, params object[] parameters)
		{
			LogicalTopology topology = (LogicalTopology)parameters[0];
			ObjectContainer container = (ObjectContainer)parameters[1];
			// The container is cleared first, so it stays null when no document plug-in exists or
			// the search is cancelled.
			container.O = null;

			DocumentPlugIn plug;

			if (DocumentPlugIn.TryGetPlugIn(Document, out plug))
			{
				Logical.LogicalTopologyCheckerData data;

				if (ShowAllErrors)
				{
					// A null perimeter asks the plug-in to search the whole topology.
					data = plug.FindErrorsForLogicalTopology(topology, null, status);
				}
				else
				{
					JobPerimeter perimeter = Perimeter;
					if (perimeter == null || perimeter.Geometry == null)
					{
						data = null;
					}
					else
					{
						data = plug.FindErrorsForLogicalTopology(topology, perimeter, status);
					}
				}
				// Results from a cancelled search are discarded.
				if (!status.CancelRequested)
				{
					container.O = data;
				}
			}
		}
		#endregion

		/// <summary>
		/// Looks up the plug-in registered under this type. It returns false with a null fly-in
		/// when that plug-in is missing or is not a TopologyCheckerFlyIn.
		/// </summary>
		public static bool TryGetFlyIn(Document document, out TopologyCheckerFlyIn flyIn)
		{
			PlugIn p = document.PlugIns.Item(typeof(TopologyCheckerFlyIn));

			if (p != null)
			{
				flyIn = p.PlugInObject as TopologyCheckerFlyIn;

				if (flyIn != null)
					return true;
			}

			flyIn = null;
			return false;
		}
	}
}
