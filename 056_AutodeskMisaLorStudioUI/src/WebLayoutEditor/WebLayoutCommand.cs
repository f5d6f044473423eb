using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Handles storage and manipulation for web layout commands
    /// </summary>
    public abstract class WebLayoutCommand : WebLayoutModelObject
    {
        /// <summary>
        /// GetDraggedCommand only accepts drag data stored under this exact format name.
        /// </summary>
        public const string DRAGDROP_FORMAT = "Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommand";

        public static string PROP_NAME = "Name";
        public static string PROP_LABEL = "Label";
        public static string PROP_TOOLTIP = "Tooltip";
        public static string PROP_DESCRIPTION = "Description";
        public static string PROP_IMAGEURL = "ImageURL";
        public static string PROP_DISABLEDIMAGEURL = "DisabledImageURL";
        public static string PROP_TARGETVIEWER = "TargetViewer";

        private string name;
        private string label;
        private string tooltip;
        private string description;
        private string imageURL;
        private string disabledImageURL;

        protected WebLayoutCommand()
        {
        }

        public abstract string GetActionString();
        public abstract object GetXMLObject();
        public abstract bool IsEditable();

        /// <summary>
        /// Defaults come from localized strings keyed
        /// "WebLayoutCommand.&lt;action&gt;.&lt;property&gt;". For example, ViewOptions and Label
        /// give "WebLayoutCommand.ViewOptions.Label". This calls the abstract GetActionString, so
        /// subclasses call it from their own constructor. Fields are assigned directly, not through
        /// SetProperty.
        /// </summary>
        protected void Initialize() {
            string strActionString = this.GetActionString();
            string strPropPath = "WebLayoutCommand." + strActionString + ".";
            this.name = LocalizedStrings.GetString(strPropPath + PROP_NAME);
            this.label = LocalizedStrings.GetString(strPropPath + PROP_LABEL);
            this.imageURL = LocalizedStrings.GetString(strPropPath + PROP_IMAGEURL);
            this.disabledImageURL = LocalizedStrings.GetString(strPropPath + PROP_DISABLEDIMAGEURL);
            this.description = LocalizedStrings.GetString(strPropPath + PROP_DESCRIPTION);
            this.tooltip = LocalizedStrings.GetString(strPropPath + PROP_TOOLTIP);
        }

        //elements that nest a commandtype have a type attribute for the type of the command,
        //so 
        //  <Command xsi:type="SearchCommandType">
        //    <Name>Search</Name>
        //    <Tooltip>Search Map</Tooltip>
        //    <Label>Search</Label>
        //
        //is equivalent to
        //
        //  <Command xsi:type="CommandType">
        //    <Name>Search</Name>
        //    <Tooltip>Search Map</Tooltip>
        //    <Label>Search</Label>
        //    <Action>SearchCommand</Action>

        public string GetCommandType() {
            // This returns the localized default name for the action, not the current Name
            // property, so renaming a command does not change it.
            string strActionString = this.GetActionString();
            string strPropPath = "WebLayoutCommand." + strActionString + "." + PROP_NAME;
            return LocalizedStrings.GetString(strPropPath);
        }

        /// <summary>
        /// This gives the same value as GetCommandType.
        /// </summary>
        public string ReferenceName {
            get {
                string strPropPath = "WebLayoutCommand." + this.GetActionString() + ".";
                return LocalizedStrings.GetString(strPropPath + PROP_NAME);
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name {            
            set { SetProperty(ref name, value, PROP_NAME); }
            get { return name; }
        }

        /// <summary>
        /// Label
        /// </summary>
        public string Label {            
            set { SetProperty(ref label, value, PROP_LABEL); }
            get { return label; }
        }

        /// <summary>
        /// Tooltip
        /// </summary>
        public string Tooltip {            
            set { SetProperty(ref tooltip, value, PROP_TOOLTIP); }
            get { return tooltip; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description {     
            set { SetProperty(ref description, value, PROP_DESCRIPTION); }
            get { return description; }
        }

        /// <summary>
        /// ImageURL
        /// </summary>
        public string ImageURL {            
            set { SetProperty(ref imageURL, value, PROP_IMAGEURL); }
            get { return imageURL; }
        }

        /// <summary>
        /// DisabledImageURL
        /// </summary>
        public string DisabledImageURL {            
            set { SetProperty(ref disabledImageURL, value, PROP_DISABLEDIMAGEURL); }
            get { return disabledImageURL; }
        }

        /// <summary>
        /// subclass may optionally provide a TargetViewer (used to set the
        /// TargetViewer on the custom commands)
        /// </summary>
        public virtual TargetViewerType TargetViewer {
            // The base setter discards the value, so SetXMLObject's TargetViewer assignment has no
            // effect unless a subclass overrides this. The base getter always writes All.
            set { }
            get {
                return TargetViewerType.All;
            }
        }

        /// <summary>
        /// Creates a command of the specified subclass type from an XML object
        /// </summary>
        public static WebLayoutCommand FromXMLObject(object xmlObject) {
            // The first matching test wins, so an object that passes several of these tests gets
            // the earlier command class. Null, or any type not listed, returns null.
            WebLayoutCommand cmd = null;

            //since we're deserializing an actual XML type, we can use that instead,
            //as there is a 1:1 relationship between XML types and commands
            if (xmlObject is InvokeURLCommandType)
                cmd = new WebLayoutInvokeURLCommand();
            else if (xmlObject is SearchCommandType)
                cmd = new WebLayoutSearchCommand();
            else if (xmlObject is BufferCommandType)
                cmd = new WebLayoutBufferCommand();
            else if (xmlObject is MeasureCommandType)
                cmd = new WebLayoutMeasureCommand();
            else if (xmlObject is ViewOptionsCommandType)
                cmd = new WebLayoutViewOptionsCommand();
            else if (xmlObject is GetPrintablePageCommandType)
                cmd = new WebLayoutGetPrintablePageCommand();
            else if (xmlObject is SelectWithinCommandType)
                cmd = new WebLayoutSelectWithinCommand();
            else if (xmlObject is PrintCommandType)
                cmd = new WebLayoutPrintCommand(false);
            else if (xmlObject is InvokeScriptCommandType)
                cmd = new WebLayoutInvokeScriptCommand();
            else if (xmlObject is HelpCommandType)
                cmd = new WebLayoutHelpCommand();
            else if (xmlObject is BasicCommandType)
                cmd = new WebLayoutBasicCommand();

            // Subclass constructors have already filled the localized defaults. SetXMLObject then
            // overwrites them with the XML values.
            if (cmd != null)
                cmd.SetXMLObject(xmlObject);

            return cmd;
        }

        protected virtual void GetXMLParams(object xmlObject) {
            if (xmlObject != null && xmlObject is CommandType) {
                CommandType cmd = xmlObject as CommandType;
                // Every field is copied, including nulls, so unset values stay unset in the XML.
                cmd.Name = this.name;
                cmd.Label = this.label;
                cmd.Tooltip = this.tooltip;

                cmd.ImageURL = this.imageURL;
                cmd.Description = this.description;
                cmd.DisabledImageURL = this.disabledImageURL;

                cmd.TargetViewer = this.TargetViewer;
            }
        }

        public virtual void SetXMLObject(object xmlObject) {
            if (xmlObject != null && xmlObject is CommandType) {
                CommandType cmd = (CommandType)xmlObject;
                // Loading assigns fields directly and bypasses SetProperty.
                this.name = cmd.Name;
                this.label = cmd.Label;
                this.tooltip = cmd.Tooltip;

                this.imageURL = cmd.ImageURL;
                this.description = cmd.Description;
                this.disabledImageURL = cmd.DisabledImageURL;

                this.TargetViewer = cmd.TargetViewer;
            }
        }

        /// <summary>
        /// try and get a command from a Drag/Drop event using our internal
        /// drag/drop format
        /// </summary>
        public static WebLayoutCommand GetDraggedCommand(DragEventArgs e) {
            WebLayoutCommand cmd = null;
            if (e.Data.GetDataPresent(DRAGDROP_FORMAT)) //NOXLATE
            {
                // If data is present under this format, the cast throws when it is not a
                // WebLayoutCommand. If no data is present under it, the result is null.
                cmd = (WebLayoutCommand)e.Data.GetData(DRAGDROP_FORMAT);
            }
            return cmd;
        }

        /// <summary>
        /// Clone the current command
        /// </summary>
        public WebLayoutCommand Clone() {
            // Copying round-trips through XML. The clone holds only what GetXMLObject writes, and
            // it is null for a type FromXMLObject does not map.
            object xmlObject = this.GetXMLObject();
            return WebLayoutCommand.FromXMLObject(xmlObject);
        }        
    }

    /// <summary>
    /// Command that can easily be subclassed by custom commands
    /// (ViewOptions, Print, etc those that all have the same XML format)
    /// </summary>
    public abstract class WebLayoutCustomCommand : WebLayoutCommand {
        /// <summary>
        /// All the built in custom commands - this acts as a registry 
        /// </summary>
        public static WebLayoutCommandCollection CUSTOM_COMMANDS = WebLayoutCustomCommand.GetCustomCommands();
        
        /// <summary>
        /// custom commands that can be added in the palette but don't allow editing
        /// of certain properties
        /// </summary>
        public static WebLayoutCommandCollection CUSTOM_DEFAULTABLE_COMMANDS = WebLayoutCustomCommand.GetCustomDefaultableCommands();

        /// <summary>
        /// get the list of all built-in custom command types 
        /// </summary>
        public static WebLayoutCommandCollection GetCustomCommands() {
            // Each call builds new instances, and each constructor loads its localized defaults.
            return new WebLayoutCommandCollection() {
                new WebLayoutSearchCommand(),
                new WebLayoutInvokeURLCommand(),
                new WebLayoutInvokeScriptCommand(),
                new WebLayoutBufferCommand(),
                new WebLayoutSelectWithinCommand(),
                new WebLayoutPrintCommand(false),
                new WebLayoutMeasureCommand(),
                new WebLayoutViewOptionsCommand(),
                new WebLayoutGetPrintablePageCommand(),
                new WebLayoutHelpCommand()                
            };
        }

        /// <summary>
        /// the list of built-in custom commands whose properties
        /// cannot be edited
        /// </summary>
        public static WebLayoutCommandCollection GetCustomDefaultableCommands() {
            // Print is built with true here and with false in the full registry.
            return new WebLayoutCommandCollection() {
                new WebLayoutBufferCommand(),
                new WebLayoutSelectWithinCommand(),
                new WebLayoutPrintCommand(true),
                new WebLayoutMeasureCommand(),
                new WebLayoutViewOptionsCommand(),
                new WebLayoutGetPrintablePageCommand(),                
                new WebLayoutHelpCommand()
            };
        }

        public WebLayoutCustomCommand() : base() {
        }

        public override bool IsEditable() {
            // A command is editable exactly when GetCommand on the non-editable list returns null
            // for the current Name. The lookup uses Name, which can be edited, so renaming can
            // change the result.
            return WebLayoutCustomCommand.CUSTOM_DEFAULTABLE_COMMANDS.GetCommand(this.Name) == null;
        }
    }

    /// <summary>
    /// Default commands have a Target and TargetFrame
    /// </summary>
    public abstract class WebLayoutTargetedCommand : WebLayoutCustomCommand {
        public static string PROP_TARGET = "Target";
        public static string PROP_TARGETFRAME = "TargetFrame";

        private string targetFrame;
        private TargetType target;

        /// <summary>
        /// The RedirectTarget attribute specifies the name of a frame to open.
        /// 
        /// The name specified in this attribute overrides the name specified 
        /// in the TargetFrame attribute.
        /// </summary>
        public string TargetFrame {
            set { SetProperty(ref targetFrame, value, PROP_TARGETFRAME); }
            get { return targetFrame; }
        }

        /// <summary>
        /// Target frame of the action
        /// </summary>
        public TargetType Target {
            set { SetProperty(ref target, value, PROP_TARGET); }
            get { return target; }
        }

        public WebLayoutTargetedCommand() : base() {            
        }

        protected override void GetXMLParams(object xmlObject) {
            base.GetXMLParams(xmlObject);
            // Target fields are written only when the XML object is a TargetedCommandType.
            // Otherwise only the base fields are filled.
            if (xmlObject != null && xmlObject is TargetedCommandType) {
                TargetedCommandType cmd = xmlObject as TargetedCommandType;
                cmd.Target = this.target;
                cmd.TargetFrame = this.targetFrame;
            }            
        }

        public override void SetXMLObject(object xmlObject) {
            // The base runs first, so the common command fields are loaded before the target
            // fields.
            base.SetXMLObject(xmlObject);
            if (xmlObject != null) {
                TargetedCommandType cmd = (TargetedCommandType)xmlObject;
                this.target = cmd.Target;
                this.targetFrame = cmd.TargetFrame;
            }            
        }
    } 

    #region derived command classes

    /// <summary>
    /// View options command with target/targetFrame
    /// </summary>
    public class WebLayoutViewOptionsCommand : WebLayoutTargetedCommand {
        public WebLayoutViewOptionsCommand() : base() {
            // This is called here rather than in the base constructor. GetActionString is then
            // answered by this class and loads the "ViewOptions" defaults.
            this.Initialize();
        }

        public override string GetActionString() { 
            return "ViewOptions"; 
        }

        public override object GetXMLObject() {
            ViewOptionsCommandType command = new ViewOptionsCommandType();
            // Virtual dispatch fills both the common fields and Target/TargetFrame on the new XML
            // object.
            this.GetXMLParams(command);
            return command;
        }
    }
    #endregion
}
