using Autodesk.Pelvotor.Api.ApplicationParts;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// The application state behind Autodesk.Pelvotor.Api.Application.
    /// </summary>
    public static partial class ApplicationImpl
    {
        private static IApplicationGui s_gui;

        public static IApplicationGui Gui
        {
            get { return s_gui; }
        }

        public static void SetGui(IApplicationGui gui)
        {
            s_gui = gui;
        }
    }
}
