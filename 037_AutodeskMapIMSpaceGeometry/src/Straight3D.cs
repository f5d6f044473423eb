using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.SpaceGeometry.Properties;
using System;
using System.Linq;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Represents a straight line in the space. Each Straight line has an associate vector
    /// that will display its direction and orientation.
    /// </summary>
    [Serializable]
    public sealed class Straight3D : IComparable<Straight3D>, IEquatable<Straight3D>
    {
        #region private fields

        /// <summary>
        /// default point to build the line
        /// </summary>
        private readonly Point3D point;

        /// <summary>
        /// vector that represents the displacement for this line
        /// </summary>
        private readonly Vector3D vector;

        #endregion

        #region constructors

        /// <summary>
        /// Create instance based on a <see cref="Point3D"/> and a <see cref="Vector3D"/>
        /// </summary>
        /// <param name="point"><see cref="Point3D"/> default point</param>
        /// <param name="vector"><see cref="Vector3D"/> vector description</param>
        public Straight3D(Point3D point, Vector3D vector)
        {
            if (!point.IsRegular)
                throw new ArgumentOutOfRangeException("point",
                                                      string.Format(Resources.ArgumentInfiniteOrUndefined,
                                                                    "point"));
          
            if (!vector.IsRegular)
                throw new ArgumentOutOfRangeException("vector",
                                                      string.Format(Resources.ArgumentInfiniteOrUndefined,
                                                                    "vector"));

            // A zero vector gives no direction, and every CalculatePointFor* call would then
            // return Undefined.
            if (vector.IsNullVector)
                throw new ArgumentOutOfRangeException("vector");

            this.point = point;
            // The direction is stored at unit length, so t values on this line measure distance
            // from Point. CalculateTFor, Projection and SquaredDistanceTo all rely on this.
            vector.Normalize();
            this.vector = vector;
        }

        /// <summary>
        /// This constructor builds an instance based on two points (initial and final)
        /// </summary>
        /// <param name="point">initial <see cref="Point3D"/></param>
        /// <param name="anotherPoint">second <see cref="Point3D"/></param>
        public Straight3D(Point3D point, Point3D anotherPoint)
        {
            if (!point.IsRegular)
               throw new ArgumentException(string.Format(Resources.ArgumentInfiniteOrUndefined, "point"));

            if (!anotherPoint.IsRegular)
                throw new ArgumentException(string.Format(Resources.ArgumentInfiniteOrUndefined, "anotherPoint"));
          

            this.point = point;

            // The vector runs from point to anotherPoint, so t = 0 is point and t = |anotherPoint
            // - point| is anotherPoint.
            Vector3D v = new Vector3D(point, anotherPoint);
            // Equal points leave the direction undefined, so construction is refused.
            if (v.IsNullVector)
                throw new PointsEqualException();

            v.Normalize();
            vector = v;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the <see cref="Point3D"/> for this instance
        /// </summary>
        public Point3D Point
        {
            get { return point; }
        }

        /// <summary>
        /// Gets the <see cref="Vector3D"/> for this instance
        /// </summary>
        public Vector3D Vector
        {
            get { return vector; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Calculates the point for a determined value value for x
        /// </summary>
        /// <param name="x">coordenate x</param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForX(double x)
        {
            if (double.IsNaN(x) || double.IsInfinity(x))
                throw new ArgumentOutOfRangeException("x", string.Format(Resources.ArgumentInfiniteOrUndefined, "x"));

            // A line with no X component is parallel to the plane x = const. It meets that plane
            // nowhere or everywhere, so no single point exists.
            if (vector.X == 0)
                return Point3D.Undefined;

            // Solves point.X + r * vector.X = x. For example, point (1,0,0) and vector (0.6,0.8,0)
            // with x = 4 give r = 5 and y = 4.
            double r = (x - point.X) / vector.X;
            double y = point.Y + r * vector.Y;
            double z = point.Z + r * vector.Z;

            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the point for a determined value value for x
        /// </summary>
        /// <param name="x">coordenate x</param>
        /// <param name="t">the <see cref="double"/> t valiue for this point or <see cref="double.NaN"/></param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForX(double x, out double t)
        {
            if (double.IsNaN(x) || double.IsInfinity(x))
                throw new ArgumentOutOfRangeException("x", string.Format(Resources.ArgumentInfiniteOrUndefined, "x"));

            if (vector.X == 0)
            {
                // NaN marks "no intersection". Clipped depends on this to skip unusable planes.
                t = double.NaN;
                return Point3D.Undefined;
            }

            // t equals the distance from Point only because vector has unit length.
            t = (x - point.X) / vector.X;
            double y = point.Y + t * vector.Y;
            double z = point.Z + t * vector.Z;
            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the point for a determined value for  y
        /// </summary>
        /// <param name="y">coordeante y</param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForY(double y)
        {
            if (double.IsNaN(y) || double.IsInfinity(y))
                throw new ArgumentOutOfRangeException("y", string.Format(Resources.ArgumentInfiniteOrUndefined, "y"));

            if (vector.Y == 0)
                return Point3D.Undefined;

            double r = (y - point.Y) / vector.Y;
            double x = point.X + r * vector.X;
            double z = point.Z + r * vector.Z;


            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the point for a determined value for  y
        /// </summary>
        /// <param name="y">coordeante y</param>
        /// <param name="t">the <see cref="double"/> t valiue for this point or <see cref="double.NaN"/></param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForY(double y, out double t)
        {
            if (double.IsNaN(y) || double.IsInfinity(y))
                throw new ArgumentOutOfRangeException("y", string.Format(Resources.ArgumentInfiniteOrUndefined, "y"));

            if (vector.Y == 0)
            {
                t = double.NaN;
                return Point3D.Undefined;
            }


            t = (y - point.Y) / vector.Y;
            double x = point.X + t * vector.X;
            double z = point.Z + t * vector.Z;

            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the point for a determined value for  z
        /// </summary>
        /// <param name="z">coordenate z</param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForZ(double z)
        {
            if (double.IsNaN(z) || double.IsInfinity(z))
                throw new ArgumentOutOfRangeException("z", string.Format(Resources.ArgumentInfiniteOrUndefined, "z"));

            if (vector.Z == 0)
                return Point3D.Undefined;

            double k = (z - point.Z) / vector.Z;
            double x = point.X + k * vector.X;
            double y = point.Y + k * vector.Y;
            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the point for a determined value for  z
        /// </summary>
        /// <param name="z">coordenate z</param>
        /// <param name="t">the <see cref="double"/> t valiue for this point or <see cref="double.NaN"/></param>
        /// <returns>calculated <see cref="Point3D"/> or <see cref="Point3D.Undefined"/></returns>
        public Point3D CalculatePointForZ(double z, out double t)
        {
            if (double.IsNaN(z) || double.IsInfinity(z))
                throw new ArgumentOutOfRangeException("z", string.Format(Resources.ArgumentInfiniteOrUndefined, "z"));

            if (vector.Z == 0)
            {
                t = double.NaN;
                return Point3D.Undefined;
            }


            t = (z - point.Z) / vector.Z;
            double x = point.X + t * vector.X;
            double y = point.Y + t * vector.Y;

            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Calculates the <see cref="Point3D"/> for a value t
        /// </summary>
        /// <param name="t">value of t (0,inf =  inside segment
        /// 0= point 1 in segment, 1 = point two.</param>
        /// <returns>the calculated value</returns>
        public Point3D CalculatePointAt(double t)
        {
            // t is unbounded either way, because the line is infinite. The t range described in
            // the parameter doc comes from segment usage.
            double x = point.X + t * vector.X;
            double y = point.Y + t * vector.Y;
            double z = point.Z + t * vector.Z;
            return new Point3D(x, y, z);
        }

        /// <summary>
        /// calculates a t value for an point inside a <see cref="Straight3D"/> line
        /// </summary>
        /// <param name="p">the <see cref="Point3D"/> desired </param>
        /// <returns>t value associated with this point</returns>
        public double CalculateTFor(Point3D p)
        {
            Vector3D pv = new Vector3D(point, p);
            // Because vector has unit length, the dot product is the signed distance of the
            // projection of p from Point. For example, point (0,0,0), vector (1,0,0) and p (3,4,0)
            // give t = 3.
            double t = vector.DotProduct(pv);
            return t;
        }

        /// <summary>
        /// Calculates the distance from a point to a line an returns the point where the straight line is closest to the other
        /// straight instance.
        /// </summary>
        /// <param name="other">the other line to calculate the closest point.</param>
        /// <returns>the closest <see cref="Point3D"/></returns>
        public Point3D CalculateClosestPoint(Straight3D other, out Vector3D vConnection)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            // op runs from the other line's point to this line's point. The signs of both results
            // below depend on this direction.
            Vector3D op = new Vector3D(other.point, point);

            vConnection = vector.CrossProduct(other.vector);

            // A zero cross product means the directions are parallel or opposite. Any point of
            // this line is then equally close, so Point is returned.
            if (vConnection.IsNullVector)
            {
                //this vector is parallel to other
                vConnection = vector;
                // This gives v(v·op) - op, which is the part of op perpendicular to the line,
                // negated. It points from this line across to the other line.
                vConnection.Multiply(vector.DotProduct(op));
                vConnection.Subtract(op);
                return point;
            }


            // Standard closest-point parameter for two skew lines: t = ((w × op) · (v × w)) / |v ×
            // w|², with v this direction and w the other direction.
            Vector3D vs = other.vector.CrossProduct(op);
            double t = vs.DotProduct(vConnection);

            Point3D cp = CalculatePointAt(t / vConnection.LengthSquared);
            // This keeps only the component of op along the common normal, negated. The result
            // runs from this line's closest point to the other line.
            vConnection.Multiply(-(op.DotProduct(vConnection) / vConnection.LengthSquared));

            return cp;
        }

        /// <summary>
        /// This function calculates the projection of a point p in this line, if the point p is in the 
        /// same line this function will return point p. 
        /// </summary>
        /// <param name="p">the point to be calculated the projection</param>
        /// <returns>newly calculated point</returns>
        public Point3D Projection(Point3D p)
        {
            Vector3D pv = new Vector3D(point, p);
            double t = vector.DotProduct(pv);

            return CalculatePointAt(t);
        }

        /// <summary>
        /// Calculates the projection of a point p in this line and also return the t param for this point
        /// </summary>
        /// <param name="p">the point to be calculated the projection</param>
        /// <param name="t">the t value for the projected point</param>
        /// <returns>the newly calculated <see cref="Point3D"/></returns>
        public Point3D Projection(Point3D p, out double t)
        {
            Vector3D pv = new Vector3D(point, p);
            t = vector.DotProduct(pv);
            return CalculatePointAt(t);
        }


        /// <summary>
        /// Calculates the square of the given point to the current line
        /// </summary>
        /// <param name="p">the other <see cref="Point3D"/> to calculate the distance</param>
        /// <returns>the distance from the point</returns>
        /// <remarks>This function uses a special algorithm found in the book
        /// "Geometric Tools for Computer Graphics" at page 74 chapter 5.4.4
        /// see http://citeseerx.ist.psu.edu/viewdoc/download?doi=10.1.1.4.1749&rep=rep1&type=pdf </remarks>
        public double SquaredDistanceTo(Point3D p)
        {
           
            Vector3D wo = new Vector3D(point, p);
            double b = vector.DotProduct(wo);
            // By Pythagoras, this subtracts the squared length along the line from the squared
            // length of wo. It is only valid for a unit vector. In the example (3,4,0), 25 - 9 =
            // 16, so the distance is 4.
            return wo.LengthSquared - b * b;
        }

        /// <summary>
        /// This method retruns a <see cref="StraightSegment3D"/> based on a <see cref="IBoundingBox"/> instance.
        /// </summary>
        /// <param name="box">the box used for checking the intersections</param>
        /// <returns>if there is a intersecion with th ebox, a valid <see cref="StraightSegment3D"/> otherwise null</returns>
        public StraightSegment3D Clipped(IBoundingBox box)
        {
            // There is one candidate per box face plane. Faces parallel to the line yield
            // Undefined with t = NaN.
            Point3D[] points = new Point3D[6];
            double[] t = new double[6];



            points[0] = CalculatePointForX(box.MinX, out t[0]);
            points[1] = CalculatePointForX(box.MaxX, out t[1]);
            points[2] = CalculatePointForY(box.MinY, out t[2]);
            points[3] = CalculatePointForY(box.MaxY, out t[3]);
            points[4] = CalculatePointForZ(box.MinZ, out t[4]);
            points[5] = CalculatePointForZ(box.MaxZ, out t[5]);

            // This sorts the points along the line by t. double's ordering puts NaN before every
            // number, so the skipped entries collect at the front.
            Array.Sort(t, points);

            int i = 0;
            // At least one component of a nonzero direction is nonzero, so at least two entries
            // are not NaN and this loop stops inside the array.
            while (double.IsNaN(t[i]))
                ++i;

            Point3D previous = points[i++];

            while (true)
            {
                Point3D current = points[i];

                // Coincident t values occur where the line passes through an edge or corner. A
                // zero-length piece says nothing about being inside.
                if (!previous.Equals(current))
                {
                    Point3D center = previous.CentralPoint(current);
                    // Between two consecutive plane crossings the line lies wholly inside or
                    // wholly outside the box. The midpoint decides which.
                    if (box.Includes(center))
                        break;
                }

                do
                {
                    // The line never enters the box, so no segment exists.
                    if (++i == 6)
                        return null;
                } while (double.IsNaN(t[i]));

                previous = current;
            }

            // previous is the entry point. From here the segment is extended while consecutive
            // pieces remain inside.
            Point3D start = points[i];

            while (true)
            {
                // All crossings are used up, so the last crossing reached is the exit point.
                if (++i == 6)
                    return new StraightSegment3D(previous, start, this);
                if (double.IsNaN(t[i]))
                    continue;
                Point3D end = points[i];

                if (!start.Equals(end))
                {
                    Point3D center = start.CentralPoint(end);
                    // The first piece outside the box ends the segment at start.
                    if (!box.Includes(center))
                        return new StraightSegment3D(previous, start, this);
                }

                start = end;
            }
        }

        #endregion

        #region interface IComparable<Straight3D> Members

        /// <summary>
        /// This method compares another instance of a <see cref="Straight3D"/>
        /// </summary>
        /// <param name="other">other instance</param>
        /// <returns>-1 if point is before other, and 0 if they are the |same, 1 if point is after other</returns>
        public int CompareTo(Straight3D other)
        {
            if (other == null)
                return 1;
            if (ReferenceEquals(this, other))
                return 0;

            // Lines are compared in a canonical form. The direction is flipped so that its first
            // nonzero component, X, then Y, then Z, is positive, so opposite directions describing
            // the same line compare alike.
            Vector3D v1 = vector;

            if (v1.X != 0)
            {
                if (v1.X < 0)
                    v1.Reverse();
                Vector3D v2 = other.Vector;
                if (v2.X < 0)
                    v2.Reverse();
                int r1 = v1.CompareTo(v2);
                if (r1 != 0)
                    return r1;
                // Once the directions match, the line is identified by its crossing of the plane x
                // = 0. This point is independent of which point was used to build the line.
                Point3D p1 = CalculatePointForX(0);
                return p1.CompareTo(other.CalculatePointForX(0));
            }
            // Reached only when X is zero. The Y plane then serves as the reference, in the same
            // way as above.
            if (v1.Y != 0)
            {
                if (v1.Y < 0)
                    v1.Reverse();
                Vector3D v2 = other.Vector;
                if (v2.X < 0 || (v2.X == 0 && v2.Y < 0))
                    v2.Reverse();
                int r1 = v1.CompareTo(v2);
                if (r1 != 0)
                    return r1;
                Point3D p1 = CalculatePointForY(0);
                return p1.CompareTo(other.CalculatePointForY(0));
            }
            // Both X and Y are zero here, so Z must be nonzero by the constructor's check.
            if (v1.Z < 0)
                v1.Reverse();
            Vector3D v3 = other.Vector;
            if (v3.X < 0 || (v3.X == 0 && (v3.Y < 0 || (v3.Y == 0 && v3.Z < 0))))
                v3.Reverse();
            int r2 = v1.CompareTo(v3);
            if (r2 != 0)
                return r2;
            Point3D p2 = CalculatePointForZ(0);
            return p2.CompareTo(other.CalculatePointForZ(0));
        }

        /// <summary>
        /// Two <see cref="Straight3D"/> are equal if the vector for this instance is proportional to the
        /// other instance and the straight passes trought the  same points.
        /// </summary>
        /// <returns>true if they are the same instance</returns>
        public override bool Equals(object obj)
        {
            Straight3D straight = obj as Straight3D;
            return (straight != null) && Equals(straight);
        }

        /// <summary>
        /// Two <see cref="Straight3D"/> are equal if the vector for this instance is proportional to the
        /// other instance and the straight passes trought the  same points.
        /// </summary>
        /// <returns>true if they are the same instance</returns>
        public bool Equals(Straight3D s)
        {
            if (s == null)
                return false;
            if (ReferenceEquals(this, s))
                return true;

            // This follows the same canonical form as CompareTo, so Equals and CompareTo agree on
            // which lines match.
            Vector3D v1 = vector;
            if (v1.X != 0)
            {
                if (v1.X < 0)
                    v1.Reverse();
                Vector3D v2 = s.Vector;
                if (v2.X < 0)
                    v2.Reverse();
                // The directions are unit vectors with the same leading sign, so proportional
                // directions must be identical here.
                if (v1.Equals(v2))
                {
                    Point3D p1 = CalculatePointForX(0);
                    return p1.Equals(s.CalculatePointForX(0));
                }
                return false;
            }

            if (v1.Y != 0)
            {
                if (v1.Y < 0)
                    v1.Reverse();
                Vector3D v2 = s.Vector;
                if (v2.Y < 0)
                    v2.Reverse();
                if (v1.Equals(v2))
                {
                    Point3D p1 = CalculatePointForY(0);
                    return p1.Equals(s.CalculatePointForY(0));
                }
                return false;
            }
            if (v1.Z < 0)
                v1.Reverse();
            Vector3D v3 = s.Vector;
            if (v3.Z < 0)
                v3.Reverse();
            if (v1.Equals(v3))
            {
                Point3D p1 = CalculatePointForZ(0);
                return p1.Equals(s.CalculatePointForZ(0));
            }
            return false;
        }

        /// <summary>
        /// Gets the hascode for this instance
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            // The hash is built from the same canonical direction and reference-plane crossing
            // that Equals uses. Lines that are equal therefore hash alike, whichever point or
            // orientation they were built from.
            Vector3D v = Vector;

            int yz, xy;

            if (v.X != 0)
            {
                if (v.X < 0)
                    v.Reverse();
                xy = v.GetHashCode();

                Point3D p = CalculatePointForX(0);
                yz = p.GetHashCode();
            }
            else
                if (v.Y != 0)
                {
                    if (v.Y < 0)
                        v.Reverse();
                    xy = v.GetHashCode();

                    Point3D p = CalculatePointForY(0);

                    yz = p.GetHashCode();
                }
                else
                {
                    if (v.Z < 0)
                        v.Reverse();
                    xy = v.GetHashCode();
                    Point3D p = CalculatePointForZ(0);
                    yz = p.GetHashCode();
                }

            // This combines the direction hash and the crossing-point hash. The two parts are kept
            // in separate variables only for clarity.
            return yz ^ xy;


        }

        #endregion
    }
}
