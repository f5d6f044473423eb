/*
 * Converts between the library's geometry objects and the parts of an Oracle Spatial SDO_GEOMETRY:
 * a gtype code, an SDO_POINT coordinate array, an SDO_ELEM_INFO array of (offset, etype,
 * interpretation) triplets and an SDO_ORDINATES array. Reading starts at BuildGeometry, which
 * splits the gtype into dimension and geometry kind and hands the triplets to builders that walk
 * the ordinate runs into LinePoint lists tagged as straight or arc vertices. Writing starts at the
 * public CreateDatabaseValues, which type-tests the geometry and picks an overload. Most overloads
 * fill shared elemInfo and ordinates lists through AddToElementInfoAndOrdinates, taking each
 * part's offset from the lists' current counts, so multi-geometries reuse the single-part
 * encoders. A shared factory instance is created on first use and then kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Exception;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;
using InvalidPolygonGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidPolygonGeometryException;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Spatial
{
    /// <summary>
    /// Provides access to Oracle Spatial geometries. 
    /// </summary>
    public partial class OracleSpatialGeomFactory : GeomFactory
    {
        /// <summary>
        /// Returns the geometry type name "Spatial".
        /// </summary>
        /// <returns>The string "Spatial"</returns>
        public override string GeometryType
        {
            get
            {
                return "Spatial";
            }
        }

        /// <summary>
        /// The shared instance.
        /// </summary>
        private static OracleSpatialGeomFactory SingleInstance;
        /// <summary>
        /// Creates a new factory. The first instance created becomes the shared instance.
        /// </summary>
        public OracleSpatialGeomFactory()
        {
            // CompareExchange stores this object only while SingleInstance is still null, so when
            // several constructors run at once exactly one of them becomes the shared instance and
            // later factories stay ordinary separate objects.
            System.Threading.Interlocked.CompareExchange(ref SingleInstance, this, null);
        }

        /// <summary>
        /// Returns the type name "Oracle".
        /// </summary>
        public override string DatabaseType
        {
            get { return "Oracle"; }
        }

        /// <summary>
        /// Gets the shared factory instance.
        /// </summary>
        public static OracleSpatialGeomFactory Instance
		{
			get
			{
				// The field is read once into a local so that the null test and the returned value
				// refer to the same object.
				OracleSpatialGeomFactory instance = SingleInstance;
				if (instance == null)
				{
					// The constructor registers itself as a side effect. The field is read again
					// afterwards instead of keeping the new object, because another thread may
					// have won the CompareExchange first, and every caller should get that winner.
					new OracleSpatialGeomFactory();
					instance = SingleInstance;
				}
				return instance;
			}
		}

        #region Build from database

        /// <summary>
        /// Builds the database geometry.
        /// </summary>
        internal Geometry BuildGeometry(int gtype, double[] point, int[] elemInfo, double[] ordinates)
        {
            int geodeticType; 
            // The thousands digit is the dimension and the remainder is the geometry kind. For
            // example, gtype 2003 gives dimension 2 and kind 3, and 3001 gives dimension 3 and
            // kind 1. A remainder not matched by any case below reaches the default branch and
            // throws.
            int dimension = Math.DivRem(gtype, 1000, out geodeticType);
            if (dimension != 2 && dimension != 3)
            {
                throw new InvalidGeometryException(string.Format("gtype = {0}", gtype));
            }
            // A null elemInfo is let through here because a point may be stored entirely in
            // SDO_POINT. A non-null array must hold whole triplets, so 7 entries is rejected while
            // 6 entries, meaning two triplets, passes.
            if (elemInfo != null && elemInfo.Length % 3 != 0)
            {
                throw new InvalidGeometryException(string.Format("SDO_ELEM_INFO.Length = {0}", elemInfo.Length));
            }
            switch (geodeticType)
            {
                case GeodeticTypes.Unknown:
                    return this.BuildUnknown(elemInfo, ordinates);
                case GeodeticTypes.Point:
                    return this.BuildPoint(point, elemInfo, ordinates, dimension);
                case GeodeticTypes.LineString:
                    return this.BuildLineString(elemInfo, ordinates, dimension);
                case GeodeticTypes.Polygon:
                    // A polygon made of exactly one triplet whose interpretation is 3 and whose
                    // etype is one of these two is returned as a BoundingCube, not a Polygon. This
                    // mirrors how CreateDatabaseValues writes a 2D BoundingCube. Any other
                    // polygon, including one with several rectangle rings, goes to BuildPolygon.
                    if (elemInfo.Length == 3 && (elemInfo[1] == ElementTypes.Simple2DimBoundingBox || elemInfo[1] == ElementTypes.PlainPolygon)
                        && elemInfo[2] == 3)
                        return this.BuildBoundingBox(elemInfo, ordinates, dimension);
                    else
                        return this.BuildPolygon(elemInfo, ordinates, dimension);
                case GeodeticTypes.Collection:
                    // Each compound kind creates its empty container and passes it to
                    // BuildCompoundGeometry along with the member type matching that container,
                    // then returns the container.
                    Collection collection = new Collection();
                    BuildCompoundGeometry<SimpleGeometry>(collection, elemInfo, ordinates, dimension);
                    return collection;
                case GeodeticTypes.MultiPoint:
                    MultiPoint multiPoint = new MultiPoint();
                    BuildCompoundGeometry<Point>(multiPoint, elemInfo, ordinates, dimension);
                    return multiPoint;
                case GeodeticTypes.MultiLineString:
                    MultiLineString multiLineString = new MultiLineString();
                    BuildCompoundGeometry<LineString>(multiLineString, elemInfo, ordinates, dimension);
                    return multiLineString;
                case GeodeticTypes.MultiPolygon:
                    MultiPolygon multiPolygon = new MultiPolygon();
                    BuildCompoundGeometry<Polygon>(multiPolygon, elemInfo, ordinates, dimension);
                    return multiPolygon;
                // A solid is only accepted in the single-triplet 3D bounding-box form that the
                // BoundingCube writer produces. Every other solid, and every multisolid, throws.
                case GeodeticTypes.Solid:
                    if (elemInfo.Length == 3 && elemInfo[1] == ElementTypes.Simple3DimBoundingBox && elemInfo[2] == 3)
                        return this.BuildBoundingBox(elemInfo, ordinates, dimension);
                    else
                        throw new InvalidGeometryException(string.Format("solid", gtype));
                case GeodeticTypes.MultiSolid:
                    throw new InvalidGeometryException(string.Format("multisolid", gtype));
                default:
                    throw new InvalidGeometryException(string.Format("gtype = {0}", gtype));
            }
        }

        /// <summary>
        /// Builds the unknown geometry.
        /// </summary>
        public Unknown BuildUnknown(int[] elemInfo, double[] ordinates)
        {
            // check triplet length
            if (elemInfo.Length != 3)
            {
                // An unknown geometry must consist of exactly one triplet. Any other count throws
                // before the triplet is decoded.
                throw new InvalidGeometryException(string.Format("unknown geometry, SDO_ELEM_INFO.Length = {0}", elemInfo.Length));
            }

            // decode triplet
            int startingOffset = elemInfo[0] - 1;
            // The etype must be None. The interpretation is kept as it is, so that writing the
            // Unknown back with AddToElementInfoAndOrdinates restores the same triplet.
            int elementType = elemInfo[1];
            if (elementType != ElementTypes.None)
            {
                throw new InvalidGeometryException(string.Format("unknown geometry, etype = {0}", elemInfo[1]));
            }
            int interpretation = elemInfo[2];

            // get ordinates
            double[] ordinatesUsed = ordinates;
            // The 1-based offset has already been turned into a 0-based index. An offset of 1
            // gives index 0, and in that case the caller's array is handed to Unknown as it is.
            // Any later start copies only the tail. For example, offset 3 over 5 ordinates gives
            // index 2, and the 3 values at indices 2 to 4 are copied.
            if (startingOffset > 0)
            {
                ordinatesUsed = new double[ordinates.Length - startingOffset];
                for (int i = ordinatesUsed.Length - 1; i >= 0; i--)
                {
                    ordinatesUsed[i] = ordinates[startingOffset + i];
                }
            }

            // build unknown
            return new Unknown(interpretation, ordinatesUsed);
        }

        /// <summary>
        /// Builds a point. The geometry type is already known (we know we are constructing a point, after all. However,
        /// one of SDO_POINT or SDO_ORDINATES is required, depending on if the database stores the point in the
        /// element info and ordinates or in SDO_POINT.
        /// </summary>
        private Point BuildPoint(double[] point, int[] elemInfo, double[] ordinates, int dim)
        {
            // A point can be stored in two ways. If element info is present, the coordinates come
            // from SDO_ORDINATES through one triplet. Otherwise they come from the SDO_POINT
            // array, which is the form CreateDatabaseValues writes for a single point.
            if (elemInfo != null && elemInfo.Length != 0)
            {
                // Point stored in SDO_ELEM_INFO and SDO_ORDINATES
                if (elemInfo.Length != 3) // should have exactly one triplet
                {
                    throw new InvalidPointGeometryException(string.Format("SDO_ELEM_INFO.Length = {0}", elemInfo.Length));
                }
                // The triplet must be (offset, Point etype, 1), which is exactly what
                // AddToElementInfoAndOrdinates writes for a point inside a multi-geometry.
                int startingOffset = elemInfo[0] - 1;
                if (elemInfo[1] != ElementTypes.Point)
                {
                    throw new InvalidPointGeometryException(string.Format("etype = {0}", elemInfo[1]));
                }
                if (elemInfo[2] != 1)
                {
                    throw new InvalidPointGeometryException(string.Format("interpretation = {0}", elemInfo[2]));
                }
                switch (dim)
                {
                    case 2:
                        // A 2D point gets a Z of 0. For example, triplet (1, Point, 1) over
                        // ordinates {10, 20} gives Point(10, 20, 0).
                        return new Point(ordinates[startingOffset], ordinates[startingOffset + 1], 0);
                    case 3:
                        return new Point(ordinates[startingOffset], ordinates[startingOffset + 1], ordinates[startingOffset + 2]);
                    default: // shouldn't be possible
                        throw new InvalidPointGeometryException(string.Format("dimensions = {0}", dim));
                }
            }
            else
            {
                // Point stored in SDO_POINT
                if (point == null || point.Length != dim)
                {
                    // The SDO_POINT array must exist and hold exactly as many values as the
                    // dimension from the gtype, so a 3-value array with a 2D gtype is rejected.
                    throw new InvalidPointGeometryException(string.Format("dimensions = {0}, point coordinates: {1}", dim, point == null ? 0 : point.Length));
                }
                switch (dim)
                {
                    case 2:
                        return new Point(point[0], point[1], 0);
                    case 3:
                        return new Point(point[0], point[1], point[2]);
                    default: // shouldn't be possible
                        throw new InvalidPointGeometryException(string.Format("dimensions = {0}", dim));
                }
            }
        }

        /// <summary>
        /// Builds a linestring (polyline). The geometry type is already known (we know we are constructing a 
        /// linestring, after all. However, SDO_ELEM_INFO is required to break it up correctly.
        /// </summary>
        private LineString BuildLineString(int[] elemInfo, double[] ordinates, int dim)
        {
            // The capacity is only an estimate of the vertex count, taken as the number of
            // ordinates divided by the dimension.
            List<LinePoint> vertices = new List<LinePoint>(ordinates.Length / dim);
            // Empty element info yields an empty LineString. A non-empty array is decoded from its
            // first triplet, and compound etypes are allowed only at this top level.
            if (elemInfo.Length != 0)
            {
                // process all triplets
                int offsetInTriplets = AddLineStringVertices(elemInfo, ordinates, dim, vertices, 0, true);
                // Every triplet must be used by one element, possibly a compound one. For example,
                // two plain linestring triplets (6 entries) return 3 from the first call and are
                // rejected, because one LineString cannot hold two separate parts.
                if (offsetInTriplets < elemInfo.Length)
                {
                    throw new InvalidLineStringGeometryException(string.Format("only used {0} of {1} SDO_ELEM_INFO entries", offsetInTriplets, elemInfo.Length));
                }
            }
            return new LineString(vertices);
        }

        /// <summary>
        /// Adds the vertices describing a linestring (polyline) or outer ring of a polygon.
        /// </summary>
        private int AddLineStringVertices(int[] elemInfo, double[] ordinates, int dim, List<LinePoint> vertices,
            int tripletStart, bool allowCompound)
        {
            // Read the triplets starting at the given offset
            int startingOffset = elemInfo[tripletStart++] - 1; // - 1 converts to 0-based position of first ordinate
            // Each read advances tripletStart, so on return it points just past the triplets used.
            // Callers use this returned index to continue or to check what is left.
            int elementType = elemInfo[tripletStart++];
            int interpretation = elemInfo[tripletStart++];

            // Handles either one plain run of straight or arc vertices, or a compound header
            // followed by its subelement triplets. Any other etype throws.
            switch (elementType)
            {
                case ElementTypes.LineString:
                    // A run ends where the next triplet's ordinates begin, or at the end of the
                    // array for the last triplet. For a compound element, the vertex shared by two
                    // subelements is therefore read only once, as the first vertex of the later
                    // run.
                    int nextStartOffset = tripletStart < elemInfo.Length ? elemInfo[tripletStart] - 1 : ordinates.Length; // - 1 converts to 0-based position of first ordinate
                    switch (interpretation)
                    {
                        // Interpretation 1 is read as straight segments and interpretation 2 as
                        // circular arcs. Any other interpretation throws.
                        case 1:
                            AddLinePointsStraight(vertices, ordinates, dim, startingOffset, nextStartOffset);
                            break;
                        case 2:
                            AddLinePointsArcs(vertices, ordinates, dim, startingOffset, nextStartOffset);
                            break;
                        default:
                            throw new InvalidLineStringGeometryException(string.Format("interpretation = {0}", interpretation));
                    }
                    break;
                case ElementTypes.CompoundLineString:
                    if (!allowCompound)
                    {
                        throw new InvalidLineStringGeometryException("unexpected compound etype");
                    }
                    // For a compound header, the interpretation is the number of subelement
                    // triplets that follow. Each recursive call uses one triplet and returns the
                    // next index. Passing false makes a nested compound header throw.
                    for (int i = 0; i < interpretation; i++)
                    {
                        tripletStart = AddLineStringVertices(elemInfo, ordinates, dim, vertices, tripletStart, false);
                    }
                    break;
                default:
                    throw new InvalidLineStringGeometryException(string.Format("etype = {0}", elementType));
            }
            return tripletStart;
        }

        /// <summary>
        /// Adds the vertices from the given linestring. Only makes sense in a restricted context, when the coordinates
        /// encode a single linestring or polygon ring.
        /// </summary>
        private void AddLinePointsStraight(List<LinePoint> vertices, double[] ordinates, int dim, int startOffset, int nextStartOffset)
        {
            // if previous linepoint is an arc middle point, then the first coordinate of the following segment is an 
            // arc end point (since the end point of the preceding arc is the starting point of this linear segment).
            if (vertices.Count > 0)
            {
                // If the previous run was an arc run that ended on a midpoint, this run's first
                // coordinate closes that arc. For example, an arc subelement P1, P2, P3 followed
                // by a straight run starting at P3 gives ArcBegin P1, ArcMidpoint P2, then ArcEnd
                // P3, and then Straight vertices.
                LinePoint prev = vertices[vertices.Count - 1];
                if (prev.Interpretation == Interpretations.ArcMidpoint)
                {
                    double x, y, z;
                    startOffset = ReadCoordinates(startOffset, ordinates, dim, out x, out y, out z);
                    LinePoint cap = new LinePoint(x, y, z, Interpretations.ArcEnd);
                    vertices.Add(cap);
                }
            }

            // then all the straight vertices are added. 
            while (startOffset < nextStartOffset)
            {
                double x, y, z;
                // Reads whole points until the end of the run, so a run length that is a multiple
                // of dim gives one vertex per point.
                startOffset = ReadCoordinates(startOffset, ordinates, dim, out x, out y, out z);
                LinePoint p = new LinePoint(x, y, z, Interpretations.Straight);
                vertices.Add(p);
            }
        }

        /// <summary>
        /// Adds the vertices from the given linestring. Only makes sense in a restricted context, when the coordinates
        /// encode a single linestring or polygon ring.
        /// </summary>
        private void AddLinePointsArcs(List<LinePoint> vertices, double[] ordinates, int dim, int startOffset, int nextStartOffset)
        {
            // If there's an even number of data points, they are all arc start / arc middle pairs. If there's an odd
            // number, then the last one is an ArcEnd, and it is added separately.
            int numDataPoints = (nextStartOffset - startOffset) / dim;
            // Points are emitted as ArcBegin/ArcMidpoint pairs. An odd count means one last point
            // is left to serve as the ArcEnd.
            bool hasOddDataPoints = (numDataPoints & 1) != 0;
            // Lowering the loop limit stops the pair loop before the last point. In 2D, with three
            // points from index 0, the limit of 6 becomes 3. One pair is read, ending at index 4,
            // and the point at 4 and 5 becomes the ArcEnd. Because each pair step moves at least 4
            // ordinates, the loop stops in time in 3D as well.
            if (hasOddDataPoints)
                nextStartOffset -= 3;

            // An even count, as in an arc subelement whose end point belongs to the next run,
            // leaves the last vertex as an ArcMidpoint. AddLinePointsStraight then turns the next
            // run's first point into the ArcEnd.
            while (startOffset < nextStartOffset)
            {
                // the arc points are added as pairs
                double x, y, z;
                startOffset = ReadCoordinates(startOffset, ordinates, dim, out x, out y, out z);
                LinePoint p = new LinePoint(x, y, z, Interpretations.ArcBegin);
                vertices.Add(p);
                
                startOffset = ReadCoordinates(startOffset, ordinates, dim, out x, out y, out z);
                p = new LinePoint(x, y, z, Interpretations.ArcMidpoint);
                vertices.Add(p);
            }

            if (hasOddDataPoints)
            {
                double x, y, z;
                startOffset = ReadCoordinates(startOffset, ordinates, dim, out x, out y, out z);
                LinePoint p = new LinePoint(x, y, z, Interpretations.ArcEnd);
                vertices.Add(p);
            }
        }

        /// <summary>
        /// Reads the (x, y, z) coordinates from the position given in the offset. 
        /// </summary>
        private int ReadCoordinates(int offset, double[] ordinates, int dim, out double x, out double y, out double z)
        {
            // Returns the index just after the point read. A 2D point advances the index by 2 and
            // gets Z = 0, and a 3D point advances it by 3.
            x = ordinates[offset++];
            y = ordinates[offset++];
            z = dim == 2 ? 0 : ordinates[offset++];
            return offset;
        }

        /// <summary>
        /// Builds a polygon. The geometry type is already known (we know we are constructing a polygon, after all. However,
        /// SDO_ELEM_INFO is required to break it up correctly. 
        /// </summary>
        private Polygon BuildPolygon(int[] elemInfo, double[] ordinates, int dim)
        {
            // Empty element info leaves the result null, so a polygon with no triplets is returned
            // as null rather than as an empty Polygon.
            Polygon result = null;

            // process all triplets, starting with the outer ring
            if (elemInfo.Length != 0)
            {
                List<LinePoint> vertices = new List<LinePoint>(ordinates.Length / dim);
                // The first element, which may be compound, is always taken as the exterior ring.
                // Passing true makes the etype check require thousands digit 1 or none.
                int offsetInTriplets = AddPolygonVertices(elemInfo, ordinates, dim, vertices, 0, true);
                result = new Polygon(vertices);

                // see if there are any holes
                while (offsetInTriplets < elemInfo.Length)
                {
                    // Each remaining element becomes a hole with its own vertex list, and the
                    // etype check now requires thousands digit 2 or none.
                    vertices = new List<LinePoint>();
                    offsetInTriplets = AddPolygonVertices(elemInfo, ordinates, dim, vertices, offsetInTriplets, false);
                    Polygon hole = new Polygon(vertices);
                    // The hole is added with AddHoleUnsafe, and no check of how the hole relates
                    // to the exterior ring is made in this method.
                    result.AddHoleUnsafe(hole);
                }
            }

            // The returned polygon carries the exterior ring and any holes, or is null when there
            // were no triplets.
            return result;
        }

        /// <summary>
        /// Adds the vertices describing a polygon.
        /// </summary>
        private int AddPolygonVertices(int[] elemInfo, double[] ordinates, int dim, List<LinePoint> vertices,
            int tripletStart, bool outerRing)
        {
            // Read the triplets starting at the given offset
            int startingOffset = elemInfo[tripletStart++] - 1; // - 1 converts to 0-based position of first ordinate
            // Each read moves tripletStart forward, so the method returns the index of the first
            // triplet it did not use.
            int elementType = elemInfo[tripletStart++];
            int interpretation = elemInfo[tripletStart++];

            // the thousands of the etype tell exterior (1) or interior (2) ring
            int rem;
            // Splits a ring etype such as 1003 into 1 (exterior) and 3 (ring kind), or 2005 into 2
            // (interior) and 5. A bare etype with no thousands digit is accepted for either role.
            int complex = Math.DivRem(elementType, 1000, out rem);
            if (complex != 0)
            {
                // A thousands digit that contradicts the ring's role throws, for example 2003
                // given as the first ring or 1003 given as a hole.
                if (outerRing ? complex != 1 : complex != 2)
                {
                    throw new InvalidPolygonGeometryException(string.Format("Unexpected etype {0} for {1}.", elementType, outerRing ? "outer ring" : "inner ring"));
                }
            }

            switch (rem)
            {
                case ElementTypes.Polygon:
                    // A ring ends where the next triplet's ordinates begin, or at the end of the
                    // array, just as for linestrings.
                    int nextStartOffset = tripletStart < elemInfo.Length ? elemInfo[tripletStart] - 1 : ordinates.Length; // - 1 converts to 0-based position of first ordinate
                    double x, y, z;
                    LinePoint pt1, pt2, pt3, pt4;
                    switch (interpretation)
                    {
                        case 1:
                            AddLinePointsStraight(vertices, ordinates, dim, startingOffset, nextStartOffset);
                            break;
                        case 2:
                            AddLinePointsArcs(vertices, ordinates, dim, startingOffset, nextStartOffset);
                            break;
                        case 3:
                            // An optimized rectangle must be 2D and stored as exactly two points,
                            // which is four ordinates.
                            if (dim != 2)
                            {
                                throw new InvalidPolygonGeometryException(string.Format("Optimized rectangle interpretation but {0} dimensions.", dim));
                            }
                            if (startingOffset + dim * 2 != nextStartOffset)
                            {
                                throw new InvalidPolygonGeometryException(string.Format("Optimized rectangle interpretation but {0} ordinates.", nextStartOffset - startingOffset));
                            }
                            // The two stored points are opposite corners. The other two corners
                            // are built by swapping the X and Y values between them. For example,
                            // corners (0,0) and (2,1) give (2,0) and (0,1).
                            startingOffset = ReadCoordinates(startingOffset, ordinates, dim, out x, out y, out z);
                            pt1 = new LinePoint(x, y, z, Interpretations.Straight);
                            startingOffset = ReadCoordinates(startingOffset, ordinates, dim, out x, out y, out z);
                            pt3 = new LinePoint(x, y, z, Interpretations.Straight);
                            pt2 = new LinePoint(pt3.X, pt1.Y, 0, Interpretations.Straight);
                            pt4 = new LinePoint(pt1.X, pt3.Y, 0, Interpretations.Straight);


                            // The vertex order runs the opposite way for holes. With the corners
                            // (0,0) and (2,1), an exterior ring becomes (0,0), (2,0), (2,1),
                            // (0,1), (0,0), and a hole uses (0,1) before (2,0). The first corner
                            // is repeated at the end to close the ring.
                            vertices.Add(pt1);
                            vertices.Add(outerRing ? pt2 : pt4);
                            vertices.Add(pt3);
                            vertices.Add(outerRing ? pt4 : pt2);
                            vertices.Add(pt1);
                            break;
                        case 4:
                            // A circle must be 2D and stored as exactly three points on the
                            // circle, which is six ordinates.
                            if (dim != 2)
                            {
                                throw new InvalidPolygonGeometryException(string.Format("Circle interpretation but {0} dimensions.", dim));
                            }
                            if (startingOffset + dim * 3 != nextStartOffset)
                            {
                                throw new InvalidPolygonGeometryException(string.Format("Circle interpretation but {0} ordinates.", nextStartOffset - startingOffset));
                            }
                            // The three points are read as the start, midpoint and end of a first
                            // arc. The third point is tagged ArcBegin because it also starts the
                            // second arc that completes the circle.
                            startingOffset = ReadCoordinates(startingOffset, ordinates, dim, out x, out y, out z);
                            pt1 = new LinePoint(x, y, z, Interpretations.ArcBegin);
                            startingOffset = ReadCoordinates(startingOffset, ordinates, dim, out x, out y, out z);
                            pt2 = new LinePoint(x, y, z, Interpretations.ArcMidpoint);
                            startingOffset = ReadCoordinates(startingOffset, ordinates, dim, out x, out y, out z);
                            pt3 = new LinePoint(x, y, z, Interpretations.ArcBegin);
                            LinePoint cep; // close end point
                            
                            // The circle through the three points supplies the center. pt4 is
                            // built from the center and the vector running from pt2 to that
                            // center, and it serves as the second arc's midpoint.
                            Point2D pt2Flat = pt2.ToPoint2D();
                            ArcSegment2D arcSegment = new ArcSegment2D(pt1.ToPoint2D(), pt2Flat, pt3.ToPoint2D());
                            Vector2D directionToCenter = new Vector2D(pt2Flat, arcSegment.Circle.Center);
                            Point2D oppositePoint = new Point2D(arcSegment.Circle.Center, directionToCenter);
                            // The closing vertex copies pt1's coordinates as an ArcEnd, so the
                            // ring has five vertices: begin, midpoint, begin, midpoint, end.
                            pt4 = new LinePoint(oppositePoint.X, oppositePoint.Y, pt1.Z, Interpretations.ArcMidpoint);
                            cep = new LinePoint(pt1.X, pt1.Y, pt1.Z, Interpretations.ArcEnd);

                            // The midpoints are swapped when the arc's Clockwise flag equals
                            // outerRing. As a result, exterior rings are written with arcs whose
                            // Clockwise flag is false, and holes with arcs whose flag is true.
                            if (arcSegment.Clockwise == outerRing)
                            {
                                LinePoint temp = pt2;
                                pt2 = pt4;
                                pt4 = temp;
                            }

                            vertices.Add(pt1);
                            vertices.Add(pt2);
                            vertices.Add(pt3);
                            vertices.Add(pt4);
                            vertices.Add(cep);
                            break;
                        default:
                            throw new InvalidPolygonGeometryException(string.Format("interpretation = {0}", interpretation));
                    }
                    break;
                case ElementTypes.CompoundPolygon:
                    // A compound ring is read like a compound linestring. The interpretation is
                    // the number of subelement triplets, each decoded as a straight or arc run,
                    // and nested compounds are refused.
                    for (int i = 0; i < interpretation; i++)
                    {
                        tripletStart = AddLineStringVertices(elemInfo, ordinates, dim, vertices, tripletStart, false);
                    }
                    break;
                default:
                    // Any ring etype other than a plain or compound polygon throws.
                    throw new InvalidPointGeometryException(string.Format("etype = {0}", elementType));
            }
            return tripletStart;
        }

        /// <summary>
        /// Builds a bounding box.
        /// </summary>
        /// <remarks>
        /// This is just a special case of BuildPolygon, with a single element info triplet and returning
        /// a BoundingCube, not a polygon.
        /// </remarks>
        private BoundingCube BuildBoundingBox(int[] elemInfo, double[] ordinates, int dim)
        {
            // validate arguments
            if (elemInfo.Length != 3 || elemInfo[2] != 3)
            {
                // Only single-triplet rectangle input is accepted. BuildGeometry already checks
                // this before calling, so the guard covers other callers.
                throw new ArgumentException("BuildBoundingBox called with a non-bounding-box geometry.");
            }

            // The offset is converted from 1-based to 0-based, so offset 1 reads from the start of
            // the ordinate array.
            int startingOffset = elemInfo[0] - 1;
            switch (elemInfo[1])
            {
                // For 2D, four ordinates are read in the order the BoundingCube writer stores
                // them: MinX, MinY, MaxX, MaxY. The etype must match the dimension from the gtype.
                case ElementTypes.PlainPolygon:
                case ElementTypes.Simple2DimBoundingBox:
                    if (dim != 2)
                    {
                        throw new InvalidGeometryException(string.Format("dim={0} but etype={1}", dim, elemInfo[1]));
                    }
                    return new BoundingCube(ordinates[startingOffset], ordinates[startingOffset + 1],
                        ordinates[startingOffset + 2], ordinates[startingOffset + 3]);
                // For 3D, six ordinates are read in the writer's order: MinX, MinY, MinZ, MaxX,
                // MaxY, MaxZ.
                case ElementTypes.Simple3DimBoundingBox:
                    if (dim != 3)
                    {
                        throw new InvalidGeometryException(string.Format("dim={0} but etype={1}", dim, elemInfo[1]));
                    }
                    return new BoundingCube(ordinates[startingOffset], ordinates[startingOffset + 1],
                        ordinates[startingOffset + 2], ordinates[startingOffset + 3],
                        ordinates[startingOffset + 4], ordinates[startingOffset + 5]);
                default:
                    throw new InvalidGeometryException(string.Format("etype={0}", elemInfo[1]));
            }
        }
        #endregion

        #region Building the database data

        /// <summary>
        /// Creates a database data for the geometry.
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system to use.</param>
        /// <param name="numberOfDimensions">Number of dimensions.</param>
        /// <param name="geometry">GeoFramework geometry to build from.</param>
        public override DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, 
            int numberOfDimensions, Geometry geometry)
        {
            // The coordinate system's Id becomes the SRID, and 0 is used when no coordinate system
            // is given.
            int srid = coordinateSystem == null ? 0 : (int)coordinateSystem.Id;

            // A null geometry is encoded as values carrying only the SRID.
            if (geometry == null)
            {
                return new OracleSpatialDatabaseValues(srid);
            }

            // Simple geometries are sent to their single-part encoders. Polygon is tested ahead of
            // LineString, so an object that would pass both tests is written as a polygon.
            if (geometry is SimpleGeometry)
            {
                var point = geometry as Point;
                if (point != null)
                {
                    var point1 = point;
                    return CreateDatabaseValues(srid, numberOfDimensions, point1);
                }

                var polygon = geometry as Polygon;
                if (polygon != null)
                {
                    var poly = polygon;
                    return CreateDatabaseValues(srid, numberOfDimensions, poly);
                }

                var lineString = geometry as LineString;
                if (lineString != null)
                {
                    var line = lineString;
                    return CreateDatabaseValues(srid, numberOfDimensions, line);
                }

                var unknown = geometry as Unknown;
                if (unknown != null)
                {
                    var unknown1 = unknown;
                    return CreateDatabaseValues(srid, numberOfDimensions, unknown1);
                }
                // Any simple geometry other than a point, polygon, linestring or unknown throws.
                throw new NotImplementedException();
            }

            // A BoundingCube is written as a rectangle element, which BuildGeometry reads back as
            // a BoundingCube.
            var boundingCube = geometry as BoundingCube;
            if (boundingCube != null)
            {
                BoundingCube cp = boundingCube;
                return CreateDatabaseValues(srid, numberOfDimensions, cp);
            }

            // Every multi-geometry and collection goes through the one generic encoder. Only the
            // base gtype kind passed to it differs.
            var multiPoint = geometry as MultiPoint;
            if (multiPoint != null)
            {
                MultiPoint mp = multiPoint;
                return CreateDatabaseValues(srid, numberOfDimensions, GeodeticTypes.MultiPoint, mp);
            }

            var multiLineString = geometry as MultiLineString;
            if (multiLineString != null)
            {
                MultiLineString mln = multiLineString;
                return CreateDatabaseValues(srid, numberOfDimensions, GeodeticTypes.MultiLineString, mln);
            }

            var multiPolygon = geometry as MultiPolygon;
            if (multiPolygon != null)
            {
                MultiPolygon mpy = multiPolygon;
                return CreateDatabaseValues(srid, numberOfDimensions, GeodeticTypes.MultiPolygon, mpy);
            }

            var collection = geometry as Collection;
            if (collection != null)
            {
                Collection mpy = collection;
                return CreateDatabaseValues(srid, numberOfDimensions, GeodeticTypes.Collection, mpy);
            }

            // Any other geometry type throws.
            throw new NotImplementedException();
        }

        #region Build SDO_POINT

        /// <summary>
        /// Builds according to Oracle's SDO_POINT_TYPE definition:
        /// <code>
        ///     SDO_POINT_TYPE (
        ///           X NUMBER,
        ///           Y NUMBER,
        ///           Z NUMBER)
        /// </code>
        /// </summary>
        private OracleSpatialDatabaseValues CreateDatabaseValues(int srid, int noDimensions, Point point)
        {
            int gtype;
            double[] pointCoords;

            // Single points use the SDO_POINT form with no element info or ordinates, which
            // BuildPoint reads through its second branch. Only 2 or 3 dimensions are accepted.
            switch (noDimensions)
            {
                case 2:
                    gtype = GeodeticTypes.Point2D;
                    pointCoords = new double[] { point.X, point.Y };
                    break;
                case 3:
                    gtype = GeodeticTypes.Point3D;
                    pointCoords = new double[] { point.X, point.Y, point.Z };
                    break;
                default:
                    throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            } 
            // Element info and ordinates are passed as null, so the stored geometry carries only
            // the gtype, SRID and point array.
            return new OracleSpatialDatabaseValues(srid, gtype, pointCoords, null, null);
        }

        /// <summary>
        /// Adds the SDO_ELEM_INFO and SDO_ORDINATES according to Oracle's documentation.
        /// </summary>
        private void AddToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions, Point point)
        {
            if (noDimensions != 2 && noDimensions != 3)
            {
                throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            }

            // The 1-based offset points to the first ordinate this point will add. For example,
            // after one 2D point has already been appended, the next point gets offset 3.
            int offset = ordinates.Count + 1;
            elemInfo.Add(offset);
            elemInfo.Add(ElementTypes.Point);
            // Interpretation 1 is the value BuildPoint checks for when it reads a point from
            // element info.
            elemInfo.Add(1);
            ordinates.Add(point.X);
            ordinates.Add(point.Y);
            if (noDimensions == 3)
            {
                ordinates.Add(point.Z);
            }
        }
        #endregion

        #region Build SDO_ELEM_INFO and SDO_ORDINATES from a GeoFramework LineString

        /// <summary>
        /// Builds according to Oracle Spatial's SDO_ELEM_INFO and SDO_ORDINATES structures.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
		public virtual DatabaseValues CreateDatabaseValues(int srid, int noDimensions, LineString line)
        {
            // The gtype is the dimension times 1000 plus the LineString kind. The element info and
            // ordinates are built by the shared encoder.
            int gtype = noDimensions * 1000 + GeodeticTypes.LineString;
            List<int> elemInfo = new List<int>();
            List<double> ordinates = new List<double>();
            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, line);
            return new OracleSpatialDatabaseValues(srid, gtype, null, elemInfo.ToArray(), ordinates.ToArray());
        }

        private void AddToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions, LineString line)
        {
            if (noDimensions != 2 && noDimensions != 3)
            {
                throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            }

            int offset = ordinates.Count + 1;
            // The line is split into runs of straight or arc vertices. Each run is stored in
            // offsets as an (ordinate offset, interpretation) pair, and the first vertex decides
            // the first run's mode.
            bool simpleCurve = line[0].Interpretation == Interpretations.ArcBegin;
            List<int> offsets = new List<int>();
            offsets.Add(offset);
            offsets.Add(simpleCurve ? ElementInterpretations.SimpleCurve : ElementInterpretations.StraightLineString);
            int pos = 0;
            // The loop stops one vertex short, because the last vertex is checked against the
            // final mode and written separately below.
            int count = line.Count - 1; // last point is a special case, because we need to add its coordinates
            while (pos < count)
            {
                LinePoint point = line[pos];
                bool nextIsArc = point.Interpretation == Interpretations.ArcBegin;
                // A new run starts whenever the current vertex's ArcBegin tag differs from the
                // current mode. For a 2D line Straight, Straight, ArcBegin, ArcMidpoint, ArcEnd
                // with offset 1, this gives the runs (1, straight) and (5, curve).
                if (nextIsArc != simpleCurve)
                {
                    // need to add ELEM_INFO entry
                    simpleCurve = nextIsArc;
                    // Each earlier vertex has added noDimensions ordinates. So the run starting at
                    // vertex pos begins pos times noDimensions past the element's own 1-based
                    // offset.
                    offsets.Add(pos * noDimensions + offset);
                    offsets.Add(simpleCurve ? ElementInterpretations.SimpleCurve : ElementInterpretations.StraightLineString);
                }

                // A midpoint that appears outside an arc run throws, and the exception carries the
                // vertex position.
                if (!simpleCurve && point.Interpretation == Interpretations.ArcMidpoint)
                {
                    throw new IMException(IMExceptionType.IllegalLineStringGeometry, pos.ToString());
                }

                ordinates.Add(point.X);
                ordinates.Add(point.Y);
                if (noDimensions == 3)
                {
                    ordinates.Add(point.Z);
                }
                pos++; // next linepoint

                // Each ArcStart is followed by an ArcMiddle
                if (simpleCurve)
                {
                    // In arc mode, each ArcBegin must be followed directly by an ArcMidpoint,
                    // which is written right after it. Otherwise the method throws.
                    point = line[pos++];

                    // we don't need to encode this, since every second point in a circular arc is encoded
                    // using ElementInterpretations.SimpleCurve
                    if (point.Interpretation != Interpretations.ArcMidpoint)
                    {
                        throw new IMException(IMExceptionType.IllegalLineStringGeometry, pos.ToString());
                    }

                    ordinates.Add(point.X);
                    ordinates.Add(point.Y);
                    if (noDimensions == 3)
                    {
                        ordinates.Add(point.Z);
                    }
                }
            }

            // if simpleCurve, then the last point is an ArcEnd,
            // otherwise it is a straight point.
            if (line.Count > 0)
            {
                // The last vertex must be an ArcEnd if the last run is an arc run, and Straight
                // otherwise. In the earlier example, the final ArcEnd makes the curve run hold
                // three points, which BuildLineString reads back as ArcBegin, ArcMidpoint and
                // ArcEnd.
                LinePoint point = line[count];
                if (point.Interpretation != (simpleCurve ? Interpretations.ArcEnd : Interpretations.Straight))
                {
                    throw new IMException(IMExceptionType.IllegalLineStringGeometry, count.ToString());
                }
                ordinates.Add(point.X);
                ordinates.Add(point.Y);
                if (noDimensions == 3)
                {
                    ordinates.Add(point.Z);
                }
            }

            // now build elem info
            int info = offsets.Count >> 1;
            // With more than one run, a compound header (offset, CompoundLineString, run count)
            // comes first. The example gives (1, compound, 2), then (1, LineString, straight) and
            // (5, LineString, curve).
            if (info > 1) // if it is 1, then there's just a simple linestring
            {
                elemInfo.Add(offset);
                elemInfo.Add(ElementTypes.CompoundLineString);
                elemInfo.Add(info);
            }
            pos = 0;
            count = offsets.Count;
            // Each run becomes one LineString triplet whose interpretation is the stored straight
            // or curve code.
            while (pos < count)
            {
                elemInfo.Add(offsets[pos++]);
                elemInfo.Add(ElementTypes.LineString);
                elemInfo.Add(offsets[pos++]);
            }
        }

        #endregion

        #region Build SDO_ELEM_INFO and SDO_ORDINATES from a GeoFramework Polygon

        /// <summary>
        /// Builds according to Oracle Spatial's SDO_ELEM_INFO and SDO_ORDINATES structures.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        public virtual DatabaseValues CreateDatabaseValues(int srid, int noDimensions, Polygon poly)
        {
            // The gtype is the dimension times 1000 plus the Polygon kind, and the rings are then
            // appended into the same two lists.
            int gtype = noDimensions * 1000 + GeodeticTypes.Polygon;
            List<int> elemInfo = new List<int>();
            List<double> ordinates = new List<double>();
            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, poly);
            return new OracleSpatialDatabaseValues(srid, gtype, null, elemInfo.ToArray(), ordinates.ToArray());
        }

        private void AddToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions,
            Polygon poly)
        {
            if (noDimensions != 2 && noDimensions != 3)
            {
                throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            }

            // Adding 1000 or 2000 to the ring's etype marks it as exterior or interior.
            // AddPolygonVertices checks this with its thousands-digit test when reading.
            AddRingToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, 1000, poly); // exterior ring
            
            // Holes follow the exterior ring in hole order, each appended after the ordinates
            // already written.
            int numHoles = poly.HolesCount;
            for (int i = 0; i < numHoles; i++)
            {
                AddRingToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, 2000, poly.GetHoleAt(i)); // interior ring
            }
        }

        /// <summary>
        /// Adds a ring, using the geometry data from the LineString and whether it is an internal or external ring.
        /// </summary>
        private void AddRingToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions, int innerOuter, Polygon poly)
        {
            // The index is the etype slot of the first triplet the linestring encoder is about to
            // append. That triplet is either the single run triplet or the compound header.
            int offset = elemInfo.Count + 1; // this offset points at the elementType in the triplet being added now
            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, (LineString)poly);
            // now pointer to elementType is filled. Just override:
            switch (elemInfo[offset])
            {
                // Only that first etype is rewritten, for example LineString to 1003 or 2003. The
                // subelement triplets after a compound header keep the LineString etype, which is
                // what the reader's compound branch decodes.
                case ElementTypes.LineString:
                    elemInfo[offset] = innerOuter + ElementTypes.Polygon;
                    break;
                case ElementTypes.CompoundLineString:
                    elemInfo[offset] = innerOuter + ElementTypes.CompoundPolygon;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion

        #region Build BoundingBox

        /// <summary>
        /// A 2D box is tagged with the 2D polygon gtype and a 3D box with the 3D solid gtype.
        /// BuildGeometry routes both back to BuildBoundingBox.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        private OracleSpatialDatabaseValues CreateDatabaseValues(int srid, int noDimensions, BoundingCube cube)
        {
            int gtype;
            switch (noDimensions)
            {
                case 2:
                    gtype = GeodeticTypes.Polygon2D;
                    break;
                case 3:
                    gtype = GeodeticTypes.Solid3D;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            }

            // The box is always the only element, so the fresh lists start empty.
            List<int> elemInfo = new List<int>();
            List<double> ordinates = new List<double>();
            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, cube);
            return new OracleSpatialDatabaseValues(srid, gtype, null, elemInfo.ToArray(), ordinates.ToArray());
        }

        private void AddToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions,
            BoundingCube cube)
        {
            // Base information
            if (noDimensions == 2)
            {
                // The box is written as one triplet with the rectangle interpretation. The 2D
                // ordinate order is MinX, MinY, MaxX, MaxY.
                elemInfo.Add(OffsetInCoordinates.FirstSet);
                elemInfo.Add(ElementTypes.Simple2DimBoundingBox);
                elemInfo.Add(ElementInterpretations.Rectangle);
                // Infinite bounds are written as NaN, so an unbounded side comes back from
                // BuildBoundingBox as NaN rather than infinity.
                ordinates.Add(double.IsInfinity(cube.MinX) ? double.NaN : cube.MinX);
                ordinates.Add(double.IsInfinity(cube.MinY) ? double.NaN : cube.MinY);
                ordinates.Add(double.IsInfinity(cube.MaxX) ? double.NaN : cube.MaxX);
                ordinates.Add(double.IsInfinity(cube.MaxY) ? double.NaN : cube.MaxY);
            }
            else if (noDimensions == 3)
            {
                elemInfo.Add(OffsetInCoordinates.FirstSet);
                elemInfo.Add(ElementTypes.Simple3DimBoundingBox);
                elemInfo.Add(ElementInterpretations.Rectangle);
                ordinates.Add(double.IsInfinity(cube.MinX) ? double.NaN : cube.MinX);
                ordinates.Add(double.IsInfinity(cube.MinY) ? double.NaN : cube.MinY);
                ordinates.Add(double.IsInfinity(cube.MinZ) ? double.NaN : cube.MinZ);
                ordinates.Add(double.IsInfinity(cube.MaxX) ? double.NaN : cube.MaxX);
                ordinates.Add(double.IsInfinity(cube.MaxY) ? double.NaN : cube.MaxY);
                ordinates.Add(double.IsInfinity(cube.MaxZ) ? double.NaN : cube.MaxZ);
            }
            else
            {
                throw new ArgumentOutOfRangeException("noDimensions", noDimensions, Properties.Resources.NumDimensionsNotSupported);
            }
        }
        #endregion

        #region Unknown
        /// <summary>
        /// The gtype is the dimension times 1000 plus the Unknown kind. The stored triplet and
        /// values are written back as they were.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        private OracleSpatialDatabaseValues CreateDatabaseValues(int srid, int noDimensions, Unknown unknown)
        {
            int gtype = noDimensions * 1000 + GeodeticTypes.Unknown;
            List<int> elemInfo = new List<int>();
            List<double> ordinates = new List<double>();
            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, unknown);
            return new OracleSpatialDatabaseValues(srid, gtype, null, elemInfo.ToArray(), ordinates.ToArray());
        }

        private void AddToElementInfoAndOrdinates(List<int> elemInfo, List<double> ordinates, int noDimensions,
            Unknown unknown)
        {
            // Base information
            int offset = ordinates.Count + 1;
            // The triplet uses the None etype and the kept interpretation, which is exactly what
            // BuildUnknown requires when reading.
            elemInfo.Add(offset);
            elemInfo.Add(ElementTypes.None);
            elemInfo.Add(unknown.Interpretation);
            // The values are copied in enumeration order after any ordinates already in the list.
            foreach (double d in unknown)
            {
                ordinates.Add(d);
            }
        }
        #endregion

        #region Build MULTIxxx using Collection
        /// <summary>
        /// Builds according to Oracle Spatial specification. The SDO_ORDINATE_ARRAY is the same as if the 
        /// collection were exploded, while the SDO_ELEM_INFO array is built by inserting identical ELEM_INFO 
        /// tuples for each geometry in the collection (adjusting the offset, of course).
        /// </summary>
		[BlameCallerForException(typeof(ArgumentOutOfRangeException))]
		public virtual DatabaseValues CreateDatabaseValues<T>(int srid, int noDimensions, int baseGtype, IList<T> geometry) where T : SimpleGeometry
        {
            // The gtype is the dimension times 1000 plus the given base kind, for example
            // MultiPolygon or Collection.
            int gtype = noDimensions * 1000 + baseGtype; // MultiPoint or other base geometry
            List<int> elemInfo = new List<int>();
            List<double> ordinates = new List<double>();
            // All members write into the same two lists. Each encoder takes its offset from the
            // current ordinate count, so every member's triplets point into the combined ordinate
            // array.
            foreach (T obj in geometry)
            {
                SimpleGeometry g = obj;
                // only need to call one of these, to avoid recursion problems
                Point p = g as Point;
                // Points inside a multi-geometry are written as element-info triplets, not as
                // SDO_POINT. Polygon is tested before LineString, as in the single-geometry
                // dispatch.
                if (p != null)
                {
                    AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, p);
                }
                else
                {
                    Polygon poly = g as Polygon;
                    if (poly != null)
                    {
                        AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, poly);
                    }
                    else
                    {
                        LineString line = g as LineString;
                        if (line != null)
                        {
                            AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, line);
                        }
                        else
                        {
                            Unknown unknown = g as Unknown;
                            if (unknown != null)
                            {
                                AddToElementInfoAndOrdinates(elemInfo, ordinates, noDimensions, unknown);
                            }
                            else
                            {
                                // A member that is not a point, polygon, linestring or unknown
                                // throws, and nothing is returned for the geometry.
                                throw new NotImplementedException();
                            }
                        }
                    }
                }
            }
            // The gtype, combined element info and combined ordinates are packed with the SRID. No
            // SDO_POINT array is included.
            return new OracleSpatialDatabaseValues(srid, gtype, null, elemInfo.ToArray(), ordinates.ToArray());
        }

        #endregion 

        #endregion
    }
}
