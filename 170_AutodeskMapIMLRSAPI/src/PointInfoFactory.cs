using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Builds the <see cref="IPointInfo"/> of a point from the closest point on a line: the offset is the distance to
    /// it, positive left of the line's <c>tangent</c>; where the point does not lie perpendicular to the tangent (beyond
    /// an end) the direction to it is kept as well, so the point can be found again.
    /// </summary>
    internal static class PointInfoFactory
    {
        [NotNull]
        public static IPointInfo Create(DoubleWithTolerance measure, Vector2D tangent, Vector2D toPoint, bool perpendicular, [NotNull] Tolerance tolerance)
        {
            var orientation = new MathOrientation(tangent.Direction, false);
            var distance = toPoint.Length;
            if (tolerance.AreEqual(distance, 0))
            {
                return new PointInfo(measure, new DoubleWithTolerance(0, tolerance), orientation);
            }

            var offset = tangent.CrossProduct(toPoint) < 0 ? -distance : distance;
            MathOrientation? direction = perpendicular ? (MathOrientation?)null : new MathOrientation(toPoint.Direction, false);
            return new PointInfo(measure, new DoubleWithTolerance(offset, tolerance), orientation, direction);
        }

        /// <summary>
        /// True where <paramref name="toPoint"/> stands at a right angle to <paramref name="tangent"/> within the tolerance.
        /// </summary>
        public static bool IsPerpendicular(Vector2D tangent, Vector2D toPoint, [NotNull] Tolerance tolerance)
        {
            if (tolerance.AreEqual(toPoint.Length, 0))
            {
                return true;
            }

            var t = (Vector2D)tangent.Clone();
            t.Normalize();
            var v = (Vector2D)toPoint.Clone();
            v.Normalize();
            return tolerance.AreEqual(System.Math.Abs(t.CrossProduct(v)), 1);
        }
    }
}
