using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Interface representing a Distributed Configuration Manager
    /// </summary>
    public interface IDistributedConfigurationManager
    {

        /// <summary>
        /// Returns a dictionary of configurationId/value pairs for a specified group
        /// </summary>
        Dictionary<string, string> GetDistributedConfigurationCollection(string groupId);

        /// <summary>
        /// Sets a dictionary of configurationId/value pairs for a specified group
        /// </summary>
        void SetDistributedConfigurationCollectionByGroupId(string groupId, Dictionary<string,string> configurations);

        /// <summary>
        /// Initialized a <see cref="IDistributedConfigurationConnector"/> for Distributed Configuration.
        /// </summary>
        /// <param name="dCConnector"><see cref="IDistributedConfigurationConnector"/></param>
        void ProcessConnector(IDistributedConfigurationConnector dCConnector);
    }
}
