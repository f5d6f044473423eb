using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
	/// Allows for the client to pass in a custom export control.
	/// </summary>
    public interface ICustomExportProvider
    {
        /// <summary>
        /// Receives the main view handler, which can supply the export control.
        /// </summary>
        void Export(ICopyDesignMainViewHandler control);
    }
}
