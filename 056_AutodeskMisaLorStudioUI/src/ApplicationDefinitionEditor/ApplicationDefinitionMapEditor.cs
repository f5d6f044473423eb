/*
 * Edits how one map widget in an application definition uses maps: which map group it shows, that
 * group's initial view, and which external basemap layers sit in the group next to its MisaLor
 * map. SetModelObject stores the definition and the widget, corrects SingleTile flags, fills the
 * resource list and then calls UpdateControls. UpdateControls rebuilds every control from the
 * model between a DeregisterControls and a RegisterControls call. User edits become commands on
 * the CommandHandler found for this control, and model change events come back through
 * UpdateMapGroups or UpdateControls. The fields mapGroup and map are refreshed on each update, and
 * externalBasemapControlRegistered decides whether check box and key box events change the model
 * or only the UI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.Gis.UI;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.Site.UI;
using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public partial class ApplicationDefinitionMapEditor : ApplicationDefinitionComponentEditor
    {
        /// <summary>
        /// The definition being edited, set by SetModelObject. That call must come before any other
        /// member that reads it, since most of them use it or its MapGroups without a null check.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Group named by the widget's MapId. UpdateControls, UpdateExternalMapsUI and
        /// AddExternalBasemap look it up again. It is null when no group carries that id, and then
        /// the view controls are disabled.
        /// </summary>
        private ApplicationDefinitionMapGroup mapGroup;
        /// <summary>
        /// First map of type "MisaLor" in mapGroup, or null. Its CustomContent supplies the
        /// resource id shown in the resource box, and RegisterControls watches it for ResourceId
        /// changes.
        /// </summary>
        private ApplicationDefinitionMap map;
        /// <summary>
        /// True from RegisterControls until the next DeregisterControls. While it is false, the
        /// check box and key box handlers leave the model alone, so UpdateControls can set those
        /// controls without recording commands.
        /// </summary>
        private bool externalBasemapControlRegistered;
        /// <summary>
        /// Set for the length of a basemap check box change or a default basemap change. This keeps
        /// MapGroups_CollectionChanged from rebuilding the resource list while this editor adds,
        /// removes or moves maps.
        /// </summary>
        private bool externalMapGroupsChanged;
        /// <summary>
        /// Records that UpdateControls was requested while updates were suspended, so ResumeUpdate
        /// can run it once afterwards.
        /// </summary>
        private bool updateRequired;
        /// <summary>
        /// Nesting count for SuspendUpdate and ResumeUpdate. While it is above zero, UpdateControls
        /// only sets updateRequired and returns.
        /// </summary>
        private int suspendUpdate;

        /// <summary>
        /// Only builds the controls. Nothing is bound to a model until SetModelObject runs.
        /// </summary>
        public ApplicationDefinitionMapEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the editor to a definition and the widget being edited. The component is cast with
        /// as, so a component that is not a map widget leaves mapWidget null. Tile flags are
        /// corrected first, then UpdateMapGroups fills the resource list and calls UpdateControls,
        /// which attaches the handlers for the first time.
        /// </summary>
        public override void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent ApplicationDefinitionObject)
        {
            this.applicationDefinition = applicationDefinition;
            this.mapWidget = ApplicationDefinitionObject as ApplicationDefinitionMapWidget;

            Autodesk.MisaLor.Studio.Site.Comm.ApplicationDefinitionWidgetInfoType widgetInfo = ApplicationDefinitionMapWidget.WidgetInfo;
            // Finds the widget-info parameter for the menu container property and hands it to the
            // embedded menu parameter editor; other parameters are ignored. If several carry that
            // name, each one initializes the editor in turn and the last one wins.
            foreach (ApplicationDefinitionWidgetParameterType widgetParam in widgetInfo.Parameter)
            {
                if (widgetParam.Name == (ApplicationDefinitionMapWidget.CUSTOM_PROP_MENUCONTAINER))
                {
                    this.applicationDefinitionMenuParamEditor1.Initialize(this.mapWidget, widgetParam);

                }

            }

            // Tile flags are brought into line before the resource list and the controls are built
            // from the model, so the controls show the corrected state.
            SetMapTileFlag();
            UpdateMapGroups();
            UpdateControls();
        }

        /// <summary>
        /// Handles Ctrl+Z and Ctrl+A here only when focus is in the client id box or the API key
        /// box. In those two boxes undo and select-all act on the box, and returning true stops the
        /// key there. In every other control, the center and scale boxes included, the keys go on
        /// to base.ProcessCmdKey. The match is by control Name, so the focused box must carry one
        /// of those two names.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Z))
            {
                if (ActiveControl is TextBox)
                {
                    TextBox tb = (TextBox)ActiveControl;

                    if (tb.Name.Equals(textBoxGoogleClientID.Name) || tb.Name.Equals(textBoxYahooAPIKey.Name))
                    {
                        tb.Undo();

                        return true;
                    }
                }
            }
            else if (keyData == (Keys.Control | Keys.A))
            {
                if (ActiveControl is TextBox)
                {
                    TextBox tb = (TextBox)ActiveControl;

                    if (tb.Name.Equals(textBoxGoogleClientID.Name) || tb.Name.Equals(textBoxYahooAPIKey.Name))
                    {
                        tb.SelectAll();

                        return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Attaches everything DeregisterControls detaches. The three view text boxes are bound to
        /// SetPropertyCommand on the group's InitialView properties, with ParseLocalizedDouble
        /// turning their text into a double. Model events from the definition, the group
        /// collection, the map's custom content and the widget are subscribed so that changes made
        /// elsewhere refresh this editor. DeregisterControls must run before each call, otherwise
        /// every handler would be attached twice and fire twice per change.
        /// </summary>
        private void RegisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            if (cmdHandler != null)
            {
                if (this.mapGroup != null)
                {
                    cmdHandler.RegisterTextBoxControl(textBoxCenterX, new SetPropertyCommand(this.mapGroup.InitialView, "CenterX", LocalizedStrings.GetString("ApplicationDefinition.ChangeMapCenterX")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
                    cmdHandler.RegisterTextBoxControl(textBoxCenterY, new SetPropertyCommand(this.mapGroup.InitialView, "CenterY", LocalizedStrings.GetString("ApplicationDefinition.ChangeMapCenterY")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
                    cmdHandler.RegisterTextBoxControl(textBoxScale, new SetPropertyCommand(this.mapGroup.InitialView, "Scale", LocalizedStrings.GetString("ApplicationDefinition.ChangeMapInitialScale")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));

                    // This subscription sits inside the handler check, so without a CommandHandler
                    // changes to the initial view are not watched.
                    this.mapGroup.InitialView.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(InitialView_PropertyChanged);
                }
            }

            this.applicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
            if (this.map != null)
            {
                this.map.CustomContent.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContent_PropertyChanged);
            }
            if (this.mapWidget != null)
            {
                this.mapWidget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(this.mapWidget_PropertyChanged);
            }
            if (applicationDefinition.MapGroups != null)
            {
                applicationDefinition.MapGroups.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                applicationDefinition.MapGroups.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }

            // From here on, check box and key box events write to the model and record commands.
            this.externalBasemapControlRegistered = true;
        }

        /// <summary>
        /// A property change on any group, such as an Id rename, rebuilds the resource list. Unlike
        /// collection changes, this path is not held back by externalMapGroupsChanged.
        /// </summary>
        private void MapGroups_ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateMapGroups();
        }

        /// <summary>
        /// Collection changes made by this editor's own basemap handlers are skipped through
        /// externalMapGroupsChanged. Additions and removals from anywhere else rebuild the resource
        /// list.
        /// </summary>
        private void MapGroups_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            if (this.externalMapGroupsChanged == false) UpdateMapGroups();
        }

        /// <summary>
        /// A change to the widget, such as its MapId, can point it at another group, so the whole
        /// UI is rebuilt.
        /// </summary>
        private void mapWidget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Undoes RegisterControls step by step, using the mapGroup and map that were current at
        /// registration. That is why UpdateControls calls it before refreshing those fields.
        /// Removing a delegate that was never added leaves a .NET event unchanged, so the first
        /// call, made before any registration, leaves the events as they were.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            if (cmdHandler != null)
            {
                cmdHandler.DeregisterControl(textBoxCenterX);
                cmdHandler.DeregisterControl(textBoxCenterY);
                cmdHandler.DeregisterControl(textBoxScale);
            }

            this.applicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);

            if (this.mapGroup != null)
            {
                this.mapGroup.InitialView.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(InitialView_PropertyChanged);
            }

            if (this.map != null)
            {
                this.map.CustomContent.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContent_PropertyChanged);
            }
            if (this.mapWidget != null)
            {
                this.mapWidget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(this.mapWidget_PropertyChanged);
            }
            if (applicationDefinition.MapGroups != null)
            {
                applicationDefinition.MapGroups.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                applicationDefinition.MapGroups.ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }

            // From here until RegisterControls runs again, check box and key box events change
            // only the UI.
            this.externalBasemapControlRegistered = false;
        }

        /// <summary>
        /// Only a replacement of the whole map group collection rebuilds the list. Other definition
        /// properties are ignored here.
        /// </summary>
        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == ApplicationDefinition.PROP_MAPGROUPS)
            {
                UpdateMapGroups();
            }
        }

        /// <summary>
        /// Reacts only to the ResourceId property of the current map's content. Other properties of
        /// that content leave the UI as it is.
        /// </summary>
        private void CustomContent_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == "ResourceId")
                UpdateControls();
        }

        /// <summary>
        /// Any initial view change refreshes the UI, including changes made through the bound text
        /// boxes and the radio buttons.
        /// </summary>
        private void InitialView_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Converter handed to the command handler for the center and scale boxes. Null or empty
        /// text becomes 0.0, so clearing a box sets the property to zero. Text that the
        /// locale-specific conversion rejects shows a warning naming that text and then rethrows,
        /// so the caller sees the failure and gets no value.
        /// </summary>
        private object ParseLocalizedDouble(string doubleText)
        {
            double value = 0.0;

            if (doubleText != null && doubleText.Length > 0)
            {
                try
                {
                    value = Conversion.LocaleSpecificStringToDouble(doubleText);
                }
                catch (Exception ex)
                {
                    string message = string.Format(LocalizedStrings.GetString("TextBox.InvalidNumberMessage"), doubleText);
                    MessageBox.Show(this, message, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    throw ex;
                }
            }

            return value;
        }

        /// <summary>
        /// Brings each MisaLor map's SingleTile flag in line with whether its definition has base
        /// layer groups, adding one undoable command for each map that differs.
        /// </summary>
        private void SetMapTileFlag()
        {
            // Precondition: a CommandHandler must be found whenever some map's flag differs, since
            // AddCommand is called on it directly.
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            // Loop through all of the map groups checking the map (if any) referenced by each.
            foreach (ApplicationDefinitionMapGroup mapGroup in this.applicationDefinition.MapGroups)
            {
                if (mapGroup.Maps != null)
                {
                    foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                    {
                        if (map.Type == "MisaLor")
                        {
                            ApplicationDefinitionMapCustomContent mgContent = map.CustomContent as ApplicationDefinitionMapCustomContent;

                            if (mgContent != null && !string.IsNullOrEmpty(mgContent.ResourceId))
                            {
                                // The check reads and parses the map definition from the site for
                                // every MisaLor map in every group.
                                Nullable<bool> isTiled = IsMapTiled(mgContent.ResourceId);

                                // A null result (blank id, missing resource or unreadable
                                // definition) leaves the flag untouched instead of guessing.
                                if (isTiled.HasValue)
                                {
                                    // Tiled maps get SingleTile "false" and untiled maps get
                                    // "true". The comparison ignores case, so a stored "False" on
                                    // a tiled map counts as equal and adds no command.
                                    string newValue = isTiled.Value ? "false" : "true";
                                    if (!string.Equals(newValue, map.SingleTile, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        ApplicationDefinitionMap theMap = map;
                                        cmdHandler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(theMap, "SingleTile", newValue, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapTileStatus")));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-state tile check used by SetMapTileFlag. It returns true when the map definition
        /// has at least one base map layer group and false when it has none. It returns null when
        /// the id is blank, when the resource is not a TeltaTro or does not exist, or when reading
        /// fails. A failed parse makes GetMapDefinition return null, and the exception raised by
        /// reading BaseMapLayerGroups on it lands in the catch, which also gives null.
        /// </summary>
        private static Nullable<bool> IsMapTiled(string resourceId)
        {
            if (string.IsNullOrEmpty(resourceId))
                return null;

            // Get the map resource
            TeltaTro teltaTro = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId) as Autodesk.MisaLor.Studio.Site.TeltaTro;
            if (teltaTro == null || !teltaTro.Exists)
                return null;

            try
            {
                // Parse the map definition
                MdfMapDefinition mapDef = GetMapDefinition(teltaTro);

                // Determine whether any base map layers exist
                return mapDef.BaseMapLayerGroups.Count != 0;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the resource's content into a memory stream through Open, decodes it with a
        /// StreamReader and parses it with MdfSax2Parser. Returns the parsed map, or null when the
        /// parser does not report success. Disposing the reader in the using block also closes the
        /// memory stream.
        /// </summary>
        private static MdfMapDefinition GetMapDefinition(TeltaTro info)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                info.Open(ms);
                using (StreamReader r = new StreamReader(ms))
                {
                    String xml = r.ReadToEnd();
                    MdfSax2Parser parser = new MdfSax2Parser();
                    parser.ParseString(xml);
                    return parser.Succeeded ? parser.Map : null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the resource drop-down: a localized no-map entry, then at most one resource id
        /// per group, then a refresh of the rest of the UI. Duplicates are not filtered. For
        /// example, two groups that both use the same map definition add two identical entries.
        /// </summary>
        private void UpdateMapGroups()
        {
            this.comboBoxMapResource.Items.Clear();
            // The no-map entry always sits at index 0.
            // comboBoxMapResource_SelectionChangeCommitted recognises it by its text and turns it
            // into an empty id.
            this.comboBoxMapResource.Items.Add(LocalizedStrings.GetString("ApplicationDefinition.NoMap"));

            foreach (ApplicationDefinitionMapGroup mapGroup in this.applicationDefinition.MapGroups)
            {
                if (mapGroup.Maps != null)
                {
                    foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                    {
                        if (map.Type == "MisaLor")
                        {
                            ApplicationDefinitionMapCustomContent mapContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                            if ((mapContent != null) && (mapContent.ResourceId != null) && (mapContent.ResourceId.Trim().Length > 0))
                            {
                                this.comboBoxMapResource.Items.Add(mapContent.ResourceId);
                            }
                            // Only the first MisaLor map of each group is considered. If its
                            // resource id is blank, the group adds no entry, even when a later
                            // MisaLor map in the same group has an id.
                            break;
                        }
                    }
                }
            }

            UpdateControls();
        }

        /// <summary>
        /// Central refresh. Reads the widget's group and first MisaLor map from the model and
        /// writes them into every control. The order detach, refresh, reattach matters. Setting
        /// text boxes and check boxes while detached keeps the command bindings and the
        /// externalBasemapControlRegistered gate from turning these programmatic changes into
        /// commands. Reattaching afterwards binds the text boxes to the current group's InitialView
        /// instead of the previous one.
        /// </summary>
        private void UpdateControls()
        {
            // While suspended, the request is only remembered, and ResumeUpdate carries it out
            // once. For example, two model events raised during UpdateMap set updateRequired
            // twice, and only one refresh follows.
            if (this.suspendUpdate > 0)
            {
                this.updateRequired = true;
                return;
            }

            this.updateRequired = false;

            DeregisterControls();

            if (this.applicationDefinition != null)
            {
                // A MapId that matches no group gives null here, which blanks and disables the
                // view controls below.
                this.mapGroup = this.applicationDefinition.MapGroups.GetMapGroup(this.mapWidget.MapId);
                this.map = null;
                if (this.mapGroup != null)
                {
                    // Only the first MisaLor map in the group is used.
                    foreach (ApplicationDefinitionMap map in this.mapGroup.Maps)
                    {
                        if (map.Type == "MisaLor")
                        {
                            this.map = map;
                            break;
                        }
                    }
                }

                // Resets and re-ticks the basemap check boxes while the handlers are detached, so
                // the ticks change the default list but not the model.
                UpdateExternalMapsUI();
            }

            string resourceId = null;

            if (this.map != null)
            {
                ApplicationDefinitionMapCustomContent mgContent = this.map.CustomContent as ApplicationDefinitionMapCustomContent;
                if (mgContent != null)
                {
                    resourceId = mgContent.ResourceId;
                }
            }

            // A blank or missing id shows the localized no-map text, the same string as the list's
            // first entry.
            if (resourceId == null || resourceId.Trim().Length == 0)
            {
                resourceId = LocalizedStrings.GetString("ApplicationDefinition.NoMap");
            }

            // Selection is made by text, so the list built by UpdateMapGroups must already hold
            // this id for it to show.
            this.comboBoxMapResource.Text = resourceId;

            if (this.mapGroup != null)
            {
                // The custom view panel can be used only when the group does not take the map's
                // own initial view. The two radio buttons mirror the same flag.
                this.panelCustomView.Enabled = !(this.mapGroup.InitialView.UseMapInitialView);

                this.textBoxCenterX.Text = Conversion.DoubleToLocaleSpecificString(this.mapGroup.InitialView.CenterX);
                this.textBoxCenterY.Text = Conversion.DoubleToLocaleSpecificString(this.mapGroup.InitialView.CenterY);
                this.textBoxScale.Text = Conversion.DoubleToLocaleSpecificString(this.mapGroup.InitialView.Scale);

                this.radioButtonCustomView.Checked = !this.mapGroup.InitialView.UseMapInitialView;
                this.radioButtonUseMapView.Checked = this.mapGroup.InitialView.UseMapInitialView;

                this.radioButtonCustomView.Enabled = true;
                this.radioButtonUseMapView.Enabled = true;
            }
            else
            {
                // Without a group there is no InitialView to edit, so the fields are blanked and
                // the radio buttons and panel disabled. radioButtonChangeView_Click and
                // linkLabelSetToMapZoom_Click read mapGroup directly and depend on these controls
                // being unusable here.
                this.panelCustomView.Enabled = false;

                this.textBoxCenterX.Text = "";
                this.textBoxCenterY.Text = "";
                this.textBoxScale.Text = "";

                this.radioButtonCustomView.Enabled = false;
                this.radioButtonUseMapView.Enabled = false;
            }

            RegisterControls();
        }

        private void buttonBrowseMaps_Click(object sender, EventArgs e)
        {
            // The browse button and drag and drop both end in UpdateMap, so every resource change
            // takes the same path.
            BrowseMaps();
        }

        /// <summary>
        /// Opens the site's resource dialog, limited to map definitions, at the folder of the
        /// group's current resource when there is one. On OK it hands the chosen resource's
        /// identifier string to UpdateMap. A failure while resolving the current resource only
        /// clears the proposed name. Any other failure goes to the site explorer's error handler.
        /// </summary>
        private void BrowseMaps()
        {
            try
            {
                string mapFilterLabel = LocalizedStrings.GetString("MisaLorStudio.FilterMapDefinition");

                string filter = OpenResourceDialogForm.GetFilterString(mapFilterLabel, ResourceType.MapDefinition);

                OpenResourceDialogForm dlg = new OpenResourceDialogForm();
                dlg.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                dlg.ResourceType = ResourceType.MapDefinition;
                dlg.Filter = filter;

                // Set the initial folder
                string resourceId = this.GetCurrentResourceId();
                // An empty id means the group has no current resource, so the dialog opens with
                // its own defaults.
                if (resourceId != "")
                {
                    try
                    {
                        ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                        dlg.ResourceName = info.FullName;
                        dlg.InitialFolder = info.FolderName;
                    }
                    catch(Exception)
                    {
                        dlg.ResourceName = "";
                    }
                }

                DialogResult result = dlg.ShowDialog(this);
                // Only a confirmed choice of a map definition changes the model. Cancelling the
                // dialog leaves everything as it is.
                if (result == DialogResult.OK && dlg.ResourceType == ResourceType.MapDefinition)
                {
                    ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(dlg.ResourceName, dlg.ResourceType);

                    if (info != null)
                    {
                        // ToString gives the resource identifier string, the same form stored in
                        // ResourceId and compared in UpdateMap.
                        UpdateMap(info.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Looks up the group named by the widget's MapId. Returns null when the widget, a
        /// non-blank MapId, the definition or its group collection is missing. Each of these is
        /// checked before the lookup, unlike the direct lookup in UpdateControls.
        /// </summary>
        private ApplicationDefinitionMapGroup GetCurrentMapGroup()
        {
            ApplicationDefinitionMapGroup mapGroup = null;

            if (this.mapWidget != null
                && this.mapWidget.MapId != null
                && this.mapWidget.MapId.Trim().Length > 0
                && this.applicationDefinition != null
                && this.applicationDefinition.MapGroups != null)
            {
                mapGroup = this.applicationDefinition.MapGroups.GetMapGroup(this.mapWidget.MapId);
            }

            return mapGroup;
        }

        /// <summary>
        /// Returns the first non-blank MisaLor resource id in the current group. It may be empty,
        /// or null when the last MisaLor map has no id.
        /// </summary>
        private string GetCurrentResourceId()
        {
            string resourceId = "";

            ApplicationDefinitionMapGroup mapGroup = this.GetCurrentMapGroup();

            if (mapGroup != null && mapGroup.Maps != null)
            {
                foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                {
                    if (map.Type == "MisaLor")
                    {
                        ApplicationDefinitionMapCustomContent mapContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                        if (mapContent != null)
                        {
                            resourceId = mapContent.ResourceId;
                            if (resourceId != null && resourceId.Trim().Length > 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return resourceId;
        }

        /// <summary>
        /// Maps a resource id to the id of a group holding a MisaLor map with exactly that id; any
        /// MisaLor map in the group counts, not just the first. An empty or null id gives "", which
        /// UpdateMap uses to detach the widget from any group. No match gives null. The break only
        /// leaves the inner loop, so when several groups hold the id the last one scanned wins. For
        /// example, if groups A and B both reference the map, the result is B's id.
        /// </summary>
        private string GetMapGroup(string resourceId)
        {
            string mapId = null;

            if (resourceId == null || resourceId.Length == 0)
            {
                mapId = "";
            }
            else if (this.applicationDefinition != null
               && this.applicationDefinition.MapGroups != null)
            {
                foreach (ApplicationDefinitionMapGroup mapGroup in this.applicationDefinition.MapGroups)
                {
                    if (mapGroup.Maps != null)
                    {
                        foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                        {
                            if (map.Type == "MisaLor")
                            {
                                ApplicationDefinitionMapCustomContent mapContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                                if (mapContent != null && mapContent.ResourceId == resourceId)
                                {
                                    mapId = mapGroup.Id;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return mapId;
        }

        /// <summary>
        /// Points the widget at the group for a resource and creates that group when needed.
        /// Updates are suspended for the whole call, so the model events raised by each command do
        /// not rebuild the UI halfway through; ResumeUpdate then refreshes once. Nothing changes
        /// when the id equals the current one or no CommandHandler is found.
        /// </summary>
        private void UpdateMap(string resourceId)
        {
            this.SuspendUpdate();

            string currentResourceId = this.GetCurrentResourceId();
            if (resourceId != currentResourceId)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null)
                {
                    string mapId = GetMapGroup(resourceId);
                    // An existing, different group is reused. This branch also handles the "" that
                    // comes from the no-map choice: the widget's MapId becomes empty unless it
                    // already is.
                    if (mapId != null && mapId != this.mapWidget.MapId)
                    {
                        // Assign the map group to the map widget
                        cmdHandler.AddCommand(new SetPropertyCommand(this.mapWidget, ApplicationDefinitionMapWidget.PROP_MAPID, mapId, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapResource")));
                    }
                    else
                    {
                        // Must create a new map group if necessary.
                        // Get the name of the resource.
                        string name = "";
                        // Reached when no group holds the id, or when the only match is the
                        // widget's own group. A new group named after the resource is built in
                        // both cases. With an empty id the name stays empty and nothing is
                        // created.
                        if (resourceId != null && resourceId.Length > 0)
                        {
                            try
                            {
                                ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                                if (info != null)
                                {
                                    name = info.Name;

                                    // Ensure that the array of map groups does not include a name that already exists.
                                    name = GetUniqueMapGroupName(name);
                                }
                            }
                            catch (Exception)
                            {
                                // A resource that cannot be resolved leaves the name empty, which
                                // skips creation below.
                                name = "";
                            }
                        }

                        if (name != null && name.Length > 0)
                        {
                            // Create the map group
                            ApplicationDefinitionMap map = new ApplicationDefinitionMap("MisaLor");
                            ApplicationDefinitionMapCustomContent mapContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                            mapContent.ResourceId = resourceId;
                            // IsTiled reads the map definition. With base layer groups the new map
                            // is tiled and SingleTile is "false"; otherwise it is "true". This is
                            // the same rule SetMapTileFlag applies to existing maps.
                            map.SingleTile = IsTiled(resourceId) ? "false" : "true";

                            ApplicationDefinitionMapGroup mapGroup = new ApplicationDefinitionMapGroup();
                            mapGroup.Id = name;
                            mapGroup.Maps.AddMap(map);

                            // The new group is added as its own command, outside the composite
                            // that follows, so undo treats it as a step separate from the
                            // placeholder removal and the MapId change.
                            cmdHandler.AddCommand(new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands.AddItemCommand(this.applicationDefinition.MapGroups, mapGroup, ""));

                            // Started just before the try, so that EndCompositeCommand in finally
                            // closes the composite even when an AddCommand inside throws.
                            cmdHandler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.ChangeMapResource"));
                            try
                            {
                                // If the old map resource is "No Map" remove it
                                if (name != "MgMainMapId")
                                {
                                    // Looks up the placeholder group by its fixed id. It is
                                    // removed only under the conditions checked below.
                                    ApplicationDefinitionMapGroup mainMapGroup = this.applicationDefinition.MapGroups.GetMapGroup("MgMainMapId");
                                    // Only a main group holding exactly one MisaLor map with an
                                    // empty resource id is treated as the placeholder and removed.
                                    // A group with more maps is left alone.
                                    if (mainMapGroup != null && mainMapGroup.Maps.Count == 1)
                                    {
                                        ApplicationDefinitionMap currentMap = (ApplicationDefinitionMap)mainMapGroup.Maps[0];

                                        if (currentMap.Type == "MisaLor")
                                        {
                                            ApplicationDefinitionMapCustomContent currentMapContent = currentMap.CustomContent as ApplicationDefinitionMapCustomContent;

                                            if (currentMapContent != null)
                                            {
                                                if (currentMapContent.ResourceId == null || currentMapContent.ResourceId.Length == 0)
                                                {
                                                    // Resource = "No Map", so remove the map group.
                                                    cmdHandler.AddCommand(new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands.RemoveItemCommand(this.applicationDefinition.MapGroups, mainMapGroup, ""));
                                                }
                                            }
                                        }
                                    }
                                }

                                // Done last, after the group has been added, so the new MapId
                                // names a group that is already in the collection.
                                cmdHandler.AddCommand(new SetPropertyCommand(this.mapWidget, ApplicationDefinitionMapWidget.PROP_MAPID, mapGroup.Id, ""));
                            }
                            finally
                            {
                                cmdHandler.EndCompositeCommand();
                            }
                        }
                    }
                }
            }

            this.ResumeUpdate();
        }

        /// <summary>
        /// Appends 1, 2, 3 and so on until no group has the name. For example, with groups
        /// "Parcels" and "Parcels1" present, "Parcels" becomes "Parcels2". Each suffix is appended
        /// to the proposed name, not to the previous attempt, so a name like "Parcels12" never
        /// appears as a step. Without a definition or group collection the name comes back
        /// unchanged.
        /// </summary>
        private string GetUniqueMapGroupName(string proposedName)
        {
            int suffix = 1;   // Start appending numbers at 1
            string name = proposedName;

            if (this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
            {
                while (this.applicationDefinition.MapGroups.GetMapGroup(name) != null)
                {
                    name = proposedName + suffix++;
                }
            }

            return name;
        }

        /// <summary>
        /// Stretches the resource box to the control's right edge less a margin, capped at the
        /// studio's maximum field width, and keeps the browse button just after it. For example, a
        /// width of 600, a box left of 120 and a margin of 30 give 450, which a maximum of 400
        /// would cut to 400. The menu parameter editor takes the full client width.
        /// </summary>
        private void ApplicationDefinitionMapEditor_Resize(object sender, System.EventArgs e)
        {
            int width = this.Width - this.comboBoxMapResource.Left - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
            {
                width = MisaLorStudio.MaxTextFieldWidth;
            }
            this.comboBoxMapResource.Width = width;

            this.buttonBrowseMaps.Left = this.comboBoxMapResource.Right + MisaLorStudio.BrowseButtonSpacing;

            this.applicationDefinitionMenuParamEditor1.Width = this.ClientRectangle.Width;
        }

        /// <summary>
        /// Both radio buttons share this handler. The state is read from the map-view button, and a
        /// command is added only when it differs from the model, so clicking the option that is
        /// already checked adds nothing. The panel's enabled state follows from the model on the
        /// next UpdateControls.
        /// </summary>
        private void radioButtonChangeView_Click(object sender, EventArgs e)
        {
            bool useMapView = this.radioButtonUseMapView.Checked;
            if (useMapView != this.mapGroup.InitialView.UseMapInitialView)
            {
                // Reflect the change in the model.
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null)
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.mapGroup.InitialView, "UseMapInitialView", useMapView, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapView")));
                }
            }
        }

        /// <summary>
        /// Copies the preview's current scale and center into the group's initial view. A scale
        /// that is not above zero is treated as no usable preview and the click is ignored. Nothing
        /// is recorded when all three values already match. The scale is one command and the two
        /// center coordinates form a separate composite, so undo takes them back in two steps.
        /// </summary>
        private void linkLabelSetToMapZoom_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null && editor.Preview != null)
            {
                double currentScale = editor.Preview.MapScale;
                if (currentScale > 0.0)
                {
                    Autodesk.Gis.CoordinateSystems.Point2D currentCenter = editor.Preview.MapCenter;

                    if (currentScale != this.mapGroup.InitialView.Scale
                        || currentCenter.X != this.mapGroup.InitialView.CenterX
                        || currentCenter.Y != this.mapGroup.InitialView.CenterY)
                    {
                        CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                        if (cmdHandler != null)
                        {
                            cmdHandler.AddCommand(new SetPropertyCommand(this.mapGroup.InitialView, "Scale", currentScale, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapInitialScale")));

                            cmdHandler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.ChangeMapView"));
                            cmdHandler.AddCommand(new SetPropertyCommand(this.mapGroup.InitialView, "CenterX", currentCenter.X, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapCenterX")));
                            cmdHandler.AddCommand(new SetPropertyCommand(this.mapGroup.InitialView, "CenterY", currentCenter.Y, LocalizedStrings.GetString("ApplicationDefinition.ChangeMapCenterY")));
                            cmdHandler.EndCompositeCommand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drop is raised only for drags that DragOver gave an effect, which needs a single map
        /// definition, so a resource id is present here.
        /// </summary>
        private void mapResourceTextbox_DragDrop(object sender, DragEventArgs e)
        {
            string resourceId = this.GetDraggedMapResource(e.Data);
            this.UpdateMap(resourceId);
        }

        /// <summary>
        /// Offers a link effect only for data that GetDraggedMapResource accepts. Any other drag
        /// gets no effect and cannot be dropped.
        /// </summary>
        private void mapResourceTextbox_DragOver(object sender, DragEventArgs e)
        {
            string resourceId = this.GetDraggedMapResource(e.Data);
            if (resourceId != null)
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Accepts only site explorer transfer data that holds exactly one resource and no folders,
        /// where that resource is a map definition, and returns its identifier string. Anything
        /// else gives null. A failure while reading the data is reported through the site explorer
        /// and also gives null.
        /// </summary>
        private string GetDraggedMapResource(IDataObject data)
        {
            string resourceId = null;
            if (data != null)
            {
                if (data.GetDataPresent("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", false))
                {
                    try
                    {
                        TransferData transferData = (TransferData)data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                        // A drag that carries several resources, or any folder, is refused even if
                        // one of them is a map definition.
                        if (transferData.transferResources.Count == 1 && transferData.transferFolders.Count <= 0)
                        {
                            ResourceInfo resInfo = (ResourceInfo)transferData.transferResources[0];
                            if (resInfo != null && resInfo.ResourceType.Equals(ResourceType.MapDefinition))
                            {
                                resourceId = resInfo.ToString(); // ResourceIdentifier string
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
                    }
                }
            }

            return resourceId;
        }

        /// <summary>
        /// The map group dialog can add, remove or rename groups, so the whole UI is rebuilt
        /// afterwards.
        /// </summary>
        private void buttonEditMapGroups_Click(object sender, System.EventArgs e)
        {
            ApplicationDefinitionEditor.EditMapGroups(this.applicationDefinition, this);
            UpdateControls();
        }

        /// <summary>
        /// Calls nest; each one must be matched by a ResumeUpdate.
        /// </summary>
        private void SuspendUpdate()
        {
            this.suspendUpdate++;
        }

        /// <summary>
        /// Calls beyond the matching count are ignored, so the counter never drops below zero. The
        /// deferred refresh runs only when the outermost level ends and a request arrived in the
        /// meantime.
        /// </summary>
        private void ResumeUpdate()
        {
            if (this.suspendUpdate > 0)
                this.suspendUpdate--;

            if ((this.suspendUpdate == 0) && this.updateRequired)
            {
                UpdateControls();
            }
        }

        private void labelMapResource_MouseHover(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
            toolTip1.SetToolTip(this.labelMapResource, LocalizedStrings.GetString("ApplicationDefinition.MapResourceIdInfo"));
        }

        /// <summary>
        /// Raised only for user choices, not for the Text set in UpdateControls. The no-map entry
        /// is turned into an empty id, so it can be compared with the current id and passed to
        /// UpdateMap like a real one.
        /// </summary>
        private void comboBoxMapResource_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string currentResourceId = this.GetCurrentResourceId();
            string selectedResourceId = (string)this.comboBoxMapResource.SelectedItem;
            if (selectedResourceId == LocalizedStrings.GetString("ApplicationDefinition.NoMap"))
            {
                selectedResourceId = "";
            }
            if (currentResourceId != selectedResourceId)
            {
                UpdateMap(selectedResourceId);
            }

        }

        /// <summary>
        /// Two-state tile check used when a new group is created. Returns true only when the
        /// resource is a TeltaTro whose definition parses and has at least one base map layer
        /// group. Blank ids, other resource types, failed parses and any exception all give false,
        /// so a map that cannot be read is treated as untiled.
        /// </summary>
        public static bool IsTiled(string mapResource)
        {
            bool isTiled = false;

            if (mapResource != null && mapResource.Length > 0)
            {
                try
                {
                    ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(mapResource);
                    if (info is Autodesk.MisaLor.Studio.Site.TeltaTro)
                    {
                        Autodesk.MisaLor.Studio.Site.TeltaTro teltaTro = info as Autodesk.MisaLor.Studio.Site.TeltaTro;

                        System.IO.MemoryStream memStream = new MemoryStream();
                        teltaTro.Open(memStream);

                        System.IO.StreamReader reader = new StreamReader(memStream);
                        string mapDefContent = reader.ReadToEnd();
                        reader.Close();

                        MdfSax2Parser parser = new MdfSax2Parser();
                        parser.ParseString(mapDefContent);
                        if (parser.Succeeded)
                        {
                            MdfMapDefinition mapDef = parser.Map;
                            if (mapDef != null)
                            {
                                MdfBaseMapLayerGroupCollection bMapCollection = mapDef.BaseMapLayerGroups;
                                if (bMapCollection != null)
                                {
                                    if (bMapCollection.Count > 0)
                                    {
                                        isTiled = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    isTiled = false;
                }
            }

            return isTiled;
        }

        /// <summary>
        /// Shared by all thirteen basemap check boxes. Each case passes the provider type, which
        /// serves as both the map type and the resource id of the new map, together with the
        /// localized display name and the layer type constant. A sender whose name is not listed
        /// throws, so a new check box needs its own case here.
        /// </summary>
        private void checkBoxMapTypes_CheckedChanged(object sender, EventArgs e)
        {
            this.externalMapGroupsChanged = true;
            CheckBox checkBox = (CheckBox)sender;

            // The switch is on the control's Name, so renaming a check box in the designer must be
            // matched here.
            switch (checkBox.Name)
            {
                case "checkBoxGoogleStreet":
                    if (this.checkBoxGoogleStreet.Checked)
                    {
                        AddExternalBasemap("Google", "Google", GOOGLESTREET, GOOGLESTREETTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Google", GOOGLESTREET, GOOGLESTREETTYPE);
                    }
                    break;
                case "checkBoxGoogleSatellite":
                    if (this.checkBoxGoogleSatellite.Checked)
                    {
                        AddExternalBasemap("Google", "Google", GOOGLESATELLITE, GOOGLESATELLITETYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Google", GOOGLESATELLITE, GOOGLESATELLITETYPE);
                    }
                    break;
                case "checkBoxGoogleHybrid":
                    if (this.checkBoxGoogleHybrid.Checked)
                    {
                        AddExternalBasemap("Google", "Google", GOOGLEHYBRID, GOOGLEHYBRIDTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Google", GOOGLEHYBRID, GOOGLEHYBRIDTYPE);
                    }
                    break;
                case "checkBoxGoogleTerrain":
                    if (this.checkBoxGoogleTerrain.Checked)
                    {
                        AddExternalBasemap("Google", "Google", GOOGLETERRAIN, GOOGLETERRAINTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Google", GOOGLETERRAIN, GOOGLETERRAINTYPE);
                    }
                    break;
                case "checkBoxYahooStreet":
                    if (this.checkBoxYahooStreet.Checked)
                    {
                        AddExternalBasemap("Yahoo", "Yahoo", YAHOOSTREET, YAHOOSTREETTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Yahoo", YAHOOSTREET, YAHOOSTREETTYPE);
                    }
                    break;
                case "checkBoxYahooSatellite":
                    if (this.checkBoxYahooSatellite.Checked)
                    {
                        AddExternalBasemap("Yahoo", "Yahoo", YAHOOSATELLITE, YAHOOSATELLITETYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Yahoo", YAHOOSATELLITE, YAHOOSATELLITETYPE);
                    }
                    break;
                case "checkBoxYahooHybrid":
                    if (this.checkBoxYahooHybrid.Checked)
                    {
                        AddExternalBasemap("Yahoo", "Yahoo", YAHOOHYBRID, YAHOOHYBRIDTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("Yahoo", YAHOOHYBRID, YAHOOHYBRIDTYPE);
                    }
                    break;
                case "checkBoxBingStreet":
                    if (this.checkBoxBingStreet.Checked)
                    {
                        AddExternalBasemap("VirtualEarth", "VirtualEarth", BINGSTREET, BINGSTREETTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("VirtualEarth", BINGSTREET, BINGSTREETTYPE);
                    }
                    break;
                case "checkBoxBingSatellite":
                    if (this.checkBoxBingSatellite.Checked)
                    {
                        AddExternalBasemap("VirtualEarth", "VirtualEarth", BINGSATELLITE, BINGSATELLITETYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("VirtualEarth", BINGSATELLITE, BINGSATELLITETYPE);
                    }
                    break;
                case "checkBoxBingHybrid":
                    if (this.checkBoxBingHybrid.Checked)
                    {
                        AddExternalBasemap("VirtualEarth", "VirtualEarth", BINGHYBRID, BINGHYBRIDTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("VirtualEarth", BINGHYBRID, BINGHYBRIDTYPE);
                    }
                    break;
                case "checkBoxOSMMapnik":
                    if (this.checkBoxOSMMapnik.Checked)
                    {
                        AddExternalBasemap("OpenStreetMap", "OpenStreetMap", OSMMAPNIK, OSMMAPNIKTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("OpenStreetMap", OSMMAPNIK, OSMMAPNIKTYPE);
                    }
                    break;
                case "checkBoxOSMOsmarender":
                    if (this.checkBoxOSMOsmarender.Checked)
                    {
                        AddExternalBasemap("OpenStreetMap", "OpenStreetMap", OSMOSMARENDER, OSMOSMARENDERTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("OpenStreetMap", OSMOSMARENDER, OSMOSMARENDERTYPE);
                    }
                    break;
                case "checkBoxOSMCycleMap":
                    if (this.checkBoxOSMCycleMap.Checked)
                    {
                        AddExternalBasemap("OpenStreetMap", "OpenStreetMap", OSMCYCLEMAP, OSMCYCLEMAPTYPE);
                    }
                    else
                    {
                        RemoveExternalBasemap("OpenStreetMap", OSMCYCLEMAP, OSMCYCLEMAPTYPE);
                    }
                    break;
                default:
                    {
                        throw new Exception("Unknown provider type");
                    }
            }

            this.externalMapGroupsChanged = false;
        }

        /// <summary>
        /// Adds a basemap of the given provider and layer type to the widget's group and prepares
        /// that provider's script and key controls. The model part runs only while registered. The
        /// default list entry and the first-entry setup after it run in every case. That is how
        /// UpdateExternalMapsUI rebuilds the default list by re-ticking boxes while detached. The
        /// group is read again from the widget's MapId so the map lands in the current group.
        /// </summary>
        private void AddExternalBasemap(string providerType, string resourceId, string name, string type)
        {
            if (this.externalBasemapControlRegistered)
            {
                this.mapGroup = this.applicationDefinition.MapGroups.GetMapGroup(this.mapWidget.MapId);
                ApplicationDefinitionMap externalMap = new ApplicationDefinitionMap(providerType);
                ApplicationDefinitionExternalMapCustomContent customContent = (ApplicationDefinitionExternalMapCustomContent)externalMap.CustomContent;
                customContent.ResourceId = resourceId;
                customContent.Name = name;
                customContent.Type = type;
                // The map is added to the group directly. The command that follows records the
                // whole group collection as the changed property.
                this.mapGroup.Maps.AddMap(externalMap);

                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null && this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, this.applicationDefinition.MapGroups, LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
                }

                // Runs only while the client id box is disabled, that is, while premier mode is
                // off. Inside this branch the box is therefore disabled, and a new script gets an
                // empty client value.
                if (providerType.Equals("Google") && !this.textBoxGoogleClientID.Enabled)
                {
                    this.checkBoxGooglePremier.Enabled = true;
                    // The help text and link stay hidden when a real client id is already shown
                    // instead of the placeholder.
                    if (this.textBoxGoogleClientID.Text.Equals(LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId")))
                    {
                        this.richTextBoxGoogleClientId.Visible = true;
                        this.linkLabelGoogleClientId.Visible = true;
                    }

                    if (string.IsNullOrEmpty(this.applicationDefinition.CustomContent.GoogleScript))
                    {
                        this.applicationDefinition.CustomContent.GoogleScript = "http://maps.google.com/maps/api/js?v=3.3&sensor=true&client=" + (this.textBoxGoogleClientID.Enabled ? this.textBoxGoogleClientID.Text : string.Empty);
                    }
                }

                // The first layer of this provider opens key entry and shows its help. The script
                // is written only if none exists yet, using whatever key is in the box.
                if (providerType.Equals("Yahoo") && !this.textBoxYahooAPIKey.Enabled)
                {
                    this.labelYahooKey.Enabled = true;
                    this.textBoxYahooAPIKey.Enabled = true;
                    this.richTextBoxYahooAPIKey.Visible = true;
                    this.linkLabelYahooAPIKey.Visible = true;

                    if (string.IsNullOrEmpty(this.applicationDefinition.CustomContent.YahooScript))
                    {
                        this.applicationDefinition.CustomContent.YahooScript = "http://api.maps.yahoo.com/ajaxymap?v=3.0&appid=" + this.textBoxYahooAPIKey.Text;
                    }
                }

                // Every layer of this provider shows the key label. The script is set only when it
                // is empty.
                if (providerType.Equals("VirtualEarth"))
                {
                    this.labelBingKey.Visible = true;

                    if (string.IsNullOrEmpty(this.applicationDefinition.CustomContent.VirtualEarthScript))
                    {
                        this.applicationDefinition.CustomContent.VirtualEarthScript = "http://dev.virtualearth.net/mapcontrol/mapcontrol.ashx?v=6.2";
                    }
                }

                if (providerType.Equals("OpenStreetMap") && string.IsNullOrEmpty(this.applicationDefinition.CustomContent.OpenStreetMapScript))
                {
                    this.applicationDefinition.CustomContent.OpenStreetMapScript = "http://www.openstreetmap.org/openlayers/OpenStreetMap.js";
                }

                // The custom content is recorded as a separate command after the group change.
                cmdHandler = CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null)
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_CUSTOMCONTENT, this.applicationDefinition.CustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeCustomContent")));
                }
            }

            // The localized display name is the list entry, and
            // comboBoxDefaultBasemap_SelectionChangeCommitted matches it back to a layer type.
            this.AddDefaultBasemapComboBoxItem(name);

            // The first entry in the default list triggers the one-time setup. A BasemapSwitcher
            // widget goes into the FileMenu, and each MisaLor map in the group gets an Options
            // element.
            if (this.comboBoxDefaultBasemap.Items.Count == 1)
            {
                // Precondition: the widget set has a "FileMenu" container, since the cast and the
                // loop below use it directly.
                ApplicationDefinitionUiItemContainer fileMenuContainer = (ApplicationDefinitionUiItemContainer)this.applicationDefinition.WidgetSet.GetContainer("FileMenu");
                bool basemapSwitcherExist = false;

                foreach (ApplicationDefinitionUiItem uiItem in fileMenuContainer.Items)
                {
                    if (uiItem is ApplicationDefinitionWidgetItem)
                    {
                        ApplicationDefinitionWidgetItem widget = uiItem as ApplicationDefinitionWidgetItem;
                        if (widget.Widget.Equals("BasemapSwitcher"))
                        {
                            basemapSwitcherExist = true;
                            break;
                        }
                    }
                }

                if (!basemapSwitcherExist)
                {
                    ApplicationDefinitionWidgetItem currentWidget;

                    // The group's current MisaLor resource is resolved for AddDefaultControls.
                    // BasemapSwitcher is then appended and moved into place.
                    TeltaTro helperMap = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(this.GetCurrentResourceId()) as Autodesk.MisaLor.Studio.Site.TeltaTro;
                    this.applicationDefinition.AddDefaultControls(helperMap);
                    fileMenuContainer.AddWidgetItem("BasemapSwitcher", this.applicationDefinition);

                    int mapMenuIndex = 0;
                    int basemapSwitcherIndex = 0;

                    // Finds the indexes of the last MapMenu item and the last BasemapSwitcher
                    // item. For example, items [X, MapMenu, Y, BasemapSwitcher] give 1 and 3, and
                    // Move(3, 2) puts the switcher right after MapMenu. Without a MapMenu the
                    // index stays 0 and the switcher goes to position 1.
                    foreach (ApplicationDefinitionUiItem item in fileMenuContainer.Items)
                    {
                        currentWidget = item as ApplicationDefinitionWidgetItem;

                        if (currentWidget != null)
                        {
                            if (currentWidget.Widget.Equals("MapMenu"))
                            {
                                mapMenuIndex = fileMenuContainer.Items.IndexOf(currentWidget);
                            }

                            if (currentWidget.Widget.Equals("BasemapSwitcher"))
                            {
                                basemapSwitcherIndex = fileMenuContainer.Items.IndexOf(currentWidget);
                            }
                        }
                    }

                    fileMenuContainer.Items.Move(basemapSwitcherIndex, mapMenuIndex + 1);
                }

                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

                if (cmdHandler != null && this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
                {
                    // Options is added once per MisaLor map. A map that already has an Options
                    // element keeps it unchanged.
                    foreach (ApplicationDefinitionMap map in this.mapGroup.Maps)
                    {
                        if (map.Type.Equals("MisaLor"))
                        {
                            bool exist = false;
                            foreach (XmlElement customItemXmlElement in map.CustomContent.GetCustomXmlElements())
                            {
                                if (customItemXmlElement.Name.Equals("Options"))
                                {
                                    exist = true;
                                }
                            }

                            if (!exist)
                            {
                                // The new Options marks the MisaLor map as a non-base overlay
                                // layer (isBaseLayer false, userOverlay true) together with a
                                // projection code.
                                XmlDocument xmlDoc = new XmlDocument();
                                XmlElement root = xmlDoc.CreateElement("Options");
                                XmlElement isBaseLayer = map.CustomContent.CreateElement(xmlDoc, "isBaseLayer", "false");
                                XmlElement userOverlay = map.CustomContent.CreateElement(xmlDoc, "userOverlay", "true");
                                XmlElement projection = map.CustomContent.CreateElement(xmlDoc, "projection", "EPSG:900913");
                                root.AppendChild(isBaseLayer);
                                root.AppendChild(userOverlay);
                                root.AppendChild(projection);
                                map.CustomContent.AddCustomXmlElement(root);
                            }
                        }
                    }

                    cmdHandler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, this.applicationDefinition.MapGroups, LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
                }
            }
        }

        /// <summary>
        /// Reverses AddExternalBasemap for one layer. Unlike the add path, every step here, the
        /// default list change included, runs only while registered, so unticking during
        /// UpdateExternalMapsUI changes nothing; that method clears the list itself. After the map
        /// is removed, the first-entry setup is undone once the list is empty. For a provider whose
        /// last box was just cleared, the help is hidden, and when no group in the definition still
        /// holds a map of that provider, its script is cleared and its fields reset.
        /// </summary>
        private void RemoveExternalBasemap(string providerType, string name, string mapType)
        {
            if (this.externalBasemapControlRegistered)
            {
                ApplicationDefinitionMapGroup mapGroup = this.applicationDefinition.MapGroups.GetMapGroup(this.mapWidget.MapId);
                // When no matching map exists nothing is removed, but the commands and UI steps
                // below still run.
                ApplicationDefinitionMap externalMap = FindExternalBasemap(providerType, mapType, mapGroup);
                if (externalMap != null)
                {
                    mapGroup.Maps.Remove(externalMap);
                }

                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                if (cmdHandler != null && this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, this.applicationDefinition.MapGroups, LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
                }

                // Removed by display name, the same string AddDefaultBasemapComboBoxItem added.
                this.RemoveDefaultBasemapComboBoxItem(name);

                // The last default entry is gone, so the setup done on the first entry is
                // reversed: the BasemapSwitcher comes out of the FileMenu and Options comes off
                // the MisaLor maps.
                if (this.comboBoxDefaultBasemap.Items.Count == 0)
                {
                    ApplicationDefinitionUiItemContainer fileMenuContainer = (ApplicationDefinitionUiItemContainer)this.applicationDefinition.WidgetSet.GetContainer("FileMenu");
                    ApplicationDefinitionWidgetItem basemapSwitcher = null;
                    ApplicationDefinitionWidgetItem currentWidget;

                    foreach (ApplicationDefinitionUiItem uiItem in fileMenuContainer.Items)
                    {
                        if (uiItem is ApplicationDefinitionWidgetItem)
                        {
                            currentWidget = uiItem as ApplicationDefinitionWidgetItem;

                            if (currentWidget.Widget.Equals("BasemapSwitcher"))
                            {
                                basemapSwitcher = currentWidget;
                            }
                        }
                    }

                    if(basemapSwitcher != null)
                    {
                        fileMenuContainer.Items.Remove(basemapSwitcher);
                    }

                    // Every Options element found on the MisaLor maps is removed. This is the
                    // counterpart of the element added with the first entry.
                    foreach (ApplicationDefinitionMap map in this.mapGroup.Maps)
                    {
                        if (map.Type.Equals("MisaLor"))
                        {
                            foreach (XmlElement customItemXmlElement in map.CustomContent.GetCustomXmlElements())
                            {
                                if (customItemXmlElement.Name.Equals("Options"))
                                {
                                    map.CustomContent.RemoveCustomXmlElement(customItemXmlElement);
                                }
                            }
                        }
                    }

                    if (cmdHandler != null && this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
                    {
                        cmdHandler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, this.applicationDefinition.MapGroups, LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
                    }
                }

                // This provider's cleanup starts only when none of its boxes remain ticked.
                // Clearing one of several ticked layers leaves the script and key in place.
                if (providerType.Equals("Google")
                    && !this.checkBoxGoogleStreet.Checked
                    && !this.checkBoxGoogleSatellite.Checked
                    && !this.checkBoxGoogleHybrid.Checked
                    && !this.checkBoxGoogleTerrain.Checked)
                {
                    this.linkLabelGoogleClientId.Visible = false;
                    this.richTextBoxGoogleClientId.Visible = false;
                    bool exist = false;

                    // Checks every group, not just this widget's, so a provider still used by
                    // another group keeps its script and key. The test at the top of the outer
                    // loop stops the scan once a map has been found.
                    foreach (ApplicationDefinitionMapGroup availableMapGroup in this.applicationDefinition.MapGroups)
                    {
                        if (exist)
                        {
                            break;
                        }

                        foreach (ApplicationDefinitionMap map in availableMapGroup.Maps)
                        {
                            if (map.Type.Equals("Google"))
                            {
                                exist = true;
                                break;
                            }
                        }
                    }

                    if (!exist)
                    {
                        // With no map of this provider left anywhere, the client id returns to its
                        // placeholder, the script is emptied, and premier mode is switched off and
                        // disabled.
                        this.textBoxGoogleClientID.Text = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId");
                        this.applicationDefinition.CustomContent.GoogleScript = string.Empty;
                        this.checkBoxGooglePremier.Enabled = false;
                        this.checkBoxGooglePremier.Checked = false;
                        this.richTextBoxGoogleClientId.Visible = false;
                        this.linkLabelGoogleClientId.Visible = false;
                    }
                }

                if (providerType.Equals("Yahoo") && !this.checkBoxYahooStreet.Checked && !this.checkBoxYahooSatellite.Checked && !this.checkBoxYahooHybrid.Checked)
                {
                    this.linkLabelYahooAPIKey.Visible = false;
                    this.richTextBoxYahooAPIKey.Visible = false;
                    bool exist = false;
                    foreach (ApplicationDefinitionMapGroup availableMapGroup in this.applicationDefinition.MapGroups)
                    {
                        if (exist)
                        {
                            break;
                        }

                        foreach (ApplicationDefinitionMap availableMap in availableMapGroup.Maps)
                        {
                            if (availableMap.Type.Equals("Yahoo"))
                            {
                                exist = true;
                                break;
                            }
                        }
                    }

                    if (!exist)
                    {
                        // The key, the script and the key entry are reset together, so the next
                        // first layer of this provider starts with an empty key.
                        this.textBoxYahooAPIKey.Text = string.Empty;
                        this.applicationDefinition.CustomContent.YahooScript = string.Empty;
                        this.labelYahooKey.Enabled = false;
                        this.textBoxYahooAPIKey.Enabled = false;
                        this.richTextBoxYahooAPIKey.Visible = false;
                        this.linkLabelYahooAPIKey.Visible = false;
                    }
                }

                if (providerType.Equals("VirtualEarth") && !this.checkBoxBingStreet.Checked && !this.checkBoxBingSatellite.Checked && !this.checkBoxBingHybrid.Checked)
                {
                    this.labelBingKey.Visible = false;
                    bool exist = false;
                    foreach (ApplicationDefinitionMapGroup availableMapGroup in this.applicationDefinition.MapGroups)
                    {
                        if (exist)
                        {
                            break;
                        }

                        foreach (ApplicationDefinitionMap availableMap in availableMapGroup.Maps)
                        {
                            if (availableMap.Type.Equals("VirtualEarth"))
                            {
                                exist = true;
                                break;
                            }
                        }
                    }

                    if (!exist)
                    {
                        // Only the script is cleared here; this provider has no key field to
                        // reset.
                        this.applicationDefinition.CustomContent.VirtualEarthScript = string.Empty;
                    }
                }

                if (providerType.Equals("OpenStreetMap") && !this.checkBoxOSMMapnik.Checked && !this.checkBoxOSMOsmarender.Checked && !this.checkBoxOSMCycleMap.Checked)
                {
                    bool exist = false;
                    foreach (ApplicationDefinitionMapGroup availableMapGroup in this.applicationDefinition.MapGroups)
                    {
                        if (exist)
                        {
                            break;
                        }

                        foreach (ApplicationDefinitionMap availableMap in availableMapGroup.Maps)
                        {
                            if (availableMap.Type.Equals("OpenStreetMap"))
                            {
                                exist = true;
                                break;
                            }
                        }
                    }

                    if (!exist)
                    {
                        this.applicationDefinition.CustomContent.OpenStreetMapScript = string.Empty;
                    }
                }

                // The custom content is recorded even when no script changed.
                if (cmdHandler != null)
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_CUSTOMCONTENT, this.applicationDefinition.CustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeCustomContent")));
                }
            }
        }

        /// <summary>
        /// Ignores duplicates, so two layers with the same display name share one entry. The first
        /// entry added is selected and the list enabled.
        /// </summary>
        private void AddDefaultBasemapComboBoxItem(string item)
        {
            if (this.comboBoxDefaultBasemap.Items.Contains(item))
            {
                return;
            }

            this.comboBoxDefaultBasemap.Items.Add(item);
            if (this.comboBoxDefaultBasemap.Items.Count == 1)
            {
                this.comboBoxDefaultBasemap.SelectedItem = item;
                this.comboBoxDefaultBasemap.Enabled = true;
            }
        }

        /// <summary>
        /// If the item being removed is at index 0 and others remain, index 1 is selected first so
        /// the selection moves on to the next entry. For example, removing A from [A, B, C] selects
        /// B and leaves [B, C] with B selected. Removing any other item leaves the current
        /// selection alone, and an empty list is disabled.
        /// </summary>
        private void RemoveDefaultBasemapComboBoxItem(string item)
        {
            if (this.comboBoxDefaultBasemap.Items.IndexOf(item) == 0 && this.comboBoxDefaultBasemap.Items.Count > 1)
            {
                this.comboBoxDefaultBasemap.SelectedIndex = 1;
            }

            this.comboBoxDefaultBasemap.Items.Remove(item);
            if (this.comboBoxDefaultBasemap.Items.Count == 0)
            {
                this.comboBoxDefaultBasemap.Enabled = false;
            }
        }

        /// <summary>
        /// Finds a map of the provider type whose layer type equals mapType. A map with an empty
        /// layer type counts as the provider's default layer and matches a request for the street
        /// or Mapnik type. This agrees with UpdateExternalMapsUI, which ticks those boxes for
        /// unknown types. There is no break, so the last matching map in the group is returned, or
        /// null when none matches.
        /// </summary>
        private ApplicationDefinitionMap FindExternalBasemap(string providerType, string mapType, ApplicationDefinitionMapGroup mapGroup)
        {
            ApplicationDefinitionMap externalMap = null;

            foreach (ApplicationDefinitionMap map in mapGroup.Maps)
            {
                if (map.Type == providerType)
                {
                    ApplicationDefinitionExternalMapCustomContent customContent = (ApplicationDefinitionExternalMapCustomContent)map.CustomContent;
                    if ((string.IsNullOrEmpty(customContent.Type) && (mapType.Equals(GOOGLESTREETTYPE) || mapType.Equals(YAHOOSTREETTYPE) || mapType.Equals(BINGSTREETTYPE) || mapType.Equals(OSMMAPNIKTYPE))) || customContent.Type == mapType)
                    {
                        externalMap = map;
                    }
                }
            }

            return externalMap;
        }

        /// <summary>
        /// Makes the chosen default layer the second map in every group that has it by moving it to
        /// index 1. Groups without it keep their order. For example, maps [M, G, Y] with Y chosen
        /// become [M, Y, G]. The display name is matched against the localized names, so the list
        /// entries and these fields must come from the same strings. The whole group collection is
        /// then recorded as one command.
        /// </summary>
        private void comboBoxDefaultBasemap_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.externalMapGroupsChanged = true;
            ApplicationDefinitionMapGroupCollection mapGroups = this.applicationDefinition.MapGroups;

            foreach (ApplicationDefinitionMapGroup mapGroup in mapGroups)
            {
                ApplicationDefinitionMap selectedMap = null;
                // Read inside the loop, but the selection does not change during it, so each group
                // is searched for the same layer.
                string providerType = this.comboBoxDefaultBasemap.SelectedItem.ToString();

                if (providerType.Equals(GOOGLESTREET))
                {
                    selectedMap = this.FindExternalBasemap("Google", GOOGLESTREETTYPE, mapGroup);
                }
                else if (providerType.Equals(GOOGLESATELLITE))
                {
                    selectedMap = this.FindExternalBasemap("Google", GOOGLESATELLITETYPE, mapGroup);
                }
                else if (providerType.Equals(GOOGLEHYBRID))
                {
                    selectedMap = this.FindExternalBasemap("Google", GOOGLEHYBRIDTYPE, mapGroup);
                }
                else if (providerType.Equals(GOOGLETERRAIN))
                {
                    selectedMap = this.FindExternalBasemap("Google", GOOGLETERRAINTYPE, mapGroup);
                }
                else if (providerType.Equals(YAHOOSTREET))
                {
                    selectedMap = this.FindExternalBasemap("Yahoo", YAHOOSTREETTYPE, mapGroup);
                }
                else if (providerType.Equals(YAHOOSATELLITE))
                {
                    selectedMap = this.FindExternalBasemap("Yahoo", YAHOOSATELLITETYPE, mapGroup);
                }
                else if (providerType.Equals(YAHOOHYBRID))
                {
                    selectedMap = this.FindExternalBasemap("Yahoo", YAHOOHYBRIDTYPE, mapGroup);
                }
                else if (providerType.Equals(BINGSTREET))
                {
                    selectedMap = this.FindExternalBasemap("VirtualEarth", BINGSTREETTYPE, mapGroup);
                }
                else if (providerType.Equals(BINGSATELLITE))
                {
                    selectedMap = this.FindExternalBasemap("VirtualEarth", BINGSATELLITETYPE, mapGroup);
                }
                else if (providerType.Equals(BINGHYBRID))
                {
                    selectedMap = this.FindExternalBasemap("VirtualEarth", BINGHYBRIDTYPE, mapGroup);
                }
                else if (providerType.Equals(OSMMAPNIK))
                {
                    selectedMap = this.FindExternalBasemap("OpenStreetMap", OSMMAPNIKTYPE, mapGroup);
                }
                else if (providerType.Equals(OSMOSMARENDER))
                {
                    selectedMap = this.FindExternalBasemap("OpenStreetMap", OSMOSMARENDERTYPE, mapGroup);
                }
                else if (providerType.Equals(OSMCYCLEMAP))
                {
                    selectedMap = this.FindExternalBasemap("OpenStreetMap", OSMCYCLEMAPTYPE, mapGroup);
                }

                if (selectedMap != null)
                {
                    // A map already at index 1 stays where it is; any other position is moved to
                    // that slot.
                    int selMapIndex = mapGroup.Maps.IndexOf(selectedMap);
                    mapGroup.Maps.Move(selMapIndex, 1);
                }
            }

            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null && this.applicationDefinition != null && this.applicationDefinition.MapGroups != null)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_MAPGROUPS, this.applicationDefinition.MapGroups, LocalizedStrings.GetString("ApplicationDefinition.EditMapGroups")));
            }

            this.externalMapGroupsChanged = false;
        }

        /// <summary>
        /// Shared by the client id box and the API key box. Rebuilds the matching script from the
        /// box text and records the custom content. It returns at once while detached, so the Text
        /// values set by UpdateExternalMapsUI change no script. The client id script carries the
        /// text only while the box is enabled, that is, while premier mode is on.
        /// </summary>
        private void textBoxAPIKey_TextChanged(object sender, EventArgs e)
        {
            if (!this.externalBasemapControlRegistered)
            {
                return;
            }

            TextBox textBox = (TextBox)sender;

            if (textBox.Name.Equals("textBoxGoogleClientID"))
            {
                // The placeholder text counts as no client id, so the help and link are shown.
                if (textBox.Text.Equals(LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId")))
                {
                    this.richTextBoxGoogleClientId.Visible = true;
                    this.linkLabelGoogleClientId.Visible = true;
                }
                else
                {
                    this.richTextBoxGoogleClientId.Visible = false;
                    this.linkLabelGoogleClientId.Visible = false;
                }

                this.applicationDefinition.CustomContent.GoogleScript = "http://maps.google.com/maps/api/js?v=3.3&sensor=true&client=" + (this.textBoxGoogleClientID.Enabled ? this.textBoxGoogleClientID.Text : string.Empty);
            }
            else
            {
                // Any sender other than the client id box is treated as the API key box. An empty
                // key shows its help and link.
                if (textBox.Text.Equals(string.Empty))
                {
                    this.richTextBoxYahooAPIKey.Visible = true;
                    this.linkLabelYahooAPIKey.Visible = true;
                }
                else
                {
                    this.richTextBoxYahooAPIKey.Visible = false;
                    this.linkLabelYahooAPIKey.Visible = false;
                }

                this.applicationDefinition.CustomContent.YahooScript = "http://api.maps.yahoo.com/ajaxymap?v=3.0&appid=" + this.textBoxYahooAPIKey.Text;
            }

            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(this.applicationDefinition, ApplicationDefinition.PROP_CUSTOMCONTENT, this.applicationDefinition.CustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeCustomContent")));
            }
        }

        /// <summary>
        /// Rebuilds the basemap section from the model. Every box is first unticked and disabled
        /// and the key fields reset. With a MisaLor resource in the group, the boxes are enabled
        /// and ticked for each external map present. Ticking fires checkBoxMapTypes_CheckedChanged,
        /// whose add path skips the model while detached but still refills the default list, so the
        /// list follows the group's map order.
        /// </summary>
        private void UpdateExternalMapsUI()
        {
            this.checkBoxGoogleStreet.Checked = false;
            this.checkBoxGoogleSatellite.Checked = false;
            this.checkBoxGoogleHybrid.Checked = false;
            this.checkBoxGoogleTerrain.Checked = false;
            this.checkBoxYahooStreet.Checked = false;
            this.checkBoxYahooSatellite.Checked = false;
            this.checkBoxYahooHybrid.Checked = false;
            this.checkBoxBingStreet.Checked = false;
            this.checkBoxBingSatellite.Checked = false;
            this.checkBoxBingHybrid.Checked = false;
            this.checkBoxOSMMapnik.Checked = false;
            this.checkBoxOSMOsmarender.Checked = false;
            this.checkBoxOSMCycleMap.Checked = false;

            this.checkBoxGoogleStreet.Enabled = false;
            this.checkBoxGoogleSatellite.Enabled = false;
            this.checkBoxGoogleHybrid.Enabled = false;
            this.checkBoxGoogleTerrain.Enabled = false;
            this.checkBoxYahooStreet.Enabled = false;
            this.checkBoxYahooSatellite.Enabled = false;
            this.checkBoxYahooHybrid.Enabled = false;
            this.checkBoxBingStreet.Enabled = false;
            this.checkBoxBingSatellite.Enabled = false;
            this.checkBoxBingHybrid.Enabled = false;
            this.checkBoxOSMMapnik.Enabled = false;
            this.checkBoxOSMOsmarender.Enabled = false;
            this.checkBoxOSMCycleMap.Enabled = false;

            this.comboBoxDefaultBasemap.Enabled = false;
            // Cleared before re-ticking, so the first box ticked below becomes the list's first,
            // selected entry.
            this.comboBoxDefaultBasemap.Items.Clear();

            this.checkBoxGooglePremier.Enabled = false;
            this.checkBoxGooglePremier.Checked = false;
            this.textBoxGoogleClientID.Enabled = false;
            this.textBoxGoogleClientID.Text = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId");
            this.labelYahooKey.Enabled = false;
            this.textBoxYahooAPIKey.Enabled = false;
            this.textBoxYahooAPIKey.Text = string.Empty;

            // Without a MisaLor resource in the current group, all basemap controls stay unticked
            // and disabled.
            if (string.IsNullOrEmpty(GetCurrentResourceId()))
            {
                return;
            }

            // Enabling comes before ticking; checking a disabled box would still fire
            // CheckedChanged, but the boxes must be usable once a resource exists.
            this.checkBoxGoogleStreet.Enabled = true;
            this.checkBoxGoogleSatellite.Enabled = true;
            this.checkBoxGoogleHybrid.Enabled = true;
            this.checkBoxGoogleTerrain.Enabled = true;
            this.checkBoxYahooStreet.Enabled = true;
            this.checkBoxYahooSatellite.Enabled = true;
            this.checkBoxYahooHybrid.Enabled = true;
            this.checkBoxBingStreet.Enabled = true;
            this.checkBoxBingSatellite.Enabled = true;
            this.checkBoxBingHybrid.Enabled = true;
            this.checkBoxOSMMapnik.Enabled = true;
            this.checkBoxOSMOsmarender.Enabled = true;
            this.checkBoxOSMCycleMap.Enabled = true;

            if (this.applicationDefinition != null)
            {
                // Read again here so the checks below, and the AddExternalBasemap calls they
                // trigger, use the widget's current group.
                this.mapGroup = this.applicationDefinition.MapGroups.GetMapGroup(this.mapWidget.MapId);

                if (this.mapGroup != null)
                {
                    // A map whose layer type is missing or unknown ticks the provider's street or
                    // Mapnik box, the same default that FindExternalBasemap applies.
                    foreach (ApplicationDefinitionMap map in this.mapGroup.Maps)
                    {
                        switch (map.Type)
                        {
                            case "Google":
                                ApplicationDefinitionExternalMapCustomContent googleCustomContent = (ApplicationDefinitionExternalMapCustomContent)map.CustomContent;
                                switch (googleCustomContent.Type)
                                {
                                    case GOOGLESTREETTYPE:
                                        this.checkBoxGoogleStreet.Checked = true;
                                        break;
                                    case GOOGLESATELLITETYPE:
                                        this.checkBoxGoogleSatellite.Checked = true;
                                        break;
                                    case GOOGLEHYBRIDTYPE:
                                        this.checkBoxGoogleHybrid.Checked = true;
                                        break;
                                    case GOOGLETERRAINTYPE:
                                        this.checkBoxGoogleTerrain.Checked = true;
                                        break;
                                    default:
                                        this.checkBoxGoogleStreet.Checked = true;
                                        break;
                                }

                                break;
                            case "Yahoo":
                                ApplicationDefinitionExternalMapCustomContent yahooCustomContent = (ApplicationDefinitionExternalMapCustomContent)map.CustomContent;
                                switch (yahooCustomContent.Type)
                                {
                                    case YAHOOSTREETTYPE:
                                        this.checkBoxYahooStreet.Checked = true;
                                        break;
                                    case YAHOOSATELLITETYPE:
                                        this.checkBoxYahooSatellite.Checked = true;
                                        break;
                                    case YAHOOHYBRIDTYPE:
                                        this.checkBoxYahooHybrid.Checked = true;
                                        break;
                                    default:
                                        this.checkBoxYahooStreet.Checked = true;
                                        break;
                                }

                                break;
                            case "VirtualEarth":
                                ApplicationDefinitionExternalMapCustomContent virtualEarthCustomContent = (ApplicationDefinitionExternalMapCustomContent)map.CustomContent;
                                switch (virtualEarthCustomContent.Type)
                                {
                                    case BINGSTREETTYPE:
                                        this.checkBoxBingStreet.Checked = true;
                                        break;
                                    case BINGSATELLITETYPE:
                                        this.checkBoxBingSatellite.Checked = true;
                                        break;
                                    case BINGHYBRIDTYPE:
                                        this.checkBoxBingHybrid.Checked = true;
                                        break;
                                    default:
                                        this.checkBoxBingStreet.Checked = true;
                                        break;
                                }

                                break;
                            case "OpenStreetMap":
                                ApplicationDefinitionExternalMapCustomContent openStreetCustomContent = (ApplicationDefinitionExternalMapCustomContent)map.CustomContent;
                                switch (openStreetCustomContent.Type)
                                {
                                    case OSMMAPNIKTYPE:
                                        this.checkBoxOSMMapnik.Checked = true;
                                        break;
                                    case OSMOSMARENDERTYPE:
                                        this.checkBoxOSMOsmarender.Checked = true;
                                        break;
                                    case OSMCYCLEMAPTYPE:
                                        this.checkBoxOSMCycleMap.Checked = true;
                                        break;
                                    default:
                                        this.checkBoxOSMMapnik.Checked = true;
                                        break;
                                }

                                break;
                        }
                    }
                }

                // A script that starts with the older key-based prefix is left out of the client
                // id box. Any other script has the known prefix stripped, and a non-empty
                // remainder is taken as a premier client id. Ticking premier here fires its
                // handler, whose call into the text handler returns early while detached.
                if (!string.IsNullOrEmpty(this.applicationDefinition.CustomContent.GoogleScript))
                {
                    this.checkBoxGooglePremier.Enabled = true;
                    if (!this.applicationDefinition.CustomContent.GoogleScript.StartsWith("http://maps.google.com/maps?file=api&v=2&key="))
                    {
                        this.textBoxGoogleClientID.Text = this.applicationDefinition.CustomContent.GoogleScript.Replace("http://maps.google.com/maps/api/js?v=3.3&sensor=true&client=", string.Empty);

                        if (!string.IsNullOrEmpty(this.textBoxGoogleClientID.Text))
                        {
                            this.checkBoxGooglePremier.Checked = true;
                            this.textBoxGoogleClientID.Enabled = true;
                        }
                        else
                        {
                            this.textBoxGoogleClientID.Text = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId");
                        }
                    }
                }

                // The key is whatever remains after the known prefix is stripped. An empty key
                // shows the help and link.
                if (!string.IsNullOrEmpty(this.applicationDefinition.CustomContent.YahooScript))
                {
                    this.labelYahooKey.Enabled = false;
                    this.textBoxYahooAPIKey.Enabled = true;
                    this.textBoxYahooAPIKey.Text = this.applicationDefinition.CustomContent.YahooScript.Replace("http://api.maps.yahoo.com/ajaxymap?v=3.0&appid=", string.Empty);

                    if (string.IsNullOrEmpty(this.textBoxYahooAPIKey.Text))
                    {
                        this.richTextBoxYahooAPIKey.Visible = true;
                        this.linkLabelYahooAPIKey.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the localized registration address with the shell through Process.Start.
        /// </summary>
        private void linkLabelGoogleAPIKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string uri = LocalizedStrings.GetString("ApplicationDefinition.GoogleAPIRegistration");
            System.Diagnostics.Process.Start(uri);
        }

        /// <summary>
        /// Same as the client id link, for the API key registration address.
        /// </summary>
        private void linkLabelYahooAPIKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string uri = LocalizedStrings.GetString("ApplicationDefinition.YahooAPIRegistration");
            System.Diagnostics.Process.Start(uri);
        }

        /// <summary>
        /// Switching premier mode enables or disables the client id box, then reruns the text
        /// handler so the script gains or drops the client value.
        /// </summary>
        private void checkBoxGooglePremier_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxGoogleClientID.Enabled = this.checkBoxGooglePremier.Checked;
            this.textBoxAPIKey_TextChanged(this.textBoxGoogleClientID, e);
        }

        /// <summary>
        /// A box left empty while enabled gets the placeholder back. Setting that text reruns
        /// textBoxAPIKey_TextChanged, which shows the help and link again.
        /// </summary>
        private void textBoxGoogleClientID_Leave(object sender, EventArgs e)
        {
            if (this.textBoxGoogleClientID.Enabled && this.textBoxGoogleClientID.Text == string.Empty)
            {
                this.textBoxGoogleClientID.Text = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.EnterGoogleClientId");
            }
        }
    }
}
