using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.Tracing;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    using ComboBox = System.Windows.Forms.ComboBox;
    /// <summary>
    /// A user control for adding features from a trace result.
    /// </summary>
    public class SelectFromTraceControl : BaseExpandablePanelControl
    {
        /// <summary>
        /// The Collection of the existing logical topologies.
        /// </summary>
        private List<KeyValuePair<long, string>> logicalTopologies;

        /// <summary>
        /// The tracing controller.
        /// </summary>
        private DefaultTracingControllerDesktop defaultTracingControllerDesktop;

        /// <summary>
        /// The Tracingform.
        /// </summary>
        private ITracingForm tracingFormDesktop;

        /// <summary>
        /// The settings data for the tracing.
        /// </summary>
        private TracingSettingsData tracingSettingsData;

        /// <summary>
        /// The settings Thema name.
        /// </summary>
        private readonly string SettingsThema = typeof(SelectFromTraceControl).Namespace;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFromTraceControl" /> class with the specified theme. 
        /// </summary>
        /// <param name="isThemeSupportable">Supports theme change if true.</param>
        public SelectFromTraceControl(bool isThemeSupportable)
            : base(isThemeSupportable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFromTraceControl" /> class.
        /// </summary>
        public SelectFromTraceControl()
            : this(false)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Title, button text and the topology list are set only when a logical topology
            // exists; otherwise the panel keeps its defaults.
            if (this.IsAtLeastOneLogicalTopologyAvailable)
            {
                this.SetComboBoxDataSource("Value", "Key", logicalTopologies);

                this.Title = Resources.FSSelectFromTrace;
                this.ButtonText = Resources.FSButtonTextStart;

                // With a single topology there is nothing to choose, so the panel opens expanded
                // straight away.
                if (logicalTopologies.Count == 1)
                {
                    this.IsExpandablePanelExpanded = true;
                }
            }
        }

        /// <summary>
        /// Draws the text for the cmb items.
        /// </summary>
        /// <param name="cmb">The CMB.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DrawItemEventArgs" /> instance containing the event data.</param>
        /// <param name="brush">The brush.</param>
        protected override void DrawComboItemText(ComboBox cmb, DrawItemEventArgs e, Brush brush)
        {
            // Only topology entries are drawn, by caption; any other item draws nothing.
            if (cmb.Items[e.Index] is KeyValuePair<long, string> item)
            {
                e.Graphics.DrawString(item.Value, e.Font, brush, e.Bounds.X, e.Bounds.Y);
            }
        }

        /// <summary>
        /// Gets if the control is selectionable.
        /// </summary>
        public override bool IsSelectionControlPresentable
        {
            get
            {
                // Shown only in the desktop product and only when at least one logical topology
                // exists; that check also loads the list on first use.
                if ((FeatureSelectionController != null)
                    && (ProductInfo.CurrentlyRunning == Product.Desktop)
                    && this.IsAtLeastOneLogicalTopologyAvailable)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Creates and starts a TracingForm for the selected topology.
        /// The Tracing results are added into the selected features at the map.
        /// </summary>
        public override void Execute()
        {
            if ((this.FeatureSelectionController != null)
                && (this.FeatureSelectionController.Document != null)
                && (this.FeatureSelectionController.Document.Map.IsConnected(true)))
            {
                if (this.Topology != null)
                {
                    if (this.tracingFormDesktop != null)
                    {
                        // A tracing form already open for the same topology is reused and brought
                        // to the front instead of opening a second one.
                        if ((this.tracingFormDesktop.AbstractTracingController != null)
                            && (this.tracingFormDesktop.AbstractTracingController.Topology.ID == this.Topology.ID))
                        {
                            this.tracingFormDesktop.BringToFront();
                            return;
                        }
                        else
                        {
                            // Handlers are detached before closing so that the Closed handler does
                            // not dispose and clear the field while the old form is being replaced
                            // here.
                            this.tracingFormDesktop.Confirmed -= new Autodesk.Map.IM.Forms.Events.ConfirmedEventHandler(this.TracingFormDesktop_Confirmed);
                            this.tracingFormDesktop.Closed -= new EventHandler<EventArgs>(this.TracingFormDesktop_Closed);

                            TracingFormDesktop tracingFormDesktopInstance = (TracingFormDesktop)this.tracingFormDesktop;
                            tracingFormDesktopInstance.Close();
                            this.tracingFormDesktop.Dispose();
                            this.tracingFormDesktop = null;
                        }
                    }

                    this.tracingFormDesktop = new TracingFormDesktop(this.FeatureSelectionController.Document);

                    if (this.tracingFormDesktop.TracingContainer != null)
                    {
                        this.tracingFormDesktop.Confirmed += new Autodesk.Map.IM.Forms.Events.ConfirmedEventHandler(this.TracingFormDesktop_Confirmed);
                        this.tracingFormDesktop.Closed += new EventHandler<EventArgs>(this.TracingFormDesktop_Closed);

                        // Settings are created once and shared by every later tracing controller
                        // of this control.
                        if (this.tracingSettingsData == null)
                        {
                            this.tracingSettingsData = new TracingSettingsData(SettingsThema);
                        }

                        this.defaultTracingControllerDesktop = new DefaultTracingControllerDesktop(
                            this.FeatureSelectionController.Document,
                            this.Topology,
                            this.tracingFormDesktop.TracingContainer,
                            this.tracingSettingsData);

                        this.tracingFormDesktop.AbstractTracingController = this.defaultTracingControllerDesktop;

                        // If initialisation fails the form stays hidden, but it remains in the
                        // field with handlers attached until replaced.
                        if (this.defaultTracingControllerDesktop.Initialize() == false)
                        {
                            return;
                        }

                        this.tracingFormDesktop.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Loads all logical Topologies of connected document.
        /// </summary>
        private void LoadLogicalTopology()
        {
            if (this.FeatureSelectionController != null
                && this.FeatureSelectionController.Document != null
                && this.logicalTopologies == null)
            {
                this.logicalTopologies = new List<KeyValuePair<long, string>>();

                foreach (Topology topology in this.FeatureSelectionController.Document.Connection.Topologies)
                {
                    if (topology.Type == TopologyType.Logical)
                    {
                        this.logicalTopologies.Add(new KeyValuePair<long, string>(topology.ID, topology.Caption));
                    }
                }

                if (this.logicalTopologies.Count > 0)
                {
                    // Sorted by caption with ordinal comparison, so order is by character code,
                    // not culture; for example "Zone" sorts before "apex".
                    this.logicalTopologies.Sort((x, y) =>
                    {
                        return string.Compare(x.Value, y.Value, StringComparison.Ordinal);
                    });
                }
            }
        }

        /// <summary>
        /// Gets the selected Topology.
        /// </summary>
        public Topology Topology
        {
            get
            {
                // -1 means no selection; any other value is looked up by ID on the connection.
                long topologyID = Convert.ToInt64(this.SelectedValue);
                Topology topology = null;

                if ((topologyID != -1) && (this.FeatureSelectionController != null)
                    && (this.FeatureSelectionController.Document != null))
                {
                    topology = this.FeatureSelectionController.Document.Connection.Topologies[topologyID];
                }

                return topology;
            }
        }

        /// <summary>
        /// Gets if there is at least one logical Topology in connected Document.
        /// </summary>
        public bool IsAtLeastOneLogicalTopologyAvailable
        {
            get
            {
                // Reading this property loads the topology list as a side effect on first access.
                this.LoadLogicalTopology();

                if ((this.logicalTopologies == null) || (this.logicalTopologies.Count == 0))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Handles the Confirmed event of the TracingFormDesktop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.ConfirmedEventArgs" /> instance containing the event data.</param>
        private void TracingFormDesktop_Confirmed(object sender, Autodesk.Map.IM.Forms.Events.ConfirmedEventArgs e)
        {
            // Only an OK confirmation traces; a failed trace or an empty result leaves the
            // selection unchanged.
            if ((this.defaultTracingControllerDesktop != null) && (e.Result == DialogResult.OK))
            {
                if (this.defaultTracingControllerDesktop.Trace() == false)
                {
                    return;
                }

                if ((this.defaultTracingControllerDesktop.TracingResultFeatures != null)
                    && (this.defaultTracingControllerDesktop.TracingResultFeatures.Count > 0))
                {
                    this.FeatureSelectionController.AddSelectedFeatures(this.defaultTracingControllerDesktop.TracingResultFeatures);
                }
            }
        }

        /// <summary>
        /// Handles the Closed event of the TracingFormDesktop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void TracingFormDesktop_Closed(object sender, EventArgs e)
        {
            // Closing the form disposes it and clears the field so the next Execute creates a
            // fresh one.
            if (this.tracingFormDesktop != null)
            {
                this.tracingFormDesktop.Dispose();
                this.tracingFormDesktop = null;
            }
        }
    }
}
