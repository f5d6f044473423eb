using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a fiber of a conductor.
    /// </summary>
    public interface IFiber : IFeatureItem
    {
        /// <summary>
        /// Gets the conductor the fiber belongs to.
        /// </summary>
        /// <returns>The conductor.</returns>
        IConductor GetConductor();

        /// <summary>
        /// API wrapper for the "ConductorFID" column.
        /// </summary>
        long? ConductorFID { get; set; }
    }
}
