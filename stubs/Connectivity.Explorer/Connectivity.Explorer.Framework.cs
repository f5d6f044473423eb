// Stands in for the document-server explorer host's application framework (namespace
// Connectivity.Explorer.Framework): the objects its navigation shows, and ExplorerApp, the host's
// application with its shortcut manager and its connection to the server. The host program is
// not here and nobody signs in to it, so it holds no connection.
using Connectivity.Explorer.Document;
using VDF = Autodesk.DataManagement.Client.Framework.Vault;

namespace Connectivity.Explorer.Framework
{
    /// <summary>An object the explorer's navigation shows.</summary>
    public interface IExplorerObject
    {
    }

    /// <summary>The explorer host's application.</summary>
    public class ExplorerApplication
    {
        /// <summary>The host's signed-in connection: none, as no host signs in here.</summary>
        public VDF.Currency.Connections.Connection GetVdfConnection()
        {
            return null;
        }
    }

    /// <summary>The running explorer: one application and one shortcut manager.</summary>
    public static class ExplorerApp
    {
        static readonly ExplorerApplication s_application = new ExplorerApplication();
        static readonly ShortcutMgr s_shortcutMgr = new ShortcutMgr();

        public static ExplorerApplication Application
        {
            get { return s_application; }
        }

        public static ShortcutMgr ShortcutMgr
        {
            get { return s_shortcutMgr; }
        }
    }
}
