using System;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry.Tools;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    /// <summary>
    /// The <c>WithinDistance</c> class allows testing, if one geometry is (at least partially) within a given
    /// distance from another geometry.
    /// </summary>
    /// <remarks>
    /// This class is not directly instantiateable (it has no public constructors).
    /// Instances are obtained by using the <c>WithinDistance.</c><i>&lt;otherType&gt;</i> classes,
    /// i.e. <c>WithinDistance.Point</c>, <c>WithinDistance.Line</c>, <c>WithinDistance.Polygon</c> and
    /// <c>WithinDistance.Box</c>.
    /// </remarks>
    public abstract class WithinDistance : GeometryPredicate
    {
        /// <summary>
        /// Converts a caller-supplied distance into the tolerance used by the interaction tests.
        /// Valid input is any finite value of zero or more; anything else throws.
        /// </summary>
        protected static Tolerance CreateTolerance(double distance)
        {
            // NaN fails every comparison, so "distance < 0" alone would let it through. That is
            // why NaN and infinity are checked explicitly.
            if (Double.IsNaN(distance) || Double.IsInfinity(distance)
                || distance < 0)
            {
                // Constructors carry BlameCallerForException for this exception type, so the fault
                // is reported against the code that passed the distance.
                throw new ArgumentOutOfRangeException("distance");
            }
            // Zero is passed through unchanged, so a zero distance means the shapes must actually
            // interact.
            if (distance == 0)
            {
                return Tolerance.Create(0);
            }
            // The distance is bumped to the next representable double above it. A shape lying at
            // exactly the given distance, where rounding could make the computed gap equal the
            // tolerance, should still count as within distance.
            double newDistance = DoubleManipulator.NextHighest(distance);
            return Tolerance.Create(newDistance);
        }

        /// <summary>
        /// Protected so instances come only from the nested Point, Line, Polygon and Box classes.
        /// </summary>
        protected WithinDistance()
        {
        }

        /// <summary>
        /// This class allows testing if a given geometry is (at least partially) within a given distance from
        /// a Point2D.
        /// </summary>
        public class Point : WithinDistance
        {
            [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
            public Point(Point2D point, double distance)
            {
                // The tolerance is validated before AnyInteract.Point is built, so an invalid
                // distance throws before any state is stored.
                anyInteract = new AnyInteract.Point(point, WithinDistance.CreateTolerance(distance));
            }

            /// <summary>
            /// Every Matches override forwards to the stored AnyInteract instance with the widened
            /// tolerance. Within-distance is therefore any-interaction under that tolerance.
            /// </summary>
            public override bool Matches(Point2D point)
            {
                return anyInteract.Matches(point);
            }

            public override bool Matches(Line2D line)
            {
                return anyInteract.Matches(line);
            }

            public override bool Matches(Polygon2D polygon)
            {
                return anyInteract.Matches(polygon);
            }

            public override bool Matches(IBoundingBox box)
            {
                return anyInteract.Matches(box);
            }

            private readonly AnyInteract.Point anyInteract;
        }

        /// <summary>
        /// This class allows testing if a given geometry is (at least partially) within a given distance from a
        /// Line2D.
        /// </summary>
        public class Line : WithinDistance
        {
            [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
            public Line(Line2D line, double distance)
            {
                // Same validation and widening as in Point, applied to a Line2D reference
                // geometry.
                anyInteract = new AnyInteract.Line(line, WithinDistance.CreateTolerance(distance));
            }

            public override bool Matches(Point2D point)
            {
                return anyInteract.Matches(point);
            }

            public override bool Matches(Line2D line)
            {
                return anyInteract.Matches(line);
            }

            public override bool Matches(Polygon2D polygon)
            {
                return anyInteract.Matches(polygon);
            }

            public override bool Matches(IBoundingBox box)
            {
                return anyInteract.Matches(box);
            }

            private readonly AnyInteract.Line anyInteract;
        }
        
        /// <summary>
        /// This class allows testing if a given geometry is (at least partially) within a given distance from 
        /// a Polygon2D.
        /// </summary>
        public class Polygon : WithinDistance
        {
            [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
            public Polygon(Polygon2D polygon, double distance)
            {
                // Same validation and widening as in Point, applied to a Polygon2D reference
                // geometry.
                anyInteract = new AnyInteract.Polygon(polygon, WithinDistance.CreateTolerance(distance));
            }

            public override bool Matches(Point2D point)
            {
                return anyInteract.Matches(point);
            }

            public override bool Matches(Line2D line)
            {
                return anyInteract.Matches(line);
            }

            public override bool Matches(Polygon2D polygon)
            {
                return anyInteract.Matches(polygon);
            }

            public override bool Matches(IBoundingBox box)
            {
                return anyInteract.Matches(box);
            }

            private readonly AnyInteract.Polygon anyInteract;
        }

        /// <summary>
        /// This class allows testing if a given geometry is (at least partially) within a given distance
        /// from an IBoundingBox.
        /// </summary>
        public class Box : WithinDistance
        {
            [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
            public Box(IBoundingBox box, double distance)
            {
                // Same validation and widening as in Point, applied to an IBoundingBox reference
                // geometry.
                anyInteract = new AnyInteract.Box(box, WithinDistance.CreateTolerance(distance));
            }

            public override bool Matches(Point2D point)
            {
                return anyInteract.Matches(point);
            }

            public override bool Matches(Line2D line)
            {
                return anyInteract.Matches(line);
            }

            public override bool Matches(Polygon2D polygon)
            {
                return anyInteract.Matches(polygon);
            }

            public override bool Matches(IBoundingBox box)
            {
                return anyInteract.Matches(box);
            }

            private readonly AnyInteract.Box anyInteract;
        }

    }
}
