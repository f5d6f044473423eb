/*
 * Adds Print and record navigation pictures; each read returns a new application-icon bitmap.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image Print => GetIconAsImage("Print");

        /// <summary>
        /// MoveFirst, MoveNext, MovePrevious and MoveLast all yield identical images.
        /// </summary>
        public static Image MoveFirst => GetIconAsImage("MoveFirst");

        public static Image MoveNext => GetIconAsImage("MoveNext");

        public static Image MovePrevious => GetIconAsImage("MovePrevious");

        public static Image MoveLast => GetIconAsImage("MoveLast");
    }
}
