using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.Analysis {
  /// <summary>
  /// Finds line interactions by sweeping the loaded lines once. Each line is tested against itself
  /// and against every earlier line whose tolerance-enlarged box touches its box, so each pair is
  /// checked only once.
  /// </summary>
  public class InteractionFinder {
    /// <summary>
    /// Provides an implementation with the lines to find interactions in.
    /// </summary>
    public interface ILoader {
      /// <summary>
      /// Loads all lines, possibly from the given cache.
      /// </summary>
      /// <param name="cache">cache to use for unpacking with packed lines as keys</param>
      /// <returns>all available lines with fid as keys</returns>
      IEnumerator<KeyValuePair<long, PackedLine2D>> LoadLines(IDictionary<PackedLine2D, Line2D> cache);
    }

    /// <summary>
    /// Display progress.
    /// </summary>
    /// <param name="count">how many lines were checked already</param>
    /// <returns>true to continue or false to cancel finding</returns>
    public delegate bool Progress(int count);

    /// <summary>
    /// A single interaction between two lines.
    /// </summary>
    public class LineInteraction {
      /// <summary>
      /// Ordering is guaranteed by AddInteractions, not by this constructor; direct callers must
      /// pass the lower fid first themselves.
      /// </summary>
      private long firstFid; // fid of the first line (lower fid)
      private long secondFid; // fid of the second line (higher fid)
      private Point2D location; // where they interact
      private Interaction type;  // type of interaction

      /// <summary>
      /// Creates a new line interaction.
      /// </summary>
      /// <param name="firstFid">fid of the first line (with the lower fid)</param>
      /// <param name="secondFid">fid of the second line (with the higher fid)</param>
      /// <param name="location">where did they interact exactly</param>
      /// <param name="type">what was the interaction</param>
      public LineInteraction(long firstFid,
          long secondFid,
          Point2D location,
          Interaction type) {
        this.firstFid = firstFid;
        this.secondFid = secondFid;
        this.location = location;
        this.type = type;
      }

      /// <summary>
      /// Fid of the first line (with the lower fid).
      /// </summary>
      public long FirstFid {
        get { return firstFid; }
      }

      /// <summary>
      /// Fid of the second line (with the higher fid).
      /// </summary>
      public long SecondFid {
        get { return secondFid; }
      }

      /// <summary>
      /// Where did the two lines interact?
      /// </summary>
      public Point2D Location {
        get { return location; }
      }

      /// <summary>
      /// What was the interaction?
      /// </summary>
      public Interaction Type {
        get { return type; }
      }
    }

    /// <summary>
    /// Combines the fid, the packed geometry and the bounding box of a line.
    /// </summary>
    private sealed class Line : BoundingBox<long> {
      private long fid; // fid of the line
      private PackedLine2D geom; // packed geometry
      /// <summary>
      /// Copied out of the box passed to the constructor, so later changes to that box do not
      /// affect this line.
      /// </summary>
      private double minX, minY, maxX, maxY; // bounding box

      /// <summary>
      /// Create new line with the given fid, packed geometry and bounding box.
      /// </summary>
      /// <param name="fid">identifies this line</param>
      /// <param name="packedLine">real encoding of the geometry</param>
      /// <param name="box">bounding box for the given geometry</param>
      public Line(long fid, PackedLine2D packedLine, IBoundingBox box) {
        this.fid = fid;
        this.geom = packedLine;
        this.minX = box.MinX;
        this.minY = box.MinY;
        this.maxX = box.MaxX;
        this.maxY = box.MaxY;
      }

      /// <summary>
      /// Fid this line is associated with.
      /// </summary>
      public long Fid {
        get { return fid; }
      }

      /// <summary>
      /// Encoded line.
      /// </summary>
      public PackedLine2D Geom {
        get { return geom; }
      }

      /// <summary>
      /// Unpacks the underlying line potentially using a cache.
      /// </summary>
      /// <param name="cache">cache with mappings from packed line to actual line</param>
      /// <returns>unpacked version of the underlying geometry</returns>
      public Line2D Unpacked(IDictionary<PackedLine2D, Line2D> cache) {
        // The packed instance itself is the key; this must match how FindInteractions fills the
        // same cache, so that lookups by reference hit.
        PackedLine2D packedKey = geom;
        Line2D lineGeom;
        if (!cache.TryGetValue(packedKey, out lineGeom)) {
          lineGeom = packedKey.Unpacked();
          cache.Add(packedKey, lineGeom);
        }
        return lineGeom;
      }

      #region implemented abstract members of BoundingBox

      public override Point2D BottomLeft {
        get { return new Point2D(minX, minY); }
      }

      /// <summary>
      /// The tree reports lines by this value, which is the fid.
      /// </summary>
      public override long BoundedObject {
        get { return fid; }
      }

      public override Point2D Center {
        // The midpoint of each axis; for example, minX 2 and maxX 6 give a center X of 4.
        get { return new Point2D((minX + maxX) * 0.5, (minY + maxY) * 0.5); }
      }

      public override double Height {
        get { return maxY - minY; }
      }

      public override double MaxX {
        get { return maxX; }
      }

      public override double MaxY {
        get { return maxY; }
      }

      public override double MinX {
        get { return minX; }
      }

      public override double MinY {
        get { return minY; }
      }

      public override Point2D TopRight {
        get { return new Point2D(maxX, maxY); }
      }

      public override double Width {
        get { return maxX - minX; }
      }

      #endregion
    }

    /// <summary>
    /// Where to load the lines from.
    /// </summary>
    private ILoader loader;

    /// <summary>
    /// What tolerances to use.
    /// </summary>
    private Tolerance tolerance;

    /// <summary>
    /// Creates a new interaction finder.
    /// </summary>
    public InteractionFinder(ILoader loader, Tolerance tolerance) {
      this.loader = loader;
      this.tolerance = tolerance;
    }

    /// <summary>
    /// Returns all interactions found, or null if the progress callback cancels; any partial
    /// results are then discarded.
    /// </summary>
    public List<LineInteraction> FindInteractions(Progress progress) {
      // result
      List<LineInteraction> interactionList = new List<LineInteraction>();

      // look up structure for lines already checked
      CRTree<Line> interactionFinder = new CRTree<Line>();

      // cache for unpacked lines
      WeakReferenceHashMap<PackedLine2D, Line2D> cache =
        new WeakReferenceHashMap<PackedLine2D, Line2D>(EqualityComparers.ReferenceEqualityComparer<PackedLine2D>.Instance);

      // container to not continuously allocate and dispose it
      List<Line> touchingAndOverlapping = new List<Line>();

      Tolerance localTolerance = this.tolerance;
      // Reused as the ref target of TryGetValue on every iteration; it is overwritten before each
      // use.
      Line2D unpacked = null; // last unpacked line from cache
      using (IEnumerator<KeyValuePair<long, PackedLine2D>> lines = loader.LoadLines(cache)) {
        while (lines.MoveNext()) {
          KeyValuePair<long, PackedLine2D> fidToLine = lines.Current;
          PackedLine2D packed = fidToLine.Value;
          // Null geometries are skipped entirely; they are neither inserted nor counted in
          // progress.
          if (packed == null) {
            continue;
          }
          // The cache compares packed lines by reference, so two distinct but equal packed
          // instances are unpacked separately. Because it is a weak-reference map, an entry may be
          // gone on a later lookup, and the line is then unpacked again.
          if (!cache.TryGetValue(packed, out unpacked)) {
            unpacked = packed.Unpacked();
            cache.Add(packed, unpacked);
          }
          Line current = new Line(fidToLine.Key, packed, unpacked.CalculateBoundingBox());

          // Self-interactions pass the same line as both sides, so both fids are equal and the
          // first branch of the fid ordering is taken.
          AddInteractions(unpacked.FindInteractionsWithSelf(localTolerance), current, unpacked, current, unpacked, interactionList);

          // clear potential old values in container
          touchingAndOverlapping.Clear();

          // enlarge current box by the tolerance for the next check
          MutableBoundingBox<Line> box = new MutableBoundingBox<Line>(current, current);
          // Lines closer than the tolerance can have disjoint boxes; without enlarging the box,
          // such near misses would never reach FindInteractions.
          box.ExpandByTolerance(localTolerance);

          // find all previous lines overlapping or touching
          // our enlarged bounding box
          interactionFinder.OverlappingOrTouching(box, touchingAndOverlapping);
          for (int i = 0; i < touchingAndOverlapping.Count; i++) {
            Line other = touchingAndOverlapping[i];
            // unpack the other line, using the cache where possible
            Line2D otherUnpacked = other.Unpacked(cache);

            AddInteractions(unpacked.FindInteractions(otherUnpacked, localTolerance), current, unpacked, other, otherUnpacked, interactionList);
          }

          // and insert our self for the next iterations
          interactionFinder.Insert(current);

          // report progress each line
          if (progress != null
            && !progress(interactionFinder.Count)) {
            return null;
          }
        }
      }
      return interactionList;
    }

    /// <summary>
    /// Adds the given line segment interactions resulting from interactions of lines one and two (with their geometry)
    /// to the given result list.
    /// Interactions of type none located at an end point of both lines are skipped.
    /// </summary>
    /// <param name="interactions">found interactions</param>
    /// <param name="lineOne">first line</param>
    /// <param name="geomOne">geometry of first line</param>
    /// <param name="lineTwo">second line</param>
    /// <param name="geomTwo">geometry of second line</param>
    /// <param name="result">result to write to</param>
    private void AddInteractions(List<LineSegmentInteraction> interactions,
        Line lineOne, Line2D geomOne,
        Line lineTwo, Line2D geomTwo,
        List<LineInteraction> result) {
      for (int i = 0; i < interactions.Count; i++) {
        LineSegmentInteraction interaction = interactions[i];
        Point2D loc = interaction.Location;
        // Endpoint matching uses exact point equality, not the tolerance. A crossing only
        // slightly off a shared endpoint is still reported.
        if (interaction.Type == Interaction.Intersect
            && (loc.Equals(geomOne.Start) || loc.Equals(geomOne.End)) && (loc.Equals(geomTwo.Start) || loc.Equals(geomTwo.End))) {
          // skip interactions located at an end point of both lines
          continue;
        }
        // Normalizes the pair so FirstFid is never greater than SecondFid, regardless of which
        // line was loaded first.
        if (lineOne.Fid <= lineTwo.Fid) {
          result.Add(new LineInteraction(lineOne.Fid, lineTwo.Fid, loc, interaction.Type));
        }
        else {
          result.Add(new LineInteraction(lineTwo.Fid, lineOne.Fid, loc, interaction.Type));
        }
      }
    }
  }
}
