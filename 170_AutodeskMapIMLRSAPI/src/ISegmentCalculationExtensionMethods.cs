/*
 * Turns a measure and an offset into a point over one segment or over an ordered run of segments.
 * The DoubleWithTolerance overloads drop the tolerance and pass the plain values on, so the run
 * overload does the work. It hands the measure to the first segment whose measure range holds it.
 * Failing that, it tries the last segment when that segment has only a measure start. Otherwise it
 * reports false with a null point.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Measure to point over a segment or a run of segments.
    /// </summary>
    public static class ISegmentCalculationExtensionMethods
    {
        public static bool TryGetPoint([NotNull] this ISegmentCalculation segment, DoubleWithTolerance measure, DoubleWithTolerance offset,
                                       out Point point, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            // Only the values of the measure and offset reach the segment; their tolerances are
            // not passed on.
            return segment.TryGetPoint(measure.Value, offset.Value, out point, out tangentOrientation, direction);
        }

        public static bool TryGetPoint([NotNull] this ISegmentCalculation segment, DoubleWithTolerance measure, double offset,
                                       out Point point, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            return segment.TryGetPoint(measure.Value, offset, out point, out tangentOrientation, direction);
        }

        public static bool TryGetPoint([NotNull] this IEnumerable<ISegment> segments, DoubleWithTolerance measure, double offset,
                                       out Point point, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            return segments.TryGetPoint(measure.Value, offset, out point, out tangentOrientation, direction);
        }

        /// <summary>
        /// The point at <paramref name="measure"/> on the segment whose measures hold it. The last segment of the run
        /// without a measure end holds what its length from its measure start reaches. False when no segment holds
        /// the measure.
        /// </summary>
        public static bool TryGetPoint([NotNull] this IEnumerable<ISegment> segments, double measure, double offset,
                                       out Point point, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            // Keeps the final segment seen, so the open-ended check after the loop needs no second
            // pass over the run.
            ISegment last = null;
            foreach (var segment in segments)
            {
                last = segment;
                // The range is closed at both ends: with measures 10 to 20, both 10 and 20 match.
                // Where two ranges touch, the earlier segment wins.
                if (segment.MeasureStart.HasValue && segment.MeasureEnd.HasValue && segment.MeasureStart <= measure && measure <= segment.MeasureEnd)
                {
                    return segment.TryGetPoint(measure, offset, out point, out tangentOrientation, direction);
                }
            }

            // Example: the last segment starts at 100 with length 50 and has no end. A measure of
            // 140 gives 40 ≤ 50 and is tried; 160 gives 60 and falls through.
            if (last != null && last.MeasureStart.HasValue && !last.MeasureEnd.HasValue
                && last.MeasureStart <= measure && measure - last.MeasureStart.Value.Value <= last.Length)
            {
                return last.TryGetPoint(measure, offset, out point, out tangentOrientation, direction);
            }

            // This is reached for an empty run as well as for a measure that no segment holds.
            point = null;
            tangentOrientation = MathOrientation.Empty;
            return false;
        }
    }
}
