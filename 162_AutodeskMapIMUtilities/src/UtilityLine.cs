using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using ArgumentNullException = System.ArgumentNullException;
using Attribute = Autodesk.Map.IM.Data.Attribute;


namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// The debugger text recomputes the start and end points for every coordinate shown. Each call
    /// opens a finder and may create missing points, so evaluating this in a debugger can touch the
    /// database.
    /// </summary>
    [DebuggerDisplay("UtilityLine ({UtilityFeatureClass.AttrFeatureClass.Name,nq}; Start: {GetStartPoint()==null||GetStartPoint().Point==null?\"-\":GetStartPoint().Point.X.ToString(\"0.000\"),nq}/{GetStartPoint()==null||GetStartPoint().Point==null?\"-\":GetStartPoint().Point.Y.ToString(\"0.000\"),nq}/{GetStartPoint()==null||GetStartPoint().Point==null?\"-\":GetStartPoint().Point.Z.ToString(\"0.000\"), nq}; End: {GetEndPoint()==null||GetEndPoint().Point==null?\"-\":GetEndPoint().Point.X.ToString(\"0.000\"),nq}/{GetEndPoint()==null||GetEndPoint().Point==null?\"-\":GetEndPoint().Point.Y.ToString(\"0.000\"),nq}/{GetEndPoint()==null||GetEndPoint().Point==null?\"-\":GetEndPoint().Point.Z.ToString(\"0.000\"),nq})")]
    public sealed class UtilityLine : UtilityFeature
    {
        internal UtilityLine([NotNull] UtilityFeatureClass utilityFeatureClass, [CanBeNull] Feature geomFeature, [CanBeNull] Feature attrFeature)
            : base(utilityFeatureClass, geomFeature, attrFeature)
        {
        }

        /// <summary>
        /// Gets/sets Modified.
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// Gets/sets the Line.
        /// </summary>
        [CanBeNull]
        public LineString Line
        {
            get
            {
                // Returns null both when there is no geometry feature and when its geometry is not
                // a LineString.
                return GeomFeature != null ? GeomFeature.Geometry as LineString : null;
            }
            set
            {
                // Writing requires a geometry feature, whereas reading without one just yields
                // null.
                if (GeomFeature == null)
                {
                    throw new System.InvalidOperationException("Utility line contains no geometry feature");
                }

                // Any assignment, even of an identical or null geometry, flags the line as
                // modified.
                Modified = true;
                GeomFeature.Geometry = value;
            }
        }

        /// <summary>
        /// Gets the start point of a utility line from its geometry.
        /// </summary>
        /// <returns>The utility point created, null if none returned.</returns>
        [CanBeNull]
        public UtilityPoint GetStartPoint()
        {
            if (GeomFeature == null)
            {
                return null;
            }

            // The finder is disposed once the lookup returns. The returned point must not depend
            // on the finder staying open.
            using (var ufe = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return ufe.StartPoint(GeomFeature);
            }
        }

        /// <summary>
        /// Gets a utility point corresponding to the end point of a utility line.
        /// Any utility point non-existing in the start point feature class of the 
        /// same utility data set is created.
        /// </summary>
        /// <returns>The utility point created or the existing one.</returns>
        [CanBeNull]
        public UtilityPoint GetEndPoint()
        {
            if (GeomFeature == null)
            {
                return null;
            }
            
            // The finder may create the end point if none exists, so this call can write to the
            // data set.
            using (var ufe = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return ufe.EndPoint(GeomFeature);
            }
        }

        /// <summary>
        /// Gets a utility point corresponding to the start and end points of a utility line.
        /// Any utility point non-existing in the respective point feature class of the 
        /// same utility data set is created.
        /// </summary>
        /// <param name="startPoint">The start utility point created or found.</param>
        /// <param name="endPoint">The end utility point created or found.</param>
        public void GetStartEndPoints([CanBeNull] out UtilityPoint startPoint, [CanBeNull] out UtilityPoint endPoint)
        {
            // Both out values are null when there is no geometry feature, and no lookup is done.
            if (GeomFeature == null)
            {
                startPoint = null;
                endPoint = null;
                return;
            }

            using (var ufe = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                // Both ends are resolved with one finder instance, rather than separate
                // GetStartPoint and GetEndPoint calls.
                ufe.GetStartEndPoints(GeomFeature, out startPoint, out endPoint);
            }
        }

        /// <summary>
        /// Reverses the line. Sets modified parameter to true if line gets changed.
        /// </summary>
        public void Reverse()
        {
            var line = Line;
            if (line != null)
            {
                // The line is reversed in place and then reassigned through the setter. That marks
                // this instance Modified and writes the geometry back to the feature before the
                // feature class is notified.
                line.Reverse();
                Line = line;
                UtilityFeatureClass.UpdateModified(this);
            }
        }

        /// <summary>
        /// Determines if the given utility point is located on the start of the line.
        /// </summary>
        /// <param name="point">The point to check against.</param>
        /// <returns>True if the given point is the start point for this line, otherwise false.</returns>
        public bool IsPointOnStartOfLine([NotNull] UtilityPoint point)
        {
            if (point == null)
            {
                throw new System.ArgumentNullException("point");
            }
            if (point.Point == null)
            {
                throw new System.ArgumentException("The utility point contains no geometry.",
                                                    "point");
            }

            // A line without geometry never matches, rather than throwing.
            if (Line == null)
            {
                return false;
            }

            // The tolerance comes from this line's class, but the 2D or 3D test follows the
            // point's class. In 2D, Z differences are ignored.
            double tolerance = UtilityFeatureClass.GeomFeatureClass.Tolerance;
            if (point.UtilityFeatureClass.GeomFeatureClass.Dimensions == 2)
            {
                return point.Point.Tolerance2DEquals(Line.StartPoint, tolerance);
            }
            else
            {
                return point.Point.Tolerance3DEquals(Line.StartPoint, tolerance);
            }
        }

        /// <summary>
        /// Determines if the given utility point is located on the end of the line.
        /// </summary>
        /// <param name="point">The point to check against.</param>
        /// <returns>True if the given point is the end point for this line, otherwise false.</returns>
        public bool IsPointOnEndOfLine([NotNull] UtilityPoint point)
        {
            if (point == null)
            {
                throw new System.ArgumentNullException("point");
            }
            if (point.Point == null)
            {
                throw new System.ArgumentException("The utility point contains no geometry.",
                                                    "point");
            }

            if (Line == null)
            {
                return false;
            }

            double tolerance = UtilityFeatureClass.GeomFeatureClass.Tolerance;

            // Same rule as the start check: tolerance from the line's class, dimensionality from
            // the point's class.
            if (point.UtilityFeatureClass.GeomFeatureClass.Dimensions == 2)
            {
                return point.Point.Tolerance2DEquals(Line.EndPoint, tolerance);
            }
            else
            {
                return point.Point.Tolerance3DEquals(Line.EndPoint, tolerance);
            }
        }

        /// <summary>
        /// Creates a utility point corresponding to the start of the utility line.
        /// </summary>
        /// <param name="pointUfc">The point utility feature class to use for creation of a utility point.</param>
        /// <returns>The utility point.</returns>
        [NotNull]
        public UtilityPoint CreateStartPoint([NotNull] UtilityFeatureClass pointUfc)
        {
            if (pointUfc == null)
            {
                throw new ArgumentNullException("pointUfc");
            }
            if (!pointUfc.IsPoint)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.ExceptionInvalidFeatureClassType, pointUfc.GeometryType), "pointUfc");
            }

            if (Line == null)
            {
                throw new System.InvalidOperationException("Utility line does not contain a geometry.");
            }

            var pu = (UtilityPoint)pointUfc.Create();
            var p = Line.StartPoint;
            // The new point's dimensionality follows the connection default, not the line's own
            // geometry. Z is dropped when the connection is 2D.
            if (pointUfc.Connection.DefaultDimension == 2)
            {
                pu.Point = new Point(p.X, p.Y);
            }
            else
            {
                pu.Point = new Point(p.X, p.Y, p.Z);
            }

            // This must run before the coordinates are read back, because any adjustment to
            // pu.Point happens on insertion.
            pointUfc.InsertFeature(pu);

            // update the line start point with the potentially modified point coordinates
            var np = pu.Point;
            // In 2D only X and Y are compared and copied; the line's Z value stays as it was.
            if (pointUfc.Connection.DefaultDimension == 2)
            {
                // InsertFeature may have snapped or rounded the new point. The line's start vertex
                // is moved to the stored coordinates so line and point stay coincident.
                // Reassigning Line also sets Modified.
                if (np.X != p.X || np.Y != p.Y)
                {
                    p.X = np.X;
                    p.Y = np.Y;

                    LineString l = Line;
                    l.StartPoint = p;
                    Line = l;
                }
            }
            else
            {
                if (np.X != p.X || np.Y != p.Y || np.Z != p.Z)
                {
                    p.X = np.X;
                    p.Y = np.Y;
                    p.Z = np.Z;

                    LineString l = Line;
                    l.StartPoint = p;
                    Line = l;
                }
            }
            return pu;
        }

        /// <summary>
        /// Creates a utility point corresponding to the end of the utility line.
        /// </summary>
        /// <param name="pointUfc">The point utility feature class to use for creation of a utility point.</param>
        /// <returns>The utility point.</returns>
        [NotNull]
        public UtilityPoint CreateEndPoint([NotNull] UtilityFeatureClass pointUfc)
        {
            if (pointUfc == null)
            {
                throw new ArgumentNullException("pointUfc");
            }
            if (!pointUfc.IsPoint)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionInvalidFeatureClassType, pointUfc.GeometryType), "pointUfc");
            }

            if (Line == null)
            {
                throw new System.InvalidOperationException("Utility line does not contain a geometry.");
            }

            var pu = (UtilityPoint)pointUfc.Create();
            var p = Line.EndPoint;
            if (pointUfc.Connection.DefaultDimension == 2)
            {
                pu.Point = new Point(p.X, p.Y);
            }
            else
            {
                pu.Point = new Point(p.X, p.Y, p.Z);
            }

            // This must run before the coordinates are read back below, so any adjustment made on
            // insertion is picked up.
            pointUfc.InsertFeature(pu);

            // update the line end point with the potentially modified point coordinates
            var np = pu.Point;
            if (pointUfc.Connection.DefaultDimension == 2)
            {
                // Mirrors CreateStartPoint: after insertion the line's end vertex is aligned to
                // the stored point coordinates.
                if (np.X != p.X || np.Y != p.Y)
                {
                    p.X = np.X;
                    p.Y = np.Y;

                    LineString l = Line;
                    l.EndPoint = p;
                    Line = l;
                }
            }
            else
            {
                if (np.X != p.X || np.Y != p.Y || np.Z != p.Z)
                {
                    p.X = np.X;
                    p.Y = np.Y;
                    p.Z = np.Z;

                    LineString l = Line;
                    l.EndPoint = p;
                    Line = l;
                }
            }
            return pu;
        }

        /// <summary>
        /// Create the soft split utility line class out of the attribute feature if it exists in the data.
        /// </summary>
        /// <returns>Soft split utlity line adapter class.</returns>
        [NotNull]
        public SoftSplitUtilityLine GetSoftSplitUtilityLine()
        {
            if (AttrFeature == null)
            {
                throw new System.InvalidOperationException("Utility line does not contain an attribute feature.");
            }

            // Throws above if there is no attribute feature, so the result here is never built
            // from null.
            return SoftSplitUtilityLine.Create(AttrFeature);
        }

        /// <summary>
        /// Gets the exterior utility points adjoining a utility line through the attribute feature.
        /// </summary>
        /// <param name="attrFeature">The attribute feature within the utility line.</param>
        /// <param name="startPoint">Exterior line start point.</param>
        /// <param name="endPoint">Exterior line end point.</param>
        /// <returns>True if both exterior points exist. False returned if start or end does not exist.</returns>
        public static bool GetExteriorPointsOfLine([NotNull] Feature attrFeature, [CanBeNull] out UtilityPoint startPoint, [CanBeNull] out UtilityPoint endPoint)
        {
            if (attrFeature == null)
            {
                throw new ArgumentNullException("attrFeature");
            }

            var ufc = UtilityFeatureClassFactory.GetInstance(attrFeature);

            if (ufc == null)
            {
                throw new System.ArgumentException("feature is not a utility feature.", "attrFeature");
            }

            return GetExteriorPointsOfLine(ufc, attrFeature, out startPoint, out endPoint);
        }

        /// <summary>
        /// Gets the exterior utility points adjoining a utility line through the attribute feature.
        /// </summary>
        /// <param name="startPoint">Exterior line start point.</param>
        /// <param name="endPoint">Exterior line end point.</param>
        /// <returns>True if both exterior points exist. False returned if start or end does not exist.</returns>
        public bool GetExteriorPointsOfLine([CanBeNull] out UtilityPoint startPoint, [CanBeNull] out UtilityPoint endPoint)
        {
            // Without an attribute feature there are no exterior points; this returns false rather
            // than throwing.
            if (AttrFeature == null)
            {
                startPoint = null;
                endPoint = null;
                return false;
            }

            return GetExteriorPointsOfLine(UtilityFeatureClass, AttrFeature, out startPoint, out endPoint);
        }

        /// <summary>
        /// Gets the exterior utility points adjoining a utility line through the attribute feature.
        /// </summary>
        /// <param name="ufc">The utility feature class of the attribute feature.</param>
        /// <param name="attrFeature">The attribute feature within the utility line.</param>
        /// <param name="startPoint">Exterior line start point.</param>
        /// <param name="endPoint">Exterior line end point.</param>
        /// <returns>True if both exterior points exist. False returned if start or end does not exist.</returns>
        private static bool GetExteriorPointsOfLine([NotNull] UtilityFeatureClass ufc, [NotNull] Feature attrFeature, [CanBeNull] out UtilityPoint startPoint, [CanBeNull] out UtilityPoint endPoint)
        {
            if (attrFeature == null)
            {
                throw new System.ArgumentNullException("attrFeature");
            }

            // Only simple feature classes may be passed as the attribute feature.
            if (FeatureClassType.Attribute != attrFeature.FeatureClass.Type)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.ExceptionInvalidFeatureClassType, attrFeature.FeatureClass.Type), "attrFeature");
            }

            if (ufc == null)
            {
                throw new ArgumentNullException("ufc");
            }

            if (!ufc.IsLine)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.ExceptionInvalidFeatureClassType, ufc.GeometryType), "ufc");
            }

            // The result comes from the soft split view of the attribute feature. It is true only
            // when both exterior points exist.
            var l = SoftSplitUtilityLine.Create(attrFeature);
            return l.GetExteriorPointsOfLine(out startPoint, out endPoint);
        }

        // methods operating on line end points; general utility operations follow

        /// <summary>
        /// Determines if two lines stored in XY representation are joinable.
        /// </summary>
        /// <param name="lineStringOne">Line one.</param>
        /// <param name="lineStringTwo">Line two.</param>
        /// <param name="spatialTolerance">Spatial tolerance.</param>
        /// <param name="errorMessage">Optional error message.</param>
        /// <returns>True if the two lines can be joined.</returns>
        /// <remarks>The two lines are joinable if both are connected on one
        /// of their ends and there is no zero-length line.</remarks>
        public static bool IsGeometryJoinable([NotNull] LineString lineStringOne, [NotNull] LineString lineStringTwo, double spatialTolerance, [CanBeNull] out string errorMessage)
        {
            if (lineStringOne == null)
            {
                throw new ArgumentNullException("lineStringOne");
            }

            if (lineStringTwo == null)
            {
                throw new ArgumentNullException("lineStringTwo");
            }
            
            // Any Z values are dropped by the 2D conversion, so only XY connectivity counts.
            var line2DOne = lineStringOne.ToLine2D();
            var line2DTwo = lineStringTwo.ToLine2D();

            // The spatial tolerance is interpreted as an SDO tolerance value before the join test.
            var tolerance = Tolerance.CreateFromSDOTolerance(spatialTolerance);
            return line2DOne.IsJoinable(line2DTwo, tolerance, out errorMessage);
        }

        /// <summary>
        /// Joins two utility lines stored in XY representation.
        /// </summary>
        /// <param name="lineStringOne">Line one.</param>
        /// <param name="lineStringTwo">Line two.</param>
        /// <param name="spatialTolerance">Spatial tolerance.</param>
        /// <returns>The joined line.</returns>
        [NotNull]
        public static LineString JoinGeometries([NotNull] LineString lineStringOne, [NotNull] LineString lineStringTwo, double spatialTolerance)
        {
            if (lineStringOne == null)
            {
                throw new ArgumentNullException("lineStringOne");
            }

            if (lineStringTwo == null)
            {
                throw new ArgumentNullException("lineStringTwo");
            }

            var l2DOne = lineStringOne.ToLine2D();
            var l2DTwo = lineStringTwo.ToLine2D();

            var tol = Tolerance.CreateFromSDOTolerance(spatialTolerance);
            var l2DJoined = l2DOne.GetJoined(l2DTwo, tol);
            // Clean-up may return null; the joined line is then kept uncleaned rather than
            // failing.
            var l2DCleaned = l2DJoined.GetCleanedUp(tol);
            if (l2DCleaned != null)
            {
                l2DJoined = l2DCleaned;
            }

            // The result is a new geometry built from the 2D line, so Z values of the inputs are
            // not carried over.
            return GeomFactory.Default.BuildGeometry(l2DJoined);
        }

        /// <summary>
        /// Determines if two 3d (depends on the z-axis) lines stored in XYZ representation are joinable.
        /// </summary>
        /// <param name="lineStringOne">Line one.</param>
        /// <param name="lineStringTwo">Line two.</param>
        /// <param name="spatialTolerance">Spatial tolerance.</param>
        /// <param name="errorMessage">Optional error message.</param>
        /// <returns>True if the two lines can be joined.</returns>
        /// <remarks>The two lines are joinable if both are connected on one
        /// of their ends and there is no zero-length line.</remarks>
        public static bool IsGeometry3DJoinable([NotNull] LineString lineStringOne, [NotNull] LineString lineStringTwo, double spatialTolerance, [CanBeNull] out string errorMessage)
        {
            if (lineStringOne == null)
            {
                throw new ArgumentNullException("lineStringOne");
            }

            if (lineStringTwo == null)
            {
                throw new ArgumentNullException("lineStringTwo");
            }

            // Both lines become 3D, so end points must also agree in Z within the tolerance to be
            // joinable.
            var line3DOne = lineStringOne.ToLine3D();
            var line3DTwo = lineStringTwo.ToLine3D();

            var tolerance = Tolerance.CreateFromSDOTolerance(spatialTolerance);
            return line3DOne.IsJoinable(line3DTwo, tolerance, out errorMessage);
        }

        /// <summary>
        /// Joins two 3d (depends on the z-axis) utility lines stored in XYZ representation.
        /// </summary>
        /// <param name="lineStringOne">Line one.</param>
        /// <param name="lineStringTwo">Line two.</param>
        /// <param name="spatialTolerance">Spatial tolerance.</param>
        /// <returns>The joined line.</returns>
        [NotNull]
        public static LineString JoinGeometries3D([NotNull] LineString lineStringOne, [NotNull] LineString lineStringTwo, double spatialTolerance)
        {
            if (lineStringOne == null)
            {
                throw new ArgumentNullException("lineStringOne");
            }

            if (lineStringTwo == null)
            {
                throw new ArgumentNullException("lineStringTwo");
            }

            var l3DOne = lineStringOne.ToLine3D();
            var l3DTwo = lineStringTwo.ToLine3D();

            var tol = Tolerance.CreateFromSDOTolerance(spatialTolerance);
            var l3DJoined = l3DOne.GetJoined(l3DTwo, tol);
            // As in the 2D join, a null clean-up result falls back to the raw joined line.
            var l3DCleaned = l3DJoined.GetCleanedUp(tol);
            if (l3DCleaned != null)
            {
                l3DJoined = l3DCleaned;
            }

            return GeomFactory.Default.BuildGeometry(l3DJoined);
        }

        /// <summary>
        /// Indicates a utility attribute which has the highest priority of two provided.
        /// If one line isn't present - the other is considered priority one. If both lines
        /// are non-existent - the normal info is returned.
        /// </summary>
        /// <param name="line1">Utility attribute line one.</param>
        /// <param name="line2">Utility attribute line two.</param>
        /// <returns>The line having attribute with greater priority.</returns>
        public static UtilityInfo GetUtilityInfo([NotNull] UtilityLine line1, [NotNull] UtilityLine line2)
        {
            if (line1 == null)
            {
                throw new ArgumentNullException("line1");
            }
            if (line2 == null)
            {
                throw new ArgumentNullException("line2");
            }

            Attribute utilityInfoAttrOne = null;
            Attribute utilityInfoAttrTwo = null;
            if (line1.GeomFeature != null)
            {
                // Reads UTILITY_INFO from the geometry feature, not the attribute feature. A line
                // with no geometry feature counts as having no value.
                utilityInfoAttrOne = line1.GeomFeature.Attributes["UTILITY_INFO"];
            }
            if (line2.GeomFeature != null)
            {
                utilityInfoAttrTwo = line2.GeomFeature.Attributes["UTILITY_INFO"];
            }

            // Lower numeric values win: with both values present, the smaller UtilityInfo is
            // returned. Example: WithinSite (1) and WithinCasing (3) give WithinSite. A missing
            // attribute or a DB null counts as absent. If both are absent, the result is Normal.
            if (utilityInfoAttrOne != null && !utilityInfoAttrOne.IsDBNull)
            {
                if (utilityInfoAttrTwo == null || utilityInfoAttrTwo.IsDBNull)
                {
                    // The raw integer is cast without range checking, so a database value outside
                    // 0–4 yields an unnamed enum value.
                    return (UtilityInfo)utilityInfoAttrOne.ValueInt;
                }
                else
                {
                    if (utilityInfoAttrOne.ValueInt <= utilityInfoAttrTwo.ValueInt)
                    {
                        return (UtilityInfo)utilityInfoAttrOne.ValueInt;
                    }
                    else
                    {
                        return (UtilityInfo)utilityInfoAttrTwo.ValueInt;
                    }
                }
            }
            else if (utilityInfoAttrTwo != null && !utilityInfoAttrTwo.IsDBNull)
            {
                return (UtilityInfo)utilityInfoAttrTwo.ValueInt;
            }

            return UtilityInfo.Normal;
        }

        /// <summary>
        /// A utility info enumeration with values as returned by the database.
        /// </summary>
        public enum UtilityInfo
        {
            /// <summary>
            /// A normal line - not within a site, not within a line casing.
            /// </summary>
            Normal = 0,

            /// <summary>
            /// The line is within a site.
            /// </summary>
            WithinSite = 1,

            /// <summary>
            /// The line is within a detail.
            /// </summary>
            WithinDetail = 2,

            /// <summary>
            /// The line is within a casing.
            /// </summary>
            WithinCasing = 3,

            /// <summary>
            /// Point on line.
            /// </summary>
            WithinLine = 4
        }

        /// <summary>
        /// Utility lines passed in are geometrically reordered and returned. If the lines
        /// passed in do not form a geometric sequence, the input value is returned unchanged.
        /// </summary>
        /// <param name="utilities">A set of utility lines to order.</param>
        /// <returns>A geometrically ordered array of utility lines.</returns>
        [NotNull]
        public static UtilityFeature[] OrderLinesGeometrically([NotNull] UtilityFeature[] utilities)
        {
            if (utilities == null)
            {
                throw new ArgumentNullException("utilities");
            }
            // Empty and single-element arrays are already ordered and come back as the same
            // instance.
            if (utilities.Length == 0 || utilities.Length == 1)
            {
                return utilities;
            }

            var linesByStartPoint = new Dictionary<Point, long>();
            var linesByEndPoint = new Dictionary<Point, long>();
            var linesByFID = new Dictionary<long, UtilityLine>();

            Point orderedStartPoint = null;

            // Tolerance and dimensionality come from the first element only, and every line is
            // compared with them. All inputs are expected to share that geometry feature class.
            var tolerance = utilities[0].UtilityFeatureClass.GeomFeatureClass.Tolerance;
            Func<Point, Point, bool> toleranceEquals;
            if (utilities[0].UtilityFeatureClass.GeomFeatureClass.Dimensions == 2)
            {
                toleranceEquals = (x, y) => x.Tolerance2DEquals(y, tolerance);
            }
            else
            {
                 toleranceEquals = (x, y) => x.Tolerance3DEquals(y, tolerance);
            }

            for (int i = 0; i < utilities.Length; i++)
            {
                // The cast throws InvalidCastException if any element is not a UtilityLine, even
                // though the parameter type is UtilityFeature.
                var currentUtility = (UtilityLine)utilities[i];
                var geomFeature = currentUtility.GeomFeature;
                if (geomFeature == null)
                {
                    // A line without a geometry feature, or whose geometry is not a LineString,
                    // makes ordering impossible, so the untouched input is returned.
                    return utilities;
                }

                var lineString = geomFeature.Geometry as LineString;
                if (lineString == null)
                {
                    return utilities;
                }

                var startPoint = lineString.StartPoint;
                var endPoint = lineString.EndPoint;

                // Two lines sharing a start point, or two sharing an end point, would branch or
                // run against each other, so no single chain exists and the input comes back
                // unordered. The check uses the tolerance comparer, not exact key equality, so
                // near-equal points also count as duplicates.
                if (linesByStartPoint.Any(x => toleranceEquals(x.Key, startPoint)) ||
                    linesByEndPoint.Any(x => toleranceEquals(x.Key, endPoint)))
                {
                    // two or more lines to form a geometric sequence must not have a matching end or start point,
                    // if this is the case - do nothing
                    return utilities;
                }

                // construct further processing dictionaries
                linesByStartPoint.Add(startPoint, geomFeature.FID);
                // The dictionaries key on exact Point values, while lookups below scan with the
                // tolerance comparer. Exact keys only hold the FID; matching always goes through
                // toleranceEquals.
                linesByEndPoint.Add(endPoint, geomFeature.FID);
                // FID is assumed unique across the input; a repeated FID makes Add throw.
                linesByFID.Add(geomFeature.FID, currentUtility);

                orderedStartPoint = startPoint;
            }

            // fructify input without changing the utility array prior to success
            var orderedFID = linesByStartPoint[orderedStartPoint];
            // Builds the result in a new list, so the caller's array is only replaced if ordering
            // gets this far. The walk starts from the last line read and first grows backwards,
            // then forwards.
            var orderedUtilities = new List<UtilityLine>();
            var orderedValue = linesByFID[orderedFID];
            var orderedValueLineString = (LineString)orderedValue.GeomFeature.Geometry;

            orderedUtilities.Add(orderedValue);
            orderedStartPoint = orderedValueLineString.StartPoint;
            var orderedEndPoint = orderedValueLineString.EndPoint;

            // utilities may be ordered into the start or the end of the construction
 
            while (orderedUtilities.Count < utilities.Length && linesByEndPoint.Any(x => toleranceEquals(x.Key, orderedStartPoint)))
            {
                orderedFID = linesByEndPoint.First(x => toleranceEquals(x.Key, orderedStartPoint)).Value;

                orderedValue = linesByFID[orderedFID];
                orderedUtilities.Insert(0, orderedValue);
                orderedValueLineString = (LineString)orderedValue.GeomFeature.Geometry;
                orderedStartPoint = orderedValueLineString.StartPoint;
            }

            // Walks downstream from the end of the first line picked, appending each line whose
            // start point matches the current chain end. Example: lines A(0→1), B(1→2), C(2→3)
            // read in that order start from C; the first loop prepends B then A, and this loop
            // finds nothing further.
            while (orderedUtilities.Count < utilities.Length && linesByStartPoint.Any(x => toleranceEquals(x.Key, orderedEndPoint)))
            {
                orderedFID = linesByStartPoint.First(x => toleranceEquals(x.Key, orderedEndPoint)).Value;

                orderedValue = linesByFID[orderedFID];
                orderedUtilities.Add(orderedValue);
                orderedValueLineString = (LineString)orderedValue.GeomFeature.Geometry;
                orderedEndPoint = orderedValueLineString.EndPoint;
            }
            
            // If the chain breaks, lines not reached are left out, so the returned array can be
            // shorter than the input.
            return orderedUtilities.ToArray();
        }
    }

}
