using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Functions;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using ExceptionPolygon = Autodesk.Map.IM.Graphic.Exceptions.InvalidPolygonGeometryException;
using GeometryPolygon = Autodesk.Map.IM.PlaneGeometry.Polygon2D;
using SpacePolygon = Autodesk.Map.IM.SpaceGeometry.Polygon3D;
using IMGraphicPolygon = Autodesk.Map.IM.Graphic.Polygon;
using CoveredByPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.CoveredBy.Polygon;
using EqualPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.Equal.Polygon;
using TouchPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.Touch.Polygon;
using InsidePredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.Inside.Polygon;
using ContainsPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.Contains.Polygon;
using AnyInteractPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.AnyInteract.Polygon;
using CoversPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.Covers.Polygon;
using OnPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.On.Polygon;
using OverlapBdyDisjointPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.OverlapBdyDisjoint.Polygon;
using OverlapBdyIntersectPredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.OverlapBdyIntersect.Polygon;
using WithinDistancePredicate = Autodesk.Map.IM.PlaneGeometry.Predicates.WithinDistance.Polygon;
using SquaredDistanceFunction = Autodesk.Map.IM.PlaneGeometry.Functions.SquaredDistanceTo.Polygon;


namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// Represents a polygon with a single exterior ring and zero or more interior rings (holes).
    /// </summary>
    [Serializable]
    public class Polygon : LineString, IXmlSerializable, IEquatable<Polygon>
    {
        internal const string PolygonElementName = "Polygon";
        internal const string HolesElementName = "Holes";

        private readonly List<Polygon> _holes = new List<Polygon>(0);

        #region ===== Constructors =====

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        /// <param name="vertices"> The ordered collection of <see cref="LinePoint"/> that defines the polygon exterior ring.</param>
        public Polygon([NotNull] IEnumerable<LinePoint> vertices) : base(vertices)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        /// <param name="polygon"> The polygon to clone.</param>
        public Polygon([NotNull] Polygon polygon) : base(polygon) 
        {
            foreach (Polygon hole in polygon._holes) {
                _holes.Add(new Polygon(hole));
            }
        }
        #endregion

        #region ===== Cloning =====

        /// <summary>
        /// Clones this polygon.
        /// </summary>
        /// <returns> A deep copy of the specified polygon.</returns>
        public override object Clone()
        {
            Polygon clone = Clone<Polygon>();
            clone._holes.AddRange(_holes.Select(childGeometry => (Polygon) childGeometry.Clone()));
            return clone;
        }

        #endregion

        #region ===== Plane Geometry Predicates Factories =====

        /// <summary>
        /// Creates an AnyInteract predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The tolerance to use in the predicate.</param>
        /// <returns>An instance of an AnyInteract predicate to be used.</returns>
        protected internal override IGeometryPredicate AnyInteract2DPredicate(Tolerance tolerance)
        {
            return new AnyInteractPredicate(ToPolygon2D(), tolerance);
        }
        
        /// <summary>
        /// Creates a touch predicate of this line to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of a touch predicate for this geometry.</returns>
        protected internal override IGeometryPredicate Touch2DPredicate(Tolerance tolerance)
        {
            return new TouchPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates an Inside predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Inside predicate.</returns>
        protected internal override IGeometryPredicate Inside2DPredicate(Tolerance tolerance)
        {
            return new InsidePredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates a Contains predicate of the this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Contains predicate.</returns>
        protected internal override IGeometryPredicate Contains2DPredicate(Tolerance tolerance)
        {
            return new ContainsPredicate(ToPolygon2D(), tolerance);
        }
        
        /// <summary>
        /// Creates an Equals predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Equals Predicate.</returns>
        protected internal override IGeometryPredicate Equals2DPredicate(Tolerance tolerance)
        {
            return new EqualPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates a CoveredBy predicate of the this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the CoveredBy Predicate.</returns>
        protected internal override IGeometryPredicate CoveredBy2DPredicate(Tolerance tolerance)
        {
            return new CoveredByPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates a Covers predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Covers Predicate.</returns>
        protected internal override IGeometryPredicate Covers2DPredicate(Tolerance tolerance)
        {
            return new CoversPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates an On predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the On predicate.</returns>
        protected internal override IGeometryPredicate On2DPredicate(Tolerance tolerance)
        {
            return new OnPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates an OverlapBdyIntersect predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyIntersect predicate to be used.</returns>
        protected internal override IGeometryPredicate OverlapBdyIntersect2DPredicate(Tolerance tolerance)
        {
            return new OverlapBdyIntersectPredicate(ToPolygon2D(), tolerance);
        }

        /// <summary>
        /// Creates an OverlapBdyDisjoint predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyDisjoint predicate to be used.</returns>
        protected internal override IGeometryPredicate OverlapBdyDisjoint2DPredicate(Tolerance tolerance)
        {
            return new OverlapBdyDisjointPredicate(ToPolygon2D(), tolerance);
        }

        #endregion

        #region ===== Plane Geometry Predicates Factory =====

        /// <summary>
        /// Creates a WithinDistance predicate to be used in Plane Geometry.
        /// </summary>
        /// <param name="distance">The maximum distance a <see cref="SimpleGeometry"/> may be from this geometry in order to pass the predicate.</param>
        /// <returns>An instance of the WithinDistance predicate.</returns>
        protected internal override IGeometryPredicate WithinDistance2DPlaneGeometryPredicate(double distance)
        {
            return new WithinDistancePredicate(ToPolygon2D(), distance);
        }

        #endregion

        #region ===== Plane Geometry Functions =====

        /// <summary>
        /// Creates a SquaredDistance function of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <returns>An instance of the SquaredDistance function.</returns>
        protected internal override IGeometryFunction<double> SquaredDistance2DFunction()
        {
            return new SquaredDistanceFunction(ToPolygon2D());
        }

        #endregion

        #region ===== Conversions =====

        /// <summary>
        /// Converts this instance to a <see cref="PlaneGeometry.Polygon2D"/> instance of the <see cref="PlaneGeometry"/> library.
        /// </summary>
        /// <returns>The <see cref="GeometryPolygon"/> instance.</returns>
        /// <exception cref="ExceptionPolygon">If the graphic line is not closed this 
        /// <see cref="ExceptionPolygon"/> exception will be thrown.</exception>
        public GeometryPolygon ToPolygon2D()
        {
            // The exterior ring must form a loop, because the plane geometry polygon is built from
            // closed rings only; an open ring fails here instead of inside the library.
            Line2D exteriorRing = ToLine2D();
            if (!exteriorRing.IsLoop)
            {
                throw new ExceptionPolygon();
            }

            // Holes are converted in their stored order, so interior ring i of the result always
            // matches GetHoleAt(i).
            int countHoles = _holes.Count;
            var interiorRings = new List<Line2D>(countHoles);
            for (int i = 0; i < countHoles; i++)
            {
                Line2D hole = _holes[i].ToLine2D();
                // Each hole must also be a loop; a single open hole rejects the whole polygon,
                // even when the exterior ring is closed.
                if (!hole.IsLoop)
                {
                    throw new ExceptionPolygon();
                }

                interiorRings.Add(hole);
            }

            // A polygon with no holes is still valid here and is passed an empty interior ring
            // list.
            return new GeometryPolygon(exteriorRing, interiorRings);
        }

        /// <summary>
        /// Converts this instance to a <see cref="SpacePolygon"/> instance of the <see cref="SpaceGeometry"/> library.
        /// </summary>
        /// <returns>The <see cref="SpacePolygon"/> instance.</returns>
        /// <exception cref="ExceptionPolygon">If the graphic line is not a closed loop this 
        /// <see cref="ExceptionPolygon"/> exception will be thrown.</exception>
        public SpacePolygon ToPolygon3D()
        {
            // This mirrors ToPolygon2D but keeps Z, and it adds a null check on each converted
            // hole before testing whether it forms a loop.
            SpaceGeometry.Line3D exteriorRing = ToLine3D();
            if (!exteriorRing.IsLoop)
            {
                throw new ExceptionPolygon();
            }

            int countHoles = _holes.Count;
            var interiorRings = new List<SpaceGeometry.Line3D>(countHoles);
            for (int i = 0; i < countHoles; i++)
            {
                SpaceGeometry.Line3D hole = _holes[i].ToLine3D();
                // A hole whose 3D conversion yields null is treated the same as an open hole and
                // rejects the whole polygon.
                if (hole is null || !hole.IsLoop)
                {
                    throw new ExceptionPolygon();
                }

                interiorRings.Add(hole);
            }

            return new SpacePolygon(exteriorRing, interiorRings);
        }

        #endregion

        #region ===== Public Static Functions =====

        /// <summary>
        /// Converts a polygon in points and vertices to one connected graphic line.
        /// </summary>
        /// <param name="line"> The polygon in points and vertices. </param>
        /// <returns>The line as one connected graphic line.</returns>
        public static LineString ToGraphicLine(SpaceGeometry.Line3D line)
        {
            // Null or empty input gives null rather than an empty line, so callers must check the
            // result.
            if (line is null)
            {
                return null;
            }

            if (line.Count == 0)
            {
                return null;
            }

            // A line of n segments becomes n + 1 vertices: the start of every segment plus the end
            // of the last one. For example, 4 segments of a closed square give 5 vertices, and the
            // last vertex repeats the first.
            var vertices = new List<LinePoint>();
            for (int i = 0; i < line.Count; i++)
            {
                vertices.Add(new LinePoint(line[i].Start.X, line[i].Start.Y, line[i].Start.Z));
                // Only the final segment adds its end point, because each earlier end point is the
                // next segment's start.
                if (i == line.Count - 1)
                {
                    vertices.Add(new LinePoint(line[i].End.X, line[i].End.Y, line[i].End.Z));
                }                
            }

            return new LineString(vertices);
        }
        
        #endregion

        #region ===== Public Methods =====

        /// <summary>
        /// Verifies the integrity of this <see cref="Polygon"/>. If it is corrupted an 
        /// <see cref="IMException"/> exception will be thrown. If no exception is thrown it means have been
        /// checked all the parts of this polygon. It will check its holes as well.
        /// </summary>
        public override void TestIntegrity()
        {
            // The base checks run first, so a corrupted vertex list is reported before the closure
            // check.
            base.TestIntegrity();
            
            // Throws an IMException if it is not closed.
            if (!IsClosed) {
                throw new IMException(IMExceptionType.GraphicPolygonNotClosed);
            }
            // Holes are checked recursively, so the first corrupted hole stops the check with its
            // own exception.
            for (int i = 0; i < _holes.Count; i++) {
                _holes[i].TestIntegrity();
            }
        }

        /// <summary> 
        /// Determines whether this small <see cref="Polygon"/> is valid geometry: not empty and closed.
        /// This <see cref="Polygon"/> is tested against any holes inside.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when 
        /// verifying the validity of this line.</param>
        /// <returns><code>true</code> if this <see cref="Polygon"/> is valid; otherwise, false.</returns>
        public bool IsValid(double tolerance)
        {
            // The cheap checks on emptiness and closure run before any conversion, so an empty or
            // open ring returns false without building plane geometry.
            if (Count == 0 || !IsClosed)
            {
                return false;
            }

            foreach (Polygon hole in _holes)
            {
                if (hole.Count == 0 || !hole.IsClosed)
                {
                    return false;
                }
            }

            // A conversion failure is reported as an invalid polygon rather than thrown to the
            // caller.
            GeometryPolygon polygon;
            try
            {
                polygon = ToPolygon2D();
            }
            catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
            {
                return false;
            }
            
            // The final check uses the plane geometry validity rules with the given tolerance,
            // which covers the holes as well as the exterior ring.
            return polygon.CheckValidity(Tolerance.Create(tolerance));
        }

        /// <summary>
        /// Remove all adjacent successive vertices that roughly share same coordinates upon X and Y axes.
        /// </summary>
        /// <param name="tolerance">The minimum distance between all vertexes in a <see cref="Line2D"/> 
        /// for any duplicate vertexes to be removed.</param>
        /// <returns>
        /// true if duplicate vertices are removed; otherwise, false.
        /// </returns>
        public override bool RemoveDuplicateAdjacentVertices(double tolerance)
        {
            // The exterior ring and every hole are cleaned. The result is true if any one of them
            // changed, and the holes are always processed even when the exterior ring changed.
            bool changed = base.RemoveDuplicateAdjacentVertices(tolerance); 
            for (int i = 0; i < _holes.Count; i++)
            {
                changed |= _holes[i].RemoveDuplicateAdjacentVertices(tolerance);
            }

            return changed;
        }

        /// <summary>
        /// Removes a specific point in a polyline. In the case of a polygon it will remove only if is not
        /// the first point or the last.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The exception that is thrown when a <paramref name="index"/> is out of range.</exception>
        /// <exception cref="IMException">
        /// If the remove of the founded geometry throws an exception or no geometry was found <see cref="IMException"/>
        /// will be thrown.</exception>
        /// <param name="index">The index where the point to remove is</param>
        public override void RemoveVertexAt(int index)
        {
            // Indices are flat across all rings: first the exterior ring's vertices, then each
            // hole's vertices in hole order. For example, with an exterior ring of 5 and holes of
            // 4 and 6, index 7 is vertex 2 of the first hole and index 10 is vertex 1 of the
            // second.
            int countExteriorRing = Count;
            if (index < countExteriorRing)
            {
                // The first and last vertices of a ring are its closing pair, so removing either
                // one would open the ring.
                if (index == 0 || index == countExteriorRing - 1)
                {
                    throw new IMException(IMExceptionType.GraphicInvalidVertexToBeRemoved, index.ToString());
                }

                base.RemoveVertexAt(index);
                return;
            }

            foreach (Polygon hole in _holes)
            {
                // countExteriorRing grows by each hole's size as the loop advances, so it holds
                // the flat index where the current hole starts.
                int relativeIndex = index - countExteriorRing;
                int countInterior = hole.Count;
                if (relativeIndex < countInterior)
                {
                    try
                    {
                        hole.RemoveVertexAt(relativeIndex);
                        return;
                    }
                    catch (IMException e)
                    {
                        // The hole reports the index relative to itself, so the error is raised
                        // again with the flat index the caller passed.
                        if (e.Type == IMExceptionType.GraphicInvalidVertexToBeRemoved)
                        {
                            throw new IMException(IMExceptionType.GraphicInvalidVertexToBeRemoved, index.ToString());
                        }

                        throw;
                    }
                }
                    
                countExteriorRing += countInterior;
            }

            // This is reached when the index is at or past the total vertex count of all rings.
            throw new ArgumentOutOfRangeException(nameof(index), "Index was out of range.");
        }
        
        /// <summary>
        /// Gets the specific LinePoint in the polyline array.
        /// </summary>
        /// <param name="index">Number of the point in the array</param>
        /// <returns>presents the LinePoint object</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The exception that is thrown when the <paramref name="index"/> is out of range.
        /// </exception>
        public override LinePoint GetVertexAt(int index)
        {
            // The flat indexing is the same as in RemoveVertexAt, so one index addresses the same
            // vertex in both methods.
            int countExteriorRing = Count;
            if (index < countExteriorRing)
            {
                return this[index];
            }

            // If it is a geo-location of an interior hole.
            foreach (Polygon hole in _holes)
            {
                // relativeIndex is the position inside the current hole; the running offset is
                // increased past each hole that does not contain it.
                int relativeIndex = index - countExteriorRing;
                int countHole = hole.Count;
                if (relativeIndex < countHole)
                {
                    return hole[relativeIndex];
                }
                    
                countExteriorRing += countHole;
            }

            // A negative index is not caught by the checks above; it falls through to the exterior
            // ring's indexer.
            throw new ArgumentOutOfRangeException(nameof(index), "Index was out of range.");
        }

        /// <summary>
        /// adds hole to the list of holes
        /// </summary>
        /// <param name="hole"> Small polygon to use as invisible ring.</param>
        /// <returns>Number of holes in the collection</returns>
        /// <exception cref="System.ArgumentNullException">
        /// The exception that is thrown when the <paramref name="hole"/> is null.
        /// </exception>
        public virtual int AddHole(Polygon hole)
        {
            if (hole is null)
            {
                throw new ArgumentNullException(nameof(hole));    
            }
            
            // Holes are normalised to clockwise orientation. The passed instance is reversed in
            // place and stored by reference, so the caller's object is changed and stays shared
            // with this polygon.
            if (!hole.IsClockwise)
            {
                hole.Reverse();
            }

            _holes.Add(hole);
            return _holes.Count;
        }

        /// <summary>
        /// Adds new interior polygon but doesn't enforce closed clockwise ring.
        /// </summary>
        /// <param name="hole"> The polygon that represents an interior ring or hole.</param>
        /// <returns>Number of holes in the collection</returns>
        public virtual int AddHoleUnsafe(Polygon hole)
        {
            // The hole is stored as given, with no null check and no orientation change; later
            // conversions and validity checks must cope with whatever is added here.
            _holes.Add(hole);
            return _holes.Count;
        }

        /// <summary>
        /// Removes hole at given index.
        /// </summary>
        /// <param name="index">The zero-based index of the hole to remove.</param>
        public virtual void RemoveHoleAt(int index)
        {
            _holes.RemoveAt(index);
        }

        /// <summary>
        /// Gets hole at given index.
        /// </summary>
        /// <param name="index">The zero-based index of the hole to retrieve.</param>
        /// <returns>The polygon in the specified index.</returns>
        public virtual Polygon GetHoleAt(int index)
        {
            return _holes[index];
        }

        /// <summary>
        /// Clears the list of holes.
        /// </summary>
        public virtual void ClearHoles()
        {
            _holes.Clear();
        }

        /// <summary>
        /// Checks if a given polygon is in this polygon's outer ring.
        /// </summary>
        /// <param name="poly">The polygon to test</param>
        /// <param name="tolerance"> The euclidean distance (in meters) between two points to be considered the same.</param>
        /// <returns>True if the polygon is in this polygon's outer ring, false otherwise.</returns>
        public virtual bool IsInOuterRing(Polygon poly, double tolerance)
        {
            GeometryPolygon thisPolygon2D = ToPolygon2D();
            Line2D otherPolygon2D = poly.ToLine2D();
            var d2Tolerance = Tolerance.Create(tolerance);
            return thisPolygon2D.IsInOuterRing(otherPolygon2D, d2Tolerance);
        }

        /// <summary>
        /// Obsolete. Use <see cref = "Polygon.Clone" /> instead.
        /// </summary>
        /// <returns>A new instance of Autodesk.Map.IM.Graphic.Polygon.</returns>
        [NotNull]
        [Obsolete("Use the method Clone() instead.", true)]
        public Polygon DeepClone()
        {
            return (Polygon) Clone();
        }
        
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object and is equal to the current
        /// object; otherwise, false.</returns>
        public override bool Equals(object obj) 
        {
            // A non-Polygon argument becomes null here, and the typed overload returns false for
            // null.
            var otherPoly = obj as Polygon;
            return Equals(otherPoly);
        }

        /// <summary>
        /// Determines whether the specified polygon is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object and is equal to the current
        /// object; otherwise, false.</returns>
        public bool Equals(Polygon other) 
        {
            if (other is null) {
                return false;
            }

            // The exterior ring is compared first, using the line string's equality.
            if (!base.Equals((LineString) other)) {
                return false;
            }

            int holesCount = HolesCount;
            if (holesCount != other.HolesCount) {
                return false;
            }

            // Holes are compared by position, so the same holes in a different order make the
            // polygons unequal.
            for (int i = 0; i < holesCount; i++) {
                if (!GetHoleAt(i).Equals(other.GetHoleAt(i))) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>The hashcode of this unique polygon.</returns>
        public override int GetHashCode()
        {
            // Combining the base hash with the hole count keeps hashes equal for equal polygons,
            // since equal polygons share an equal exterior ring and hole count.
            int listHashcode = base.GetHashCode();
            listHashcode ^= _holes.Count;
            return listHashcode;
        } 

        #endregion

        #region ===== Public Properties =====

        /// <summary>
        /// Gets a value indicating whether this instance is closed.
        /// </summary>
        /// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
        public bool IsClosed
        {
            get
            {
                LinePoint sp = StartPoint;
                LinePoint ep = EndPoint;
                // The comparison is exact, with no tolerance. Z values that are both NaN count as
                // equal, because NaN == NaN is always false and a 2D ring would otherwise never
                // count as closed.
                return sp.X == ep.X
                       && sp.Y == ep.Y
                       && (sp.Z == ep.Z || (double.IsNaN(sp.Z) && double.IsNaN(ep.Z)));
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is clockwise.
        /// </summary>
        /// <returns>
        /// True if this polygon is clockwise, <c>false</c> otherwise.
        /// </returns>
        public bool IsClockwise
        {
            get
            {
                Line2D poly2D = ToLine2D();

                // Orientation comes from the sign of the loop area: a negative area is taken as
                // clockwise, and an area of exactly zero counts as not clockwise.
                return poly2D.CalculateLoopArea() < 0;
            }
        }
        
        /// <summary>
        /// Checks whether this polygon has any arc segments.
        /// </summary> 
        public override bool HasArcs
        {
            get
            {
                // Arcs in any hole count as well as arcs in the exterior ring.
                if (base.HasArcs) {
                    return true;
                }

                foreach(Polygon hole in _holes) {
                    if (hole.HasArcs) {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the holes count.
        /// </summary>
        /// <value>The holes count.</value>
        public int HolesCount
        {
            get { return _holes.Count; }
        }

        /// <summary>
        /// Gets the centroid point of this polygon.
        /// </summary>
        /// <value>The centroid.</value>
        public override Point MidPoint
        {
            get
            {
                // The centroid is taken from the exterior ring only; holes do not shift it.
                Line2D poly2D = ToLine2D();
                Point2D centerOfGravity = default;

                poly2D.CalculateLoopAreaAndCenterOfGravity(out centerOfGravity);

                // Only X and Y are set on the result; the centroid has no Z.
                return new Point(centerOfGravity.X, centerOfGravity.Y);
            } 
        }

        #endregion

        #region ===== IXmlSerializable Interface =====

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns></returns>
        [CanBeNull]
        XmlSchema IXmlSerializable.GetSchema() 
        {
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "IMapper.Graphic.Line.CreateXmlException(System.String,System.Object[])", Justification = "The message is not shown to the user.")]
        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer) 
        {
            // Unknown attributes kept from an earlier read are written back first, so values this
            // class does not model survive a round trip.
            WriteUnknownAttributes(writer);

            // The exterior ring is written through the LineString serializer, so it is written as
            // a LineString element.
            var lineSerializer = new XmlSerializer(typeof (LineString));
            lineSerializer.Serialize(writer, new LineString(this));

            // The Holes element is written only when there is at least one hole; ReadXml treats
            // its absence as zero holes.
            if (_holes.Count > 0)
            {
                // <Holes>
                writer.WriteStartElement(HolesElementName);
                // Each hole is written with its own WriteXml inside a Polygon element, so any
                // holes a hole carries are nested the same way.
                foreach (Polygon hole in _holes)
                {
                    // <Polygon>
                    writer.WriteStartElement(PolygonElementName);

                        ((IXmlSerializable) hole).WriteXml(writer);
                    // </Polygon>
                    writer.WriteEndElement();
                }
                // </Holes>
                writer.WriteEndElement();
            }  

            // Unknown elements are written last, after the known content.
            WriteUnknownElements(writer);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "IMapper.Graphic.Line.CreateXmlException(System.String,System.Object[])", Justification = "The message is not shown to the user.")]
        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            // The reader is moved back to the element itself, so its attributes are read before
            // any content is consumed.
            reader.MoveToElement();
            ReadUnknownAttributes(reader);

            // A self-closing Polygon element gives a polygon with no vertices and no holes.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            bool exteriorRingDeserialized = false;
            var lineSerializer = new XmlSerializer(typeof (LineString));
            reader.ReadStartElement();
            reader.MoveToContent();
            // Child elements may come in any order. Only a second LineString is rejected, and
            // unknown children are kept for WriteUnknownElements.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) 
            {
                if (reader.NodeType == XmlNodeType.Element) 
                {
                    if (reader.LocalName == LineStringElementName) 
                    {
                        if (exteriorRingDeserialized) 
                        {
                            const string format = "Not more than one <{0}> element can be in a <{1}> element.";
                            throw CreateXmlException(format, LineStringElementName, PolygonElementName);
                        }
                        
                        var exteriorRing = (LineString) lineSerializer.Deserialize(reader);
                        if (exteriorRing != null) 
                        {
                            // The ring is appended to the vertices this instance already has;
                            // ReadXml does not clear them first.
                            AddRange(exteriorRing);
                        }
                        exteriorRingDeserialized = true;
                    } 
                    else if (reader.LocalName == HolesElementName) 
                    {
                        ReadHolesElement(reader);
                    }
                    else
                    {
                        ReadUnknownElement(reader);
                    }
                } 
                else 
                {
                    LogUnexpectedNode(reader);
                }
                reader.MoveToContent();
            }
            // The loop stops on the closing tag, which is consumed here so the reader is left
            // after this polygon.
            reader.ReadEndElement();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "IMapper.Graphic.Line.CreateXmlException(System.String,System.Object[])", Justification = "The message is not shown to the user.")]
        private void ReadHolesElement([NotNull] XmlReader reader)
        {
            // An empty Holes element adds no holes.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            var polySerializer = new XmlSerializer(typeof (Polygon));
            reader.ReadStartElement(HolesElementName);
            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) 
            {
                if (reader.NodeType == XmlNodeType.Element) 
                {
                    if (reader.LocalName == PolygonElementName) 
                    {
                        // Each Polygon child is read as a full polygon, so it may carry holes of
                        // its own.
                        var hole = (Polygon) polySerializer.Deserialize(reader);
                        if (hole != null) 
                        {
                            // Deserialized holes are added directly, without the clockwise
                            // normalisation that AddHole applies.
                            _holes.Add(hole);
                        }
                    } 
                    else 
                    {
                        LogUnexpectedNode(reader);
                    }
                } 
                else 
                {
                    LogUnexpectedNode(reader);
                }
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        #endregion

        /// <summary>
        /// Gets the bounding cube that encompasses the actual graphic, including its holes.
        /// </summary>
        public override BoundingCube Bounds
        {
            get
            {
                // The holes' bounds are merged into the exterior ring's bounds, so holes that
                // reach outside the ring still widen the result.
                BoundingCube baseBounds = base.Bounds;
                for (int i = 0; i < _holes.Count; i++) {
                    BoundingCube holeBounds = _holes[i].Bounds;
                    baseBounds.UpdateBounds(holeBounds);
                }

                return baseBounds;
            }
        }

        /// <summary>
        /// Snaps to grid.
        /// </summary>
        /// <param name="digits">
        /// The number of digits to which the points in the geometry will be rounded off to.
        /// </param>
        public override void RoundGeometry(int digits)
        {
            // Vertices are rounded in place, and the holes are rounded as well.
            foreach (LinePoint linePoint in this) {
                linePoint.RoundGeometry(digits);
            }

            foreach (LineString hole in _holes) {
                hole.RoundGeometry(digits);
            }
        }

        /// <summary>
        /// Determines whether this polygon is valid geometry: not empty and closed.
        /// </summary>
        /// <param name="tolerance"> The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns><c>true</c> if this graphic is valid; otherwise, <c>false</c>.</returns>
        [DelegationMethod]
        public override bool ValidateGeometry(double tolerance) {
            return IsValid(tolerance);
        }

        /// <summary>
        /// Replaces each <see cref="ArcSegment"/> with an approximation of <see cref="LineSegment"/>s - 
        /// linearizes
        /// </summary>
        /// <param name="tolerance">The tolerance - maximum distance between the replaced <see cref="ArcSegment"/> and
        /// the approximation based on <see cref="LineSegment"/>s.</param>
        public override void LinearizeArcs2D(double tolerance)
        {
            base.LinearizeArcs2D(tolerance);
            for(int i = 0; i < _holes.Count; i++)
            {
                // Each hole is linearized with the same tolerance as the exterior ring.
                _holes[i].LinearizeArcs2D(tolerance);
            }
        }
    }
}
