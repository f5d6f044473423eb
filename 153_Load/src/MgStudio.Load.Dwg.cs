/*
 * Pointer-based static helpers: a pass-through and an empty disposal for geometry helpers, a
 * three-way point-array comparison built on a less-than test, a URL check, and an angle wrap.
 */
using System;

internal partial class Module1
{
    internal static unsafe GeometryHelper* GeometryHelperSelf(GeometryHelper* helper)
    {
        return helper;
    }

    internal static unsafe void DisposeGeometryHelper(GeometryHelper* helper)
    {
    }

    internal static unsafe int ComparePointArrays(PointArray* pointArray1, PointArray* pointArray2)
    {
        int result;
        // Tests less-than in both directions, so arrays where neither is less compare equal (0).
        if (IsPointArrayLess(pointArray1, pointArray2))
            result = -1;
        else if (IsPointArrayLess(pointArray2, pointArray1))
            result = 1;
        else
            result = 0;
        return result;
    }

    internal static unsafe int IsUrlPath(HostAppServices* services, char* pszURL)
    {
        int result = PathIsURLW(pszURL);
        return result;
    }

    internal static unsafe void NormalizeAngle(double* angle)
    {
        double sine = Math.Sin(*angle);
        double cosine = Math.Cos(*angle);
        *angle = Math.Acos(cosine);
        if (sine < 0d)
        {
            *angle = 2.0 * Math.PI - *angle;
        }
    }
}
