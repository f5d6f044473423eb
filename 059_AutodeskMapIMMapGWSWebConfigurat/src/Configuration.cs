/*
 * Reads an application definition XML to extract a map resource id and an initial map view, and
 * can rewrite that XML so a fixed set of pane, menu, toolbar, status, plot and inspector widgets
 * exist and are referenced from named containers. ApplicationDefinition loads and parses its one
 * XmlDocument in the constructor. Fix then edits that document in place, and GetDefinition
 * serialises whatever state it holds at that moment. The Fix* helpers fill or create widget
 * elements through ElementOrCreate and AttributeOrCreate and return widget names, which Fix uses
 * afterwards to build container items. FeatureSource separately reads a feature source XML to set
 * a provider flag or, failing that, a data store name.
 */
namespace Autodesk.Map.IM.Map.GWS.WebConfiguration {
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Autodesk.Gis.Map.MapPublish;
    using System.Globalization;
    using Autodesk.Map.IM.Map.GWS.WebConfiguration.Properties;

/// <summary>
/// MapDefinition and InitialView are computed once, in the constructor. Fix and ReplaceMapID later
/// change ids in the document but do not recompute these properties, so they reflect the XML as it
/// was loaded.
/// </summary>
internal sealed class ApplicationDefinition
{
    /// <summary>
    /// Shared by every method of this class. Fix and its helpers mutate it directly rather than
    /// working on a copy.
    /// </summary>
    private readonly XmlDocument appDefDoc;
    /// <summary>
    /// Module names are matched exactly and case-sensitively against an existing widget's
    /// Extension/ModuleName text in Fix. The widget names paired with them are written into the
    /// Name element.
    /// </summary>
    private const string TOPOBASE_EXPLORER_MODULE_NAME = "topobaseexplorer";
    private const string TOPOBASE_EXPLORER_WIDGET_NAME = "topobaseExplorer";
    private const string POSITION_FINDER_MODULE_NAME = "positionfinder";
    private const string POSITION_FINDER_WIDGET_NAME = "positionFinder";
    private const string DIMENSIONING_MODULE_NAME = "dimensioning";
    private const string DIMENSIONING_WIDGET_NAME = "dimensioning";
    private const string REDLINING_MODULE_NAME = "redlining";
    private const string REDLINING_WIDGET_NAME = "redlining";
    /// <summary>
    /// Namespace given to each xsi:type attribute that AttributeOrCreate creates, so the attribute
    /// gets the prefix xsi and the local name type.
    /// </summary>
    private const string XSI_NAMESPACE_URI = "http://www.w3.org/2001/XMLSchema-instance";
    /// <summary>
    /// ReplaceMapID writes this value into every MapGroup id attribute and every MapId element
    /// under a MapWidget.
    /// </summary>
    private const string DEFAULT_FUSION_MAP_ID = "Default";

    public string MapDefinition { get; private set; }
    public InitialViewData InitialView { get; private set; }

    /// <summary>
    /// A null or empty string throws ArgumentNullException, and malformed XML makes LoadXml throw
    /// before either property is set. MapDefinition is parsed before InitialView, and neither
    /// parser changes the document.
    /// </summary>
    public ApplicationDefinition(string defXml)
    {
        if (string.IsNullOrEmpty(defXml)) { throw new ArgumentNullException("defXml"); }
        appDefDoc = new XmlDocument();
        appDefDoc.LoadXml(defXml);
        MapDefinition = ParseMapDefinition();
        InitialView = ParseInitialViewData();
    }

    private InitialViewData ParseInitialViewData()
    {
        // Only an InitialView whose parent's first Type descendant is exactly "MisaLor" (ordinal,
        // case-sensitive) is accepted. The first view with a type, centre and scale that all parse
        // is used. The result is null when none qualifies.
        var initialViewList = appDefDoc.GetElementsByTagName("InitialView");
        InitialViewData initialViewData = null;
        foreach (XmlElement view in initialViewList)
        {
            // The Map and Type lookups below search every descendant of the view's parent, not
            // only its direct children. Type can therefore come from a sibling branch or from
            // deeper nesting.
            XmlElement parent = view.ParentNode as XmlElement;
            if (parent == null) continue;
            var mapList = parent.GetElementsByTagName("Map");
            if (mapList.Count == 0) continue;
            XmlElement map = mapList[0] as XmlElement;
            var typeList = parent.GetElementsByTagName("Type");
            if (typeList.Count == 0) continue;
            XmlElement mapType = typeList[0] as XmlElement;
            if (!string.Equals(mapType.InnerText, "MisaLor", StringComparison.Ordinal)) continue;
            double centerX = 0;
            double centerY = 0;
            double scale = 0;
            var centerXList = view.GetElementsByTagName("CenterX");
            if (centerXList.Count == 0) continue;
            XmlElement centerXEle = centerXList[0] as XmlElement;
            // NumberStyles.Float with AllowThousands under the invariant culture turns "1,234.5"
            // into 1234.5 and "1e3" into 1000. Because group positions are not checked, "12,5"
            // parses as 125, not 12.5.
            if (!double.TryParse(centerXEle.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out centerX)) continue;

            var centerYList = view.GetElementsByTagName("CenterY");
            if (centerYList.Count == 0) continue;
            // The same local variable is reused for the CenterY element and then for the Scale
            // element. Each value is still parsed into its own out variable.
            centerXEle = centerYList[0] as XmlElement;
            if (!double.TryParse(centerXEle.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out centerY)) continue;

            var scaleList = view.GetElementsByTagName("Scale");
            if (scaleList.Count == 0) continue;
            centerXEle = scaleList[0] as XmlElement;
            if (!double.TryParse(centerXEle.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out scale)) continue;

            // This point is reached only when CenterX, CenterY and Scale all parsed; any failure
            // moves on to the next InitialView. The break keeps the first qualifying view.
            initialViewData = new InitialViewData();
            initialViewData.CenterX = centerX;
            initialViewData.CenterY = centerY;
            initialViewData.CurrentScale = scale;
            break;
        }

        return initialViewData;
    }

    /// <summary>
    /// Finds the first MapWidget, takes its MapId text, and returns the text of the first
    /// ResourceId whose parent's parent's parent carries an id attribute equal to that text. For
    /// example, with MapId "Main", a ResourceId three levels below an element with id="Main" gives
    /// that ResourceId's text. Returns an empty string when there is no MapWidget, the MapId is
    /// missing or empty, or no ResourceId matches.
    /// </summary>
    private string ParseMapDefinition()
    {
        var mapWidgetList = appDefDoc.GetElementsByTagName("MapWidget");
        if (mapWidgetList.Count == 0) { return string.Empty; }
        var mapWidget = mapWidgetList[0];
        // The indexer returns only the first direct child element named MapId. A MapId nested
        // deeper under the MapWidget is not seen here.
        var mapIdNode = mapWidget["MapId"];
        if (mapIdNode == null || string.IsNullOrEmpty(mapIdNode.InnerText)) { return string.Empty; }
        var mapId = mapIdNode.InnerText;
        var resourceIdList = appDefDoc.GetElementsByTagName("ResourceId");
        foreach (XmlNode id in resourceIdList)
        {
            var module = id.ParentNode;
            if (module == null) { continue; }
            var resourceList = module.ParentNode;
            if (resourceList == null) { continue; }
            var mapGroup = resourceList.ParentNode;
            if (mapGroup == null) { continue; }
            // The comparison is ordinal and case-sensitive. The Attributes null check covers an
            // ancestor that is the document node, whose Attributes is null.
            if (mapGroup.Attributes == null || mapGroup.Attributes["id"] == null || mapId != mapGroup.Attributes["id"].Value) { continue; }
            return id.InnerText;
        }
        return string.Empty;
    }


    /// <summary>
    /// Runs in phases. First it scans every Widget element in the document, normalises the
    /// recognised ones and collects their names. Next it appends default widgets for missing kinds,
    /// then checks which collected names container items already reference. It then adds items and
    /// containers where needed, ensures an inspector item in three containers, and finally resets
    /// map ids. The root ApplicationDefinition element must have a WidgetSet child; otherwise a
    /// NullReferenceException is thrown by the time containers are searched.
    /// </summary>
    public void Fix()
    {
        // Set when an existing widget with the matching module name was found and normalised. When
        // false, a new pane widget is appended to the WidgetSet.
        bool hasTopobaseExplorer = false;
        bool hasPositionFinder = false;
        bool hasDimensioning = false;
        bool hasRedlining = false;
        // Each list collects the names of existing widgets of one kind, in document order. If a
        // list is empty after the scan, one default widget is created so it holds exactly one
        // name; index 0 is the name later used for new container items.
        List<string> appMenuNames = new List<string>();
        List<string> toolbarNames = new List<string>();
        List<string> tbCogoToolbarNames = new List<string>();
        List<string> statusNames = new List<string>();
        List<string> quickPlotNames = new List<string>();
        List<string> inspectorNames = new List<string>();
        // Set during the container scan when some Item already references a name from the matching
        // list. When a flag stays false, an item for that kind is added.
        bool hasAppMenu = false;
        bool hasToolbar = false;
        bool hasTBCogoToolbar = false;
        bool hasStatusbar = false;
        bool hasQuickPlot = false;
        // The last container found with each Name text. A slot left null is created when a later
        // step needs that container.
        XmlElement fileMenu = null;
        XmlElement toolbarSecondary = null;
        XmlElement toolbarCogo = null;
        XmlElement toolbar = null;
        XmlElement statusbar = null;
        XmlElement taskMenu = null;
        XmlElement mapRightClickMenu = null;
        // Only add the required containers/widgets
        var widgetList = appDefDoc.GetElementsByTagName("Widget");
        foreach (XmlNode widget in widgetList)
        {
            var widgetType = widget["Type"];
            if (widgetType == null) continue;
            var widgetExtension = widget["Extension"];
            if (widgetExtension == null) continue;

            var widgetModuleName = widgetExtension["ModuleName"];
            var widgetConfigType = widgetExtension["Type"];

            // Handle new-style(Fusion v9.5) apps
            if (widgetModuleName != null || widgetConfigType != null || widgetType.InnerText != "TBToolBar")
            {
                var name = string.Empty;
                // A widget with any ModuleName is handled only by this switch and never reaches
                // the type switch. An unrecognised module name is ignored and its widget is not
                // collected.
                if (widgetModuleName != null)
                {
                    name = widgetModuleName.InnerText;
                    switch (name)
                    {
                        case TOPOBASE_EXPLORER_MODULE_NAME:
                            hasTopobaseExplorer = true;
                            // FixTBPane overwrites this widget's Name and Type, so an existing
                            // pane widget of this module ends up with the fixed widget name.
                            FixTBPane(widget, TOPOBASE_EXPLORER_WIDGET_NAME, TOPOBASE_EXPLORER_MODULE_NAME);
                            continue;
                        case POSITION_FINDER_MODULE_NAME:
                            hasPositionFinder = true;
                            FixTBPane(widget, POSITION_FINDER_WIDGET_NAME, POSITION_FINDER_MODULE_NAME);
                            continue;
                        case DIMENSIONING_MODULE_NAME:
                            hasDimensioning = true;
                            FixTBPane(widget, DIMENSIONING_WIDGET_NAME, DIMENSIONING_MODULE_NAME);
                            continue;
                        case REDLINING_MODULE_NAME:
                            hasRedlining = true;
                            FixTBPane(widget, REDLINING_WIDGET_NAME, REDLINING_MODULE_NAME);
                            continue;
                        default:
                            continue;
                    }
                }

                var type = widgetType.InnerText;
                switch (type)
                {
                    case "TBAppMenus":
                        // FixAppMenu keeps a non-empty existing Name, so the collected name is the
                        // one container items are expected to reference.
                        appMenuNames.Add(FixAppMenu(widget));
                        continue;
                    case "TBToolBar":
                        // name is reused here for the configuration type. widgetConfigType is null
                        // when the extension has no Type element, which throws on a TBToolBar
                        // widget whose extension holds neither ModuleName nor Type. That case
                        // never reaches here because the outer check requires one of the two
                        // for a TBToolBar widget.
                        switch (name = widgetConfigType.InnerText)
                        {
                            // Only the exact values COGO and COMMON are collected. Any other
                            // Extension/Type value leaves the toolbar untouched and unlisted.
                            case "COGO":
                                tbCogoToolbarNames.Add(FixTBToolbar(widget, true));
                                continue;
                            case "COMMON":
                                toolbarNames.Add(FixTBToolbar(widget, false));
                                continue;
                            default:
                                continue;
                        }
                    case "FeatureEditorAndSnap":
                        statusNames.Add(FixFeatureEditor(widget));
                        continue;
                    case "QuickPlot":
                        quickPlotNames.Add(FixQuickPlot(widget));
                        continue;
                    case "FeatureInspector":
                        inspectorNames.Add(FixInspector(widget));
                        continue;
                    default:
                        continue;
                }
            }
        }

        // The indexers return the root element named ApplicationDefinition and its first direct
        // WidgetSet child. Every default widget created below is appended at the end of this
        // WidgetSet.
        var node = appDefDoc["ApplicationDefinition"];
        var widgetSet = node["WidgetSet"];

        if (!hasTopobaseExplorer)
        {
            // A pane widget created here gets no xsi:type attribute, because FixTBPane writes only
            // child elements.
            XmlElement topobaseExplorer = appDefDoc.CreateElement("Widget");
            FixTBPane(topobaseExplorer, TOPOBASE_EXPLORER_WIDGET_NAME, TOPOBASE_EXPLORER_MODULE_NAME);
            widgetSet.AppendChild(topobaseExplorer);
        }
        if (!hasPositionFinder)
        {
            XmlElement positionPinder = appDefDoc.CreateElement("Widget");
            FixTBPane(positionPinder, POSITION_FINDER_WIDGET_NAME, POSITION_FINDER_MODULE_NAME);
            widgetSet.AppendChild(positionPinder);
        }
        if (!hasDimensioning)
        {
            XmlElement dimensioning = appDefDoc.CreateElement("Widget");
            FixTBPane(dimensioning, DIMENSIONING_WIDGET_NAME, DIMENSIONING_MODULE_NAME);
            widgetSet.AppendChild(dimensioning);
        }
        if (!hasRedlining)
        {
            XmlElement redlining = appDefDoc.CreateElement("Widget");
            FixTBPane(redlining, REDLINING_WIDGET_NAME, REDLINING_MODULE_NAME);
            widgetSet.AppendChild(redlining);
        }
        // After these blocks, each name list holds at least one entry. That is why the later
        // appMenuNames[0]-style indexing cannot go out of range.
        if (appMenuNames.Count == 0)
        {
            XmlElement appMenu = appDefDoc.CreateElement("Widget");
            appMenuNames.Add(FixAppMenu(appMenu));
            widgetSet.AppendChild(appMenu);
        }
        if (tbCogoToolbarNames.Count == 0)
        {
            XmlElement toolbarWithoutPrint = appDefDoc.CreateElement("Widget");
            tbCogoToolbarNames.Add(FixTBToolbar(toolbarWithoutPrint, true));
            widgetSet.AppendChild(toolbarWithoutPrint);
        }
        if (toolbarNames.Count == 0)
        {
            XmlElement toolbarWithPrint = appDefDoc.CreateElement("Widget");
            toolbarNames.Add(FixTBToolbar(toolbarWithPrint, false));
            widgetSet.AppendChild(toolbarWithPrint);
        }
        if (statusNames.Count == 0)
        {
            XmlElement statusBar = appDefDoc.CreateElement("Widget");
            statusNames.Add(FixFeatureEditor(statusBar));
            widgetSet.AppendChild(statusBar);
        }
        if (quickPlotNames.Count == 0)
        {
            XmlElement quickPlot = appDefDoc.CreateElement("Widget");
            quickPlotNames.Add(FixQuickPlot(quickPlot));
            widgetSet.AppendChild(quickPlot);
        }
        if (inspectorNames.Count == 0)
        {
            XmlElement featureInspector = appDefDoc.CreateElement("Widget");
            inspectorNames.Add(FixInspector(featureInspector));
            widgetSet.AppendChild(featureInspector);
        }

        // Replace Containers
        var containerList = widgetSet.GetElementsByTagName("Container");
        foreach (XmlElement container in containerList)
        {
            var itemList = container.GetElementsByTagName("Item");
            foreach (XmlNode item in itemList)
            {
                var widgetNode = item["Widget"];
                if (widgetNode == null) continue;
                // Because of the else-if chain, one Item sets at most one flag, checked in this
                // order. Inspector names are not tracked here; inspector items are handled
                // separately through FindWidget.
                if (!hasAppMenu && appMenuNames.Contains(widgetNode.InnerText))
                {
                    hasAppMenu = true;
                }
                else if (!hasTBCogoToolbar && tbCogoToolbarNames.Contains(widgetNode.InnerText))
                {
                    hasTBCogoToolbar = true;
                }
                else if (!hasToolbar && toolbarNames.Contains(widgetNode.InnerText))
                {
                    hasToolbar = true;
                }
                else if (!hasStatusbar && statusNames.Contains(widgetNode.InnerText))
                {
                    hasStatusbar = true;
                }
                else if (!hasQuickPlot && quickPlotNames.Contains(widgetNode.InnerText))
                {
                    hasQuickPlot = true;
                }
            }
        }
        // If two containers share a Name, the later one in document order is kept. Names are
        // matched exactly.
        foreach (XmlElement container in containerList)
        {
            var nameNode = container["Name"];
            if (nameNode == null) continue;
            var name = nameNode.InnerText;
            switch (name)
            {
                case "FileMenu":
                    fileMenu = container;
                    continue;
                case "ToolbarSecondary":
                    toolbarSecondary = container;
                    continue;
                case "Toolbar":
                    toolbar = container;
                    continue;
                case "ToolbarCogo":
                    toolbarCogo = container;
                    continue;
                case "Statusbar":
                    statusbar = container;
                    continue;
                case "MapRightClickMenu":
                    mapRightClickMenu = container;
                    continue;
                case "TaskMenu":
                    taskMenu = container;
                    continue;
                default:
                    continue;
            }
        }

        // A new item is appended at the end of the container. A missing container is inserted as
        // the first child of the WidgetSet, so containers created later end up before earlier
        // ones. For example, if both FileMenu and ToolbarSecondary are created, ToolbarSecondary
        // comes first.
        if (!hasAppMenu)
        {
            if (fileMenu == null)
            {
                fileMenu = CreateContainer("FileMenu", "Toolbar", "top");
                widgetSet.InsertBefore(fileMenu, widgetSet.FirstChild);
            }
            XmlElement appMenu = CreateWidgetInContainer(appMenuNames[0]);
            fileMenu.AppendChild(appMenu);
        }

        if (!hasTBCogoToolbar)
        {
            if (toolbarSecondary == null)
            {
                toolbarSecondary = CreateContainer("ToolbarSecondary", "Toolbar", "top");
                widgetSet.InsertBefore(toolbarSecondary, widgetSet.FirstChild);
            }
            XmlElement toolbarSecondaryWithPrint = CreateWidgetInContainer(tbCogoToolbarNames[0]);
            toolbarSecondary.AppendChild(toolbarSecondaryWithPrint);
        }

        // The quick plot item goes into ToolbarCogo. At most one Toolbar item whose Widget text is
        // exactly "Print" is removed, the first one found among its direct children.
        if (!hasQuickPlot)
        {
            if (toolbarCogo == null)
            {
                toolbarCogo = CreateContainer("ToolbarCogo", "Toolbar", "top");
                widgetSet.InsertBefore(toolbarCogo, widgetSet.FirstChild);
            }
            if (toolbar != null)
            {
                // Remove print from Toolbar
                XmlElement print = FindWidget(toolbar, "Print");
                if (print != null)
                {
                    toolbar.RemoveChild(print);
                }
            }
            XmlElement quickPlot = CreateWidgetInContainer(quickPlotNames[0]);
            toolbarCogo.AppendChild(quickPlot);
        }

        // When both the quick plot and the common toolbar items are added, the toolbar item
        // follows the quick plot item because both are appended to ToolbarCogo.
        if (!hasToolbar)
        {
            if (toolbarCogo == null)
            {
                toolbarCogo = CreateContainer("ToolbarCogo", "Toolbar", "top");
                widgetSet.InsertBefore(toolbarCogo, widgetSet.FirstChild);
            }
            XmlElement toolbarCogoWithoutPrint = CreateWidgetInContainer(toolbarNames[0]);
            toolbarCogo.AppendChild(toolbarCogoWithoutPrint);
        }

        if (!hasStatusbar)
        {
            if (statusbar == null)
            {
                statusbar = CreateContainer("Statusbar", "Splitterbar", "bottom");
                widgetSet.InsertBefore(statusbar, widgetSet.FirstChild);
            }
            XmlElement editorContextPane = CreateWidgetInContainer(statusNames[0]);
            // The status item is placed before an existing StatusSelection item when there is one,
            // otherwise at the end of the Statusbar.
            XmlElement statusSelectionBox = FindWidget(statusbar, "StatusSelection");
            if (statusSelectionBox == null)
            {
                statusbar.AppendChild(editorContextPane);
            }
            else
            {
                statusbar.InsertBefore(editorContextPane, statusSelectionBox);
            }
        }
        // This step runs regardless of the earlier flags. Presence is tested by the literal item
        // text "FeatureInspector", while a new item references inspectorNames[0].
        if (mapRightClickMenu == null)
        {
            mapRightClickMenu = CreateContainer("MapRightClickMenu", "ContextMenu", "top");
            widgetSet.InsertBefore(mapRightClickMenu, widgetSet.FirstChild);
        }
        var inspector = FindWidget(mapRightClickMenu, "FeatureInspector");
        if (inspector == null)
        {
            inspector = CreateWidgetInContainer(inspectorNames[0]);
            XmlElement clearSelection = FindWidget(mapRightClickMenu, "ClearSelection");
            if (clearSelection == null)
            {
                mapRightClickMenu.AppendChild(inspector);
            }
            else
            {
                // Inserted directly after the ClearSelection item, keeping the existing items'
                // order otherwise.
                mapRightClickMenu.InsertAfter(inspector, clearSelection);
            }
        }
        if (taskMenu == null)
        {
            taskMenu = CreateContainer("TaskMenu", "ContextMenu", "top");
            widgetSet.InsertBefore(taskMenu, widgetSet.FirstChild);
        }
        inspector = FindWidget(taskMenu, "FeatureInspector");
        if (inspector == null)
        {
            inspector = CreateWidgetInContainer(inspectorNames[0]);
            XmlElement measure = FindWidget(taskMenu, "Measure");
            if (measure == null)
            {
                taskMenu.AppendChild(inspector);
            }
            else
            {
                taskMenu.InsertAfter(inspector, measure);
            }
        }
        // ToolbarSecondary may already have been created above when the COGO toolbar item was
        // added; this check then finds it and does not create a second one.
        if (toolbarSecondary == null)
        {
            toolbarSecondary = CreateContainer("ToolbarSecondary", "Toolbar", "top");
            widgetSet.InsertBefore(toolbarSecondary, widgetSet.FirstChild);
        }
        inspector = FindWidget(toolbarSecondary, "FeatureInspector");
        if (inspector == null)
        {
            inspector = CreateWidgetInContainer(inspectorNames[0]);
            XmlElement pan = FindWidget(toolbarSecondary, "Pan");
            if (pan == null)
            {
                toolbarSecondary.AppendChild(inspector);
            }
            else
            {
                toolbarSecondary.InsertAfter(inspector, pan);
            }
        }

        // Runs last, after all widget and container edits, so the ids it writes are the final
        // values in the document.
        ReplaceMapID();
    }

    /// <summary>
    /// Sets the id attribute of every MapGroup element in the document to the default id; MapGroups
    /// without an id attribute are left alone. Then sets every MapId element at any depth under
    /// each MapWidget to the same value.
    /// </summary>
    private void ReplaceMapID()
    {
        var mapGroups = appDefDoc.GetElementsByTagName("MapGroup");
        foreach (XmlNode mapGroup in mapGroups)
        {
            if (mapGroup.Attributes == null) { continue; }
            var idAttribute = mapGroup.Attributes["id"];
            if (idAttribute == null) { continue; }
            idAttribute.Value = DEFAULT_FUSION_MAP_ID;
        }

        // The mapGroups variable is reused here to hold the MapWidget elements.
        mapGroups = appDefDoc.GetElementsByTagName("MapWidget");
        foreach (XmlNode node in mapGroups)
        {
            var container = node as XmlElement;
            if (container == null) continue;

            var mapIds = container.GetElementsByTagName("MapId");
            foreach (XmlNode mapId in mapIds)
            {
                mapId.InnerText = DEFAULT_FUSION_MAP_ID;
            }
        }
    }

    /// <summary>
    /// Builds a detached Container element that the caller must insert. It gets xsi:type
    /// UiItemContainerType and children Name, Type, Position and an empty Extension, in that order.
    /// On a fresh element ElementOrCreate always creates, and passing the previous child as
    /// presibling keeps the order.
    /// </summary>
    private XmlElement CreateContainer(string name, string type, string position)
    {
        var ret = this.appDefDoc.CreateElement("Container");
        this.AttributeOrCreate(ret, "xsi:type", XSI_NAMESPACE_URI).InnerText = "UiItemContainerType";
        var optionalSibling = this.ElementOrCreate(ret, "Name", null);
        optionalSibling.InnerText = name;
        optionalSibling = this.ElementOrCreate(ret, "Type", optionalSibling);
        optionalSibling.InnerText = type;
        optionalSibling = this.ElementOrCreate(ret, "Position", optionalSibling);
        optionalSibling.InnerText = position;
        optionalSibling = this.ElementOrCreate(ret, "Extension", optionalSibling);
        return ret;
    }

    /// <summary>
    /// Builds a detached Item element with xsi:type WidgetItemType, a Function of "Widget", and a
    /// Widget child whose text is the referenced widget name. The caller inserts it into a
    /// container.
    /// </summary>
    private XmlElement CreateWidgetInContainer(string widgetName)
    {
        var ret = this.appDefDoc.CreateElement("Item");
        this.AttributeOrCreate(ret, "xsi:type", XSI_NAMESPACE_URI).InnerText = "WidgetItemType";
        var optionalSibling = this.ElementOrCreate(ret, "Function", null);
        optionalSibling.InnerText = "Widget";
        optionalSibling = this.ElementOrCreate(ret, "Widget", optionalSibling);
        optionalSibling.InnerText = widgetName;
        return ret;
    }

    /// <summary>
    /// Only direct children are searched, and children that are not elements (such as comments or
    /// text nodes) are skipped.
    /// </summary>
    private XmlElement FindWidget(XmlNode parent, string widgetName)
    {
        foreach (XmlNode childNode in parent.ChildNodes)
        {
            var child = childNode as XmlElement;
            if (child == null) continue;
            var widget = child["Widget"];
            // The returned element is the container's Item, not its inner Widget element. This
            // lets callers remove it or insert next to it.
            if (widget != null && widgetName == widget.InnerText)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike the other Fix* helpers, this one overwrites Name unconditionally and adds no xsi:type
    /// attribute. Existing children stay where they are. A missing child is inserted right after
    /// the previous one in the chain Name, Type, Location, Extension.
    /// </summary>
    private void FixTBPane(XmlNode node, string widgetName, string moduleName)
    {
        var optionalSibling = this.ElementOrCreate(node, "Name", null);
        optionalSibling.InnerText = widgetName;
        optionalSibling = this.ElementOrCreate(node, "Type", optionalSibling);
        optionalSibling.InnerText = "TBPane";
        optionalSibling = this.ElementOrCreate(node, "Location", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Extension", optionalSibling);
        // ModuleName is looked up, or appended, inside Extension. Its text is always overwritten.
        var extensionNode = this.ElementOrCreate(optionalSibling, "ModuleName", null);
        extensionNode.InnerText = moduleName;
    }

    /// <summary>
    /// Forces xsi:type, Type, Label and Disabled, keeps a non-empty Name (using the resource name
    /// otherwise) and returns that name. The returned value is read before any later element is
    /// touched, so it is the final Name text.
    /// </summary>
    private string FixAppMenu(XmlNode node)
    {
        var optionalSibling = this.AttributeOrCreate(node, "xsi:type", XSI_NAMESPACE_URI);
        optionalSibling.InnerText = "UiWidgetType";
        var element = this.ElementOrCreate(node, "Name", null);
        if (string.IsNullOrEmpty(element.InnerText))
        {
            element.InnerText = Resources.ApplicationName_AppMenus;
        }
        var ret = element.InnerText;
        element = this.ElementOrCreate(node, "Type", element);
        element.InnerText = "TBAppMenus";
        element = this.ElementOrCreate(node, "Location", element);
        element = this.ElementOrCreate(node, "Extension", element);
        element = this.ElementOrCreate(node, "ImageUrl", element);
        element = this.ElementOrCreate(node, "ImageClass", element);
        element = this.ElementOrCreate(node, "Label", element);
        element.InnerText = Resources.ApplicationLabel_AppMenus;
        element = this.ElementOrCreate(node, "Tooltip", element);
        element = this.ElementOrCreate(node, "StatusText", element);
        element = this.ElementOrCreate(node, "Disabled", element);
        element.InnerText = "false";
        return ret;
    }

    /// <summary>
    /// Same pattern as FixAppMenu, plus an Extension/Type child set to COGO or COMMON. Label is
    /// always overwritten, and the Name default depends on isCogoBar.
    /// </summary>
    private string FixTBToolbar(XmlNode node, bool isCogoBar)
    {
        var typeAttribute = this.AttributeOrCreate(node, "xsi:type", XSI_NAMESPACE_URI);
        typeAttribute.InnerText = "UiWidgetType";
        var optionalSibling = this.ElementOrCreate(node, "Name", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = isCogoBar ? Resources.ApplicationName_ToolbarCogo : Resources.ApplicationName_ToolbarCommon;
        }
        var ret = optionalSibling.InnerText;
        optionalSibling = this.ElementOrCreate(node, "Type", optionalSibling);
        optionalSibling.InnerText = "TBToolBar";
        optionalSibling = this.ElementOrCreate(node, "Location", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Extension", optionalSibling);
        var typeNode = this.ElementOrCreate(optionalSibling, "Type", null);
        var name = isCogoBar ? "COGO" : "COMMON";
        typeNode.InnerText = name;
        // Passing the Extension element as presibling puts a newly created ImageUrl right after
        // Extension at the widget level, not inside it.
        optionalSibling = this.ElementOrCreate(node, "ImageUrl", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "ImageClass", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Label", optionalSibling);
        optionalSibling.InnerText = Resources.ApplicationLabel_Toolbar;
        optionalSibling = this.ElementOrCreate(node, "Tooltip", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "StatusText", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Disabled", optionalSibling);
        optionalSibling.InnerText = "false";
        return ret;
    }

    /// <summary>
    /// Adds no xsi:type attribute. Type is forced, but every Extension setting below is written
    /// only when empty, so values already present in the definition are kept.
    /// </summary>
    private string FixFeatureEditor(XmlNode node)
    {
        var optionalSibling = this.ElementOrCreate(node, "Name", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "FeatureEditorAndSnap(Customized)";
        }
        var ret = optionalSibling.InnerText;
        optionalSibling = this.ElementOrCreate(node, "Type", optionalSibling);
        optionalSibling.InnerText = "FeatureEditorAndSnap";
        optionalSibling = this.ElementOrCreate(node, "Extension", optionalSibling);
        var extension = optionalSibling;
        // Modes are written as pipe-separated lists. For example, an empty SnapMode becomes
        // "NODE|EDGE|VERTEX", while an existing "NODE" is left as it is.
        optionalSibling = this.ElementOrCreate(extension, "EditingMode", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "RESHAPE|ROTATE|DRAG";
        }
        optionalSibling = this.ElementOrCreate(extension, "SnapMode", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "NODE|EDGE|VERTEX";
        }
        optionalSibling = this.ElementOrCreate(extension, "SelectionType", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "INTERSECTS";
        }
        optionalSibling = this.ElementOrCreate(extension, "SnapTolerance", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "10";
        }
        optionalSibling = this.ElementOrCreate(extension, "SelectTolerance", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "3";
        }
        optionalSibling = this.ElementOrCreate(extension, "MaxFeaturesToSnap", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "300";
        }
        return ret;
    }

    /// <summary>
    /// Only Type is forced here. Name, the Extension settings, ImageUrl, Label, Tooltip and
    /// Disabled are filled only when empty, unlike FixAppMenu and FixTBToolbar, which overwrite
    /// Label.
    /// </summary>
    private string FixQuickPlot(XmlNode node)
    {
        var typeAttribute = this.AttributeOrCreate(node, "xsi:type", XSI_NAMESPACE_URI);
        typeAttribute.InnerText = "UiWidgetType";
        var optionalSibling = this.ElementOrCreate(node, "Name", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.ApplicationName_QuickPlot;
        }
        var ret = optionalSibling.InnerText;

        optionalSibling = this.ElementOrCreate(node, "Type", optionalSibling);
        optionalSibling.InnerText = "QuickPlot";

        optionalSibling = this.ElementOrCreate(node, "Extension", optionalSibling);

        // Extension
        var extension = optionalSibling;
        optionalSibling = this.ElementOrCreate(extension, "PrintDpi", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "150";
        }
        optionalSibling = this.ElementOrCreate(extension, "Target", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "TaskPane";   // Not necessary set to TaskPane since we use customized container to control the position of print widget
        }
        optionalSibling = this.ElementOrCreate(extension, "ManageLabelFont", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "false";
        }

        // The Extension element is passed as presibling, so a missing ImageUrl lands after
        // Extension at the widget level rather than after its last inner setting.
        optionalSibling = this.ElementOrCreate(node, "ImageUrl", extension);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "images/icons/print.png";
        }
        optionalSibling = this.ElementOrCreate(node, "ImageClass", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Label", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.QuickPlotLabel;
        }
        optionalSibling = this.ElementOrCreate(node, "Tooltip", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.QuickPlotTooltip;
        }
        optionalSibling = this.ElementOrCreate(node, "StatusText", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Disabled", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "false";
        }
        return ret;
    }

    /// <summary>
    /// Same fill-when-empty pattern as FixQuickPlot, with Type forced to FeatureInspector. The
    /// returned Name is what inspector container items reference.
    /// </summary>
    private string FixInspector(XmlNode node)
    {
        var typeAttribute = this.AttributeOrCreate(node, "xsi:type", XSI_NAMESPACE_URI);
        typeAttribute.InnerText = "UiWidgetType";
        var optionalSibling = this.ElementOrCreate(node, "Name", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.ApplicationName_FeatureInspector;
        }
        var ret = optionalSibling.InnerText;

        optionalSibling = this.ElementOrCreate(node, "Type", optionalSibling);
        optionalSibling.InnerText = "FeatureInspector";

        optionalSibling = this.ElementOrCreate(node, "Extension", optionalSibling);
        var extension = optionalSibling;
        // The Extension holds a child named FeatureInspector whose default text is "Open".
        optionalSibling = this.ElementOrCreate(extension, "FeatureInspector", null);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "Open";
        }

        optionalSibling = this.ElementOrCreate(node, "ImageUrl", extension);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "images/icons.png";
        }
        optionalSibling = this.ElementOrCreate(node, "ImageClass", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "options";
        }
        optionalSibling = this.ElementOrCreate(node, "Label", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.FeatureInspectorLabel;
        }
        optionalSibling = this.ElementOrCreate(node, "Tooltip", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = Resources.FeatureInspectorTooltip;
        }
        optionalSibling = this.ElementOrCreate(node, "StatusText", optionalSibling);
        optionalSibling = this.ElementOrCreate(node, "Disabled", optionalSibling);
        if (string.IsNullOrEmpty(optionalSibling.InnerText))
        {
            optionalSibling.InnerText = "false";
        }
        return ret;
    }
    /// <summary>
    /// Returns the first direct child element with this name, unchanged and left in place.
    /// Otherwise it creates a new element with no namespace, inserts it after presibling (which
    /// must be a child of node), or appends it when presibling is null. For example, with Name and
    /// Disabled present, asking for Type after Name inserts Type between them.
    /// </summary>
    private XmlElement ElementOrCreate(XmlNode node, string name, XmlNode presibling)
    {
        var ret = node[name];
        if (ret == null)
        {
            ret = this.appDefDoc.CreateElement(name);
            if (presibling != null)
            {
                node.InsertAfter(ret, presibling);
            }
            else
            {
                node.AppendChild(ret);
            }
        }
        return ret;
    }

    /// <summary>
    /// An existing attribute is matched by qualified name and returned as it is. A new one is
    /// created in the given namespace and appended, and the callers then set its value.
    /// </summary>
    private XmlAttribute AttributeOrCreate(XmlNode node, string qualifiedName, string namespaceURI)
    {
        var ret = node.Attributes[qualifiedName];
        if (ret == null)
        {
            ret = this.appDefDoc.CreateAttribute(qualifiedName, namespaceURI);
            node.Attributes.Append(ret);
        }
        return ret;
    }

    /// <summary>
    /// Serialises the whole current document, including any edits made by Fix. Because the document
    /// was loaded without PreserveWhitespace, whitespace-only text from the input is not kept.
    /// </summary>
    public string GetDefinition()
    {
        return this.appDefDoc.OuterXml;
    }
}
/// <summary>
/// Parses the XML once in the constructor and exposes two read-only results. Null or empty input
/// throws ArgumentNullException, and malformed XML throws from LoadXml.
/// </summary>
internal sealed class FeatureSource
{
    public bool IsTopobase { get; private set; }

    /// <summary>
    /// Set to empty when the provider flag is true. It stays null when no matching DataStore
    /// parameter is found.
    /// </summary>
    public string DocumentName { get; private set; }

    public FeatureSource(string featureSourceXml)
    {
        if (string.IsNullOrEmpty(featureSourceXml)) { throw new ArgumentNullException("featureSourceXml"); }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(featureSourceXml);
        var providers = doc.GetElementsByTagName("Provider");
        // Only the first Provider element in the document is compared, ignoring case under the
        // invariant culture. With no Provider element the flag is false.
        this.IsTopobase = providers.Count != 0 && "Autodesk.Topobase".Equals(providers[0].InnerText, StringComparison.InvariantCultureIgnoreCase);
        if (this.IsTopobase)
        {
            this.DocumentName = string.Empty;
            return;
        }
        var parameters = doc.GetElementsByTagName("Parameter");
        foreach (XmlNode parameter in parameters)
        {
            // A parameter's first child names it, and its last child's text becomes the value. For
            // example, a Parameter whose first child holds "datastore" and last child holds
            // "Parcels" sets DocumentName to "Parcels". A Parameter with no children makes
            // FirstChild null and throws NullReferenceException.
            if (!"DataStore".Equals(parameter.FirstChild.InnerText, StringComparison.InvariantCultureIgnoreCase)) { continue; }
            this.DocumentName = parameter.LastChild.InnerText;
            return;
        }
    }
}

} // namespace
