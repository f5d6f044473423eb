using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Test Interface for adding custom GoTo and Export Behaviours
    /// </summary>
    public interface IVaultApplicationConfigurationManager
    {
        /// <summary>
        /// Both providers can be read and set; they are used for custom go-to and export.
        /// </summary>
        ICustomGoToProvider CustomGoToProvider { get; set; }
        ICustomExportProvider CustomExportProvider { get; set; }
    }
}
