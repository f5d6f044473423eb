/*
 * Answers the "on" relation between geometries. The nested Point, Polygon and Box variants check
 * only that a tolerance is given and return false for every argument, so only the Line variant
 * does any geometry. Line.Matches puts this line into a plane partition, adds the other shape's
 * outline to it, and asks which parts of the line are not covered by that outline. At zero
 * tolerance the outline is the exact rings; otherwise it is a hull of width tolerance around them.
 * An empty remainder means the whole line lies on the outline.
 */
using System;

using Autodesk.Map.IM.Collections.Generic;

using JetBrains.Annotations;


using Int32EqualityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
  public abstract class On : GeometryPredicate
  {
    protected On()
    {
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate On between a Point and another geometry.
    /// </summary>
    public class Point : On
    {
      /// <summary>
      /// Only the tolerance is checked; the point is not stored, and each Matches returns false.
      /// </summary>
      public Point(Point2D point, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      public override bool Matches(Line2D line)
      {
        return false;
      }

      public override bool Matches(Polygon2D polygon)
      {
        return false;
      }

      public override bool Matches(IBoundingBox box)
      {
        return false;
      }
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate On between a Line and another geometry.
    /// </summary>
    public class Line : On
    {
      private readonly Line2D line;
      private readonly Tolerance tol;

      /// <summary>
      /// Cached template that holds only this line under LINE; callers get clones of it and never
      /// the template itself.
      /// </summary>
      private PlanePartition<int> linePartition;

      /// <summary>
      /// Labels that keep this line and the compared shape apart inside one partition, so
      /// difference queries can name each side.
      /// </summary>
      private const int LINE = 0;
      private const int OTHER = 1;

      public Line(Line2D line, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");

        // A null or zero-segment line is stored as null, which makes every Matches overload return
        // false before it touches the partition.
        this.line = line == null || line.Count == 0 ? null : line;
        tol = tolerance;
      }

      /// <summary>
      /// Builds the template on first use and then returns a clone, so the OTHER geometry each call
      /// adds never leaks into later calls. Callers must first check that line is not null.
      /// </summary>
      private PlanePartition<int> CreateLinePartition()
      {
        PlanePartition<int> linePartition = this.linePartition;

        if (linePartition == null)
        {
          linePartition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          linePartition.AddLine(LINE, line);
          this.linePartition = linePartition;
        }

        return linePartition.Clone();
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      public override bool Matches(Line2D line)
      {
        return false;
      }

      public override bool Matches(Polygon2D polygon)
      {
        if (line == null || polygon == null)
          return false;

        PlanePartition<int> partition = CreateLinePartition();

        // With zero tolerance the rings go in as bare lines, so the line must lie exactly on them.
        // Otherwise each ring becomes a hull polygon; for example, with tolerance 0.1 a line
        // within 0.1 of the boundary is covered.
        if (tol.Value == 0)
        {
          partition.AddLine(OTHER, polygon.OuterRing);
          for (int i = 0; i < polygon.InnerRingCount; i++)
            partition.AddLine(OTHER, polygon.GetInnerRing(i));
        }
        else
        {
          partition.AddPolygon(OTHER, polygon.OuterRing.CalculateHull(tol.Value));
          for (int i = 0; i < polygon.InnerRingCount; i++)
            partition.AddPolygon(OTHER, polygon.GetInnerRing(i).CalculateHull(tol.Value));
        }

        // This gives the parts of LINE that are not covered by OTHER. If none are left, every part
        // of the line lies on the polygon's boundary.
        var lines = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });

        return lines.Length == 0;
      }

      public override bool Matches(IBoundingBox box)
      {
        if (line == null || box == null || !box.IsValid)
          return false;

        // A null result is handled as a box collapsed to its BottomLeft corner.
        var lineForBox = CreateLineFor(box);
        if (lineForBox == null)
        {
          // An exact point cannot cover a line that has at least one segment.
          if (tol.Value == 0)
            return false;

          var linePartition = CreateLinePartition();

          // The line matches only if it stays inside the circle of radius tolerance around the
          // corner.
          var circle = new Circle2D(box.BottomLeft, tol.Value);
          var circleLine = circle.ToLine2D();

          // here don't use CalculateHull, since it's merely a circle
          linePartition.AddLoop(OTHER, circleLine);

          var lines = linePartition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });

          return lines.Length == 0;
        }

        // An open outline comes from a degenerate box. It is treated like a line: this line must
        // lie on it, or within its tolerance hull.
        if (!lineForBox.IsLoop)
        {
          var linePartition = CreateLinePartition();

          if (tol.Value == 0)
            linePartition.AddLine(OTHER, lineForBox);
          else
          {
            var hull = lineForBox.CalculateHull(tol.Value);
            linePartition.AddPolygon(OTHER, hull);
          }

          var lines = linePartition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });

          return lines.Length == 0;
        }

        // A closed outline becomes a polygon, so the box case reuses the polygon rule: the line
        // must lie on the box's border.
        var polygon = new Polygon2D(lineForBox);

        return Matches(polygon);
      }
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate On between a Polygon and another geometry.
    /// </summary>
    public class Polygon : On
    {
      public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      public override bool Matches(Line2D line)
      {
        return false;
      }

      public override bool Matches(Polygon2D polygon)
      {
        return false;
      }

      public override bool Matches(IBoundingBox box)
      {
        return false;
      }
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate On between a BoundingBox and another geometry.
    /// </summary>
    public class Box : On
    {
      public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      public override bool Matches(Line2D line)
      {
        return false;
      }

      public override bool Matches(Polygon2D polygon)
      {
        return false;
      }

      public override bool Matches(IBoundingBox box)
      {
        return false;
      }
    }
  }
}
