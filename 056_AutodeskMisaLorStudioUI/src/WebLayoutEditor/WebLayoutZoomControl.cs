/*
 * Defines a web layout control whose XML form is a new ZoomControlType, filled in by the inherited
 * SetXMLParams before it is returned.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutZoomControl : WebLayoutControl
    {
        public WebLayoutZoomControl()
        {
        }

        public override object GetXMLObject()
        {
            ZoomControlType zoomControl = new ZoomControlType();
            SetXMLParams(zoomControl);
            return zoomControl;
        }
    }
}
