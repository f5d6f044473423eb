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

        /// <summary>Shows a WPF window modeless over the host's main window (none here): the window is shown and the call returns.</summary>
        public static void ShowModelessWindow(System.Windows.Window formToShow)
        {
            formToShow.Show();
        }

        // The host's system variables by name; outside the host none is set.
        private static readonly System.Collections.Generic.Dictionary<string, object> systemVariables =
            new System.Collections.Generic.Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads a system variable of the host; a name the host does not hold is invalid input.</summary>
        public static object GetSystemVariable(string name)
        {
            object value;
            if (name == null || !systemVariables.TryGetValue(name, out value))
                throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.InvalidInput);
            return value;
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

    /// <summary>A host palette set: a docking, rolling-up window that hosts the map's palettes.</summary>
    public class PaletteSet : Window
    {
        public bool AutoRollUp { get; set; }
        public bool RolledUp { get; set; }
        /// <summary>Raised when the user asks for help (F1) inside the palette set.</summary>
        public event System.EventHandler<PaletteSetHelpEventArgs> Help;
    }

    public class PaletteSetHelpEventArgs : System.EventArgs
    {
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>The host's system objects; only the dynamic linker is named.</summary>
    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    /// <summary>The host's module linker; it tells the product's language.</summary>
    public class DynamicLinker
    {
        /// <summary>The product's language (locale id); the stand-in answers this machine's UI language.</summary>
        public int ProductLcid
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture.LCID; }
        }
    }
}
