using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

using Autodesk.Map.IM.Graphic.Exceptions;
using InvalidPolygonGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidPolygonGeometryException;
using Autodesk.Map.IM.Graphic.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Functions;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Exception;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// This class contains 2d polyline object along with the arcs.
    /// <para>
    /// A 2D Line String collection of Straight lines and ARCs.
    /// Or.. a 2D Arc String which is a collection of Arcs.
    /// Or.. a mix of Arcs and Straights.
    /// An Arc is defined by three sequential points on the string.
    /// The first is the arc's start point, then is the midpoint and then the end point.
    /// </para>
    /// <para>
    /// NOTE:
    /// Arc sequences must be:
    /// ArcBegin
    /// ArcMidPoint
    /// ArcEnd - or -
    /// Another ArcBegin
    /// </para>
    /// </summary>
    [Serializable]
    [XmlType(TypeName = LineStringElementName)]
    [DebuggerDisplay("Points: {Count}, Length: {Length}, Start: {StartPoint.X}/{StartPoint.Y}/{StartPoint.Z}, End: {EndPoint.X}/{EndPoint.Y}/{EndPoint.Z}, HasLines: {HasLines}, HasArcs: {HasArcs}")]
    public class LineString : SimpleGeometry, IEquatable<LineString>, IList<LinePoint>
    {
        /// <summary>
        /// This constructor is only to be used during deserialization; do not call it within user code.
        /// </summary>
        /// <param name="vertices">The target to be deserialized into.</param>
        internal LineString(
            [NotNull] List<LinePoint> vertices)
        {
            // The list is kept as given, not copied, so the caller and this instance share the
            // same vertices from here on.
            if (vertices == null) throw new ArgumentNullException(nameof(vertices));
            _vertices = vertices;
        }


        internal const string LineStringElementName = "LineString";

        private readonly List<LinePoint> _vertices;


        /// <summary>
        /// Initializes a new instance of the <see cref="LineString"/> class.
        /// </summary>
        public LineString()
        {
            _vertices = new List<LinePoint>();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="LineString"/> class.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        public LineString([NotNull] IEnumerable<LinePoint> vertices)
        {
            if (vertices == null) throw new ArgumentNullException(nameof(vertices));
            // The enumerable is copied into a new list, so later changes to the source do not
            // reach this instance; the vertex objects themselves are the same references.
            _vertices = new List<LinePoint>();
            _vertices.AddRange(vertices);
            _vertices.TrimExcess();
        }


        /// <summary>
        /// A helper method to facilitate the implementation of the Clone method in derived classes.
        /// You should implement the method Clone in derived classes as follows:
        /// <code>
        /// public DerivedClass Clone()
        /// {
        ///     return (DerivedClass) Clone&lt;DerivedClass&gt;();
        /// }
        /// </code>
        /// </summary>
        /// <typeparam name="TClone">The actual type of the clone of this object graph.</typeparam>
        /// <returns>
        /// The fully copied clone of this object graph.
        /// </returns>
        [NotNull]
        protected new TClone Clone<TClone>()
            where TClone : LineString, new()
        {
            // TClone must come out of its parameterless constructor with an empty vertex list,
            // otherwise the cloned vertices are appended after whatever it already holds.
            var result = new TClone();
            // Each vertex is cloned on its own, so editing a vertex of the copy, such as its
            // interpretation, leaves this instance untouched.
            result._vertices.AddRange(this.Select(childGeometry => (LinePoint) childGeometry.Clone()));
            return result;
        }


        #region Implementation of ICloneable

        /// <summary>
        /// Create a deep copy clone of this object graph.
        /// </summary>
        /// <returns>
        /// The fully copied clone of this object graph.
        /// </returns>
        public override object Clone()
        {
            return Clone<LineString>();
        }

        #endregion

        /// <summary>
        /// Returns the start point of the line string.
        /// </summary>
        /// <value>The start point.</value>
        public virtual LinePoint StartPoint
        {
            get
            {
                if (_vertices.Count < 1)
                {
                    throw new ArgumentOutOfRangeException();
                }

                return _vertices[0];
            }
            set
            {
                // Setting the start point on an empty line string adds it as the first vertex
                // instead of throwing.
                if (_vertices.Count > 0)
                {
                    _vertices[0] = value;
                }
                else
                {
                    _vertices.Add(value);
                }
            }
        }

        /// <summary>
        /// Returns the end point of the line string.
        /// </summary>
        /// <value>The end point.</value>
        public virtual LinePoint EndPoint
        {
            get
            {
                if (_vertices.Count < 1)
                {
                    throw new ArgumentOutOfRangeException();
                }

                return _vertices[_vertices.Count - 1];
            }
            set
            {
                // With exactly one vertex, that vertex is the start, so a new end point is
                // appended rather than overwriting it; with none, it becomes the only vertex.
                if (_vertices.Count > 1)
                {
                    _vertices[_vertices.Count - 1] = value;
                }
                else
                {
                    _vertices.Add(value);
                }
            }
        }

        /// <summary>
        /// Returns the total length of the line string. The length is the total length of
        /// all straight lines and arcs.
        /// </summary>
        /// <value>The length.</value>
        public virtual double Length
        {
            get
            {
                // Arcs have only a 2D form, so any arc makes the length planar and heights are
                // ignored; a straight-only string is measured in 3D. Both paths throw when there
                // is no segment of non-zero length.
                return HasArcs ? ToLine2D().CalculateLength() : ToLine3D().CalculateLength();
            }
        }

        /// <summary>
        /// Returns true if the line string contains at least one arc.
        /// </summary>
        /// <value><c>true</c> if this instance has arcs; otherwise, <c>false</c>.</value>
        public virtual bool HasArcs
        {
            get
            {
                // Any vertex that is not Straight counts, so a lone arc midpoint or end is enough
                // to switch Length to the 2D path.
                return _vertices.Any(v => v.Interpretation != Interpretations.Straight);
            }
        }

        /// <summary>
        /// Returns true if the line string contains at least one straight line.
        /// </summary>
        /// <value><c>true</c> if this instance has lines; otherwise, <c>false</c>.</value>
        public virtual bool HasLines
        {
            get
            {
                return _vertices.Any(v => v.Interpretation == Interpretations.Straight);
            }
        }

        /// <summary>
        /// Get the middle point of the line string.
        /// </summary>
        /// <remarks>
        /// The middle of a straight segment is the midpoint of the segmant. If the segment is
        /// an arc, the middle is the actual point in the string that is in the middle of the arc.
        /// </remarks>
        /// <value>The mid point.</value>
        public virtual Point MidPoint
        {
            get
            {
                // Collects the index of each vertex that starts a segment. Midpoints are skipped,
                // so an arc counts as one segment from its begin vertex, and the last vertex is
                // never a start.
                var points = new List<Int32>(_vertices.Count);

                for (Int32 i = 0; i < _vertices.Count - 1; i++)
                {
                    var vertex = _vertices[i];

                    if (vertex.Interpretation != Interpretations.ArcMidpoint)
                    {
                        points.Add(i);
                    }
                }

                // The middle segment by count, not by length; with an even count the lower one is
                // taken. Four straight vertices give starts [0, 1, 2], so index 1 and the midpoint
                // of vertices 1 and 2. With fewer than two vertices the list is empty and the
                // indexer throws.
                var midIndex = points[(points.Count - 1) / 2];
                var startPoint = _vertices[midIndex];
                var endPoint = _vertices[midIndex + 1];

                // The chosen segment is an arc when its second vertex is a midpoint; for Begin,
                // Mid, End, Straight the starts are [0, 2], index 0 is chosen and the stored arc
                // midpoint is returned as is.
                if (endPoint.Interpretation == Interpretations.ArcMidpoint)
                {
                    return endPoint;
                }
                return new Point((startPoint.X + endPoint.X)*0.5,
                    (startPoint.Y + endPoint.Y)*0.5, (startPoint.Z + endPoint.Z)*0.5);
            }
        }

        /// <summary>
        /// Test the 2D integrity of the geometry.
        /// </summary>
        public virtual void TestIntegrity()
        {
            // Starting as if after a Straight vertex means the first vertex has to be Straight or
            // ArcBegin.
            var preceedingInterpretation = Interpretations.Straight;
            var count = _vertices.Count;

            for (var i = 0; i < count; i++)
            {
                var prevInterpretation = preceedingInterpretation;
                var currentInterpretation = _vertices[i].Interpretation;
                preceedingInterpretation = currentInterpretation;

                // Allowed transitions: after Straight or ArcEnd comes Straight or ArcBegin; after
                // ArcBegin only ArcMidpoint; after ArcMidpoint either ArcEnd or an ArcBegin that
                // closes this arc and opens the next one. Every other pair falls through to the
                // throw.
                switch (prevInterpretation)
                {
                    case Interpretations.Straight:
                    case Interpretations.ArcEnd:
                        if (currentInterpretation == Interpretations.Straight ||
                            currentInterpretation == Interpretations.ArcBegin)
                        {
                            continue;
                        }
                        break;

                    case Interpretations.ArcBegin:
                        if (currentInterpretation == Interpretations.ArcMidpoint)
                        {
                            continue;
                        }
                        break;

                    case Interpretations.ArcMidpoint:
                        if (currentInterpretation == Interpretations.ArcEnd ||
                            currentInterpretation == Interpretations.ArcBegin)
                        {
                            continue;
                        }
                        break;
                }
                // Reached only when no case hit continue, meaning the pair of interpretations is
                // not an allowed transition.
                throw new InvalidLineStringGeometryException();
            }
        }

        /// <summary>
        /// Remove adjacent vertices which are closer than the given tolerance.
        /// </summary>
        /// <param name="tolerance">Tolerance for clustering</param>
        /// <returns><code>true</code> if there were removal operations</returns>
        /// <remarks>
        /// If you use Arcs,do be extra careful when using this function
        /// since it could completely screw up the geometry. It is meant to be
        /// used for sstraightlines only.
        /// </remarks>
        public virtual bool RemoveDuplicateAdjacentVertices(double tolerance)
        {
            var index = 0;
            bool retValue = false;

            while (index < _vertices.Count - 1)
            {
                /* 3D tolerance */
                if (_vertices[index].Distance3D(_vertices[index + 1]) < tolerance)
                {
                    retValue = true;

                    // A duplicate Straight vertex is removed; its neighbour at the same index is
                    // compared again on the next pass, so runs of near-equal vertices collapse to
                    // one.
                    if (_vertices[index].Interpretation == Interpretations.Straight)
                    {
                        _vertices.RemoveAt(index);
                    }
                    else if (_vertices[index].Interpretation == Interpretations.ArcEnd)
                    {
                        // Removing an ArcEnd would leave its arc without an end, so a following
                        // Straight vertex is promoted to ArcEnd to close the arc instead.
                        _vertices.RemoveAt(index);
                        if (_vertices[index].Interpretation == Interpretations.Straight)
                        {
                            _vertices[index].Interpretation = Interpretations.ArcEnd;
                        }
                    }
                    else
                    {
                        // Removing an arc begin or midpoint breaks that arc, so both of its first
                        // two vertices go: ArcBegin removes itself and the midpoint after it; for
                        // a midpoint, index steps back to the begin before both are removed.
                        if (_vertices[index].Interpretation == Interpretations.ArcBegin)
                        {
                            _vertices.RemoveAt(index);
                            _vertices.RemoveAt(index);
                        }
                        else
                        {
                            index--;
                            _vertices.RemoveAt(index);
                            _vertices.RemoveAt(index);
                        }
                        // An ArcEnd left here without a midpoint in front of it no longer closes
                        // any arc, so it becomes a plain Straight vertex.
                        if (_vertices[index].Interpretation == Interpretations.ArcEnd && (index == 0 || _vertices[index - 1].Interpretation != Interpretations.ArcMidpoint))
                        {
                            _vertices[index].Interpretation = Interpretations.Straight;
                        }
                    }
                }
                else
                {
                    index++;
                }
            }
            // True as soon as any vertex was removed, even if interpretations were also rewritten.
            return retValue;
        }

        /// <summary>
        /// Removes the vertex at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual void RemoveVertexAt(Int32 index)
        {
            // Fewer than three vertices would leave fewer than two after a removal, so it is
            // refused.
            if (Count < 3)
            {
                throw new IMException(IMExceptionType.GraphicTooFewVerticesInLS, Count.ToString());
            }

            var vertex = this[index];
            switch (vertex.Interpretation)
            {
                case Interpretations.Straight:
                    RemoveAt(index);
                    break;
                case Interpretations.ArcMidpoint:
                    // A midpoint cannot be removed alone, since the arc would then have no
                    // defining middle point.
                    throw new IMException(IMExceptionType.GraphicInvalidVertexToBeRemoved, index.ToString());
                case Interpretations.ArcBegin:
                    // Removing an arc begin also removes its midpoint, so four vertices are needed
                    // to keep at least two.
                    if (Count < 4)
                    {
                        throw new IMException(IMExceptionType.GraphicTooFewVerticesInLS, Count.ToString());
                    }

                    // The vertex two ahead is this arc's end; once the arc is gone it becomes
                    // Straight, unless it also begins the next arc, in which case it keeps
                    // ArcBegin.
                    var nextPoint = this[index + 2];
                    if (nextPoint.Interpretation != Interpretations.ArcBegin)
                    {
                        nextPoint.Interpretation = Interpretations.Straight;
                    }
                    // The midpoint at index + 1 is removed before the begin at index, so removing
                    // the second one does not shift the first.
                    RemoveAt(index + 1);
                    RemoveAt(index);

                    if (index >= 1)
                    {
                        var previous = this[index - 1];

                        // When the vertex now in front is a midpoint, the removed begin was also
                        // the end of an earlier arc, which has lost its end; that earlier arc is
                        // flattened by giving its begin a plain interpretation and removing its
                        // midpoint.
                        if (previous.Interpretation == Interpretations.ArcMidpoint)
                        {
                            if (Count < 3)
                            {
                                throw new IMException(IMExceptionType.GraphicTooFewVerticesInLS, Count.ToString());
                            }

                            var linePoint = this[index - 2];
                            var ncType = Interpretations.Straight;

                            // The earlier arc's begin becomes ArcEnd instead of Straight when it
                            // was itself the end of an arc before it, which a midpoint in front of
                            // it shows.
                            if (index > 3)
                            {
                                var p = this[index - 3];

                                if (p.Interpretation == Interpretations.ArcMidpoint)
                                {
                                    ncType = Interpretations.ArcEnd;
                                }
                            }
                            linePoint.Interpretation = ncType;
                            RemoveAt(index - 1);
                        }
                    }
                    break;

                case Interpretations.ArcEnd:
                    // The vertex two before an ArcEnd is the begin of the arc it closes; it
                    // becomes the last vertex of that part once the end and midpoint are removed.
                    var secondLast = this[index - 2];
                    var newIpType = Interpretations.Straight;

                    // As above, the begin stays an ArcEnd when a midpoint in front of it shows
                    // that it closes a preceding arc.
                    if (index > 3)
                    {
                        var p = this[index - 3];
                        if (p.Interpretation == Interpretations.ArcMidpoint)
                        {
                            newIpType = Interpretations.ArcEnd;
                        }
                    }
                    secondLast.Interpretation = newIpType;
                    // The end at index goes before the midpoint at index - 1, so the second index
                    // is still valid.
                    RemoveAt(index);
                    RemoveAt(index - 1);
                    break;
            }
        }


        /// <summary>
        /// Adds the range of vertices passed as an enumerable collection.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        public virtual void AddRange(IEnumerable<LinePoint> vertices)
        {
            // Each vertex goes through Add, so a derived class that overrides Add sees every
            // vertex added here.
            foreach (var v in vertices)
            {
                Add(v);
            }
        }


        /// <summary>
        /// Return a vertex at spesified index.
        /// </summary>
        /// <param name="index">Index to the point to return</param>
        /// <returns>Returns a LinePoint object.</returns>
        public virtual LinePoint GetVertexAt(Int32 index)
        {
            return (_vertices[index]);
        }

        /// <summary>
        /// Gets the orientation of the tangent in the given point on the line string.
        /// </summary>
        /// <param name="pointOnLineString">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="tangent">The tangent.</param>
        /// <returns><c>true</c> if the given point is on the line string.</returns>
        public Boolean GetOrientationOfTangent(Point pointOnLineString, Double tolerance, out Double tangent)
        {
            // The point is matched against the 2D form, so its height plays no part, and strings
            // that cannot be converted throw here.
            var line = ToLine2D();
            var point2D = pointOnLineString.ToPoint2D();
            Int32 index;
            // index is the position of the segment holding the closest point, used below to read
            // the tangent from that segment.
            var closestPoint = line.CalculateClosestPoint(point2D, out index);

            // NOTE: the very close point (closestPoint) is required here, not the "real" point (point2D)
            // since the approximation may only be to a relative accuracy of the curve and the "as good
            // as it gets" relative error is using a relative tolerance.
            if (!closestPoint.Equals(point2D, Tolerance.Create(tolerance)))
            {
                tangent = 0.0;
                return false;
            }
            var lineSegment = line[index];
            // The direction is taken at the closest point's place along that segment, so on an arc
            // it follows the curve rather than the chord.
            var vector = lineSegment.VectorAt(lineSegment.AbscissaOf(closestPoint));
            tangent = vector.Direction;

            // This difference occurs because for angles:
            // In SIM/IM the angle system is like this: North is 0 deg, East is 90 deg, South is 180 deg, West is 270 deg.
            // In .NET the angle system is like this:   East is 0 deg, North is 90 deg, West is 180 deg, South is 270 deg.
            //
            // In our class the angle units are RAD instead of DEG, however the zero angle system is still the same.
            // So what we are doing here converts between them:  angleInSim = (PI / 2) - angleInSystem.
            tangent = (System.Math.PI / 2.0) - tangent;
            // The conversion can go negative; adding a full turn keeps the result in the range 0
            // up to 2π. East at 0 gives π/2, North at π/2 gives 0, and West at π gives −π/2, which
            // becomes 3π/2.
            if (tangent < 0.0)
            {
                tangent += 2.0 * System.Math.PI;
            }
            return true;
        }


        #region 2D boolean operations' support

        /// <summary>
        /// Performs a deep clone.
        /// </summary>
        /// <returns>LineString.</returns>
        [NotNull]
        [Obsolete("Use the method Clone() instead.", true)]
        public LineString DeepClone()
        {
            return (LineString) Clone();
        }


        /// <summary>
        /// Reverses the polyline's direction. Starting point becomes
        /// the ending point and vice versa.
        /// </summary>
        public virtual void Reverse()
        {
            // Reversing the order alone leaves each arc starting with ArcEnd and ending with
            // ArcBegin, so the loop swaps those two; midpoints stay where they are.
            _vertices.Reverse();
            var count = _vertices.Count;

            for (var i = 0; i < count; i++)
            {
                var vertex = this[i];
                switch (vertex.Interpretation)
                {
                    case Interpretations.Straight:
                        break;

                    case Interpretations.ArcBegin:
                        {
                            LinePoint previous = null;
                            LinePoint next = null;

                            if (i > 0)
                            {
                                previous = this[i - 1];
                            }
                            if (i < count - 1)
                            {
                                next = this[i + 1];
                            }
                            // A begin between two midpoints ends one arc and begins the next, and
                            // it does so in either direction, so it keeps ArcBegin.
                            if (previous != null && previous.Interpretation == Interpretations.ArcMidpoint && next != null && next.Interpretation == Interpretations.ArcMidpoint)
                            {
                                break; // double arc begin
                            }
                            vertex.Interpretation = Interpretations.ArcEnd;
                            break;
                        }
                    case Interpretations.ArcEnd:
                        vertex.Interpretation = Interpretations.ArcBegin;
                        break;
                }
            }
        }


        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public override BoundingCube Bounds
        {
            get
            {
                var boundingCube = new BoundingCube();
                // The loop moves i forward inside arc cases, so the count taken once here is what
                // those look-ahead checks compare against.
                var count = _vertices.Count;

                for (var i = 0; i < _vertices.Count; i++)
                {
                    var point = _vertices[i];

                    switch (point.Interpretation)
                    {
                        case Interpretations.Straight:
                            boundingCube.UpdateBounds(point.X, point.Y, point.Z);
                            break;

                        case Interpretations.ArcBegin:
                            // An arc consumes the next vertex, its midpoint, here, so the loop
                            // does not treat the midpoint as a vertex of its own.
                            if ((i += 1) >= count)
                            {
                                throw new InvalidLineStringGeometryException();
                            }
                            var nextPoint = _vertices[i];

                            if (nextPoint.Interpretation != Interpretations.ArcMidpoint ||
                                i + 1 >= count)
                            {
                                throw new InvalidLineStringGeometryException();
                            }
                            var nextToNextPoint = _vertices[i + 1];

                            // A closing ArcEnd is consumed too; a chaining ArcBegin is left for
                            // the next pass, where it opens the following arc.
                            if (nextToNextPoint.Interpretation == Interpretations.ArcEnd)
                            {
                                i++;
                            }
                            else if (nextToNextPoint.Interpretation != Interpretations.ArcBegin ||
                                     i + 1 >= count)
                            {
                                throw new InvalidLineStringGeometryException();
                            }

                            ArcSegment2D arc;

                            if (ArcSegment2D.TryCreate(point.ToPoint2D(), nextPoint.ToPoint2D(),
                                nextToNextPoint.ToPoint2D(), out arc))
                            {
                                var arcBoundingBox = arc.CalculateBoundingBox();
                                // The arc's box is in the plane only, so the heights of the three
                                // arc vertices are used as Z beside its corners to widen the cube
                                // in Z.
                                boundingCube.UpdateBounds(arcBoundingBox.MinX, arcBoundingBox.MinY, point.Z);
                                boundingCube.UpdateBounds(arcBoundingBox.MinX, arcBoundingBox.MinY, nextPoint.Z);
                                boundingCube.UpdateBounds(arcBoundingBox.MaxX, arcBoundingBox.MaxY, nextToNextPoint.Z);
                            }
                            else
                            {
                                // When no arc can be formed from the three points, the begin,
                                // midpoint and end are added as plain points.
                                boundingCube.UpdateBounds(point.X, point.Y, point.Z);
                                boundingCube.UpdateBounds(nextPoint.X, nextPoint.Y, nextPoint.Z);
                                boundingCube.UpdateBounds(nextToNextPoint.X, nextToNextPoint.Y, nextToNextPoint.Z);
                            }
                            break;
                        default:
                            // A midpoint or end reached here has no begin in front of it, so the
                            // sequence is not a valid string.
                            throw new InvalidLineStringGeometryException();
                    }
                }

                return boundingCube;
            }
        }

        #endregion 2D boolean operations' support


        #region 2D Planar Geometric Predicates Support

        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>AnyInteract2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate AnyInteract2DPredicate(Tolerance tolerance)
        {
            // Every 2D predicate works on the converted Line2D, so any string that cannot be
            // converted throws before a predicate is made.
            return new PlaneGeometry.Predicates.AnyInteract.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>Touch2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate Touch2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.Touch.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>Inside2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate Inside2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.Inside.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>Contains2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate Contains2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.Contains.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>Equals2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate Equals2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.Equal.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>CoveredBy2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate CoveredBy2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.CoveredBy.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>Covers2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate Covers2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.Covers.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>On2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate On2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.On.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>OverlapBdyIntersect2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate OverlapBdyIntersect2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.OverlapBdyIntersect.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>OverlapBdyDisjoint2D</code>.
        /// </summary>
        /// <param name="tolerance">The precision at which the computation must be performed.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate OverlapBdyDisjoint2DPredicate(Tolerance tolerance)
        {
            return new PlaneGeometry.Predicates.OverlapBdyDisjoint.Line(ToLine2D(), tolerance);
        }


        /// <summary>
        /// Returns the 2D predicate that is used to implement the method <code>WithinDistance2D</code>.
        /// </summary>
        /// <param name="distance">The distance within which the geometries should belong.</param>
        /// <returns>An instance of an implementation of the <see cref="IGeometryPredicate"/> interface.</returns>
        protected internal override IGeometryPredicate WithinDistance2DPlaneGeometryPredicate(Double distance)
        {
            return new PlaneGeometry.Predicates.WithinDistance.Line(ToLine2D(), distance);
        }

        /// <summary>
        /// Returns the 2D function that is used to implement the method <code>SquaredDistance2D</code>.
        /// </summary>
        /// <returns>An instance of an implementation of the <see cref="IGeometryFunction{TResult}"/> interface.</returns>
        protected internal override IGeometryFunction<Double> SquaredDistance2DFunction()
        {
            return new PlaneGeometry.Functions.SquaredDistanceTo.Line(ToLine2D());
        }
        #endregion 2D Planar Geometric Predicates Support

        #region FDO SIM Conversion

        /// <summary>
        /// Returns the geometry equivalent Line2D of this object graph.
        /// </summary>
        /// <returns>Returns a <see cref="Autodesk.Map.IM.PlaneGeometry.Line2D"/> instance.</returns>
        [DelegationMethod]
        public PlaneGeometry.Line2D ToLine2D()
        {
            var lines = ToLineSegments2D().ToList();

            // A string with no segments of non-zero length, including one with a single vertex or
            // only coincident ones, has no 2D form.
            if (lines.Count == 0)
            {
                throw new InvalidLineStringGeometryException();
            }
            return new Line2D(lines);
        }

        /// <summary>
        /// Returns the 2D segments of this object graph.
        /// </summary>
        /// <returns>Returns a sequence of <see cref="Autodesk.Map.IM.PlaneGeometry.LineSegment2D"/> instances.</returns>
        [NotNull]
        public IEnumerable<LineSegment2D> ToLineSegments2D()
        {
            // The segments are produced lazily, so invalid sequences only throw once the result is
            // enumerated.
            var count = _vertices.Count;

            if (count > 0)
            {
                var pStart = _vertices[0];

                for (var i = 1; i < count; i++)
                {
                    var startIpType = pStart.Interpretation;
                    LinePoint pEnd;

                    switch (startIpType)
                    {
                        case Interpretations.ArcBegin:
                            var pMid = _vertices[i];
                            // An arc begin must be followed by a midpoint and one more vertex that
                            // ends the arc; the increment makes the loop skip the midpoint.
                            if (pMid.Interpretation != Interpretations.ArcMidpoint || ++i == _vertices.Count)
                            {
                                throw new InvalidLineStringGeometryException();
                            }
                            pEnd = _vertices[i];
                            ArcSegment2D arc;
                            if (ArcSegment2D.TryCreate(pStart.ToPoint2D(), pMid.ToPoint2D(), pEnd.ToPoint2D(), out arc))
                            {
                                // The arc end becomes the start of the next segment, so a chained
                                // ArcBegin there opens the next arc.
                                yield return arc;
                            }
                            else
                            {
                                var startPoint = pStart.ToPoint2D();
                                var endPoint = pEnd.ToPoint2D();
                                // A degenerate arc falls back to a chord from begin to end, and is
                                // dropped entirely when those two coincide.
                                if (!startPoint.Equals(endPoint))
                                {
                                    yield return new StraightSegment2D(startPoint, endPoint);
                                }
                            }
                            break;

                        case Interpretations.Straight:
                        case Interpretations.ArcEnd:
                            pEnd = _vertices[i];
                            var pStartPoint = pStart.ToPoint2D();
                            var pEndPoint = pEnd.ToPoint2D();
                            // Segments of zero length are skipped, so coincident vertices produce
                            // no segment.
                            if (!pStartPoint.Equals(pEndPoint))
                            {
                                yield return new StraightSegment2D(pStartPoint, pEndPoint);
                            }
                            break;

                        default:
                            // A midpoint at a segment start means it was not preceded by an
                            // ArcBegin.
                            throw new InvalidLineStringGeometryException();
                    }

                    pStart = pEnd;
                }
            }
        }

        /// <summary>
        /// Returns the geometry equivalent Line3D of this object graph.
        /// </summary>
        /// <returns>Returns a <see cref="Autodesk.Map.IM.SpaceGeometry.Line3D"/> instance.</returns>
        [DelegationMethod]
        public SpaceGeometry.Line3D ToLine3D()
        {
            var lines = ToLineSegments3D().ToList();

            if (lines.Count == 0)
            {
                throw new InvalidLineStringGeometryException();
            }
            return new Autodesk.Map.IM.SpaceGeometry.Line3D(lines);
        }

        /// <summary>
        /// Returns the 3D segments of this object graph.
        /// </summary>
        /// <returns>Returns a sequence of <see cref="Autodesk.Map.IM.SpaceGeometry.LineSegment3D"/> instances.</returns>
        [NotNull]
        public virtual IEnumerable<LineSegment3D> ToLineSegments3D()
        {
            var count = _vertices.Count;

            if (count > 0)
            {
                var pStart = _vertices[0];
                var startIpType = pStart.Interpretation;
                // In 3D every vertex must be Straight: an arc begin is reported as not supported,
                // while a midpoint or end is treated as an invalid string.
                switch (startIpType)
                {
                    case Interpretations.ArcBegin:
                        throw new NotSupportedException(Resources.ArcSegmentIsNotSupportedIn3D);
                    case Interpretations.Straight:
                        break;
                    default:
                        throw new InvalidLineStringGeometryException();
                }
                for (var i = 1; i < count; i++)
                {
                    var pEnd = _vertices[i];
                    var endIpType = pEnd.Interpretation;

                    switch (endIpType)
                    {
                        case Interpretations.ArcBegin:
                            throw new NotSupportedException(Resources.ArcSegmentIsNotSupportedIn3D);
                        case Interpretations.Straight:
                            break;
                        default:
                            throw new InvalidLineStringGeometryException();
                    }
                    var startPoint = new Point3D(pStart.X, pStart.Y, pStart.Z);
                    var endPoint = new Point3D(pEnd.X, pEnd.Y, pEnd.Z);
                    // Coincident vertices are skipped just as in 2D, but here the heights count,
                    // so vertices equal in X and Y with different Z still form a segment.
                    if (!startPoint.Equals(endPoint))
                    {
                        yield return new StraightSegment3D(startPoint, endPoint);
                    }
                    pStart = pEnd;
                }
            }
        }

        #endregion FDO SIM Conversion


        #region IList<LinePoint> Members

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1"/>.
        /// </summary>
        /// <param name="what">The object to locate in the <see cref="T:System.Collections.Generic.IList`1"/>.</param>
        /// <returns>
        /// The index of <paramref name="what"/> if found in the list; otherwise, -1.
        /// </returns>
        public virtual Int32 IndexOf(LinePoint what)
        {
            // The plain list lookups use LinePoint equality; none of these members check or adjust
            // interpretations, so callers can leave an invalid arc sequence.
            return _vertices.IndexOf(what);
        }


        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.Generic.IList`1"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="what"/> should be inserted.</param>
        /// <param name="what">The object to insert into the <see cref="T:System.Collections.Generic.IList`1"/>.</param>
        public virtual void Insert(Int32 index, LinePoint what)
        {
            _vertices.Insert(index, what);
        }


        /// <summary>
        /// Removes the <see cref="T:System.Collections.Generic.IList`1"/> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public virtual void RemoveAt(Int32 index)
        {
            _vertices.RemoveAt(index);
        }


        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <value></value>
        public virtual LinePoint this[Int32 index]
        {
            get
            {
                return _vertices[index];
            }
            set
            {
                _vertices[index] = value;
            }
        }

        #endregion

        #region ICollection<LinePoint> Members

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="what">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        public virtual void Add(LinePoint what)
        {
            _vertices.Add(what);
        }


        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        public virtual void Clear()
        {
            _vertices.Clear();
        }


        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
        /// </summary>
        /// <param name="what">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// true if <paramref name="what"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// </returns>
        public virtual Boolean Contains(LinePoint what)
        {
            return _vertices.Contains(what);
        }


        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index.</param>
        public virtual void CopyTo(LinePoint[] array, Int32 index)
        {
            _vertices.CopyTo(array, index);
        }


        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="what">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// true if <paramref name="what"/> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// This method also returns false if <paramref name="what"/> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        public virtual Boolean Remove(LinePoint what)
        {
            return _vertices.Remove(what);
        }


        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <value></value>
        public virtual Int32 Count
        {
            get
            {
                return _vertices.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <value></value>
        public virtual Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion


        #region IEnumerable<LinePoint> Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the vertices.
        /// </returns>
        public virtual IEnumerator<LinePoint> GetEnumerator()
        {
            return _vertices.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEquatable<LineString> Members

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to this <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, false.
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            var other = obj as LineString;

            // A non-LineString object gives null after the cast, which the typed overload answers
            // with false.
            return (Equals(other));
        }

        /// <summary>
        /// Determines whether the given line string has the same vertices as this instance.
        /// </summary>
        /// <param name="other">The line string to compare with this instance.</param>
        /// <returns>true if all vertices are equal; otherwise, false.</returns>
        public Boolean Equals(LineString other)
        {
            if (other == null)
            {
                return false;
            }
            var myCount = _vertices.Count;

            if (other._vertices.Count != myCount)
            {
                return false;
            }
            // Order matters: a reversed copy of the same vertices is not equal.
            for (var i = 0; i < myCount; i++)
            {
                if (!_vertices[i].Equals(other._vertices[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Create the appropriate hash code.
        /// </summary>
        /// <returns>Returns the hash code.</returns>
        public override Int32 GetHashCode()
        {
            // Only the count and the first, last and middle vertices enter the hash, so the cost
            // stays the same for long strings; strings that are equal vertex by vertex still
            // always get the same hash. With five vertices, the middle one is index 2.
            var hash = unchecked((Int32) 0xd5835ab);
            var count = _vertices.Count;

            if (count > 0)
            {
                hash ^= count;
                hash ^= this[0].GetHashCode();
                if (count > 1)
                {
                    hash ^= this[count - 1].GetHashCode();
                    if (count > 2)
                    {
                        hash ^= this[count >> 1].GetHashCode();
                    }
                }
            }
            return hash;
        }

        /// <summary>
        /// Performs the Object equality test of each Coordinate in this object graph with the given Geometry.
        /// </summary>
        /// <param name="g">The geometry to compare with this object.</param>
        /// <param name="tolerance">The difference that is allowed between ordinates of the coordinates for them to be recognized as equal.</param>
        /// <returns>True if the objects are equal, false if not.</returns>
        public override bool Tolerance2DEquals(Geometry g, double tolerance)
        {
            if (g == null || !(g is LineString))
            {
                return false;
            }
            var line = (LineString) g;
            var myCount = _vertices.Count;

            if (line._vertices.Count != myCount)
            {
                return false;
            }
            // Compared position by position, so the same shape with its vertices in reverse order,
            // or with extra vertices along a straight part, is not equal.
            for (var i = 0; i < myCount; i++)
            {
                if (!this[i].Tolerance2DEquals(line[i], tolerance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Performs the Object equality test of each Coordinate in this object graph with the given Geometry.
        /// </summary>
        /// <param name="g">The geometry to compare with this object.</param>
        /// <param name="tolerance">The difference that is allowed between ordinates of the coordinates for them to be recognized as equal.</param>
        /// <returns>True if the objects are equal, false if not.</returns>
        public override bool Tolerance3DEquals(Geometry g, double tolerance)
        {
            if (g == null || !(g is LineString))
            {
                return false;
            }
            var line = (LineString) g;
            var myCount = _vertices.Count;

            if (line._vertices.Count != myCount)
            {
                return false;
            }
            for (var i = 0; i < myCount; i++)
            {
                if (!this[i].Tolerance3DEquals(line[i], tolerance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Get the coordinates of the point rounded off to the given number of decimal places. Input must be in range &lt;0, 16&gt;.
        /// </summary>
        /// <param name="digits">The number of significant decimal digits.</param>
        public override void RoundGeometry(Int32 digits)
        {
            foreach (var vertex in _vertices)
            {
                // Only coordinates are rounded; interpretations stay as they are, so arcs may
                // become degenerate after rounding.
                vertex.RoundGeometry(digits);
            }
        }

        /// <summary>
        /// Validates the geometry. Returns true if the geometry is valid.
        /// This method checks that no consecutive line segments are equal and that:
        /// the LineString:
        ///     is empty
        ///     contains at least two points, which are not equal
        /// the Polygon:
        ///     is empty
        ///     contains non-closed rings
        ///     contains holes that are outside the shell or
        ///         intersect the shell one or more times
        /// </summary>
        /// <param name="tolerance">Tolerance</param>
        public override bool ValidateGeometry(double tolerance)
        {
            // An empty string is reported invalid.
            if (Count == 0)
            {
                return false;
            }

            Line2D line;

            // A bad arc sequence, or segments that do not link up, make the geometry invalid
            // instead of throwing to the caller.
            try
            {
                line = ToLine2D();
            }
            catch (InvalidLineStringGeometryException)
            {
                return false;
            }
            catch (LinesNotConsecutiveException)
            {
                return false;
            }

            return line.CheckValidity(Tolerance.Create(tolerance));
        }

        /// <summary>
        /// Converts all ARCS in this linestring to linear strings.
        /// The ARCS are represented with a number of points in a
        /// LineString. The result of this operation is a
        /// linestring where all the ARCS are now in linear segments.
        /// </summary>
        /// <param name="tolerance">Determines how well the arc should be approximated - see
        /// <see cref="ArcSegment2D.GetLinearApproximation"/> for more information.</param>
        public override void LinearizeArcs2D(double tolerance)
        {
            var i = 0;

            // The leading Straight vertices are scanned first; if every vertex is Straight, the
            // method returns here and the list is not rebuilt.
            while (true)
            {
                if (i >= _vertices.Count)
                {
                    return;
                }
                if (_vertices[i].Interpretation != Interpretations.Straight)
                {
                    break;
                }
                i++;
            }

            // Copy the non-arc points
            var vertices = new List<LinePoint>(_vertices.Count);

            for (var j = 0; j < i; j++)
            {
                vertices.Add(_vertices[j]);
            }

            for (; i < _vertices.Count;)
            {
                var vertex = _vertices[i];

                switch (vertex.Interpretation)
                {
                    case Interpretations.Straight:
                        vertices.Add(vertex);
                        break;

                    case Interpretations.ArcBegin:
                        // An arc needs a begin, a midpoint and then an end or a chained begin;
                        // anything shorter or different fails, with a polygon-specific exception
                        // when this is a Polygon.
                        if (i + 2 >= _vertices.Count ||
                            Interpretations.ArcMidpoint != _vertices[i + 1].Interpretation ||
                            (Interpretations.ArcEnd != _vertices[i + 2].Interpretation &&
                             Interpretations.ArcBegin != _vertices[i + 2].Interpretation))
                        {
                            if (this is Polygon)
                            {
                                throw new InvalidPolygonGeometryException();
                            }
                            throw new InvalidLineStringGeometryException();
                        }
                        LinePoint[] targetCollection;
                        ArcSegment2D arc;

                        if (ArcSegment2D.TryCreate(vertex.ToPoint2D(), _vertices[i + 1].ToPoint2D(),
                            _vertices[i + 2].ToPoint2D(), out arc))
                        {
                            var approximatingString = arc.GetLinearApproximation(Tolerance.Create(tolerance));
                            // Only each piece's start point is kept; the arc's last point is
                            // supplied when the loop reaches the arc's end or the chained begin
                            // that follows. New vertices carry only X and Y, so the arc vertices
                            // lose their Z.
                            targetCollection = approximatingString.Select(line =>
                            {
                                var startPoint = line.Start;
                                return new LinePoint(startPoint.X, startPoint.Y, Interpretations.Straight);
                            }).ToArray();
                        }
                        else
                        {
                            // A degenerate arc keeps only its begin; its end is added later in the
                            // same way.
                            targetCollection = new[] { new LinePoint(vertex.X, vertex.Y, Interpretations.Straight) };
                        }
                        vertices.AddRange(targetCollection);
                        // Together with the increment at the end of the loop, this steps over the
                        // midpoint, which has already been used.
                        i++;
                        break;

                    case Interpretations.ArcMidpoint:
                        if (this is Polygon)
                        {
                            throw new InvalidPolygonGeometryException();
                        }
                        // A midpoint can only be reached here without its begin, since a valid
                        // arc's midpoint is always skipped.
                        throw new InvalidLineStringGeometryException();

                    case Interpretations.ArcEnd:
                        // An arc end turns into a Straight vertex and closes the approximated arc.
                        vertices.Add(new LinePoint(vertex.X, vertex.Y, Interpretations.Straight));
                        break;

                    default:
                        if (this is Polygon)
                        {
                            throw new InvalidPolygonGeometryException();
                        }
                        throw new InvalidLineStringGeometryException();
                }
                i++;
            }

            // Set the points back
            _vertices.Clear();
            // Capacity is set to the exact count after clearing, so the list holds no spare slots
            // after linearization.
            _vertices.Capacity = vertices.Count;
            _vertices.AddRange(vertices);
        }
        #endregion
    }
}
