/*
 * Adds Up and Down, each read returning a new application-icon bitmap.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image Up => GetIconAsImage("Up");

        public static Image Down => GetIconAsImage("Down");
    }
}
