using System;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Coordinate system
    /// </summary>
    public interface ICoordinateSystem : IDisposable, ICloneable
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
		/// Gets the coordinate system definition in WKT format
		/// </summary>
        string WKT { get; }

        /// <summary>
        /// Gets the corresponding EPSG code.
        /// </summary>
        /// <returns><c>null</c> if the coordinate system is not an EPSG coordinate system.</returns>
        Nullable<int> EpsgID { get; }

        /// <summary>
        /// Gets the corresponding OracleGeoRaster Spatial Reference ID (SRID).
        /// </summary>
        /// <returns><c>null</c> if the coordinate system is not an Oracle SRID.</returns>
        Nullable<int> OracleSRID { get; }

        /// <summary>
        /// Gets the coordinate categories category name.
        /// </summary>
        /// <returns>The category name.</returns>
        string CategoryName { get; }

        /// <summary>
		/// Gets the X (Easting) offset.
		/// </summary>
		double OffsetEast { get; }

        /// <summary>
        /// Gets the Y (Northing) offset.
        /// </summary>
        double OffsetNorth { get; }

        /// <summary>
        /// Gets the grid origin latitude.
        /// </summary>
        double OriginLatitude { get; }

        /// <summary>
        /// Gets the grid origin longitude.
        /// </summary>
        double OriginLongitude { get; }

        /// <summary>
        /// Gets the ellipsoid (<see cref="IEllipsoid"/>).
        /// </summary>
        IEllipsoid Ellipsoid { get; }

        /// <summary>Calculates the distance between two coordinates.</summary>
        /// <param name="point1">The first coordinate.</param>
        /// <param name="point2">The second coordinate.</param>
        /// <returns>the calculated distance</returns>
        /// <remarks>If the underlying CS is not a proper coordinate system, the Euclidean distance is calculated.</remarks>
        double CalculateDistance(Coordinate point1, Coordinate point2);

        /// <summary>
        /// Calclates the shortest distance (geodetic line) between two coordinates.
		/// The coordinates are converted into WGS84 coordinates and thereafter the Vincenty's equation is used for calculations.
		/// Throws a <see cref="CoordinateSystemException"/> if the CS does not support a WGS84 conversion (e.g. if it is Cartesian).
        /// </summary>
        /// <param name="point1">The first coordinate.</param>
        /// <param name="point2">The second coordinate.</param>
        /// <returns>the calculated geodetic length/distance</returns>
        double CalculateDistanceOnGeodeticLine(Coordinate point1, Coordinate point2);

        /// <summary>
        /// Gets the unit.
        /// </summary>
        MeasuringUnit Unit { get; }

        /// <summary>
        /// <c>true</c> if the CS is cartesian, otherwise <c>false</c>
        /// </summary>
        bool IsCartesian { get; }

        /// <summary>
        /// <c>true</c> if the CS is already disposed, otherwise <c>false</c>
        /// </summary>
        bool IsDisposed { get; }

		/// <summary>
		/// <c>true</c> if dispose is locked, otherwise <c>false</c>
		/// </summary>
        /// <seealso cref="ICoordinateSystem.AquireDisposeLock"/>
        bool IsDisposeLocked { get; }

        /// <summary>
        /// <c>true</c> if the coordinate system is a legacy coordinate system, otherwise <c>false</c>
        /// </summary>
        bool IsLegacy { get; }

        /// <summary>
        /// Requests the coordinate system with its <see cref="IDisposable.Dispose()"/> method. This can be useful while converting geometries to lock the coordinate system, thus it will not be disposed between consecutive conversions.
        /// </summary>
        /// <returns>a callback for releasing the lock</returns>
        /// <remarks>
		/// The request is counted. This means that multiple simultaneous request will lock the coordinate until all returned callbacks were called once.
		/// Releasing more locks than requesting (`SafeDispose` callbacks called more often than the number of previously called `AquireDisposeLock()` methods) will cause nothing, the coordinate system will NOT be disposed anyway.
        /// </remarks>
        SafeDispose AquireDisposeLock();
    }

    /// <summary>
    /// Delegate type to release dispose locks of coordinate systems. This method is returned by coordinate system's
    /// <see cref="ICoordinateSystem.AquireDisposeLock"/>.
    /// </summary>
    public delegate void SafeDispose();
}
