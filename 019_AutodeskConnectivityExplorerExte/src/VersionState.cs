using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum VersionState
    {
        /// <summary>
        /// Unknown is the default value, so unset is not a match claim.
        /// </summary>
        Unknown,

        /// <summary>
        /// Local file matches vault file, but this version is not available in Vault
        /// </summary>
        MatchesNoVaultVersion,
        MatchesLatestVaultVersion,
        MatchesOlderVaultVersion,
        /// <summary>
        /// These two cover a file existing on only one side.
        /// </summary>
        InVaultButNotOnDisk,
        OnDiskButNotInVault,
    }
}
