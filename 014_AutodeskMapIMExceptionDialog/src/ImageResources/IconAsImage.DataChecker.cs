/*
 * Adds NewDataCheck, EditDataCheck, DeleteDataCheck, ImportDataCheck and ExportDataCheck; each
 * read builds a fresh application-icon bitmap through GetIconAsImage.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image NewDataCheck => GetIconAsImage("NewDataCheck");
        public static Image EditDataCheck => GetIconAsImage("EditDataCheck");
        public static Image DeleteDataCheck => GetIconAsImage("DeleteDataCheck");
        public static Image ImportDataCheck => GetIconAsImage("ImportDataCheck");
        public static Image ExportDataCheck => GetIconAsImage("ExportDataCheck");
    }
}
