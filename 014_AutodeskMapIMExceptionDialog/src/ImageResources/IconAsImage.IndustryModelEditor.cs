/*
 * Adds NewRecord and PositionFinder; each read builds a separate bitmap that the caller owns.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image NewRecord => GetIconAsImage("NewRecord");
        public static Image PositionFinder => GetIconAsImage("PositionFinder");
    }
}
