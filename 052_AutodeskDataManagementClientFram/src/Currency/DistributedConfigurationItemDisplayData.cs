/*
 * Describes one configuration item for the UI, adding the item's id and an optional owning group
 * id to the base group and name fields.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Data class to pass to UI.
    /// </summary>
    public class DistributedConfigurationItemDisplayData : DistributedConfigurationDataToDisplayBase
    {
        public string DistributedConfigurationItemId { get; }
        public string DistributedConfigurationGroupId { get; set; }

        public DistributedConfigurationItemDisplayData(string groupId, string groupDisplayName, string displayName, string itemId)
    : base(groupId, groupDisplayName, displayName)
        {
            this.DistributedConfigurationItemId = itemId;
        }

        public override DistributedConfigurationDataToDisplayBase Clone()
        {
            // DistributedConfigurationGroupId is not passed to the clone, so the clone starts with
            // it null even when the source had one set.
            return new DistributedConfigurationItemDisplayData(GroupID, GroupDisplayName, DisplayName, DistributedConfigurationItemId)
            {
                IsDistributed = IsDistributed
            };
        }
    }
}
