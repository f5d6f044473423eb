/*
 * Edits a map definition: Open reads the resource's stream into text, parses it into a model, or
 * builds an empty one, and hands one shared MapDefInfo wrapper to the layer list, base map and
 * pre-cache panels. The watermark editor and map properties panel get the model itself. The
 * control shows a column of collapsible sections inside a custom scroll panel and a preview pane,
 * with a splitter between them. View mode, section expansion and splitter position are read from
 * preferences and written back. Setup that needs a shown control runs from the Application.Idle
 * handler OpenOnIdle, which stays subscribed until the preview reports non-zero extents; a preview
 * reload subscribes it again. Model changes only set NeedsSave, and saving serializes the model
 * through a temporary file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using System.Text;
using System.ComponentModel;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// Resource editor for map definitions; its ResourceType is always MapDefinition, and its
    /// content comes and goes through Open, UploadChangesHook, WriteXmlToFile and Close.
    /// </summary>
    public class MapEditor : ResourceControl
    {
        /// <summary>
        /// Property name given to SetPropertyCommand when Set Extents is applied, so the command
        /// writes the map's Extents through that name.
        /// </summary>
        private const string PROP_EXTENTS = "Extents";

        /// <summary>
        /// Lower bound, in pixels, for the expanded layers section in ResizeEditPanels; for
        /// example, a computed free height of 300 is raised to 475.
        /// </summary>
        private const int CUSTOM_SCROLLHEIGHT_OFFSET = 475;
        #region Designer Generated Code
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Splitter splitter1;
        private Autodesk.MisaLor.Studio.UI.MapEditor.LayerList layerList1;
        private Autodesk.MisaLor.Studio.UI.MapEditor.MapProperties mapProperties1;
        private CollapsiblePanel previewCollapsiblePanel;
        private CollapsiblePanel mapEditorCollapsiblePanel;
        private System.Windows.Forms.Panel propertyAndLayerPanel;
        private System.Windows.Forms.LinkLabel layersLink;
        private CollapsiblePanel layersCollapsiblePanel;

        /// <summary>
        /// Model being edited; null before Open and after Close. Open subscribes ModelChanged on it
        /// and Close removes that handler.
        /// </summary>
        private MdfMapDefinition map;
        private MapEditorPreview mapEditorPreview;
        /// <summary>
        /// Stays false until LoadPanelSettings finishes on the first idle pass. SavePanelSettings
        /// and MapEditor_SizeChanged do nothing while it is false, so layout changes during startup
        /// cannot overwrite the stored preferences.
        /// </summary>
        private bool panelSettingsLoaded;
        private System.Windows.Forms.HelpProvider helpProvider;
        
        /// <summary>
        /// Backing field for PanelViewMode; it holds None only until the constructor assigns a real
        /// mode.
        /// </summary>
        private PanelViewMode panelViewMode;
        private CollapsiblePanel settingsCollapsiblePanel;
        private System.Windows.Forms.LinkLabel settingsLink;
        /// <summary>
        /// True only while the constructor runs; the Split branch of PanelViewMode checks it so it
        /// does not apply the stored split position that early.
        /// </summary>
        private bool constructing = false;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelBaseMap;
        private Autodesk.MisaLor.Studio.UI.MapEditor.BaseMap baseMapEditor;
        private Autodesk.MisaLor.Studio.UI.MapEditor.PreCacheTiles preCacheTilesConfig;
        private CollapsiblePanel collapsiblePanelPreCacheTiles;
        private CustomScrollPanel customScrollPanelMapEditor;
        private System.Windows.Forms.LinkLabel linkLabelBaseMap;
        private System.Windows.Forms.LinkLabel linkLabelPreCacheTiles;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel watermarkCollapsiblePanel;
        private System.Windows.Forms.LinkLabel watermarkLink;
        private Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkInstanceCollectionEditor watermarkInstanceCollectionEditor;

        /// <summary>
        /// When true, the next OpenOnIdle pass runs the one-time setup;
        /// mapEditorPreview_MapReloaded sets it back to true.
        /// </summary>
        private bool firstIdle = true;
        /// <summary>
        /// Written by UpdateSetExtentsLinkVisibility: true when the preview's extents have any
        /// non-zero coordinate. OpenOnIdle unsubscribes once it becomes true.
        /// </summary>
        private bool hasValidExtents;
        /// <summary>
        /// Tracks whether OpenOnIdle is subscribed to Application.Idle, so Close removes it only
        /// when needed and a reload does not add it twice.
        /// </summary>
        private bool openOnIdleRunning;
        /// <summary>
        /// When set before a reload, OpenOnIdle opens the pre-cache section once and then clears
        /// this flag.
        /// </summary>
        private bool openPreCacheTilesConfigNeeded;
        /// <summary>
        /// Resources offered as initial layers; Open reads them only when there is no ResourceInfo,
        /// that is, for a new map.
        /// </summary>
        private ArrayList _defaultLayerResources;

        /// <summary>
        /// Builds the controls, restores the stored view mode, and schedules a one-shot idle pass
        /// to set the scroll height.
        /// </summary>
        public MapEditor()
        {
            this.constructing = true;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            this.panelSettingsLoaded = false;

            //Initialize the default view to none, so that we can detect the change in the
            //following try block.
            this.panelViewMode = PanelViewMode.None; 

            //Initialize
            try
            {
                string panelViewModeString = Preference.MapEditor.PanelViewMode.Value;
                // If the stored text names no enum member, Enum.Parse throws; if it names None,
                // the setter throws ArgumentException. Both cases land in the catch and the mode
                // becomes Split.
                this.PanelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), panelViewModeString);
            }
            catch (Exception )
            {
                this.PanelViewMode = PanelViewMode.Split;
            }

            // Cleared before returning, so later switches into Split apply the stored split
            // position.
            this.constructing = false;

            // Application_Idle unsubscribes itself, so it runs once, after the first layout.
            System.Windows.Forms.Application.Idle +=new EventHandler(this.Application_Idle);
        }

        /// <summary>
        /// Runs once the message loop first goes idle, when the sections have real positions for
        /// SetMinCustomScrollPanelHeight to read.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
				//Remove idle handler so that it won't be called again
            System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);

            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapEditor));
            this.propertyAndLayerPanel = new System.Windows.Forms.Panel();
            this.watermarkCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkInstanceCollectionEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkInstanceCollectionEditor();
            this.collapsiblePanelPreCacheTiles = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.preCacheTilesConfig = new Autodesk.MisaLor.Studio.UI.MapEditor.PreCacheTiles();
            this.collapsiblePanelBaseMap = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.baseMapEditor = new Autodesk.MisaLor.Studio.UI.MapEditor.BaseMap();
            this.layersCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.layerList1 = new Autodesk.MisaLor.Studio.UI.MapEditor.LayerList();
            this.settingsCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.mapProperties1 = new Autodesk.MisaLor.Studio.UI.MapEditor.MapProperties();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.previewCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.mapEditorPreview = new Autodesk.MisaLor.Studio.UI.MapEditor.MapEditorPreview();
            this.mapEditorCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkLink = new System.Windows.Forms.LinkLabel();
            this.linkLabelPreCacheTiles = new System.Windows.Forms.LinkLabel();
            this.linkLabelBaseMap = new System.Windows.Forms.LinkLabel();
            this.layersLink = new System.Windows.Forms.LinkLabel();
            this.settingsLink = new System.Windows.Forms.LinkLabel();
            this.customScrollPanelMapEditor = new Autodesk.MisaLor.Studio.UI.CustomScrollPanel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.propertyAndLayerPanel.SuspendLayout();
            this.watermarkCollapsiblePanel.SuspendLayout();
            this.collapsiblePanelPreCacheTiles.SuspendLayout();
            this.collapsiblePanelBaseMap.SuspendLayout();
            this.layersCollapsiblePanel.SuspendLayout();
            this.settingsCollapsiblePanel.SuspendLayout();
            this.previewCollapsiblePanel.SuspendLayout();
            this.mapEditorCollapsiblePanel.SuspendLayout();
            this.customScrollPanelMapEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyAndLayerPanel
            // 
            resources.ApplyResources(this.propertyAndLayerPanel, "propertyAndLayerPanel");
            this.propertyAndLayerPanel.BackColor = System.Drawing.Color.Transparent;
            this.propertyAndLayerPanel.Controls.Add(this.watermarkCollapsiblePanel);
            this.propertyAndLayerPanel.Controls.Add(this.collapsiblePanelPreCacheTiles);
            this.propertyAndLayerPanel.Controls.Add(this.collapsiblePanelBaseMap);
            this.propertyAndLayerPanel.Controls.Add(this.layersCollapsiblePanel);
            this.propertyAndLayerPanel.Controls.Add(this.settingsCollapsiblePanel);
            this.propertyAndLayerPanel.Name = "propertyAndLayerPanel";
            this.helpProvider.SetShowHelp(this.propertyAndLayerPanel, ((bool)(resources.GetObject("propertyAndLayerPanel.ShowHelp"))));
            this.propertyAndLayerPanel.SizeChanged += new System.EventHandler(this.propertyAndLayerPanel_SizeChanged);
            // 
            // watermarkCollapsiblePanel
            // 
            this.watermarkCollapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.watermarkCollapsiblePanel.CollapsedSize = new System.Drawing.Size(771, 18);
            this.watermarkCollapsiblePanel.Controls.Add(this.watermarkInstanceCollectionEditor);
            resources.ApplyResources(this.watermarkCollapsiblePanel, "watermarkCollapsiblePanel");
            this.watermarkCollapsiblePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.watermarkCollapsiblePanel.HelpKeyword = "HelpID_map_editor_watermark_tab.htm";
            this.watermarkCollapsiblePanel.Name = "watermarkCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.watermarkCollapsiblePanel, ((bool)(resources.GetObject("watermarkCollapsiblePanel.ShowHelp"))));
            this.watermarkCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(771, 527);
            this.watermarkCollapsiblePanel.ExpandedChanged += new System.EventHandler(this.watermarkCollapsiblePanel_ExpandedChanged);
            // 
            // watermarkInstanceCollectionEditor
            // 
            this.watermarkInstanceCollectionEditor.CollectionGroupLabel = "Watermark associated with this map definition";
            resources.ApplyResources(this.watermarkInstanceCollectionEditor, "watermarkInstanceCollectionEditor");
            this.helpProvider.SetHelpKeyword(this.watermarkInstanceCollectionEditor, resources.GetString("watermarkInstanceCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.watermarkInstanceCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("watermarkInstanceCollectionEditor.HelpNavigator"))));
            this.watermarkInstanceCollectionEditor.Name = "watermarkInstanceCollectionEditor";
            this.helpProvider.SetShowHelp(this.watermarkInstanceCollectionEditor, ((bool)(resources.GetObject("watermarkInstanceCollectionEditor.ShowHelp"))));
            this.watermarkInstanceCollectionEditor.Click += new System.EventHandler(this.watermarkInstanceCollectionEditor_Click);
            // 
            // collapsiblePanelPreCacheTiles
            // 
            this.collapsiblePanelPreCacheTiles.BackColor = System.Drawing.SystemColors.Control;
            this.collapsiblePanelPreCacheTiles.CollapsedSize = new System.Drawing.Size(771, 18);
            this.collapsiblePanelPreCacheTiles.Controls.Add(this.preCacheTilesConfig);
            resources.ApplyResources(this.collapsiblePanelPreCacheTiles, "collapsiblePanelPreCacheTiles");
            this.collapsiblePanelPreCacheTiles.HelpKeyword = "HelpID_map_editor_precache_tiles_tab.htm";
            this.collapsiblePanelPreCacheTiles.Name = "collapsiblePanelPreCacheTiles";
            this.helpProvider.SetShowHelp(this.collapsiblePanelPreCacheTiles, ((bool)(resources.GetObject("collapsiblePanelPreCacheTiles.ShowHelp"))));
            this.collapsiblePanelPreCacheTiles.UncollapsedSize = new System.Drawing.Size(771, 730);
            this.collapsiblePanelPreCacheTiles.ExpandedChanged += new System.EventHandler(this.collapsiblePanelPreCacheTiles_ExpandedChanged);
            // 
            // preCacheTilesConfig
            // 
            resources.ApplyResources(this.preCacheTilesConfig, "preCacheTilesConfig");
            this.preCacheTilesConfig.MapDefInfo = null;
            this.preCacheTilesConfig.MapResourceInfo = null;
            this.preCacheTilesConfig.Name = "preCacheTilesConfig";
            this.helpProvider.SetShowHelp(this.preCacheTilesConfig, ((bool)(resources.GetObject("preCacheTilesConfig.ShowHelp"))));
            this.preCacheTilesConfig.Click += new System.EventHandler(this.preCacheTilesConfig_Click);
            // 
            // collapsiblePanelBaseMap
            // 
            this.collapsiblePanelBaseMap.BackColor = System.Drawing.SystemColors.Control;
            this.collapsiblePanelBaseMap.CollapsedSize = new System.Drawing.Size(771, 18);
            this.collapsiblePanelBaseMap.Controls.Add(this.baseMapEditor);
            resources.ApplyResources(this.collapsiblePanelBaseMap, "collapsiblePanelBaseMap");
            this.collapsiblePanelBaseMap.HelpKeyword = "HelpID_MapEditor_BaseMap.htm";
            this.collapsiblePanelBaseMap.Name = "collapsiblePanelBaseMap";
            this.helpProvider.SetShowHelp(this.collapsiblePanelBaseMap, ((bool)(resources.GetObject("collapsiblePanelBaseMap.ShowHelp"))));
            this.collapsiblePanelBaseMap.UncollapsedSize = new System.Drawing.Size(771, 624);
            this.collapsiblePanelBaseMap.ExpandedChanged += new System.EventHandler(this.collapsiblePanelBaseMap_ExpandedChanged);
            // 
            // baseMapEditor
            // 
            resources.ApplyResources(this.baseMapEditor, "baseMapEditor");
            this.baseMapEditor.MapDefInfo = null;
            this.baseMapEditor.Name = "baseMapEditor";
            this.helpProvider.SetHelpKeyword(this.baseMapEditor, resources.GetString("baseMapEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.baseMapEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("baseMapEditor.HelpNavigator"))));
            this.helpProvider.SetShowHelp(this.baseMapEditor, ((bool)(resources.GetObject("baseMapEditor.ShowHelp"))));
            this.baseMapEditor.Click += new System.EventHandler(this.baseMapEditor_Click);
            // 
            // collapsiblePanelPreCacheTiles
            // 
            this.collapsiblePanelPreCacheTiles.BackColor = System.Drawing.SystemColors.Control;
            this.collapsiblePanelPreCacheTiles.CollapsedSize = new System.Drawing.Size(771, 18);
            this.collapsiblePanelPreCacheTiles.Controls.Add(this.preCacheTilesConfig);
            resources.ApplyResources(this.collapsiblePanelPreCacheTiles, "collapsiblePanelPreCacheTiles");
            this.helpProvider.SetHelpKeyword(this.preCacheTilesConfig, resources.GetString("preCacheTilesConfig.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.preCacheTilesConfig, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("preCacheTilesConfig.HelpNavigator"))));
            this.helpProvider.SetShowHelp(this.preCacheTilesConfig, ((bool)(resources.GetObject("preCacheTilesConfig.ShowHelp"))));
            // 
            // layersCollapsiblePanel
            // 
            this.layersCollapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.layersCollapsiblePanel.CollapsedSize = new System.Drawing.Size(771, 18);
            this.layersCollapsiblePanel.Controls.Add(this.layerList1);
            resources.ApplyResources(this.layersCollapsiblePanel, "layersCollapsiblePanel");
            this.layersCollapsiblePanel.HelpKeyword = "HelpID_MapEditor_LayerList.htm";
            this.layersCollapsiblePanel.Name = "layersCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.layersCollapsiblePanel, ((bool)(resources.GetObject("layersCollapsiblePanel.ShowHelp"))));
            this.layersCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(771, 472);
            this.layersCollapsiblePanel.ExpandedChanged += new System.EventHandler(this.layersCollapsiblePanel_ExpandedChanged);
            // 
            // layerList1
            // 
            resources.ApplyResources(this.layerList1, "layerList1");
            this.layerList1.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.layerList1, resources.GetString("layerList1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.layerList1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("layerList1.HelpNavigator"))));
            this.layerList1.MapDefInfo = null;
            this.layerList1.Name = "layerList1";
            this.helpProvider.SetShowHelp(this.layerList1, ((bool)(resources.GetObject("layerList1.ShowHelp"))));
            this.layerList1.Click += new System.EventHandler(this.layerList1_Click);
            // 
            // settingsCollapsiblePanel
            // 
            this.settingsCollapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.settingsCollapsiblePanel.CollapsedSize = new System.Drawing.Size(771, 18);
            this.settingsCollapsiblePanel.Controls.Add(this.mapProperties1);
            resources.ApplyResources(this.settingsCollapsiblePanel, "settingsCollapsiblePanel");
            this.settingsCollapsiblePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.settingsCollapsiblePanel.HelpKeyword = "HelpID_MapEditor_MapProperties.htm";
            this.settingsCollapsiblePanel.Name = "settingsCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.settingsCollapsiblePanel, ((bool)(resources.GetObject("settingsCollapsiblePanel.ShowHelp"))));
            this.settingsCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(771, 280);
            this.settingsCollapsiblePanel.ExpandedChanged += new System.EventHandler(this.settingsCollapsiblePanel_ExpandedChanged);
            // 
            // mapProperties1
            // 
            resources.ApplyResources(this.mapProperties1, "mapProperties1");
            this.helpProvider.SetHelpKeyword(this.mapProperties1, resources.GetString("mapProperties1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.mapProperties1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("mapProperties1.HelpNavigator"))));
            this.mapProperties1.MaxX = 0;
            this.mapProperties1.MaxY = 0;
            this.mapProperties1.MinX = 0;
            this.mapProperties1.MinY = 0;
            this.mapProperties1.Name = "mapProperties1";
            this.helpProvider.SetShowHelp(this.mapProperties1, ((bool)(resources.GetObject("mapProperties1.ShowHelp"))));
            this.mapProperties1.Click += new System.EventHandler(this.mapProperties1_Click);
            this.mapProperties1.SetExtentsClicked += new System.EventHandler(this.mapProperties1_SetExtentsClicked);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProvider.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // previewCollapsiblePanel
            // 
            this.previewCollapsiblePanel.BackColor = System.Drawing.Color.White;
            this.previewCollapsiblePanel.CollapsedSize = new System.Drawing.Size(784, 18);
            this.previewCollapsiblePanel.Controls.Add(this.mapEditorPreview);
            resources.ApplyResources(this.previewCollapsiblePanel, "previewCollapsiblePanel");
            this.previewCollapsiblePanel.FancyCaptionBackground = false;
            this.previewCollapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Preview;
            this.previewCollapsiblePanel.HelpKeyword = "HelpID_MapEditor_MapGraphicView.htm";
            this.previewCollapsiblePanel.Name = "previewCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.previewCollapsiblePanel, ((bool)(resources.GetObject("previewCollapsiblePanel.ShowHelp"))));
            this.previewCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(784, 472);
            this.previewCollapsiblePanel.VerticalRuleVisible = false;
            // 
            // mapEditorPreview
            // 
            resources.ApplyResources(this.mapEditorPreview, "mapEditorPreview");
            this.helpProvider.SetHelpKeyword(this.mapEditorPreview, resources.GetString("mapEditorPreview.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.mapEditorPreview, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("mapEditorPreview.HelpNavigator"))));
            this.mapEditorPreview.MapEditor = null;
            this.mapEditorPreview.Name = "mapEditorPreview";
            this.helpProvider.SetShowHelp(this.mapEditorPreview, ((bool)(resources.GetObject("mapEditorPreview.ShowHelp"))));
            this.mapEditorPreview.MapReloaded += mapEditorPreview_MapReloaded;
            // 
            // mapEditorCollapsiblePanel
            // 
            this.mapEditorCollapsiblePanel.BackColor = System.Drawing.Color.Transparent;
            this.mapEditorCollapsiblePanel.CollapsedSize = new System.Drawing.Size(784, 18);
            this.mapEditorCollapsiblePanel.Controls.Add(this.watermarkLink);
            this.mapEditorCollapsiblePanel.Controls.Add(this.linkLabelPreCacheTiles);
            this.mapEditorCollapsiblePanel.Controls.Add(this.linkLabelBaseMap);
            this.mapEditorCollapsiblePanel.Controls.Add(this.layersLink);
            this.mapEditorCollapsiblePanel.Controls.Add(this.settingsLink);
            this.mapEditorCollapsiblePanel.Controls.Add(this.customScrollPanelMapEditor);
            resources.ApplyResources(this.mapEditorCollapsiblePanel, "mapEditorCollapsiblePanel");
            this.mapEditorCollapsiblePanel.FancyCaptionBackground = false;
            this.mapEditorCollapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Edit;
            this.mapEditorCollapsiblePanel.HelpKeyword = "HelpID_MapEditor_MapEditor.htm";
            this.mapEditorCollapsiblePanel.Name = "mapEditorCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.mapEditorCollapsiblePanel, ((bool)(resources.GetObject("mapEditorCollapsiblePanel.ShowHelp"))));
            this.mapEditorCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(784, 2674);
            this.mapEditorCollapsiblePanel.VerticalRuleVisible = false;
            this.mapEditorCollapsiblePanel.Resize += new System.EventHandler(this.mapEditorCollapsiblePanel_Resize);
            // 
            // watermarkLink
            // 
            this.watermarkLink.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.watermarkLink, "watermarkLink");
            this.watermarkLink.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.Name = "watermarkLink";
            this.helpProvider.SetShowHelp(this.watermarkLink, ((bool)(resources.GetObject("watermarkLink.ShowHelp"))));
            this.watermarkLink.TabStop = true;
            this.watermarkLink.UseCompatibleTextRendering = true;
            this.watermarkLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.watermarkLink_LinkClicked);
            // 
            // linkLabelPreCacheTiles
            // 
            this.linkLabelPreCacheTiles.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelPreCacheTiles, "linkLabelPreCacheTiles");
            this.linkLabelPreCacheTiles.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelPreCacheTiles.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelPreCacheTiles.Name = "linkLabelPreCacheTiles";
            this.helpProvider.SetShowHelp(this.linkLabelPreCacheTiles, ((bool)(resources.GetObject("linkLabelPreCacheTiles.ShowHelp"))));
            this.linkLabelPreCacheTiles.TabStop = true;
            this.linkLabelPreCacheTiles.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelPreCacheTiles.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreCacheTiles_LinkClicked);
            // 
            // linkLabelBaseMap
            // 
            this.linkLabelBaseMap.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelBaseMap, "linkLabelBaseMap");
            this.linkLabelBaseMap.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelBaseMap.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelBaseMap.Name = "linkLabelBaseMap";
            this.helpProvider.SetShowHelp(this.linkLabelBaseMap, ((bool)(resources.GetObject("linkLabelBaseMap.ShowHelp"))));
            this.linkLabelBaseMap.TabStop = true;
            this.linkLabelBaseMap.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelBaseMap.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBaseMap_LinkClicked);
            // 
            // layersLink
            // 
            this.layersLink.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.layersLink.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.layersLink, "layersLink");
            this.layersLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.layersLink.Name = "layersLink";
            this.helpProvider.SetShowHelp(this.layersLink, ((bool)(resources.GetObject("layersLink.ShowHelp"))));
            this.layersLink.TabStop = true;
            this.layersLink.UseCompatibleTextRendering = true;
            this.layersLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.layersLink.Click += new System.EventHandler(this.layersLink_Click);
            // 
            // settingsLink
            // 
            this.settingsLink.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settingsLink.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.settingsLink, "settingsLink");
            this.settingsLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.settingsLink.Name = "settingsLink";
            this.helpProvider.SetShowHelp(this.settingsLink, ((bool)(resources.GetObject("settingsLink.ShowHelp"))));
            this.settingsLink.TabStop = true;
            this.settingsLink.UseCompatibleTextRendering = true;
            this.settingsLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settingsLink.Click += new System.EventHandler(this.settingsLink_Click);
            // 
            // customScrollPanelMapEditor
            // 
            this.customScrollPanelMapEditor.BackColor = System.Drawing.Color.Transparent;
            this.customScrollPanelMapEditor.Controls.Add(this.propertyAndLayerPanel);
            resources.ApplyResources(this.customScrollPanelMapEditor, "customScrollPanelMapEditor");
            this.customScrollPanelMapEditor.MinCustomScrollHeight = 1000;
            this.customScrollPanelMapEditor.MinCustomScrollWidth = 750;
            this.customScrollPanelMapEditor.Name = "customScrollPanelMapEditor";
            this.helpProvider.SetShowHelp(this.customScrollPanelMapEditor, ((bool)(resources.GetObject("customScrollPanelMapEditor.ShowHelp"))));
            // 
            // MapEditor
            // 
            this.Controls.Add(this.mapEditorCollapsiblePanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.previewCollapsiblePanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "MapEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.MapEditor_SizeChanged);
            this.propertyAndLayerPanel.ResumeLayout(false);
            this.watermarkCollapsiblePanel.ResumeLayout(false);
            this.collapsiblePanelPreCacheTiles.ResumeLayout(false);
            this.collapsiblePanelBaseMap.ResumeLayout(false);
            this.layersCollapsiblePanel.ResumeLayout(false);
            this.settingsCollapsiblePanel.ResumeLayout(false);
            this.previewCollapsiblePanel.ResumeLayout(false);
            this.mapEditorCollapsiblePanel.ResumeLayout(false);
            this.mapEditorCollapsiblePanel.PerformLayout();
            this.customScrollPanelMapEditor.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// This is used from the LayerList when reloading the MapEditor after converting
        /// a layer.  It is needed to determine if the real PreCache Config panel needs
        /// to open after the reload so that it makes the changes the user intended.
        /// </summary>
        internal bool OpenPreCacheTilesConfigNeeded
        {
            get { return this.openPreCacheTilesConfigNeeded; }
            set { this.openPreCacheTilesConfigNeeded = value; }
        }
        /// <summary>
        ///  Provides access to MapDef layer information
        /// </summary>
        public LayerList MapLayerList
        {
            get { return layerList1; }
        }
		/// <summary>
        ///  Provides access to MapDef Basemap information
        /// </summary>
        public BaseMap BaseMap
        {
            get {return baseMapEditor;}
        }

        /// <summary>
        ///  Provides access to MapDef Watermark information
        /// </summary>
        public WatermarkInstanceCollectionEditor WatermarkList
        {
            get { return watermarkInstanceCollectionEditor; }
        }

        /// <summary>
        /// The live model; it is null outside an Open/Close pair.
        /// </summary>
        public MdfMapDefinition Map
        {
            get { return this.map; }
        }

        public override ResourceType ResourceType
        {
            get { return ResourceType.MapDefinition; }
        }

        #endregion Properties

        #region ResourceControl members

        /// <summary>
        /// Ends any in-place edit in the layer list, base map and watermark editors; the map
        /// properties panel is not included.
        /// </summary>
        public override void EndEditing()
        {
            layerList1.EndEditing();
            baseMapEditor.EndEditing();
            watermarkInstanceCollectionEditor.EndEditing();
        }

        /// <summary>
        /// True when any of the same three sub-editors is editing; the check stops at the first
        /// true result.
        /// </summary>
        public override bool IsEditing()
        {
            return layerList1.IsEditing() || baseMapEditor.IsEditing() || watermarkInstanceCollectionEditor.IsEditingItem;
        }

        /// <summary>
        /// Does nothing if either argument is null. It writes the model as XML to a temporary file,
        /// opens that file for reading, hands the stream to the resource's Save, then closes and
        /// deletes it.
        /// </summary>
        public static void SaveMap(MdfMapDefinition mapDef, TeltaTro teltaTro)
        {
            if (mapDef != null && teltaTro != null)
            {
                try
                {
                    MdfSax2Parser parser = new MdfSax2Parser();
                    // GetTempFileName creates an empty file with a unique name, which WriteToFile
                    // then fills.
                    string tempFile = System.IO.Path.GetTempFileName();

                    parser.WriteToFile(tempFile, mapDef);

                    System.IO.Stream stream = System.IO.File.OpenRead(tempFile);
                    // The stream is closed before File.Delete because Windows will not delete a
                    // file that is still open.
                    teltaTro.Save(stream);
                    stream.Close();
                    System.IO.File.Delete(tempFile);
                }
                catch (Exception ex)
                {
                    // The error is reported and not rethrown, so callers get no sign that the save
                    // failed.
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
                }
            }
        }

        /// <summary>
        /// The cast to TeltaTro throws InvalidCastException for any other kind of destination.
        /// </summary>
        protected override void UploadChangesHook(ResourceInfo destination)
        {
            SaveMap(this.map, (TeltaTro)destination);
        }

        /// <summary>
        /// The setter rejects None and returns early when the mode is unchanged. Otherwise it sets
        /// visibility and docking, refreshes the extents and zoom link states, and saves the panel
        /// settings.
        /// </summary>
        public override PanelViewMode PanelViewMode
        {
            get { return panelViewMode; }
            set
            {
                if (value == PanelViewMode.None)
                {
                    throw new ArgumentException();
                }

                if (panelViewMode == value)
                {
                    return;
                }

                bool previewVisible = previewCollapsiblePanel.Visible;

                panelViewMode = value;

                switch (panelViewMode)
                {
                    case PanelViewMode.Split:
                        {
                            splitter1.Visible = true;
							previewCollapsiblePanel.Visible = true;
							mapEditorCollapsiblePanel.Visible = true;
							
                            // Docking the preview to the bottom again undoes the Fill docking that
                            // BottomOnly sets.
                            previewCollapsiblePanel.Dock = DockStyle.Bottom;

                            // Keeps the splitter drawable for the current size before any stored
                            // position is applied.
                            EnforceSplitterPosition();

                            // During construction the stored position is skipped;
                            // LoadPanelSettings applies it on the first idle pass instead.
                            if (!constructing)
                            {
                                try
                                {
                                    splitter1.SplitPosition = Preference.MapEditor.SplitPosition.Value;
                                }
                                catch (Exception)
                                {
                                    // Falls back to 360 when the split-position preference cannot
                                    // be read or applied.
                                    splitter1.SplitPosition = 360;
                                }
                            }
                        }
                        break;
                    case PanelViewMode.BottomOnly:
                        {
                            splitter1.Visible = false;
                            previewCollapsiblePanel.Visible = true;
                            mapEditorCollapsiblePanel.Visible = false;
                            // With the splitter and editor column hidden, Fill lets the preview
                            // take the whole control.
                            previewCollapsiblePanel.Dock = DockStyle.Fill;
                        }
                        break;
                    // The preview's Dock is left as it is here, because the preview is hidden in
                    // this mode.
                    case PanelViewMode.TopOnly:
                        {
                            splitter1.Visible = false;
							previewCollapsiblePanel.Visible = false;
							mapEditorCollapsiblePanel.Visible = true;
                        }
                        break;
                }


                // The Set Extents link is enabled only in Split mode, so it is checked again after
                // every mode change.
                UpdateSetExtentsLinkVisibility();
                UpdateSetZoomLinkVisibility();

                // Does nothing until panelSettingsLoaded is true, so the constructor's assignment
                // stores nothing.
                SavePanelSettings();
            }
        }
        /// <summary>
        /// Write-only; it must be set before Open to have any effect.
        /// </summary>
        [DefaultValue(null), Browsable(false)]
        public ArrayList DefaultLayerResources
        {
            set
            {
                this._defaultLayerResources = value;
            }
        }

        /// <summary>
        /// Loads the model, adds any default layers to a new map, wires every sub-editor to the
        /// model, and then defers the remaining setup to OpenOnIdle.
        /// </summary>
        public override void Open()
        {
            this.map = null;

            if (this.ResourceInfo != null)
            {
                TeltaTro resourceInfo = this.ResourceInfo as TeltaTro;

                MemoryStream memoryStream = new MemoryStream();
                resourceInfo.Open(memoryStream);

                StreamReader req = new StreamReader(memoryStream);
                string mapDefinition = req.ReadToEnd();
                req.Close();

                MdfSax2Parser parser = new MdfSax2Parser();
                parser.ParseString(mapDefinition);
                // If parsing fails, map stays null and an empty "New Map" is used below; no error
                // is shown.
                if (parser.Succeeded)
                {
                    this.map = parser.Map;
                }
            }

            if (this.map == null)
            {
                this.map = new MdfMapDefinition("New Map", String.Empty);
            }

            // Close removes this same handler; while it is attached, every model change sets
            // NeedsSave.
            this.map.ModelChanged += new MapDefinitionChangedEventHandler(ModelChanged);

            // A single wrapper is shared by the layer list, base map and pre-cache panels, so all
            // three work on the same model.
            MapDefInfo teltaTro = new MapDefInfo(this.map);
            //if we are opening a new map and there are layers passed with it insert them into the map
            if (_defaultLayerResources != null && this.ResourceInfo==null)
            {
                // Only LayerDefinition resources become layers; any other resource type is skipped
                // without notice.
                foreach(ResourceInfo resource in _defaultLayerResources)
                {
                    if(resource.ResourceType == ResourceType.LayerDefinition)
                    {
                        // Each new layer takes the resource's Name as its name and legend label,
                        // has no group, is visible and is shown in the legend.
                        MdfMapLayer layer = new MdfMapLayer(resource.Name, resource.ToString());
                        layer.Group = null;
                        layer.Visible = true;
                        layer.ShowInLegend = true;
                        layer.LegendLabel = layer.Name;

                        AddLayerCommand cmd1 = new AddLayerCommand(teltaTro, layer, "");
                        // Each command is run directly on the shared wrapper before the wrapper is
                        // handed to the panels.
                        cmd1.Execute();
                    }
                }
            }
            layerList1.MapDefInfo = teltaTro;
			baseMapEditor.MapDefInfo = teltaTro;
			preCacheTilesConfig.MapDefInfo = teltaTro;
            // The pre-cache panel also gets the resource itself, which is null for a new map.
            preCacheTilesConfig.MapResourceInfo = ResourceInfo;

            // The map properties panel is filled straight from the model, not through MapDefInfo.
            mapProperties1.UpdateMapProperties(this.map);

            //Watermark Stuff
            if (this.ResourceInfo == null)
            {
                // A new map has no resource to take a connection from, so the studio's current
                // site connection is used.
                watermarkInstanceCollectionEditor.Model = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.ProxyMdfWatermarkInstanceCollection(MisaLorStudio.GetInstance().SiteConnection, this.map);
            }
            else
            {
                // An existing map uses the connection of the resource it was opened from.
                watermarkInstanceCollectionEditor.Model = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.ProxyMdfWatermarkInstanceCollection(ResourceInfo.SiteConnection, this.map);
            }

            // Focus and preview wiring need a shown control, so they wait for idle; the flag lets
            // Close and MapReloaded see the subscription.
            System.Windows.Forms.Application.Idle +=new EventHandler(OpenOnIdle);
            openOnIdleRunning = true;
        }

        /// <summary>
        /// Runs on every idle while subscribed. The first pass does one-time setup; each pass then
        /// re-checks the extents until they are valid and unsubscribes. If the preview never
        /// reports extents, it stays subscribed until Close.
        /// </summary>
        private void OpenOnIdle(object sender, EventArgs e)
        {
            try
            {
                if (firstIdle == true)
                {
                    firstIdle = false;

                    // Set the focus to the Map Editor control. This must be done
                    // now because the CollapsablePanels cause the focus to go elsewhere
                    // and it can't be moved back from the constructor because the
                    // NeedsSave flag gets set true by the focus.
                    this.Focus();

                    // Tell the preview its editor and try to update the UI's for extents and zoom
                    if (mapEditorPreview.MapEditor == null)
                    {
                        // Assigned only when unset, so a reload keeps the existing link between
                        // the preview and this editor.
                        mapEditorPreview.MapEditor = this;
                    }
                    UpdateSetExtentsLinkVisibility();
                    UpdateSetZoomLinkVisibility();

                    // Its ExpandedChanged events call SavePanelSettings, which stays a no-op until
                    // loading finishes.
                    LoadPanelSettings();

                    // The pending request is cleared before opening the section, so it runs once
                    // per reload.
                    if (openPreCacheTilesConfigNeeded == true)
                    {
                        openPreCacheTilesConfigNeeded = false;
                        OpenPrecacheTilesConfig();
                    }
                }

                // For example, preview extents of (0,0,0,0) leave hasValidExtents false, and the
                // handler checks again on the next idle.
                if (hasValidExtents == false)
                {
                    UpdateSetExtentsLinkVisibility();
                    if (hasValidExtents == true)
                    {
                        // No need for this handler any more
                        System.Windows.Forms.Application.Idle -= new EventHandler(OpenOnIdle);
                        openOnIdleRunning = false;
                    }
                }
            }
            catch (Exception err)
            {
                // The exception is reported, and the handler stays subscribed, so it runs again on
                // the next idle.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, err);
            }
        }

        /// <summary>
        /// Must follow Open, because it unsubscribes from map and clears it. It also closes the
        /// preview, removes any pending idle handler and detaches the watermark model.
        /// </summary>
        public override void Close()
        {
            mapEditorPreview.Close();

            if (openOnIdleRunning)
            {
                System.Windows.Forms.Application.Idle -= new EventHandler(OpenOnIdle);
                openOnIdleRunning = false;
            }

            watermarkInstanceCollectionEditor.Model = null;

            // Removing a new delegate instance works because delegates compare equal when their
            // target and method match.
            this.map.ModelChanged -= new MapDefinitionChangedEventHandler(ModelChanged);
            this.map = null;
        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Every model change marks the editor dirty; nothing here ever clears the flag.
        /// </summary>
        private void ModelChanged(object source, MapDefinitionChangedEventArgs e)
        {
            NeedsSave = true;
        }
        
        /// <summary>
        /// Free height is the editor panel's client height minus the settings, base map, pre-cache
        /// and watermark section heights, minus a 30-pixel margin. Only an expanded layers section
        /// is resized, to at least 475. For example, with client height 1500 and section heights
        /// totalling 334, the result is 1136; with client height 700, it is 336, which is raised to
        /// 475.
        /// </summary>
        private void ResizeEditPanels()
        {
            int freeHeight = 
                mapEditorCollapsiblePanel.ClientSize.Height 
                - settingsCollapsiblePanel.Height 
                - collapsiblePanelBaseMap.Height
                - collapsiblePanelPreCacheTiles.Height
                - watermarkCollapsiblePanel.Height
                - 30;

            int previewContainerHeight = freeHeight;
            if (layersCollapsiblePanel.Expanded)
            {
                layersCollapsiblePanel.Height = System.Math.Max(CUSTOM_SCROLLHEIGHT_OFFSET,previewContainerHeight);
            }
        }
        #endregion Private helper methods

        #region Click events
        /// <summary>
        /// Moves the map editor window to show the map properties section of the map
        /// editor.
        /// </summary>
        private void settingsLink_Click(object sender, System.EventArgs e)
        {
            // The outer editor panel is expanded first, so the section can be seen after scrolling
            // even when the editor was collapsed.
            mapEditorCollapsiblePanel.Expanded = true;
            settingsCollapsiblePanel.Expanded = true;
            customScrollPanelMapEditor.ScrollControlToTop(settingsCollapsiblePanel);
        }

        /// <summary>
        /// Moves the map editor window to show the Layers/Groups section of the map
        /// editor.
        /// </summary>
        private void layersLink_Click(object sender, System.EventArgs e)
        {
            mapEditorCollapsiblePanel.Expanded = true;
            layersCollapsiblePanel.Expanded = true;
            customScrollPanelMapEditor.ScrollControlToTop(layersCollapsiblePanel);
        }

        /// <summary>
        /// Moves the map editor window to show the base map section of the map
        /// editor.
        /// </summary>
        private void linkLabelBaseMap_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            mapEditorCollapsiblePanel.Expanded = true;
            collapsiblePanelBaseMap.Expanded = true;
            customScrollPanelMapEditor.ScrollControlToTop(collapsiblePanelBaseMap);
        }

        /// <summary>
        /// Shares OpenPrecacheTilesConfig with OpenOnIdle, which calls it after a reload that
        /// requested the section.
        /// </summary>
        private void linkLabelPreCacheTiles_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OpenPrecacheTilesConfig();
        }

        /// <summary>
        /// Moves the map editor window to show the Watermark Editor
        /// </summary>
        private void watermarkLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            mapEditorCollapsiblePanel.Expanded = true;
            watermarkCollapsiblePanel.Expanded = true;
            customScrollPanelMapEditor.ScrollControlToTop(watermarkCollapsiblePanel);
        }

        #endregion

        /// <summary>
        /// Expands the editor and the pre-cache section, then scrolls that section to the top.
        /// </summary>
        internal void OpenPrecacheTilesConfig()
        {
            mapEditorCollapsiblePanel.Expanded = true;
            collapsiblePanelPreCacheTiles.Expanded = true;
            customScrollPanelMapEditor.ScrollControlToTop(collapsiblePanelPreCacheTiles);
        }

        #region Panel views and splitter
        /// <summary>
        /// Restores the five expansion states and the split position from preferences. Setting
        /// Expanded raises ExpandedChanged, which calls SavePanelSettings before the remaining
        /// values are loaded.
        /// </summary>
        private void LoadPanelSettings()
        {
            settingsCollapsiblePanel.Expanded = Preference.MapEditor.PropertiesExpanded.Value;
            layersCollapsiblePanel.Expanded = Preference.MapEditor.LayersExpanded.Value;
            collapsiblePanelBaseMap.Expanded = Preference.MapEditor.BaseMapExpanded.Value;
            collapsiblePanelPreCacheTiles.Expanded = Preference.MapEditor.PrecacheTilesExpanded.Value;
            watermarkCollapsiblePanel.Expanded = Preference.MapEditor.WatermarkExpanded.Value;

            try
            {
                splitter1.SplitPosition = Preference.MapEditor.SplitPosition.Value;
            }
            catch (Exception)
            {
                // Same 360 fallback as the PanelViewMode setter.
                splitter1.SplitPosition = 360;
            }
            
            // Set only after every value is restored; setting it earlier would let the
            // ExpandedChanged saves above write current values over preferences not yet read.
            panelSettingsLoaded = true;
        }

        /// <summary>
        /// Writes the five expansion states; the split position is written only in Split mode, so a
        /// position left over from another mode does not replace the stored one.
        /// </summary>
        private void SavePanelSettings()
        {
            if (panelSettingsLoaded)
            {
                Preference.MapEditor.PropertiesExpanded.Value = this.settingsCollapsiblePanel.Expanded;
                Preference.MapEditor.LayersExpanded.Value = this.layersCollapsiblePanel.Expanded;
                Preference.MapEditor.BaseMapExpanded.Value = this.collapsiblePanelBaseMap.Expanded;
                Preference.MapEditor.PrecacheTilesExpanded.Value = this.collapsiblePanelPreCacheTiles.Expanded;
                Preference.MapEditor.WatermarkExpanded.Value = this.watermarkCollapsiblePanel.Expanded;

                if (this.PanelViewMode == PanelViewMode.Split)
                {
                    Preference.MapEditor.SplitPosition.Value = splitter1.SplitPosition;
                }
            }
        }
        #endregion //Panel views and splitter

        #region Event handlers for panel expand changed and mapeditor resize
        /// <summary>
        /// A height change alters the free space for the layers section and the needed scroll
        /// height, so both are recomputed.
        /// </summary>
        private void mapEditorCollapsiblePanel_Resize(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// Expanding or collapsing a section changes the heights that ResizeEditPanels subtracts,
        /// so the layout is recomputed before the new state is stored. The four handlers below
        /// follow the same steps.
        /// </summary>
        private void settingsCollapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();

            SavePanelSettings();
        }

        private void layersCollapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();

            SavePanelSettings();
        }
        
        private void collapsiblePanelBaseMap_ExpandedChanged(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();

            SavePanelSettings();
        }

        private void collapsiblePanelPreCacheTiles_ExpandedChanged(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();

            SavePanelSettings();
        }

        /// <summary>
        /// The watermark section's own height sets the minimum scroll height, so its toggle matters
        /// most here.
        /// </summary>
        private void watermarkCollapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            ResizeEditPanels();
            SetMinCustomScrollPanelHeight();

            SavePanelSettings();
        }

        #endregion Event handlers for panel expand changed and mapeditor resize

        /// <summary>
        /// Takes the preview's extents in the map's coordinate system. A box of all zeros means
        /// there are no extents and is ignored. A box equal to the current extents adds no command,
        /// so it leaves no empty undo step.
        /// </summary>
        private void mapProperties1_SetExtentsClicked(object sender, System.EventArgs e)
        {
            //
            // Get the extents {minx, miny, maxx, maxy} from the parent class
            // so that this code is independent of the provider being used.
            //
            MdfBox2D newBox = mapEditorPreview.GetExtents(map.CoordinateSystem);

            //
            // There weren't valid extents,  so there's nothing to set.
            //
            if( (newBox.MinX == 0.0) && (newBox.MinY == 0.0) && (newBox.MaxX == 0.0) && (newBox.MaxY == 0.0) )
            {
                return;
            }

            if ( (newBox.MinX != map.Extents.MinX) ||
                (newBox.MinY != map.Extents.MinY) ||
                (newBox.MaxX != map.Extents.MaxX) || 
                (newBox.MaxY != map.Extents.MaxY) )
            {
                // Make an undoable command using the Property Command pattern.
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                // The change goes through the command handler found for this control as an
                // undoable property command, not by setting map.Extents directly.
                commandHandler.AddCommand(new SetPropertyCommand(map, PROP_EXTENTS, newBox,
                    LocalizedStrings.GetString("MapEditor.SetMapExtents")));
            }

        }

        /// <summary>
        /// Ignored until panel settings are loaded. Size.IsEmpty is true only when width and height
        /// are both zero, which skips the clamp in that case.
        /// </summary>
        private void MapEditor_SizeChanged(object sender, System.EventArgs e)
        {
            if (panelSettingsLoaded == false)
            {
                return;
            }

            if (!this.Size.IsEmpty)
            {
                EnforceSplitterPosition();
            }
        }

        /// <summary>
        /// Stores the new position after a drag; SavePanelSettings writes it only in Split mode.
        /// </summary>
        private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            SavePanelSettings();
        }

        /// <summary>
        /// Check the splitter position to make sure things aren't 
        /// un-drawable and fix them up if they are
        /// </summary>
        /// <returns></returns>
        private void EnforceSplitterPosition()
        {
            Size size = this.Size;
            int height = size.Height;

            //If the distance from the bottom of the splitter to the bottom of the map editor is less that the minimum
            //extra, move the splitter so that they are the same.
            if (height - splitter1.Location.Y < splitter1.MinExtra)
            {
                splitter1.SplitPosition = this.Size.Height - splitter1.MinExtra;
                return;
            }
            //If the top of the splitter is less than the minimun extra to to the top of the editor, move the splitter
            //so that they are the same
            if (splitter1.Location.Y < splitter1.MinExtra)
            {
                splitter1.SplitPosition = splitter1.MinExtra;
            }
            return;
        }

        /// <summary>
        /// Clicking a sub-editor moves focus to the scroll panel; the four handlers below do the
        /// same for the other sections.
        /// </summary>
        private void mapProperties1_Click(object sender, System.EventArgs e)
        {
            this.customScrollPanelMapEditor.Focus();
        }

        private void layerList1_Click(object sender, System.EventArgs e)
        {
            this.customScrollPanelMapEditor.Focus();
        }

        private void baseMapEditor_Click(object sender, System.EventArgs e)
        {
            this.customScrollPanelMapEditor.Focus();
        }

        private void preCacheTilesConfig_Click(object sender, System.EventArgs e)
        {
            this.customScrollPanelMapEditor.Focus();
        }

        private void watermarkInstanceCollectionEditor_Click(object sender, System.EventArgs e)
        {
            this.customScrollPanelMapEditor.Focus();
        }

        /// <summary>
        /// Uses the bottom edge of the watermark section as the needed scroll height. When
        /// collapsed, it adds CollapsedSize height instead of Height; for example, Top 1200 with an
        /// expanded height of 527 gives 1727.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {
            if (watermarkCollapsiblePanel.Expanded)
            {
                customScrollPanelMapEditor.MinCustomScrollHeight = watermarkCollapsiblePanel.Top + watermarkCollapsiblePanel.Height;
            }
            else
            {
                customScrollPanelMapEditor.MinCustomScrollHeight = watermarkCollapsiblePanel.Top + watermarkCollapsiblePanel.CollapsedSize.Height;
            }
        }

        /// <summary>
        /// Keeps the scroll panel's inner size in step when the section container grows or shrinks.
        /// </summary>
        private void propertyAndLayerPanel_SizeChanged(object sender, EventArgs e)
        {
            customScrollPanelMapEditor.EnforcePanelInnerSize();
        }

        /// <summary>
        /// Writes the live model directly; unlike SaveMap, it has no try/catch, so errors reach the
        /// caller.
        /// </summary>
        public override void WriteXmlToFile(string filePath)
        {
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.WriteToFile(filePath, this.map);
        }



        /// <summary>
        /// Has a side effect: it recomputes hasValidExtents, which OpenOnIdle relies on. Any single
        /// non-zero coordinate counts, so (0,0,10,0) is valid. The link is enabled only in Split
        /// mode with valid extents.
        /// </summary>
        private void UpdateSetExtentsLinkVisibility()
        {
            hasValidExtents = false;
            if (this.map != null)
            {
                MdfBox2D extents = mapEditorPreview.GetExtents(map.CoordinateSystem);
                if ((extents.MinX != 0.0) || (extents.MinY != 0.0) || (extents.MaxX != 0.0) || (extents.MaxY != 0.0))
                {
                    hasValidExtents = true;
                }
            }

            if ((this.panelViewMode == PanelViewMode.Split) && (hasValidExtents == true))
            {
                this.mapProperties1.SetExtentsEnabled = true;
            }
            else
            {
                this.mapProperties1.SetExtentsEnabled = false;
            }
        }

        /// <summary>
        /// A scale above 0 enables the base map's scale links; 0 or a negative scale disables them.
        /// </summary>
        private void UpdateSetZoomLinkVisibility()
        {
            double scale = mapEditorPreview.MapScale;
            baseMapEditor.EnableScaleLinks(scale > 0.0 ? true : false);
        }

        /// <summary>
        /// Returns the current map scale for the given map in the MapEditor preview pane.
        /// </summary>
        /// <returns></returns>
        public double GetCurrentZoomScale()
        {
            // The same preview scale that decides whether the zoom links are enabled.
            return mapEditorPreview.MapScale;
        }

        #region Event Handlers
        //these are excluded in the test, and they can happen on an unsual order.  Generally we execute when idle in the first time,
        //but when we reload it's an event.  If we reload, but were still idling our last reload, we've kind of borked everything
        //and weird stuff starts to happen.  we de-reg, then re-reg just to make sure we wait for idle.
        private void mapEditorPreview_MapReloaded()
        {
            // A reload while OpenOnIdle is still subscribed changes nothing, so firstIdle keeps
            // its value and one-time setup is not repeated. Otherwise the full setup, including
            // LoadPanelSettings and any pending pre-cache open, runs again on the next idle.
            if (openOnIdleRunning == false)
            {
                //try to force the loop through
                firstIdle = true;
                //set the validation to false to truely force the loop through
                hasValidExtents = false;
                //re-reg, this should force the loop
                System.Windows.Forms.Application.Idle += new EventHandler(OpenOnIdle);
                openOnIdleRunning = true;
            }
        }
        #endregion //Event Handlers
    }
}
