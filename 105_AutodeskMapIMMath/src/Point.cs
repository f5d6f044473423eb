using System;

namespace Autodesk.Map.IM.Math;

/// <summary>
///     A point is the baseclass for 2D points and 3D points
/// </summary>
public class Point : IPoint
{
    #region Private Identifiers

    /// <summary>
    ///     Stores the point array.
    /// </summary>
    private readonly double[] arrayWithValuesOfPoint;

    #endregion

    #region public identifiers

    #region ctors

    /// <summary>
    ///     Creates an instance of Piont.
    /// </summary>
    public Point()
    {
        // The default point has one coordinate, 0.
        arrayWithValuesOfPoint = new double[1];
    }

    /// <summary>
    ///     Creates an instance of Piont of the given dimension.
    /// </summary>
    /// <param name="dim">
    ///     Dimension of the Piont.
    /// </param>
    public Point(int dim)
    {
        arrayWithValuesOfPoint = new double[dim];
    }

    /// <summary>
    ///     Cretaes an instance of Point where the entries are the values given by the parameter array.
    /// </summary>
    /// <param name="array">Array of doubles.</param>
    public Point(double[] array)
    {
        // Values are copied, so later changes to the array do not affect the point. Dimension
        // equals the array length.
        arrayWithValuesOfPoint = new double[array.Length];
        for (var i = 0; i < Dimension; i++)
        {
            arrayWithValuesOfPoint[i] = array[i];
        }
    }

    /// <summary>
    ///     Checks if the point lies at infinity.
    /// </summary>
    /// <returns>true if point lies at infinity, else false.</returns>
    public bool IsAtInfinity()
    {
        // A single infinite coordinate is enough. NaN coordinates do not count as infinite.
        foreach (var e in arrayWithValuesOfPoint)
        {
            if (double.IsInfinity(e))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    ///     Checks if the point is defined.
    /// </summary>
    /// <returns>true if the point is defined, else false.</returns>
    public bool IsDefined()
    {
        // A point is defined only when every coordinate is finite and not NaN. After Reset or
        // SetPointsAtInfinity it is undefined.
        foreach (var e in arrayWithValuesOfPoint)
        {
            if (double.IsNaN(e) || double.IsInfinity(e))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///     Resets a point so all values of the point are set to NaN
    /// </summary>
    public void Reset()
    {
        for (var i = 0; i < Dimension; i++)
        {
            arrayWithValuesOfPoint[i] = double.NaN;
        }
    }

    /// <summary>
    ///     Sets a point to point at infinity.
    /// </summary>
    public void SetPointsAtInfinity()
    {
        for (var i = 0; i < Dimension; i++)
        {
            arrayWithValuesOfPoint[i] = double.PositiveInfinity;
        }
    }

    /// <summary>
    ///     Sets all cordinates of a point to 0.
    /// </summary>
    public void Zero()
    {
        for (var i = 0; i < Dimension; i++)
        {
            arrayWithValuesOfPoint[i] = 0;
        }
    }

    /// <summary>
    ///     Tests, if this object is equal with another point.
    /// </summary>
    /// <param name="obj">Another point.</param>
    /// <returns>true, if this point is equal with another point, else false.</returns>
    public override bool Equals(object obj)
    {
        return obj is Point && this == (Point)obj;
    }

    /// <summary>
    ///     Computes the hashvalue of this point.
    /// </summary>
    /// <returns>The hashvalue of this point.</returns>
    public override int GetHashCode()
    {
        var hashValue = 0;

        for (var i = 0; i < Dimension; i++)
        {
            // The hash XORs the integer parts of the coordinates. Equal points hash alike, but
            // (3,3) and (0,0) both give 0.
            hashValue ^= (int)this[i];
        }

        return hashValue;
    }

    #endregion

    #region operators

    /// <summary>
    ///     Returns true if two points are equal, else false.
    /// </summary>
    /// <param name="point1"> First point.</param>
    /// <param name="point2">Second point.</param>
    /// <returns>true if points are equal, else false.</returns>
    public static bool operator ==(Point point1, Point point2)
    {
        // Two nulls are equal; exactly one null is unequal.
        if (point1 is null || point2 is null)
        {
            return point1 is null && point2 is null;
        }

        if (point1.Dimension != point2.Dimension)
        {
            return false;
        }

        for (var i = 0; i < point1.Dimension; i++)
        {
            // The comparison is exact. A NaN coordinate never matches, so a Reset point is not ==
            // to itself.
            if (point1[i] != point2[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///     Returns true if two points are not equal, else false.
    /// </summary>
    /// <param name="point1"> First point.</param>
    /// <param name="point2">Second point.</param>
    /// <returns>true if points are not equal, else false.</returns>
    public static bool operator !=(Point point1, Point point2)
    {
        return !(point1 == point2);
    }

    #endregion

    #endregion

    #region properties

    /// <summary>
    ///     Returns dimension for which value is required.
    /// </summary>
    public int Dimension => arrayWithValuesOfPoint.Length;

    /// <summary>
    ///     Gets or sets the double value of a point in the given dimension.
    /// </summary>
    /// <param name="index">index of the dimension for which the double value is required.</param>
    /// <returns>double value at the index in the point.</returns>
    public double this[int index]
    {
        // There is no range check. An index outside 0 to Dimension - 1 throws the array's
        // IndexOutOfRangeException.
        get => arrayWithValuesOfPoint[index];

        set => arrayWithValuesOfPoint[index] = value;
    }

    #endregion
}
