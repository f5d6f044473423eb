/*
 * Models an application definition as a tree of objects that converts to and from generated XML
 * types. ApplicationDefinition owns a main widget set, any extra widget sets, the map groups and
 * the main custom content. SetFromXmlObject fills these from an ApplicationDefinitionType, and
 * GetAsXmlObject builds a new one, with each child reading and writing its own XML type.
 * Containers and flyout items are built either from XML or from resource-manager info and are
 * looked up by name. Custom content subclasses take their known elements out of a raw XmlElement
 * list on read and put them back in front of the rest on write. Most property setters go through
 * SetProperty or fire a change event with the old and new value.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Application Definition Object Model 
    /// </summary>
    public class ApplicationDefinition : ApplicationDefinitionObject
    {
        /// <summary>
        /// Names handed to SetProperty and FirePropertyChangeEvent to identify which property
        /// changed.
        /// </summary>
        public static string PROP_TITLE = "Title"; 
        public static string PROP_TEMPLATEURL = "TemplateUrl";
        public static string PROP_MAPGROUPS = "MapGroups";
        public static string PROP_CUSTOMCONTENT = "CustomContent";

        private string templateUrl;
        private string title;
        /// <summary>
        /// The main widget set: the only one searched by GetContainer, GetWidget and GetUniqueName,
        /// and the one written first to XML.
        /// </summary>
        private ApplicationDefinitionWidgetSet widgetSet;
        private ApplicationDefinitionMainCustomContent customContent;
        private ApplicationDefinitionMapGroupCollection mapGroups;
        /// <summary>
        /// Holds the widget sets after the first one read from XML, so GetAsXmlObject can write
        /// them back in their original order after the main set.
        /// </summary>
        private ArrayList otherWidgetSets = new ArrayList();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationDefinition()
        {
            // The three children exist from construction on, so lookups and AddDefaultControls can
            // reach them before any XML is loaded; title stays null until it is set or read.
            widgetSet = new ApplicationDefinitionWidgetSet();
            customContent = new ApplicationDefinitionMainCustomContent();
            mapGroups = new ApplicationDefinitionMapGroupCollection();
            // Default template path, replaced by SetFromXmlObject or by the TemplateUrl setter.
            templateUrl = "fusion/templates/misalor/slate/index.html";
            RegisterChild(widgetSet);
            RegisterChild(customContent);
            RegisterChild(mapGroups);
        }

        /// <summary>
        /// Adds all of the default controls for Preview to this application definition.
        /// </summary>
        public void AddDefaultControls()
        {
            // Passes null as the initial map resource; the next overload then adds false for
            // isTiled.
            AddDefaultControls(null);
        }

        /// <summary>
        /// Adds all of the default controls for Preview to this application definition.
        /// </summary>
        /// <param name="initialMapResource">The resource ID of the initial map content.</param>
        public void AddDefaultControls(TeltaTro initialMapResource)
        {
            AddDefaultControls(initialMapResource, false);
        }

        /// <summary>
        /// Adds all of the default controls for Preview to this application definition.
        /// </summary>
        /// <param name="initialMapResource">The resource ID of the initial map content.</param>
        /// <param name="isTiled">True if this is a tiled application.</param>
        public void AddDefaultControls(TeltaTro initialMapResource, bool isTiled)
        {
            // The main widget set also receives this definition so it can build its default
            // controls against it; the map groups then receive the same resource and the tiled
            // flag. Extra widget sets are not touched.
            widgetSet.AddDefaultControls(this, initialMapResource);
            mapGroups.AddDefaultControls(initialMapResource, isTiled);
        }

        /// <summary>
        /// Gets and sets the map groups.
        /// </summary>
        public ApplicationDefinitionMapGroupCollection MapGroups
        {
            get
            {
                return mapGroups;
            }

            set
            {
                // Assigning the current instance again does nothing: nothing is deregistered and
                // no event fires.
                if (mapGroups != value)
                {
                    DeregisterChild(mapGroups);
                    // The old value is captured before it is overwritten, so the event can report
                    // both the previous and the new collection.
                    object oldValue = mapGroups;
                    mapGroups = value;
                    RegisterChild(mapGroups);
                    FirePropertyChangeEvent(PROP_MAPGROUPS, oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the widget set.
        /// </summary>
        public ApplicationDefinitionWidgetSet WidgetSet
        {
            get
            {
                return widgetSet;
            }
        }

        /// <summary>
        /// Gets and sets the template URL.
        /// </summary>
        public string TemplateUrl
        {
            get
            {
                return templateUrl;
            }

            set
            {
                SetProperty(ref templateUrl, value, PROP_TEMPLATEURL);
            }
        }

        /// <summary>
        /// Gets and sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                SetProperty(ref title, value, PROP_TITLE);
            }
        }

        /// <summary>
        /// Gets and sets the main custom content.
        /// </summary>
        public ApplicationDefinitionMainCustomContent CustomContent
        {
            get
            {
                return customContent;
            }

            set
            {
                // Unlike MapGroups, this setter neither re-registers the child nor fires a change
                // event.
                customContent = value;
            }
        }

        /// <summary>
        /// Reads an ApplicationDefinitionType; null or any other object is ignored and the state
        /// stays as it was. Template URL and title are copied straight into the fields, bypassing
        /// SetProperty, so a null TemplateUrl in the XML replaces the default path with null.
        /// </summary>
        public virtual void SetFromXmlObject(object xmlObject)
        {
            if ((xmlObject != null) && (xmlObject is ApplicationDefinitionType))
            {
                ApplicationDefinitionType xml = (ApplicationDefinitionType)xmlObject;
                templateUrl = xml.TemplateUrl;
                title = xml.Title;

                if (xml.WidgetSet != null)
                {
                    // Only the first XML widget set is read into the existing main set object,
                    // which keeps its registration; a null or empty array leaves the main set
                    // unchanged.
                    if (xml.WidgetSet.Length > 0)
                    {
                        widgetSet.SetFromXmlObject(xml.WidgetSet[0]);
                    }

                    // Sets from index 1 on are appended to otherWidgetSets. Inside the loop the
                    // local named widgetSet hides the field, so the main set is untouched.
                    // Example: three XML widget sets give the main set plus two entries here.
                    for (int index = 1; index < xml.WidgetSet.Length; index++)
                    {
                        ApplicationDefinitionWidgetSet widgetSet = new ApplicationDefinitionWidgetSet();
                        widgetSet.SetFromXmlObject(xml.WidgetSet[index]);
                        otherWidgetSets.Add(widgetSet);
                    }
                }
                // Map groups and main custom content then read their own sections; the custom
                // content ignores a null Extension and keeps its current elements.
                mapGroups.SetFromXmlItems(xml.MapSet);
                customContent.SetFromXmlObject(xml.Extension);
            }
        }

        /// <summary>
        /// Builds a fresh ApplicationDefinitionType from the current state, mirroring the split
        /// made by SetFromXmlObject: the main set at index 0, then otherWidgetSets in list order.
        /// </summary>
        public virtual object GetAsXmlObject()
        {
            ApplicationDefinitionType xmlType = new ApplicationDefinitionType();
            xmlType.TemplateUrl = templateUrl;
            xmlType.Title = title;
            // The length is one more than the number of extra sets; with none, the array holds
            // only the main set.
            xmlType.WidgetSet = new WidgetSetType[1 + otherWidgetSets.Count];
            xmlType.WidgetSet[0] = (WidgetSetType)widgetSet.GetAsXmlObject();

            int index = 1;

            foreach (ApplicationDefinitionWidgetSet widgetSet in otherWidgetSets)
            {
                xmlType.WidgetSet[index] = (WidgetSetType)widgetSet.GetAsXmlObject();
                index++;
            }

            xmlType.MapSet = mapGroups.GetAsXmlItems();
            xmlType.Extension = (CustomContentType)customContent.GetAsXmlObject();

            return xmlType;
        }

        /// <summary>
        /// Returns the container from the current widget set for the given container ID. 
        /// </summary>
        /// <param name="id">A String representing the container ID.</param>
        /// <returns>A ApplicationDefinitionContainer representing the container for the given container ID.</returns>
        public ApplicationDefinitionContainer GetContainer(string id)
        {
            // Only the main widget set is searched, so containers in the extra widget sets are not
            // found here. Returns null when there is no main set or no match.
            ApplicationDefinitionContainer container = null;
            if (widgetSet != null)
            {
                container = widgetSet.GetContainer(id);
            }
            return container;
        }

        /// <summary>
        /// Returns the widget from the current widget set for the given widget ID. 
        /// </summary>
        /// <param name="id">A String representing the widget ID.</param>
        /// <returns>A ApplicationDefinitionWidget representing the widget for the given widget ID.</returns>
        public ApplicationDefinitionWidget GetWidget(string id)
        {
            ApplicationDefinitionWidget widget = null;
            if (widgetSet != null)
            {
                widget = widgetSet.GetWidget(id);
            }
            return widget;
        }

        /// <summary>
        /// Returns the control info from the given control ID.
        /// </summary>
        /// <param name="id">The ID of the control.</param>
        public Object GetControlInfoFromId(string id)
        {
            // Picks the info source by runtime kind. A container's info comes from the resource
            // manager by its Type, a map widget uses the static WidgetInfo, any other widget is
            // looked up by its Type, and an unknown ID gives null.
            object controlInfo = null;
            ApplicationDefinitionComponent component = GetControlFromId(id);
            if (component is ApplicationDefinitionContainer)
            {
                ApplicationDefinitionContainer container = (ApplicationDefinitionContainer)component;
                controlInfo = ApplicationDefinitionResourceManager.GetInstance().GetContainerInfo(container.Type);
            }
            else if (component is ApplicationDefinitionWidget)
            {
                ApplicationDefinitionWidget widget = (ApplicationDefinitionWidget)component;
                // The map widget test runs first inside the widget branch, so map widgets take the
                // static info and never reach the resource manager lookup.
                if (widget is ApplicationDefinitionMapWidget)
                {
                    controlInfo = ApplicationDefinitionMapWidget.WidgetInfo;
                }
                else
                {
                    controlInfo = ApplicationDefinitionResourceManager.GetInstance().GetWidgetInfo(widget.Type);
                }
            }
            return controlInfo;
        }

        /// <summary>
        /// Returns the control (widget or container) from the current widget set for the given ID. 
        /// </summary>
        /// <param name="id">A String representing the control ID.</param>
        /// <returns>A ApplicationDefinitionComponent representing the given control ID if found. Null otherwise.</returns>
        public ApplicationDefinitionComponent GetControlFromId(string id)
        {
            // Containers are searched before widgets, so when a container and a widget share an ID
            // the container is returned.
            ApplicationDefinitionComponent control = GetContainer(id);
            if (control == null)
            {
                control = GetWidget(id);
            }
            return control;
        }

        /// <summary>
        /// Returns a name that is unique in the context of the current widget set. 
        /// </summary>
        /// <param name="proposedName">A String representing the proposed name.</param>
        /// <returns>A String representing a unique name.</returns>
        public string GetUniqueName(string proposedName)
        {
            // Tries the proposed name first, then appends " (1)", " (2)" and so on to the original
            // name until no container or widget matches. Example: with "Zoom" and "Zoom (1)"
            // taken, the loop tests both and returns "Zoom (2)".
            string uniqueName = proposedName;
            int index = 1;
            while (GetControlFromId(uniqueName) != null)
            {
                uniqueName = proposedName + " (" + index + ")";
                index++;
            }
            return uniqueName;
        }
    }

    /// <summary>
    /// Base class for the widgets and containers of an application definition.
    /// </summary>
    public class ApplicationDefinitionComponent : ApplicationDefinitionObject
    {
        public static string PROP_NAME = "Name";
        public static string PROP_TYPE = "Type";

        /// <summary>
        /// Subclasses such as ApplicationDefinitionContainer read and write these fields directly
        /// in their XML routines, without going through SetProperty.
        /// </summary>
        protected string name;
        protected string type;

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="type">A String representing the type of the component.</param>
        protected ApplicationDefinitionComponent(string type)
        {
            // The type is fixed here and has no setter. XML loading never changes it, which is why
            // the CreateContainer factories choose it when they construct the object.
            this.type = type;
        }

        /// <summary>
        /// Gets and sets the name of the component.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                SetProperty(ref name, value, PROP_NAME);
            }
        }

        /// <summary>
        /// Returns the type of the component.
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// The base versions return null and ignore their input; ApplicationDefinitionContainer
        /// overrides both.
        /// </summary>
        public virtual object GetAsXmlObject()
        {
            return null;
        }

        public virtual void SetFromXmlObject(object xmlObject)
        {
        }

        /// <summary>
        /// Dispatches on the runtime XML type: WidgetType goes to the widget factory, ContainerType
        /// to the container factory, and anything else, including null, gives null.
        /// </summary>
        public static ApplicationDefinitionComponent CreateFromXmlObject(object xmlObject)
        {
            ApplicationDefinitionComponent component = null;

            if(xmlObject is WidgetType)
            {
                component = ApplicationDefinitionWidget.FromXmlObject(xmlObject);
            }
            else if (xmlObject is ContainerType)
            {
                component = ApplicationDefinitionContainer.FromXmlObject(xmlObject);
            }

            return component;
        }

        /// <summary>
        /// Turns null into the empty string and returns any other value, including an empty one,
        /// unchanged.
        /// </summary>
        protected string GetMandatoryString(string value)
        {
            if (value != null)
            {
                return value;
            }

            return "";
        }

    }

    /// <summary>
    /// A class representing Web Viewer container. This class defines the toolbars and task panes that 
    /// are available to the Web Viewer.
    /// </summary>
    public class ApplicationDefinitionContainer : ApplicationDefinitionComponent
    {
        /// <summary>
        /// Names of the default containers added by the collection's AddDefaultControls; the main
        /// toolbar's name is the same string as TYPE_TOOLBAR.
        /// </summary>
        public const string PROP_POSITION = "Position";
        public const string NAME_STATUSBAR = "Statusbar";
        public const string NAME_MAINTOOLBAR = "Toolbar";
        public const string NAME_VERTICALTOOLBAR = "ToolbarVertical";
        public const string NAME_SECONDARYTOOLBAR = "ToolbarSecondary";
        public const string NAME_MENUBAR = "FileMenu";
        public const string NAME_TASKMENU = "TaskMenu";
        public const string NAME_MAPCONTEXTMENU = "MapRightClickMenu";
        
        /// <summary>
        /// Container type strings. CreateContainer maps the first three to
        /// ApplicationDefinitionUiItemContainer and every other type, including TYPE_ANY, to a
        /// plain container.
        /// </summary>
        public const string TYPE_TOOLBAR = "Toolbar";
        public const string TYPE_CONTEXTMENU = "ContextMenu";
        public const string TYPE_SPLITTERBAR = "Splitterbar";
        public const string TYPE_ANY = "Any";

        /// <summary>
        /// New containers start at the top; the collection's AddDefaultControls moves only the
        /// vertical toolbar and the status bar.
        /// </summary>
        public const string DEFAULT_POSITION = "top";
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public const string POSITION_LEFT = "left";
        public const string POSITION_RIGHT = "right";
        
        private string position;
        private ApplicationDefinitionCustomContent customContent;

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="type">A String representing the type of the container (toolbar, task pane, context menu, or status bar).</param>
        public ApplicationDefinitionContainer(string type) : base(type)
        {
            // The custom content is created here and has no setter, so it is never replaced, only
            // filled by SetFromXmlObject.
            customContent = new ApplicationDefinitionCustomContent();
            position = DEFAULT_POSITION;
        }

        /// <summary>
        /// Gets and sets the position of the container.
        /// </summary>
        public string Position
        {
            get
            {
                return position;
            }
            set
            {
                if (position != value)
                {
                    SetProperty(ref position, value, PROP_POSITION);
                }
            }
        }

        public ApplicationDefinitionCustomContent CustomContent
        {
            get
            {
                return customContent;
            }
        }

        /// <summary>
        /// Creates the matching subclass first, then lets the virtual SetFromXmlObject fill it, so
        /// any override in the created subclass runs. Null or a non-ContainerType input gives null.
        /// </summary>
        public static ApplicationDefinitionContainer FromXmlObject(object xmlObject)
        {
            ApplicationDefinitionContainer container = null;

            if ((xmlObject != null) && (xmlObject is ContainerType))
            {
                container = CreateContainer(xmlObject as ContainerType);
                container.SetFromXmlObject(xmlObject);
            }
            return container;
        }

        /// <summary>
        /// Picks the class from the runtime XML type: UiItemContainerType yields a UI item
        /// container and any other ContainerType yields a plain one. Both take the type string from
        /// the XML, because Type has no setter.
        /// </summary>
        public static ApplicationDefinitionContainer CreateContainer(ContainerType xmlContainer)
        {
            ApplicationDefinitionContainer container = null;

            if (xmlContainer is UiItemContainerType)
            {
                container = new ApplicationDefinitionUiItemContainer(xmlContainer.Type);
            }
            else
            {
                container = new ApplicationDefinitionContainer(xmlContainer.Type);
            }
            return container;
        }

        /// <summary>
        /// Picks the class from the info's type string instead of an XML subtype. Example:
        /// Splitterbar, as used for the status bar, yields a UI item container, while Any yields a
        /// plain one. Null info gives null.
        /// </summary>
        public static ApplicationDefinitionContainer CreateContainer(ApplicationDefinitionContainerInfoType containerInfo)
        {
            ApplicationDefinitionContainer container = null;
            if (containerInfo != null)
            {
                string containerType = containerInfo.Type;
                if (containerType == ApplicationDefinitionContainer.TYPE_TOOLBAR ||
                    containerType == ApplicationDefinitionContainer.TYPE_CONTEXTMENU ||
                    containerType == ApplicationDefinitionContainer.TYPE_SPLITTERBAR)
                {
                    container = new ApplicationDefinitionUiItemContainer(containerInfo.Type);
                }
                else
                {
                    container = new ApplicationDefinitionContainer(containerInfo.Type);
                }
            }
            return container;
        }


        /// <summary>
        /// Creates a plain ContainerType and hands it to the virtual WriteParamsToXmlObject, so
        /// subclasses can add their own fields to the same object.
        /// </summary>
        public override object GetAsXmlObject()
        {
            ContainerType xmlContainer = new ContainerType();
            WriteParamsToXmlObject(xmlContainer);
            return xmlContainer;
        }

        /// <summary>
        /// Copies name, type, position and the custom content's XML into the element; a null target
        /// is ignored.
        /// </summary>
        protected virtual void WriteParamsToXmlObject(ContainerType xmlContainer)
        {
            if (xmlContainer != null)
            {
                xmlContainer.Name = name;
                xmlContainer.Type = type;
                xmlContainer.Position = position;
                xmlContainer.Extension = (CustomContentType)customContent.GetAsXmlObject();
            }
        }

        
        /// <summary>
        /// Type is not read here because CreateContainer fixed it when building the instance.
        /// Position is copied as given, with no fallback to DEFAULT_POSITION when the XML omits it,
        /// and the fields are set directly without change events.
        /// </summary>
        public override void SetFromXmlObject(object xmlObject)
        {
            if ((xmlObject != null) && (xmlObject is ContainerType))
            {
                ContainerType xml = (ContainerType)xmlObject;
                // If the name was not specified then use the empty string for it.
                name = (xml.Name == null) ? "" : xml.Name;
                position = xml.Position;
                customContent.SetFromXmlObject(xml.Extension);
            }
        }

        /// <summary>
        /// Clones through a round trip via XML, so the copy's class follows the runtime type of the
        /// object GetAsXmlObject returns, and its fields are whatever that XML carries.
        /// </summary>
        public ApplicationDefinitionContainer Clone()
        {
            return FromXmlObject(GetAsXmlObject());
        }
    }

    /// <summary>
    /// A collection of ApplicationDefinitionContainer objects.
    /// </summary>
    public class ApplicationDefinitionContainerCollection : ApplicationDefinitionObjectCollection
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationDefinitionContainerCollection()
        {
        }

        /// <summary>
        /// Adds seven default containers in a fixed order, then moves the vertical toolbar to the
        /// left and the status bar to the bottom; the rest stay at the default top. A type with no
        /// info in the resource manager is skipped. Because AddContainer drops duplicate names,
        /// calling this again on a filled collection adds no second copy.
        /// </summary>
        public void AddDefaultControls(ApplicationDefinition applicationDefinition)
        {
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_TOOLBAR, ApplicationDefinitionContainer.NAME_MAINTOOLBAR, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_TOOLBAR, ApplicationDefinitionContainer.NAME_SECONDARYTOOLBAR, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_TOOLBAR, ApplicationDefinitionContainer.NAME_VERTICALTOOLBAR, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_SPLITTERBAR, ApplicationDefinitionContainer.NAME_STATUSBAR, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_TOOLBAR, ApplicationDefinitionContainer.NAME_MENUBAR, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_CONTEXTMENU, ApplicationDefinitionContainer.NAME_MAPCONTEXTMENU, applicationDefinition);
            AddDefaultContainer(ApplicationDefinitionContainer.TYPE_CONTEXTMENU, ApplicationDefinitionContainer.NAME_TASKMENU, applicationDefinition);
            
            // 
            // Override some of the positions.
            // 
            ApplicationDefinitionContainer verticalToolbar = GetContainer(ApplicationDefinitionContainer.NAME_VERTICALTOOLBAR);
            // Null when no container of that name was added, for example when its type had no
            // info.
            if (verticalToolbar != null)
            {
                verticalToolbar.Position = ApplicationDefinitionContainer.POSITION_LEFT;
            }

            ApplicationDefinitionContainer Statusbar = GetContainer(ApplicationDefinitionContainer.NAME_STATUSBAR);
            if (Statusbar != null)
            {
                Statusbar.Position = ApplicationDefinitionContainer.POSITION_BOTTOM;
            }
        }

        private void AddDefaultContainer(string type, ApplicationDefinition applicationDefinition)
        {
            AddDefaultContainer(type, type, applicationDefinition);
        }

        /// <summary>
        /// Builds one container from resource-manager info by type, names it, adds it, and asks UI
        /// item containers to add their own default controls under that name. The name is set
        /// before AddContainer because the collection removes duplicates by name.
        /// </summary>
        private void AddDefaultContainer(string type, string name, ApplicationDefinition applicationDefinition)
        {
            ApplicationDefinitionContainerInfoType containerInfo = ApplicationDefinitionResourceManager.GetInstance().GetContainerInfo(type);
            if(containerInfo != null)
            {
                ApplicationDefinitionContainer container = ApplicationDefinitionContainer.CreateContainer(containerInfo);
                container.Name = name;
                AddContainer(container);
                // Only UI item containers, which CreateContainer chooses for toolbars, context
                // menus and splitter bars, receive default controls.
                if(container is ApplicationDefinitionUiItemContainer)
                {
                    ApplicationDefinitionUiItemContainer ContainerObject = container as ApplicationDefinitionUiItemContainer;
                    ContainerObject.AddDefaultControls(applicationDefinition, ContainerObject.Name);
                }
            }
        }

        /// <summary>
        /// Adds a container to this collection.
        /// </summary>
        /// <param name="container">A ApplicationDefinitionContainer representing the container to be added.</param>
        public void AddContainer(ApplicationDefinitionContainer container)
        {
            // Names are unique in the collection: a container whose name is already present is
            // silently not added, and the earlier one stays in place.
            if (GetContainer(container.Name) == null)
            {
                Add(container);
            }
        }

        /// <summary>
        /// Returns a ApplicationDefinitionContainer object with the given name.
        /// </summary>
        /// <param name="name">A String representing the container name.</param>
        /// <returns>A ApplicationDefinitionContainer representing the container with the given name.</returns>
        public ApplicationDefinitionContainer GetContainer(string name)
        {
            ApplicationDefinitionContainer container = null;
            // Linear scan with ordinal, case-sensitive string equality. The first match wins, and
            // a null name matches a container whose name is null.
            foreach (ApplicationDefinitionContainer child in this)
            {
                if (child.Name == name)
                {
                    container = child;
                    break;
                }
            }
            return container;
        }

        /// <summary>
        /// Removes the ApplicationDefinitionContainer with the given name from this collection.
        /// </summary>
        /// <param name="name">A String representing the name of the container to be removed.</param>
        public void RemoveContainer(string name)
        {
            // Removes at most one container, the first with that name; an unknown name does
            // nothing.
            ApplicationDefinitionContainer toRemove = GetContainer(name);
            if (toRemove != null)
            {
                base.Remove(toRemove);
            }
        }

        /// <summary>
        /// Returns the ApplicationDefinitionContainer objects in this collection as an array of ContainerType XML objects.
        /// </summary>
        /// <returns>An array of ContainerType XML objects.</returns>
        public ContainerType[] GetAsXmlItems()
        {
            // An empty collection gives a zero-length array, never null, and items keep the
            // collection's order.
            ContainerType[] xmlItems = new ContainerType[this.Count];
            if (this.Count > 0)
            {
                int index = 0;
                foreach (ApplicationDefinitionContainer container in this)
                {
                    xmlItems[index] = (ContainerType)container.GetAsXmlObject();
                    index++;
                }
            }
            return xmlItems;
        }

        /// <summary>
        /// Takes an array of ContainerType XML objects and puts their ApplicationDefinitionContainer 
        /// versions into this collection.
        /// </summary>
        /// <param name="xmlItems">An array of ContainerType XML objevts.</param>
        public void SetFromXmlItems(ContainerType[] xmlItems)
        {
            // Clears first, so a null array leaves the collection empty. If the input has
            // duplicate names, only the first occurrence is kept, because AddContainer skips the
            // rest.
            this.Clear();
            if (xmlItems != null)
            {
                foreach (ContainerType xmlItem in xmlItems)
                {
                    ApplicationDefinitionContainer appDefItem = ApplicationDefinitionContainer.FromXmlObject(xmlItem);
                    AddContainer(appDefItem);
                }
            }
        }
    }

    /// <summary>
    /// Base class for all application definition items that store custom content in XML format.
    /// </summary>
    public class ApplicationDefinitionCustomContent : ApplicationDefinitionObject
    {
        public const string PARAM_TYPE_STRING = "string";
        public const string PARAM_TYPE_INTEGER = "integer";
        public const string PARAM_TYPE_DOUBLE = "double";
        public const string PARAM_TYPE_FLOAT = "float";
        public const string PARAM_TYPE_BOOLEAN = "boolean";
        public const string PARAM_TYPE_COLOR = "color";
        public const string PARAM_TYPE_MENU = "menu";
        public const string PARAM_TYPE_MAPGROUP = "mapgroup";
        public const string PARAM_TYPE_TARGET = "target";

        /// <summary>
        /// Raw elements that no subclass has claimed; they are written after any additional
        /// elements, in insertion order.
        /// </summary>
        protected List<XmlElement> customElements = new List<XmlElement>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationDefinitionCustomContent()
        {
        }

        #region Public Routines

        /// <summary>
        /// Serializes the properties in this object to XML.
        /// </summary>
        /// <returns>A CustomContentType representing the state of this object.</returns>
        public object GetAsXmlObject()
        {
            // The Any array comes from GetCustomXmlElements, so elements generated by a subclass
            // come first.
            return new CustomContentType()
            {
                Any = GetCustomXmlElements()
            };
        }

        /// <summary>
        /// Restores the properties in this object from an XML equivalent.
        /// </summary>
        /// <param name="xmlObject">A CustomContentType representing the state of the object to deserialize from.</param>
        public void SetFromXmlObject(object xmlObject)
        {
            // Null or another type is ignored and the current elements stay. A CustomContentType
            // whose Any is null clears them.
            if ((xmlObject != null) && (xmlObject is CustomContentType))
            {
                CustomContentType xmlType = (CustomContentType)xmlObject;
                ProcessCustomXmlElements(xmlType.Any);
            }
        }

        /// <summary>
        /// Processes parsed XML Elements of the custom content.
        /// </summary>
        /// <param name="elements">An array of Xml Elements that represent custom content.</param>
        protected virtual void ProcessCustomXmlElements(XmlElement[] elements)
        {
            // Replaces rather than adds: earlier elements are dropped before the new ones are
            // stored. Subclasses override this to take out the elements they understand.
            customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement element in elements)
                {
                    customElements.Add(element);
                }
            }
        }

        /// <summary>
        /// Adds the element as given with no duplicate check, so an element added twice is written
        /// twice.
        /// </summary>
        public void AddCustomXmlElement(XmlElement element)
        {
            customElements.Add(element);
        }

        /// <summary>
        /// List.Remove drops only the first equal occurrence and does nothing when the element is
        /// absent.
        /// </summary>
        public void RemoveCustomXmlElement(XmlElement element)
        {
            customElements.Remove(element);
        }

        /// <summary>
        /// Builds a new array with the subclass-generated elements in front of the stored custom
        /// ones. Example: invoke-script content holding one unknown element Foo returns Script,
        /// Target, Foo. With no additional list the array holds only the custom elements, and it is
        /// empty, not null, when there are none.
        /// </summary>
        public XmlElement[] GetCustomXmlElements()
        {
            XmlElement[] elements = null;
            List<XmlElement> additionalElements = GetAdditionalElements();
            if (additionalElements == null)
            {
                elements = new XmlElement[customElements.Count];
                int index = 0;
                foreach (XmlElement element in customElements)
                {
                    elements[index] = element;
                    index++;
                }
            }
            else
            {
                elements = new XmlElement[additionalElements.Count + customElements.Count];
                int index = 0;
                foreach (XmlElement element in additionalElements)
                {
                    elements[index] = element;
                    index++;
                }
                foreach (XmlElement element in customElements)
                {
                    elements[index] = element;
                    index++;
                }
            }
            return elements;
        }

        /// <summary>
        /// Hook for subclasses to write their typed properties as elements; null here means there
        /// are none.
        /// </summary>
        protected virtual List<XmlElement> GetAdditionalElements()
        {
            return null;
        }

        /// <summary>
        /// Clones this custom content.
        /// </summary>
        /// <returns>A clone of the calling ApplicationDefinitionCustomContent object.</returns>
        public ApplicationDefinitionCustomContent Clone()
        {
            // The clone is always the base class: elements a subclass produces come back as plain
            // custom elements, and stored custom elements are shared rather than copied.
            object xmlObject = this.GetAsXmlObject();
            ApplicationDefinitionCustomContent customContent = new ApplicationDefinitionCustomContent();
            customContent.SetFromXmlObject(xmlObject);
            return customContent;
        }
        #endregion

        #region Protected Utility Routines
        /// <summary>
        /// Escapes markup characters first and then assigns InnerXml, so the text is parsed back as
        /// plain text. Example: a&lt;b is escaped to a&amp;lt;b, and the element's text reads
        /// a&lt;b again. Null or empty input gives an empty element.
        /// </summary>
        public XmlElement CreateElement(XmlDocument doc, string name, string value)
        {
            XmlElement element = doc.CreateElement(name);
            if (!String.IsNullOrEmpty(value))
            {
                value = System.Security.SecurityElement.Escape(value);
            }
            element.InnerXml = (value != null) ? value : "";
            return element;
        }

        public XmlElement CreateElement(XmlDocument doc, string name, double value)
        {
            // Invariant culture keeps the decimal point, so 1.5 is written as 1.5 whatever the
            // current locale.
            return CreateElement(doc, name, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        public XmlElement CreateElement(XmlDocument doc, string name, int value)
        {
            return CreateElement(doc, name, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        public XmlElement CreateElement(XmlDocument doc, string name, bool value)
        {
            // Booleans are written in lowercase.
            return CreateElement(doc, name, value ? "true" : "false");
        }
        #endregion
    }

    /// <summary>
    /// An application definition item that stores Map Group ID information beyond the basic Web Layout.
    /// </summary>
    public class ApplicationDefinitionExternalMapCustomContent : ApplicationDefinitionCustomContent
    {
        /// <summary>
        /// ResourceId and Options are top-level element names; Name and Type are lowercased to name
        /// and type for the children of Options.
        /// </summary>
        public const string PROP_RESOURCEID = "ResourceId";
        public const string PROP_OPTIONS = "Options";
        public const string PROP_NAME = "Name";
        public const string PROP_TYPE = "Type";

        private string resourceId;
        private string name;
        private string type;

        /// <summary>
        /// Gets or sets the Resource ID that identifies the chosen Map Group.
        /// </summary>
        public string ResourceId
        {
            get
            {
                return this.resourceId;
            }
            set
            {
                SetProperty(ref resourceId, value, PROP_RESOURCEID);
            }
        }

        /// <summary>
        /// Gets or sets the name of the Web Layout. This can be used in Fusion's Map Menu widget.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                SetProperty(ref name, value, PROP_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the type of Map Group. Valid values are "BaseMap" or "Group".
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                SetProperty(ref type, value, PROP_TYPE);
            }
        }

        /// <summary>
        /// Processes the parsed XML for this custom content to formulate the state of this instance.
        /// </summary>
        /// <param name="elements">An array of XmlElement objects representing custom content that has been parsed.</param>
        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            // Takes the text of ResourceId, reads the name and type children of Options, and keeps
            // every other element as raw custom content. A missing child leaves the earlier field
            // value in place, and the fields change without property events.
            customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement element in elements)
                {
                    if (PROP_RESOURCEID == element.Name)
                    {
                        this.resourceId = element.InnerText;
                    }
                    else if (PROP_OPTIONS == element.Name)
                    {
                        // SelectSingleNode treats the lowercased name as an XPath child step, so
                        // only a direct child named exactly name matches.
                        XmlElement nameElement = (XmlElement)element.SelectSingleNode(PROP_NAME.ToLower());
                        if (nameElement != null)
                        {
                            this.name = nameElement.InnerText;
                        }
                        XmlElement typeElement = (XmlElement)element.SelectSingleNode(PROP_TYPE.ToLower());
                        if (typeElement != null)
                        {
                            this.type = typeElement.InnerText;
                        }
                    }
                    else
                    {
                        customElements.Add(element);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new document on each call and emits ResourceId, then Options wrapping name and
        /// type. Example: resourceId R, name N and type BaseMap give
        /// &lt;ResourceId&gt;R&lt;/ResourceId&gt;&lt;Options&gt;&lt;name&gt;N&lt;/name&gt;&lt;type&gt;BaseMap&lt;/type&gt;&lt;/Options&gt;.
        /// Null fields become empty elements, which read back as empty strings, not null.
        /// </summary>
        protected override List<XmlElement> GetAdditionalElements()
        {
            List<XmlElement> list = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();
            list.Add(CreateElement(doc, PROP_RESOURCEID, resourceId));
            // Passing null leaves the Options element empty before its two children are appended.
            XmlElement optionsElement = CreateElement(doc, PROP_OPTIONS, null);
            optionsElement.AppendChild(CreateElement(doc, PROP_NAME.ToLower(), name));
            optionsElement.AppendChild(CreateElement(doc, PROP_TYPE.ToLower(), type));
            list.Add(optionsElement);
            return list;
        }
    }
    /// <summary>
    ///  A class representing a flyout menu. 
    /// </summary>
    public class ApplicationDefinitionFlyoutItem : ApplicationDefinitionUiItem
    {

        public static string PROP_LABEL = "Label";
        public static string PROP_TOOLTIP = "Tooltip";

        public static string PROP_IMAGEURL = "ImageUrl";
        public static string PROP_IMAGECLASS = "ImageClass";

        private ApplicationDefinitionUiItemCollection subItems;
        private string label;
        private string tooltip;
        private string imageUrl;
        private string imageClass;

        /// <summary>
        /// The sub-item collection is given its parent item and registered as a child before any
        /// items arrive.
        /// </summary>
        public ApplicationDefinitionFlyoutItem()
        {
            subItems = new ApplicationDefinitionUiItemCollection();
            subItems.ParentItem = this;
            RegisterChild(subItems);
        }

        public ApplicationDefinitionUiItemCollection SubItems
        {
            get
            {
                return subItems;
            }
        }

        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                SetProperty(ref label, value, PROP_LABEL);
            }
        }

        public string Tooltip
        {
            get
            {
                return tooltip;
            }
            set
            {
                SetProperty(ref tooltip, value, PROP_TOOLTIP);
            }
        }

        public string ImageUrl
        {
            get
            {
                return imageUrl;
            }
            set
            {
                SetProperty(ref imageUrl, value, PROP_IMAGEURL);
            }
        }

        public string ImageClass
        {
            get
            {
                return imageClass;
            }
            set
            {
                SetProperty(ref imageClass, value, PROP_IMAGECLASS);
            }
        }

        /// <summary>
        /// Deep copy: the scalar fields go through the setters, and every sub item is cloned into
        /// the copy's own collection, so nested flyouts are copied to any depth.
        /// </summary>
        public override ApplicationDefinitionUiItem Clone()
        {
            ApplicationDefinitionFlyoutItem clone = new ApplicationDefinitionFlyoutItem();
            clone.Label = this.Label;
            clone.Tooltip = this.Tooltip;
            clone.ImageUrl = this.ImageUrl;
            clone.ImageClass = this.ImageClass;
            foreach (ApplicationDefinitionUiItem item in this.SubItems)
            {
                // Clone is virtual, so each sub item is copied as its own class.
                clone.SubItems.Add(item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Creates a FlyoutItemType and lets GetXmlParams fill it. That override does not call the
        /// base GetXmlParams.
        /// </summary>
        public override object GetAsXmlObject()
        {
            FlyoutItemType xmlObject = new FlyoutItemType();
            GetXmlParams(xmlObject);
            return xmlObject;
        }

        protected override void GetXmlParams(Object xmlObject)
        {
            // Only a FlyoutItemType is filled. Sub items are written through their collection, and
            // Function is fixed to Flyout.
            if (xmlObject != null && (xmlObject is FlyoutItemType))
            {
                ((FlyoutItemType)xmlObject).Label = label;
                ((FlyoutItemType)xmlObject).Tooltip = tooltip;
                ((FlyoutItemType)xmlObject).ImageUrl = imageUrl;
                ((FlyoutItemType)xmlObject).ImageClass = imageClass;
                ((FlyoutItemType)xmlObject).Item = subItems.GetXMLItems();
                ((FlyoutItemType)xmlObject).Function = UiItemFunctionType.Flyout;
            }
        }

        /// <summary>
        /// The base reads its part first. Then the flyout fields are copied directly, without
        /// change events, and the sub items are rebuilt from the XML item array.
        /// </summary>
        public override void SetFromXmlObject(object xmlObject)
        {
            base.SetFromXmlObject(xmlObject);
            if (xmlObject != null && (xmlObject is FlyoutItemType))
            {
                FlyoutItemType xmlFlyoutItem = xmlObject as FlyoutItemType;
                label = xmlFlyoutItem.Label;
                tooltip = xmlFlyoutItem.Tooltip;
                imageUrl = xmlFlyoutItem.ImageUrl;
                imageClass = xmlFlyoutItem.ImageClass;
                subItems.SetFromXML(xmlFlyoutItem.Item);
            }
        }

        /// <summary>
        /// Starts with the base test, then checks direct sub items and recurses into nested
        /// flyouts, stopping at the first hit. Example: an item two flyouts deep is found through
        /// the inner flyout's Contains.
        /// </summary>
        public override bool Contains(ApplicationDefinitionUiItem item)
        {
            bool contains = base.Contains(item); // helps to rule out simple cases
            if (!contains) // search sub items
            {
                foreach (ApplicationDefinitionUiItem subItem in SubItems)
                {
                    // Reference comparison: a separate item with equal fields does not count.
                    if (subItem == item)
                    {
                        contains = true;
                        break;
                    }
                    if (subItem is ApplicationDefinitionFlyoutItem && subItem.Contains(item))
                    {
                        contains = true;
                        break;
                    }
                }
            }
            return contains;
        }
    }
    /// <summary>
    /// Implementation of custom content for the "Invoke Script" command.
    /// </summary>
    public class ApplicationDefinitionInvokeScriptCustomContent : ApplicationDefinitionCustomContent
    {
        public const string PROP_TARGET = "Target";
        public const string PROP_SCRIPT = "Script";

        private string script;
        private string target;

        public ApplicationDefinitionInvokeScriptCustomContent()
        {
            // The script starts as the empty string and the target stays null, so a new instance
            // writes an empty Target element.
            script = "";
        }

        public string Script
        {
            get
            {
                return script;
            }
            set
            {
                SetProperty(ref script, value, PROP_SCRIPT);
            }
        }

        public string Target
        {
            get
            {
                return target;
            }
            set
            {
                SetProperty(ref target, value, PROP_TARGET);
            }
        }

        /// <summary>
        /// Script and Target fill the fields by exact, case-sensitive element name. All other
        /// elements stay as raw custom elements and are written back after these two.
        /// </summary>
        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement element in elements)
                {
                    if (PROP_SCRIPT == element.Name)
                    {
                        this.script = element.InnerText;
                    }
                    else if (PROP_TARGET == element.Name)
                    {
                        this.target = element.InnerText;
                    }
                    else
                    {
                        customElements.Add(element);
                    }
                }
            }
        }

        /// <summary>
        /// Always emits Script, then Target, even when they are empty, in a new document on each
        /// call.
        /// </summary>
        protected override List<XmlElement> GetAdditionalElements()
        {
            List<XmlElement> list = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();
            list.Add(CreateElement(doc, PROP_SCRIPT, script));
            list.Add(CreateElement(doc, PROP_TARGET, target));
            return list;
        }
    }
}
