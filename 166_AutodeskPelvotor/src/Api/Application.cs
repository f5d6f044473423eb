using Autodesk.Pelvotor.Api.ApplicationParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The application the API runs in: its strings, its plugins, its main document and the GUI the
    /// host hands in.
    /// </summary>
    public static partial class Application
    {
        private static readonly ApplicationResources s_resources = new ApplicationResources();
        private static readonly Document s_main_document = new Document();

        /// <summary>
        /// The strings of the application and its plugins, by key.
        /// </summary>
        public static ApplicationResources Resources
        {
            get { return s_resources; }
        }

        /// <summary>
        /// The document of the main window.
        /// </summary>
        public static Document MainDocument
        {
            get { return s_main_document; }
        }

        /// <summary>
        /// The document the user works in: the host has one document, the main window's.
        /// </summary>
        public static Document ActiveDocument
        {
            get { return s_main_document; }
        }

        /// <summary>
        /// The GUI the host handed in, or null when there is none.
        /// </summary>
        public static IApplicationGui Gui
        {
            get { return ApplicationImpl.Gui; }
        }
    }
}
