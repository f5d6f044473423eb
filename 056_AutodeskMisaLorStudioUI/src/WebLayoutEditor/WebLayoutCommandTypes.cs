/*
 * Defines three kinds of web layout command, each mapped to and from a generated XML type: one
 * invokes a URL with a layer set and extra parameters, one opens a help URL, and one wraps a fixed
 * basic action. Each constructor registers any child collections and then calls Initialize, and
 * property setters go through SetProperty with a property-name constant. Writing XML is two steps:
 * GetXMLObject creates the XML type and GetXMLParams fills it after the base class has written the
 * shared fields. Reading lets the base read first, then copies type-specific values only when the
 * object is the expected XML type. The URL and help commands read into backing fields directly,
 * while the basic command assigns through its Action property.
 */
using System;
using System.Text;

using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;


namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutInvokeURLCommand : WebLayoutTargetedCommand
    {
        public static string PROP_URL = "URL";
        public static string PROP_DISABLEIFSELECTIONEMPTY = "DisableIfSelectionEmpty";
        // property defaults
        private TargetViewerType targetViewer = TargetViewerType.All;
        private string url;
        private bool disableIfSelectionEmpty = true;
        // childern
        private WebLayoutLayerCollection layers = new WebLayoutLayerCollection();
        private WebLayoutParameterPairCollection additionalParams = new WebLayoutParameterPairCollection();

        public WebLayoutInvokeURLCommand()
            : base()
        {
            // Both collections are registered with the base class as children before Initialize
            // runs, which is the last step of every constructor in this file.
            RegisterChild(layers);
            RegisterChild(additionalParams);
            Initialize();
        }
        public override string GetActionString()
        {
            return "InvokeURL";
        }
        public override TargetViewerType TargetViewer
        {
            get { return targetViewer; }
            // The target is stored on this command with a default of All, and the change is raised
            // under the shared base-class property name rather than one of this class's own.
            set { SetProperty(ref targetViewer, value, WebLayoutCommand.PROP_TARGETVIEWER); }
        }
        public string URL
        {
            get { return url; }
            set { SetProperty(ref url, value, PROP_URL); }
        }
        public bool DisableIfSelectionEmpty
        {
            get { return disableIfSelectionEmpty; }
            set { SetProperty(ref disableIfSelectionEmpty, value, PROP_DISABLEIFSELECTIONEMPTY); }
        }
        public WebLayoutLayerCollection Layers
        {
            get { return layers; }
        }
        public WebLayoutParameterPairCollection AdditionalParams
        {
            get { return additionalParams; }
        }
        public override object GetXMLObject()
        {
            InvokeURLCommandType XMLObject = new InvokeURLCommandType();
            GetXMLParams(XMLObject);
            return XMLObject;
        }
        public override void SetXMLObject(object xmlObject)
        {
            // The base class reads the shared command fields first. An object of any other XML
            // type leaves the layers, parameters, URL and flag unchanged.
            base.SetXMLObject(xmlObject);
            if ((xmlObject != null) && (xmlObject is InvokeURLCommandType))
            {
                InvokeURLCommandType InvokeURLCommand = (InvokeURLCommandType)xmlObject;
                additionalParams.SetFromXML(InvokeURLCommand.AdditionalParameter);
                layers.SetFromXML(InvokeURLCommand.LayerSet);
                // An empty URL in the XML becomes null, which matches the write side, so an unset
                // URL and a blank one are the same state after a round trip.
                url = InvokeURLCommand.URL == string.Empty ? null : InvokeURLCommand.URL;
                disableIfSelectionEmpty = InvokeURLCommand.DisableIfSelectionEmpty;
            }
        }
        protected override void GetXMLParams(object xmlObject)
        {
            base.GetXMLParams(xmlObject);
            if ((xmlObject != null) && (xmlObject is InvokeURLCommandType))
            {
                InvokeURLCommandType InvokeURLCommand = xmlObject as InvokeURLCommandType;
                // A null URL is written as an empty string, so the XML never gets a null URL from
                // this command.
                InvokeURLCommand.URL = URL == null ? string.Empty : URL;
                InvokeURLCommand.LayerSet = layers.GetXMLItems();
                InvokeURLCommand.AdditionalParameter = additionalParams.GetXMLItems();
                InvokeURLCommand.DisableIfSelectionEmpty = disableIfSelectionEmpty; 
            }
        }
    }
    
    public class WebLayoutHelpCommand : WebLayoutTargetedCommand
    {
        public static string PROP_URL = "URL";
        // defaults
        private string url;

        public WebLayoutHelpCommand()
            : base()
        {
            Initialize();
        }

        public string URL
        {
            get { return url; }
            set { SetProperty(ref url, value, PROP_URL); }
        }
        public override string GetActionString()
        {
            return "Help";
        }
        public override object GetXMLObject()
        {
            HelpCommandType XMLObject = new HelpCommandType();
            GetXMLParams(XMLObject);
            return XMLObject;
        }
        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if ((xmlObject != null) && (xmlObject is HelpCommandType))
            {
                HelpCommandType Help = (HelpCommandType)xmlObject;
                // Unlike the invoke command, the help URL is copied exactly as it is, with no
                // mapping between empty and null.
                url = Help.URL;
            }
        }
        protected override void GetXMLParams(object xmlObject)
        {
            base.GetXMLParams(xmlObject);
            if ((xmlObject != null) && (xmlObject is HelpCommandType))
            {
                HelpCommandType Help = xmlObject as HelpCommandType;
                // Runs after the base has written the shared fields, so only the URL is added
                // here.
                Help.URL = url; 
            }
        }
    }
    
    /// <summary>
    /// A command whose target viewer comes from its action alone; the other properties and the XML
    /// shape follow the same pattern as the other commands.
    /// </summary>
    public class WebLayoutBasicCommand : WebLayoutCommand
    {
        public const string PROP_ACTION = "Action";
        public const BasicCommandActionType DEFAULT_ACTION = BasicCommandActionType.Select;

        // predefined commands
        public static WebLayoutCommandCollection BASIC_COMMANDS = GetBasicCommands();
        /// <summary>
        /// Creates one command for each value that Enum.GetValues returns for
        /// BasicCommandActionType. The static BASIC_COMMANDS list is built from this once and is
        /// used by IsEditable.
        /// </summary>
        public static WebLayoutCommandCollection GetBasicCommands()
        {
            WebLayoutCommandCollection basicCommands = new WebLayoutCommandCollection();
            Array enumValues = Enum.GetValues(typeof(BasicCommandActionType));
            foreach (BasicCommandActionType action in enumValues)
            {
                basicCommands.Add(new WebLayoutBasicCommand(action));
            }
            return basicCommands;
        }

        // properties
        private BasicCommandActionType action = BasicCommandActionType.Select;
        public BasicCommandActionType Action
        {
            get { return action; }
            set { SetProperty(ref action, value, PROP_ACTION); }
        }
        public WebLayoutBasicCommand()
            : base()
        {
            // With no action given, the command defaults to Select, the same as the field
            // initializer and DEFAULT_ACTION.
            action = BasicCommandActionType.Select;
            Initialize();
        }
        public WebLayoutBasicCommand(BasicCommandActionType action)
            : base()
        {
            this.action = action;
            Initialize();
        }
        public override TargetViewerType TargetViewer
        {
            // The setter ignores its value, so the target cannot be changed. Each read works it
            // out again from the current action.
            get { return GetTarget(); }
            set { }
        }
        public override string GetActionString()
        {
            return Enum.GetName(typeof(BasicCommandActionType), action);
        }
        /// <summary>
        /// Zoom and CopyMap are limited to the Dwf viewer, and every other action targets All. For
        /// example, Select gives All.
        /// </summary>
        private TargetViewerType GetTarget()
        {
            TargetViewerType result = TargetViewerType.All;
            switch (action)
            {
                case BasicCommandActionType.Zoom:
                case BasicCommandActionType.CopyMap:
                    result = TargetViewerType.Dwf;
                    break;
                default:
                    result = TargetViewerType.All;
                    break;
            }
            return result;
        }
        public static string GetActionName(BasicCommandActionType action)
        {
            String actionType = Enum.GetName(typeof(BasicCommandActionType), action);
            String defaultName = WebLayoutCommand.PROP_NAME;
            // The key has the form "WebLayoutCommand.<action>.<PROP_NAME>". For Select it starts
            // with "WebLayoutCommand.Select.", and the localized text for that key is returned.
            string prefix = "WebLayoutCommand." + actionType + ".";
            return LocalizedStrings.GetString(prefix + defaultName);
        }
        public override object GetXMLObject()
        {
            BasicCommandType XMLObject = new BasicCommandType();
            GetXMLParams(XMLObject);
            return XMLObject;
        }
        protected override void GetXMLParams(object xmlObject)
        {
            base.GetXMLParams(xmlObject);
            if ((xmlObject != null) && (xmlObject is BasicCommandType))
            {
                BasicCommandType BasicCommand = xmlObject as BasicCommandType;
                BasicCommand.Action = action;
            }
        }
        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if ((xmlObject != null) && (xmlObject is BasicCommandType))
            {
                BasicCommandType BasicCommand = xmlObject as BasicCommandType;
                // This assigns through the Action property, unlike the other commands' XML
                // readers, so the change goes through SetProperty.
                this.Action = BasicCommand.Action;
            }
        }
        public override Boolean IsEditable()
        {
            // A command is editable only when its Name does not match any predefined basic
            // command's name.
            return (BASIC_COMMANDS.GetCommand(this.Name) == null);
        }
    }
}
