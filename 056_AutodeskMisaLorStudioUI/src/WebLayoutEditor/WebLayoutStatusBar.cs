/*
 * A web layout status bar element whose XML form is a StatusBarType filled in by the inherited
 * SetXMLParams.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutStatusBar : WebLayoutControl
    {
        public WebLayoutStatusBar()
        {

        }


        public override object GetXMLObject()
        {
            StatusBarType statusBar = new StatusBarType();
            this.SetXMLParams(statusBar);
            return statusBar;
        }
    }
}
