using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a DuctArea-Table (which is located in the Electric Topology Document).
    /// </summary>
    public interface IDuctArea : IGeometryFeatureItem
    {
        /// <summary>
        /// API wrapper for DuctFID column.
        /// </summary>
        long? DuctFID { get; set; }

        /// <summary>
        /// Gets the backing table of the <see cref="IDuct">duct</see> object.
        /// </summary>
        /// <returns>The backing table.</returns>
        IDuct GetDuct();
    }
}
