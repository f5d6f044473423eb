/*
 * A web layout UI item that points to a command by name and converts to and from the XML
 * CommandItemType. When it is written out, the item is marked with the Command function type. When
 * it is read, the base class state is loaded first and then the command name.
 */
using System.Text;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutCommandItem : WebLayoutUIItem
    {
        public static string PROP_COMMAND = "Command";
        public static string DEFAULT_NAME = LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.DefaultItemName");

        private string command;

        public WebLayoutCommandItem()
        {
        }

        internal WebLayoutCommandItem(BasicCommandActionType action)
        {
            // A basic command object is built only to obtain its Name, and only that name is kept.
            WebLayoutCommand basicCommand = new WebLayoutBasicCommand(action);
            this.command = basicCommand.Name;
        }

        internal WebLayoutCommandItem(WebLayoutCommand associatedCommand)
        {
            this.command = associatedCommand.Name;
        }

        public override WebLayoutUIItem Clone()
        {
            // Only the command name is copied, and it is set through the Command setter.
            return new WebLayoutCommandItem
            {
                Command = this.command
            };
        }

        public string Command
        {
            get { return command; }
            // Changes go through SetProperty under the PROP_COMMAND name.
            set { SetProperty(ref command, value, PROP_COMMAND); }
        }

        public override object GetXMLObject()
        {
            CommandItemType commandItem = new CommandItemType();
            GetXMLParams(commandItem);
            return commandItem;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            if (xmlObject != null && xmlObject is CommandItemType)
            {
                CommandItemType commandItem =  xmlObject as CommandItemType;
                commandItem.Command = this.Command;
                // The function is always set to Command, regardless of the source item.
                commandItem.Function = UIItemFunctionType.Command;
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if (xmlObject != null && xmlObject is CommandItemType)
            {
                CommandItemType commandItem = xmlObject as CommandItemType;
                // Assigned to the field directly, so SetProperty is not invoked while the item is
                // loaded from XML.
                this.command = commandItem.Command;
            }
        }
    }
}
