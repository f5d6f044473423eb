using System;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Math
{
    /// <summary>
    /// Class defining a 2D segment (1D).
    /// </summary>
    public class Segment2D : StraightLine2D
    {
        #region Private data members

        /// <summary>
        /// Both endpoints start as default points, so a default segment has no line coefficients
        /// derived from them until a setter runs.
        /// </summary>
        private Point3D startPoint = new Point3D();
        private Point3D endPoint = new Point3D();

        #endregion

        /// <summary>
        /// Default constructor. Initialises empty StartPoint and EndPoint.
        /// </summary>
        public Segment2D() { }

        /// <summary>
        /// Constructor taking a start point and an end point.
        /// </summary>
        /// <param name="start">Start point</param>
        /// <param name="end">End point</param>
        public Segment2D(Point3D start, Point3D end) : base(start, end)
        {
            // The base constructor has already rejected equal or undefined points, so these are
            // only stored once the line is valid.
            startPoint = start;
            endPoint = end;
        }
        /// <summary>
        /// Computes and returns the distance between a point and a segment.
        /// </summary>
        /// <param name="point">the point to be tested against the segment</param>
        /// <returns>The distance between the point and the segment</returns>
        /// <exception cref="NullReferenceException"></exception>
        public double Distance(Point3D point)
        {
            // The projection lands on the infinite line; the checks below decide whether it falls
            // between the endpoints.
            Point3D intersectionPoint = null;
            if (this.Projection(point, out intersectionPoint))
            {
                // For a non-vertical segment the range test uses X of the projected point, which
                // works in either endpoint order.
                if (!this.IsSlopeInfinite())
                {
                    if ((Calculations.ToleranceSmallerOrEqual(this.StartPoint.X, intersectionPoint.X) &&
                            Calculations.ToleranceGreaterOrEqual(this.EndPoint.X, intersectionPoint.X)) ||
                        (Calculations.ToleranceGreaterOrEqual(this.StartPoint.X, intersectionPoint.X) &&
                            Calculations.ToleranceSmallerOrEqual(this.EndPoint.X, intersectionPoint.X)))
                    {
                        Vector3D v = new Vector3D(intersectionPoint, point);
                        return v.Length;
                    }
                }
                else
                {
                    // For a vertical segment the range is tested on Y of the input point, which
                    // equals the projection's Y on a vertical line.
                    if ((Calculations.ToleranceSmallerOrEqual(this.StartPoint.Y, point.Y) && Calculations.ToleranceGreaterOrEqual(this.EndPoint.Y, point.Y)) ||
                            (Calculations.ToleranceGreaterOrEqual(this.StartPoint.Y, point.Y) && Calculations.ToleranceSmallerOrEqual(this.EndPoint.Y, point.Y)))
                    {
                        Vector3D v = new Vector3D(intersectionPoint, point);
                        return v.Length;
                    }
                }
            }
            // NaN means the projection fell outside the segment or could not be computed; callers
            // must test with double.IsNaN, not ==.
            return double.NaN;
        }

        /// <summary>
        /// Returns a Boolean wether or not the given point is on the segment.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointOnSegment(Point3D point)
        {
            // The point must lie on the carrying line first; the branches below only check that it
            // lies within the endpoints.
            if (this.IsPointOnLine(point))
            {
                // For an oblique line, an X range is enough because each X maps to one Y.
                if (!this.IsSlopeInfinite() && !Calculations.ToleranceEquals(this.Slope, 0.0))
                {
                    if (Calculations.ToleranceEquals(this.StartPoint, point) ||
                            Calculations.ToleranceEquals(this.EndPoint, point) ||
                        ((Calculations.ToleranceSmallerOrEqual(this.StartPoint.X, point.X) &&
                        Calculations.ToleranceGreaterOrEqual(this.EndPoint.X, point.X)) ||
                        (Calculations.ToleranceGreaterOrEqual(this.StartPoint.X, point.X) &&
                        Calculations.ToleranceSmallerOrEqual(this.EndPoint.X, point.X))))
                    {
                        return true;
                    }
                }
                else
                {
                    // For a horizontal line, Y must match the start and X must lie between the
                    // endpoints, tested in whichever order they run.
                    if (Calculations.ToleranceEquals(this.Slope, 0.0))
                    {
                        if (this.StartPoint.X < this.EndPoint.X)
                        {
                            if (Calculations.ToleranceEquals(this.StartPoint.Y, point.Y) &&
                            Calculations.ToleranceSmallerOrEqual(this.StartPoint.X, point.X) &&
                            Calculations.ToleranceGreaterOrEqual(this.EndPoint.X, point.X))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (Calculations.ToleranceEquals(this.StartPoint.Y, point.Y) &&
                            Calculations.ToleranceSmallerOrEqual(this.EndPoint.X, point.X) &&
                            Calculations.ToleranceGreaterOrEqual(this.StartPoint.X, point.X))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // For a vertical line only Y varies along the segment, so it is checked
                        // against either endpoint order.
                        if ((Calculations.ToleranceSmallerOrEqual(this.StartPoint.Y, point.Y) &&
                        Calculations.ToleranceGreaterOrEqual(this.EndPoint.Y, point.Y)) ||
                        (Calculations.ToleranceGreaterOrEqual(this.StartPoint.Y, point.Y) &&
                        Calculations.ToleranceSmallerOrEqual(this.EndPoint.Y, point.Y)))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        #region Public properties

        /// <summary>
        /// Gets or sets the start point of the segment.
        /// </summary>
        public Point3D StartPoint
        {
            get { return this.startPoint; }
            set
            {
                // A temporary segment recomputes slope and intercepts, so the stored endpoints and
                // line coefficients stay consistent. It throws if the new start equals the current
                // end or is undefined, and then nothing changes.
                Segment2D s = new Segment2D(value, this.endPoint);
                this.startPoint = s.StartPoint;
                this.endPoint = s.EndPoint;
                this.OrdinateAtOrigin = s.OrdinateAtOrigin;
                this.AbscissaOnXAxis = s.AbscissaOnXAxis;
                this.Slope = s.Slope;
            }
        }

        /// <summary>
        /// Gets or sets the end point of the segment.
        /// </summary>
        public Point3D EndPoint
        {
            get { return this.endPoint; }
            set
            {
                // This setter has the same rule as StartPoint: it rebuilds through a constructor
                // so both the endpoints and the coefficients update together.
                Segment2D s = new Segment2D(this.startPoint, value);
                this.startPoint = s.StartPoint;
                this.endPoint = s.EndPoint;
                this.OrdinateAtOrigin = s.OrdinateAtOrigin;
                this.AbscissaOnXAxis = s.AbscissaOnXAxis;
                this.Slope = s.Slope;
            }
        }

        #endregion

        /// <summary>
        /// determines wether the current segment equals the given segment
        /// </summary>
        /// <param name="segment1">current</param>
        /// <param name="segment2">other</param>
        /// <returns>true if both segments are identical; else false.</returns>
        public static bool operator ==(Segment2D segment1, Segment2D segment2)
        {
            // Reference checks go through object so this operator is not called again on itself;
            // two nulls are equal and one null is unequal.
            if (((object)segment1 == null) && ((object)segment2 == null)) return true;
            if (((object)segment1 == null) && ((object)segment2 != null)) return false;
            if (((object)segment1 != null) && ((object)segment2 == null)) return false;
            // The line must match and so must the endpoints, in the same order: the segment A→B is
            // not equal to B→A.
            if ((((StraightLine2D)segment1) == ((StraightLine2D)segment2)) &&
                segment1.startPoint == segment2.startPoint && segment1.endPoint == segment2.endPoint)
            {
                return true;
            } //if            
            return false;
        }

        /// <summary>
        /// determines whether the current segment and the given one are different.
        /// For further documentation look at the doc for the == operator
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <returns></returns>
        public static bool operator !=(Segment2D segment1, Segment2D segment2)
        {
            return (!(segment1 == segment2));
        } //operator


        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// Defined via the segment comparison method
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true, if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(System.Object obj)
        {
            try
            {
                // A null or a non-Segment2D argument makes the cast throw or produce null, and
                // either way the result is false or a null comparison.
                Segment2D s = (Segment2D)obj;
                return (this == s);
            }
            catch (System.Exception e)
            {
                return false;
            }
        } //Equals

        /// <summary>
        /// Serves as a hash function for a particular type
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // Truncating to int makes values within the same unit collide. Equal segments still
            // hash the same because == compares exact values.
            return ((int)this.Slope ^ (int)this.StartPoint.X ^ (int)this.StartPoint.Y ^
                (int)this.StartPoint.Z ^ (int)this.EndPoint.X ^ (int)this.EndPoint.Y ^ (int)this.EndPoint.Z);
        } //GetHashCode
    }
}
