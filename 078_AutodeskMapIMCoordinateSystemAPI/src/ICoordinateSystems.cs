using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Access Coordinate Systems
    /// </summary>
    public interface ICoordinateSystems : IDisposable, IEnumerable<ICoordinateSystem>
    {
        /// <summary>
        /// Create a CoordinateSystem from a WKT definition. If the CoordinateSystem all ready exists it will return that one.
        /// </summary>
        /// <param name="wkt">WKT definition</param>
        /// <returns>The new CoordinateSystem</returns>
        ICoordinateSystem CreateFromWKT(string wkt);

        /// <summary>
        /// Retrieves CoordinateSystem from std dictionary based on the name. Throws an exception if the CoordinateSystem is not found.
        /// </summary>
        /// <param name="code">Code name. See the documents for the list of allowable <see cref="CodeEqualityComparer"/></param>
        /// <returns>CoordinateSystem object based on the name</returns>
        ICoordinateSystem CreateFromCode(string code);

        /// <summary>
        /// Return's the legacy CS "ARBITRARY_XY_LENGTH_UNIT"
        /// </summary>
        /// <param name="lengthUnit">Linear (length) unit code. Length unit codes are stored in <see cref="MeasuringUnit">MeasuringUnit enumeration</see></param>
        /// <returns>CoordinateSystem object</returns>
        ICoordinateSystem CreateArbitraryXY(MeasuringUnit lengthUnit);

        /// <summary>
        /// <c>true</c> if the CS is already disposed, otherwise <c>false</c>
        /// </summary>
        bool IsDisposed { get; }
    }
}
