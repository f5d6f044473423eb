using System;
using System.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.PlaneGeometry
{
  using Autodesk.Map.IM.Collections.Generic;

  public partial class PlanePartition<T>
  {
    /// <summary>
    /// used to find out which lines from <see cref="LineSegmentInteraction"/> (which is known to be an real interaction of the object <paramref name="first"/> by line segment
    /// analysis) are false positives due to touching line within one line at at stitching point or due to creation issues
    /// </summary>
    private void FilterInteractions(Line2D first, Line2D second, List<LineSegmentInteraction> interactions)
    {
      //go through list in reverse to be able to remove found invalid interactions
      for (Int32 i = interactions.Count - 1; i >= 0; i--)
      {
        LineSegmentInteraction interaction = interactions[i];
        // Each branch below handles one way the two segments can meet at the location: start at
        // start, start at end, end at end, or end at start.
        if (interaction.Location.Equals(interaction.FirstSegment.Start))
        {
          if (interaction.Location.Equals(interaction.SecondSegment.Start))
          {
            Int32 firstIndex = this.FindSegment(first, interaction.FirstSegment);
            // At index zero there is no previous segment, so the interaction cannot be recognised
            // as a shared run and is kept.
            if (firstIndex == 0)
              //there is no previous segment to compare with
              continue;

            Int32 secondIndex = this.FindSegment(second, interaction.SecondSegment);
            if (secondIndex == 0)
              //there is no previous segment to compare with
              continue;

            if (interaction.FirstSegment.Equals(interaction.SecondSegment))
            {
              // Two equal segments whose previous segments are also equal form one congruent run,
              // so no split is needed here.
              if (first[firstIndex - 1].Equals(second[secondIndex - 1]))
                //lines at this point are no real interaction
                interactions.RemoveAt(i);
            }
            else if (interaction.FirstSegment.ReverseEquals(second[secondIndex - 1]) && interaction.SecondSegment.ReverseEquals(first[firstIndex - 1]))
              //lines at this point are no real interaction
              interactions.RemoveAt(i);
          }
          else if (interaction.Location.Equals(interaction.SecondSegment.End))
          {
            Int32 firstIndex = this.FindSegment(first, interaction.FirstSegment);
            if (firstIndex == 0)
              //there is no previous segment to compare with
              continue;

            Int32 secondIndex = this.FindSegment(second, interaction.SecondSegment);
            // At the end of the second line there is no following segment to compare, so the
            // interaction is kept.
            if (secondIndex == second.Count - 1)
              //there is no next segment to compare with
              continue;

            if (interaction.FirstSegment.ReverseEquals(interaction.SecondSegment))
            {
              // The segments are reversed copies of each other, and so are their neighbours on the
              // other side of the point, so the lines run along each other.
              if (first[firstIndex - 1].ReverseEquals(second[secondIndex + 1]))
                //lines at this point are no real interaction
                interactions.RemoveAt(i);
            }
            else if (interaction.FirstSegment.Equals(second[secondIndex + 1]) && interaction.SecondSegment.Equals(first[firstIndex - 1]))
              //lines at this point are no real interaction
              interactions.RemoveAt(i);
          }
        }
        else if (interaction.Location.Equals(interaction.FirstSegment.End))
        {
          if (interaction.Location.Equals(interaction.SecondSegment.End))
          {
            Int32 firstIndex = this.FindSegment(first, interaction.FirstSegment);
            if (firstIndex == first.Count - 1)
              //there is no next segment to compare with
              continue;

            Int32 secondIndex = this.FindSegment(second, interaction.SecondSegment);
            if (secondIndex == second.Count - 1)
              //there is no next segment to compare with
              continue;

            if (interaction.FirstSegment.Equals(interaction.SecondSegment))
            {
              if (first[firstIndex + 1].Equals(second[secondIndex + 1]))
                //lines at this point are no real interaction
                interactions.RemoveAt(i);
            }
            else if (interaction.FirstSegment.ReverseEquals(second[secondIndex + 1]) && interaction.SecondSegment.ReverseEquals(first[firstIndex + 1]))
              //lines at this point are no real interaction
              interactions.RemoveAt(i);
          }
          else if (interaction.Location.Equals(interaction.SecondSegment.Start))
          {
            Int32 firstIndex = this.FindSegment(first, interaction.FirstSegment);
            if (firstIndex == first.Count - 1)
              //there is no next segment to compare with
              continue;

            Int32 secondIndex = this.FindSegment(second, interaction.SecondSegment);
            if (secondIndex == 0)
              //there is no previous segment to compare with
              continue;

            if (interaction.FirstSegment.ReverseEquals(interaction.SecondSegment))
            {
              if (first[firstIndex + 1].ReverseEquals(second[secondIndex - 1]))
                //lines at this point are no real interaction
                interactions.RemoveAt(i);
            }
            else if (interaction.FirstSegment.Equals(second[secondIndex - 1]) && interaction.SecondSegment.Equals(first[firstIndex + 1]))
              //lines at this point are no real interaction
              interactions.RemoveAt(i);
          }
        }
        else if (!interaction.Location.Equals(interaction.SecondSegment.Start) && !interaction.Location.Equals(interaction.SecondSegment.End)
          && (interaction.FirstSegment.Equals(interaction.SecondSegment) || interaction.FirstSegment.ReverseEquals(interaction.SecondSegment)))
          interactions.RemoveAt(i);
      }
    }
    /// <summary>
    /// Returns the index of the very same segment instance within <paramref name="line"/> or -1 if the instance is not part of it.
    /// </summary>
    private Int32 FindSegment(Line2D line, LineSegment2D segment)
    {
      for (Int32 i = 0; i < line.Count; i++)
      {
        // The comparison is by reference, because interactions refer to the exact segment
        // instances of the line.
        if ((Object)segment == line[i])
          return i;
      }
      return -1;
    }

    /// <summary>
    /// Splits a line existing in the tree at the provided interactions and replaces it by its parts
    /// </summary>
    /// <param name="existingBox">the existing line in the tree of which to use the bounding box</param>
    /// <param name="interactions">the interactions with the line to insert</param>
    private void SplitExistingLine(BoundingBox<LinePart> existingBox, List<LineSegmentInteraction> interactions)
    {
      LinePart existingLine = existingBox.BoundedObject;
      // The existing line is split at the SecondSegment of each interaction, because the new line
      // was passed as the first line.
      List<Line2D> generatedLines = PlanePartition<T>.SplitLine(existingLine.Geometry, interactions, false);
      // Reference equality shows that SplitLine returned the line unchanged.
      if (generatedLines.Count == 1 && existingLine.Geometry == generatedLines[0])
        //no split necessary because no interactions existed
        return;

      // The old entry is removed before its pieces are inserted, so the tree never holds the old
      // line and its pieces at once.
      this.lineTree.Delete(existingBox);

      //adjust all references of the objects formerly stored in lineTree
      Byte outgoingChange = 0; //0 = no point updated, 1 = first point updated, 2 = second point updated, 3 = both points updated
      Boolean keysSet = false;
      List<BoundingBox<LinePart>> treeResult = new List<BoundingBox<LinePart>>();
      for (Int32 i = 0; i < generatedLines.Count; i++)
      {
        LinePart newEntry = new LinePart(generatedLines[i], null, null, null);
        BoundingBox<LinePart> lineBox = newEntry.CalculateBoundingBox();

        // A piece may coincide with a line that is already in the tree; that line is found by its
        // exact box.
        this.lineTree.EqualTo(lineBox, treeResult);
        Boolean alreadyInTree = false;
        foreach (BoundingBox<LinePart> box in treeResult)
        {
          LinePart existingEntry = box.BoundedObject;
          if (OutgoingLine.IsGeometryEqual(newEntry.Geometry, existingEntry.Geometry, false))
          {
            //merge keys into the line already in the tree
            MergeKeys(ref existingEntry.KeysLeftSide, ref existingEntry.KeysOnLine, ref existingEntry.KeysRightSide,
              existingLine.KeysLeftSide, existingLine.KeysOnLine, existingLine.KeysRightSide);
            alreadyInTree = true;
            break;
          }
          else if (OutgoingLine.IsGeometryEqual(newEntry.Geometry, existingEntry.Geometry, true))
          {
            //merge keys into the line already in the tree
            MergeKeys(ref existingEntry.KeysLeftSide, ref existingEntry.KeysOnLine, ref existingEntry.KeysRightSide,
              existingLine.KeysRightSide, existingLine.KeysOnLine, existingLine.KeysLeftSide);
            alreadyInTree = true;
            break;
          }
        }
        // The result list is reused for the next piece, so it must be emptied first.
        treeResult.Clear();

        if (!alreadyInTree)
        {
          // The first new piece takes over the old containers and later pieces get clones, so no
          // two lines share a container.
          if (keysSet)
          {
            newEntry.KeysOnLine = this.manipulator.CloneContainer(existingLine.KeysOnLine);
            newEntry.KeysLeftSide = this.manipulator.CloneContainer(existingLine.KeysLeftSide);
            newEntry.KeysRightSide = this.manipulator.CloneContainer(existingLine.KeysRightSide);
          }
          else
          {
            newEntry.KeysOnLine = existingLine.KeysOnLine;
            newEntry.KeysLeftSide = existingLine.KeysLeftSide;
            newEntry.KeysRightSide = existingLine.KeysRightSide;
            keysSet = true;
          }

          this.lineTree.Insert(lineBox);

          // The keys are already set, so registering the end points must not overwrite them.
          Boolean keysAreSet = true;
          // The old line is replaced at its start point by the piece that starts there, and at its
          // end point by the piece that ends there.
          outgoingChange |= this.UpdateAnalyzedPoints(newEntry, existingLine, false, ref keysAreSet);
        }
      }
      // An end of the old line that no piece took over is removed from the map directly.
      if ((outgoingChange & 1) == 0)
        RemoveFromAnalyzedPoints(existingLine, true);
      if ((outgoingChange & 2) == 0)
        RemoveFromAnalyzedPoints(existingLine, false);
    }

    /// <summary>
    /// Splits the line at the locations of the provided interactions
    /// </summary>
    private static List<Line2D> SplitLine(Line2D line, List<LineSegmentInteraction> interactions, Boolean useFirstSegment)
    {
      List<Line2D> generatedLines = new List<Line2D>();

      // Without interactions the same instance is returned, which callers use to detect that no
      // split happened.
      if (interactions.Count == 0)
      {
        generatedLines.Add(line);
        return generatedLines;
      }

      // Split points are grouped per segment instance, and duplicate locations collapse into one.
      MultiHashMap<LineSegment2D, Point2D, HashSet<Point2D>> splitPoints = new MultiHashMap<LineSegment2D, Point2D, HashSet<Point2D>>(
        EqualityComparers.ReferenceEqualityComparer<LineSegment2D>.Instance,
        ContainerManipulators.HashSetManipulator<Point2D>.Instance,
        EqualityComparers.DefaultEqualityComparer<Point2D>.Instance);

      //collect the split points for each segment instance of the line
      foreach (LineSegmentInteraction interaction in interactions)
      {
        splitPoints.PutValue(useFirstSegment ? interaction.FirstSegment : interaction.SecondSegment, interaction.Location);
      }

      // An open line starts connected; a loop stays disconnected unless it is split at its start
      // point, in which case the tail is joined with the first piece at the end.
      Boolean connected = !line.IsLoop;
      List<LineSegment2D> currentLine = [];
      ICollection<Point2D> points = null;
      for (Int32 i = 0; i < line.Count; i++)
      {
        LineSegment2D segment = line[i];

        if (splitPoints.TryGetValue(segment, out points))
        {
          // Split points have to be processed in order along the segment, because each split takes
          // the head off what is left of the segment.
          if (points.Count > 1)
          {
            //sort the points by their position along the segment
            Point2D[] pts = new Point2D[points.Count];
            points.CopyTo(pts, 0);

            Point2D start = segment.Start;
            Point2D end = segment.End;
            switch (segment.SegmentType)
            {
              case SegmentType.StraightSegment:
                //vector of the segment
                Vector2D startEnd = new Vector2D(start, end);

                //and sort by the projection on that vector
                Array.Sort(pts, (Point2D p, Point2D q) =>
                {
                  if (p.Equals(q))
                    return 0;
                  // The start comes first and the end comes last, whatever the projection of the
                  // other point gives.
                  if (p.Equals(start) || q.Equals(end))
                    return -1;
                  if (p.Equals(end) || q.Equals(start))
                    return 1;
                  //because the segment is straight the dot product of the vector q->p with the vector startEnd
                  //is positive if p lies behind q and negative if p lies before q
                  Vector2D pq = new Vector2D(q, p);
                  // The sign of the projection on the segment direction orders the two points. For
                  // example, with the segment running from (0,0) to (10,0), the point (7,0) has
                  // the positive value 4 compared with (3,0) and so comes after it.
                  return Math.Sign(pq.DotProduct(startEnd));
                });
                break;
              case SegmentType.ArcSegment:
                ArcSegment2D arc = (ArcSegment2D)segment;
                Vector2D centerToStart = new Vector2D(arc.Circle.Center, start); //used for comparer reference
                Array.Sort(pts, (Point2D p, Point2D q) =>
                {
                  if (p.Equals(q))
                    return 0;
                  if (p.Equals(start) || q.Equals(end))
                    return -1;
                  if (p.Equals(end) || q.Equals(start))
                    return 1;
                  //this is non trivial case where we need to determine which of the both
                  //points lies before on the line.
                  Vector2D centerToP = new Vector2D(arc.Circle.Center, p);
                  Vector2D centerToQ = new Vector2D(arc.Circle.Center, q);
                  // The sign of the cross product tells on which side of the axis from the center
                  // through the start each point lies.
                  Int32 orderP = Math.Sign(centerToStart.CrossProduct(centerToP));
                  Int32 orderQ = Math.Sign(centerToStart.CrossProduct(centerToQ));
                  if (orderP == 0 && orderQ == 0)
                  {
                    //points are aligned with the start and the center, so the nearer point to the start comes first
                    if (start.SquaredDistanceTo(p) < start.SquaredDistanceTo(q))
                      return -1;
                    else
                      return 1;
                  }

                  // On opposite sides of the axis the point on the side the arc turns to first
                  // comes earlier; the clockwise flag flips that choice.
                  if (orderP == -orderQ)
                    //points are on different sides of the start-center axis
                    return orderP > 0 ^ arc.Clockwise ? -1 : 1;

                  // On the same side, the cross product between the two center directions orders
                  // them, again flipped for clockwise arcs.
                  return Math.Sign(centerToP.CrossProduct(centerToQ)) > 0 ^ arc.Clockwise ? -1 : 1;
                });
                break;
              default:
                throw new NotImplementedException();
            }
            // The sorted array is used instead of the set, so the points are read in order.
            points = pts; //we will not modify them so we can assign them as single collection object whatever the type was
          }

          foreach (Point2D pt in points)
          {
            //now iterate over the points in the right order
            if (pt.Equals(segment.Start))
            {
              // A split at the start of the line only tells that the line does not have to wrap
              // around; it starts no piece.
              if (i == 0 && pt.Equals(line.Start))
              {
                //the line is split at its start point
                connected = true;
                continue;
              }
              else if (currentLine.Count != 0)
              {
                //close the line collected so far
                generatedLines.Add(new Line2D(currentLine.ToArray()));
                currentLine.Clear();
                continue;
              }
              continue;
            }
            else if (pt.Equals(segment.End))
            {
              // A split at the end of the line is left for the code after the loop, which closes
              // the last piece.
              if (i == (line.Count - 1) && pt.Equals(line.End))
              {
                //the line is split at its end point
                connected = true;
                continue;
              }
              else
              {
                currentLine.Add(segment);
                generatedLines.Add(new Line2D(currentLine.ToArray()));
                currentLine.Clear();
                // Null marks the segment as fully used, so it is not added again after the loop.
                segment = null; //the segment has been added completely
              }
            }
            else
            {
              LineSegment2D splittedHead;
              // The segment is split at the point; the head closes the current piece and the tail
              // becomes the segment that later points are cut from.
              segment.GetSplit(pt, out splittedHead, out segment);
              currentLine.Add(splittedHead);
              generatedLines.Add(new Line2D(currentLine.ToArray()));
              currentLine.Clear();
            }
          }
        }

        if (segment != null) //there was no split at the end of the segment so add it
          currentLine.Add(segment);
      }

      // When no piece was produced, the input line is returned as its single part.
      if (generatedLines.Count == 0)
        generatedLines.Add(line);
      else if (connected)
        generatedLines.Add(new Line2D(currentLine.ToArray()));
      else
        generatedLines[0] = new Line2D(currentLine.ToArray()).GetAppended(generatedLines[0]);

      return generatedLines;
    }
    /// <summary>
    /// merges left, right and on line keys with the respective other key container.<br/>
    /// the passes the values back by ref.
    /// </summary>
    /// <param name="keysLeftSide">changed to contain the merged left keys</param>
    /// <param name="keysOnLine">changed to contain the merged keys on the line</param>
    /// <param name="keysRightSide">changed to contain the merged right keys</param>
    /// <param name="otherKeysLeftSide">other left keys</param>
    /// <param name="otherKeysOnLine">other keys on the line</param>
    /// <param name="otherKeysRightSide">other right keys</param>
    private void MergeKeys(ref Object keysLeftSide, ref Object keysOnLine, ref Object keysRightSide, Object otherKeysLeftSide, Object otherKeysOnLine, Object otherKeysRightSide)
    {
      // The results are built from copies of the other line's side keys, so the other line's
      // containers are never changed.
      Object union = this.manipulator.CloneContainer(otherKeysLeftSide);
      Object anti = this.manipulator.CloneContainer(otherKeysRightSide);
      //keys that one line has on one side only are removed from the opposite side of the other line
      using (IEnumerator<T> keys = this.manipulator.GetEnumerator(keysLeftSide))
      {
        while (keys.MoveNext())
        {
          if (!this.manipulator.Contains(keysRightSide, keys.Current, this.comparer))
            this.manipulator.Remove(ref anti, keys.Current, this.comparer);
        }
      }
      using (IEnumerator<T> keys = this.manipulator.GetEnumerator(keysRightSide))
      {
        while (keys.MoveNext())
        {
          if (!this.manipulator.Contains(keysLeftSide, keys.Current, this.comparer))
            this.manipulator.Remove(ref union, keys.Current, this.comparer);
        }
      }
      // The same rule in the other direction: keys that the other line has on one side only are
      // removed from this line's opposite side.
      using (IEnumerator<T> keys = this.manipulator.GetEnumerator(otherKeysLeftSide))
      {
        while (keys.MoveNext())
        {
          if (!this.manipulator.Contains(otherKeysRightSide, keys.Current, this.comparer))
            this.manipulator.Remove(ref keysRightSide, keys.Current, this.comparer);
        }
      }
      using (IEnumerator<T> keys = this.manipulator.GetEnumerator(otherKeysRightSide))
      {
        while (keys.MoveNext())
        {
          if (!this.manipulator.Contains(otherKeysLeftSide, keys.Current, this.comparer))
            this.manipulator.Remove(ref keysLeftSide, keys.Current, this.comparer);
        }
      }
      // The filtered copies are added back, and all keys on the other line itself are kept on this
      // line.
      this.manipulator.Put(ref keysLeftSide, this.manipulator.GetReadOnlyCollection(union), this.comparer);
      this.manipulator.Put(ref keysOnLine, this.manipulator.GetReadOnlyCollection(otherKeysOnLine), this.comparer);
      this.manipulator.Put(ref keysRightSide, this.manipulator.GetReadOnlyCollection(anti), this.comparer);
    }

    /// <summary>
    /// Used to connect two line into one if they have only themselves references at the provided "border" point.<br/>
    /// This is needed to simplify the result of for example calculate intersection keeping those border points where no simplification due to<br/>
    /// other lines is possible.
    /// </summary>
    private void TryJoinExistingLines(Point2D point)
    {
      //try to join two lines that have only each other in line with its respective keys
      if (!this.analyzedPoints.TryGetValue(point, out List<OutgoingLine> outgoingLines) || outgoingLines.Count != 2 || outgoingLines[0].Line == outgoingLines[1].Line)
        return;
      //mainLine ends at the point, revertLine starts at it
      LinePart mainLine, revertLine;
      // A reverted entry ends at the point and becomes the main line; a non-reverted entry starts
      // there and becomes the continuation.
      if (outgoingLines[0].RevertLine)
      {
        mainLine = outgoingLines[0].Line;
        if (outgoingLines[1].RevertLine)
        {
          // Both lines end at the point, so the second one is reversed, which swaps its sides; its
          // keys must match the main line with left and right exchanged.
          if (!(this.KeysEqual(mainLine.KeysOnLine, outgoingLines[1].Line.KeysOnLine) && this.KeysEqual(mainLine.KeysLeftSide, outgoingLines[1].Line.KeysRightSide)
            && this.KeysEqual(mainLine.KeysRightSide, outgoingLines[1].Line.KeysLeftSide)))
            return;

          // The reversed copy has swapped sides so that it runs on from the main line.
          revertLine = new LinePart(outgoingLines[1].Line.Geometry.GetReversed(), outgoingLines[1].Line.KeysOnLine, outgoingLines[1].Line.KeysRightSide, outgoingLines[1].Line.KeysLeftSide);
        }
        else
        {
          if (!(this.KeysEqual(mainLine.KeysOnLine, outgoingLines[1].Line.KeysOnLine) && this.KeysEqual(mainLine.KeysLeftSide, outgoingLines[1].Line.KeysLeftSide)
            && this.KeysEqual(mainLine.KeysRightSide, outgoingLines[1].Line.KeysRightSide)))
            return;

          revertLine = outgoingLines[1].Line;
        }
      }
      else
      {
        revertLine = outgoingLines[0].Line;
        if (outgoingLines[1].RevertLine)
        {
          if (!(this.KeysEqual(outgoingLines[1].Line.KeysOnLine, revertLine.KeysOnLine) && this.KeysEqual(outgoingLines[1].Line.KeysLeftSide, revertLine.KeysLeftSide)
            && this.KeysEqual(outgoingLines[1].Line.KeysRightSide, revertLine.KeysRightSide)))
            return;

          mainLine = outgoingLines[1].Line;
        }
        else
        {
          if (!(this.KeysEqual(outgoingLines[1].Line.KeysOnLine, revertLine.KeysOnLine) && this.KeysEqual(outgoingLines[1].Line.KeysLeftSide, revertLine.KeysRightSide)
            && this.KeysEqual(outgoingLines[1].Line.KeysRightSide, revertLine.KeysLeftSide)))
            return;

          // Both lines start at the point, so the second one is reversed to become the main line
          // that ends there.
          mainLine = new LinePart(outgoingLines[1].Line.Geometry.GetReversed(), outgoingLines[1].Line.KeysOnLine, outgoingLines[1].Line.KeysRightSide, outgoingLines[1].Line.KeysLeftSide);
        }
      }

      //left first
      List<LineSegment2D> segments = new List<LineSegment2D>(mainLine.Geometry.Count + revertLine.Geometry.Count);
      foreach (LineSegment2D segment in mainLine.Geometry)
        PlanePartition<T>.AddSegmentAndSimplify(segments, segment);
      //right second
      foreach (LineSegment2D segment in revertLine.Geometry)
        PlanePartition<T>.AddSegmentAndSimplify(segments, segment);

      // The joined line takes the main line's keys, which were found equal to the other line's
      // keys in this direction.
      LinePart replace = new LinePart(new Line2D(segments), mainLine.KeysOnLine, mainLine.KeysLeftSide, mainLine.KeysRightSide);

      //update dictionaries
      this.analyzedPoints.Delete(point);
      // The original line objects are removed, not the reversed copies, because the map refers to
      // the originals.
      RemoveFromAnalyzedPoints(outgoingLines[0].Line, outgoingLines[0].RevertLine);
      RemoveFromAnalyzedPoints(outgoingLines[1].Line, outgoingLines[1].RevertLine);

      Boolean setKeysIfPossible = true;
      this.UpdateAnalyzedPoints(replace, null, false, ref setKeysIfPossible);

      //replace lines in tree
      this.lineTree.Delete(outgoingLines[0].Line.CalculateBoundingBox());
      this.lineTree.Delete(outgoingLines[1].Line.CalculateBoundingBox());
      this.lineTree.Insert(replace.CalculateBoundingBox());
    }

    private Boolean KeysEqual(Object first, Object second)
    {
      // Counts are compared first, so containment in one direction is enough for set equality.
      if (this.manipulator.Count(first) != this.manipulator.Count(second))
        return false;

      using (IEnumerator<T> keys = this.manipulator.GetEnumerator(first))
      {
        while (keys.MoveNext())
        {
          if (!this.manipulator.Contains(second, keys.Current, this.comparer))
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Updates <see cref="analyzedPoints"/> with the new endpoint informations of the provided <paramref name="line"/>.
    /// </summary>
    /// <param name="line">the new line to use that will be stored in <see cref="analyzedPoints"/> as part of all points in match with the minus/plus direction of the line at its start and end</param>
    /// <param name="setKeysIfPossible">whether to determine the keys of <paramref name="line"/> using <see cref="analyzedPoints"/> so it inherits the same keys as its adjacent lines</param>
    /// <param name="toReplace">the existing reference to exchange with <paramref name="line"/> if they touch at one end point. If this parameter is null or both end points are unknown all possible end points will be updated</param>
    /// <param name="keysAreSet">used to set it to true if the keys were set using the provided adjcent lines and to analyze it as well if it was set already before calling this method</param>
    /// <returns>0 if no entry of <paramref name="toReplace"/> was replaced. else a bit field whether the start and/or the end key were already updated. (1 = first point updated, 2 = second point updated, 3 = both points updated)</returns>
    private Byte UpdateAnalyzedPoints(LinePart line, LinePart toReplace, Boolean setKeysIfPossible, ref Boolean keysAreSet)
    {
      Line2D geometry = line.Geometry;

      List<OutgoingLine> outgoingLines;
      Byte result = 0;
      // Replacement applies only when the new piece shares an end point with the line it replaces
      // and keeps the same direction there.
      if (toReplace != null)
      {
        if (line.Geometry.Start.Equals(toReplace.Geometry.Start))
        {
          if (this.analyzedPoints.TryGetValue(geometry.Start, out outgoingLines))
          {
            for (Int32 i = 0; i < outgoingLines.Count; i++)
            {
              if (!outgoingLines[i].RevertLine && outgoingLines[i].Line.Equals(toReplace))
              {
                // Keys are copied only from the line being replaced, and only if none were set
                // before.
                if (setKeysIfPossible && !keysAreSet)
                {
                  line.KeysLeftSide = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysLeftSide);
                  line.KeysOnLine = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysOnLine);
                  line.KeysRightSide = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysRightSide);
                  keysAreSet = true;
                }
                // The new entry takes the same slot, so the counterclockwise order at the point is
                // kept.
                outgoingLines[i] = new OutgoingLine(line, false);
                result |= 1;
                break;
              }
            }
          }
        }
        if (line.Geometry.End.Equals(toReplace.Geometry.End))
        {
          if (this.analyzedPoints.TryGetValue(geometry.End, out outgoingLines))
          {
            for (Int32 i = 0; i < outgoingLines.Count; i++)
            {
              if (outgoingLines[i].RevertLine && outgoingLines[i].Line.Equals(toReplace))
              {
                if (setKeysIfPossible && !keysAreSet)
                {
                  line.KeysLeftSide = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysLeftSide);
                  line.KeysOnLine = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysOnLine);
                  line.KeysRightSide = this.manipulator.CloneContainer(outgoingLines[i].Line.KeysRightSide);
                  keysAreSet = true;
                }
                outgoingLines[i] = new OutgoingLine(line, true);
                result |= 2;
                break;
              }
            }
          }
        }
      }

      // A loop that replaced nothing has both ends at one point, so it is registered there twice,
      // once for each direction.
      if (result == 0 && geometry.IsLoop)
      {
        //special loop case where start and end are the same point
        if (this.analyzedPoints.TryGetValue(geometry.Start, out outgoingLines))
        {
          this.AddOutgoingLine(outgoingLines, new OutgoingLine(line, false), setKeysIfPossible, ref keysAreSet);
          this.AddOutgoingLine(outgoingLines, new OutgoingLine(line, true), setKeysIfPossible, ref keysAreSet);
        }
        else
        {
          // The two entries of a new loop are added without any angle order, because there is
          // nothing else at the point.
          outgoingLines = [];
          this.analyzedPoints.Add(geometry.Start, outgoingLines);
          OutgoingLine forward = new OutgoingLine(line, false);
          OutgoingLine revert = new OutgoingLine(line, true);
          outgoingLines.Add(forward);
          outgoingLines.Add(revert);
        }
        return 0;
      }
      // Ends that were not replaced are inserted into the angle order of their point.
      if ((result & 1) == 0)
      {
        if (this.analyzedPoints.TryGetValue(geometry.Start, out outgoingLines))
        {
          this.AddOutgoingLine(outgoingLines, new OutgoingLine(line, false), setKeysIfPossible, ref keysAreSet);
        }
        else
        {
          outgoingLines = [];
          this.analyzedPoints.Add(geometry.Start, outgoingLines);
          outgoingLines.Add(new OutgoingLine(line, false));
        }
      }
      if ((result & 2) == 0)
      {
        if (this.analyzedPoints.TryGetValue(geometry.End, out outgoingLines))
        {
          this.AddOutgoingLine(outgoingLines, new OutgoingLine(line, true), setKeysIfPossible, ref keysAreSet);
        }
        else
        {
          outgoingLines = [];
          this.analyzedPoints.Add(geometry.End, outgoingLines);
          outgoingLines.Add(new OutgoingLine(line, true));
        }
      }
      return result;
    }

    /// <summary>
    /// Removes outgoing line of <paramref name="line"/> pointing with a direction inverted to <paramref name="atStartPoint"/><br/>
    /// to the start end of <paramref name="line"/>
    /// </summary>
    /// <param name="line">the <see cref="LinePart"/> to remove the <see cref="OutgoingLine"/> representing it from <see cref="analyzedPoints"/></param>
    /// <param name="atStartPoint">true to remove the <see cref="OutgoingLine"/> at <see cref="Line2D.Start"/> of <paramref name="line"/> such that <see cref="OutgoingLine.RevertLine"/> is false</param>
    private void RemoveFromAnalyzedPoints(LinePart line, Boolean atStartPoint)
    {
      Point2D point = atStartPoint ? line.Geometry.Start : line.Geometry.End;
      if (this.analyzedPoints.TryGetValue(point, out List<OutgoingLine> outgoings))
      {
        for (Int32 i = 0; i < outgoings.Count; i++)
        {
          // The start of a line is stored as not reverted and its end as reverted, so the
          // direction flag picks out the right entry.
          if (outgoings[i].RevertLine != atStartPoint && outgoings[i].Line == line)
          {
            // An entry list that would become empty is removed together with its point.
            if (outgoings.Count == 1)
              this.analyzedPoints.Remove(point);
            else
              outgoings.RemoveAt(i);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Adds a line to the <see cref="List{OutgoingLine}"/> at the correct (counter clockwise in order) position
    /// </summary>
    private void AddOutgoingLine(List<OutgoingLine> outgoingLines, OutgoingLine outgoing, Boolean setKeysIfPossible, ref Boolean keysAreSet)
    {
      // With fewer than two lines the angle order cannot be wrong, so the line is appended.
      if (outgoingLines.Count < 2)
      {
        // With one neighbour, a line that has no keys yet inherits that neighbour's left side.
        if (outgoingLines.Count == 1 & setKeysIfPossible && !keysAreSet)
        {
          Object keys = outgoingLines[0].Line.KeysLeftSide;
          outgoing.Line.KeysLeftSide = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysOnLine = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysRightSide = this.manipulator.CloneContainer(keys);
          keysAreSet = true;
        }
        outgoingLines.Add(outgoing);
        return;
      }

      Int32 correctIndex = -1;

      // When the keys are known, the line is placed preferably where the side of the line before
      // it matches its on-line keys.
      if (setKeysIfPossible & keysAreSet)
      {
        //first check whether there are lines whose side equals my on line keys
        List<Int32> sideKeysIndexes = new List<Int32>();
        Object onLineKeys = outgoing.Line.KeysOnLine;
        // The loop starts with the last entry, because the list is cyclic and the entry before
        // index zero is the last one.
        OutgoingLine prevOutgoing = outgoingLines[outgoingLines.Count - 1];
        for (Int32 i = 0; i < outgoingLines.Count; i++)
        {
          if (KeysEqual(onLineKeys, prevOutgoing.RevertLine ? prevOutgoing.Line.KeysRightSide : prevOutgoing.Line.KeysLeftSide))
            sideKeysIndexes.Add(i);

          prevOutgoing = outgoingLines[i];
        }
        if (sideKeysIndexes.Count > 0)
        {
          //there was at least one match so now check whether its inside our previous range
          for (Int32 i = 1; i < sideKeysIndexes.Count; i++)
          {
            Int32 index = sideKeysIndexes[i];
            // Among several matching gaps, the one that also fits by angle is chosen; otherwise
            // the first match is taken.
            if (outgoing.IsBetween(outgoingLines[index - 1], outgoingLines[index]))
            {
              correctIndex = index;
              break;
            }
          }
          if (correctIndex == -1)
            correctIndex = sideKeysIndexes[0];
        }
      }
      if (correctIndex == -1)
      {
        // Without a key match the gap is found by angle only, starting with the wrap-around gap
        // between the last and the first entry.
        var curr = outgoingLines[outgoingLines.Count - 1];
        for (Int32 i = 0; i < outgoingLines.Count; i++)
        {
          OutgoingLine next = outgoingLines[i];
          if (outgoing.IsBetween(curr, next))
          {
            correctIndex = i;
            break;
          }
          curr = next;
        }

        // When no gap fits, the line is placed in the wrap-around position.
        if (correctIndex == -1)
          correctIndex = 0;
      }
      // Index zero means the wrap-around gap; the line is appended, so the line before it is the
      // last entry.
      if (correctIndex == 0)
      {
        if (setKeysIfPossible && !keysAreSet)
        {
          OutgoingLine line = outgoingLines[outgoingLines.Count - 1];
          Object keys = line.RevertLine ? line.Line.KeysRightSide : line.Line.KeysLeftSide;
          // A new line inside an area takes the keys of the side that faces the gap it falls into,
          // on both sides and on the line.
          outgoing.Line.KeysLeftSide = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysOnLine = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysRightSide = this.manipulator.CloneContainer(keys);
          keysAreSet = true;
        }
        outgoingLines.Add(outgoing);
      }
      else
      {
        if (setKeysIfPossible && !keysAreSet)
        {
          OutgoingLine line = outgoingLines[correctIndex - 1];
          Object keys = line.RevertLine ? line.Line.KeysRightSide : line.Line.KeysLeftSide;
          outgoing.Line.KeysLeftSide = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysOnLine = this.manipulator.CloneContainer(keys);
          outgoing.Line.KeysRightSide = this.manipulator.CloneContainer(keys);
          keysAreSet = true;
        }
        outgoingLines.Insert(correctIndex, outgoing);
      }
    }

    /// <summary>
    /// Gets all keys the point is inside.<br/>
    /// <paramref name="newInstance"/> tells whether the returned container is a new instance; otherwise it is the key container of an existing line.
    /// </summary>
    private Object GetKeysForPoint(Point2D point, out Boolean newInstance)
    {
      if (this.lineTree.Count == 0)
      {
        newInstance = true;
        // With no lines at all, every point is outside every area and the result is a new empty
        // container.
        return this.manipulator.CreateContainer(this.comparer);
      }
      BoundingBox<LinePart> firstLine = null;
      // A ray is cast from the point to the right along a horizontal line, and the first line it
      // meets decides which keys the point has.
      StraightSegment2D currentSegment = new StraightSegment2D(point, new Point2D(Double.MaxValue, point.Y));
      BoundingBox<StraightSegment2D> projectionBox = currentSegment.CalculateBoundingBox<StraightSegment2D>(currentSegment);
      LineSegmentInteraction firstInteraction = null;
      Double distanceSgirt = Double.PositiveInfinity;
      Tolerance tolerance = Tolerance.Create(0d);
      foreach (BoundingBox<LinePart> lineBox in this.lineTree.OverlappingOrTouching(projectionBox))
      {
        // A box that starts further right than the best hit cannot hold a nearer crossing and is
        // skipped.
        Double xDistance = lineBox.MinX - point.X;
        if (xDistance < distanceSgirt)
        {
          Line2D geometry = lineBox.BoundedObject.Geometry;
          foreach (BoundingBox<Int32> segmentRef in geometry.GetBoundingBoxes((IBoundingBox)projectionBox))
          {
            LineSegment2D candidateSegment = geometry[segmentRef.BoundedObject];
            LineSegmentInteraction[] interactions = ((LineSegment2D)currentSegment).FindInteractions(candidateSegment, tolerance);
            for (Int32 i = 0; i < interactions.Length; i++)
            {
              Double curDist = interactions[i].Location.X - point.X;
              // Only crossings at or to the right of the point count; the nearest one wins.
              if (curDist < distanceSgirt && curDist >= 0d)
              {
                distanceSgirt = curDist;
                firstInteraction = interactions[i];
                firstLine = lineBox;
              }
            }
          }
        }
      }
      if (firstLine == null)
      {
        //means its outer space alias not part of any area at all
        newInstance = true;
        return this.manipulator.CreateContainer(this.comparer);
      }
      // A point on a line has the keys on that line, not the keys of a side.
      if (point.Equals(firstInteraction.Location))
      {
        //the point lies on a line: return the keys of all lines at that point or the keys on the hit line
        if (analyzedPoints.TryGetValue(point, out List<OutgoingLine> outgoings))
        {
          newInstance = true;
          // At an end point, the on-line keys of all lines meeting there are combined into a new
          // container.
          Object union = this.manipulator.CloneContainer(outgoings[0].Line.KeysOnLine);
          for (Int32 i = 1; i < outgoings.Count; i++)
          {
            using (IEnumerator<T> keys = this.manipulator.GetEnumerator(outgoings[i].Line.KeysOnLine))
            {
              while (keys.MoveNext())
                this.manipulator.Put(ref union, keys.Current, this.comparer);
            }
          }
          return union;
        }
        else
        {
          newInstance = false;
          // The line's own container is returned, so the caller must clone it before changing it.
          return firstLine.BoundedObject.KeysOnLine;
        }
      }

      newInstance = false;
      LineSegment2D secondSegment = (Object)firstInteraction.FirstSegment == currentSegment ? firstInteraction.SecondSegment : firstInteraction.FirstSegment;
      // A hit exactly on a vertex has no single tangent, so the side is found from the order of
      // the lines around that vertex.
      if (firstInteraction.Location.Equals(secondSegment.Start) || firstInteraction.Location.Equals(secondSegment.End))
      {
        //the hit was at an end point of a segment so the side must be determined from the order of the lines at that point
        LinePart hitLine = new LinePart(new Line2D([ new StraightSegment2D(firstInteraction.Location, point) ]), null, null, null);

        List<OutgoingLine> outgoingLines;
        if (firstInteraction.Location.Equals(firstLine.BoundedObject.Geometry.Start) || firstInteraction.Location.Equals(firstLine.BoundedObject.Geometry.End))
          //if point is on the end we don't have to split the line as it has a totally defined angle
          outgoingLines = new List<OutgoingLine>(analyzedPoints[firstInteraction.Location]);
        else
        {
          //the hit lies between two segments of the line
          Line2D[] splitted = firstLine.BoundedObject.Geometry.GetSplit(firstInteraction.Location, tolerance);
          outgoingLines = new List<OutgoingLine>(3);
          outgoingLines.Add(new OutgoingLine(new LinePart(splitted[0], firstLine.BoundedObject.KeysOnLine, firstLine.BoundedObject.KeysLeftSide, firstLine.BoundedObject.KeysRightSide), true));
          outgoingLines.Add(new OutgoingLine(new LinePart(splitted[1], firstLine.BoundedObject.KeysOnLine, firstLine.BoundedObject.KeysLeftSide, firstLine.BoundedObject.KeysRightSide), false));
        }
        Boolean setKeys = false; //the temporary line gets no keys
        // Key inheritance is turned off, because the temporary line must not get any keys.
        AddOutgoingLine(outgoingLines, new OutgoingLine(hitLine, false), false, ref setKeys);

        //now find the next line in counter clockwise direction
        Int32 nextIndex = 0;
        while (!hitLine.Equals(outgoingLines[nextIndex].Line))
          nextIndex++;
        if (++nextIndex == outgoingLines.Count)
          nextIndex = 0;

        OutgoingLine nextOutgoing = outgoingLines[nextIndex];
        //the area before the next line is on its right side if it points away from the point
        return !nextOutgoing.RevertLine ? nextOutgoing.Line.KeysRightSide : nextOutgoing.Line.KeysLeftSide;

      }

      Double xIntersectionAbsCoord = secondSegment.AbscissaOf(firstInteraction.Location);
      Vector2D pointingDir = secondSegment.VectorAt(xIntersectionAbsCoord);
      //compare the direction of the hit line with the direction back to the point
      if (pointingDir.CrossProduct(new Vector2D(-1d, 0d)) > 0)
        //positive cross product means the point is on the left side
        return firstLine.BoundedObject.KeysLeftSide;
      else
        //negative cross product means the point is on the right side
        return firstLine.BoundedObject.KeysRightSide;
    }

    /// <summary>
    /// Convers the provided collection collections of tkey to correcponsding arrays of <see cref="HashSet{T}"/>
    /// </summary>
    /// <param name="presentCollections">all area must contain an edge with keys of each collection in this collection. may not be null</param>
    /// <param name="absentCollections">all area must not contain an edge with any key of each collection in this collection</param>
    /// <param name="present">out parameter containing all converted present collections</param>
    /// <param name="absent">out parameter containing all converted absent collection</param>
    private void ConvertCollectionsToSets(ICollection<ICollection<T>> presentCollections, ICollection<ICollection<T>> absentCollections,
      out HashSet<T>[] present, out HashSet<T>[] absent)
    {
      present = new HashSet<T>[presentCollections.Count];
      Int32 i = 0;
      foreach (ICollection<T> collection in presentCollections)
      {
        // Sets are built with the partition comparer, so key matching follows the comparer the
        // partition was created with.
        HashSet<T> converted = HashSet<T>.Items(this.comparer, collection);
        present[i++] = converted;
      }

      // A null absent list stays null, and CheckKeys then skips the absence test.
      if (absentCollections == null)
      {
        absent = null;
        return;
      }
      absent = new HashSet<T>[absentCollections.Count];
      i = 0;
      foreach (ICollection<T> collection in absentCollections)
      {
        HashSet<T> converted = HashSet<T>.Items(this.comparer, collection);
        absent[i++] = converted;
      }
    }

    /// <summary>
    /// Gets all segments that should be analyzed to create the area that matches all keys in <paramref name="present"/> at least one time each<br/>
    /// and those keys in <paramref name="absent"/> NOT even one time.
    /// </summary>
    /// <param name="present">all area must contain an edge with keys of each collection in this collection</param>
    /// <param name="absent">all area must not contain an edge with any key of each collection in this collection</param>
    private HashMap<LinePart, Boolean?> FindLinesForAreaTracing(HashSet<T>[] present, HashSet<T>[] absent)
    {
      // Lines are stored by reference, and the value tells whether the trace runs along the line
      // (false) or against it (true), so that the passing side is always on the left of the trace.
      HashMap<LinePart, Boolean?> lines = new HashMap<LinePart, Boolean?>(EqualityComparers.ReferenceEqualityComparer<LinePart>.Instance);

      foreach (BoundingBox<LinePart> lineBox in this.lineTree)
      {
        LinePart line = lineBox.BoundedObject;
        Boolean leftKeysPass = CheckKeys(line.KeysLeftSide, present, absent);
        Boolean rightKeysPass = CheckKeys(line.KeysRightSide, present, absent);
        // Only border lines are kept: exactly one side must pass.
        if (leftKeysPass ^ rightKeysPass)
          lines.Add(line, rightKeysPass);
      }
      return lines;
    }

    /// <summary>
    /// Checks all keys against the <paramref name="present"/> and/or <paramref name="absent"/> lists of <see cref="HashSet{T}"/>
    /// </summary>
    /// <param name="keys">the keys to check</param>
    /// <param name="present">keys must have at least one item of each list</param>
    /// <param name="absent">keys must not have any item of any list</param>
    private Boolean CheckKeys(Object keys, HashSet<T>[] present, HashSet<T>[] absent)
    {
      using (IEnumerator<T> enumerator = this.manipulator.GetEnumerator(keys))
      {
        // Each present set must share at least one key with the container; the name failed
        // actually means found.
        for (Int32 i = 0; i < present.Length; i++)
        {
          HashSet<T> cur = present[i];
          Boolean failed = false;
          while (enumerator.MoveNext())
          {
            if (cur.Contains(enumerator.Current))
            {
              failed = true;
              break;
            }
          }
          if (!failed)
            //keys have no element of the list which means that the line does not contain all keys of the present list if it cannot
            //find any of the keys out of that list
            return false;
          // Reset rewinds the enumerator before the next set, so the enumerator from the
          // manipulator must support Reset.
          enumerator.Reset();
        }
        //if we shall not check for any absent keys just stop here
        if (absent == null || absent.Length == 0)
          return true;

        // The container passes the absent test as soon as one absent set has no key in it, and
        // fails only if every absent set is hit. Note that this differs from "no key of any absent
        // set".
        for (Int32 i = 0; i < absent.Length; i++)
        {
          HashSet<T> curr = absent[i];
          Boolean fail = false;
          while (enumerator.MoveNext())
          {
            if (curr.Contains(enumerator.Current))
            {
              fail = true;
              break;
            }
          }
          if (!fail)
            //keys have no element of this absent list
            return true;
          enumerator.Reset();
        }

        // Every absent set had at least one key in the container, so the container fails.
        return false;
      }
    }

    /// <summary>
    /// Trace areas from the provided list of lines and each lines direction.
    /// </summary>
    /// <param name="lines">the lines to trace together with their traversal direction</param>
    private List<List<KeyValuePair<LinePart, Boolean>>> TraceAreas(HashMap<LinePart, Boolean?> lines)
    {
      List<List<KeyValuePair<LinePart, Boolean>>> result = new List<List<KeyValuePair<LinePart, Boolean>>>();

      while (lines.Count != 0)
      {
        //get first line and its traversal direction
        KeyValuePair<LinePart, Boolean> first = default;
        foreach (KeyValuePair<LinePart, Boolean?> line in lines)
        {
          // A null direction means the line may be walked either way; the first walk uses the
          // forward direction.
          first = new KeyValuePair<LinePart, Boolean>(line.Key, line.Value.GetValueOrDefault());
          break;
        }
        // The trace ends when it gets back to the start of the first line.
        Point2D startPoint = first.Value ? first.Key.Geometry.End : first.Key.Geometry.Start;
        Int32 previousCount = result.Count;
        List<KeyValuePair<LinePart, Boolean>> currentLoop = new List<KeyValuePair<LinePart, Boolean>>();
        HashMap<Point2D, Int32> currentLoopMap = new HashMap<Point2D, Int32>();
        while (true)
        {
          //build traverse list
          Point2D curPoint = first.Value ? first.Key.Geometry.Start : first.Key.Geometry.End;
          // A point visited a second time closes an inner loop; that loop is stored as a trace of
          // its own and the main walk continues.
          if (currentLoopMap.Put(curPoint, currentLoop.Count))
            //if point is new, store point and continue
            currentLoop.Add(first);
          else
          {
            //if point was already added,
            //we have to add the repeated list to the collection as well
            Int32 firstIndex = currentLoopMap[curPoint] + 1;
            List<KeyValuePair<LinePart, Boolean>> trace = new List<KeyValuePair<LinePart, Boolean>>(currentLoop.Count - firstIndex + 1);
            for (Int32 i = firstIndex; i < currentLoop.Count; i++)
            {
              KeyValuePair<LinePart, Boolean> pair = currentLoop[i];
              trace.Add(pair);
              // The points of the removed loop are taken out of the map, so they can be visited
              // again by the remaining walk.
              currentLoopMap.Remove(pair.Value ? pair.Key.Geometry.Start : pair.Key.Geometry.End);
            }
            trace.Add(first);
            result.Add(trace);

            for (Int32 i = currentLoop.Count - 1; i >= firstIndex; i--)
              currentLoop.RemoveAt(i);
          }

          if (curPoint.Equals(startPoint))
            break;

          List<OutgoingLine> outgoing = analyzedPoints[curPoint];
          Int32 curLineIndex = 0;
          // The walk looks up the entry of the line it arrived on in reversed direction, that is
          // the entry at the current point.
          while (!outgoing[curLineIndex].IsGeometryEqualTo(first.Key.Geometry, !first.Value))
            curLineIndex++;
          // The walk turns to the next allowed line clockwise, so the area it traces stays on one
          // fixed side of the walk.
          do
          {
            if (curLineIndex-- == 0)
              curLineIndex = outgoing.Count - 1;
          }
          while (!lines.ContainsKey(outgoing[curLineIndex].Line));

          first = new KeyValuePair<LinePart, Boolean>(outgoing[curLineIndex].Line, outgoing[curLineIndex].RevertLine);
        }

        //add the last looked up list of segments
        result.Add(currentLoop);

        for (Int32 i = previousCount; i < result.Count; i++)
        {
          currentLoop = result[i];
          for (Int32 j = 0; j < currentLoop.Count; j++)
          {
            //remove all lines which were traversed; a line without direction may be traversed once more in the opposite direction
            if (!lines.GetAndRemove(currentLoop[j].Key, out Boolean? direction))
              throw new InternalTracingException();
            if (direction.HasValue)
            {
              if (direction.Value != currentLoop[j].Value)
                throw new InternalTracingException();
            }
            else
              lines.Add(currentLoop[j].Key, !currentLoop[j].Value);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Builds a <see cref="HashSet{T}"/> containing all lines that match the input keys and depending on input parameter <paramref name="includeLinesInAreas"/> it only allows lines that are part of the surface of at least one valid area<br/>
    /// if <paramref name="includeLinesInAreas"/> is false otherwise it might also use lines that are part of a valid surface but carry a key on the line only.
    /// </summary>
    private HashSet<LinePart> FindLinesForLineTracing(HashSet<T>[] present, HashSet<T>[] absent, Boolean includeLinesInAreas)
    {
      HashSet<LinePart> lines = new HashSet<LinePart>(EqualityComparers.ReferenceEqualityComparer<LinePart>.Instance);
      foreach (BoundingBox<LinePart> lineBox in this.lineTree)
      {
        LinePart line = lineBox.BoundedObject;
        if (this.CheckKeys(line.KeysOnLine, present, absent))
        {
          //line is always in if neither side passes the keys
          if (!CheckKeys(line.KeysLeftSide, present, absent) && !CheckKeys(line.KeysRightSide, present, absent))
            lines.Add(line);
          else if (includeLinesInAreas)
          {
            //now figure out if there is a key really on the line only - then the line is also intersting.
            using (IEnumerator<T> keys = this.manipulator.GetEnumerator(line.KeysOnLine))
            {
              while (keys.MoveNext())
              {
                T key = keys.Current;
                // A key carried only on the line, on neither side, makes the line part of the
                // result even though it borders a passing area.
                if (!this.manipulator.Contains(line.KeysLeftSide, key, this.comparer) && !this.manipulator.Contains(line.KeysRightSide, key, this.comparer))
                {
                  lines.Add(line);
                  break;
                }
              }
            }
          }
        }
      }
      return lines;
    }

    /// <summary>
    /// Iterates through all lines that are matching the parameters given to <see cref="FindLinesForLineTracing(HashSet{T}[], HashSet{T}[], Boolean)"/>
    /// and returns a valid line+traverse direction collection structure for building all the <see cref="Line2D"/> instances.
    /// </summary>
    /// <param name="lines">all lines that are legid for traversing.</param>
    private List<List<KeyValuePair<LinePart, Boolean>>> TraceLines(HashSet<LinePart> lines)
    {
      List<List<KeyValuePair<LinePart, Boolean>>> results = new List<List<KeyValuePair<LinePart, Boolean>>>();
      while (lines.Count != 0)
      {
        //search for the first line in the list
        Point2D pointForward = Point2D.Undefined;
        Point2D pointBackward = Point2D.Undefined;
        List<KeyValuePair<LinePart, Boolean>> currentLine = new List<KeyValuePair<LinePart, Boolean>>(); 
        foreach (LinePart line in lines)
        {
          currentLine.Add(new KeyValuePair<LinePart, Boolean>(line, false));
          // Removing inside the foreach is only valid because the loop breaks right after it.
          lines.Remove(line);
          pointForward = line.Geometry.Start;
          pointBackward = line.Geometry.End;
          break;
        }

        // The walk extends from the start of the seed line in one direction and takes the first
        // allowed line at each point.
        while (lines.Count != 0)
        {
          //traverse forward from the very point
          List<OutgoingLine> outgoingLines = analyzedPoints[pointForward];
          Boolean found = false;
          for (Int32 i = 0; i < outgoingLines.Count; i++)
          {
            LinePart curLine = outgoingLines[i].Line;
            if (lines.Contains(curLine))
            {
              //search for the first line that is inside the valid lines
              Boolean revertState = !outgoingLines[i].RevertLine;
              lines.Remove(curLine);
              currentLine.Add(new KeyValuePair<LinePart, bool>(curLine, revertState));
              pointForward = revertState ? curLine.Geometry.End : curLine.Geometry.Start;
              found = true;
              break;
            }
          }
          if (!found)
            break;
        }

        // Reversing the list makes the forward part read toward the seed line, so the backward
        // walk can append after it.
        currentLine.Reverse();
        while (lines.Count != 0)
        {
          //traverse backward from the very first point
          List<OutgoingLine> outgoingLines = analyzedPoints[pointBackward];
          Boolean found = false;
          for (Int32 i = 0; i < outgoingLines.Count; i++)
          {
            LinePart curLine = outgoingLines[i].Line;
            if (lines.Contains(curLine))
            {
              //search for the first line that is inside the valid lines
              Boolean revertState = outgoingLines[i].RevertLine;
              lines.Remove(curLine);
              currentLine.Add(new KeyValuePair<LinePart, Boolean>(curLine, revertState));
              pointBackward = revertState ? curLine.Geometry.Start : curLine.Geometry.End;
              found = true;
              break;
            }
          }
          if (!found)
            break;
        }

        results.Add(currentLine);
      }

      return results;
    }

    /// <summary>
    /// Gets a line from the provided trace. Parts with a <see cref="KeyValuePair{TKey, TValue}.Value"/> of true are traversed reversed.
    /// </summary>
    /// <param name="trace">the trace to build the line from</param>
    private static Line2D AssembleLine(List<KeyValuePair<LinePart, Boolean>> trace)
    {
      List<LineSegment2D> segments = new List<LineSegment2D>();
      foreach (KeyValuePair<LinePart, Boolean> traverse in trace)
      {
        //traverse backwards if the traverse key is true
        Line2D line = traverse.Key.Geometry;
        // A reversed part is added segment by segment in reverse order, each segment itself
        // reversed.
        if (traverse.Value)
          for (Int32 i = line.Count - 1; i >= 0; i--)
            AddSegmentAndSimplify(segments, line[i].GetReversed());
        else
          for (Int32 i = 0; i < line.Count; i++)
            AddSegmentAndSimplify(segments, line[i]);
      }

      if (segments.Count > 1)
      {
        //the first and the last segment of a closed trace might be joinable
        Point2D firstPoint = segments[0].Start;
        // A closed trace may have its seam in the middle of a segment that could be joined, so its
        // first and last segment are merged.
        if (firstPoint.Equals(segments[segments.Count - 1].End) && TryJoinSegments(segments[segments.Count - 1], segments[0], out LineSegment2D joined))
        {
          segments.RemoveAt(segments.Count - 1);
          segments[0] = joined;
        }
      }
      return new Line2D(segments);
    }


    /// <summary>
    /// Assembles the final polygons from the traced areas. 
    /// </summary>
    /// <param name="tracedAreas">the traced areas that shall be used as areas for the polygons</param>
    /// <param name="usedTracesAreas">when not null this will contain all edges of the areas that were used for creating polygons and the nested sub areas</param>
    private static Polygon2D[] AssemblePolygons(List<List<KeyValuePair<LinePart, Boolean>>> tracedAreas, List<List<Int32>> usedTracesAreas)
    {
      Line2D[] faceLoops = new Line2D[tracedAreas.Count];
      List<Int32> generalFaces = new List<Int32>();
      List<KeyValuePair<Int32, Point2D>> generalHoles = new List<KeyValuePair<Int32, Point2D>>();
      for (Int32 i = 0; i < tracedAreas.Count; i++)
      {
        List<KeyValuePair<LinePart, Boolean>> traceList = tracedAreas[i];
        // A trace of two entries over the same line walked both ways has no area and is skipped;
        // walked twice in the same direction it is an error.
        if (traceList.Count == 2)
        {
          //this means that the given traceList consists of just two segments of which one is the inverted version of the other.
          if (traceList[0].Key == traceList[1].Key)
          {
            if (traceList[0].Value != traceList[1].Value)
              continue;

            //this is only possible if the input for the tracing algorithm allowed such a scenario.
            throw new InternalTracingException();
          }
        }

        Line2D ringOfSegment = AssembleLine(traceList);
        faceLoops[i] = ringOfSegment;

        // A positive area marks a face and zero or negative marks a hole, by the sign convention
        // of CalculateLoopArea.
        Double test = ringOfSegment.CalculateLoopArea();
        if (test > 0)
          generalFaces.Add(i);
        else
          generalHoles.Add(new KeyValuePair<Int32, Point2D>(i, ( traceList[0].Key).GetPointOnLine()));//holes will be sorted out later
      }

      // Holes without any face give no polygon.
      if (generalFaces.Count == 0)
        //no surfaces here
        return [];

      if (generalHoles.Count == 0)
      {
        //there are only faces, produce polygons directly
        Polygon2D[] resultingEntries = new Polygon2D[generalFaces.Count];
        for (Int32 i = 0; i < generalFaces.Count; i++)
        {
          resultingEntries[i] = new Polygon2D(faceLoops[generalFaces[i]]);
          if (usedTracesAreas != null)
          {
            List<Int32> traceArea = [];
            traceArea.Add(generalFaces[i]);
            usedTracesAreas.Add(traceArea);
          }
        }
        return resultingEntries;
      }

      //from here on we have nested holes and faces

      //build basic data structure
      GraphNode[] holeNodes = new GraphNode[generalHoles.Count];
      BoundingBox<Line2D>[] holeBoxes = new BoundingBox<Line2D>[generalHoles.Count];
      for (Int32 i = 0; i < generalHoles.Count; i++)
      {
        holeNodes[i] = new GraphNode(generalHoles[i].Key);
        holeBoxes[i] = faceLoops[generalHoles[i].Key].CalculateBoundingBox();
      }
      GraphNode[] faceNodes = new GraphNode[generalFaces.Count];
      for (Int32 i = 0; i < generalFaces.Count; i++)
      {
        GraphNode faceNode = new GraphNode(generalFaces[i]);
        faceNodes[i] = faceNode;
        Line2D faceLoop = faceLoops[generalFaces[i]];
        BoundingBox<Line2D> faceBox = faceLoop.CalculateBoundingBox();
        HashSet<LinePart> usedLines = null;
        for (Int32 j = 0; j < generalHoles.Count; j++)
        {
          // The box test is a quick filter before the exact point-in-loop test.
          if (!faceBox.Includes(holeBoxes[j]))
            continue;
          if (!faceLoop.IsInLoop(generalHoles[j].Value))
            continue;
          if (usedLines == null)
          {
            List<KeyValuePair<LinePart, Boolean>> traceArea = tracedAreas[generalFaces[i]];
            usedLines = new HashSet<LinePart>(traceArea.Count, EqualityComparers.ReferenceEqualityComparer<LinePart>.Instance);
            for (Int32 l = 0; l < traceArea.Count; l++)
              usedLines.Put(traceArea[l].Key);
          }
          //a hole sharing a line with the face is not a hole of this face
          Boolean use = false;
          List<KeyValuePair<LinePart, Boolean>> holeArea = tracedAreas[generalHoles[j].Key];
          for (Int32 l = 0; l < holeArea.Count; l++)
          {
            if (usedLines.Contains(holeArea[l].Key))
            {
              use = true;
              break;
            }
          }
          if (use)
            continue;

          faceNode.Children.Add(holeNodes[j]);
          holeNodes[j].ParentKeys.Add(faceNode.Key);
        }
      }

      //optimization - if there is only one hole there will be no reorganization whatever input values are provided
      if (generalHoles.Count > 1)
      {
        for (Int32 i = 0; i < generalHoles.Count; i++)
        {
          Line2D holeLine1 = faceLoops[generalHoles[i].Key];
          for (Int32 j = 0; j < generalHoles.Count; j++)
          {
            if (i == j)
              //cannot analyze containment for identity
              continue;
            // For each hole, every other hole inside it is recorded as its child.
            if (holeBoxes[i].Includes(holeBoxes[j]))
            {
              if (holeLine1.IsInLoop(generalHoles[j].Value))
              {
                GraphNode node1 = holeNodes[i];
                node1.Children.Add(holeNodes[j]);
                holeNodes[j].ParentKeys.Add(node1.Key);
              }
            }
          }
        }
      }

      //build resulting polygon set
      Polygon2D[] resultingFaces = new Polygon2D[generalFaces.Count];
      for (Int32 i = 0; i < faceNodes.Length; i++)
      {
        GraphNode faceNode = faceNodes[i];
        if (faceNode.Children.Count == 0)
        {
          //no holes, no need to call complicated functions
          resultingFaces[i] = new Polygon2D(faceLoops[faceNode.Key]);
          if (usedTracesAreas != null)
          {
            List<Int32> usedArea = new List<Int32>(1);
            usedArea.Add(faceNode.Key);
            usedTracesAreas.Add(usedArea);
          }
          continue;
        }

        //count how often each hole is a child of the face
        Queue<GraphNode> queue = new Queue<GraphNode>();
        queue.Enqueue(faceNode);
        HashMap<Int32, Int32> holeCounter = new HashMap<Int32, Int32>();
        do
        {
          GraphNode gn = queue.Dequeue();
          for (Int32 j = 0; j < gn.Children.Count; j++)
          {
            GraphNode childNode = gn.Children[j];
            if (holeCounter.TryGetValue(childNode.Key, out Int32 cnt))
              holeCounter[childNode.Key] = cnt + 1;
            else
            {
              holeCounter.Add(childNode.Key, 1);
              queue.Enqueue(childNode);
            }
          }
        }
        while (queue.Count > 0);

        //now add all that were counted once
        List<Int32> usedLines = new List<Int32>(holeCounter.Count + 1);
        // The face index is first, so the trace indices for the polygon start with its outer ring.
        usedLines.Add(faceNode.Key);
        foreach (KeyValuePair<Int32, Int32> counterPair in holeCounter)
        {
          if (counterPair.Value == 1)
            usedLines.Add(counterPair.Key);
        }

        List<Line2D> holeList = new List<Line2D>(usedLines.Count - 1);
        for (Int32 j = 1; j < usedLines.Count; j++)
          holeList.Add(faceLoops[usedLines[j]]);
        resultingFaces[i] = new Polygon2D(faceLoops[faceNode.Key], holeList);
        if (usedTracesAreas != null)
          usedTracesAreas.Add(usedLines);
      }

      return resultingFaces;
    }
  }
}
