using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// Interface for consuming Distributed Configurations
    /// </summary>
    public interface IDistributedConfigurationConnector
    {
        /// <summary>
        /// The Distributed Configuration Collection Group Id
        /// </summary>
        string GroupId { get; }

        /// <summary>
        /// Get the Prompts for Sync when needed.
        /// </summary>
        PromptDefinition SyncPrompt { get; }

        /// <summary>
        /// Get the Default values for the DistirbutedConfigurationItem
        /// </summary>
        object GetDefaultConfigurationValue(DistributedConfigurationItem configItem);

        /// <summary>
        /// Get the <see cref="DistributedConfigurationGroup"/> representing the current set of Distributed Configurations 
        /// </summary>
        DistributedConfigurationGroup GetDistributedConfigurationGroup();

        /// <summary>
        /// Resets the specified Distribution Configuration Ids to Distributed Values
        /// </summary>
        /// <param name="distributedConfigurationIdsToReset">List of Distribution Configuration Ids to Reset</param>
        void ResetDistributedConfigurationGroupToDistributedValues(
            IDistributedConfigurationManager manager,
            List<string> distributedConfigurationIdsToReset = null);

        /// <summary>
        /// Resets the specified Distribution Configuration Ids to Default Values
        /// </summary>
        /// <param name="distributedConfigurationIdsToReset">List of Distribution Configuration Ids to Reset</param>
        void ResetDistributedConfigurationGroupToDefaultValues(
            List<string> distributedConfigurationIdsToReset = null);

        /// <summary>
        /// Returns true if the Distributed Configuration matching the Id has been modified and is not distributed.
        /// </summary>
        /// <param name="manager">Distributed Configuration Manager</param>
        /// <param name="distributedConfigId">Distributed Configuration Id</param>
        bool IsDistributedConfigurationModified(
            IDistributedConfigurationManager manager,
            string distributedConfigId);

        /// <summary>
        /// Returns true if the specified value does not mathc the Distributed Configuration value.
        /// </summary>
        /// <param name="manager">Distributed Configuration Manager</param>
        /// <param name="distributedConfigId">Distributed Configuration Id</param>
        /// <param name="value">Current value</param>
        /// <returns>True if modified</returns>
        bool IsDistributedConfigurationModified(
            IDistributedConfigurationManager manager,
            string distributedConfigId,
            string value);

        /// <summary>
        /// Gets the data to display for the new configurations.
        /// </summary>
        List<DistributedConfigurationDataToDisplayBase> GetDistributedConfigurationDisplayData();
    }
}
