using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
    /// <summary>
    /// Class defining a 2D straight line (2D).
    /// </summary>
    public class StraightLine2D
    {
        #region Private data members

        private double abscissaOnXAxis;
        private double ordinateAtOrigin;
        private double slope;

        /// <summary>
        /// A null value means the direction is rebuilt from Slope on each call to DirectingVector.
        /// </summary>
        private Vector3D _directingVector = null;

        #endregion

        /// <summary>
        /// Default constructor. Constructs an empty 2D straight line.
        /// </summary>
        public StraightLine2D() { }

        /// <summary>
        /// Slope, intercepts and direction are all copied, so the result keeps the same orientation
        /// as line.
        /// </summary>
        public StraightLine2D(StraightLine2D line)
        {
            slope = line.Slope;
            ordinateAtOrigin = line.OrdinateAtOrigin;
            abscissaOnXAxis = line.AbscissaOnXAxis;
            _directingVector = line.DirectingVector();
        }

        /// <summary>
        /// Constructs a 2D straight line from two given point3Ds.
        /// </summary>
        /// <param name="p1">First given point3D</param>
        /// <param name="p2">Second given point3D</param>
        /// <exception cref="IMException">If both points are equal or one of them is undefined</exception>
        public StraightLine2D(Point3D p1, Point3D p2)
        {
            // The points are compared in 3D with tolerance, so points that differ only in Z pass
            // this check even though they share X and Y.
            if (Calculations.Tolerance3DEquals(p1, p2)) throw new IMException(IMExceptionType.MathIdenticalPointsStraightLine);
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (!p2.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            // A vertical line is stored with infinite slope, a NaN ordinate, and its X as the
            // abscissa.
            if (Calculations.ToleranceEquals(p1.X, p2.X))
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                this.abscissaOnXAxis = p1.X;
            }
            else
            {
                this.slope = (p2.Y - p1.Y) / (p2.X - p1.X);
                this.ordinateAtOrigin = p1.Y - this.slope * p1.X;
                // The X-axis crossing is x0 − y0/slope. For example, (1,1)→(3,5) gives slope 2,
                // ordinate −1 and abscissa 0.5. If Y is constant, this divides by zero.
                this.abscissaOnXAxis = p1.X - ((p2.X - p1.X) / (p2.Y - p1.Y)) * p1.Y;
            }
            // The direction follows p1→p2, so it carries orientation, which the slope alone
            // cannot.
            this._directingVector = new Vector3D(p1, p2);
            this._directingVector.Normalise();
        }

        /// <summary>
        /// Constructs a translated 2D straight line.
        /// </summary>
        /// <param name="p1">First given point3D</param>
        /// <param name="p2">Second given point3D</param>
        /// <param name="shift">Shift (distance) of the 2D straight line</param>
        /// <exception cref="IMException">If both points are equal or one of them is undefined 
        /// or if the value of the shift is NaN or Infinity</exception>
        public StraightLine2D(Point3D p1, Point3D p2, double shift)
        {
            if (Calculations.Tolerance3DEquals(p1, p2)) throw new IMException(IMExceptionType.MathIdenticalPointsStraightLine);
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (!p2.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (double.IsNaN(shift)) throw new IMException(IMExceptionType.MathUndefinedNumber);
            if (double.IsInfinity(shift)) throw new IMException(IMExceptionType.MathInfiniteNumber);

            // For a vertical line the shift moves it along the left orthogonal, as on the general path.
            if (System.Math.Abs(p2.X - p1.X) <= Calculations.Tolerance)
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                this.abscissaOnXAxis = p1.X + shift * new Vector3D(p1, p2).NormalisedOrthogonalVector().XComponent;
            }
            else
            {
                Vector3D vector1 = new Vector3D(p1);
                Vector3D vector2 = new Vector3D(p2);
                Vector3D directivVectOfLine = new Vector3D(p1, p2);
                // The offset is perpendicular to p1→p2, so the line moves sideways by the shift
                // distance and stays parallel.
                Vector3D offsetVector = shift * directivVectOfLine.NormalisedOrthogonalVector();
                Vector3D newvector1 = vector1 + offsetVector;
                Vector3D newvector2 = vector2 + offsetVector;

                Point3D newp1 = new Point3D(newvector1);
                Point3D newp2 = new Point3D(newvector2);
                this.slope = (newp2.Y - newp1.Y) / (newp2.X - newp1.X);
                if (double.IsInfinity(this.Slope))
                {
                    this.ordinateAtOrigin = double.PositiveInfinity;
                    this.AbscissaOnXAxis = newp1.X;
                }
                else
                {
                    this.ordinateAtOrigin = newp1.Y - this.slope * newp1.X;
                    if (Calculations.ToleranceEquals(this.slope, 0))
                    {
                        this.abscissaOnXAxis = double.PositiveInfinity;
                    }
                    else
                    {
                        this.abscissaOnXAxis = -this.ordinateAtOrigin / this.slope;
                    }
                }
            }

            // The direction comes from the unshifted points; a parallel shift leaves it the same.
            this._directingVector = new Vector3D(p1, p2);
            this._directingVector.Normalise();
        }
        /// <summary>
        /// Constructs a translated 2D straight line. 
        /// The translations are computed with regard to the given points, using the given shifting factors.
        /// </summary>
        /// <param name="p1">Given point3D 1</param>
        /// <param name="p2">Given point3D 2</param>
        /// <param name="shiftOfPoint1">Shifting factor for point 1</param>
        /// <param name="shiftOfPoint2">Shifting factor for point 2</param>
        /// <exception cref="IMException">If points are equal or undefined, or if shifting factors are NaN or Infinity.</exception>
        public StraightLine2D(Point3D p1, Point3D p2, double shiftOfPoint1, double shiftOfPoint2)
        {
            if (Calculations.Tolerance3DEquals(p1, p2)) throw new IMException(IMExceptionType.MathIdenticalPointsStraightLine);
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (!p2.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);

            if (double.IsNaN(shiftOfPoint1) || double.IsNaN(shiftOfPoint2)) throw new IMException(IMExceptionType.MathUndefinedNumber);
            if (double.IsInfinity(shiftOfPoint1) || double.IsInfinity(shiftOfPoint2)) throw new IMException(IMExceptionType.MathInfiniteNumber);

            Point3D newp1 = null;
            Point3D newp2 = null;

            // Only a vertical line with equal shifts stays vertical this way; unequal shifts turn
            // the line through the general path.
            if (Calculations.ToleranceEquals(p1.X, p2.X) && Calculations.ToleranceEquals(shiftOfPoint1, shiftOfPoint2))
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                Vector3D orthogonalOfVertical = new Vector3D(p1, p2).NormalisedOrthogonalVector();
                this.abscissaOnXAxis = p1.X + shiftOfPoint1 * orthogonalOfVertical.XComponent;
                newp1 = new Point3D(p1.X + shiftOfPoint1 * orthogonalOfVertical.XComponent, p1.Y, p1.Z);
                newp2 = new Point3D(p2.X + shiftOfPoint2 * orthogonalOfVertical.XComponent, p2.Y, p2.Z);
            }
            else
            {
                Vector3D vector1 = new Vector3D(p1);
                Vector3D vector2 = new Vector3D(p2);
                Vector3D directivVectOfLine = new Vector3D(p1, p2);
                Vector3D normalisedOrthogonalVector = directivVectOfLine.NormalisedOrthogonalVector();
                // Different shifts at each end tilt the result, so the new line passes through
                // both shifted points.
                Vector3D offsetVector1 = shiftOfPoint1 * normalisedOrthogonalVector;
                Vector3D offsetVector2 = shiftOfPoint2 * normalisedOrthogonalVector;
                Vector3D vector1Shifted = vector1 + offsetVector1;
                Vector3D vector2Shifted = vector2 + offsetVector2;

                newp1 = new Point3D(vector1Shifted);
                newp2 = new Point3D(vector2Shifted);

                this.slope = (newp2.Y - newp1.Y) / (newp2.X - newp1.X);
                if (double.IsInfinity(this.Slope))
                {//Straight line is not w.r.t X axis
                    this.ordinateAtOrigin = double.PositiveInfinity;
                    this.AbscissaOnXAxis = newp1.X;
                }
                else
                {
                    this.ordinateAtOrigin = newp1.Y - this.slope * newp1.X;
                    if (Calculations.ToleranceEquals(this.slope, 0))
                    {
                        this.abscissaOnXAxis = double.PositiveInfinity;
                    }
                    else
                    {
                        this.abscissaOnXAxis = -this.ordinateAtOrigin / this.slope;
                    }
                }
            }

            if (newp1 != null && newp1 != null)
            {
                this._directingVector = new Vector3D(newp1, newp2);
                this._directingVector.Normalise();
            }
        }


        /// <summary>
        /// Constructs a translated 2D straight line. 
        /// The translations are computed with regard to the given points, using the given shifting factors.
        /// </summary>
        /// <param name="p1">Given point3D 1</param>
        /// <param name="p2">Given point3D 2</param>
        /// <param name="shiftOfPoint1">Shifting factor for point 1</param>
        /// <param name="shiftOfPoint2">Shifting factor for point 2</param>
        /// <param name="shiftedPoint1">Resulting shifted point 1</param>
        /// <param name="shiftedPoint2">Resulting shifted point 2</param>
        /// <exception cref="IMException">If points are equal or undefined, or if shifting factors are NaN or Infinity.</exception>
        public StraightLine2D(Point3D p1, Point3D p2, double shiftOfPoint1, double shiftOfPoint2, out Point3D shiftedPoint1,
            out Point3D shiftedPoint2)
        {
            if (Calculations.Tolerance3DEquals(p1, p2)) throw new IMException(IMExceptionType.MathIdenticalPointsStraightLine);
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (!p2.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);

            if (double.IsNaN(shiftOfPoint1) || double.IsNaN(shiftOfPoint2)) throw new IMException(IMExceptionType.MathUndefinedNumber);
            if (double.IsInfinity(shiftOfPoint1) || double.IsInfinity(shiftOfPoint2)) throw new IMException(IMExceptionType.MathInfiniteNumber);

            if (Calculations.ToleranceEquals(p1.X, p2.X) && Calculations.ToleranceEquals(shiftOfPoint1, shiftOfPoint2))
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                Vector3D orthogonalOfVertical = new Vector3D(p1, p2).NormalisedOrthogonalVector();
                this.abscissaOnXAxis = p1.X + shiftOfPoint1 * orthogonalOfVertical.XComponent;
                // Both shifted points share the new X, so the out values match the vertical line.
                shiftedPoint1 = new Point3D(this.abscissaOnXAxis, p1.Y, p1.Z);
                shiftedPoint2 = new Point3D(this.abscissaOnXAxis, p2.Y, p2.Z);
            }
            else
            {
                Vector3D vector1 = new Vector3D(p1);
                Vector3D vector2 = new Vector3D(p2);
                Vector3D directivVectOfLine = new Vector3D(p1, p2);
                Vector3D normalisedOrthogonalVector = directivVectOfLine.NormalisedOrthogonalVector();
                Vector3D offsetVector1 = shiftOfPoint1 * normalisedOrthogonalVector;
                Vector3D offsetVector2 = shiftOfPoint2 * normalisedOrthogonalVector;
                Vector3D vector1Shifted = vector1 + offsetVector1;
                Vector3D vector2Shifted = vector2 + offsetVector2;

                shiftedPoint1 = new Point3D(vector1Shifted);
                shiftedPoint2 = new Point3D(vector2Shifted);
                this.slope = (shiftedPoint2.Y - shiftedPoint1.Y) / (shiftedPoint2.X - shiftedPoint1.X);
                if (double.IsInfinity(this.Slope))
                {//Straight line is not w.r.t X axis
                    this.ordinateAtOrigin = double.PositiveInfinity;
                    this.AbscissaOnXAxis = shiftedPoint1.X;
                }
                else
                {
                    this.ordinateAtOrigin = shiftedPoint1.Y - this.slope * shiftedPoint1.X;
                    if (Calculations.ToleranceEquals(this.slope, 0))
                    {
                        this.abscissaOnXAxis = double.PositiveInfinity;
                    }
                    else
                    {
                        this.abscissaOnXAxis = -this.ordinateAtOrigin / this.slope;
                    }
                }
            }

            // Here the direction is taken from the shifted points, so it follows any tilt caused
            // by unequal shifts.
            this._directingVector = new Vector3D(shiftedPoint1, shiftedPoint2);
            this._directingVector.Normalise();
        }

        /// <summary>
        /// Constructs a 2D straight line from a point and the slope.
        /// </summary>
        /// <param name="p1">The known point of the line</param>
        /// <param name="slope">The slope of the straight line.</param>
        /// <exception cref="IMException">If point is undefined or slope is NaN</exception>
        public StraightLine2D(Point3D p1, double slope)
        {
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);
            if (double.IsNaN(slope)) throw new IMException(IMExceptionType.MathUndefinedNumber);
            // Negative infinity is stored as positive, because vertical lines carry no sign.
            if (double.IsInfinity(slope))
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                this.abscissaOnXAxis = p1.X;
                return;
            }
            this.slope = slope;
            this.ordinateAtOrigin = p1.Y - this.slope * p1.X;
            // A slope of zero makes this divide give ±infinity, meaning a horizontal line never
            // crosses the X axis.
            this.abscissaOnXAxis = p1.X - p1.Y / this.slope;
        }

        /// <summary>
        /// Constructs a 2D straight line from a point and the directing vector.
        /// </summary>
        /// <param name="p1">The point of the line</param>
        /// <param name="directingVector">A directing vector of the straight line.</param>
        /// <exception cref="IMException">If point is undefined or if the directing vector is not defined or it is 
        /// a zero vector</exception>
        public StraightLine2D(Point3D p1, Vector3D directingVector)
        {
            if (!p1.IsDefined()) throw new IMException(IMExceptionType.MathUndefinedPoint);

            if (directingVector == null) throw new IMException(IMExceptionType.MathNullParameter);
            if (Calculations.ToleranceEquals(directingVector.Length, 0)) throw new IMException(IMExceptionType.MathNullVector);
            // The caller's vector is kept by reference and normalised in place, so the argument
            // itself changes.
            this._directingVector = directingVector;
            this._directingVector.Normalise();

            // The test is exact zero, with no tolerance; an X component that is tiny but nonzero
            // gives a very large finite slope.
            if (directingVector.XComponent == 0)
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                this.abscissaOnXAxis = p1.X;
                return;
            }

            this.slope = directingVector.YComponent / directingVector.XComponent;
            this.ordinateAtOrigin = p1.Y - this.slope * p1.X;
            this.abscissaOnXAxis = p1.X - (directingVector.XComponent / directingVector.YComponent) * p1.Y;
        }

        /// <summary>
        /// Constructs a 2D straight line from the slope and the ordinate at the Origin
        /// </summary>
        /// <param name="slope">the slope of the straight line.</param>
        /// <param name="ordinateAtOrigin">the ordinate of the straight line at origin.</param>
        public StraightLine2D(double slope, double ordinateAtOrigin)
        {
            this.slope = slope;
            this.ordinateAtOrigin = ordinateAtOrigin;
            // No checks are made: a slope of 0 gives an infinite abscissa, and an infinite slope
            // leaves the line with no usable position.
            this.abscissaOnXAxis = -ordinateAtOrigin / slope;
        }
        /// <summary>
        /// Constructs a translated 2D straight line. 
        /// </summary>
        /// <param name="point">Starting point3D.</param>
        /// <param name="shiftOfElement">Translation of the element to be inserted.</param>
        /// <param name="tangent">Tangent</param>
        /// <param name="omega">Omega</param>
        /// <param name="unit">Unit of the angles</param>
        public StraightLine2D(Point3D point, double shiftOfElement, double tangent, double omega, Calculations.UnitOfAngle unit)
        {
            StraightLine2D alignement = new StraightLine2D(point, shiftOfElement, tangent, omega, unit, false);
            this.abscissaOnXAxis = alignement.AbscissaOnXAxis;
            this.ordinateAtOrigin = alignement.OrdinateAtOrigin;
            this.slope = alignement.Slope;
            this._directingVector = alignement.DirectingVector();
        }
        /// <summary>
        /// Constructs a translated 2D straight line. 
        /// </summary>
        /// <param name="point">Starting point3D.</param>
        /// <param name="shiftOfElement">Translation of the element to be inserted.</param>
        /// <param name="tangent">Tangent</param>
        /// <param name="omega">Omega</param>
        /// <param name="unit">Unit of the angles</param>
        /// <param name="senseOfRotation">Sense of rotation property</param>
        public StraightLine2D(Point3D point, double shiftOfElement, double tangent, double omega,
            Calculations.UnitOfAngle unit, bool senseOfRotation)
        {
            bool BackupSense = Calculations.SenseOfRotation;
            // The global sense of rotation is set to false for the angle math here and restored at
            // the end. An exception before the restore leaves it changed.
            Calculations.SenseOfRotation = false;
            double tgRef = 0;
            if (senseOfRotation)
            {
                tgRef = Calculations.Convert(-tangent + omega, unit, Calculations.UnitOfAngle.Radians);
            }
            else
            {
                tgRef = Calculations.Convert(tangent + omega, unit, Calculations.UnitOfAngle.Radians);
            }
            // Angles of π/2 and 3π/2 are vertical, so they take the infinite-slope branch instead
            // of dividing by a zero ΔX.
            if (!Calculations.ToleranceEquals(tgRef, System.Math.PI / 2) && !Calculations.ToleranceEquals(tgRef, System.Math.PI * 3 / 2))
            {
                Vector3D origin = new Vector3D(point);
                Vector3D tg1 = new Vector3D(tgRef, 0, Calculations.UnitOfAngle.Radians);
                Vector3D tgOffset = shiftOfElement * tg1.NormalisedOrthogonalVector();
                Vector3D origin1 = origin + tgOffset;
                Vector3D tg = origin1 + tg1;
                double x1 = origin1.XComponent;
                double y1 = origin1.YComponent;
                double x2 = tg.XComponent;
                double y2 = tg.YComponent;
                this.slope = (y2 - y1) / (x2 - x1);
                this.ordinateAtOrigin = y1 - this.slope * x1;
                this.abscissaOnXAxis = -this.ordinateAtOrigin / this.slope;
            }
            else
            {
                this.slope = double.PositiveInfinity;
                this.ordinateAtOrigin = double.NaN;
                Vector3D tgVertical = new Vector3D(tgRef, 0, Calculations.UnitOfAngle.Radians);
                this.abscissaOnXAxis = point.X + shiftOfElement * tgVertical.NormalisedOrthogonalVector().XComponent;
            }
            // If the computed tangent differs from the requested one, the direction is flipped to
            // match the intended orientation. The comparison uses the tolerance.
            if (!Calculations.ToleranceEquals(this.Tangent(omega, unit), tangent))
            {
                _directingVector = -1 * this.DirectingVector();
            }
            Calculations.SenseOfRotation = BackupSense;
        }

        /// <summary>
        /// Gets the directing vector of this straight line.
        /// </summary>
        /// <returns>the directing vector of the straight line</returns>
        public Vector3D DirectingVector()
        {
            // A cached direction keeps its orientation; without one, the direction built from
            // Slope always points toward +X, or +Y when vertical.
            if (_directingVector != null) return _directingVector;
            Vector3D directingVectorb;
            if (this.IsSlopeInfinite())
            {
                directingVectorb = new Vector3D(0, 1, 0.0);
            }
            else
            {
                directingVectorb = new Vector3D(1, this.Slope, 0.0);
                directingVectorb.Normalise();
            }

            return directingVectorb;
        }

        /// <summary>
        /// Computes and returns the distance between a point and a 2D straight line.
        /// </summary>
        /// <param name="point">the point to be tested against the segment</param>
        /// <returns>The distance between the point and the segment</returns>
        /// <exception cref="NullReferenceException"></exception>
        public double Distance(Point3D point)
        {
            Point3D intersectionPoint = null;

            if (this.Projection(point, out intersectionPoint))
            {
                Vector3D v = new Vector3D(intersectionPoint, point);
                return v.Length;
            }

            return double.NaN;
        }

        /// <summary>
        /// Gets the image of a given real number for the current 2D straight line.
        /// </summary>
        /// <param name="x">Given real number</param>
        /// <returns>Image of the given real number</returns>
        public double GetImage(double x)
        {
            // Whichever of the two reference points is nearer is used to limit cancellation error.
            // For example, with abscissa 100, slope 1 and x 101: (101 − 100)·1 = 1.
            double xa = x - this.AbscissaOnXAxis;
            double image;
            if (System.Math.Abs(x) > System.Math.Abs(xa))
            {
                image = xa * this.Slope;
            }
            else
            {
                image = x * this.Slope + this.OrdinateAtOrigin;
            }
            return image;
        }

        /// <summary>
        /// Gets the abscissa (X) of a point that got a given image.
        /// </summary>
        /// <param name="y">Given image</param>
        /// <returns>abscissa (X) of the corresponding point.</returns>
        public double GetXWithImageY(double y)
        {
            // A vertical line has only one X, so it is returned whatever y is.
            if (double.IsInfinity(this.Slope))
            {
                return this.AbscissaOnXAxis;
            }

            double ya = y - this.OrdinateAtOrigin;
            double x;
            // This picks the form that subtracts less, for the same precision reason as GetImage.
            if (System.Math.Abs(y) > System.Math.Abs(ya))
            {
                x = ya / this.Slope;
            }
            else
            {
                x = y / this.Slope + this.AbscissaOnXAxis;
            }
            return x;
        }


        /// <summary>
        /// Computes the intersection between thtis 2D straight line and a given one.
        /// </summary>
        /// <param name="otherLine">Given 2D straight line</param>
        /// <param name="intersectionPoint">Resulting intersection point</param>
        /// <returns>
        /// - any value for a Void Intersection (0 = none or NaN);
        /// - any value for an infinity of Intersection (+∞/-∞ = infinity and NaN = none);
        /// - 1 for a single Intersection.
        /// </returns>
        public double Intersection(StraightLine2D otherLine, out Point3D intersectionPoint)
        {
            intersectionPoint = null;
            // Parallel lines fall in here, and vertical pairs are treated as parallel even though
            // infinity minus infinity is NaN in a tolerance test.
            if (Calculations.ToleranceEquals(this.slope, otherLine.slope) || (double.IsInfinity(this.slope) && double.IsInfinity(otherLine.slope)))
            {
                // A shared ordinate means the lines coincide; an infinite result reports many
                // intersections and gives one sample point.
                if (Calculations.ToleranceEquals(this.OrdinateAtOrigin, otherLine.OrdinateAtOrigin))
                {
                    // Vertical pairs have NaN ordinates, which never match, so they are compared
                    // by abscissa next.
                    intersectionPoint = new Point3D(0, this.OrdinateAtOrigin, 0);
                    return double.PositiveInfinity;
                }
                else if (Calculations.ToleranceEquals(this.AbscissaOnXAxis, otherLine.AbscissaOnXAxis))
                {
                    intersectionPoint = new Point3D(this.AbscissaOnXAxis, 0, 0);
                    return double.PositiveInfinity;
                }
                // A result of 0 means distinct parallel lines with no intersection, and the point
                // is null.
                return 0;
            }
            else if (this.IsSlopeInfinite())
            {
                double xIntersection = this.AbscissaOnXAxis;
                double yIntersection = otherLine.GetImage(xIntersection);
                intersectionPoint = new Point3D(xIntersection, yIntersection, 0);
                return 1;
            }
            else if (otherLine.IsSlopeInfinite())
            {
                double xIntersection = otherLine.AbscissaOnXAxis;
                double yIntersection = this.GetImage(xIntersection);
                intersectionPoint = new Point3D(xIntersection, yIntersection, 0);
                return 1;
            }
            else
            {
                // This is the solution of m1x + b1 = m2x + b2. For example, y = 2x and y = −x + 3
                // meet at x = 1.
                double xIntersection = (this.OrdinateAtOrigin - otherLine.OrdinateAtOrigin) / (otherLine.Slope - this.Slope);
                double yIntersection = this.GetImage(xIntersection);
                intersectionPoint = new Point3D(xIntersection, yIntersection, 0);

                return 1;
            }
        }

        /// <summary>
        /// Gets a bool wether the given point is on the current 2D straight line.
        /// </summary>
        /// <param name="point">Given point</param>
        /// <returns>True if the point is on the current 2D straight line; else false. </returns>
        public bool IsPointOnLine(Point3D point)
        {
            double egality;
            if (this.IsSlopeInfinite())
            {
                egality = this.AbscissaOnXAxis - point.X;
                if (System.Math.Abs(egality) <= Calculations.Tolerance) return true;
                return false;
            }
            egality = point.Y - (this.Slope * point.X + this.OrdinateAtOrigin);
            if (System.Math.Abs(egality) <= Calculations.Tolerance) return true;
            return false;
        }

        /// <summary>
        /// returns a boolean value wether the slope of the current 2D straight line is ±∞ (infinity)
        /// </summary>
        /// <returns>True if the slope is equal to infinity ; else false</returns>
        public bool IsSlopeInfinite()
        {
            return (double.IsNegativeInfinity(this.Slope) || double.IsPositiveInfinity(this.Slope));
        }
        /// <summary>
        /// Computes and returns a boolean value whether the projection is possible between the given point and the current straight line.
        /// </summary>
        /// <param name="pointToBeProjected">The point to be projected onto the current 2D straight line</param>
        /// <param name="projectedPoint">The resulting projected point</param>
        /// <returns>True if the projection exists ; else false</returns>
        public bool Projection(Point3D pointToBeProjected, out Point3D projectedPoint)
        {
            Vector3D directingVector = this.DirectingVector();
            Vector3D normalisedOrthogonalVector = directingVector.NormalisedOrthogonalVector();

            StraightLine2D perpendicularLine = null;
            try
            {
                perpendicularLine = new StraightLine2D(pointToBeProjected, normalisedOrthogonalVector);
            }
            catch (IMException)
            {
                projectedPoint = null;
                return false;
            }
            // Only a single intersection counts as a projection. The perpendicular always crosses
            // the line, so this mostly guards degenerate input.
            if (this.Intersection(perpendicularLine, out projectedPoint) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Computes and returns a shifted 2D straight line.
        /// </summary>
        /// <param name="offsetToTheLeft">The shifting factor.</param>
        /// <returns>
        /// The shifted 2D straight line, else null if the current 2D straight line cannot 
        /// be shifted.
        /// </returns>
        /// <exception cref="IMException">If the current 2D straight line can't be converted.</exception>
        public StraightLine2D Shift(double offsetToTheLeft)
        {
            // The offset is applied along the normalised orthogonal of the direction; the
            // direction's orientation decides which side counts as left.
            Vector3D normalisedOrthogonalVector = this.DirectingVector().NormalisedOrthogonalVector() * offsetToTheLeft;

            // A non-vertical line has a finite ordinate, so the shift is applied to its Y-axis
            // point (0, b).
            if (!double.IsNaN(this.OrdinateAtOrigin))
            {
                Point3D p0 = new Point3D(normalisedOrthogonalVector.XComponent, this.OrdinateAtOrigin + normalisedOrthogonalVector.YComponent, 0);
                return new StraightLine2D(p0, this.DirectingVector());
            }

            // Vertical lines have a NaN ordinate, so their X-axis point is shifted instead.
            if (!double.IsNaN(this.AbscissaOnXAxis))
            {
                Point3D p0 = new Point3D(this.AbscissaOnXAxis + normalisedOrthogonalVector.XComponent, normalisedOrthogonalVector.YComponent, 0);
                return new StraightLine2D(p0, this.DirectingVector());
            }
            return null;
        }

        /// <summary>
        /// Computes and returns the tangent of this 2D straight line.
        /// </summary>
        /// <param name="omega">omega angle</param>
        /// <param name="unit">Unit of the angle</param>
        /// <returns>The tangent of this 2D straight line</returns>
        public double Tangent(double omega, Calculations.UnitOfAngle unit)
        {
            double tg;

            Vector3D origin = new Vector3D(0, omega, unit);
            Vector3D tgVect = this.DirectingVector();
            // This gives the angle from the reference vector at omega to the line direction, so it
            // depends on the direction's orientation and not only on the slope.
            tg = origin.Angle(tgVect, unit);
            return tg;
        }


        /// <summary>
        /// Determines whether both straight lines are equal within the given tolerance.
        /// </summary>
        /// <param name="s1">first straight line</param>
        /// <param name="s2">second straight line</param>
        /// <param name="tolerance">tolerance value</param>
        /// <returns>true if both lines are equal; else false</returns>
        public static bool ToleranceEquals(StraightLine2D s1, StraightLine2D s2, double tolerance)
        {
            // Exact equality is tested first; if only one argument is null, the calls that follow
            // on it throw.
            if (s1 == s2) return true;
            bool infinite1 = s1.IsSlopeInfinite();
            bool infinite2 = s2.IsSlopeInfinite();
            if (infinite1 == true && infinite2 == true)
            {//both infinite slope
                return (System.Math.Abs(s1.AbscissaOnXAxis - s2.AbscissaOnXAxis) <= tolerance);
            }
            else if (infinite1 == true || infinite2 == true)
            {//one infinite slope
                return false;
            }
            // Slope and ordinate are each compared against the same absolute tolerance.
            if (System.Math.Abs(s1.Slope - s2.Slope) > tolerance) return false;
            if (System.Math.Abs(s1.OrdinateAtOrigin - s2.OrdinateAtOrigin) > tolerance) return false;
            return true;
        }
        public static bool ToleranceEquals(StraightLine2D s1, StraightLine2D s2)
        {
            if (s1 == s2) return true;
            bool infinite1 = s1.IsSlopeInfinite();
            bool infinite2 = s2.IsSlopeInfinite();
            if (infinite1 == true && infinite2 == true)
            {//both infinite slope
                return (System.Math.Abs(s1.AbscissaOnXAxis - s2.AbscissaOnXAxis) <= Calculations.Tolerance);
            }
            else if (infinite1 == true || infinite2 == true)
            {//one infinite slope
                return false;
            }
            if (System.Math.Abs(s1.Slope - s2.Slope) > Calculations.Tolerance) return false;
            if (System.Math.Abs(s1.OrdinateAtOrigin - s2.OrdinateAtOrigin) > Calculations.Tolerance) return false;
            return true;
        }

        /// <summary>
        /// determines whether the straight lines are equal
        /// </summary>
        /// <param name="line1">current straight line</param>
        /// <param name="line2">other straight line</param>
        /// <returns>true if both lines are identical; else false.</returns>
        public static bool operator ==(StraightLine2D line1, StraightLine2D line2)
        {
            if (((object)line1 == null) && ((object)line2 == null)) return true;
            if (((object)line1 == null) && ((object)line2 != null)) return false;
            if (((object)line1 != null) && ((object)line2 == null)) return false;
            // If both slopes are infinite, only the abscissas are compared; a vertical line never
            // equals a non-vertical one.
            if (line1.IsSlopeInfinite() && line2.IsSlopeInfinite())
            {
                return (line1.AbscissaOnXAxis == line2.AbscissaOnXAxis);
            }
            if (line1.IsSlopeInfinite() || line2.IsSlopeInfinite()) return false;
            return (line1.Slope == line2.Slope && line1.OrdinateAtOrigin == line2.OrdinateAtOrigin);
        }

        /// <summary>
        /// determines whether the straight lines are different.
        /// For further documentation look at the doc for the == operator
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool operator !=(StraightLine2D line1, StraightLine2D line2)
        {
            return (!(line1 == line2));
        }


        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// Defined via the straight line comparison method
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true, if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(System.Object obj)
        {
            try
            {
                // A cast that fails throws and is caught as not equal; a null argument is compared
                // as a null line.
                StraightLine2D l = (StraightLine2D)obj;
                return (this == l);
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
            // Truncation keeps equal lines hashing the same, but lines with close coefficients
            // collide.
            return ((int)this.Slope ^ (int)this.OrdinateAtOrigin);
        } //GetHashCode

        #region Public properties

        /// <summary>
        /// Gets or sets the abcsissa (X) on the X axis of the 2D straight line.
        /// </summary>
        public double AbscissaOnXAxis
        {
            get { return abscissaOnXAxis; }
            set { this.abscissaOnXAxis = value; }
        }

        /// <summary>
        /// Gets or sets the ordinate (Y) at origin of the 2D straight line.
        /// </summary>
        public double OrdinateAtOrigin
        {
            get { return ordinateAtOrigin; }
            set { this.ordinateAtOrigin = value; }
        }

        /// <summary>
        /// Gets or sets the slope of the 2D straight line.
        /// </summary>
        public double Slope
        {
            get { return slope; }
            // Setting any coefficient directly does not update the others or the cached direction;
            // keeping them consistent is the caller's job.
            set { this.slope = value; }
        }

        #endregion
    }
}
