/*
 * Provides a layer-definition editor control that pairs a scrollable stack of collapsible editing
 * panels (properties, style, watermarks) with a preview panel, split by a draggable splitter whose
 * layout and expanded states persist as user preferences. A layer reaches the editor through Open,
 * which parses or builds a LayerDefinition and defers assigning it until the application is next
 * idle. Assigning the Layer property pushes the definition into the properties child control,
 * which holds it, then builds a data-source helper and shows or hides the style, watermark and
 * preview parts depending on that helper and on the referenced resource. Static helpers read a
 * layer resource from the site, upgrading older layer XML, and compute a layer's extents and
 * coordinate system from its feature or drawing source. SaveLayer and WriteXmlToFile serialize the
 * current layer back out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.Gis.Utility;
using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    public class LayerEditor : ResourceControl
    {
        #region constants
        private const string HELP_FILE = "markup_ellipse.htm";
        private const string PROP_RESOURCEID = "ResourceId";
        private const string PROP_MINSCALE = "MinScale";
        private const string PROP_MAXSCALE = "MaxScale";
        private const string PROP_SHEET = "Sheet";
        private const string PROP_LAYERFILTER = "LayerFilter";
        private const string PROP_FILTER = "Filter";
        private const string PROP_URL = "Url";
        private const string PROP_MAPTIP = "ToolTip";
        private const string PROP_FEATURECLASS = "FeatureClass";
        private const string PROP_GEOMETRY = "Geometry";
        private const string PROP_PROPERTYMAPPINGS = "PropertyMappings";

        /// <summary>
        /// The four defaults form the starting box that GetLayerInfo and GetLayerExtents return
        /// when no extents can be computed; all four are 0.0, so that box has zero width and
        /// height.
        /// </summary>
        private const double DefaultMinX = 0.0;
        private const double DefaultMinY = 0.0;
        private const double DefaultMaxX = 0.0;
        private const double DefaultMaxY = 0.0;
        #endregion

        /// <summary>
        /// Child control that holds the edited LayerDefinition; the Layer property reads and writes
        /// straight through to it, so it is the single place the current layer lives.
        /// </summary>
        private LayerPropertiesAndSetup layerPropertiesAndSetup1;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.StyleEditor styleEditor;
        private CollapsiblePanel layerEditor_collapsiblePanel;
        private CollapsiblePanel style_collapsiblePanel;
        private CollapsiblePanel layerPreview_collapsiblePanel;
        private System.Windows.Forms.LinkLabel style_linkLabel;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel layerEditor_panel;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Preview pane; it is enabled, and given a back-reference to this editor, only when a
        /// layer with a valid data-source helper and a resolved resource is assigned.
        /// </summary>
        private LayerEditorPreview layerEditorPreview;

        /// <summary>
        /// False until LoadPanelSettings has run; while false, SavePanelSettings writes nothing, so
        /// layout changes during construction cannot overwrite stored preferences.
        /// </summary>
        private bool panelSettingsLoaded;
        /// <summary>
        /// True only while the constructor runs; the PanelViewMode setter checks it to skip reading
        /// the stored split position before the control has a real size.
        /// </summary>
        private bool constructing;
        private HelpProvider helpProvider;

        private CollapsiblePanel settings_collapsiblePanel;
        private System.Windows.Forms.LinkLabel settings_linkLabel;

        /// <summary>
        /// Controls which parts of the designer are visible.
        /// </summary>
        private PanelViewMode panelViewMode;

        /// <summary>
        /// A helper that lets us build expression editor data modellers for this layer
        /// </summary>
        private DataSourceHelper dataSourceHelper;
        private CollapsiblePanel watermarkCollapsiblePanel;
        private WatermarkInstanceCollectionEditor watermarkInstanceCollectionEditor;
        private System.Windows.Forms.LinkLabel watermarkLink;

        /// <summary>
        /// The layer loaded by Open, assigned to the editor once the application is idle.
        /// </summary>
        private LayerDefinition layerOpened;
   
        /// <summary>
        /// Builds the child controls, restores the preferred view mode and subscribes to
        /// Application.Idle so the style editor's enabled state is kept in step with the data setup
        /// panel.
        /// </summary>
        public LayerEditor()
        {
            // Set before InitializeComponent so that any PanelViewMode assignment made during
            // construction skips the Split branch's preference lookup.
            this.constructing = true;
            InitializeComponent();

            this.panelSettingsLoaded = false;
            // Hides the data setup part until a layer backed by a known resource type is assigned
            // in the Layer setter.
            this.layerPropertiesAndSetup1.ShowDataSetup(ResourceType.ValueNotSet);

            // Starting from None guarantees the assignment below differs from the current value,
            // because the setter returns early when the mode is unchanged and would otherwise skip
            // the layout switch.
            this.panelViewMode = PanelViewMode.None;

            try
            {
                // The preference is stored as the enum member's name, for example "TopOnly", and
                // Enum.Parse turns it back into the member; a missing or unrecognised name throws
                // and the catch falls back to Split.
                string value = Preference.LayerEditor.PanelViewMode.Value;
                this.PanelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), value);
            }
            catch (Exception)
            {
                this.PanelViewMode = PanelViewMode.Split;
            }

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            // Application.Idle is a static event, so this subscription outlives the control unless
            // Dispose removes it.
            Application.Idle += new EventHandler(this.Application_Idle);
            
            this.constructing = false;
            // Stays null until the Layer setter assigns a vector, grid or drawing layer and
            // InitializeDataSourceHelper creates a helper for it.
            this.dataSourceHelper = null;
        }
      
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Removing the handler from the static event stops Application_Idle from running
                // against a disposed control and lets the control be collected; a new delegate
                // built from the same method and target removes the earlier subscription.
                Application.Idle -= new EventHandler(this.Application_Idle);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerEditor));
            this.settings_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.layerPropertiesAndSetup1 = new Autodesk.MisaLor.Studio.UI.LayerEditor.LayerPropertiesAndSetup();
            this.style_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.styleEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.StyleEditor();
            this.layerPreview_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.layerEditorPreview = new Autodesk.MisaLor.Studio.UI.LayerEditor.LayerEditorPreview();
            this.layerEditor_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkLink = new System.Windows.Forms.LinkLabel();
            this.layerEditor_panel = new System.Windows.Forms.Panel();
            this.watermarkCollapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkInstanceCollectionEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkInstanceCollectionEditor();
            this.style_linkLabel = new System.Windows.Forms.LinkLabel();
            this.settings_linkLabel = new System.Windows.Forms.LinkLabel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.settings_collapsiblePanel.SuspendLayout();
            this.style_collapsiblePanel.SuspendLayout();
            this.layerPreview_collapsiblePanel.SuspendLayout();
            this.layerEditor_collapsiblePanel.SuspendLayout();
            this.layerEditor_panel.SuspendLayout();
            this.watermarkCollapsiblePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // settings_collapsiblePanel
            // 
            this.settings_collapsiblePanel.CollapsedSize = new System.Drawing.Size(742, 18);
            this.settings_collapsiblePanel.Controls.Add(this.layerPropertiesAndSetup1);
            resources.ApplyResources(this.settings_collapsiblePanel, "settings_collapsiblePanel");
            this.settings_collapsiblePanel.HelpKeyword = null;
            this.settings_collapsiblePanel.Name = "settings_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.settings_collapsiblePanel, ((bool)(resources.GetObject("settings_collapsiblePanel.ShowHelp"))));
            this.settings_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(742, 584);
            this.settings_collapsiblePanel.ExpandedChanged += new System.EventHandler(this.settings_collapsiblePanel_ExpandedChanged);
            // 
            // layerPropertiesAndSetup1
            // 
            resources.ApplyResources(this.layerPropertiesAndSetup1, "layerPropertiesAndSetup1");
            this.helpProvider.SetHelpNavigator(this.layerPropertiesAndSetup1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("layerPropertiesAndSetup1.HelpNavigator"))));
            this.layerPropertiesAndSetup1.Name = "layerPropertiesAndSetup1";
            this.helpProvider.SetShowHelp(this.layerPropertiesAndSetup1, ((bool)(resources.GetObject("layerPropertiesAndSetup1.ShowHelp"))));
            this.layerPropertiesAndSetup1.LayerLoadEvent += new Autodesk.MisaLor.Studio.UI.LayerEditor.LayerLoadEventHandler(this.layerPropertiesAndSetup1_LayerLoadEvent);
            this.layerPropertiesAndSetup1.SizeChanged += new System.EventHandler(this.layerPropertiesAndSetup1_SizeChanged);
            // 
            // style_collapsiblePanel
            // 
            this.style_collapsiblePanel.CollapsedSize = new System.Drawing.Size(742, 18);
            this.style_collapsiblePanel.Controls.Add(this.styleEditor);
            resources.ApplyResources(this.style_collapsiblePanel, "style_collapsiblePanel");
            this.style_collapsiblePanel.HelpKeyword = "HelpID_StyleEditor_StyleEditor.htm";
            this.style_collapsiblePanel.Name = "style_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.style_collapsiblePanel, ((bool)(resources.GetObject("style_collapsiblePanel.ShowHelp"))));
            this.style_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(742, 512);
            this.style_collapsiblePanel.ExpandedChanged += new System.EventHandler(this.style_collapsiblePanel_ExpandedChanged);
            // 
            // styleEditor
            // 
            resources.ApplyResources(this.styleEditor, "styleEditor");
            this.helpProvider.SetHelpKeyword(this.styleEditor, resources.GetString("styleEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.styleEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("styleEditor.HelpNavigator"))));
            this.styleEditor.Name = "styleEditor";
            this.helpProvider.SetShowHelp(this.styleEditor, ((bool)(resources.GetObject("styleEditor.ShowHelp"))));
            this.styleEditor.SizeChanged += new System.EventHandler(this.styleEditor_SizeChanged);
            // 
            // layerPreview_collapsiblePanel
            // 
            this.layerPreview_collapsiblePanel.BackColor = System.Drawing.Color.White;
            this.layerPreview_collapsiblePanel.CollapsedSize = new System.Drawing.Size(755, 18);
            this.layerPreview_collapsiblePanel.Controls.Add(this.layerEditorPreview);
            resources.ApplyResources(this.layerPreview_collapsiblePanel, "layerPreview_collapsiblePanel");
            this.layerPreview_collapsiblePanel.FancyCaptionBackground = false;
            this.layerPreview_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Preview;
            this.layerPreview_collapsiblePanel.HelpKeyword = "HelpID_LayerEditor_LayerGraphicView.htm";
            this.layerPreview_collapsiblePanel.Name = "layerPreview_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.layerPreview_collapsiblePanel, ((bool)(resources.GetObject("layerPreview_collapsiblePanel.ShowHelp"))));
            this.layerPreview_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(755, 424);
            this.layerPreview_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // layerEditorPreview
            // 
            resources.ApplyResources(this.layerEditorPreview, "layerEditorPreview");
            this.helpProvider.SetHelpKeyword(this.layerEditorPreview, resources.GetString("layerEditorPreview.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.layerEditorPreview, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("layerEditorPreview.HelpNavigator"))));
            this.layerEditorPreview.LayerEditor = null;
            this.layerEditorPreview.Name = "layerEditorPreview";
            this.helpProvider.SetShowHelp(this.layerEditorPreview, ((bool)(resources.GetObject("layerEditorPreview.ShowHelp"))));
            // 
            // layerEditor_collapsiblePanel
            // 
            this.layerEditor_collapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.layerEditor_collapsiblePanel.CollapsedSize = new System.Drawing.Size(755, 18);
            this.layerEditor_collapsiblePanel.Controls.Add(this.watermarkLink);
            this.layerEditor_collapsiblePanel.Controls.Add(this.layerEditor_panel);
            this.layerEditor_collapsiblePanel.Controls.Add(this.style_linkLabel);
            this.layerEditor_collapsiblePanel.Controls.Add(this.settings_linkLabel);
            resources.ApplyResources(this.layerEditor_collapsiblePanel, "layerEditor_collapsiblePanel");
            this.layerEditor_collapsiblePanel.FancyCaptionBackground = false;
            this.layerEditor_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Edit;
            this.layerEditor_collapsiblePanel.HelpKeyword = "HelpID_LayerEditor.htm";
            this.layerEditor_collapsiblePanel.Name = "layerEditor_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.layerEditor_collapsiblePanel, ((bool)(resources.GetObject("layerEditor_collapsiblePanel.ShowHelp"))));
            this.layerEditor_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(755, 1652);
            this.layerEditor_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // watermarkLink
            // 
            this.watermarkLink.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.watermarkLink, "watermarkLink");
            this.watermarkLink.BackColor = System.Drawing.Color.Transparent;
            this.watermarkLink.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.Name = "watermarkLink";
            this.helpProvider.SetShowHelp(this.watermarkLink, ((bool)(resources.GetObject("watermarkLink.ShowHelp"))));
            this.watermarkLink.TabStop = true;
            this.watermarkLink.UseCompatibleTextRendering = true;
            this.watermarkLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.watermarkLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.watermarkLink_LinkClicked);
            // 
            // layerEditor_panel
            // 
            resources.ApplyResources(this.layerEditor_panel, "layerEditor_panel");
            this.layerEditor_panel.Controls.Add(this.watermarkCollapsiblePanel);
            this.layerEditor_panel.Controls.Add(this.style_collapsiblePanel);
            this.layerEditor_panel.Controls.Add(this.settings_collapsiblePanel);
            this.layerEditor_panel.Name = "layerEditor_panel";
            this.helpProvider.SetShowHelp(this.layerEditor_panel, ((bool)(resources.GetObject("layerEditor_panel.ShowHelp"))));
            // 
            // watermarkCollapsiblePanel
            // 
            this.watermarkCollapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.watermarkCollapsiblePanel.CollapsedSize = new System.Drawing.Size(742, 18);
            this.watermarkCollapsiblePanel.Controls.Add(this.watermarkInstanceCollectionEditor);
            resources.ApplyResources(this.watermarkCollapsiblePanel, "watermarkCollapsiblePanel");
            this.watermarkCollapsiblePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.watermarkCollapsiblePanel.HelpKeyword = "HelpID_layer_editor_watermark_tab.htm";
            this.watermarkCollapsiblePanel.Name = "watermarkCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.watermarkCollapsiblePanel, ((bool)(resources.GetObject("watermarkCollapsiblePanel.ShowHelp"))));
            this.watermarkCollapsiblePanel.UncollapsedSize = new System.Drawing.Size(742, 527);
            this.watermarkCollapsiblePanel.ExpandedChanged += new System.EventHandler(this.watermarkCollapsiblePanel_ExpandedChanged);
            // 
            // watermarkInstanceCollectionEditor
            // 
            this.watermarkInstanceCollectionEditor.CollectionGroupLabel = "Watermark associated with this layer definition";
            resources.ApplyResources(this.watermarkInstanceCollectionEditor, "watermarkInstanceCollectionEditor");
            this.helpProvider.SetHelpKeyword(this.watermarkInstanceCollectionEditor, resources.GetString("watermarkInstanceCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.watermarkInstanceCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("watermarkInstanceCollectionEditor.HelpNavigator"))));
            this.watermarkInstanceCollectionEditor.Name = "watermarkInstanceCollectionEditor";
            this.helpProvider.SetShowHelp(this.watermarkInstanceCollectionEditor, ((bool)(resources.GetObject("watermarkInstanceCollectionEditor.ShowHelp"))));
            // 
            // style_linkLabel
            // 
            this.style_linkLabel.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.style_linkLabel.BackColor = System.Drawing.Color.Transparent;
            this.style_linkLabel.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.style_linkLabel, "style_linkLabel");
            this.style_linkLabel.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.style_linkLabel.Name = "style_linkLabel";
            this.helpProvider.SetShowHelp(this.style_linkLabel, ((bool)(resources.GetObject("style_linkLabel.ShowHelp"))));
            this.style_linkLabel.TabStop = true;
            this.style_linkLabel.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.style_linkLabel.Click += new System.EventHandler(this.style_linkLabel_Click);
            // 
            // settings_linkLabel
            // 
            this.settings_linkLabel.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.BackColor = System.Drawing.Color.Transparent;
            this.settings_linkLabel.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.settings_linkLabel, "settings_linkLabel");
            this.settings_linkLabel.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.Name = "settings_linkLabel";
            this.helpProvider.SetShowHelp(this.settings_linkLabel, ((bool)(resources.GetObject("settings_linkLabel.ShowHelp"))));
            this.settings_linkLabel.TabStop = true;
            this.settings_linkLabel.UseCompatibleTextRendering = true;
            this.settings_linkLabel.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.Click += new System.EventHandler(this.settings_linkLabel_Click);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProvider.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // LayerEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.layerEditor_collapsiblePanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.layerPreview_collapsiblePanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "LayerEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeChanged += new System.EventHandler(this.LayerEditor_SizeChanged);
            this.settings_collapsiblePanel.ResumeLayout(false);
            this.style_collapsiblePanel.ResumeLayout(false);
            this.layerPreview_collapsiblePanel.ResumeLayout(false);
            this.layerEditor_collapsiblePanel.ResumeLayout(false);
            this.layerEditor_collapsiblePanel.PerformLayout();
            this.layerEditor_panel.ResumeLayout(false);
            this.watermarkCollapsiblePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Returns the type of resource this editor supports editing.
        /// </summary>
        public override ResourceType ResourceType
        {
            // Fixed to LayerDefinition; the base ResourceControl uses this to know which resource
            // kind this editor handles.
            get { return ResourceType.LayerDefinition; }
        }

        /// <summary>
        /// Finishes pending edit operations in controls with an editor
        /// </summary>
        public override void EndEditing()
        {
            // Each child is asked in turn to commit its pending edit, so values being typed into
            // any of the three editors reach the layer before it is saved or serialized.
            this.layerPropertiesAndSetup1.EndEditing();
            this.styleEditor.EndEditing();
			this.watermarkInstanceCollectionEditor.EndEditing();
        }

        /// <summary>
        /// Checks for control editing in progress.
        /// </summary>
        /// <returns>
        /// True if the LayerEditor or its child controls are in an
        /// editing state.
        /// </returns>
        public override bool IsEditing()
        {
            // Short-circuits: the style editor and the watermark list are only asked when the
            // properties panel is not editing.
            return this.layerPropertiesAndSetup1.IsEditing()
                    || this.styleEditor.IsEditing()
					|| this.watermarkInstanceCollectionEditor.IsEditingItem;
        }
        
        /// <summary>
        /// Serializes the current layer to a temporary file and hands the site a read stream over
        /// that file; nothing happens when either the editor has no layer or layerInfo is null.
        /// </summary>
        public void SaveLayer(LayerInfo layerInfo)
        {
            if (this.Layer != null && layerInfo != null)
            {
                try
                {
                    // The argument true is passed to the layer's own Serialize; the resulting XML
                    // is what the site receives and what WriteXmlToFile writes.
                    string xml = this.Layer.Serialize(true);
                    string temp = Path.GetTempFileName();
                    File.WriteAllText(temp, xml);

                    //Let the site do the serialization
                    Stream stream = File.OpenRead(temp);
                    // The site reads the layer XML from this stream; any failure in serializing,
                    // writing or saving is caught below and passed to the site explorer's error
                    // handler rather than thrown to the caller.
                    layerInfo.Save(stream);
                    stream.Close();
                }
                catch (System.Exception ex)
                {
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
                }
            }
        }

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            // The explicit cast throws InvalidCastException if the base class passes a destination
            // that is not a LayerInfo.
            SaveLayer((LayerInfo)destination);
        }

        /// <summary>
        /// Controls which part(s) of the XML layer definition editor are visible.
        /// </summary>
        public override PanelViewMode PanelViewMode
        {
            get
            {
                return this.panelViewMode;
            }
            // Rejects None, ignores an unchanged value, otherwise reconfigures docking and
            // visibility for the new mode and then persists the panel settings.
            set
            {
                if (value == PanelViewMode.None)
                {
                    // None is only valid as the constructor's starting value; callers must pick
                    // Split, BottomOnly or TopOnly.
                    throw new ArgumentException();
                }

                // No effect if the new mode == the current mode
                if (this.panelViewMode == value)
                {
                    return;
                }
                
                this.panelViewMode = value;

                switch (this.panelViewMode)
                {
                    case PanelViewMode.Split:
                        {
                            // Split shows both panels with the preview docked at the bottom and
                            // the splitter between them.
                            this.splitter1.Visible = true;
                            this.layerPreview_collapsiblePanel.Dock = DockStyle.Bottom;
                            this.layerEditor_collapsiblePanel.Visible = true;
                            this.layerPreview_collapsiblePanel.Visible = true;

                            // Clamps the current splitter position to the control's height before
                            // the stored position is applied.
                            this.EnforceSplitterPosition();

                            if (!this.constructing)
                            {
                                try
                                {
                                    // Skipped during construction; LoadPanelSettings applies the
                                    // same stored position later, once the editor has been opened,
                                    // with the same 360 fallback.
                                    this.splitter1.SplitPosition = Preference.LayerEditor.SplitPosition.Value;
                                }
                                catch (Exception)
                                {
                                    this.splitter1.SplitPosition = 360;
                                }
                            }
                            break;
                        }
                    case PanelViewMode.BottomOnly:
                        {
                            this.splitter1.Visible = false;
                            // BottomOnly makes the preview fill the whole control and hides the
                            // editing panel.
                            this.layerPreview_collapsiblePanel.Dock = DockStyle.Fill;
                            this.layerEditor_collapsiblePanel.Visible = false;
                            this.layerPreview_collapsiblePanel.Visible = true;
                            break;
                        }
                    case PanelViewMode.TopOnly:
                        {
                            // TopOnly hides the preview; the editing panel keeps its own docking,
                            // so it takes the space the preview leaves.
                            this.splitter1.Visible = false;
                            this.layerPreview_collapsiblePanel.Visible = false;
                            this.layerEditor_collapsiblePanel.Visible = true;
                            break;
                        }
                }

                // Persists the new mode's layout; before LoadPanelSettings has run this call
                // writes nothing.
                this.SavePanelSettings();
            }
        }

        /// <summary>
        /// Reads a layer resource's XML and returns it as a LayerDefinition, or null when the
        /// resource is null or yields empty XML; exceptions from reading or parsing reach the
        /// caller, and the stream is closed either way.
        /// </summary>
        public static LayerDefinition GetLayerFromResource(LayerInfo layerResource)
        {
            LayerDefinition layer = null;
            if (layerResource != null)
            {
                Stream stream = new MemoryStream();
                try
                {
                    layerResource.Open(stream);
                    StreamReader rdr = new StreamReader(stream);
                    string layerXml = rdr.ReadToEnd();

                    //Support old layer definitions
                    MdfSax2Parser p = new MdfSax2Parser();
                    // The SAX parser is used to recognise older layer XML; when it succeeds, the
                    // XML is replaced by a re-serialization of the first of the drawing, grid or
                    // vector layers it found, checked in that order.
                    p.ParseString(layerXml);
                    if (p.Succeeded)
                    {
                        MdfLayerDefinition drawingLayer = p.DrawingLayer;
                        MdfLayerDefinition gridLayer = p.GridLayer;
                        MdfLayerDefinition featureLayer = p.VectorLayer;
                        if (drawingLayer != null)
                        {
                            layerXml = p.SerializeToXML(drawingLayer, null);
                        }
                        else if (gridLayer != null)
                        {
                            layerXml = p.SerializeToXML(gridLayer, null);
                        }
                        else if (featureLayer != null)
                        {
                            layerXml = p.SerializeToXML(featureLayer, null);
                        }
                    }

                    // Empty XML gives a null result rather than an empty LayerDefinition.
                    if (layerXml.Length > 0)
                    {
                        layer = new LayerDefinition(layerXml);
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
                finally
                {
                    // The finally block closes the memory stream whether parsing succeeded or the
                    // exception was rethrown.
                    stream.Close();
                }
            }

            return layer;
        }


        /// <summary>
        /// Gets the extent of the assigned (data) layer. Also returns the name of the
        /// coordinate system and determines whether the layer is a drawing or feature layer.
        /// </summary>
        public static bool GetLayerInfo(
            string layerPath,
            out MdfBox2D extents,
            out string layerCoordsys,
            out bool isGridLayer)
        {
            // Every out value is set first, so a caller always receives defined values even when
            // the body throws and the catch at the end swallows the exception.
            bool success = false;
            extents = new MdfBox2D(DefaultMinX, DefaultMinY, DefaultMaxX, DefaultMaxY);
            layerCoordsys = null;
            isGridLayer = false;

            try
            {
                LayerDefinition layer = null;
                // A null or empty path leaves layer null, and the method returns false with the
                // default extents.
                if (layerPath != null && layerPath.Length > 0)
                {
                    ResourceInfo layerResource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layerPath);
                    LayerInfo l = layerResource as LayerInfo;
                    layer = GetLayerFromResource(l);
                }
                if (layer != null)
                {
                    // isGridLayer is reported as soon as the layer is read, even if the extent
                    // lookup below later fails.
                    isGridLayer = layer.BaseLayerDefinition is GridLayerDefinition;
                    if (layer.BaseLayerDefinition is VectorLayerDefinition || isGridLayer)
                    {
                        VectorLayerDefinition vectorLayer = layer.BaseLayerDefinition as VectorLayerDefinition;
                        GridLayerDefinition gridLayer = layer.BaseLayerDefinition as GridLayerDefinition;
                        // Exactly one of vectorLayer and gridLayer is non-null here, because of
                        // the type check above, so the ternaries pick the resource id, feature
                        // class name and geometry name from whichever applies.
                        string featureSourcePath = (vectorLayer != null) ? vectorLayer.ResourceId : gridLayer.ResourceId;
                        string fcName = (vectorLayer != null) ? vectorLayer.FeatureName : gridLayer.FeatureName;
                        string geomName = (vectorLayer != null) ? vectorLayer.Geometry : gridLayer.Geometry;
                        FeatureProperty geometry = null;
                        FeatureClass fClass;
                        try
                        {
                            // Finds the feature class and its geometry property so the geometry's
                            // spatial context can be matched below; any failure is swallowed and
                            // simply leaves geometry null, which falls back to the default
                            // context.
                            fClass = StyleInit.FindBestFeatureClass(featureSourcePath, fcName);
                            geometry = (fClass == null) ? null : StyleInit.FindBestGeometry(geomName, fClass, FeatureGeometryType.GeometryType_Surface);
                        }
                        catch (System.Exception)
                        {
                        }
                        string spatialContextName = (geometry == null) ? null : geometry.SpatialContextAssociation;

                        if (featureSourcePath != null && featureSourcePath.Length > 0)
                        {
                            ResourceInfo resource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(featureSourcePath);
                            FeatureSourceInfo feature = resource as FeatureSourceInfo;
                            // The cast uses 'as', so this line expects the path to name a feature
                            // source; the whole method's catch turns any failure here into a false
                            // result.
                            if (feature.Exists)
                            {
                                MemoryStream ms = new MemoryStream();
                                // The spatial contexts come back as XML in the memory stream and
                                // are deserialized into an FdoSpatialContextList.
                                feature.GetSpatialContexts(ms);

                                XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                                FdoSpatialContextList scl = (FdoSpatialContextList)ser.Deserialize(ms);
                                int ctxPos = 0;

                                // Default context: the first spatial context with a non-empty
                                // coordinate system name. If every name is empty, the first
                                // context is used.
                                while (ctxPos < scl.SpatialContext.Length &&
                                       scl.SpatialContext[ctxPos].CoordinateSystemName == "")
                                {
                                    ++ctxPos;
                                }
                                if (ctxPos == scl.SpatialContext.Length)
                                {
                                    ctxPos = 0;
                                }

                                // A context whose name matches the geometry's spatial context
                                // association overrides the default. For example, with contexts
                                // named A (coordinate system name empty) and B (non-empty), the
                                // default is index 1, but a geometry associated with A selects
                                // index 0.
                                if (spatialContextName != null)
                                {
                                    for (int i = 0; i < scl.SpatialContext.Length; ++i)
                                    {
                                        if (scl.SpatialContext[i].Name == spatialContextName)
                                        {
                                            ctxPos = i;
                                            break;
                                        }
                                    }
                                }

                                // With no contexts at all, nothing below runs, so layerCoordsys
                                // stays null and the method returns false.
                                if (scl.SpatialContext.Length > 0)
                                {
                                    FdoSpatialContextListSpatialContext sc = scl.SpatialContext[ctxPos];
                                    layerCoordsys = sc.CoordinateSystemWkt;

                                    double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
                                    // New version
                                    MemoryStream msExtents = new MemoryStream();
                                    string[] names = new string[] { "extents" };
                                    // Asks the server for the aggregate SPATIALEXTENTS of the
                                    // geometry property, wrapped in double quotes; the result is
                                    // read back as a property set whose first property holds the
                                    // extents geometry as text.
                                    string[] computations = new string[] { "SPATIALEXTENTS(\"" + geomName + "\")" };
                                    try
                                    {
                                        // An empty filter string is passed; a failing call is
                                        // swallowed and leaves the stream empty, which sends
                                        // control to the spatial context's own extent instead.
                                        feature.SelectAggregates(fcName, names, computations, "", msExtents);
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    // If the stream has data but cannot be parsed, the coordinates
                                    // stay 0 and the widening below turns them into -0.5 to 0.5 on
                                    // both axes.
                                    if (msExtents.Length > 0)
                                    {
                                        PropertySetType properties = null;
                                        msExtents.Position = 0;
                                        try
                                        {
                                            properties = PropertySetType.Parse(msExtents);
                                            msExtents.Close();
                                        }
                                        catch (System.Exception)
                                        {
                                            properties = null;
                                        }
                                        if (properties != null)
                                        {
                                            if (properties.Properties == null ||
                                            properties.Properties.PropertyCollection == null)
                                            {
                                                properties = null;
                                            }
                                        }
                                        if (properties != null)
                                        {
                                            // Only the first entry of the property collection is
                                            // read, which is the single "extents" aggregate
                                            // requested above.
                                            PropertySetTypePropertiesPropertyCollection property =
                                                (PropertySetTypePropertiesPropertyCollection)
                                                         properties.Properties.PropertyCollection.GetValue(0);
                                            string extentsGeometry = property.Property.Value;
                                            ParseExtentsValues(extentsGeometry, out xMin, out yMin, out xMax, out yMax);
                                        }
                                    }
                                    else if (sc.Extent != null &&
                                             sc.Extent.LowerLeftCoordinate != null &&
                                             sc.Extent.UpperRightCoordinate != null)
                                    {
                                        // The context's lower-left and upper-right coordinates are
                                        // strings; each is parsed with the invariant culture, and
                                        // a value that fails to parse leaves its coordinate at 0.
                                        double.TryParse(sc.Extent.LowerLeftCoordinate.X, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out xMin);
                                        double.TryParse(sc.Extent.LowerLeftCoordinate.Y, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out yMin);
                                        double.TryParse(sc.Extent.UpperRightCoordinate.X, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out xMax);
                                        double.TryParse(sc.Extent.UpperRightCoordinate.Y, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out yMax);
                                    }

                                    //Slightly expand the stupid extents
                                    if (xMin == xMax)
                                    {
                                        // A zero-width range is widened by half a unit each way so
                                        // the box has a non-zero size; for example xMin = xMax = 5
                                        // becomes 4.5 to 5.5.
                                        xMin -= 0.5;
                                        xMax += 0.5;
                                    }
                                    if (yMin == yMax)
                                    {
                                        yMin -= 0.5;
                                        yMax += 0.5;
                                    }

                                    extents = new MdfBox2D(xMin, yMin, xMax, yMax);
                                    // Success means a coordinate system was found; the extents may
                                    // still be the widened zero box if no numbers could be read.
                                    success = layerCoordsys != null;
                                }
                                // The spatial context stream is closed only on this path; the
                                // extents stream is closed only after a successful parse.
                                ms.Close();
                            }
                        }
                    }
                    else if (layer.BaseLayerDefinition is DrawingLayerDefinition)
                    {
                        // For a drawing layer the extents come from the named sheet of the drawing
                        // source, and its coordinate space stands in for the coordinate system.
                        DrawingLayerDefinition drawingLayer = layer.BaseLayerDefinition as DrawingLayerDefinition;
                        ResourceInfo resource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(drawingLayer.ResourceId);
                        DrawingSourceInfo drawing = resource as DrawingSourceInfo;
                        if (drawing.Exists)
                        {
                            DrawingSource source = DrawingSource.Open(drawing);
                            DrawingSource.DrawingSourceSheetExtent sheetExtent = null;
                            foreach (DrawingSource.DrawingSourceSheet sheet in source.Sheet)
                            {
                                // The first sheet whose name equals the layer's Sheet wins; with
                                // no match, success stays false and the default extents are
                                // returned.
                                if (sheet.Name == drawingLayer.Sheet)
                                {
                                    sheetExtent = sheet.Extent;
                                    break;
                                }
                            }
                            if (sheetExtent != null)
                            {
                                extents = new MdfBox2D(sheetExtent.MinX, sheetExtent.MinY, sheetExtent.MaxX, sheetExtent.MaxY);
                                layerCoordsys = source.CoordinateSpace;
                                success = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // True only when a coordinate system was found for a feature or grid layer, or the
            // layer's sheet was found in its drawing source.
            return success;
        }

        // New routine for computing the extents on the server
        private static void ParseExtentsValues(
           string extentsGeometry,
           out double minX, out double minY, out double maxX, out double maxY)
        {
            // Extract the actual coordinates
            int start = extentsGeometry.LastIndexOf("(") + 1;
            int end = extentsGeometry.IndexOf(")", start);
            string extents = extentsGeometry.Substring(start, end - start);
            // Split into space-separated x,y pairs
            string[] coordinates = extents.Split(new char[] { ',' });
            // The first point seeds all four bounds; later points only widen them, so the example
            // above yields minX 1, minY 2, maxX 3, maxY 4.
            bool firstCoordinate = false;
            minX = minY = maxX = maxY = 0;
            foreach (string coordinate in coordinates)
            {
                string coord = coordinate.Trim();
                // Each trimmed pair is split on a single space; the first value becomes the
                // point's X and the second its Y.
                string[] axes = coord.Split(new char[] { ' ' });
                string tempMaxY = axes[0];
                string tempMaxX = axes[1];
                // Create a point
                Point2D xWGSCoordinate = new Point2D(DataConversion.LocaleIndependentStringToDouble(tempMaxY),
                                                 DataConversion.LocaleIndependentStringToDouble(tempMaxX));
                if (!firstCoordinate)
                {
                    minX = maxX = xWGSCoordinate.X;
                    minY = maxY = xWGSCoordinate.Y;
                    firstCoordinate = true;
                }
                else
                {
                    if (xWGSCoordinate.X < minX) minX = xWGSCoordinate.X;
                    if (xWGSCoordinate.Y < minY) minY = xWGSCoordinate.Y;
                    if (xWGSCoordinate.X > maxX) maxX = xWGSCoordinate.X;
                    if (xWGSCoordinate.Y > maxY) maxY = xWGSCoordinate.Y;
                }
            }
        }

        /// <summary>
        /// Same extent and coordinate system lookup as GetLayerInfo, except that the feature class
        /// is located through the supplied data-source helper instead of by path, and no grid flag
        /// is reported. Any exception is swallowed and gives false with the default extents.
        /// </summary>
        public static bool GetLayerExtents(
            DataSourceHelper helper, 
            string layerPath,
            out MdfBox2D extents,
            out string layerCoordsys)
        {
            bool success = false;
            extents = new MdfBox2D(DefaultMinX, DefaultMinY, DefaultMaxX, DefaultMaxY);
            layerCoordsys = null;

            try
            {
                LayerDefinition layer = null;
                if (layerPath != null && layerPath.Length > 0)
                {
                    ResourceInfo layerResource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layerPath);
                    LayerInfo l = layerResource as LayerInfo;
                    layer = GetLayerFromResource(l);
                }
                if (layer != null)
                {
                    if (layer.BaseLayerDefinition is VectorLayerDefinition || layer.BaseLayerDefinition is GridLayerDefinition)
                    {
                        VectorLayerDefinition vectorLayer = layer.BaseLayerDefinition as VectorLayerDefinition;
                        GridLayerDefinition gridLayer = layer.BaseLayerDefinition as GridLayerDefinition;
                        string featureSourcePath = (vectorLayer != null) ? vectorLayer.ResourceId : gridLayer.ResourceId;
                        string fcName = (vectorLayer != null) ? vectorLayer.FeatureName : gridLayer.FeatureName;
                        string geomName = (vectorLayer != null) ? vectorLayer.Geometry : gridLayer.Geometry;
                        FeatureProperty geometry = null;
                        FeatureClass fClass;
                        try
                        {
                            // The helper is cast with 'as', so a drawing helper or null passes
                            // null here; any resulting failure is caught and leaves geometry null,
                            // which falls back to the default spatial context.
                            fClass = StyleInit.FindBestFeatureClass(helper as FeatureSourceHelper, fcName);
                            geometry = (fClass == null) ? null : StyleInit.FindBestGeometry(geomName, fClass, FeatureGeometryType.GeometryType_Surface);
                        }
                        catch (System.Exception)
                        {
                        }
                        string spatialContextName = (geometry == null) ? null : geometry.SpatialContextAssociation;

                        if (featureSourcePath != null && featureSourcePath.Length > 0)
                        {
                            ResourceInfo resource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(featureSourcePath);
                            FeatureSourceInfo feature = resource as FeatureSourceInfo;
                            if (feature.Exists)
                            {
                                MemoryStream ms = new MemoryStream();
                                feature.GetSpatialContexts(ms);

                                XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                                FdoSpatialContextList scl = (FdoSpatialContextList)ser.Deserialize(ms);
                                int ctxPos = 0;

                                // The default context is the first one whose coordinate system
                                // name is non-empty, or index 0 when every name is empty.
                                while (ctxPos < scl.SpatialContext.Length &&
                                       scl.SpatialContext[ctxPos].CoordinateSystemName == "")
                                {
                                    ++ctxPos;
                                }
                                if (ctxPos == scl.SpatialContext.Length)
                                {
                                    ctxPos = 0;
                                }

                                // A context named after the geometry's spatial context association
                                // takes precedence over the default chosen above.
                                if (spatialContextName != null)
                                {
                                    for (int i = 0; i < scl.SpatialContext.Length; ++i)
                                    {
                                        if (scl.SpatialContext[i].Name == spatialContextName)
                                        {
                                            ctxPos = i;
                                            break;
                                        }
                                    }
                                }

                                if (scl.SpatialContext.Length > 0)
                                {
                                    FdoSpatialContextListSpatialContext sc = scl.SpatialContext[ctxPos];
                                    layerCoordsys = sc.CoordinateSystemWkt;

                                    double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
                                    // New version
                                    MemoryStream msExtents = new MemoryStream();
                                    string[] names = new string[] { "extents" };
                                    string[] computations = new string[] { "SPATIALEXTENTS(\"" + geomName + "\")" };
                                    try
                                    {
                                        // Server-side aggregate for the geometry's extents; a
                                        // failure leaves the stream empty and falls back to the
                                        // spatial context's stored extent.
                                        feature.SelectAggregates(fcName, names, computations, "", msExtents);
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    if (msExtents.Length > 0)
                                    {
                                        PropertySetType properties = null;
                                        msExtents.Position = 0;
                                        try
                                        {
                                            properties = PropertySetType.Parse(msExtents);
                                            msExtents.Close();
                                        }
                                        catch(System.Exception)
                                        {
                                            properties = null;
                                        }
                                        if (properties != null)
                                        {
                                            if (properties.Properties == null || 
                                            properties.Properties.PropertyCollection == null)
                                            {
                                                properties = null;
                                            }
                                        }
                                        if (properties != null)
                                        {
                                            // The first property in the returned set holds the
                                            // extents geometry text that ParseExtentsValues reads.
                                            PropertySetTypePropertiesPropertyCollection property = 
                                                (PropertySetTypePropertiesPropertyCollection)
                                                         properties.Properties.PropertyCollection.GetValue(0);
                                            string extentsGeometry = property.Property.Value;
                                            ParseExtentsValues(extentsGeometry, out xMin, out yMin, out xMax, out yMax);
                                        }
                                    }
                                    else if (sc.Extent != null &&
                                             sc.Extent.LowerLeftCoordinate != null &&
                                             sc.Extent.UpperRightCoordinate != null)
                                    {
                                        double.TryParse(sc.Extent.LowerLeftCoordinate.X, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out xMin);
                                        double.TryParse(sc.Extent.LowerLeftCoordinate.Y, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out yMin);
                                        double.TryParse(sc.Extent.UpperRightCoordinate.X, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out xMax);
                                        double.TryParse(sc.Extent.UpperRightCoordinate.Y, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out yMax);
                                    }
                                    
                                    //Slightly expand the stupid extents
                                    if (xMin == xMax)
                                    {
                                        xMin -= 0.5;
                                        xMax += 0.5;
                                    }
                                    if (yMin == yMax)
                                    {
                                        yMin -= 0.5;
                                        yMax += 0.5;
                                    }
                                    
                                    extents = new MdfBox2D(xMin, yMin, xMax, yMax);
                                    // Success follows from finding a coordinate system; extents
                                    // may still be the widened zero box.
                                    success = layerCoordsys != null;
                                }
                                ms.Close();
                            }
                        }
                    }
                    else if (layer.BaseLayerDefinition is DrawingLayerDefinition)
                    {
                        DrawingLayerDefinition drawingLayer = layer.BaseLayerDefinition as DrawingLayerDefinition;
                        ResourceInfo resource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(drawingLayer.ResourceId);
                        DrawingSourceInfo drawing = resource as DrawingSourceInfo;
                        if (drawing.Exists)
                        {
                            DrawingSource source = DrawingSource.Open(drawing);
                            DrawingSource.DrawingSourceSheetExtent sheetExtent = null;
                            foreach (DrawingSource.DrawingSourceSheet sheet in source.Sheet)
                            {
                                // Picks the first sheet whose name matches the layer's Sheet;
                                // without a match, the defaults and false are returned.
                                if (sheet.Name == drawingLayer.Sheet)
                                {
                                    sheetExtent = sheet.Extent;
                                    break;
                                }
                            }
                            if (sheetExtent != null)
                            {
                                extents = new MdfBox2D(sheetExtent.MinX, sheetExtent.MinY, sheetExtent.MaxX, sheetExtent.MaxY);
                                layerCoordsys = source.CoordinateSpace;
                                success = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return success;
        }

        /// <summary>
        /// Prepares the layer to edit and defers assigning it to the Idle handler below. An
        /// existing layer resource is read as is; otherwise a layer is migrated from the supporting
        /// feature or drawing source, and failing that a new vector layer with one scale range is
        /// created.
        /// </summary>
        public override void Open()
        {
            LayerInfo layerResource = ResourceInfo as LayerInfo;
            if (layerResource != null)
            {
                // GetLayerFromResource can throw; nothing here catches that, so a failure to read
                // the resource reaches Open's caller.
                layerOpened = GetLayerFromResource(layerResource);
            }
            else
            {
                try
                {
                    // Initially the type will be set to unsupported; to 
                    // avoid repeated error dialogs we will treat as 
                    // new opened layer with no underlying supporting 
                    // feature/grid/drawing source
                    if (SupportingResource != null && 
                        this.layerPropertiesAndSetup1 != null &&
                        this.layerPropertiesAndSetup1.LayerPropertiesEditor != null)
                    {
                        if (SupportingResource.ResourceType == ResourceType.FeatureSource ||
                            SupportingResource.ResourceType == ResourceType.DrawingSource)
                        {
                            // MigrateLayerSettings builds a layer for the supporting source's
                            // resource id and returns it through layerOpened.
                            this.layerPropertiesAndSetup1.LayerPropertiesEditor.MigrateLayerSettings(
                                                                                            null, 
                                                                                            SupportingResource.ToString(), 
                                                                                            out layerOpened);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // On a migration error the error is reported once and the default layer below
                    // is used instead.
                    layerOpened = null;
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
                }

                if (layerOpened == null)
                {
                    // The default is a vector layer holding a single empty scale range.
                    layerOpened = new LayerDefinition();
                    VectorLayerDefinition basedef = new VectorLayerDefinition();
                    basedef.VectorScaleRanges.Add(new VectorScaleRange());
                    layerOpened.BaseLayerDefinition = basedef;
                }
            }
           
            // Assignment is deferred to the next idle moment; OpenOnIdle applies the stored panel
            // settings before the layer is set.
            Application.Idle += new EventHandler(this.OpenOnIdle);
        }

        private void OpenOnIdle(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribes first so the handler runs once per Open, even if the steps below
                // throw.
                Application.Idle -= new EventHandler(this.OpenOnIdle);
                // Panel settings are restored before the layer is assigned, and this also sets
                // panelSettingsLoaded, which allows later layout changes to be saved.
                this.LoadPanelSettings();
                this.Focus();
                this.Layer = this.layerOpened;
                // The pending layer is cleared once handed to the Layer property, which now holds
                // it through the properties control.
                this.layerOpened = null;
            }
            catch (System.Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
        }

        public override void Close()
        {
            this.layerEditorPreview.Close();
            // Routes through the Layer setter, which hides the style and watermark panels and
            // disables the preview for a null layer.
            this.Layer = null;
        }

        /// <summary>
        /// Hidden from the designer's property grid; the value lives in the properties child
        /// control, so reading it is never stale relative to that control.
        /// </summary>
        [DefaultValue(null), Browsable(false)]
        public LayerDefinition Layer
        {
            get
            {
                return this.layerPropertiesAndSetup1.Layer;
            }
            set
            {
                // Assigning the same instance does nothing, so no panel is rebuilt.
                if (this.Layer != value)
                {
                    ResourceInfo resInfo = null;
                    if (value != null)
                    {
                        // The base layer's resource id names the feature or drawing source; a
                        // blank or whitespace id leaves resInfo null, which keeps the style,
                        // watermark and preview parts switched off below.
                        string featSource = value.BaseLayerDefinition.ResourceId;
                        if (featSource != null && featSource.Trim().Length > 0)
                        {
                            resInfo = this.SiteConnection.NewResourceInfo(featSource);
                        }

                        // Must run before the IsValid checks below, which read the helper; it is
                        // replaced only for a non-null vector, grid or drawing layer.
                        InitializeDataSourceHelper(value);
                    }

                    // The layer may be replaced by a fresh default for the resource's type before
                    // it is stored, so later lines read it back through this.Layer rather than
                    // using value.
                    this.layerPropertiesAndSetup1.Layer = EnsureLayerMatchesResource(resInfo, value);
                   
                    // The style editor is detached and both optional sections hidden first, then
                    // re-enabled below only when their conditions hold.
                    this.styleEditor.Layer = null;
                    this.style_collapsiblePanel.Visible = false;
                    this.style_linkLabel.Visible = false;
                    this.watermarkCollapsiblePanel.Visible = false;
                    this.watermarkLink.Visible = false;

                    setHelpIds();

                    if (resInfo != null && resInfo.Exists && this.Layer != null)
                    {
                        if (this.Layer.BaseLayerDefinition is VectorLayerDefinition || this.Layer.BaseLayerDefinition is GridLayerDefinition)
                        {
                            // The style section appears only for vector or grid layers whose
                            // source resource exists and whose helper reports valid.
                            if ( dataSourceHelper.IsValid ) 
                            {
                               this.style_collapsiblePanel.Visible = true;
                               this.style_linkLabel.Visible = true;
                               this.styleEditor.Layer = this.Layer;
                            }
                        }
                    }

                    if (dataSourceHelper.IsValid && this.Layer != null && resInfo != null)
                    {
                        layerEditorPreview.Enabled = true;
                        // The data setup part is shown for the resource's actual type; otherwise
                        // it is hidden with ValueNotSet.
                        layerPropertiesAndSetup1.ShowDataSetup(resInfo.ResourceType);
                        this.layerEditorPreview.LayerEditor = this;
                    }
                    else
                    {
                        layerEditorPreview.Enabled = false;
                        layerPropertiesAndSetup1.ShowDataSetup(ResourceType.ValueNotSet);
                    }

                    if (resInfo != null && resInfo.Exists && this.Layer != null && dataSourceHelper.IsValid)
                    {
                        watermarkCollapsiblePanel.Visible = true;
                        watermarkLink.Visible = true;

                        if(Layer.BaseLayerDefinition.Watermarks == null)
                        {
                            // A layer without a watermark collection gets an empty one, so the
                            // editor below always has a collection to bind to.
                            Layer.BaseLayerDefinition.Watermarks = new WatermarkInstanceCollection();
                        }

                        // The watermark editor works on a proxy over the layer's own watermark
                        // list, using this resource's site connection, or the application's
                        // connection when no resource is attached.
                        watermarkInstanceCollectionEditor.Model = new ProxyWatermarkInstanceCollection((ResourceInfo == null) ?
                                                                                             MisaLorStudio.GetInstance().SiteConnection :
                                                                                             ResourceInfo.SiteConnection, 
                                                                                             Layer.BaseLayerDefinition.Watermarks.Watermarks);
                    }
                }
            }
        }
        /// <summary>
        /// Points the help keywords at the raster topic for grid layers, the feature-source topic
        /// for vector layers, and the drawing-source topic otherwise; the style panel's keywords
        /// are changed only in the first two cases.
        /// </summary>
        private void setHelpIds()
        {
            if (this.Layer != null && this.Layer.BaseLayerDefinition is GridLayerDefinition)
            {
                this.settings_collapsiblePanel.HelpKeyword = "HelpID_StyleEditor_RasterStyleEditor.htm";
                this.helpProvider.SetHelpKeyword(this.layerPropertiesAndSetup1, "HelpID_StyleEditor_RasterStyleEditor.htm");
                this.style_collapsiblePanel.HelpKeyword = "HelpID_StyleEditor_RasterStyleEditor.htm";
                this.helpProvider.SetHelpKeyword(this.styleEditor, "HelpID_StyleEditor_RasterStyleEditor.htm");
            }
            else if (this.Layer != null && this.Layer.BaseLayerDefinition is VectorLayerDefinition)
            {
                this.settings_collapsiblePanel.HelpKeyword = "HelpID_LayerEditor_FeatureSourceLayer.htm";
                this.helpProvider.SetHelpKeyword(this.layerPropertiesAndSetup1, "HelpID_LayerEditor_FeatureSourceLayer.htm");
                this.style_collapsiblePanel.HelpKeyword = "HelpID_StyleEditor_StyleEditor.htm";
                this.helpProvider.SetHelpKeyword(this.styleEditor, "HelpID_StyleEditor_StyleEditor.htm");
            }
            else
            {
                this.settings_collapsiblePanel.HelpKeyword = "HelpID_LayerEditor_DrawingSourceLayer.htm";
                this.helpProvider.SetHelpKeyword(this.layerPropertiesAndSetup1, "HelpID_LayerEditor_DrawingSourceLayer.htm");
            }
        }

        /// <summary>
        /// Returns the given layer unless the resource exists and the layer's type does not match
        /// it. A drawing source with a null or non-drawing layer gets a new LayerDefinition built
        /// from the resource id; a feature source with a null, non-vector and non-grid layer gets a
        /// new one plus an empty vector scale range.
        /// </summary>
        private LayerDefinition EnsureLayerMatchesResource(ResourceInfo resInfo, LayerDefinition layerDef)
        {
            LayerDefinition result = layerDef;
            //Ensure that if we have a specified resource id, we also have a LayerDefinition
            //object that represents it correctly. This could be the original layer definition
            //if it is of the right type, or the default layer definition for the resource.
            if (resInfo != null && resInfo.Exists)
            {

                if (resInfo.ResourceType == ResourceType.DrawingSource && (layerDef == null || !(layerDef.BaseLayerDefinition is DrawingLayerDefinition)))
                {
                    result = new LayerDefinition(resInfo.ToString());
                }
                else if (resInfo.ResourceType == ResourceType.FeatureSource && (layerDef == null || (!(layerDef.BaseLayerDefinition is VectorLayerDefinition) && !(layerDef.BaseLayerDefinition is GridLayerDefinition))))
                {
                    // The cast to VectorLayerDefinition relies on a LayerDefinition built from a
                    // feature source id having a vector base definition.
                    result = new LayerDefinition(resInfo.ToString());
                    ((VectorLayerDefinition)(result.BaseLayerDefinition)).VectorScaleRanges.Add(new VectorScaleRange());
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the settings panel's stored expanded height equal to the child's height plus the
        /// panel's top and bottom padding, for example 500 + 2 + 2 = 504; the width is unchanged
        /// and nothing is updated while the panel is collapsed.
        /// </summary>
        private void layerPropertiesAndSetup1_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.settings_collapsiblePanel.Expanded)
            {
                int w, h;
                w = this.settings_collapsiblePanel.UncollapsedSize.Width;
                h = this.layerPropertiesAndSetup1.Size.Height +
                    this.settings_collapsiblePanel.DockPadding.Top +
                    this.settings_collapsiblePanel.DockPadding.Bottom;

                this.settings_collapsiblePanel.UncollapsedSize = new Size(w, h);
            }
        }

        /// <summary>
        /// Same height tracking as above, for the style panel and the style editor.
        /// </summary>
        private void styleEditor_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.style_collapsiblePanel.Expanded)
            {
                int w, h;
                w = this.style_collapsiblePanel.UncollapsedSize.Width;
                h = this.styleEditor.Size.Height +
                    this.style_collapsiblePanel.DockPadding.Top +
                    this.style_collapsiblePanel.DockPadding.Bottom;

                this.style_collapsiblePanel.UncollapsedSize = new Size(w, h);
            }
        }

        /// <summary>
        /// The outer panel is expanded first so the inner panel is visible and laid out before it
        /// is expanded and scrolled into view.
        /// </summary>
        private void settings_linkLabel_Click(object sender, System.EventArgs e)
        {
            this.layerEditor_collapsiblePanel.Expanded = true;
            this.settings_collapsiblePanel.Expanded = true;
            this.layerEditor_panel.ScrollControlIntoView(this.settings_collapsiblePanel);
        }

        private void style_linkLabel_Click(object sender, System.EventArgs e)
        {
            this.layerEditor_collapsiblePanel.Expanded = true;
            this.style_collapsiblePanel.Expanded = true;
            this.layerEditor_panel.ScrollControlIntoView(this.style_collapsiblePanel);
        }

        /// <summary>
        /// Same expand-then-scroll sequence as the other link handlers, targeting the watermark
        /// panel.
        /// </summary>
        private void watermarkLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.layerEditor_collapsiblePanel.Expanded = true;
			this.watermarkCollapsiblePanel.Expanded = true;
			this.layerEditor_panel.ScrollControlIntoView(this.watermarkCollapsiblePanel);
        }
        
        private void layerPropertiesAndSetup1_LayerLoadEvent(object sender, LayerLoadEventArgs e)
        {
            // A layer loaded by the properties control goes through the full Layer setter, so the
            // helper and the visibility of every section are rebuilt for it.
            this.Layer = e.Layer;
        }

        /// <summary>
        /// Restores the three panels' expanded states and the splitter position, which falls back
        /// to 360 if the stored value cannot be read or applied, and then allows saving.
        /// </summary>
        private void LoadPanelSettings()
        {
            this.settings_collapsiblePanel.Expanded = Preference.LayerEditor.PropertiesExpanded.Value;
            this.style_collapsiblePanel.Expanded = Preference.LayerEditor.StyleExpanded.Value;
            this.watermarkCollapsiblePanel.Expanded = Preference.LayerEditor.WatermarkExpanded.Value;

            try
            {
                splitter1.SplitPosition = Preference.LayerEditor.SplitPosition.Value;
            }
            catch (Exception)
            {
                splitter1.SplitPosition = 360;
            }

            this.panelSettingsLoaded = true;
        }

        /// <summary>
        /// Writes the expanded states on every call; the split position is stored only in Split
        /// mode, so the hidden splitter's position in other modes never replaces the saved one.
        /// </summary>
        private void SavePanelSettings()
        {
            if (this.panelSettingsLoaded)
            {
                Preference.LayerEditor.PropertiesExpanded.Value = this.settings_collapsiblePanel.Expanded;
                Preference.LayerEditor.StyleExpanded.Value = this.style_collapsiblePanel.Expanded;
                Preference.LayerEditor.WatermarkExpanded.Value = this.watermarkCollapsiblePanel.Expanded;

                if (this.PanelViewMode == PanelViewMode.Split)
                {
                    Preference.LayerEditor.SplitPosition.Value = this.splitter1.SplitPosition;
                }
            }
        }

        /// <summary>
        /// Only after settings are loaded and when a supporting resource is set does an expanded
        /// panel with a stored height under 150 get its height recomputed from the properties
        /// control.
        /// </summary>
        private void settings_collapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            //Fix for layer wondering off into the distance when expanding the properties panel.
            if (this.SupportingResource != null &&
                this.panelSettingsLoaded &&
                this.settings_collapsiblePanel != null &&
                this.settings_collapsiblePanel.Expanded)
            {
                if (settings_collapsiblePanel.UncollapsedSize.Height < 150)
                {
                    //HACK! Force resizing code to be invoked:
                    this.layerPropertiesAndSetup1.ResetHeight();
                }
            }

            this.SavePanelSettings();
        }

        private void style_collapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            this.SavePanelSettings();
        }

        private void watermarkCollapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
        {
            this.SavePanelSettings();
        }

        /// <summary>
        /// Ignored before settings are loaded and when the size is empty; otherwise the splitter is
        /// clamped to the new height before the nudge below.
        /// </summary>
        private void LayerEditor_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.panelSettingsLoaded)
            {
                if (!this.Size.IsEmpty)
                {
                    this.EnforceSplitterPosition();

                    //HACK! The Expander doesn't update while the parent collapsiblePanel is collapsed;
                    //  only on layout. Forcing a layout without also forcing the parent's size to change
                    //  doesn't work either. The end result is that we have to trick the parent into thinking
                    //  it's width has changed, and get it to relayout itself.
                    this.layerEditor_collapsiblePanel.Width += 1;
                    // Restores the original width, so the net size is unchanged and only the
                    // relayout remains.
                    this.layerEditor_collapsiblePanel.Width -= 1;
                }
            }
        }

        /// <summary>
        /// Each splitter drag is persisted immediately through the same preference path.
        /// </summary>
        private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            this.SavePanelSettings();
        }

        /// <summary>
        /// Clamps the splitter using MinExtra at both ends. For example, with height 600, MinExtra
        /// 100 and the splitter at y 550, the gap of 50 is under 100, so SplitPosition becomes 500;
        /// with the splitter at y 40, SplitPosition becomes 100.
        /// </summary>
        private void EnforceSplitterPosition()
        {
            //Max position: keep the top panel at least splitter1.MinExtra in size
            Size s = this.Size;
            if ((s.Height - this.splitter1.Location.Y) < this.splitter1.MinExtra)
            {
                this.splitter1.SplitPosition = this.Size.Height - this.splitter1.MinExtra;
            }
            else
            {
                //Min position: keep the middle panel at least splitter1.MinExtra in size
                if (this.splitter1.Location.Y < this.splitter1.MinExtra)
                {
                    this.splitter1.SplitPosition = this.splitter1.MinExtra;
                }
            }
        }

        /// <summary>
        /// Overwrites the file with the current layer's XML; the Layer property must be non-null
        /// when this is called.
        /// </summary>
        public override void WriteXmlToFile(string filePath)
        {
            string xml = Layer.Serialize(true);
            File.WriteAllText(filePath, xml);
        }

        /// <summary>
        /// Runs on every application idle; for vector and grid layers it copies the data setup
        /// editor's EnableStyleEditor flag onto the style editor, so the style editor follows that
        /// flag without an explicit event.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            if ( this.Layer != null )
            {
                if (this.Layer.BaseLayerDefinition is VectorLayerDefinition || this.Layer.BaseLayerDefinition is GridLayerDefinition )
                {
                    this.styleEditor.Enabled = this.layerPropertiesAndSetup1.FeatureDataSetupEditor.EnableStyleEditor;
                }
            }
        }

        /// <summary>
        /// Only valid when the current layer is a drawing layer whose source can be opened; the
        /// drawing source's coordinate space is passed to the preview for its extent lookup.
        /// </summary>
        public void ShowLayerPreviewExtents()
        {
            DrawingLayerDefinition drawingLayer = this.Layer.BaseLayerDefinition as DrawingLayerDefinition;
            ResourceInfo resource = SiteConnection.NewResourceInfo(drawingLayer.ResourceId);
            DrawingSourceInfo drawing = resource as DrawingSourceInfo;
            DrawingSource source = DrawingSource.Open(drawing);
            this.layerEditorPreview.GetExtents(source.CoordinateSpace);
        }

        /// <summary>
        /// The helper built for the current layer's source, or null before any vector, grid or
        /// drawing layer has been assigned.
        /// </summary>
        public DataSourceHelper DataSourceHelper
        {
            get
            {
                return this.dataSourceHelper;
            }
        }

        /// <summary>
        /// Creates a feature-source helper for vector and grid layers and a drawing-source helper
        /// for drawing layers, both from the base layer's resource id; a null or other layer leaves
        /// the current helper as it is.
        /// </summary>
        private void InitializeDataSourceHelper(LayerDefinition layerDef)
        {
            if ( layerDef != null )
            {
                if ( layerDef.BaseLayerDefinition is VectorLayerDefinition ||
                    layerDef.BaseLayerDefinition is GridLayerDefinition ) 
                {
                    dataSourceHelper = new FeatureSourceHelper(layerDef.BaseLayerDefinition.ResourceId, null, false);
                }
                else if ( layerDef.BaseLayerDefinition is DrawingLayerDefinition ) 
                {
                    dataSourceHelper = new DrawingSourceHelper(layerDef.BaseLayerDefinition.ResourceId, false);
                }
            }            
        }

        /// <summary>
        /// Helper method to get the LayerEditor that owns the specified control
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static LayerEditor FindLayerEditor(Control control)
        {
            // Walks up the Parent chain starting from the control itself, so a LayerEditor passed
            // in is returned unchanged; null is returned when no ancestor is a LayerEditor.
            while (control != null && !(control is LayerEditor))
            {
                control = control.Parent;
            }
            return control as LayerEditor;
        }

        /// <summary>
        /// Exposes the watermark editor so other code can reach the watermark list bound in the
        /// Layer setter.
        /// </summary>
        public WatermarkInstanceCollectionEditor WatermarkList
        {
            get
            {
                return this.watermarkInstanceCollectionEditor;
            }
        }
    }
}
