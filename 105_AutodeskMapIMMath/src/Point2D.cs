using System;

namespace Autodesk.Map.IM.Math;

/// <summary>
///     This class represents a point.
///     This class is high performance oriented. so it does not abstract
///     from the real implementation here.
/// </summary>
public class Point2D : Point
{
    /// <summary>
    ///     construct a point.
    /// </summary>
    public Point2D()
        : this(0, 0)
    {
    }

    /// <summary>
    ///     construct a point.
    /// </summary>
    public Point2D(double x, double y)
        : base(2)
    {
        // X and Y are stored in slots 0 and 1 of the base array.
        this[0] = x;
        this[1] = y;
    }

    /// <summary>
    ///     construct a point from 3D point.
    /// </summary>
    public Point2D(Point3D point)
        : base(2)
    {
        // Z is dropped.
        this[0] = point.X;
        this[1] = point.Y;
    }

    /// <summary>
    ///     Returns the 2D distance to another point.
    /// </summary>
    /// <returns>The distance between the points.</returns>
    public double Distance2D(Point2D pt)
    {
        // Only X and Y are used. For (0,0) and (3,4) the distance is 5.
        var dx = pt.X - X;
        var dy = pt.Y - Y;

        return System.Math.Sqrt((dx * dx) + (dy * dy));
    }

    /// <summary>
    ///     Returns the 2D distance to another point.
    /// </summary>
    /// <returns>The distance between the points.</returns>
    public double Distance2D(Point3D pt)
    {
        // The Z of the 3D point is ignored.
        var dx = pt.X - X;
        var dy = pt.Y - Y;

        return System.Math.Sqrt((dx * dx) + (dy * dy));
    }

    /// <summary>
    ///     checks if two points are equal
    /// </summary>
    /// <param name="p1">first point</param>
    /// <param name="p2">second point</param>
    /// <param name="tolerance"> tolerance </param>
    /// <returns>returns true if they are equal</returns>
    public static bool ToleranceEquals(Point2D p1, Point2D p2, double tolerance)
    {
        // The exact == shortcut also makes two null points equal.
        if (p1 == p2)
        {
            return true;
        }

        // Abs makes a negative tolerance act like its magnitude. A distance exactly equal to the
        // tolerance counts as equal.
        return p1.Distance2D(p2) <= System.Math.Abs(tolerance);
    }

    /// <summary>
    ///     checks if two points are equal
    /// </summary>
    /// <param name="p1">first point</param>
    /// <param name="p2">second point</param>
    /// <returns>returns true if they are equal</returns>
    public static bool ToleranceEquals(Point2D p1, Point2D p2)
    {
        if (p1 == p2)
        {
            return true;
        }

        return p1.Distance2D(p2) <= System.Math.Abs(Calculations.Tolerance);
    }

    /// <summary>
    ///     Is a point2D equal to another point2D.
    /// </summary>
    public static bool operator ==(Point2D p1, Point2D p2)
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

        // The comparison is exact. Use ToleranceEquals for computed coordinates.
        return (p1.X == p2.X) && (p1.Y == p2.Y);
    }

    /// <summary>
    ///     Is a point2D not equal to another point2D.
    /// </summary>
    public static bool operator !=(Point2D pt1, Point2D pt2)
    {
        return !(pt1 == pt2);
    }

    /// <summary>
    ///     Is a point2D equal to another point2D.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is Point2D && this == (Point2D)obj;
    }

    /// <summary>
    ///     GetHashCode of the point.
    /// </summary>
    public override int GetHashCode()
    {
        // The integer parts are XORed: (1.5, 2.9) hashes to 1 ^ 2 = 3.
        return (int)X ^ (int)Y;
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
}
