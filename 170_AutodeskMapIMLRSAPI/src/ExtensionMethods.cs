/*
 * Tests whether two line strings are the same geometry within a tolerance, in 2D or 3D. It can
 * also accept the second line running in the opposite direction. A null tolerance throws
 * ArgumentNullException. A null line on either side makes the result false, even when both are
 * null. Any dimensions value other than 2 or 3 throws NotSupportedException.
 */
using System;
using IM = Autodesk.Map.IM;
using Graphic = Autodesk.Map.IM.Graphic;
using DST = Autodesk.Map.IM.Data.Tools;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    public static class ExtensionMethods
    {
        public static bool AreEqual([CanBeNull]this Graphic.LineString source, [CanBeNull]Graphic.LineString other, [NotNull]PlaneGeometry.Tolerance tolerance, int dimensions, bool checkReversed = true)
        {
            if (tolerance == null)
            {
                throw new ArgumentNullException("tolerance");
            }
            if (source == null || other == null)
            {
                return false;
            }

            // In 2D, both lines are simplified with the tolerance before comparing, and the
            // reversed check reverses other before simplifying it. In 3D, the lines are compared
            // without simplification. In both cases the reversed comparison runs only when the
            // forward one fails and checkReversed is true.
            switch (dimensions)
            {
                case 2:
                    {
                        var sourceLine = source.ToLine2D();
                        var otherLine = other.ToLine2D();
                        return
                            sourceLine.GetSimplified(tolerance).Equals(otherLine.GetSimplified(tolerance), tolerance)
                            || (checkReversed
                                && sourceLine.GetSimplified(tolerance)
                                             .Equals(otherLine.GetReversed()
                                                              .GetSimplified(tolerance),tolerance));
                    }
                case 3:
                    {
                        var sourceLine = source.ToLine3D();
                        var otherLine = other.ToLine3D();
                        
                        return sourceLine.Equals(otherLine, tolerance) 
                            || (checkReversed
                                && sourceLine.Equals(otherLine.GetReversed(), tolerance));
                    }
                default:
                    throw new NotSupportedException($"Dimensions {dimensions} is not supported");
            }

            
        }
    }
}
