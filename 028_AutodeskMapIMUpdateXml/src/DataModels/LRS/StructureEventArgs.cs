using System;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.DataModels.LRS
{
    /// <summary>
    /// The event arguments that carry the version graph of an LRS data model whose structure is
    /// about to be created or deleted.
    /// </summary>
    public class StructureEventArgs : EventArgs
    {
        public StructureEventArgs([NotNull] VersionGraph versionGraph)
        {
            if (versionGraph == null) throw new ArgumentNullException(nameof(versionGraph));
            VersionGraph = versionGraph;
        }

        /// <summary>
        /// Gets the version graph of the LRS data model; handlers may change it before it is applied.
        /// </summary>
        [NotNull]
        public VersionGraph VersionGraph { get; private set; }
    }
}
