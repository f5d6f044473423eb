/*
 * Shows a live preview of a map definition inside a viewer control, with a navigation toolbar and
 * a refresh button. Assigning Map, directly or through MapEditor, subscribes to the model's change
 * event and marks the preview stale. Model edits and session changes also mark it stale, and the
 * refresh button is then highlighted. ReloadPreview saves the definition into a session resource,
 * points the viewer at it and raises MapReloaded. It keeps the current center and scale when the
 * map's extents and coordinate system are unchanged. Scale changes from toolbar commands, reloads
 * and the first idle tick after a new map are all reported through MapScaleChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;
using System.Drawing.Drawing2D;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public class MapPreview : UserControl
    {
        #region Controls

        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.ImageList toolbarImageList;
        private System.ComponentModel.IContainer components;
        private MdfMapDefinition map;
        private MapEditor mapEditor;
        /// <summary>
        /// Session resource that ReloadPreview saves the map into and hands to the viewer. It is
        /// reused across reloads until it fails to open or the session changes, which clears it.
        /// </summary>
        private Autodesk.MisaLor.Studio.Site.TeltaTro temporaryMapResource;
        /// <summary>
        /// Coordinate system of the map at the last reload. GetExtents uses it as the source
        /// system, and ReloadPreview compares it to decide whether to keep the current view.
        /// </summary>
        private string previewCoordSys;
        /// <summary>
        /// Map extents captured at the last reload, compared against the map's extents on the next
        /// reload.
        /// </summary>
        private MdfModel.MdfBox2D previewInitialExtent;
        private ToolTip refreshButtonTooltip;
        private Panel panelToolbar;
        private Panel panelMainToolbar;
        private ToolBar toolBarMain;
        private Panel panelRefresh;
        private Button buttonRefresh;
        private ToolBarButton separator1;
        private ToolBarButton selectButton;
        private ToolBarButton panButton;
        private ToolBarButton zoomDynamicButton;
        private ToolBarButton zoomRectButton;
        private ToolBarButton separator2;
        private ToolBarButton zoomInButton;
        private ToolBarButton zoomOutButton;
        private ToolBarButton separator3;
        private ToolBarButton zoomExtentsButton;
        private ToolBarButton zoomPrevButton;
        private ToolBarButton zoomNextButton;
        private Panel viewerPanel;
        protected Viewer viewer1;
        
        #endregion Controls

        #region State

        /// <summary>
        /// Set by model edits, session changes and Map assignment, and cleared only after a reload
        /// that had a map. IsPreviewAvailable returns it for a map with non-degenerate extents.
        /// </summary>
        protected bool mapModified;
        /// <summary>
        /// Set when a reload is requested while the control is hidden, and on Map assignment.
        /// Cleared at the start of a visible reload.
        /// </summary>
        protected bool reloadRequired;
        protected bool showLegend;
        /// <summary>
        /// Set by the Map setter and cleared by Application_Idle once the viewer reports a usable
        /// scale, so the scale of a newly assigned map is announced once.
        /// </summary>
        protected bool newMapLoaded;
        protected bool isClosing;

        #endregion State

        #region MapScaleChanged Event

        private event MapScaleChangedEventHandler MapScaleChangedPvt;
        /// <summary>
        /// The accessors are synchronized on the instance, so subscribing from another thread
        /// cannot race with other synchronized accessors of this control. Listeners receive the new
        /// scale value.
        /// </summary>
        public event MapScaleChangedEventHandler MapScaleChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
            add
            {
                MapScaleChangedPvt += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
            remove
            {
                MapScaleChangedPvt -= value;
            }
        }

        #endregion

        #region  MapReloaded Event

        private event MapReloadedEventHandler MapReloadedPvt;
        /// <summary>
        /// Raised with no arguments after ReloadPreview loads a map into the viewer or clears it.
        /// </summary>
        public event MapReloadedEventHandler MapReloaded
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add
			{
				MapReloadedPvt += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove
			{
				MapReloadedPvt -= value;
			}
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Write-only and stored in isClosing.
        /// </summary>
        public bool IsClosing
        {
            set
            {
                this.isClosing = value;
            }
        }

        [Browsable(false)]
        public MdfModel.MdfMapDefinition Map
        {
            get 
            { 
                return this.map; 
            }
            set 
            {
                // Assigning the instance already held does nothing, so repeated assignments do not
                // reset the flags.
                if (this.map != value)
                {
                    if (this.map != null)
                    {
                        // Unhooks the previous model so that only the current map can mark the
                        // preview as modified. A null map is allowed and simply leaves nothing
                        // subscribed.
                        this.map.ModelChanged -= new MapDefinitionChangedEventHandler(map_ModelChanged);
                    }
                    
                    this.map = value;
                    
                    if (this.map != null)
                    {
                        this.map.ModelChanged += new MapDefinitionChangedEventHandler(map_ModelChanged);
                    }

                    this.mapModified = true;
                    this.reloadRequired = true;
                    this.UpdateControlAvailability();
                    this.newMapLoaded = true;
                }
            }
        }

        [Browsable(false)]
        public MapEditor MapEditor
        {
            get
            {
                return this.mapEditor;
            }
            // Also assigns Map from the editor's map, which runs all of the Map setter's
            // subscription and flag logic.
            set
            {
                if (this.mapEditor != value)
                {
                    this.mapEditor = value;
                    this.Map = this.mapEditor.Map;
                }
            }
        }

        // Gets or sets the current map scale.
        // "-1" is returned if the map scale is undefined.
        // Setting MapScale to -1 has no effect.
        public double MapScale
        {
            get
            {
                double scale = -1;
                if (this.viewer1 != null)
                {
                    scale = this.viewer1.MapScale;
                }
                return scale;
            }
            set
            {
                // Zero and negative values are ignored as well as -1. Equal values are skipped so
                // the viewer is not told to rescale needlessly.
                if (this.viewer1 != null && value > 0 && value != this.viewer1.MapScale)
                {
                    this.viewer1.MapScale = value;
                }
            }
        }

        #endregion

        #region The Start and End of Everything

        public MapPreview()
        {
            // Reqiured for Windows Form Designer support
            InitializeComponent();

            this.isClosing = false;
            
            this.showLegend = true;

            this.refreshButtonTooltip = new ToolTip();
            this.refreshButtonTooltip.SetToolTip(this.buttonRefresh, LocalizedStrings.GetString("MapPreview.RefreshButtonToolTip"));

            // The toolbar is hidden entirely for the flexible viewer. The ajax viewer only loses
            // the dynamic zoom button.
            if (this.viewer1.IsUsingFlexibleViewer)
            {
                this.toolBarMain.Visible = false;
            }
            if (this.viewer1.IsUsingAjaxViewer)
            {
                this.toolBarMain.Buttons.Remove(this.zoomDynamicButton);
            }
            

            if (MisaLorStudio.GetInstance() != null)
            {
                MisaLorStudio.GetInstance().SiteConnection.SessionChanged += new EventHandler(SiteConnection_SessionChanged);
            }
            // This and the SessionChanged handler are unhooked in Dispose.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// The temporary resource belongs to the old session, so it is dropped and the next reload
        /// creates a fresh one. The preview is marked stale so the refresh button is highlighted.
        /// </summary>
        protected virtual void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            this.temporaryMapResource = null;
            this.mapModified = true;
            this.UpdateControlAvailability();
        }
        
        private void viewer1_Initialized(object sender, EventArgs e)
        {
            this.ViewerInitialized();
        }

        /// <summary>
        /// Virtual hook run when the viewer reports that it has initialized. Overrides that need
        /// the scale handler must keep this subscription.
        /// </summary>
        protected virtual void ViewerInitialized()
        {
            this.viewer1.MapScaleChanged += new MapScaleChangedEventHandler(OnMapScaleChanged);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Application.Idle and the session event live outside this control. Leaving them
                // hooked would keep the disposed control referenced and keep calling into it.
                Application.Idle -= new EventHandler(Application_Idle);
                if (MisaLorStudio.GetInstance() != null)
                {
                    MisaLorStudio.GetInstance().SiteConnection.SessionChanged -= new EventHandler(SiteConnection_SessionChanged);
                }

                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Destructor

        #region Event Handlers

        /// <summary>
        /// Runs on every idle pass of the message loop, but does work only while a newly assigned
        /// map has not yet had its scale announced.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            if (this.newMapLoaded)
            {
                // Test if viewer is initialized.
                double scale = this.viewer1.MapScale;
                // A negative scale means the viewer is not ready yet, so the flag stays set and
                // the check repeats on the next idle pass.
                if (scale >= 0)
                {
                    this.newMapLoaded = false;
                    this.OnMapScaleChanged(this.viewer1.MapScale);
                }
            }
        }

        #endregion Event Handlers

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapPreview));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.viewerPanel = new System.Windows.Forms.Panel();
			this.viewer1 = new Autodesk.MisaLor.Studio.UI.Viewer();
			this.panelToolbar = new System.Windows.Forms.Panel();
			this.panelMainToolbar = new System.Windows.Forms.Panel();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.separator1 = new System.Windows.Forms.ToolBarButton();
			this.selectButton = new System.Windows.Forms.ToolBarButton();
			this.panButton = new System.Windows.Forms.ToolBarButton();
			this.zoomDynamicButton = new System.Windows.Forms.ToolBarButton();
			this.zoomRectButton = new System.Windows.Forms.ToolBarButton();
			this.separator2 = new System.Windows.Forms.ToolBarButton();
			this.zoomInButton = new System.Windows.Forms.ToolBarButton();
			this.zoomOutButton = new System.Windows.Forms.ToolBarButton();
			this.separator3 = new System.Windows.Forms.ToolBarButton();
			this.zoomExtentsButton = new System.Windows.Forms.ToolBarButton();
			this.zoomPrevButton = new System.Windows.Forms.ToolBarButton();
			this.zoomNextButton = new System.Windows.Forms.ToolBarButton();
			this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
			this.panelRefresh = new System.Windows.Forms.Panel();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.mainPanel.SuspendLayout();
			this.viewerPanel.SuspendLayout();
			this.panelToolbar.SuspendLayout();
			this.panelMainToolbar.SuspendLayout();
			this.panelRefresh.SuspendLayout();
			this.SuspendLayout();
			//
			// mainPanel
			//
			this.mainPanel.Controls.Add(this.viewerPanel);
			this.mainPanel.Controls.Add(this.panelToolbar);
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.Name = "mainPanel";
			//
			// viewerPanel
			//
			this.viewerPanel.BackColor = System.Drawing.SystemColors.Window;
			this.viewerPanel.Controls.Add(this.viewer1);
			resources.ApplyResources(this.viewerPanel, "viewerPanel");
			this.viewerPanel.Name = "viewerPanel";
			//
			// viewer1
			//
			resources.ApplyResources(this.viewer1, "viewer1");
			this.viewer1.Name = "viewer1";
			this.viewer1.Initialized += new System.EventHandler(this.viewer1_Initialized);
			this.viewer1.MapScaleChanged += new MapScaleChangedEventHandler(this.OnMapScaleChanged);
			//
			// panelToolbar
			//
			this.panelToolbar.Controls.Add(this.panelMainToolbar);
			this.panelToolbar.Controls.Add(this.panelRefresh);
			resources.ApplyResources(this.panelToolbar, "panelToolbar");
			this.panelToolbar.Name = "panelToolbar";
			//
			// panelMainToolbar
			//
			this.panelMainToolbar.Controls.Add(this.toolBarMain);
			resources.ApplyResources(this.panelMainToolbar, "panelMainToolbar");
			this.panelMainToolbar.Name = "panelMainToolbar";
			//
			// toolBarMain
			//
			resources.ApplyResources(this.toolBarMain, "toolBarMain");
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.separator1,
			this.selectButton,
			this.panButton,
			this.zoomDynamicButton,
			this.zoomRectButton,
			this.separator2,
			this.zoomInButton,
			this.zoomOutButton,
			this.separator3,
			this.zoomExtentsButton,
			this.zoomPrevButton,
			this.zoomNextButton});
			this.toolBarMain.Divider = false;
			this.toolBarMain.ImageList = this.toolbarImageList;
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			//
			// separator1
			//
			resources.ApplyResources(this.separator1, "separator1");
			//
			// selectButton
			//
			resources.ApplyResources(this.selectButton, "selectButton");
			//
			// panButton
			//
			resources.ApplyResources(this.panButton, "panButton");
			//
			// zoomDynamicButton
			//
			resources.ApplyResources(this.zoomDynamicButton, "zoomDynamicButton");
			//
			// zoomRectButton
			//
			resources.ApplyResources(this.zoomRectButton, "zoomRectButton");
			//
			// separator2
			//
			resources.ApplyResources(this.separator2, "separator2");
			//
			// zoomInButton
			//
			resources.ApplyResources(this.zoomInButton, "zoomInButton");
			//
			// zoomOutButton
			//
			resources.ApplyResources(this.zoomOutButton, "zoomOutButton");
			//
			// separator3
			//
			resources.ApplyResources(this.separator3, "separator3");
			//
			// zoomExtentsButton
			//
			resources.ApplyResources(this.zoomExtentsButton, "zoomExtentsButton");
			//
			// zoomPrevButton
			//
			resources.ApplyResources(this.zoomPrevButton, "zoomPrevButton");
			//
			// zoomNextButton
			//
			resources.ApplyResources(this.zoomNextButton, "zoomNextButton");
			//
			// toolbarImageList
			//
			this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
			this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.toolbarImageList.Images.SetKeyName(0, "");
			this.toolbarImageList.Images.SetKeyName(1, "");
			this.toolbarImageList.Images.SetKeyName(2, "");
			this.toolbarImageList.Images.SetKeyName(3, "");
			this.toolbarImageList.Images.SetKeyName(4, "");
			this.toolbarImageList.Images.SetKeyName(5, "");
			this.toolbarImageList.Images.SetKeyName(6, "");
			this.toolbarImageList.Images.SetKeyName(7, "");
			this.toolbarImageList.Images.SetKeyName(8, "refresh.png");
			this.toolbarImageList.Images.SetKeyName(9, "");
			this.toolbarImageList.Images.SetKeyName(10, "");
			//
			// panelRefresh
			//
			this.panelRefresh.Controls.Add(this.buttonRefresh);
			resources.ApplyResources(this.panelRefresh, "panelRefresh");
			this.panelRefresh.Name = "panelRefresh";
			//
			// buttonRefresh
			//
			resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
			this.buttonRefresh.ImageList = this.toolbarImageList;
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			this.buttonRefresh.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonRefresh_Paint);
			//
			// MapPreview
			//
			this.Controls.Add(this.mainPanel);
			this.Name = "MapPreview";
			resources.ApplyResources(this, "$this");
			this.mainPanel.ResumeLayout(false);
			this.viewerPanel.ResumeLayout(false);
			this.panelToolbar.ResumeLayout(false);
			this.panelMainToolbar.ResumeLayout(false);
			this.panelMainToolbar.PerformLayout();
			this.panelRefresh.ResumeLayout(false);
			this.ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the viewer's current extents, or a zero box when there is no viewer. The extents
        /// are converted from the preview's coordinate system to coordsys only when both are
        /// non-empty and differ. If building the transform or transforming throws, the
        /// untransformed extents are returned.
        /// </summary>
        public MdfModel.MdfBox2D GetExtents(string coordsys)
        {
            MdfModel.MdfBox2D extent = new MdfModel.MdfBox2D(0, 0, 0, 0);

            if (this.viewer1 != null)
            {
                extent = this.viewer1.Extents;

                if (coordsys != null && coordsys.Length > 0 &&
                    this.previewCoordSys != null && previewCoordSys.Length > 0 &&
                    coordsys != previewCoordSys)
                {
                    try
                    {
                        MapCoordinateSystem srcCsys = new MapCoordinateSystem(this.previewCoordSys);
                        MapCoordinateSystem dstCsys = new MapCoordinateSystem(coordsys);

                        MapCoordinateSystemTransform transform = new MapCoordinateSystemTransform(srcCsys, dstCsys);
                        Box2D srcExtent = new Box2D(extent.MinX, extent.MinY, extent.MaxX, extent.MaxY);

                        Box2D transformedExtent = transform.Transform(srcExtent);
                        extent = new MdfModel.MdfBox2D(transformedExtent.MinX, transformedExtent.MinY, transformedExtent.MaxX, transformedExtent.MaxY);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return extent;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Forwards a scale value to MapScaleChanged subscribers, if there are any.
        /// </summary>
        private void OnMapScaleChanged(double mapScale)
        {
            if (this.MapScaleChangedPvt != null)
            {
                this.MapScaleChangedPvt(mapScale);
            }
        }

        /// <summary>
        /// Maps the clicked button to a viewer command. Any button not matched below, such as
        /// selectButton, falls back to Select.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            EMapViewerCommand command = EMapViewerCommand.Select;

            if (e.Button == this.zoomDynamicButton)
            {
                command = EMapViewerCommand.Zoom;
            }
            else if (e.Button == this.zoomInButton)
            {
                command = EMapViewerCommand.ZoomIn;
            }
            else if (e.Button == this.zoomOutButton)
            {
                command = EMapViewerCommand.ZoomOut;
            }
            else if (e.Button == this.zoomPrevButton)
            {
                command = EMapViewerCommand.PreviousView;
            }
            else if (e.Button == this.zoomNextButton)
            {
                command = EMapViewerCommand.NextView;
            }
            else if (e.Button == this.zoomExtentsButton)
            {
                command = EMapViewerCommand.InitialMapView;
            }
            else if (e.Button == this.zoomRectButton)
            {
                command = EMapViewerCommand.ZoomRect;
            }
            else if (e.Button == this.panButton)
            {
                command = EMapViewerCommand.Pan;
            }

            this.viewer1.ExecuteCommand(command);
            // The command may have changed the scale, so the new value is announced right away.
            this.OnMapScaleChanged(this.viewer1.MapScale);
        }

        /// <summary>
        /// Runs the same command as the zoom-extents toolbar button.
        /// </summary>
        public void ZoomToFit()
        {
            this.viewer1.ExecuteCommand(EMapViewerCommand.InitialMapView);
            this.OnMapScaleChanged(this.viewer1.MapScale);
        }

        /// <summary>
        /// Reload failures are passed to the site explorer's error handler instead of escaping the
        /// click handler.
        /// </summary>
        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ReloadPreview();
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError (null, ex);
            }
        }

        /// <summary>
        /// Loads the preview only when the viewer has no map resource yet, and does not refresh an
        /// existing one.
        /// </summary>
        private void ViewPreview()
		{
			if(viewer1.MapResourceId.Length == 0)
			{
				this.ReloadPreview();
			}
		}

        public virtual void ReloadPreview ()
        {
            // While hidden, the request is only recorded in reloadRequired, and nothing is saved
            // or loaded.
            if (!this.Visible)
            {
                this.reloadRequired = true;
                return;
            }

            this.reloadRequired = false;

			if (this.map != null)
			{
                // Save the current zoom factor, if the extent doesn't change.
                Point2D mapCenter = new Point2D(0, 0);
                double metersPerUnit = -1;
                // The view is kept only when a map is already shown and the map's extents and
                // coordinate system match those captured at the last reload. Otherwise the center
                // (0,0) and scale -1 are passed on to SetMap unchanged.
                if (viewer1.MapResourceId.Length != 0)
                {
                    if (previewInitialExtent.MinX == map.Extents.MinX && 
                        previewInitialExtent.MinY == map.Extents.MinY && 
                        previewInitialExtent.MaxX == map.Extents.MaxX &&
                        previewInitialExtent.MaxY == map.Extents.MaxY &&
                        this.previewCoordSys == this.map.CoordinateSystem)
                    {
                        mapCenter = this.viewer1.MapCenter;
                        metersPerUnit = this.viewer1.MapScale;
                    }
                }

                #region Start Editing to Commit Any Temporary Changes
                // Save the MapDefinition to a MapResource to store in the Session Repository
                if (temporaryMapResource != null)
                {
                    // Opening the existing resource is a probe that it is still usable. If it
                    // throws, the resource is discarded and replaced below.
                    try
                    {
                        MemoryStream stream = new MemoryStream();
                        temporaryMapResource.Open(stream);
                    }
                    // requested the map definition from a repository which ought not to have it.
                    catch (Exception)
                    {
                        temporaryMapResource = null;
                    }
                }

                if (temporaryMapResource == null)
                {
                    temporaryMapResource = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(
                        Autodesk.MisaLor.Studio.Site.ResourceType.MapDefinition) as
                        Autodesk.MisaLor.Studio.Site.TeltaTro;
                }
                if (this.MapEditor != null)
                {
                    // Ending the edit first lets pending edits into the model before it is saved.
                    this.MapEditor.EndEditing();
                }
                MapEditor.SaveMap(this.map, this.temporaryMapResource);

                // Save the current extent for possible inclusion the next time the preview map is reloaded
                // for example due to adding, removing or sorting layers
                this.previewInitialExtent = map.Extents;
                this.previewCoordSys = this.map.CoordinateSystem;
                #endregion. End editing

                string strSite = MisaLorStudio.GetInstance().SiteConnection.SiteUrl;

                // The viewer loads the saved session resource by its string id from the site, so
                // the save above must come first.
                this.viewer1.SetMap(strSite, this.temporaryMapResource.ToString(), 
                    mapCenter, metersPerUnit, showLegend);
                //Raise the MapReloaded event
                if (this.MapReloadedPvt != null)
                {
                    this.MapReloadedPvt();
                }
                // Cleared only here, so a preview without a map never counts as up to date.
                this.mapModified = false;
			}
			else if(viewer1.MapResourceId != null && viewer1.MapResourceId != "")
			{
				this.viewer1.ClearMap();

                //Raise the MapReloaded event
                if (this.MapReloadedPvt != null)
                {
                    this.MapReloadedPvt();
                }
			}

            // Runs for every visible reload, so listeners and the buttons reflect the viewer's
            // state after a load, a clear or no change.
            OnMapScaleChanged(this.viewer1.MapScale);
            UpdateControlAvailability();
        }

		/// <summary>
		/// Any change to the model marks the preview stale and highlights the refresh button.
		/// </summary>
		private void map_ModelChanged(object pSource, Autodesk.MisaLor.Studio.MdfModel.MapDefinitionChangedEventArgs pArgs)
		{
			this.mapModified = true;
			this.UpdateControlAvailability();
		}

        protected void UpdateControlAvailability()
        {
            // A highlight colour marks a stale preview that can be reloaded. White marks one that
            // is up to date or cannot be previewed.
            if (this.IsPreviewAvailable())
            {
                this.buttonRefresh.BackColor = Color.FromArgb(255, 195, 95);
            }
            else
            {
                this.buttonRefresh.BackColor = Color.White;
            }

            // True when the viewer has no map resource id, meaning no map is loaded in it yet.
            bool isMapViewerBusy = viewer1.MapResourceId.Length == 0;

            // Refresh stays usable before any map is loaded, as long as a preview is available.
            // For example, with a modified map whose extents are (0,0,10,10) and an empty viewer,
            // only refresh is enabled.
            this.buttonRefresh.Enabled = !isMapViewerBusy || this.IsPreviewAvailable();
            this.selectButton.Enabled = !isMapViewerBusy;
            this.zoomDynamicButton.Enabled = !isMapViewerBusy;
            this.zoomExtentsButton.Enabled = !isMapViewerBusy;
            this.zoomInButton.Enabled = !isMapViewerBusy;
            this.zoomOutButton.Enabled = !isMapViewerBusy;
            this.zoomPrevButton.Enabled = !isMapViewerBusy;
            this.zoomNextButton.Enabled = !isMapViewerBusy;
            this.zoomRectButton.Enabled = !isMapViewerBusy;
            this.panButton.Enabled = !isMapViewerBusy;
        }

        /// <summary>
        /// Returns false for a null map. It also returns false for extents that collapse to a
        /// single point, such as (5,5,5,5). Otherwise it returns whether the map has changed since
        /// the last reload.
        /// </summary>
        protected virtual bool IsPreviewAvailable()
        {
            if (this.map != null)
            {
                if (this.map.Extents.MinX == this.map.Extents.MaxX &&
                    this.map.Extents.MinY == this.map.Extents.MaxY)
                {
                    // Case where the user catches the UI while it's empty and doesn't click the "Reload"
                    // button but intsead saves the mdf and gets an empty preview. We should 
                    // let the next case catch this since if the new map has empty extents we need something!
                    return false; 
                }
                return this.mapModified;
            }
            return false;
        }
        #endregion

        private void buttonRefresh_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Draws a solid border, then paints each corner pixel white. Right and Bottom are
            // exclusive, so the corner pixels sit at Right-1 and Bottom-1.
            ControlPaint.DrawBorder(e.Graphics, this.buttonRefresh.ClientRectangle, Color.FromKnownColor(KnownColor.AppWorkspace), ButtonBorderStyle.Solid);

            Brush whiteBrush = new SolidBrush(Color.White);

            Point topLeft = new Point(this.buttonRefresh.ClientRectangle.Left, this.buttonRefresh.ClientRectangle.Top);
            Point topRight = new Point(this.buttonRefresh.ClientRectangle.Right - 1, this.buttonRefresh.ClientRectangle.Top);
            Point botLeft = new Point(this.buttonRefresh.ClientRectangle.Left, this.buttonRefresh.ClientRectangle.Bottom - 1);
            Point botRight = new Point(this.buttonRefresh.ClientRectangle.Right - 1, this.buttonRefresh.ClientRectangle.Bottom - 1);

            e.Graphics.FillRectangle(whiteBrush, topLeft.X, topLeft.Y, 1, 1);
            e.Graphics.FillRectangle(whiteBrush, topRight.X, topRight.Y, 1, 1);
            e.Graphics.FillRectangle(whiteBrush, botLeft.X, botLeft.Y, 1, 1);
            e.Graphics.FillRectangle(whiteBrush, botRight.X, botRight.Y, 1, 1);

            whiteBrush.Dispose();
        }
    }
}
