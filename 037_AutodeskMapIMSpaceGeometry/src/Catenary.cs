namespace Autodesk.Map.IM.SpaceGeometry;

using System;
using Autodesk.Map.IM.PlaneGeometry;

/// <summary>
/// A catenary is a curve that an ideal hanging chain or cable assumes
/// under its own weight when supported only at its ends.
/// </summary>
public class Catenary
{
    /// <summary>
    /// Bisection stops once the bracket is narrower than this, or after 50 rounds, whichever comes
    /// first.
    /// </summary>
    private const double epsilon = 1e-5;
    private Vector3D _from;
    private Vector3D _to;
    private double L, d, m, k;
    private double x1;
    private bool reverseT;

    /// <summary>
    /// Create a catenary connecting two surface points using a rope of given length.
    /// This method may calculate an approximation of the catenary model to avoid a lengthy run-time.
    /// </summary>
    /// <param name="from">The first point.</param>
    /// <param name="to">The second point.</param>
    /// <param name="ropeLength">The length of the rope used to connect the points.</param>
    /// <returns>The catenary.</returns>
    public static Catenary ForLength(Vector3D from, Vector3D to, double ropeLength)
    {
        var l = ropeLength;
        // The curve is built from the lower endpoint; reverseT records whether Value must run the
        // parameter back.
        var fromZ = Math.Min(from.Z, to.Z);
        var toZ = Math.Max(from.Z, to.Z);
        var d = VectorOperations.Distance(VectorOperations.ToPointXY(from), VectorOperations.ToPointXY(to));
        // A height difference of at least 0.0001 is kept, because s is a divisor in the slope
        // formula below.
        var s = Math.Max(0.0001, toZ - fromZ);

        // Find some catenary with the given length and distance / height
        var h = solve_h(s, l, d);

        // Find the derivative of the catenary function at the point where it becomes vertical
        var m = -(h * l - Math.Sqrt(h * (s + h) * (VectorOperations.Sqr(l) - VectorOperations.Sqr(s)))) / s;

        // Find the scaling m of the catenary
        var mahalanbis = 2 * h / (VectorOperations.Sqr(m) - VectorOperations.Sqr(h));

        // Find the vertical displacement k of the catenary
        var k = fromZ - h - VectorOperations.Inverse(mahalanbis);

        // Move or scale the catenary so much, that it height at the
        // point where it becomes vertical becomes 0 (t == 0)
        var x1 = VectorOperations.Asinh(mahalanbis * m) / mahalanbis;

        var catenary = new Catenary();
        catenary._from = from;
        catenary._to = to;
        catenary.d = d;
        catenary.L = l;
        catenary.m = mahalanbis;
        catenary.k = k;
        catenary.x1 = x1;
        // Ties use ">" here but ">=" in ForMinHeight, so points at equal Z are handled in opposite
        // directions by the two factories.
        catenary.reverseT = from.Z > to.Z;
        
        return catenary;
    }

    public static Catenary ForMinHeight(Vector3D from, Vector3D to, double minHeight)
    {
        var fromZ = Math.Min(from.Z, to.Z);
        var toZ = Math.Max(from.Z, to.Z);
        var d = VectorOperations.Distance(VectorOperations.ToPointXY(from), VectorOperations.ToPointXY(to));
        var s = Math.Max(0.0001, toZ - fromZ);
        // h is how far the lowest point lies below the lower endpoint; a minHeight above fromZ
        // makes it negative.
        var h = fromZ - minHeight;

        // Find some catenary with the given length and distance / height
        var l = solve_L(s, h, d);


        // Find the derivative of the catenary function at the point where it becomes vertical
        var m = -(h * l - Math.Sqrt(h * (s + h) * (VectorOperations.Sqr(l) - VectorOperations.Sqr(s)))) / s;

        // Find the scaling m of the catenary
        var mahalanbis = 2 * h / (VectorOperations.Sqr(m) - VectorOperations.Sqr(h));

        // Find the vertical displacement k of the catenary
        var k = fromZ - h - VectorOperations.Inverse(mahalanbis);

        // Move or scale the catenary so much, that it height at the
        // point where it becomes vertical becomes 0 (t == 0)
        var x1 = VectorOperations.Asinh(mahalanbis * m) / mahalanbis;
        
        var c = new Catenary();
        c._from = from;
        c._to = to;
        c.d = d;
        c.L = l;
        c.m = mahalanbis;
        c.k = k;
        c.x1 = x1;
        c.reverseT = from.Z >= to.Z;

        return c;
    }

    /// <summary>
    /// Return the lenght of the catenary from start to end point.
    /// </summary>
    /// <returns></returns>
    public double Length()
    {
        return L;
    }

    /// <summary>
    /// Evaluate a value to the catenary.
    /// </summary>
    /// <param name="t">Parameter from 0 (first) thru 1 (second) to solid point.</param>
    /// <returns>The point on the catenary at parameter t.</returns>
    public Vector3D Value(double t)
    {
        // The height follows a horizontal distance measured from the lower endpoint, while the XY
        // position is always mixed from _from toward _to.
        var timeToDistance = (reverseT ? 1 - t : t) * d;
        // At timeToDistance == x1 the cosh term is 1, so the curve reaches its minimum 1/m + k
        // there.
        var z = Math.Cosh(m * (timeToDistance - x1)) / m + k;
        var xy = VectorOperations.Mix(VectorOperations.ToVectorXY(_from), VectorOperations.ToVectorXY(_to), t);
        return VectorOperations.Vector3D(xy, z);
    }

    /// <summary>
    /// Get the lowest point of the catenary.
    /// </summary>
    /// <returns>The lowest point of the rope.</returns>
    public Vector3D Lowest()
    {
        // x1 is measured from the lower endpoint, so when reversed it is turned into a distance
        // from _from before dividing by d.
        var t = (reverseT ? d - x1 : x1) / d;
        var z = VectorOperations.Inverse(m) + k;
        var xy = VectorOperations.Mix(VectorOperations.ToVectorXY(_from), VectorOperations.ToVectorXY(_to), t);
        return VectorOperations.Vector3D(xy, z);
    }
    
    /// <summary>
    /// Private constructor is only acceptable from the factory method above.
    /// </summary>
    private Catenary()
    {
    }

    /// <summary>
    /// Solves the catenary distance query d for the given scaling and length parameters (height is not considered).
    /// </summary>
    /// <param name="a">The scaling of the catenary.</param>
    /// <param name="L">The length of the catenary.</param>
    /// <param name="d">The searched distance.</param>
    /// <returns>The height of the catenary.</returns>
    private static double solve_h(double a, double L, double d)
    {
        // Check if the catenary is upright or reverse
        int direction;
        // Compares d with the span of a reference curve built from L and a; if d is larger, the
        // search runs with direction -1 and the result comes back negated.
        if ((VectorOperations.Sqr(L) - VectorOperations.Sqr(a)) / (2.0 * a) * Math.Log((L + a) / (L - a)) < d)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }

        double low = 0.0;
        // The sag h is searched between 0 and half of the rope left over beyond the height
        // difference.
        double high = 0.5 * (L - a);
        var iterations = 0;
        // The counter is raised before it is tested, so at most 49 halvings run.
        while (high - low > epsilon && ++iterations < 50) /* max 50 iterations */
        {
            var middle = 0.5 * (high + low);
            if (calc_D(a, L, middle, direction) * direction < d * direction)
            {
                high = middle;
            }
            else
            {
                low = middle;
            }
        }

        return direction * 0.5 * (high + low);
    }

    private static double solve_L(double a, double h, double d)
    {
        // The rope can be no shorter than the straight line between the endpoints, so that is the
        // lower bound.
        double low = Math.Sqrt(VectorOperations.Sqr(d) + VectorOperations.Sqr(a));
        // Upper bound: going down h, across d and up a covers any rope with that sag.
        double high = 2 * h + d + a;
        var iterations = 0;
        while (high - low > epsilon && ++iterations < 50) /* max 50 iterations */
        {
            var middle = 0.5 * (high + low);
            if (calc_D(a, middle, h, 1) > d)
            {
                high = middle;
            }
            else
            {
                low = middle;
            }
        }

        return 0.5 * (high + low);
    }

    private static double calc_D(double a, double L, double h, double s)
    {

        var sqrA = VectorOperations.Sqr(a);
        var sqrL = VectorOperations.Sqr(L);
        // The factor s turns the sign of the square root term, matching the direction used in
        // solve_h.
        var sqrt = s * 2 * Math.Sqrt(h * (a + h) * (sqrL - sqrA));
        var atanh = VectorOperations.Atanh(sqrA / (L * (a + 2 * h) - sqrt));
        var l1 = (sqrL - sqrA) * (a + 2 * h);
        var l2 = L * sqrt;
        var l = l1 - l2;
        var r = l / sqrA;
        var value = r * atanh;

        return value;
    }
}
