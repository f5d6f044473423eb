using System;

namespace Autodesk.Map.IM.SpaceGeometry.Tools
{
    /// <summary>
    /// Real roots of polynomials.
    /// </summary>
    public static class RootFinder
    {
        /// <summary>
        /// The real roots of x³ + a·x² + b·x + c = 0: three (a double root counted once more is
        /// given twice) or one.
        /// </summary>
        public static double[] MonicCubicFunction(double a, double b, double c)
        {
            // Substituting x = t - a/3 gives the depressed cubic t³ + p·t + q = 0.
            double shift = a / 3.0;
            double p = b - a * shift;
            double q = 2.0 * shift * shift * shift - b * shift + c;
            double discriminant = q * q / 4.0 + p * p * p / 27.0;
            if (discriminant > 0)
            {
                double sqrt = Math.Sqrt(discriminant);
                return new[] { Cbrt(-q / 2.0 + sqrt) + Cbrt(-q / 2.0 - sqrt) - shift };
            }
            if (p == 0)
            {
                return new[] { -shift, -shift, -shift };
            }
            // Three real roots, by the trigonometric method.
            double r = 2.0 * Math.Sqrt(-p / 3.0);
            double angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, 3.0 * q / (p * r)))) / 3.0;
            return new[]
            {
                r * Math.Cos(angle) - shift,
                r * Math.Cos(angle - 2.0 * Math.PI / 3.0) - shift,
                r * Math.Cos(angle - 4.0 * Math.PI / 3.0) - shift
            };
        }

        private static double Cbrt(double value)
        {
            return value < 0 ? -Math.Pow(-value, 1.0 / 3.0) : Math.Pow(value, 1.0 / 3.0);
        }
    }
}
