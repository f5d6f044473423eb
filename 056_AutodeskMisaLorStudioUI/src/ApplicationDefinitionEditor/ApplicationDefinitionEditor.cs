/*
 * Hosts the editor for one application definition resource. Open either reads the resource's XML
 * from the site into an ApplicationDefinition or, for a new resource, fills a blank one with
 * default controls. The template browser, panel configuration editor and preview all work on that
 * one shared object, which OpenOnIdle hands to them. Edits go through the CommandHandler as
 * undoable commands, and property change events keep the title and web address boxes in step.
 * Saving runs CanSave's map conflict check before serializing the object back to the site. The
 * editor/preview layout follows a PanelViewMode and a split position kept in user preferences.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Resources;
using System.Web;

using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Resource editor control: the ResourceControl base class calls Open, CanSave,
    /// UploadChangesHook, PostSaveHook and Close, and the static helpers let child controls and
    /// dialogs reach the editor and its definition.
    /// </summary>
    public class ApplicationDefinitionEditor : ResourceControl
    {
        /// <summary>
        /// Lower bound on the configuration panel height in ResizeEditPanels;
        /// AdjustSplitterPosition also adds it to the template browser height to get the splitter's
        /// MinExtra.
        /// </summary>
        private const int MIN_CONFIG_HEIGHT = 200;
        /// <summary>
        /// Coordinate system code that MisaLor maps must use to share a map group with an external
        /// base map; the comparison ignores case.
        /// </summary>
        private const string EXTERNAL_COORDINATE_SYSTEM = "WGS84.PseudoMercator";

        /// <summary>
        /// Created fresh on each Open and set to null by Close, which is why most methods below
        /// check it for null first.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Starts as None so that the first assignment through the PanelViewMode property is not
        /// skipped by its equality check; the setter itself refuses None.
        /// </summary>
        private PanelViewMode panelViewMode;

        // True when settings successfully loaded
        private bool panelSettingsLoaded;

        // True when constructing editor, ignore changes
        private bool constructing;

        /// <summary>
        /// Designer container; it owns the tool tip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Upper pane holding the template browser and configuration panels; it is hidden in
        /// BottomOnly mode.
        /// </summary>
        private CollapsiblePanel collapsiblePanelEditor;
        private System.Windows.Forms.Panel panelEditorContents;
        /// <summary>
        /// Preview pane, docked Bottom in Split mode and Fill in BottomOnly mode, hidden in TopOnly
        /// mode.
        /// </summary>
        private CollapsiblePanel collapsiblePanelPreview;
        /// <summary>
        /// Divides the two panes; its SplitPosition is what SavePanelSettings stores and
        /// LoadPanelSettings restores.
        /// </summary>
        private System.Windows.Forms.Splitter splitterEditorPreview;
        private ApplicationDefinitionEditorPreview applicationDefinitionEditorPreview1;
        private CollapsiblePanel collapsiblePanelTemplateBrowser;
        private CollapsiblePanel collapsiblePanelConfiguration;
        private System.Windows.Forms.Button buttonPreviewInBrowser;
        private ApplicationDefinitionTemplateBrowser applicationDefinitionTemplateBrowser;
        private ApplicationDefinitionPanelEditor applicationDefinitionConfiguration;
        private System.Windows.Forms.TextBox textBoxWebAddress;
        private System.Windows.Forms.Label labelWebAddress;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelPageTitle;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Applies the saved view mode while constructing is true, so the Split branch of the
        /// setter skips restoring the split position. SavePanelSettings writes nothing yet, because
        /// panelSettingsLoaded is still false.
        /// </summary>
        public ApplicationDefinitionEditor()
        {
            constructing = true;

            InitializeComponent();

            panelSettingsLoaded = false;
            panelViewMode = PanelViewMode.None;

            try
            {
                // Enum.Parse throws on a missing or unknown name, and the setter throws on None.
                // Either case, for example a stored value of "None", falls through to the Split
                // default below.
                string modeName = Preference.ApplicationDefinitionEditor.PanelViewMode.Value;
                PanelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), modeName);
            }
            catch (Exception ex)
            {
                PanelViewMode = PanelViewMode.Split;
            }

            // Sizes the configuration panel from the designer layout before any definition is
            // loaded.
            ResizeEditPanels();

            constructing = false;
            // The handler removes itself on the first idle pass; a new delegate built from the
            // same method compares equal, so the removal matches this subscription.
            Application.Idle += new EventHandler(Application_Idle);
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            Application.Idle -= new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Null before Open and after Close.
        /// </summary>
        public ApplicationDefinition ApplicationDefinition
        {
            get { return this.applicationDefinition; }
        }

        public ApplicationDefinitionEditorPreview Preview
        {
            get { return applicationDefinitionEditorPreview1; }
        }

        /// <summary>
        /// Returns the studio's UriHtmlViewer value unchanged.
        /// </summary>
        public static string GetApplicationDefinitionSite()
        {
            MisaLorStudio studio = MisaLorStudio.GetInstance();
            string basePath = studio.UriHtmlViewer;

            return basePath;
        }

        /// <summary>
        /// Finds the enclosing editor through GetEditor; returns null when the control has no
        /// editor above it.
        /// </summary>
        public static ApplicationDefinition GetApplicationDefinition(Control control)
        {
            ApplicationDefinition appDef = null;
            ApplicationDefinitionEditor editor = GetEditor(control);

            if (editor != null)
            {
                appDef = editor.ApplicationDefinition;
            }

            return appDef;
        }

        /// <summary>
        /// Order matters here. A new object is built first, then either loaded from the existing
        /// resource or given default controls. After that the text boxes are filled, the title box
        /// is bound to undo commands, and the preview is wired. The change handler is subscribed
        /// only after these initial updates. Handing the object to the child panels waits for the
        /// next idle pass.
        /// </summary>
        public override void Open()
        {
            applicationDefinition = new ApplicationDefinition();

            if (ResourceInfo != null)
            {
                //We are trying to edit an existing ApplicationDefinition
                ApplicationDefinitionInfo appDefInfo = SiteConnection.NewApplicationDefinitionInfo(ResourceInfo.FullName);
                using (MemoryStream ms = new MemoryStream())
                {
                    // The whole resource is read into memory; if it is empty, the blank
                    // ApplicationDefinition made above is kept as it is.
                    appDefInfo.Open(ms);
                    //Deserialize the ApplicationDefinition
                    if (ms.Length > 0)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ApplicationDefinitionType));
                        XmlTextReader reader = new XmlTextReader(ms);
                        // With no resolver, the reader fetches no external entities or DTDs while
                        // parsing.
                        reader.XmlResolver = null;
                        ApplicationDefinitionType xmlObj = serializer.Deserialize(reader) as ApplicationDefinitionType;
                        // The deserialized XML object is copied into the editor's model; the
                        // serializer and reader exist only for this step.
                        applicationDefinition.SetFromXmlObject(xmlObj);
                        reader.Close();
                    }
                    ms.Close();
                }
            }
            else
            {
                // New resource: the supporting resource is used only if it is a TeltaTro.
                // Otherwise teltaTro stays null, isTiled stays false, and default controls are
                // added without a map.
                TeltaTro teltaTro = SupportingResource as TeltaTro;
                bool isTiled = false;
                if (teltaTro != null)
                    isTiled = ApplicationDefinitionMapEditor.IsTiled(teltaTro.ToString());
                applicationDefinition.AddDefaultControls(teltaTro, isTiled);
            }

            // Fills the web address and title boxes from the loaded object; later changes arrive
            // through the PropertyChanged handler subscribed below.
            UpdateWebAddress();
            UpdatePageTitle();

            // Typing in the title box becomes an undoable SetPropertyCommand on PROP_TITLE; with
            // no handler found, the box is not bound to the model.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.RegisterTextBoxControl(textBoxTitle,
                    new SetPropertyCommand(applicationDefinition, ApplicationDefinition.PROP_TITLE, LocalizedStrings.GetString("ApplicationDefinition.PageTitleChange")));
            }

            // The preview needs this back reference before OnOpenApplicationDefinition runs.
            applicationDefinitionEditorPreview1.ApplicationDefinitionEditor = this;

            applicationDefinitionEditorPreview1.OnOpenApplicationDefinition();

            applicationDefinition.PropertyChanged += applicationDefinition_PropertyChanged;

            // LoadPanelSettings and UpdatePanels run once, on the first idle pass after Open
            // returns.
            Application.Idle += new EventHandler(OpenOnIdle);
        }

        /// <summary>
        /// Only template URL and title changes refresh the UI; other properties are ignored here.
        /// </summary>
        void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == ApplicationDefinition.PROP_TEMPLATEURL)
            {
                UpdateWebAddress();
            }
            else if (e.Property == ApplicationDefinition.PROP_TITLE)
            {
                UpdatePageTitle();
            }
        }

        private void OpenOnIdle(object sender, EventArgs e)
        {
            // Unsubscribes first so this runs once per Open. Panel settings load before the
            // definition reaches the template browser and configuration editor.
            Application.Idle -= new EventHandler(OpenOnIdle);
            LoadPanelSettings();
            UpdatePanels();
        }

        public override void Close()
        {
            // The base close runs while the definition is still set; afterwards the null field
            // makes the UI update helpers do nothing.
            base.Close();
            applicationDefinition = null;
        }

        /// <summary>
        /// Before saving, looks for MisaLor maps that share a group with an external base map
        /// (Google, Yahoo, VirtualEarth or OpenStreetMap). Such a map conflicts if its coordinate
        /// system is not the external one, or if it has base map layer groups. Returns true with no
        /// prompt when nothing conflicts; otherwise the save goes ahead only if the user clicks OK
        /// in the conflicts dialog.
        /// </summary>
        public override bool CanSave()
        {
            // These two groups only collect conflicting maps for the message; one map can land in
            // both lists, once for its coordinate system and once for its base map layers.
            ApplicationDefinitionMapGroup mapGroupsToChangeCS = new ApplicationDefinitionMapGroup();
            ApplicationDefinitionMapGroup mapGroupsToRemoveBaseMap = new ApplicationDefinitionMapGroup();
            foreach (ApplicationDefinitionMapGroup mapGroup in applicationDefinition.MapGroups)
            {
                var externalMap = false;

                // First pass: does this group hold any external map? The type strings are compared
                // case-sensitively.
                foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                {
                    if (map.Type.Equals("Google") || map.Type.Equals("Yahoo") || map.Type.Equals("VirtualEarth") || map.Type.Equals("OpenStreetMap"))
                    {
                        externalMap = true;
                        break;
                    }
                }

                if(externalMap)
                {
                    // Second pass, only for groups with an external map: every map of the native
                    // type is loaded and checked.
                    foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                    {
                        if (map.Type.Equals("MisaLor"))
                        {
                            MdfMapDefinition mapDefinition = GetMapDefinition(map);

                            string coordSys = string.Empty;
                            // Any exception here, including one caused by a null map definition
                            // from a failed parse, leaves coordSys empty, and the test below
                            // counts that as a conflict.
                            try
                            {
                                coordSys = MapCoordinateSystem.ConvertWktToCoordinateSystemCode(mapDefinition.CoordinateSystem);
                            }
                            catch (Exception ex)
                            {
                            }	

                            // The comparison ignores case, so "wgs84.pseudomercator" passes; any
                            // other code, or none at all, puts the map on the change list.
                            if (string.IsNullOrEmpty(coordSys) || !(coordSys.Equals(EXTERNAL_COORDINATE_SYSTEM, StringComparison.CurrentCultureIgnoreCase)))
                            {
                                mapGroupsToChangeCS.Maps.AddMap(map);
                            }

                            // Only a parsed definition with at least one base map layer group is
                            // listed; a null or empty collection is not a conflict.
                            if (mapDefinition != null && mapDefinition.BaseMapLayerGroups != null && mapDefinition.BaseMapLayerGroups.Count != 0)
                            {
                                mapGroupsToRemoveBaseMap.Maps.AddMap(map);
                            }
                        }
                    }
                }
            }

            if (mapGroupsToChangeCS.Maps.Count != 0 || mapGroupsToRemoveBaseMap.Maps.Count != 0)
            {
                ApplicationDefinitionConflictsPromptDlg dlg  = new ApplicationDefinitionConflictsPromptDlg();

                // Starts as null; C# string concatenation treats null as empty, so the first +=
                // works.
                string message = null;
                // Layout: the coordinate system conflict text, a blank line, then one ResourceId
                // per line.
                if (mapGroupsToChangeCS.Maps.Count != 0)
                {
                    message += LocalizedStrings.GetString("ApplicationDefinition.CoordinateSystemConflict");
                    message += Environment.NewLine;
                    message += Environment.NewLine;

                    foreach (ApplicationDefinitionMap map in mapGroupsToChangeCS.Maps)
                    {
                        // Maps of this type carry ApplicationDefinitionMapCustomContent, whose
                        // ResourceId names the map definition on the site.
                        message += ((ApplicationDefinitionMapCustomContent)map.CustomContent).ResourceId;
                        message += Environment.NewLine;
                    }
                }

                if (mapGroupsToRemoveBaseMap.Maps.Count != 0)
                {
                    // When both lists are non-empty, a blank line and the "Second" string separate
                    // the sections; otherwise the "First" string opens the tiled map section.
                    if (mapGroupsToChangeCS.Maps.Count != 0)
                    {
                        message += Environment.NewLine;
                        message += LocalizedStrings.GetString("ApplicationDefinitionEditor.Second");
                    }
                    else
                    {
                        message += LocalizedStrings.GetString("ApplicationDefinitionEditor.First");
                    }

                    message += LocalizedStrings.GetString("ApplicationDefinition.TiledMapConflict");
                    message += Environment.NewLine;
                    message += Environment.NewLine;

                    foreach (ApplicationDefinitionMap map in mapGroupsToRemoveBaseMap.Maps)
                    {
                        message += ((ApplicationDefinitionMapCustomContent)map.CustomContent).ResourceId;
                        message += Environment.NewLine;
                    }
                }

                dlg.SetConflictInfo(message);
                // Only OK lets the save proceed; any other dialog result cancels it.
                return (dlg.ShowDialog() == DialogResult.OK);
            }

            return true;
        }

        /// <summary>
        /// Looks up the map's ResourceId through the site connection, reads the whole resource as
        /// text, and parses it with MdfSax2Parser. Returns the parsed map on success and null when
        /// parsing fails.
        /// </summary>
        private MdfMapDefinition GetMapDefinition(ApplicationDefinitionMap map)
        {
            var misaLorCustomContent = (ApplicationDefinitionMapCustomContent)map.CustomContent;

            TeltaTro teltaTro = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(misaLorCustomContent.ResourceId) as TeltaTro;
            MemoryStream ms = new MemoryStream();
            teltaTro.Open(ms);

            StreamReader reader = new StreamReader(ms);
            string content = reader.ReadToEnd();
            reader.Close();

            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(content);

            if (parser.Succeeded)
                return parser.Map;

            return null;
        }

        /// <summary>
        /// The base save passes the target resource, so both Save and save-as go through
        /// SaveApplicationDefinition.
        /// </summary>
        protected override void UploadChangesHook(Site.ResourceInfo destination)
        {
            SaveApplicationDefinition(destination);
        }

        /// <summary>
        /// After a save, ResourceInfo may now be set, so the address box can change from the
        /// unsaved text to the full URL.
        /// </summary>
        protected override void PostSaveHook()
        {
            UpdateWebAddress();
        }

        /// <summary>
        /// Setting None throws; setting the current value returns at once and saves nothing. Split
        /// shows both panes, clamps the splitter, and restores the saved position unless
        /// constructing, falling back to 360. BottomOnly fills the control with the preview, and
        /// TopOnly hides it while leaving its Dock as it was. SavePanelSettings stores only the
        /// split position, and only in Split mode after settings have loaded.
        /// </summary>
        public override PanelViewMode PanelViewMode
        {
            get { return panelViewMode; }
            set
            {
                if (value == PanelViewMode.None)
                    throw new ArgumentException();
                if (panelViewMode == value)
                    return;

                panelViewMode = value;

                switch (panelViewMode)
                {
                    case PanelViewMode.Split:
                        splitterEditorPreview.Visible = true;
                        collapsiblePanelPreview.Visible = true;
                        collapsiblePanelEditor.Visible = true;
                        collapsiblePanelPreview.Dock = DockStyle.Bottom;

                        EnforceSplitterPosition();
                        if (!constructing)
                        {
                            try
                            {
                                splitterEditorPreview.SplitPosition = Preference.ApplicationDefinitionEditor.SplitPosition.Value;
                            }
                            catch (Exception ex)
                            {
                                splitterEditorPreview.SplitPosition = 360;
                            }
                        }
                        break;
                    case PanelViewMode.BottomOnly:
                        splitterEditorPreview.Visible = false;
                        collapsiblePanelPreview.Visible = true;
                        collapsiblePanelEditor.Visible = false;
                        collapsiblePanelPreview.Dock = DockStyle.Fill;
                        break;
                    case PanelViewMode.TopOnly:
                        splitterEditorPreview.Visible = false;
                        collapsiblePanelPreview.Visible = false;
                        collapsiblePanelEditor.Visible = true;
                        break;
                }
                SavePanelSettings();
            }
        }

        #region Additional CommandHandler and Designer Implementation

        /// <summary>
        /// Tells the base class and site layer that this editor handles ApplicationDefinition
        /// resources.
        /// </summary>
        public override ResourceType ResourceType
        {
            get { return Autodesk.MisaLor.Studio.Site.ResourceType.ApplicationDefinition; }
        }

        /// <summary>
        /// No in-place edit state is kept here, so ending an edit does nothing and IsEditing always
        /// reports false.
        /// </summary>
        public override void EndEditing()
        {
        }

        public override bool IsEditing()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Both child editors get the same instance, so an edit made in one is seen by the other;
        /// this must run again whenever applicationDefinition is replaced.
        /// </summary>
        public void UpdatePanels()
        {
            applicationDefinitionTemplateBrowser.ApplicationDefinition = applicationDefinition;
            applicationDefinitionConfiguration.ApplicationDefinition = applicationDefinition;
        }

        /// <summary>
        /// Expands the panel before scrolling, so the scroll brings the panel into view at its full
        /// size.
        /// </summary>
        private void ScrollIntoView(CollapsiblePanel panel)
        {
            panel.Expanded = true;
            panelEditorContents.ScrollControlIntoView(panel);
        }

        /// <summary>
        /// Serializes through a StreamWriter and flushes it so the bytes reach the memory stream
        /// before it is rewound. If the definition or its XML object is null, an empty stream is
        /// saved. The destination is expected to be an ApplicationDefinitionInfo.
        /// </summary>
        public void SaveApplicationDefinition(Site.ResourceInfo destination)
        {
            MemoryStream ms = new MemoryStream();
            if (applicationDefinition != null)
            {
                object newXmlObj = applicationDefinition.GetAsXmlObject();
                if (newXmlObj != null)
                {
                    XmlSerializer serializer = new XmlSerializer(newXmlObj.GetType());
                    TextWriter serializerWriter = new StreamWriter(ms);
                    serializer.Serialize(serializerWriter, newXmlObj);
                    serializerWriter.Flush();
                }
            }
            
            // The serializer leaves the position at the end; Save reads from the current position.
            ms.Position = 0;
            ApplicationDefinitionInfo appDefInfo = destination as ApplicationDefinitionInfo;
            appDefInfo.Save(ms);
            ms.Close();
        }

        /// <summary>
        /// Clamps the splitter only once panel settings are loaded, and skips a 0 by 0 size.
        /// </summary>
        private void ApplicationDefinitionEditor_SizeChanged(object sender, EventArgs e)
        {
            if (panelSettingsLoaded)
            {
                if (!this.Size.IsEmpty)
                    EnforceSplitterPosition();
            }
        }

        /// <summary>
        /// Every splitter drag is written to preferences, subject to the checks in
        /// SavePanelSettings.
        /// </summary>
        private void splitterEditorPreview_SplitterMoved(object sender, SplitterEventArgs e)
        {
            SavePanelSettings();
        }

        /// <summary>
        /// Keeps at least MinExtra pixels of client height past the split and at least MinSize for
        /// the split itself, checking the MinExtra rule first. For example, with a height of 600,
        /// MinExtra 250 and SplitPosition 400, 600 - 400 = 200 is below 250, so the position
        /// becomes 350.
        /// </summary>
        private void EnforceSplitterPosition()
        {
            Size size = this.ClientSize;
            if (size.Height - splitterEditorPreview.SplitPosition < splitterEditorPreview.MinExtra)
                splitterEditorPreview.SplitPosition = this.ClientSize.Height - splitterEditorPreview.MinExtra;
            else if (splitterEditorPreview.SplitPosition < splitterEditorPreview.MinSize)
                splitterEditorPreview.SplitPosition = splitterEditorPreview.MinSize;
        }

        /// <summary>
        /// The local shadows the field and defaults to Split. Because the constructor already
        /// applied the same mode, the setter usually returns early here, and the saved split
        /// position is then applied below whatever the mode. The loaded flag is set last so that
        /// the setter calls above store nothing.
        /// </summary>
        private void LoadPanelSettings()
        {
            PanelViewMode panelViewMode = PanelViewMode.Split;
            try
            {
                string modeName = Preference.ApplicationDefinitionEditor.PanelViewMode.Value;
                panelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), modeName);
            }
            catch (Exception ex)
            {
            }
            PanelViewMode = panelViewMode;

            try
            {
                splitterEditorPreview.SplitPosition = Preference.ApplicationDefinitionEditor.SplitPosition.Value;
            }
            catch (Exception ex)
            {
                splitterEditorPreview.SplitPosition = 360;
            }
            panelSettingsLoaded = true;
        }

        /// <summary>
        /// Stores only the split position; the view mode preference is read elsewhere in this class
        /// but not written here.
        /// </summary>
        private void SavePanelSettings()
        {
            if (panelSettingsLoaded && PanelViewMode == PanelViewMode.Split)
            {
                Preference.ApplicationDefinitionEditor.SplitPosition.Value = splitterEditorPreview.SplitPosition;
            }
        }

        /// <summary>
        /// Serializes straight into the memory stream, then copies the text to the file. If
        /// ApplicationDefinition is null, no file is written at all.
        /// </summary>
        public override void WriteXmlToFile(string filePath)
        {
            MemoryStream ms = new MemoryStream();
            if (ApplicationDefinition != null)
            {
                object newXmlObj = applicationDefinition.GetAsXmlObject();
                if (newXmlObj != null)
                {
                    XmlSerializer serializer = new XmlSerializer(newXmlObj.GetType());
                    serializer.Serialize(ms, newXmlObj);
                }

                ms.Position = 0;
                StreamReader reader = new StreamReader(ms);
                StreamWriter writer = new StreamWriter(filePath);
                writer.Write(reader.ReadToEnd());
                reader.Close();
                writer.Close();
            }
        }

        /// <summary>
        /// The configuration panel gets whatever height the template browser leaves, but at least
        /// MIN_CONFIG_HEIGHT. For example, 500 - 235 = 265 is used as is, while 350 - 235 = 115 is
        /// raised to 200. A collapsed configuration panel is left alone.
        /// </summary>
        private void ResizeEditPanels()
        {
            int totalSize = this.panelEditorContents.Height - collapsiblePanelTemplateBrowser.Height;
            if (totalSize < MIN_CONFIG_HEIGHT)
                totalSize = MIN_CONFIG_HEIGHT;
            
            if(this.collapsiblePanelConfiguration.Expanded)
                this.collapsiblePanelConfiguration.Height = totalSize;
        }

        /// <summary>
        /// With the configuration panel collapsed, the split is recomputed from panel heights; when
        /// it is expanded, the current split is only clamped. The edit panels are then resized and
        /// the position saved.
        /// </summary>
        private void collapsiblePanelEditor_Resize(object sender, EventArgs e)
        {
            if(!this.collapsiblePanelConfiguration.Expanded)
                AdjustSplitterPosition();
            else
                EnforceSplitterPosition();
            ResizeEditPanels();
            SavePanelSettings();
        }

        /// <summary>
        /// Recomputes the split only while the configuration panel is collapsed, because only then
        /// does the template browser height fix the editor pane size.
        /// </summary>
        private void collapsiblePanelTemplateBrowser_ExpandedChanged(object sender, EventArgs e)
        {
            if (!this.collapsiblePanelConfiguration.Expanded)
                AdjustSplitterPosition();
            ResizeEditPanels();
            SavePanelSettings();
        }

        /// <summary>
        /// Expanding or collapsing the configuration panel always changes the space the editor pane
        /// needs, so the split is recomputed.
        /// </summary>
        private void collapsiblePanelConfiguration_ExpandedChanged(object sender, EventArgs e)
        {
            AdjustSplitterPosition();
            ResizeEditPanels();
            SavePanelSettings();
        }

        /// <summary>
        /// Works out the height kept for the editor pane and places the split at the client height
        /// minus that amount. Expanded: the larger of template browser + uncollapsed configuration
        /// + 30 and the contents height, with MinExtra = template browser + 200. Collapsed: for
        /// example 235 + 18 + 30 = 283, which is also MinExtra; with a client height of 800 the
        /// position becomes 517 before clamping.
        /// </summary>
        private void AdjustSplitterPosition()
        {
            int minPreviewSize;
            if (this.collapsiblePanelConfiguration.Expanded)
            {
                minPreviewSize = Math.Max(collapsiblePanelTemplateBrowser.Height + collapsiblePanelConfiguration.UncollapsedSize.Height + 30, panelEditorContents.Height);
                splitterEditorPreview.MinExtra = collapsiblePanelTemplateBrowser.Height + MIN_CONFIG_HEIGHT;
            }
            else
            {
                minPreviewSize = collapsiblePanelTemplateBrowser.Height + collapsiblePanelConfiguration.Height + 30;
                splitterEditorPreview.MinExtra = minPreviewSize;
            }
            splitterEditorPreview.SplitPosition = this.ClientSize.Height - minPreviewSize;

            EnforceSplitterPosition();
        }

        /// <summary>
        /// Returns null when any argument is null or the factory builds no container. Otherwise it
        /// makes the requested name unique and passes an AddItemCommand on WidgetSet.Containers to
        /// the handler, so the addition is undoable.
        /// </summary>
        public static ApplicationDefinitionContainer AddNewContainer(ApplicationDefinition applicationDefinition,
            ApplicationDefinitionContainerInfoType containerInfo, string name, CommandHandler handler)
        {
            ApplicationDefinitionContainer container = null;
            if (applicationDefinition != null && handler != null && containerInfo != null)
            {
                container = ApplicationDefinitionContainer.CreateContainer(containerInfo);
                if (container != null)
                {
                    container.Name = applicationDefinition.GetUniqueName(name);
                    handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(applicationDefinition.WidgetSet.Containers,
                        container, LocalizedStrings.GetString("ApplicationDefinition.AddNewContainer")));
                }
            }
            return container;
        }

        /// <summary>
        /// Same pattern as AddNewContainer, but the widget is built from widget info and the
        /// command targets WidgetSet.Widgets.
        /// </summary>
        public static ApplicationDefinitionWidget AddNewWidget(ApplicationDefinition applicationDefinition,
            ApplicationDefinitionWidgetInfoType widgetInfo, string name, CommandHandler handler)
        {
            ApplicationDefinitionWidget widget = null;
            if (applicationDefinition != null && handler != null && widgetInfo != null)
            {
                widget = ApplicationDefinitionWidget.CreateWidget(widgetInfo);
                if (widget != null)
                {
                    widget.Name = applicationDefinition.GetUniqueName(name);
                    handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(applicationDefinition.WidgetSet.Widgets,
                        widget, LocalizedStrings.GetString("ApplicationDefinition.AddNewWidget")));
                }
            }
            return widget;
        }

        /// <summary>
        /// The dialog edits the current MapGroups; only OK passes its result to the handler, as a
        /// SetPropertyCommand on PROP_MAPGROUPS.
        /// </summary>
        public static void EditMapGroups(ApplicationDefinition applicationDefinition, Control control)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(control);
            if (handler != null && applicationDefinition != null && applicationDefinition.MapGroups != null)
            {
                ApplicationDefinitionMapSetEditor dialog = new ApplicationDefinitionMapSetEditor();
                dialog.MapGroups = applicationDefinition.MapGroups;

                if (dialog.ShowDialog(control) == DialogResult.OK)
                {
                    handler.AddCommand(
                        new SetPropertyCommand(applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, dialog.MapGroups,
                        LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
                }
            }
        }

        /// <summary>
        /// Resolves the relative URL against an optional base, which itself resolves against the
        /// site root. The trailing slash keeps the site's last path segment: with a site path
        /// ending in /app, a relative a/b.html resolves to /app/a/b.html instead of replacing app.
        /// An absolute relativeUrl wins over both bases. Null or empty input, or any parse failure,
        /// returns relativeUrl unchanged.
        /// </summary>
        public static string GetAbsoluteUrl(string baseUrl, string relativeUrl)
        {
            string absoluteUrl = relativeUrl;
            if (relativeUrl != null && relativeUrl.Length > 0)
            {
                try
                {
                    Uri rootURI = new Uri(MisaLorStudio.GetInstance().SiteConnection.SiteUrl + "/");
                    Uri baseURI;
                    if (baseUrl != null && baseUrl.Length > 0)
                    {
                        baseURI = new Uri(rootURI, baseUrl);
                    }
                    else
                    {
                        baseURI = rootURI;
                    }
                    Uri absoluteURI = new Uri(baseURI, relativeUrl);
                    absoluteUrl = absoluteURI.AbsoluteUri;
                }
                catch (Exception ex)
                {
                    absoluteUrl = relativeUrl;
                }
            }
            return absoluteUrl;
        }

        /// <summary>
        /// Null when the drag carries no UI items in ApplicationDefinitionUiItem.DRAGDROP_FORMAT.
        /// </summary>
        public static ApplicationDefinitionUiItem[] GetDraggedUIItems(DragEventArgs e)
        {
            ApplicationDefinitionUiItem[] items = null;

            if (e.Data.GetDataPresent(ApplicationDefinitionUiItem.DRAGDROP_FORMAT))
            {
                items = (ApplicationDefinitionUiItem[])e.Data.GetData(ApplicationDefinitionUiItem.DRAGDROP_FORMAT);
            }
            return items;
        }

        /// <summary>
        /// Uses the fully qualified type-name string as the drag format; null when absent.
        /// </summary>
        public static ApplicationDefinitionWidget[] GetDraggedWidgets(DragEventArgs e)
        {
            ApplicationDefinitionWidget[] widgets = null;

            if (e.Data.GetDataPresent("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionWidget"))
            {
                widgets = (ApplicationDefinitionWidget[])e.Data.GetData("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionWidget");
            }
            return widgets;
        }

        /// <summary>
        /// The manager is shared; each call resets its delegate to GetSiteConnection, so the
        /// manager asks for the studio's current connection when it needs one.
        /// </summary>
        public static ApplicationDefinitionResourceManager GetResourceManager()
        {
            ApplicationDefinitionResourceManager resourceManager = ApplicationDefinitionResourceManager.GetInstance();
            resourceManager.SiteConnectionDelegate = new ApplicationDefinitionResourceManager.ObtainSiteConnectionDelegate(GetSiteConnection);
            return resourceManager;
        }

        public static SiteConnection GetSiteConnection()
        {
            MisaLorStudio studio = MisaLorStudio.GetInstance();
            return studio.SiteConnection;
        }

        /// <summary>
        /// Does nothing without a template URL. An unsaved resource first goes through a save-as
        /// dialog limited to application definitions; a non-empty name is set as ResourceInfo and
        /// saved. The browser opens only if ResourceInfo is now set, so cancelling the dialog
        /// launches nothing. All errors go to the site explorer's HandleError.
        /// </summary>
        private void buttonPreviewInBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                if (applicationDefinition != null && applicationDefinition.TemplateUrl != null && applicationDefinition.TemplateUrl.Length > 0)
                {
                    // Open Resource dialog to edit new Application Definition.
                    if (this.ResourceInfo == null)
                    {
                        SiteConnection siteConnection = MisaLorStudio.GetInstance().SiteConnection;
                        if (siteConnection != null)
                        {
                            Autodesk.MisaLor.Studio.Site.UI.OpenResourceDialogForm dialog = new Autodesk.MisaLor.Studio.Site.UI.OpenResourceDialogForm();
                            dialog.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                            dialog.SaveAs = true;
                            dialog.ResourceType = Autodesk.MisaLor.Studio.Site.ResourceType.ApplicationDefinition;
                            dialog.Text = LocalizedStrings.GetString("ApplicationDefinition.SaveBeforeViewing");
                            string defaultFilter = LocalizedStrings.GetString("MisaLorStudio.Filter" + ResourceType.ApplicationDefinition.ToString());
                            string filter = Autodesk.MisaLor.Studio.Site.UI.OpenResourceDialogForm.GetFilterString(defaultFilter, new ResourceType[1] { ResourceType.ApplicationDefinition } );
                            dialog.Filter = filter;

                            if (dialog.ShowDialog(this) == DialogResult.OK &&
                                dialog.ResourceName != null && dialog.ResourceName.Length > 0 &&
                                dialog.ResourceType == Autodesk.MisaLor.Studio.Site.ResourceType.ApplicationDefinition)
                            {
                                ApplicationDefinitionInfo appDefInfo = siteConnection.NewApplicationDefinitionInfo(dialog.ResourceName);

                                if (appDefInfo != null)
                                {
                                    this.ResourceInfo = appDefInfo;
                                    // Save the data to create the resource!!
                                    this.Save();
                                }
                            }
                        }
                    }
                    if (this.ResourceInfo != null)
                    {
                        string absoluteAddress = GetWebAddress(this.ResourceInfo);
                        MisaLorStudio.GetInstance().LaunchUrl(absoluteAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// A null title shows as an empty box.
        /// </summary>
        private void UpdatePageTitle()
        {
            if(applicationDefinition != null)
                this.textBoxTitle.Text = ((applicationDefinition.Title == null) ? "" : applicationDefinition.Title);
        }

        /// <summary>
        /// Four states: no template with a saved or an unsaved resource each show a message and
        /// disable the preview button; with a template, an unsaved resource shows a message, while
        /// a saved one shows the full address, also set as the tool tip. The tool tip is cleared
        /// first so only the full address gets one.
        /// </summary>
        private void UpdateWebAddress()
        {
            toolTip.SetToolTip(textBoxWebAddress, null);
            if (applicationDefinition == null || applicationDefinition.TemplateUrl == null || applicationDefinition.TemplateUrl.Length == 0)
            {
                this.buttonPreviewInBrowser.Enabled = false;
                if (this.ResourceInfo != null)
                {
                    this.textBoxWebAddress.Text = LocalizedStrings.GetString("ApplicationDefinition.NoTemplate");
                }
                else
                {
                    this.textBoxWebAddress.Text = LocalizedStrings.GetString("ApplicationDefinition.NoTemplateUnsavedResource");
                }
            }
            else
            {
                this.buttonPreviewInBrowser.Enabled = true;
                if (this.ResourceInfo == null)
                {
                    this.textBoxWebAddress.Text = LocalizedStrings.GetString("ApplicationDefinition.UnsavedResource");
                }
                else
                {
                    this.textBoxWebAddress.Text = GetWebAddress(this.ResourceInfo);
                    toolTip.SetToolTip(textBoxWebAddress, this.textBoxWebAddress.Text);
                }
            }
        }

        /// <summary>
        /// Builds the absolute template URL and, when a resource is given, appends its encoded name
        /// as the ApplicationDefinition query value. Returns an empty string without a template
        /// URL.
        /// </summary>
        public string GetWebAddress(Autodesk.MisaLor.Studio.Site.ResourceInfo appDefResourceInfo)
        {
            string address = "";
            if (applicationDefinition != null && applicationDefinition.TemplateUrl != null && applicationDefinition.TemplateUrl.Length > 0)
            {
                address += GetAbsoluteUrl(null, applicationDefinition.TemplateUrl);
                if (appDefResourceInfo != null)
                {
                    address += "?ApplicationDefinition=";
                    address += HttpUtility.UrlEncode(appDefResourceInfo.ToString());
                    // HttpUtility.UrlEncode writes spaces as "+" and a literal plus as %2B, so
                    // this replacement touches only spaces.
                    address = address.Replace("+", "%20"); // use %20 instead of "+" for spaces
                }
            }
            return address;
        }

        /// <summary>
        /// Walks up the Parent chain to the first ApplicationDefinitionEditor. When an
        /// ApplicationDefinitionComponentManager has no parent, the walk continues at its
        /// ParentEditor. A null control, or a chain with no editor, gives null.
        /// </summary>
        public static ApplicationDefinitionEditor GetEditor(Control control)
        {
            ApplicationDefinitionEditor editor = null;
            Control currentControl = control;
            do
            {
                if (currentControl != null)
                {
                    editor = currentControl as ApplicationDefinitionEditor;
                    if (editor != null)
                        break;
                    if (currentControl.Parent != null)
                    {
                        currentControl = currentControl.Parent;
                    }
                    else if (currentControl is ApplicationDefinitionComponentManager)
                    {
                        currentControl = ((ApplicationDefinitionComponentManager)currentControl).ParentEditor;
                    }
                    else
                    {
                        currentControl = null;
                    }
                }
            }
            while (currentControl != null);
            return editor;
        }

        /// <summary>
        /// Lets the user pick a new component type for the panel, preselecting the info of whatever
        /// currently holds that name. Container or widget info first renames the current holder
        /// through DetachComponentFromPanel, then adds a new component under panelId. The finally
        /// block ends the composite command only if the detach started one, even when adding
        /// throws.
        /// </summary>
        public void AttachNewComponentToPanel(string panelId)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler != null)
            {
                ApplicationDefinitionComponentBrowser browser = new ApplicationDefinitionComponentBrowser(applicationDefinition, CommandHandler.FindCommandHandler(this),
                    true, true, false, false, true, ApplicationDefinitionComponentListControl.TypeFilter.NotContainable);
                object initialSelectedItem = applicationDefinition.GetControlInfoFromId(panelId);
                browser.SelectedControl = initialSelectedItem;
                if (browser.ShowDialog(this) == DialogResult.OK)
                {
                    object newInfo = browser.SelectedControl;
                    bool startedCompositeCommand = false;
                    try
                    {
                        if (newInfo is ApplicationDefinitionContainerInfoType)
                        {
                            startedCompositeCommand = DetachComponentFromPanel(panelId, LocalizedStrings.GetString("ApplicationDefinition.AddNewContainer"), true);
                            AddNewContainer(applicationDefinition, newInfo as ApplicationDefinitionContainerInfoType, panelId, commandHandler);
                        }
                        else if (newInfo is ApplicationDefinitionWidgetInfoType)
                        {
                            startedCompositeCommand = DetachComponentFromPanel(panelId, LocalizedStrings.GetString("ApplicationDefinition.AddNewWidget"), true);
                            AddNewWidget(applicationDefinition, newInfo as ApplicationDefinitionWidgetInfoType, panelId, commandHandler);
                        }
                        // do not handle Panel info because panels can only be added from the designer
                    }
                    finally
                    {
                        if (startedCompositeCommand)
                        {
                            commandHandler.EndCompositeCommand();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Repeats while a component named componentName exists. Each one is renamed to a unique
        /// name derived from its Type through an undoable SetPropertyCommand, and the user is told
        /// by a message box. A composite command is started at most once, only when asked for and
        /// only if something was renamed. The return value says whether it was started, and the
        /// caller must end it.
        /// </summary>
        public bool DetachComponentFromPanel(string componentName, string description, bool startCompositeCommand)
        {
            bool startedCompositeCommand = false;
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler != null && applicationDefinition != null)
            {
                ApplicationDefinitionComponent existingComponent;
                do
                {
                    existingComponent = applicationDefinition.GetControlFromId(componentName);
                    if (existingComponent != null)
                    {
                        // we would like to rename the existing component
    
                        string oldName = componentName;
                        string newName = applicationDefinition.GetUniqueName(existingComponent.Type);

                        commandHandler.AddCommand(new SetPropertyCommand(existingComponent,
                            ApplicationDefinitionComponent.PROP_NAME, newName, description));
                        if (!startedCompositeCommand)
                        {
                            if (startCompositeCommand)
                            {
                                commandHandler.StartCompositeCommand(description);
                                startedCompositeCommand = true;
                            }
                        }

                        string message = LocalizedStrings.GetString("ApplicationDefinition.RenameComponent");
                        message = string.Format(message, oldName, newName);

                        MessageBox.Show(this, message, LocalizedStrings.GetString("ApplicationDefinition.RenameComponentCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
                while (existingComponent != null);
            }
            return startedCompositeCommand;
        }

        /// <summary>
        /// Lets the user pick an existing component for the panel; picking the one already there
        /// changes nothing. Otherwise the current holder of panelId is renamed away and the chosen
        /// component is renamed to panelId, because panels are matched to components by name.
        /// </summary>
        public void AttachExistingComponentToPanel(string panelId)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler != null)
            {
                ApplicationDefinitionComponentBrowser browser = new ApplicationDefinitionComponentBrowser(applicationDefinition, commandHandler, 
                    false, false, true, true, true, ApplicationDefinitionComponentListControl.TypeFilter.NotContainable);
                object initialSelectedItem = applicationDefinition.GetControlFromId(panelId);
                browser.SelectedControl = initialSelectedItem;
                if (browser.ShowDialog(this) == DialogResult.OK)
                {
                    object newItem = browser.SelectedControl;
                    if (newItem != initialSelectedItem)
                    {
                        bool startedCompositeCommand = false;
                        try
                        {
                            if (newItem is ApplicationDefinitionContainer)
                            {
                                startedCompositeCommand = DetachComponentFromPanel(panelId, LocalizedStrings.GetString("ApplicationDefinition.ReassignContainer"), true);
                                commandHandler.AddCommand(new SetPropertyCommand(newItem, ApplicationDefinitionComponent.PROP_NAME, panelId,
                                    LocalizedStrings.GetString("ApplicationDefinition.ReassignContainer")));
                            }
                            else if (newItem is ApplicationDefinitionWidget)
                            {
                                startedCompositeCommand = DetachComponentFromPanel(panelId, LocalizedStrings.GetString("ApplicationDefinition.ReassignWidget"), true);
                                commandHandler.AddCommand(new SetPropertyCommand(newItem, ApplicationDefinitionComponent.PROP_NAME, panelId,
                                    LocalizedStrings.GetString("ApplicationDefinition.ReassignWidget")));
                            }
                            // do not handle Panel info because panels can only be added from the designer
                        }
                        finally
                        {
                            if (startedCompositeCommand)
                            {
                                commandHandler.EndCompositeCommand();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the template's panels first, then the referenced menu entries, returning the
        /// first match by name, or null. applicationDefinition must not be null.
        /// </summary>
        public static ApplicationDefinitionPanelType GetPanelInfo(ApplicationDefinition applicationDefinition,
            ArrayList referencedMenuInfo, string panelName)
        {
            ApplicationDefinitionPanelType panelInfo = null;
            ApplicationDefinitionTemplateInfoType templateInfo = ApplicationDefinitionResourceManager.GetInstance().GetTemplateInfo(applicationDefinition.TemplateUrl);
            if (templateInfo != null && templateInfo.Panel != null)
            {
                foreach (ApplicationDefinitionPanelType panel in templateInfo.Panel)
                {
                    if (panel.Name == panelName)
                    {
                        panelInfo = panel;
                        break;
                    }
                }
            }
            if (panelInfo == null && referencedMenuInfo != null)
            {
                foreach (ApplicationDefinitionPanelType panel in referencedMenuInfo)
                {
                    if (panel.Name == panelName)
                    {
                        panelInfo = panel;
                        break;
                    }
                }
            }
            return panelInfo;

        }

        /// <summary>
        /// For each widget on the listed panels, collects the values of its "menu" type parameters
        /// as menu ids. Blank ids, ids already in panelIds, and duplicates are skipped. Each new id
        /// gets a panel entry labelled with the owning panel's label (or its id), a colon, and the
        /// parameter label (or the menu id). For example, "Main Toolbar" and "Zoom Menu" give "Main
        /// Toolbar:Zoom Menu". The new ids are then appended to panelIds.
        /// </summary>
        public static ArrayList AddReferencedMenuIds(ApplicationDefinition applicationDefinition, ArrayList panelIds)
        {
            ArrayList referencedMenuInfo = new ArrayList();
            ArrayList referencedMenuIds = new ArrayList();

            foreach (string id in panelIds)
            {
                // check all panels for references to menus
                ApplicationDefinitionWidgetInfoType info = applicationDefinition.GetControlInfoFromId(id) as ApplicationDefinitionWidgetInfoType;
                if (info != null && info.Parameter != null)
                {
                    foreach (ApplicationDefinitionWidgetParameterType parameter in info.Parameter)
                    {
                        // collect all arguments of "menu" type
                        if (parameter.Type == "menu")
                        {
                            ApplicationDefinitionWidget widget = applicationDefinition.GetControlFromId(id) as ApplicationDefinitionWidget;
                            if (widget != null)
                            {
                                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                                if (content != null)
                                {
                                    
                                    string menuId = content.GetParameter(parameter.Name);
                                    if (menuId != null && menuId.Trim().Length > 0  && !panelIds.Contains(menuId) && !referencedMenuIds.Contains(menuId))
                                    {
                                        referencedMenuIds.Add(menuId);

                                        ApplicationDefinitionPanelType menuPanel = new ApplicationDefinitionPanelType();
                                        menuPanel.Name = menuId;
                                        string menuLabel = parameter.Label;
                                        if (menuLabel == null || menuLabel.Length == 0)
                                            menuLabel = menuPanel.Name;
                                        // Looks up the label of the owning panel id, not of the
                                        // menu; a menu panel that is not yet collected falls back
                                        // to the raw id.
                                        ApplicationDefinitionPanelType panelInfo = GetPanelInfo(applicationDefinition, referencedMenuInfo, id);

                                        if (panelInfo != null)
                                            menuPanel.Label = panelInfo.Label + ":" + menuLabel;
                                        else
                                            menuPanel.Label = id + ":" + menuLabel;

                                        menuPanel.Description = parameter.Description;

                                        referencedMenuInfo.Add(menuPanel);

                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Appended only after the loop, because changing an ArrayList during its foreach
            // throws; menus found here are therefore not scanned for further menus.
            if (referencedMenuIds.Count > 0)
            {
                foreach (string menuId in referencedMenuIds)
                {
                    panelIds.Add(menuId);
                }
            }
            return referencedMenuInfo;
        }

        /// <summary>
        /// Disposing the designer container also disposes the tool tip it owns.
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
        /// Builds the control tree, applies localized layout from the resource file, and wires the
        /// Resize, ExpandedChanged and Click handlers above. The order of the final Controls.Add
        /// calls decides how the editor pane, splitter and preview dock against each other.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionEditor));
            this.collapsiblePanelEditor = new CollapsiblePanel();
            this.panelEditorContents = new System.Windows.Forms.Panel();
            this.collapsiblePanelConfiguration = new CollapsiblePanel();
            this.applicationDefinitionConfiguration = new ApplicationDefinitionPanelEditor();
            this.collapsiblePanelTemplateBrowser = new CollapsiblePanel();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelPageTitle = new System.Windows.Forms.Label();
            this.textBoxWebAddress = new System.Windows.Forms.TextBox();
            this.labelWebAddress = new System.Windows.Forms.Label();
            this.buttonPreviewInBrowser = new System.Windows.Forms.Button();
            this.applicationDefinitionTemplateBrowser = new ApplicationDefinitionTemplateBrowser();
            this.collapsiblePanelPreview = new CollapsiblePanel();
            this.applicationDefinitionEditorPreview1 = new ApplicationDefinitionEditorPreview();
            this.splitterEditorPreview = new System.Windows.Forms.Splitter();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.collapsiblePanelEditor.SuspendLayout();
            this.panelEditorContents.SuspendLayout();
            this.collapsiblePanelConfiguration.SuspendLayout();
            this.collapsiblePanelTemplateBrowser.SuspendLayout();
            this.collapsiblePanelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelEditor
            // 
            this.collapsiblePanelEditor.CollapsedSize = new System.Drawing.Size(670, 18);
            this.collapsiblePanelEditor.Controls.Add(this.panelEditorContents);
            resources.ApplyResources(this.collapsiblePanelEditor, "collapsiblePanelEditor");
            this.collapsiblePanelEditor.FancyCaptionBackground = false;
            this.collapsiblePanelEditor.HeaderType = (Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap)2;
            this.collapsiblePanelEditor.HelpKeyword = "HelpID_FlexLayoutEditor_FlexLayoutEditor.htm";
            this.collapsiblePanelEditor.Name = "collapsiblePanelEditor";
            this.collapsiblePanelEditor.UncollapsedSize = new System.Drawing.Size(670, 622);
            this.collapsiblePanelEditor.Resize += new System.EventHandler(this.collapsiblePanelEditor_Resize);
            // 
            // panelEditorContents
            // 
            resources.ApplyResources(this.panelEditorContents, "panelEditorContents");
            this.panelEditorContents.Controls.Add(this.collapsiblePanelConfiguration);
            this.panelEditorContents.Controls.Add(this.collapsiblePanelTemplateBrowser);
            this.panelEditorContents.Name = "panelEditorContents";
            // 
            // collapsiblePanelConfiguration
            // 
            this.collapsiblePanelConfiguration.CollapsedSize = new System.Drawing.Size(642, 18);
            this.collapsiblePanelConfiguration.Controls.Add(this.applicationDefinitionConfiguration);
            resources.ApplyResources(this.collapsiblePanelConfiguration, "collapsiblePanelConfiguration");
            this.collapsiblePanelConfiguration.HelpKeyword = "HelpID_FlexLayoutEditor_Configure.htm";
            this.collapsiblePanelConfiguration.Name = "collapsiblePanelConfiguration";
            this.collapsiblePanelConfiguration.UncollapsedSize = new System.Drawing.Size(642, 424);
            this.collapsiblePanelConfiguration.ExpandedChanged += new System.EventHandler(this.collapsiblePanelConfiguration_ExpandedChanged);
            // 
            // applicationDefinitionConfiguration
            // 
            this.applicationDefinitionConfiguration.ApplicationDefinition = null;
            resources.ApplyResources(this.applicationDefinitionConfiguration, "applicationDefinitionConfiguration");
            this.applicationDefinitionConfiguration.Name = "applicationDefinitionConfiguration";
            // 
            // collapsiblePanelTemplateBrowser
            // 
            this.collapsiblePanelTemplateBrowser.CollapsedSize = new System.Drawing.Size(642, 18);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.textBoxTitle);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.labelPageTitle);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.textBoxWebAddress);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.labelWebAddress);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.buttonPreviewInBrowser);
            this.collapsiblePanelTemplateBrowser.Controls.Add(this.applicationDefinitionTemplateBrowser);
            resources.ApplyResources(this.collapsiblePanelTemplateBrowser, "collapsiblePanelTemplateBrowser");
            this.collapsiblePanelTemplateBrowser.HelpKeyword = "HelpID_FlexLayoutEditor_Template.htm";
            this.collapsiblePanelTemplateBrowser.Name = "collapsiblePanelTemplateBrowser";
            this.collapsiblePanelTemplateBrowser.UncollapsedSize = new System.Drawing.Size(642, 235);
            this.collapsiblePanelTemplateBrowser.ExpandedChanged += new System.EventHandler(this.collapsiblePanelTemplateBrowser_ExpandedChanged);
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            // 
            // labelPageTitle
            // 
            resources.ApplyResources(this.labelPageTitle, "labelPageTitle");
            this.labelPageTitle.Name = "labelPageTitle";
            // 
            // textBoxWebAddress
            // 
            resources.ApplyResources(this.textBoxWebAddress, "textBoxWebAddress");
            this.textBoxWebAddress.Name = "textBoxWebAddress";
            this.textBoxWebAddress.ReadOnly = true;
            // 
            // labelWebAddress
            // 
            resources.ApplyResources(this.labelWebAddress, "labelWebAddress");
            this.labelWebAddress.Name = "labelWebAddress";
            // 
            // buttonPreviewInBrowser
            // 
            resources.ApplyResources(this.buttonPreviewInBrowser, "buttonPreviewInBrowser");
            this.buttonPreviewInBrowser.Name = "buttonPreviewInBrowser";
            this.toolTip.SetToolTip(this.buttonPreviewInBrowser, resources.GetString("buttonPreviewInBrowser.ToolTip"));
            this.buttonPreviewInBrowser.UseVisualStyleBackColor = true;
            this.buttonPreviewInBrowser.Click += new System.EventHandler(this.buttonPreviewInBrowser_Click);
            // 
            // applicationDefinitionTemplateBrowser
            // 
            resources.ApplyResources(this.applicationDefinitionTemplateBrowser, "applicationDefinitionTemplateBrowser");
            this.applicationDefinitionTemplateBrowser.ApplicationDefinition = null;
            this.applicationDefinitionTemplateBrowser.Name = "applicationDefinitionTemplateBrowser";
            // 
            // collapsiblePanelPreview
            // 
            this.collapsiblePanelPreview.BackColor = System.Drawing.Color.White;
            this.collapsiblePanelPreview.CollapsedSize = new System.Drawing.Size(670, 18);
            this.collapsiblePanelPreview.Controls.Add(this.applicationDefinitionEditorPreview1);
            resources.ApplyResources(this.collapsiblePanelPreview, "collapsiblePanelPreview");
            this.collapsiblePanelPreview.FancyCaptionBackground = false;
            this.collapsiblePanelPreview.HeaderType = (Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap)3;
            this.collapsiblePanelPreview.HelpKeyword = "HelpID_FlexLayoutEditor_Preview.htm";
            this.collapsiblePanelPreview.Name = "collapsiblePanelPreview";
            this.collapsiblePanelPreview.UncollapsedSize = new System.Drawing.Size(670, 183);
            // 
            // applicationDefinitionEditorPreview1
            // 
            resources.ApplyResources(this.applicationDefinitionEditorPreview1, "applicationDefinitionEditorPreview1");
            this.applicationDefinitionEditorPreview1.ApplicationDefinitionEditor = null;
            this.applicationDefinitionEditorPreview1.BackColor = System.Drawing.Color.White;
            this.applicationDefinitionEditorPreview1.Name = "applicationDefinitionEditorPreview1";
            // 
            // splitterEditorPreview
            // 
            this.splitterEditorPreview.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.splitterEditorPreview, "splitterEditorPreview");
            this.splitterEditorPreview.Name = "splitterEditorPreview";
            this.splitterEditorPreview.TabStop = false;
            // 
            // ApplicationDefinitionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsiblePanelEditor);
            this.Controls.Add(this.splitterEditorPreview);
            this.Controls.Add(this.collapsiblePanelPreview);
            this.Name = "ApplicationDefinitionEditor";
            this.collapsiblePanelEditor.ResumeLayout(false);
            this.panelEditorContents.ResumeLayout(false);
            this.collapsiblePanelConfiguration.ResumeLayout(false);
            this.collapsiblePanelTemplateBrowser.ResumeLayout(false);
            this.collapsiblePanelTemplateBrowser.PerformLayout();
            this.collapsiblePanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
