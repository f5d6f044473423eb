using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.PlaneGeometry
{
  public partial class PlanePartition<T>
  {
    #region Static Methods


    /// <summary>
    /// Gets a simplified version of a polygon where each ring is simplified using <see cref="SimplifyLine(Line2D, Boolean)"/>.<br/>
    /// This returns the same instance if no ring was simplified.
    /// </summary>
    internal static Polygon2D SimplifyPolygon(Polygon2D polygon)
    {
      //outer ring
      var outerRing = SimplifyLine(polygon.OuterRing, true);
      // Reference comparison is used on purpose, because SimplifyLine returns the same instance
      // when nothing was joined.
      Boolean somethingSimplified = polygon.OuterRing != outerRing;

      //inner rings
      var innerRings = new List<Line2D>(polygon.InnerRingCount);
      for (Int32 i = 0; i < polygon.InnerRingCount; i++)
      {
        Line2D ring = polygon.GetInnerRing(i);
        Line2D ringSimplified = SimplifyLine(ring, true);
        // Once anything has been simplified the flag stays true; the later rings are still
        // simplified.
        somethingSimplified = somethingSimplified || ring != ringSimplified;
        innerRings.Add(ringSimplified);
      }

      // A new polygon is built only when some ring changed; otherwise the caller gets the same
      // instance back.
      return somethingSimplified ? new Polygon2D(outerRing, innerRings) : polygon;
    }
    /// <summary>
    /// Gets a simplified version of a line where multiple congruent segments are converted into one segment with the same shape.<br/>
    /// This returns the same instance if no segments could be joined.
    /// </summary>
    internal static Line2D SimplifyLine(Line2D line, Boolean moveStartOfLoop)
    {
      Int32 count = line.Count;
      List<LineSegment2D> simplifiedSegments = new List<LineSegment2D>(line.Count);
      for (Int32 i = 0; i < count; i++)
        PlanePartition<T>.AddSegmentAndSimplify(simplifiedSegments, line[i]);

      // For a loop, the last and the first segment meet at the start point and may be joined too.
      // A loop of a single segment is left alone.
      if (moveStartOfLoop && simplifiedSegments.Count > 1 && line.IsLoop && PlanePartition<T>.TryJoinSegments(simplifiedSegments[simplifiedSegments.Count - 1], simplifiedSegments[0], out LineSegment2D joinedSegment))
      {
        //must simplify not only in the middle but also at the start/end point if the line is a loop
        simplifiedSegments.RemoveAt(simplifiedSegments.Count - 1);
        simplifiedSegments[0] = joinedSegment;
      }

      // Only the segment count shows whether anything was joined, so an unchanged line is returned
      // as the same instance.
      return simplifiedSegments.Count == line.Count ? line : new Line2D(simplifiedSegments);
    }

    /// <summary>
    /// Adds <paramref name="segment"/> to <paramref name="segments"/> and joins it with the last segment if possible
    /// </summary>
    private static void AddSegmentAndSimplify(List<LineSegment2D> segments, LineSegment2D segment)
    {
      Int32 count = segments.Count;
      // Only the last collected segment is tried, so joining works in one pass along the line.
      if (count != 0 && PlanePartition<T>.TryJoinSegments(segments[count - 1], segment, out LineSegment2D joined))
      {
        segment = joined;
        segments.RemoveAt(count - 1);
      }
      segments.Add(segment);
    }

    /// <summary>
    /// Tries to join two consecutive segments of the same shape into one segment
    /// </summary>
    private static Boolean TryJoinSegments(LineSegment2D first, LineSegment2D second, out LineSegment2D joined)
    {
      SegmentType type = first.SegmentType;
      // Only segments of the same type can be joined.
      if (type == second.SegmentType)
      {
        switch (type)
        {
          case SegmentType.StraightSegment:
            StraightSegment2D firstStraight = (StraightSegment2D)first;
            StraightSegment2D secondStraight = (StraightSegment2D)second;
            //both must lie on the same straight and point to the same direction
            if (firstStraight.Straight.Equals(secondStraight.Straight)
              && secondStraight.VectorAt(0d).DotProduct(firstStraight.VectorAt(0d)) > 0d)
            {
              joined = firstStraight.GetJoined(secondStraight);
              return true;
            }
            break;
          case SegmentType.ArcSegment:
            ArcSegment2D firstArc = (ArcSegment2D)first;
            ArcSegment2D secondArc = (ArcSegment2D)second;
            //the joined arc must stay slightly below a full circle
            if (firstArc.Clockwise == secondArc.Clockwise && firstArc.Circle.Equals(secondArc.Circle)
              && Math.Abs(firstArc.CalculateAngle() + secondArc.CalculateAngle()) < 6.280043714525997)
            {
              joined = firstArc.GetJoined(secondArc);
              return true;
            }
            break;
        }
      }
      joined = null;
      return false;
    }
    #endregion
  }
}
