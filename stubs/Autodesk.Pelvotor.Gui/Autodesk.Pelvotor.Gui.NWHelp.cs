// Stands in for the 3D-model host's help viewer. The host's help files cannot be had: a help
// request shows nothing.
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui
{
    public static partial class NWHelp
    {
        public static string DefaultHelpFile
        {
            get { return "help"; }
        }

        public static void ShowHelp(IHelp help)
        {
        }
    }
}
