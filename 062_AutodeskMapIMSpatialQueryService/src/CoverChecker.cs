/*
 * Decides the covers relation for a polygon against a line string or another polygon. The
 * line-string case asks a ContainsChecker whether any ring of the polygon contains the line. The
 * polygon case relies on the SpatialRelationDecision result alone.
 */
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.SpatialQueryService
{
    internal class CoverChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks whether the two geometries are covers.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="lineString">The lineString.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, LineString lineString, Tolerance tolerance)
        {

            Polygon3D polygonToCheck = polygon.ToPolygon3D();

            ContainsChecker containsChecker = new ContainsChecker();

            // The outer ring is tried first, and a match returns at once, so the inner rings are
            // never examined.
            if (containsChecker.Check(Graphic.Polygon.ToGraphicLine(polygonToCheck.OuterRing), lineString, tolerance))
            {
                return true;
            }

            // Inner rings are tested in index order; with an InnerRingCount of zero the loop is
            // skipped and the result is false.
            for (int i = 0; i < polygonToCheck.InnerRingCount; i++)
            {
                if (containsChecker.Check(Graphic.Polygon.ToGraphicLine(polygonToCheck.GetInnerRing(i)), lineString, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the two geometries are covers.
        /// </summary>
        /// <param name="polygonOne">The first polygon.</param>
        /// <param name="polygonTwo">The second polygon.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            // Only an exact Covers answer counts; any other relation, such as Contains, yields
            // false.
            return SpatialRelationDecision.Relate(poly3DOne, poly3DTwo, tolerance) == SpatialRelation.Covers;
        }
    }
}
