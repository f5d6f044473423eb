using System;

using System.Windows.Forms;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
    #region IDockPanelContext
    /// <summary>Provides programmatic access to various objects from within the Vault Professional Explorer.</summary>
    /// <remarks>IExplorerExtension methods accept objects of this type as parameters.</remarks>
    [CLSCompliant(false)]
    public interface IDockPanelContext
    {
        #region Properties
        /// <summary>Application object for the host machine.</summary>
        IApplication Application { get; }

        /// <summary>Explorer's user control.</summary>
        UserControl UserControl { get; }

        /// <summary>
        /// Returns the currently selected ISelection object.
        /// </summary>
        ISelection SelectedObject { get; }
        #endregion
    }
    #endregion IDockPanelContext
}
