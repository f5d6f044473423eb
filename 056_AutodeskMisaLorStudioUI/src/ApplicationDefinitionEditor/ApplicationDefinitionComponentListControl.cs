/*
 * Shows an application definition's existing widgets and containers, and the catalog of available
 * widget and container types, in one sortable list view. Each rebuild clears the list, rebuilds
 * the columns for the current view and Show* flags, adds the rows that pass the type and container
 * filters, sorts them and restores the selection. Rebuilds are triggered by the WidgetSet and
 * filter setters, by RefreshContents and by change events from the widget set and application
 * definition; while the control is hidden a rebuild is deferred until it becomes visible. Selected
 * rows carry their model objects in Tag, which the remove, duplicate and drag operations read
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using CollectionChangeType = Autodesk.Gis.ObjectModels.ApplicationDefinition.CollectionChangeType;
using ApplicationDefinitionCommands=Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands;

using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor {

    [ToolboxItem(true)]
    public class ApplicationDefinitionComponentListControl : UserControl {
        /// <summary>
        /// Forwarded from the inner list view's SelectedIndexChanged, with the list view as sender.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Forwarded from the inner list view's ItemActivate, with the list view as sender.
        /// </summary>
        public event EventHandler ItemActivated;

        private System.Windows.Forms.ListView componentListView;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ToolTip toolTipCommand;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader typeColumn;
        private System.Windows.Forms.ColumnHeader labelColumn;
        private Autodesk.Gis.Forms.ListViewColumnSorter columnSorter;
        private System.Windows.Forms.ColumnHeader columnContainedBy;
        private System.Windows.Forms.ColumnHeader columnDescription;

        /// <summary>
        /// Source of the template URL, unique names and panel ids; it must be set before WidgetSet,
        /// because registering and deregistering subscribe to its PropertyChanged.
        /// </summary>
        private ApplicationDefinition applicationDefinition;

        /// <summary>
        /// A null or empty value means no container filtering; "Any" also lets everything through.
        /// </summary>
        private string containerFilter;
        /// <summary>
        /// Starts as All, so no row is rejected by type until a caller changes it.
        /// </summary>
        private TypeFilter typeFilter = TypeFilter.All;

        private bool showWidgets;
        private bool showContainers;
        private bool showWidgetInfo;

        private bool showContainerInfo;
        private ApplicationDefinitionWidgetSet widgetSet;
        /// <summary>
        /// Set when a rebuild is requested while the control is hidden; the list view's
        /// VisibleChanged handler runs the rebuild once the control is shown.
        /// </summary>
        private bool updatePending;

        /// <summary>
        /// Assigning this does not rebuild the list; the new definition is used from the next
        /// rebuild.
        /// </summary>
        public ApplicationDefinition ApplicationDefinition {
            get {
                return applicationDefinition;
            }
            set {
                if (applicationDefinition != value) {
                    applicationDefinition = value;
                }
            }
        }

        /// <summary>
        /// Changing the filter rebuilds the list at once, or marks the rebuild as pending if
        /// hidden.
        /// </summary>
        public string ContainerFilter {
            get {
                return containerFilter;
            }
            set {
                if (containerFilter != value) {
                    containerFilter = value;
                    UpdateControls();
                }
            }
        }

        public TypeFilter TypeFilterSetting {
            get {
                return typeFilter;
            }
            set {
                if (typeFilter != value) {
                    typeFilter = value;
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// The four Show* flags only store their value; they decide columns, colours and which
        /// groups are filled at the next rebuild.
        /// </summary>
        public bool ShowWidgets {
            get {
                return showWidgets;
            }
            set {
                if (showWidgets != value) {
                    showWidgets = value;
                }
            }
        }

        public bool ShowContainers {
            get {
                return showContainers;
            }
            set {
                if (showContainers != value) {
                    showContainers = value;
                }
            }
        }

        public bool ShowWidgetInfo {
            get {
                return showWidgetInfo;
            }
            set {
                if (showWidgetInfo != value) {
                    showWidgetInfo = value;
                }
            }
        }

        public bool ShowContainerInfo {
            get {
                return showContainerInfo;
            }
            set {
                if (showContainerInfo != value) {
                    showContainerInfo = value;
                }
            }
        }

        public bool MultiSelect {
            get {
                return this.componentListView.MultiSelect;
            }
            set {
                this.componentListView.MultiSelect = value;
            }
        }


        /// <summary>
        /// Sets the default sort and the shared image list. The control keeps its handler on the
        /// image loader so that icons which finish loading later are repainted.
        /// </summary>
        public ApplicationDefinitionComponentListControl() {
            InitializeComponent();

            // Subscribed once, to repaint the list on the first idle after construction; the
            // handler unsubscribes itself.
            Application.Idle += new EventHandler(Application_Idle);

            // The Listview sorter
            this.columnSorter = new Autodesk.Gis.Forms.ListViewColumnSorter();

            // Default sorting is by Name
            this.columnSorter.SortColumn = 0;
            this.columnSorter.Order = SortOrder.Ascending;
            
            // Assign the sorter to the ListView.
            this.componentListView.ListViewItemSorter = this.columnSorter;

            // Both image lists come from the loader singleton, so every instance of this control
            // indexes the same images.
            this.componentListView.SmallImageList = this.componentListView.LargeImageList = ApplicationDefinitionComponentImageLoader.GetInstance().ImageList;
            ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded += new EventHandler(ApplicationDefinitionWidgetListControl_ImageLoaded);
        }

        void Application_Idle(object sender, EventArgs e) {
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so this runs only once.
            Application.Idle -= new EventHandler(Application_Idle);
            this.componentListView.Refresh();
        }

        /// <summary>
        /// Swapping the set detaches handlers from the old set, rebuilds from the new one, then
        /// attaches handlers to the new one; a null set gives an empty component list.
        /// </summary>
        public ApplicationDefinitionWidgetSet WidgetSet {
            get {
                return widgetSet;
            }
            set {
                if (widgetSet != value) {
                    DeregisterControls();
                    widgetSet = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        #region Winform Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentListControl));
            this.componentListView = new System.Windows.Forms.ListView();
            this.typeColumn = new System.Windows.Forms.ColumnHeader();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.labelColumn = new System.Windows.Forms.ColumnHeader();
            this.columnContainedBy = new System.Windows.Forms.ColumnHeader();
            this.columnDescription = new System.Windows.Forms.ColumnHeader();
            this.toolTipCommand = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // componentListView
            // 
            this.componentListView.AllowColumnReorder = true;
            resources.ApplyResources(this.componentListView, "componentListView");
            this.componentListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.typeColumn,
            this.nameColumn,
            this.labelColumn,
            this.columnContainedBy,
            this.columnDescription});
            this.componentListView.FullRowSelect = true;
            this.componentListView.GridLines = true;
            this.componentListView.HideSelection = false;
            this.componentListView.MultiSelect = false;
            this.componentListView.Name = "componentListView";
            this.componentListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.componentListView.UseCompatibleStateImageBehavior = false;
            this.componentListView.View = System.Windows.Forms.View.Details;
            this.componentListView.ItemActivate += new System.EventHandler(this.componentListView_ItemActivate);
            this.componentListView.SelectedIndexChanged += new System.EventHandler(this.componentListView_SelectedIndexChanged);
            this.componentListView.VisibleChanged += new System.EventHandler(this.componentListView_VisibleChanged);
            this.componentListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.componentListView_ColumnClick);
            this.componentListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.componentListView_ItemDrag);
            // 
            // typeColumn
            // 
            resources.ApplyResources(this.typeColumn, "typeColumn");
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            // 
            // labelColumn
            // 
            resources.ApplyResources(this.labelColumn, "labelColumn");
            // 
            // columnContainedBy
            // 
            resources.ApplyResources(this.columnContainedBy, "columnContainedBy");
            // 
            // columnDescription
            // 
            resources.ApplyResources(this.columnDescription, "columnDescription");
            // 
            // ApplicationDefinitionComponentListControl
            // 
            this.Controls.Add(this.componentListView);
            this.Name = "ApplicationDefinitionComponentListControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Besides switching the list view mode, this changes column order at the next rebuild:
        /// Details puts the name column first, other views put the type first.
        /// </summary>
        public View View {
            get {
                return this.componentListView.View;
            }
            set {
                if (this.componentListView.View != value) {
                    this.componentListView.View = value;
                }
            }
        }

        /// <summary>
        /// Adds a catalog entry for a container type. Containers are matched against the container
        /// filter by their own type, so with filter "Toolbar" only the "Toolbar" type (or "Any") is
        /// listed.
        /// </summary>
        private void AddItem(ApplicationDefinitionContainerInfoType item, ListViewGroup group) {
            if (PassesTypeFilter(item) && PassesContainerFilter(item.Type)) {
                // Five slots, one per possible column, filled by each column's current Index. The
                // first slot becomes the item text, so which value is the item text depends on the
                // column order SetColumns chose.
                string[] subItems = new string[5];
                // A missing or blank localized type falls back to the raw type name.
                subItems[typeColumn.Index] = item.LocalizedType == null || item.LocalizedType.Trim().Length == 0 ? item.Type : item.LocalizedType;
                subItems[columnDescription.Index] = item.Description;
                // The preview image URL is resolved with no base URL, unlike widget images, which
                // are resolved against the template URL.
                ListViewItem lvItem = new ListViewItem(subItems, ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(ApplicationDefinitionEditor.GetAbsoluteUrl(null, item.PreviewImageUrl)));
                lvItem.Tag = item;
                lvItem.Group = group;
                this.componentListView.Items.Add(lvItem);
            }
        }

        /// <summary>
        /// Adds a catalog entry for a widget type. Only the type filter applies here, not the
        /// container filter.
        /// </summary>
        private void AddItem(ApplicationDefinitionWidgetInfoType item, ListViewGroup group) {
            if (PassesTypeFilter(item)) {
                string[] subItems = new string[5];
                subItems[typeColumn.Index] = item.LocalizedType == null || item.LocalizedType.Trim().Length == 0 ? item.Type : item.LocalizedType;
                subItems[columnDescription.Index] = item.Description;
                // The image is looked up by URL, by the template's icons.css and by the CSS image
                // class, all resolved against the definition's TemplateUrl.
                ListViewItem lvItem = new ListViewItem(subItems, ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, item.ImageUrl), ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, "icons.css"), item.ImageClass));
                lvItem.Tag = item;
                lvItem.Group = group;
                this.componentListView.Items.Add(lvItem);
            }
        }

        /// <summary>
        /// Adds a row for a container that exists in the widget set, with its name, localized type,
        /// and its panel name (if any) in the contained-by column.
        /// </summary>
        private void AddItem(ApplicationDefinitionContainer item, ListViewGroup group) {
            if (PassesTypeFilter(item) && PassesContainerFilter(item.Type)) {
                string[] subItems = new string[5];
                subItems[nameColumn.Index] = item.Name;
                subItems[typeColumn.Index] = GetLocalizedContainerType(item.Type);
                string containedBy = GetPanelName(item.Name);
                if (containedBy != null) {
                    subItems[columnContainedBy.Index] = containedBy;
                }
                // The icon comes from the catalog entry for this container type; when there is
                // none, an empty URL is passed to the image loader.
                ApplicationDefinitionContainerInfoType info = ApplicationDefinitionEditor.GetResourceManager().GetContainerInfo(item.Type);
                string imageUrl = "";
                if (info != null) {
                    imageUrl = ApplicationDefinitionEditor.GetAbsoluteUrl(null, info.PreviewImageUrl);
                }
                ListViewItem lvItem = new ListViewItem(subItems, ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(imageUrl));
                lvItem.Tag = item;
                lvItem.Group = group;
                this.componentListView.Items.Add(lvItem);
            }
        }

        /// <summary>
        /// Returns the catalog's localized name for a widget type, or the type itself when there is
        /// no entry or the localized name is blank.
        /// </summary>
        private string GetLocalizedWidgetType(string type) {
            string localized;
            ApplicationDefinitionWidgetInfoType info = ApplicationDefinitionResourceManager.GetInstance().GetWidgetInfo(type);
            if (info != null && info.LocalizedType != null && info.LocalizedType.Trim().Length > 0) {
                localized = info.LocalizedType;
            } else {
                localized = type;
            }
            return localized;
        }

        /// <summary>
        /// Same fallback rule as GetLocalizedWidgetType, using the container catalog.
        /// </summary>
        private string GetLocalizedContainerType(string type) {
            string localized;
            ApplicationDefinitionContainerInfoType info = ApplicationDefinitionResourceManager.GetInstance().GetContainerInfo(type);
            if (info != null && info.LocalizedType != null && info.LocalizedType.Trim().Length > 0) {
                localized = info.LocalizedType;
            } else {
                localized = type;
            }
            return localized;
        }

        /// <summary>
        /// Adds a row for a widget in the set. The contained-by text lists the widget's own panel
        /// name, if it is a panel id, then every UI item container that references it.
        /// </summary>
        private void AddItem(ApplicationDefinitionWidget widget, ListViewGroup group) {
            if (PassesTypeFilter(widget) && PassesContainerFilter(widget)) {
                string[] subItems = new string[5];
                string panelName = GetPanelName(widget.Name);

                subItems[nameColumn.Index] = widget.Name;
                subItems[typeColumn.Index] = GetLocalizedWidgetType(widget.Type);

                string containedBy = "";
                if (applicationDefinition != null) {
                    string containerName = GetPanelName(widget.Name);
                    if (containerName != null) {
                        containedBy = containerName;
                    }

                    // Example: a widget referenced by containers "Toolbar" and "Menu1", where
                    // "Toolbar" is a panel id labelled "Main Toolbar", gets "Main Toolbar, Menu1".
                    foreach (ApplicationDefinitionContainer container in applicationDefinition.WidgetSet.Containers) {
                        ApplicationDefinitionUiItemContainer c = container as ApplicationDefinitionUiItemContainer;
                        if (c != null && c.ReferencesWidget(widget.Name)) {
                            if (containedBy.Length > 0) {
                                containedBy += ", ";
                            }
                            string n = GetPanelName(c.Name);
                            containedBy += (n != null ? n : c.Name);
                        }
                    }
                }

                // Column indexes are -1 when SetColumns left that column out, so the slot is
                // written only when the column is present.
                if (columnContainedBy.Index >= 0) {
                    subItems[columnContainedBy.Index] = containedBy;
                }

                string url = "";
                string cssUrl = null;
                string imageClass = null;
                    
                // UI widgets get their label and a template-relative image with CSS class; the map
                // widget gets the fixed "MapWidgetImage" key; other widgets pass an empty URL.
                ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;
                if (uiWidget != null) {
                    if (labelColumn.Index >= 0) {
                        subItems[labelColumn.Index] = uiWidget.Label;
                    }
                    url = ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, uiWidget.ImageUrl);
                    cssUrl = ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, "icons.css");
                    imageClass = uiWidget.ImageClass;
                } else if (widget is ApplicationDefinitionMapWidget) {
                    url = "MapWidgetImage";
                }
                ListViewItem lvItem = new ListViewItem(subItems, ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(url, cssUrl, imageClass));
                lvItem.Tag = widget;
                lvItem.Group = group;
                this.componentListView.Items.Add(lvItem);
            }
        }

        /// <summary>
        /// Returns null when the id is not a panel or referenced menu id of the template. Otherwise
        /// it returns the panel's label, or the id itself when the label is missing or blank.
        /// </summary>
        public string GetPanelName(string id) {
            string panelName = null;
            // Works on a shallow copy of the list returned by the resource manager, and the copy
            // is what AddReferencedMenuIds receives and what Contains checks.
            ArrayList panelMenuIds = (ArrayList)ApplicationDefinitionResourceManager.GetInstance().GetTemplatePanelIds(applicationDefinition.TemplateUrl, false).Clone();
            ArrayList parentMenus = ApplicationDefinitionEditor.AddReferencedMenuIds(applicationDefinition, panelMenuIds);
            if (panelMenuIds.Contains(id)) {
                panelName = id;
                ApplicationDefinitionPanelType panelInfo = ApplicationDefinitionEditor.GetPanelInfo(applicationDefinition, parentMenus, id);
                if (panelInfo != null && panelInfo.Label != null && panelInfo.Label.Trim().Length > 0) {
                    panelName = panelInfo.Label;
                }
            }
            return panelName; 
        }

        /// <summary>
        /// All shows every row. Containable keeps widgets whose first ContainableBy entry is
        /// non-blank. NotContainable keeps the other widgets, plus containers and container types.
        /// </summary>
        public enum TypeFilter {
            All,
            Containable,
            NotContainable
        }

        /// <summary>
        /// Container catalog entries are never containable, so they are rejected only under
        /// Containable.
        /// </summary>
        public bool PassesTypeFilter(ApplicationDefinitionContainerInfoType containerInfo) {
            bool passes = false;
            if (typeFilter == TypeFilter.All || typeFilter == TypeFilter.NotContainable) {
                passes = true;
            }
            return passes;
        }

        /// <summary>
        /// A widget is containable only when its first ContainableBy entry is non-blank. With a
        /// null widgetInfo, the widget passes only under All.
        /// </summary>
        public bool PassesTypeFilter(ApplicationDefinitionWidgetInfoType widgetInfo) {
            bool passes = false;
            if (typeFilter == TypeFilter.All) {
                passes = true;
            } else {
                bool containable = false;
                if (widgetInfo != null) {
                    if (widgetInfo.ContainableBy != null && widgetInfo.ContainableBy.Length > 0 && widgetInfo.ContainableBy[0].Trim().Length > 0) {
                        containable = true;
                    }
                    if (typeFilter == TypeFilter.Containable) {
                        passes = containable;
                    } else {
                        passes = !containable;
                    }
                }
            }
            return passes;
        }

        /// <summary>
        /// Widgets are judged through their catalog entry, so a widget whose type has no entry is
        /// dropped under either narrowing filter. Any other component passes only under All or
        /// NotContainable.
        /// </summary>
        public bool PassesTypeFilter(ApplicationDefinitionComponent component) {
            bool passes = false;

            if (typeFilter == TypeFilter.All) {
                passes = true;
            } else {
                ApplicationDefinitionWidget widget = component as ApplicationDefinitionWidget;
                if (widget != null) {
                    ApplicationDefinitionWidgetInfoType info = ApplicationDefinitionResourceManager.GetInstance().GetWidgetInfo(widget.Type);
                    passes = PassesTypeFilter(info);
                } else if (typeFilter == TypeFilter.NotContainable) {
                    passes = true;
                }
            }
            return passes;
        }

        /// <summary>
        /// With a filter set, the widget is judged by its catalog entry's ContainableBy list, so a
        /// widget whose type is missing from the catalog is rejected.
        /// </summary>
        public bool PassesContainerFilter(ApplicationDefinitionWidget widget) {
            bool passes = true;
            if (containerFilter != null && containerFilter.Length > 0) {
                ApplicationDefinitionWidgetInfoType info = ApplicationDefinitionEditor.GetResourceManager().GetWidgetInfo(widget.Type);
                passes = PassesContainerFilter(info);
            }
            return passes;
        }

        /// <summary>
        /// Passes if any ContainableBy entry matches the filter. Example: filter "Toolbar" with
        /// ContainableBy {"Menu", "Toolbar"} passes on the second entry, and {"Any"} passes every
        /// filter.
        /// </summary>
        public bool PassesContainerFilter(ApplicationDefinitionWidgetInfoType widgetInfo) {
            bool passes = true;
            if (containerFilter != null && containerFilter.Length > 0) {
                passes = false;
                if (widgetInfo != null && widgetInfo.ContainableBy != null) {
                    foreach (string type in widgetInfo.ContainableBy) {
                        if (PassesContainerFilter(type)) {
                            passes = true;
                            break;
                        }
                    }
                }
            }
            return passes;
        }

        /// <summary>
        /// True when there is no filter, when either side is "Any", or when the two are equal
        /// (case-sensitive).
        /// </summary>
        public bool PassesContainerFilter(string containerType) {
            return (containerFilter == null || containerFilter.Length == 0 || containerFilter == "Any" || containerType == "Any" || containerFilter == containerType);
        }

        /// <summary>
        /// Rebuilds the column set for the current flags and view. Example: widgets plus widget
        /// catalog in Details view gives name, type, contained-by, description at indexes 0 to 3;
        /// the catalog alone gives type, description.
        /// </summary>
        private void SetColumns() {
            this.componentListView.Columns.Clear();
            if (this.showWidgets || this.showContainers) {
                if (this.componentListView.View == View.Details) {
                    this.componentListView.Columns.Add(nameColumn);
                }
                this.componentListView.Columns.Add(typeColumn);
                if (this.componentListView.View != View.Details) {
                    this.componentListView.Columns.Add(nameColumn);
                }
                this.componentListView.Columns.Add(columnContainedBy);
            }
            if (this.showContainerInfo || this.showWidgetInfo) {
                // The type column may already be in the list from the component branch, so it is
                // added only if it is missing.
                if (!this.componentListView.Columns.Contains(typeColumn)) {
                    this.componentListView.Columns.Add(typeColumn);
                }
                this.componentListView.Columns.Add(columnDescription);
            }
        }

        /// <summary>
        /// Deregisters first, so a repeated call does not attach the handlers twice.
        /// </summary>
        private void RegisterControls() {
            DeregisterControls();
            if (this.widgetSet != null) {
                this.widgetSet.ChildCollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(CollectionChanged);
                this.widgetSet.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(PropertyChanged);
            }
            ApplicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
        }

        /// <summary>
        /// The template URL decides image paths and panel ids, so a template change needs a full
        /// rebuild.
        /// </summary>
        void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e) {
            if (e.Property == ApplicationDefinition.PROP_TEMPLATEURL) {
                UpdateControls();
            }
        }

        private void DeregisterControls() {
            if (this.widgetSet != null) {
                this.widgetSet.ChildCollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(CollectionChanged);
                this.widgetSet.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(PropertyChanged);
            }
            ApplicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
        }

        /// <summary>
        /// Rebuilds, then for Add, Move and Replace selects the item now at NewIndex. For Remove,
        /// no index is set, so the selection falls back to what UpdateControls restored.
        /// </summary>
        private void CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e) {
            if (sender is ApplicationDefinitionWidgetCollection) {
                UpdateControls();
                int index = -1;
                switch (e.ChangeType) {
                    case CollectionChangeType.Add:
                    case CollectionChangeType.Move:
                    case CollectionChangeType.Replace:
                        index = e.NewIndex;
                        break;
                    case CollectionChangeType.Remove:
                        break;
                }
                // The bounds check guards against a NewIndex that is no longer valid for the
                // collection after the change.
                if (index >= 0 && index < widgetSet.Widgets.Count) {
                    SelectItem(((ApplicationDefinitionWidget)widgetSet.Widgets[index]).Name);
                }
            } else if (sender is ApplicationDefinitionContainerCollection) {
                UpdateControls();
                int index = -1;
                switch (e.ChangeType) {
                    case CollectionChangeType.Add:
                    case CollectionChangeType.Move:
                    case CollectionChangeType.Replace:
                        index = e.NewIndex;
                        break;
                    case CollectionChangeType.Remove:
                        break;
                }
                if (index >= 0 && index < widgetSet.Containers.Count) {
                    SelectItem(((ApplicationDefinitionContainer)widgetSet.Containers[index]).Name);
                }
            }
        }

        /// <summary>
        /// Rebuilds, then reselects the changed widget or container by its current name, so a
        /// renamed item stays selected.
        /// </summary>
        private void PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e) {
            if (sender is ApplicationDefinitionWidget) {
                UpdateControls();
                SelectItem(((ApplicationDefinitionWidget)sender).Name);
            } else if (sender is ApplicationDefinitionContainer) {
                UpdateControls();
                SelectItem(((ApplicationDefinitionContainer)sender).Name);
            }
        }

        /// <summary>
        /// Public entry for an explicit rebuild, for example after the Show* flags or View have
        /// changed.
        /// </summary>
        public void RefreshContents() {
            UpdateControls();
        }

        /// <summary>
        /// Deferred while hidden. Otherwise it styles the list for catalog or component mode,
        /// remembers the selection, repopulates and sorts the list, then restores the selection or
        /// selects the first row.
        /// </summary>
        private void UpdateControls() {
            if (!this.Visible) {
                updatePending = true;
                return;
            }
            // Cleared before the list view is hidden and shown below, so the VisibleChanged raised
            // by that toggle does not start a second rebuild.
            updatePending = false;
            if (showContainerInfo || showWidgetInfo) {
                this.componentListView.BackColor = Color.LightYellow;
                this.componentListView.GridLines = false;
                typeColumn.Text = LocalizedStrings.GetString("ApplicationDefinition.MasterType");
            } else {
                this.componentListView.BackColor = Color.AliceBlue;
                this.componentListView.GridLines = true;
                typeColumn.Text = LocalizedStrings.GetString("ApplicationDefinition.Type");
            }
            // The selection is remembered by name (or type when there is no name column) and by
            // position, because the rows are recreated and the old item objects are gone.
            string selectedItemName = null;
            int selectedItemIndex = -1;
            if (this.componentListView.SelectedItems.Count > 0) {
                if (nameColumn.Index >= 0) {
                    selectedItemName = this.componentListView.SelectedItems[0].SubItems[nameColumn.Index].Text;
                } else if (typeColumn.Index >= 0) {
                    selectedItemName = this.componentListView.SelectedItems[0].SubItems[typeColumn.Index].Text;
                }
                selectedItemIndex = this.componentListView.SelectedIndices[0];
            }
            // Hiding the list view while it is cleared and refilled keeps it from showing the
            // half-built list.
            this.componentListView.Visible = false;
            this.componentListView.Items.Clear();
            this.componentListView.Groups.Clear();
            SetColumns();
            if (widgetSet != null) {
                if (showContainers && widgetSet.Containers.Count > 0) {
                    ListViewGroup g = new ListViewGroup(LocalizedStrings.GetString("ApplicationDefinition.ContainerGroupTitle"));
                    this.componentListView.Groups.Add(g);
                    foreach (ApplicationDefinitionContainer c in widgetSet.Containers) {
                        AddItem(c, g);
                    }
                }
                if (showWidgets && widgetSet.Widgets.Count > 0) {
                    ListViewGroup g = new ListViewGroup(LocalizedStrings.GetString("ApplicationDefinition.WidgetGroupTitle"));
                    this.componentListView.Groups.Add(g);
                    foreach (ApplicationDefinitionWidget w in widgetSet.Widgets) {
                        AddItem(w, g);
                    }
                    // The map widget is held outside the Widgets collection, so it is added
                    // separately. It is added only when the collection is non-empty, and only when
                    // the set has one.
                    ApplicationDefinitionMapWidget mapWidget = widgetSet.MapWidget;
                    if (mapWidget != null) {
                        AddItem(mapWidget, g);
                    }
                }
            }
            if (showContainerInfo) {
                ApplicationDefinitionContainerInfoSet info = ApplicationDefinitionEditor.GetResourceManager().GetContainerInfoList(false);
                if (info != null && info.ContainerInfo != null && info.ContainerInfo.Length > 0) {
                    ListViewGroup g = new ListViewGroup(LocalizedStrings.GetString("ApplicationDefinition.NewContainerGroupTitle"));
                    this.componentListView.Groups.Add(g);
                    foreach (ApplicationDefinitionContainerInfoType c in info.ContainerInfo) {
                        AddItem(c, g);
                    }
                }
            }
            if (showWidgetInfo) {
                ApplicationDefinitionWidgetInfoSet info = ApplicationDefinitionEditor.GetResourceManager().GetWidgetInfoList(false);
                if (info != null && info.WidgetInfo != null && info.WidgetInfo.Length > 0) {
                    ListViewGroup g = new ListViewGroup(LocalizedStrings.GetString("ApplicationDefinition.NewWidgetGroupTitle"));
                    this.componentListView.Groups.Add(g);
                    foreach (ApplicationDefinitionWidgetInfoType c in info.WidgetInfo) {
                        AddItem(c, g);
                    }
                }
            }

            // Groups are still created and assigned, but the list is displayed without group
            // headers.
            this.componentListView.ShowGroups = false;

            this.componentListView.Sort();
            // If the old name is gone (for example a removed item), the row before the old
            // position is selected: a selection at sorted index 3 becomes index 2. Index 0 stays
            // 0.
            if (selectedItemName != null && this.componentListView.Items.Count > 0) {
                SelectItem(selectedItemName);
                if (this.componentListView.SelectedItems.Count == 0) {
                    if (selectedItemIndex > 0) {
                        --selectedItemIndex;
                    }
                    if (this.componentListView.Items.Count > selectedItemIndex && selectedItemIndex >= 0) {
                        // Selects by the row's text, which is its first subitem, so SelectItem
                        // matches it by name or type.
                        SelectItem(this.componentListView.Items[selectedItemIndex].Text);
                    }
                }
            }

            // Whenever nothing ended up selected, the first row is selected, so a non-empty list
            // always has a selection after a rebuild.
            if ((this.componentListView.SelectedItems == null) || (this.componentListView.SelectedItems.Count == 0)) {
                if (componentListView.Items.Count > 0) {
                    componentListView.Items[0].Selected = true;
                }
            }

            this.componentListView.Visible = true;
        }

        /// <summary>
        /// Clears the selection and selects the first row whose name or type text equals itemName,
        /// scrolling it into view; with no match nothing is selected.
        /// </summary>
        public void SelectItem(string itemName) {
            componentListView.SelectedItems.Clear();
            foreach (ListViewItem item in this.componentListView.Items) {
                if (((nameColumn.Index >= 0 && item.SubItems[nameColumn.Index].Text == itemName) || item.SubItems[typeColumn.Index].Text == itemName)) {
                    item.Selected = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        public void SelectObject(object selection) {
            SelectObject(selection, false);
        }


        /// <summary>
        /// Matches rows by reference against their Tag; with appendSelection the existing selection
        /// is kept, otherwise it is cleared first.
        /// </summary>
        public void SelectObject(object selection, bool appendSelection) {
            if (!appendSelection) {
                componentListView.SelectedItems.Clear();
            }
            foreach (ListViewItem item in this.componentListView.Items) {
                if (item.Tag == selection) {
                    item.Selected = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the Tag objects of the selected rows in selection order, or null (not an empty
        /// array) when nothing is selected.
        /// </summary>
        public object[] GetSelectedObjects() {
            object[] selectedObjects = null;
            if (this.componentListView != null && this.componentListView.SelectedItems.Count > 0) {
                selectedObjects = new object[this.componentListView.SelectedItems.Count];
                int i = 0;
                foreach (ListViewItem item in this.componentListView.SelectedItems) {
                    selectedObjects[i] = item.Tag;
                    ++i;
                }
            }
            return selectedObjects;
        }

        /// <summary>
        /// Splits the selected rows into widgets and containers and queues a remove command for
        /// each non-empty kind on the command handler found for this control; nothing happens
        /// without a handler.
        /// </summary>
        public void RemoveSelectedComponents() {
            if (this.componentListView.SelectedItems != null && this.componentListView.SelectedItems.Count > 0) {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null) {
                    ArrayList widgetsToRemove = new ArrayList();
                    ArrayList containersToRemove = new ArrayList();
                    foreach (ListViewItem item in this.componentListView.SelectedItems) {
                        object oItem = item.Tag;
                        ApplicationDefinitionWidget widget = oItem as ApplicationDefinitionWidget;
                        if (widget != null) {
                            widgetsToRemove.Add(widget);
                        }
                        ApplicationDefinitionContainer container = oItem as ApplicationDefinitionContainer;
                        if (container != null) {
                            containersToRemove.Add(container);
                        }
                    }
                    if (widgetsToRemove.Count > 0) {
                        handler.AddCommand(new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands.RemoveItemsCommand(widgetSet.Widgets, widgetsToRemove.ToArray(), LocalizedStrings.GetString("ApplicationDefinition.RemoveComponents")));
                    }
                    if (containersToRemove.Count > 0) {
                        // When both kinds are being removed, a composite command is opened before
                        // the container removal is added. The finally block closes any composite
                        // still being built, even if adding the command throws.
                        try {
                            if (widgetsToRemove.Count > 0) {
                                handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.RemoveComponents"));
                            }
                            handler.AddCommand(new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands.RemoveItemsCommand(widgetSet.Containers, containersToRemove.ToArray(), LocalizedStrings.GetString("ApplicationDefinition.RemoveComponents")));
                        } finally {
                            if (handler.BuildingCompositeCommand) {
                                handler.EndCompositeCommand();
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Clones each selected widget or container under a unique name and queues an add command
        /// for it. A clone that returns null is skipped.
        /// </summary>
        public void DuplicateSelectedItems() {
            if (this.componentListView.SelectedItems != null && this.componentListView.SelectedItems.Count > 0) {
                int duplicateCount = 0;
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null) {
                    try {
                        foreach (ListViewItem item in this.componentListView.SelectedItems) {
                            object oItem = item.Tag;
                            ApplicationDefinitionWidget widget = oItem as ApplicationDefinitionWidget;
                            if (widget != null) {
                                ApplicationDefinitionWidget dupe = widget.Clone();
                                if (dupe != null) {
                                    dupe.Name = applicationDefinition.GetUniqueName(dupe.Name);
                                    // The composite is opened just before the second duplicate is
                                    // added, so a single duplicate is queued on its own; it is
                                    // closed in finally only when more than one duplicate was
                                    // added.
                                    if (duplicateCount == 1) {
                                        handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.AddMultipleComponents"));
                                    }
                                    handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(widgetSet.Widgets, dupe, LocalizedStrings.GetString("ApplicationDefinition.AddNewWidget")));
                                    ++duplicateCount;
                                }
                            }
                            ApplicationDefinitionContainer container = oItem as ApplicationDefinitionContainer;
                            if (container != null) {
                                ApplicationDefinitionContainer dupe = container.Clone();
                                if (dupe != null) {
                                    dupe.Name = applicationDefinition.GetUniqueName(dupe.Name);
                                    if (duplicateCount == 1) {
                                        handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.AddMultipleComponents"));
                                    }
                                    handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(widgetSet.Containers, dupe, LocalizedStrings.GetString("ApplicationDefinition.AddNewContainer")));
                                    ++duplicateCount;
                                }
                            }
                        }
                    } finally {
                        if (duplicateCount > 1) {
                            handler.EndCompositeCommand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a link drag only when widgets are shown and every selected row is a widget; a
        /// single non-widget selection cancels the drag.
        /// </summary>
        private void componentListView_ItemDrag(object sender, ItemDragEventArgs e) {
            if (this.showWidgets) {
                object[] items = GetSelectedObjects();
                if (items != null && items.Length > 0) {
                    ApplicationDefinitionWidget[] widgets = new ApplicationDefinitionWidget[items.Length];
                    for (int i = 0; i < items.Length; ++i) {
                        if (items[i] != null && items[i] is ApplicationDefinitionWidget) {
                            widgets[i] = items[i] as ApplicationDefinitionWidget;
                        } else {
                            widgets = null;
                            break;
                        }
                    }
                    if (widgets != null && widgets.Length > 0) {
                        // The widget array is stored under a fixed string format name, which a
                        // drop target must ask for with the same name.
                        DataObject dataObject = new DataObject("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionWidget", widgets);
                        DoDragDrop(dataObject, DragDropEffects.Link);
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the sorted column toggles its order; clicking another column sorts by it
        /// ascending. Example: clicking column 0 twice gives ascending, then descending.
        /// </summary>
        private void componentListView_ColumnClick(object sender, ColumnClickEventArgs e) {
            if (e.Column == columnSorter.SortColumn) {
                if (columnSorter.Order == SortOrder.Ascending) {
                    columnSorter.Order = SortOrder.Descending;
                }
                else {
                    columnSorter.Order = SortOrder.Ascending;
                }
            }
            else {
                columnSorter.SortColumn = e.Column;
                columnSorter.Order = SortOrder.Ascending;
            }
            this.componentListView.Sort();
        }

        /// <summary>
        /// Invoke runs the repaint on the thread that owns the control's handle, whichever thread
        /// raises ImageLoaded. Without a handle, Invoke cannot be used, so the event is ignored.
        /// </summary>
        void ApplicationDefinitionWidgetListControl_ImageLoaded(object sender, EventArgs e) {
            if (IsHandleCreated) {
                this.Invoke(new ImageLoadedCallback(componentListView.Invalidate));
            }
        }

        void componentListView_SelectedIndexChanged(object sender, EventArgs e) {
            if (SelectionChanged != null) {
                SelectionChanged(sender, e);
            }
        }

        void componentListView_ItemActivate(object sender, EventArgs e) {
            if (ItemActivated != null) {
                ItemActivated(sender, e);
            }
        }

        /// <summary>
        /// Runs a rebuild that was deferred while the control was hidden, once it becomes visible.
        /// </summary>
        private void componentListView_VisibleChanged(object sender, EventArgs e) {
            if (this.Visible && updatePending) {
                UpdateControls();
            }
        }

        /// <summary>
        /// Has no parameters, so it binds to the list view's parameterless Invalidate for the call
        /// to Invoke.
        /// </summary>
        private delegate void ImageLoadedCallback();
    }
}
