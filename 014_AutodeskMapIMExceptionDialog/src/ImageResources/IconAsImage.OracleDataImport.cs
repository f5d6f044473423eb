/*
 * Adds link-state, label, record-editing, refresh and mapping pictures; each read returns a new
 * application-icon bitmap that the caller owns.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        /// <summary>
        /// Linked and NotLinked come out as identical images.
        /// </summary>
        public static Image Linked => GetIconAsImage("Linked");
        public static Image NotLinked => GetIconAsImage("NotLinked");
        public static Image AutoLink => GetIconAsImage("AutoLink");
        public static Image LabelDefinition => GetIconAsImage("LabelDefinition");
        public static Image EditRecord => GetIconAsImage("EditRecord");
        public static Image Refresh => GetIconAsImage("Refresh");
        public static Image Mapping => GetIconAsImage("Mapping");
    }
}
