using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    /// <summary>
    /// Specifies how version filters should be handled during version gathering
    /// </summary>
    public enum VersionGatheringOption
    {
        /// <summary>
        /// Version filters are ignored and the latest version is returned
        /// </summary>
        Latest,
        /// <summary>
        /// Version filters are respected and the designated filter version is checked out.
        /// </summary>
        Actual,
        /// <summary>
        /// Version filters are respected and the latest revision of the version filter is
        /// checked out.
        /// </summary>
        Revision
    }
}
