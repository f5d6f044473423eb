using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry.Properties;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.PlaneGeometry
{
  using Autodesk.Map.IM.Collections.Generic;

  /// <summary>
  /// represents a partition on a 2D plane that holds references to one or multiple objects in each partitoned area
  /// </summary>
  /// <typeparam name="T">type of elements to hold references for</typeparam>
  public partial class PlanePartition<T> : ICloneable
  {
    #region Private Fields

    /// <summary>
    /// the equality comparer to use to compare objects of type <typeparamref name="T"/>
    /// </summary>
    private readonly IEqualityComparer<T> comparer;

    /// <summary>
    /// the container manipulator to use for the key containers
    /// </summary>
    private readonly IContainerManipulator<Object, T> manipulator;

    /// <summary>
    /// Contains all the lines that were created by adding polygons or lines with keys
    /// </summary>
    private readonly CRTree<BoundingBox<LinePart>> lineTree;

    /// <summary>
    /// Contains all the end points of lines together with the lines that start or end at that point
    /// </summary>
    private readonly HashMap<Point2D, List<OutgoingLine>> analyzedPoints;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new, empty <see cref="PlanePartition{T}"/> instance using the default equality comparer of the key type
    /// </summary>
    [DelegationMethod]
    public PlanePartition()
      : this(EqualityComparers.DefaultEqualityComparer<T>.Instance)
    {
    }
    /// <summary>
    /// Creates a new, empty <see cref="PlanePartition{T}"/> instance using <paramref name="comparer"/> to compare keys
    /// </summary>
    /// <param name="comparer">the comparer to use to compare keys of type <typeparamref name="T"/></param>
    public PlanePartition(IEqualityComparer<T> comparer)
    {
      // Null is rejected here because every key container operation passes this comparer on, so a
      // missing comparer would only fail later inside a key lookup.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      this.comparer = comparer;

      // Key containers are opaque objects handled only through this manipulator; a LinePart field
      // may hold one key or a collection, so they must never be cast or enumerated directly.
      this.manipulator = ContainerManipulators.DynamicManipulator<T>.Instance;

      this.lineTree = new CRTree<BoundingBox<LinePart>>();
      // End points are matched by value equality, so two lines whose coordinates meet exactly
      // share one entry in this map.
      this.analyzedPoints = new HashMap<Point2D, List<OutgoingLine>>(EqualityComparers.EquatableEqualityComparer<Point2D>.Instance);
    }

    /// <summary>
    /// Used to clone an instance if the <see cref="PlanePartition{T}"/> class
    /// </summary>
    /// <param name="partitionToClone">instance to clone. can't be null</param>
    private PlanePartition(PlanePartition<T> partitionToClone)
    {
      this.comparer = partitionToClone.comparer;
      this.manipulator = partitionToClone.manipulator;

      this.lineTree = new CRTree<BoundingBox<LinePart>>();
      // Reference equality is used so that each original LinePart maps to exactly its own clone,
      // even when two parts compare equal by geometry.
      var cloneMap = new HashMap<LinePart, LinePart>(partitionToClone.lineTree.Count
        , EqualityComparers.ReferenceEqualityComparer<LinePart>.Instance);

      //create clone of lineTree
      foreach (BoundingBox<LinePart> lineBox in partitionToClone.lineTree)
      {
        LinePart originalLine = lineBox.BoundedObject;
        // Key containers are cloned so that editing the clone's keys never changes the keys of the
        // partition it was copied from.
        Object lineKeys = manipulator.CloneContainer(originalLine.KeysOnLine);
        Object leftKeys = manipulator.CloneContainer(originalLine.KeysLeftSide);
        Object rightKeys = manipulator.CloneContainer(originalLine.KeysRightSide);
        // The geometry itself is shared between original and clone; only the key containers are
        // copied.
        LinePart cloneLine = new LinePart(originalLine.Geometry, lineKeys, leftKeys, rightKeys);
        cloneMap.Add(originalLine, cloneLine);

        //imlicit bounding box for new line is the same as for the old line
        MutableBoundingBox<LinePart> cloneBox = new MutableBoundingBox<LinePart>(lineBox, cloneLine);
        this.lineTree.Insert(cloneBox);
      }

      //create clone of analyzedPoints
      this.analyzedPoints = new HashMap<Point2D, List<OutgoingLine>>(partitionToClone.analyzedPoints.Count);
      foreach (KeyValuePair<Point2D, List<OutgoingLine>> originalPair in partitionToClone.analyzedPoints)
      {
        List<OutgoingLine> originalList = originalPair.Value;
        List<OutgoingLine> newList = new List<OutgoingLine>(originalList.Capacity);
        foreach (OutgoingLine originalLine in originalList)
        {
          // Each outgoing entry is pointed at the cloned LinePart, and the stored direction is
          // carried over so that it is not computed again from the geometry.
          OutgoingLine newLine = new OutgoingLine(cloneMap[originalLine.Line], originalLine.RevertLine, originalLine.Direction);
          newList.Add(newLine);
        }
        this.analyzedPoints.Add(originalPair.Key, newList);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Returns whether the provided instance holds no elements
    /// </summary>
    public Boolean IsEmpty
    {
      get
      {
        // The partition counts as empty only when no line part exists; a partition whose lines
        // carry no keys is still not empty.
        return this.lineTree.Count == 0;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="polygon">the polygon to add. outer ring and inner rings are again impotrant for the way how the lines must be assembled</param>
    /// <exception cref="ArgumentException">thrown if the provided polygon is not a closed loop</exception>
    /// <exception cref="ArgumentNullException">thrown if the provided polygon is null</exception>
    [DelegationMethod]
    public void AddPolygon(T key, Polygon2D polygon)
    {
      if (polygon == null)
        throw new ArgumentNullException("polygon");

      // The public overload always simplifies the rings before they are added.
      AddPolygon(key, polygon, true);
    }
    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="polygon">the polygon to add. outer ring and inner rings are again impotrant for the way how the lines must be assembled</param>
    /// <param name="simplifyLoopsBeforeAdd">true if linesto add, split during process or already contained in the partition should be simplified (this may lead <see cref="LineSegment2D"/>
    /// object from different lines to be in fact the same instance in memory afterwards)</param>
    /// <exception cref="ArgumentException">thrown if the provided polygon is not a closed loop</exception>
    /// <exception cref="ArgumentNullException">thrown if the provided polygon is null</exception>
    [DelegationMethod]
    internal void AddPolygon(T key, Polygon2D polygon, Boolean simplifyLoopsBeforeAdd)
    {
      // The outer ring is added as a face and every inner ring as a hole, so the key ends up
      // inside the outer ring and outside the inner rings.
      this.AddLoop(key, polygon.OuterRing, false, simplifyLoopsBeforeAdd);
      for (int i = 0; i < polygon.InnerRingCount; i++)
        this.AddLoop(key, polygon.GetInnerRing(i), true, simplifyLoopsBeforeAdd);
    }
    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="face">line which outer area should be the face</param>
    /// <exception cref="ArgumentException">thrown if the provided line is not a closed loop</exception>
    /// <exception cref="ArgumentNullException">thrown if the provided line is null</exception>
    [DelegationMethod]
    public void AddFace(T key, Line2D face)
    {
      // The face variant simplifies the loop first, because it passes through the public AddLoop.
      this.AddLoop(key, face, false);
    }
    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="hole">line which inner area (anti-face or hole) should be in the partition</param>
    /// <exception cref="ArgumentException">thrown if the provided polygon is not a closed loop</exception>
    /// <exception cref="ArgumentNullException">thrown if the provided line is null</exception>
    [DelegationMethod]
    public void AddHole(T key, Line2D hole)
    {
      this.AddLoop(key, hole, true);
    }
    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="loop">the line to add as a loop. Direction of the loop determines inner and outer area note that any subsequent additions maintain the <b>available</b> directions of lines.<br/>
    /// this means for example: if you have added a line as face - where each ring has a clockwise direction - and then add the exact same line as hole the rings<br/>
    /// will have the same counter clockwise directions afterwards</param>
    /// <exception cref="ArgumentException">thrown if <paramref name="loop"/> is not a loop</exception>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="loop"/> is null</exception>
    [DelegationMethod]
    public void AddLoop(T key, Line2D loop, Boolean isHole = false)
    {
      // Public callers always get the loop simplified; only internal callers can skip that step.
      this.AddLoop(key, loop, isHole, true);
    }
    /// <summary>
    /// Adds a line to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to any segment congruent with this line</param>
    /// <param name="line">the line to add</param>
    /// <exception cref="ArgumentNullException">thrown if the provided line is null</exception>
    [DelegationMethod]
    public void AddLine(T key, Line2D line)
    {
      // The line is simplified before it is added, which merges consecutive congruent segments
      // into one.
      this.AddLine(key, line, true);
    }
    /// <summary>
    /// Adds a loop of lines to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to what should be considered all surface within this line</param>
    /// <param name="loop">the line to add as a loop. Direction of the loop determines inner and outer area note that any subsequent additions maintain the <b>available</b> directions of lines.<br/>
    /// this means for example: if you have added a line as face - where each ring has a clockwise direction - and then add the exact same line as hole the rings<br/>
    /// will have the same counter clockwise directions afterwards</param>
    /// <param name="simplifyLoopBeforeAdd">true if the loop and all other loops should be simplified</param>
    /// <exception cref="ArgumentException">thrown if <paramref name="loop"/> is not a loop</exception>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="loop"/> is null</exception>
    internal void AddLoop(T key, Line2D loop, Boolean isHole, Boolean simplifyLoopBeforeAdd)
    {
      if (loop == null)
        throw new ArgumentNullException("loop");

      // The loop is checked before simplification, so an open line is rejected even when
      // simplifying would change it.
      if (!loop.IsLoop)
        throw new ArgumentException(Resources.LineNotClosed);

      if (simplifyLoopBeforeAdd)
        loop = PlanePartition<T>.SimplifyLine(loop, true);

      // The box is computed after simplification so that it matches the geometry that is actually
      // inserted.
      BoundingBox<Line2D> boxOfLoop = loop.CalculateBoundingBox();

      //find all intersections between the loop to insert and all other lines
      List<LineSegmentInteraction> interactions = new List<LineSegmentInteraction>();
      // A tolerance of zero means interactions are only found where the geometry meets exactly.
      Tolerance tolerance = Tolerance.Create(0d);
      foreach (BoundingBox<LinePart> outerBox in lineTree.OverlappingOrTouching(boxOfLoop))
      {
        // An existing line that matches the loop in either direction is skipped here; it is
        // matched again by geometry further down and keeps its tree entry.
        if (OutgoingLine.IsGeometryEqual(outerBox.BoundedObject.Geometry, loop, false)
          || OutgoingLine.IsGeometryEqual(outerBox.BoundedObject.Geometry, loop, true))
          continue; //cannot be analyzed correctly because lines are equal

        //line interaction analysis
        List<LineSegmentInteraction> newInteractions = loop.FindInteractions(outerBox.BoundedObject.Geometry, tolerance);
        // Interactions at shared stitching points of congruent runs are removed first, so that
        // lines are not split where they only run alongside each other.
        FilterInteractions(loop, outerBox.BoundedObject.Geometry, newInteractions);
        if (newInteractions.Count != 0)
        {
          // Existing lines are split now, while their box is still known, so that the pieces of
          // the new loop can later be matched against these pieces.
          SplitExistingLine(outerBox, newInteractions);

          foreach (LineSegmentInteraction interaction in newInteractions)
            interactions.Add(interaction);
        }
      }

      //split lines yet to be added
      List<Line2D> pendingLines = PlanePartition<T>.SplitLine(loop, interactions, true);

      // Item1 holds the flip state of the line: false means the line runs in the loop's direction,
      // true means it runs reversed, and null means the loop runs over it in both directions.
      // Item2 tells whether the line is already in the tree, and Item3 holds its box.
      HashMap<LinePart, Tuple<Boolean?, Boolean, BoundingBox<LinePart>>> lineEntries
        = new HashMap<LinePart, Tuple<Boolean?, Boolean, BoundingBox<LinePart>>>(EqualityComparers.DefaultEqualityComparer<LinePart>.Instance);
      //the tuple holds whether the line is flipped, whether the entry is already in the lineTree and its bounding box
      Int32 linesInlineTree = 0;
      HashSet<Point2D> markedPoints = new HashSet<Point2D>(EqualityComparers.DefaultEqualityComparer<Point2D>.Instance);
      // Every end point of a piece is marked, including the loop start; the key propagation below
      // starts from these points.
      markedPoints.Add(pendingLines[0].Start);
      //insert into lineTree if it does not exist yet
      foreach (Line2D pendingLine in pendingLines)
      {
        markedPoints.Put(pendingLine.End);
        LinePart entry = new LinePart(pendingLine, null, null, null);
        // A point in the middle of the piece is used to query the tree for lines that might have
        // the same geometry.
        Point2D pendingPoint = entry.GetPointOnLine();
        Boolean pendingRevertState = false;
        Boolean alreadyInTree = false;
        BoundingBox<LinePart> boundingBox = null;
        foreach (BoundingBox<LinePart> lineBox in this.lineTree.Including(pendingPoint))
        {
          LinePart existingEntry = lineBox.BoundedObject;
          if (OutgoingLine.IsGeometryEqual(entry.Geometry, existingEntry.Geometry, false))
          {
            entry = lineBox.BoundedObject;
            alreadyInTree = true;
            boundingBox = lineBox;
            // This counts how many pieces reuse an existing line, so that the number of other
            // lines that still need the key can be worked out below.
            linesInlineTree++;
            break;
          }
          else if (OutgoingLine.IsGeometryEqual(entry.Geometry, existingEntry.Geometry, true))
          {
            entry = lineBox.BoundedObject;
            // The existing line runs opposite to the loop, so left and right are swapped when the
            // key is applied to it.
            pendingRevertState = true;
            alreadyInTree = true;
            boundingBox = lineBox;
            linesInlineTree++;
            break;
          }
        }

        if (boundingBox == null)
        {
          //if the loop has no interactions with any other line it can be added directly and its boundingbox needs not to be calculated
          if (pendingLines.Count == 1 && loop == pendingLine)
          {
            boundingBox = new MutableBoundingBox<LinePart>(boxOfLoop, entry);
          }
          else
          {
            boundingBox = entry.CalculateBoundingBox();
          }
        }

        // Put returns false when the piece was already recorded, which happens when the loop runs
        // over the same part twice.
        if (lineEntries.Put(entry, new Tuple<Boolean?, Boolean, BoundingBox<LinePart>>(pendingRevertState, alreadyInTree, boundingBox)))
        {
          //add only if analyzedPoints were not existing yet
          if (!alreadyInTree)
          {
            //if analyzedPoints was already existing there must have happened points analysis due to inserted partial lines.
            //else we will set the keys to a guessed default key based on the linepart
            Boolean pointsSet = false;
            // Registering the end points can give the new line the keys of a neighbour line that
            // it splits or touches.
            this.UpdateAnalyzedPoints(entry, null, true, ref pointsSet);
            if (!pointsSet)
            {
              Boolean keysAlreadyInstance;
              // With no neighbour at the end points, the keys are taken from the area the line
              // lies in, so a new line inside an existing area inherits that area's keys on all
              // three sides.
              Object unionKeys = this.GetKeysForPoint(entry.GetPointOnLine(), out keysAlreadyInstance);
              //clone keys if created new because there already are keys in the area
              entry.KeysOnLine = keysAlreadyInstance ? unionKeys : this.manipulator.CloneContainer(unionKeys);
              entry.KeysLeftSide = this.manipulator.CloneContainer(unionKeys);
              entry.KeysRightSide = this.manipulator.CloneContainer(unionKeys);
            }
          }
        }
        else
        {
          //if line has occured multiple times adjust flip state in case of opposite inputs for flip states
          var lineData = lineEntries[entry];
          // A piece that is walked once in each direction ends up with a null flip state, and its
          // sides are left unchanged below.
          if (lineData.Item1 != null && lineData.Item1 != pendingRevertState)
            //if old value == new value, do nothing, else set to null to indicate false equivalence
            lineEntries[entry] = new Tuple<Boolean?, Boolean, BoundingBox<LinePart>>(null, lineData.Item2, lineData.Item3);
        }
      }

      if (isHole)
      {
        //if adding a hole and the area on the other side of the line is empty it also must count as hole
        foreach (KeyValuePair<LinePart, Tuple<Boolean?, Boolean, BoundingBox<LinePart>>> lineEntry in lineEntries)
        {
          LinePart line = lineEntry.Key;
          // Every line of the loop gets the key on the line itself, whether the loop is a face or
          // a hole.
          this.manipulator.Put(ref line.KeysOnLine, key, this.comparer);

          if (lineEntry.Value.Item1 != null)
          {
            // For a hole the key is removed from the interior side of each piece; when the line is
            // flipped relative to the loop, that interior side is its left side.
            if (lineEntry.Value.Item1.Value)
              this.manipulator.Remove(ref line.KeysLeftSide, key, this.comparer);
            else
              this.manipulator.Remove(ref line.KeysRightSide, key, this.comparer);
          }
        }
      }
      else
      {
        //if adding a face and the area on the other side of the line is empty it also must count as face
        foreach (KeyValuePair<LinePart, Tuple<Boolean?, Boolean, BoundingBox<LinePart>>> lineEntry in lineEntries)
        {
          LinePart line = lineEntry.Key;
          this.manipulator.Put(ref line.KeysOnLine, key, this.comparer);

          if (lineEntry.Value.Item1 != null)
          {
            // For a face the key is added to the interior side of each piece; a flipped line has
            // that side on its right.
            if (lineEntry.Value.Item1.Value)
              this.manipulator.Put(ref line.KeysRightSide, key, this.comparer);
            else
              this.manipulator.Put(ref line.KeysLeftSide, key, this.comparer);
          }
        }
      }

      // This counts the lines that are not part of the loop and may still need the key added or
      // removed. For example, with 10 lines in the tree and 3 of them reused by the loop, 7
      // remain.
      Int32 expectedRemainingLinesWithKey = this.lineTree.Count - linesInlineTree;
      if (expectedRemainingLinesWithKey > 0)
      {
        //adjust the key of all lines that touch the loop at its end points
        HashSet<LinePart> usedLines = new HashSet<LinePart>(EqualityComparers.DefaultEqualityComparer<LinePart>.Instance);
        foreach (Point2D markedPoint in markedPoints)
        {
          // Every marked point was registered earlier, so this lookup is not expected to fail.
          List<OutgoingLine> outgoingLines = this.analyzedPoints[markedPoint];
          Int32 start = 0;
          // The walk starts at a line of the loop so that the side relation is known before the
          // other lines at the point are visited.
          while (!lineEntries.ContainsKey(outgoingLines[start].Line))
            start++;
          Int32 end = start;
          // A point with a single outgoing line has no neighbours that could be updated.
          Boolean isFinished = outgoingLines.Count == 1;
          while (!isFinished)
          {
            OutgoingLine cur = outgoingLines[start];
            // This looks at the side that faces the next line counterclockwise; reversed lines
            // have that side on their right.
            Boolean afterEdgeInside = cur.RevertLine ? this.manipulator.Contains(cur.Line.KeysRightSide, key, this.comparer)
              : this.manipulator.Contains(cur.Line.KeysLeftSide, key, this.comparer);

            isFinished = true;
            while (true)
            {
              // The index wraps around, because the outgoing lines form a cyclic order around the
              // point.
              if (++start == outgoingLines.Count)
                start = 0;
              if (start == end)
                break;

              LinePart adjacentLine = outgoingLines[start].Line;
              if (lineEntries.ContainsKey(adjacentLine))
              {
                //another line of the loop starts here, so the side must be evaluated again
                isFinished = false;
                break;
              }

              // Each outside line is updated only once, even when it touches several marked
              // points.
              if (usedLines.Put(adjacentLine))
              {
                if (isHole)
                {
                  // Lines in the area outside the hole lose the key completely on both sides and
                  // on the line.
                  if (!afterEdgeInside)
                  {
                    this.manipulator.Remove(ref adjacentLine.KeysLeftSide, key, this.comparer);
                    this.manipulator.Remove(ref adjacentLine.KeysOnLine, key, this.comparer);
                    this.manipulator.Remove(ref adjacentLine.KeysRightSide, key, this.comparer);
                  }
                }
                else if (afterEdgeInside)
                {
                  this.manipulator.Put(ref adjacentLine.KeysLeftSide, key, this.comparer);
                  this.manipulator.Put(ref adjacentLine.KeysOnLine, key, this.comparer);
                  this.manipulator.Put(ref adjacentLine.KeysRightSide, key, this.comparer);
                }

                // The search stops once every line that is not part of the loop has been handled.
                if (--expectedRemainingLinesWithKey == 0)
                  break;
              }
            }
          }
          if (expectedRemainingLinesWithKey == 0)
            break;
        }
        // Lines that do not touch the loop at any end point remain; their position is found with a
        // point-in-loop test.
        if (expectedRemainingLinesWithKey > 0)
        {
          //this must have been a hole placed inside a nested area or placed on the interior of one line using another line from within the interior to the exterior of the existing figure.
          //if this is a hole find all lines within the hole - if it is a face find all lines from the nested area - and add key as hole.

          foreach (BoundingBox<LinePart> lineBox in lineTree.OverlappingOrTouching(boxOfLoop))
          {
            LinePart existingLine = lineBox.BoundedObject;
            // Lines that start at a marked point were already handled by the walk around the
            // points.
            if (markedPoints.Contains(existingLine.Geometry.Start))
              continue;
            // A closed line, or one whose end is not marked, was not reached through its end
            // points and must be tested by position.
            if (existingLine.Geometry.IsLoop || !markedPoints.Contains(existingLine.Geometry.End))
            {
              //when this line has not already been visited entirely
              Point2D linePoint = existingLine.GetPointOnLine();
              //check if it is inside the (nested) figure
              if (loop.IsInLoop(linePoint))
              {
                if (isHole)
                {
                  this.manipulator.Remove(ref existingLine.KeysOnLine, key, this.comparer);
                  this.manipulator.Remove(ref existingLine.KeysLeftSide, key, this.comparer);
                  this.manipulator.Remove(ref existingLine.KeysRightSide, key, this.comparer);
                }
                else
                {
                  this.manipulator.Put(ref existingLine.KeysOnLine, key, this.comparer);
                  this.manipulator.Put(ref existingLine.KeysLeftSide, key, this.comparer);
                  this.manipulator.Put(ref existingLine.KeysRightSide, key, this.comparer);
                }
              }
            }
          }
        }
      }

      //finally insert all new lines
      foreach (KeyValuePair<LinePart, Tuple<Boolean?, Boolean, BoundingBox<LinePart>>> lineEntry in lineEntries)
      {
        //add to tree only if not already in tree
        if (!lineEntry.Value.Item2)
          this.lineTree.Insert(lineEntry.Value.Item3);
      }
    }
    /// <summary>
    /// Adds a line to the partition. Parts of the provided line may be added multiple times if the line contains several consecutioe segments
    /// congruent with lines in the partition
    /// </summary>
    /// <param name="key">the key to add to any segment congruent with this line</param>
    /// <param name="line">the line to add</param>
    /// <param name="simplifyLineBeforeAdd">true if the line should be simplified before adding it</param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="line"/> is null</exception>
    internal void AddLine(T key, Line2D line, Boolean simplifyLineBeforeAdd)
    {
      if (line == null)
        throw new ArgumentNullException("line");

      // An empty line adds nothing and returns before any key is changed.
      if (line.Count == 0)
        return;

      if (simplifyLineBeforeAdd)
        line = PlanePartition<T>.SimplifyLine(line, true);

      BoundingBox<Line2D> boxOfLoop = line.CalculateBoundingBox();

      //find all intersections between the line to insert and all other lines
      List<LineSegmentInteraction> interactions = new List<LineSegmentInteraction>();
      // The same tolerance of zero as for loops applies, so self-crossings are only found where
      // the line meets itself exactly.
      Tolerance tolerance = Tolerance.Create(0d);
      //find selfinteractions
      List<LineSegmentInteraction> selfInteractions = line.FindInteractionsWithSelf(tolerance);
      //add each self interaction a second time with swapped segments
      for (int i = 0, cnt = selfInteractions.Count; i < cnt; i++)
      {
        LineSegmentInteraction interaction = selfInteractions[i];
        // Each self crossing must split both segments involved, and SplitLine only reads
        // FirstSegment when it is called with useFirstSegment true.
        selfInteractions.Add(new LineSegmentInteraction(interaction.Type, interaction.Location, interaction.SecondSegment, interaction.FirstSegment));
      }
      // The line is passed as both first and second, so index lookups find segments within this
      // same line.
      FilterInteractions(line, line, selfInteractions);
      interactions.AddRange(selfInteractions);

      foreach (BoundingBox<LinePart> outerBox in lineTree.OverlappingOrTouching(boxOfLoop))
      {
        if (OutgoingLine.IsGeometryEqual(outerBox.BoundedObject.Geometry, line, false)
          || OutgoingLine.IsGeometryEqual(outerBox.BoundedObject.Geometry, line, true))
          continue; //cannot be analyzed correctly because lines are equal

        //line interaction analysis
        List<LineSegmentInteraction> newInteractions = line.FindInteractions(outerBox.BoundedObject.Geometry, tolerance);
        FilterInteractions(line, outerBox.BoundedObject.Geometry, newInteractions);
        if (newInteractions.Count != 0)
        {
          SplitExistingLine(outerBox, newInteractions);

          foreach (LineSegmentInteraction interaction in newInteractions)
            interactions.Add(interaction);
        }
      }

      //split lines yet to be added
      List<Line2D> pendingLines = PlanePartition<T>.SplitLine(line, interactions, true);

      HashMap<LinePart, KeyValuePair<Boolean, BoundingBox<LinePart>>> lineEntries
        = new HashMap<LinePart, KeyValuePair<Boolean, BoundingBox<LinePart>>>(EqualityComparers.DefaultEqualityComparer<LinePart>.Instance);

      for (Int32 i = 0; i < pendingLines.Count; i++)
      {
        Line2D pendingLine = pendingLines[i];
        //a line going forth and back on the same segment is reduced to the single segment
        if (pendingLine.IsLoop && pendingLine.Count == 2 && pendingLine[0].ReverseEquals(pendingLine[1]))
        {
          pendingLine = new Line2D([ pendingLine[0] ]);
          pendingLines[i] = pendingLine;
        }

        // The pending list entry is replaced as well, so the single-piece test below compares
        // against the reduced line.
        LinePart entry = new LinePart(pendingLine, null, null, null);
        Point2D pendingPoint = entry.GetPointOnLine();
        Boolean alreadyInTree = false;
        BoundingBox<LinePart> boundingBox = null;
        foreach (BoundingBox<LinePart> lineBox in this.lineTree.Including(pendingPoint))
        {
          LinePart existingEntry = lineBox.BoundedObject;
          if (OutgoingLine.IsGeometryEqual(entry.Geometry, existingEntry.Geometry, false))
          {
            entry = lineBox.BoundedObject;
            alreadyInTree = true;
            boundingBox = lineBox;
            break;
          }
          else if (OutgoingLine.IsGeometryEqual(entry.Geometry, existingEntry.Geometry, true))
          {
            entry = lineBox.BoundedObject;
            alreadyInTree = true;
            boundingBox = lineBox;
            break;
          }
        }

        if (boundingBox == null)
        {
          //if the line has no interactions with any other line it can be added directly and its boundingbox needs not to be calculated
          if (pendingLines.Count == 1 && line == pendingLine)
          {
            boundingBox = new MutableBoundingBox<LinePart>(boxOfLoop, entry);
          }
          else
          {
            boundingBox = entry.CalculateBoundingBox();
          }
        }

        // Duplicate pieces of the line are recorded only once, so the key is added to each line a
        // single time.
        if (lineEntries.Put(entry, new KeyValuePair<Boolean, BoundingBox<LinePart>>(alreadyInTree, boundingBox)))
        {
          //add only if analyzedPoints were not existing yet
          if (!alreadyInTree)
          {
            //if analyzedPoints was already existing there must have happened points analysis due to inserted partial lines.
            //else we will set the keys to a guessed default key based on the linepart.
            Boolean pointsSet = false;
            this.UpdateAnalyzedPoints(entry, null, true, ref pointsSet);
            if (!pointsSet)
            {
              Boolean keysAreInstance;
              Object unionKeys = this.GetKeysForPoint(entry.GetPointOnLine(), out keysAreInstance);
              //clone keys if created new because there already are keys in the area
              entry.KeysOnLine = keysAreInstance ? unionKeys : this.manipulator.CloneContainer(unionKeys);
              entry.KeysLeftSide = this.manipulator.CloneContainer(unionKeys);
              entry.KeysRightSide = this.manipulator.CloneContainer(unionKeys);
            }
          }
        }
      }

      // A plain line carries its key only on the line; no side keys are changed.
      foreach (KeyValuePair<LinePart, KeyValuePair<Boolean, BoundingBox<LinePart>>> lineEntry in lineEntries)
      {
        LinePart line2 = lineEntry.Key;
        this.manipulator.Put(ref line2.KeysOnLine, key, this.comparer);
        //add to tree only if not already in tree
        if (!lineEntry.Value.Key)
          this.lineTree.Insert(lineEntry.Value.Value);
      }
    }

    /// <summary>
    /// Returns all unique keys from entities located at the provided point
    /// </summary>
    /// <param name="point">the point to get keys from</param>
    public HashSet<T> GetKeysForPoint(Point2D point)
    {
      // Whether the result is a reference does not matter here, because the keys are copied into a
      // new set.
      Boolean pointKeysIsReference;
      HashSet<T> result = new HashSet<T>(this.comparer);
      // The result uses the partition comparer, so keys that are equal under it appear only once.
      using (IEnumerator<T> remainingKeys = this.manipulator.GetEnumerator(GetKeysForPoint(point, out pointKeysIsReference)))
      {
        while (remainingKeys.MoveNext())
          result.Put(remainingKeys.Current);
      }
      return result;
    }
    /// <summary>
    /// Gets all polygons that nased by the current partition. This assumes that all lines are valid in the context of surface boundaries independent
    /// from whether they have a key assigned or not.
    /// Unused lines are simple ignored. So should be items like single lines or partial loops.
    /// </summary>
    /// <param name="getNextKey">function that is called for each polygon traced this way to get its unique key</param>
    public KeyValuePair<T, Polygon2D>[] TraceAllPolygons(Func<T> getNextKey)
    {
      if (getNextKey == null)
        throw new ArgumentNullException("getNextKey");

      // All lines start with a null direction, so each may be traced once in each direction.
      HashMap<LinePart, Boolean?> lines = new HashMap<LinePart, Boolean?>(this.lineTree.Count);
      foreach (BoundingBox<LinePart> lineBox in this.lineTree)
        lines.Add(lineBox.BoundedObject, null);

      //start to trace areas
      List<List<KeyValuePair<LinePart, Boolean>>> traces = this.TraceAreas(lines);

      List<List<Int32>> usedTraceAreas = new List<List<Int32>>();
      // usedTraceAreas receives, for each polygon, the indices of the traces that form its outer
      // ring and holes, in the same order as the polygons.
      Polygon2D[] polygons = AssemblePolygons(traces, usedTraceAreas);

      KeyValuePair<T, Polygon2D>[] results = new KeyValuePair<T, Polygon2D>[polygons.Length];
      for (Int32 i = 0; i < polygons.Length; i++)
      {
        // The key supplier is called once per polygon, in the order the polygons are returned.
        T key = getNextKey();
        List<Int32> tracedAreas = usedTraceAreas[i];
        for (Int32 j = 0; j < tracedAreas.Count; j++)
        {
          List<KeyValuePair<LinePart, Boolean>> trace = traces[tracedAreas[j]];
          for (Int32 l = 0; l < trace.Count; l++)
          {
            var edge = trace[l];
            this.manipulator.Put(ref edge.Key.KeysOnLine, key, this.comparer);
            // The key is written to the side that faces the traced area; a reversed walk has that
            // area on the right of the line.
            if (edge.Value)
              this.manipulator.Put(ref edge.Key.KeysRightSide, key, this.comparer);
            else
              this.manipulator.Put(ref edge.Key.KeysLeftSide, key, this.comparer);
          }
        }

        results[i] = new KeyValuePair<T, Polygon2D>(key, polygons[i]);
      }
      return results;
    }

    /// <summary>
    /// Calculates the union of all areas that contain all the provided keys.
    /// </summary>
    /// <param name="keys">the keys to use to find the areas</param>
    /// <exception cref="ArgumentNullException">thrown when <paramref name="keys"/> is null</exception>
    public Polygon2D[] CalculateUnionAreas(ICollection<T> keys)
    {
      if (keys == null)
        throw new ArgumentNullException("keys");

      //create a one element array containing a new instance of HashSet<T> filles with keys
      HashSet<T>[] keySets = [ keys is HashSet<T> set ? set : HashSet<T>.Items(this.comparer, keys) ];
      return CalculateAreasForKeys(keySets, null);
    }
    /// <summary>
    /// Calculates the intersection of all areas that contain each key of the input keys respectively<br/>
    /// (e.g. with input keys {A,B,C} it returns the result of all those areas with a key of (A and B and C))
    /// </summary>
    /// <param name="keys">the keys to use to find the areas</param>
    /// <exception cref="ArgumentNullException">thrown when <paramref name="keys"/> is null</exception>
    public Polygon2D[] CalculateIntersectionAreas(ICollection<T> keys)
    {
      if (keys == null)
        throw new ArgumentNullException("keys");

      // One set per key means an area must carry every key, which gives the intersection; an empty
      // collection gives no sets at all.
      HashSet<T>[] keySets = new HashSet<T>[keys.Count];
      Int32 i = 0;
      //create a new instance of HashSet<T> containing a key for each provided key respectively
      foreach (T key in keys)
      {
        HashSet<T> set = new HashSet<T>(this.comparer);
        set.Add(key);
        keySets[i++] = set;
      }
      return CalculateAreasForKeys(keySets, null);
    }

    /// <summary>
    /// Calculates the differencein form of (all areas that contain any key of keysInclude) minus (the areas that contain any key of keysExclude).
    /// </summary>
    /// <param name="keysInclude">all areas with any of these keys will be added to the result</param>
    /// <param name="keysExclude">all areas with any of these keys will be removed from the result. if null or empty behavior is equal to method <see cref="CalculateUnionAreas(ICollection{T})"/></param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="keysInclude"/> is null</exception>
    public Polygon2D[] CalculateDifferenceAreas(ICollection<T> keysInclude, ICollection<T> keysExclude)
    {
      if (keysInclude == null)
        throw new ArgumentNullException("keysInclude");

      // Without exclusions the difference is the same as the union.
      if (keysExclude == null || keysExclude.Count == 0)
        return CalculateUnionAreas(keysInclude);

      HashSet<T>[] includeSets = new HashSet<T>[1];
      // A HashSet passed in is used as it is, so its own comparer is used for lookups instead of
      // the partition comparer.
      includeSets[0] = keysInclude as HashSet<T> ?? HashSet<T>.Items(this.comparer, keysInclude);
      HashSet<T>[] excludeSets = new HashSet<T>[1];
      excludeSets[0] = keysExclude as HashSet<T> ?? HashSet<T>.Items(this.comparer, keysExclude);
      return CalculateAreasForKeys(includeSets, excludeSets);
    }
    
    /// <summary>
    /// Calculates the area based on an array of "AND"-groups. Header method that performs some conversions.
    /// </summary>
    /// <param name="presentCollections">all area must contain an edge with keys of each collection in this collection. may not be null</param>
    /// <param name="absentCollections">all area must not contain an edge with any key of each collection in this collection</param>
    /// <exception cref="ArgumentNullException">If <paramref name="presentCollections"/> is null</exception>
    public Polygon2D[] CalculateAreasForKeys(ICollection<ICollection<T>> presentCollections, ICollection<ICollection<T>> absentCollections)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      this.ConvertCollectionsToSets(presentCollections, absentCollections, out HashSet<T>[] presentSets, out HashSet<T>[] absentSets);
      return this.CalculateAreasForKeys(presentSets, absentSets);
    }
    /// <summary>
    /// Calculates the area based on multidimensional arrays of "AND"-Groups. Calculation method.
    /// </summary>
    /// <param name="presentCollections">all area must contain an edge with keys of each collection in this collection. may not be null</param>
    /// <param name="absentCollections">all area must not contain an edge with any key of each collection in this collection</param>
    /// <exception cref="ArgumentNullException">If <paramref name="presentCollections"/> is null</exception>
    public Polygon2D[] CalculateAreasForKeys(HashSet<T>[] presentCollections, HashSet<T>[] absentCollections = null)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      // A line is used only when exactly one of its sides passes the key test, so that it lies on
      // the border of the result.
      var lines = FindLinesForAreaTracing(presentCollections, absentCollections);

      //start to trace areas
      List<List<KeyValuePair<LinePart, Boolean>>> traces = this.TraceAreas(lines);
      // Null is passed because the traces are not needed once the polygons are built.
      return AssemblePolygons(traces, null);
    }

    /// <summary>
    /// Calculates the lines representing the union of all areas that each contain all the provided keys respectively.
    /// </summary>
    /// <param name="keys">the keys to use to find the areas</param>
    /// <param name="includeLinesInAreas">whether to include lines that are part of a valid surface on one side in any returned <see cref="Line2D"/></param>
    /// <exception cref="ArgumentNullException">If <paramref name="keys"/> is null.</exception>
    public Line2D[] CalculateUnionLines(ICollection<T> keys, Boolean includeLinesInAreas)
    {
      if (keys == null)
        throw new ArgumentNullException("keys");

      // A single set means a line passes when it carries any of the given keys.
      HashSet<T>[] keySets = [ keys is HashSet<T> set ? set : HashSet<T>.Items(this.comparer, keys) ];

      return this.CalculateLinesForKeys(keySets, null, includeLinesInAreas);
    }

    /// <summary>
    /// Calculates the lines representing the intersection of all areas that the keys separately are part of.
    /// </summary>
    /// <param name="keys">the keys to use to find the areas</param>
    /// <param name="includeLinesInAreas">whether to include lines that are part of a valid surface on one side in any returned <see cref="Line2D"/></param>
    /// <exception cref="ArgumentNullException">If <paramref name="keys"/> is null.</exception>
    public Line2D[] CalculateIntersectionLines(ICollection<T> keys, Boolean includeLinesInAreas = false)
    {
      if (keys == null)
        throw new ArgumentNullException("keys");

      // One set per key requires a line to carry every given key.
      HashSet<T>[] keySets = new HashSet<T>[keys.Count];
      Int32 i = 0;
      foreach (T key in keys)
      {
        HashSet<T> set = new HashSet<T>(this.comparer);
        set.Add(key);
        keySets[i++] = set;
      }

      return this.CalculateLinesForKeys(keySets, null, includeLinesInAreas);
    }

    /// <summary>
    /// Gets the lines represending the difference of all areas that contain any key in <paramref name="keysInclude"/> MINUS the areas that
    /// contain any key in <paramref name="keysExclude"/>
    /// </summary>
    /// <param name="keysInclude">at least one of these keys must be in a <see cref="LinePart"/> to be considered in the result</param>
    /// <param name="keysExclude">no <see cref="LinePart"/> with any of these keys may be used in the result</param>
    /// <param name="includeLinesInAreas">whether to include lines that are part of a valid surface on one side in any returned <see cref="Line2D"/></param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="keysInclude"/> is null.</exception>
    public Line2D[] CalculateDifferenceLines(ICollection<T> keysInclude, ICollection<T> keysExclude, Boolean includeLinesInAreas = false)
    {
      if (keysInclude == null)
        throw new ArgumentNullException("keysInclude");

      // Without exclusions the difference is the same as the union.
      if (keysExclude == null || keysExclude.Count == 0)
        return this.CalculateUnionLines(keysInclude, includeLinesInAreas);

      HashSet<T>[] includeSets = new HashSet<T>[1];
      includeSets[0] = keysInclude as HashSet<T> ?? HashSet<T>.Items(this.comparer, keysInclude);
      HashSet<T>[] excludeSets = new HashSet<T>[1];
      excludeSets[0] = keysExclude as HashSet<T> ?? HashSet<T>.Items(this.comparer, keysExclude);

      return this.CalculateLinesForKeys(includeSets, excludeSets, includeLinesInAreas);
    }

    /// <summary>
    /// Gets the lines representing the surface boundaries for the surface matching the provided keys.<br/>
    /// This is a header method that performs some conversions.
    /// </summary>
    /// <param name="presentCollections">a <see cref="LinePart"/> must have an edges with a key of each collection in this collection in the area to select it. may not be null</param>
    /// <param name="absentCollections">surfaces that have any of these keys will <b>not</b> be included</param>
    /// <param name="includeLinesInAreas">whether to include lines that are part of a valid surface on one side in any returned <see cref="Line2D"/></param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="presentCollections"/> is null</exception>
    public Line2D[] CalculateLinesForKeys(ICollection<ICollection<T>> presentCollections, ICollection<ICollection<T>> absentCollections
      , Boolean includeLinesInAreas)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      this.ConvertCollectionsToSets(presentCollections, absentCollections, out HashSet<T>[] presentSets, out HashSet<T>[] absentSets);
      return this.CalculateLinesForKeys(presentSets, absentSets, includeLinesInAreas);
    }
    /// <summary>
    /// Gets the lines representing the surface boundaries for the surface matching the provided keys.<br/>
    /// calculation method
    /// </summary>
    /// <param name="presentCollections">a <see cref="LinePart"/> must have an edges with a key of each collection in this collection in the area to select it. may not be null</param>
    /// <param name="absentCollections">surfaces that have any of these keys will <b>not</b> be included</param>
    /// <param name="includeLinesInAreas">whether to include lines that are part of a valid surface on one side in any returned <see cref="Line2D"/></param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="presentCollections"/> is null</exception>
    public Line2D[] CalculateLinesForKeys(HashSet<T>[] presentCollections, HashSet<T>[] absentCollections, Boolean includeLinesInAreas)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      // Lines are chosen by their on-line keys, and lines that border a passing area are only
      // included on request.
      var lines = FindLinesForLineTracing(presentCollections, absentCollections, includeLinesInAreas);

      //trace lines
      List<List<KeyValuePair<LinePart, Boolean>>> traces = this.TraceLines(lines);
      // Each trace becomes one line, even if it is open.
      Line2D[] results = new Line2D[traces.Count];
      for (Int32 i = 0; i < traces.Count; i++)
        results[i] = AssembleLine(traces[i]);
      return results;
    }

    /// <summary>
    /// Returns all (unique) points where at least a unique pair of intersectiong lines (each having one of the keys in param keys) is located.<br/>
    /// Here unique means that only the most outer points will be returned - similar to CalculateUnionLine only without the inner points
    /// </summary>
    /// <param name="keys">the keys to use to find the areas</param>
    /// <exception cref="ArgumentNullException">If <paramref name="keys"/> is null.</exception>
    public Point2D[] CalculateIntersectionPoints(ICollection<T> keys)
    {
      if (keys == null)
        throw new ArgumentNullException("keys");

      // Keys are gathered with the partition comparer, so duplicates in the input count only once.
      HashSet<T> allKeys = HashSet<T>.Items(this.comparer, keys);
      List<Point2D> outerPoints = new List<Point2D>();

      foreach (KeyValuePair<Point2D, List<OutgoingLine>> pointInfo in analyzedPoints)
      {
        List<OutgoingLine> outgoingLines = pointInfo.Value;

        //lines where all keys are on the line itself are considered not to make a difference
        Boolean ignore = false;
        for (Int32 i = 0; i < outgoingLines.Count; i++)
        {
          LinePart line = outgoingLines[i].Line;
          // A line that already carries every requested key on itself covers the whole selection,
          // so the point is skipped. The count check is a quick test before the full comparison.
          if (this.manipulator.Count(line.KeysOnLine) >= keys.Count)
          {
            Boolean set = false;
            foreach (T key in keys)
            {
              if (!this.manipulator.Contains(line.KeysOnLine, key, this.comparer))
              {
                set = true;
                break;
              }
            }
            if (!set)
            {
              ignore = true;
              break;
            }
          }
        }
        if (ignore)
          continue;

        var restKeys = new HashSet<T>(this.comparer);

        Boolean addAnalyzedPoint = false;
        // The point is kept once the union of the on-line keys over all lines at the point covers
        // every requested key, for example one line with A and another with B when the keys are A
        // and B.
        for (Int32 i = 0; i < outgoingLines.Count; i++)
        {
          LinePart line = outgoingLines[i].Line;

          foreach (T key in allKeys)
          {
            // Put returns true only for a key not seen before, so the count reaches the total only
            // when every distinct key has been found.
            if (this.manipulator.Contains(line.KeysOnLine, key, this.comparer) && restKeys.Put(key) && restKeys.Count == allKeys.Count)
            {
              addAnalyzedPoint = true;
              break;
            }
          }

          if (addAnalyzedPoint)
          {
            outerPoints.Add(pointInfo.Key);
            break;
          }
        }
      }

      return outerPoints.ToArray();
    }

    /// <summary>
    /// This method removes unnecessary lines and points that result from using methods like SplitPolygons and CalculatePolygons.<br/>
    /// Calculate-Methods do not have a problem because they do not create new instances of lines in the tree.
    /// </summary>
    /// <param name="presentCollections">a <see cref="LinePart"/> must have edges on either side with a key of each collection in this collection to be kept</param>
    /// <param name="absentCollections">a <see cref="LinePart"/> with any of these keys will be removed</param>
    /// <param name="keepLinesInsideAreas">a <see cref="LinePart"/> that has a key of those in <paramref name="presentCollections"/> on its surface will always be kept in the partition</param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="presentCollections"/> is null</exception>
    public void CleanUp(ICollection<ICollection<T>> presentCollections, ICollection<ICollection<T>> absentCollections, Boolean keepLinesInsideAreas)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      this.ConvertCollectionsToSets(presentCollections, absentCollections, out HashSet<T>[] presentSets, out HashSet<T>[] absentSets);
      this.CleanUp(presentSets, absentSets, keepLinesInsideAreas);
    }
    /// <summary>
    /// This method removes unnecessary lines and points that result from using methods like SplitPolygons and CalculatePolygons.<br/>
    /// Calculate-Methods do not have a problem because they do not create new instances of lines in the tree.
    /// </summary>
    /// <param name="presentCollections">a <see cref="LinePart"/> must have edges on either side with a key of each collection in this collection to be kept</param>
    /// <param name="absentCollections">a <see cref="LinePart"/> with any of these keys will be removed</param>
    /// <param name="keepLinesInsideAreas">a <see cref="LinePart"/> that has a key of those in <paramref name="presentCollections"/> on its surface will always be kept in the partition</param>
    /// <exception cref="ArgumentNullException">thrown if <paramref name="presentCollections"/> is null</exception>
    public void CleanUp(HashSet<T>[] presentCollections, HashSet<T>[] absentCollections, Boolean keepLinesInsideAreas)
    {
      if (presentCollections == null)
        throw new ArgumentNullException("presentCollections");

      // Lines to remove are collected first, because the tree cannot be changed while it is being
      // iterated.
      List<BoundingBox<LinePart>> boxesToRemove = new List<BoundingBox<LinePart>>();
      foreach (BoundingBox<LinePart> lineBox in this.lineTree)
      {
        LinePart line = lineBox.BoundedObject;
        Boolean interiourKeysPass = CheckKeys(line.KeysOnLine, presentCollections, absentCollections);
        if (interiourKeysPass && keepLinesInsideAreas)
          //in this case the line shall be kept so do there is nothing left to do.
          continue;

        Boolean leftKeysPass = CheckKeys(line.KeysLeftSide, presentCollections, absentCollections);
        Boolean rightKeysPass = CheckKeys(line.KeysRightSide, presentCollections, absentCollections);

        // A line is kept when its two sides differ, or when only the line itself passes while both
        // sides fail; lines with equal sides that do not add anything of their own are removed.
        if (leftKeysPass == rightKeysPass && (!interiourKeysPass || leftKeysPass))
          //this means that the line is unnecessary
          boxesToRemove.Add(lineBox);
      }

      if (boxesToRemove.Count != 0)
      {
        HashSet<Point2D> editedPoints = new HashSet<Point2D>();

        //remove unnecessary lines from tree
        foreach (BoundingBox<LinePart> lineBox in boxesToRemove)
        {
          // The line is deleted through its stored box, so the tree entry that was found is the
          // one removed.
          this.lineTree.Delete(lineBox);
          LinePart line = lineBox.BoundedObject;
          //also remove those lines from "analyzedPoints", the Point2D keys in it will not be removed unless there is no other line attached to it
          RemoveFromAnalyzedPoints(line, true);
          RemoveFromAnalyzedPoints(line, false);
          editedPoints.Put(line.Geometry.Start);
          editedPoints.Put(line.Geometry.End);
        }

        //try join possible end points of remaining lines again
        foreach (Point2D editedPoint in editedPoints)
          this.TryJoinExistingLines(editedPoint);
      }
    }

    /// <summary>
    /// Gets the current count of line fragments in this partition since the last clean up.<br/>
    /// In general one fragment represents one part of one line which could only be part of a greater figure<br/>
    /// Thus the empty partition has no line fragments.
    /// </summary>
    public Int32 FragmentCount
    {
      get
      {
        // This count is the number of line parts in the tree, not the number of shapes that were
        // added.
        return this.lineTree.Count;
      }
    }

    #endregion

  }
}
