/*
 * Describes a whole configuration group for the UI by wrapping a non-empty list of item display
 * entries along with the base group and name fields.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Data class to pass to UI.
    /// </summary>
    public class DistributedConfigurationGroupDisplayData : DistributedConfigurationDataToDisplayBase
    {
        public List<DistributedConfigurationItemDisplayData> ConfigurationItems { get; }

        public DistributedConfigurationGroupDisplayData(string groupId, string groupDisplayName, string displayName, List<DistributedConfigurationItemDisplayData> configurationItems)
            : base(groupId, groupDisplayName, displayName)
        {
            // A null list and an empty list both throw ArgumentException, so every instance holds
            // at least one item.
            if (configurationItems == null || configurationItems.Count == 0)
                throw new ArgumentException("Configuration items collection can not be empty.");

            ConfigurationItems = configurationItems;
        }

        public override DistributedConfigurationDataToDisplayBase Clone()
        {
            // The clone reuses the same ConfigurationItems list object, so adding or removing
            // entries through either instance affects both.
            return new DistributedConfigurationGroupDisplayData(GroupID, GroupDisplayName, DisplayName, ConfigurationItems)
            {
                IsDistributed = IsDistributed
            };
        }
    }
}
