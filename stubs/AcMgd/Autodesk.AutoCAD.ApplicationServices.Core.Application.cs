// Stands in for the CAD host's application object (Autodesk.AutoCAD.ApplicationServices.Core.Application).
// Outside the host no documents are open: the document manager holds none until one is added, and
// the main window has no handle (dialogs get no owner).
namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static partial class Application
    {
        private static readonly DocumentCollection documentManager = new DocumentCollection();

        public static DocumentCollection DocumentManager
        {
            get { return documentManager; }
        }

        private static readonly Autodesk.AutoCAD.Windows.Window mainWindow = new Autodesk.AutoCAD.Windows.Window();

        /// <summary>The host's main window; outside the host there is none, so its handle is zero (no owner).</summary>
        public static Autodesk.AutoCAD.Windows.Window MainWindow
        {
            get { return mainWindow; }
        }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A host window, known by its handle.</summary>
    public class Window
    {
        public System.IntPtr Handle { get; set; }
    }
}
