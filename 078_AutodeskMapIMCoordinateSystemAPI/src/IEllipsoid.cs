using System;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Ellipsoid in a coordinate system. This interface gives access to the properties of the mathematical ellipsoid being used in a coordinate system.
    /// </summary>
    public interface IEllipsoid : IDisposable
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the semi-major axis.
        /// </summary>
        double SemiMajorAxis { get; }

        /// <summary>
        /// Gets the semi-minor axis.
        /// </summary>
        double SemiMinorAxis { get; }

        /// <summary>
        /// Gets the flattening ratio.
        /// </summary>
        double FlatteningRatio { get; }

        /// <summary>
        /// Gets the eccentricity of the ellipsoid.
        /// </summary>
        double Eccentricity { get; }
    }
}
