/*
 * Abstract base for configuration rows shown in the UI. The group id and group name are fixed at
 * construction, while the display name and distribution flag can change.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public abstract class DistributedConfigurationDataToDisplayBase
    {
        public string GroupID { get; }
        public string GroupDisplayName { get; }
        public string DisplayName { get; set; }
        public bool IsDistributed { get; set; }

        public DistributedConfigurationDataToDisplayBase(string groupId, string groupName, string displayName)
        {
            this.GroupID = groupId;
            this.GroupDisplayName = groupName;
            this.DisplayName = displayName;
        }

        /// <summary>
        /// The constructors do not take IsDistributed, so each override must copy that flag itself.
        /// </summary>
        public abstract DistributedConfigurationDataToDisplayBase Clone();
    }
}
