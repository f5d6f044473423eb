namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    #region Imports

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using AcMapThemeUtilMgd;
    using JetBrains.Annotations;
    using log4net;
    using Autodesk.Map.IM.CommandRegistry.API.Util;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.FeatureContainers;
    using Autodesk.Map.IM.Data.Doc.Topologies;
    using Autodesk.Map.IM.Data.MetaData;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.UserControls.DataBinding;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Forms.UserControls.GridView;
    using Autodesk.Map.IM.ImageResources.Tiff;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.Properties;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Tools;
    using FeatureContainer = Autodesk.Map.IM.Forms.UserControls.FeatureContainer.FeatureContainer;

    #endregion

    /// <summary>
    ///   Base implementation of the Electric Explorer DocumentFlyIn for the Eletric common
    /// </summary>
    public abstract class ElectricExplorerDocumentFlyIn : DocumentFlyIn, IElectricExplorer, IElectricDashboard
    {
        /// <summary>
        /// Assigned as the SecurityKey of every container passed to AddContainer.
        /// </summary>
        public const string SettingsTargetName = "ElectricExplorer";


        /// <summary>
        /// Shared logger for all instances; used for debug tracing of the lifecycle handlers and
        /// for warnings when work cannot be queued because no window handle exists.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricExplorerDocumentFlyIn));

        #region Private Fields

        /// <summary>
        /// Backing store for Containers, keyed by container Name. AddContainer rejects empty or
        /// duplicate names. The image updaters and InitContainerSupportedDynamicPropertyItems look
        /// up "Segment", "Duct", "Conductor", "Devices", "Structural", "Fiber" and "Circuit" with
        /// the indexer, so those keys must exist before those methods run.
        /// </summary>
        private Dictionary<string, IFeatureContainer> _containers;

        /// <summary>
        /// Profile whose layout is currently applied to the containers. It is null until a profile
        /// is first applied. RefreshProfiles sets it back to null so that restoring the previous
        /// name is treated as a change and the profile is applied again.
        /// </summary>
        private FeatureContainerProfile currentProfile;

        /// <summary>
        /// Widest title width measured so far by AddNewContainer. It only grows, and every
        /// container's TitleMinWidth is raised to it whenever a wider title arrives.
        /// </summary>
        private int minContainerTitleWidth;

        /// <summary>
        /// Held true by GetController(true) during FlyInInitComplete and RefreshProfiles. The
        /// toolbar and combo handlers test it and skip the SendTBCommand path while it is set, so
        /// programmatic changes during setup are applied locally.
        /// </summary>
        private BoolFlag initDialog = new BoolFlag(false);

        /// <summary>
        /// Held true while ApplyProfile walks the combo items.
        /// mnuComboProfiles_SelectedIndexChanged returns at once while it is set, so the
        /// SelectedItem write done by the CurrentProfile setter does not feed back into that
        /// handler.
        /// </summary>
        private BoolFlag applyProfile = new BoolFlag(false);

        #region WindowsFormDesignerControl 

        /// <summary>
        /// Designer component container; Dispose disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlFeatureContainers;
        private ToolStripButton mnuClearAllContainers;
        private ToolStripButton mnuAutoZoom;
        private ToolStripButton mnuAutoHighlight;
        private ToolStripButton mnuSelectFromMap;
        private ToolStripButton mnuShowDocumentSettings;
        /// <summary>
        /// The dashboard drop-downs and their "reconfigure all" items are protected so subclasses
        /// can reach them. Each drop-down starts with exactly two fixed items, a separator and the
        /// "all" item, and the dashboard code relies on that count.
        /// </summary>
        protected ToolStripDropDownButton mnuReconfigCircuit;
        protected ToolStripDropDownButton mnuReconfigPhase;
        protected ToolStripMenuItem miCircuitReconfigAll;
        protected ToolStripMenuItem miPhaseReconfigAll;
        private ToolStripButton mnuSelectFromTrace;
        private System.Windows.Forms.ComboBox mnuComboProfiles;
        protected Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedToolStrip mnuHeaderMenu;

        #endregion

        #endregion

        #region Nested Types

        #endregion

#pragma warning disable 414, 169, 108, 1591

        #region Properties

        /// <summary>
        /// Supplied by the subclass. It performs map selection, auto zoom and highlight, the
        /// per-type FeatureImageApply_* image updates and the CreateNew_* handlers for the
        /// new-feature menus. The property is read on every use and never cached.
        /// </summary>
        [NotNull]
        protected abstract ElectricExplorerFunctions EEFunctions { get; }

        /// <summary>
        /// Reports true to the DocumentFlyIn base unconditionally.
        /// </summary>
        protected override bool InExclusiveMode
        {
            get { return true; }
        }

        /// <summary>
        /// Created on first access with capacity 20 and never reset, so it is never null; the
        /// NotNull attribute records that.
        /// </summary>
        [NotNull]
        public Dictionary<string, IFeatureContainer> Containers
        {
            get
            {
                if (_containers == null)
                {
                    _containers = new Dictionary<string, IFeatureContainer>(20);
                }

                return _containers;
            }
        }

        /// <summary>
        /// Resolved through ElectricExplorerSettings.GetInstance(this) on every access; no
        /// reference is kept in a field.
        /// </summary>
        [NotNull]
        private ElectricExplorerSettings Settings
        {
            get { return ElectricExplorerSettings.GetInstance(this); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor only builds the designer controls and subscribes PreLoad. All other
        /// handlers are attached in ElectricExplorerDocumentFlyIn_PreLoad, so nothing beyond that
        /// happens before the host loads the fly-in. OwnerDrawFixed makes mnuComboProfiles_DrawItem
        /// responsible for painting every combo item. The header strip copies the panel colours so
        /// the two look continuous. Scaling is declared against the standard DPI with
        /// AutoScaleMode.Dpi.
        /// </summary>
        protected ElectricExplorerDocumentFlyIn()
        {
            InitializeComponent();
            mnuHeaderMenu.BackColor = pnlFeatureContainers.BackColor;
            mnuHeaderMenu.ForeColor = pnlFeatureContainers.ForeColor;
            mnuComboProfiles.DrawMode = DrawMode.OwnerDrawFixed;
            this.PreLoad += ElectricExplorerDocumentFlyIn_PreLoad;
            AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            AutoScaleMode = AutoScaleMode.Dpi;
            this.PerformLayout();
        }

        #endregion

        #region Methods

        /// <summary>
        /// No licence check is made; the fly-in always reports a licence.
        /// </summary>
        public override bool LicenseAvailable()
        {
            return true;
        }

        public override DocumentFlyInCategory Category()
        {
            return DocumentFlyInCategory.AddOn;
        }

        [NotNull]
        public override string PictureFile()
        {
            return TiffNames.electiceexplorer.ToString();
        }

        /// <summary>
        /// Available only when GetIsNotAvailableMessage returns null, meaning every required
        /// feature class exists, and the base also agrees. The message check runs first and queries
        /// Document.Connection, so a document must be attached before this is read.
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                return GetIsNotAvailableMessage() == null && base.IsAvailable;
            }
        }

        /// <summary>
        /// Falls back to the localized title when the base text is null or empty. The setter stores
        /// the value unchanged, so assigning an empty string brings the fallback back.
        /// </summary>
        [NotNull]
        public override string Text
        {
            get
            {
                if (!String.IsNullOrEmpty(base.Text))
                {
                    return base.Text;
                }

                return Resources.ElectricExplorerTitle;
            }
            set
            {
                base.Text = value;
            }
        }
        
        /// <summary>
        /// Passes straight through to the base Enabled. It adds only the DefaultValue(true)
        /// designer attribute. mnuComboProfiles_DrawItem reads this value to choose between normal
        /// and disabled colours.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        
        /// <summary>
        /// Exposes the check state of the toolbar button. Setting Checked does not raise Click, so
        /// this setter neither sends a command nor writes Settings.AutoZoom.
        /// </summary>
        public bool AutoZoom
        {
            get { return mnuAutoZoom.Checked; }
            set { mnuAutoZoom.Checked = value; }
        }

        /// <summary>
        /// Same pattern as AutoZoom: it reads and writes only the button check state, with no
        /// command and no settings write.
        /// </summary>
        public bool AutoHighlight
        {
            get { return mnuAutoHighlight.Checked; }
            set { mnuAutoHighlight.Checked = value; }
        }

        /// <summary>
        /// Re-themes this control, then each container, then reloads the toolbar icons. The foreach
        /// casts every value to FeatureContainer, so every container in Containers must be of that
        /// class.
        /// </summary>
        protected override void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
            foreach (FeatureContainer container in this.Containers.Values)
            {
                container.RefreshForTheme();
            }

            this.LoadThemedImages();
        }

        /// <summary>
        /// Reloads every toolbar icon for the current theme. Because it also assigns both
        /// reconfigure buttons their normal image, a theme refresh replaces any alert icon that
        /// AddDashboardMenuItem has set.
        /// </summary>
        private void LoadThemedImages()
        {
            mnuAutoHighlight.Image = TiffFactory.GetImage(TiffNames.Plan_19_Highlight_Selection, true, true);
            mnuAutoZoom.Image = TiffFactory.GetImage(TiffNames.Plan_20_zoom_to_selection, true, true);
            mnuClearAllContainers.Image = TiffFactory.GetImage(TiffNames.Plan_25_Clear_Selection, true, true);
            mnuSelectFromMap.Image = TiffFactory.GetImage(TiffNames.Plan_35_Source_Data, true, true);
            mnuSelectFromTrace.Image = TiffFactory.GetImage(TiffNames.Generic_57_Trace, true, true);
            mnuShowDocumentSettings.Image = TiffFactory.GetImage(TiffNames.Generic_78_Settings, true, true);
            mnuReconfigCircuit.Image = TiffFactory.GetImage(TiffNames.Plan_87_ReconfigureCircuit_Enabled, true, true);
            mnuReconfigPhase.Image = TiffFactory.GetImage(TiffNames.Plan_108_ReconfigurePhase_Enabled, true, true);
        }
        
        /// <summary>
        /// Lifecycle handlers and combo painting are attached only when the running product is not
        /// Server. On Server, InitComplete, FlyInInitComplete, Load and Unload get no handling from
        /// this class, so no containers are built there.
        /// </summary>
        private void ElectricExplorerDocumentFlyIn_PreLoad(object sender, EventArgs e)
        {
            if (Product.Server != ProductInfo.CurrentlyRunning)
            {
                Log.Debug("Register FlyIn Handlers");

                // docflyin worker
                this.InitComplete += this.ElectricExplorerDocumentFlyIn_InitComplete;
                this.FlyInInitComplete += this.ElectricExplorerDocumentFlyIn_FlyInInitComplete;
                this.Unload += this.ElectricExplorerDocumentFlyIn_Unload;
                this.Load += ElectricExplorerDocumentFlyIn_Load;

                // draw combobox
                mnuComboProfiles.DrawItem += mnuComboProfiles_DrawItem;
            }
        }

        /// <summary>
        /// Shows the auto-zoom, auto-highlight, select-from-map and select-from-trace buttons only
        /// when Desktop is running. The chained assignments give all four buttons the same
        /// visibility value.
        /// </summary>
        private void ElectricExplorerDocumentFlyIn_InitComplete(object sender, EventArgs e)
        {
            Log.Debug("Add translated text for FlyIn Title");
            // button menu
            var toggleButtonsList = new[] { mnuSelectFromMap, mnuSelectFromTrace };
            bool autoHighSelVisible;
            bool toggleButtonVisible;
            mnuAutoZoom.Visible = mnuAutoHighlight.Visible = toggleButtonVisible = Product.Desktop == ProductInfo.CurrentlyRunning;
            mnuSelectFromTrace.Visible = autoHighSelVisible = toggleButtonVisible;
            foreach (ToolStripButton toggleButton in toggleButtonsList)
            {
                toggleButton.Visible = autoHighSelVisible;
            }

            Log.Debug("Init helper classes");
        }
        
        /// <summary>
        /// Main build step. It runs entirely under initDialog, so any combo selection made while
        /// profiles load is applied locally rather than sent as a command. Containers are created
        /// first, then the dashboard, then the stored settings are applied. After that come the
        /// metadata subscription, tooltips and subclass map commands. RefreshForTheme runs last so
        /// every container created above is themed.
        /// </summary>
        protected virtual void ElectricExplorerDocumentFlyIn_FlyInInitComplete(object sender, EventArgs e)
        {
            using (this.initDialog.GetController(true))
            {
                Log.Debug("Init states/images/text");

                // When prerequisites are missing, every child control is removed and building
                // stops, leaving an empty fly-in.
                if (!this.IsAvailable)
                {
                    this.Controls.Clear();
                    return;
                }

                Log.Error("Not available");

                // Containers must exist before initDashboard and before the settings are applied.
                loadFeatureContainers();
                initDashboard();
                
                // Exceptions from applying settings go to the module exception handler. Only
                // exceptions it does not handle are rethrown, and in that case the subscription,
                // tooltips, map commands and theming below are skipped.
                try
                {
                    Settings.ApplySettings(Dependency.CurrentUser);
                }
                catch (Exception ex)
                {
                    if (!ex.HandleException(Document, Resources.ModuleName, IElectricHelper.CustomExceptionHandler))
                    {
                        throw;
                    }
                }

                // Whenever the connection reloads its meta tables, the electric helper is pointed
                // back at this fly-in.
                Document.Connection.MetaTablesLoaded += this.Connection_MetaTablesLoaded;
                
                mnuAutoHighlight.ToolTipText = Resources.toolTip_AutoHighlightSelectedFeatureInGraphic;
                mnuAutoZoom.ToolTipText = Resources.toolTip_AutoZoomSelectedFeatureInGraphic;
                mnuClearAllContainers.ToolTipText = Resources.toolTip_ClearAllContainers;
                mnuSelectFromMap.ToolTipText = Resources.toolTip_SelectFeatureFromMap;
                mnuSelectFromTrace.ToolTipText = Resources.toolTip_SelectFeatureFromTrace;
                mnuShowDocumentSettings.ToolTipText = Resources.toolTip_ShowDocumentSettings;

                this.RegisterMapCommands();
                RefreshForTheme();
            }
        }

        /// <summary>
        /// Saves the explorer state into the document settings first, while the containers still
        /// hold their current state. Then it hides the fly-in, unregisters map commands, disposes
        /// the template items created in InitContainerSupportedDynamicPropertyItems and
        /// unregisters.
        /// </summary>
        protected virtual void ElectricExplorerDocumentFlyIn_Unload(object sender, EventArgs e)
        {
            Log.Debug("Save changes and hide");

            ElectricExplorerSettings.SaveStateToSettings(this, Document.Settings, Dependency.CurrentUser);

            Visible = false;
            this.UnregisterMapCommands();
            this.ReleaseResources();
            this.Unregister();
        }

        /// <summary>
        /// Registers the fly-in and makes it the ElectricExplorer of the per-connection electric
        /// helper. If a required feature class is missing, it marks the control as inaccessible,
        /// clears its children and shows the message to the user through the helper.
        /// </summary>
        protected virtual void ElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
        {
            this.Register();
            
            IElectricHelper func = ElectricHelper.GetInstance(this.Document.Connection);
            func.ElectricExplorer = this;

            Log.Debug("Check prerequisite for EE");
            string notAvailableMessage = this.GetIsNotAvailableMessage();
            if (notAvailableMessage != null)
            {
                IsAccessible = false;

                // clear window
                Controls.Clear();

                func.ShowMessageToUser(notAvailableMessage, true, true);

                return;
            }
        }
 
        /// <summary>
        /// Re-links the helper to this fly-in after metadata reloads. When the event is raised on
        /// another thread, the same handler is invoked again on the UI thread, so the assignment
        /// runs a second time there.
        /// </summary>
        void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            IElectricHelper func = ElectricHelper.GetInstance(this.Document.Connection);
            func.ElectricExplorer = this;
            if (InvokeRequired)
            {
                Invoke(new EventHandler(Connection_MetaTablesLoaded), sender, e);
            }
        }

        /// <summary>
        /// The argument names the state the button would move to: a checked button sends "_OFF", an
        /// unchecked one sends "_ON". When SendTBCommand reports that the command was handled, the
        /// button is left untouched. Otherwise, or during initialization, the button is toggled
        /// here and the new state is stored. Example: Checked is true, the command path returns
        /// false, so Checked becomes false and Settings.AutoZoom is set to false.
        /// </summary>
        private void mnuAutoZoom_Click(object sender, EventArgs e)
        {
            // get current state
            string stateArgument = mnuAutoZoom.Checked ? "_OFF" : "_ON";

            if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELAutoZoom", stateArgument))
            {
                // command was sent to AutoCAD command-line and processed
                return;
            }

            // invert state
            mnuAutoZoom.Checked = !mnuAutoZoom.Checked;

            Settings.AutoZoom = mnuAutoZoom.Checked;
        }

        /// <summary>
        /// A double-click on any container splitter spreads the panel height evenly again over the
        /// visible, expanded containers.
        /// </summary>
        private void Container_SplitterDoubleClick(object sender, EventArgs e)
        {
            this.FitVisibleContainersToParentControl();
        }

        /// <summary>
        /// Same flow as mnuAutoZoom_Click, using the "_ELAutoHighlight" command and
        /// Settings.AutoHighlight.
        /// </summary>
        private void mnuAutoHighlight_Click(object sender, EventArgs e)
        {
            // get current state
            string stateArgument = mnuAutoHighlight.Checked ? "_OFF" : "_ON";

            if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELAutoHighlight", stateArgument))
            {
                // command was sent to AutoCAD command-line and processed
                return;
            }

            // invert state
            mnuAutoHighlight.Checked = !mnuAutoHighlight.Checked;

            Settings.AutoHighlight = mnuAutoHighlight.Checked;
        }

        /// <summary>
        /// Sends "_ELAddFromMap _ALL" and falls back to OnSelectFromMap when that is not processed
        /// or while initializing.
        /// </summary>
        private void mnuSelectFromMap_Click(object sender, EventArgs e)
        {
            if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_ALL"))
            {
                // command was sent to AutoCAD command-line and processed
                return;
            }
            OnSelectFromMap();
        }

        /// <summary>
        /// Queues EEFunctions.SelectFromMap on the UI thread with BeginInvoke, so it runs after the
        /// current click handler has returned. A window handle is required: without one only a
        /// warning is logged and nothing is selected. Exceptions in the queued delegate go to the
        /// module handler, and any it does not handle are rethrown from the message loop.
        /// </summary>
        protected void OnSelectFromMap()
        {
            if(this.IsHandleCreated)
            {
                MethodInvoker d = new MethodInvoker(
                delegate
                {
                    try
                    {
                        EEFunctions.SelectFromMap(this);
                    }
                    catch (Exception ex)
                    {
                        if (!ex.HandleException(Document, Resources.ModuleName, IElectricHelper.CustomExceptionHandler))
                        {
                            throw;
                        }
                    }
                });
                this.BeginInvoke(d);
            }
            else
            {
                Log.Warn("Handle not created");
            }
            
        }
        /// <summary>
        /// Sends "_ELAddFromTrace _ALL"; falls back to the subclass OnSelectFromTrace.
        /// </summary>
        private void mnuSelectFromTrace_Click(object sender, EventArgs e)
        {
            if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_ALL"))
            {
                // command was sent to AutoCAD command-line and processed
                return;
            }

            this.OnSelectFromTrace();
        }
        /// <summary>
        /// Local implementation used when the trace-selection command is not processed by the
        /// command line.
        /// </summary>
        protected abstract void OnSelectFromTrace();

        /// <summary>
        /// Called near the end of FlyInInitComplete. UnregisterMapCommands acts only on a non-null
        /// MapCommands, so whatever a subclass assigns there is released on Unload.
        /// </summary>
        protected abstract void RegisterMapCommands();

        /// <summary>
        /// Owner-draw painter for the profile combo. A negative index, for the edit area with
        /// nothing selected, draws nothing. A hovered row in the open list uses the hover colour;
        /// every other row uses the theme background, or the disabled colour when the fly-in is
        /// disabled. Items that are not FeatureContainerProfile get a background only. Text is
        /// drawn at the top-left of the item bounds.
        /// </summary>
        private void mnuComboProfiles_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            System.Windows.Forms.ComboBox cmbInit = sender as System.Windows.Forms.ComboBox;
            if (cmbInit == null)
            {
                return;
            }

            // The default background is painted first and then covered by one of the fills below.
            e.DrawBackground();

            // the text color of the items is inverted with the text color of the textbox
            Color backgroundColor = this.Enabled ? AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            Color fontColor = this.Enabled ? AcMapCurrentTheme.ComboBoxTextColor : SystemColors.GrayText;

            if (cmbInit.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor), e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(backgroundColor), e.Bounds);
            }

            FeatureContainerProfile item = cmbInit.Items[e.Index] as FeatureContainerProfile;

            if (item == null)
            {
                return;
            }

            e.Graphics.DrawString(item.Name.ToString(), e.Font, new SolidBrush(fontColor), e.Bounds.X, e.Bounds.Y);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Sends "_ELClearContainer _NO _ALL". The local fallback empties the Items of every
        /// container but keeps the containers, their columns and their visibility.
        /// </summary>
        private void mnuClearAllContainers_Click(object sender, EventArgs e)
        {
            if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELClearContainer", "_NO", "_ALL"))
            {
                // command was sent to AutoCAD command-line and processed
                return;
            }

            foreach (IFeatureContainer container in Containers.Values)
            {
                container.Items.Clear();
            }
        }

        /// <summary>
        /// Also wired to each container's ShowOptionDialog event in AddContainer, so the container
        /// menus open the same dialog.
        /// </summary>
        private void mnuShowDocumentSettings_Click(object sender, EventArgs e)
        {
            this.ShowOptionsDialog();
        }

        /// <summary>
        /// Only subscribed on containers in AddContainer, so the sender is always an
        /// IFeatureContainer.
        /// </summary>
        private void AutoZoomHighlight_SelectionChanged(object sender, EventArgs e)
        {
            OnAutoZoomHighlightSelectionChanged((IFeatureContainer)sender);
        }

        /// <summary>
        /// Queued with BeginInvoke so the zoom and highlight run after the grid has finished its
        /// own selection handling. After AutoZoomHighlight and the DoEvents pump, focus is moved
        /// back to the container when it is a FeatureContainer. Without a window handle only a
        /// warning is logged.
        /// </summary>
        protected void OnAutoZoomHighlightSelectionChanged(IFeatureContainer container)
        {
            if (this.IsHandleCreated)
            {
                MethodInvoker d = new MethodInvoker(
                delegate
                {
                    try
                    {
                        this.EEFunctions.AutoZoomHighlight(container);
                        // refresh document application, so the DocumentApplication re-reads the selection-set
                        System.Windows.Forms.Application.DoEvents();
                        FeatureContainer f = container as FeatureContainer;
                        if (f != null)
                        {
                            f.Focus();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!ex.HandleException(Document, Resources.ModuleName, IElectricHelper.CustomExceptionHandler))
                        {
                            throw;
                        }
                    }
                });
                this.BeginInvoke(d);

            }
            else
            {
                Log.Warn("Handle not created");
            }
        }

        /// <summary>
        /// Shows a message box for grid data errors; when the event carries no exception, a generic
        /// text is shown instead of a message.
        /// </summary>
        private void Container_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception == null)
            {
                Application.MessageBox(Resources.errorMSG_UnknownDataError, Resources.dlgTitle_DataError);
                return;
            }

            Application.MessageBox(e.Exception.Message, Resources.dlgTitle_DataError);
        }

        /// <summary>
        ///   Gets or sets the current profile.
        /// </summary>
        /// <value> The current profile. </value>
        private FeatureContainerProfile CurrentProfile
        {
            // Reading returns the field without any checks; the setter enforces restrictions and
            // handles the container layout.
            get { return this.currentProfile; }
            // A profile restricted for this connection is silently ignored: neither the containers
            // nor the combo change. Otherwise, when the profile differs, the current layout is
            // saved into the old profile by name. The new profile is then applied to the same
            // container list and the containers are reordered, with panel layout suspended so the
            // change is drawn once. Finally the combo is synchronized, even when the profile was
            // already current.
            set
            {
                // check settings
                if (Document.Connection.FeatureContainerBase.IsProfileRestricted(value))
                {
                    return;
                }

                // apply changes
                if (this.currentProfile != value)
                {
                    // save actual FeatureContainersProfile
                    var containerList = new List<IFeatureContainer>(this.Containers.Count);
                    foreach (IFeatureContainer container in this.Containers.Values)
                    {
                        containerList.Add(container);
                    }
                    if (this.currentProfile != null)
                    {
                        FeatureContainersProfile.SaveStateToProfile(this.currentProfile.Name, this.Document, containerList);
                    }

                    try
                    {
                        // pause drawing
                        this.pnlFeatureContainers.SuspendLayout();

                        // set current profile
                        this.currentProfile = value;

                        // apply containers and properties (select by name)
                        FeatureContainersProfile.ApplyProfile(this.currentProfile.Name, this.Document, containerList);

                        // arrange container order
                        this.ArrangeContainers();
                    }
                    finally
                    {
                        // resume drawing
                        this.pnlFeatureContainers.ResumeLayout(false);
                        this.pnlFeatureContainers.PerformLayout();
                    }
                }

                // select profile in combobox
                if (this.mnuComboProfiles.SelectedItem != this.currentProfile)
                {
                    this.mnuComboProfiles.SelectedItem = this.currentProfile;
                }
            }
        }

        /// <summary>
        /// Returns null when no profile is applied. The setter applies the profile when the name
        /// differs, compared case-insensitively, or when the combo shows a different item than the
        /// current profile. Example: the current profile is "All", the value is "ALL" and the combo
        /// matches, so only "already current" is logged.
        /// </summary>
        public string CurrentProfileName
        {
            get
            {
                if (this.CurrentProfile != null)
                {
                    return this.CurrentProfile.Name;
                }
                return null;
            }
            set
            {
                Log.DebugFormat("Set \"{0}\" as current FeatureContainer Profile", value);

                if (!String.Equals(CurrentProfileName, value, StringComparison.InvariantCultureIgnoreCase) || this.mnuComboProfiles.SelectedItem != this.CurrentProfile)
                {
                    this.ApplyProfile(value);
                }
                else
                {
                    Log.Debug("Profile is already current.");
                }
            }
        }

        /// <summary>
        ///   Commonly used functionality for the Electric module.
        /// </summary>
        /// <value> The functions. </value>
        protected IElectricHelper IElectricHelper
        {
            get { return ElectricHelper.GetInstance(this.Document.Connection); }
        }

        /// <summary>
        ///   Gets the map commands.
        /// </summary>
        /// <value> The common map commands. </value>
        public CommonMapCommands MapCommands { get; protected set; }

        /// <summary>
        ///   Handles the SelectedIndexChanged event of the mnuComboProfiles control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void mnuComboProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // check during profil refresh
            if (applyProfile.Value)
            {
                return;
            }

            try
            {
                FeatureContainerProfile profile = (FeatureContainerProfile)this.mnuComboProfiles.SelectedItem;
                if (!this.initDialog && Document.ApplicationObject.SendTBCommand(true, "_ELProfile", "_" + MapPromptKeyWord.ConvertToValidGlobalName(profile.Name)))
                {
                    // command was sent to AutoCAD command-line and processed
                    return;
                }
                this.CurrentProfile = profile;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        ///   Applies the profile.
        /// </summary>
        /// <param name="profileName"> Name of the profile. </param>
        private void ApplyProfile(string profileName)
        {
            using (this.applyProfile.GetController(true))
            {
                foreach (FeatureContainerProfile profile in this.mnuComboProfiles.Items)
                {
                    if (String.Equals(profile.Name, profileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.CurrentProfile = profile;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a container and docks it at the top of the panel. The container must be a
        /// Control with a non-empty Name not already in use; otherwise an ArgumentException is
        /// thrown. DisplayIndex is set to the count after insertion minus one, so containers get 0,
        /// 1, 2, ... in the order added. FeatureContainer instances also get splitter and
        /// data-error handling. Every container is given the document, the security key, the
        /// options-dialog and selection handlers, and has its icon hidden.
        /// </summary>
        public void AddContainer(IFeatureContainer container)
        {
            try
            {
                var controlContainer = container as System.Windows.Forms.Control;

                if (controlContainer == null)
                {
                    throw new ArgumentException("container", Resources.Exception_ContainerMustInheritSystemWindowsFormsControl);
                }
                if (String.IsNullOrEmpty(container.Name))
                {
                    throw new ArgumentException("container", Resources.Exception_ContainerNameIsNotDefined);
                }
                if (this.Containers.ContainsKey(container.Name))
                {
                    throw new ArgumentException("container", Resources.Exception_ContainerAlreadyExists);
                }

                // Layout of the fly-in and of the panel is suspended while the container is
                // attached, and the finally block resumes and performs both layouts.
                this.SuspendLayout();

                this.pnlFeatureContainers.SuspendLayout();

                this.Containers.Add(container.Name, container);

                container.DisplayIndex = this.Containers.Count - 1;

                FeatureContainer featureContainer = container as FeatureContainer;

                if (featureContainer != null)
                {
                    featureContainer.SplitterDoubleClick += Container_SplitterDoubleClick;
                    featureContainer.DataError += Container_DataError;
                }

                this.pnlFeatureContainers.Controls.Add(controlContainer);
                container.Document = Document;
                container.SecurityKey = SettingsTargetName;
                container.ShowOptionDialog += mnuShowDocumentSettings_Click;
                container.SelectionChanged += AutoZoomHighlight_SelectionChanged;
                container.IconVisible = false;
                controlContainer.Dock = DockStyle.Top;
            }
            finally
            {
                this.pnlFeatureContainers.ResumeLayout(false);
                this.pnlFeatureContainers.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Creates a profile only when none with this name exists. The profile is saved only if
        /// Update is allowed on the profile list. It is defined by restrictions: every database
        /// container that is not named in containers gets a restriction by ID. Example: Structural,
        /// Devices and Conductor named means Segment, Duct, Fiber, Circuit and any other stored
        /// container are restricted. If Update is not allowed on the container list, no names are
        /// kept and every container is restricted.
        /// </summary>
        protected void AddProfile(string profileName, ICollection<string> containers)
        {
            FeatureContainerBase containerBase = Document.Connection.FeatureContainerBase;
            if (containerBase.Profiles.Contains(profileName))
            {
                return;
            }
            var containerNames = new List<string>(containers.Count);
            var newProfile = new FeatureContainerProfile { Name = profileName };
            if (containerBase.Profiles.IsDatabaseOperationAllowed(Data.Provider.PrivilegeType.Update))
            {
                containerBase.Profiles.Add(newProfile);
            }
            foreach (string containerName in containers)
            {
                Data.Doc.FeatureContainers.FeatureContainer featureContainer = containerBase.Containers[containerName];
                if (featureContainer != null && containerBase.Containers.IsDatabaseOperationAllowed(Data.Provider.PrivilegeType.Update))
                {
                    containerNames.Add(featureContainer.Name);
                }
            }
            foreach (Data.Doc.FeatureContainers.FeatureContainer featureContainer in containerBase.Containers)
            {
                if (containerNames.Contains(featureContainer.Name) == false
                    && newProfile.ContainerRestrictions.IsDatabaseOperationAllowed(Data.Provider.PrivilegeType.Update))
                {
                    newProfile.ContainerRestrictions.AddRestriction(featureContainer.ID.Value);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; called last by initDashboard after the built-in dashboard wiring.
        /// </summary>
        protected virtual void InitDashboard()
        {
        }

        /// <summary>
        /// Shows the reconfigure drop-downs only on Desktop and gives them their normal icons. It
        /// wires item clicks and the "all" items, and clears the dashboards whenever a job is
        /// selected on the connection.
        /// </summary>
        private void initDashboard()
        {
            mnuReconfigCircuit.Visible = mnuReconfigPhase.Visible = Product.Desktop == ProductInfo.CurrentlyRunning;
            mnuReconfigCircuit.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshCircuit;
            mnuReconfigPhase.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshPhase;
            mnuReconfigCircuit.DropDownItemClicked += this.mnuReconfigCircuit_DropDownItemClicked;
            mnuReconfigPhase.DropDownItemClicked += this.mnuReconfigPhase_DropDownItemClicked;
            this.miCircuitReconfigAll.Click += this.miCircuitReconfigAll_Click;
            this.miPhaseReconfigAll.Click += this.miPhaseReconfigAll_Click;
            this.Document.Connection.JobSelected += this.CircuitPhase_Connection_JobSelected;
            this.InitDashboard();
        }

        /// <summary>
        /// Runs the whole container build in one transaction, which is committed in finally even
        /// when a step throws. Order matters: the built-in containers must exist before
        /// InitContainerSupportedDynamicPropertyItems and initImageUpdater look them up by key.
        /// Subclass containers from LoadFeatureContainers are added before ShowHistory is set, so
        /// they get it too. Profiles are created after all containers, so the default "All" profile
        /// includes subclass containers. RefreshProfiles then binds the combo.
        /// </summary>
        private void loadFeatureContainers()
        {
            Data.TBConnection connection = Document != null ? Document.Connection : null;
            using (Transaction trans = connection != null ? connection.BeginTransaction() : null)
            {
                try
                {
                    this.initSegmentContainer();
                    this.initDuctContainer();
                    this.initConductorContainer();
                    this.initDevicesContainer();
                    this.initStructuresContainer();
                    this.initFiberContainer();
                    this.initCircuitContainer();
                    InitContainerSupportedDynamicPropertyItems();
                    initImageUpdater();
                    LoadFeatureContainers();
                    foreach (KeyValuePair<string, IFeatureContainer> containerEntry in this.Containers)
                    {
                        // The cast requires every container, including subclass ones, to be a
                        // FeatureContainer; history is shown only on Desktop.
                        FeatureContainer container = (FeatureContainer)containerEntry.Value;
                        container.ShowHistory = Product.Desktop == ProductInfo.CurrentlyRunning;
                    }
                    this.initMenu();
                    this.initProfiles();
                    this.RefreshProfiles();
                }
                finally
                {
                    if (trans != null)
                    {
                        trans.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The title is the caption of the EL_SEGMENT feature class. The ItemAdded handler sets the
        /// row image only for FeaturePropertyItem rows that have no FeatureImageName yet, so rows
        /// added with an image keep it. The drag-and-drop helper is created with the container and
        /// is not stored here.
        /// </summary>
        private void initSegmentContainer()
        {
            string title = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT").Caption;

            FeatureContainer ctl = this.AddNewContainer("Segment", title);
            ctl.IconPath = TiffNames.elec_segment.ToString();
            ctl.ItemAdded += delegate(object o, FeatureContainerItemAddedEventArgs args)
            {
                if (!(args.Item is FeaturePropertyItem))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(((FeaturePropertyItem)args.Item).FeatureImageName))
                {
                    return;
                }

                this.EEFunctions.FeatureImageApply_Segment(args.Item);
            };

            new SegmentDragAndDropHelper(ctl);
        }

        /// <summary>
        /// Same pattern as the segment container, using the EL_DUCT caption, FeatureImageApply_Duct
        /// and a duct drag-and-drop helper.
        /// </summary>
        private void initDuctContainer()
        {
            string title = this.Document.Connection.FeatureClasses.Get("EL_DUCT").Caption;

            FeatureContainer ctl = this.AddNewContainer("Duct", title);
            ctl.IconPath = TiffNames.elec_duct.ToString();
            ctl.ItemAdded += delegate(object o, FeatureContainerItemAddedEventArgs args)
            {
                if (!(args.Item is FeaturePropertyItem))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(((FeaturePropertyItem)args.Item).FeatureImageName))
                {
                    return;
                }

                this.EEFunctions.FeatureImageApply_Duct(args.Item);
            };
            
            new DuctDragAndDropHelper(ctl);
        }

        /// <summary>
        /// Same pattern as the segment container, using the EL_CONDUCTOR caption,
        /// FeatureImageApply_Conductor and a conductor drag-and-drop helper.
        /// </summary>
        private void initConductorContainer()
        {
            string title = this.Document.Connection.FeatureClasses.Get("EL_CONDUCTOR").Caption;

            FeatureContainer ctl = this.AddNewContainer("Conductor", title);
            ctl.IconPath = TiffNames.moted_phase.ToString();
            ctl.ItemAdded += delegate(object o, FeatureContainerItemAddedEventArgs args)
            {
                if (!(args.Item is FeaturePropertyItem))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(((FeaturePropertyItem)args.Item).FeatureImageName))
                {
                    return;
                }

                this.EEFunctions.FeatureImageApply_Conductor(args.Item);
            };
            
            new ConductorDragAndDropHelper(ctl);
        }

        /// <summary>
        /// Uses a localized title instead of a feature-class caption and has no ItemAdded image
        /// handler. On Desktop it adds one "New" menu entry per device feature class, all in group
        /// "20New" and all handled by CreateNew_Devices, with the class recorded in
        /// FeatureClassName. Example: a class captioned "Switch" gives menu name "NewSwitch" with
        /// text "Switch".
        /// </summary>
        private void initDevicesContainer()
        {
            string title = Resources.FeatureContainerName_Devices;
            FeatureContainer ctl = this.AddNewContainer("Devices", title);
            ctl.IconPath = TiffNames.emodel_oh_switch.ToString();
            new InternalDevicesDragAndDropHelper(ctl);

            if (Product.Desktop != ProductInfo.CurrentlyRunning)
            {
                return;
            }

            IList<FeatureClass> fcList = Device.GetDeviceFeatureClasses(this.Document.Connection);

            foreach (FeatureClass fc in fcList)
            {
                string menuName = "New" + fc.Caption;

                var newMenuItem = new FeatureContainerNewMenuItemAttribute(menuName, fc.Caption, null, Autodesk.Map.IM.Forms.UserControls.GridView.TBGridViewContextMenuItemState.AlwaysEnabled);
                newMenuItem.FeatureClassName = fc.Name;
                newMenuItem.GroupName = "20New";
                newMenuItem.MenuItemHandler = this.EEFunctions.CreateNew_Devices;

                ctl.AddNewMenu(newMenuItem);
            }
        }

        /// <summary>
        /// Uses the structural-node feature classes of the connection; subclasses can override it
        /// to pass a different list to the overload below.
        /// </summary>
        protected virtual void initStructuresContainer()
        {
            IList<FeatureClass> structuralFcs = StructuralNode.GetStructuralNodeFeatureClasses(this.Document.Connection);
            this.initStructuresContainer(structuralFcs);
        }

        /// <summary>
        /// Same menu scheme as the devices container, with CreateNew_Structures as the handler. It
        /// has no drag-and-drop helper and no ItemAdded image handler, and it adds no menus when
        /// Desktop is not running.
        /// </summary>
        protected void initStructuresContainer([NotNull] IList<FeatureClass> structuralFeatureClasses)
        {
            string title = Resources.FeatureContainerName_Structures;
            FeatureContainer ctl = this.AddNewContainer("Structural", title);
            ctl.IconPath = TiffNames.estructure_pole_ohos_exhi.ToString();

            if (Product.Desktop != ProductInfo.CurrentlyRunning)
            {
                return;
            }

            foreach (FeatureClass fc in structuralFeatureClasses)
            {
                string menuName = "New" + fc.Caption;

                var newMenuItem = new FeatureContainerNewMenuItemAttribute(menuName, fc.Caption, null, Autodesk.Map.IM.Forms.UserControls.GridView.TBGridViewContextMenuItemState.AlwaysEnabled);
                newMenuItem.FeatureClassName = fc.Name;
                newMenuItem.GroupName = "20New";
                newMenuItem.MenuItemHandler = this.EEFunctions.CreateNew_Structures;

                ctl.AddNewMenu(newMenuItem);
            }
        }
        
        /// <summary>
        /// Same image pattern as the segment container, using FeatureImageApply_Fiber, but with no
        /// drag-and-drop helper.
        /// </summary>
        private void initFiberContainer()
        {
            string title = this.Document.Connection.FeatureClasses.Get("EL_FIBER").Caption;

            FeatureContainer ctl = this.AddNewContainer("Fiber", title);
            ctl.IconPath = TiffNames.mss_fiber_splice.ToString();
            ctl.ItemAdded += delegate(object o, FeatureContainerItemAddedEventArgs args)
            {
                if (!(args.Item is FeaturePropertyItem))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(((FeaturePropertyItem)args.Item).FeatureImageName))
                {
                    return;
                }

                this.EEFunctions.FeatureImageApply_Fiber(args.Item);
            };
        }
        
        /// <summary>
        /// Circuit rows get no ItemAdded image handler; only a drag-and-drop helper is attached.
        /// </summary>
        private void initCircuitContainer()
        {
            string title = this.Document.Connection.FeatureClasses.Get("EL_CIRCUIT").Caption;

            FeatureContainer ctl = this.AddNewContainer("Circuit", title);
            ctl.IconPath = TiffNames.modhv_circuit_sec.ToString();

            new CircuitsDragAndDropHelper(ctl);
        }
        
        /// <summary>
        /// First hides every column except one named "PlaceHolder", compared case-insensitively,
        /// which stays visible. Then it shows the listed columns in the given order with
        /// consecutive display indexes. Names the grid does not know are skipped without using up
        /// an index. Example: ("FeatureImage", "FID", "X") with X missing gives FeatureImage index
        /// 0 and FID index 1.
        /// </summary>
        protected void SetColumnsVisible(IFeatureContainer container, params string[] columnNames)
        {
            // first hide all columns
            foreach (ITBGridColumn columnItf in container.TBGridView.Columns)
            {
                DataGridViewColumn column = (DataGridViewColumn)columnItf;

                if (String.Equals(column.Name, "PlaceHolder", StringComparison.InvariantCultureIgnoreCase))
                {
                    column.Visible = true;
                }
                else
                {
                    column.Visible = false;
                }
            }

            
            // then order the rest as it was defined in columnNames
            for (int i = 0, displayIndex = 0; i < columnNames.Length; i++)
            {
                ITBGridColumn column = container.TBGridView.Columns[columnNames[i]];

                // continue if column is missing
                if (column == null)
                {
                    continue;
                }
                column.DisplayIndex = displayIndex++;
                column.Visible = true;
                // resize needs to be after displayindex and visible assignment
                DataGridViewColumn dataGridViewColumn = column as DataGridViewColumn;
                if (dataGridViewColumn != null)
                {
                    // skip caption style columns
                    if (dataGridViewColumn.HeaderText.Length != 0)
                    {
                        column.Width = dataGridViewColumn.GetPreferredWidth(DataGridViewAutoSizeColumnMode.ColumnHeader, true);
                    }
                    else
                    {
                        column.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(column.Width);
                    }
                }
            }
        }


        /// <summary>
        /// Maps data changes to image refreshes of whole containers. The relation classes
        /// EL_SEGMENT_DUCT, EL_SEGMENT_CONDUCTOR, EL_DUCT_CONDUCTOR and EL_DUCT_DUCT refresh the
        /// containers on both sides. Member-class events of the containers refresh their
        /// neighbours. Topology connectivity inserts and updates refresh only the two features they
        /// join. A missing feature class or topology is swallowed, which keeps the subscriptions
        /// made before it and skips all later ones.
        /// </summary>
        void initImageUpdater()
        {
            try
            {
                FeatureClass fcSegmentDuct = Document.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
                fcSegmentDuct.Inserted += SegmentImageUpdater_FeatureClass;
                fcSegmentDuct.Inserted += DuctImageUpdater_FeatureClass;
                fcSegmentDuct.Deleted += SegmentImageUpdater_FeatureClass;
                fcSegmentDuct.Deleted += DuctImageUpdater_FeatureClass;
                fcSegmentDuct.Updated += SegmentImageUpdater_FeatureClass;
                fcSegmentDuct.Updated += DuctImageUpdater_FeatureClass;

                // Segment-to-conductor links refresh segments and conductors, and devices too,
                // because device images depend on phase assignment.
                FeatureClass fcSegmentConductor = Document.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
                fcSegmentConductor.Inserted += SegmentImageUpdater_FeatureClass;
                fcSegmentConductor.Inserted += ConductorImageUpdater_FeatureClass;
                fcSegmentConductor.Deleted += SegmentImageUpdater_FeatureClass;
                fcSegmentConductor.Deleted += ConductorImageUpdater_FeatureClass;
                fcSegmentConductor.Updated += SegmentImageUpdater_FeatureClass;
                fcSegmentConductor.Updated += ConductorImageUpdater_FeatureClass;
                // also update device images, due to phase assignemnt in newly created segments
                fcSegmentConductor.Inserted += DeviceImageUpdater_FeatureClass;
                fcSegmentConductor.Deleted += DeviceImageUpdater_FeatureClass;
                fcSegmentConductor.Updated += DeviceImageUpdater_FeatureClass;

                FeatureClass fcDuctConductor = Document.Connection.FeatureClasses.Get("EL_DUCT_CONDUCTOR");
                fcDuctConductor.Inserted += DuctImageUpdater_FeatureClass;
                fcDuctConductor.Inserted += ConductorImageUpdater_FeatureClass;
                fcDuctConductor.Deleted += DuctImageUpdater_FeatureClass;
                fcDuctConductor.Deleted += ConductorImageUpdater_FeatureClass;
                fcDuctConductor.Updated += DuctImageUpdater_FeatureClass;
                fcDuctConductor.Updated += ConductorImageUpdater_FeatureClass;

                FeatureClass fcDuctDuct = Document.Connection.FeatureClasses.Get("EL_DUCT_DUCT");
                fcDuctDuct.Inserted += DuctImageUpdater_FeatureClass;
                fcDuctDuct.Deleted += DuctImageUpdater_FeatureClass;
                fcDuctDuct.Updated += DuctImageUpdater_FeatureClass;

                
                // Inserting or deleting a segment refreshes the structure images, while only
                // updates of structural features do so; segment updates do not.
                foreach (FeatureClass fc in Containers["Segment"].FeatureClasses)
                {
                    fc.Inserted += StructureImageUpdater_FeatureClass;
                    fc.Deleted += StructureImageUpdater_FeatureClass;
                }

                foreach (FeatureClass fc in Containers["Structural"].FeatureClasses)
                {
                    fc.Updated += StructureImageUpdater_FeatureClass;
                }

                foreach (FeatureClass fc in Containers["Duct"].FeatureClasses)
                {
                    fc.Inserted += SegmentImageUpdater_FeatureClass;
                    fc.Deleted += SegmentImageUpdater_FeatureClass;
                }

                // Conductor inserts and deletes refresh segments, ducts and devices; conductor
                // updates refresh conductors only.
                foreach (FeatureClass fc in Containers["Conductor"].FeatureClasses)
                {
                    fc.Deleted += SegmentImageUpdater_FeatureClass;
                    fc.Inserted += SegmentImageUpdater_FeatureClass;

                    fc.Deleted += DuctImageUpdater_FeatureClass;
                    fc.Inserted += DuctImageUpdater_FeatureClass;

                    // coloring due to phase assignments
                    fc.Deleted += DeviceImageUpdater_FeatureClass;
                    fc.Inserted += DeviceImageUpdater_FeatureClass;

                    fc.Updated += ConductorImageUpdater_FeatureClass;
                }

                foreach (FeatureClass fc in Containers["Devices"].FeatureClasses)
                {
                    fc.Deleted += ConductorImageUpdater_FeatureClass;
                    fc.Inserted += ConductorImageUpdater_FeatureClass;

                    fc.Updated += DeviceImageUpdater_FeatureClass;
                }

                // Electrical connectivity inserts and updates refresh only the conductor and
                // device rows at both ends of the connection. Deletes refresh every device and
                // conductor row, since a deleted record is not wrapped to find its ends.
                LogicalTopology electricalTopology = (LogicalTopology)this.IElectricHelper.ElectricalTopology;
                electricalTopology.ConnectivityClass.Inserted += this.ElectricTopology_InsertUpdate;
                electricalTopology.ConnectivityClass.Updated += this.ElectricTopology_InsertUpdate;
                electricalTopology.ConnectivityClass.Deleted += DeviceImageUpdater_FeatureClass;
                electricalTopology.ConnectivityClass.Deleted += ConductorImageUpdater_FeatureClass;

                // Structural connectivity works the same way for segment and structural rows.
                LogicalTopology structuralTopology = (LogicalTopology)this.IElectricHelper.StructureTopology;
                structuralTopology.ConnectivityClass.Inserted += this.StructureTopology_InsertUpdate;
                structuralTopology.ConnectivityClass.Updated += this.StructureTopology_InsertUpdate;
                structuralTopology.ConnectivityClass.Deleted += this.StructureImageUpdater_FeatureClass;
                structuralTopology.ConnectivityClass.Deleted += SegmentImageUpdater_FeatureClass;
            }
            catch (FeatureClassNotFoundException)
            {
            }
            catch (TopologyNotFoundException)
            {
            }
        }

        /// <summary>
        /// Wraps the changed connectivity record and reapplies images only to segment and
        /// structural rows whose FID is one of its two endpoints. ElectricException is shown to the
        /// user. Other exceptions, including the InvalidOperationException thrown when the wrapper
        /// cannot be created, propagate to the code that raised the event.
        /// </summary>
        private void StructureTopology_InsertUpdate(object sender, FeatureEventArgs e)
        {
            try
            {
                TopologyConnnectivityFeatureItem connectivity = TopologyConnnectivityFeatureItem.Get(e.Feature);

                if (connectivity == null)
                {
                    throw new InvalidOperationException("Could not create the connectivity wrapper");
                }

                this.UpdateTopologyImages(Containers["Segment"], connectivity, EEFunctions.FeatureImageApply_Segment);
                this.UpdateTopologyImages(Containers["Structural"], connectivity, EEFunctions.FeatureImageApply_Structures);
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Same as StructureTopology_InsertUpdate, but for conductor and device rows of the
        /// electrical topology.
        /// </summary>
        private void ElectricTopology_InsertUpdate(object sender, FeatureEventArgs e)
        {
            try
            {
                TopologyConnnectivityFeatureItem connectivity = TopologyConnnectivityFeatureItem.Get(e.Feature);

                if (connectivity == null)
                {
                    throw new InvalidOperationException("Could not create the connectivity wrapper");
                }
                this.UpdateTopologyImages(Containers["Conductor"], connectivity, EEFunctions.FeatureImageApply_Conductor);
                this.UpdateTopologyImages(Containers["Devices"], connectivity, EEFunctions.FeatureImageApply_Devices);
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Signature shared by the FeatureImageApply_* methods, so they can be passed as method
        /// groups to UpdateTopologyImages.
        /// </summary>
        private delegate void DynamicProperItemImageUpdate(DynamicPropertyItem item);


        /// <summary>
        /// Reapplies the image of each row whose feature FID equals the connection's from- or
        /// to-attribute FID. Example: a connection from FID 10 to FID 20 updates rows 10 and 20 and
        /// skips all others. The foreach casts every item, so each must be a FeaturePropertyItem.
        /// </summary>
        private void UpdateTopologyImages([NotNull] IFeatureContainer container, [NotNull] TopologyConnnectivityFeatureItem connectivity, [NotNull] DynamicProperItemImageUpdate imageUpdaterDelegate)
        {
            foreach (FeaturePropertyItem item in container.Items)
            {
                if (!item.Feature.FID.Equals(connectivity.FromAttributeFID)
                 && !item.Feature.FID.Equals(connectivity.ToAttributeFID))
                {
                    continue;
                }

                imageUpdaterDelegate(item);
            }
        }
       
        /// <summary>
        /// Refreshes the image of every segment row regardless of which record changed, so its cost
        /// grows with the number of rows. An ElectricException stops the loop and is shown to the
        /// user.
        /// </summary>
        private void SegmentImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                IFeatureContainer container = Containers["Segment"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Segment {0}", item.Feature.FID);
                    this.EEFunctions.FeatureImageApply_Segment(item);
                }
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Full refresh of every duct row; same behaviour as the segment updater.
        /// </summary>
        private void DuctImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                IFeatureContainer container = Containers["Duct"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Duct {0}", item.Feature.FID);
                    this.EEFunctions.FeatureImageApply_Duct(item);
                }
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Full refresh of every conductor row; same behaviour as the segment updater.
        /// </summary>
        private void ConductorImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                IFeatureContainer container = Containers["Conductor"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for Conductor {0}", item.Feature.FID);
                    this.EEFunctions.FeatureImageApply_Conductor(item);
                }
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Full refresh of every device row. The log line includes the feature class name because
        /// this container mixes classes.
        /// </summary>
        private void DeviceImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                IFeatureContainer container = Containers["Devices"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for {0} {1}", item.Feature.FeatureClass.Name, item.Feature.FID);
                    this.EEFunctions.FeatureImageApply_Devices(item);
                }
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Full refresh of every structural row; same behaviour as the device updater.
        /// </summary>
        private void StructureImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                IFeatureContainer container = Containers["Structural"];
                foreach (FeaturePropertyItem item in container.Items)
                {
                    Log.DebugFormat("Update image for {0} {1}", item.Feature.FeatureClass.Name, item.Feature.FID);
                    this.EEFunctions.FeatureImageApply_Structures(item);
                }
            }
            catch (ElectricException ex)
            {
                this.IElectricHelper.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Gives each built-in container its template items, each built around a Feature of the
        /// relevant class with id -1, and sets its visible column order. Devices and structural get
        /// one template per feature class; the others get one each. ReleaseResources disposes these
        /// templates on Unload.
        /// </summary>
        private void InitContainerSupportedDynamicPropertyItems()
        {
            FeatureContainer ctlSegment = (FeatureContainer)Containers["Segment"];
            ctlSegment.Document = Document;
            FeatureClass segmentFc = Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            FeaturePropertyItem itemForSegment = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(segmentFc, -1L));
            ctlSegment.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { itemForSegment };
            this.SetColumnsVisible(ctlSegment, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE");
            
            FeatureContainer ctlDuct = (FeatureContainer)Containers["Duct"];
            ctlDuct.Document = Document;
            FeatureClass ductFc = Document.Connection.FeatureClasses.Get("EL_DUCT");
            FeaturePropertyItem itemForDuct = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(ductFc, -1L));
            ctlDuct.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { itemForDuct };
            this.SetColumnsVisible(ctlDuct, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE");

            FeatureContainer ctlConductor = (FeatureContainer)Containers["Conductor"];
            ctlConductor.Document = Document;
            FeatureClass conductorFc = Document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
            FeaturePropertyItem itemForConductor = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(conductorFc, -1L));
            ctlConductor.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { itemForConductor };
            this.SetColumnsVisible(ctlConductor, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_Template");

            FeatureContainer ctlDevices = (FeatureContainer)Containers["Devices"];
            ctlDevices.Document = Document;
            List<DynamicPropertyItem> supportedDevices = new List<DynamicPropertyItem>();
            foreach (FeatureClass deviceFeatureClass in Device.GetDeviceFeatureClasses(Document.Connection))
            {
                FeaturePropertyItem deviceItem = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(deviceFeatureClass, -1L));
                if (deviceItem == null)
                {
                    continue;
                }

                supportedDevices.Add(deviceItem);
            }
            ctlDevices.SupportedDynamicPropertyItems = supportedDevices.ToArray();
            this.SetColumnsVisible(ctlDevices, "FeatureImage", "FID", "FeatureClassCaption", "Name_Number", "MODELFC_SELECTOR", "FID_Template");

            FeatureContainer ctlStructural = (FeatureContainer)Containers["Structural"];
            ctlStructural.Document = Document;
            // When the electrical topology is not named "EL", the EL_TOWER and EL_POLE classes get
            // no structural template.
            List<string> ignoredAttributes = new List<string>(0);
            if (!this.IElectricHelper.ElectricalTopology.Name.Equals("EL"))
            {
                ignoredAttributes.Add("EL_TOWER");
                ignoredAttributes.Add("EL_POLE");
            }
            List<DynamicPropertyItem> structuralFeatureClasses = new List<DynamicPropertyItem>();
            foreach (FeatureClass structuralFeatureClass in StructuralNode.GetStructuralNodeFeatureClasses(Document.Connection))
            {
                if (ignoredAttributes.Contains(structuralFeatureClass.Name))
                {
                    continue;
                }
                FeaturePropertyItem itemForStructural = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(structuralFeatureClass, -1L));
                if (itemForStructural == null)
                {
                    continue;
                }
                structuralFeatureClasses.Add(itemForStructural);
            }
            ctlStructural.SupportedDynamicPropertyItems = structuralFeatureClasses.ToArray();
            this.SetColumnsVisible(ctlStructural, "FeatureImage", "FID", "FeatureClassCaption", "MODELFC_SELECTOR", "Name_Number", "FID_Template");

            FeatureContainer ctlFiber = (FeatureContainer)Containers["Fiber"];
            ctlFiber.Document = Document;
            FeatureClass fiberFc = Document.Connection.FeatureClasses.Get("EL_FIBER");
            FeaturePropertyItem itemForFiber = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(fiberFc, -1L));
            ctlFiber.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { itemForFiber };
            this.SetColumnsVisible(ctlFiber, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_Template");

            FeatureContainer ctlCircuit = (FeatureContainer)Containers["Circuit"];
            ctlCircuit.Document = Document;
            FeatureClass circuitFc = Document.Connection.FeatureClasses.Get("EL_CIRCUIT");
            FeaturePropertyItem itemForCircuit = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(circuitFc, -1L));
            ctlCircuit.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { itemForCircuit };
            this.SetColumnsVisible(ctlCircuit, "FeatureImage", "FID", "NAME_NUMBER");
        }

        /// <summary>
        /// To be override by other electric common based modules 
        /// </summary>
        protected virtual void LoadFeatureContainers()
        {
            
        }

        /// <summary>
        /// Default profiles are created only when the database has no profiles at all; once any
        /// profile exists, none of these are recreated. "All" takes every container key present at
        /// this point, including subclass containers, and InitProfiles runs after the defaults.
        /// </summary>
        private void initProfiles()
        {
            if (Document.Connection.FeatureContainerBase.Profiles.Count > 0)
            {
                return;
            }

            AddProfile(Resources.DefaultProfileName_All, Containers.Keys);
            AddProfile(Resources.DefaultProfileName_StructureInternal, new[] { "Structural", "Devices", "Conductor" });
            AddProfile(Resources.DefaultProfileName_Underground, new[] { "Conductor", "Structural", "Devices", "Duct", "Segment", "Circuit" });
            InitProfiles();
        }

        /// <summary>
        /// Hook for subclasses to add their own profiles; called only when the defaults were just
        /// created.
        /// </summary>
        protected virtual void InitProfiles()
        {
        }

        private void initMenu()
        {
            InitMenu();
        }

        /// <summary>
        /// Hook for subclasses; runs after all containers exist and before profiles are created.
        /// </summary>
        protected virtual void InitMenu()
        {
        }

        /// <summary>
        /// Releases the map commands registered by the subclass, if any were assigned.
        /// </summary>
        protected virtual void UnregisterMapCommands()
        {
            if (MapCommands != null)
            {
                MapCommands.UnRegisterMapCommands();
            }
        }

        /// <summary>
        ///   Ausgleichen der verfigbaren Höhe bei einblenden eines Containers, Neuberechnung von vorhandenen Containern
        /// </summary>
        private void FitVisibleContainersToParentControl()
        {
            // pause drawing
            this.pnlFeatureContainers.SuspendLayout();

            // Divides the panel height among the visible, expanded containers. Each collapsed
            // visible container's ControlHeight is subtracted first, hidden containers are
            // ignored, and the remainder is split with integer division. Example: a height of 600
            // with one collapsed container of 30 and three expanded ones gives 570 / 3 = 190 each;
            // with 571 the extra pixel is dropped. With no expanded container nothing changes.
            try
            {
                // get available height
                int availableControlHeight = this.pnlFeatureContainers.Height;

                // visible containers
                var visibleExpandedContainers = new List<IFeatureContainer>(this.Containers.Count);

                // get available height depending on container settings
                foreach (FeatureContainer container in this.Containers.Values)
                {
                    if (container.Visible && container.Expanded)
                    {
                        // Collect visible and expanded container
                        visibleExpandedContainers.Add(container);
                    }
                    else if (container.Visible && !container.Expanded)
                    {
                        // reduce available height due to collapsed container
                        availableControlHeight -= container.ControlHeight;
                    }
                }

                if (visibleExpandedContainers.Count == 0)
                {
                    return;
                }

                var availableHeightForEachContainer = availableControlHeight / visibleExpandedContainers.Count;

                // set visible container height
                foreach (FeatureContainer container in visibleExpandedContainers)
                {
                    container.Height = availableHeightForEachContainer;
                }
            }
            finally
            {
                // resume drawing
                this.pnlFeatureContainers.ResumeLayout(false);
                this.pnlFeatureContainers.PerformLayout();
            }
        }

        /// <summary>
        ///   Extend the context menu of all containers
        /// </summary>
        /// <param name="component"> </param>
        public void ExtendMenu(object component)
        {
            foreach (IFeatureContainer container in this.Containers.Values)
            {
                container.ExtendMenu(component, container.Name);
            }
        }

        /// <summary>
        /// Read profiles from database refresh dropdown and select current
        /// </summary>
        private void RefreshProfiles()
        {
            using (this.initDialog.GetController(true))
            {
                string currentProfileName = null;
                if (this.currentProfile != null)
                {
                    currentProfileName = this.currentProfile.Name;
                }
                this.currentProfile = null;

                // Note the binding subscription should only placed here
                // so that everytime, the undo operation causes a RefreshProfiles
                // to be triggered it does not enter an infinite loop
                RegisterProfileHandlers(false);

                List<FeatureContainerProfile> grantedProfileList = Document.Connection.FeatureContainerBase.GetGrantedProfiles(Document.Connection.TBSysConnection.SelectedUser);

                this.mnuComboProfiles.DataSource = grantedProfileList;

                this.mnuComboProfiles.DisplayMember = "Name";

                // calculate the dropdown width
                int width = this.mnuComboProfiles.Width;
                Graphics g = CreateGraphics();
                foreach(FeatureContainerProfile profile in grantedProfileList)
                {
                    width = Math.Max(width, (int)g.MeasureString(profile.Name, this.mnuComboProfiles.Font).ToSize().Width);
                }
                this.mnuComboProfiles.DropDownWidth = width;
                
                RegisterProfileHandlers(true);

                if (String.IsNullOrEmpty(currentProfileName))
                {
                    if (mnuComboProfiles.Items.Count > 0)
                    {
                        // Use First Available Profile
                        this.mnuComboProfiles.SelectedIndex = 0;
                    }
                }
                else
                {
                    this.CurrentProfileName = currentProfileName;
                }
            }
        }

        /// <summary>
        /// Subscribes to or unsubscribes from list-level add and remove events and each profile's
        /// restriction add and remove events. Because adding a profile triggers RefreshProfiles,
        /// which calls this again over the current list, a newly added profile also gets its
        /// restriction handlers.
        /// </summary>
        private void RegisterProfileHandlers(bool register)
        {
            FeatureContainerBase containerBase = Document.Connection.FeatureContainerBase;

            if (register)
            {
                containerBase.Profiles.AfterAdd += this.Profiles_Reload;
                containerBase.Profiles.AfterRemove += this.Profiles_Reload;

                foreach (FeatureContainerProfile profile in containerBase.Profiles)
                {
                    profile.ContainerRestrictions.AfterAdd += this.ProfilesContainerRestriction_Reload;
                    profile.ContainerRestrictions.AfterRemove += this.ProfilesContainerRestriction_Reload;
                }
            }
            else
            {
                containerBase.Profiles.AfterAdd -= this.Profiles_Reload;
                containerBase.Profiles.AfterRemove -= this.Profiles_Reload;

                foreach (FeatureContainerProfile profile in containerBase.Profiles)
                {
                    profile.ContainerRestrictions.AfterAdd -= this.ProfilesContainerRestriction_Reload;
                    profile.ContainerRestrictions.AfterRemove -= this.ProfilesContainerRestriction_Reload;
                }
            }
        }

        /// <summary>
        /// Any profile added or removed causes a full rebind of the combo.
        /// </summary>
        private void Profiles_Reload(object sender, MetaDataList<FeatureContainerProfile>.MetaTableEventArgs e)
        {
            this.RefreshProfiles();
        }

        /// <summary>
        /// Restriction changes cause a refresh only when they belong to the profile that is
        /// currently applied.
        /// </summary>
        private void ProfilesContainerRestriction_Reload(object sender, MetaDataList<FeatureContainerFeatureContainerProfileRestriction>.MetaTableEventArgs e)
        {
            if (this.CurrentProfile != null
             && this.CurrentProfile.ID == e.Entry.FeatureContainerProfileID)
            {
                this.RefreshProfiles();
            }
        }

        /// <summary>
        /// Disposes the template items set in InitContainerSupportedDynamicPropertyItems.
        /// Containers without templates are skipped, and the foreach requires every container to be
        /// a FeatureContainer.
        /// </summary>
        private void ReleaseResources()
        {
            foreach (FeatureContainer container in Containers.Values)
            {
                if (container.SupportedDynamicPropertyItems == null)
                {
                    continue;
                }

                foreach (DynamicPropertyItem item in container.SupportedDynamicPropertyItems)
                {
                    item.Dispose();
                }
            }
        }

        #region GUI 

        /// <summary>
        /// Saves the current explorer state first, so the options dialog starts from what is on
        /// screen.
        /// </summary>
        private void ShowOptionsDialog()
        {
            ElectricExplorerSettings.SaveStateToSettings(this, Document.Settings, Dependency.CurrentUser);

            Document.ShowOptionDialog();
        }

        /// <summary>
        /// Returns a message naming the first missing class in the listed order, or null when all
        /// are present. It uses the indexer, which yields null for an absent class. Subclasses can
        /// override it to require other classes, and both IsAvailable and the Load handler use the
        /// result.
        /// </summary>
        [CanBeNull]
        protected virtual string GetIsNotAvailableMessage()
        {
            string[] requiredFeatureClases =
            {
                "EL_SEGMENT",
                "EL_DUCT",
                "EL_CONDUCTOR",
                "EL_POLE",
                "EL_TOWER",
                "EL_FIBER",
            };

            foreach (string requiredFeatureClass in requiredFeatureClases)
            {

                FeatureClass fcSegment = Document.Connection.FeatureClasses[requiredFeatureClass];
                if (fcSegment == null)
                {
                    return String.Format(Resources.errorMsg_FeatureClassNotFound, requiredFeatureClass);
                }
            }

            return null;
        }

        /// <summary>
        ///   Rearrange the ordering according to the DocumentFlyOut docking order.
        /// </summary>
        private void ArrangeContainers()
        {
            // Rebuilds the panel child order from the containers' own comparison: List.Sort uses
            // their default comparer, so FeatureContainer must be comparable. The sorted list is
            // then reversed.
            Log.DebugFormat("Removing feature containers");

            //fill a sorted list or reordering
            List<IFeatureContainer> sortedContainers = new List<IFeatureContainer>(Containers.Count);
            foreach (FeatureContainer container in Containers.Values)
            {
                sortedContainers.Add(container);
            }
            sortedContainers.Sort();
            sortedContainers.Reverse();

            Log.DebugFormat("Adding feature containers sorted in reverse order according to their OrderIndex-property");
            // set order index according to profile
            foreach (FeatureContainer container in sortedContainers)
            {
                Log.DebugFormat("container:{0}, orderIndex:{1}", container.Title, container.DisplayIndex);
                // Int32.MaxValue minus any display index is beyond the collection size, so each
                // call moves the container to the end. After the loop the panel holds the
                // containers in reverse-sorted order.
                this.pnlFeatureContainers.Controls.SetChildIndex(container, Int32.MaxValue - container.DisplayIndex);
            }

            Log.DebugFormat("Order of the feature containers in pnlFeatureContainers.Controls after adding all feature containers");
            // The cast requires every panel child to be a FeatureContainer.
            foreach (FeatureContainer container in this.pnlFeatureContainers.Controls)
            {
                Log.DebugFormat("container:{0}, visible:{1}, orderIndex:{2}", container.Title, container.Visible, container.DisplayIndex);
            }
        }
        
        /// <summary>
        /// Re-reads profiles because the settings dialog can change them. It then re-asserts the
        /// remembered name, which is a no-op if RefreshProfiles already restored it, reorders the
        /// containers and reapplies the user settings.
        /// </summary>
        public virtual void OnSettingsChanged()
        {
            string currentProfile = this.CurrentProfileName;

            // profiles can be changed by settings-dialog 
            this.RefreshProfiles();

            this.CurrentProfileName = currentProfile;

            // refresh window
            this.ArrangeContainers();

            // apply settings already changed by settings-dialog
            this.Settings.ApplySettings(Dependency.CurrentUser);
        }

        #region Generated events

        /// <summary>
        ///   Adds scroll bar padding to the new container children.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void pnlFeatureContainers_Resize(object sender, EventArgs e)
        {
            // Sets the panel's right padding: 5 when the vertical scrollbar is shown, otherwise
            // the system scrollbar width plus 5. Example: a 17-pixel scrollbar width gives 22
            // while no scrollbar is visible.
            int paddingLeft = 0;

            ScrollableControl scrollableControl = this.pnlFeatureContainers;

            if (scrollableControl != null)
            {
                scrollableControl.SuspendLayout();

                if(scrollableControl.VerticalScroll.Visible)
                {
                    paddingLeft = 5;
                } 
                else if (!scrollableControl.VerticalScroll.Visible)
                {
                    paddingLeft = SystemInformation.VerticalScrollBarWidth + 5;
                }

                this.pnlFeatureContainers.Padding = new Padding(0, 0, paddingLeft, 0);
                scrollableControl.ResumeLayout(false);
                scrollableControl.PerformLayout();
            }
        }

        #endregion
        #region Moved from ElectricExplorerFunctions

        /// <summary>Adds a single container to the explorer
        /// </summary>
        /// <param name="name">the name of container</param>
        /// <param name="caption">the caption of container</param>
        protected FeatureContainer AddNewContainer(string name, string caption)
        {
            FeatureContainer ctl = new FeatureContainer();
            ctl.Name = name;
            ctl.Title = caption;
            this.AddContainer(ctl);
            ctl.Expanded = true;
            ctl.Visible = true;
            ctl.Dock = DockStyle.Top;
            ctl.ExceptionHandler = IElectricHelper.CustomExceptionHandler;

            // apply minContainerTitleWidth
            Graphics graph = ctl.CreateGraphics();
            int processingWidth = Convert.ToInt32(graph.MeasureString(ctl.Title + " (000)", ctl.Font).Width);
            if (this.minContainerTitleWidth < processingWidth)
            {
                this.minContainerTitleWidth = processingWidth;

                // change all containers
                foreach (FeatureContainer container in this.Containers.Values)
                {
                    container.TitleMinWidth = this.minContainerTitleWidth;
                }
            }
            else
            {
                // change only new container
                ctl.TitleMinWidth = this.minContainerTitleWidth;
            }
            return ctl;
        }

        /// <summary>Add to the item list of containers with certain requirement for Rebuilding certain device
        /// </summary>
        /// <param name="item"></param>
        void IElectricDashboard.AddItemToInvalidCircuits(IDashboardItem item)
        {
            // Circuit dashboard items are added only while the button is visible, which is only on
            // Desktop.
            if (this.mnuReconfigCircuit.Visible)
            {
                AddDashboardMenuItem(item, this.mnuReconfigCircuit, Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshCircuitAlert);
            }
        }


        /// <summary>Remove from item list containers when item rebuild is done (or not applicable)
        /// </summary>
        /// <param name="item"></param>
        void IElectricDashboard.RemoveItemFromInvalidCircuits(IDashboardItem item)
        {
            this.RemoveDashboardItem(item, this.mnuReconfigCircuit);
        }

        /// <summary>
        /// Removes the circuit from both dashboards by matching FID, since a circuit can appear in
        /// the phase list as well.
        /// </summary>
        void IElectricDashboard.RemoveItemFromInvalidCircuits(ICircuit circuit)
        {
            this.RemoveDashboardItem(circuit, this.mnuReconfigCircuit);
            this.RemoveDashboardItem(circuit, this.mnuReconfigPhase);
        }

        void IElectricDashboard.AddItemToInvalidPhases(IDashboardItem item)
        {
            // Phase dashboard items are likewise added only on Desktop.
            if (this.mnuReconfigPhase.Visible)
            {
                AddDashboardMenuItem(item, this.mnuReconfigPhase, Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshPhaseAlert);
            }
        }

        void IElectricDashboard.RemoveItemFromInvalidPhases(IDashboardItem item)
        {
            this.RemoveDashboardItem(item, this.mnuReconfigPhase);
        }

        /// <summary>Add to the item list of containers with certain requirement for Rebuilding certain device
        /// </summary>
        /// <param name="item"></param>
        void AddDashboardMenuItem(IDashboardItem dashboardItem, ToolStripDropDownButton parentButton, Image alertImage)
        {
            parentButton.Image = alertImage;

            // prevent duplication
            foreach (ToolStripItem i in parentButton.DropDownItems)
            {
                if (dashboardItem.Equals(i.Tag as IDashboardItem))
                {
                    return;
                }
            }

            // add item
            ToolStripMenuItem newItm = new ToolStripMenuItem(dashboardItem.ToString(System.Globalization.CultureInfo.CurrentCulture));
            newItm.Tag = dashboardItem;
            parentButton.DropDownItems.Insert(parentButton.DropDownItems.Count - 2, newItm);
            parentButton.Enabled = true;
        }

        /// <summary>Remove from item list containers when item rebuild is done (or not applicable)
        /// </summary>
        /// <param name="item"></param>
        void RemoveDashboardItem(IDashboardItem item, ToolStripDropDownButton parentMenuItem)
        {
            // Walks backwards so RemoveAt does not shift entries not yet checked. Tags are matched
            // by reference here, unlike the Equals test used when adding.
            for (int i = parentMenuItem.DropDownItems.Count - 1; i >= 0; i--)
            {
                ToolStripItem itm = parentMenuItem.DropDownItems[i];
                if (item == itm.Tag)
                {
                    parentMenuItem.DropDownItems.RemoveAt(i);
                }
            }
            System.Windows.Forms.Application.DoEvents();
            // When only the two fixed items remain the button is disabled; its icon is left as it
            // is.
            if (parentMenuItem.DropDownItems.Count <= 2)
            {
                parentMenuItem.Enabled = false;
            }
        }
        /// <summary>
        /// Matches only FeatureDashboardItem&lt;ICircuit&gt; tags, comparing their feature FID with
        /// the circuit's FID.
        /// </summary>
        void RemoveDashboardItem(ICircuit circuit, ToolStripDropDownButton parentMenuItem)
        {
            for (int i = parentMenuItem.DropDownItems.Count - 1; i >= 0; i--)
            {
                ToolStripItem itm = parentMenuItem.DropDownItems[i];
                var dashItem = itm.Tag as ElectricExplorerFunctions.FeatureDashboardItem<ICircuit>;
                if ((dashItem != null) && ((dashItem.FeatureItem.FID == circuit.FID)))
                {
                    parentMenuItem.DropDownItems.RemoveAt(i);
                }
            }
            System.Windows.Forms.Application.DoEvents();
            if (parentMenuItem.DropDownItems.Count <= 2)
            {
                parentMenuItem.Enabled = false;
            }
        }
        #endregion

        /// <summary>Handle click in our dashboard for invalid circuit
        /// </summary>
        void mnuReconfigCircuit_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only tagged entries run. The "all" item and the separator have no Tag, so this
            // handler ignores them; the "all" item has its own Click handler. The icon is reset to
            // normal before the item executes, and the entry stays in the list.
            IDashboardItem itm = e.ClickedItem.Tag as IDashboardItem;
            if (itm != null)
            {
                this.mnuReconfigCircuit.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshCircuit;
                itm.OnExecute();
            }
        }

        /// <summary>Handle click in our dashboard for invalid phase
        /// </summary>
        void mnuReconfigPhase_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            IDashboardItem itm = e.ClickedItem.Tag as IDashboardItem;
            if (itm != null)
            {
                this.mnuReconfigPhase.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshPhase;
                itm.OnExecute();
            }
        }

        /// <summary>
        /// The items are copied into a list first, so OnExecute can remove drop-down entries
        /// without disturbing the enumeration.
        /// </summary>
        void miCircuitReconfigAll_Click(object sender, EventArgs e)
        {
            this.mnuReconfigCircuit.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshCircuit;
            foreach (IDashboardItem i in GetDashboardItemsFromToolStrip(mnuReconfigCircuit))
            {
                i.OnExecute();
            }
        }

        void miPhaseReconfigAll_Click(object sender, EventArgs e)
        {
            this.mnuReconfigPhase.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.RefreshPhase;
            foreach (IDashboardItem i in GetDashboardItemsFromToolStrip(mnuReconfigPhase))
            {
                i.OnExecute();
            }
        }

        /// <summary>
        /// Selecting a job drops every tagged entry from both dashboards and disables each one left
        /// with only its two fixed items. It returns at once if this control or either button has
        /// been disposed.
        /// </summary>
        void CircuitPhase_Connection_JobSelected(object sender, JobEventArgs e)
        {
            if (this.IsDisposed || mnuReconfigCircuit.IsDisposed || mnuReconfigPhase.IsDisposed)
            {
                return;
            }
            for (int i = mnuReconfigCircuit.DropDown.Items.Count - 1; i >= 0; i--)
            {
                if (mnuReconfigCircuit.DropDown.Items[i].Tag != null)
                {
                    mnuReconfigCircuit.DropDown.Items.RemoveAt(i);
                }
            }

            if (mnuReconfigCircuit.DropDownItems.Count <= 2)
            {
                mnuReconfigCircuit.Enabled = false;
            }
            
            for (int i = mnuReconfigPhase.DropDown.Items.Count - 1; i >= 0; i--)
            {
                if (mnuReconfigPhase.DropDown.Items[i].Tag != null)
                {
                    mnuReconfigPhase.DropDown.Items.RemoveAt(i);
                }
            }

            if (mnuReconfigPhase.DropDownItems.Count <= 2)
            {
                mnuReconfigPhase.Enabled = false;
            }
        }

        /// <summary>
        /// Collects the tags of the drop-down entries that are IDashboardItem, skipping the
        /// separator and the "all" item.
        /// </summary>
        List<IDashboardItem> GetDashboardItemsFromToolStrip(ToolStripDropDownButton parentItem)
        {
            List<IDashboardItem> itmList = new List<IDashboardItem>(parentItem.DropDownItems.Count);
            foreach (ToolStripItem i in parentItem.DropDownItems)
            {
                IDashboardItem itm = i.Tag as IDashboardItem;
                if (itm != null)
                {
                    itmList.Add(itm);
                }
            }
            return itmList;
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components before the base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. Each reconfigure drop-down is given exactly a separator and an "all"
        /// item, the two fixed entries the dashboard code counts on. The profile combo is hosted in
        /// the toolbar through a ToolStripControlHost as a sorted DropDownList. The panel is added
        /// to Controls before the header strip.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerDocumentFlyIn));
            this.pnlFeatureContainers = new System.Windows.Forms.Panel();
            this.mnuHeaderMenu = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedToolStrip();
            this.mnuClearAllContainers = new System.Windows.Forms.ToolStripButton();
            this.mnuAutoZoom = new System.Windows.Forms.ToolStripButton();
            this.mnuAutoHighlight = new System.Windows.Forms.ToolStripButton();
            this.mnuSelectFromMap = new System.Windows.Forms.ToolStripButton();
            this.mnuSelectFromTrace = new System.Windows.Forms.ToolStripButton();
            this.mnuShowDocumentSettings = new System.Windows.Forms.ToolStripButton();
            this.mnuReconfigCircuit = new System.Windows.Forms.ToolStripDropDownButton();
            this.miCircuitReconfigAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReconfigPhase = new System.Windows.Forms.ToolStripDropDownButton();
            this.miPhaseReconfigAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuComboProfiles = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHeaderMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // pnlFeatureContainers
            // 
            resources.ApplyResources(this.pnlFeatureContainers, "pnlFeatureContainers");
            this.pnlFeatureContainers.Name = "pnlFeatureContainers";
            this.pnlFeatureContainers.Resize += new System.EventHandler(this.pnlFeatureContainers_Resize);
            // 
            // mnuHeaderMenu
            // 
            this.mnuHeaderMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mnuHeaderMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClearAllContainers,
            this.mnuAutoZoom,
            this.mnuAutoHighlight,
            this.mnuSelectFromMap,
            this.mnuSelectFromTrace,
            this.mnuShowDocumentSettings,
            this.mnuReconfigCircuit,
            this.mnuReconfigPhase,
            new System.Windows.Forms.ToolStripControlHost(this.mnuComboProfiles)});
            this.mnuHeaderMenu.ImageScalingSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new System.Drawing.Size(16, 16));
            resources.ApplyResources(this.mnuHeaderMenu, "mnuHeaderMenu");
            this.mnuHeaderMenu.Name = "mnuHeaderMenu";
            // 
            // mnuClearAllContainers
            // 
            this.mnuClearAllContainers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuClearAllContainers, "mnuClearAllContainers");
            this.mnuClearAllContainers.Name = "mnuClearAllContainers";
            this.mnuClearAllContainers.Click += new System.EventHandler(this.mnuClearAllContainers_Click);
            // 
            // mnuAutoZoom
            // 
            this.mnuAutoZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuAutoZoom, "mnuAutoZoom");
            this.mnuAutoZoom.Name = "mnuAutoZoom";
            this.mnuAutoZoom.Click += new System.EventHandler(this.mnuAutoZoom_Click);
            // 
            // mnuAutoHighlight
            // 
            this.mnuAutoHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuAutoHighlight, "mnuAutoHighlight");
            this.mnuAutoHighlight.Name = "mnuAutoHighlight";
            this.mnuAutoHighlight.Click += new System.EventHandler(this.mnuAutoHighlight_Click);
            // 
            // mnuSelectFromMap
            // 
            this.mnuSelectFromMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuSelectFromMap, "mnuSelectFromMap");
            this.mnuSelectFromMap.Name = "mnuSelectFromMap";
            this.mnuSelectFromMap.Click += new System.EventHandler(this.mnuSelectFromMap_Click);
            // 
            // mnuSelectFromTrace
            // 
            this.mnuSelectFromTrace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuSelectFromTrace, "mnuSelectFromTrace");
            this.mnuSelectFromTrace.Name = "mnuSelectFromTrace";
            this.mnuSelectFromTrace.Click += new System.EventHandler(this.mnuSelectFromTrace_Click);
            // 
            // mnuShowDocumentSettings
            // 
            this.mnuShowDocumentSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mnuShowDocumentSettings, "mnuShowDocumentSettings");
            this.mnuShowDocumentSettings.Name = "mnuShowDocumentSettings";
            this.mnuShowDocumentSettings.Click += new System.EventHandler(this.mnuShowDocumentSettings_Click);
            // 
            // mnuReconfigCircuit
            // 
            this.mnuReconfigCircuit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator1,
            this.miCircuitReconfigAll});
            resources.ApplyResources(this.mnuReconfigCircuit, "mnuReconfigCircuit");
            this.mnuReconfigCircuit.Name = "mnuReconfigCircuit";
            // 
            // miCircuitReconfigAll
            // 
            this.miCircuitReconfigAll.Name = "miCircuitReconfigAll";
            resources.ApplyResources(this.miCircuitReconfigAll, "miCircuitReconfigAll");
            // 
            // mnuReconfigPhase
            // 
            this.mnuReconfigPhase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator2,
            this.miPhaseReconfigAll});
            resources.ApplyResources(this.mnuReconfigPhase, "mnuReconfigPhase");
            this.mnuReconfigPhase.Name = "mnuReconfigPhase";
            // 
            // miPhaseReconfigAll
            // 
            this.miPhaseReconfigAll.Name = "miPhaseReconfigAll";
            resources.ApplyResources(this.miPhaseReconfigAll, "miPhaseReconfigAll");
            // 
            // mnuComboProfiles
            // 
            this.mnuComboProfiles.Name = "mnuComboProfiles";
            resources.ApplyResources(this.mnuComboProfiles, "mnuComboProfiles");
            this.mnuComboProfiles.Sorted = true;
            this.mnuComboProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuComboProfiles.SelectedIndexChanged += new System.EventHandler(this.mnuComboProfiles_SelectedIndexChanged);
            // 
            // ElectricExplorerDocumentFlyIn
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlFeatureContainers);
            this.Controls.Add(this.mnuHeaderMenu);
            this.Fill = true;
            this.Name = "ElectricExplorerDocumentFlyIn";
            this.mnuHeaderMenu.ResumeLayout(false);
            this.mnuHeaderMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region IElectricExplorer Members

        /// <summary>
        /// Explicit IElectricExplorer implementation that returns the fly-in's own Document.
        /// </summary>
        Document IElectricExplorer.Document
        {
            get { return this.Document; }
        }
        #endregion
        #endregion
        #endregion
#pragma warning restore 414, 169, 108
    }
}
