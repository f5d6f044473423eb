using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
  public partial class PlanePartition<T>
  {
    /// <summary>
    /// Contains information about one <see cref="LinePart"/> that is a neighbour line of another <see cref="LinePart"/>
    /// </summary>
    private struct OutgoingLine
    {
      /// <summary>
      /// angle tolerance (one arc second in radians) below which two directions are regarded as almost identical.
      /// this is a pure directional tolerance and therefore not taken from the Tolerance class.
      /// </summary>
      private const Double epsilon = 4.84813681109536e-06;

      /// <summary>
      /// <see cref="epsilon"/> below a full circle<br/>
      /// used by <see cref="IsBetween(OutgoingLine,OutgoingLine)"/> to detect almost identical directions across the wraparound
      /// </summary>
      private const Double epsilonWraparound = Math.PI * 2 - epsilon;

      /// <summary>
      /// Indicates that <see cref="Direction"/> is the direction from last to first point which is opposite to the normal direction.
      /// </summary>
      public readonly Boolean RevertLine;
      /// <summary>
      /// the line that's touching <see cref="PlanePartition{T}.analyzedPoints"/> entry is related to
      /// </summary>
      public readonly LinePart Line;
      /// <summary>
      /// the angle that defines the direction
      /// </summary>
      public readonly Double Direction;

      /// <summary>
      /// ctor for simple lines
      /// </summary>
      /// <param name="line">the <see cref="LinePart"/> to create the <see cref="OutgoingLine"/> from</param>
      /// <param name="revertLine">true to use the last point of line to calculate the <see cref="Direction"/></param>
      public OutgoingLine(LinePart line, Boolean revertLine)
      {
        Line = line;
        RevertLine = revertLine;
        // A reverted entry takes the last segment reversed, so the direction always points away
        // from the shared point.
        LineSegment2D segment = revertLine ? line.Geometry[line.Geometry.Count - 1].GetReversed() : line.Geometry[0];
        switch (segment.SegmentType)
        {
          case SegmentType.StraightSegment:
            //direction from start to end
            Vector2D vector = new Vector2D(segment.Start, segment.End);
            Direction = vector.Direction;
            break;
          case SegmentType.ArcSegment:
            //the tangent direction at the start of the arc
            ArcSegment2D arc = (ArcSegment2D)segment;
            Vector2D interiorVector = new Vector2D(segment.Start, segment.End);
            // The chord is rotated back by half the arc angle to give the tangent at the start;
            // for example, a quarter arc turns the chord by 45 degrees.
            Double angle = arc.CalculateAngle() * 0.5;
            interiorVector.Rotate(-angle);
            Direction = interiorVector.Direction;
            break;
          default:
            throw new NotImplementedException();
        }
      }
      /// <summary>
      /// ctor for externally calculated lines to use it as a "search example"
      /// </summary>
      public OutgoingLine(LinePart line, Boolean revertLine, Double direction)
      {
        Line = line;
        RevertLine = revertLine;
        Direction = direction;
      }

      /// <summary>
      /// Indicates whether <paramref name="line"/> matches to <see cref="Line"/> considering <see cref="RevertLine"/>
      /// </summary>
      /// <param name="line">the line geometry</param>
      /// <param name="revertLine">false to match the same direction</param>
      public Boolean IsGeometryEqualTo(Line2D line, Boolean revertLine)
      {
        // This entry is compared in its stored direction against the given direction.
        return IsGeometryEqual(this.Line.Geometry, line, this.RevertLine ^ revertLine);
      }

      /// <summary>
      /// indicates whether the <paramref name="line"/> has the same geometric dimanesions reversed (if<paramref name="revertLine"/> is true)
      /// or in the same direction (if <paramref name="revertLine "/>is false).
      /// </summary>
      /// <param name="line">the first line</param>
      /// <param name="otherLine">the line to compare with</param>
      /// <param name="revertLine">true to compare with the reversed <paramref name="otherLine"/></param>
      public static Boolean IsGeometryEqual(Line2D line, Line2D otherLine, Boolean revertLine)
      {
        Int32 count = line.Count;
        // Lines with different segment counts never match, even if they cover the same path.
        if (count != otherLine.Count)
          return false;

        for (Int32 i = 0; i < count; i++)
        {
          LineSegment2D segment = line[i];

          LineSegment2D otherSegment;
          Boolean endPointsEqual;
          if (revertLine)
          {
            otherSegment = otherLine[count - 1 - i];
            endPointsEqual = segment.Start.Equals(otherSegment.End) && segment.End.Equals(otherSegment.Start);
          }
          else
          {
            otherSegment = otherLine[i];
            endPointsEqual = segment.Start.Equals(otherSegment.Start) && segment.End.Equals(otherSegment.End);
          }

          if (!endPointsEqual)
            return false;

          if (segment.SegmentType != otherSegment.SegmentType)
            return false;
          switch (segment.SegmentType)
          {
            case SegmentType.StraightSegment:
              break; //everything is fine
            case SegmentType.ArcSegment:
              ArcSegment2D straight = (ArcSegment2D)segment;
              ArcSegment2D other = (ArcSegment2D)otherSegment;
              // A reversed arc turns the other way, so the clockwise flags must differ exactly
              // when comparing reversed.
              if (straight.Clockwise == other.Clockwise ^ revertLine && straight.Circle.Equals(other.Circle))
                break;
              //fail
              return false;
            default:
              throw new NotImplementedException();
          }
        }
        return true;
      }

      /// <summary>
      /// Tells whether this direction is between - first counter clockwise, second clockwise - two other outgoing lines
      /// </summary>
      /// <param name="first">first line towards another direction</param>
      /// <param name="second">second line towards another direction</param>
      public Boolean IsBetween(OutgoingLine first, OutgoingLine second)
      {
        // The range is the counterclockwise angle from first to second, kept between 0 and 2 pi.
        Double range = second.Direction - first.Direction;
        if (range < 0)
          range = 2 * Math.PI + range;
        Boolean revert;
        // Directions within one arc second of each other are ordered by their shapes instead of by
        // the angle.
        if (range < epsilon || range > epsilonWraparound)
        {
          //caution lines are almost towards same direction
          range = 0;

          //sorting using the original lines
          if (CheckOrderForAlmostIdenticalDirection(first, second) > 0)
          {
            revert = true;
            OutgoingLine swap = first;
            first = second;
            second = swap;
          }
          else
            revert = false;
        }
        else if (range > Math.PI)
        {
          //use shorter distance
          revert = true;
          range = 2 * Math.PI - range;
          OutgoingLine swap = first;
          first = second;
          second = swap;
        }
        else
          //use ranges as is
          revert = false;

        //shift all directions so the range is centered at pi
        Double orderShift = Math.PI - (range * 0.5) - first.Direction;
        if (orderShift < 0)
          orderShift = Math.PI * 2 + orderShift;
        Double tDir = (this.Direction + orderShift) % (Math.PI * 2);
        Double oneDir = (first.Direction + orderShift) % (Math.PI * 2);
        Double dir = oneDir - tDir;

        // A direction within epsilon of the bound is ordered by shape.
        if (dir > -epsilon)
        {
          if (dir >= epsilon || CheckOrderForAlmostIdenticalDirection(first, this) == 1)
            //this direction lies before the first direction
            return revert;
        }
        else if (dir < -epsilonWraparound && CheckOrderForAlmostIdenticalDirection(first, this) == 1)
          return revert;

        Double otherDir = (second.Direction + orderShift) % (Math.PI * 2);
        dir = tDir - otherDir;

        if (dir > -epsilon)
        {
          if (dir >= epsilon || CheckOrderForAlmostIdenticalDirection(this, second) == 1)
            //this direction lies behind the second direction
            return revert;
        }
        else if (dir < -epsilonWraparound && CheckOrderForAlmostIdenticalDirection(this, second) == 1)
          return revert;

        //its between if all angles up to here are subsequent.
        return !revert;
      }

      /// <summary>
      /// determines the order of the lines if their directions are almost identical using the shapes of their first segments
      /// </summary>
      /// <param name="firstLine">the first outgoing line</param>
      /// <param name="secondLine">the second outgoing line</param>
      private static Int32 CheckOrderForAlmostIdenticalDirection(OutgoingLine firstLine, OutgoingLine secondLine)
      {
        LineSegment2D first;
        if (firstLine.RevertLine)
        {
          Line2D line = firstLine.Line.Geometry;
          first = line[line.Count - 1].GetReversed();
        }
        else
        {
          Line2D line = firstLine.Line.Geometry;
          first = line[0];
        }

        LineSegment2D second;
        if (secondLine.RevertLine)
        {
          Line2D line = secondLine.Line.Geometry;
          second = line[line.Count - 1].GetReversed();
        }
        else
        {
          Line2D line = secondLine.Line.Geometry;
          second = line[0];
        }

        if (first.End.Equals(second.End))
        {
          switch (first.SegmentType)
          {
            case SegmentType.StraightSegment:
              switch (second.SegmentType)
              {
                case SegmentType.StraightSegment:
                  //equal direction and same target point means the segments are identical
                  break;
                case SegmentType.ArcSegment:
                  //straight vs clockwise:
                  if (!((ArcSegment2D)second).Clockwise)
                    return 1;
                  return -1;
                default:
                  throw new NotImplementedException();
              }
              break;
            case SegmentType.ArcSegment:
              ArcSegment2D firstArc = (ArcSegment2D)first;
              switch (second.SegmentType)
              {
                case SegmentType.StraightSegment:
                  return firstArc.Clockwise ? 1 : -1;
                case SegmentType.ArcSegment:
                  ArcSegment2D secondArc = (ArcSegment2D)second;
                  //differnet orientation is enough differentiation factor.
                  if (firstArc.Clockwise != secondArc.Clockwise)
                    return firstArc.Clockwise ? 1 : -1;

                  //smaller radius for same clockwise direction means more clockwise
                  Int32 preCompare = firstArc.Clockwise ? Math.Sign(secondArc.Circle.Radius - firstArc.Circle.Radius) : Math.Sign(firstArc.Circle.Radius - secondArc.Circle.Radius);
                  if (preCompare != 0)
                    return preCompare;
                  break;
                default:
                  throw new NotImplementedException();
              }
              break;
            default:
              throw new NotImplementedException();
          }
          //both first segments are identical so the whole lines are compared
          Int32 compareResult = firstLine.Line.Geometry.CompareTo(secondLine.Line.Geometry);
          switch (compareResult)
          {
            case -1:
              if (!firstLine.RevertLine)
                return -1;
              return 1;
            case 1:
              if (!secondLine.RevertLine)
                return 1;
              return -1;
            case 0:
              return 0;
          }
        }

        Vector2D firstVector = new Vector2D(first.Start, first.End);
        Vector2D secondVector = new Vector2D(second.Start, second.End);
        Boolean inverseOrder;
        //analyze the positions relative to the longer segment
        if (firstVector.LengthSquared < secondVector.LengthSquared)
        {
          LineSegment2D swap = first;
          first = second;
          second = swap;
          firstVector = secondVector;
          inverseOrder = true;
        }
        else
          inverseOrder = false;

        //take a point of the shorter segment and compare its side with the cross product for straight segments and
        //the distance to the center of the circle vs radius for bend segments

        Point2D point;
        switch (second.SegmentType)
        {
          case SegmentType.StraightSegment:
            point = second.End;
            break;
          case SegmentType.ArcSegment:
            ArcSegment2D biggerArc = (ArcSegment2D)second;
            // For arcs larger than a half circle the midpoint is used, because the end point could
            // lie on the other side of the reference.
            if (biggerArc.CalculateAngle() <= Math.PI)
              point = biggerArc.End;
            else
              point = biggerArc.CalculateMidPoint();
            break;
          default:
            throw new NotImplementedException();
        }

        Int32 comparison;
        switch (first.SegmentType)
        {
          case SegmentType.StraightSegment:
            StraightSegment2D firstStraight = (StraightSegment2D)first;
            Point2D projection = firstStraight.Straight.Projection(point);
            secondVector = new Vector2D(projection, point);
            comparison = Math.Sign(secondVector.CrossProduct(firstVector));
            break;
          case SegmentType.ArcSegment:
            ArcSegment2D firstArc = (ArcSegment2D)first;
            Double distance = firstArc.Circle.Center.SquaredDistanceTo(point);
            // Inside versus outside the reference circle gives the side, with the sign flipped
            // according to the turning sense.
            comparison = firstArc.Clockwise ? Math.Sign((firstArc.Circle.Radius * firstArc.Circle.Radius) - distance) : Math.Sign(distance - (firstArc.Circle.Radius * firstArc.Circle.Radius));
            break;
          default:
            throw new NotImplementedException();
        }
        if (!inverseOrder)
          return comparison;

        return -comparison;
      }
    }
  }
}
