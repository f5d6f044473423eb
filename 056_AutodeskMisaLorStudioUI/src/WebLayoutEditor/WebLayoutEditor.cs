/*
 * Hosts a WebLayout editor made of a preview panel, a splitter and a collapsible editor area,
 * which holds the settings, toolbar/context-menu and custom-command panels inside a custom scroll
 * panel. Open either deserializes the stored layout XML into a WebLayout or seeds a new one with
 * default items, and UpdatePanels then hands that same object to the three sub-editors. Saving
 * reverses this by serializing GetXMLObject into a memory stream for the destination. The panel
 * view mode and splitter position come from user preferences. The split position is written back
 * only after LoadPanelSettings has run on the first idle after Open. Both Application.Idle
 * handlers unsubscribe themselves, so each runs once per subscription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using static Autodesk.Gis.Forms.CollapsiblePanelRenderer;
using Autodesk.Gis.Forms;


namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// This control provides a visual editor for WebLayout objects.
    /// </summary>
    public class WebLayoutEditor : ResourceControl
    {
        /// <summary>
        /// Used by ResizeEditPanels as the smallest height the expanded context-menu panel may get.
        /// </summary>
        private const int CUSTOM_SCROLLHEIGHT_OFFSET = 475;
        WebLayout webLayout;
        /// <summary>
        /// Reset to None in the constructor so the first PanelViewMode assignment never matches it
        /// and always applies a layout.
        /// </summary>
        PanelViewMode panelViewMode;
        /// <summary>
        /// Stays false until LoadPanelSettings finishes. Until then, resizing does not enforce the
        /// splitter position and SavePanelSettings writes nothing.
        /// </summary>
        bool panelSettingsLoaded;
        /// <summary>
        /// True only while the constructor runs. It stops Split mode from applying the stored split
        /// position during construction.
        /// </summary>
        bool constructing;
        private CollapsiblePanel previewCollapsiblePanel;
		private Splitter splitter1;
        private CollapsiblePanel editorCollapsiblePanel;
        private CollapsiblePanel contextMenuCollapsiblePanel;
        private CollapsiblePanel customCommandsCollapsiblePanel;
        private Panel editorContentsPanel;
        private WebLayoutProperties webLayoutProperties;
        private WebLayoutCustomCommandEditor webLayoutCustomCommandEditor;
        private LinkLabel customCommandsLink;
        private WebLayoutEditorPreview webLayoutEditorPreview1;
        private WebLayoutControlEditor webLayoutControlEditor;
        private HelpProvider helpProvider;
        private LinkLabel settingsLink;
        private CollapsiblePanel settingsCollapsiblePanel;
        private LinkLabel toolBarAndMenusLink;
        private CustomScrollPanel customScrollPanelWeb;
        private System.ComponentModel.Container components = null;

        #region Constructor

        /// <summary>
        /// Constructs a new WebLayoutEditor
        /// </summary>
        public WebLayoutEditor()
        {
            // Set before InitializeComponent and the PanelViewMode assignment, so the setter can
            // see that construction is under way.
            constructing = true;
			InitializeComponent();		
			panelSettingsLoaded = false;
            // Guarantees the next assignment passes the setter's equality check, whatever the
            // designer code left behind.
            panelViewMode = PanelViewMode.None;

            try
            {
                // A null or unknown preference string makes Enum.Parse throw, and a stored "None"
                // makes the setter throw ArgumentException. Each case falls back to Split.
                string viewMode = Preference.WebLayoutEditor.PanelViewMode.Value;
                this.PanelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), viewMode);
            }
            catch (Exception)
            {
                this.PanelViewMode = PanelViewMode.Split;
            }

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Copies the help keywords assigned in InitializeComponent onto the sub-editors'
            // HelpContextID.
            webLayoutCustomCommandEditor.HelpContextID = helpProvider.GetHelpKeyword(webLayoutCustomCommandEditor);
            webLayoutProperties.HelpContextID = helpProvider.GetHelpKeyword(webLayoutProperties);

            // From here on, switching into Split mode applies the stored split position.
            constructing = false;
            //set the min custom scroll height so the custom commands collapsible panel
            //does not resize if we collapse the contextmenu panel since it is the 
            //last panel.  This issue will not occur if we have a data model when
            //opening the control for editing, because the scroll container in 
            //Autodesk.Gis.Forms.CustomScrollPanel.ScrollControlToTop() will 
            //adjust the scroll container size for us.  Unfortunately we cannot get 
            //the correct client size dimensions until the control has already been
            //drawn to screen.
            Application.Idle += new EventHandler(Application_Idle);
        }
        /// <summary>
        /// Fires off when the app has finished drawing the main design area to screen.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Removing a new delegate instance works because delegate removal matches on target
            // and method. The handler therefore runs only on the first idle.
            Application.Idle -= new EventHandler(Application_Idle);
            SetMinCustomScrollPanelHeight();
        }

        
        #region Public Properties

        /// <summary>
        /// Gets the WebLayout being edited
        /// </summary>
        public WebLayout WebLayout
        {
            get { return webLayout; }
        }

        /// <summary>
        /// Gets the WebLayout preview.
        /// </summary>
        public WebLayoutEditorPreview Preview
        {
            get { return webLayoutEditorPreview1; }
        }

        /// <summary>
        /// Gets the location of the HTML viewer.
        /// </summary>
        /// <returns></returns>
        public static String GetWebLayoutSite()
        {
            //get the html viewer location
            MisaLorStudio studio = MisaLorStudio.GetInstance();
            return studio.UriHtmlViewer;
        }

        public static WebLayout GetWebLayout(Control control)
        {
            WebLayout result = null;

            // Returns null when no resource control is found or when the one found is a different
            // kind of editor.
            ResourceControl resControl = FindResourceControl(control);
            if (resControl != null && resControl is WebLayoutEditor)
            {
                WebLayoutEditor editor = resControl as WebLayoutEditor;
                
                result = editor.WebLayout;
            }
            
            return result;
        }

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added to the form in the order editor, splitter, preview. WinForms docks in
        /// reverse z-order, so the last-added preview panel takes its docked edge before the others
        /// are laid out.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WebLayoutEditor));
            this.previewCollapsiblePanel = new CollapsiblePanel();
            this.webLayoutEditorPreview1 = new WebLayoutEditorPreview();
            this.splitter1 = new Splitter();
            this.editorCollapsiblePanel = new CollapsiblePanel();
            this.customScrollPanelWeb = new CustomScrollPanel();
            this.editorContentsPanel = new Panel();
            this.customCommandsCollapsiblePanel = new CollapsiblePanel();
            this.webLayoutCustomCommandEditor = new WebLayoutCustomCommandEditor();
            this.contextMenuCollapsiblePanel = new CollapsiblePanel();
            this.webLayoutControlEditor = new WebLayoutControlEditor();
            this.settingsCollapsiblePanel = new CollapsiblePanel();
            this.webLayoutProperties = new WebLayoutProperties();
            this.settingsLink = new LinkLabel();
            this.toolBarAndMenusLink = new LinkLabel();
            this.customCommandsLink = new LinkLabel();
            this.helpProvider = new HelpProvider();
            this.previewCollapsiblePanel.SuspendLayout();
            this.editorCollapsiblePanel.SuspendLayout();
            this.customScrollPanelWeb.SuspendLayout();
            this.editorContentsPanel.SuspendLayout();
            this.customCommandsCollapsiblePanel.SuspendLayout();
            this.contextMenuCollapsiblePanel.SuspendLayout();
            this.settingsCollapsiblePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewCollapsiblePanel
            // 
            this.previewCollapsiblePanel.BackColor = Color.White;
            this.previewCollapsiblePanel.CollapsedSize = new Size(1120, 18);
            this.previewCollapsiblePanel.Controls.Add(this.webLayoutEditorPreview1);
            resources.ApplyResources(this.previewCollapsiblePanel, "previewCollapsiblePanel");
            this.previewCollapsiblePanel.FancyCaptionBackground = false;
            this.previewCollapsiblePanel.HeaderType = LeftSideBitmap.Preview;
            this.previewCollapsiblePanel.HelpKeyword = "HelpID_WebLayoutEditor_WebPreview.htm";
            this.previewCollapsiblePanel.Name = "previewCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.previewCollapsiblePanel, ((bool)(resources.GetObject("previewCollapsiblePanel.ShowHelp"))));
            this.previewCollapsiblePanel.UncollapsedSize = new Size(1120, 352);
            this.previewCollapsiblePanel.VerticalRuleVisible = false;
            // 
            // webLayoutEditorPreview1
            // 
            resources.ApplyResources(this.webLayoutEditorPreview1, "webLayoutEditorPreview1");
            this.webLayoutEditorPreview1.BackColor = Color.White;
            this.helpProvider.SetHelpKeyword(this.webLayoutEditorPreview1, resources.GetString("webLayoutEditorPreview1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.webLayoutEditorPreview1, ((HelpNavigator)(resources.GetObject("webLayoutEditorPreview1.HelpNavigator"))));
            this.webLayoutEditorPreview1.Name = "webLayoutEditorPreview1";
            this.helpProvider.SetShowHelp(this.webLayoutEditorPreview1, ((bool)(resources.GetObject("webLayoutEditorPreview1.ShowHelp"))));
            this.webLayoutEditorPreview1.WebLayoutEditor = null;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = SystemColors.ControlDarkDark;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProvider.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // editorCollapsiblePanel
            // 
            this.editorCollapsiblePanel.CollapsedSize = new Size(1120, 18);
            this.editorCollapsiblePanel.Controls.Add(this.customScrollPanelWeb);
            this.editorCollapsiblePanel.Controls.Add(this.settingsLink);
            this.editorCollapsiblePanel.Controls.Add(this.toolBarAndMenusLink);
            this.editorCollapsiblePanel.Controls.Add(this.customCommandsLink);
            resources.ApplyResources(this.editorCollapsiblePanel, "editorCollapsiblePanel");
            this.editorCollapsiblePanel.FancyCaptionBackground = false;
            this.editorCollapsiblePanel.HeaderType = LeftSideBitmap.Edit;
            this.editorCollapsiblePanel.HelpKeyword = "HelpID_WebLayoutEditor_WebLayoutEditor.htm";
            this.editorCollapsiblePanel.Name = "editorCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.editorCollapsiblePanel, ((bool)(resources.GetObject("editorCollapsiblePanel.ShowHelp"))));
            this.editorCollapsiblePanel.UncollapsedSize = new Size(1120, 2092);
            this.editorCollapsiblePanel.VerticalRuleVisible = false;
            this.editorCollapsiblePanel.Resize += new EventHandler(this.editorCollapsiblePanel_Resize);
            // 
            // customScrollPanelWeb
            // 
            this.customScrollPanelWeb.Controls.Add(this.editorContentsPanel);
            resources.ApplyResources(this.customScrollPanelWeb, "customScrollPanelWeb");
            this.customScrollPanelWeb.MinCustomScrollHeight = 2000;
            this.customScrollPanelWeb.MinCustomScrollWidth = 1000;
            this.customScrollPanelWeb.Name = "customScrollPanelWeb";
            // 
            // editorContentsPanel
            // 
            resources.ApplyResources(this.editorContentsPanel, "editorContentsPanel");
            this.editorContentsPanel.Controls.Add(this.customCommandsCollapsiblePanel);
            this.editorContentsPanel.Controls.Add(this.contextMenuCollapsiblePanel);
            this.editorContentsPanel.Controls.Add(this.settingsCollapsiblePanel);
            this.editorContentsPanel.Name = "editorContentsPanel";
            this.helpProvider.SetShowHelp(this.editorContentsPanel, ((bool)(resources.GetObject("editorContentsPanel.ShowHelp"))));
            // 
            // customCommandsCollapsiblePanel
            // 
            this.customCommandsCollapsiblePanel.CollapsedSize = new Size(1107, 18);
            this.customCommandsCollapsiblePanel.Controls.Add(this.webLayoutCustomCommandEditor);
            resources.ApplyResources(this.customCommandsCollapsiblePanel, "customCommandsCollapsiblePanel");
            this.customCommandsCollapsiblePanel.HelpKeyword = "HelpID_WebLayoutEditor_CustomCommandEditor.htm";
            this.customCommandsCollapsiblePanel.Name = "customCommandsCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.customCommandsCollapsiblePanel, ((bool)(resources.GetObject("customCommandsCollapsiblePanel.ShowHelp"))));
            this.customCommandsCollapsiblePanel.UncollapsedSize = new Size(1107, 624);
            this.customCommandsCollapsiblePanel.ExpandedChanged += new EventHandler(this.customCommandsCollapsiblePanel_ExpandedChanged);
            // 
            // webLayoutCustomCommandEditor
            // 
            resources.ApplyResources(this.webLayoutCustomCommandEditor, "webLayoutCustomCommandEditor");
            this.webLayoutCustomCommandEditor.Commands = null;
            this.helpProvider.SetHelpKeyword(this.webLayoutCustomCommandEditor, resources.GetString("webLayoutCustomCommandEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.webLayoutCustomCommandEditor, ((HelpNavigator)(resources.GetObject("webLayoutCustomCommandEditor.HelpNavigator"))));
            this.webLayoutCustomCommandEditor.Name = "webLayoutCustomCommandEditor";
            this.helpProvider.SetShowHelp(this.webLayoutCustomCommandEditor, ((bool)(resources.GetObject("webLayoutCustomCommandEditor.ShowHelp"))));
            this.webLayoutCustomCommandEditor.WebLayout = null;
            // 
            // contextMenuCollapsiblePanel
            // 
            this.contextMenuCollapsiblePanel.CollapsedSize = new Size(1107, 18);
            this.contextMenuCollapsiblePanel.Controls.Add(this.webLayoutControlEditor);
            resources.ApplyResources(this.contextMenuCollapsiblePanel, "contextMenuCollapsiblePanel");
            this.contextMenuCollapsiblePanel.HelpKeyword = "HelpID_WebLayoutEditor_ContextMenuEditor.htm";
            this.contextMenuCollapsiblePanel.Name = "contextMenuCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.contextMenuCollapsiblePanel, ((bool)(resources.GetObject("contextMenuCollapsiblePanel.ShowHelp"))));
            this.contextMenuCollapsiblePanel.UncollapsedSize = new Size(1107, 464);
            this.contextMenuCollapsiblePanel.ExpandedChanged += new EventHandler(this.contextMenuCollapsiblePanel_ExpandedChanged);
            // 
            // webLayoutControlEditor
            // 
            resources.ApplyResources(this.webLayoutControlEditor, "webLayoutControlEditor");
            this.helpProvider.SetHelpKeyword(this.webLayoutControlEditor, resources.GetString("webLayoutControlEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.webLayoutControlEditor, ((HelpNavigator)(resources.GetObject("webLayoutControlEditor.HelpNavigator"))));
            this.webLayoutControlEditor.Name = "webLayoutControlEditor";
            this.helpProvider.SetShowHelp(this.webLayoutControlEditor, ((bool)(resources.GetObject("webLayoutControlEditor.ShowHelp"))));
            this.webLayoutControlEditor.WebLayout = null;
            // 
            // settingsCollapsiblePanel
            // 
            this.settingsCollapsiblePanel.CollapsedSize = new Size(1107, 18);
            this.settingsCollapsiblePanel.Controls.Add(this.webLayoutProperties);
            resources.ApplyResources(this.settingsCollapsiblePanel, "settingsCollapsiblePanel");
            this.settingsCollapsiblePanel.HelpKeyword = "HelpID_WebLayoutEditor_PropertiesEditor.htm";
            this.settingsCollapsiblePanel.Name = "settingsCollapsiblePanel";
            this.helpProvider.SetShowHelp(this.settingsCollapsiblePanel, ((bool)(resources.GetObject("settingsCollapsiblePanel.ShowHelp"))));
            this.settingsCollapsiblePanel.UncollapsedSize = new Size(1107, 556);
            this.settingsCollapsiblePanel.ExpandedChanged += new EventHandler(this.settingsCollapsiblePanel_ExpandedChanged);
            // 
            // webLayoutProperties
            // 
            resources.ApplyResources(this.webLayoutProperties, "webLayoutProperties");
            this.helpProvider.SetHelpKeyword(this.webLayoutProperties, resources.GetString("webLayoutProperties.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.webLayoutProperties, ((HelpNavigator)(resources.GetObject("webLayoutProperties.HelpNavigator"))));
            this.webLayoutProperties.Name = "webLayoutProperties";
            this.helpProvider.SetShowHelp(this.webLayoutProperties, ((bool)(resources.GetObject("webLayoutProperties.ShowHelp"))));
            this.webLayoutProperties.WebLayout = null;
            // 
            // settingsLink
            // 
            this.settingsLink.ActiveLinkColor = SystemColors.HotTrack;
            this.settingsLink.BackColor = Color.Transparent;
            this.settingsLink.DisabledLinkColor = SystemColors.HotTrack;
            resources.ApplyResources(this.settingsLink, "settingsLink");
            this.settingsLink.LinkColor = SystemColors.HotTrack;
            this.settingsLink.Name = "settingsLink";
            this.helpProvider.SetShowHelp(this.settingsLink, ((bool)(resources.GetObject("settingsLink.ShowHelp"))));
            this.settingsLink.TabStop = true;
            this.settingsLink.UseCompatibleTextRendering = true;
            this.settingsLink.VisitedLinkColor = SystemColors.HotTrack;
            this.settingsLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.settingsLink_LinkClicked);
            // 
            // toolBarAndMenusLink
            // 
            this.toolBarAndMenusLink.ActiveLinkColor = SystemColors.HotTrack;
            this.toolBarAndMenusLink.BackColor = Color.Transparent;
            this.toolBarAndMenusLink.DisabledLinkColor = SystemColors.HotTrack;
            resources.ApplyResources(this.toolBarAndMenusLink, "toolBarAndMenusLink");
            this.toolBarAndMenusLink.LinkColor = SystemColors.HotTrack;
            this.toolBarAndMenusLink.Name = "toolBarAndMenusLink";
            this.helpProvider.SetShowHelp(this.toolBarAndMenusLink, ((bool)(resources.GetObject("toolBarAndMenusLink.ShowHelp"))));
            this.toolBarAndMenusLink.TabStop = true;
            this.toolBarAndMenusLink.VisitedLinkColor = SystemColors.HotTrack;
            this.toolBarAndMenusLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.toolbarAndMenusLink_LinkClicked);
            // 
            // customCommandsLink
            // 
            this.customCommandsLink.ActiveLinkColor = SystemColors.HotTrack;
            this.customCommandsLink.BackColor = Color.Transparent;
            this.customCommandsLink.DisabledLinkColor = SystemColors.HotTrack;
            resources.ApplyResources(this.customCommandsLink, "customCommandsLink");
            this.customCommandsLink.LinkColor = SystemColors.HotTrack;
            this.customCommandsLink.Name = "customCommandsLink";
            this.helpProvider.SetShowHelp(this.customCommandsLink, ((bool)(resources.GetObject("customCommandsLink.ShowHelp"))));
            this.customCommandsLink.TabStop = true;
            this.customCommandsLink.UseCompatibleTextRendering = true;
            this.customCommandsLink.VisitedLinkColor = SystemColors.HotTrack;
            this.customCommandsLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.customCommandsLink_LinkClicked);
            // 
            // WebLayoutEditor
            // 
            this.Controls.Add(this.editorCollapsiblePanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.previewCollapsiblePanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "WebLayoutEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new EventHandler(this.WebLayoutEditor_SizeChanged);
            this.previewCollapsiblePanel.ResumeLayout(false);
            this.editorCollapsiblePanel.ResumeLayout(false);
            this.customScrollPanelWeb.ResumeLayout(false);
            this.editorContentsPanel.ResumeLayout(false);
            this.customCommandsCollapsiblePanel.ResumeLayout(false);
            this.contextMenuCollapsiblePanel.ResumeLayout(false);
            this.settingsCollapsiblePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handers

        /// <summary>
        /// Occurs when a link is clicked that scrolls the control to the site of the 
        /// Settings panel
        /// </summary>
        private void settingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Both the outer editor panel and the target panel are expanded first, so the target
            // is shown when ScrollControlToTop runs.
            editorCollapsiblePanel.Expanded = true;
            settingsCollapsiblePanel.Expanded = true;
            customScrollPanelWeb.ScrollControlToTop(settingsCollapsiblePanel);
        }

        /// <summary>
        /// Occurs when a link is clicked that scrolls the control to the site of the 
        /// ToolBar and Menus panel
        /// </summary>
        private void toolbarAndMenusLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern as the settings link, aimed at the context-menu panel.
            editorCollapsiblePanel.Expanded = true;
            contextMenuCollapsiblePanel.Expanded = true;
            customScrollPanelWeb.ScrollControlToTop(contextMenuCollapsiblePanel);
        }

        /// <summary>
        /// Occurs when a link is clicked that scrolls the control to the site of the 
        /// Custom Commands panel
        /// </summary>
        private void customCommandsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern as the settings link, aimed at the custom-commands panel.
            editorCollapsiblePanel.Expanded = true;
            customCommandsCollapsiblePanel.Expanded = true;
            customScrollPanelWeb.ScrollControlToTop(customCommandsCollapsiblePanel);
        }
        /// <summary>
        /// Whenever the contextMenuCollapsiblePanel is expanded or collapsed, this 
        /// method resizes the visible children of that panel.
        /// </summary>
        private void ResizeEditPanels()
        {
            //get extra space in the scroll panel.
            int extraHeight = editorCollapsiblePanel.ClientSize.Height -
                      settingsCollapsiblePanel.Height - customCommandsCollapsiblePanel.Height - 30;
            // The extra height is the editor client height minus the settings and custom-command
            // panels and a 30-pixel margin. With a client height of 2000 and panel heights 556 and
            // 624, it is 2000-556-624-30 = 790, and the context menu becomes 790 high. With a
            // client height of 1000 the result is -210, so Math.Max keeps the height at 475.
            int otherHeight = extraHeight;

            // A collapsed context-menu panel keeps whatever height it has.
            if (this.contextMenuCollapsiblePanel.Expanded)
            {
                //resize contextmenu so it fits within the editorCollapsiblePanel
                contextMenuCollapsiblePanel.Height = Math.Max(CUSTOM_SCROLLHEIGHT_OFFSET, otherHeight);
            }
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// See <see cref="ResourceControl.Open"/>
        /// </summary>
        public override void Open()
        {
            //force an update when web layout is opened.
            SiteConnection.ClearPrintLayoutCache();

            // A null ResourceInfo means a layout with no stored resource. That path seeds default
            // toolbar, context menu and task bar items instead of reading XML.
            if (this.ResourceInfo != null)
            {
                // info.Open fills the memory stream. An empty stream leaves webLayout as a bare
                // new WebLayout without the default items.
                WebLayoutInfo info = SiteConnection.NewWebLayoutInfo(ResourceInfo.FullName);
                
                MemoryStream stream = new MemoryStream();
                info.Open(stream);

                webLayout = new WebLayout();

                if (stream.Length > 0)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(WebLayoutType));
                    XmlTextReader reader = new XmlTextReader(stream);
                    // With no resolver, the reader does not fetch external resources named in the
                    // document.
                    reader.XmlResolver = null;
                    // The as-cast yields null instead of throwing if the root deserializes to a
                    // different type.
                    WebLayoutType deserializedObj = serializer.Deserialize(reader) as WebLayoutType;
                    webLayout.SetXMLObject(deserializedObj);
                    reader.Close();
                }

                stream.Close();
            }
            else
            {
                webLayout = new WebLayout();
                WebLayoutToolbar.AddDefaultItems(webLayout.Toolbar.Buttons);
                WebLayoutContextMenu.AddDefaultItems(webLayout.ContextMenu.MenuItems);
                WebLayoutTaskBar.AddDefaultItems(webLayout.TaskPane.TaskBar.MenuButtons);
            }

            // The preview is given its back-reference to this editor before OnOpenWebLayout, so it
            // can reach WebLayout.
            webLayoutEditorPreview1.WebLayoutEditor = this;
            webLayoutEditorPreview1.OnOpenWebLayout();
            // Loading the panel settings waits for the first idle, so panelSettingsLoaded stays
            // false through the rest of Open.
            Application.Idle += new EventHandler(OpenOnIdle);
            UpdatePanels();
            webLayoutProperties.OnOpenWebLayout();

            //update the resourceid of the webLayoutMap to match the containing map, when the webmap is openned
            if (this.WebLayout != null && this.SupportingResource != null && SupportingResource.ResourceType == ResourceType.MapDefinition)
                {
                // Applied only when the supporting resource is a map definition; otherwise the map
                // resource id read from the XML is kept.
                this.WebLayout.Map.ResourceId = this.SupportingResource.ToString();
                }
        }

        /// <summary>
        /// Handler for when the idle event is fired after opening.
        /// </summary>
        private void OpenOnIdle(object sender, EventArgs e)
        {
            // Unsubscribes so the settings are loaded once per Open.
            Application.Idle -= new EventHandler(OpenOnIdle);
            
            LoadPanelSettings();
        }

        /// <summary>
        /// Closes the editor and releases the WebLayout
        /// </summary>
        public override void Close()
        {
            base.Close();

            // Cleared after base.Close, so GetWebLayout and SaveWebLayout see no layout
            // afterwards.
            webLayout = null;
        }

        /// <summary>
        /// See <see cref="ResourceControl.UploadChangesHook(ResourceInfo)"/> for
        /// more info
        /// </summary>
        /// <param name="destination"></param>
        protected override void UploadChangesHook(ResourceInfo destination)
        {
            // The layout XML is saved before the properties panel gets its own save hook.
            SaveWebLayout(destination);
            webLayoutProperties.OnSaveWebLayout(destination);
        }

        public override PanelViewMode PanelViewMode
        {
            get
            {
                return panelViewMode;
            }
            set
            {
                // The constructor catches this and falls back to Split.
                if (value == PanelViewMode.None)
                {
                    throw new ArgumentException();
                }

                // Assigning the current mode does nothing, not even SavePanelSettings.
                if (panelViewMode == value)
                    return;

                panelViewMode = value;

                switch (panelViewMode)
                {
                    case PanelViewMode.Split:
                        splitter1.Visible = true;
                        previewCollapsiblePanel.Visible = true;
                        editorCollapsiblePanel.Visible = true;
                        previewCollapsiblePanel.Dock = DockStyle.Bottom;
                        // Keeps the splitter inside the control before any stored position is
                        // applied.
                        EnforceSplitterPosition();
                        if (!constructing)
                        {
                            try
                            {
                                splitter1.SplitPosition = Preference.WebLayoutEditor.SplitPosition.Value;
                            }
                            catch (Exception)
                            {
                                // Used when the stored split position cannot be read.
                                splitter1.SplitPosition = 360;
                            }
                        }
                        break;
                    case PanelViewMode.BottomOnly:
                        splitter1.Visible = false;
                        previewCollapsiblePanel.Visible = true;
                        editorCollapsiblePanel.Visible = false;
                        previewCollapsiblePanel.Dock = DockStyle.Fill;
                        break;
                    case PanelViewMode.TopOnly:
                        splitter1.Visible = false;
                        previewCollapsiblePanel.Visible = false;
                        editorCollapsiblePanel.Visible = true;
                        // TopOnly leaves the preview's Dock as it was; the panel is simply hidden.
                        break;
                }

                // Only persists the split position, and only once settings are loaded and the mode
                // is Split.
                SavePanelSettings();
            }
        }

        /// <summary>
        /// See <see cref="ResourceControl.ResourceType"/> for more info
        /// </summary>
        public override ResourceType ResourceType
        {
            get
            {
                return ResourceType.WebLayout;
            }
        }

        /// <summary>
        /// See <see cref="ResourceControl.EndEditing"/> for more info
        /// </summary>
        public override void EndEditing()
        {
            // Ending and checking edits is delegated to the control editor alone; the other
            // sub-editors are not consulted.
            webLayoutControlEditor.EndEditing();
        }

        /// <summary>
        /// See <see cref="ResourceControl.IsEditing"/> for more info
        /// </summary>
        public override bool IsEditing()
        {
            return webLayoutControlEditor.IsEditing();
        }

        /// <summary>
        /// Refreshes the proerty grid and control editor
        /// </summary>
        public void UpdatePanels()
        {
            // All three sub-editors receive the same instance, so edits made in any of them are
            // what SaveWebLayout serializes.
            webLayoutProperties.WebLayout = webLayout;
            webLayoutCustomCommandEditor.WebLayout = webLayout;
            webLayoutControlEditor.WebLayout = webLayout;
        }

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Show the custom commands panel in the editor
        /// </summary>
        /// <param name="commandToSelect">Select this command in the UI</param>
        public void ViewCustomCommands(string commandToSelect)
        {
            // Expands the panel and scrolls editorContentsPanel, unlike the link handlers, which
            // use customScrollPanelWeb and also expand the outer editor panel.
            ScrollIntoView(customCommandsCollapsiblePanel);
            customCommandsCollapsiblePanel.Focus();
            webLayoutCustomCommandEditor.SelectCommand(commandToSelect);
        }

        public void SaveWebLayout(ResourceInfo destination)
        {
            // When webLayout or its XML root is null, an empty stream is saved.
            MemoryStream stream = new MemoryStream();

            if (webLayout != null)
            {
                Object root = webLayout.GetXMLObject();

                if (root != null)
                {
                    XmlSerializer serializer = new XmlSerializer(root.GetType());
                    TextWriter writer = new StreamWriter(stream);
                    serializer.Serialize(writer, root);
                    // Flushed but not closed, because closing a StreamWriter also closes the
                    // memory stream that still has to be read.
                    writer.Flush();
                }
            }
            // Rewound so Save reads from the start of the serialized XML.
            stream.Position = 0;

            WebLayoutInfo info = destination as WebLayoutInfo;
            info.Save(stream);

            stream.Close();
        }

        private void WebLayoutEditor_SizeChanged(object sender, EventArgs e)
        {
            // Splitter enforcement waits until the panel settings are loaded and the size is
            // non-empty. The minimum scroll width is updated on every size change.
            if (panelSettingsLoaded)
            {
                if (!this.Size.IsEmpty)
                {
                    EnforceSplitterPosition();
                }
            }
            SetMinCustomScrollPanelWidth();
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Persists the new position, subject to the gating in SavePanelSettings.
            SavePanelSettings();
        }

        private void EnforceSplitterPosition()
        {
            Size size = this.Size;
            // Example with Height 600 and MinExtra 25: a splitter at Y 590 leaves 10 < 25, so
            // SplitPosition becomes 575. A splitter at Y 10 instead gets SplitPosition 25.
            if (size.Height - splitter1.Location.Y < splitter1.MinExtra)
            {
                splitter1.SplitPosition = this.Size.Height - splitter1.MinExtra;
            }
            else if (splitter1.Location.Y < splitter1.MinExtra)
            {
                splitter1.SplitPosition = splitter1.MinExtra;
            }
        }

        #endregion

        #region Settings

        private void LoadPanelSettings()
        {
            // The empty catch below keeps Split when the preference is missing or unparseable.
            PanelViewMode newMode = PanelViewMode.Split;

            try
            {
                string modeStr = Preference.WebLayoutEditor.PanelViewMode.Value;
                newMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), modeStr);
            }
            catch (Exception)
            {
            }
            this.PanelViewMode = newMode;

            try
            {
                // Applied even if the mode above is not Split.
                splitter1.SplitPosition = Preference.WebLayoutEditor.SplitPosition.Value;
            }
            catch (Exception)
            {
                splitter1.SplitPosition = 360;
            }

            // Set last, so any SavePanelSettings calls triggered by the assignments above write
            // nothing.
            panelSettingsLoaded = true;
        }

        private void SavePanelSettings()
        {
            // Only the split position is written here; the view mode itself is not stored.
            if (panelSettingsLoaded && this.PanelViewMode == PanelViewMode.Split)
            {
                Preference.WebLayoutEditor.SplitPosition.Value = splitter1.SplitPosition;
            }
        }
        #endregion

        /// <summary>
        /// Writes the Xml data contained in the WebLayout to the file represented by the request
        /// </summary>
        /// <param name="filePath">File Path where the Xml data is to be written</param>
        public override void WriteXmlToFile(string filePath)
        {
            MemoryStream stream = new MemoryStream();

            // With no layout, no file is created. A null root produces an empty file.
            if (this.WebLayout != null)
            {
                Object root = this.webLayout.GetXMLObject();

                if (root != null)
                {
                    XmlSerializer serializer = new XmlSerializer(root.GetType());
                    serializer.Serialize(stream, root);
                }
                // Rewound so the reader copies the XML from its start into the file.
                stream.Position = 0;

                StreamReader reader = new StreamReader(stream);
                StreamWriter fileWriter = new StreamWriter(filePath);
                fileWriter.Write(reader.ReadToEnd());

                reader.Close();
                fileWriter.Close();
            }
        }

        /// <summary>
        /// set a new Min Custom Scroll height so the control does not resize if we 
        /// collapse the custom commands collapsible panel since it is the last panel.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {
            // The height reaches the bottom of the last panel. With Top 1100, an expanded height
            // of 624 gives 1724, and collapsed it gives 1100 + 18 = 1118.
            if (this.customCommandsCollapsiblePanel.Expanded)
            {
                customScrollPanelWeb.MinCustomScrollHeight = 
                    customCommandsCollapsiblePanel.Top + customCommandsCollapsiblePanel.Height;
            }
            else
            {
                customScrollPanelWeb.MinCustomScrollHeight =
                    this.customCommandsCollapsiblePanel.Top + customCommandsCollapsiblePanel.CollapsedSize.Height;
            }

        }

        /// <summary>
        /// set a new Min Custom Scroll width so the control editors do not overlap
        /// the webLayoutPropertyPanel
        /// </summary>
        private void SetMinCustomScrollPanelWidth()
        {
            int editorWidth = 0;

            // Takes the width of the widest expanded editor; collapsed editors count as 0.
            if (this.customCommandsCollapsiblePanel.Expanded)
            {
                editorWidth = webLayoutCustomCommandEditor.Width;
            }

            if (this.contextMenuCollapsiblePanel.Expanded &&
                editorWidth < webLayoutControlEditor.Width)
            {
                editorWidth = webLayoutControlEditor.Width;
            }

            // Only ever raises the minimum. Starting at the designer's 1000, an editor width of
            // 1200 sets it to 1200, and it stays there after the editor collapses.
            if (editorWidth > customScrollPanelWeb.MinCustomScrollWidth)
            {
                customScrollPanelWeb.MinCustomScrollWidth = editorWidth;
            }
        }

        #region Private Methods

        /// <summary>
        /// Scroll the specifed panel into view
        /// </summary>
        private void ScrollIntoView(CollapsiblePanel panel)
        {
            // Expanded first so the panel has its full size when it is scrolled into view.
            panel.Expanded = true;
            editorContentsPanel.ScrollControlIntoView(panel);
        }

        #endregion

        private void editorCollapsiblePanel_Resize(object sender, EventArgs e)
        {
            // The context-menu height is recomputed before the minimum scroll height, because the
            // latter reads panel tops and heights.
            ResizeEditPanels();
            this.SetMinCustomScrollPanelHeight();
        }

        private void settingsCollapsiblePanel_ExpandedChanged(object sender, EventArgs e)
        {
            // Each expand/collapse handler refits the context-menu panel and scroll height, then
            // persists the split position.
            ResizeEditPanels();
            this.SetMinCustomScrollPanelHeight();
            SavePanelSettings();
        }

        private void contextMenuCollapsiblePanel_ExpandedChanged(object sender, EventArgs e)
        {
            ResizeEditPanels();
            this.SetMinCustomScrollPanelHeight();
            SavePanelSettings();
        }

        private void customCommandsCollapsiblePanel_ExpandedChanged(object sender, EventArgs e)
        {
            ResizeEditPanels();
            this.SetMinCustomScrollPanelHeight();
            SavePanelSettings();
        }
    }
}
