/*
 * Builds and keeps a list of widgets in which each name occurs once, for an application
 * definition. AddDefaultControls fills the list from widget metadata held by the
 * ApplicationDefinitionResourceManager instance. For each widget, GetDefaultWidget creates one
 * from that metadata, the caller may rename and adjust it, and AddWidget stores it only if no
 * widget of that name is present. The first widget added under a name therefore wins, so the order
 * of calls matters. GetAsXmlItems and SetFromXmlItems turn the whole list into, and back from, the
 * Xml.WidgetType array used for serialization.
 */
using System.Collections.Generic;


using Xml = Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetCollection : ApplicationDefinitionObjectCollection
    {
        public ApplicationDefinitionWidgetCollection() :
			base()
		{
		}

        /// <summary>
        /// Adds all the default widgets defined by the default widgetSet.
        /// </summary>
        public void AddDefaultControls()
        {
            // Each single-argument call adds a widget of that type, named after the type. A type
            // with no widget info in the resource manager is skipped without notice, because
            // GetDefaultWidget returns null and AddWidget ignores null.
            AddDefaultWidget("QuickPlot");
            AddDefaultWidget("GoogleStreetViewer");
            AddDefaultWidget("About");
            AddDefaultWidget("ActivityIndicator");
            AddDefaultWidget("BasemapSwitcher");
            AddDefaultWidget("BufferPanel");
            AddDefaultWidget("ClearSelection");
            // ExtentHistory is requested twice, once for the PreviousView widget and once for the
            // NextView widget. Each result is renamed before AddWidget, because AddWidget checks
            // for duplicates by the current name.
            ApplicationDefinitionWidget widget = GetDefaultWidget("ExtentHistory");
            if (widget != null)
            {
                widget.Name = ApplicationDefinitionWidgetName.PREVIOUSVIEW;
                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                // SetParameter looks up the parameter's type by name, so this relies on the
                // ExtentHistory widget info declaring a Direction parameter. Otherwise the
                // dictionary lookup throws KeyNotFoundException.
                if (content != null)
                    content.SetParameter("Direction", "Previous");
                // Image, label and tooltip exist only on UI widgets, so they are set only when the
                // created widget is an ApplicationDefinitionUiWidget. A non-UI widget is still
                // added with just its new name and Direction.
                ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;
                if (uiWidget != null)
                {
                    uiWidget.ImageUrl = "images/icons.png";
                    uiWidget.ImageClass = "view-back";
                    uiWidget.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.PreviousView");
                    uiWidget.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.PreviousViewTooltip");
                }
                AddWidget(widget);
            }
            widget = GetDefaultWidget("ExtentHistory");
            if (widget != null)
            {
                widget.Name = ApplicationDefinitionWidgetName.NEXTVIEW;
                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (content != null)
                    content.SetParameter("Direction", "Next");
                ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;
                if (uiWidget != null)
                {
                    uiWidget.ImageUrl = "images/icons.png";
                    uiWidget.ImageClass = "view-forward";
                    uiWidget.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.NextView");
                    uiWidget.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.NextViewTooltip");
                }
                AddWidget(widget);
            }
            AddDefaultWidget("FitToWindow");
            AddDefaultWidget("Help");
            AddDefaultWidget("InitialMapView");
            AddDefaultWidget("KeepSessionAlive");
            AddDefaultWidget("Legend");
            // MapMenu is added with its image URL and image class cleared. If the created widget
            // is not a UI widget, the as-cast yields null and MapMenu is not added at all, unlike
            // widgets added through AddDefaultWidget.
            ApplicationDefinitionUiWidget mapmenu = GetDefaultWidget("MapMenu") as ApplicationDefinitionUiWidget;
            if (mapmenu != null)
            {
                mapmenu.ImageUrl = "";
                mapmenu.ImageClass = "";
                AddWidget(mapmenu);
            }
            AddDefaultWidget("Maptip");
            AddDefaultWidget("Measure");
            AddDefaultWidget("FeatureInfo");
            AddDefaultWidget("Query");
            AddDefaultWidget("Theme");
            AddDefaultWidget("Redline");
            AddDefaultWidget("Navigator");
            AddDefaultWidget("OverviewMap");
            AddDefaultWidget("Pan");
            AddDefaultWidget("Print");
            AddDefaultWidget("RefreshMap");
            AddDefaultWidget("SaveMap");
            AddDefaultWidget("Select");
            AddDefaultWidget("SelectionPanel");
            AddDefaultWidget("SelectPolygon");
            AddDefaultWidget("SelectRadius");
            AddDefaultWidget("SelectWithin");
            AddDefaultWidget("TaskPane");
            AddDefaultWidget("ViewOptions");
            AddDefaultWidget("Zoom");
            // ZoomOnClick becomes two widgets in the same way as ExtentHistory. One is named
            // ZoomOut with Factor 0.5 and one is named ZoomIn with Factor 2.0, and each has its
            // own icon class and localized label and tooltip.
            widget = GetDefaultWidget("ZoomOnClick");
            if (widget != null)
            {
                widget.Name = ApplicationDefinitionWidgetName.ZOOMOUT;
                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (content != null)
                    content.SetParameter("Factor", "0.5");
                ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;
                if (uiWidget != null)
                {
                    uiWidget.ImageUrl = "images/icons.png";
                    uiWidget.ImageClass = "zoom-out-fixed";
                    uiWidget.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ZoomOut");
                    uiWidget.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ZoomOutTooltip");
                }
                AddWidget(widget);
            }
            widget = GetDefaultWidget("ZoomOnClick");
            if (widget != null)
            {
                widget.Name = ApplicationDefinitionWidgetName.ZOOMIN;
                ApplicationDefinitionWidgetCustomContent content = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (content != null)
                    content.SetParameter("Factor", "2.0");
                ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;
                if (uiWidget != null)
                {
                    uiWidget.ImageUrl = "images/icons.png";
                    uiWidget.ImageClass = "zoom-in-fixed";
                    uiWidget.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ZoomIn");
                    uiWidget.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ZoomInTooltip");
                }
                AddWidget(widget);
            }
            // ZOOMOUT resolves to "ZoomOut", the name already given above to the first ZoomOnClick
            // widget. AddWidget's duplicate check therefore rejects this default ZoomOut widget,
            // and only the ZoomOnClick version remains under that name.
            AddDefaultWidget("ZoomOut");
            AddDefaultWidget("ZoomToSelection");
            //Add some common widget occurrences.
            AddNoLabelWidget(ApplicationDefinitionWidgetName.INITIALMAPVIEW, ApplicationDefinitionWidgetName.INITIALMAPVIEW_NOLABEL);
            // These calls must run after the base widgets are added. AddNoLabelWidget copies a
            // widget by looking up its current name in this collection, so NextView, PreviousView,
            // ZoomIn and ZoomOut here mean the renamed ExtentHistory and ZoomOnClick widgets. A
            // base that was never added produces no copy.
            AddNoLabelWidget(ApplicationDefinitionWidgetName.NEXTVIEW, ApplicationDefinitionWidgetName.NEXTVIEW_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.PAN, ApplicationDefinitionWidgetName.PAN_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.PREVIOUSVIEW, ApplicationDefinitionWidgetName.PREVIOUSVIEW_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.SELECT, ApplicationDefinitionWidgetName.SELECT_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.ZOOM, ApplicationDefinitionWidgetName.ZOOM_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.ZOOMIN, ApplicationDefinitionWidgetName.ZOOMIN_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.ZOOMOUT, ApplicationDefinitionWidgetName.ZOOMOUT_NOLABEL);
            AddNoLabelWidget(ApplicationDefinitionWidgetName.ZOOMTOSELECTION, ApplicationDefinitionWidgetName.ZOOMTOSELECTION_NOLABEL);
            //Add some widgets created with InvokeScript
            ApplicationDefinitionUiWidget scriptw = GetDefaultWidget("InvokeScript") as ApplicationDefinitionUiWidget;
            // Each InvokeScript widget is requested anew and differs only in name, label, tooltip
            // and script. If the created widget is not a UI widget, the as-cast gives null and
            // that block adds nothing.
            if (scriptw != null)
            {
                scriptw.Name = ApplicationDefinitionWidgetName.SHOWOVERVIEWMAP;
                scriptw.ImageUrl = "";
                scriptw.ImageClass = "";
                scriptw.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowOverviewMapTooltip");
                scriptw.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowOverviewMap");
                ApplicationDefinitionInvokeScriptCustomContent content = scriptw.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                // The script is set only when the custom content is the invoke-script kind;
                // otherwise the widget is still added, without a script.
                if (content != null)
                    content.Script = "showOverviewMap()";
                AddWidget(scriptw);
            }
            scriptw = GetDefaultWidget("InvokeScript") as ApplicationDefinitionUiWidget;
            if (scriptw != null)
            {
                scriptw.Name = ApplicationDefinitionWidgetName.SHOWTASKWINDOW;
                scriptw.ImageUrl = "";
                scriptw.ImageClass = "";
                scriptw.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowTaskPaneTooltip");
                scriptw.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowTaskPane");
                ApplicationDefinitionInvokeScriptCustomContent content = scriptw.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                if (content != null)
                    content.Script = "showTaskPane()";
                AddWidget(scriptw);
            }
            scriptw = GetDefaultWidget("InvokeScript") as ApplicationDefinitionUiWidget;
            if (scriptw != null)
            {
                scriptw.Name = ApplicationDefinitionWidgetName.SHOWLEGENDWINDOW;
                scriptw.ImageUrl = "";
                scriptw.ImageClass = "";
                scriptw.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowLegendTooltip");
                scriptw.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowLegend");
                ApplicationDefinitionInvokeScriptCustomContent content = scriptw.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                if (content != null)
                    content.Script = "showLegend()";
                AddWidget(scriptw);
            }
            scriptw = GetDefaultWidget("InvokeScript") as ApplicationDefinitionUiWidget;
            if (scriptw != null)
            {
                scriptw.Name = ApplicationDefinitionWidgetName.SHOWSELECTIONWINDOW;
                scriptw.ImageUrl = "";
                scriptw.ImageClass = "";
                scriptw.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowSelectionTooltip");
                scriptw.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowSelection");
                ApplicationDefinitionInvokeScriptCustomContent content = scriptw.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                if (content != null)
                    content.Script = "showSelectionPanel()";
                AddWidget(scriptw);
            }
            //Add some widgets intended for the status bar
            AddDefaultWidget(ApplicationDefinitionWidgetName.CURSORPOSITION, ApplicationDefinitionWidgetName.STATUSCURSORPOSITION);
            // Status bar widgets keep their default type but get distinct names, for example type
            // CursorPosition named StatusCoords. This lets them coexist with a widget of the same
            // type stored under the type name.
            AddDefaultWidget(ApplicationDefinitionWidgetName.SELECTIONINFO, ApplicationDefinitionWidgetName.STATUSSELECTIONINFO);
            AddDefaultWidget(ApplicationDefinitionWidgetName.EDITABLESCALE, ApplicationDefinitionWidgetName.STATUSEDITABLESCALE);
            AddDefaultWidget(ApplicationDefinitionWidgetName.VIEWSIZE, ApplicationDefinitionWidgetName.STATUSVIEWSIZE);
            // The status overview-map widget uses the same showOverviewMap() script as
            // ShowOverviewMap, but with an icon and an empty label.
            scriptw = GetDefaultWidget("InvokeScript") as ApplicationDefinitionUiWidget;
            if (scriptw != null)
            {
                scriptw.Name = ApplicationDefinitionWidgetName.STATUSSHOWOVERVIEWMAP;
                scriptw.ImageUrl = "images/icons.png";
                scriptw.ImageClass = "iconNavigator";
                scriptw.Label = "";
                scriptw.Tooltip = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.ShowOverviewMapTooltip");
                ApplicationDefinitionInvokeScriptCustomContent content = scriptw.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                if (content != null)
                    content.Script = "showOverviewMap()";
                AddWidget(scriptw);
            }
            // This tests the scriptw left by the previous block, so StatusNavigator is added only
            // when StatusOverviewMap was created. It starts as a Clone of that widget and is
            // renamed before AddWidget, so the duplicate check sees StatusNavigator rather than
            // StatusOverviewMap.
            if (scriptw != null)
            {
                scriptw = (ApplicationDefinitionUiWidget)scriptw.Clone();
                scriptw.Name = ApplicationDefinitionWidgetName.STATUSSHOWNAVIGATOR;
                AddWidget(scriptw);
            }
        }


        /// <summary>
        /// Copy the specified widget to the widgetCollection but with a new name.
        /// </summary>
        /// <param name="baseWidget">base widget to copy</param>
        /// <param name="newName">new name for the widget.</param>
        private void AddNoLabelWidget(string baseWidget, string newName)
        {
            // Looks up the base by name in this collection instead of creating it from metadata,
            // so the copy starts from the base as configured in AddDefaultControls, such as
            // PreviousView's Direction. The label is then cleared on UI widgets. A missing base or
            // a null Clone adds nothing, and a newName already present is dropped by AddWidget.
            ApplicationDefinitionWidget widget = this.GetWidget(baseWidget);
            if (widget != null)
            {
                ApplicationDefinitionWidget copy = widget.Clone();
                if (copy != null)
                {
                    copy.Name = newName;
                    ApplicationDefinitionUiWidget uiw = copy as ApplicationDefinitionUiWidget;
                    if (uiw != null)
                        uiw.Label = "";
                    AddWidget(copy);
                }
            }
        }

        /// <summary>
        /// Add a Default widget by it's type.  The name will equal the type.
        /// </summary>
        /// <param name="type">The type for the default widget.</param>
        private void AddDefaultWidget(string type)
        {
            // Passes the type as the name too; for example AddDefaultWidget("Pan") adds a Pan
            // widget named Pan.
            AddDefaultWidget(type, type);
        }
        /// <summary>
        /// Add a Default widget by it's type and give it a name.
        /// </summary>
        /// <param name="type">The type for the default widget.</param>
        /// <param name="name">The name for the created widget.</param>
        private void AddDefaultWidget(string type, string name)
        {
            // No null check is needed here, because AddWidget ignores null. Null is what
            // GetDefaultWidget returns when the type has no widget info.
            ApplicationDefinitionWidget widget = this.GetDefaultWidget(type, name) as ApplicationDefinitionWidget;
            AddWidget(widget);
        }

        /// <summary>
        /// Return a default widget corresponding to the type.
        /// </summary>
        /// <param name="type">The widget type</param>
        /// <returns>ApplicationDefinitionWidget object</returns>
        private ApplicationDefinitionWidget GetDefaultWidget(string type)
        {
            // Gives the widget the type string as its name; callers that need another name rename
            // the result before adding it.
            return GetDefaultWidget(type, type);
        }

        /// <summary>
        /// Return a default widget corresponding to the named type with the the name.
        /// </summary>
        /// <param name="type">The widget type</param>
        /// <param name="name">The instance name of the widget</param>
        /// <returns>ApplicationDefinitionWidget object</returns>
        private ApplicationDefinitionWidget GetDefaultWidget(string type, string name)
        {

            ApplicationDefinitionWidget widget = null;
            // Widget metadata comes from the shared ApplicationDefinitionResourceManager instance,
            // looked up by type string.
            ApplicationDefinitionResourceManager manager = ApplicationDefinitionResourceManager.GetInstance();
            Autodesk.MisaLor.Studio.Site.Comm.ApplicationDefinitionWidgetInfoType info = manager.GetWidgetInfo(type);
            // When the type is unknown to the resource manager, null is returned and name is not
            // used.
            if (info != null)
            {
                widget = ApplicationDefinitionWidget.CreateWidget(info);
                widget.Name = name;
            }
            return widget;
        }

        /// <summary>
        /// Add the specified widget to the collection of widgets.
        /// </summary>
        /// <param name="widget">The widget object</param>
        public void AddWidget(ApplicationDefinitionWidget widget)
        {
            // Null widgets and widgets whose Name is already present are ignored without notice,
            // so names stay unique through this method and the first widget under a name is kept.
            // The caller is not told when a widget was skipped.
            if (widget != null)
            {
                ApplicationDefinitionWidget w = GetWidget(widget.Name);
                if (w == null)
                    base.Add(widget);
            }
        }

        /// <summary>
        /// Get a widget from the widgetcollection by name.
        /// </summary>
        /// <param name="name">The widget name.</param>
        /// <returns>An ApplicationDefinitionWidget object.</returns>
        public ApplicationDefinitionWidget GetWidget(string name)
        {
            ApplicationDefinitionWidget returnWidget = null;
            // Scans in collection order, comparing names case-sensitively, and returns the first
            // match, or null when none matches.
            foreach (ApplicationDefinitionWidget widget in this)
            {
                if (widget.Name == name)
                {
                    returnWidget = widget;
                    break;
                }
            }
            return returnWidget;
        }

        /// <summary>
        /// Removes the specified widget by name.
        /// </summary>
        /// <param name="name">The name of the widget to remove.</param>
        public void RemoveWidget(string name)
        {
            // Removes only the first widget with that name; an unknown name does nothing.
            ApplicationDefinitionWidget widget = GetWidget(name);
            if (widget != null)
                base.Remove(widget);
        }


        /// <summary>
        /// Returns the xml representation of this object.
        /// </summary>
        /// <returns></returns>
        public Xml.WidgetType[] GetAsXmlItems()
        {
            // The array is sized to Count, so an empty collection yields an empty array rather
            // than null. Each element is that widget's GetAsXmlObject result cast to
            // Xml.WidgetType, in collection order.
            Xml.WidgetType[] items = new Xml.WidgetType[this.Count];
            if (Count > 0)
            {
                int i = 0;
                foreach (ApplicationDefinitionWidget obj in this)
                {
                    items[i] = (Xml.WidgetType)obj.GetAsXmlObject();
                    i++;
                }
            }
            return items;
        }

        /// <summary>
        /// Takes the xml representation of this object and sets it's values.
        /// </summary>
        /// <param name="xmlItems"></param>
        public void SetFromXmlItems(Xml.WidgetType[] xmlItems)
        {
            // Existing widgets are cleared first, so a null array leaves the collection empty.
            // Items that FromXmlObject does not turn into a widget are skipped, and a later item
            // repeating an earlier name is dropped by AddWidget.
            this.Clear();
            if (xmlItems != null)
            {
                foreach (Xml.WidgetType content in xmlItems)
                {
                    ApplicationDefinitionWidget widget = ApplicationDefinitionWidget.FromXmlObject(content);
                    if (widget != null)
                        AddWidget(widget);
                }
            }
        }
    }
}
