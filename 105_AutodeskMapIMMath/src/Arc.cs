using System;
using System.Collections.Specialized;
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Math
{
    using Math = System.Math;

    /// <summary>
    /// <title>Arc object</title>
    /// <remarks>
    /// <ul>
    /// <li>
    /// This class allows representing an arc by its start, end and middle points.
    /// </li>
    /// <li>
    /// An error checker verifies the input data.
    /// </li>
    /// <li>
    /// Calculates the area and length of the defined arc.
    /// </li> 
    /// <li>
    /// Calculates the bulge of the defined arc.
    /// </li> 
    /// <li>
    /// Calculates number of intersection points between two arcs.
    /// </li>  
    /// <li>
    /// Calculates the intersection point(s) of two arcs.
    /// </li>  
    /// <li>
    /// Calculates the intersection point(s) of an arc and a straight line.
    /// </li>   
    /// <li>
    /// Gets the point on the arc which is at a defined distance from its beginning.
    /// </li> 
    /// <li>
    /// It allows to know if two arcs are equal, have got a tangential intersection or not.
    /// </li>
    /// <li>
    /// It allows to know if an arc contains or not another arc.
    /// </li>
    /// <li>
    /// Gets the tangent lines and tangent circles of the arc.
    /// </li>  
    /// <li>
    /// Gets the projection of a defined point on the arc.
    /// </li>   
    /// <li>
    /// Splits the arc at its middle. 
    /// </li> 
    /// <li>
    /// Splits the arc at a defined point.
    /// </li> 
    /// </ul>
    /// <note>
    /// All the relevant calculations use a default tolerance value
    /// which can be set/get calling methods 
    /// <see cref="Calculations.Tolerance" />.
    /// </note>
    /// </remarks>
    /// </summary>
    public class Arc
    {
        #region Constants

        private const string TANGENT1 = "Tangent1";
        private const string TANGENT2 = "Tangent2";
        private const string TANGENT3 = "Tangent3";
        private const string TANGENT4 = "Tangent4";
        private const string TANGENT1P = "Tangent1+";
        private const string TANGENT2P = "Tangent2+";
        private const string TANGENT1M = "Tangent1-";
        private const string TANGENT2M = "Tangent2-";

        #endregion

        #region Members

        private double radius;

        private double sigma;
        private Point3D center = new Point3D(0, 0, 0);
        private Point3D endPoint = new Point3D(0, 0, 0);
        private Point3D midPoint = new Point3D(0, 0, 0);
        private Point3D startPoint = new Point3D(0, 0, 0);
        private bool clockwise = true;
        private double tolerance = 1.0e-10;

        #endregion

        #region Life and Death

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by a copy of the defined Arc.
        /// </title>
        /// </summary>
        /// <param name="arc">
        /// The defined arc
        /// </param>
        public Arc(Arc arc)
        {
            startPoint = arc.startPoint;
            midPoint = arc.midPoint;
            endPoint = arc.endPoint;
            center = arc.Center;
            radius = arc.Radius;
            sigma = arc.Sigma;
            clockwise = arc.Clockwise;
        }

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined 
        /// start, middle and end points.
        /// </title>
        /// </summary>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="midPoint">
        /// The defined middle point
        /// </param>
        /// <param name="endPoint">
        /// The defined end point
        /// </param>
        /// <param name="tolerance">
        /// tolerance used to verify if the three defined points are not colinear
        /// </param>
        public Arc(Point3D startPoint, Point3D midPoint, Point3D endPoint, double tolerance)
        {
            // Verify the accuracy.
            if (Calculations.SafeModus)
            {
                if (tolerance < 0)
                    throw new IMException(IMExceptionType.MathNegativeTolerance);
                else if (tolerance < 1.0e-10)
                    tolerance = 1.0e-10;
                else
                    this.tolerance = tolerance;


                // Are startPoint and endPoint identical?
                if (Point3D.Tolerance3DEquals(startPoint, endPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
                // Are startPoint and middlePoint identical?
                if (Point3D.Tolerance3DEquals(startPoint, midPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
                // Are endPoint and middlePoint identical?
                if (Point3D.Tolerance3DEquals(endPoint, midPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
            } // if

            // Defines start, middle and end points.
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            center = DefineCenter(startPoint, endPoint, midPoint);
            if (center == null)
                return;

            // Defines radius and sigma.
            radius = DefineRadius(startPoint, endPoint, center);
            this.midPoint = midPoint;
            sigma = DefineSigma(this.startPoint, this.midPoint, center,
                Calculations.UnitOfAngle.Radians);

            // Defines directionOfRotation at the beginning of the arc.
            clockwise = !DefineDirectionOfRotation(center, startPoint, midPoint);
        } // Arc(double startPoint, double endPoint, double centerPoint)

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined 
        /// start, middle and end points.
        /// </title>
        /// <description>
        /// <p>
        /// It uses <see cref="Calculations.Tolerance" /> as 
        /// default tolerance when calculations are necessary.
        /// </p>
        /// </description>
        /// </summary>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="midPoint">
        /// The defined middle point
        /// </param>
        /// <param name="endPoint">
        /// The defined end point
        /// </param>
        public Arc(Point3D startPoint, Point3D midPoint, Point3D endPoint)
            : this(startPoint, midPoint, endPoint, Calculations.Tolerance)
        {
        }

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined 
        /// start and end points, the defined center and the direction of rotation.
        /// </title>
        /// </summary>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="endPoint">
        /// The defined end point
        /// </param>
        /// <param name="center">
        /// The defined center
        /// </param>
        /// <param name="clockwise">
        /// true, if this arc turns clockwise around center
        /// false, if this arc turns counerclockwise around center
        /// </param>
        public Arc(Point3D startPoint, Point3D endPoint, Point3D center,
            bool clockwise, double tolerance)
        {
            // Verify the accuracy.
            if (Calculations.SafeModus)
            {
                if (tolerance < 0)
                    throw new IMException(IMExceptionType.MathNegativeTolerance);
                else if (tolerance < 1.0e-10)
                    tolerance = 1.0e-10;
                else
                    this.tolerance = tolerance;

                // Are startPoint and endPoint identical?
                if (Point3D.Tolerance3DEquals(startPoint, endPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
                // Are startPoint and center identical?
                if (Point3D.Tolerance3DEquals(startPoint, center, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
                // Are endPoint and center identical?
                if (Point3D.Tolerance3DEquals(endPoint, center, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
            } // if

            // Defines start, middle and end points.
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            this.center = center;

            // Defines radius and sigma.
            radius = DefineRadius(startPoint, endPoint, center);
            midPoint = DefineMidPoint(startPoint, endPoint, center, clockwise);
            sigma = DefineSigma(this.startPoint, midPoint, this.center,
                Calculations.UnitOfAngle.Radians);

            this.clockwise = clockwise;
        } // Arc(double startPoint, double endPoint, double centerPoint, double tolerance)



        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined 
        /// start and end points, the defined center and the direction of rotation.
        /// </title>
        /// <description>
        /// <p>
        /// It uses <see cref="Calculations.Tolerance" /> as 
        /// default tolerance when calculations are necessary.
        /// </p>
        /// </description>
        /// </summary>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="endPoint">
        /// The defined end point
        /// </param>
        /// <param name="center">
        /// The defined center
        /// </param>
        /// <param name="clockwise">
        /// true, if this arc turns clockwise around center
        /// false, if this arc turns counerclockwise around center
        /// </param>
        public Arc(Point3D startPoint, Point3D endPoint, Point3D center,
             bool clockwise)
            : this(startPoint, endPoint, center, clockwise, Calculations.Tolerance)
        {
        } // Arc(Point3D startPoint, Point3D endPoint, Point3D center, bool clockwise)

        public Arc(Point3D startPoint, Point3D endPoint,
            double shift, double radius, bool clockwise, double tolerance)
        {
            // Verify validity of arguments
            if (Calculations.SafeModus)
            {
                if (Double.IsNaN(tolerance))
                {
                    tolerance = 1.0e-3;
                    this.tolerance = tolerance;
                }
                else
                {
                    if (tolerance < 0)
                        throw new IMException(IMExceptionType.MathNegativeTolerance);
                    else if (tolerance < 1.0e-10)
                        tolerance = 1.0e-10;
                    else
                        this.tolerance = tolerance;
                }

                if (Point3D.Tolerance3DEquals(startPoint, endPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);
                if (Calculations.ToleranceEquals(radius, 0, tolerance))
                    throw new IMException(IMExceptionType.MathRadiusNull);
                // A circle of the given radius cannot pass through two points farther apart than
                // its diameter. The exception reports half the chord, rounded up to three
                // decimals, as the smallest radius that would fit. Example: a chord of 10.0004
                // reports 5.001.
                if (Calculations.ToleranceGreater(startPoint.Distance3D(endPoint),
                    2.0 * Math.Abs(radius), tolerance))
                {
                    double maxDistance = startPoint.Distance3D(endPoint) / 2.0;
                    maxDistance = (Math.Ceiling(maxDistance * 1000)) / 1000;
                    throw new IMException(IMExceptionType.MathRadiusTooSmall,
                        maxDistance.ToString());
                }
            };

            // Defines s and m.
            Vector3D s = new Vector3D(startPoint);
            Vector3D e = new Vector3D(endPoint);

            // Vector defining the connection between the start and the end points.
            Vector3D c = new Vector3D(startPoint, endPoint);

            // Vector cmid defining the connection between s and m.
            Vector3D cmid = c / 2.0;

            // Calculates the distance d between p and the midpoint.
            double d = cmid.Length;

            // Calculates the height of the triangle
            double f = radius * radius - d * d;
            // The sign is flipped so that a chord within tolerance longer than the diameter does
            // not give NaN. The center then lands close to the chord midpoint.
            if (f < 0) f *= -1;
            // The distance from the chord midpoint to the center, rounded to the precision implied
            // by the tolerance. Example: chord 8 and radius 5 give d = 4 and h = sqrt(25 - 16) =
            // 3.
            double h = Calculations.Round(Math.Sqrt(f), 
                Calculations.Precision(tolerance));

            Vector3D vectorToMiddle;

            // Calculates the middle between s and m
            if (clockwise == true )
            {
                vectorToMiddle = (-1) * Math.Sign(radius) * h * 
                    cmid.NormalisedOrthogonalVector();
            }
            else
            {
                vectorToMiddle =  Math.Sign(radius) * h * 
                    cmid.NormalisedOrthogonalVector();
            }

            Vector3D mid = s + cmid + vectorToMiddle;

            // Defines the center.
            center = new Point3D(mid);

            // Defines radius and sigma.
            if (clockwise)
            {
                this.radius = Math.Sign(radius) * (Math.Abs(radius) + shift);
            }
            else
            {
                this.radius = Math.Sign(radius) * (Math.Abs(radius) - shift);
            }

            // Check if radii are of opposite signs (this means that obtuse angle are
            // turned into right angle and right angles into acute angles or vice versa).
            bool bSignsOfRadiiAreOposite = true;
            // If the shift is larger than the radius, the new radius changes sign. The new end
            // positions are then mirrored through the center.
            if (Math.Sign(radius) == Math.Sign(this.radius))
                bSignsOfRadiiAreOposite = false;
            else
                bSignsOfRadiiAreOposite = true;

            // Defines the new start and end points after changes of radii
            Vector3D v = new Vector3D(center, startPoint);
            v.Normalise();
            Vector3D vm = Math.Abs(this.radius) * v;
            // The start point is placed on the shifted circle along the ray from the center
            // through the original start point. It is reversed when the radius sign has flipped.
            if (bSignsOfRadiiAreOposite)
                vm = -1.0 * vm;
            Vector3D newS = mid + vm;
            this.startPoint = new Point3D(newS);

            Vector3D w = new Vector3D(center, endPoint);
            w.Normalise();
            Vector3D wm = Math.Abs(this.radius) * w;
            Vector3D newE = mid + wm;

            // This flips vm a second time, after newS has been built from it. The end point is
            // built from wm, which is never mirrored.
            if (bSignsOfRadiiAreOposite)
                vm = -1.0 * vm;
            this.endPoint = new Point3D(newE);

            // Defines the middle point so that the direction of rotation
            // turns the right way round.
            midPoint = DefineMidPoint(this.startPoint, this.endPoint, center, clockwise);
            sigma = DefineSigma(this.startPoint, midPoint, center,
                Calculations.UnitOfAngle.Radians);

            this.clockwise = clockwise;
        } // Arc(Point3D point1, Point3D point2, double shifting, double radius)

        public Arc(Point3D startPoint, Point3D endPoint, double shift, double radius, 
            bool clockwise)
            :
            this(startPoint, endPoint, shift, radius, clockwise, 
            Calculations.Tolerance)
        {
        } // Arc(Point3D startPoint, Point3D endPoint, double shift, double radius)

        public Arc(Point3D startPoint, Point3D endPoint, double radius, bool clockwise,
            double tolerance)
            : this(startPoint, endPoint, 0.0, radius, clockwise, tolerance)
        {
        }

        public Arc(Point3D startPoint, Point3D endPoint, double radius, bool clockwise)
            : this(startPoint, endPoint, 0.0, radius, clockwise, Calculations.Tolerance)
        {
        }

        /// <summary>
        /// The sign of the radius carries the direction here: a positive radius means clockwise,
        /// and a zero or negative radius means counterclockwise.
        /// </summary>
        public Arc(Point3D startPoint, Point3D endPoint, double shift, double radius)
            : this(startPoint, endPoint, shift, Math.Abs(radius),
            (Math.Sign(radius) == 1), Calculations.Tolerance)
        {
        } // Arc(Point3D startPoint, Point3D endPoint, double shift, double radius)

        public Arc(Point3D point, double radius, double shift, double tangent,
            double omega, Calculations.UnitOfAngle unit, bool clockwise)
        {
            // Verify validity of arguments
            if (Calculations.SafeModus)
            {
                if (Calculations.ToleranceEquals(radius, 0))
                    throw new IMException(IMExceptionType.MathRadiusNull);
                if (!point.IsDefined())
                    throw new IMException(IMExceptionType.MathUndefinedPoint);
                if (point.IsAtInfinity())
                    throw new IMException(IMExceptionType.MathInfinitePoint);
            };

            // Defines radius.
            this.radius = radius - shift;

            // Defines vectors.
            Vector3D p = new Vector3D(point);

            // Shifting on tangent.
            Vector3D tangentVector = new Vector3D(tangent, omega, unit);
            // The start point is offset from the given point by the shift, along the normal of the
            // tangent direction.
            Vector3D vectorToStart = shift * tangentVector.NormalisedOrthogonalVector();

            // Defines radius vector orthogonal to tangent.
            Vector3D tmpTangentVect = radius * tangentVector.NormalisedOrthogonalVector();

            // Defines vector to s (uses p3).
            Vector3D s = p + vectorToStart;
            startPoint = new Point3D(s);

            // Defines c.
            Vector3D c = s + tmpTangentVect;
            // The center lies one radius further along the same normal, so the tangent direction
            // touches the circle at the start point.
            center = new Point3D(c);

            // Defines start and end points.
            endPoint = startPoint;
            Vector3D vm = c + tmpTangentVect;
            midPoint = new Point3D(vm);

            // Defines sigma.
            sigma = DefineSigma(startPoint, midPoint, center,
                Calculations.UnitOfAngle.Radians);

            // Defines tolerance.
            tolerance = 1.0e-10;

            // Defines clockwise.
            this.clockwise = clockwise;
        } // Arc(Point3D p2, double radius, double shift, double tangent, double omega, 
        // Calculations.UnitOfAngle unit, double tolerance)

        public Arc(Point3D startPoint, Point3D endPoint, double radius)
            : this(startPoint, endPoint, 0.0, Math.Abs(radius), (Math.Sign(radius) == 1),
            Calculations.Tolerance)
        {
        } // Arc(Point3D startPoint, Point3D endPoint, double shift, double radius)

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined bulge, 
        /// sigma type and the start and end points.
        /// </title>
        /// </summary>
        /// <param name="bulge">
        /// The defined bulge
        /// </param>
        /// <param name="bSigmaGretaerThanPi">
        /// true, if the defined sigma is gretear than Pi. 
        /// false, if the defined sigme is smaller or equal than Pi.
        /// </param>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="endPoint">
        /// The defined enf point
        /// </param>
        public Arc(double bulge, bool bSigmaGretaerThanPi, Point3D startPoint,
            Point3D endPoint)
        {
            if (Calculations.SafeModus)
            {
                // Are startPoint and endPoint identical?
                if (Point3D.Tolerance3DEquals(startPoint, endPoint))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);

                if (Calculations.ToleranceEquals(bulge, 0))
                    throw new IMException(IMExceptionType.MathBudgeNull);
            }

            this.startPoint = startPoint;
            this.endPoint = endPoint;

            // A negative bulge means clockwise, and a positive bulge means counterclockwise.
            if (Math.Sign(bulge) == -1)
                clockwise = true;
            else
                clockwise = false;

            // Calculates sigma
            if (bSigmaGretaerThanPi == true)
            {
                // The included angle is four times the arctangent of the bulge. Example: bulge 1
                // gives pi, a half circle. When the larger arc is requested, its complement to 2π
                // is used.
                sigma = 2.0 * Math.PI - Math.Abs(4.0 * Math.Atan(bulge));
            }
            else
            {
                sigma = Math.Abs(4.0 * Math.Atan(bulge));
            }

            Vector3D vectStartEnd = new Vector3D(startPoint, endPoint);

            // Defines the distance between the start and end points, and the circumradius.
            double lengthStartEnd = vectStartEnd.Length;
            // The circumradius from the chord and the included angle. Example: chord 10 and sigma
            // pi give 10 / (2 · 1) = 5.
            radius = lengthStartEnd / (2.0 * Math.Sin(sigma / 2.0));

            // Defines the circles.
            Arc circleInStartPoint = new Arc(startPoint, radius);
            // The center is at radius distance from both end points, so it is one of the
            // intersections of the two circles of that radius around them.
            Arc circleInEndPoint = new Arc(endPoint, radius);

            // Calculates intersection of the two circles.
            Point3D intersection1;
            Point3D intersection2;
            int numOfIntersectionPts = (int) Calculations.Intersection(circleInStartPoint,
                circleInEndPoint, out intersection1, out intersection2);

            // In the half-circle case the two circles touch, and both candidates are the same
            // point.
            if (numOfIntersectionPts == 1)
                intersection2 = intersection1;
            else if (numOfIntersectionPts != 2)
                if (Calculations.SafeModus)
                    throw new IMException(IMExceptionType.MathInappropriateArcs);

            // Which intersection becomes the center depends on which side of the chord it lies on,
            // the direction, and whether the arc exceeds pi. Swapping any one of these picks the
            // other intersection.
            Vector3D vectLeft = new Vector3D(startPoint, intersection1);

            // Cases distinction to find the center of the arc.
            if (clockwise)
            {
                //If intersection pt is on the left of the two points then
                if (vectStartEnd.VectorOntheLeftSide(vectLeft))
                {
                    if (bSigmaGretaerThanPi)
                        center = intersection1;
                    else
                        center = intersection2;
                }
                else
                {
                    if (bSigmaGretaerThanPi)
                        center = intersection2;
                    else
                        center = intersection1;
                }
            }
            else
            {
                //If intersection pt is on the left of the two points then
                if (vectStartEnd.VectorOntheLeftSide(vectLeft))
                {
                    if (bSigmaGretaerThanPi)
                        center = intersection2;
                    else
                        center = intersection1;
                }
                else
                {
                    if (bSigmaGretaerThanPi)
                        center = intersection1;
                    else
                        center = intersection2;
                }
            }

            // Defines the middle point so that the direction of rotation
            // turns the right way round.
            midPoint = DefineMidPoint(startPoint, endPoint, center, clockwise);
            tolerance = 1.0e-10;
        } // ARC(bulge, sigmaType, startPoint, endPoint)

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined bulge and 
        /// the start and end points.
        /// </title>
        /// </summary>
        /// <param name="bulge">
        /// The defined bulge
        /// </param>        
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="endPoint">
        /// The defined enf point
        /// </param>
        public Arc(double bulge, Point3D startPoint, Point3D endPoint)
        {
            // Create a temporary arc.
            Arc tmpArc;
            // A bulge of magnitude at most 1 means an included angle of at most pi. So the bulge
            // alone decides which of the two arcs is built.
            if (Math.Abs(bulge) <= 1)
            {
                tmpArc = new Arc(bulge, false, startPoint, endPoint);
                // Copy it.
                center = tmpArc.Center;
                this.startPoint = tmpArc.StartPoint;
                midPoint = tmpArc.MidPoint;
                this.endPoint = tmpArc.EndPoint;
                radius = tmpArc.Radius;
                sigma = tmpArc.Sigma;
                Clockwise = tmpArc.Clockwise;
            }
            else
            {
                tmpArc = new Arc(bulge, true, startPoint, endPoint);
                // Copy it.
                center = tmpArc.Center;
                this.startPoint = tmpArc.StartPoint;
                midPoint = tmpArc.MidPoint;
                this.endPoint = tmpArc.EndPoint;
                radius = tmpArc.Radius;
                sigma = tmpArc.Sigma;
                Clockwise = tmpArc.Clockwise;
            }
        } // Arc(bulge, startPoint, endPoint)

        /// <summary>
        /// <title>
        /// This constructor produces an Arc initialised by the defined 
        /// wedge, sigma unit, start and end points.
        /// </title>
        /// </summary>
        /// <param name="sigma">
        /// The defined sigma
        /// </param>
        /// <param name="unit">
        /// The unit of sigma:
        /// Calculations.UnitOfAngle.Gons
        /// Calculations.UnitOfAngle.Degrees
        /// Calculations.UnitOfAngle.Radians
        /// </param>
        /// <param name="startPoint">
        /// The defined start point
        /// </param>
        /// <param name="endPoint">
        /// The defined end point
        /// </param>
        /// <param name="tolerance">
        /// tolerance used to verify if the three defined points are not colinear
        /// </param>
        public Arc(double sigma, Calculations.UnitOfAngle unit, Point3D startPoint,
            Point3D endPoint, double tolerance)
        {
            // Verify the accuracy.
            if (Calculations.SafeModus)
            {
                if (tolerance < 0)
                    throw new IMException(IMExceptionType.MathNegativeTolerance);
                else if (tolerance < 1.0e-10)
                    tolerance = 1.0e-10;
                else
                    this.tolerance = tolerance;

                // Are startPoint and endPoint identical?
                if (Point3D.Tolerance3DEquals(startPoint, endPoint, tolerance))
                    throw new IMException(IMExceptionType.MathIdenticalPointsArc);

                if (Calculations.ToleranceEquals(sigma, 0, tolerance))
                    throw new IMException(IMExceptionType.MathSigmaNull);

                // A sigma that is a whole multiple of a full turn in radians is rejected, because
                // such an arc has no defined chord-based center. The check always uses 2π,
                // whatever the unit.
                if (Calculations.ToleranceEquals(sigma % (2.0 * Math.PI), 0, tolerance))
                    throw new IMException(IMExceptionType.MathSigmaMultipleOf2Pi);
            } // if

            // Defines direction.
            if (Math.Sign(sigma) == 1)
                clockwise = true;
            else
                clockwise = false;

            // Define sigma.
            switch (unit)
            {
                // The angle is reduced to one turn in its own unit and made non-negative. The
                // stored sigma keeps the caller's unit.
                case Calculations.UnitOfAngle.Gons:
                    this.sigma = Math.Abs(sigma % 400);
                    break;
                case Calculations.UnitOfAngle.Degrees:
                    this.sigma = Math.Abs(sigma % 360);
                    break;
                case Calculations.UnitOfAngle.Radians:
                    this.sigma = Math.Abs(sigma % (2.0 * Math.PI));
                    break;
                default:
                    this.sigma = Math.Abs(sigma % (2.0 * Math.PI));
                    break;
            } // switch.

            // Defines start, middle and end points.
            this.startPoint = startPoint;
            this.endPoint = endPoint;

            // vectore of the start point.
            Vector3D p1 = new Vector3D(startPoint);

            //vector bwetween the start and end points.
            Vector3D p1p2 = new Vector3D(startPoint, endPoint);

            // Vector of the mid point.
            Vector3D meanOfArc = p1p2 / 2.0;

            // Point located on the circle between the endPoints.
            Vector3D orthogonal;
            // For case the sigma is grater than PI.
            if (Calculations.ToleranceGreater(sigma, Math.PI, tolerance))
                orthogonal = meanOfArc.NormalisedOrthogonalVector(clockwise);
            else
                orthogonal = meanOfArc.NormalisedOrthogonalVector(!clockwise);

            double d = meanOfArc.Length;
            // The distance from the chord midpoint to the center is half the chord divided by
            // tan(sigma / 2). Example: half chord 5 and sigma pi/2 give 5, so the radius is
            // sqrt(50).
            double lengthFromMiddleToCenter = Math.Abs(d / Math.Tan(this.sigma / 2.0));

            // Adds all the vectors
            orthogonal = orthogonal * lengthFromMiddleToCenter;
            center = new Point3D(p1 + meanOfArc + orthogonal);

            // Defines the radius.
            radius = center.Distance3D(this.startPoint);

            // Defines startPoint, midPoint, endPoint so that the direction of rotation
            // turns the right way round.
            midPoint = DefineMidPoint(this.startPoint, this.endPoint, center, clockwise);
        } // Arc(double sigma, Calculations.UnitOfAngle unit, Point3D startPoint, 
        // Point3D endPoint, double tolerance) 	

        /// <summary>
        /// <title>
        /// This constructor produces a circle initialised by the defined 
        /// center and radius.
        /// </title>
        /// </summary>
        /// <param name="center">
        /// The center
        /// </param>
        /// <param name="radius">
        /// The radius
        /// </param>
        public Arc(Point3D center, double radius)
        {
            // Verify validity of arguments.
            if (Calculations.SafeModus)
            {
                if (Calculations.ToleranceEquals(radius, 0))
                    throw new IMException(IMExceptionType.MathRadiusNull);
                if (!center.IsDefined())
                    throw new IMException(IMExceptionType.MathUndefinedPoint);
                if (center.IsAtInfinity())
                    throw new IMException(IMExceptionType.MathInfinitePoint);
            };

            // Defines c, s, e.
            this.center = center;
            this.radius = radius;
            // A full circle is stored with start and end both at angle zero, on the +X side. The
            // mid point is opposite on the −X side, and sigma is 2π.
            Point3D s = new Point3D(center.X + radius, center.Y, center.Z);
            startPoint = s;
            endPoint = s;
            Point3D m = new Point3D(center.X - radius, center.Y, center.Z);
            midPoint = m;

            // Defines sigma.
            sigma = 2.0 * Math.PI;

            // Defines tolerance.
            tolerance = 1.0e-10;

            // Defines clockwise.
            clockwise = true;
        } // Arc(Point3D c, double r)

        /// <summary>
        /// <title>
        /// This constructor produces a circle initialised by the defined 
        /// center, radius, start angle, end angle, orientation, unit, direction 
        /// of angles and arc.
        /// </title>
        /// </summary>
        /// <param name="center">
        /// The defined center
        /// </param>
        /// <param name="radius">
        /// The radius
        /// </param>
        /// <param name="startAngle">
        /// The defined start angle
        /// </param>
        /// <param name="endAngle">
        /// The defined end angle
        /// </param>
        /// <param name="directionOfZero">
        /// The defined orientation of angles (it defines what is 0.0 angle). 
        /// To define orientation like in the IMGeometry.Arc.Angle():
        /// Calculations.UnitOfAngle.Gons to directionOfZero is equal to 100 gons
        /// Calculations.UnitOfAngle.Degrees to directionOfZero is equal to 90 degrees
        /// Calculations.UnitOfAngle.Radians to directionOfZero is equal to PI / 2 radians
        /// </param>
        /// <param name="unit">
        /// The unit of the defined angles:
        /// Calculations.UnitOfAngle.Gons
        /// Calculations.UnitOfAngle.Degrees
        /// Calculations.UnitOfAngle.Radians
        /// </param>
        /// <param name="anglesClockwise">
        /// The defined direction of rotation of angles:
        /// true, angles rotate clockwise
        /// false, angles rotate counterclockwise
        /// </param>
        /// <param name="arcClockwise">
        /// The defined direction of rotation of arc:
        /// true, arcs rotates clockwise
        /// false, arc rotates counterclockwise
        /// </param>
        public Arc(Point3D center, double radius, double startAngle,
            double endAngle, double directionOfZero, Calculations.UnitOfAngle unit,
            bool anglesClockwise, bool arcClockwise)
        {
            // Verify validity of arguments.
            if (Calculations.SafeModus)
            {
                if (Calculations.ToleranceEquals(radius, 0))
                    throw new IMException(IMExceptionType.MathRadiusNull);
                if (!center.IsDefined())
                    throw new IMException(IMExceptionType.MathUndefinedPoint);
            };

            // Define the vector of the defined center.
            Vector3D c = new Vector3D(center);

            // Starts with the start angle
            // Defines the vector of the beginning of the arc.
            Vector3D s;

            // Calculate the vector from the defined direction of reference
            if (anglesClockwise != Calculations.SenseOfRotation)
                s = new Vector3D(-startAngle, directionOfZero, unit);
            else
                s = new Vector3D(startAngle, directionOfZero, unit);

            // Normalise it.
            s.Normalise();

            // Multiply it by the defined radius.
            s = radius * s;

            // Add to the vector of the defined center.
            Vector3D p = c + s;

            // Defines the Point3D being of s.
            Point3D start = new Point3D(p);

            // Continues with the end angle.
            Vector3D e;

            // Defines the vector of the end of the arc.
            // Calculate the vector from the defined direction of reference.
            if (anglesClockwise != Calculations.SenseOfRotation)
                e = new Vector3D(-endAngle, directionOfZero, unit);
            else
                e = new Vector3D(endAngle, directionOfZero, unit);

            // Normalise it.
            e.Normalise();

            // Multiply it by the defined radius.
            e = radius * e;

            // Add to the vector of the defined center.
            Vector3D q = c + e;

            // Defines the Point3D being of e.
            Point3D end = new Point3D(q);

            // Builds the Arc.
            Arc newArc = new Arc(start, end, center, arcClockwise);

            // Assigns private data members.
            this.center = newArc.center;
            clockwise = newArc.clockwise;
            endPoint = newArc.endPoint;
            midPoint = newArc.midPoint;
            this.radius = newArc.radius;
            sigma = newArc.sigma;
            startPoint = newArc.startPoint;
            tolerance = newArc.tolerance;
        } // Arc(Point3D center, double radius, double startAngle, double endAngle, 
        // double directionOfZero, Calculations.UnitOfAngle unit, bool senseOfRotation)

        #endregion

        #region Methods

        /// <summary>
        /// <title>
        /// Calculates the abscissa of the defined point.
        /// </title>
        /// </summary>
        /// <param name="pointOnArc">
        /// The defined point
        /// </param>
        /// <returns>
        /// NaN if the pointOnArc is not on this arc
        /// abscissa on success
        /// </returns>
        public double Abscissa(Point3D pointOnArc)
        {
            if (!IsPointOnArc(pointOnArc))
            {
                return double.NaN;
            }

            // Calculates the flat angle defined between the start point and the defined 
            // point.
            Vector3D s = new Vector3D(center, startPoint);
            Vector3D d = new Vector3D(center, pointOnArc);

            // Angle measures the global sense of rotation. It is set to match this arc's direction
            // for the measurement and restored afterwards.
            bool bSenseOfRotation = Calculations.SenseOfRotation;
            Calculations.SenseOfRotation = this.Clockwise;

            double angle = s.Angle(d, Calculations.UnitOfAngle.Radians);

            Calculations.SenseOfRotation = bSenseOfRotation;
            // Returns the distance between the start point and the defined point.
            return Math.Abs(Length * (angle / Sigma));
        } // Abscissa(Point3D point)

        /// <summary>
        /// <title>
        /// Checks if the defined arc is contained in the offset circle of "this" arc.
        /// </title>
        /// </summary>
        /// <param name="arc">
        /// The defined arc
        /// </param>
        /// <returns>
        /// false, or true on success
        /// </returns>
        public bool Contains(Arc arc)
        {
            // Defines centers vector and radii.
            Vector3D centersVector = new Vector3D(Center, arc.Center);
            double radiusOfDefined = Math.Abs(Radius);
            double radiusOfArc = Math.Abs(arc.Radius);
            // One circle lies within the other's disk when the radii differ by at least the
            // distance between centers. Internal contact and concentric circles count as
            // contained.
            if (Math.Abs(radiusOfDefined - radiusOfArc) >= centersVector.Length)
                return true;

            return false;
        } // Contains(Arc arc)

        /// <summary>
        /// <title>
        /// Calculates the intersection points between the defined straight line 
        /// and the circle of this arc.
        /// </title>
        /// </summary>
        /// <param name="straightLine">
        /// The defined straight line
        /// </param>
        /// <param name="point1">
        /// The intersection point 
        /// </param>
        /// <param name="point2">
        /// The intersection point
        /// </param>
        /// <returns>
        /// -1, error
        /// 0, if the line does not intersect the circle
        /// 1, if the line touches the circle
        /// 2, if the line intersects the circle in two points
        /// </returns>
        /// <remarks>
        /// <note>
        /// It considers the default accuracy of the <see cref="Calculations"/> class.
        /// </note>
        /// </remarks>
        public double IntersectionWithStraightLine2D(StraightLine2D straightLine,
            out Point3D point1, out Point3D point2)
        {
            point1 = null;
            point2 = null;
            double tolerance = Calculations.Tolerance;
            // Position p at zero.

            // Defines the radius of "this" circle.
            double radius = Math.Abs(this.radius);

            // Defines the equation of "straightLine" in orthogonal reference to "this" arc.
            double xcenter = center.X;
            double ycenter = center.Y;
            StraightLine2D paInOrthogonal;
            // The line is moved into a frame whose origin is this arc's center. For a gentle slope
            // the y-intercept gives a point on it. For a steep or vertical line the x-intercept is
            // used, because the y-intercept grows without bound there.
            if (straightLine.Slope <= 1)
            {
                Point3D pointOnPaInCircleRef = new Point3D(-xcenter,
                    straightLine.OrdinateAtOrigin - ycenter, 0.0);
                paInOrthogonal = new StraightLine2D(pointOnPaInCircleRef,
                    straightLine.DirectingVector());
            }
            else // straightLine.Slope > 1
            {
                Point3D P = new Point3D(straightLine.AbscissaOnXAxis - xcenter, -ycenter, 0.0);
                paInOrthogonal = new StraightLine2D(P, straightLine.DirectingVector());
            } // if (straightLine.Slope <= 1)

            // The "straightLine" represents a plan "pa" which has a normal n.
            Point3D projectionOfCenter;
            // In the centered frame, the distance from the origin to the projection is the
            // distance from the center to the line.
            if (paInOrthogonal.Projection(new Point3D(0, 0, 0), out projectionOfCenter) ==
                false)
                return -1;

            // Defines the new distance between the center and "straightLine".
            double distance = Math.Sqrt(projectionOfCenter.X * projectionOfCenter.X +
                projectionOfCenter.Y * projectionOfCenter.Y);

            // First cases: 
            // distance > radius of "this" circle.
            if (distance > radius + tolerance)
                return 0.0;

            // CAS EGALITY 
            if (distance <= tolerance)
                distance = 0.0;
            else
                distance = Math.Min(distance, radius);

            // Defines the orientation of "straightLine".
            Vector3D lineDirection = straightLine.DirectingVector();
            bool xComponentIsPositive = true;
            // Picks which way the normal must point so that, after the sign is applied below, it
            // runs from the center toward the line. Vertical lines are tested on the x side, all
            // others on the y side.
            if (Double.IsInfinity(straightLine.Slope))
                xComponentIsPositive = ((lineDirection.YComponent > 0.0) ^
                    (projectionOfCenter.X > 0.0));
            else
                xComponentIsPositive = ((lineDirection.XComponent > 0.0) ^
                    (projectionOfCenter.Y < 0.0));

            // Second cases:
            // if (distance == radius) it means that "pa" tangent the circle.
            // "straightLine" = (angle) Math.Acos(distance / radius) => 0.0.
            double angle = Math.Acos(distance / radius);
            if (double.IsNaN(angle))
                return -1.0;
            // Vector defined from the middle of the arc to the extremity
            lineDirection = new Vector3D(lineDirection.YComponent, -lineDirection.XComponent,
                0.0);

            // Gives the signe to the vector to go in the right direction.
            lineDirection.Length = ((xComponentIsPositive == true) ? -radius : radius);

            // Defines the arcMiddle vector.
            Vector3D d1 = new Vector3D(lineDirection);
            d1.Rotate(angle, Calculations.UnitOfAngle.Radians);

            // The other intersact point.
            Vector3D d2 = new Vector3D(lineDirection);
            d2.Rotate(-angle, Calculations.UnitOfAngle.Radians);

            // Defines the point1.
            point1 = new Point3D(center, d1);

            // Defines the point2.
            point2 = new Point3D(center, d2);

            // CAS EGALITY
            if (point1.Distance2D(point2) <= tolerance)
            {
                // The two points and given point are the same.
                point1 = new Point3D(center, lineDirection);
                point2 = null;
                return 1.0;
            }
            return 2.0;
        } // IntersectionWithStraightLine2D(StraightLine2D straightLine,
        // out Point3D point1, out Point3D point2)

        /// <summary>
        /// <title>
        /// Calculates the well conditioned intersection with a straight line in 2D
        /// </title>
        /// </summary>
        /// <param name="straightLine">
        /// </param>
        /// <param name="point1">
        /// </param>
        /// <param name="point2">
        /// </param>
        /// <returns>
        /// </returns>
        public double WellConditionedIntersectionWithStraightLine2D(StraightLine2D straightLine,
            out Point3D point1, out Point3D point2)
        {
            // Defines the offset vector (the translation of "this" center to position (0, 0)).
            Vector3D c = new Vector3D(Center);

            // Defines the straight line positioned in the local reference.
            StraightLine2D straightLineAtOrthogonal = null;
            // A vertical line has no y-intercept, so its x-intercept is shifted into the local
            // frame instead. Either way the line keeps its direction, and only its position is
            // moved by the center.
            if (straightLine.IsSlopeInfinite())
            {
                Point3D pointOnLine = new Point3D(straightLine.AbscissaOnXAxis - c.XComponent, 0.0, 0.0);
                straightLineAtOrthogonal = new StraightLine2D(pointOnLine, straightLine.DirectingVector());
            }
            else
            {
                Point3D pointOnLine = new Point3D(0.0, straightLine.OrdinateAtOrigin - c.YComponent, 0.0);
                straightLineAtOrthogonal = new StraightLine2D(pointOnLine, straightLine.DirectingVector());
            }

            // Defines the circle stationed of center (0, 0).
            Arc localCircle = new Arc(new Point3D(0.0, 0.0, 0.0), this.Radius);

            // Calculates the intersection points of "this" arc and "straight line".
            double numOfIntersectionPts = localCircle.IntersectionWithStraightLine2D(
                straightLineAtOrthogonal, out point1, out point2);

            // Defines the points.
            if (point1 != null)
                point1 = new Point3D(point1.X + c.XComponent, point1.Y + c.YComponent, point1.Z + c.ZComponent);

            if (point2 != null)
                point2 = new Point3D(point2.X + c.XComponent, point2.Y + c.YComponent, point2.Z + c.ZComponent);

            return numOfIntersectionPts;
        } // Arc IntersectionWithStraightLine2D(StraightLine2D straightLine, 
        // out Point3D point1, out Point3D point2)

        /// <summary>
        /// <title>
        /// Calculates the intersection points between the defined line and this arc.
        /// </title>
        /// </summary>
        /// <param name="p1">
        /// </param>
        /// <param name="p2">
        /// </param>
        /// <param name="point1">
        /// </param>
        /// <param name="point2">
        /// </param>
        /// <returns>
        /// The number of intersections:
        /// -1, if error
        /// 0, if no intersection
        /// 1, if one intersection (tangential intersection)
        /// 2, if two intersect
        /// </returns>
        public double IntersectionWithStraightLine2D(Point3D p1, Point3D p2,
            out Point3D point1, out Point3D point2)
        {
            // Defines the offset vector (the translation of "this" center to position (0, 0)).
            Vector3D c = new Vector3D(Center);

            // Defines the straight line positioned in the local reference.
            StraightLine2D straightLineAtOrthogonal = null;

            // Calculate from these two Points the straight line in orthogonal reference.
            Point3D P1 = new Point3D(p1.X - Center.X, p1.Y - Center.Y, p1.Z - Center.Z);
            Point3D P2 = new Point3D(p2.X - Center.X, p2.Y - Center.Y, p2.Z - Center.Z);
            // Both points are moved by the center before the line is built, so the line is in the
            // same local frame as the origin-centered circle.
            straightLineAtOrthogonal = new StraightLine2D(P1, P2);

            // Defines the circle positioned of center (0, 0).
            Arc localCircle = new Arc(new Point3D(0, 0, 0), this.Radius);

            // Calculates the intersection points of "this" arc and "straight line".
            double numOfIntersectionPts = localCircle.IntersectionWithStraightLine2D(
                straightLineAtOrthogonal, out point1, out point2);

            // Defines the points
            if (point1 != null)
                point1 = new Point3D(point1.X + c.XComponent, point1.Y + c.YComponent,
                    point1.Z + c.ZComponent);

            if (point2 != null)
                point2 = new Point3D(point2.X + c.XComponent, point2.Y + c.YComponent,
                    point2.Z + c.ZComponent);

            return numOfIntersectionPts;
        } // Arc IntersectionWithStraightLine2D (Point3D p1, Point3D p2, 
        // out Point3D point1, out Point3D point2)

        /// <summary>
        /// <title>
        /// Calculates the intersection points between two arcs.
        /// </title>
        /// </summary>
        /// <param name="otherArc">
        /// The defined arc
        /// </param>
        /// <param name="intersection1">
        /// The intersection point 
        /// </param>
        /// <param name="intersection2">
        /// The intersection point
        /// </param>
        /// <returns>
        /// -1 if error or circles are identic
        /// 0 if circles have no intersection
        /// 1 if circles are intersected in one point (tangential intersection)
        /// 2 if circles are intersected in two points
        /// </returns>
        public double IntersectionWithArc(Arc otherArc, out Point3D intersection1,
            out Point3D intersection2)
        {
            // Defines the points.
            intersection1 = new Point3D(0, 0, 0);
            intersection2 = new Point3D(0, 0, 0);

            // Defines vector  c1,  c2, c1c2.
            Vector3D c1vec = new Vector3D(Center);
            Vector3D c2vec = new Vector3D(Center, otherArc.Center);

            // Defines radius of circle1 (this) and radius of circle2 (otherArc).
            double r1 = Math.Abs(Radius);
            double r2 = Math.Abs(otherArc.Radius);
            double dist = c2vec.Length;

            // Calulate the number of intersection.
            double numOfIntersection = NumberOfIntersectionPoints(otherArc);

            // CASES.
            // CAS TANGENTIAL INTERSECTION.
            if (numOfIntersection == 1.0)
            {
                c2vec.Normalise();
                Vector3D middle;
                // If the centers are farther apart than either radius, the circles touch from
                // outside and the contact point is r1 toward the other center. Otherwise one
                // circle lies inside the other and the contact point is on the far side, so the
                // vector is reversed.
                if ((dist > r1) && (dist > r2))
                    middle = (c2vec * r1);
                else
                    middle = (c2vec * (-1) * r1);

                Vector3D inter1 = c1vec + middle;
                intersection1 = new Point3D(inter1);
            } // CAS TANGENTIAL INTERSECTION.

            // CASES 2.
            // CAS ARCS INTERSECT.
            if (numOfIntersection == 2.0)
            {
                #region Calculation of 2 intersection points

                // The distance along the line of centers from this center to the chord through
                // both intersection points, taken from the two circle equations. Example: d = 10,
                // r1 = 6, r2 = 8 gives (100 - 64 + 36) / 20 = 3.6.
                double dist1 = ((dist * dist - r2 * r2) + (r1 * r1)) / (2.0 * dist);

                c2vec.Normalise();
                Vector3D dist1Vect = c2vec * dist1;
                Vector3D tmpVect = c1vec + dist1Vect;
                Vector3D normaliseOrthogonal = c2vec.NormalisedOrthogonalVector();
                // Half the common chord, from Pythagoras in the triangle of this center, the chord
                // foot and an intersection. With the numbers above: sqrt(36 - 12.96) = 4.8, so the
                // points lie 4.8 on either side of the center line.
                double height = Math.Sqrt((r1 * r1) - (dist1 * dist1));
                Vector3D rightSideIntersectt = normaliseOrthogonal * height;
                Vector3D leftSideIntersect = normaliseOrthogonal * (-height);
                Vector3D inter1 = tmpVect + rightSideIntersectt;
                Vector3D inter2 = tmpVect + leftSideIntersect;

                // Define the points.
                intersection1 = new Point3D(inter1);
                intersection2 = new Point3D(inter2);

                #endregion
            } // CAS ARCS INTERSECT.

            // Returns the number of intersection.
            return numOfIntersection;
        } // IntersectionWithArc(Arc otherArc, out Point3D intersection1, out Point3D intersection2)

        /// <summary>
        /// <title>
        /// Tests if the arc is defined.
        /// </title>
        /// </summary>
        /// <returns>
        /// true, if the arc is defined
        /// false, if not
        /// </returns>
        public bool IsDefined()
        {
            // Is a point not set?
            if ((startPoint == null) || (midPoint == null) || (endPoint == null) 
                || (center == null))
                return false;

            // Are the points defined?
            if (StartPoint.IsDefined() && MidPoint.IsDefined() && EndPoint.IsDefined() &&
                Center.IsDefined())
            {
                // Each test here joins an IsNaN check and an IsInfinity check with "or". For a NaN
                // or infinite value one half is still true, so these inner tests always pass. Only
                // the null checks and the IsDefined checks on the points above can make this
                // method return false.
                if (!Double.IsNaN(Area) || !Double.IsInfinity(Area))
                {
                    if (!Double.IsNaN(Bulge))
                    {
                        if ((!Double.IsNaN(Length)) ||
                            (!Double.IsInfinity(Length)))
                        {
                            if ((!Double.IsNaN(Radius)) ||
                                (!Double.IsInfinity(Radius)))
                            {
                                if ((!Double.IsNaN(Sigma)) ||
                                    (!Double.IsInfinity(Sigma)))
                                    return true;
                            }
                        } // if ((!Double.IsNaN(Length)) ||
                    } // if (!Double.IsNaN(Bulge))
                } // if (!Double.IsNaN(Area) || !Double.IsInfinity(Area)) 
            }
            return false;
        } // IsDefined()

        /// <summary>
        /// <title>
        /// Tests if the startPoint, the midPoint and the endPoint are defined.
        /// </title>
        /// </summary>
        /// <returns>
        /// true, if the arc is defined
        /// false, if not
        /// </returns>
        public bool StartMidEndPointDefined()
        {
            return StartPoint.IsDefined() && MidPoint.IsDefined() && EndPoint.IsDefined();
        } // StartMidEndPointDefined()

        /// <summary>
        /// <title>
        /// Tests if the defined point is in the circle defined by this arc.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <returns>
        /// true, if the point is in the circle defined by this arc
        /// false, if not
        /// </returns>
        public bool IsPointInCircleDefinedByArc(Point3D point)
        {
            double r = Math.Abs(Radius);
            double c = Center.Distance3D(point);

            double distance = r - c;
            // Only points strictly inside by more than tolerance count. Points on the circle line
            // return false.
            if (distance > Calculations.Tolerance)
                return true;

            return false;
        } // IsPointInCircleDefinedByArc(Point3D point)

        /// <summary>
        /// <title>
        /// Tests if the defined point is in this arc.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <returns>
        /// true, if the point is in this arc
        /// false, if not
        /// </returns>
        public bool IsPointInArc(Point3D point)
        {
            if (IsPointInCircleDefinedByArc(point))
            {
                // Building vectors
                Vector3D a = new Vector3D(Center, StartPoint);
                Vector3D m = new Vector3D(Center, MidPoint);
                Vector3D p = new Vector3D(Center, point);
                p.Normalise();
                p *= a.Length;

                // In the intended use the scalars compare the projection of p onto the mid-point
                // direction with the squared radius, after p is scaled to the radius.
                double scalarP;    // = m.Length*m.Length
                double scalarPAxe; // = (m.X*p.X)+(m.Y*p.Y)

                scalarP = m.ScalarProduct(m);
                scalarPAxe = m.ScalarProduct(p);

                if (Calculations.ToleranceSmallerOrEqual(scalarP, scalarPAxe))
                    return true;
            } // if p on the circle

            return false;
        } // IsPointInArc(Point3D point)

        /// <summary>
        /// <title>
        /// Checks if the defined point is on the circle defined by this arc.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <returns>
        /// true, if the point is on the circle
        /// false, if not
        /// </returns>
        public bool IsPointOnCircleDefinedByArc(Point3D point)
        {
            // This checks the distance from the circle line itself, not from the center, so points
            // on both sides within tolerance count as on the circle.
            double d = Math.Abs(Math.Abs((Center.Distance3D(point) - Math.Abs(Radius))));
            return d <= Calculations.Tolerance;
        } // IsPointOnCircleDefinedByArc(Point3D point)

        /// <summary>
        /// <title>
        /// Checks if the defined point is on the arc.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <returns>
        /// true, if the point is on the arc
        /// false, if not
        /// </returns>
        public bool IsPointOnArc(Point3D point)
        {
            if (IsPointOnCircleDefinedByArc(point))
            {
                // Buid vectors.
                Vector3D a = new Vector3D(Center, StartPoint);
                Vector3D m = new Vector3D(Center, MidPoint);
                Vector3D p = new Vector3D(Center, point);

                double scalaP1;    // = (m.X*a.X)+(m.Y*a.Y)
                double scalaPAxe;  // = (m.X*p.X)+(m.Y*p.Y)

                scalaP1 = m.ScalarProduct(a);
                scalaPAxe = m.ScalarProduct(p);

                // A point is on the arc when its projection onto the mid-point direction reaches
                // at least the projection of the start point. This selects the part of the circle
                // on the mid point's side of the chord. The tolerance scales with the radius.
                if (Calculations.ToleranceSmallerOrEqual(scalaP1, scalaPAxe, 
                    Math.Sqrt(2.0) * Calculations.Tolerance * m.Length))
                    return true;
            } // if p on the circle

            return false;
        } // IsPointOnArc(Point3D point)

        /// <summary>
        /// <title>
        /// Calculates the number of intersection points between two arcs.
        /// </title>
        /// </summary>
        /// <param name="otherArc">
        /// The defined arc
        /// </param>
        /// <returns>
        /// -1, error
        /// 0, if circles do not intersect
        /// 1, if the circles touch one to the other one
        /// positive infinity, if the two circles have got the same radius and the same center
        /// 2, if the two circles intersect in two points
        /// </returns>
        /// <remarks>
        /// <note>
        /// It considers the default accuracy of the <see cref="Calculations"/> class.
        /// </note>
        /// </remarks>
        public double NumberOfIntersectionPoints(Arc otherArc)
        {
            // Defines vektor c1 c2.
            Vector3D c1c2 = new Vector3D(Center, otherArc.Center);

            // Defines radius of circle1 (this) and radius of circle2 (otherArc).
            double r1 = Math.Abs(Radius);
            double r2 = Math.Abs(otherArc.Radius);
            double d = c1c2.Length;

            // Calculate the differences between the radii and the distance.
            double sumR1_R2 = r1 + r2;
            // A positive value means there is a gap between the circles. Near zero means they
            // touch from outside. A negative value sends the pair to the inner tests, which tell
            // two crossings from internal contact or nesting.
            double diffSumRad_D = d - sumR1_R2;


            // Cases distinction.
            // CAS NO INTERSECTION POINT.
            if (diffSumRad_D > Calculations.Tolerance)
                return 0.0;
            // CAS EGALITY
            else if (Math.Abs(diffSumRad_D) < Calculations.Tolerance)
                return 1.0;
            // Do not intersect or identic.
            else if (diffSumRad_D < (-1 * Calculations.Tolerance))
            {
                // CAS IDENTIC ARCS
                // Tests if center of two arcs are identic.
                if (d < Calculations.Tolerance)
                {
                    // CAS 2.2. Two arcs have the same radius.
                    if (Calculations.ToleranceEquals(r1, r2))
                        return Double.PositiveInfinity;
                    else
                        return 0.0;
                } // CAS IDENTIC ARCS

                else if (Calculations.ToleranceGreater(r2, Math.Abs(d - r1)) &&
                    Calculations.ToleranceGreater(r1, Math.Abs(d - r2)))
                {
                    return 2.0;
                } //else if r2 > Abs(d - r1)
                else if (Calculations.ToleranceEquals(r2, Math.Abs(d - r1)) ||
                    Calculations.ToleranceEquals(r1, Math.Abs(d - r2)))
                {
                    return 1.0;
                } // else if r2 == Abs(d - r1)
                else if (Calculations.ToleranceSmaller(r2, Math.Abs(d - r1)) ||
                   Calculations.ToleranceSmaller(r1, Math.Abs(d - r2)))
                {
                    return 0.0;
                } // else if r2 < Abs(d - r1) 
            }

            // This is reached only if no case above matched. That happens when every tolerance
            // comparison lies on a boundary.
            return -1.0;
        } // NumberOfIntersectionPoints(Arc otherArc)

        /// <summary>
        /// <title>
        /// Gets a point on this arc defined at the given distance
        /// from the start point.
        /// </title>
        /// </summary>
        /// <param name="distance">
        /// </param>
        /// <returns>
        /// Point3D on success, 
        /// </returns>
        public Point3D PointOnArc(double distance)
        {
            // Defines the angle of rotation of the length of arc.
            double angle = (Sigma * distance) / Length;

            // Defines the vector of center.
            Vector3D center = new Vector3D(Center);

            // Defines a vector between between the Start point of "this" arc and its 
            // center.
            Vector3D tmpStartPoint = new Vector3D(Center, StartPoint);
            Vector3D vectInTheCenter;
            // The rotation sign follows the global sense of rotation, not this arc's direction.
            if (Calculations.SenseOfRotation == true)
                vectInTheCenter = new Vector3D(tmpStartPoint, -angle,
                    Calculations.UnitOfAngle.Radians);
            else
                vectInTheCenter = new Vector3D(tmpStartPoint, angle,
                    Calculations.UnitOfAngle.Radians);

            // Normalise the vector.
            vectInTheCenter.Normalise();

            // Adds the arc's radius.
            vectInTheCenter *= Radius;

            // Adds the arc's center vector.
            Vector3D finalVector = center + vectInTheCenter;

            // Defines point for result.
            return new Point3D(finalVector);
        } // PointOnArc(double distance)

        /// <summary>
        /// <title>
        /// Gets a point on this arc defined at the given distance
        /// from the start point, considering the defined sense of rotation.
        /// </title>
        /// </summary>
        /// <param name="distance">
        /// The distance from the start point
        /// </param>
        /// <param name="bSenseOfRotationOfArc">
        /// The sense of rotation of the angles
        /// </param>
        /// <returns>
        /// The point on this arc.
        /// </returns>
        public Point3D PointOnArc(double distance, bool bSenseOfRotationOfArc)
        {
            // Defines the angle of rotation of the length of arc.
            double angle = (Sigma * distance) / this.Length;

            // Defines the vector of center.
            Vector3D center = new Vector3D(Center);

            // Defines a vector between between the Start point of "this" arc and its
            // center.
            Vector3D tmpStartPoint = new Vector3D(Center, StartPoint);
            Vector3D vectInTheCenter;

            // If the rotation of the arc is clockwise and the sense of the orientation of the angles is 
            // clockwise (Vector3D::SenseOfRotation == true) then the calulated vector is the same as 
            // the start point vector.
            // If the rotation of the arc is counter clockwise and the sense of the orientation of the angles is 
            // counter clockwise (Vector3D::SenseOfRotation == false) then the calulated vector is the same as 
            // the start point vector.
            if (((bSenseOfRotationOfArc == false) && (this.Clockwise == false)) ||
                ((bSenseOfRotationOfArc == true) && (this.Clockwise == true)))
                vectInTheCenter = new Vector3D(tmpStartPoint, -angle,
                    Calculations.UnitOfAngle.Radians);
            else
                vectInTheCenter = new Vector3D(tmpStartPoint, angle,
                    Calculations.UnitOfAngle.Radians);

            // Normalise the vector.
            vectInTheCenter.Normalise();

            // Adds the absolut value of "this" arc's radius.
            vectInTheCenter *= Math.Abs(this.Radius);

            // Adds the arc's center vector.
            Vector3D finalVector = center + vectInTheCenter;

            // Defines point for result.
            return new Point3D(finalVector);
        } // PointOnArc(double distance, bool bSenseOfRotationOfArc)

        /// <summary>
        /// <title>
        /// Gets the projection of the defined points on this Arc.
        /// </title>
        /// <remarks>
        /// <note>
        /// It uses the default (global for all methods) accuracy (tolerance) 
        /// (for instance for testing if a point is on the Arc).
        /// <see cref="Calculations.Tolerance" />
        /// </note>
        /// </remarks>
        /// </summary>
        /// <param name="pointToBeProjected">
        /// The defined point
        /// </param>
        /// <param name="projection">
        /// The resulting projection of the defined point on this arc
        /// </param>
        /// <returns>
        /// true, if OK
        /// false, if not OK</returns>
        public bool Projection(Point3D pointToBeProjected, out Point3D projection)
        {
            if (Center == null)
                throw new IMException(IMExceptionType.MathUndefinedCenter);

            Vector3D centerVector = new Vector3D(Center);
            Vector3D centerToProjectedVector = new Vector3D(Center, pointToBeProjected);
            // A point at the center has no direction. The result then depends on how Normalise
            // handles a zero vector, and the on-circle check reports it.
            centerToProjectedVector.Normalise();
            Vector3D centerToRadiusVector = centerToProjectedVector *
                Math.Abs(Radius);
            projection = new Point3D(centerVector + centerToRadiusVector);
            if (IsPointOnCircleDefinedByArc(projection))
                return true;

            return false;
        } // Projection(Point3D point, Point3D projection)

        /// <summary>
        /// <title>
        /// Splits the arc at the middle.
        /// </title>
        /// </summary>
        /// <param name="arc1">
        /// The first new splitted arc
        /// </param>
        /// <param name="arc2">
        /// The second new splitted arc
        /// </param>
        public void Split(out Arc arc1, out Arc arc2)
        {
            // Defines arc1.
            arc1 = new Arc(StartPoint, MidPoint, Center, Clockwise);

            // Defines arc2.
            arc2 = new Arc(MidPoint, EndPoint, Center, Clockwise);
        } // Split(out arc1, out arc2)

        /// <summary>
        /// <title>
        /// Returns the tangent of the defined point.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <param name="omega">
        /// The wedge
        /// </param>
        /// <param name="unit">
        /// The defined unit:
        /// Calculations.UnitOfAngle.Gons
        /// Calculations.UnitOfAngle.Degrees
        /// Calculations.UnitOfAngle.Radians
        /// </param>
        /// <returns>
        /// The tangent of the defined point
        /// </returns>
        public double Tangent(Point3D point, double omega, Calculations.UnitOfAngle unit)
        {
            // Builds tangent vector.
            Vector3D tangentVector = TangentVector(point);

            // Tests if the point is not on the arc.
            if (tangentVector == null)
                return double.NaN;

            // Builds the wedge vector.
            Vector3D tgAngleVect = new Vector3D(0.0, omega, unit);

            // Calculate the angle between the two vectors.
            return tgAngleVect.Angle(tangentVector, unit);
        } // Tangent(Point3D point, double omega, Calculations.UnitOfAngle unit)

        /// <summary>
        /// <title>
        /// Finds all the tangent circles of the defined radius through the defined point.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <param name="radiusOfTangent">
        /// The defined radius of the tangent
        /// </param>
        /// <param name="listOfTangentArcs">
        /// A list of tangents
        /// </param>
        /// <returns>
        /// -1 if error
        /// 0 if no tangent is found
        /// number of tangents
        /// </returns>
        /// <remarks>
        /// It considers the default accuracy of the <see cref="Calculations"/> class.
        /// </remarks>
        public int TangentArcs(Point3D point, double radiusOfTangent,
            out ListDictionary listOfTangentArcs)
        {
            int numberOfTangents = -1;
            listOfTangentArcs = new ListDictionary();

            // CAS THE DEFINED POINT IS ON THE CIRCLE DEFINED BY THIS ARC.
            radiusOfTangent = Math.Abs(radiusOfTangent);
            // For a point on the circle, the two tangent circles of the given radius have centers
            // on the radial line through the point, one inward and one outward.
            if (IsPointOnCircleDefinedByArc(point))
            {
                Vector3D p = new Vector3D(point);
                Vector3D v = new Vector3D(point, Center);
                v.Normalise();
                v = radiusOfTangent * v;
                Point3D tangentPoint1 = new Point3D(p + v);
                Point3D tangentPoint2 = new Point3D(p - v);
                Arc tangent1 = new Arc(tangentPoint1, radiusOfTangent);
                Arc tangent2 = new Arc(tangentPoint2, radiusOfTangent);
                listOfTangentArcs.Add(TANGENT1, tangent1);
                listOfTangentArcs.Add(TANGENT2, tangent2);
                numberOfTangents = 2;
            } // CAS THE DEFINED POINT IS ON THE CIRCLE DEFINED BY THIS ARC.
            // CAS THE DEFINED POINT IS INSIDE THE CIRCLE DEFINED BY THIS ARC.
            else if (IsPointInCircleDefinedByArc(point))
            {
                // A point at the center gives no tangent circle through it, so nothing is added.
                if (Calculations.Tolerance3DEquals(Center, point))
                    numberOfTangents = 0; // usless calculations.
                else
                {
                    // Calculates the intersection points between arc1 and arc2
                    Arc arc1 = new Arc(Center, Radius - radiusOfTangent);
                    Arc arc2 = new Arc(point, radiusOfTangent);
                    Point3D intersection1;
                    Point3D intersection2;
                    double res = arc1.IntersectionWithArc(arc2, out intersection1,
                        out intersection2);

                    // 1 point of intersection
                    switch (Convert.ToInt32(res))
                    {
                        case 0: // useless to calculate: immpossible case with the defined 
                            // tolerance in Arc().					
                            numberOfTangents = 0;
                            break;
                        case 1:
                            Arc circle1 = new Arc(intersection1, radiusOfTangent);
                            listOfTangentArcs.Add(TANGENT1M, circle1);
                            numberOfTangents = 1;
                            break;
                        case 2: // 2 points of intersection.
                            Arc circle2 = new Arc(intersection1, radiusOfTangent);
                            Arc circle3 = new Arc(intersection2, radiusOfTangent);
                            listOfTangentArcs.Add(TANGENT1M, circle2);
                            listOfTangentArcs.Add(TANGENT2M, circle3);
                            numberOfTangents = 2;
                            break;
                        default:
                            break;
                    } // switch
                }
            } // CAS THE DEFINED POINTS IS INSIDE THE CIRCLE DEFINED BY THIS ARC.
            // CAS THE DEFINED POINT IS OUTSIDE THE CIRCLE DEFINED BY THIS ARC.
            else
            {
                // Create a new arc
                Arc newCircle = new Arc(point, radiusOfTangent);

                // FINDS THE TANGENTS ON THE ARC RELATION TO THE CENTER
                // Calculates the intersection points between center + arRadius &
                // pointArc + point.
                Arc arc1 = new Arc(Center, Radius + radiusOfTangent);
                Arc arc2 = new Arc(Center, Radius - radiusOfTangent);
                Point3D intersection1;
                Point3D intersection2;
                double results = newCircle.IntersectionWithArc(arc1, out intersection1,
                    out intersection2);

                // Analyses the obtained results.
                switch (Convert.ToInt32(results))
                {
                    case 0: // There is no tangent, the point dissapear. This is not possible.
                        numberOfTangents = 0;
                        break;
                    case 1:
                        Arc circle1 = new Arc(intersection1, radiusOfTangent);
                        listOfTangentArcs.Add(TANGENT1P, circle1);
                        numberOfTangents = 1;
                        break;
                    case 2: // 2 points of intersection.
                        Arc circle2 = new Arc(intersection1, radiusOfTangent);
                        Arc circle3 = new Arc(intersection2, radiusOfTangent);
                        listOfTangentArcs.Add(TANGENT1P, circle2);
                        listOfTangentArcs.Add(TANGENT2P, circle3);
                        numberOfTangents = 2;
                        break;
                } // switch

                // FINDS THE TANGENT ON THE ARC RELATION TO THE CENTER ON THE RIGHT SIDE.
                results = newCircle.IntersectionWithArc(arc2, out intersection1,
                    out intersection2);

                // Analyses the obtained results.
                switch (Convert.ToInt32(results))
                {
                    case 0:
                        break;
                    case 1:
                        Arc circle1 = new Arc(intersection1, radiusOfTangent);
                        listOfTangentArcs.Add(TANGENT1M, circle1);
                        // The count adds to the result of the first pass. It starts from 0 when
                        // the first pass found nothing.
                        numberOfTangents++;
                        break;
                    case 2: // 2 points of intersection.
                        Arc circle2 = new Arc(intersection1, radiusOfTangent);
                        Arc circle3 = new Arc(intersection2, radiusOfTangent);
                        listOfTangentArcs.Add(TANGENT1M, circle2);
                        listOfTangentArcs.Add(TANGENT2M, circle3);
                        numberOfTangents = numberOfTangents + 2;
                        break;
                } // switch
            } // CAS THE DEFINED POINT IS OUTSIDE THE CIRCLE DEFINED BY THIS ARC.

            // Returns the number of tangents created.
            return numberOfTangents;
        } // TangentArcs(Point3D point, double radiusOfTangent, 
        // ListDictionary listOfTangentArcs)

        /// <summary>
        /// <title>
        /// Finds all the tangent straight line between two arcs.
        /// </title>
        /// </summary>
        /// <param name="otherArc">
        /// The defined other arc
        /// </param>
        /// <param name="listOfTangentLines">
        /// A list of tangents for the defined circles
        /// </param>
        /// <returns>
        /// -1, if the tangents could not be found
        /// 0, if there are no tangents
        /// 1, if there is only 1 tangent
        /// 2, if there are 2 tangents
        /// 3, if there are 3 tangents
        /// 4, if there are 4 tangents
        /// </returns>
        public int Tangents(Arc otherArc, out ListDictionary listOfTangentLines)
        {
            listOfTangentLines = new ListDictionary();

            // Defines the two cases "other arc in my radius" or 
            // "I'm inside the other arc circle".
            bool b = Contains(otherArc) || otherArc.Contains(this);

            // Calculates the number of intersections between the arcs.
            double numberOfIntersections = NumberOfIntersectionPoints(otherArc);

            // Shorten the radius of "this" circle.
            double r1 = Math.Abs(Radius);

            // Shorten the radius of the "otherArc" circle.
            double r2 = Math.Abs(otherArc.Radius);

            // Analyse the two different cases.
            // CASE THE DEFINED ARC IS IN THIS ARC.
            if (b)
            {
                // No tangent exists.
                if (numberOfIntersections == 0 || numberOfIntersections ==
                    Double.PositiveInfinity)
                    return 0;
                else if (numberOfIntersections == 1)
                {
                    // Defines the intersection and the arc tangent to "otherArc" and "this".
                    Point3D intersection1, intersection2;
                    if (IntersectionWithArc(otherArc, out intersection1, out intersection2) != -1.0)
                    {
                        Vector3D tangentVector2 = new Vector3D(Center, intersection1);
                        Vector3D tangentLineVect = tangentVector2.OrthogonalVector();
                        StraightLine2D tangentLine = new StraightLine2D(intersection1, tangentLineVect);
                        listOfTangentLines.Add(TANGENT1, tangentLine);
                        return 1;
                    }

                    return -1;
                } // 1 point of intersection
            } // CAS THE DEFINED ARC IS IN THIS ARC.
            // CASE THE DEFINED ARC IS NOT IN THIS ARC.
            else
            {
                // Search for smallest radius
                Arc arc1;
                Arc arc2;

                // The larger circle becomes arc1, so the angle below, measured from its center, is
                // the one for the outer tangents.
                if (Calculations.ToleranceGreaterOrEqual(r1, r2))
                {
                    arc1 = this;
                    arc2 = otherArc;
                }
                else
                {
                    arc1 = otherArc;
                    arc2 = this;
                }

                // Defines the vector fromCircle1ToCircle2
                Vector3D c1vec = new Vector3D(arc1.Center);
                Vector3D c1c2 = new Vector3D(arc1.Center, arc2.Center);
                double distCenter = c1c2.Length;

                // Defines the distance between the circle contener and the circle contened.
                double dist = Math.Abs(r1 - r2);

                // Angle defined between the vector and a tangent line.
                double angle = Math.Acos(dist / distCenter);

                // Calculate the two tangent lines depending on the number of intersections.
                // CASE TWO INTERSECTIONS.
                if (numberOfIntersections == 2.0)
                {
                    // Defines the vector of the tangent.
                    Point3D intersection1, intersection2;
                    if (arc1.IntersectionWithArc(arc2, out intersection1,
                        out intersection2) != -1.0)
                    {
                        // Firstly vector to left hand tangent
                        Vector3D vectorToCenter1 = new Vector3D(c1c2, angle,
                            Calculations.UnitOfAngle.Radians);
                        StraightLine2D resultLine;
                        Point3D contact1onCircle1;
                        Point3D contact2onCircle2;
                        if (arc1.BuildTangent1(arc2, vectorToCenter1, out contact1onCircle1,
                            out contact2onCircle2, out resultLine))
                            listOfTangentLines.Add(TANGENT1, resultLine);

                        // Secondly the vector to the right hand tangent.
                        Vector3D vectorToCenter2 = new Vector3D(c1c2,
                            2.0 * Math.PI - angle, Calculations.UnitOfAngle.Radians);
                        StraightLine2D secondTangent;
                        Point3D contact1onthis2, contact2onotherArc2;
                        if (arc1.BuildTangent1(arc2, vectorToCenter2, out contact1onthis2,
                            out contact2onotherArc2, out secondTangent))
                            listOfTangentLines.Add(TANGENT2, secondTangent);

                        return 2;
                    }

                    return -1;
                }
                else if (numberOfIntersections == 1.0)
                {
                    Point3D intersection1, intersection2;
                    if (arc1.IntersectionWithArc(arc2, out intersection1, 
                        out intersection2) != -1.0)
                    {
                        // Firstly vector to left hand tangent.
                        Vector3D vectorToCenter1 = new Vector3D(c1c2, angle, 
                            Calculations.UnitOfAngle.Radians);
                        StraightLine2D resultLine;
                        Point3D contact1onOtherArc1, contact2onOtherArc2;
                        if (arc1.BuildTangent1(arc2, vectorToCenter1, 
                            out contact1onOtherArc1, out contact2onOtherArc2, out resultLine))
                            listOfTangentLines.Add(TANGENT1, resultLine);

                        // Secondly the vector to the right hand tangent.
                        Vector3D vectorToCenter2 = new Vector3D(c1c2, 
                            2.0 * Math.PI - angle, Calculations.UnitOfAngle.Radians);
                        StraightLine2D secondTangent;
                        Point3D contact1onThis2, contact2onOtherArc3;
                        if (arc1.BuildTangent1(arc2, vectorToCenter2, 
                            out contact1onThis2, out contact2onOtherArc3, out secondTangent))
                            listOfTangentLines.Add(TANGENT2, secondTangent);

                        // Thirdly the vector orthogonal to the circles' intersection
                        // point.
                        // The single intersection points is on both arcs.
                        Vector3D vectorToCenter3 = c1c2.OrthogonalVector();
                        StraightLine2D thirdTangent = new StraightLine2D(intersection1, 
                            vectorToCenter3);
                        listOfTangentLines.Add(TANGENT3, thirdTangent);

                        return 3;
                    }

                    return -1;
                } // 1 point of intersection.
                else if (numberOfIntersections == 0.0)
                {
                    // Firstly vector to left hand tangent.
                    Vector3D vectorToCenter1 = new Vector3D(c1c2, angle, 
                        Calculations.UnitOfAngle.Radians);
                    StraightLine2D resultLine;
                    Point3D contactPOnArc1, contactPOnArc2;
                    if (arc1.BuildTangent1(arc2, vectorToCenter1, out contactPOnArc1, 
                        out contactPOnArc2, out resultLine))
                        listOfTangentLines.Add(TANGENT1, resultLine);

                    // Secondly the vector to the right hand tangent.
                    Vector3D vectorToCenter2 = new Vector3D(c1c2, 
                        2.0 * Math.PI - angle, Calculations.UnitOfAngle.Radians);
                    StraightLine2D secondTangent;
                    Point3D contact1OnArc3, contact2OnArc4;
                    if (arc1.BuildTangent1(arc2, vectorToCenter2, out contact1OnArc3, 
                        out contact2OnArc4, out secondTangent))
                        listOfTangentLines.Add(TANGENT2, secondTangent);

                    // Four possible cases.
                    // Same distance between radii and distance. This is called outer tangent.
                    double radiusTangent = r1 * distCenter / (r1 + r2);
                    double angleBetweenMeanLine = Math.Acos(r1 / radiusTangent);
                    Vector3D vector3CenterToIntersection = new Vector3D(c1c2, 
                        angleBetweenMeanLine, Calculations.UnitOfAngle.Radians);
                    StraightLine2D thirdTangent;
                    Point3D contactThirdRes1, contactThirdRes2;
                    if (arc1.BuildTangent2(arc2, vector3CenterToIntersection, out contactThirdRes1,
                        out contactThirdRes2, out thirdTangent))
                        listOfTangentLines.Add(TANGENT3, thirdTangent);

                    // The center to center are crossing each other.
                    Vector3D vector4CenterToIntersection = new Vector3D(c1c2,
                        2.0 * Math.PI - angleBetweenMeanLine, 
                        Calculations.UnitOfAngle.Radians);
                    StraightLine2D fourthTangent;
                    Point3D contactTanRes1, contactTanRes2;
                    if (arc1.BuildTangent2(arc2, vector4CenterToIntersection, out contactTanRes1,
                        out contactTanRes2, out fourthTangent))
                        listOfTangentLines.Add(TANGENT4, fourthTangent);

                    return 4;
                }
            }// CAS THE DEFINED ARC IS NOT IN THIS ARC.

            // This is reached for the contained case with a count other than 0, 1 or infinity, or
            // for an unrecognized count in the separate case.
            return -1;
        } // Tangents(Arc otherArc, out ListDictionary listOfTangentLines)

        /// <summary>
        /// <title>
        /// Find all the tangent arcs between two arcs.
        /// </title>
        /// </summary>
        /// <remarks>
        /// <note>
        /// The defined radius is used only if no intersection cases are met.    
        /// </note>
        /// </remarks>
        /// <param name="otherArc">
        /// The tangent defined to the other arc
        /// </param>
        /// <param name="radius">
        /// The defined radius
        /// </param>
        /// <param name="listOfTangentArcs">
        /// A list of tangent arcs
        /// </param>
        /// <returns>
        /// The number of tangent arcs:
        /// -1, if error
        /// number of tangent arcs otherwise
        /// </returns>
        public int Tangents(Arc otherArc, double radius,
            out ListDictionary listOfTangentArcs)
        {
            int numberOfTangents = -1;
            listOfTangentArcs = new ListDictionary();
            ListDictionary tmpListOfTangentArcs = new ListDictionary();

            // Computes the tangents at the radius.
            int result = BuildTangentArcs(otherArc, radius, out tmpListOfTangentArcs);
            numberOfTangents = result;
            switch (result)
            {
                case -1:
                    return -1;

                case 1:
                    if (tmpListOfTangentArcs[TANGENT1] != null)	// The other case is always empty.
                        listOfTangentArcs.Add(TANGENT1P, tmpListOfTangentArcs[TANGENT1]);

                    // After the first pass the control falls into the second pass through case 0.
                    // The total is the sum of both counts.
                    goto case 0;
                case 2:
                    if (tmpListOfTangentArcs[TANGENT1] != null)
                        listOfTangentArcs.Add(TANGENT1P, tmpListOfTangentArcs[TANGENT1]);

                    if (tmpListOfTangentArcs[TANGENT2] != null)
                        listOfTangentArcs.Add(TANGENT2P, tmpListOfTangentArcs[TANGENT2]);
                    goto case 0;

                default:
                    return -1;

                case 0:
                    // Computes the tangents at the -radius.
                    ListDictionary tmpListOfTangentArcs2 = new ListDictionary();
                    int result2 = BuildTangentArcs(otherArc, (-1.0) * radius,
                        out tmpListOfTangentArcs2);
                    numberOfTangents += result2;
                    switch (result2)
                    {
                        case -1:
                            return -1;

                        case 1:
                            if (tmpListOfTangentArcs2[TANGENT1] != null)
                                listOfTangentArcs.Add(TANGENT1M, 
                                    tmpListOfTangentArcs2[TANGENT1]);

                            goto case 0;
                        case 2:
                            if (tmpListOfTangentArcs2[TANGENT1] != null)
                                listOfTangentArcs.Add(TANGENT1M, 
                                    tmpListOfTangentArcs2[TANGENT1]);

                            if (tmpListOfTangentArcs2[TANGENT2] != null)
                                listOfTangentArcs.Add(TANGENT2M,
                                    tmpListOfTangentArcs2[TANGENT2]);

                            goto case 0;

                        default:
                            return -1;

                        case 0:
                            return numberOfTangents;

                    } // switch
                    break;
            } // switch
        } // Tangents(Arc otherArc, double radius, out ListDictionary listOfTangentArcs)

        /// <summary>
        /// <title>
        /// Gets the tangents at the defined point on the circle.
        /// </title>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <param name="listOfTangents">
        /// The lit of tangents
        /// </param>
        /// <returns>
        /// Number of tangents
        /// </returns>
        public int Tangents(Point3D point, out ListDictionary listOfTangents)
        {
            int numberOfTangents = -1;
            listOfTangents = new ListDictionary();
            // Inside the circle there is no tangent line through the point. A point on the circle
            // has exactly one, perpendicular to the radius.
            if (IsPointInCircleDefinedByArc(point))
                numberOfTangents = 0;
            else if (IsPointOnCircleDefinedByArc(point))
            {
                Vector3D tangentVector = new Vector3D(Center, point);
                Vector3D tangentVectOrthogonal = tangentVector.OrthogonalVector();
                StraightLine2D tangentLine = new StraightLine2D(point, tangentVectOrthogonal);
                listOfTangents.Add(TANGENT1, tangentLine);
                numberOfTangents = 1;
            }
            else
            {
                // BOTH TANGENTS WITH AX + BY + C = 0 AS EQUATION
                double a1 = Center.X - point.X;
                double a2 = Center.Y - point.Y;
                double a3 = ((Center.X * point.X) + (Center.Y * point.Y) -
                    (Center.X * Center.X) - (Center.Y * Center.Y) + (Radius * Radius));

                // RESULT FOR x0, TWO POSSIBLE VALUES
                // If a2 != 0.0 then
                double xa, xb;
                double yc, yd;
                // When the polar line is near vertical, y cannot be solved from it. X is then
                // fixed and the quadratic is solved in y instead.
                if (!Calculations.ToleranceEquals(a2, 0.0))
                {
                    double x1 = 1.0 + (a1 * a1) / (a2 * a2);
                    double x2 = (2.0 * a1 * a3) / (a2 * a2) - (2.0 * Center.X) +
                        (2.0 * Center.Y * a1) / a2;
                    double x3 = (a3 * a3) / (a2 * a2) + ((2.0 * Center.Y * a3) / a2) +
                        (Center.X * Center.X) + (Center.Y * Center.Y) - (Radius * Radius);

                    // Discriminat
                    double temp = x2 * x2 - 4 * x1 * x3;
                    xa = (-x2 + Math.Sqrt(temp)) / (2.0 * x1);
                    xb = (-x2 - Math.Sqrt(temp)) / (2.0 * x1);
                    yc = (-a1 * xa / a2) - (a3 / a2);
                    yd = (-a1 * xb / a2) - (a3 / a2);
                } // if (!Calculations.ToleranceEquals(a2, 0.0))
                else // a2 == 0.0
                {
                    xa = -a3 / a1;
                    xb = xa;

                    double y1 = 1.0;
                    double y2 = (-2.0 * Center.Y);
                    double y3 = ((a3 / a1 + Center.X) * (a3 / a1 + Center.X) +
                        (Center.Y * Center.Y) - (Radius * Radius));

                    // Discriminat
                    double temp = (y2 * y2) - (4.0 * y1 * y3);
                    yc = (-y2 + Math.Sqrt(temp)) / (2.0 * y1);
                    yd = (-y2 - Math.Sqrt(temp)) / (2.0 * y1);
                } // if (!Calculations.ToleranceEquals(a2, 0.0))

                Point3D tangentPointA = new Point3D(xa, yc, point.Z);
                Point3D tangentPointB = new Point3D(xb, yd, point.Z);

                // Defines the lines the tangents defined by (point, tangentPointA) and
                // (point, tangentPointB).
                StraightLine2D firstLine = new StraightLine2D(point, tangentPointA);
                StraightLine2D secondLine = new StraightLine2D(point, tangentPointB);
                listOfTangents.Add(TANGENT1, firstLine);
                listOfTangents.Add(TANGENT2, secondLine);
                numberOfTangents = 2;
            }

            return numberOfTangents;
        } // Tangents(Point3D point, out ListDictionary listOfTangents)

        /// <summary>
        /// <title>
        /// Calculates the tangent vector of the defined point.
        /// </title>
        /// <description>
        /// Calculates the tangent vector at the orthogonal of the counter 
        /// clockwise orientation of the arc, else orthogonal to the defined point.
        /// </description>
        /// </summary>
        /// <param name="point">
        /// The defined point
        /// </param>
        /// <returns>
        /// Vector3D, if ok.
        /// null, if the point is not on the arc
        /// </returns>
        public Vector3D TangentVector(Point3D point)
        {
            // Tests if the point is not on the circle.
            if (!IsPointOnCircleDefinedByArc(point))
                return null;

            // Defines the radius vector.
            Vector3D radiusVector = new Vector3D(Center, point);

            // Defines the orthogonal vector and rotates it of PI / 2 rad.
            Vector3D tangentVector = radiusVector.OrthogonalVector();

            // If the arc is clockwise then we have to symetrie the tangent vector.
            if (Clockwise == true)
            {
                // The plain orthogonal of the radius points counterclockwise. For clockwise arcs
                // it is reversed so that it follows the travel direction.
                tangentVector *= (-1.0);
            }

            return tangentVector;
        } // TangentVector(Point3D point)

        /// <summary>
        /// <title>
        /// Tests if arc1 and arc2 are equals with the given tolerance.
        /// </title>
        /// <description>
        /// The arcs must have same center, start, mid and end point and radius
        /// to be equals.
        /// </description>
        /// </summary>
        /// <param name="arc1">
        /// The first arc to test.
        /// </param>
        /// <param name="arc2">
        /// The second arc to test.
        /// </param>
        /// <param name="tolerance">
        /// Positves tolerance value used to test the 
        /// equality between the arcs.
        /// </param>
        /// <returns>
        /// 
        /// <p>
        /// true on success - the arcs are equals.
        /// </p>
        /// <p>
        /// false - the arcs are not equals.
        /// </p>
        /// </returns>
        public static bool ToleranceEquals(Arc arc1, Arc arc2, double tolerance)
        {
            // All six values are compared with the same absolute tolerance. A negative tolerance
            // acts like its magnitude.
            return (Calculations.ToleranceEquals(arc1.Radius, arc2.Radius,
                Math.Abs(tolerance)) && Calculations.ToleranceEquals(arc1.Sigma,
                arc2.Sigma, Math.Abs(tolerance)) && Point3D.Tolerance3DEquals(
                arc1.StartPoint, arc2.StartPoint, Math.Abs(tolerance)) &&
                Point3D.Tolerance3DEquals(arc1.MidPoint, arc2.MidPoint, 
                Math.Abs(tolerance)) && Point3D.Tolerance3DEquals(arc1.EndPoint,
                arc2.EndPoint, Math.Abs(tolerance)) && Point3D.Tolerance3DEquals(
                arc1.Center, arc2.Center, Math.Abs(tolerance)));
        } // ToleranceEquals(Arc arc1, Arc arc2, double tolerance)

        /// <summary>
        /// <title>
        /// Tests if arc1 and arc2 are equals with the default tolerance.
        /// </title>
        /// <description>
        /// The arcs must have same center, start, mid and end point and radius
        /// to be equals.
        /// </description>
        /// </summary>
        /// <param name="arc1">
        /// The first arc to test.
        /// </param>
        /// <param name="arc2">
        /// The second arc to test.
        /// </param>
        /// <returns>
        /// 
        /// <p>
        /// true on success - the arcs are equals.
        /// </p>
        /// <p>
        /// false - the arcs are not equals.
        /// </p>
        /// </returns>
        public static bool ToleranceEquals(Arc arc1, Arc arc2)
        {
            return (Calculations.ToleranceEquals(arc1.Radius, arc2.Radius,
                Calculations.Tolerance) && Calculations.ToleranceEquals(arc1.Sigma,
                arc2.Sigma, Calculations.Tolerance) && Point3D.Tolerance3DEquals(
                arc1.StartPoint, arc2.StartPoint, Calculations.Tolerance) &&
                Point3D.Tolerance3DEquals(arc1.MidPoint, arc2.MidPoint,
                Calculations.Tolerance) && Point3D.Tolerance3DEquals(arc1.EndPoint,
                arc2.EndPoint, Calculations.Tolerance) && Point3D.Tolerance3DEquals(
                arc1.Center, arc2.Center, Calculations.Tolerance));
        } // ToleranceEquals(Arc arc1, Arc arc2)

        /// <summary>
        /// <title>
        /// Splits the arc at the defined point.
        /// </title>
        /// </summary>
        /// <param name="SplittingPoint">
        /// The point where to cut
        /// </param>
        /// <param name="arc1">
        /// The first new splitted arc
        /// </param>
        /// <param name="arc2">
        /// The second new splitted arc
        /// </param>
        public void Split(Point3D SplittingPoint,
            out Arc arc1, out Arc arc2)
        {
            arc1 = null;
            arc2 = null;

            // Tests if splittingPoint is on this arc.
            if (!IsPointOnArc(SplittingPoint))
                return;

            // Defines arc1.
            arc1 = new Arc(StartPoint, SplittingPoint, Center, Clockwise);

            // Defines arc2.
            arc2 = new Arc(SplittingPoint, EndPoint, Center, Clockwise);
        } // Split(Point3D splittingPoint,out Arc arc1, out Arc arc2)

        /// <summary>
        /// <title>
        /// Finds all the tangent arcs between two arcs.
        /// </title>
        /// <description>
        /// The defined radius is used only if no intersection cases are met.
        /// </description>
        /// </summary>
        /// <param name="otherArc">
        /// The tangent defined to the other arc
        /// </param>
        /// <param name="radius">
        /// The defined radius
        /// </param>
        /// <param name="listOfTangentArcs">
        /// A list of tangent arcs
        /// </param>
        /// <returns>
        /// The number of tangents:
        /// -1, if error
        /// 0, if no intersection
        /// 1, if one intersection is found (tangential intersection)
        /// 2, if two intersections are found
        /// </returns>
        private int BuildTangentArcs(Arc otherArc, double radius,
            out ListDictionary listOfTangentArcs)
        {
            listOfTangentArcs = new ListDictionary();

            // Computes the new radii.
            double r1 = Math.Abs(Radius - radius);
            double r2 = Math.Abs(otherArc.Radius - radius);

            // Prepares arcs to calculate the intersection of the new radii.
            Arc arc1 = new Arc(Center, r1);
            Arc arc2 = new Arc(otherArc.Center, r2);
            Point3D intersection1;
            Point3D intersection2;
            double result = arc1.IntersectionWithArc(arc2, out intersection1,
                out intersection2);

            // CASE TWO CIRCLES ARE BOTH LOCATED IN EACH OTHER.
            if (Contains(otherArc) || otherArc.Contains(this))
            {
                // Calculate the results.
                if (NumberOfIntersectionPoints(otherArc) == 0.0)
                    return -1;
                else if (result == 1.0)
                {
                    Arc circle1 = new Arc(intersection1, radius);
                    listOfTangentArcs.Add(TANGENT1, circle1);
                    return 1;
                }
                else if (Double.IsPositiveInfinity(result))
                {
                    listOfTangentArcs.Add(TANGENT1, this);
                    return 1;
                }

                return -1;
            } // CASE TWO CIRCLES ARE BOTH LOCATED IN EACH OTHER.
            // CASE FIRST RESULTS.
            else if (result == 2.0)
            {
                Arc circle1 = new Arc(intersection1, radius);
                Arc circle2 = new Arc(intersection2, radius);
                listOfTangentArcs.Add(TANGENT1, circle1);
                listOfTangentArcs.Add(TANGENT2, circle2);
                return 2;	 
            } // CASE FIRST RESULTS.
            // CASE SECOND RESULTS.
            else if (result == 1.0)
            {
                Arc circle1 = new Arc(intersection1, radius);
                // When the helper circles touch, one center results. It is returned in both
                // directions of rotation, so two entries are added.
                Arc circle2 = new Arc(circle1.StartPoint, circle1.MidPoint,
                    circle1.Center, true);
                Arc circle3 = new Arc(circle1.StartPoint, circle1.MidPoint,
                    circle1.Center, false);
                listOfTangentArcs.Add(TANGENT1, circle2);
                listOfTangentArcs.Add(TANGENT2, circle3);
                return 2;
            } // CASE SECOND RESULTS.


            return 0;
        } // BuildTangents(Arc otherArc, double r, out ListDictionary listOfTangentArcs)

        /// <summary>
        /// <title>
        /// Returns the two tangent positions on the arcs.
        /// </title>
        /// </summary>
        /// <param name="otherArc">
        /// The defined arc
        /// </param>
        /// <param name="vectFromCenterToTangentPoint">
        /// The defined vector from the centers to the tangent points
        /// </param>
        /// <param name="tangentPoint1">
        /// The tangent point1
        /// </param>
        /// <param name="tangentPoint2">
        /// The tangent point2
        /// </param>
        /// <param name="tangent">
        /// The tangent line of the two points.
        /// </param>
        /// <returns>
        /// True, if ok
        /// false, if the intersection points of the tangent lines with 
        /// circles do not produce the same tangent line
        /// </returns>
        private bool BuildTangent1(Arc otherArc, Vector3D vectFromCenterToTangentPoint, 
            out Point3D tangentPoint1, out Point3D tangentPoint2, out StraightLine2D tangent)
        {
            Vector3D c1 = new Vector3D(Center);
            Vector3D c2 = new Vector3D(otherArc.Center);
            vectFromCenterToTangentPoint.Normalise();
            // Both contact points use the same direction from their centers, which gives an outer
            // tangent. The line is checked against the second point to confirm the angle was
            // right.
            Vector3D normal1fromCenter = vectFromCenterToTangentPoint * Math.Abs(Radius);
            Vector3D normal2fromCenter = vectFromCenterToTangentPoint * Math.Abs(otherArc.Radius);
            Vector3D tempTangentPointC1 = c1 + normal1fromCenter;
            tangentPoint1 = new Point3D(tempTangentPointC1);
            Vector3D tempTangentPointC2 = c2 + normal2fromCenter;
            tangentPoint2 = new Point3D(tempTangentPointC2);

            // Creates line and test the two points on it.
            tangent = new StraightLine2D(tangentPoint1, normal1fromCenter.OrthogonalVector());
            if (tangent.IsPointOnLine(tangentPoint2))
            {
                return true;
            }

            return false;
        } // BuildTangent1(Arc otherArc, Vector3D vectFromCenterToTangentPoint, 
        // out Point3D tangentPoint1, out Point3D tangentPoint2, out StraightLine2D tangent)

        /// <summary>
        /// <title>
        /// Returns the two tangent positions on the arcs.
        /// </title>
        /// </summary>
        /// <param name="otherArc">
        /// The defined other arc
        /// </param>
        /// <param name="vectFromCenterToTangentPoint">
        /// The defined vector from the centers to the tangent point
        /// </param>
        /// <param name="tangentPoint1">
        /// The tangent point1
        /// </param>
        /// <param name="tangentPoint2">
        /// The tangent point2
        /// </param>
        /// <param name="tangent">
        /// The tangent line of the two points.
        /// </param>
        /// <returns>
        /// True, if ok
        /// false, if the intersection points of the tangent lines with 
        /// circles do not produce the same tangent line
        /// </returns>
        private bool BuildTangent2(Arc otherArc, Vector3D vectFromCenterToTangentPoint,
            out Point3D tangentPoint1, out Point3D tangentPoint2, out StraightLine2D tangent)
        {
            Vector3D c1 = new Vector3D(Center);
            Vector3D c2 = new Vector3D(otherArc.Center);
            vectFromCenterToTangentPoint.Normalise();
            Vector3D normal1fromCenter = vectFromCenterToTangentPoint *
                Math.Abs(Radius);

            // The second contact point lies in the opposite direction from its center, which gives
            // an inner tangent crossing the line of centers.
            Vector3D normal2fromCenter = (-1.0) * vectFromCenterToTangentPoint *
                Math.Abs(otherArc.Radius);

            Vector3D tempTangentPointC1 = c1 + normal1fromCenter;
            tangentPoint1 = new Point3D(tempTangentPointC1);
            Vector3D tempTangentPointC2 = c2 + normal2fromCenter;
            tangentPoint2 = new Point3D(tempTangentPointC2);

            // Creates line and test the two points on it.
            tangent = new StraightLine2D(tangentPoint1, normal1fromCenter.
                OrthogonalVector());
            if (tangent.IsPointOnLine(tangentPoint2))
            {
                return true;
            }

            return false;
        } //  BuildTangent2(Arc otherArc, Vector3D vectFromCenterToTangentPoint, 
        // out Point3D tangentPoint1, out Point3D tangentPoint2, 
        // out StraightLine2D tangent)

        /// <summary>
        /// <title>
        /// Defines the center point.
        /// </title>
        /// <description>
        /// Creates a vector c between 
        /// the start p and end point m of the Arc and a vector midvect
        /// for the middle point of c.
        /// </description>
        /// </summary>
        /// <param name="start">
        /// The start point
        /// </param>
        /// <param name="end">
        /// The end point
        /// </param>
        /// <param name="radius">
        /// The radius
        /// </param>
        /// <param name="clockwise">
        /// true, clockwise rotation of the middle point.
        /// false, counter clockwise rotation of the middle point.
        /// </param>
        /// <returns>
        /// The new center point, if ok.
        /// </returns>
        private static Point3D DefineCenter(Point3D start, Point3D end, double radius,
            bool clockwise)
        {
            // Defines the vector of p and m.
            Vector3D p = new Vector3D(start);

            // Vector defining the connection between the start and the end points.
            Vector3D c = new Vector3D(start, end);

            // Vector midvect defining the connection between p and m.
            Vector3D midvect = c / 2.0;
            Vector3D cOrtho = c.NormalisedOrthogonalVector();

            //Calculates the distance d between p and the midpoint.
            double d = midvect.Length;
            // The center lies on the perpendicular bisector of the chord, at sqrt(r² − d²) from
            // the chord midpoint. The direction flag chooses which side.
            cOrtho *= Math.Sqrt(radius * radius - d * d);

            // Calculate the vector from the start to the center.
            Vector3D vCenter = new Vector3D(0, 0, 0.0);
            if (clockwise) // Clockwise
                vCenter = p + midvect + cOrtho;
            else // Counter clockwise
                vCenter = p + midvect - cOrtho;
            return new Point3D(vCenter);
        } // DefineCenter(Point3D start, Point3D end, double radius, bool clockwise)

        /// <summary>
        /// <title>
        /// Defines the center point from the three points before.
        /// </title>
        /// </summary>
        /// <param name="start">
        /// The defined start point
        /// </param>
        /// <param name="end">
        /// The defined end point
        /// </param>
        /// <param name="middle">
        /// The defined middle point
        /// </param>
        /// <returns>
        /// The defined center point
        /// </returns>
        public static Point3D DefineCenter(Point3D start, Point3D end, Point3D middle)
        {
            if (Calculations.SafeModus)
            {
                // Defines point3D members.
                Vector3D vectMiddle = new Vector3D(middle);
                Vector3D vectStart = new Vector3D(start);

                // Creates vectors and vectMiddle, vectStart, vectEnd.
                // Builds the vectors vMS between M and S and vector vME between M and E.
                // Half the vectors.
                Vector3D vectMS = new Vector3D(middle, start);
                Vector3D vectME = new Vector3D(middle, end);
                Vector3D vectSE = new Vector3D(start, end);
                vectMS /= 2.0;
                vectME /= 2.0;
                vectSE /= 2.0;

                // test if no point is colinear to another point.
                if (vectMS.IsColinear(vectME))
                    return null;

                // Builds points p1, p2 and p3.
                Point3D ptMS = new Point3D(vectMiddle + vectMS);
                Point3D ptME = new Point3D(vectMiddle + vectME);
                Point3D ptSE = new Point3D(vectStart + vectSE);

                // Builds the vectors orthogonal to vectors vMS and vMEr.
                Vector3D vectOrthoMS = vectMS.OrthogonalVector();
                Vector3D vectOrthoME = vectME.OrthogonalVector();
                Vector3D vectOrthoSE = vectSE.OrthogonalVector();

                // Build lines l1, l2 and l3.
                StraightLine2D msLine = new StraightLine2D(ptMS, vectOrthoMS);
                StraightLine2D meLine = new StraightLine2D(ptME, vectOrthoME);
                StraightLine2D seLine = new StraightLine2D(ptSE, vectOrthoSE);

                // The intersection of both normals defines the center of the arc.
                Point3D centerOfMSLine;
                Point3D centerOfMELine;
                Point3D centerOfSMLine;

                // Calculates the intersection points.
                msLine.Intersection(meLine, out centerOfMSLine);
                msLine.Intersection(seLine, out centerOfMELine);
                meLine.Intersection(seLine, out centerOfSMLine);

                // Tests if the calculated points are equal then returns the center point.
                bool l11l2r2 = Calculations.Tolerance3DEquals(centerOfMSLine, centerOfMELine);
                bool l11l3r3 = Calculations.Tolerance3DEquals(centerOfMSLine, centerOfSMLine);
                bool l2l3r32 = Calculations.Tolerance3DEquals(centerOfMELine, centerOfSMLine);
                if (l11l2r2 && l11l3r3 && l2l3r32)
                    return centerOfMSLine;
                else
                {
                    if (Calculations.SafeModus)
                        throw new IMException(IMExceptionType.MathUndefinedCenter);
                    else
                        return null;
                }
            }
            else
            {
                // Calcule b(arc start, arc size) c'est le middle E
                double x1 = (start.X + middle.X) / 2.0;
                double y1 = (start.Y + middle.Y) / 2.0;

                // Calcule y = ax + b (droite a formule explicite)				
                double x2 = (end.X + middle.X) / 2.0;
                double y2 = (end.Y + middle.Y) / 2.0;

                // Passer par un point de la droite
                double x3 = x1 + (middle.Y - start.Y);
                double y3 = y1 - (middle.X - start.X);

                // Passer par un point de la droite
                double x4 = x2 + (middle.Y - end.Y);
                double y4 = y2 - (middle.X - end.X);
                double A1, A2;
                Point3D center = null;

                int res = Calculations.SegmentIntersection(x1, y1, x3, y3, x2, y2, x4,
                    y4, out center, out A1, out A2);
                if (res == 1)
                    return center;
            }
            return null;
        } // DefineCenter(Point3D p1, Point3D p2, Point3D p3)

        /// <summary>
        /// <title>
        /// Defines the direction of rotation.
        /// </title>
        /// </summary>
        /// <param name="center">
        /// The center point
        /// </param>
        /// <param name="firstPoint">
        /// The start point
        /// </param>
        /// <param name="midPoint">
        /// The middle point
        /// </param>
        /// <returns>
        /// true, if the middle point is on the left side of the start point
        /// </returns>
        private bool DefineDirectionOfRotation(Point3D center, Point3D firstPoint, Point3D midPoint)
        {
            Vector3D firstVect = new Vector3D(center, firstPoint);
            Vector3D midVect = new Vector3D(center, midPoint);
            // True when the mid point lies to the left of the start radius, that is, the arc runs
            // counterclockwise. Callers invert this for the clockwise flag.
            return firstVect.VectorOntheLeftSide(midVect);
        } // DefineDirectionOfRotation(Point3D center, Point3D firstPoint, Point3D midPoint)

        /// <summary>
        /// <title>
        /// Defines the middle point of the defined points return the right middle
        /// point with depend on the direction of rotation.
        /// </title>
        /// </summary>
        /// <param name="start">
        ///</param>
        /// <param name="end">
        /// </param>
        /// <param name="center">
        /// </param>
        /// <param name="clockwise">
        /// </param>
        /// <returns>
        /// </returns>
        public static Point3D DefineMidPoint(Point3D start, Point3D end, Point3D center, 
            bool clockwise)
        {
            // Builds three vectors c, x and y.
            Vector3D C = new Vector3D(center);
            Vector3D X = new Vector3D(center, start);
            Vector3D Y = new Vector3D(center, end);

            // Analyses points.
            Vector3D s = X + Y;
            double b = DefineRadius(start, end, center);
            double lengthS = s.Length;
             // Tests if X and Y are colinear.
            if (Calculations.ToleranceEquals(lengthS, 0.0))
            {
                // In this case we have to calculate s on an ortogonal vector X.
                s = X.NormalisedOrthogonalVector() * b;
            }
            else
                s = s / lengthS * b;

            // The bisector may point to the opposite arc. It is flipped when its side relative to
            // the start does not match the requested direction.
            if (X.VectorOntheLeftSide(s) == clockwise)
                s = (-1.0) * s;

            Vector3D res = C + s;
            return new Point3D(res);
        } // DefineMidPoint(Point3D start, Point3D end, Point3D center, bool clockwise)

        /// <summary>
        /// <title>
        /// Defines the radius of a defined point on the circle.
        /// </title>
        /// </summary>
        /// <param name="pointOnCircle">
        /// The defined point
        /// </param>
        /// <param name="center">
        /// The defined center
        /// </param>
        /// <returns>
        /// The radius
        /// </returns>
        private double DefineRadius(Point3D pointOnCircle, Point3D center)
        {
            double radius;
            radius = center.Distance2D(pointOnCircle);
            return radius;
        } // DefineRadius(Point3D pointOnCircle, Point3D center)

        /// <summary>
        /// <title>
        /// Defines the radius of the arc.
        /// </title>
        /// </summary>
        /// <param name="start">
        /// The start point
        /// </param>
        /// <param name="end">
        /// The end point
        /// </param>
        /// <param name="center">
        /// The center
        /// </param>
        /// <param name="tolerance">
        /// The tolerance
        /// </param>
        /// <returns>
        /// The radius
        /// </returns>
        internal static double DefineRadius(Point3D start, Point3D end, Point3D center,
            double tolerance)
        {
            // Check validity of the arguments.
            if (Calculations.SafeModus)
            {
                // checks the values of arguments.
                if (tolerance < 0)
                    throw new IMException(IMExceptionType.MathNegativeTolerance);
                if (tolerance < 1.0e-10)
                    tolerance = 1.0e-10;

                // Calculates the radius
                double r1 = start.Distance2D(center);

                // Calculates the radius
                double r2 = end.Distance2D(center);

                // Compares the computed radii
                if (Math.Abs(r1 - r2) > tolerance)
                    throw new IMException(IMExceptionType.MathDistanceFromStartAndEndPointToCenterDifferent);

                return r1;
            }

            // Calculates the radius
            return center.Distance2D(start);
        } // DefineRadius(Point3D start, Point3D end, Point3D center, double tolerance)

        /// <summary>
        /// <title>
        /// Defines the radius of the arc.
        /// </title>
        /// </summary>
        /// <param name="start">
        /// The start point
        /// </param>
        /// <param name="end">
        /// The end point
        /// </param>
        /// <param name="center">
        /// The center
        /// </param>
        /// <returns>
        /// The radius:
        /// NaN if error
        /// value if success
        /// </returns>
        internal static double DefineRadius(Point3D start, Point3D end, Point3D center)
        {
            // Checks the values of arguments.
            double r1 = start.Distance2D(center);
            double r2 = end.Distance2D(center);

            // Tests if the two points (same radius) are on the circle.
            if (Math.Abs(r1 - r2) > Calculations.Tolerance)
            {
                if (Calculations.SafeModus)
                    throw new IMException(IMExceptionType.MathDistanceFromStartAndEndPointToCenterDifferent);
                return Double.NaN;
            }

            // Calculates the radius
            return r1;
        } // DefineRadius(Point3D start, Point3D end, Point3D center)

        /// <summary>
        /// <title>
        /// Defines the radius and sigma.
        /// </title>
        /// </summary>
        /// <param name="radius">
        /// The radius
        /// </param>
        /// <param name="sigma">
        /// Sigma
        /// </param>
        /// <remarks>
        /// No exception are invoked, error values are 0.
        /// </remarks>
        private void DefineRadiusAndSigma(out double radius, out double sigma)
        {
            radius = sigma = 0.0;

            // Tests if start and middle are identical.
            if (startPoint == midPoint || endPoint == midPoint)
                return;

            // Formulars
            double a = startPoint.Distance2D(endPoint);
            double b = endPoint.Distance2D(midPoint);
            double c = startPoint.Distance2D(midPoint);
            if (a * b * c == 0.0)
                return;
            // This is the cosine of the angle at the mid point, from the law of cosines in the
            // triangle start–mid–end.
            double d = (b * b + c * c - a * a) / 2.0 / b / c;

            // Tests singularity.
            // If 1.0 - Abs(d) is less than 1.0e-10,
            //    then returns (error).
            if (1.0 - Math.Abs(d) < 1.0e-10)
                return;
            double f = Math.Acos(d);
            // The law of sines gives the circumradius, and the inscribed angle gives sigma.
            // Example: f = π/2 gives radius a/2 and sigma π.
            radius = a / Math.Sin(f) / 2.0;

            // 2.0 * (PI - f)
            // Defines sigma.
            sigma = 2.0 * (Math.PI - f);
        } // DefineRadiusAndSigma(out double radius, out double sigma)

        /// <summary>
        /// <title>
        /// Defines sigma of the Arc from start and middle points.
        /// </title>
        /// </summary>
        /// <param name="start">
        /// </param>
        /// <param name="middle">
        /// </param>
        /// <param name="center">
        /// </param>
        /// <param name="unit">
        /// </param>
        /// <returns>
        /// </returns>
        private double DefineSigma(Point3D start, Point3D middle, Point3D center, 
            Calculations.UnitOfAngle unit)
        {
            Vector3D vectStart = new Vector3D(center, start);
            Vector3D vectMiddle = new Vector3D(center, middle);
            double angle = vectStart.SmallestAngle(vectMiddle, unit);

            // Sigma is twice the angle between start and middle.
            return 2.0 * angle;	
        } // DefineSigma(Point3D start, Point3D middle, Point3D center, UnitOfAngle unit)

        /// <summary>
        /// <title>
        /// Determines whether the specified Object is equal to the current Object.
        /// </title>
        /// </summary>
        /// <param name="obj">
        /// </param>
        /// <returns>
        /// </returns>
        public override bool Equals(object obj)
        {
            // if type of obj is not Arc then
            if (!(obj is Arc))
                return false;

            return (this == (Arc) obj);
        } // Equals(object obj)

        /// <summary>
        /// <title>
        /// Gets the new hash value and returns its value.
        /// </title>
        /// </summary>
        /// <returns>
        /// 
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only start and end, which == also compares, so equal arcs get equal
            // hashes.
            return StartPoint.GetHashCode() ^ EndPoint.GetHashCode();
        } // GetHashCode()

        /// <summary>
        /// <title>
        /// Compare the coordinates of arc1 and arc2 and returns if they are equal.
        /// </title>
        /// </summary>
        /// <returns>
        /// True if the coordinates of arc1 and arc2 are the same.
        /// </returns>
        public static bool operator ==(Arc arc1, Arc arc2)
        {
            // Casting to object makes the null tests compare references instead of calling this
            // operator again.
            object tmpArc1 = arc1;
            object tmpArc2 = arc2;

            // Tests if both arcs are null.
            if (tmpArc1 == null && tmpArc2 == null)
                return true;

            if (tmpArc1 == null && tmpArc2 != null)
                return false;

            if (tmpArc1 != null && tmpArc2 == null)
                return false;
            return arc1.StartPoint == arc2.StartPoint && arc1.MidPoint == arc2.MidPoint
                && arc1.EndPoint == arc2.EndPoint;
        } // operator ==

        /// <summary>
        /// <title>
        /// Compare the coordinates of arc1 and arc2 and returns if they are not equal.
        /// </title>
        /// </summary>
        /// <returns>
        /// True if the coordinates of arc1 and arc2 are non the same.
        /// </returns>
        public static bool operator !=(Arc arc1, Arc arc2)
        {
            return !(arc1 == arc2);
        } // operator !=

        #endregion

        #region Properties

        /// <summary>
        /// <title>
        /// Gets the area of the arc.
        /// </title>
        /// </summary>
        public double Area
        {
            get
            {
                // The area of the circular sector. Example: radius 2 and sigma π give 2π.
                return (Radius * Radius * Sigma) / 2.0;
            }
        } // Area

        /// <summary>
        /// <title>
        /// Gets the bulge of the defined arc.
        /// </title>
        /// </summary>
        public double Bulge
        {
            get
            {
                // Full circle
                if (Calculations.ToleranceEquals(Sigma, 2.0 * Math.PI))
                {
                    if (Clockwise)
                        return Double.NegativeInfinity;
                    return Double.PositiveInfinity;
                }

                // Vector from the start to the end.
                Vector3D v = new Vector3D(StartPoint);
                Vector3D s = new Vector3D(StartPoint, EndPoint);

                // Position vector of the middle point of the chord.
                Point3D cp = new Point3D(v + (s / 2.0));
                Vector3D m = new Vector3D(cp, MidPoint);

                // Length of the chord
                double e = s.Length;

                // Distance between the chord's middle point and the midpoint.
                double h = (m.Length);
                // The bulge is the sagitta over half the chord, which equals tan(sigma/4).
                // Example: chord 10 and sagitta 5 give 1, a half circle.
                double b = 2.0 * h / e;

                // Tests if the direction is clockwise.
                if (Clockwise)
                    b *= (-1.0);

                return b;
            }
        } // Bulge

        /// <summary>
        /// <title>
        /// Gets or sets this Arc's center.
        /// </title>
        /// </summary>
        public Point3D Center
        {
            get
            {
                return center;
            }
            set
            {
                center = value;
            }
        } // Center

        /// <summary>
        /// <title>
        /// Gets or sets the direction of rotation.
        /// </title>
        /// </summary>
        public bool Clockwise
        {
            get
            {
                return clockwise;
            }
            set
            {
                clockwise = value;
            }
        } // Clockwise

        /// <summary>
        /// <title>
        /// Returns this Arc's end Point
        /// </title>
        /// <getter>
        /// Gets this Arc's end point</getter>
        /// </summary>
        public Point3D EndPoint
        {
            get
            {
                return endPoint;
            }
        } // EndPoint

        /// <summary>
        /// <title>
        /// Gets the length of this Arc.
        /// </title>
        /// </summary>
        public double Length
        {
            get
            {
                // The arc length is radius times angle. Abs removes the sign of a negative radius.
                // Example: radius 2 and sigma π/2 give π.
                return Math.Abs(Radius * Sigma);
            }
        } // Length

        /// <summary>
        /// <title>
        /// Returns this Arc's mid point
        /// </title>
        /// <getter>
        /// Gets this Arc's mid point</getter>
        /// </summary>
        public Point3D MidPoint
        {
            get
            {
                return midPoint;
            }
        } // MidPoint

        /// <summary>
        /// <title>
        /// Gets this arc's radius; setting it has no effect.
        /// </title>
        /// </summary>
        public double Radius
        {
            get
            {
                return radius;
            }
            set
            {
            }
        } // Radius

        /// <summary>
        /// <title>
        /// Returns this Arc's sigma angle
        /// </title>
        /// <getter>
        /// Gets this Arc's sigma angle</getter>
        /// </summary>
        public double Sigma
        {
            get
            {
                return sigma;
            }
        } // Sigma

        /// <summary>
        /// <title>
        /// Gets this Arc's start point
        /// </title>
        /// </summary>
        public Point3D StartPoint
        {
            get
            {
                return startPoint;
            }
        } // StartPoint

        #endregion
    } // Arc
} // namespace Autodesk.Map.IM.Math
