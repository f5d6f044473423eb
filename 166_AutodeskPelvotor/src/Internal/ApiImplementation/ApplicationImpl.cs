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

        /// <summary>
        /// The viewer's own interactive resolver of file references, asked before the GUI; null when
        /// the host sets none.
        /// </summary>
        public static ResolveInteractiveImpl RoamerResolveImpl { get; set; }
    }
}
