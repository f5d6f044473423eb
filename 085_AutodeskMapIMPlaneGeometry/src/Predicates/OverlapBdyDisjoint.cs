/*
 * Answers whether two geometries overlap while their boundaries stay apart. Only the Line and
 * Polygon variants compute anything, and the Box variant hands line queries to a Polygon predicate
 * built from the box outline. Each variant keeps lazily built plane partitions of its own geometry
 * (itself, its tolerance buffer, its interior or its rings) and clones one for each query before
 * adding the other geometry under OTHER. Cheap filters run before any partition work: an
 * AnyInteract or Touch predicate and end-point-on-boundary checks. After that, difference and
 * intersection queries check that each geometry reaches beyond the other and that they share
 * interior.
 */
using System;

using Autodesk.Map.IM.Collections.Generic;

using JetBrains.Annotations;


using Int32EqualityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
  public abstract class OverlapBdyDisjoint : GeometryPredicate
  {
    protected OverlapBdyDisjoint()
    {
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate OverlapBdyDisjoint between
    /// a Point and another geometry.
    /// </summary>
    public class Point : OverlapBdyDisjoint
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
    /// This predicate provides the functionality of the DE-9IM predicate OverlapBdyDisjoint between
    /// a Line and another geometry.
    /// </summary>
    public class Line : OverlapBdyDisjoint
    {
      private readonly Line2D line;
      private readonly Tolerance tol;

      /// <summary>
      /// Helper predicates are created on first use by the properties below and then reused for all
      /// later calls.
      /// </summary>
      private AnyInteract.Line anyInteractPredicate;
      private Touch.Line touchPredicate;

      private PlanePartition<int> linePartition;
      private PlanePartition<int> bufferPartition;

      /// <summary>
      /// Distinct labels for this line, its tolerance buffer and the compared geometry inside one
      /// partition.
      /// </summary>
      private const int LINE = 0;
      private const int BUFFER = 1;
      private const int OTHER = 2;

      public Line(Line2D line, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");

        // A null or empty line is stored as null, so every overload returns false at its first
        // check.
        this.line = line == null || line.Count == 0 ? null : line;
        tol = tolerance;
      }

      private AnyInteract.Line AnyInteractPredicate
      {
        get
        {
          var anyInteractPredicate = this.anyInteractPredicate;
          if (anyInteractPredicate == null)
          {
            anyInteractPredicate = new AnyInteract.Line(line, tol);
            this.anyInteractPredicate = anyInteractPredicate;
          }

          return anyInteractPredicate;
        }
      }

      private Touch.Line TouchPredicate
      {
        get
        {
          var touchPredicate = this.touchPredicate;
          if (touchPredicate == null)
          {
            touchPredicate = new Touch.Line(line, tol);
            this.touchPredicate = touchPredicate;
          }

          return touchPredicate;
        }
      }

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

      /// <summary>
      /// At zero tolerance the buffer is the line itself; otherwise it is the line's hull polygon.
      /// The built partition is cached and handed out only as clones.
      /// </summary>
      private PlanePartition<int> CreateBufferPartition()
      {
        PlanePartition<int> bufferPartition = this.bufferPartition;

        if (bufferPartition == null)
        {
          bufferPartition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          if (tol.Value == 0)
            bufferPartition.AddLine(BUFFER, line);
          else
            bufferPartition.AddPolygon(BUFFER, line.CalculateHull(tol.Value));

          this.bufferPartition = bufferPartition;
        }

        return bufferPartition.Clone();
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      public override bool Matches(Line2D line)
      {
        if (this.line == null || line == null || line.Count == 0)
          return false;

        // the given line and this line only touch!
        if (!this.line.IsLoop && !line.IsLoop)
        {
          if (this.line.Start.Equals(line.Start, tol) ||
              this.line.Start.Equals(line.End, tol) ||
              this.line.End.Equals(line.Start, tol) ||
              this.line.End.Equals(line.End, tol))
          {
            return false;
          }
        }

        // Prepared before the intersection test. Lines that neither cross nor touch cannot
        // overlap.
        this.line.EnsureHasTree();
        if (!this.line.IntersectsOrTouches(line, tol))
          return false;

        // if 'line' is a segment of 'this.line' or the lines only touch at the end points
        // of 'line', the predicate does not match...
        if (TouchPredicate.Matches(line))
          return false;

        // The other line must have some part outside this line's buffer. If it does not, it lies
        // along this line and does not overlap it.
        PlanePartition<int> partition = CreateBufferPartition();
        partition.AddLine(OTHER, line);

        var lines = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
        if (lines.Length == 0)
          return false;

        // The roles are then swapped: this line must also leave the other line's buffer. Both
        // remainders being non-empty means each line extends past the other.
        partition = CreateLinePartition();
        if (tol.Value == 0)
          partition.AddLine(OTHER, line);
        else
          partition.AddPolygon(OTHER, line.CalculateHull(tol.Value));

        lines = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });
        return lines.Length != 0;
      }

      /// <summary>
      /// The checks run in this order: the two must interact; an open line's end points must not
      /// lie on the boundary within tolerance; part of the line must be outside the polygon or its
      /// hull; and part must be in the interior.
      /// </summary>
      public override bool Matches(Polygon2D polygon)
      {
        if (line == null || polygon == null)
          return false;

        if (!AnyInteractPredicate.Matches(polygon))
          return false;

        if (!line.IsLoop)
        {
          if (polygon.IsPointInBoundaryTolerance(line.Start, tol) ||
              polygon.IsPointInBoundaryTolerance(line.End, tol))
          {
            return false;
          }
        }

        Polygon2D[] holes;

        Polygon2D buffer;
        // At zero tolerance the polygon itself serves as the buffer, and there are no holes to
        // pass on.
        if (tol.Value == 0)
        {
          buffer = polygon;
          holes = null;
        }
        else
          buffer = polygon.CalculateHull(tol.Value, out holes);

        PlanePartition<int> partition = CreateLinePartition();

        partition.AddPolygon(OTHER, buffer);
        var lines = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });
        if (lines.Length == 0)
          return false;

        // With a tolerance, a fresh partition is filled with the interior left by the hull's
        // holes. If AddInteriorToPartition reports failure, nothing can overlap it. At zero
        // tolerance the partition from the buffer step is reused, so the intersection below is
        // taken against the polygon itself.
        if (tol.Value != 0)
        {
          partition = CreateLinePartition();
          if (!AddInteriorToPartition(partition, OTHER, holes))
            return false;
        }

        lines = partition.CalculateIntersectionLines(new[] { LINE, OTHER });
        if (lines.Length == 0)
          return false;

        // make sure LINE intersects the polygon, but not any hole of it

        if (tol.Value == 0)
        {
          // The intersection pieces are compared with the exact rings. If every piece lies on a
          // ring, the line only runs along the boundary and does not cross the interior.
          partition = new PlanePartition<int>(Int32EqualityComparer.Instance);

          for (int i = 0; i < lines.Length; i++)
            partition.AddLine(LINE, lines[i], false);

          partition.AddLine(OTHER, polygon.OuterRing);
          for (int i = 0; i < polygon.InnerRingCount; i++)
            partition.AddLine(OTHER, polygon.GetInnerRing(i));

          lines = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });
          if (lines.Length == 0)
            return false;
        }

        return true;
      }

      public override bool Matches(IBoundingBox box)
      {
        if (line == null || box == null || !box.IsValid)
          return false;

        // Only a box whose outline closes into a loop can be compared, by turning it into a
        // polygon.
        var lineForBox = CreateLineFor(box);
        if (lineForBox == null || !lineForBox.IsLoop)
        {
          return false;
        }

        var polygon = new Polygon2D(lineForBox);
        return Matches(polygon);
      }
    }

    /// <summary>
    /// This predicate provides the functionality of the DE-9IM predicate OverlapBdyDisjoint between
    /// a Polygon and another geometry.
    /// </summary>
    public class Polygon : OverlapBdyDisjoint
    {
      private readonly Polygon2D polygon;
      private readonly Tolerance tol;

      /// <summary>
      /// Created on first use and reused by the Line overload as a quick rejection filter.
      /// </summary>
      private AnyInteract.Polygon anyInteractPredicate;

      private PlanePartition<int> bufferPartition;
      private PlanePartition<int> interiorPartition;

      /// <summary>
      /// Outer and inner rings added as bare lines, used only in the zero-tolerance ring check.
      /// </summary>
      private PlanePartition<int> ringsPartition;

      /// <summary>
      /// Distinct partition labels for the buffer, the interior, the rings and the compared
      /// geometry.
      /// </summary>
      private const int BUFFER = 0;
      private const int INTERIOR = 1;
      private const int RING = 2;

      private const int OTHER = 3;

      public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");

        this.polygon = polygon;
        tol = tolerance;
      }

      private AnyInteract.Polygon AnyInteractPredicate
      {
        get
        {
          var anyInteractPredicate = this.anyInteractPredicate;
          if (anyInteractPredicate == null)
          {
            anyInteractPredicate = new AnyInteract.Polygon(polygon, tol);
            this.anyInteractPredicate = anyInteractPredicate;
          }

          return anyInteractPredicate;
        }
      }

      /// <summary>
      /// Both partitions are built in one pass because the hull computation also gives the holes
      /// that define the interior. Whichever Create method runs first fills both. At zero tolerance
      /// both hold the polygon itself, under different labels.
      /// </summary>
      private void CreateInteriorAndBufferPartitions()
      {
        PlanePartition<int> partition;

        if (tol.Value == 0)
        {
          partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          partition.AddPolygon(BUFFER, polygon);
          bufferPartition = partition;

          partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          partition.AddPolygon(INTERIOR, polygon);
          interiorPartition = partition;
        }
        else
        {
          Polygon2D[] holes;
          var buffer = polygon.CalculateHull(tol.Value, out holes);

          partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          partition.AddPolygon(BUFFER, buffer);
          bufferPartition = partition;

          partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          AddInteriorToPartition(partition, INTERIOR, holes);
          interiorPartition = partition;
        }
      }

      private PlanePartition<int> CreateBufferPartition()
      {
        if (bufferPartition == null)
          CreateInteriorAndBufferPartitions();

        return bufferPartition.Clone();
      }

      private PlanePartition<int> CreateInteriorPartition()
      {
        if (interiorPartition == null)
          CreateInteriorAndBufferPartitions();

        return interiorPartition.Clone();
      }

      private PlanePartition<int> CreateRingsPartition()
      {
        PlanePartition<int> ringsPartition = this.ringsPartition;

        if (ringsPartition == null)
        {
          ringsPartition = new PlanePartition<int>(Int32EqualityComparer.Instance);
          ringsPartition.AddLine(RING, polygon.OuterRing);

          for (int i = 0; i < polygon.InnerRingCount; i++)
            ringsPartition.AddLine(RING, polygon.GetInnerRing(i));

          this.ringsPartition = ringsPartition;
        }

        return ringsPartition.Clone();
      }

      public override bool Matches(Point2D point)
      {
        return false;
      }

      /// <summary>
      /// This mirrors the Line variant's polygon rule with the roles swapped: the line must leave
      /// the buffer and must also cross the interior.
      /// </summary>
      public override bool Matches(Line2D line)
      {
        if (polygon == null || line == null || line.Count == 0)
          return false;

        if (!AnyInteractPredicate.Matches(line))
          return false;

        if (!line.IsLoop)
        {
          // An open line that ends on the polygon's boundary, within tolerance, has a boundary
          // point in common with it, so it is rejected.
          if (polygon.IsPointInBoundaryTolerance(line.Start, tol, true) ||
              polygon.IsPointInBoundaryTolerance(line.End, tol, true))
          {
            return false;
          }
        }

        PlanePartition<int> partition = CreateBufferPartition();
        partition.AddLine(OTHER, line);

        var lines = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
        if (lines.Length == 0)
          return false;

        partition = CreateInteriorPartition();
        // If the interior holds nothing, no line can cross it.
        if (partition.IsEmpty)
          return false;

        partition.AddLine(OTHER, line);

        lines = partition.CalculateIntersectionLines(new[] { OTHER, INTERIOR });
        if (lines.Length == 0)
          return false;

        // make sure LINE does not intersect any ring of it

        if (tol.Value == 0)
        {
          // The line pieces that fall inside the interior are compared with the exact rings. Some
          // piece must lie off every ring.
          partition = CreateRingsPartition();

          for (int i = 0; i < lines.Length; i++)
            partition.AddLine(OTHER, lines[i], false);

          lines = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { RING });
          if (lines.Length == 0)
            return false;
        }

        return true;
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
    /// This predicate provides the functionality of the DE-9IM predicate OverlapBdyDisjoint between
    /// a BoundingBox and another geometry.
    /// </summary>
    public class Box : OverlapBdyDisjoint
    {
      private readonly IBoundingBox box;
      private readonly Tolerance tol;

      /// <summary>
      /// Computed once in the constructor; a null box leaves it false.
      /// </summary>
      private readonly bool isValid;
      private Line2D lineForBox;

      private OverlapBdyDisjoint innerOverlapBdyDisjoint;

      public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
      {
        if (tolerance == null) throw new ArgumentNullException("tolerance");

        this.box = box;
        tol = tolerance;

        if (box != null)
          isValid = box.IsValid;
      }

      private Line2D LineForBox
      {
        get
        {
          if (lineForBox == null)
          {
            // An empty Line2D is stored in place of a null result so that CreateLineFor runs only
            // once. The getter then reports that empty line as null.
            lineForBox = CreateLineFor(box);

            // in order to skip the case where we need to recreate the value if it is null, simulate
            // an empty box
            if (lineForBox == null)
              lineForBox = new Line2D(new LineSegment2D[] { });
          }

          return lineForBox.Count == 0 ? null : lineForBox;
        }
      }

      private OverlapBdyDisjoint InnerOverlapBdyDisjoint
      {
        get
        {
          var innerOverlapBdyDisjoint = this.innerOverlapBdyDisjoint;
          // Nothing is cached when the outline is missing or open. Callers check LineForBox first,
          // so that path never reaches Matches.
          if (innerOverlapBdyDisjoint == null)
          {
            var line = LineForBox;
            if (line == null || !line.IsLoop)
              return null;

            var polygon = new Polygon2D(line);

            innerOverlapBdyDisjoint = new Polygon(polygon, tol);
            this.innerOverlapBdyDisjoint = innerOverlapBdyDisjoint;
          }

          return innerOverlapBdyDisjoint;
        }
      }

      public override bool Matches(Point2D point)
      {
        if (isValid && point.IsRegular)
        {
          return false;
        }

        return false;
      }

      public override bool Matches(Line2D line)
      {
        // The box outline must exist and be closed before the query is handed to the polygon
        // predicate built from it.
        if (!isValid || line == null || line.Count == 0)
          return false;

        var thisLine = LineForBox;
        if (thisLine == null || !thisLine.IsLoop)
        {
          return false;
        }

        return InnerOverlapBdyDisjoint.Matches(line);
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
