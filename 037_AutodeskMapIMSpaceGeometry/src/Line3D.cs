namespace Autodesk.Map.IM.SpaceGeometry;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

using Collections.Generic;

/// <summary>
/// Three-dimensional line built by <see cref="LineSegment3D"/>s.
/// </summary>
[Serializable]
[DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}")]
public sealed class Line3D : ILine3D, IList<LineSegment3D>, IBoundingBoxable, IComparable<Line3D>, IEquatable<Line3D>, ISerializable
{
    #region Fields

    private readonly LineSegment3D[] segments;

    [NonSerialized]
    private CRTree<BoundingBox3D<int>> tree;

    private int hashCode;
    // How many nodes should we aim for in each tree node?
    private const double treeNodeSize = 15;
    /// <summary>
    /// Cost factor used by the tree estimates below. With 15 entries per node it is 15 / ln 15,
    /// about 15 / 2.708 ≈ 5.54.
    /// </summary>
    private static readonly double treeAccessFactor = treeNodeSize / Math.Log(treeNodeSize);

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of <see cref="Line3D"/> from a collection of <see cref="LineSegment3D"/>s.
    /// </summary>
    /// <param name="lineSegments"><see cref="LineSegment3D"/>s from which the new line should be created.</param>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if the line segments do not form a line.</exception>
    [PublicAPI]
    public Line3D(ICollection<LineSegment3D> lineSegments)
    {
        // The segments are copied into a private array, so later changes to the caller's
        // collection do not affect this line.
        segments = new LineSegment3D[lineSegments.Count];
        lineSegments.CopyTo(this.segments, 0);
        for (var i = 1; i < segments.Length; i++)
        {
            if (!segments[i].Start.Equals(segments[i - 1].End))
                throw new Line3DsNotConsecutiveException();
        }
    }

    /// <summary>
    /// Creates an instance of <see cref="Line3D"/> from a collection of <see cref="LineSegment3D"/>s.
    /// </summary>
    /// <param name="lineSegments"><see cref="LineSegment3D"/>s from which the new line should be created.</param>
    /// <param name="tol">Two neighbouring start/end points are considered equal if their dinstance is less
    /// or equal than the given tolerance value.</param>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if the line segments are not consecutive.</exception>
    [PublicAPI]
    public Line3D(ICollection<LineSegment3D> lineSegments, Autodesk.Map.IM.PlaneGeometry.Tolerance tol)
    {
        segments = new LineSegment3D[lineSegments.Count];
        lineSegments.CopyTo(this.segments, 0);
        for (var i = 1; i < segments.Length; i++)
        {
            if (!segments[i].Start.Equals(segments[i - 1].End))
            {
                if (!segments[i].Start.Equals(segments[i - 1].End, tol))
                    throw new Line3DsNotConsecutiveException();

                // A gap within tolerance is closed by moving both neighbouring ends to their
                // midpoint. An exact match leaves the segments untouched.
                var c = segments[i].Start.CentralPoint(segments[i - 1].End);
                segments[i - 1] = segments[i - 1].GetEndMovedTo(c);
                segments[i] = segments[i].GetStartMovedTo(c);
            }
        }
    }

    /// <summary>
    /// Takes the array without copying or checking continuity. Callers must pass consecutive
    /// segments and no longer change the array.
    /// </summary>
    internal Line3D(LineSegment3D[] segments)
    {
        this.segments = segments;
    }

    #endregion

    #region Serialization Constructor

    /// <summary>
    /// Invoked by the formatter for ISerializable. The tree field is marked NonSerialized and stays
    /// null until GetTree builds it.
    /// </summary>
    [UsedImplicitly]
    private Line3D(SerializationInfo info, StreamingContext context)
    {
        if (info == null)
            throw new ArgumentNullException(@"info");

        segments = (LineSegment3D[])info.GetValue(@"segments", typeof(LineSegment3D[]));
        hashCode = (int)info.GetValue(@"_hashCode", typeof(int));
        var hasTree = (bool)info.GetValue(@"flag: has tree", typeof(bool));
    }

    #endregion

    #region Points

    /// <summary>
    /// Returns the vertices of this line.
    /// </summary>
    [NotNull]
    public IEnumerable<Point3D> Points => new PointEnumerable(this);

    #endregion

    #region Equality members

    /// <summary>
    /// Returns true if this <see cref="Line3D"/> <see cref="Equals(object)"/> the given line,
    /// e.g. location and type, in tolerance of the given one.
    /// </summary>
    /// <param name="other">Other <see cref="Line3D"/>.</param>
    /// <param name="tol">Two segments are considered equal if their start and end points have a distance to the other
    /// that is lower or equal than the given tolerance.</param>
    /// <returns>Returns true if both lines are equal.</returns>
    public bool Equals(Line3D other, Tolerance tol)
    {
        if (segments.Length != other.segments.Length)
            return false;

        for (var i = 0; i < segments.Length; i++)
            if (!segments[i].Equals(other.segments[i], tol))
                return false;
        return true;
    }

    /// <summary>
    /// Rounds all segments of this line and its start and end point to numbers with the specified number of digits after the decimal point.
    /// </summary>
    /// <param name="tol">Location and type of each segment are rounded no more than the specified tolerance value.</param>
    /// <returns>A new Line3D with rounded points.</returns>
    [NotNull]
    public Line3D GetRounded([NotNull] Autodesk.Map.IM.PlaneGeometry.Tolerance tol)
    {
        if (tol == null)
            throw new ArgumentNullException(nameof(tol));

        // Rounding may drop segments. A result with none left is rejected, not returned as an
        // empty line.
        LineSegment3D[] newSegments = segments.GetRounded(tol).ToArray();
        if (newSegments.Length == 0)
            throw new InvalidGeometryException(Autodesk.Map.IM.SpaceGeometry.Properties.Resources.Exception_FailedToRoundLineSegments);

        return new Line3D(newSegments);
    }

    /// <summary>
    /// Tests if the line is valid, i.e. if each segment is valid.
    /// </summary>
    /// <param name="tol">Tolerance value to be used for validity check. See <see cref="LineSegment3D.CheckValidity(Tolerance)"/> for more information.</param>
    /// <returns>Returns true, if all segments of the line are valid.</returns>
    public bool CheckValidity(Autodesk.Map.IM.PlaneGeometry.Tolerance tol)
    {
        // A line without segments is never valid.
        if (this.Count == 0)
            return false;

        foreach (LineSegment3D segment in segments)
            if (!segment.CheckValidity(tol))
                return false;
        return true;
    }

    /// <summary>
    /// Returns a simplified copy of this line.
    /// </summary>
    /// <remarks>
    /// A simplified copy is a new line which has the same course, but possibly with less segments.
    /// If this line does not contain anything what can be simplified and is already of minimum complexity,
    /// i.e. it would get not simpler even with a positive tolerance, then this very line might be returned as reference.
    /// </remarks>
    /// <param name="tol">Tolerance within which vertices may be dropped.</param>
    /// <returns>The simplified copy of this line.</returns>
    public Line3D GetSimplified(Autodesk.Map.IM.PlaneGeometry.Tolerance tol)
    {
        if (tol == null)
            throw new ArgumentOutOfRangeException(@"tol");

        if (segments.Length == 0)
            return this;

        // Collinear same-direction neighbours are merged first. A zero tolerance stops there.
        Line3D result = SimplifyLine(this, false);
        if (tol.Value == 0)
            return result;

        LineSegment3D[] resultSegments = result.segments;

        List<KeyValuePair<int, Point3D>> vertices = new List<KeyValuePair<int, Point3D>>(); // segment index - start vertex

        int currentSegmentIndex = 0;
        Point3D currentVertex = resultSegments[0].Start;

        // Collects the kept vertices in order as (segment index, point) pairs, from the first
        // start to the last end.
        DouglasPeucker(resultSegments, tol, vertices, currentSegmentIndex, currentVertex, resultSegments.Length - 1, resultSegments[resultSegments.Length - 1].End);

        // A loop that collapses to a single kept vertex has no course left, and null is returned.
        if (IsLoop && vertices.Count == 1)
            return null;

        List<LineSegment3D> simplifiedSegments = new List<LineSegment3D>();
        List<int?> simplifiedSegmentsIndex = new List<int?>();
        int currentVertexIndex = 0;
        while (true)
        {
            int nextSegmentIndex = vertices[currentVertexIndex].Key;

            Point3D nextVertex = vertices[currentVertexIndex].Value;

            // Advances to the next segment when the current vertex is exactly that segment's
            // start, so both vertices count as lying on the same segment.
            if (currentSegmentIndex == nextSegmentIndex - 1)
                if (currentVertex.Equals(resultSegments[nextSegmentIndex].Start))
                    currentSegmentIndex = nextSegmentIndex;

            // Vertices on different segments are linked by a new straight. Vertices on one segment
            // reuse a clipped part of that segment.
            if (currentSegmentIndex != nextSegmentIndex)
            {
                simplifiedSegments.Add(new StraightSegment3D(currentVertex, nextVertex));
                simplifiedSegmentsIndex.Add(null);
            }
            else
            {
                LineSegment3D seg = resultSegments[nextSegmentIndex];
                LineSegment3D simplifiedSeg;

                int k = simplifiedSegmentsIndex.Count - 1;
                // If the last simplified segment came from the same original segment, it is
                // extended to the new vertex instead of adding a second piece.
                if (k >= 0 && simplifiedSegmentsIndex[k] == nextSegmentIndex)
                {
                    simplifiedSeg = seg.GetClippedSegment(simplifiedSegments[k].Start, nextVertex);
                    simplifiedSegments.RemoveAt(k);
                }
                else
                {
                    simplifiedSeg = seg.GetClippedSegment(currentVertex, nextVertex);
                    simplifiedSegmentsIndex.Add(nextSegmentIndex);
                }

                switch (simplifiedSeg.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        simplifiedSegments.Add(simplifiedSeg);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            if (++currentVertexIndex == vertices.Count)
                break;

            currentSegmentIndex = nextSegmentIndex;
            currentVertex = nextVertex;
        }

        // If segments and simplifiedSegments have the same Count, then the simplified and the original segments
        // may actually be all the same.
        // If so, we want to return 'this'.

        if (this.segments.Length != simplifiedSegments.Count)
            return new Line3D(simplifiedSegments.ToArray());

        for (int i = 0; i < this.segments.Length; i++)
            if (!(this.segments[i].Equals(simplifiedSegments[i])))
                return new Line3D(simplifiedSegments.ToArray());

        return this;
    }

    /// <summary>
    /// Joins consecutive segments of the line where possible.
    /// </summary>
    /// <param name="line">Line to perform the simplification operation. Cannot be null.</param>
    /// <param name="moveStartOfLoop">If true then if the line is a 'loop' then the starting point of it may be moved to join the last and the first segment.</param>
    /// <returns>Returns a line with the same course, with consecutive straight segments on the same straight and in the same direction joined.</returns>
    [NotNull]
    internal static Line3D SimplifyLine([NotNull] Line3D line, bool moveStartOfLoop)
    {
        Debug.Assert(line != null);
        Debug.Assert(0 <= line.Count);
        int length = line.Count;
        List<LineSegment3D> simpleSegments = new List<LineSegment3D>(line.Count);

        int i;
        for (i = 0; i < length; i++)
            AddSegmentAndSimplify(simpleSegments, line[i]);

        LineSegment3D joinedSegment;
        // For a loop, the last and first segments may also merge, which moves the loop's start
        // point.
        if (moveStartOfLoop && simpleSegments.Count > 1 && line.IsLoop && TryJoinSegments(simpleSegments[simpleSegments.Count - 1], simpleSegments[0], out joinedSegment))
        {
            simpleSegments.RemoveAt(simpleSegments.Count - 1);
            Debug.Assert(joinedSegment != null);
            simpleSegments[0] = joinedSegment;
        }

        // Merging only reduces the count, so an unchanged count means nothing merged and the input
        // is returned.
        if (simpleSegments.Count == line.Count)
            return line;

        return new Line3D(simpleSegments);
    }

    private static void AddSegmentAndSimplify(List<LineSegment3D> segments, LineSegment3D segment)
    {
        Debug.Assert(segments != null);
        Debug.Assert(segment != null);
        int count = segments.Count;
        if (count != 0)
        {
            LineSegment3D lastSegment = segments[count - 1];
            LineSegment3D joinedSegment;
            if (TryJoinSegments(lastSegment, segment, out joinedSegment))
            {
                segment = joinedSegment;
                segments.RemoveAt(count - 1);
            }
        }

        segments.Add(segment);
    }

    private static bool TryJoinSegments(LineSegment3D first, LineSegment3D second, out LineSegment3D joined)
    {
        switch (first.SegmentType)
        {
            case SegmentType.StraightSegment when second.SegmentType == first.SegmentType:
                {
                    StraightSegment3D straightFirst = (StraightSegment3D)first;
                    StraightSegment3D straightSecond = (StraightSegment3D)second;
                    // Straight segments merge only when they lie on the same straight and point
                    // the same way (positive dot product). A reversal back along the straight is
                    // kept as two segments.
                    if (straightFirst.Straight.Equals(straightSecond.Straight)
                        && straightSecond.VectorAt(0).DotProduct(straightFirst.VectorAt(0)) > 0)
                    {
                        joined = straightFirst.GetJoined(straightSecond);
                        return true;
                    }

                    break;
                }
        }

        joined = null;
        return false;
    }

    private static void DouglasPeucker(LineSegment3D[] segments, Tolerance tol,
        List<KeyValuePair<int, Point3D>> result, int startIndex, Point3D startPoint, int endIndex, Point3D endPoint)
    {
        // A whole unclipped segment that fits between the requested ends is kept as is by
        // recording its end.
        if (startIndex == endIndex && startPoint.Equals(segments[endIndex].Start) && endPoint.Equals(segments[endIndex].End))
        {
            result.Add(new KeyValuePair<int, Point3D>(endIndex, segments[endIndex].End));
            return;
        }

        // A null straight marks coinciding ends, as on a loop. Distances are then measured to that
        // point instead of to a straight.
        StraightSegment3D stright = startPoint.Equals(endPoint) ? null : new StraightSegment3D(startPoint, endPoint);

        Point3D maxDistancePoint = Point3D.Undefined;
        double maxDistanceSq = double.NegativeInfinity;
        int distantEndIndex = int.MinValue;

        for (var i = startIndex; ;)
        {
            LineSegment3D segment = segments[i];
            if (i == startIndex)
            {
                if (i == endIndex)
                    segment = segment.GetClippedSegment(startPoint, endPoint);
                else
                    segment = segment.GetClippedSegment(startPoint, segment.End);
            }
            else if (i == endIndex)
                segment = segment.GetClippedSegment(segment.Start, endPoint);
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Only inner segment ends are candidates. The final end point is never measured.
            if (i++ == endIndex)
                break;

            Point3D tempPoint = segment.End;
            double distSq = stright == null
                ? tempPoint.SquaredDistanceTo(endPoint)
                : tempPoint.SquaredDistanceTo(stright.CalculateClosestPoint(tempPoint));
            if (distSq > maxDistanceSq)
            {
                maxDistanceSq = distSq;
                maxDistancePoint = tempPoint;
                distantEndIndex = i - 1;
            }
        }

        // All candidates within tolerance means the whole stretch is replaced by its end point.
        if (maxDistanceSq < tol.ValueSquared)
        {
            result.Add(new KeyValuePair<int, Point3D>(endIndex, endPoint));
            return;
        }

        DouglasPeucker(segments, tol, result, startIndex, startPoint, distantEndIndex, maxDistancePoint);

        // When the farthest point ends its segment, the second half starts on the next segment.
        if (segments[distantEndIndex].End.Equals(maxDistancePoint))
            distantEndIndex++;

        DouglasPeucker(segments, tol, result, distantEndIndex, maxDistancePoint, endIndex, endPoint);
    }

    #endregion

    #region Interactions

    /// <summary>
    /// Tests if the line of segments (those may be are points or lines or intervals or arbitrary combinations of
    /// those), intersects or at least touches itself.
    /// </summary>
    /// <param name="tol">The tolerance of the interaction.</param>
    /// <returns>Returns true if the line intersects or touches itself.</returns>
    public bool IntersectsOrTouchesSelf(Tolerance tol)
    {
        bool useNaiveMethod = false;
        // Below 43 segments the pairwise scan is always used. Below 174 it is used only when no
        // tree has been built yet, so that a short line does not pay for building one just for
        // this call.
        if (this.segments.Length < 43
            || tree == null && this.segments.Length < 174)
            useNaiveMethod = true;
        return useNaiveMethod ? IntesectsOrTouchesSelfNaive(tol) : IntersectsOrTouchesSelfTree(tol);
    }

    private bool IntesectsOrTouchesSelfNaive(Tolerance tol)
    {
        BoundingBox3D<int>[] boundingBoxes = this.GetBoundingBoxes();
        MutableBoundingBox3D<object> expanded = new MutableBoundingBox3D<object>(0, 0, 0, 0, 0, 0, null);

        for (int i = 0; i < boundingBoxes.Length - 1; i++)
        {
            expanded.SetBoundsTo(boundingBoxes[i]);
            expanded.ExpandByTolerance(tol);
            for (int j = i + 1; j < boundingBoxes.Length; j++)
            {
                if (expanded.OverlapsOrTouches(boundingBoxes[j]))
                {
                    List<LineSegment3DInteraction> interactions = this.FindUnwantedInteractions(i, j, tol);
                    if (interactions != null)
                        return true;
                }
            }
        }
        return false;
    }

    private bool IntersectsOrTouchesSelfTree(Tolerance tol)
    {
        var newTree = GetTree();
        var expanded = new MutableBoundingBox3D<object>(0, 0, 0, 0, 0, 0, null);
        var results = new List<BoundingBox3D<int>>();
        foreach (BoundingBox3D<int> box in newTree)
        {
            // Each tree entry carries its segment index. The last segment has no later partner, so
            // it is skipped.
            int boundingBoxIndex = box.BoundedObject;
            // Skip the last one.
            if (boundingBoxIndex == this.segments.Length - 1)
                continue;

            expanded.SetBoundsTo(box);
            expanded.ExpandByTolerance(tol);
            results.Clear();
            newTree.OverlappingOrTouching(expanded, results);
            foreach (var result in results)
            {
                var otherIndex = result.BoundedObject;
                // Only pairs with the higher index second are tested, so each pair is checked once
                // even though the tree query returns both orders.
                if (otherIndex > boundingBoxIndex)
                {
                    var interactions = this.FindUnwantedInteractions(boundingBoxIndex, otherIndex, tol);
                    if (interactions != null)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds all the interactions of the current line with itself (i.e. the interactions of all the pairs of its segments).
    /// </summary>
    /// <param name="tol">The tolerance of the interaction.</param>
    /// <returns></returns>
    public List<LineSegment3DInteraction> FindInteractionsWithSelf(Tolerance tol)
    {
        bool useNaiveMethod = false;
        // Same thresholds as IntersectsOrTouchesSelf, so both self tests pick the same strategy
        // for a given line.
        if (this.segments.Length < 43
            || tree == null && this.segments.Length < 174)
            useNaiveMethod = true;
        return useNaiveMethod ? FindInteractionsWithSelfNaive(tol) : FindInteractionsWithSelfTree(tol);
    }

    private List<LineSegment3DInteraction> FindInteractionsWithSelfNaive(Tolerance tol)
    {
        var interactions = new List<LineSegment3DInteraction>();
        BoundingBox3D<int>[] boundingBoxes = this.GetBoundingBoxes();
        var expanded = new MutableBoundingBox3D<object>(0, 0, 0, 0, 0, 0, null);

        for (int i = 0; i < boundingBoxes.Length - 1; i++)
        {
            expanded.SetBoundsTo(boundingBoxes[i]);
            expanded.ExpandByTolerance(tol);
            for (int j = i + 1; j < boundingBoxes.Length; j++)
            {
                if (expanded.OverlapsOrTouches(boundingBoxes[j]))
                {
                    var interactionsSingle = this.FindUnwantedInteractions(i, j, tol);
                    if (interactionsSingle != null)
                        interactions.AddRange(interactionsSingle);
                }
            }
        }
        return interactions;
    }

    private List<LineSegment3DInteraction> FindInteractionsWithSelfTree(Tolerance tol)
    {
        var interactions = new List<LineSegment3DInteraction>();
        var newTree = GetTree();
        var expanded = new MutableBoundingBox3D<object>(0, 0, 0, 0, 0, 0, null);
        var results = new List<BoundingBox3D<int>>();
        foreach (BoundingBox3D<int> box in newTree)
        {
            int boundingBoxIndex = box.BoundedObject;
            // Skip the last one.
            if (boundingBoxIndex == this.segments.Length - 1)
                continue;

            expanded.SetBoundsTo(box);
            expanded.ExpandByTolerance(tol);
            results.Clear();
            newTree.OverlappingOrTouching(expanded, results);
            foreach (var result in results)
            {
                var otherIndex = result.BoundedObject;
                if (otherIndex > boundingBoxIndex)
                {
                    var interactionsSingle = this.FindUnwantedInteractions(boundingBoxIndex, otherIndex, tol);
                    if (interactionsSingle != null)
                        interactions.AddRange(interactionsSingle);
                }
            }
        }
        return interactions;
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is left after filtering. Callers rely on that
    /// to detect "no interaction".
    /// </summary>
    private List<LineSegment3DInteraction> FindUnwantedInteractions(int firstIndex, int secondIndex, Tolerance tol)
    {
        List<LineSegment3DInteraction> interactions = null;
        LineSegment3D firstSegment = this.segments[firstIndex], secondSegment = this.segments[secondIndex];
        var found = firstSegment.FindInteractions(secondSegment, tol);
        for (var i = 0; i < found.Length; i++)
        {
            LineSegment3DInteraction interaction = found[i];
            // Neighbouring segments always meet at their shared vertex. That intersection belongs
            // to the line's own course and is not reported.
            if (secondIndex == firstIndex + 1 && interaction.Type == Interaction3D.Intersect)
            {
                if (interaction.Location.Equals(firstSegment.End))
                    continue;
            }
            // On a loop the first and last segments share the start/end vertex. An intersection
            // exactly there is likewise expected and skipped.
            if (firstIndex == 0 && secondIndex == this.segments.Length - 1 && interaction.Type == Interaction3D.Intersect)
            {
                if (interaction.Location.Equals(firstSegment.Start))
                    if (interaction.Location.Equals(secondSegment.End))
                        continue;
            }

            if (interactions == null)
                interactions = new List<LineSegment3DInteraction>(found.Length - i);
            interactions.Add(interaction);
        }

        return interactions;
    }

    /// <summary>
    /// Estimates the number of simple steps it would take to compare two arrays using the naive method.
    /// </summary>
    /// <param name="countOne">Count of first array.</param>
    /// <param name="countTwo">Count of second array.</param>
    /// <returns></returns>
    private static double EstimateNaiveCost(double countOne, double countTwo)
    {
        // Every element is touched once, plus one comparison per pair. For 100 and 50 this is 100
        // + 50 + 5000 = 5150, which is higher than the tree estimate for the same counts.
        return countOne + countTwo + (countOne * countTwo);
    }

    /// <summary>
    /// Estimates the number of simple steps it would take to create a tree of size
    /// two and compare the first array with the tree.
    /// </summary>
    /// <param name="countOne">Count of first array.</param>
    /// <param name="countTwo">Count of second array.</param>
    /// <returns></returns>
    private static double EstimateNewTreeCost(double countOne, double countTwo)
    {
        // Cost of building a tree over the second array and querying it once for each element of
        // the first. Insertion is weighted 1.5 times a lookup. For counts 100 and 50, ln 50 * 5.54
        // ≈ 21.67, so the cost is 100 * 22.67 + 50 * 33.5 ≈ 3942.
        double c2Log = Math.Log(countTwo) * treeAccessFactor;
        return countOne * (1 + c2Log) + countTwo * (1 + c2Log * 1.5);
    }

    /// <summary>
    /// Estimates the number of simple steps it would take to compare the second
    /// array to the tree of the first array.
    /// </summary>
    /// <param name="countOne">Count of first array.</param>
    /// <param name="countTwo">Count of second array.</param>
    /// <returns></returns>
    private static double EstimateExistingTreeCost(double countOne, double countTwo)
    {
        // Only lookups are counted, because the tree already exists. For 100 and 50 this is 100 *
        // 22.67 ≈ 2267.
        double c2Log = Math.Log(countTwo) * treeAccessFactor;
        return countOne * (1 + c2Log);
    }

    /// <summary>
    /// Finds all the interactions of the current line with the other line (i.e. the interactions of all the possible pairs of segments
    /// of which one is from the current line, and another from the other).
    /// </summary>
    /// <param name="other">Line to compute the interactions with.</param>
    /// <param name="tol">The tolerance in which the interaction should occur.</param>
    /// <returns></returns>
    public List<LineSegment3DInteraction> FindInteractions(Line3D other, Tolerance tol)
    {
        List<LineSegment3DInteraction> interactions;

        Line3D first = this, second = other;
        bool swapped = false;
        // The line with more segments becomes "first". Swapped records that the order differs from
        // this/other, so the segment roles can be restored at the end.
        if (first.segments.Length < second.segments.Length)
        {
            first = other;
            second = this;
            swapped = true;
        }

        int firstCount = first.segments.Length;
        int secondLen = second.segments.Length;
        // When the smaller line fits into a single tree node, a tree gives no gain and the
        // pairwise scan is used. If the lines were swapped, the scan is run from "this" directly
        // and no swap is needed afterwards.
        if (secondLen <= treeNodeSize)
        {
            if (swapped)
            {
                interactions = second.FindInteractionsNaive(first, tol);
                swapped = false;
            }
            else
                interactions = first.FindInteractionsNaive(second, tol);
        }
        else
        {
            double naiveCost = EstimateNaiveCost(firstCount, secondLen);
            double newTreeCost = second.tree == null ? EstimateNewTreeCost(firstCount, secondLen) : EstimateExistingTreeCost(firstCount, secondLen);
            // An existing tree on the larger line is reused when querying it with the smaller line
            // is cheaper than both alternatives. The roles flip again in that case, which is why
            // swapped is toggled.
            if (first.tree != null && firstCount > treeNodeSize
                                   && EstimateExistingTreeCost(secondLen, firstCount) < Math.Min(naiveCost, newTreeCost))
            {
                interactions = second.FindInteractionsTree(first, tol);
                swapped = !swapped;
            }
            else if (newTreeCost <= naiveCost)
                interactions = first.FindInteractionsTree(second, tol);
            else
                interactions = first.FindInteractionsNaive(second, tol);
        }

        interactions = FilterInteractions(interactions, tol);

        // Results are built with the querying line's segment as FirstSegment. Swapping them back
        // guarantees that FirstSegment always comes from this line.
        if (swapped)
            foreach (var interaction in interactions)
            {
                LineSegment3D temp = interaction.FirstSegment;
                interaction.FirstSegment = interaction.SecondSegment;
                interaction.SecondSegment = temp;
            }

        return interactions;
    }

    private List<LineSegment3DInteraction> FindInteractionsNaive(Line3D other, Tolerance tol)
    {
        var interactions = new List<LineSegment3DInteraction>();
        var boxes = GetBoundingBoxes();
        var combined = new MutableBoundingBox3D<object>(null);
        // The whole-line box, widened by the tolerance, pre-filters the other line's segments. If
        // none are near, the result is empty without any pairwise test.
        foreach (var box in boxes)
            combined.ExpandToInclude(box);
        combined.ExpandByTolerance(tol);
        var otherBoxes = other.GetBoundingBoxes(combined);
        if (otherBoxes.Length == 0)
            return interactions;
        // An intersection at a vertex is found once for every segment pair that shares that
        // vertex. These sets keep the first report and drop the repeats. A point at a vertex of
        // both lines is added only when it is new on both sides.
        var uniqueFirst = new Collections.Generic.HashSet<Point3D>();
        var uniqueSecond = new Collections.Generic.HashSet<Point3D>();
        for (var i = 0; i < boxes.Length; i++)
        {
            // The same mutable box is then reused as each segment's own widened box, to avoid
            // allocating a box per segment.
            combined.SetBoundsTo(boxes[i]);
            combined.ExpandByTolerance(tol);
            var segmentOne = this.segments[boxes[i].BoundedObject];
            for (var j = 0; j < otherBoxes.Length; j++)
            {
                if (combined.OverlapsOrTouches(otherBoxes[j]))
                {
                    var segmentTwo = other.segments[otherBoxes[j].BoundedObject];
                    var intermediate = segmentOne.FindInteractions(segmentTwo, tol);
                    foreach (var interaction in intermediate)
                    {
                        if (interaction.Type == Interaction3D.Intersect)
                        {
                            var p = interaction.Location;
                            if (p.Equals(segmentOne.Start) || p.Equals(segmentOne.End))
                            {
                                if (p.Equals(segmentTwo.Start) || p.Equals(segmentTwo.End))
                                {
                                    if (uniqueFirst.Put(p) && uniqueSecond.Put(p))
                                        interactions.Add(interaction);
                                }
                                else
                                {
                                    if (uniqueFirst.Put(p))
                                        interactions.Add(interaction);
                                }
                            }
                            else if (p.Equals(segmentTwo.Start) || p.Equals(segmentTwo.End))
                            {
                                if (uniqueSecond.Put(p))
                                    interactions.Add(interaction);
                            }
                            else
                                interactions.Add(interaction);
                        }
                        else
                            interactions.Add(interaction);
                    }
                }
            }
        }
        return interactions;
    }

    private List<LineSegment3DInteraction> FindInteractionsTree(Line3D other, Tolerance tol)
    {
        var interactions = new List<LineSegment3DInteraction>();
        var otherTree = other.GetTree();
        // The other line's overall box, widened by the tolerance, limits which of this line's
        // segments are worth querying against the tree.
        var combined = otherTree.CalculateBoundingBox();
        combined.ExpandByTolerance(tol);
        var boxes = this.GetBoundingBoxes(combined);
        if (boxes.Length == 0)
            return interactions;
        var results = new List<BoundingBox3D<int>>();
        var uniqueFirst = new Collections.Generic.HashSet<Point3D>();
        var uniqueSecond = new Collections.Generic.HashSet<Point3D>();
        for (var i = 0; i < boxes.Length; i++)
        {
            BoundingBox3D<int> box = boxes[i];
            combined.SetBoundsTo(box);
            combined.ExpandByTolerance(tol);
            LineSegment3D segmentOne = this.segments[box.BoundedObject];
            results.Clear();
            otherTree.OverlappingOrTouching(combined, results);
            for (int j = 0; j < results.Count; j++)
            {
                LineSegment3D segmentTwo = other.segments[results[j].BoundedObject];
                var intermediate = segmentOne.FindInteractions(segmentTwo, tol);
                foreach (var interaction in intermediate)
                {
                    if (interaction.Type == Interaction3D.Intersect)
                    {
                        var p = interaction.Location;
                        if (p.Equals(segmentOne.Start) || p.Equals(segmentOne.End))
                        {
                            if (p.Equals(segmentTwo.Start) || p.Equals(segmentTwo.End))
                            {
                                if (uniqueFirst.Put(p) && uniqueSecond.Put(p))
                                    interactions.Add(interaction);
                            }
                            else
                            {
                                if (uniqueFirst.Put(p))
                                    interactions.Add(interaction);
                            }
                        }
                        else if (p.Equals(segmentTwo.Start) || p.Equals(segmentTwo.End))
                        {
                            if (uniqueSecond.Put(p))
                                interactions.Add(interaction);
                        }
                        else
                            interactions.Add(interaction);
                    }
                    else
                        interactions.Add(interaction);
                }
            }
        }
        return interactions;
    }

    /// <summary>
    /// Keeps every intersection and drops each touch that lies within tolerance of some
    /// intersection. The touch adds nothing at that location.
    /// </summary>
    private List<LineSegment3DInteraction> FilterInteractions(List<LineSegment3DInteraction> interactions, Tolerance tol)
    {
        int length = interactions.Count;
        if (length == 0)
            return interactions;

        List<LineSegment3DInteraction> valuables = new List<LineSegment3DInteraction>();

        int valuableCount;

        for (int i = 0; i < length; i++)
        {
            if (interactions[i].Type == Interaction3D.Intersect)
                valuables.Add(interactions[i]);
        }

        valuableCount = valuables.Count;
        // This is the count of interactions that are not intersections. If it is zero, the
        // valuables already hold everything.
        int intersections = length - valuableCount;
        if (intersections == 0)
            return valuables;

        // With no intersections there is nothing to filter against, so the input list is returned
        // as is.
        if (valuableCount == 0)
            return interactions;

        double naiveCost = EstimateNaiveCost(valuableCount, intersections);
        double newTreeCost = EstimateNewTreeCost(valuableCount, intersections);
        // For many intersections a tree of tolerance-sized boxes around them is used. Each touch
        // then only compares against nearby intersections.
        if (valuableCount > treeNodeSize && newTreeCost < naiveCost)
        {
            CRTree<MutableBoundingBox3D<Point3D>> tree = new CRTree<MutableBoundingBox3D<Point3D>>();
            foreach (LineSegment3DInteraction valuable in valuables)
            {
                MutableBoundingBox3D<Point3D> box =
                    new MutableBoundingBox3D<Point3D>(valuable.Location, valuable.Location, valuable.Location);
                box.ExpandByTolerance(tol);
                tree.Insert(box);
            }
            List<MutableBoundingBox3D<Point3D>> results = new List<MutableBoundingBox3D<Point3D>>();
            for (int i = 0; i < length; i++)
            {
                if (interactions[i].Type == Interaction3D.Touch)
                {
                    bool set = false;
                    Point3D p = interactions[i].Location;
                    results.Clear();
                    // Boxes are grown by the tolerance, so a box containing the point is a
                    // candidate. The exact tolerance test follows.
                    tree.Including(p, results);
                    for (int j = 0; j < results.Count; ++j)
                    {
                        if (p.Equals(results[j].BoundedObject, tol))
                        {
                            set = true;
                            break;
                        }
                    }
                    if (!set)
                        valuables.Add(interactions[i]);
                }
                else if (interactions[i].Type != Interaction3D.Intersect)
                {
                    // Only Intersection and Touch are handled. Any other interaction type aborts
                    // the filter.
                    throw new NotImplementedException();
                }
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                if (interactions[i].Type == Interaction3D.Touch)
                {
                    bool set = false;
                    Point3D p = interactions[i].Location;
                    for (int j = 0; j < valuableCount; ++j)
                    {
                        if (valuables[j].Location.Equals(p, tol))
                        {
                            set = true;
                            break;
                        }
                    }
                    if (!set)
                        valuables.Add(interactions[i]);
                }
                else if (interactions[i].Type != Interaction3D.Intersect)
                {
                    throw new NotImplementedException();
                }
            }
        }

        return valuables;
    }

    /// <summary>
    /// Returns true if this line of segments either touches or intersects with another line of segments.
    /// </summary>
    /// <param name="other">The other line of segments to check interaction with this line of segments with.</param>
    /// <param name="tol">The tolerance of the interaction.</param>
    public bool IntersectsOrTouches(Line3D other, Tolerance tol)
    {
        Line3D first = this;
        Line3D second = other;
        // Here the smaller line becomes "first", the reverse of FindInteractions. The tree, when
        // used, is therefore built on the larger line.
        if (first.segments.Length > second.segments.Length)
        {
            first = other;
            second = this;
        }

        var firstCount = first.segments.Length;
        var secondCount = second.segments.Length;
        // A boolean result does not depend on order, so no swap bookkeeping is needed. Any single
        // interaction found ends the search.
        if (second.segments.Length <= treeNodeSize)
            return first.IntersectsOrTouchesNaive(second, tol);
        else
        {
            double naiveCost = EstimateNaiveCost(firstCount, secondCount);
            double newTreeCost = second.tree == null ?
                EstimateNewTreeCost(firstCount, secondCount) :
                EstimateExistingTreeCost(firstCount, secondCount);
            // Without this branch a tree is always used once the smaller line exceeds one node;
            // the naive cost only decides between the two tree directions.
            if (first.tree != null && firstCount > treeNodeSize
                && EstimateExistingTreeCost(secondCount, firstCount) < Math.Min(naiveCost, newTreeCost))
                return second.IntersectsOrTouchesTree(first, tol);
            else
                return first.IntersectsOrTouchesTree(second, tol);
        }
    }

    private bool IntersectsOrTouchesNaive(Line3D other, Tolerance tol)
    {
        var boxes = GetBoundingBoxes();
        var combined = new MutableBoundingBox3D<object>(null);
        for (var i = 0; i < boxes.Length; i++)
        {
            combined.ExpandToInclude(boxes[i]);
        }
        combined.ExpandByTolerance(tol);
        var otherBoxes = other.GetBoundingBoxes(combined);
        if (otherBoxes.Length == 0)
            return false;
        for (var i = 0; i < boxes.Length; i++)
        {
            combined.SetBoundsTo(boxes[i]);
            combined.ExpandByTolerance(tol);
            LineSegment3D segmentOne = this.segments[boxes[i].BoundedObject];
            for (var j = 0; j < otherBoxes.Length; j++)
            {
                if (combined.OverlapsOrTouches(otherBoxes[j]))
                {
                    LineSegment3D segmentTwo = other.segments[otherBoxes[j].BoundedObject];
                    var interactions = segmentOne.FindInteractions(segmentTwo, tol);
                    if (interactions.Length != 0)
                        return true;
                }
            }
        }
        return false;
    }

    private bool IntersectsOrTouchesTree(Line3D other, Tolerance tol)
    {
        var otherTree = other.GetTree();
        var combined = otherTree.CalculateBoundingBox();
        combined.ExpandByTolerance(tol);
        var boxes = this.GetBoundingBoxes(combined);
        if (boxes.Length == 0)
            return false;
        var results = new List<BoundingBox3D<int>>();
        for (var i = 0; i < boxes.Length; i++)
        {
            combined.SetBoundsTo(boxes[i]);
            combined.ExpandByTolerance(tol);
            LineSegment3D segmentOne = this.segments[boxes[i].BoundedObject];
            results.Clear();
            otherTree.OverlappingOrTouching(combined, results);
            for (int j = 0; j < results.Count; j++)
            {
                LineSegment3D segmentTwo = other.segments[results[j].BoundedObject];
                var interactions = segmentOne.FindInteractions(segmentTwo, tol);
                if (interactions.Length != 0)
                    return true;
            }
        }
        return false;
    }

    #endregion

    #region IList<LineSegment3D> Members

    public int IndexOf(LineSegment3D item)
    {
        for (int i = 0; i < segments.Length; i++)
            if (segments[i].Equals(item))
                return i;
        return -1;
    }

    public void Insert(int index, LineSegment3D item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public LineSegment3D this[int index]
    {
        get { return segments[index]; }
        set { throw new NotSupportedException(); }
    }

    public void Add(LineSegment3D item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(LineSegment3D item)
    {
        return IndexOf(item) != -1;
    }

    public void CopyTo(LineSegment3D[] array, int arrayIndex)
    {
        foreach (var t in segments)
            array[arrayIndex++] = t;
    }

    public int Count => segments.Length;

    public bool IsReadOnly => true;

    public bool Remove(LineSegment3D item)
    {
        throw new NotSupportedException();
    }

    #endregion

    #region IEnumerable<LineSegment3D> Members

    public IEnumerator<LineSegment3D> GetEnumerator()
    {
        return new Enumerator(this);
    }

    private class Enumerator : IEnumerator<LineSegment3D>
    {
        private readonly Line3D line;
        private int index;
        private LineSegment3D current;

        public Enumerator(Line3D line)
        {
            this.line = line;
            this.Reset();
        }

        public LineSegment3D Current
        {
            get
            {
                // Current is null both before the first MoveNext and after the end, and throws in
                // both states.
                if (this.current == null)
                    throw new InvalidOperationException();
                return this.current;
            }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            // The index starts at -1, so the first MoveNext moves to segment 0.
            if (++this.index >= this.line.segments.Length)
            {
                this.current = null;
                return false;
            }
            this.current = this.line.segments[this.index];
            return true;
        }

        public void Reset()
        {
            this.index = -1;
            this.current = null;
        }
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    #endregion

    #region Point3D Enumberables

    private class PointEnumerable : IEnumerable<Point3D>
    {
        [NotNull]
        private readonly Line3D line;

        internal PointEnumerable([NotNull] Line3D line)
        {
            this.line = line;
        }

        public IEnumerator<Point3D> GetEnumerator()
        {
            return new PointEnumerator(this.line);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    private class PointEnumerator : IEnumerator<Point3D>
    {
        private LineSegment3D[] segments;

        private int index;
        /// <summary>
        /// Negative sentinels mark the non-segment states. Any index of 0 or more is the segment
        /// whose start is current.
        /// </summary>
        private const int notStarted = -1;
        private const int onEndPoint = -2;
        private const int finished = -3;
        private const int disposed = int.MinValue;

        internal PointEnumerator([NotNull] Line3D line)
        {
            Debug.Assert(line != null);

            this.segments = line.segments;
            this.index = notStarted;
        }

        public Point3D Current
        {
            get
            {
                int index = this.index;
                if (index < 0)
                {
                    // A pseudo-position after the last segment that yields its end. It is only
                    // entered for open lines.
                    if (index == onEndPoint)
                        return segments[segments.Length - 1].End;
                    if (index == notStarted)
                        throw new InvalidOperationException("No call to MoveNext() was made before calling Current.");
                    if (index == finished)
                        throw new InvalidOperationException("Last call to MoveNext() returned false.");
                    throw new ObjectDisposedException("Line3D.PointEnmumerator");
                }
                var current = segments[index];
                switch (current.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        return segments[index].Start;
                    case SegmentType.ArcSegment:
                        throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            // Happy flow is to find the first positive integer index.
            int index = this.index;
            if (index < notStarted)
            {
                if (index == onEndPoint)
                {
                    this.index = finished;
                    return false;
                }
                if (index == finished)
                    return false;
                throw new ObjectDisposedException("Line3D.PointEnmumerator");
            }
            // Happy flow is to have more segments.
            if (++this.index == this.segments.Length) // Not including Start->End.
            {
                // A line is a loop if segments[0].Start == segments[n].End.
                if (segments.Length != 0)
                {
                    var start = segments[0].Start;
                    var end = segments[segments.Length - 1].End;
                    // Exact coordinate comparison, as in IsLoop. A loop does not repeat its start
                    // vertex at the end.
                    if (start.X != end.X || start.Y != end.Y || start.Z != end.Z)
                    {
                        this.index = onEndPoint; // Fake that we are on a segment further up the line.
                        return true;
                    }
                }
                // An empty line enumerates no points.
                this.index = finished;
                return false;
            }
            return true; // Moved index found Point3D at index.
        }

        public void Reset()
        {
            if (this.index == disposed)
                throw new ObjectDisposedException("Line3D.PointEnmumerator");
            this.index = notStarted;
        }

        public void Dispose()
        {
            // Disposal clears the segment reference. Every later call then throws
            // ObjectDisposedException.
            this.index = disposed;
            this.segments = null;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the start point of this line.
    /// </summary>
    public Point3D Start
    {
        get
        {
            if (segments.Length != 0)
                return segments[0].Start;
            // Undefined is returned for an empty line instead of throwing.
            return Point3D.Undefined;
        }
    }

    /// <summary>
    /// Returns the end point of this line.
    /// </summary>
    public Point3D End
    {
        get
        {
            if (segments.Length != 0)
                return segments[segments.Length - 1].End;
            return Point3D.Undefined;
        }
    }

    /// <summary>
    /// Returns the start segment of this line.
    /// </summary>
    public LineSegment3D StartSegment
    {
        get
        {
            if (segments.Length != 0)
                return segments[0];
            return null;
        }
    }

    /// <summary>
    /// Returns the end segment of this line.
    /// </summary>
    public LineSegment3D EndSegment
    {
        get
        {
            if (segments.Length != 0)
                return segments[segments.Length - 1];
            return null;
        }
    }

    /// <summary>
    /// Returns true if the line is a 'closed' line, i.e. the start and the end points are the same.
    /// </summary>
    public bool IsLoop
    {
        get
        {
            if (segments.Length != 0)
            {
                var start = this.Start;
                var end = this.End;
                // Exact coordinate comparison with no tolerance. GetLoop closes near-loops.
                return start.X == end.X && start.Y == end.Y && start.Z == end.Z;
            }
            return false;
        }
    }

    #endregion

    #region CalculateBoundingBox

    /// <summary>
    /// Calculates the minimum bounding box of this line, i.e. the box with the smallest X, Y and Z values
    /// and the biggest X, Y and Z values.
    /// </summary>
    /// <returns>Minimum <see cref="BoundingBox3D{T}"/> that covers the whole line.</returns>
    [NotNull]
    public BoundingBox3D<Line3D> CalculateBoundingBox()
    {
        return new LineBoundingBox3D<Line3D>(this, this);
    }

    internal BoundingBox3D<T> CalculateBoundingBox<T>(T boundedObject)
    {
        return new LineBoundingBox3D<T>(this, boundedObject);
    }

    [Serializable]
    private class LineBoundingBox3D<T> : BoundingBox3D<T>
    {
        private readonly T boundedObject;
        private readonly double minX = double.PositiveInfinity;
        private readonly double minY = double.PositiveInfinity;
        private readonly double minZ = double.PositiveInfinity;
        private readonly double maxX = double.NegativeInfinity;
        private readonly double maxY = double.NegativeInfinity;
        private readonly double maxZ = double.NegativeInfinity;

        public LineBoundingBox3D(Line3D line, T boundedObject)
        {
            this.boundedObject = boundedObject;
            MutableBoundingBox3D<CRTree<BoundingBox3D<int>>> box;
            // An existing tree already knows the overall box. Otherwise all segment endpoints are
            // scanned.
            if (line.tree != null)
                box = line.tree.CalculateBoundingBox();
            else
            {
                box = new MutableBoundingBox3D<CRTree<BoundingBox3D<int>>>(null);
                foreach (var t in line.segments)
                {
                    switch (t.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            box.ExpandToInclude(t.Start);
                            box.ExpandToInclude(t.End);
                            break;
                        case SegmentType.ArcSegment:
                            throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
            minX = box.MinX;
            minY = box.MinY;
            minZ = box.MinZ;
            maxX = box.MaxX;
            maxY = box.MaxY;
            maxZ = box.MaxZ;
        }

        public override double MinX => this.minX;

        public override double MinY => this.minY;

        public override double MinZ => this.minZ;

        public override double MaxX => this.maxX;

        public override double MaxY => this.maxY;

        public override double MaxZ => this.maxZ;

        public override Point3D MinPoint => new Point3D(this.minX, this.minY, this.minZ);

        public override Point3D Center => new Point3D((this.minX + this.maxX) * 0.5, (this.minY + this.maxY) * 0.5, (this.minZ + this.maxZ) * 0.5);

        public override Point3D MaxPoint => new Point3D(this.maxX, this.maxY, this.maxZ);

        public override double Width => this.maxX - this.minX;

        public override double Depth => this.maxY - this.minY;

        public override double Height => this.maxZ - this.minZ;

        public override T BoundedObject => this.boundedObject;
    }

    /// <summary>
    /// <inheritdoc cref="CalculateBoundingBox()"/>
    /// </summary>
    /// <returns></returns>
    IBoundingBox IBoundingBoxable.CalculateBoundingBox()
    {
        return this.CalculateBoundingBox();
    }
    #endregion

    #region CalculateLength

    /// <summary>
    /// Calculates the total length of the line along its geometry.
    /// </summary>
    /// <returns>Returns the length of this line.</returns>
    public double CalculateLength()
    {
        var length = 0.0;
        for (var i = 0; i < this.segments.Length; i++)
            length += this.segments[i].CalculateLength();
        return length;
    }

    #endregion

    #region Evaluation

    /// <summary>
    /// Returns the evaluated <see cref="Point3D"/> at the distance given by <em>abscissa</em>.
    /// If the abscissa is slightly more than the total length of the line, the end point will be returned.
    /// </summary>
    /// <param name="abscissa">Absolute abscissa of the point to be returned.</param>
    /// <returns>Returns the evaluated <see cref="Point3D"/> at <em>abscissa</em>.</returns>
    /// <exception cref="ArgumentException">If the value of <em>abscissa</em> equals <see cref="double.NaN"/>, it
    /// equals <see cref="double.NegativeInfinity"/> or it equals <see cref="double.PositiveInfinity"/>.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <em>abscissa</em> is negative or more than the total length of the line.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the line does not contain any segments.</exception>
    public Point3D PointAt(double abscissa)
    {
        if (double.IsNaN(abscissa) || double.IsInfinity(abscissa))
            throw new ArgumentException(Properties.Resources.ArgumentInfiniteOrUndefined, @"abscissa");
        if (abscissa < 0)
            throw new ArgumentOutOfRangeException(@"abscissa");
        if (this.segments.Length == 0)
            throw new InvalidOperationException();

        var last = this.segments.Length - 1;
        LineSegment3D segment;
        var startAbscissa = 0.0;
        double segmentLength, segAbs;

        if (last > 0)
        {
            segment = this.segments[0];
            segmentLength = segment.CalculateLength();
            segAbs = abscissa;
            // Strict comparison: an abscissa exactly at a vertex belongs to the following segment.
            if (segAbs < segmentLength)
                return segment.PointAt(abscissa);
            startAbscissa = segmentLength;

            for (var i = 1; i < last; i++)
            {
                segment = this.segments[i];
                segmentLength = segment.CalculateLength();
                segAbs = abscissa - startAbscissa;
                if (segAbs < segmentLength)
                    return segment.PointAt(segAbs);
                startAbscissa += segmentLength;
            }
        }

        // Last or only segment.
        segment = this.segments[last];
        segmentLength = segment.CalculateLength();

        // Values beyond the total length are only tolerated in the Math.Min clamp below after
        // rounding. Anything larger throws.
        if (startAbscissa + segmentLength < abscissa)
            throw new ArgumentOutOfRangeException(@"abscissa");

        segAbs = Math.Min(abscissa - startAbscissa, segmentLength);
        return segment.PointAt(segAbs);

    }

    /// <summary>
    /// Returns the <see cref="Vector3D"/> (tangential) for the given abscissa distance.
    /// </summary>
    /// <param name="abscissa">Abscissa (measured along the geometry) at which the derivative should be evaluated.</param>
    /// <returns>Returns the <see cref="Vector3D"/> (tangential) for the given abscissa distance.</returns>
    /// <exception cref="ArgumentException">If the value of <em>abscissa</em> equals <see cref="double.NaN"/>, it
    /// equals <see cref="double.NegativeInfinity"/> or it equals <see cref="double.PositiveInfinity"/>.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <em>abscissa</em> is negative or more than the total length of the line.</exception>
    /// <exception cref="InvalidOperationException">Thrown if the line does not contain any segments.</exception>
    public Vector3D VectorAt(double abscissa)
    {
        if (double.IsNaN(abscissa) || double.IsInfinity(abscissa))
            throw new ArgumentException(Properties.Resources.ArgumentInfiniteOrUndefined, @"abscissa");
        if (abscissa < 0)
            throw new ArgumentOutOfRangeException(@"abscissa");
        if (this.segments.Length == 0)
            throw new InvalidOperationException();

        var last = this.segments.Length - 1;
        LineSegment3D segment;
        var startAbscissa = 0.0;
        double segmentLength, segAbs;

        if (last > 0)
        {
            segment = this.segments[0];
            segmentLength = segment.CalculateLength();
            segAbs = abscissa;
            // Same segment selection as PointAt, so a vertex abscissa yields the tangent of the
            // following segment.
            if (segAbs < segmentLength)
                return segment.VectorAt(abscissa);
            startAbscissa = segmentLength;

            for (var i = 1; i < last; i++)
            {
                segment = this.segments[i];
                segmentLength = segment.CalculateLength();
                segAbs = abscissa - startAbscissa;
                if (segAbs < segmentLength)
                    return segment.VectorAt(segAbs);
                startAbscissa += segmentLength;
            }
        }

        // Last or only segment.
        segment = this.segments[last];
        segmentLength = segment.CalculateLength();

        if (startAbscissa + segmentLength < abscissa)
            throw new ArgumentOutOfRangeException(@"abscissa");

        segAbs = Math.Min(abscissa - startAbscissa, segmentLength);

        return segment.VectorAt(segAbs);
    }

    /// <summary>
    /// Returns the point on the line that is closest to the given <see cref="Point3D"/>.
    /// </summary>
    /// <param name="p"><see cref="Point3D"/> to which the closest point on the line should be computed.</param>
    /// <returns>Returns the point on the line that is closest to the given one.</returns>
    public Point3D CalculateClosestPoint(Point3D p)
    {
        int dummy;
        return CalculateClosestPoint(p, out dummy);
    }

    /// <summary>
    /// Calculates the closest point on this line from the point given.
    /// </summary>
    /// <param name="p">Point from which the nearest point on this line must be computed from.</param>
    /// <param name="segmentIndex">Will be set to the index of the segment where the closest point is on.</param>
    /// <returns></returns>
    public Point3D CalculateClosestPoint(Point3D p, out int segmentIndex)
    {
        // The tree path is only taken if a tree already exists. This method never builds one.
        if (this.segments.Length > treeNodeSize)
        {
            var checkTree = this.tree;
            if (checkTree != null)
            {
                var expanded =
                    new MutableBoundingBox3D<int>(p, p, -1);
                // Nearest-neighbour search over the segment boxes. The distance callback measures
                // to the exact closest point on each segment and carries that point out, with only
                // one result requested.
                var all = checkTree.KNearestNeighbors(expanded,
                    (BoundingBox3D<int> x, BoundingBox3D<int> y, out KeyValuePair<int, Point3D> opaque) =>
                    {
                        var indexOfSegment = x.BoundedObject;
                        var s = this.segments[indexOfSegment];
                        var closestPoint = s.CalculateClosestPoint(p);
                        opaque = new KeyValuePair<int, Point3D>(indexOfSegment, closestPoint);
                        return p.SquaredDistanceTo(closestPoint);
                    }, 1, out List<KeyValuePair<int, Point3D>> results);
                segmentIndex = results[0].Key;
                return results[0].Value;
            }
        }

        double minDistSq = double.PositiveInfinity;
        Point3D minPoint = Point3D.Undefined;
        segmentIndex = -1;
        for (var i = 0; i < this.segments.Length; i++)
        {
            LineSegment3D s = this.segments[i];
                if (s.SegmentType == SegmentType.StraightSegment)
                {
                    // The per-axis differences give a lower bound on the distance to the segment.
                    // If the point lies on the same side of both endpoints along an axis, its
                    // distance along that axis is at least the smaller difference; otherwise the
                    // bound on that axis is zero and the exact test runs. For p.X = 10 and
                    // endpoints at X 2 and 4, the bound is 6.
                    var distX = p.X - s.Start.X;
                    var otherDistX = p.X - s.End.X;
                    var signX = Math.Sign(distX);
                    if (signX == Math.Sign(otherDistX))
                    {
                        distX = signX < 0
                            ? Math.Max(distX, otherDistX)
                            : Math.Min(distX, otherDistX);
                        var distY = p.Y - s.Start.Y;
                        var otherDistY = p.Y - s.End.Y;
                        var signY = Math.Sign(distY);
                        if (signY == Math.Sign(otherDistY))
                        {
                            distY = signY < 0
                                ? Math.Max(distY, otherDistY)
                                : Math.Min(distY, otherDistY);
                            var distZ = p.Z - s.Start.Z;
                            var otherDistZ = p.Z - s.End.Z;
                            var signZ = Math.Sign(distZ);
                            if (signZ == Math.Sign(otherDistZ))
                            {
                                distZ = signZ < 0
                                    ? Math.Max(distZ, otherDistZ)
                                    : Math.Min(distZ, otherDistZ);
                                // The segment is skipped only when its bound is not better than
                                // the best so far. An axis where the point lies between the
                                // endpoints gives no bound, and the exact test is done.
                                if (distX * distX + distY * distY + distZ * distZ >= minDistSq)
                                    continue;
                            }
                        }
                    }
                }
                else
                    throw new NotImplementedException();
            

            Point3D p2 = this.segments[i].CalculateClosestPoint(p);
            double d2 = p.SquaredDistanceTo(p2);
            if (d2 < minDistSq)
            {
                minDistSq = d2;
                minPoint = p2;
                segmentIndex = i;
            }
        }
        // Stays Point3D.Undefined with segmentIndex -1 when the line has no segments.
        return minPoint;
    }

    /// <summary>
    /// Calculates the point on this line whose horizontal position is closest to the horizontal position of the given point.
    /// </summary>
    /// <param name="p">Point from which the nearest point on this line must be computed from.</param>
    /// <param name="segmentIndex">Will be set to the index of the segment where the closest point is on.</param>
    /// <returns>The closest point, or <see cref="Point3D.Undefined"/> if the line has no segments.</returns>
    public Point3D CalculateClosestVerticalProjectedPoint(Point3D p, out int segmentIndex)
    {
        Point3D closestPoint = Point3D.Undefined;
        // Only the horizontal X/Y distance is compared. Z is ignored when choosing the segment.
        double minDistanceSq = double.MaxValue;
        segmentIndex = -1;
        for (var i = 0; i < this.Count; i++)
        {
            LineSegment3D segment = this[i];
            Point3D projectedPoint = segment.CalculateClosestVerticalProjectedPoint(p);
            double distanceSq = projectedPoint.ToPoint2D().SquaredDistanceTo(p.ToPoint2D());
            if (minDistanceSq > distanceSq)
            {
                segmentIndex = i;
                minDistanceSq = distanceSq;
                closestPoint = projectedPoint;
            }
        }
        return closestPoint;
    }

    /// <summary>
    /// Tests if the given point lies on this line within the given tolerance.
    /// </summary>
    /// <param name="p">The point to test.</param>
    /// <param name="tol">The tolerance of the test.</param>
    /// <returns>Returns true if the point is within tolerance of any segment of this line.</returns>
    public bool IsPointInTolerance(Point3D p, Tolerance tol)
    {
        if (this.tree == null)
        {
            for (var i = 0; i < this.segments.Length; i++)
            {
                Point3D closestPoint = this.segments[i].CalculateClosestPoint(p);
                if (p.Equals(closestPoint, tol))
                    return true;
            }
        }
        else
        {
            // Query box is the point grown by the tolerance on every axis. Only segments touching
            // it can lie within tolerance.
            var expanded = new MutableBoundingBox3D<object>(p.X - tol.Value, p.Y - tol.Value, p.Z - tol.Value,
                p.X + tol.Value, p.Y + tol.Value, p.Z + tol.Value, null);
            foreach (BoundingBox3D<int> box in this.tree.OverlappingOrTouching(expanded))
            {
                LineSegment3D segment = this.segments[box.BoundedObject];
                Point3D closestPoint = segment.CalculateClosestPoint(p);
                if (p.Equals(closestPoint, tol))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests if the given point is within tolerance of the start or the end point of this line,
    /// provided that start and end point are not within tolerance of each other.
    /// </summary>
    /// <param name="p">The point to test.</param>
    /// <param name="tol">The tolerance of the test.</param>
    /// <returns>Returns true if the point is within tolerance of the start or the end point.</returns>
    public bool IsPointInToleranceOfStartEnd(Point3D p, Tolerance tol)
    {
        if (!this.Start.Equals(this.End, tol))
        {
            if (p.Equals(this.Start, tol) || p.Equals(this.End, tol))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Calculates the abscissa of the given point on this line.
    /// </summary>
    /// <param name="p">The point whose abscissa should be calculated.</param>
    /// <param name="tol">The tolerance within which the point must be on the line.</param>
    /// <returns>The abscissa, or <see cref="double.NaN"/> if the point is not within tolerance of the line.</returns>
    public double AbscissaOf(Point3D p, Tolerance tol)
    {
        int dummy;
        return AbscissaOf(p, tol, out dummy);
    }

    /// <summary>
    /// Calculates the abscissa of the given point on this line.
    /// </summary>
    /// <param name="p">The point whose abscissa should be calculated.</param>
    /// <param name="tol">The tolerance within which the point must be on the line.</param>
    /// <param name="segmentIndex">Will be set to the index of the segment the point is on, or -1.</param>
    /// <returns>The abscissa, or <see cref="double.NaN"/> if the point is not within tolerance of the line.</returns>
    public double AbscissaOf(Point3D p, Tolerance tol, out int segmentIndex)
    {
        double minDistanceSq = double.PositiveInfinity;
        double result = double.NaN;
        double startAbscissa = 0.0;
        segmentIndex = -1;
        for (var i = 0; i < this.segments.Length; i++)
        {
            // An exact vertex hit returns at once, measured to the first segment that has the
            // point as start or end. A vertex shared by two segments therefore maps to the earlier
            // one's end or the later one's start, both at the same abscissa.
            if (this.segments[i].Start.Equals(p))
            {
                segmentIndex = i;
                return startAbscissa;
            }
            if (this.segments[i].End.Equals(p))
            {
                segmentIndex = i;
                return startAbscissa + this.segments[i].CalculateLength();
            }
            Point3D closestPoint = this.segments[i].CalculateClosestPoint(p);
            double distanceSq = p.SquaredDistanceTo(closestPoint);
            // A point exactly on a segment returns at once. Otherwise the nearest segment strictly
            // closer than the tolerance wins, and NaN stays if none is.
            if (distanceSq == 0)
            {
                segmentIndex = i;
                return startAbscissa + this.segments[i].AbscissaOf(closestPoint);
            }
            if (distanceSq < tol.ValueSquared && distanceSq < minDistanceSq)
            {
                minDistanceSq = distanceSq;
                result = startAbscissa + this.segments[i].AbscissaOf(closestPoint);
                segmentIndex = i;
            }
            startAbscissa += this.segments[i].CalculateLength();
        }
        return result;
    }

    /// <summary>
    /// Calculates the minimum squared distance between 2 lines.
    /// </summary>
    /// <param name="other">Line to which the distance should be computed.</param>
    /// <returns>Returns the computed squared distance.</returns>
    [DelegationMethod]
    public double SquaredDistanceTo(Line3D other)
    {
        Point3D point, otherPoint;
        return SquaredDistanceTo(other, out point, out otherPoint);
    }

    /// <summary>
    /// Calculates the minimum distance between 2 lines.
    /// It is a symmetric operation.
    /// The smallest distance is between closestPoint and otherPoint.
    /// </summary>
    /// <param name="other">Line to which the distance should be computed.</param>
    /// <param name="point">The resulted closest point to the given line.</param>
    /// <param name="otherPoint">The resulted closest point on the given line.</param>
    /// <returns>Returns the computed squared distance.</returns>
    public double SquaredDistanceTo(Line3D other, out Point3D point, out Point3D otherPoint)
    {
        // The line with more segments hosts the tree; the out parameters are swapped so they still
        // refer to this and other.
        if (this.segments.Length < other.segments.Length)
        {
            return other.SquaredDistanceTo(this, out otherPoint, out point);
        }

        // Starts as NaN, and the current best is handed to the neighbour search as its bound. If
        // other has no segments, NaN and undefined points are returned.
        double minDistanceSq = double.NaN;
        var minPair = new Tuple<Point3D, Point3D>(Point3D.Undefined, Point3D.Undefined);
        var checkTree = this.GetTree();
        foreach (var box in other.GetBoundingBoxes())
        {
            var closest = checkTree.KNearestNeighbors(box,
                (BoundingBox3D<int> x, BoundingBox3D<int> y, out Tuple<Point3D, Point3D> pair) =>
                {
                    LineSegment3D s1 = this.segments[x.BoundedObject], s2 = other.segments[y.BoundedObject];
                    Point3D closestPoint = s1.CalculateClosestPoint(s2, out Point3D p2, out double distanceSq);
                    pair = new Tuple<Point3D, Point3D>(closestPoint, p2);
                    return distanceSq;
                }, 1, minDistanceSq, out List<Tuple<Point3D, Point3D>> manyPairs);
            if (closest.Count != 0)
            {
                minDistanceSq = closest[0].Key;
                minPair = manyPairs[0];
                // Zero cannot be improved on, so the scan over the remaining boxes stops.
                if (minDistanceSq == 0)
                    break;
            }
        }
        point = minPair.Item1;
        otherPoint = minPair.Item2;
        return minDistanceSq;
    }

    #endregion

    #region GetSomething

    /// <summary>
    /// Returns a closed copy of this line, with start and end point moved to their central point.
    /// </summary>
    /// <param name="tol">Start and end point must be within this tolerance of each other.</param>
    /// <returns>This line if it already is a loop, the closed copy otherwise.</returns>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if start and end point are not within tolerance.</exception>
    public Line3D GetLoop(Tolerance tol)
    {
        // An exact loop is returned as is. Otherwise start and end must be within tolerance and
        // both move to their midpoint.
        if (this.IsLoop)
            return this;
        if (!this.Start.Equals(this.End, tol))
            throw new Line3DsNotConsecutiveException();
        var c = this.Start.CentralPoint(this.End);
        var newSegments = new LineSegment3D[this.segments.Length];
        if (this.segments.Length > 1)
        {
            var last = this.segments.Length - 1;
            newSegments[0] = this.segments[0].GetStartMovedTo(c);
            for (var i = 1; i < last; i++)
                newSegments[i] = this.segments[i];
            newSegments[last] = this.segments[last].GetEndMovedTo(c);
        }
        else if (this.segments.Length == 1)
            newSegments[0] = this.segments[0].GetStartMovedTo(c).GetEndMovedTo(c);
        return new Line3D(newSegments);
    }

    /// <summary>
    /// Returns the concatenation of this line with another one, precisely the concatenation of the lines
    /// { ["this" segments], ["other" segments] }, or null if not possible.
    /// </summary>
    /// <param name="lines">The lines to be concatenated with this line.</param>
    /// <param name="allowReverse">Whether reversed lines are allowed.</param>
    /// <returns>The concatenated line.</returns>
    public Line3D GetConcatenatedWith(IEnumerable<Line3D> lines, bool allowReverse)
    {
        // Each line is registered under both its start and its end point. That lets a line be
        // found from whichever end touches the growing result.
        HashMap<Point3D, List<Line3D>> pointToLines = new HashMap<Point3D, List<Line3D>>();
        foreach (Line3D curve in lines)
        {
            List<Line3D> searchedLines;
            if (!pointToLines.TryGetValue(curve.Start, out searchedLines))
            {
                searchedLines = new List<Line3D>(2);
                pointToLines.Add(curve.Start, searchedLines);
            }
            searchedLines.Add(curve);

            if (!pointToLines.TryGetValue(curve.End, out searchedLines))
            {
                searchedLines = new List<Line3D>(2);
                pointToLines.Add(curve.End, searchedLines);
            }
            searchedLines.Add(curve);
        }
        Line3D result = this;
        // Every step must attach one remaining line at either end of the result. If neither end
        // finds one, null is returned, even when some lines were used.
        while (pointToLines.Count > 0)
        {
            Line3D line = GetLineFromHash(pointToLines, result.End, true, allowReverse);
            if (line != null)
                result = result.GetAppended(line);
            else
            {
                line = GetLineFromHash(pointToLines, result.Start, false, allowReverse);
                if (line != null)
                    result = line.GetAppended(result);
                else
                    return null;
            }
        }
        return result;
    }

    private static Line3D GetLineFromHash(HashMap<Point3D, List<Line3D>> pointToLines, Point3D p, bool appendToEnd, bool allowReverse)
    {
        List<Line3D> lines;
        if (!pointToLines.TryGetValue(p, out lines))
            return null;
        int indexFound;
        Line3D lineFound, curve;
        if (allowReverse)
        {
            indexFound = 0;
            lineFound = lines[0];
            curve = lineFound;
            // With reversal allowed, the first line at the point is taken. It is reversed when its
            // orientation does not fit: to append at the end it must start at p, and to prepend it
            // must end at p.
            if (lineFound.Start.Equals(p) ^ appendToEnd)
                lineFound = lineFound.GetReversed();
        }
        else
        {
            indexFound = -1;
            lineFound = null;
            for (int i = 0; i < lines.Count; i++)
            {
                lineFound = lines[i];
                if (appendToEnd ? lineFound.Start.Equals(p) : lineFound.End.Equals(p))
                {
                    indexFound = i;
                    break;
                }
            }
            if (indexFound == -1)
                return null;
            curve = lineFound;
        }
        // The line is removed from the list at p and, below, from the list at its other end, so it
        // can never be picked twice.
        if (lines.Count == 1)
            pointToLines.Remove(p);
        else
            lines.RemoveAt(indexFound);
        // For the reversed copy the start/end roles are swapped, but it is still stored under the
        // original line. The removal below therefore compares by reference against curve, the
        // stored instance.
        Point3D otherEnd = appendToEnd ? lineFound.End : lineFound.Start;
        lines = pointToLines[otherEnd];
        if (lines.Count == 1)
            pointToLines.Remove(otherEnd);
        else
        {
            int i = 0;
            while (true)
            {
                if (lines[i] == curve)
                {
                    lines.RemoveAt(i);
                    break;
                }
                i++;
            }
        }
        return lineFound;
    }

    /// <summary>
    /// Returns the concatenation of this line and a segment.
    /// </summary>
    /// <param name="segment">The segment to be appended to this line.</param>
    /// <returns>The concatenated line.</returns>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if the segment does not start at the end of this line.</exception>
    [NotNull]
    public Line3D GetAppended([NotNull] LineSegment3D segment)
    {
        if (segment == null)
            throw new ArgumentNullException(@"segment");

        if (this.segments.Length == 0)
            return new Line3D(new[] { segment });
        if (!segment.Start.Equals(this.End))
            throw new Line3DsNotConsecutiveException();
        var newSegments = new LineSegment3D[this.segments.Length + 1];
        this.segments.CopyTo(newSegments, 0);
        newSegments[this.segments.Length] = segment;
        return new Line3D(newSegments);
    }

    [NotNull]
    public Line3D GetAppended([NotNull] LineSegment3D segment, [NotNull] Tolerance tol)
    {
        if (segment == null)
            throw new ArgumentNullException(@"segment");

        if (this.segments.Length == 0)
            return new Line3D(new[] { segment });
        if (!segment.Start.Equals(this.End, tol))
            throw new Line3DsNotConsecutiveException();
        // Both the old end and the new start move to their midpoint, so the result stays exactly
        // consecutive.
        var c = segment.Start.CentralPoint(this.End);
        var newSegments = new LineSegment3D[this.segments.Length + 1];
        var i = 0;
        {
            var j = 0;
            while (true)
            {
                // Copies all segments but the last. The last gets its end moved to the midpoint.
                var innerSegment = this.segments[j++];
                if (j == this.segments.Length)
                {
                    newSegments[i++] = innerSegment.GetEndMovedTo(c);
                    break;
                }
                newSegments[i++] = innerSegment;
            }
        }
        newSegments[i] = segment.GetStartMovedTo(c);
        return new Line3D(newSegments);
    }

    /// <summary>
    /// Returns the concatenation of this line with another one, precisely the concatenation of the lines
    /// { ["this" segments], ["line" segments] }.
    /// </summary>
    /// <param name="line">The line to be concatenated with this one.</param>
    /// <returns>The concatenated line.</returns>
    [NotNull]
    public Line3D GetAppended([NotNull] Line3D line)
    {
        if (line == null)
            throw new ArgumentNullException(@"line");

        // Appending to an empty line or appending an empty line returns the other operand itself,
        // not a copy.
        if (this.segments.Length == 0)
            return line;
        if (line.Count == 0)
            return this;
        // Requires an exact match of end and start. The tolerance overload moves both ends to
        // their midpoint instead.
        if (!line.Start.Equals(this.End))
            throw new Line3DsNotConsecutiveException();
        var newSegments = new LineSegment3D[this.segments.Length + line.segments.Length];
        this.segments.CopyTo(newSegments, 0);
        line.segments.CopyTo(newSegments, this.segments.Length);
        return new Line3D(newSegments);
    }

    [NotNull]
    public Line3D GetAppended([NotNull] Line3D line, [NotNull] Tolerance tol)
    {
        if (line == null)
            throw new ArgumentNullException(@"line");

        if (this.segments.Length == 0)
            return line;
        if (line.Count == 0)
            return this;
        if (!line.Start.Equals(this.End, tol))
            throw new Line3DsNotConsecutiveException();
        var c = line.Start.CentralPoint(this.End);
        var newSegments = new LineSegment3D[this.segments.Length + line.Count];
        var i = 0;
        LineSegment3D segment;
        {
            var j = 0;
            while (true)
            {
                segment = this.segments[j++];
                if (j == this.segments.Length)
                {
                    newSegments[i++] = segment.GetEndMovedTo(c);
                    break;
                }
                newSegments[i++] = segment;
            }
        }
        newSegments[i++] = line.segments[0].GetStartMovedTo(c);
        for (var j = 1; j < line.Count; j++)
            newSegments[i++] = line.segments[j];
        return new Line3D(newSegments);
    }

    /// <summary>
    /// This operation checks if one can join the two lines one into another consecutively.
    /// </summary>
    /// <remarks>
    /// <para>If one line's start or end point and another one's start or end point are apart with a distance
    /// that is lower or equal than the given tolerance value <em>tol</em>, then this operation returns true and the errorMessage would be null.
    /// Otherwise, it returns false and the string errorMessage would be filled with an explaination showing why the two curves are not joinable.</para>
    /// </remarks>
    /// <param name="line">The line to check if joinable.</param>
    /// <param name="tol">Two lines are considered consecutive into another one if the end point of the first one
    /// and the start point of the second one have a distance that is lower or equal than the given tolerance value.
    /// One should also use the method in this class like <see cref="GetJoined(Line3D,Tolerance)"/> with the same tolerance value
    /// if this operation returns true.</param>
    /// <param name="errorMessage">When this operation returns false, the explaination is given in this string.</param>
    /// <returns>Returns true if the line is joinable, false otherwise.</returns>
    public bool IsJoinable(Line3D line, Tolerance tol, out string errorMessage)
    {
        Line3D lineOne;
        Line3D lineTwo;
        return IsJoinable(line, tol, out lineOne, out lineTwo, out errorMessage);
    }

    private bool IsJoinable(Line3D line, Tolerance tol, out Line3D lineOne, out Line3D lineTwo, out string errorMessage)
    {
        if (line == null)
            throw new ArgumentNullException(@"line");
        if (tol == null)
            throw new ArgumentNullException(@"tol");

        lineOne = this;
        lineTwo = line;
        // Orders the two lines so lineOne's end meets lineTwo's start. Cases in order: already so;
        // the other way round (swap); same-direction ends touching (reverse lineTwo, then swap if
        // it now fits the other way).
        if (!lineOne.End.Equals(lineTwo.Start, tol))
        {
            if (lineOne.Start.Equals(lineTwo.End, tol))
            {
                Line3D tmp = lineTwo;
                lineTwo = lineOne;
                lineOne = tmp;
            }
            else if (lineOne.Start.Equals(lineTwo.Start, tol) || lineOne.End.Equals(lineTwo.End, tol))
            {
                lineTwo = lineTwo.GetReversed();
                if (!lineOne.End.Equals(lineTwo.Start, tol))
                {
                    Line3D tmp = lineTwo;
                    lineTwo = lineOne;
                    lineOne = tmp;
                }
            }
            else
            {
                errorMessage = Properties.Resources.LinesAreNotConsecutive;
                return false;
            }
        }
        errorMessage = null;
        return true;
    }

    /// <summary>
    /// Returns the concatenation of this line and the given one.
    /// </summary>
    /// <param name="line">The Line to be concatenated with this one.</param>
    /// <param name="tol">Tolerance used for deciding whether two lines are joinable.
    /// Two lines are considered consecutive into another one if the end point of the first one
    /// and the start point of the second one have a distance that is lower or equal than the given tolerance value.</param>
    /// <returns>The concatenated line.</returns>
    /// <exception cref="ArgumentNullException">One or both arguments are <em>null</em>.</exception>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if the lines are not consecutive.</exception>
    public Line3D GetJoined(Line3D line, Tolerance tol)
    {
        // Joining through this overload always asks JoinSegments to try merging the meeting
        // segments into one.
        return GetJoined(line, new Settings(tol, true));
    }

    /// <summary>
    /// Returns the concatenated curve of this and another curve.
    /// </summary>
    /// <param name="line">The curve to be concatenated with this one.</param>
    /// <param name="settings">Tolerance and prefered behaviour settings.</param>
    /// <returns>The concatenated curve.</returns>
    /// <exception cref="Line3DsNotConsecutiveException">Thrown if the lines are not consecutive.</exception>
    public Line3D GetJoined(Line3D line, Settings settings)
    {
        if (line == null)
            throw new ArgumentNullException(@"line");
        if (settings == null)
            throw new ArgumentNullException("settings");

        Line3D lineOne, lineTwo;
        string errorMessage;
        if (!IsJoinable(line, settings.Tolerance, out lineOne, out lineTwo, out errorMessage))
            throw new Line3DsNotConsecutiveException();

        LineSegment3D first = lineOne.segments[lineOne.segments.Length - 1];
        LineSegment3D second = lineTwo.segments[0];
        LineSegment3D[] joins = this.JoinSegments(first, second, settings);
        // The last segment of lineOne and the first of lineTwo are replaced by the join result.
        // For 3 and 2 segments with a single joined segment: 3 + 1 + 2 - 2 = 4.
        LineSegment3D[] newSegments = new LineSegment3D[lineOne.segments.Length + joins.Length + lineTwo.segments.Length - 2];

        int newSegmentIndex = 0;
        int limit = lineOne.segments.Length - 1;
        for (int i = 0; i < limit; i++)
            newSegments[newSegmentIndex++] = lineOne.segments[i];
        limit = joins.Length;
        for (int i = 0; i < limit; i++)
            newSegments[newSegmentIndex++] = joins[i];
        limit = lineTwo.segments.Length;
        for (int i = 1; i < limit; i++)
            newSegments[newSegmentIndex++] = lineTwo.segments[i];

        return new Line3D(newSegments);
    }

    private LineSegment3D[] JoinSegments(LineSegment3D first, LineSegment3D second, Settings settings)
    {
        // The two segments are merged into one straight only if their outer ends differ, so a
        // two-segment loop is never collapsed. The merge also requires the settings to ask for it
        // and both originals to stay within tolerance of the result.
        if (!first.Start.Equals(second.End, settings.Tolerance))
        {
            switch (first.SegmentType)
            {
                case SegmentType.StraightSegment:
                    StraightSegment3D sFirst = (StraightSegment3D)first;
                    switch (second.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            StraightSegment3D sSecond = (StraightSegment3D)second;
                            StraightSegment3D joined = new StraightSegment3D(sFirst.Start, sSecond.End);
                            if (settings.OptimizeVertexOnJoinSegments
                                && sFirst.IsAlwaysWithinToleranceOf(joined, settings.Tolerance)
                                && sSecond.IsAlwaysWithinToleranceOf(joined, settings.Tolerance))
                                return new LineSegment3D[] { joined };
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
        // Otherwise the ends are kept exactly, moved to their midpoint when within tolerance, or
        // bridged by a new straight segment.
        if (first.End.Equals(second.Start))
            return new LineSegment3D[] { first, second };
        if (first.End.Equals(second.Start, settings.Tolerance))
        {
            Point3D c = first.End.CentralPoint(second.Start);
            return new LineSegment3D[] { first.GetEndMovedTo(c), second.GetStartMovedTo(c) };
        }
        return new LineSegment3D[] { first, new StraightSegment3D(first.End, second.Start), second };
    }

    /// <summary>
    /// Splits the line at the point p with the given tolerance.
    /// </summary>
    /// <param name="p">The point for the split.</param>
    /// <param name="tol">The tolerance.</param>
    /// <returns>Two lines, that are the line split at the given point.</returns>
    public Line3D[] GetSplit(Point3D p, Tolerance tol)
    {
        LineSegment3D[] startSegments;
        LineSegment3D[] endSegments;
        int index;
        // The split happens on the segment nearest to p. Segments before it go to the first part,
        // segments after it to the second.
        Point3D closestPoint = this.CalculateClosestPoint(p, out index);
        LineSegment3D currentSegment = this.segments[index];
        LineSegment3D startSeg = null;
        LineSegment3D endSeg = null;
        switch (currentSegment.SegmentType)
        {
            case SegmentType.StraightSegment:
                // A split at the segment end keeps the whole segment in the first part, ending at
                // p. A split at its start moves the whole segment to the second part, starting at
                // p. Anywhere else the segment is cut in two at p.
                if (p.Equals(currentSegment.End, tol) || closestPoint.Equals(currentSegment.End))
                    startSeg = currentSegment.GetEndMovedTo(p);
                else if (p.Equals(currentSegment.Start, tol) || closestPoint.Equals(currentSegment.Start))
                    endSeg = currentSegment.GetStartMovedTo(p);
                else
                {
                    startSeg = new StraightSegment3D(currentSegment.Start, p);
                    endSeg = new StraightSegment3D(p, currentSegment.End);
                }
                break;
            default:
                throw new NotImplementedException();
        }
        // One extra slot is kept when the first part gets a piece of the split segment.
        startSegments = new LineSegment3D[index + (startSeg != null ? 1 : 0)];
        int j = 0;
        for (int i = 0; i < index; i++)
            startSegments[i] = this.segments[j++];
        // Without such a piece the previous segment is bent to end at p. If there is none, a
        // straight from the line start to p is used unless p is within tolerance of the start; in
        // that case the first part is empty.
        if (startSeg != null)
            startSegments[j] = startSeg;
        else if (j > 0)
            startSegments[j - 1] = startSegments[j - 1].GetEndMovedTo(p);
        else if (!p.Equals(Start, tol))
            startSegments = new LineSegment3D[] { new StraightSegment3D(Start, p) };

        // Mirror of the first part: the second part starts at p, either with its piece, with the
        // next segment moved to p, or with a straight from p to the line end.
        endSegments = new LineSegment3D[this.segments.Length - index - (endSeg == null ? 1 : 0)];
        if (endSeg != null)
            endSegments[0] = endSeg;
        else if (++j < this.segments.Length)
            endSegments[0] = this.segments[j].GetStartMovedTo(p);
        else if (!p.Equals(End, tol))
            endSegments = new LineSegment3D[] { new StraightSegment3D(p, End) };
        for (int i = 1; i < endSegments.Length; i++)
            endSegments[i] = this.segments[++j];

        return new Line3D[] { new Line3D(startSegments), new Line3D(endSegments) };
    }

    /// <summary>
    /// Returns a copy of this line that is clipped at the given start abscissa and at the given end abscissa.
    /// </summary>
    /// <param name="startAbscissa">The abscissa at which the clipped line should start.</param>
    /// <param name="endAbscissa">The abscissa at which the clipped line should end.</param>
    /// <returns>A new line calculated as described, or this line if both abscissas are zero.</returns>
    public Line3D GetClippedLine(double startAbscissa, double endAbscissa)
    {
        if (this.segments.Length == 0)
            throw new InvalidOperationException();
        // Both abscissas zero returns this line unchanged, as the summary states.
        if (startAbscissa == 0.0 && endAbscissa == 0.0)
            return this;
        // End is held as a non-positive offset from the line's end. For length 10 and endAbscissa
        // 7, end is -3, and 3 units are cut from the back.
        var end = endAbscissa - this.CalculateLength();
        var newSegments = new List<LineSegment3D>(this.segments.Length);
        var segment = this.segments[0];
        var segIndex = 0;
        var segmentLength = segment.CalculateLength();

        if (startAbscissa > 0)
        {
            // Skips whole segments lying before the start abscissa and leaves the remainder
            // relative to the current segment. It never runs past the last segment.
            while (segmentLength <= startAbscissa && segIndex + 1 < this.segments.Length)
            {
                startAbscissa -= segmentLength;
                segment = this.segments[++segIndex];
                segmentLength = segment.CalculateLength();
            }
        }

        if (startAbscissa != 0)
        {
            if (++segIndex == this.segments.Length)
            {
                if (startAbscissa > segmentLength)
                {
                    end = -end;
                }
            }

            // The first kept segment is cut to begin at the start abscissa. It sits before the
            // index advanced above, so the loop below adds only the later segments.
            newSegments.Add(segment.GetClippedSegment(segment.PointAt(startAbscissa), segment.End));
        }

        while (segIndex < this.segments.Length)
        {
            newSegments.Add(this.segments[segIndex]);
            segIndex++;
        }

        segment = newSegments[newSegments.Count - 1];
        if (end < 0)
        {
            segmentLength = segment.CalculateLength();
            // Whole trailing segments are dropped while the remaining cut covers them, but at
            // least one segment is always kept.
            while (segmentLength <= -end && newSegments.Count > 1)
            {
                end += segmentLength;
                newSegments.RemoveAt(newSegments.Count - 1);
                segment = newSegments[newSegments.Count - 1];
                segmentLength = segment.CalculateLength();
            }
        }

        if (end != 0)
        {
            var actualEnd = segment.PointAt(segment.CalculateLength() + end);
            // A cut that lands on the segment start leaves nothing of it, so the segment is
            // removed instead of becoming zero length.
            if (segment.Start.Equals(actualEnd))
            {
                newSegments.RemoveAt(newSegments.Count - 1);
            }
            else
            {
                newSegments[newSegments.Count - 1] = segment.GetClippedSegment(segment.Start, actualEnd);
            }
        }

        return new Line3D(newSegments);
    }
    #endregion

    #region GetStartMovedTo and GetEndMovedTo

    public Line3D GetStartMovedTo(Point3D p)
    {
        var length = this.segments.Length;
        var newSegments = new LineSegment3D[length];
        if (length > 0)
        {
            newSegments[0] = this.segments[0].GetStartMovedTo(p);
            for (var i = 1; i < length; i++)
                newSegments[i] = this.segments[i];
        }
        return new Line3D(newSegments);
    }

    public Line3D GetEndMovedTo(Point3D p)
    {
        var length = this.segments.Length;
        var newSegments = new LineSegment3D[length];
        if (length > 0)
        {
            for (var i = 0; i < length - 1; i++)
                newSegments[i] = this.segments[i];
            newSegments[length - 1] = this.segments[length - 1].GetEndMovedTo(p);
        }
        return new Line3D(newSegments);
    }
    #endregion

    #region GetReversed

    /// <summary>
    /// Returns a cloned reversed line, that is, a new line starting from the end segment is created,
    /// and each segment's start and end points are reversed in relation to this line.
    /// </summary>
    /// <returns>The reversed line.</returns>
    public Line3D GetReversed()
    {
        var length = this.segments.Length;
        var result = new LineSegment3D[length];
        // Segments are written back to front, each reversed itself, so the result runs from the
        // old end to the old start.
        --length;
        for (var i = 0; i < this.segments.Length; i++)
            result[length--] = this.segments[i].GetReversed();
        return new Line3D(result);
    }
    #endregion

    #region ISerializable Members

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        if (info == null)
            throw new ArgumentNullException("info");

        // The key strings must match those read by the serialization constructor. The tree is not
        // written and is rebuilt on demand by GetTree.
        info.AddValue("segments", this.segments, typeof(LineSegment3D[]));
        info.AddValue("_hashCode", this.hashCode, typeof(int));
        info.AddValue("flag: has tree", this.tree != null, typeof(bool));
    }

    #endregion

    #region Override Equals(object) and GetHashCode etc.

    public override bool Equals(object obj)
    {
        var line = obj as Line3D;
        return line != null && this.Equals(line);
    }

    /// <summary>
    /// Returns true if another <see cref="Line3D"/> is <em>equal</em> to this one:
    /// Two lines are <em>equal</em>, if they have the same <c>Count</c> value and all
    /// their corresponding segments are equal.
    /// </summary>
    /// <param name="line">Another <see cref="Line3D"/>.</param>
    /// <returns>Returns true if both lines are <em>equal</em>.</returns>
    public bool Equals(Line3D line)
    {
        return this.CompareTo(line) == 0;
    }

    public override int GetHashCode()
    {
        // Zero marks "not yet computed". A computed zero is replaced by a fixed constant so it is
        // not recalculated on every call.
        if (this.hashCode == 0)
        {
            var numberOfSegments = this.segments.Length;
            // Starting from the inverted segment count separates lines of different length whose
            // segment hashes would otherwise XOR alike.
            var hashCode = ~numberOfSegments;
            for (var i = 0; i < numberOfSegments; i++)
                hashCode ^= this.segments[i].GetHashCode();
            if (hashCode == 0)
                hashCode = 368173673;
            this.hashCode = hashCode;
        }
        return this.hashCode;
    }

    /// <summary>
    /// Returns a value indicating how another <see cref="Line3D"/> compares to this one.
    /// </summary>
    /// <param name="other">Another <em>Line3D</em> to compare this one with.</param>
    /// <returns>Returns less than zero, zero, or more than zero depending if this line is before, equal to, or
    /// after the given one according to an arbitrary but unique ordering
    /// (that in no way resembles a spatial or geometrical ordering).</returns>
    public int CompareTo(Line3D other)
    {
        // The same instance is equal without comparing segments. Any line sorts after null.
        return this == other
            ? 0
            : other == null
            ? 1
            : this.SimpleCompareTo(other);
    }

    /// <summary>
    /// Simple comparison that compares segment count and then each individual segment.
    /// </summary>
    /// <param name="other">Another not null line.</param>
    /// <returns>Returns less than zero, or zero, or more than zero if this line is before, equal,
    /// or after another line.</returns>
    private int SimpleCompareTo(Line3D other)
    {
        var numberOfSegments = this.segments.Length;
        // Fewer segments sort first. Equal counts are then ordered by the first differing segment.
        var result = numberOfSegments.CompareTo(other.segments.Length);
        if (result == 0)
            for (var i = 0; i < this.segments.Length; i++)
            {
                result = this.segments[i].CompareTo(other.segments[i]);
                if (result != 0)
                    break;
            }
        return result;
    }

    #endregion

    #region Tree and Linked Segments


    private BoundingBox3D<int>[] GetBoundingBoxes()
    {
        var boundingBoxes = new BoundingBox3D<int>[this.segments.Length];
        if (this.tree == null)
        {
            for (var i = 0; i < this.segments.Length; i++)
                boundingBoxes[i] = this.segments[i].CalculateBoundingBox(i);
        }
        else
        {
            // Each tree entry is placed by its own segment index, so the array order matches the
            // segments array whichever order the tree enumerates in.
            foreach (var box in this.tree)
                boundingBoxes[box.BoundedObject] = box;
        }
        return boundingBoxes;
    }

    internal BoundingBox3D<int>[] GetBoundingBoxes(IBoundingBox filter)
    {
        List<BoundingBox3D<int>> results;
        if (this.tree == null)
        {
            var minX = filter.MinX;
            var minY = filter.MinY;
            var minZ = filter.MinZ;
            var maxX = filter.MaxX;
            var maxY = filter.MaxY;
            var maxZ = filter.MaxZ;
            results = new List<BoundingBox3D<int>>(this.segments.Length);
            for (var i = 0; i < this.segments.Length; i++)
            {
                LineSegment3D segment = this.segments[i];
                switch (segment.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        {
                            // A straight segment whose endpoints both lie beyond the filter on one
                            // axis cannot touch it and gets no box.
                            if (segment.Start.X < minX && segment.End.X < minX)
                                continue;
                            if (segment.Start.X > maxX && segment.End.X > maxX)
                                continue;

                            if (segment.Start.Y < minY && segment.End.Y < minY)
                                continue;
                            if (segment.Start.Y > maxY && segment.End.Y > maxY)
                                continue;

                            if (segment.Start.Z < minZ && segment.End.Z < minZ)
                                continue;
                            if (segment.Start.Z > maxZ && segment.End.Z > maxZ)
                                continue;

                            var box = segment.CalculateBoundingBox(i);
                            results.Add(box);
                            break;
                        }
                    case SegmentType.ArcSegment:
                        throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        else
        {
            results = this.tree.OverlappingOrTouching(filter);
        }

        return results.ToArray();
    }

    /// <summary>
    /// Returns a <see cref="CRTree{T}"/> used to index the segments of this line by proximity.
    /// </summary>
    /// <returns>A <see cref="CRTree{T}"/> with the bounding boxes of all the <see cref="LineSegment3D">LineSegments</see>
    /// of this line.</returns>
    private CRTree<BoundingBox3D<int>> GetTree()
    {
        if (this.tree == null)
        {
            // The tree is built once and kept. Later calls and the tree-based queries reuse it.
            var newTree = new CRTree<BoundingBox3D<int>>();
            for (var i = 0; i < this.segments.Length; i++)
                newTree.Insert(this.segments[i].CalculateBoundingBox(
                    i)); // Tricky? 'i' doesn't get wrapped inside a closure, instead the value is copied!
            this.tree = newTree;
        }
        return this.tree;
    }

    /// <summary>
    /// Creates a <see cref="CRTree{BoundingBox3D}"/> containing all segments in this line
    /// by their bounding box, if it does not already exist.
    /// </summary>
    public void EnsureHasTree()
    {
        // Builds the tree ahead of time, so later queries can take the tree-based paths chosen
        // above.
        var unusedResult = this.GetTree();
    }

    #endregion

    #region Validity

    /// <summary>
    /// Checks whether all the vertices of this line are within the given tolerance of the given plane.
    /// </summary>
    /// <param name="plane">The plane where this line should be on.</param>
    /// <param name="tol">The tolerance value.</param>
    /// <returns>Returns true if this line lies on the plane within the tolerance.</returns>
    /// <exception cref="ArgumentNullException">If given <em>plane</em> is null.</exception>
    public bool IsInTolerance([NotNull] Plane plane, Tolerance tol)
    {
        if (plane == null)
            throw new ArgumentNullException(@"plane");

        int count = this.segments.Length;
        if (count == 0)
            return false;

        // For a loop the start equals the last end, which the loop below checks anyway. For an
        // open line the start has to be checked separately.
        if (!this.IsLoop)
            if (!plane.IsInTolerance(this.segments[0].Start, tol))
                return false;

        for (var i = 0; i < count; i++)
        {
            LineSegment3D segment = this.segments[i];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    if (!plane.IsInTolerance(segment.End, tol)) return false;
                    break;
                case SegmentType.ArcSegment:
                    throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                default:
                    throw new NotImplementedException();
            }
        }
        return true;
    }

    [Obsolete("This method has been renamed to IsInTolerance(..).")]
    public bool IsOnPlane([NotNull] Plane plane, Tolerance tol)
    {
        return this.IsInTolerance(plane, tol);
    }

    /// <summary>
    /// Returns a new line which is the projection of this line on the given plane.
    /// </summary>
    /// <param name="plane">The plane to where this line should be projected to.</param>
    /// <returns>A new line after the projection.</returns>
    [NotNull]
    public Line3D GetProjected([NotNull] Plane plane)
    {
        if (plane == null)
            throw new ArgumentNullException(@"plane");

        int count = this.segments.Length;
        if (count == 0)
            return new Line3D(new LineSegment3D[0]);

        List<LineSegment3D> tempSegments = new List<LineSegment3D>();

        // Only segment ends are projected after the first start. A segment whose projection has
        // zero length is dropped, so the projected line stays free of degenerate segments.
        Point3D prev = plane.Projection(this.segments[0].Start);

        for (int i = 0; i < count; i++)
        {
            LineSegment3D segment = this.segments[i];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    Point3D temp = plane.Projection(segment.End);
                    if (!prev.Equals(temp))
                    {
                        tempSegments.Add(new StraightSegment3D(prev, temp));
                        prev = temp;
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        return new Line3D(tempSegments.ToArray());
    }

    /// <summary>
    /// Returns a new 2D line which is the projection of this line on the given plane, in the plane's coordinates.
    /// </summary>
    /// <param name="plane">The plane to where this 3D line should be projected to.</param>
    /// <returns>A new 2D line after the projection.</returns>
    [NotNull]
    public Line2D GetProjected2D([NotNull] Plane plane)
    {
        if (plane == null)
            throw new ArgumentNullException(@"plane");

        int length = this.segments.Length;
        if (length == 0)
            return new Line2D((ICollection<LineSegment2D>)new LineSegment2D[0]);

        Plane.PlaneTransformation transformation = plane.Transformation;

        List<LineSegment2D> tempSegments = new List<LineSegment2D>();

        Point2D prev = transformation.Point(this.segments[0].Start);
        Point2D next;

        // Same dropping of zero-length projected segments as in GetProjected, here in the plane's
        // 2D coordinates.
        for (int i = 0; i < length; i++)
        {
            LineSegment3D segment = this.segments[i];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    next = transformation.Point(segment.End);
                    if (!prev.Equals(next))
                    {
                        tempSegments.Add(new StraightSegment2D(prev, next));
                        prev = next;
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        return new Line2D(tempSegments);
    }

    #endregion

    #region Square and Center of Gravity

    /// <summary>
    /// Calculates the area inside the loop after projecting it on the given plane.
    /// </summary>
    /// <param name="plane">The plane to project the loop to.</param>
    /// <returns>The calculated signed area of the projected loop.</returns>
    /// <remarks>
    /// The area inside the loop, which is not self intersecting, is positive if it is directionized counter-clockwise.
    /// </remarks>
    /// <exception cref="ArgumentNullException">If given <em>plane</em> is null.</exception>
    /// <exception cref="InvalidOperationException">If the <em>IsLoop</em> property value of this line is false.</exception>
    public double CalculateLoopArea([NotNull] Plane plane)
    {
        if (plane == null)
            throw new ArgumentNullException(@"plane");
        if (!this.IsLoop)
            throw new InvalidOperationException();

        LineSegment3D segment = this.segments[0];
        switch (segment.SegmentType)
        {
            case SegmentType.StraightSegment:
                break;
            default:
                throw new NotImplementedException();
        }

        // Coordinates are taken relative to the loop's first vertex, which maps to the origin. The
        // cross terms of the first and last edges both involve the origin and are zero, so those
        // edges are not summed.
        Plane.PlaneTransformation transformation = new Plane.PlaneTransformation(plane, segment.Start);

        Point2D ptPrev = transformation.Point(segment.End), ptNext;
        double result = 0.0;

        // The loop is unrolled in pairs that alternate the roles of ptPrev and ptNext, avoiding a
        // copy per step. Each step adds the shoelace term x_i*y_{i+1} - x_{i+1}*y_i. For a unit
        // square from the origin, the two middle edges add 1 + 1 = 2, and halving gives 1.
        int index = 1, limit = this.segments.Length - 2;
        while (index <= limit)
        {
            segment = this.segments[index];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    break;
                default:
                    throw new NotImplementedException();
            }
            ptNext = transformation.Point(segment.End);
            result += ptPrev.X * ptNext.Y - ptNext.X * ptPrev.Y;

            if (++index > limit)
                break;

            segment = this.segments[index++];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    break;
                default:
                    throw new NotImplementedException();
            }
            ptPrev = transformation.Point(segment.End);
            result += ptNext.X * ptPrev.Y - ptPrev.X * ptNext.Y;
        }

        segment = this.segments[index];
        switch (segment.SegmentType)
        {
            case SegmentType.StraightSegment:
                break;
            default:
                throw new NotImplementedException();
        }

        result *= 0.5;
        return result;
    }

    /// <summary>
    /// Calculates the area and the center of gravity inside the loop after projecting it on the given plane.
    /// </summary>
    /// <param name="plane">The plane to project the loop to.</param>
    /// <param name="centerOfGravity">The result of the calculated center of gravity in the area. Will be the start point of this line if the calculated area is zero.</param>
    /// <returns>The calculated area of the projected loop.</returns>
    /// <remarks>
    /// The area inside the loop, which is not self intersecting, is positive if it is directionized counter-clockwise.
    /// </remarks>
    /// <exception cref="ArgumentNullException">If given <em>plane</em> is null.</exception>
    /// <exception cref="InvalidOperationException">If the <em>IsLoop</em> property value of this line is false.</exception>
    public double CalculateLoopAreaAndCenterOfGravity([NotNull] Plane plane, out Point3D centerOfGravity)
    {
        if (plane == null)
            throw new ArgumentNullException(@"plane");
        if (!this.IsLoop)
            throw new InvalidOperationException();

        LineSegment3D segment = this.segments[0];
        switch (segment.SegmentType)
        {
            case SegmentType.StraightSegment:
                break;
            default:
                throw new NotImplementedException();
        }

        Plane.PlaneTransformation transformation = new Plane.PlaneTransformation(plane, segment.Start);

        Point2D ptPrev = transformation.Point(segment.End), ptNext;
        double result = 0.0, xSum = 0.0, ySum = 0.0;

        int index = 1, limit = this.segments.Length - 2;
        while (index <= limit)
        {
            segment = this.segments[index];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    break;
                default:
                    throw new NotImplementedException();
            }
            ptNext = transformation.Point(segment.End);
            // Each shoelace term also weights its edge midpoint sum for the centroid.
            double delta = ptPrev.X * ptNext.Y - ptNext.X * ptPrev.Y;
            result += delta;
            xSum += (ptPrev.X + ptNext.X) * delta;
            ySum += (ptPrev.Y + ptNext.Y) * delta;

            if (++index > limit)
                break;

            segment = this.segments[index++];
            switch (segment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    break;
                default:
                    throw new NotImplementedException();
            }
            ptPrev = transformation.Point(segment.End);
            delta = ptNext.X * ptPrev.Y - ptPrev.X * ptNext.Y;
            result += delta;
            xSum += (ptPrev.X + ptNext.X) * delta;
            ySum += (ptPrev.Y + ptNext.Y) * delta;
        }

        segment = this.segments[index];
        switch (segment.SegmentType)
        {
            case SegmentType.StraightSegment:
                break;
            default:
                throw new NotImplementedException();
        }

        result *= 0.5;
        if (result != 0.0)
        {
            // Centroid = sum((x_i + x_{i+1}) * cross) / (6 * area). It is only defined for a
            // non-zero area, so zero area falls back to the start point.
            double factor = 1.0 / (6.0 * result);
            xSum *= factor;
            ySum *= factor;
            // The centroid is computed in plane coordinates around the first vertex and mapped
            // back into 3D.
            centerOfGravity = transformation.Point(new Point2D(xSum, ySum));
        }
        else
            centerOfGravity = this.Start;

        return result;
    }

    #endregion

    #region CleanUp

    /// <summary>
    /// Clones this line and cleans up the cloned one.
    /// </summary>
    /// <param name="tol">Tolerance which has been used in calculations.</param>
    /// <returns>Returns the cleaned-up clone of this line.</returns>
    /// <remarks>Will return null if nothing is left of the cleaned-up line.</remarks>
    public Line3D GetCleanedUp(Autodesk.Map.IM.PlaneGeometry.Tolerance tol)
    {
        // Null from the clean-up means nothing was left, and null is passed on.
        IList<LineSegment3D> newSegments = segments.GetCleanedUp(tol, false);
        return newSegments == null ? null : new Line3D(newSegments);
    }

    #endregion
}
