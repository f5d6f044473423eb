/*
 * Adds ToTop, ToBottom, Checkall and UncheckAll; each read returns a new application-icon bitmap
 * from GetIconAsImage.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image ToTop => GetIconAsImage("ToTop");
        public static Image ToBottom => GetIconAsImage("ToBottom");
        public static Image Checkall => GetIconAsImage("Checkall");
        public static Image UncheckAll => GetIconAsImage("UncheckAll");
    }
}
