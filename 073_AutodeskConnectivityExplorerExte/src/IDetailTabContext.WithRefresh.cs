using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
    /// Context for detail tab extensions.
    /// Provides access to application, selection, and UI components for detail tab rendering.
    /// </summary>
    [CLSCompliant(false)]
    public interface IDetailTabContext
    {
        /// <summary>
        /// Gets the Vault application interface.
        /// </summary>
        IApplication Application { get; }

        /// <summary>
        /// Gets the currently selected object in the Vault explorer.
        /// </summary>
        ISelection SelectedObject { get; }

        /// <summary>
        /// Gets the complete navigation selection set.
        /// </summary>
        IEnumerable<ISelection> NavSelectionSet { get; }

        /// <summary>
        /// Gets the UserControl for rendering the detail tab content.
        /// </summary>
        UserControl UserControl { get; }

        /// <summary>
        /// Refreshes the detail tab content.
        /// </summary>
        void Refresh();
    }
}
