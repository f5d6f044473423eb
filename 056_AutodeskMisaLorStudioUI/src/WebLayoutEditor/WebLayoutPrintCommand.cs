/*
 * Models a custom command that holds a collection of print layouts and maps it to and from
 * PrintCommandType. The populate flag is handed straight to the collection's constructor. The
 * layouts are written after the base fields, and read after the base part.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Command that prints the map with one of the chosen print layouts. Built with populate true,
    /// it starts with every print layout of the library.
    /// </summary>
    public class WebLayoutPrintCommand : WebLayoutCustomCommand
    {
        private WebLayoutPrintLayoutCollection printLayouts;

        public WebLayoutPrintCommand(bool populate)
            : base()
        {
            // The collection is created and registered as a child before Initialize runs, so it
            // already exists and is registered when Initialize is called.
            printLayouts = new WebLayoutPrintLayoutCollection(populate);
            RegisterChild(printLayouts);
            Initialize();
        }

        public override string GetActionString()
        {
            return "Print";
        }

        public WebLayoutPrintLayoutCollection PrintLayouts
        {
            get { return printLayouts; }
        }

        public override object GetXMLObject()
        {
            PrintCommandType xmlObject = new PrintCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            // The base fields go in first, and PrintLayout is then filled from the collection.
            base.GetXMLParams(xmlObject);
            if (xmlObject is PrintCommandType)
            {
                ((PrintCommandType)xmlObject).PrintLayout = printLayouts.GetXMLItems();
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if (xmlObject is PrintCommandType)
            {
                // The collection is refilled from the XML list only when the object is a
                // PrintCommandType. Otherwise only the base part is read.
                printLayouts.SetFromXML(((PrintCommandType)xmlObject).PrintLayout);
            }
        }
    }
}
