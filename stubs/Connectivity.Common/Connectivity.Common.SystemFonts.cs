// Stands in for the document-server client host's shared fonts (Connectivity.Common): the fonts its
// dialogs, menus, message boxes, status bar and tooltips are drawn with.
using System.Drawing;

namespace Connectivity.Common
{
    public static partial class SystemFonts
    {
        public static Font IconTitleFont { get; set; }
        public static Font MenuFont { get; set; }
        public static Font MessageBoxFont { get; set; }
        public static Font StatusFont { get; set; }
        public static Font TooltipControllerFont { get; set; }
    }
}
