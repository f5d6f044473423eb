/*
 * Declares an internal UITypeEditor subclass that overrides nothing.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    internal class ExternalEditor : UITypeEditor
    {
    }
}
