using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;


namespace Autodesk.Map.IM.LRS.API
{
    public static class SortedLineSegmentCollectionExtensionMethods
    {
        public static void Add([NotNull] this SortedLineSegmentCollection<ISegment> sortedLineSegmentCollection, [NotNull]ISegment segment)
        {
            if (sortedLineSegmentCollection == null) throw new ArgumentNullException("sortedLineSegmentCollection");
            if (segment == null) throw new ArgumentNullException("segment");
            // Only a segment with neither a start nor an end measure may be reversed to fit a
            // chain, because a measured segment's direction is fixed.
            sortedLineSegmentCollection.Add(segment, !segment.MeasureStart.HasValue && !segment.MeasureEnd.HasValue);
        }

        public static void Add([NotNull] this SortedLineSegmentCollection<ISegment> sortedLineSegmentCollection,
                               [NotNull] IEnumerable<ISegment> segments)
        {
            if (sortedLineSegmentCollection == null) throw new ArgumentNullException("sortedLineSegmentCollection");
            if (segments == null) throw new ArgumentNullException("segments");

            // This uses the same rule per segment as the single-segment Add. Reversal is allowed
            // only when both measures are missing.
            sortedLineSegmentCollection.Add(segments, s => (!s.MeasureStart.HasValue && !s.MeasureEnd.HasValue));
        }
    }
}
