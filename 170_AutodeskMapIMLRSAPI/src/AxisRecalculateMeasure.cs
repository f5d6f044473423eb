using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Measure recalculation of a whole axis, chain by chain.
    /// </summary>
    public static class AxisRecalculateMeasureExtensionMethods
    {
        /// <summary>
        /// Recalculates the measures of every chain of the axis. The first chain starts at
        /// <paramref name="startValue"/> when one is given; every other chain starts at its own first
        /// defined measure. A chain with no measure is reported as <see cref="LRSMissingMeasureException"/>,
        /// chains whose measure ranges overlap as <see cref="LRSMeasureOverlapException"/>.
        /// </summary>
        public static void RecalculateMeasure(this Axis axis, out ICollection<LRSApiException> exceptions,
            double? startValue = null, bool overwriteModified = false, bool throwOverlappingSegmentsException = false)
        {
            exceptions = new List<LRSApiException>();
            ConsecutiveLineSegments<ISegment> previous = null;
            bool first = true;
            foreach (var chain in axis.Segments.ToList())
            {
                double? start = first ? startValue : null;
                first = false;
                if (start == null && !chain.Any(s => s.MeasureStart != null || s.MeasureEnd != null))
                {
                    exceptions.Add(new LRSMissingMeasureException(chain));
                    continue;
                }
                if (overwriteModified || !chain.Any(s => s.MeasureModified))
                    chain.UpdateMeasures(start);
                if (previous != null && Overlaps(previous, chain))
                {
                    var overlap = new LRSMeasureOverlapException(previous, chain);
                    if (throwOverlappingSegmentsException)
                        throw overlap;
                    exceptions.Add(overlap);
                }
                previous = chain;
            }
        }

        private static bool Overlaps(IEnumerable<ISegment> first, IEnumerable<ISegment> second)
        {
            var a = first.SelectMany(Measures).ToList();
            var b = second.SelectMany(Measures).ToList();
            return a.Count > 0 && b.Count > 0 && a.Min() < b.Max() && b.Min() < a.Max();
        }

        private static IEnumerable<double> Measures(ISegment segment)
        {
            if (segment.MeasureStart != null) yield return segment.MeasureStart.Value.Value;
            if (segment.MeasureEnd != null) yield return segment.MeasureEnd.Value.Value;
        }
    }
}
