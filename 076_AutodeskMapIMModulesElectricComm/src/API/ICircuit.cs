using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for Circuit-Table.
    /// </summary>
    public interface ICircuit : IFeatureItem
    {
        /// <summary>
        /// Has the circuit been configured.
        /// </summary>
        public bool? IsCircuitConfigured { get; set; }

        /// <summary>
        /// Tells if the circuit is a three phase circuit.
        /// </summary>
        public bool? IsPhaseConfigured { get; set; }

        /// <summary>
        /// Corresponding device origin FID.
        /// </summary>
        public long? DeviceOriginFID { get; set; }

        /// <summary>
        /// Gets all associated electric features.
        /// </summary>
        /// <returns>All associated electric features.</returns>
        [NotNull]
        GeometryFeatureItemCollection<IElectricFeature> GetRelatedFeatureItems();

        /// <summary>
        /// Gets the device origin of the circuit if the FID is set.
        /// </summary>
        /// <returns>The device origin or null if no device origin has been set.</returns>
        [CanBeNull]
        IDevice GetFeederDevice();
    }
}
