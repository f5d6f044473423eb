/*
 * Shows the active plot of the current AutoCAD drawing as a feature-explorer tree and offers map
 * capture, island-map, info and save-as actions on it. Setting Connection once creates a
 * PltEditPlotController over the explorer tree, then subscribes to document activation, plot
 * rendering, tree events and feature-class change events; disposal unsubscribes them again.
 * Whenever the control becomes visible, a document is activated or a plot is rendered, SetPlot
 * finds the plot drawing of the active document and hands its plot to the controller, but only
 * while IsVisible is true. Tree events then enable the buttons, and feature edits reload or clear
 * the tree. Handler exceptions go to PltGlobalExceptionHandler and are rethrown only when it does
 * not handle them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Plot.Components.EditPlot;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Forms.UserControls.SplitButton;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using FeatureClass=Autodesk.Map.IM.Data.FeatureClass;
using Feature = Autodesk.Map.IM.Data.Feature;
using Topic = Autodesk.Map.IM.Data.Topic;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using AttributeClass = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Plot.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using JetBrains.Annotations;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    /// <summary>
    /// A user control to edit the active plot
    /// </summary>
    [PltOperationAction(PltOperationModeType.Exclusive)]
    public class PltEditPlot : UserControl
    {
        /// <summary>
        /// Accepts at most one non-null value over the control's life; the setter throws on a
        /// second one, but null may be assigned to detach.
        /// </summary>
        private IPlotConnection connection;
        /// <summary>
        /// Backing flag for IsVisible; SetPlot and the feature-change handlers do nothing while it
        /// is false.
        /// </summary>
        private bool visible;
        /// <summary>
        /// Records whether OnDocumentActivated is subscribed, so it is added once and removed only
        /// if it was added.
        /// </summary>
        private bool reactorAdded;
        /// <summary>
        /// Stays null until a non-null connection is assigned; it is created once and then reused.
        /// </summary>
        private PltEditPlotController controller;
        /// <summary>
        /// Holds the handler from the latest SetIslandMapClick, keeping it referenced after Run
        /// returns; each click replaces it.
        /// </summary>
        private PltCreateIslandMapHandler islandMapCreationHandler;

        /// <summary>
        /// Owns the two context menus and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private Panel topPanel;
        private Panel centerPanel;
        private Panel bottomPanel;
        private AcMapThemedButton closeBtn;
        private AcMapThemedLabel label1;
        private SplitButton captureMapBtn;
        private AcMapThemedButton btnActivePlot;
        private AcMapThemedTextBox plotName;
        private ContextMenuStrip captureMapContextMenu;
        private ToolStripMenuItem setIslandMapContextMenu;
        private ToolStripMenuItem removeIslandContextMenu;
        private ContextMenuStrip ctxActiveDrawing;
        private ToolStripMenuItem showInfoToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private FeatureExplorerUserControl plotFeatureExplorer;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PltEditPlot()
        {
            // Builds the child controls only; button and menu images are loaded later by
            // Initialize.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes this control with a connection
        /// </summary>
        /// <param name="connection">A connection to work with</param>
        public PltEditPlot([NotNull] IPlotConnection connection)
            : this()
        {
            // Rejects null here, even though the Connection setter itself accepts null.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // Goes through the property setter, which creates the controller and subscribes all
            // events.
            Connection = connection;
            // Unsubscribes every event once the control is disposed, so the host no longer calls
            // into a dead control.
            Disposed += HandleDisposed;
        }

        /// <summary>
        /// Initializes this control.
        /// </summary>
        public void Initialize()
        {
            // Indexes 0 and 1 follow the AddRange order in InitializeComponent: set island first,
            // remove island second.
            captureMapContextMenu.Items[0].Image = IconAsImage.GetIconAsImage(PltComponentsConstants.SetIslandMapIcon);
            captureMapContextMenu.Items[1].Image = IconAsImage.GetIconAsImage(PltComponentsConstants.RemoveIslandMapIcon);

            // Uses IsThemeSupportable as it stands when Initialize runs; RefreshForTheme later
            // reloads the image with theming forced on.
            btnActivePlot.Image = TiffFactory.GetImage(PltComponentsConstants.ActivePlotOptionsIcon, true, IsThemeSupportable);
            btnActivePlot.ImageAlign = ContentAlignment.MiddleLeft;
            btnActivePlot.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        // ReSharper disable VirtualMemberNeverOverridden.Local
        private void OnDocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            // Null documents are ignored; SetToPlotDwg routes exceptions to the global handler
            // instead of letting them escape the AutoCAD event.
            if (e.Document != null)
            {
                SetToPlotDwg(e.Document);
            }
        }
        // ReSharper restore VirtualMemberNeverOverridden.Local

        /// <summary>
        /// Gets or sets a value indicating whether the control's theme can be changed.
        /// </summary>
        [DefaultValue(false)]
        public bool IsThemeSupportable { get; set; }

        /// <summary>
        /// Gets or sets whether this is the visible control.
        /// Internally we will keep track of the plot set for
        /// this control on whether the control is visible or not.
        /// This is done due to performance.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsVisible
        {
            get
            {
                return visible;
            }

            set
            {
                // Setting false only stores the flag; the current plot stays in the controller,
                // but updates stop until the control is visible again.
                visible = value;
                if (visible)
                {
                    // On becoming visible the active document is evaluated again, which catches up
                    // on activations and renders skipped while hidden.
                    SetPlot(Application.DocumentManager.MdiActiveDocument);
                }
            }
        }

        /// <summary>
        /// Gets the current <see cref="PltEditPlotController"/>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [CanBeNull]
        public PltEditPlotController Controller
        {
            get
            {
                // Null until a connection has been assigned.
                return controller;
            }
        }

        /// <summary>
        /// Public property for Connection used in PLT.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [ReadOnly(true)]
        [CanBeNull]
        public IPlotConnection Connection
        {
            get
            {
                return connection;
            }

            set
            {
                // If we already have a connection and you try to set a new one
                if (connection != null && value != null)
                {
                    // Replacing one live connection with another is refused; assigning null first
                    // is the only way to detach.
                    throw new InvalidOperationException("Setting a new IPlotConnection on this PltEditPlot is not allowed. A valid IPlotConnection has already been set.");
                }
                if (value != null && !value.Valid)
                {
                    // An invalid connection is refused; null passes both checks and only detaches.
                    throw new ArgumentException("The IPlotConnection passed has already been invalidated", "value");
                }

                // Must run before the field is overwritten, because DisconnectEvents needs the old
                // connection to reach its connector and feature classes.
                DisconnectEvents();
                connection = value;

                // Creating the controller touches the explorer tree, so when the setter is called
                // from another thread the work is marshalled to the UI thread with Invoke.
                MethodInvoker code = () =>
                {
                    // The controller is built only when none exists yet; a later connection reuses
                    // the existing one, built on the first connection's document.
                    if (connection != null && controller == null)
                    {
                        // ControllerCreating subscribers get this argument object before Create
                        // reads it, so they can customize the tree controller.
                        var arg = new PltEditControllerCreatingEventArgs();
                        OnControllerCreating(arg);
                        controller = PltEditPlotController.Create(connection.Document, plotFeatureExplorer, null, arg);
                        OnControllerCreated(new EventArgs());
                    }

                    if (controller != null)
                    {
                        // Every assignment clears the active plot; SetPlot fills it again from the
                        // active drawing.
                        controller.ActivePlot = null;
                    }
                };
                if (InvokeRequired)
                {
                    Invoke(code);
                }
                else
                {
                    code();
                }

                // Runs after the controller exists so its AfterSelect and EditorTreeInitialized
                // hooks attach; for a null or invalid connection nothing is subscribed.
                ConnectEvents();
            }
        }

        /// <summary>
        /// An event that fires when the close button is clicked.
        /// </summary>
        public event EventHandler Close;

        /// <summary>
        /// An event that fires when the controller is beeing created and offers the possibility to customize the TreeController
        /// </summary>
        public event EventHandler<PltEditControllerCreatingEventArgs> ControllerCreating;

        private void OnControllerCreating(PltEditControllerCreatingEventArgs eventArgs)
        {
            if (ControllerCreating != null)
            {
                ControllerCreating(this, eventArgs);
            }
        }

        /// <summary>
        /// An event that fires after the controller has been created
        /// </summary>
        public event EventHandler ControllerCreated;

        private void OnControllerCreated([NotNull] EventArgs args)
        {
            if (ControllerCreated != null)
            {
                ControllerCreated(this, args);
            }
        }

        /// <summary>
        /// Shared entry for document activation and plot rendering; `throw;` rethrows with the
        /// original stack when the global handler declines the exception.
        /// </summary>
        private void SetToPlotDwg(Document document)
        {
            try
            {
                SetPlot(document);
            }
            catch (Exception ex)
            {
                var handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(ex))
                {
                    throw;
                }
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // If we aren't able to go all our checks and allow running into this then don't allow it.
            if (!PltTools.VerifyMaxNumberOfOperations(0))
            {
                // When the operation-count check fails, Close is not raised and the control stays
                // open.
                return;
            }

            // The control does not hide itself; the Close subscriber does that.
            if (Close != null)
            {
                Close(this, new EventArgs());
            }
        }

        /// <summary>
        /// The button is enabled by OnAfterSelect only while a map node is selected, and that is
        /// checked again here before capturing.
        /// </summary>
        private void OnCaptureMapClick(object sender, EventArgs e)
        {
            // If we have any running operations starves us, we can't go past that.
            if (!PltTools.VerifyRunningOperations(GetType()))
            {
                return;
            }

            try
            {
                var plot = controller.ActivePlot;
                var info = controller.Selected as PltEditMapNodeInformation;
                if (info == null)
                {
                    return;
                }

                // Resolves the map that belongs to the selected node's feature within the active
                // plot; null means there is nothing to capture.
                var map = PltEditCaptureMapUniversalAction.GetMap(plot, info.Feature);
                if (map == null)
                {
                    return;
                }

                // The capture runs against the application object of the connection's document.
                PltEditCaptureMapUniversalAction.RunCapture(connection.Document.ApplicationObject, map);
            }
            catch (Exception ex)
            {
                var handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(ex))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Both buttons are disabled before any check, so every early return leaves them disabled;
        /// re-enabling is left to HandleTreeControllerInitialized and OnAfterSelect.
        /// </summary>
        private void SetPlot(Document doc)
        {
            // If we don't want to run this, don't run it
            if (!IsVisible)
            {
                return;
            }

            captureMapBtn.Enabled = false;
            btnActivePlot.Enabled = false;

            // We want to make sure we have a valid connection but also that you aren't running 
            // any operations, and that the AutoCAD connection is the document we are referencing.
            if (connection == null || !connection.Valid || controller == null)
            {
                return;
            }

            // While any plot operation is running, the active plot is left unchanged.
            if (PltOperationStack.Instance.RunningOperationsCount != 0)
            {
                return;
            }

            PltAutoCadConnector connector = PltAutoCadConnector.GetCurrent(connection);
            // Events for a document other than the connector's active one are ignored.
            if (doc != connector.ActiveDocument)
            {
                return;
            }


            // If the document is not a plot drawing, current stays null and the controller's
            // active plot is cleared.
            IPlotBase current = null;
            PltPlotDwg plotDwg = connector.GetPlotDwg(doc);
            if (plotDwg != null)
            {
                // The drawing's plot is resolved again through the connection's library by feature
                // id, so the controller receives the library's object rather than the drawing's.
                long fid = plotDwg.PlotBase.Feature.FID;

                current = connection.Library.FindPlotBase(fid);
            }

            controller.ActivePlot = current;
        }

        private void OnAfterSelect(object sender, EventArgs e)
        {
            // Disabled on every selection and enabled again only when the selection is a map node.
            captureMapBtn.Enabled = false;
            var treeController = sender as PltEditPlotController;
            if (treeController == null)
            {
                return;
            }

            var info = treeController.Selected as PltEditMapNodeInformation;
            if (info == null)
            {
                return;
            }

            try
            {
                captureMapBtn.Enabled = true;
            }
            catch (Exception ex)
            {
                var handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(ex))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// reactorAdded prevents a second DocumentActivated subscription, but every other handler
        /// is added again on each call, so calls have to be paired with DisconnectEvents as the
        /// Connection setter does.
        /// </summary>
        private void ConnectEvents()
        {
            if (connection != null && connection.Valid)
            {
                if (!reactorAdded)
                {
                    Application.DocumentManager.DocumentActivated += OnDocumentActivated;
                }

                reactorAdded = true;
                var connector = PltAutoCadConnector.GetCurrent(connection);

                // Setting up the control to listen to the plot rendered event triggered
                // every time to plot is rendered
                connector.PlotRendered += HandlePlotRendered;

                if (controller != null)
                {
                    controller.AfterSelect += OnAfterSelect;
                    controller.EditorTreeInitialized += HandleTreeControllerInitialized;
                }

                // Inserts, updates and label inserts on each edit feature class reload the tree;
                // deletes go to OnAfterDelete.
                foreach (string PltEditNodeName in DMConst.EditFeatureClassNames)
                {
                    connection.Connection.FeatureClasses[PltEditNodeName].Updated += OnAfterModified;
                    connection.Connection.FeatureClasses[PltEditNodeName].Inserted += OnAfterModified;
                    connection.Connection.FeatureClasses[PltEditNodeName].Deleted += OnAfterDelete;
                    connection.Connection.FeatureClasses[PltEditNodeName].LabelInserted += OnAfterModified;
                }

                // The topic is looked up by its fixed id; when it exists, all of its feature
                // classes get the same change handlers.
                Topic thirdPartyTopic = connection.Connection.Topics["19B98053-1E6E-45e1-B2E5-6B80F072EE82"];
                if (thirdPartyTopic != null)
                {
                    foreach (FeatureClass fc in thirdPartyTopic.FeatureClasses)
                    {
                        fc.Updated += OnAfterModified;
                        fc.Inserted += OnAfterModified;
                        fc.Deleted += OnAfterDelete;
                        fc.LabelInserted += OnAfterModified;
                    }
                }
            }
        }

        private void DisconnectEvents()
        {
            // DocumentActivated is removed only if it was added and document activation is
            // enabled; reactorAdded is reset in either case.
            if (reactorAdded && Application.DocumentManager.DocumentActivationEnabled)
            {
                Application.DocumentManager.DocumentActivated -= OnDocumentActivated;
            }

            reactorAdded = false;

            if (controller != null)
            {
                controller.AfterSelect -= OnAfterSelect;
                controller.EditorTreeInitialized -= HandleTreeControllerInitialized;
            }

            // Needs the connection still assigned and valid; the setter calls this before
            // overwriting the field, and HandleDisposed while it is still set.
            if (connection != null && connection.Valid)
            {
                var connector = PltAutoCadConnector.GetCurrent(connection);
                connector.PlotRendered -= HandlePlotRendered;

                foreach (string pltFeatureClassName in DMConst.EditFeatureClassNames)
                {
                    connection.Connection.FeatureClasses[pltFeatureClassName].Updated -= OnAfterModified;
                    connection.Connection.FeatureClasses[pltFeatureClassName].Inserted -= OnAfterModified;
                    connection.Connection.FeatureClasses[pltFeatureClassName].Deleted -= OnAfterDelete;
                    connection.Connection.FeatureClasses[pltFeatureClassName].LabelInserted -= OnAfterModified;
                }

                Topic thirdPartyTopic = connection.Connection.Topics["19B98053-1E6E-45e1-B2E5-6B80F072EE82"];
                if (thirdPartyTopic != null)
                {
                    foreach (FeatureClass fc in thirdPartyTopic.FeatureClasses)
                    {
                        fc.Updated -= OnAfterModified;
                        fc.Inserted -= OnAfterModified;
                        fc.Deleted -= OnAfterDelete;
                        fc.LabelInserted -= OnAfterModified;
                    }
                }
            }
        }

        private void HandlePlotRendered(object sender, PltPlotRenderedEventArgs eventArgs)
        {
            // Uses the document the plot was rendered into, with the same exception handling as
            // document activation.
            SetToPlotDwg(eventArgs.PlotDwg.AcadDocument);
        }

        /// <summary>
        /// Runs when the tree is rebuilt: capture stays off until a map node is selected, and the
        /// active-plot button and name box show whether a plot is loaded.
        /// </summary>
        private void HandleTreeControllerInitialized(object sender, PltEditorEventArgs e)
        {
            IPlotBase plot = e.PlotBase;
            bool hasPlot = plot != null;
            captureMapBtn.Enabled = false;
            btnActivePlot.Enabled = hasPlot;
            plotName.Text = hasPlot ? plot.Name : string.Empty;
        }

        private void OnAfterModified(object sender, FeatureEventArgs e)
        {
            // Ignored while hidden or when the event carries no feature.
            if (e.Feature != null && IsVisible)
            {
                controller.Reload(true);
            }
        }

        private void OnAfterDelete(object sender, FidEventArgs e)
        {
            // Deleting the active plot's own feature clears the active plot; any other deletion
            // with a positive id reloads the tree.
            if (e.FID > 0 && IsVisible)
            {
                var plot = controller.ActivePlot;
                if (plot != null && e.FID == plot.Feature.FID)
                {
                    controller.ActivePlot = null;
                }
                else
                {
                    controller.Reload();
                }
            }
        }

        private void OnActivePlotClick(object sender, EventArgs e)
        {
            // Only a mouse click opens the menu, at the click position relative to the button; a
            // click raised without MouseEventArgs does nothing.
            var mouseEvent = e as MouseEventArgs;
            if (mouseEvent != null)
            {
                ctxActiveDrawing.Show(btnActivePlot, new System.Drawing.Point(mouseEvent.X, mouseEvent.Y));
            }
        }

        private void OnSaveAsClick(object sender, EventArgs e)
        {
            // The save-as dialog offers only library groups and plot groups as targets.
            IPltFilter filter = new PltDefaultFilter(libraryItem =>
                libraryItem is IPlotLibraryGroup || libraryItem is IPlotGroup);
            var form = new PltSaveAsForm(connection, filter);
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }
            IPlotLibraryItem plotLibraryItem = form.LibraryLocation;
            if (plotLibraryItem == null)
            {
                return;
            }

            try
            {
                var activePlot = controller.ActivePlot;
                var plot = activePlot as IPlot;
                var template = activePlot as IPlotTemplate;
                // The progress bar is disposed at the end of the using block, even when the
                // operation throws.
                using (var waitProgress = new PltProgressBar(true))
                {
                    string name = form.PlotName;
                    // The target decides the result: a plot group receives a plot, copied from the
                    // active plot or instantiated from the active template, and any other target
                    // receives a template; for example, an active plot saved into a plot group is
                    // duplicated under the chosen name.
                    if (plotLibraryItem is IPlotGroup)
                    {
                        var plotGroup = plotLibraryItem as IPlotGroup;
                        if (plot != null)
                        {
                            waitProgress.StatusMessage = string.Format(Properties.Resources.msg_CreatingNamedPlotCopy, name);
                            plot.Duplicate(name, plotGroup);
                        }
                        else
                        {
                            waitProgress.StatusMessage = string.Format(Properties.Resources.msg_CreatingNamedPlotFromTemplate, name);
                            template.Instantiate(form.PlotName, plotGroup);
                        }
                    }
                    else
                    {
                        if (plot != null)
                        {
                            waitProgress.StatusMessage = string.Format(Properties.Resources.msg_SavingNamedTemplate, name);
                            plot.SaveAsTemplate(form.PlotName, plotLibraryItem as IPlotTemplateGroup);
                        }
                        else
                        {
                            waitProgress.StatusMessage = string.Format(Properties.Resources.msg_CreatingNamedTemplateCopy, name);
                            template.Duplicate(form.PlotName, plotLibraryItem as IPlotTemplateGroup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(ex))
                {
                    throw;
                }
            }
        }

        private void OnShowInfoClick(object sender, EventArgs e)
        {
            IPlotBase plot = controller.ActivePlot;
            if (plot == null)
            {
                return;
            }

            // Opens the feature dialog for the active plot's feature.
            connection.Document.OpenDialog(plot.Feature);
        }

        /// <summary>
        /// Also removes this handler from Disposed, so it runs once.
        /// </summary>
        private void HandleDisposed(object sender, EventArgs e)
        {
            DisconnectEvents();
            Disposed -= HandleDisposed;
        }

        private void SetIslandMapClick(object sender, EventArgs e)
        {
            IPlotBase plot = controller == null ? null : controller.ActivePlot;

            if (connection == null || !connection.Valid || plot == null || plot.MainMap == null)
            {
                return;
            }

            if (!PltTools.VerifyRunningOperations(GetType()))
            {
                return;
            }
            var treeInformation = controller.Selected as PltEditMapNodeInformation;


            if (treeInformation == null)
            {
                return;
            }

            Feature feature = treeInformation.Feature;
            // Island maps are only set for a node whose DRAWORDER attribute exists, is not null
            // and equals 0; CaptureContextMenuOpening applies the same check before it lets the
            // menu open.
            AttributeClass drawOrder = feature.Attributes["DRAWORDER"];
            if (null == drawOrder || drawOrder.IsDBNull || drawOrder.ValueLong != 0)
            {
                return;
            }

            IPlotMap mainMap = plot.MainMap;
            // Each click builds a new handler on the main map and stores it in the field before
            // running it.
            islandMapCreationHandler = new PltCreateIslandMapHandler(mainMap);
            islandMapCreationHandler.Run();
        }

        private void RemoveIslandMapClick(object sender, EventArgs e)
        {
            if (connection == null || !connection.Valid)
            {
                return;
            }
            IPlotBase plot = controller == null ? null : controller.ActivePlot;

            if (plot == null)
            {
                return;
            }

            if (!PltTools.VerifyRunningOperations(GetType()))
            {
                return;
            }

            try
            {
                IPlotMap map = plot.MainMap;
                MapLogic mapLogic = connection.Document.Map;
                // The removal runs inside a draw burst on the document's map logic, which is
                // disposed when the using block ends.
                using (mapLogic.InitiateDrawBurst(false))
                {
                    map.RemoveIslandMap();
                }
            }
            catch (Exception ex)
            {
                var handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(ex))
                {
                    throw;
                }
            }
        }

        // ReSharper disable HeuristicUnreachableCode
        private void CaptureContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If another handler already cancelled the opening, the menu stays closed.
            if (e.Cancel)
            {
                return;
            }

            // Cancel is set up front so every early return keeps the menu closed; only reaching
            // the end lets it open.
            e.Cancel = true;

            if (connection == null)
            {
                return;
            }

            IPlotBase plot = controller.ActivePlot;

            if (plot == null)
            {
                return;
            }

            if (!PltTools.VerifyRunningOperations(GetType(), false))
            {
                return;
            }

            var treeInformation = controller.Selected as PltEditMapNodeInformation;

            if (treeInformation == null)
            {
                return;
            }

            Feature feature = treeInformation.Feature;
            AttributeClass drawOrder = feature.Attributes["DRAWORDER"];
            if (null == drawOrder || drawOrder.IsDBNull || drawOrder.ValueLong != 0)
            {
                return;
            }

            IPlotMap mainMap = plot.MainMap;
            // Both items are enabled together only when the main map has the
            // MultipleCaptures1Thru4 capture definition; otherwise the menu opens with both items
            // disabled.
            bool isCaptureDefined = mainMap != null && mainMap.IsCaptureDefined(CaptureDefinitions.MultipleCaptures1Thru4);
            setIslandMapContextMenu.Enabled = isCaptureDefined;
            removeIslandContextMenu.Enabled = isCaptureDefined;
            e.Cancel = false;
        }
        // ReSharper restore HeuristicUnreachableCode

        public void RefreshForTheme()
        {
            // Reapplies theme colours; the active-plot image is reloaded with theming on, whatever
            // IsThemeSupportable says.
            captureMapBtn.RefreshForTheme();
            btnActivePlot.SetThemeColor();
            closeBtn.SetThemeColor();
            plotName.SetThemeColor();

            btnActivePlot.Image = TiffFactory.GetImage(PltComponentsConstants.ActivePlotOptionsIcon, true, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menus; child controls are disposed by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls with layout suspended, applies their text and layout from the
        /// resource manager and wires every click and menu-opening handler; the two context menus
        /// are registered with components so that Dispose frees them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(PltEditPlot));
            topPanel = new Panel();
            captureMapBtn = new SplitButton { IsThemeSupportable = true };
            captureMapContextMenu = new ContextMenuStrip(components);
            setIslandMapContextMenu = new ToolStripMenuItem();
            removeIslandContextMenu = new ToolStripMenuItem();
            btnActivePlot = new AcMapThemedButton();
            ctxActiveDrawing = new ContextMenuStrip(components);
            showInfoToolStripMenuItem = new ToolStripMenuItem();
            saveAsToolStripMenuItem = new ToolStripMenuItem();
            plotName = new AcMapThemedTextBox(true, (IFocusController)null);
            label1 = new AcMapThemedLabel { TextFlags = TextFormatFlags.VerticalCenter };
            centerPanel = new Panel();
            plotFeatureExplorer = new FeatureExplorerUserControl(true);
            bottomPanel = new Panel();
            closeBtn = new AcMapThemedButton();
            topPanel.SuspendLayout();
            captureMapContextMenu.SuspendLayout();
            ctxActiveDrawing.SuspendLayout();
            centerPanel.SuspendLayout();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // topPanel
            // 
            topPanel.Controls.Add(captureMapBtn);
            topPanel.Controls.Add(btnActivePlot);
            topPanel.Controls.Add(plotName);
            topPanel.Controls.Add(label1);
            resources.ApplyResources(topPanel, "topPanel");
            topPanel.Name = "topPanel";
            // 
            // captureMapBtn
            // 
            resources.ApplyResources(captureMapBtn, "captureMapBtn");
            captureMapBtn.ContextMenuStrip = captureMapContextMenu;
            captureMapBtn.Name = "captureMapBtn";
            captureMapBtn.UseVisualStyleBackColor = true;
            captureMapBtn.Click += OnCaptureMapClick;
            // 
            // captureMapContextMenu
            // 
            captureMapContextMenu.Items.AddRange(new ToolStripItem[] { setIslandMapContextMenu, removeIslandContextMenu });
            captureMapContextMenu.Name = "captureMapContextMenu";
            resources.ApplyResources(captureMapContextMenu, "captureMapContextMenu");
            captureMapContextMenu.Opening += CaptureContextMenuOpening;
            // 
            // setIslandMapContextMenu
            // 
            setIslandMapContextMenu.Name = "setIslandMapContextMenu";
            resources.ApplyResources(setIslandMapContextMenu, "setIslandMapContextMenu");
            setIslandMapContextMenu.Click += SetIslandMapClick;
            // 
            // removeIslandContextMenu
            // 
            removeIslandContextMenu.Name = "removeIslandContextMenu";
            resources.ApplyResources(removeIslandContextMenu, "removeIslandContextMenu");
            removeIslandContextMenu.Click += RemoveIslandMapClick;
            // 
            // btnActivePlot
            // 
            btnActivePlot.ContextMenuStrip = ctxActiveDrawing;
            resources.ApplyResources(btnActivePlot, "btnActivePlot");
            btnActivePlot.Name = "btnActivePlot";
            btnActivePlot.UseVisualStyleBackColor = true;
            btnActivePlot.Click += OnActivePlotClick;
            // 
            // ctxActiveDrawing
            // 
            ctxActiveDrawing.Items.AddRange(new ToolStripItem[] { showInfoToolStripMenuItem, saveAsToolStripMenuItem });
            ctxActiveDrawing.Name = "ctxActiveDrawing";
            resources.ApplyResources(ctxActiveDrawing, "ctxActiveDrawing");
            // 
            // showInfoToolStripMenuItem
            // 
            showInfoToolStripMenuItem.Name = "showInfoToolStripMenuItem";
            resources.ApplyResources(showInfoToolStripMenuItem, "showInfoToolStripMenuItem");
            showInfoToolStripMenuItem.Click += OnShowInfoClick;
            // 
            // saveAsToolStripMenuItem
            // 
            saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            saveAsToolStripMenuItem.Click += OnSaveAsClick;
            // 
            // plotName
            // 
            resources.ApplyResources(plotName, "plotName");
            plotName.Name = "plotName";
            plotName.ReadOnly = true;
            plotName.BorderStyle = BorderStyle.FixedSingle;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // centerPanel
            // 
            centerPanel.Controls.Add(plotFeatureExplorer);
            resources.ApplyResources(centerPanel, "centerPanel");
            centerPanel.Name = "centerPanel";
            // 
            // plotFeatureExplorer
            // 
            plotFeatureExplorer.Controller = null;
            resources.ApplyResources(plotFeatureExplorer, "plotFeatureExplorer");
            plotFeatureExplorer.Name = "plotFeatureExplorer";
            plotFeatureExplorer.ShowToolBar = false;
            plotFeatureExplorer.ShowZoomOnClickButton = true;
            // 
            // bottomPanel
            // 
            bottomPanel.Controls.Add(closeBtn);
            resources.ApplyResources(bottomPanel, "bottomPanel");
            bottomPanel.Name = "bottomPanel";
            // 
            // closeBtn
            // 
            resources.ApplyResources(closeBtn, "closeBtn");
            closeBtn.Name = "closeBtn";
            closeBtn.UseVisualStyleBackColor = true;
            closeBtn.Click += OnCloseClick;
            // 
            // PltEditPlot
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(centerPanel);
            Controls.Add(bottomPanel);
            Controls.Add(topPanel);
            Name = "PltEditPlot";
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            captureMapContextMenu.ResumeLayout(false);
            ctxActiveDrawing.ResumeLayout(false);
            centerPanel.ResumeLayout(false);
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
