using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum RevisionState
    {
        /// <summary>
        /// Unknown is the default value; there is no state for matching no revision.
        /// </summary>
        Unknown,
        MatchesLatestRevision,

        /// <summary>
        /// Local file matches a historical revision
        /// </summary>
        MatchesHistoricalRevision,
    }
}
