/*
 * Exposes named pictures as static properties. Each read calls GetIconAsImage with the name, which
 * strips any extension and resolves it through Icons.GetWindowIcon, so every property here yields
 * a new bitmap of the system application icon that the caller owns.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        /// <summary>
        /// Warning is not one of the IconNames, so it takes the fallback branch of GetWindowIcon.
        /// </summary>
        public static Image Warning => GetIconAsImage("Warning");
        // The document settings pages' pictures and the job settings' expander.
        public static Image DocumentGeneralSettings => GetIconAsImage("DocumentGeneralSettings");
        public static Image DocumentModuleSettings => GetIconAsImage("DocumentModuleSettings");
        public static Image DocumentUnitsSettings => GetIconAsImage("DocumentUnitsSettings");
        public static Image DocumentSpatialSetting => GetIconAsImage("DocumentSpatialSetting");
        public static Image DocumentJobSettings => GetIconAsImage("DocumentJobSettings");
        public static Image ExpanderCollapse => GetIconAsImage("ExpanderCollapse");
        public static Image ExpanderExpand => GetIconAsImage("ExpanderExpand");
        // The label form's offset arrows and the logical topology form's connectivity picture.
        public static Image ArrowHorizontal => GetIconAsImage("ArrowHorizontal");
        public static Image ArrowVertical => GetIconAsImage("ArrowVertical");
        public static Image ConnectivitySymbol => GetIconAsImage("ConnectivitySymbol");
    }
}
