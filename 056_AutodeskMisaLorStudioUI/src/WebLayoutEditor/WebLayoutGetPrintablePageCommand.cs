/*
 * Models the command that asks the viewer for a printable page, writing itself as a
 * GetPrintablePageCommandType that holds only the fields the targeted base command fills in.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Command that opens a printable page of the current map view.
    /// </summary>
    public class WebLayoutGetPrintablePageCommand : WebLayoutTargetedCommand
    {
        public WebLayoutGetPrintablePageCommand()
        {
            Initialize();
        }

        public override string GetActionString()
        {
            return "GetPrintablePage";
        }

        public override object GetXMLObject()
        {
            GetPrintablePageCommandType xmlObject = new GetPrintablePageCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }
    }
}
