using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Interface representing a Distributed Configuration Service for getting and setting Configuration preferences
    /// </summary>
    public interface IDistributedConfigurationService
    {
        /// <summary>
        /// Provides an <see cref="IDistributedConfigurationManager"/>
        /// </summary>
        /// <param name="conn">Connection.</param>
        IDistributedConfigurationManager GetManager(Connection conn);
    }
}
