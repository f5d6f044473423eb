using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.TopologyExplorer.Area;
using Autodesk.Map.IM.TopologyExplorer.Logical;
using Autodesk.Map.IM.TopologyExplorer.Properties;
using Map = Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.TopologyExplorer
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    #region Topology Explorer Fly In - Web
    /// <summary>
    /// <see cref="DocumentFlyIn"/> that has all controls to find the <see cref="JobPerimeter"/> and fill the feature explorer
    /// </summary>
    public class TopologyCheckerFlyInWeb : DocumentFlyIn
    {
        #region construction

        #region fields

        /// <summary>
        /// defines if all errors are listed (<code>false</code>) or only the errors in the <see cref="JobPerimeter"/> (<code>True</code>) 
        /// </summary>
        private bool showAllErrors = false;

        private Autodesk.Map.IM.Data.Doc.Topologies.Topology topology;

        private UniversalController controller;

        /// <summary>
        /// defines if the class will react on selected index change or not
        /// </summary>
        private bool settingExternalData = false;

        /// <summary>
        /// True: Fly in will be available for active document / False: Fly in will not be available for active document
        /// </summary>
        private bool isAvailable;
        /// <summary>
        /// If true, tool is executing rescan, stopping main map from executing drawburst operation
        /// </summary>
        private bool searchingForErrors;
        #endregion
        #region constructor

        /// <summary>
        /// Constructor of <see cref="TopologyCheckerFlyInWeb"/>
        /// </summary>
        public TopologyCheckerFlyInWeb()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            label.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            label.Text = Autodesk.Map.IM.TopologyExplorer.Properties.Resources.SelectTopologyDescription;
            label.Dock = System.Windows.Forms.DockStyle.Fill;
            Text = Autodesk.Map.IM.TopologyExplorer.Properties.Resources.TopologyCheckerName;

            // Keep the flag in step with the designer's initial checkbox state.
            showAllErrors = !chkBoxPerimeterOnly.Checked;
            featureExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            featureExplorer.ShowZoomOnClickButton = false;
            PreLoad += new System.EventHandler(this.TopologyExplorerFlyIn_PreLoad);
            ActivateLabel();
            // Here topology is still null, so Rescan just shows the label and clears the
            // controller.
            Rescan();
        }
        #endregion

        #region methods

        #region MainToolbarButton
        /// <summary>  
        /// Adds the <see cref="MainToolbarButton"/> to <see cref="DocumentToolbarType.MainToolbar"/> in <see cref="Document.InitToolBars"/> event
        /// </summary>
        private void Document_InitToolBars(object sender, ToolBarsEventArgs e)
        {
            ToolBar toolbar = e.ToolBars.Item(DocumentToolbarType.Main);
            toolbar.Buttons.Add(MainToolbarButton, PictureFile(), Autodesk.Map.IM.TopologyExplorer.Properties.Resources.TopologyChecker);
            // The button is also added to the web viewer menu, but only when running as
            // TopologyChecker with the AjaxMap viewer.
            if ((ProductInfo.CurrentlyRunning == Product.Web) && (Application.Web.WebViewerType == WebViewerType.Fusion))
            {
                ToolBar webviewermenu = e.ToolBars.Item(DocumentToolbarType.FusionCommon);
                webviewermenu.Buttons.Add(MainToolbarButton, PictureFile(), Autodesk.Map.IM.TopologyExplorer.Properties.Resources.TopologyChecker);
            }
            MainToolbarButton.Click += new EventHandler(this.MainToolbarButton_Click);    
        }
        #endregion

        #region TopologyExplorerFlyIn_PreLoad
        /// <summary>
        /// Event handler that is triggered on PreLoad of the fly in.
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void TopologyExplorerFlyIn_PreLoad(object sender, System.EventArgs e)
        {
            // When the fly-in is not available, no handlers are attached at all, including the
            // toolbar hook.
            if (base.IsAvailable)
            {
                bool has_area_or_logical_topology = false;
                foreach (var top in Document.Connection.Topologies)
                {
                    if (top.Type == TopologyType.Area || top.Type == TopologyType.Logical)
                    {
                        has_area_or_logical_topology = true;
                        break;
                    }
                }
                // A connection with no area or logical topology gets no toolbar button and no
                // event handlers.
                if (!has_area_or_logical_topology)
                {
                    return;
                }
                FillComboBox();
                if (!Document.Connection.IsJobEnabled)
                {
                    // Without job support the perimeter filter cannot apply, so the checkbox is
                    // hidden.
                    chkBoxPerimeterOnly.Visible = false;
                }

                UpdateUI();

                // Document_InitToolBars also wires the button's Click handler, so the button
                // toggles the fly-in only after toolbars are built.
                Document.InitToolBars += Document_InitToolBars;
                cbxTopologies.AllowSelectionChangedEvent = true;
                cbxTopologies.SelectionChanged += new ComboBoxEventHandler(cbxTopologies_SelectionChanged);

                Document.Connection.MetaTablesCleared += Connection_MetaTablesCleared;
                Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
                Document.Connection.JobSelected += Connection_JobSelected;
                Document.Connection.JobUpdated += Connection_JobUpdated;
            }
        }
        #endregion

        #region cbxTopologies_SelectionChanged
        /// <summary>
        /// Event handler that is triggered when new <see cref="Topology"/> name is selected in <see cref="cbxTopologies"/>
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void cbxTopologies_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            var oldtopology = topology;
            // Assign the new topology before the rescan, because Rescan and both rescan callbacks
            // read the field and not the combo box. For the "select topology" entry, whatever the
            // collection returns for that key is stored, and Rescan shows the label only when that
            // value is null.
            topology = Document.Connection.Topologies[cbxTopologies.SelectedKey];
            // When the selection is set from code (SetData, or the rollback below), only the field
            // is updated and no rescan runs.
            if (!settingExternalData)
            {
                if (!Rescan())
                {
                    try
                    {
                        settingExternalData = true;
                        topology = oldtopology;
                        // Roll back to the previous topology when the rescan reports failure.
                        // Raise settingExternalData while the combo box is reset, so the
                        // SelectionChanged event this raises does not start another rescan.
                        if (oldtopology != null)
                        {
                            cbxTopologies.Items.SelectedKey = oldtopology.Name;
                        }
                        else
                        {
                            cbxTopologies.Items.SelectedKey = selectTopologyItem;
                        }
                    }
                    finally
                    {
                        settingExternalData = false;
                    }
                }
            }
        }
        #endregion

        #region chsPerimeterOnly_CheckedChanged
        /// <summary>
        /// Event handler that is triggered when new <see cref="CheckBox"/> state is selected in <see cref="chkBoxPerimeterOnly"/>
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void chkBoxPerimeterOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowAllErrors = !chkBoxPerimeterOnly.Checked;
        }
        #endregion

        #region Events of events

        #region Connection_MetaTablesLoaded
        /// <summary>
        /// Event handler that is triggered when the meta tables are loaded
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void Connection_MetaTablesLoaded(object sender, System.EventArgs e)
        {
            FillComboBox();
            // Refilling already selects the placeholder. This call also runs UpdateUI for the
            // current job's perimeter.
            SetSelectItemInComboBox();
        }
        #endregion

        #region Connection_MetaTablesCleared
        /// <summary>
        /// Event handler that is triggered when the meta tables are cleared
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void Connection_MetaTablesCleared(object sender, System.EventArgs e)
        {
            cbxTopologies.Items.Clear();
            pnlChecker.Controls.Clear();
            // Items were just cleared, so SetSelectItemInComboBox finds no key and does nothing
            // here. The "select" entry comes back when MetaTablesLoaded refills the list.
            SetSelectItemInComboBox();
        }
        #endregion

        #region Connection_JobSelected
        /// <summary>
        /// Event handler that is triggered when a new job is selected
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void Connection_JobSelected(object sender, JobEventArgs e)
        {
            // Job events raised while a rescan runs are ignored, so the selection is not reset in
            // the middle of a check.
            if (searchingForErrors) return;
            SetSelectItemInComboBox();
        }
        #endregion

        #region Connection_JobUpdated
        /// <summary>
        /// Event handler that is triggered when a job is updated
        /// </summary>
        /// <param name="sender">sender of predefined event</param>
        /// <param name="e">EventArgs with data of predefined event</param>
        private void Connection_JobUpdated(object sender, JobEventArgs e)
        {
            SetSelectItemInComboBox();
        }
        #endregion

        #endregion

        private void MainToolbarButton_Click(object sender, System.EventArgs e)
        {
            // Toggles visibility of the fly-in. The documents refresh makes the host query
            // IsAvailable again.
            isAvailable = !isAvailable;
            Application.Documents.Refresh();
        }

        #endregion

        #region properties

        /// <summary>
        /// True: Fly in will be available for active document / False: Fly in will not be available for active document
        /// </summary>
        public override bool IsAvailable
        {
            // Visible only when the host allows the fly-in and the toolbar toggle or ShowFlyIn has
            // turned it on.
            get { return base.IsAvailable && isAvailable; }
        }

        #region description of  method
        /// <inheritdoc/>
        /// <remarks>
        /// <para> <see cref="Category()"/> returns <see cref="DocumentFlyInCategory.AddOn"/> for web</para>
        /// </remarks>
        #endregion
        public override DocumentFlyInCategory Category()
        {
            return DocumentFlyInCategory.AddOn;
        }

        /// <summary>
        /// returns "TopologyChecker". This is the file basename for the symbol for <see cref="DocumentFlyIn"/> and for <see cref="DocumentToolbarItem"/> like tool.
        /// </summary>
        public override string PictureFile()
        {
            return "TopologyChecker";
        }
               
        #endregion

        #region methods

        #region public methods

        #region FillComboBox
        /// <summary>
        /// Fills the <see cref="cbxTopologies"/> with name of all <see cref="Topology"/> in connection.
        /// </summary>
        private void FillComboBox()
        {
            cbxTopologies.Items.Clear();

            // The placeholder entry uses the resource text as both key and caption, and it is
            // always the first item.
            cbxTopologies.Items.Add(selectTopologyItem, selectTopologyItem);
            foreach (var top in Document.Connection.Topologies)
            {
                if (top.Type == TopologyType.Area || top.Type == TopologyType.Logical)
                {
                    cbxTopologies.Items.Add(top.Name, top.Caption);
                }
            }
            cbxTopologies.Items.SelectedKey = selectTopologyItem;
        }
        #endregion

        #region SetSelectItemInComboBox
        /// <summary>
        /// Sets <see cref="selectTopologyItem"/> as selected item in <see cref="cbxTopologies"/>
        /// </summary>
        private void SetSelectItemInComboBox()
        {
            if (cbxTopologies.Items.ContainsKey(selectTopologyItem))
            {
                cbxTopologies.Items.SelectedKey = selectTopologyItem;
                UpdateUI();
            }
        }
        #endregion

        #region UpdateUI

        private void UpdateUI()
        {
            // With no perimeter, the checkbox is cleared and disabled. Setting Checked by code
            // does not raise Click, so showAllErrors is set here to match the checkbox.
            if (Perimeter == null)
            {
                chkBoxPerimeterOnly.Checked = false;
                chkBoxPerimeterOnly.Enabled = false;
                showAllErrors = true;
            }
            else
            {
                chkBoxPerimeterOnly.Enabled = true;
            }
        }
        #endregion

        #region ActivateFeatureExplorer
        /// <summary>
        /// Activates the <see cref="featureExplorer"/>
        /// </summary>
        private void ActivateFeatureExplorer()
        {
            if (!pnlChecker.Controls.Contains(featureExplorer))
            {
                pnlChecker.Controls.Clear();
                pnlChecker.Controls.Add(featureExplorer);
            }
        }
        #endregion

        #region ActivateLabel
        /// <summary>
        /// Activates <see cref="label"/> with the text of <see cref="Resources.SelectTopologyDescription"/>
        /// </summary>
        private void ActivateLabel()
        {
            if (!pnlChecker.Controls.Contains(label))
            {
                pnlChecker.Controls.Clear();
                // The label is sized to the panel before it is added. It also has Dock set to Fill
                // in the constructor.
                label.Size = pnlChecker.Size;
                pnlChecker.Controls.Add(label);
            }
        }
        #endregion

        #region ShowFlyIn
        /// <summary>
        /// Shows this <see cref="TopologyCheckerFlyInWeb"/> fly in window
        /// </summary>
        public void ShowFlyIn()
        {
            isAvailable = true;
            Application.Documents.Refresh();
        }
        #endregion

        #region Perimeter(!)
        /// <summary>
        /// gets the <see cref="JobPerimeter"/> of the selected job
        /// </summary>
        public Autodesk.Map.IM.Data.Jobs3.JobPerimeter Perimeter
        {
            get
            {
                if (!Document.Connection.IsJobEnabled)
                {
                    return null;
                }
                // Jobs.Selected is dereferenced without a check, so this getter relies on a job
                // being selected whenever job handling is enabled.
                var perimeters = Document.Connection.Jobs.Selected.GetJobPerimeters();
                if (perimeters != null)
                {
                    Autodesk.Map.IM.Data.Jobs3.JobPerimeter returnValue = null;
                    foreach (var job_perimeter in perimeters)
                    {
                        if (returnValue == null)
                        {
                            returnValue = job_perimeter;
                        }
                        else
                        {
                            //override existing perimeter, if perimeter is map or if the existing perimeter is not map and the new one is job
                            if ((job_perimeter.JobPerimeterType.Type == PerimeterType.Default) || ((job_perimeter.JobPerimeterType.Type == PerimeterType.Buffered) && returnValue.JobPerimeterType.Type != PerimeterType.Default))
                            {
                                returnValue = job_perimeter;
                            }
                        }
                    }
                    // If the list is empty, returnValue stays null and the caller takes it as "no
                    // perimeter".
                    return returnValue;
                }
                return null;
            }
        }
        #endregion

        #region ShowAllErrors
        /// <summary>
        /// defines if all errors are listed (<code>false</code>) or only the errors in the <see cref="JobPerimeter"/> (<code>True</code>) 
        /// </summary>
        public bool ShowAllErrors
        {
            get { return showAllErrors; }
            set
            {
                // A rescan runs only on a real change, so repeated clicks that keep the same state
                // do nothing.
                if (showAllErrors != value)
                {
                    showAllErrors = value;
                    Rescan();
                }
            }
        }
        #endregion

        #region SetTopologyAndErrors
        /// <summary>
        /// Selects the <see cref="topology"/> and finds its errors
        /// </summary>
        /// <param name="topology"><see cref="Topology"/> to show</param>
        /// <exception cref="NotSupportedException">Rescanning design errors is not supported for this topology type</exception>
        /// <exception cref="ArgumentOutOfRangeException">topology with same name does not exist in <see cref="TopologyCheckerFlyInWeb.cbxTopologies"/></exception>
        public void SetTopologyAndFindErrors(Topology topology)
        {
            if (topology.Type != TopologyType.Area && topology.Type != TopologyType.Logical)
            {
                throw new NotSupportedException(Autodesk.Map.IM.TopologyExplorer.Properties.Resources.TopologyTypeNotSupported);
            }

            // Selecting the key fires SelectionChanged, which performs the rescan. A name not in
            // the list throws ArgumentOutOfRangeException.
            if (cbxTopologies.Items.ContainsKey(topology.Name))
            {
                cbxTopologies.Items.SelectedKey = topology.Name;
            }
            else throw new ArgumentOutOfRangeException();

        }
        #endregion

        #region Rescan

        public bool Rescan()
        {
            if (topology != null)
            {
                switch (topology.Type)
                {
                    case TopologyType.Area:
                        AreaTopology areaTopology = (AreaTopology)topology;
                        AreaTopologyCheckerController areaController = controller as AreaTopologyCheckerController;
                        if (areaController == null)
                        {
                            // A new feature explorer is created together with the controller that
                            // renders into it. ActivateFeatureExplorer then puts it in the panel
                            // because it is not there yet. The previous explorer is dropped and is
                            // not disposed here.
                            featureExplorer = new WebFeatureExplorerUserControl();
                            areaController = new AreaTopologyCheckerController(Document, featureExplorer, RescanAreaTopology);
                        }
                        // On failure, return before the panel is touched, so that
                        // cbxTopologies_SelectionChanged can roll back the selection.
                        if (!RescanAreaTopo(areaTopology, areaController))
                        {
                            return false;
                        }
                        ActivateFeatureExplorer();
                        // The controller field is updated only after a successful rescan, so a
                        // failed switch keeps the earlier controller in the field. The new
                        // explorer created above has still replaced the old one.
                        controller = areaController;
                        break;
                    case TopologyType.Logical:
                        LogicalTopology logicalTopology = (LogicalTopology)topology;
                        LogicalTopologyCheckerController logicalController = controller as LogicalTopologyCheckerController;
                        if (logicalController == null)
                        {
                            // Same as the area branch: the explorer and the controller are
                            // replaced as a pair when the controller type changes.
                            featureExplorer = new WebFeatureExplorerUserControl();
                            logicalController = new LogicalTopologyCheckerController(Document, RescanLogicalTopology, featureExplorer);
                        }
                        if (!RescanLogicalTopo(logicalTopology, logicalController)) 
                        {
                            return false;
                        }
                        ActivateFeatureExplorer();
                        controller = logicalController;
                        break;
                    default:
                        // Only area and logical topologies are offered by FillComboBox. Any other
                        // type reaching here throws.
                        throw new NotImplementedException();
                }   
            }
            else
            {
                // Clearing the controller makes the next rescan build a new controller and
                // explorer.
                ActivateLabel();
                controller = null;
            }
            return true;
        }

        /// <summary>
        /// Callback given to the area controller for its own rescan request. It returns false when
        /// the current controller or topology no longer matches the area type.
        /// </summary>
        private bool RescanAreaTopology()
        {
            AreaTopologyCheckerController areaController = controller as AreaTopologyCheckerController;
            AreaTopology areaTopo = topology as AreaTopology;
            return areaController != null && areaTopo != null && RescanAreaTopo(areaTopo, areaController);
        }

        private bool RescanAreaTopo(AreaTopology areaTopology, AreaTopologyCheckerController controller)
        {
            // The draw burst holds back map redraws until the using block ends. searchingForErrors
            // is set for the same span, so Connection_JobSelected ignores job events raised while
            // errors are found.
            using (Map.MapDrawBurst burst = Document.Map.InitiateDrawBurst())
            {
                searchingForErrors = true;
                try
                {
                    AreaTopologyCheckerData data;
                    if (showAllErrors)
                    {
                        data = AreaTopologyCheckerData.GetAreaTopologyExplorerData(areaTopology);
                    }
                    else
                    {
                        //get all areas in the perimeter area
                        JobPerimeter areaPath = Perimeter;
                        // In perimeter-only mode, with no perimeter or one without geometry, there
                        // is nothing to check. Null data is passed to the controller, which is
                        // expected to show an empty tree.
                        if (areaPath == null || areaPath.Geometry == null)
                        {
                            data = null;
                        }
                        else
                        {
                            // The perimeter is only used here as a precondition. It is not passed
                            // on, unlike the logical branch, which hands it to
                            // FindErrorsForLogicalTopology.
                            data = AreaTopologyCheckerData.GetAreaTopologyExplorerDataInPerimeter(areaTopology);
                        }
                    }

                    if (data == null)
                    {
                        //nothing to check
                        SetData(controller, data);
                        return true;
                    }
                    if (data.FindErrors())
                    {
                        SetData(controller, data);
                        return true;
                    }
                    // FindErrors returning false counts as a failed rescan: the tree is left as it
                    // was, and the caller rolls back the selection.
                    return false;
                }
                finally
                {
                    searchingForErrors = false;
                }
            }
            
        }
        /// <summary>
        /// Shows the given data
        /// </summary>
        /// <param name="data">List of <see cref="Area"/> and errors</param>
        /// <param name="showAllErrors">True: Show all errors / False: Show errors only in perimeter</param>
        public void SetData(AreaTopologyCheckerData data, bool showAllErrors)
        {
            // Sets the field directly rather than the ShowAllErrors property, so no extra rescan
            // runs. Checking the box by code does not raise Click, so
            // chkBoxPerimeterOnly_CheckedChanged does not run either.
            this.showAllErrors = showAllErrors;

            if (!showAllErrors)
            {
                // Perimeter-only data forces the checkbox to be enabled, even when UpdateUI
                // disabled it for lack of a perimeter.
                chkBoxPerimeterOnly.Enabled = true;
            }

            chkBoxPerimeterOnly.Checked = !this.showAllErrors;

            // Due to the fact, KeyValue of two Topology-Objects from different Connections can lead to the same value, a straight compare of topology-object
            // is made
            if (!ReferenceEquals(topology, data.Topology))
            {
                // Suppress the SelectionChanged handler's rescan, since the data is already given.
                // That handler still sets the topology field from the new key, which keeps the
                // field in step with the data.
                settingExternalData = true;
                try
                {
                    cbxTopologies.Items.SelectedKey = data.Topology.Name;
                }
                finally
                {
                    settingExternalData = false;
                }
            }

            ActivateFeatureExplorer();
            // Use the controller, if its an instance of
            AreaTopologyCheckerController areaController = controller as AreaTopologyCheckerController;
            // A new area controller is made only if the current one is of another type or null. It
            // reuses the existing explorer.
            if (areaController == null)
            {
                areaController = new AreaTopologyCheckerController(Document, featureExplorer, RescanAreaTopology);
                this.controller = areaController;
            }
            SetData(areaController, data);

        }


        private void SetData(AreaTopologyCheckerController controller, AreaTopologyCheckerData data)
        {
            // The second argument is true in perimeter-only mode.
            controller.RebuildTree(data, !showAllErrors);
        }

        /// <summary>
        /// Callback given to the logical controller. It returns false when the current controller
        /// or topology no longer matches the logical type.
        /// </summary>
        private bool RescanLogicalTopology()
        {
            LogicalTopologyCheckerController logicalController = controller as LogicalTopologyCheckerController;
            LogicalTopology logicalTopo = topology as LogicalTopology;
            return logicalController != null && logicalTopo != null && RescanLogicalTopo(logicalTopo, logicalController);
        }

        private bool RescanLogicalTopo(LogicalTopology topology, LogicalTopologyCheckerController controller)
        {
            // The same draw-burst and searchingForErrors guard as RescanAreaTopo.
            using (Map.MapDrawBurst burst = Document.Map.InitiateDrawBurst())
            {
                searchingForErrors = true;
                try
                {
                    if (topology == null)
                    {
                        throw new InvalidOperationException();
                    }

                    DocumentPlugIn plugin;
                    // Without the document plug-in nothing is shown, yet the rescan still reports
                    // success.
                    if (DocumentPlugIn.TryGetPlugIn(Document, out plugin))
                    {
                        LogicalTopologyCheckerData evaluationData;
                        if (ShowAllErrors)
                        {
                            evaluationData = plugin.FindErrorsForLogicalTopology(topology, null, null);
                        }
                        else
                        {
                            JobPerimeter perimeter = Perimeter;
                            // As in the area check, a missing perimeter or geometry gives null
                            // data, which clears the tree.
                            if (perimeter == null || perimeter.Geometry == null)
                            {
                                evaluationData = null;
                            }
                            else
                            {
                                evaluationData = plugin.FindErrorsForLogicalTopology(topology, perimeter, null);
                            }
                        }
                        SetData(controller, evaluationData);
                    }

                    // The logical rescan never returns false, so a logical topology selection is
                    // never rolled back.
                    return true;
                }
                finally
                {
                    searchingForErrors = false;
                }
            }
        }

        /// <summary>
        /// Shows the given data
        /// </summary>
        /// <param name="data">List of <see cref="JobFeature"/> and errors</param>
        /// <param name="showAllErrors">True: Show all errors / False: Show errors only in perimeter</param>
        public void SetData(LogicalTopologyCheckerData data, bool showAllErrors)
        {
            this.showAllErrors = showAllErrors;

            if (!showAllErrors)
            {
                chkBoxPerimeterOnly.Enabled = true;
            }

            chkBoxPerimeterOnly.Checked = !this.showAllErrors;

            // Due to the fact, KeyValue of two Topology-Objects from different Connections can lead to the same value, a straight compare of topology-object
            // is made
            if (!ReferenceEquals(topology, data.Topology))
            {
                settingExternalData = true;
                try
                {
                    cbxTopologies.Items.SelectedKey = data.Topology.Name;
                }
                finally
                {
                    settingExternalData = false;
                }
            }

            ActivateFeatureExplorer();
            // Use the controller, if its an instance of
            LogicalTopologyCheckerController logicalController = controller as LogicalTopologyCheckerController;
            // A new logical controller is made only if the current one is of another type or null.
            if (logicalController == null)
            {
                logicalController = new LogicalTopologyCheckerController(Document, RescanLogicalTopology, featureExplorer);
                this.controller = logicalController;
            }
            SetData(logicalController, data);
        }

        private void SetData(LogicalTopologyCheckerController controller, LogicalTopologyCheckerData data)
        {
            controller.RebuildTree(data);
        }
        #endregion

        #endregion

        #region static methods
        #region TryGetFlyIn
        /// <summary>
        /// common static method to get flyin
        /// </summary>
        public static bool TryGetFlyIn(Document document, out TopologyCheckerFlyInWeb flyIn)
        {
            // Looks up this fly-in among the document's plug-ins by type. A missing entry, or one
            // whose object is not a TopologyCheckerFlyInWeb, returns false.
            PlugIn val = document.PlugIns.Item(typeof(TopologyCheckerFlyInWeb));
            if (val != null)
            {
                flyIn = (val.PlugInObject as TopologyCheckerFlyInWeb);
                if (flyIn != null)
                {
                    return true;
                }
            }
            flyIn = null;
            return false;
        }
        #endregion

        #endregion
        #endregion
        #endregion

        #region topology checker web


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with
        /// the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyCheckerFlyInWeb));
            this.chkBoxPerimeterOnly = new Autodesk.Map.IM.Forms.CheckBox();
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            this.cbxTopologies = new Autodesk.Map.IM.Forms.ComboBox();
            this.pnlChecker = new Autodesk.Map.IM.Forms.Panel();
            this.chkBoxPerimeterOnly.AllowClickEvent = true;
            resources.ApplyResources(this.chkBoxPerimeterOnly, "chkBoxPerimeterOnly");
            this.chkBoxPerimeterOnly.Click += new System.EventHandler(this.chkBoxPerimeterOnly_CheckedChanged);
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.cbxTopologies, "cbxTopologies");
            resources.ApplyResources(this.pnlChecker, "pnlChecker");
            this.ContainerName = "pnlChecker";
            this.Controls.Add(this.chkBoxPerimeterOnly);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxTopologies);
            this.Controls.Add(this.pnlChecker);
            resources.ApplyResources(this, "$this");

        }
        #endregion fields

        private IContainer components;
        private Autodesk.Map.IM.Forms.CheckBox chkBoxPerimeterOnly;
        private Autodesk.Map.IM.Forms.Label label1;
        private Autodesk.Map.IM.Forms.ComboBox cbxTopologies;
        private Autodesk.Map.IM.Forms.Panel pnlChecker;
        private string selectTopologyItem = Autodesk.Map.IM.TopologyExplorer.Properties.Resources.SelectTopology;
        private WebFeatureExplorerUserControl featureExplorer = new WebFeatureExplorerUserControl();
        private Autodesk.Map.IM.Forms.Label label = new Autodesk.Map.IM.Forms.Label();
        public ToolBarButton MainToolbarButton = new ToolBarButton();
        #endregion
    }
    #endregion

}
