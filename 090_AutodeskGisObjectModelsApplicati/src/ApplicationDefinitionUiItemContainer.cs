/*
 * Owns the list of UI items for one container of an application definition, such as a toolbar or
 * context menu, and serializes it as a UiItemContainerType. The items collection is created once
 * in the constructor and registered as a child with the base container. When writing or reading
 * XML, the base handles its own parameters first, and then the Item array is handed to the
 * collection. AddDefaultControls fills a container with a preset layout for a given container
 * type, resolving each widget name through the application definition and nesting some entries in
 * flyouts. ReferencesWidget searches the items, including flyout sub-items at any depth, for a
 * widget name.
 */
using SiteComm = Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionUiItemContainer : ApplicationDefinitionContainer
    {
        #region Fields

        private ApplicationDefinitionUiItemCollection items;

        #endregion

        #region Constructor
         
        /// <summary>
        /// The collection is created here and never replaced, so Items always returns the same
        /// instance; RegisterChild links it to the base container.
        /// </summary>
        public ApplicationDefinitionUiItemContainer(string type) : base(type)
        {
            this.items = new ApplicationDefinitionUiItemCollection();
            RegisterChild(this.items);
        }

        #endregion

        #region Properties

        public ApplicationDefinitionUiItemCollection Items
        {
            get { return items; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A UiItemContainerType is built so that the type check in WriteParamsToXmlObject passes
        /// and the item array is written along with the base parameters.
        /// </summary>
        public override object GetAsXmlObject()
        {
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType xmlContainer = new Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType();
            WriteParamsToXmlObject(xmlContainer);
            return xmlContainer;
        }

        protected override void WriteParamsToXmlObject(Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.ContainerType xmlContainer)
        {
            // Base parameters are written first; the item array is only set when the target is a
            // UiItemContainerType, so a plain ContainerType gets no items.
            base.WriteParamsToXmlObject(xmlContainer);
            if (xmlContainer != null && xmlContainer is Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType)
            {
                (xmlContainer as Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType).Item = items.GetXMLItems();
            }
        }

        public override void SetFromXmlObject(object xmlObject)
        {
            // Same order as writing: base fields first, then items. SetFromXML clears the
            // collection, so the loaded items replace any existing ones, and a container without
            // an Item array ends up empty.
            base.SetFromXmlObject(xmlObject);
            if (xmlObject != null && xmlObject is Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType)
            {
                Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType xmlContainer = (Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemContainerType)xmlObject;
                items.SetFromXML(xmlContainer.Item);
            }
        }

        #endregion
        /// <summary>
        /// Appends the preset entries for containerType to the current items without clearing them;
        /// a container type not matched below adds nothing. Widgets are resolved by name through
        /// AddWidgetItem, which skips names the application definition does not have, while
        /// separators are always added. A missing widget can therefore leave two separators next to
        /// each other or one at an edge.
        /// </summary>
        public void AddDefaultControls(ApplicationDefinition applicationDefinition, string containerType)
        {
            switch (containerType)
            {
                // Main toolbar: 15 widgets in four groups split by 3 separators, giving 18 entries
                // when every widget resolves.
                case "Toolbar":
                    AddWidgetItem("RefreshMap", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("SelectRadius", applicationDefinition);
                    AddWidgetItem("SelectPolygon", applicationDefinition);
                    AddWidgetItem("ClearSelection", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("BufferPanel", applicationDefinition);
                    AddWidgetItem("Measure", applicationDefinition);
                    AddWidgetItem("FeatureInfo", applicationDefinition);
                    AddWidgetItem("Query", applicationDefinition);
                    AddWidgetItem("Theme", applicationDefinition);
                    AddWidgetItem("Redline", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("Maptip", applicationDefinition);
                    AddWidgetItem("Print", applicationDefinition);
                    AddWidgetItem("ViewOptions", applicationDefinition);
                    AddWidgetItem("About", applicationDefinition);
                    AddWidgetItem("Help", applicationDefinition);
                    break;
                // Secondary toolbar: 9 navigation and selection widgets in three groups split by 2
                // separators, 11 entries when all resolve.
                case NAME_SECONDARYTOOLBAR:
                    AddWidgetItem("Select", applicationDefinition);
                    AddWidgetItem("Pan", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("Zoom", applicationDefinition);
                    AddWidgetItem("ZoomIn", applicationDefinition);
                    AddWidgetItem("ZoomOut", applicationDefinition);
                    AddWidgetItem("InitialMapView", applicationDefinition);
                    AddWidgetItem("ZoomToSelection", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("PreviousView", applicationDefinition);
                    AddWidgetItem("NextView", applicationDefinition);
                    break;
                // Same layout as the secondary toolbar, but using the NoLabel widget names.
                case NAME_VERTICALTOOLBAR:
                    AddWidgetItem("SelectNoLabel", applicationDefinition);
                    AddWidgetItem("PanNoLabel", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("ZoomNoLabel", applicationDefinition);
                    AddWidgetItem("ZoomInNoLabel", applicationDefinition);
                    AddWidgetItem("ZoomOutNoLabel", applicationDefinition);
                    AddWidgetItem("InitialMapViewNoLabel", applicationDefinition);
                    AddWidgetItem("ZoomToSelectionNoLabel", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("PreviousViewNoLabel", applicationDefinition);
                    AddWidgetItem("NextViewNoLabel", applicationDefinition);
                    break;
                case NAME_MAPCONTEXTMENU:
                    AddWidgetItem("RefreshMap", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("Pan", applicationDefinition);
                    AddWidgetItem("Zoom", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("ZoomIn", applicationDefinition);
                    AddWidgetItem("ZoomOut", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    // The flyout is added to the top-level list before its sub-items are filled.
                    // Its four view and zoom widgets go into zoomItem.SubItems, not into items,
                    // and its label comes from the localized string table.
                    ApplicationDefinitionFlyoutItem zoomItem = new ApplicationDefinitionFlyoutItem();
                    zoomItem.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ZoomFlyoutName");
                    items.Add(zoomItem);
                    AddWidgetItem(zoomItem.SubItems, "InitialMapView", applicationDefinition);
                    AddWidgetItem(zoomItem.SubItems, "PreviousView", applicationDefinition);
                    AddWidgetItem(zoomItem.SubItems, "NextView", applicationDefinition);
                    AddWidgetItem(zoomItem.SubItems, "ZoomToSelection", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("Select", applicationDefinition);
                    AddWidgetItem("ClearSelection", applicationDefinition);
                    // The plain Select and ClearSelection widgets stay at the top level, while the
                    // three selection modes go inside this second flyout.
                    ApplicationDefinitionFlyoutItem selectItem = new ApplicationDefinitionFlyoutItem();
                    selectItem.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.SelectFlyoutName");
                    items.Add(selectItem);
                    AddWidgetItem(selectItem.SubItems, "SelectRadius", applicationDefinition);
                    AddWidgetItem(selectItem.SubItems, "SelectPolygon", applicationDefinition);
                    AddWidgetItem(selectItem.SubItems, "SelectWithin", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("BufferPanel", applicationDefinition);
                    AddWidgetItem("Measure", applicationDefinition);
                    AddWidgetItem("FeatureInfo", applicationDefinition);
                    AddWidgetItem("Query", applicationDefinition);
                    AddWidgetItem("Theme", applicationDefinition);
                    AddWidgetItem("Redline", applicationDefinition);
                    items.Add(new ApplicationDefinitionSeparatorItem());
                    AddWidgetItem("ViewOptions", applicationDefinition);
                    AddWidgetItem("Help", applicationDefinition);
                    AddWidgetItem("About", applicationDefinition);
                    break;
                // Status bar: four status widgets, no separators.
                case NAME_STATUSBAR:
                    AddWidgetItem("StatusCoords", applicationDefinition);
                    AddWidgetItem("StatusSelection", applicationDefinition);
                    AddWidgetItem("StatusScale", applicationDefinition);
                    AddWidgetItem("StatusViewSize", applicationDefinition);
                    break;
                // Task menu: the same six task widgets as the main toolbar's middle group, with no
                // separators.
                case NAME_TASKMENU:
                    AddWidgetItem("BufferPanel", applicationDefinition);
                    AddWidgetItem("Measure", applicationDefinition);
                    AddWidgetItem("FeatureInfo", applicationDefinition);
                    AddWidgetItem("Query", applicationDefinition);
                    AddWidgetItem("Theme", applicationDefinition);
                    AddWidgetItem("Redline", applicationDefinition);
                    break;
                // Menu bar: the MapMenu widget followed by a View flyout holding four Show
                // widgets.
                case NAME_MENUBAR:
                    AddWidgetItem("MapMenu", applicationDefinition);
                    ApplicationDefinitionFlyoutItem viewItem = new ApplicationDefinitionFlyoutItem();
                    viewItem.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ViewFlyoutName");
                    items.Add(viewItem);
                    AddWidgetItem(viewItem.SubItems, "ShowOverviewMap", applicationDefinition);
                    AddWidgetItem(viewItem.SubItems, "ShowTaskWindow", applicationDefinition);
                    AddWidgetItem(viewItem.SubItems, "ShowLegendWindow", applicationDefinition);
                    AddWidgetItem(viewItem.SubItems, "ShowSelectionWindow", applicationDefinition);
                    break;
            }
        }

        /// <summary>
        /// Convenience overload that targets this container's top-level items.
        /// </summary>
        public void AddWidgetItem(string widget, ApplicationDefinition applicationDefinition)
        {
            AddWidgetItem(this.items, widget, applicationDefinition);
        }

        /// <summary>
        /// Adds nothing when applicationDefinition is null or GetWidget finds no widget with that
        /// id. Otherwise it wraps the widget in a new ApplicationDefinitionWidgetItem, which Add
        /// links to the target collection. Calling it twice with the same id adds two items.
        /// </summary>
        public void AddWidgetItem(ApplicationDefinitionUiItemCollection collection, string widgetId, ApplicationDefinition applicationDefinition)
        {
            if (applicationDefinition != null)
            {
                ApplicationDefinitionWidget w = applicationDefinition.GetWidget(widgetId);
                if (w != null)
                {
                    ApplicationDefinitionUiItem widgetItem = new ApplicationDefinitionWidgetItem(w);
                    collection.Add(widgetItem);
                }
            }
        }

        public bool ReferencesWidget(string widgetName)
        {
            return CollectionReferencesWidget(this.Items, widgetName);
        }

        /// <summary>
        /// Depth-first search. Each item is checked as a widget item, comparing its Widget value
        /// with widgetName; if the item is a flyout, its SubItems are searched recursively, and the
        /// first match ends the whole search. A null or empty collection gives false, and items of
        /// other kinds, such as separators, are passed over.
        /// </summary>
        private bool CollectionReferencesWidget(ApplicationDefinitionUiItemCollection collection, string widgetName)
        {
            bool retVal = false;
            if (collection != null)
            {
                foreach (ApplicationDefinitionUiItem item in collection)
                {
                    ApplicationDefinitionWidgetItem widgetItem = item as ApplicationDefinitionWidgetItem;
                    if (widgetItem != null && widgetItem.Widget == widgetName)
                    {
                        retVal = true;
                        break;
                    }
                    ApplicationDefinitionFlyoutItem flyoutItem = item as ApplicationDefinitionFlyoutItem;
                    if (flyoutItem != null)
                    {
                        retVal = CollectionReferencesWidget(flyoutItem.SubItems, widgetName);
                        if (retVal)
                        {
                            break;
                        }
                    }
                }
            }
            return retVal;
        }
    }
}
