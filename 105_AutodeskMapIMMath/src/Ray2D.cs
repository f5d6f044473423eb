namespace Autodesk.Map.IM.Math;

/// <summary>
///     Class describes a Ray of points in space. All the Rays are towards one direction,
///     which direction is determinded by the given vector.
/// </summary>
public class Ray2D
{
    // we have the initial point and the directing vector
    private Vector3D _directingVector = new();

    // stroring a straight line for comfort operations over the ray
    private StraightLine2D _lineOfRay;

    // we have the start poiont
    private Point3D _startPoint = new();

    /// <summary>
    ///     Constructor of the class for a given start point and directing vector.
    /// </summary>
    /// <param name="start">start point of the ray</param>
    /// <param name="directingVector">Directing vector of the ray.</param>
    /// <returns>Constructor return nothing</returns>
    public Ray2D(Point3D start, Vector3D directingVector)
    {
        //define the straight line through the start point which has the same directing vector as the ray
        _lineOfRay = new StraightLine2D(start, directingVector);

        //asign the start point
        _startPoint = start;

        //normalize the directing vector
        directingVector.Normalise();

        //set the directing vector
        _directingVector = directingVector;
    }

    /// <summary>
    ///     Constructor of the class for a given start point and another point in the direction of the ray.
    /// </summary>
    /// <param name="start">start point of the ray</param>
    /// <param name="pointOnRay">a Point on the ray to get a valid directing vector from the start point </param>
    /// <returns>Constructor return nothing</returns>
    public Ray2D(Point3D start, Point3D pointOnRay)
    {
        //define the straight line through the start point and our point which lies on the ray
        _lineOfRay = new StraightLine2D(start, pointOnRay);

        //asign the start point
        _startPoint = start;

        //set the directing vector = the vector to our point which lies on the ray  
        _directingVector = new Vector3D(start, pointOnRay);

        //normalize the directing vector
        _directingVector.Normalise();
    }

    /// <summary>
    ///     Distance from the ray to a specified point.
    /// </summary>
    public double Distance(Point3D point)
    {
        // NaN means no distance: either the projection failed or it lies behind the start point.
        Point3D projectPoint = null;

        //get the projection of the given point on the ray
        if (_lineOfRay.Projection(point, out projectPoint))
        {
            //the point is on the ray if its vector towards the projection point the ray vector have the same direction
            var vector = new Vector3D(StartPoint, projectPoint);

            // A projection exactly at the start point still counts as on the ray.
            if (DirectingVector.ScalarProduct(vector) >= 0)
                //the point is on the ray, now we can return the distance between it and the projection on it
            {
                var vectorToPoint = new Vector3D(projectPoint, point);

                return vectorToPoint.Length;
            }
        }

        return double.NaN;
    }

    /// <summary>
    ///     Intersection of the ray with another straight line.
    /// </summary>
    public double Intersection(StraightLine2D line, out Point3D intersectionPoint)
    {
        // The result is read as 0 for no intersection, positive infinity for coincident lines, and
        // anything else for a single point that must still lie on the forward side of the ray.
        var intersectionRes = line.Intersection(_lineOfRay, out intersectionPoint);

        if (intersectionRes == 0) //no intersection
        {
            intersectionPoint = null;
            return 0;
        }

        if (double.IsPositiveInfinity(intersectionRes))
            //the line of ray and the other straight line are identic
            //so we have an infinity number of intersections
            //but we return only one for cost saving effect
        {
            // The start point stands in for the infinitely many shared points.
            intersectionPoint = StartPoint;
            return double.PositiveInfinity;
        }

        //check if the intersectionPoint is on the right side of the ray
        if (IsPointOnRay(intersectionPoint))
        {
            // The line crossing counts only when it lies on or ahead of the start point.
            return 1;
        }

        //no intersection
        intersectionPoint = null;
        return 0;
    }


    /// <summary>
    ///     Intersection of the ray with another ray.
    /// </summary>
    public double Intersection(Ray2D ray, out Point3D intersectionPoint)
    {
        //get the intersection result
        var intersectionRes = _lineOfRay.Intersection(ray._lineOfRay, out intersectionPoint);

        //if no intersection
        if (intersectionRes == 0)
        {
            intersectionPoint = null;
            return 0;
        }

        //if more than one intersections
        if (double.IsPositiveInfinity(intersectionRes))
        {
            //if the 2 lines are identic but the rays are not the same 
            //====> we have an infinit number of intersection points
            //if the rays start at the same position then we have infinite intersection points
            if (IsPointOnRay(ray.StartPoint))
            {
                // The other ray's start is shared by both rays.
                intersectionPoint = ray.StartPoint;
                // Only directions equal within tolerance report infinitely many points. Otherwise
                // 1 is returned with this start point.
                if (Calculations.ToleranceEquals(DirectingVector, ray.DirectingVector))
                {
                    return double.PositiveInfinity;
                }

                return 1;
            }

            // This is reached only when the other ray's start is behind this ray.
            if (ray.IsPointOnRay(StartPoint))
            {
                intersectionPoint = StartPoint;
                if (Calculations.ToleranceEquals(DirectingVector, ray.DirectingVector))
                {
                    return double.PositiveInfinity;
                }

                return 1;
            }

            //no intersection
            intersectionPoint = null;
            // The rays are collinear but each start lies behind the other, so they point away from
            // each other.
            return 0;
        }

        //if we have only one intersection than it must lie on the right side of both rays
        if (IsPointOnRay(intersectionPoint) && ray.IsPointOnRay(intersectionPoint))
        {
            // A single crossing must lie on or ahead of both start points.
            return 1;
        }

        //no intersection
        intersectionPoint = null;
        return 0;
    }

    /// <summary>
    ///     Intersection of the ray with another segment.
    /// </summary>
    public double Intersection(Segment2D segment, out Point3D intersectionPoint)
    {
        var intersectionRes = _lineOfRay.Intersection(segment, out intersectionPoint);

        if (intersectionRes == 0) //no intersection
        {
            intersectionPoint = null;
            return 0;
        }

        if (double.IsPositiveInfinity(intersectionRes))
        {
            //if the ray publishes to the start of the segment and they lieh in one line then 
            //we have intersection at the star point of the segment
            if (IsPointOnRay(segment.StartPoint))
            {
                // The segment start is on the ray. It counts as a single touch (1) only when it
                // coincides with the ray start and the segment end lies behind. Otherwise the
                // overlap is reported as infinite, with the segment start as representative.
                intersectionPoint = segment.StartPoint;
                if (Point3D.Tolerance3DEquals(segment.StartPoint, StartPoint))
                {
                    if (!IsPointOnRay(segment.EndPoint))
                    {
                        return 1;
                    }

                    return double.PositiveInfinity;
                }

                return double.PositiveInfinity;
            }

            //neither end of the segment is on the ray, so they do not touch
            if (!IsPointOnRay(segment.EndPoint))
            {
                intersectionPoint = null;
                return 0;
            }

            // The segment end becomes the representative. The result is 1 only when the end
            // coincides with the ray start and the segment start lies behind.
            intersectionPoint = segment.EndPoint;
            if (Point3D.Tolerance3DEquals(segment.EndPoint, StartPoint))
            {
                if (!IsPointOnRay(segment.StartPoint))
                {
                    return 1;
                }

                return double.PositiveInfinity;
            }

            return double.PositiveInfinity;
        }


        //the intersection point must be on the ray (left side of it)
        //and on the segment 
        if (IsPointOnRay(intersectionPoint) && segment.IsPointOnSegment(intersectionPoint))
        {
            // The crossing must be both on the ray and within the segment.
            return 1;
        }

        intersectionPoint = null;
        return 0;
    }

    /// <summary>
    ///     Intersection of the ray with an arc.
    /// </summary>
    public double Intersection(Arc arc, out Point3D intersection1, out Point3D intersection2)
    {
        // The arc reports 0, 1 or 2 points on the full line. Each point is then kept only if it
        // lies on the ray.
        var intersectionRes = arc.IntersectionWithStraightLine2D(_lineOfRay, out intersection1, out intersection2);

        //if no intersection 
        if (intersectionRes == 0)
        {
            intersection1 = null;
            intersection2 = null;

            return 0;
        }

        //if only on intersection
        if (intersectionRes == 1)
        {
            //check if it lies on the ray
            if (IsPointOnRay(intersection1))
            {
                return 1;
            }

            intersection1 = null;

            return 0;
        }

        // With two hits, any single survivor is always returned in intersection1 and intersection2
        // is cleared.
        if (intersectionRes == 2)
        {
            if (IsPointOnRay(intersection1) && IsPointOnRay(intersection2))
            {
                return 2;
            }

            if (IsPointOnRay(intersection1))
            {
                intersection2 = null;

                return 1;
            }

            if (IsPointOnRay(intersection2))
            {
                // Moving the survivor keeps callers able to read only intersection1 when the count
                // is 1.
                intersection1 = intersection2;
                intersection2 = null;

                return 1;
            }

            {
                intersection1 = null;
                intersection2 = null;

                return 0;
            }
        }

        // Counts other than 0, 1 or 2 are reported as no intersection, with both outputs null.
        intersection1 = null;
        intersection2 = null;

        return 0;
    }

    /// <summary>
    ///     Check if a point is on the ray.
    /// </summary>
    public bool IsPointOnRay(Point3D point)
    {
        //is it on the straight line ?
        if (_lineOfRay.IsPointOnLine(point))
        {
            // the point is on the right side of the ray only if its vector towards the start point go in the 
            // same direction as the ray
            var vector = new Vector3D(StartPoint, point);

            // A product of 0 includes the start point itself. Points behind the start give a
            // negative product.
            if (DirectingVector.ScalarProduct(vector) >= 0)
            {
                return true;
            }
        }

        //else then is not on the ray
        return false;
    }

    /// <summary>
    ///     Fulfilled if a ray is equal to a another ray.
    /// </summary>
    public static bool operator ==(Ray2D ray1, Ray2D ray2)
    {
        var a = ray1;
        var b = ray2;

        if (a is null && b is null)
        {
            return true;
        }

        if (a is null && b is not null)
        {
            return false;
        }

        if (a is not null && b is null)
        {
            return false;
        }

        // Start points compare exactly through Point3D ==. Directions are stored normalised, so
        // rays built with different lengths of the same direction can compare equal.
        return (ray1._startPoint == ray2._startPoint) && (ray1._directingVector == ray2._directingVector) ? true : false;
    }

    /// <summary>
    ///     Fulfilled if a ray is not equal a point.
    /// </summary>
    public static bool operator !=(Ray2D ray1, Ray2D ray2)
    {
        return !(ray1 == ray2);
    }

    /// <summary>
    ///     Fulfilled if this ray is equal to another ray.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is Ray2D && this == (Ray2D)obj;
    }

    /// <summary>
    ///     Computes the hashvalue of this ray.
    /// </summary>
    /// <returns>The hashvalue of thais object.</returns>
    public override int GetHashCode()
    {
        // Only the integer parts of the slope and of the start coordinates contribute.
        return (int)_lineOfRay.Slope
               ^ (int)StartPoint.X ^ (int)StartPoint.Y ^ (int)StartPoint.Z;
    }

    public Point3D StartPoint
    {
        //return the start point
        get => _startPoint;
        //set new start point, we define a temp ray and set its start point and directing vector
        //to our current start point and directing vector each
        set
        {
            // The setter rebuilds through the constructor so the start point, the normalised
            // direction and _lineOfRay stay consistent. Assigning only _startPoint would leave the
            // line stale.
            var temp = new Ray2D(value, DirectingVector);
            //set the temp ray to the current
            _startPoint = temp.StartPoint;
            _directingVector = temp.DirectingVector;
            _lineOfRay = temp._lineOfRay;
        }
    }

    public Vector3D DirectingVector
    {
        //return the directing vector
        get => _directingVector;
        //set new directing vector, we define a temp ray and set its start point and directing vector
        //to our current start point and directing vector each
        set
        {
            // This setter follows the same rule: the new direction is normalised and the line is
            // rebuilt together with it.
            var temp = new Ray2D(StartPoint, value);
            //set the temp ray to the current
            _startPoint = temp.StartPoint;
            _directingVector = temp.DirectingVector;
            _lineOfRay = temp._lineOfRay;
        }
    }
}
