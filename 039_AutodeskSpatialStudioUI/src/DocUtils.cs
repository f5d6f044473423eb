/*
 * Returns the active document's hash code as a key, or null when there is no document manager or
 * no active document.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace Autodesk.Spatial.Studio.UI
{
    public static class DocUtils
    {
        public static int? CurrentDocHashCode
        {
            get
            {
                if (Application.DocumentManager == null) return null;
                var aDoc = Application.DocumentManager.MdiActiveDocument;
                if (aDoc == null) return null;
                return aDoc.GetHashCode();
            }
        }
    }
}
