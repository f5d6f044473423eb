/*
 * Adds attribute, highlight, zoom and selection pictures; each read builds a new bitmap through
 * GetIconAsImage.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image Attributes => GetIconAsImage("Attributes");
        public static Image HighlightFeature => GetIconAsImage("HighlightFeature");
        public static Image Unhighlight => GetIconAsImage("Unhighlight");
        public static Image ZoomInSelected => GetIconAsImage("ZoomInSelected");
        /// <summary>
        /// SelectEnd is declared in another part of this same partial class.
        /// </summary>
        public static Image SelectStart => GetIconAsImage("SelectStart");
        public static Image SelectIntermediate => GetIconAsImage("SelectIntermediate");
    }
}
