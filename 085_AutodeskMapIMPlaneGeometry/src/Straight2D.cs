using System;
using System.Diagnostics;
using Autodesk.Map.IM.PlaneGeometry.Properties;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// A mathematical straight in the two-dimensional plane defined by a
    /// point and a slope, which is the mathematical tangent of the straight
    /// and the x-axis.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is an immutable type.
    /// </para>
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("Point: {Point.X}/{Point.Y}, Slope: {Slope}")]
    public sealed class Straight2D : IEquatable<Straight2D>
    {
        /// <summary>
        /// The slope is ±infinity for a vertical straight and never NaN. Every member tests it with
        /// IsInfinity, so the sign of an infinite slope is stored but never changes a result.
        /// </summary>
        private readonly Point2D _point;
        private readonly double _slope;

        /// <summary>
        /// Constructs a straight from a point and the slope m = tan(f), where
        /// f is the angle of the straight to the x-axis.
        /// </summary>
        /// <param name="point">a regular point on the straight</param>
        /// <param name="slope">the mathematical tangent of the angle of the straight to the x-axis</param>
        /// <exception cref="ArgumentException">
        /// If one or both of the specified parameters are
        /// not regular <see href="http://en.wikipedia.org/wiki/IEEE_754-1985#Representation_of_non-numbers">real numbers</see>.
        /// </exception>
        public Straight2D(Point2D point, double slope)
        {
            if (!point.IsRegular)
                throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, "point");
            // Infinite slopes are accepted here and stand for a vertical straight.
            if (double.IsNaN(slope))
                throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, "slope");

            this._point = point;
            this._slope = slope;
        }

        /// <summary>
        /// Constructs a straight from a point and a direction, which defines the slope
        /// of the straight as direction.Y / direction.X.
        /// </summary>
        /// <param name="point">a point on the straight</param>
        /// <param name="direction">a vector pointing in the direction the straight calculates to</param>
        /// <exception cref="ArgumentOutOfRangeException">If any of the specified parameters is not regular <see href="http://en.wikipedia.org/wiki/IEEE_754-1985#Representation_of_non-numbers">real number</see>.
        /// </exception>
        public Straight2D(Point2D point, Vector2D direction)
        {
            if (!point.IsRegular)
                throw new ArgumentOutOfRangeException(String.Format(Resources.ArgumentInfiniteOrUndefined, "point"));
            if (!direction.IsRegular)
                throw new ArgumentOutOfRangeException(String.Format(Resources.ArgumentInfiniteOrUndefined, "direction"));
            if (direction.IsNullVector)
                throw (new ArgumentOutOfRangeException("direction"));

            this._point = point;
            // The zero test must come before the division, which on its own would give ±infinity
            // or NaN.
            if (direction.X == 0.0)
            {
                if (direction.Y == 0.0)
                    this._slope = double.NaN;
                else
                    this._slope = direction.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity;
            }
            else
            {
                // ReSharper disable PossibleNullReferenceException
                this._slope = direction.Y / direction.X;
                // ReSharper restore PossibleNullReferenceException
            }
        }

        /// <summary>
        /// Constructs a straight from two points.
        /// </summary>
        /// <param name="point">a regular point on the straight</param>
        /// <param name="anotherPoint">another regular point on the straight</param>
        /// <exception cref="PointsEqualException">both points are the same</exception>
        /// <exception cref="ArgumentException">
        /// If one or both of the specified parameters are not
        /// regular <see href="http://en.wikipedia.org/wiki/IEEE_754-1985#Representation_of_non-numbers">real numbers</see>.
        /// </exception>
        public Straight2D(Point2D point, Point2D anotherPoint)
        {
            if (!point.IsRegular)
                throw new ArgumentException ( String.Format(Resources.ArgumentInfiniteOrUndefined, "point") );
            if (!anotherPoint.IsRegular)
                throw new ArgumentException(String.Format(Resources.ArgumentInfiniteOrUndefined, "anotherPoint"));

            this._point = point;
            Vector2D difference = new Vector2D(point, anotherPoint);
            // Example: (1,2) to (3,6) gives slope 4 / 2 = 2. Equal points leave no direction and
            // throw PointsEqualException.
            if (difference.X == 0.0)
            {
                if (difference.Y == 0.0)
                    throw new PointsEqualException(point);
                else
                    this._slope = difference.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity;
            }
            else
                this._slope = difference.Y / difference.X;
        }

        /// <summary>
        /// A point on the staight.
        /// </summary>
        public Point2D Point
        { get { return (this._point); } }

        /// <summary>
        /// The slope of the straight (the mathematical tangent of the straights angle to the x-axis).
        /// </summary>
        public double Slope
        { get { return (this._slope); } }

        /// <summary>
        /// Returns a vector, which points to the direction the straight describes.
        /// </summary>
        /// <remarks>
        /// The returned vector is not allocated, but calculated in place.
        /// </remarks>
        public Vector2D DirectingVector
        {
            get
            {
                // The vector is (1, m) and is not normalized: for slope 2 it is (1,2) with length
                // √5. It always points towards growing x, or up when vertical, whatever the order
                // of the points the straight was built from.
                if (double.IsInfinity(this._slope))
                    return (new Vector2D(0.0, 1.0));
                else
                    return (new Vector2D(1.0, this._slope));
            }
        }

        /// <summary>
        /// Returns a vector, which is orthogonal to the straight.
        /// </summary>
        /// <remarks>
        /// The returned vector is not allocated, but calculated in place.
        /// </remarks>
        public Vector2D OrthogonalVector
        {
            get
            {
                // (-m, 1) has a zero dot product with (1, m); for slope 2 it is (-2, 1).
                if (double.IsInfinity(this._slope))
                    return (new Vector2D(-1.0, 0.0));
                else
                    return (new Vector2D(-this._slope, 1.0));
            }
        }

        /// <summary>
        /// Calculates the y-ordinate of a point on the straight with the specified x-ordinate.
        /// </summary>
        /// <param name="x">the x-ordinate of the point, whose y-ordinate should be calculated</param>
        /// <returns>the y-ordinate of the specified point or <see cref="double.NaN"/>, if there is no one
        /// (e.g. the straight is vertical)</returns>
        public double CalculateY(double x)
        {
            if (double.IsInfinity(this._slope))
                return (double.NaN);
            else
                return (this._point.Y + (x - this._point.X) * this._slope);
        }

        /// <summary>
        /// Calculates the x-ordinate of a point, which is on the straight with the specified y-ordinate.
        /// </summary>
        /// <param name="y">the y-ordinate of the point, whose x-ordinate should be calculated</param>
        /// <returns>the x-ordinate of the specified point or <see cref="double.NaN"/>, if there is no one
        /// (e.g. the straight is horizontal)</returns>
        public double CalculateX(double y)
        {
            // A vertical straight is not caught here. Dividing by an infinite slope gives 0, so
            // the result is the x-ordinate of its point.
            if (this._slope == 0.0)
                return (double.NaN);
            else
                return (this._point.X + (y - this._point.Y) / this._slope);
        }

        /// <summary>
        /// Calculates the intersection point, if both straights interact.
        /// </summary>
        /// <param name="s">another straight, whose interaction point should be calculated</param>
        /// <returns>the intersection point, <see cref="Point2D.Undefined"/> if both straights are vertical,
        /// or a point that is not regular if the straights are otherwise parallel</returns>
        public Point2D CalculateIntersectionPoint(Straight2D s)
        {
            // Vertical straights have no finite slope for the general formula, so the crossing is
            // read off with CalculateY of the other straight. Two verticals give Undefined even
            // when they are the same straight.
            if (double.IsInfinity(this._slope))
            {
                if (double.IsInfinity(s._slope))
                    return (Point2D.Undefined);
                else
                    return (new Point2D(this._point.X, s.CalculateY(this._point.X)));
            }
            else if (double.IsInfinity(s._slope))
                return (new Point2D(s._point.X, this.CalculateY(s._point.X)));

            // component is the x-offset t from this point, solving y1 + t·m1 = y2 + (x1 + t -
            // x2)·m2. Example: this through (0,0) with slope 1 and s through (0,2) with slope -1
            // give t = 2 / 2 = 1 and the point (1,1). Equal finite slopes divide by zero and yield
            // an infinite or NaN point, which is not regular.
            double component = (s._point.Y - this._point.Y
                    - (s._point.X - this._point.X) * s._slope) / (this._slope - s._slope);
            Point2D intersectionPoint = new Point2D(
                this._point.X + component, this._point.Y + component * this._slope);
            return (intersectionPoint);
        }

        /// <summary>
        /// Calculates the perpendicular foot of the perpendicular on this straight onto the specified point.
        /// </summary>
        /// <param name="p">the point, whose perpendicular should be calculated to this straight</param>
        /// <returns>the perpendicular foot of the perpendicular on this straight onto the specified point</returns>
        public Point2D Projection(Point2D p)
        {
            // Vertical and horizontal straights are handled directly, because -1 / slope below
            // would be 0 or infinite.
            if (double.IsInfinity(this._slope))
                return (new Point2D(this._point.X, p.Y));
            else if (this._slope == 0.0)
                return (new Point2D(p.X, this._point.Y));

            double orthogonalSlope = -1 / this._slope;
            /* To calculate the slope from the x-ordinates for near to vertical straights
             * precision is lost, and their intersection point is detected wrongly.
             * For these the y-ordinates are used.
             */
            Point2D pProjected;
            // Example on the flat branch: slope 1 through (0,0) and p = (2,0) give x = (2 + 0) / 2
            // = 1 and the foot (1,1).
            if (Math.Abs(this._slope) > 1.0)
            {
                double y = (p.X - this._point.X - orthogonalSlope * this._point.Y
                    + p.Y * this._slope) / (this._slope - orthogonalSlope);
                pProjected = new Point2D(this.CalculateX(y), y);
            }
            else
            {
                double x = (orthogonalSlope * (this._point.X - p.X)
                    + (p.Y - this._point.Y)) / (this._slope - orthogonalSlope)
                    + this._point.X;
                pProjected = new Point2D(x, this.CalculateY(x));
            }

            return (pProjected);
        }

        /// <summary>
        /// Calculates an <see cref="StraightSegment2D"/> cut from the straight at the passed <see cref="IBoundingBox"/>.
        /// </summary>
        /// <param name="box">the <see cref="IBoundingBox"/>, that defines the area to cut</param>
        /// <returns>a clipped <see cref="StraightSegment2D"/>, or null if the straight does not pass the box</returns>
        public StraightSegment2D Clipped(IBoundingBox box)
        {
            // The center of the box is projected onto the straight. Of the intersections
            // of the straight with the lines through the box edges, the nearest one in
            // each direction from the projected center forms the resulting segment.
            Point2D center = box.Center;
            // If the foot of the center lies outside, the box corner on the side of that foot is
            // projected instead. When that second foot is still outside, the mean of the
            // crossings with the box edges is tried before the straight counts as missing the box.
            Point2D projectedCenter = this.Projection(box.Center);
            if (!box.Includes(projectedCenter))
            {
                // out of box, but still pointing in its direction
                double x = projectedCenter.X > center.X ? box.MaxX : box.MinX;
                double y = projectedCenter.Y > center.Y ? box.MaxY : box.MinY;
                projectedCenter = this.Projection(new Point2D(x, y));
            }

            if (!box.Includes(projectedCenter))
            {
                // both feet may lie outside while the straight still crosses the box
                projectedCenter = this.MeanOfEdgeCrossings(box, projectedCenter);
            }

            if (!box.Includes(projectedCenter))
            {
                // out of box and also pointing oppositely
                return (null);
            }

            //check direction, if projectedCenter is to the way of the straight or behind
            Vector2D directing = this.DirectingVector;
            Point2D pp = Point2D.Undefined;
            double psd = double.PositiveInfinity;
            Point2D pn = Point2D.Undefined;
            double nsd = double.PositiveInfinity;

            // These are not the box corners but the points where the straight meets the four edge
            // lines. Axis-parallel straights produce NaN for the edges they never meet, and the
            // IsRegular test skips those entries.
            Point2D[] fourdCorners =
            {
                new Point2D(box.MinX, this.CalculateY(box.MinX)),
                new Point2D(this.CalculateX(box.MinY), box.MinY),
                new Point2D(box.MaxX, this.CalculateY(box.MaxX)),
                new Point2D(this.CalculateX(box.MaxY), box.MaxY),
            };
            foreach (Point2D corner in fourdCorners)
            {
                if (corner.IsRegular)
                {
                    Vector2D connect = new Vector2D(projectedCenter, corner);
                    double sd = connect.LengthSquared;

                    // Candidates are split by the sign of their offset along DirectingVector. The
                    // nearest one ahead becomes the end and the nearest one behind becomes the
                    // start, so the result points along DirectingVector. A candidate at the
                    // projected center itself counts as behind.
                    if (directing.DotProduct(connect) > 0.0)
                    {
                        if (sd < psd)
                        {
                            psd = sd;
                            pp = corner;
                        }
                    }
                    else if (sd < nsd)
                    {
                        nsd = sd;
                        pn = corner;
                    }
                }
            }

            // Both ends must differ, because the two-point constructor throws PointsEqualException
            // for equal points.
            return (new StraightSegment2D(pn, pp));
        }

        /// <summary>
        /// Returns the mean of the crossings of the straight with the box edges that lie in the
        /// box, a point of the straight inside the box, or the fallback if there is none.
        /// </summary>
        private Point2D MeanOfEdgeCrossings(IBoundingBox box, Point2D fallback)
        {
            Point2D[] crossings =
            {
                new Point2D(box.MinX, this.CalculateY(box.MinX)),
                new Point2D(this.CalculateX(box.MinY), box.MinY),
                new Point2D(box.MaxX, this.CalculateY(box.MaxX)),
                new Point2D(this.CalculateX(box.MaxY), box.MaxY),
            };
            double x = 0.0;
            double y = 0.0;
            int count = 0;
            foreach (Point2D p in crossings)
            {
                if (p.IsRegular && box.Includes(p))
                {
                    x += p.X;
                    y += p.Y;
                    count++;
                }
            }
            return (count == 0 ? fallback : new Point2D(x / count, y / count));
        }

        /// <summary>
        /// Checks whether the speficied object is equals this straight.
        /// </summary>
        public override bool Equals(object obj)
        {
            Straight2D straight = obj as Straight2D;
            return (straight != null && this.Equals(straight));
        }

        /// <summary>
        /// Checks whether the specified <see cref="Straight2D"/> equals this straight.
        /// </summary>
        public bool Equals(Straight2D s)
        {
            if (s == null)
                return false;

            if (ReferenceEquals(this, s))
                return true;

            // Straights are compared by their y-intercept y - x·m, or by x when vertical, using
            // exact double equality. Example: (1,2) and (2,4), both with slope 2, give intercept 0
            // and are equal.
            if (double.IsInfinity(this._slope))
                return (double.IsInfinity(s._slope) && (this._point.X == s._point.X));
            else
                return (this._slope == s._slope
                    && this._point.Y - this._point.X * this._slope == s._point.Y - s._point.X * s._slope);
        }

        /// <summary>
        /// The hash code for this straight.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is built from the same quantities as Equals, so equal straights hash
            // equally. Both infinite slopes take the vertical branch.
            if (double.IsInfinity(this._slope))
                return (unchecked((int)0x39e38220) ^ this._point.X.GetHashCode());
            else
                return (this._slope.GetHashCode() ^ (this._point.Y - this._point.X * this._slope).GetHashCode());
        }
    }
}
