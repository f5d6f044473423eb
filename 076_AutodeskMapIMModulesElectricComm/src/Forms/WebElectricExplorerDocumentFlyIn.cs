/*
 * Shows a panel of web feature containers for electric features (Segment, Duct, Conductor,
 * Devices, Structural, Fiber, Circuit), with a button toolbar, two reconfigure dashboards and a
 * profile selector. On Load the fly-in registers itself with the electric helper, builds the
 * buttons and dashboards, and creates the containers. It then wires feature class events that
 * redraw container row images, sets up profiles, applies stored settings and registers map
 * commands. Switching profile saves the outgoing profile's container state, applies the new one
 * and restacks the containers. Refresh is skipped while suppressRefresh or explorerRedirected is
 * set. Derived classes supply EEFunctions, MainPage, settings storage, trace selection, the menu
 * and the map commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Events;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.GridView.Matrix;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;
using DockStyle = System.Windows.Forms.DockStyle;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Fly in with list of the electric features in <see cref="Document.CurrentSelection"/> with all electric information.
    /// </summary>
    public abstract class WebElectricExplorerDocumentFlyIn : Autodesk.Map.IM.Forms.FlyIns.DocumentFlyIn, IElectricExplorer, IElectricDashboard
    {

        #region Fields

        /// <summary>
        /// Class-wide logger, used for debug traces of profile switching and of per-item image
        /// updates.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(WebElectricExplorerDocumentFlyIn));

        /// <summary>
        /// Key under which the auto zoom and auto highlight flags are written to the document
        /// settings; AddContainer also assigns it as each container's SecurityKey.
        /// </summary>
        public const string SettingsTargetName = "ElectricExplorer";

        /// <summary>
        /// While true, Refresh returns without doing anything. Selection_Changed sets this field
        /// directly around its bulk selection update, so the per-item changes do not each trigger a
        /// refresh.
        /// </summary>
        private bool suppressRefresh;
        /// <summary>
        /// True between PrepareForExternalWorkflowCall and EndWorkflowCall. While it is set,
        /// Refresh is skipped and further prepare calls are ignored.
        /// </summary>
        private bool explorerRedirected;

        /// <summary>
        /// Backing store for Containers, keyed by container name and created on first access. The
        /// names "Segment", "Duct", "Conductor", "Devices", "Structural", "Fiber" and "Circuit" are
        /// looked up directly elsewhere.
        /// </summary>
        private Dictionary<string, IFeatureContainer> _containers;

        /// <summary>
        /// Cached by the IElectricHelper property after the first lookup on the document
        /// connection.
        /// </summary>
        private IElectricHelper helper;

        /// <summary>
        /// Profile currently applied to the containers; it is null until RefreshProfiles selects
        /// one. RefreshProfiles clears it and restores it by name.
        /// </summary>
        private FeatureContainerProfile currentProfile;

        /// <summary>
        /// Dashboard button whose drop-down lists circuit items. initDashboard ends the drop-down
        /// with a separator and a "reconfigure all" button, and dashboard items are always inserted
        /// in front of those two.
        /// </summary>
        private ToolStripButton reconfigCircuit;
        /// <summary>
        /// Phase counterpart of reconfigCircuit, with the same drop-down layout. It is protected,
        /// so derived classes can reach it; AddDashboardMenuItem compares against it to choose the
        /// phase click handler.
        /// </summary>
        protected ToolStripButton reconfigPhase;
        /// <summary>
        /// These two "all" buttons always remain the last entry of their parent drop-down. Their
        /// Tag is never set, so GetDashboardItemsFromToolStrip skips them.
        /// </summary>
        private ToolStripButton reconfigCircuit_All;
        private ToolStripButton reconfigPhase_All;

        private System.ComponentModel.IContainer components;
        #endregion

        #region Controls
        /// <summary>
        /// Hosts the feature containers. SetContainersLocation and Container_SizeChanged set each
        /// container's Location inside it by hand.
        /// </summary>
        private Autodesk.Map.IM.Forms.Panel pnlFeatureContainers;
        /// <summary>
        /// Receives the six buttons from InitToolbarButton, followed by the two dashboard buttons
        /// from initDashboard, in that order.
        /// </summary>
        protected Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStrip toolBarControl;
        private ToolStripButton clearAllContainer;
        private ToolStripButton autoZoom;
        private ToolStripButton autoHighLight;
        private ToolStripButton selectFromMap;
        private ToolStripButton selectFromTrace;
        private ToolStripButton showDocumentSetting;
        /// <summary>
        /// Profile selector. Each item's key and text are the profile name and its Tag is the
        /// FeatureContainerProfile; changing the selection sets CurrentProfile.
        /// </summary>
        private Autodesk.Map.IM.Forms.ComboBox comboProfiles;
        #endregion
        #region E.E. Functions
        /// <summary>
        /// The derived class supplies the function set that does the zoom, highlight, selection,
        /// feature creation, row image and reconfigure work. The Load handler reads it, so it must
        /// return a usable object by then.
        /// </summary>
        protected abstract ElectricExplorerFunctions EEFunctions
        {
            get;
        }
        #endregion
        #region Properties

        /// <summary>
        /// OnInitToolBars adds this button to the web browser toolbar, and in the desktop viewer
        /// also to the high-level toolbar. Its click runs browser script and does not call a
        /// server-side handler.
        /// </summary>
        public Autodesk.Map.IM.Forms.ToolBarButton showElectricExplorer = new Autodesk.Map.IM.Forms.ToolBarButton();
        /// <summary>
        /// OnInitToolBars only places this button; the Load handler wires its Click to
        /// EEFunctions.ReturnWorldMap.
        /// </summary>
        Autodesk.Map.IM.Forms.ToolBarButton returnWorldMap = new Autodesk.Map.IM.Forms.ToolBarButton();

        /// <summary>
        /// Dictionary af all <see cref="IFeatureContainer"/> in the fly in. 
        /// </summary>
        public Dictionary<string, IFeatureContainer> Containers
        {
            get
            {
                // The collection is created lazily, so it exists even when read before the
                // containers are built. The capacity of 20 is only an initial size hint.
                if (_containers == null)
                {
                    _containers = new Dictionary<string, IFeatureContainer>(20);
                }
                return _containers;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the refresh method is suppressed. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if the refresh is suppressed; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressRefresh
        {
            get { return suppressRefresh; }
            set
            {
                // Assigning false calls Refresh at once, so changes made while suppressed get
                // shown; assigning true does not refresh. Refresh still does nothing while
                // explorerRedirected is set.
                suppressRefresh = value;
                if (!suppressRefresh)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether auto zoom is enabled 
        /// </summary>
        /// <value>
        /// <c>true</c> if auto zoom is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool AutoZoom
        {
            get
            {
                // Reads the toolbar button directly. autoZoom is created by InitToolbarButton
                // during Load, so this property must not be used before Load.
                return autoZoom.Toggled;
            }
            set
            {
                // Only changes the button state. Unlike AutoZoom_Click, it does not write the
                // setting.
                autoZoom.Toggled = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether auto highlight is enabled
        /// </summary>
        /// <value>
        /// <c>true</c> if auto highlight is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool AutoHighlight
        {
            get
            {
                // Same rules as AutoZoom: it reads the button created on Load and does not persist
                // the value on set.
                return autoHighLight.Toggled;
            }
            set
            {
                autoHighLight.Toggled = value;
            }
        }

        /// <summary>
        /// Gets the map commands.
        /// </summary>
        /// <value>The map commands.</value>
        public CommonMapCommands MapCommands { get; protected set; }

        Autodesk.Map.IM.Forms.Document IElectricExplorer.Document
        {
            get
            {
                // Explicit interface member; it returns the fly-in's own Document.
                return Document;
            }
        }

        /// <summary>
        /// Gets the IElectricHelper instance for the current document connection.
        /// </summary>
        [NotNull]
        private IElectricHelper IElectricHelper
        {
            get
            {
                // The helper is fetched from Document.Connection on first use and returned from
                // the cache afterwards. Document and its connection must therefore be set before
                // the first call.
                if (helper == null)
                {
                    helper = Document.Connection.GetElectricHelper();
                }
                return helper;
            }
        }

        #endregion

        /// <summary>
        /// Gets instance.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        [NotNull]
        public static WebElectricExplorerDocumentFlyIn GetInstance([NotNull]Autodesk.Map.IM.Forms.Document document)
        {

            // A null document throws. A null return means only that no plug-in of this type, or of
            // a derived type, is registered in the document.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Returns the first plug-in object in the document's list that is this type or derives
            // from it.
            foreach (Autodesk.Map.IM.Forms.PlugIn plugIn in document.PlugIns)
            {
                if (plugIn.PlugInObject is WebElectricExplorerDocumentFlyIn)
                {
                    return plugIn.PlugInObject as WebElectricExplorerDocumentFlyIn;
                }
            }

            return null;
        }


        /// <summary>
        /// Prepares for external workflow call.
        /// </summary>
        public void PrepareForExternalWorkflowCall()
        {
            // Repeated prepare calls do nothing: the workflow explorer is redirected only once
            // until EndWorkflowCall clears the flag.
            if (!explorerRedirected)
            {
                // Passes the document, this fly-in and MainPage to the workflow explorer. The flag
                // set next also blocks Refresh until the workflow call ends.
                WorkflowExplorerWebFlyIn.GetInstance(Document).PrepareForExternalWorkflowCall(Document, this, MainPage);
                explorerRedirected = true;
            }
        }

        /// <summary>
        /// Ends the external workflow call.
        /// </summary>
        public void EndWorkflowCall()
        {
            // Only ends a redirect that PrepareForExternalWorkflowCall started. Clearing the flag
            // enables Refresh again but does not call it.
            if (explorerRedirected)
            {
                WorkflowExplorerWebFlyIn.GetInstance(Document).EndExternalWorkflowCall();
                explorerRedirected = false;
            }
        }

        public WebElectricExplorerDocumentFlyIn()
        {
            // Builds only the panel, toolbar and combo box and wires the lifecycle events.
            // Containers, buttons, dashboards and profiles are created later in the Load handler,
            // once Document is available.
            InitializeComponent();
        }

        public override bool LicenseAvailable()
        {
            // Always reports the licence as available.
            return true;
        }

        public override void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            base.OnInitToolBars(sender, e);

            //----Browser version----
            showElectricExplorer.Text = Resources.ButtonShowElectricExplorerWeb;
            // The click script sets the location of the window three parent frames up to MainPage.
            // MainPage is placed inside a single-quoted script string, so a quote in it would end
            // the string early.
            showElectricExplorer.Web.OnClickCode = "self.parent.parent.parent.location.href='" + MainPage + "';";
            Autodesk.Map.IM.Forms.ToolBar webBrowserbar = e.ToolBars.Item(Autodesk.Map.IM.Forms.DocumentToolbarType.WebBrowser);
            webBrowserbar.Buttons.Add(showElectricExplorer, "ElectricExplorer.gif", Resources.ButtonShowElectricExplorerWeb);

            // In the desktop web viewer the same button instance is also added to the high-level
            // toolbar, so it appears on both.
            if (Application.Web.WebViewerType == Autodesk.Map.IM.Forms.WebViewerType.Desktop)
            {
                Autodesk.Map.IM.Forms.ToolBar highLevelButtonBar = e.ToolBars.Item(Autodesk.Map.IM.Forms.DocumentToolbarType.HighLevelButtons);
                highLevelButtonBar.Buttons.Add(showElectricExplorer, "ElectricExplorer.gif", Resources.ButtonShowElectricExplorerWeb);
            }

            // Marks the fly-in as exclusive within the document.
            Exclusive = true;

            //----Electric Desktop Version----
            returnWorldMap.Text = Resources.ButtonReturnWorldMap;

            // Looks up the same web browser toolbar again. returnWorldMap follows the same
            // two-toolbar placement as showElectricExplorer.
            webBrowserbar = e.ToolBars.Item(Autodesk.Map.IM.Forms.DocumentToolbarType.WebBrowser);
            webBrowserbar.Buttons.Add(returnWorldMap, "ReturnToRealworldMap.gif", Resources.ButtonReturnWorldMap);

            if (Application.Web.WebViewerType == Autodesk.Map.IM.Forms.WebViewerType.Desktop)
            {
                Autodesk.Map.IM.Forms.ToolBar highLevelButtonBar = e.ToolBars.Item(Autodesk.Map.IM.Forms.DocumentToolbarType.HighLevelButtons);
                highLevelButtonBar.Buttons.Add(returnWorldMap, "ReturnToRealworldMap.gif", Resources.ButtonReturnWorldMap);
            }
        }

        /// <summary>
        /// Hides base.Enabled so that every change through this class also calls Refresh. Code
        /// holding the base type sets base.Enabled without that refresh.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                this.Refresh();
            }
        }

        public override void Refresh()
        {
            // The refresh is skipped, not queued. Setting SuppressRefresh back to false calls
            // Refresh again; EndWorkflowCall does not.
            if (suppressRefresh || explorerRedirected)
            {
                return;
            }
            base.Refresh();
        }

        /// <summary>
        /// This is called each time the fly-in is open.
        /// </summary>
        private void initFeatureContainers()
        {

            // The seven base containers must exist first.
            // InitContainerSupportedDynamicPropertyItems and initImageUpdater look them up by
            // name, and a missing key throws KeyNotFoundException.
            initSegmentContainer();
            initDuctContainer();
            initConductorContainer();
            initDevicesContainer();
            initStructuresContainer();
            initFiberContainer();
            initCircuitContainer();
            InitContainerSupportedDynamicPropertyItems();
            initImageUpdater();

            // Derived containers are added after the base ones, so they get higher DisplayIndex
            // values. initImageUpdater does not wire their feature classes.
            InitFeatureContainers();

            foreach (KeyValuePair<string, IFeatureContainer> container in Containers)
            {
                FeatureContainerWeb ftc = (FeatureContainerWeb) container.Value;
            }
            // Profiles are set up last, so the "All" default profile built by initProfiles
            // includes every container added so far, derived ones too.
            InitMenu();
            initProfiles();
            // No profile is current yet, so RefreshProfiles applies the first granted profile by
            // sort order.
            RefreshProfiles();

        }

        /// <summary>
        /// Additional specific feature container initialization that can be overridden by hub and explorer implmentations
        /// Initializes the feature containers specific to the derived type.
        /// </summary>
        protected virtual void InitFeatureContainers()
        {
            // Empty default; overrides usually call AddNewContainer for each additional container.
            return;
        }

        /// <summary>
        /// Initializes the toolbar buttons in the feature container window
        /// </summary>
        private void InitToolbarButton()
        {

            // Each button shows only its icon, named by the string form of an IconNames value,
            // with the tooltip as its text. Each button gets its own click handler.
            clearAllContainer = new ToolStripButton();
            clearAllContainer.TooltipText = Resources.toolTip_ClearAllContainers;
            clearAllContainer.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.ClearAllFeatureContainer.ToString();
            clearAllContainer.DisplayStyle = ToolStripItemDisplayStyle.Image;
            clearAllContainer.Clicked += ClearAllContainer_Click;

            autoZoom = new ToolStripButton();
            autoZoom.TooltipText = Resources.toolTip_AutoZoomSelectedFeatureInGraphic;
            autoZoom.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.AutoZoomSelectedGraphicalObject.ToString().ToString();
            autoZoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            autoZoom.Clicked += AutoZoom_Click;

            autoHighLight = new ToolStripButton();
            autoHighLight.TooltipText = Resources.toolTip_AutoHighlightSelectedFeatureInGraphic;
            autoHighLight.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.HighlightSelectedGraphicalObject.ToString();
            autoHighLight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            autoHighLight.Clicked += AutoHighLight_Click;

            selectFromMap = new ToolStripButton();
            selectFromMap.TooltipText = Resources.toolTip_SelectFeatureFromMap;
            selectFromMap.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.SelectFromMap.ToString();
            selectFromMap.DisplayStyle = ToolStripItemDisplayStyle.Image;
            selectFromMap.Clicked += SelectFromMap_Click;

            selectFromTrace = new ToolStripButton();
            selectFromTrace.TooltipText = Resources.toolTip_SelectFeatureFromTrace;
            selectFromTrace.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.SelectFromTrace.ToString();
            selectFromTrace.DisplayStyle = ToolStripItemDisplayStyle.Image;
            selectFromTrace.Clicked += SelectFromTrace_Click;

            showDocumentSetting = new ToolStripButton();
            showDocumentSetting.TooltipText = Resources.toolTip_ShowDocumentSettings;
            showDocumentSetting.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Preferences.ToString();
            showDocumentSetting.DisplayStyle = ToolStripItemDisplayStyle.Image;
            showDocumentSetting.Clicked += ShowDocumentSetting_Click;

            // The order of these Add calls is the left-to-right order on the toolbar; the
            // dashboard buttons added by initDashboard come after these six.
            toolBarControl.Items.Add(clearAllContainer);
            toolBarControl.Items.Add(autoZoom);
            toolBarControl.Items.Add(autoHighLight);
            toolBarControl.Items.Add(selectFromMap);
            toolBarControl.Items.Add(selectFromTrace);
            toolBarControl.Items.Add(showDocumentSetting);

        }

        public void AddContainer(IFeatureContainer container)
        {
            try
            {
                // The container must also be a forms Control so it can be placed in the panel. A
                // container without a name, or with a name already in Containers, is rejected with
                // ArgumentException before anything is changed.
                Autodesk.Map.IM.Forms.Control container_ = container as Autodesk.Map.IM.Forms.Control;
                if (container_ == null)
                {
                    throw new ArgumentException(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.Exception_ContainerMustInheritTopobaseFormsControl, "container");
                }
                if (string.IsNullOrEmpty(container.Name))
                {
                    throw new ArgumentException(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.Exception_ContainerNameIsNotDefined, "container");
                }
                if (Containers.ContainsKey(container.Name))
                {
                    throw new ArgumentException(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.Exception_ContainerAlreadyExists, "container");
                }

                // Layout is suspended on both the fly-in and the panel while the container is
                // registered and docked. The finally block resumes it even when a later step
                // throws, and ResumeLayout(false) does not force an immediate layout pass.
                SuspendLayout();
                pnlFeatureContainers.SuspendLayout();

                Containers.Add(container.Name, container);
                // DisplayIndex follows insertion order: the first container gets 0, the second 1,
                // and so on. Container_SizeChanged stacks the containers by this index.
                container.DisplayIndex = Containers.Count - 1;
                pnlFeatureContainers.Controls.Add(container_);
                container.Document = Document;
                container.SecurityKey = SettingsTargetName;
                // A container's option request runs the same handler as the toolbar settings
                // button: it saves the settings, then opens the document option dialog.
                container.ShowOptionDialog += ShowDocumentSetting_Click;
                container.SelectionChanged += Selection_Changed;
                // Only web containers get the resize handler that moves the containers below them.
                if (container is FeatureContainerWeb)
                {
                    ((FeatureContainerWeb)container).Resize += Container_SizeChanged;

                }
                // Added, changed or deleted items in any container lead to a fly-in Refresh
                // through Items_ListChanged.
                container.Items.ListChanged += Items_ListChanged;
                container_.Dock = DockStyle.Top;
            }
            finally
            {
                pnlFeatureContainers.ResumeLayout(false);
                ResumeLayout(false);
            }
        }

        protected FeatureContainerWeb AddNewContainer(string name, string caption)
        {
            // The container is registered through AddContainer, which checks its name, and is then
            // expanded, made visible and docked to the top. Exceptions inside it go to the
            // electric helper's handler.
            FeatureContainerWeb ftcWeb = new FeatureContainerWeb();
            ftcWeb.Name = name;
            ftcWeb.Title = caption;
            AddContainer(ftcWeb);
            ftcWeb.Expanded = true;
            // The expand handler is attached only here, so containers added straight through
            // AddContainer do not restack when expanded or collapsed.
            ftcWeb.ExpandStateChanged += new EventHandler(Container_ExpandStateChanged);
            ftcWeb.Visible = true;
            ftcWeb.Dock = DockStyle.Top;
            // Reading IElectricHelper needs Document.Connection, so AddNewContainer is only usable
            // once Document is set.
            ftcWeb.ExceptionHandler = IElectricHelper.CustomExceptionHandler;
            return ftcWeb;
        }

        /// <summary>
        /// Adjust the feature container positions to bring the expanded container to the top
        /// So that no scrolling is necessary to bring the expanded container into view
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Container_ExpandStateChanged(object sender, EventArgs args)
        {
            // Senders that are not web containers are ignored. A web container's expand or
            // collapse restacks every visible container, not just the ones below it.
            FeatureContainerWeb featureContainer = sender as FeatureContainerWeb;
            if (featureContainer != null)
            {
                SetContainersLocation();
            }
        }


        /// <summary>
        /// Extends the menu in all FeatureContainers
        /// </summary>
        /// <param name="component">The component.</param>
        public void ExtendMenu(object component)
        {
            // Each container receives its own name along with the component, so the extension can
            // target individual containers.
            foreach (IFeatureContainer container in Containers.Values)
            {
                container.ExtendMenu(component, container.Name);
            }
        }

        /// <summary>
        /// Refreshes the profiles, setting the current profile to the default if it is not set
        /// </summary>
        private void RefreshProfiles()
        {
            // The current name is kept before currentProfile is cleared, so the same profile can
            // be restored after the list is rebuilt. Because currentProfile is null at that point,
            // the CurrentProfile setter treats the restored profile as a change and applies it
            // again.
            string previousProfileName = null;
            if (currentProfile != null)
            {
                previousProfileName = currentProfile.Name;
            }
            currentProfile = null;

            // Only profiles granted to the selected user of the system connection are listed.
            List<FeatureContainerProfile> grantedProfiles = Document.Connection.FeatureContainerBase.GetGrantedProfiles(Document.Connection.TBSysConnection.SelectedUser);
            //sorts by name
            grantedProfiles.Sort();

            // The combo items are cleared before being filled, so repeated calls do not duplicate
            // entries.
            if (comboProfiles.Items.Count > 0)
            {
                comboProfiles.Items.Clear();
            }

            foreach (FeatureContainerProfile grantedProfile in grantedProfiles)
            {
                // The profile name is both key and display text. The Tag keeps the profile object
                // so that ApplyProfile and the CurrentProfile setter can match it.
                comboProfiles.Items.Add(grantedProfile.Name, grantedProfile.Name, grantedProfile);
            }

            // With no previous profile, the first granted profile after sorting becomes current;
            // if none are granted, currentProfile stays null. Otherwise the previous name is
            // restored, and if that profile is no longer listed, ApplyProfile finds no match and
            // currentProfile stays null.
            if (string.IsNullOrEmpty(previousProfileName))
            {
                if (comboProfiles.Items.Count > 0)
                {
                    CurrentProfile = grantedProfiles[0];
                }
            }
            else
            {
                CurrentProfileName = previousProfileName;
            }
        }

        /// <summary>
        /// Gets or sets the current profile.
        /// </summary>
        private FeatureContainerProfile CurrentProfile
        {
            get { return currentProfile; }
            set
            {
                // value must not be null because its Name is read first. A restricted profile is
                // ignored and the current profile stays as it was.
                if (Document.Connection.FeatureContainerBase.IsProfileRestricted(value.Name))
                {
                    return;
                }
                // Assigning the profile that is already current does nothing: no state is saved or
                // applied.
                if (currentProfile != value)
                {
                    // The containers are copied into a list because the profile save and apply
                    // calls take a list.
                    List<IFeatureContainer> containers = new List<IFeatureContainer>(Containers.Count);
                    foreach (IFeatureContainer container in Containers.Values)
                    {
                        containers.Add(container);
                    }

                    // The outgoing profile stores the containers' current state before the switch,
                    // so switching back later restores it. On the first selection there is no
                    // outgoing profile and nothing is saved.
                    if (currentProfile != null)
                    {
                        FeatureContainersProfile.SaveStateToProfile(currentProfile.Name, Document, containers);
                    }

                    try
                    {
                        pnlFeatureContainers.SuspendLayout();
                        // currentProfile is set before the combo selection changes. If setting the
                        // selection raises SelectionChanged, the handler re-enters this setter
                        // with the same profile and the equality check above makes that call a
                        // no-op.
                        currentProfile = value;
                        FeatureContainersProfile.ApplyProfile(currentProfile.Name, Document, containers);
                        //re-arrange columns so that displayindex always start from 0, 1, 2 and so on,
                        //because sometimes displayindex can starts from random number( e.g. 5, 3, 8 and so on) after calling this function
                        foreach (IFeatureContainer container in containers)
                        {
                            // Only web grid views have their columns renumbered; other grid types
                            // keep the display indexes the profile gave them.
                            TBGridViewWeb matrixw = container.TBGridView as TBGridViewWeb;
                            if (matrixw != null)
                            {
                                matrixw.RearrangeColumn();
                            }
                        }

                        // The combo entry is found by a case-insensitive name match, and the first
                        // match is selected.
                        foreach (Autodesk.Map.IM.Forms.KeyValueItem keyValue in comboProfiles.Items)
                        {
                            FeatureContainerProfile profile = keyValue.Tag as FeatureContainerProfile;
                            if (profile != null && string.Equals(profile.Name, currentProfile.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                comboProfiles.Items.SelectedItem = keyValue;
                                break;
                            }
                        }
                        // The visible containers are stacked again once the profile has been
                        // applied.
                        SetContainersLocation();
                    }
                    finally
                    {
                        // Runs even when applying the profile throws; in that case currentProfile
                        // already holds the new profile.
                        pnlFeatureContainers.ResumeLayout(false);
                    }

                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the current profile.
        /// </summary>
        /// <value>
        /// The name of the current profile.
        /// </value>
        public String CurrentProfileName
        {
            get
            {
                // Returns null while no profile is current.
                if (CurrentProfile != null)
                {
                    return CurrentProfile.Name;
                }
                return null;

            }
            set
            {
                Log.DebugFormat("Set \"{0}\" as current FeatureContainer Profile", value);
                // The comparison ignores case, so "all" and "All" name the same profile. Setting
                // null while no profile is current returns here.
                if (string.Equals(CurrentProfileName, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Log.Debug("Profile is already current.");
                    return;
                }
                // The name is resolved through the combo entries, so an unknown or ungranted name
                // changes nothing.
                ApplyProfile(value);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboProfiles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">
        /// The <see cref="System.EventArgs" /> instance containing the event data.
        /// </param>
        private void ComboProfiles_SelectedIndexChanged(object sender, ComboBoxEventArgs e)
        {
            // The selected entry's Tag holds the profile object that RefreshProfiles stored there.
            FeatureContainerProfile profile = comboProfiles.Items.SelectedTag as FeatureContainerProfile;
            CurrentProfile = profile;
        }

        /// <summary>
        /// Applies the specified Profile
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        private void ApplyProfile(string profileName)
        {
            // Only profiles listed in the combo, which are the granted ones, can be applied by
            // name. The first case-insensitive match wins.
            foreach (Autodesk.Map.IM.Forms.KeyValueItem keyValue in comboProfiles.Items)
            {
                FeatureContainerProfile profile = keyValue.Tag as FeatureContainerProfile;
                if (profile != null && string.Equals(profile.Name, profileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    CurrentProfile = profile;
                    break;
                }
            }
        }

        /// <summary>
        /// Moves all feature containers into position in the panel.
        /// </summary>
        private void SetContainersLocation()
        {
            // Only visible containers take vertical space; hidden containers keep their last
            // Location.
            List<FeatureContainerWeb> containers = new List<FeatureContainerWeb>(Containers.Count);
            foreach (FeatureContainerWeb ftcw in Containers.Values)
            {
                if (ftcw.Visible)
                {
                    containers.Add(ftcw);
                }
            }
            // The vertical order comes from FeatureContainerWeb's own comparison.
            containers.Sort();
            // A container takes its full Height when expanded and only its header height when
            // collapsed. Example: an expanded container of height 200 followed by a collapsed one
            // with header height 25 puts the containers at Y = 0, 200 and 225.
            int top = 0;
            foreach (FeatureContainerWeb featureContainer in containers)
            {
                featureContainer.Location = new Point(0, top);
                if (featureContainer.Expanded)
                {
                    top += featureContainer.Height;
                }
                else
                {
                    top += featureContainer.HeaderHight;
                }
            }
        }



        /// <summary>
        /// Handles the InitComplete event of the WebElectricExplorer control. It broadcasts the caption of the fly-in to a browser. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void WebElectricExplorer_InitComplete(object sender, EventArgs e)
        {
            // Replaces the designer caption with the localized web title once initialization
            // completes.
            this.Text = Resources.ElectricExplorerWebTitle;
        }

        protected virtual void WebElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
        {
            // Registers this fly-in as the helper's electric explorer, so code holding the
            // connection's helper can reach it.
            IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);
            electricHelper.ElectricExplorer = this;

            // The order matters. The six buttons go on the toolbar before the dashboard buttons,
            // and the containers must exist before they are positioned. The settings are applied
            // only after the buttons and containers exist.
            InitToolbarButton();
            initDashboard();
            initFeatureContainers();
            SetContainersLocation();

            //----ElectricDesktop Specific features----
            returnWorldMap.Click += EEFunctions.ReturnWorldMap;

            //Re-apply the settings because they were not applied in the document load.
            ElectricExplorerSettings.ApplySettings(this, Document.Settings, Dependency.AllUsers);

            //this needs to be run after the filter combo box has been initialized, 
            RegisterMapCommands();
        }

        private void WebElectricExplorer_Closing(object sender, EventArgs e)
        {
            // Closing only stores the derived class's settings. Unload also saves the explorer
            // state and unregisters the map commands.
            StoreElectricSettings();
        }

        protected virtual void WebElectricExplorer_Unload(object sender, EventArgs e)
        {
            StoreElectricSettings();
            // StoreElectricSettings runs first; then the explorer state is saved to the all-users
            // settings.
            ElectricExplorerSettings.SaveStateToSettings(this, Document.Settings, Dependency.AllUsers);
            UnregisterMapCommands();

        }

        /// <summary>
        /// Clear all feature containers
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ClearAllContainer_Click(object sender, EventArgs e)
        {
            // Items_ListChanged refreshes only for added, changed or deleted notifications, so an
            // explicit Refresh follows the clear.
            foreach (IFeatureContainer container in Containers.Values)
            {
                container.Items.Clear();
            }
            this.Refresh();
        }

        /// <summary>
        /// Switch on/off auto zoom behavior
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AutoZoom_Click(object sender, EventArgs e)
        {
            // The new state is written under "Auto_Zoom" for all users right after the toggle, so
            // it persists without waiting for Unload.
            autoZoom.Toggled = !autoZoom.Toggled;
            Document.Settings.Write(SettingsTargetName, "Auto_Zoom", Dependency.AllUsers, autoZoom.Toggled);
        }

        /// <summary>
        /// Switch on/off highlighting the selected gracfix object
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AutoHighLight_Click(object sender, EventArgs e)
        {
            // Same pattern as AutoZoom_Click, with the key "Auto_Highlight".
            autoHighLight.Toggled = !autoHighLight.Toggled;
            Document.Settings.Write(SettingsTargetName, "Auto_Highlight", Dependency.AllUsers, autoHighLight.Toggled);
        }

        /// <summary>
        /// Activate the map interection command
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SelectFromMap_Click(object sender, EventArgs e)
        {
            // Starts a map interaction that ends in EEFunctions.SelectFromMap; see
            // OnSelectFromMap.
            OnSelectFromMap();
        }

        /// <summary>
        /// Activate the trace interection command
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SelectFromTrace_Click(object sender, EventArgs e)
        {
            // Trace selection is provided by the derived class.
            OnSelectFromTrace();
        }

        private void ShowDocumentSetting_Click(Object sender, EventArgs e)
        {
            // The settings are saved before the dialog opens, so the dialog starts from the
            // fly-in's current state. Reapplying changed settings is left to OnSettingsChanged.
            StoreElectricSettings();
            ElectricExplorerSettings.SaveStateToSettings(this, Document.Settings, Dependency.AllUsers);
            Document.ShowOptionDialog();
        }

        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only added, changed and deleted notifications refresh the fly-in. Reset, move and
            // property-descriptor notifications are ignored.
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted) this.Refresh();
        }

        protected void ToolBtnHandler_Interaction(Object sender, InteractionEventArgs args)
        {
            // The interaction data must be an ElectricExplorerFunction delegate, as
            // OnSelectFromMap supplies; any other data is ignored. The delegate receives this
            // fly-in.
            ElectricExplorerFunction ehFunction = args.Data as ElectricExplorerFunction;
            if (ehFunction != null)
            {
                ehFunction(this);
            }
        }


        /// <summary>
        /// Diplay all feature containers in a sequence
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Container_SizeChanged(object sender, EventArgs e)
        {
            // The resized container stays where it is; only the containers with a higher
            // DisplayIndex are moved down beneath it.
            FeatureContainerWeb Container = sender as FeatureContainerWeb;
            if (Container == null)
            {
                return;
            }

            // Each pass picks the container with the smallest DisplayIndex above the current one
            // and places it directly below the previous container. Example: the resized container
            // has index 1, Y 50 and height 300, so index 2 moves to Y 350 and index 3 to 350 plus
            // the height of index 2.
            int next_Y_Location = Container.Location.Y;
            int next_Height = Container.Height;
            int DisplayIndex = Container.DisplayIndex;

            //locate all the FC's below the expanded one
            for (int i = 1; i < pnlFeatureContainers.Controls.Count; i++)
            {
                FeatureContainerWeb next_Control = null;
                // Containers.Count is above every valid index (0 to Count-1), so it serves as the
                // "none found yet" bound.
                int next_Display_Index = Containers.Count;
                //next_Display_Index is a count which equals the number of cotrols (which is also the number of the towest FC in the list), 
                //while DisplayIndex in range of [0, total count -1] 

                foreach (FeatureContainerWeb control in pnlFeatureContainers.Controls)
                {
                    if (control.DisplayIndex > DisplayIndex && control.DisplayIndex < next_Display_Index)
                    {
                        next_Control = control;
                        next_Display_Index = control.DisplayIndex;
                    }
                }

                // The loop stops early once no higher index remains. Otherwise it runs at most
                // once for each panel control after the first.
                if (next_Control == null)
                {
                    break;
                }

                next_Control.Location = new Point(0, next_Y_Location + next_Height);
                next_Y_Location = next_Control.Location.Y;
                next_Height = next_Control.Height;
                DisplayIndex = next_Control.DisplayIndex;
            }
        }

        /// <summary>
        /// refresh after user selects feature in Feature Container
        /// or highlight feature when select other features
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Selection_Changed(object sender, EventArgs e)
        {
            // Only containers raising row-selection arguments are handled; any other sender or
            // argument type is ignored.
            IFeatureContainer container = sender as IFeatureContainer;
            if (container == null)
            {
                return;
            }
            TBGridViewWeb.RowsSelectEventArgs args = e as TBGridViewWeb.RowsSelectEventArgs;
            if (args == null)
            {
                return;
            }
            try
            {
                // The field is set directly, not through SuppressRefresh, so clearing it in the
                // finally block does not trigger a Refresh.
                suppressRefresh = true;
                foreach (KeyValuePair<DynamicPropertyItem, bool> selectChange in args.SelectChangeList)
                {
                    // Each entry copies a row's new selected state onto its property item.
                    selectChange.Key.Selected = selectChange.Value;
                }
                // Zoom and highlight run while refresh is still suppressed; whether either happens
                // is decided inside EEFunctions.
                AutoZoomHighlight_SelectionChanged(container);
            }
            finally
            {
                suppressRefresh = false;
            }
        }

        /// <summary>
        /// Map zoom or highlight behaviors.
        /// </summary>
        /// <param name="container">The container.</param>
        private void AutoZoomHighlight_SelectionChanged(IFeatureContainer container)
        {
            // Passes the container whose selection changed.
            EEFunctions.AutoZoomHighlight(container);

        }

        public void OnSettingsChanged()
        {
            // The current name is kept across the profile reload. If RefreshProfiles has already
            // restored it, the assignment returns early because the names match.
            string currentProfileName = CurrentProfileName;
            RefreshProfiles();
            CurrentProfileName = currentProfileName;
            // The containers are restacked and the stored settings applied before the final
            // Refresh.
            SetContainersLocation();

            ElectricExplorerSettings.ApplySettings(this, Document.Settings, Dependency.AllUsers);
            this.Refresh();
        }

        #region Dashboard update
        /// <summary>
        /// Add the dashboard item to the invalid phase configure menu.
        /// </summary>
        /// <param name="item">The circuit</param>
        void IElectricDashboard.AddItemToInvalidCircuits(IDashboardItem item)
        {
            // Adding an item switches the circuit button to its alert icon; see
            // AddDashboardMenuItem.
            String alertImage = IconNames.ReconfigureLogicalElectricCircuit_Alert_.ToString();
            AddDashboardMenuItem(item, reconfigCircuit, alertImage);
        }

        /// <summary>
        /// Remove the dashboard item from the invalid phase configure menu.
        /// </summary>
        /// <param name="item">The circuit</param>
        void IElectricDashboard.RemoveItemFromInvalidCircuits(IDashboardItem item)
        {
            // Removes only entries whose Tag is this same item instance.
            RemoveDashboardItem(item, reconfigCircuit);

        }

        /// <summary>
        /// Remove the dashboard item from the invalid phase configure menu using its circuit.
        /// </summary>
        /// <param name="circuit">The circuit</param>
        void IElectricDashboard.RemoveItemFromInvalidCircuits(ICircuit circuit)
        {
            // Removes the circuit's entries from both the circuit and the phase drop-downs. Only
            // entries tagged with a circuit feature dashboard item wrapping this circuit match.
            // This overload does not call Refresh.
            RemoveDashboardItem(circuit, reconfigCircuit);
            RemoveDashboardItem(circuit, reconfigPhase);
        }

        /// <summary>
        /// Add the dashboard item to the invalid phase configure menu.
        /// </summary>
        /// <param name="item">The invalid phase item</param>
        void IElectricDashboard.AddItemToInvalidPhases(IDashboardItem item)
        {
            String alertImage = IconNames.RepairInvalidPhases_Alert_.ToString();
            // Adding an item switches the phase button to its alert icon.
            AddDashboardMenuItem(item, reconfigPhase, alertImage);
        }

        /// <summary>
        /// Remove the dashboard item from the invalid phase configure menu.
        /// </summary>
        /// <param name="item">The phase item</param>
        void IElectricDashboard.RemoveItemFromInvalidPhases(IDashboardItem item)
        {
            RemoveDashboardItem(item, reconfigPhase);
        }

        /// <summary>
        /// Add the dashboard item to the specified configure menu.
        /// </summary>
        /// <param name="dashboardItem">The dashboard item.</param>
        /// <param name="parentMenuItem">The phase reconfigure or circuit reconfigure menu item</param>
        /// <param name="alertImage">The alert image</param>
        private void AddDashboardMenuItem(IDashboardItem dashboardItem, ToolStripButton parentMenuItem, String alertImage)
        {
            // The alert icon is set even when the item is already listed.
            parentMenuItem.Icon = alertImage;

            // Duplicates are found with Equals on the item, so an equal item is not added a second
            // time.
            foreach (ToolStripItem item in parentMenuItem.ChildDropDown.Items)
            {
                if (dashboardItem.Equals(item.Tag as IDashboardItem))
                {
                    return;  // dashboard item already exists
                }
            }
            ToolStripButton menuItem = new ToolStripButton();
            // The entry text comes from the item's culture-aware ToString, and its Tag keeps the
            // item for the click handlers and for removal.
            menuItem.Text = dashboardItem.ToString(CultureInfo.CurrentCulture);
            menuItem.Tag = dashboardItem;
            // The parent decides the click handler: reconfigPhase gets the phase handler, and any
            // other parent gets the circuit handler.
            if (parentMenuItem.Equals(reconfigPhase))
            {
                menuItem.Clicked += ReconfigPhase_DropDownItemClicked;
            }
            else
            {
                menuItem.Clicked += ReconfigCircuit_DropDownItemClicked;
            }
            // Inserting at Count - 2 keeps the separator and the "all" button last. Example: a
            // drop-down holding only those two takes its first item at index 0, and the next one
            // at index 1.
            parentMenuItem.ChildDropDown.Items.Insert(parentMenuItem.ChildDropDown.Items.Count - 2, menuItem);
            // The button is enabled once it holds at least one item.
            parentMenuItem.Enabled = true;
            Refresh();
        }

        /// <summary>
        /// Remove the dashboard item from the specified configure menu.
        /// </summary>
        /// <param name="item">The dashboard item.</param>
        /// <param name="parentMenuItem">The phase reconfigure or circuit reconfigure menu item</param>
        private void RemoveDashboardItem(IDashboardItem item, ToolStripItem parentMenuItem)
        {
            // The loop runs backwards so RemoveAt does not shift entries that are still to be
            // checked. The match is by reference identity between the item and the entry Tag.
            for (int i = parentMenuItem.ChildDropDown.Items.Count - 1; i >= 0; i--)
            {
                ToolStripItem menu = parentMenuItem.ChildDropDown.Items[i];
                if (item == menu.Tag)
                {

                    parentMenuItem.ChildDropDown.Items.RemoveAt(i);
                }
            }
            // Queued window messages are processed here, before the count check, so other handlers
            // can run at this point.
            System.Windows.Forms.Application.DoEvents();

            // Two or fewer entries means only the separator and the "all" button remain, so the
            // button is disabled. The icon is left as it is.
            if (parentMenuItem.ChildDropDown.Items.Count <= 2)
            {
                parentMenuItem.Enabled = false;
            }
            Refresh();
        }

        /// <summary>
        /// Remove the dashboard item from the specified configure menu.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        /// <param name="parentMenuItem">The phase reconfigure or circuit reconfigure menu item</param>
        private void RemoveDashboardItem(ICircuit circuit, ToolStripItem parentMenuItem)
        {
            for (int i = parentMenuItem.ChildDropDown.Items.Count - 1; i >= 0; i--)
            {
                ToolStripItem menu = parentMenuItem.ChildDropDown.Items[i];
                // Matches entries by the circuit they wrap, not by the dashboard item instance.
                ElectricExplorerFunctions.FeatureDashboardItem<ICircuit> dashboardItem = menu.Tag as ElectricExplorerFunctions.FeatureDashboardItem<ICircuit>;
                if (dashboardItem != null && dashboardItem.FeatureItem == circuit)
                {

                    parentMenuItem.ChildDropDown.Items.RemoveAt(i);
                }
            }
            System.Windows.Forms.Application.DoEvents();

            if (parentMenuItem.ChildDropDown.Items.Count <= 2)
            {
                parentMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Gets the dashboard item from specified configure menu.
        /// </summary>
        /// <param name="parentMenuItem">The phase reconfigure or circuit reconfigure menu item</param>
        internal List<IDashboardItem> GetDashboardItemsFromToolStrip(ToolStripButton parentMenuItem)
        {
            // The capacity also counts the separator and the "all" button; those have no dashboard
            // item in their Tag and are skipped.
            List<IDashboardItem> dashboardItems = new List<IDashboardItem>(parentMenuItem.ChildDropDown.Items.Count);
            foreach (ToolStripItem dashboardMenuItemBase in parentMenuItem.ChildDropDown.Items)
            {
                IDashboardItem dashboardItem = dashboardMenuItemBase.Tag as IDashboardItem;
                if (dashboardItem != null)
                {
                    dashboardItems.Add(dashboardItem);
                }
            }
            return dashboardItems;
        }

        private void ReconfigCircuit_DropDownItemClicked(object sender, EventArgs e)
        {
            ToolStripItem dashboardMenuItemBase = sender as ToolStripItem;
            if (dashboardMenuItemBase == null)
            {
                return;
            }

            IDashboardItem dashboardItem = dashboardMenuItemBase.Tag as IDashboardItem;
            if (dashboardItem != null)
            {
                // The normal icon is restored before the item runs.
                reconfigCircuit.Icon = IconNames.ReconfigureLogicalElectricCircuit_.ToString();
                dashboardItem.OnExecute();
            }
        }

        /// <summary>
        /// Reconfig all circuit.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ReconfigCircuit_All_Clicked(object sender, EventArgs e)
        {
            reconfigCircuit.Icon = IconNames.ReconfigureLogicalElectricCircuit_.ToString();
            // Outside the desktop product, every listed item runs in turn from a copied list, so
            // entries removed while running do not disturb the loop. In the desktop product the
            // whole button goes to EEFunctions instead.
            if (ProductInfo.CurrentlyRunning != Product.Desktop)
            {
                List<IDashboardItem> items = GetDashboardItemsFromToolStrip(reconfigCircuit);
                foreach (IDashboardItem item in items)
                {
                    item.OnExecute();
                }
            }
            else
            {
                EEFunctions.ReconfigureAllCircuit(reconfigCircuit);
            }
        }

        private void ReconfigPhase_DropDownItemClicked(object sender, EventArgs e)
        {
            ToolStripItem menuitem = sender as ToolStripItem;
            if (menuitem == null)
            {
                return;
            }
 
            IDashboardItem dashboardItem = menuitem.Tag as IDashboardItem;
            if (dashboardItem != null)
            {
                // The normal phase icon is restored before the item runs.
                reconfigPhase.Icon = IconNames.ConfigurePhaseForLogicalCircuit_.ToString();
                dashboardItem.OnExecute();
            }
        }

        /// <summary>
        /// Reconfig all phase.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ReconfigPhase_All_Clicked(object sender, EventArgs e)
        {
            reconfigPhase.Icon = IconNames.ConfigurePhaseForLogicalCircuit_.ToString();
            // Same split as ReconfigCircuit_All_Clicked: outside the desktop product each listed
            // phase item runs; otherwise EEFunctions handles the button.
            if (ProductInfo.CurrentlyRunning != Product.Desktop)
            {
                List<IDashboardItem> items = GetDashboardItemsFromToolStrip(reconfigPhase);
                foreach (IDashboardItem item in items)
                {
                    item.OnExecute();
                }
            }
            else
            {
                EEFunctions.ReconfigureAllPhase(reconfigPhase);
            }
        }

        #endregion

        /// <summary>
        /// Init the dashboard.
        /// </summary>
        private void initDashboard()
        {
            // The "all" button is created before its parent so it can be added after the
            // separator.
            reconfigCircuit_All = new ToolStripButton();
            reconfigCircuit_All.Text = Resources.ToolStripText_ReconfigCircuit_All;
            reconfigCircuit_All.Clicked += ReconfigCircuit_All_Clicked;

            reconfigCircuit = new ToolStripButton();
            // The drop-down is created for its own button. The button starts disabled until
            // AddDashboardMenuItem inserts the first item.
            reconfigCircuit.ChildDropDown = new ToolStripDropDown(reconfigCircuit);
            reconfigCircuit.Enabled = false;
            reconfigCircuit.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.ReconfigureLogicalElectricCircuit_.ToString();
            reconfigCircuit.Text = Resources.ToolStripText_ReconfigCircuit;
            reconfigCircuit.TooltipText = Resources.ToolStripText_ReconfigCircuit;
            reconfigCircuit.ChildDropDown.Items.Add(new ToolStripSeparator());
            reconfigCircuit.ChildDropDown.Items.Add(reconfigCircuit_All);

            reconfigPhase_All = new ToolStripButton();    //"Reconfigure All" in Phase dashboard;
            reconfigPhase_All.Text = Resources.ToolStripText_ReconfigPhase_All;
            reconfigPhase_All.Clicked += ReconfigPhase_All_Clicked;

            reconfigPhase = new ToolStripButton();
            reconfigPhase.ChildDropDown = new ToolStripDropDown(reconfigPhase);
            reconfigPhase.Enabled = false;
            reconfigPhase.Icon = Autodesk.Map.IM.ImageResources.Desktop.IconNames.ConfigurePhaseForLogicalCircuit_.ToString();
            reconfigPhase.Text = Resources.ToolStripText_ReconfigPhase;
            reconfigPhase.TooltipText = Resources.ToolStripText_ReconfigPhase;
            reconfigPhase.ChildDropDown.Items.Add(new ToolStripSeparator());
            reconfigPhase.ChildDropDown.Items.Add(reconfigPhase_All);

            toolBarControl.Items.Add(reconfigCircuit);
            toolBarControl.Items.Add(reconfigPhase);
            // The derived hook runs after both dashboard buttons are on the toolbar.
            InitDashboard();
        }

        /// <summary>
        /// Did dashboard initialization for derived classes.
        /// </summary>
        protected virtual void InitDashboard()
        {
        }

        /// <summary>
        /// Initializes the profiles, adding the default profiles if they do not exist yet
        /// </summary>
        private void initProfiles()
        {
            // The default profiles are created only when the connection has no profiles at all;
            // otherwise the existing ones are kept and InitProfiles is not called.
            if (Document.Connection.FeatureContainerBase.Profiles.Count != 0)
            {
                return;
            }

            if (Document.Connection.FeatureContainerBase.Profiles.Count != 0)
            {
                return;
            }

            // "All" takes every container name registered so far, derived containers included. The
            // other two use fixed names; any name that the connection's feature container base
            // does not know throws InvalidOperationException.
            AddProfile(Resources.DefaultProfileName_All, Containers.Keys);
            AddProfile(Resources.DefaultProfileName_StructureInternal, new [] { "Structural", "Devices", "Conductor" });
            AddProfile(Resources.DefaultProfileName_Underground, new[] { "Conductor", "Devices", "Duct", "Segment", "Structural", "Circuit" });
            InitProfiles();
        }

        /// <summary>
        /// Allows derived explorer models to add additional profiles.
        /// </summary>
        protected virtual void InitProfiles()
        {
            // do nothing;
        }

        protected void AddProfile(string profileName, IList<string> containers)
        {
            // The cast selects the private ICollection overload, so this call does not recurse
            // into itself.
            this.AddProfile(profileName, (ICollection<string>)containers);
        }

        private void AddProfile(string profileName, ICollection<string> containers)
        {
            FeatureContainerBase container_base = Document.Connection.FeatureContainerBase;
            //if profile name is already exist, exit function
            if (container_base.Profiles.Contains(profileName))
            {
                return;
            }

            List<string> containerNames = new List<string>(containers.Count);

            FeatureContainerProfile profile = new FeatureContainerProfile(profileName);
            // The profile is added to the connection before the names are checked. An unknown name
            // throws after the profile is in the list, before any restriction is recorded.
            container_base.Profiles.Add(profile);

            foreach (string containerName in containers)
            {
                // Names are looked up on the connection's container definitions; null means the
                // name is unknown.
                FeatureContainer container = container_base.Containers[containerName];
                if (container == null)
                {
                    throw new InvalidOperationException(String.Format("Container \"{0}\" not found", containerName));
                }
                containerNames.Add(container.Name);
            }

            // Restrictions work by exclusion: every container on the connection not named is
            // restricted by its ID. Example: with Segment, Duct and Conductor defined, a profile
            // naming only Conductor restricts Segment and Duct.
            foreach (FeatureContainer container in container_base.Containers)
            {
                if (!containerNames.Contains(container.Name))
                {
                    profile.ContainerRestrictions.AddRestriction(container.ID.Value);
                }
            }
        }


        /// <summary>
        /// Create Segment FeatureContainer
        /// </summary>
        private void initSegmentContainer()
        {
            // The container's title comes from the caption of feature class "EL_SEGMENT", while
            // "Segment" is the key used for later lookups.
            string caption = Document.Connection.FeatureClasses.Get("EL_SEGMENT").Caption;

            FeatureContainerWeb ftcSegment = AddNewContainer("Segment", caption);
        }

        /// <summary>
        /// Create Duct FeatureContainer
        /// </summary>
        private void initDuctContainer()
        {
            string caption = Document.Connection.FeatureClasses.Get("EL_DUCT").Caption;
            FeatureContainerWeb ftcDuct = AddNewContainer("Duct", caption);
        }

        /// <summary>
        /// Create Conductor FeatureContainer
        /// </summary>
        private void initConductorContainer()
        {
            string caption = Document.Connection.FeatureClasses.Get("EL_CONDUCTOR").Caption;
            FeatureContainerWeb ftcConductor = AddNewContainer("Conductor", caption);
        }

        /// <summary>
        /// Create Device Container
        /// </summary>
        private void initDevicesContainer()
        {
            // The Devices title comes from resources, because the container spans several feature
            // classes.
            string caption = Resources.FeatureContainerName_Devices;
            FeatureContainerWeb ftcDevices = AddNewContainer("Devices", caption);

            // Each device feature class gets its own "New" menu entry, grouped under "20New". The
            // entry carries the class name for EEFunctions.CreateNew_Devices.
            IList<FeatureClass> fcList = Device.GetDeviceFeatureClasses(Document.Connection);
            foreach (FeatureClass fc in fcList)
            {
                string menuItemName = "New" + fc.Caption;
                var item = new FeatureContainerNewMenuItemAttribute(menuItemName, fc.Caption, null, TBGridViewContextMenuItemState.AlwaysEnabled);
                item.FeatureClassName = fc.Name;
                item.GroupName = "20New";   //At position 20 among all new menu items in Devices FeatureContainer
                item.MenuItemHandler = EEFunctions.CreateNew_Devices;
                ftcDevices.AddNewMenu(item);
            }
        }

        /// <summary>
        /// Derived classes can override this to pass a different list of structural feature classes
        /// to the overload below.
        /// </summary>
        protected virtual void initStructuresContainer()
        {
            IList<FeatureClass> fcList = StructuralNode.GetStructuralNodeFeatureClasses(Document.Connection);
            initStructuresContainer(fcList);
        }

        protected void initStructuresContainer(IList<FeatureClass> structuralFeatureClasses)
        {
            string caption = Resources.FeatureContainerName_Structures;
            // Adds the "Structural" container, with one "New" entry for each feature class passed
            // in, handled by EEFunctions.CreateNew_Structures.
            FeatureContainerWeb ftcStructures = AddNewContainer("Structural", caption);

            foreach (FeatureClass fc in structuralFeatureClasses)
            {
                string menuItemName = "New" + fc.Caption;
                var item = new FeatureContainerNewMenuItemAttribute(menuItemName, fc.Caption, null, TBGridViewContextMenuItemState.AlwaysEnabled);
                item.FeatureClassName = fc.Name;
                item.GroupName = "20New";   //At position 20 among all new menu items in Structures FeatureContainer
                item.MenuItemHandler = EEFunctions.CreateNew_Structures;
                ftcStructures.AddNewMenu(item);
            }
        }

        /// <summary>
        /// Create Fiber FeatureContainer
        /// </summary>
        private void initFiberContainer()
        {
            string caption = Document.Connection.FeatureClasses.Get("EL_FIBER").Caption;
            FeatureContainerWeb ftcFiber = AddNewContainer("Fiber", caption);
        }

        /// <summary>
        /// Create Circuit FeatureContainer
        /// </summary>
        private void initCircuitContainer()
        {
            string caption = Document.Connection.FeatureClasses.Get("EL_CIRCUIT").Caption;
            FeatureContainerWeb ftcCircuit = AddNewContainer("Circuit", caption);
        }

        /// <summary>
        /// Matrix image and placeholder columns always stay visible at width 25; all other columns
        /// are hidden first. Then the named columns are shown and moved to display positions from 1
        /// upwards.
        /// </summary>
        protected static void SetColumnsVisible(IFeatureContainer container, params string[] columnNames)
        {
            foreach (ITBGridColumn column in container.TBGridView.Columns)
            {
                MatrixImageColumn matrixImgCol = column as MatrixImageColumn;
                MatrixPlaceholderColumn matrixPhCol = column as MatrixPlaceholderColumn;
                if (matrixImgCol != null || matrixPhCol != null)
                {
                    column.Width = 25;
                    column.Visible = true;
                }
                else
                {
                    column.Visible = false;
                }
            }
            int i = 1;
            for (int n = 0; n < columnNames.Length; n++)
            {
                // Unknown column names are skipped. For a known name, the column at collection
                // position i takes over its display index, and the named column gets i. Example:
                // FID at display 4 and the column at position 1 at display 1 swap, so FID shows at
                // 1 and i becomes 2.
                ITBGridColumn column = container.TBGridView.Columns[columnNames[n]];
                if (column != null)
                {
                    ITBGridColumn col = container.TBGridView.Columns[i];
                    if (col != null && col != column)
                    {
                        col.DisplayIndex = column.DisplayIndex;
                        column.DisplayIndex = i++;
                    }
                    column.Visible = true;
                }
            }
            ((TBGridViewWeb)container.TBGridView).RearrangeColumn();
        }

        private void initImageUpdater()
        {
            // Changes to "EL_SEGMENT_DUCT" rows redraw the Segment and Duct container images on
            // insert, update and delete.
            FeatureClass fc_SegDuct = Document.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            fc_SegDuct.Inserted += SegmentImageUpdater_FeatureClass;
            fc_SegDuct.Inserted += DuctImageUpdater_FeatureClass;
            fc_SegDuct.Deleted += SegmentImageUpdater_FeatureClass;
            fc_SegDuct.Deleted += DuctImageUpdater_FeatureClass;
            fc_SegDuct.Updated += SegmentImageUpdater_FeatureClass;
            fc_SegDuct.Updated += DuctImageUpdater_FeatureClass;

            // Changes to "EL_SEGMENT_CONDUCTOR" rows redraw the Segment, Conductor and Devices
            // images.
            FeatureClass fc_SegConductor = Document.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            fc_SegConductor.Inserted += SegmentImageUpdater_FeatureClass;
            fc_SegConductor.Inserted += ConductorImageUpdater_FeatureClass;
            fc_SegConductor.Deleted += SegmentImageUpdater_FeatureClass;
            fc_SegConductor.Deleted += ConductorImageUpdater_FeatureClass;
            fc_SegConductor.Updated += SegmentImageUpdater_FeatureClass;
            fc_SegConductor.Updated += ConductorImageUpdater_FeatureClass;
            fc_SegConductor.Inserted += DeviceImageUpdater_FeatureClass;
            fc_SegConductor.Deleted += DeviceImageUpdater_FeatureClass;
            fc_SegConductor.Updated += DeviceImageUpdater_FeatureClass;


            // Changes to "EL_DUCT_CONDUCTOR" rows redraw the Duct and Conductor images.
            FeatureClass fc_DuctConductor = Document.Connection.FeatureClasses.Get("EL_DUCT_CONDUCTOR");
            fc_DuctConductor.Inserted += DuctImageUpdater_FeatureClass;
            fc_DuctConductor.Inserted += ConductorImageUpdater_FeatureClass;
            fc_DuctConductor.Deleted += DuctImageUpdater_FeatureClass;
            fc_DuctConductor.Deleted += ConductorImageUpdater_FeatureClass;
            fc_DuctConductor.Updated += DuctImageUpdater_FeatureClass;
            fc_DuctConductor.Updated += ConductorImageUpdater_FeatureClass;

            // Changes to "EL_DUCT_DUCT" rows redraw only the Duct images.
            FeatureClass fc_DuctDuct = Document.Connection.FeatureClasses.Get("EL_DUCT_DUCT");
            fc_DuctDuct.Inserted += DuctImageUpdater_FeatureClass;
            fc_DuctDuct.Deleted += DuctImageUpdater_FeatureClass;
            fc_DuctDuct.Updated += DuctImageUpdater_FeatureClass;

            // For the feature classes of the named containers only inserts and deletes are wired,
            // not updates. The containers must already hold their feature classes, which
            // InitContainerSupportedDynamicPropertyItems provides.
            foreach (FeatureClass fc in Containers["Segment"].FeatureClasses)
            {
                fc.Inserted += StructureImageUpdater_FeatureClass;
                fc.Deleted += StructureImageUpdater_FeatureClass;
            }

            foreach (FeatureClass fc in Containers["Duct"].FeatureClasses)
            {
                fc.Inserted += SegmentImageUpdater_FeatureClass;
                fc.Deleted += SegmentImageUpdater_FeatureClass;
            }

            // Inserting or deleting a conductor redraws the Segment, Duct and Devices images.
            foreach (FeatureClass fc in Containers["Conductor"].FeatureClasses)
            {
                fc.Deleted += SegmentImageUpdater_FeatureClass;
                fc.Inserted += SegmentImageUpdater_FeatureClass;
                fc.Deleted += DuctImageUpdater_FeatureClass;
                fc.Inserted += DuctImageUpdater_FeatureClass;
                fc.Deleted += DeviceImageUpdater_FeatureClass;
                fc.Inserted += DeviceImageUpdater_FeatureClass;
            }

            // Inserting or deleting a device redraws the Conductor images.
            foreach (FeatureClass fc in Containers["Devices"].FeatureClasses)
            {
                fc.Deleted += ConductorImageUpdater_FeatureClass;
                fc.Inserted += ConductorImageUpdater_FeatureClass;
            }
        }

        private void SegmentImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Every item in the Segment container is redrawn, whatever feature changed. Each
                // item must be a FeaturePropertyItem for the foreach cast.
                IFeatureContainer container = Containers["Segment"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Segment {0}", item.Feature.FID);
                    EEFunctions.FeatureImageApply_Segment(item);
                }
            }
            catch (ElectricException catchedException)
            {
                //catch and show in customer friendly way: 
                ElectricHelper.GetInstance(Document.Connection).ShowExceptionMessageBox(catchedException);
            }
        }

        private void DuctImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Redraws every Duct container item. An ElectricException is handled the same way
                // as in the Segment updater.
                IFeatureContainer container = Containers["Duct"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Duct {0}", item.Feature.FID);
                    EEFunctions.FeatureImageApply_Duct(item);
                }
            }
            catch (ElectricException catchedException)
            {
                //catch and show in customer friendly way: 
                ElectricHelper.GetInstance(Document.Connection).ShowExceptionMessageBox(catchedException);
            }
        }

        /// <summary>
        /// Updates the image of each dynamic property item in the Conductor.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void ConductorImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Every Conductor item is redrawn; each must be a FeaturePropertyItem.
                IFeatureContainer container = Containers["Conductor"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Conductor {0}", item.Feature.FID);
                    EEFunctions.FeatureImageApply_Conductor(item);
                }
            }
            catch (ElectricException catchedException)
            {
                //catch and show in customer friendly way: 
                ElectricHelper.GetInstance(Document.Connection).ShowExceptionMessageBox(catchedException);
            }
        }

        private void DeviceImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Every Devices item is redrawn, and the log includes the item's feature class
                // name because the container mixes classes.
                IFeatureContainer container = Containers["Devices"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for {0} {1}", item.Feature.FeatureClass.Name, item.Feature.FID);
                    EEFunctions.FeatureImageApply_Devices(item);
                }
            }
            catch (ElectricException catchedException)
            {
                //catch and show in customer friendly way: 
                ElectricHelper.GetInstance(Document.Connection).ShowExceptionMessageBox(catchedException);
            }
        }

        private void StructureImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Redraws the Segment container items, the same work as
                // SegmentImageUpdater_FeatureClass, with the feature class name added to the log.
                IFeatureContainer container = Containers["Segment"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for {0} {1}", item.Feature.FeatureClass.Name, item.Feature.FID);
                    EEFunctions.FeatureImageApply_Segment(item);
                }
            }
            catch (ElectricException catchedException)
            {
                //catch and show in customer friendly way: 
                ElectricHelper.GetInstance(Document.Connection).ShowExceptionMessageBox(catchedException);
            }
        }

        /// <summary>
        /// Unregister this fly-in's Map Commands
        /// </summary>
        protected virtual void UnregisterMapCommands()
        {
            // Does nothing unless the derived class has set MapCommands.
            if (MapCommands != null)
            {
                MapCommands.UnRegisterMapCommands();
            }
        }




        /// <summary>
        /// Initializes the container supported dynamic property items.
        /// </summary>
        private void InitContainerSupportedDynamicPropertyItems()
        {
            // Each base container gets its Document and a supported item for every feature class
            // it accepts, each built around a feature of that class. It then gets its visible
            // columns; the containers must already exist under these names.
            var segmentContainer = (FeatureContainerWeb)Containers["Segment"];
            segmentContainer.Document = Document;
            FeatureClass segmentFeatureClass = Document.Connection.FeatureClasses["EL_SEGMENT"];
            FeaturePropertyItem segmentPropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(segmentFeatureClass, -1L));
            segmentContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { segmentPropertyItem };
            SetColumnsVisible(segmentContainer, "FID", "NAME_NUMBER", "FID_TEMPLATE");

            var ductContainer = (FeatureContainerWeb)Containers["Duct"];
            ductContainer.Document = Document;
            FeatureClass ductFeatureClass = Document.Connection.FeatureClasses["EL_DUCT"];
            FeaturePropertyItem ductPropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(ductFeatureClass, -1L));
            ductContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { ductPropertyItem };
            SetColumnsVisible(ductContainer, "FID", "NAME_NUMBER", "FID_TEMPLATE");

            var conductorContainer = (FeatureContainerWeb)Containers["Conductor"];
            conductorContainer.Document = Document;
            FeatureClass conductorFeatureClass = Document.Connection.FeatureClasses["EL_CONDUCTOR"];
            FeaturePropertyItem conductorPropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(conductorFeatureClass, -1L));
            conductorContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { conductorPropertyItem };
            SetColumnsVisible(conductorContainer, "FID", "NAME_NUMBER");

            var deviceContainer = (FeatureContainerWeb)Containers["Devices"];
            deviceContainer.Document = Document;
            IList<FeatureClass> deviceFeatureClasses = Device.GetDeviceFeatureClasses(Document.Connection);
            var deviceDynamicPropertyItems = new List<DynamicPropertyItem>();
            foreach (FeatureClass fc in deviceFeatureClasses)
            {
                DynamicPropertyItem dpi = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(fc, -1L));
                if (dpi != null)
                {
                    deviceDynamicPropertyItems.Add(dpi);
                }
            }
            deviceContainer.SupportedDynamicPropertyItems = deviceDynamicPropertyItems.ToArray();
            SetColumnsVisible(deviceContainer, "FID", "FeatureClassCaption", "NAME_NUMBER");

            var structuralContainer = (FeatureContainerWeb)Containers["Structural"];
            structuralContainer.Document = Document;
            IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);
            // When the electrical topology's name is not exactly "EL" (case-sensitive), the
            // "EL_TOWER" and "EL_POLE" classes are left out of the Structural container.
            var excludedStructures = new List<string>(0);
            if (!electricHelper.ElectricalTopology.Name.Equals("EL"))
            {
                excludedStructures.Add("EL_TOWER");
                excludedStructures.Add("EL_POLE");
            }
            IList<FeatureClass> structuralNodeFeatureClasses = StructuralNode.GetStructuralNodeFeatureClasses(Document.Connection);
            var structuralNodeDynamicPropertyItems = new List<DynamicPropertyItem>();
            foreach (FeatureClass fc in structuralNodeFeatureClasses)
            {
                if (!excludedStructures.Contains(fc.Name))
                {
                    FeaturePropertyItem structuralNodeFeaturePropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(fc, -1L));
                    if (structuralNodeFeaturePropertyItem != null)
                    {
                        structuralNodeDynamicPropertyItems.Add(structuralNodeFeaturePropertyItem);
                    }
                }
            }
            structuralContainer.SupportedDynamicPropertyItems = structuralNodeDynamicPropertyItems.ToArray();
            // Structural is the only container that also shows the "FeatureImage" column, placed
            // first among the named columns.
            SetColumnsVisible(structuralContainer, "FeatureImage", "FID", "FeatureClassCaption", "NAME_NUMBER");

            var fiberCotainer = (FeatureContainerWeb)Containers["Fiber"];
            fiberCotainer.Document = Document;
            FeatureClass fiberFeatureClass = Document.Connection.FeatureClasses["EL_FIBER"];
            FeaturePropertyItem fiberPropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(fiberFeatureClass, -1L));
            fiberCotainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { fiberPropertyItem };
            // Fiber also shows "FID_CONDUCTOR" among its named columns.
            SetColumnsVisible(fiberCotainer, "FID", "NAME_NUMBER", "FID_CONDUCTOR");

            var circuitContainer = (FeatureContainerWeb)Containers["Circuit"];
            circuitContainer.Document = Document;
            FeatureClass circuitFeatureClass = Document.Connection.FeatureClasses["EL_CIRCUIT"];
            FeaturePropertyItem circuitPropertyItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(circuitFeatureClass, -1L));
            circuitContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { circuitPropertyItem };
            SetColumnsVisible(circuitContainer, "FID", "NAME_NUMBER");
        }

        protected void OnSelectFromMap()
        {
            // The delegate is bound to EEFunctions now. When the document interaction completes,
            // ToolBtnHandler_Interaction calls it with this fly-in.
            Document.ApplicationObject.Interaction(ToolBtnHandler_Interaction, new ElectricExplorerFunction(EEFunctions.SelectFromMap));
        }
        #region Abstract Methods
        /// <summary>
        /// Main page for web document.
        /// </summary>
        public abstract string MainPage
        {
            // Used in the browser click script and in the workflow redirect.
            get;
        }

        /// <summary>
        /// Store the electric settings for electric hub/explorer in document settings
        /// </summary>
        protected abstract void StoreElectricSettings();

        /// <summary>
        /// Activate the trace interaction command
        /// </summary>
        protected abstract void OnSelectFromTrace();

        /// <summary>
        /// Initialize toolbar menu for explorer
        /// </summary>
        protected abstract void InitMenu();

        /// <summary>
        /// Register map commands for the document fly-in
        /// </summary>
        protected abstract void RegisterMapCommands();


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is non-null and disposal is managed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the panel, combo box and toolbar and hooks the Load, InitComplete, Closing and
        /// Unload events that drive the fly-in's lifecycle.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlFeatureContainers = new Autodesk.Map.IM.Forms.Panel();
            this.toolBarControl = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStrip();
            this.comboProfiles = new Autodesk.Map.IM.Forms.ComboBox();
            // 
            // pnlFeatureContainers
            // 
            this.pnlFeatureContainers.Dock = DockStyle.Fill;
            this.pnlFeatureContainers.Location = new System.Drawing.Point(0, 44);
            this.pnlFeatureContainers.Name = "pnlFeatureContainers";
            this.pnlFeatureContainers.Size = new System.Drawing.Size(256, 164);
            this.pnlFeatureContainers.Text = "panel1";
            // 
            // toolBarControl
            // 
            this.toolBarControl.Dock = DockStyle.Top;
            this.toolBarControl.Location = new System.Drawing.Point(0, 0);
            this.toolBarControl.Name = "toolBarControl";
            this.toolBarControl.Size = new System.Drawing.Size(260, 24);
            this.toolBarControl.Text = "toolBarControl1";
            this.toolBarControl.ShowSeparatorInOverflow = true;
            // 
            // comboProfiles
            // 
            this.comboProfiles.Dock = DockStyle.Top;
            this.comboProfiles.Location = new System.Drawing.Point(0, 24);
            this.comboProfiles.Name = "comboProfiles";
            this.comboProfiles.Size = new System.Drawing.Size(256, 20);
            this.comboProfiles.Text = "comboProfiles";
            this.comboProfiles.AllowSelectionChangedEvent = true;
            this.comboProfiles.SelectionChanged += new ComboBoxEventHandler(this.ComboProfiles_SelectedIndexChanged);
            // 
            // WebElectricExplorerDocumentFlyIn
            // 
            this.ContainerName = "btnLoadDefault";
            this.Controls.Add(this.pnlFeatureContainers);
            this.Controls.Add(this.comboProfiles);
            this.Controls.Add(this.toolBarControl);
            this.Size = new System.Drawing.Size(256, 208);
            this.Text = "WebElectricExplorerDocumentFlyIn";
            this.Unload += new System.EventHandler(this.WebElectricExplorer_Unload);
            this.Closing += new System.EventHandler(this.WebElectricExplorer_Closing);
            this.InitComplete += new System.EventHandler(this.WebElectricExplorer_InitComplete);
            this.Load += new System.EventHandler(this.WebElectricExplorerDocumentFlyIn_Load);
        }

        #endregion
    }
}
