using System;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry
{
  public partial class PlanePartition<T>
  {
    /// <summary>
    /// Represents a line inside a <see cref="PlanePartition{T}"/> holding keyled information.
    /// </summary>
    private class LinePart : IBoundingBoxable, IEquatable<LinePart>
    {
      /// <summary>
      /// the entire geometry stored in this segment
      /// </summary>
      public readonly Line2D Geometry;

      /// <summary>
      /// can contain exactly one key or an enumerable structure. usually this should be null if nothing was added but be prepeared that this might be zero length
      /// </summary>
      public Object KeysOnLine;

      /// <summary>
      /// can contain exactly one key or an enumerable structure. usually this should be null if nothing was added but be prepeared that this might be zero length
      /// </summary>
      public Object KeysLeftSide;

      /// <summary>
      /// can contain exactly one key or an enumerable structure. usually this should be null if nothing was added but be prepeared that this might be zero length
      /// </summary>
      public Object KeysRightSide;


      /// <summary>
      /// Creates a new line part
      /// </summary>
      /// <param name="geometry">the geometry of the line</param>
      /// <param name="keysLine">the keys on the line</param>
      /// <param name="keysLeftSide">the keys on the left side</param>
      /// <param name="keysRightSide">the keys on the right side</param>
      public LinePart(Line2D geometry, Object keysLine, Object keysLeftSide, Object keysRightSide)
      {
        this.Geometry = geometry;
        this.KeysOnLine = keysLine;
        this.KeysLeftSide = keysLeftSide;
        this.KeysRightSide = keysRightSide;
      }

      /// <summary>
      /// Gets a point lying on the line
      /// </summary>
      public Point2D GetPointOnLine()
      {
        // A point near the middle of the line is used. A line of several segments returns a
        // vertex, so that point may be an end point shared with other lines.
        Line2D line = this.Geometry;
        if (line.Count > 1)
          return line[line.Count >> 1].Start;
        else
        {
          LineSegment2D segment = line[0];
          Point2D point = segment.PointAt(segment.CalculateLength() * 0.5);
          BoundingBox<LineSegment2D> segmentBox = segment.CalculateBoundingBox();
          // The midpoint is clamped to the segment box, to guard against rounding that would push
          // it outside the box used for tree queries.
          if (point.X < segmentBox.MinX)
            point.X = segmentBox.MinX;
          else if (point.X > segmentBox.MaxX)
            point.X = segmentBox.MaxX;
          if (point.Y < segmentBox.MinY)
            point.Y = segmentBox.MinY;
          else if (point.Y > segmentBox.MaxY)
            point.Y = segmentBox.MaxY;
          return point;
        }
      }

      #region Interface
      /// <summary>
      /// Calculates and returns the bounding box of the bounded object 
      /// stored in this box. 
      /// </summary>
      /// <returns>
      /// The bounding box of the bounded object
      /// </returns>
      public BoundingBox<LinePart> CalculateBoundingBox()
      {
        return this.Geometry.CalculateBoundingBox<LinePart>(this);
      }

      IBoundingBox IBoundingBoxable.CalculateBoundingBox()
      {
        return this.CalculateBoundingBox();
      }

      public Boolean Equals(LinePart other)
      {
        // Two parts are equal only when they share the same geometry instance; equal coordinates
        // in different instances are not enough.
        return other != null && this.Geometry == other.Geometry;
      }
      public override Boolean Equals(Object obj)
      {
        return this.Equals(obj as LinePart);
      }
      public override Int32 GetHashCode()
      {
        return this.Geometry.GetHashCode();
      }
      #endregion
    }
  }
}
