/*
 * Adds connection, execution, file and clipboard pictures, each read returning a newly built
 * application-icon bitmap.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image Connect => GetIconAsImage("Connect");
        public static Image ConnectFeatures => GetIconAsImage("ConnectFeatures");
        public static Image Execute => GetIconAsImage("Execute");
        /// <summary>
        /// Open and Save are not the IconNames Core_OpenFolder and Core_Save, so they take
        /// GetWindowIcon's fallback branch.
        /// </summary>
        public static Image Open => GetIconAsImage("Open");
        public static Image Save => GetIconAsImage("Save");
        public static Image SaveAs => GetIconAsImage("SaveAs");
        public static Image Copy => GetIconAsImage("Copy");
        public static Image Cut => GetIconAsImage("Cut");
        public static Image Paste => GetIconAsImage("Paste");
        public static Image Delete => GetIconAsImage("Delete");
    }
}
