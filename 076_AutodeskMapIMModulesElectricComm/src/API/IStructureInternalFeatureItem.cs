using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Represent features in the structures interior (Structure Perimeter, Structure Element, Structure JointClosure,
    /// Structure Device and Structure AccessPoint).
    /// </summary>
    public interface IStructureInternalFeatureItem : IGeometryLogicalTopologyFeatureItem
    {
        /// <summary>
        /// The FID of external structure.
        /// </summary>
        long? ExternalStructureFID { get; set; }

        /// <summary>
        /// The external structure.
        /// </summary>
        IExternalStructureFeatureItem ExternalStructure { get; }

        /// <summary>
        /// Get the external structure that corresponds to the bounding box of the given internal feature.
        /// </summary>
        /// <returns>The building wrapper.</returns>
        IExternalStructureFeatureItem GetExternalStructureByGeometry();
    }
}
