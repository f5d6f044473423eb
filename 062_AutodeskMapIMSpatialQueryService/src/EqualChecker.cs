using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Equality compares the two geometries within the tolerance, one geometry type pair at a time.
    /// </summary>
    internal class EqualChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks the equal beween line string and line string.
        /// </summary>
        /// <param name="lineStringOne">The line string one.</param>
        /// <param name="lineStringTwo">The line string two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            Line3D line3D1 = lineStringOne.ToLine3D();
            Line3D line3D2 = lineStringTwo.ToLine3D();

            return line3D1.Equals(line3D2, tolerance);
        }

        /// <summary>
        /// Checks the equal between point and point.
        /// </summary>
        /// <param name="pointOne">The point one.</param>
        /// <param name="pointTwo">The point two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point pointOne, Graphic.Point pointTwo, Tolerance tolerance)
        {
            Point3D pnt3DOne = new Point3D(pointOne.X, pointOne.Y, pointOne.Z);
            Point3D pnt3DTwo = new Point3D(pointTwo.X, pointTwo.Y, pointTwo.Z);

            // Points are rebuilt from X, Y and Z, so the Z difference counts toward the tolerance.
            return pnt3DOne.Equals(pnt3DTwo, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are equal.
        /// </summary>
        /// <param name="polygonOne">The polygon one.</param>
        /// <param name="polygonTwo">The polygon two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            return poly3DOne.Equals(poly3DTwo, tolerance);
        }
    }
}
