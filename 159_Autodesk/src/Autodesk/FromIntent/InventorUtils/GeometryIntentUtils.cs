/*
 * Compares geometry intents and tests whether the sheet points of two intents line up horizontally
 * or vertically, all within a fixed 0.001 tolerance.
 */
using System;
using Autodesk.iLogic.Core;
using Inventor;

namespace Autodesk.FromIntent.InventorUtils
{
    public static class GeometryIntentUtils
    {
        private static double EqualsTolerance = 0.001;

        /// <summary>
        /// Two intents are equal when they have the same IntentType and the same Geometry object by
        /// reference. Sheet points are compared only when both are present, so a missing point does
        /// not prevent equality.
        /// </summary>
        public static bool Equals(GeometryIntent i1, GeometryIntent i2)
        {
            if (i1 == null && i2 == null) return true;
            if (i1 == null || i2 == null) return false;
            return i1.IntentType == i2.IntentType &&
                   ReferenceEquals(i1.Geometry, i2.Geometry) &&
                   (i1.PointOnSheet == null || i2.PointOnSheet == null ||
                    i1.PointOnSheet.IsEqualTo(i2.PointOnSheet, EqualsTolerance));
        }

        private static bool OnHorizontalLine(GeometryIntent i1, GeometryIntent i2)
        {
            return (i1 != null && i2 != null &&
                    Math.Abs(i1.PointOnSheet.Y - i2.PointOnSheet.Y) <= EqualsTolerance);
        }

        private static bool OnVerticalLine(GeometryIntent i1, GeometryIntent i2)
        {
            return (i1 != null && i2 != null &&
                    Math.Abs(i1.PointOnSheet.X - i2.PointOnSheet.X) <= EqualsTolerance);
        }
    }
}
