/*
 * Keeps web layout commands with unique names and converts them to and from their XML form. Names
 * are matched by exact string comparison with a linear scan.
 */
using Autodesk.MisaLor.Studio.UI.Command;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutCommandCollection : ModelObjectCollection
    {
        public WebLayoutCommandCollection()
        {
        }

        public void AddCommand(WebLayoutCommand command)
        {
            // A command whose name is already present is silently ignored, so the first command
            // with a given name wins.
            if (GetCommand(command.Name) == null)
            {
                Add(command);
            }
        }

        public WebLayoutCommand GetCommand(string name)
        {
            // Returns the first command with an equal name, or null when none matches.
            WebLayoutCommand result = null;
            foreach (WebLayoutCommand command in this)
            {
                if (command.Name == name)
                {
                    result = command;
                    break;
                }
            }
            return result;
        }

        public void RemoveCommand(string name)
        {
            WebLayoutCommand command = GetCommand(name);
            if (command != null)
            {
                Remove(command);
            }
        }

        public Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType[] GetXMLItems()
        {
            // An empty collection yields null rather than an empty array.
            Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType[] items = null;

            if (this.Count > 0)
            {
                items = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType[this.Count];
                int index = 0;
                foreach (WebLayoutCommand command in this)
                {
                    // Each command's XML object must be a CommandType, or the cast throws
                    // InvalidCastException.
                    items[index] = (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType)command.GetXMLObject();
                    index++;
                }
            }
            return items;
        }

        public void SetFromXML(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType[] xmlItems)
        {
            // The collection is always cleared, so a null array leaves it empty, and duplicate
            // names in the XML keep only the first command.
            this.Clear();
            if (xmlItems != null)
            {
                foreach (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.CommandType xmlItem in xmlItems)
                {
                    WebLayoutCommand wlCommand = WebLayoutCommand.FromXMLObject(xmlItem);
                    AddCommand(wlCommand);
                }
            }
        }
    }
}
