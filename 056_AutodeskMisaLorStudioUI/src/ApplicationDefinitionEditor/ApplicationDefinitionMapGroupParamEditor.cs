/*
 * Edits one widget parameter that names a map group, showing it as the resource id of that group's
 * first "MisaLor" map. Initialize fills the label and tooltip, builds the combo box list from the
 * editor's application definition, shows the current value and subscribes to change events. Later
 * changes to the widget, the definition or its map groups rebuild or refresh the list through
 * those handlers. Picking an item, browsing or dropping a map definition turns a resource id back
 * into a group id and sends the change through the command handler, creating a new map group when
 * none holds that resource.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.Site.UI;
using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// This control is used to edit widget parameters that refer to a map group.
    /// </summary>
    public partial class ApplicationDefinitionMapGroupParamEditor : UserControl
    {
        /// <summary>
        /// Widget whose custom parameter is edited; RegisterControls and DeregisterControls
        /// dereference it, so Initialize must have set it before they run.
        /// </summary>
        private ApplicationDefinitionWidget widget = null;
        /// <summary>
        /// Name of the custom parameter. It is also the property name that widget change events
        /// must carry for the display to refresh.
        /// </summary>
        private string paramName = null;
        private string paramLabel = null;
        private string description = null;
        /// <summary>
        /// Collection whose change events are currently subscribed. The setter moves the
        /// subscriptions when it is replaced.
        /// </summary>
        private ApplicationDefinitionMapGroupCollection mapGroups = null;

        public ApplicationDefinitionMapGroupParamEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when parameterInfo is null, so the control then stays unbound.
        /// </summary>
        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            if (parameterInfo != null)
            {
                Initialize(widget, parameterInfo.Name, parameterInfo.Label, parameterInfo.Description);
            }
        }

        /// <summary>
        /// Sets the combobox to display the map-groups to pick from.
        /// </summary>
        public ApplicationDefinitionMapGroupCollection MapGroups
        {
            set
            {
                // Handlers are removed before the field changes so they come off the old
                // collection. RegisterControls then subscribes the widget, the definition and the
                // new collection once each.
                if (mapGroups != value)
                {
                    DeregisterControls();

                    mapGroups = value;
                    UpdateMapGroups();

                    RegisterControls();
                }
            }
            get { return mapGroups; }
        }

        public void Initialize(ApplicationDefinitionWidget widget, string paramName, string paramLabel, string description)
        {
            this.widget = widget;
            this.paramName = paramName;
            // A null or blank label falls back to the parameter name, so a label of "  " for a
            // parameter "MapId" shows "MapId".
            this.paramLabel = (paramLabel != null && paramLabel.Trim().Length > 0) ? paramLabel : paramName;
            this.description = description;

            // update controls

            label.Text = this.paramLabel;
            toolTip.SetToolTip(this.label, this.description);

            // The editor is found from this control. If none is found, mapGroups stays as it was
            // and the list holds only the "match current map" entry.
            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);

            if (editor != null && editor.ApplicationDefinition != null)
            {
                // Assigned directly rather than through the MapGroups setter, because nothing has
                // been subscribed yet; RegisterControls below subscribes to this collection.
                mapGroups = editor.ApplicationDefinition.MapGroups;
            }
            UpdateMapGroups();

            UpdateControls();

            // register for updates

            RegisterControls();
        }

        /// <summary>
        /// Shows the stored parameter value. A missing or blank value shows the "match current map"
        /// text, and a group id shows its resource id from GetResourceId. Nothing changes when
        /// paramName, the widget or its custom content is null.
        /// </summary>
        private void UpdateControls()
        {
            if (paramName != null)
            {
                if (widget != null && widget.CustomContent != null)
                {
                    // If the custom content is not of this type, paramValue stays null and the
                    // "match current map" text is shown.
                    ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;

                    string paramValue = null;
                    if (content != null)
                    {
                        paramValue = content.GetParameter(paramName);
                    }

                    if (paramValue == null || paramValue.Trim().Length == 0)
                    {
                        comboBox.Text = LocalizedStrings.GetString("ApplicationDefinition.MatchCurrentMap");
                    }
                    else
                    {
                        string resourceId = GetResourceId(paramValue);
                        comboBox.Text = resourceId;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list: first the "match current map" entry, then at most one resource id per
        /// group, read from the editor's application definition rather than from the mapGroups
        /// field.
        /// </summary>
        private void UpdateMapGroups()
        {
            comboBox.Items.Clear();

            comboBox.Items.Add(LocalizedStrings.GetString("ApplicationDefinition.MatchCurrentMap"));

            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);

            if (editor != null && editor.ApplicationDefinition != null)
            {
                // A group can add no entry, for example when its first "MisaLor" map has a blank
                // resource id. Groups with no "MisaLor" map are skipped entirely.
                foreach (ApplicationDefinitionMapGroup g in (editor.ApplicationDefinition.MapGroups as ArrayList))
                {
                    if (g.Maps != null)
                    {
                        foreach (ApplicationDefinitionMap map in g.Maps as ArrayList)
                        {
                            if (map.Type == "MisaLor")
                            {
                                ApplicationDefinitionMapCustomContent customContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                                if (customContent != null && customContent.ResourceId != null && customContent.ResourceId.Trim().Length > 0)
                                {
                                    comboBox.Items.Add(customContent.ResourceId);
                                }
                                // Only the first "MisaLor" map of each group is considered. It is
                                // listed only if its resource id is not blank, and later maps in
                                // that group are never listed.
                                break;
                            }
                        }
                    }
                }
            }

            // Clearing the items can drop the shown text, so the current value is written back
            // against the rebuilt list.
            UpdateControls();
        }

        /// <summary>
        /// Call only once per DeregisterControls call, or handlers are attached twice and each
        /// event triggers duplicate refreshes.
        /// </summary>
        private void RegisterControls()
        {
            widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null && editor.ApplicationDefinition != null)
            {
                editor.ApplicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ApplicationDefinition_PropertyChanged);
            }

            if (mapGroups != null)
            {
                mapGroups.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                mapGroups.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        /// <summary>
        /// Uses new delegates built from the same methods. These still remove the earlier
        /// subscriptions because delegates compare by target and method.
        /// </summary>
        private void DeregisterControls()
        {
            widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null && editor.ApplicationDefinition != null)
            {
                editor.ApplicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(ApplicationDefinition_PropertyChanged);
            }

            if (mapGroups != null)
            {
                mapGroups.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                mapGroups.ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        /// <summary>
        /// A property change on any group, such as a map's resource id, can change the listed ids,
        /// so the whole list is rebuilt.
        /// </summary>
        private void MapGroups_ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateMapGroups();
        }

        private void MapGroups_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            UpdateMapGroups();
        }

        /// <summary>
        /// Only a replacement of the whole map group collection matters here. It goes through the
        /// MapGroups setter so the collection subscriptions follow the new one.
        /// </summary>
        private void ApplicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == ApplicationDefinition.PROP_MAPGROUPS)
            {
                ApplicationDefinition appdef = sender as ApplicationDefinition;
                if (appdef != null)
                {
                    MapGroups = appdef.MapGroups;
                }
            }
        }

        /// <summary>
        /// Custom parameter changes are reported with the parameter name as the property, so only
        /// changes to this parameter refresh the display.
        /// </summary>
        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (paramName == e.Property)
            {
                UpdateControls();
            }
        }

        private void ApplicationDefinitionMapGroupParamEditor_Resize(object sender, EventArgs e)
        {
            // ensure that the combo box and button don't display too wide
            int width = this.Width - comboBox.Left - MisaLorStudio.TextFieldRightMargin;
            // If the control were 400 wide with the combo box at 100 and a margin of 20, the width
            // would be 280, then capped at MaxTextFieldWidth if that is smaller.
            if (width > MisaLorStudio.MaxTextFieldWidth)
            {
                width = MisaLorStudio.MaxTextFieldWidth;
            }
            comboBox.Width = width;
            // The browse button follows the combo box's right edge, so it moves with every resize.
            buttonBrowseMaps.Left = comboBox.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The "match current map" entry becomes "", which GetMapGroup turns into the group id
            // "".
            string resourceId = (comboBox.Text == LocalizedStrings.GetString("ApplicationDefinition.MatchCurrentMap")) ? "" : comboBox.Text;
            // A resource id that no group holds gives null, and then no command is issued.
            string group = GetMapGroup(resourceId);

            // Nothing happens if the map group can't be found for some reason
            if (group != null)
            {
                string oldGroup = (widget.CustomContent as ApplicationDefinitionWidgetCustomContent).GetParameter(paramName);
                // A missing parameter counts as "", so choosing "match current map" on an unset
                // parameter adds no command.
                if ((oldGroup ?? "") != group)
                {
                    // The change is made through an undoable command, not written into the widget
                    // directly. Without a command handler the selection leaves the parameter as it
                    // was.
                    CommandHandler handler = CommandHandler.FindCommandHandler(this);
                    if (handler != null)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName,
                            group,
                            oldGroup,
                            widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                            LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" for a blank id. Otherwise it returns the id of a group with a "MisaLor" map
        /// holding exactly this resource id, or null if no group has one. The break leaves only the
        /// inner loop, so when several groups hold the id, the last one wins.
        /// </summary>
        private string GetMapGroup(string resourceId)
        {
            string mapGroup = null;

            if (resourceId == null || resourceId.Trim().Length == 0)
            {
                mapGroup = "";
            }
            else
            {
                if (MapGroups != null)
                {
                    foreach (ApplicationDefinitionMapGroup g in MapGroups as ArrayList)
                    {
                        if (g.Maps != null)
                        {
                            foreach (ApplicationDefinitionMap map in g.Maps as ArrayList)
                            {
                                if (map.Type == "MisaLor")
                                {
                                    ApplicationDefinitionMapCustomContent customContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                                    if (customContent != null && customContent.ResourceId == resourceId)
                                    {
                                        mapGroup = g.Id;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mapGroup;
        }

        /// <summary>
        /// Returns the resource id of the first "MisaLor" map in the group with this id. It gives
        /// null when the group is absent, has no such map, or that map's custom content is of
        /// another type.
        /// </summary>
        private string GetResourceId(string mapGroupId)
        {
            string resourceId = null;

            if (MapGroups != null)
            {
                foreach (ApplicationDefinitionMapGroup g in MapGroups as ArrayList)
                {
                    if (g.Id == mapGroupId)
                    {
                        if (g.Maps != null)
                        {
                            foreach (ApplicationDefinitionMap map in g.Maps as ArrayList)
                            {
                                if (map.Type == "MisaLor")
                                {
                                    ApplicationDefinitionMapCustomContent customContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                                    if (customContent == null)
                                    {
                                        break;
                                    }
                                    resourceId = customContent.ResourceId;
                                    break;
                                }
                            }
                        }
                        // The search stops at the first group with a matching id, even if it has
                        // no "MisaLor" map. In that case the result is null.
                        break;
                    }
                }
            }

            return resourceId;
        }

        /// <summary>
        /// Returns the raw stored group id, or null when the widget, its custom content or the
        /// parameter is missing.
        /// </summary>
        private string GetCurrentMapGroupId()
        {
            string mapGroup = null;

            if (widget != null)
            {
                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (content != null)
                {
                    mapGroup = content.GetParameter(paramName);
                }
            }

            return mapGroup;
        }

        private string GetCurrentResourceId()
        {
            string mapGroup = GetCurrentMapGroupId();
            return GetResourceId(mapGroup);
        }

        private void buttonBrowseMaps_Click(object sender, EventArgs e)
        {
            BrowseMaps();
        }

        /// <summary>
        /// Opens a resource dialog limited to map definitions and preselects the current map when
        /// there is one. A chosen map goes through UpdateMap. Any error is passed to the site
        /// explorer's error handler instead of escaping the click.
        /// </summary>
        private void BrowseMaps()
        {
            try
            {
                string name = LocalizedStrings.GetString("MisaLorStudio.FilterMapDefinition");
                string filter = OpenResourceDialogForm.GetFilterString(name, new ResourceType[] { ResourceType.MapDefinition });

                OpenResourceDialogForm dlg = new OpenResourceDialogForm();
                dlg.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                dlg.ResourceType = ResourceType.MapDefinition;
                dlg.Filter = filter;

                // set specified map (if any)
                string mapGroup = GetCurrentMapGroupId();
                string resourceId = GetResourceId(mapGroup);
                // Preselection is skipped for a null or empty id, which includes the "match
                // current map" case.
                if (resourceId != null && resourceId.Length > 0)
                {
                    try
                    {
                        ResourceInfo ri = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                        dlg.ResourceName = ri.FullName;
                        dlg.InitialFolder = ri.FolderName;
                    }
                    catch (Exception)
                    {
                        // If the current id cannot be parsed into a resource, the dialog still
                        // opens with no preselected name.
                        dlg.ResourceName = "";
                    }
                }

                // show the dialog
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.ResourceType == ResourceType.MapDefinition)
                {
                    ResourceInfo mapResource = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(dlg.ResourceName, dlg.ResourceType);
                    if (mapResource != null)
                    {
                        UpdateMap(mapResource.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Sets the parameter to the group holding resourceId, or creates such a group first. Null,
        /// or the id already shown, changes nothing; a drop without a map resource arrives here as
        /// null.
        /// </summary>
        private void UpdateMap(string resourceId)
        {
            string oldResourceId = GetCurrentResourceId();
            if (resourceId != null && resourceId != oldResourceId)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null)
                {
                    string oldMapGroup;

                    // see if a map group already exists for the new resource id
                    string newMapGroup = GetMapGroup(resourceId);
                    // Reusing an existing group adds a single command and creates no new group.
                    if (newMapGroup != null)
                    {
                        // existing map group, update setting
                        oldMapGroup = GetCurrentMapGroupId();
                        handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName,
                            newMapGroup,
                            oldMapGroup,
                            widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                            LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                    }
                    else
                    {
                        // create new map group
                        string name = "MapGroup";
                        // The new group is named after the resource name, or "MapGroup" if no
                        // resource info is returned, then made unique among existing groups.
                        ResourceInfo ri = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                        if (ri != null)
                        {
                            name = ri.Name;
                        }
                        name = GetUniqueMapGroupName(name);

                        ApplicationDefinitionMap map = new ApplicationDefinitionMap("MisaLor");
                        ApplicationDefinitionMapCustomContent customContent = map.CustomContent as ApplicationDefinitionMapCustomContent;
                        customContent.ResourceId = resourceId;
                        // Tiled maps get SingleTile "false" and all others "true".
                        map.SingleTile = ApplicationDefinitionMapEditor.IsTiled(resourceId) ? "false" : "true";

                        ApplicationDefinitionMapGroup mapGroup = new ApplicationDefinitionMapGroup();
                        mapGroup.Id = name;
                        mapGroup.Maps.AddMap(map);

                        // The new group is added with its own command before the composite command
                        // is started.
                        handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(MapGroups, mapGroup, ""));

                        // make changes
                        handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.ChangeMapResource"));
                        // The finally block ends the composite command even if adding a command
                        // throws, so it is never left open.
                        try
                        {
                            // remove a leftover main map-group that holds a single map without data
                            if (mapGroup.Id != "MgMainMapId")
                            {
                                ApplicationDefinitionMapGroup oldMapGroup2 = MapGroups.GetMapGroup("MgMainMapId");
                                // A main group is removed only when it holds exactly one map, that
                                // map is of type "MisaLor" and its resource id is null or empty.
                                // Any other main group is kept.
                                if (oldMapGroup2 != null && oldMapGroup2.Maps.Count == 1)
                                {
                                    ApplicationDefinitionMap oldMap = (ApplicationDefinitionMap)oldMapGroup2.Maps[0];
                                    if (oldMap.Type == "MisaLor")
                                    {
                                        ApplicationDefinitionMapCustomContent oldCustomContent = oldMap.CustomContent as ApplicationDefinitionMapCustomContent;
                                        if (oldCustomContent != null)
                                        {
                                            if (oldCustomContent.ResourceId == null || oldCustomContent.ResourceId.Length == 0)
                                            {
                                                handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(MapGroups, oldMapGroup2, ""));
                                            }
                                        }
                                    }
                                }
                            }

                            // set widget parameter
                            oldMapGroup = GetCurrentMapGroupId();
                            handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName,
                                name,
                                oldMapGroup,
                                widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                                ""));
                        }
                        finally
                        {
                            handler.EndCompositeCommand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a counter to the proposed name until no group has it: with "Parcels" and
        /// "Parcels1" taken, the result is "Parcels2". The suffix is added to the original name
        /// each time, never accumulated.
        /// </summary>
        private string GetUniqueMapGroupName(string proposedName)
        {
            int index = 1;
            string uniqueName = proposedName;
            if (MapGroups != null)
            {
                while (MapGroups.GetMapGroup(uniqueName) != null)
                {
                    uniqueName = proposedName + index;
                    index++;
                }
            }

            return uniqueName;
        }

        private void comboBox_DragOver(object sender, DragEventArgs e)
        {
            // The drop cursor shows a link only when the drag carries exactly one map definition.
            if (GetDraggedMapResource(e.Data) != null)
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void comboBox_DragDrop(object sender, DragEventArgs e)
        {
            string resourceId = GetDraggedMapResource(e.Data);
            UpdateMap(resourceId);
        }

        /// <summary>
        /// Returns the resource string only when the drag holds exactly one resource, no folders,
        /// and that resource is a map definition; otherwise it returns null. A failure while
        /// reading the data is reported and also gives null.
        /// </summary>
        private string GetDraggedMapResource(IDataObject data)
        {
            string mapResource = null;

            // any single map resource?
            if (data != null && data.GetDataPresent(typeof(TransferData).FullName, false))
            {
                try
                {
                    TransferData transferData = (TransferData)data.GetData(typeof(TransferData).FullName);
                    if (transferData.transferResources.Count == 1 && transferData.transferFolders.Count <= 0)
                    {
                        ResourceInfo ri = (ResourceInfo)transferData.transferResources[0];
                        if (ri != null && ri.ResourceType.Equals(ResourceType.MapDefinition))
                        {
                            mapResource = ri.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
                }
            }

            return mapResource;
        }
    }
}
