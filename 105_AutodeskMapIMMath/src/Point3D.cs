using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math;

/// <summary>
///     This class represents a point in 3D space.
///     This class is high performance oriented. so it does not abstract
///     from the real implementation here.
/// </summary>
public class Point3D : Point
{
    /// <summary>
    ///     Creates a 3D point.
    /// </summary>
    public Point3D()
        : this(0, 0, 0)
    {
    }

    /// <summary>
    ///     Creates a 3D point from another 3D point.
    /// </summary>
    public Point3D(Point3D point)
        : this(point.X, point.Y, point.Z)
    {
    }

    /// <summary>
    ///     Creates a 3D point.
    /// </summary>
    public Point3D(double x, double y, double z)
        : base(3)
    {
        this[0] = x;
        this[1] = y;
        this[2] = z;
    }

    /// <summary>
    ///     Creates a 3D point from a 2D point
    /// </summary>
    public Point3D(Point2D point)
        : base(3)
    {
        this[0] = point.X;
        this[1] = point.Y;
        // A 2D point becomes a 3D point with Z = 0.
        this[2] = 0;
    }

    /// <summary>
    ///     Creates a 3D point from a Vector3D.
    /// </summary>
    public Point3D(Vector3D vect)
        : base(3)
    {
        this[0] = vect.XComponent;
        this[1] = vect.YComponent;
        this[2] = vect.ZComponent;
    }

    /// <summary>
    ///     Creates a 3D point from a given point and a distance specified by a vector.
    /// </summary>
    public Point3D(Point3D point, Vector3D vect)
        : base(3)
    {
        this[0] = point.X + vect.XComponent;
        this[1] = point.Y + vect.YComponent;
        this[2] = point.Z + vect.ZComponent;
    }

    /// <summary>
    ///     Returns the distance beetween a line and this point.
    /// </summary>
    public double Distance(StraightLine2D line)
    {
        // The line computes the distance; this only reverses the call.
        return line.Distance(this);
    }

    /// <summary>
    ///     Distance to another 2D point.
    /// </summary>
    public double Distance2D(Point3D pt)
    {
        // Z is ignored. Only the planar distance is returned.
        var dx = pt.X - X;
        var dy = pt.Y - Y;

        return System.Math.Sqrt((dx * dx) + (dy * dy));
    }

    /// <summary>
    ///     Distance to another 3D point.
    /// </summary>
    public double Distance3D(Point3D pt)
    {
        // The planar distance is combined with dz. For (0,0,0) and (3,4,12), the planar part is 5
        // and the result is sqrt(25 + 144) = 13.
        var d2D = Distance2D(pt);
        var dz = pt.Z - Z;

        return System.Math.Sqrt((d2D * d2D) + (dz * dz));
    }

    /// <summary>
    ///     Creates the mediatrix of two points given. The mediatrix is a straight line2D which satisfies the condition that the
    ///     distance from every point at it to the other 2 given points is equal.
    /// </summary>
    /// <param name="otherPoint">The point to which the mediatrix is neded.</param>
    /// <returns>the mediatrix that satisfies the condition.</returns>
    public StraightLine2D Mediatrix(Point3D otherPoint)
    {
        //if the points are very close to each other we can't creat any mediatrix 
        //so we throw an exception
        if (Calculations.Tolerance3DEquals(this, otherPoint))
        {
            // Points within tolerance in 3D give no usable direction for a bisector, so this
            // throws instead of building a line from a near-zero vector.
            throw new IMException(IMExceptionType.MathIdenticalPoints);
        }

        var thisPointVector = new Vector3D(this);
        // halfOfDistance receives the full length; halving happens in the multiplication by 0.5.
        // For (0,0,0) and (4,0,0): length 4, unit (1,0,0), half vector (2,0,0), midpoint (2,0,0).
        var toMediatrixPointVector = new Vector3D(this, otherPoint);

        //get the distance between the 2 points - it's the length of the vector
        var halfOfDistance = toMediatrixPointVector.Length;

        //make the vector normalized
        toMediatrixPointVector.Normalise();

        //multiply it with the half of the distance between it and the other point
        var helfDistanceVector = toMediatrixPointVector * (halfOfDistance * 0.5);

        //the mediatrix goes through the middle of the line between the 2 points
        var mediatrixPoint = new Point3D(thisPointVector + helfDistanceVector);

        //compute the normal vector
        var mediatrixNormalVector = helfDistanceVector.OrthogonalVector();

        //the mediatrix is the straightline throug our mediatrix point in the direction of the normal vector 
        var mediatrix = new StraightLine2D(mediatrixPoint, mediatrixNormalVector);

        return mediatrix;
    }

    /// <summary>
    ///     Resets a point so x and y coordinates are set to NaN.
    /// </summary>
    public void ResetXAndYCoordinates()
    {
        // Z is kept, so IsDefined stays false for this point until X and Y are set again.
        X = double.NaN;
        Y = double.NaN;
    }

    /// <summary>
    ///     Checks if the distanbce between two points are equal with respect to a given tolerance.
    /// </summary>
    /// <param name="p1">First point.</param>
    /// <param name="p2">Second point.</param>
    /// <returns>true if the points are equal else false.</returns>
    public static bool Tolerance2DEquals(Point3D p1, Point3D p2, double tolerance)
    {
        if (p1 == p2)
        {
            return true;
        }

        // Only X and Y are compared. Points differing only in Z are equal here.
        return p1.Distance2D(p2) <= System.Math.Abs(tolerance);
    }

    /// <summary>
    ///     Checks if the distanbce between two points are equal with respect to Calculations.Tolerance.
    /// </summary>
    /// <param name="p1">First point.</param>
    /// <param name="p2">Second point.</param>
    /// <returns>true if the points are equal else false.</returns>
    public static bool Tolerance2DEquals(Point3D p1, Point3D p2)
    {
        if (p1 == p2)
        {
            return true;
        }

        return p1.Distance2D(p2) <= System.Math.Abs(Calculations.Tolerance);
    }

    /// <summary>
    ///     Checks if the distanbce between two points are equal with respect to a given tolerance.
    /// </summary>
    /// <param name="p1">First point.</param>
    /// <param name="p2">Second point.</param>
    /// <returns>true if the points are equal else false.</returns>
    public static bool Tolerance3DEquals(Point3D p1, Point3D p2, double tolerance)
    {
        if (p1 == p2)
        {
            return true;
        }

        // Z takes part here, unlike Tolerance2DEquals.
        return p1.Distance3D(p2) <= System.Math.Abs(tolerance);
    }

    /// <summary>
    ///     Checks if the distanbce between two points are equal with respect to Calculations.Tolerance.
    /// </summary>
    /// <param name="p1">First point.</param>
    /// <param name="p2">Second point.</param>
    /// <returns>true if the points are equal else false.</returns>
    public static bool Tolerance3DEquals(Point3D p1, Point3D p2)
    {
        if (p1 == p2)
        {
            return true;
        }

        return p1.Distance3D(p2) <= System.Math.Abs(Calculations.Tolerance);
    }

    /// <summary>
    ///     Fulfilled if this point is equal another point.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is Point3D && this == (Point3D)obj;
    }

    /// <summary>
    ///     Computes the hashvalue of this point.
    /// </summary>
    /// <returns>The hashvalue of this object.</returns>
    public override int GetHashCode()
    {
        // Z is not hashed, so points differing only in Z collide. Equal points still hash alike.
        return (int)X ^ (int)Y;
    }

    /// <summary>
    ///     Fulfilled if a point is equal to a another point.
    /// </summary>
    public static bool operator ==(Point3D p1, Point3D p2)
    {
        var a = p1;
        var b = p2;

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

        // The comparison is exact on all three coordinates.
        return (p1.X == p2.X) && (p1.Y == p2.Y) && (p1.Z == p2.Z);
    }

    /// <summary>
    ///     Fulfilled if a point is not equal a point.
    /// </summary>
    public static bool operator !=(Point3D pt1, Point3D pt2)
    {
        return !(pt1 == pt2);
    }

    public double X
    {
        get => this[0];
        set => this[0] = value;
    }

    public double Y
    {
        get => this[1];
        set => this[1] = value;
    }

    public double Z
    {
        get => this[2];
        set => this[2] = value;
    }
}
