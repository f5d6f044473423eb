/*
 * Measures squared distances between a fixed geometry and a point, line, polygon or bounding box,
 * with one subclass for each kind of fixed geometry. Each Calculate overload hands the work to the
 * geometry types' own SquaredDistanceTo or closest-point methods. Line and Polygon measure a box
 * through ToBox, which turns the box into the simplest matching geometry. Box reverses the roles
 * and reuses the other subclasses. Point compares boxes directly.
 */
using System;

namespace Autodesk.Map.IM.PlaneGeometry.Functions
{
    /// <summary>
    /// The squared distance from one fixed geometry to the geometry given to <c>Calculate</c>; 0
    /// where they interact. Instances come from the nested <c>Point</c>, <c>Line</c>,
    /// <c>Polygon</c> and <c>Box</c> classes, one for each type of the fixed geometry.
    /// </summary>
    public abstract class SquaredDistanceTo : IGeometryFunction<double>
    {
        protected SquaredDistanceTo()
        {
        }

        public abstract double Calculate(Point2D point);

        public abstract double Calculate(Line2D line);

        public abstract double Calculate(Polygon2D polygon);

        public abstract double Calculate(IBoundingBox box);

        /// <summary>
        /// A box is measured as the polygon it covers, or as the segment or point it shrinks to.
        /// </summary>
        private static double ToBox(IBoundingBox box, Func<Point2D, double> toPoint, Func<Line2D, double> toLine, Func<Polygon2D, double> toPolygon)
        {
            // The box is read only through its two opposite corners. The other two corners are
            // derived from them below.
            var bl = box.BottomLeft;
            var tr = box.TopRight;
            // A box of zero width and height, such as (3,4)-(3,4), is measured as that single
            // point.
            if (bl.Equals(tr))
                return toPoint(bl);
            // A box flat in one direction, such as (0,0)-(2,0), collapses to the segment between
            // its corners.
            if (bl.X == tr.X || bl.Y == tr.Y)
                return toLine(new Line2D(new StraightSegment2D(bl, tr)));
            // For (0,0)-(2,1) this gives br (2,0) and tl (0,1). The ring then runs
            // (0,0)→(2,0)→(2,1)→(0,1)→(0,0), closed back to its start.
            var br = new Point2D(tr.X, bl.Y);
            var tl = new Point2D(bl.X, tr.Y);
            return toPolygon(new Polygon2D(new Line2D(new StraightSegment2D(bl, br), new StraightSegment2D(br, tr),
                new StraightSegment2D(tr, tl), new StraightSegment2D(tl, bl))));
        }

        public class Point : SquaredDistanceTo
        {
            private readonly Point2D point;

            public Point(Point2D point)
            {
                this.point = point;
            }

            /// <summary>
            /// The stored point is one end and the argument the other.
            /// </summary>
            public override double Calculate(Point2D other) => point.SquaredDistanceTo(other);

            /// <summary>
            /// The distance to a line is the distance to the line's closest point to this point.
            /// </summary>
            public override double Calculate(Line2D line) => point.SquaredDistanceTo(line.CalculateClosestPoint(point));

            public override double Calculate(Polygon2D polygon) => polygon.SquaredDistanceTo(point);

            /// <summary>
            /// The point becomes a box with both corners at the point, so the box-to-box distance
            /// applies.
            /// </summary>
            public override double Calculate(IBoundingBox box) => new MutableBoundingBox<object>(point, point, null).SquaredDistanceTo(box);
        }

        public class Line : SquaredDistanceTo
        {
            private readonly Line2D line;

            public Line(Line2D line)
            {
                this.line = line;
            }

            public override double Calculate(Point2D point) => point.SquaredDistanceTo(line.CalculateClosestPoint(point));

            public override double Calculate(Line2D other) => line.SquaredDistanceTo(other);

            public override double Calculate(Polygon2D polygon) => polygon.SquaredDistanceTo(line);

            /// <summary>
            /// The method groups pass this instance's own point, line and polygon overloads as the
            /// three targets ToBox may call.
            /// </summary>
            public override double Calculate(IBoundingBox box) => ToBox(box, Calculate, Calculate, Calculate);
        }

        public class Polygon : SquaredDistanceTo
        {
            private readonly Polygon2D polygon;

            public Polygon(Polygon2D polygon)
            {
                this.polygon = polygon;
            }

            public override double Calculate(Point2D point) => polygon.SquaredDistanceTo(point);

            public override double Calculate(Line2D line) => polygon.SquaredDistanceTo(line);

            public override double Calculate(Polygon2D other) => polygon.SquaredDistanceTo(other);

            public override double Calculate(IBoundingBox box) => ToBox(box, Calculate, Calculate, Calculate);
        }

        public class Box : SquaredDistanceTo
        {
            private readonly IBoundingBox box;

            public Box(IBoundingBox box)
            {
                this.box = box;
            }

            /// <summary>
            /// Distance is symmetric, so the argument becomes the fixed geometry and the stored box
            /// is the value measured.
            /// </summary>
            public override double Calculate(Point2D point) => new Point(point).Calculate(box);

            public override double Calculate(Line2D line) => new Line(line).Calculate(box);

            public override double Calculate(Polygon2D polygon) => new Polygon(polygon).Calculate(box);

            /// <summary>
            /// The stored box is wrapped in a MutableBoundingBox because that type offers the
            /// box-to-box squared distance.
            /// </summary>
            public override double Calculate(IBoundingBox other) => new MutableBoundingBox<object>(box, null).SquaredDistanceTo(other);
        }
    }
}
