using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for the structural nodes (custom strucures, manholes and poles).
    /// </summary>
    public interface IStructuralNode : IPointLogicalTopologyFeatureItem
    {
        /// <summary>
        /// Gets all associated segments.
        /// </summary>
        /// <returns>All associated segments</returns>
        LineStringFeatureItemCollection<ISegment> GetConnectedSegments();
    }
}
