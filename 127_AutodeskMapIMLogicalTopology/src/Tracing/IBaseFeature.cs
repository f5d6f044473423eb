using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    /// <summary>
    /// Defines the (traceable and tracing) concepts of a Base Feature / Node
    /// </summary>
    public interface IBaseFeature : INode 
    {
        /// <summary>
        /// The FeatureClassId (table ID) of the feature class of the feature
        /// </summary>
        long FeatureClassId { get; }

        /// <summary>
        /// The FID of the feature
        /// </summary>
        long Fid { get; }
    }
}
