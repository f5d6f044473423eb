using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Interface for features that are in both the electrical and the structural topology simultaneously.
    /// </summary>
    public interface IMixedTopologyFeatureItem : ILogicalTopologyFeatureItem
    {
        /// <summary>
        /// Does this feature wrap a table from another module?
        /// </summary>
        public bool IsUtilityWrapper { get; }

        /// <summary>
        /// Gets the Utility-Table that is related to this object.
        /// </summary>
        /// <returns>The UtilityFeature.</returns>
        [CanBeNull]
        UtilityFeature UtilityFeature { get; }
    }
}
