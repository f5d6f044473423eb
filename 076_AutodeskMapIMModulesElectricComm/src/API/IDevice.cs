using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a table of the Device-Category.
    /// </summary>
    public interface IDevice : IPointLogicalTopologyFeatureItem, IElectricFeature, IMixedTopologyFeatureItem
    {
        /// <summary>
        /// Gets all connected conductors.
        /// </summary>
        /// <returns>All connected conductors.</returns>
        LineStringFeatureItemCollection<IConductor> GetConnectedConductors();

        /// <summary>
        /// Gets all connected conductors.
        /// </summary>
        /// <param name="flowFilter">Flow filter applylied on the conductors.</param>
        /// <returns>All connected conductors.</returns>
        LineStringFeatureItemCollection<IConductor> GetConnectedConductors(Flow flowFilter);
    }
}
