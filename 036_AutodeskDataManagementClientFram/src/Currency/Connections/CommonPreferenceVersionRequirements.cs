namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// Describes how a common preference relates to the product version when it is used.
    /// </summary>
    public enum CommonPreferenceVersionRequirements
    {
        /// <summary>
        /// No requirements on a common preference to use it 
        /// </summary>
        None,
        /// <summary>
        /// Must be used as specific version. 
        /// </summary>
        VersionSpecific,
        /// <summary>
        /// No specific version required. 
        /// </summary>
        VersionIndependent
    }
}
