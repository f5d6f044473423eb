/*
 * Wraps a non-negative distance tolerance for comparing ordinates and snapping them to a grid.
 * Instances come only from the static Create methods, which reject NaN, infinite and negative
 * values before the private constructor precomputes the square used in distance tests. A tolerance
 * of zero makes AreEqual compare exactly and makes Round return its input unchanged. Round derives
 * its decimal count and grid factor on first use and caches them, so those two fields are the only
 * state that changes after construction.
 */
using JetBrains.Annotations;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.PlaneGeometry
{
  [DebuggerDisplay("Tolerance: {Value}")]
  [Serializable]
  public class Tolerance 
  {
    private readonly double tolerance;
    private readonly double toleranceSquared;
    private int toleranceDecimals;
    /// <summary>
    /// NaN means Round has not yet derived the grid factor; 0.0 marks a zero tolerance, for which
    /// Round leaves values as they are.
    /// </summary>
    private double toleranceFactor;
    private readonly double arcWrongSideTolerance;

    private Tolerance(double value, double arcWrongSideValue)
    {
      if (value != 0.0)
      {
        tolerance = value;
        toleranceSquared = value * value;
        toleranceFactor = double.NaN;
      }
      else
      {
        toleranceFactor = 0.0;
      }

      arcWrongSideTolerance = arcWrongSideValue;
    }

    public double Value => tolerance;
    public double ValueSquared => toleranceSquared;
    public double ArcWrongSideValue => arcWrongSideTolerance;

    /// <summary>
    /// With a nonzero tolerance, two values are equal only when their difference is strictly below
    /// it: with 0.01, 1.0 and 1.0099 match but 1.0 and 1.01 do not. NaN matches nothing, not even
    /// NaN.
    /// </summary>
    public bool AreEqual(double x, double y)
    {
      if (Value == 0.0)
        return x == y;

      if (double.IsNaN(x) || double.IsNaN(y))
        return false;

      if (double.IsInfinity(x))
        return double.IsInfinity(y);

      if (double.IsInfinity(y))
        return double.IsInfinity(x);

      if (double.IsNegativeInfinity(x))
        return double.IsNegativeInfinity(y);

      if (double.IsNegativeInfinity(y))
        return double.IsNegativeInfinity(x);

      if (double.IsPositiveInfinity(x))
        return double.IsPositiveInfinity(y);

      if (double.IsPositiveInfinity(y))
        return double.IsPositiveInfinity(x);

      return Math.Abs(x - y) < tolerance;
    }

    /// <summary>
    /// Same rules as the double overload; the float difference is widened to double before it is
    /// compared with the tolerance.
    /// </summary>
    public bool AreEqual(float x, float y)
    {
      if (Value == 0.0)
        return x == y;

      if (float.IsNaN(x) || float.IsNaN(y))
        return false;

      if (float.IsInfinity(x))
        return float.IsInfinity(y);

      if (float.IsInfinity(y))
        return float.IsInfinity(x);

      if (float.IsNegativeInfinity(x))
        return float.IsNegativeInfinity(y);

      if (float.IsNegativeInfinity(y))
        return float.IsNegativeInfinity(x);

      if (float.IsPositiveInfinity(x))
        return float.IsPositiveInfinity(y);

      if (float.IsPositiveInfinity(y))
        return float.IsPositiveInfinity(x);

      return Math.Abs(x - y) < tolerance;
    }

    /// <summary>
    /// Snaps an ordinate to the nearest multiple of the tolerance. On the first call the tolerance
    /// is multiplied by ten until it reaches at least 1, and the steps are counted. For 0.005 that
    /// gives 3 decimals and factor 5, so 1.2347 becomes 1.2347 / 5 = 0.24694, rounds to 0.247, and
    /// times 5 gives 1.235.
    /// </summary>
    public double Round(double ordinate)
    {
      if (double.IsNaN(toleranceFactor))
      {
        int decimals = 0;
        decimal f = (decimal) Value;
        while (f < 1.000000000000000000000000000000M)
        {
          decimals++;
          f *= 10;
        }

        toleranceDecimals = decimals;
        toleranceFactor = (double) f;
      }

      // A factor of exactly 1, as for 0.01, means the grid is a plain decimal place, so rounding
      // to that many decimals is enough.
      if (toleranceFactor == 1.0)
      {
        return Math.Round(ordinate, toleranceDecimals);
      }

      if (toleranceFactor == 0.0)
      {
        return ordinate;
      }

      // For tolerances of 1 or more the loop never runs, so decimals is 0 and values snap to whole
      // multiples of the tolerance: with 2, the value 5 gives 2.5, rounds away from zero to 3, and
      // becomes 6.
      double res = ordinate / toleranceFactor;
      res = Math.Round(res, toleranceDecimals, MidpointRounding.AwayFromZero);
      res *= toleranceFactor;

      return res;
    }

    [NotNull]
    public static Tolerance Create(double value)
    {
      if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
        throw new ArgumentOutOfRangeException(nameof(value));

      // ArcWrongSideValue is left at 0.
      return new Tolerance(value, 0);
    }

    /// <summary>
    /// arcWrongSideValue must also be finite; a negative one raises ArgumentException rather than
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static Tolerance Create(double value, double arcWrongSideValue)
    {
      if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
        throw new ArgumentOutOfRangeException(nameof(value));

      if (double.IsNaN(arcWrongSideValue) || double.IsInfinity(arcWrongSideValue))
        throw new ArgumentOutOfRangeException(nameof(arcWrongSideValue));
      if (arcWrongSideValue < 0)
        throw new ArgumentException();

      return new Tolerance(value, arcWrongSideValue);
    }

    /// <summary>
    /// The stored tolerance is twice the argument, so 0.005 yields a Tolerance whose Value is 0.01.
    /// </summary>
    public static Tolerance CreateFromSDOTolerance(double SDOTolerance)
    {
      if (double.IsNaN(SDOTolerance) || double.IsInfinity(SDOTolerance) || SDOTolerance < 0)
        throw new ArgumentOutOfRangeException(nameof(SDOTolerance));

      return new Tolerance(SDOTolerance * 2.0, 0);
    }
  }
}
