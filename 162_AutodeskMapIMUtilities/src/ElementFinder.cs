using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools.Delegates;
using JetBrains.Annotations;
using Schema = Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Utility for the logical connections of points and lines
    /// </summary>
    public class ElementFinder : IDisposable
    {
        #region Attributes

        private IElementFinder elementFinder;

        private readonly Data.Utility utility;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementFinder"/> class.
        /// </summary>
        /// <param name="utility">The utility.</param>
        /// <exception cref="ArgumentNullException"><paramref name="utility" /> is <see langword="null"/>.</exception>
        public ElementFinder([NotNull] Data.Utility utility)
        {
            if (utility == null)
            {
                throw new ArgumentNullException("utility");
            }
            this.utility = utility;
            // The wrapped finder is built over the utility's topology and owned by this instance;
            // Dispose releases it.
            this.elementFinder = new LogicalTopology.Analysis.ElementFinder(utility.Topology);
        }

        /// <summary>
        /// Initializes a new instance of the ElementFinder class.
        /// </summary>
        /// <param name="utility"></param>
        /// <param name="onDatabaseOnly">if set to <c>true</c> [on database only].</param>
        /// <exception cref="ArgumentNullException">utility</exception>
        public ElementFinder([NotNull] Data.Utility utility, bool onDatabaseOnly)
        {
            if (utility == null)
            {
                throw new ArgumentNullException("utility");
            }
            this.utility = utility;
            // onDatabaseOnly is passed straight through to the wrapped finder.
            this.elementFinder = new LogicalTopology.Analysis.ElementFinder(utility.Topology, onDatabaseOnly);
        }

        #endregion

        #region Methods

        #region Analysis

        /// <summary>
        /// Gets all logical connections of the feature.
        /// </summary>
        /// <param name="fidGeometry">fid of the feature</param>
        /// <returns>Type and fid of all logically connected elements</returns>
        [NotNull]
        public List<Connection> GetConnections(long fidGeometry)
        {
            // The list comes straight from the wrapped finder without being copied.
            return this.elementFinder.Connections(fidGeometry);
        }

        /// <summary>
        /// Retrieves whether there are any connections to the specified feature
        /// </summary>
        /// <param name="fidGeometry">fid of the feature</param>
        /// <returns>
        /// For a line, <c>StartingAt</c> is returned if any points are connected to its start point. <c>EndingAt</c> is returned if any points are connected to its end point. And the result is combined as appropriate. For other features <c>StartingAt</c> is returned if any points are connected and <c>None</c> is returned if not.
        /// </returns>
        public Flow HasConnections(long fidGeometry)
        {
            // The default Flow has no bits set. Each connection's flow is OR-ed in, so an empty
            // connection list returns the default, and a line with points at both ends gets both
            // bits.
            var returnValue = default(Flow);
            foreach (var connection in this.elementFinder.Connections(fidGeometry))
            {
                returnValue |= connection.Flow;
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the fids of the lines that are connected to the specified point.
        /// </summary>
        /// <param name="fidPoint">The fid of the point.</param>
        /// <returns>A list of the fids. If the fid is not valid or there are no connected lines, then the returned list will be empty.</returns>
        [NotNull]
        public List<long> GetConnectedLineFids(long fidPoint)
        {
            // Each pair holds a connected feature's FID and its feature class ID. Only entries of
            // the line class are kept, and the capacity is the upper bound of all connections.
            List<KeyValuePair<long, long>> connectedPointFidsAndFcs = this.elementFinder.ConnectedFidsAndFcs(fidPoint, this.utility.PointFeatureClass);
            List<long> returnValue = new List<long>(connectedPointFidsAndFcs.Count);
            long lineFCID = this.utility.LineFeatureClassID;
            foreach (var point in connectedPointFidsAndFcs)
            {
                if (point.Value == lineFCID)
                {
                    returnValue.Add(point.Key);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the lines connected to the given point.
        /// </summary>
        /// <param name="pointGeometry">the point, which should be one from this utility's point
        /// feature class</param>
        /// <returns>A list containing the connected features. Empty if no lines are connected.</returns>
        /// <exception cref="ArgumentNullException">if <paramref>pointGeometry</paramref> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if <paramref>pointGeometry</paramref> is not
        /// from this utility's point feature class</exception>
        [NotNull]
        public List<Data.Feature> GetConnectedLines([NotNull] Data.Feature pointGeometry)
        {
            if (pointGeometry == null)
            {
                throw new ArgumentNullException("pointGeometry");
            }
            // Points are matched by feature class ID. A feature from any other class is rejected,
            // not silently treated as having no lines.
            if (pointGeometry.FeatureClass.ID != this.utility.PointFeatureClassID)
            {
                throw new ArgumentException();
            }

            List<long> connectedLineFids = this.GetConnectedLineFids(pointGeometry.FID);
            List<Feature> returnValue = new List<Feature>();
            // Same guard: the feature query runs only with at least one FID.
            if (connectedLineFids.Count > 0)
            {
                returnValue.AddRange(this.utility.LineFeatureClass.GetFeatures(true, connectedLineFids));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the lines connected to the given points.
        /// </summary>
        /// <param name="pointFids">Fids of the points</param>
        /// <param name="starting">if set to <c>true</c>, only the lines that start at the given
        /// points are returned</param>
        /// <param name="ending">if set to <c>true</c>, only the lines that end at the given
        /// points are returned</param>
        /// <returns>the lines connected to the given points, their start and/or end according to
        /// the given parameters.</returns>
        [NotNull]
        public List<Data.Feature> GetConnectedLines([NotNull] ICollection<long> pointFids, bool starting, bool ending)
        {
            if (pointFids == null) { throw new ArgumentNullException("pointFids"); }
            List<Data.Feature> returnValue;
            if (starting && ending)
            {
                returnValue = new List<Data.Feature>();
                // The set collapses a line touching several of the given points into a single
                // entry, so each line is loaded and returned once.
                Collections.Generic.HashSet<long> connectedLinesFids = new Collections.Generic.HashSet<long>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
                FeatureClass pointFeatureClass = this.utility.PointFeatureClass;
                long lineFCID = this.utility.LineFeatureClassID;
                foreach (long pointFid in pointFids)
                {
                    List<KeyValuePair<long, long>> connectedFids = this.elementFinder.ConnectedFidsAndFcs(pointFid, pointFeatureClass);
                    foreach (var connectedFid in connectedFids)
                    {
                        if (lineFCID.Equals(connectedFid.Value))
                        {
                            connectedLinesFids.Put(connectedFid.Key);
                        }
                    }
                }
                // Returns before querying when nothing is connected, so GetFeatures is never
                // called with an empty FID set.
                if (connectedLinesFids.Count == 0)
                {
                    return returnValue;
                }
                FeatureList lines = this.utility.LineFeatureClass.GetFeatures(true, connectedLinesFids);
                returnValue.AddRange(lines);
                return returnValue;
            }
            if (starting)
            {
                return this.GetLinesStartingAt(this.utility.PointFeatureClass.GetFeatures(true, pointFids));
            }
            if (ending)
            {
                return this.GetLinesEndingAt(this.utility.PointFeatureClass.GetFeatures(true, pointFids));
            }
            // With neither flag set, nothing is selected and an empty list is returned.
            return new List<Feature>();
        }

        /// <summary>
        /// Retrieves the lines starting at the given point.
        /// </summary>
        /// <param name="pointGeometry">the point, which should be one from this utility's point
        /// feature class</param>
        /// <returns>A list containing the connected features. Empty if no lines are connected.</returns>
        /// <exception cref="ArgumentNullException">if <paramref>pointGeometry</paramref> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if <paramref>pointGeometry</paramref> is not
        /// from this utility's point feature class</exception>
        [NotNull]
        public List<Data.Feature> GetLinesStartingAt([NotNull] Data.Feature pointGeometry)
        {
            if (pointGeometry == null)
            {
                throw new ArgumentNullException("pointGeometry");
            }
            if (!pointGeometry.FeatureClass.Equals(this.utility.PointFeatureClass))
            {
                throw new ArgumentException();
            }

            List<Feature> returnValue = new List<Feature>();
            // A feature without Point geometry yields an empty list before any connection lookup
            // is done.
            Point pState = pointGeometry.Geometry as Point;
            if (pState == null)
            {
                return returnValue;
            }

            List<Feature> connectedLines = this.GetConnectedLines(pointGeometry);
            foreach (Feature line in connectedLines)
            {
                KeyValuePair<Feature, Feature> connectedPoints = this.GetConnectedPoints(line);

                // ReSharper disable PossibleNullReferenceException
                if (connectedPoints.Key != null && pointGeometry.FID == connectedPoints.Key.FID)
                // ReSharper restore PossibleNullReferenceException
                {
                    returnValue.Add(line);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the lines starting at the given points.
        /// </summary>
        /// <param name="pointGeometries">the points, which should be part of this utility's point
        /// feature class</param>
        /// <returns>A list containing the connected features. Empty if not line
        /// features start at any of the given points.</returns>
        /// <exception cref="ArgumentNullException">if <paramref>pointGeometries</paramref> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if any of the given points is not
        /// from this utility's point feature class</exception>
        [NotNull]
        public List<Feature> GetLinesStartingAt([NotNull] ICollection<Feature> pointGeometries)
        {
            if (pointGeometries == null)
            {
                throw new ArgumentNullException("pointGeometries");
            }
            List<Feature> returnValue = new List<Feature>();
            foreach (Feature pointGeometry in pointGeometries)
            {
                // Each point is validated by the single-point overload, so one foreign or null
                // point aborts the whole call with an exception.
                returnValue.AddRange(this.GetLinesStartingAt(pointGeometry));
            }
            return returnValue;
        }

        /// <summary>
        /// Gets all lines ending at.
        /// </summary>
        /// <param name="pointGeometry">The point geometry.</param>
        /// <returns>A list of features</returns>
        /// <exception cref="ArgumentNullException">The given <code>pointGeometry</code> is <code>null</code></exception>
        /// <exception cref="ArgumentException">The given <code>pointGeometry</code> is not from this utility's point feature class</exception>
        [NotNull]
        public List<Data.Feature> GetLinesEndingAt([NotNull] Data.Feature pointGeometry)
        {
            if (pointGeometry == null)
            {
                throw new ArgumentNullException("pointGeometry");
            }
            if (!pointGeometry.FeatureClass.Equals(this.utility.PointFeatureClass))
            {
                throw new ArgumentException();
            }

            List<Feature> returnValue = new List<Feature>();
            Point pState = pointGeometry.Geometry as Point;
            if (pState == null)
            {
                return returnValue;
            }

            List<Feature> connectedLines = this.GetConnectedLines(pointGeometry);
            foreach (Feature line in connectedLines)
            {
                KeyValuePair<Feature, Feature> connectedPoints = this.GetConnectedPoints(line);

                // ReSharper disable PossibleNullReferenceException
                if (connectedPoints.Value != null && pointGeometry.FID == connectedPoints.Value.FID)
                // ReSharper restore PossibleNullReferenceException
                {
                    returnValue.Add(line);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets all lines ending at.
        /// </summary>
        /// <param name="pointGeometries">The point geometries.</param>
        /// <returns>A list of features</returns>
        /// <exception cref="ArgumentNullException">The given <code>pointGeometries</code> is <code>null</code></exception>
        /// <exception cref="ArgumentException">The given <code>pointGeometries</code> contains geometries which are not from this utility's point feature class</exception>
        [NotNull]
        public List<Feature> GetLinesEndingAt([NotNull] ICollection<Feature> pointGeometries)
        {
            if (pointGeometries == null)
            {
                throw new ArgumentNullException("pointGeometries");
            }
            List<Feature> returnValue = new List<Feature>();
            foreach (Feature pointGeometry in pointGeometries)
            {
                // Per-point results are concatenated without merging.
                returnValue.AddRange(this.GetLinesEndingAt(pointGeometry));
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the connected points of the line: start and end without regard to topology flow.
        /// </summary>
        /// <param name="lineGeometry">The line geometry.</param>
        /// <returns>pair start, end without regard to topology flow, may be <code>null</code></returns>
        [NotNull]
        public KeyValuePair<Feature, Feature> GetConnectedPoints([NotNull] Feature lineGeometry)
        {
            if (lineGeometry == null)
            {
                throw new ArgumentNullException("lineGeometry");
            }
            // 3D connections are routed before the line-class check. GetConnectedPoints3D repeats
            // that check itself, so both paths reject features outside the line class.
            if (lineGeometry.FeatureClass.Connection.DefaultDimension == 3)
            {
                return this.GetConnectedPoints3D(lineGeometry);
            }
            if (lineGeometry.FeatureClass.ID != this.utility.LineFeatureClassID)
            {
                throw new ArgumentException();
            }

            LineString lState = lineGeometry.Geometry as LineString;
            // This overload returns each connected feature together with its flow relative to the
            // line; Gives marks the start side and Receives the end side.
            List<KeyValuePair<Flow, Feature>> connections = this.elementFinder.Connections(lineGeometry);
            List<KeyValuePair<Flow, Feature>> pointConnections = new List<KeyValuePair<Flow, Feature>>();
            long pointFCID = this.utility.PointFeatureClassID;
            foreach (var connection in connections)
            {
                // Only features of this utility's point class count as end points. Connections to
                // any other class are ignored here.
                if (connection.Value.FeatureClass.ID == pointFCID)
                {
                    pointConnections.Add(connection);
                }
            }

            // Fast paths for unambiguous cases. No points gives (null, null). One point is placed
            // by its flow. Exactly two are taken directly only when one Gives and one Receives.
            // Everything else, such as two Gives or three or more points, falls through to the
            // distance-based choice.
            switch (pointConnections.Count)
            {
                case 0:
                    return new KeyValuePair<Feature, Feature>(null, null);
                case 1:
                    switch (pointConnections[0].Key)
                    {
                        case Flow.Forward:
                            return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, null);
                        case Flow.Backward:
                            return new KeyValuePair<Feature, Feature>(null, pointConnections[0].Value);
                        case Flow.Both:
                            // A single point that both gives and receives is returned as start and
                            // end alike, so both sides of the pair are the same feature.
                            return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, pointConnections[0].Value);
                    }
                    break;
                case 2:
                    // The pair is ordered (start, end) whatever order Connections returned the two
                    // points in.
                    if (pointConnections[0].Key == Flow.Forward && pointConnections[1].Key == Flow.Backward)
                    {
                        return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, pointConnections[1].Value);
                    }
                    if (pointConnections[0].Key == Flow.Backward && pointConnections[1].Key == Flow.Forward)
                    {
                        return new KeyValuePair<Feature, Feature>(pointConnections[1].Value, pointConnections[0].Value);
                    }
                    break;
            }

            // With no vertices, start and end stay Undefined. The NaN branches in the selection
            // below are what keep the choice deterministic when a distance cannot be measured.
            Point2D start = Point2D.Undefined, end = Point2D.Undefined;
            if (lState != null && lState.Count > 0)
            {
                start = lState.StartPoint.ToPoint2D();
                end = lState.EndPoint.ToPoint2D();
            }
            Feature @from = null, to = null;
            // Starting at +Infinity makes any finite first distance count as closer. The first
            // candidate is taken anyway through the null check on @from or to.
            double fromDistance = double.PositiveInfinity, toDistance = double.PositiveInfinity;
            foreach (var connection in pointConnections)
            {
                Feature pointGeometry = connection.Value;
                // A connected feature whose geometry is not a Point gets an Undefined location. It
                // can still be chosen, but it loses to any point with a real distance.
                Point2D pointLocation = pointGeometry.Geometry is Point ? ((Point)pointGeometry.Geometry).ToPoint2D() : Point2D.Undefined;

                // Bit tests rather than equality, so a GivesReceives connection is a candidate for
                // both ends and can come back as both start and end.
                if ((connection.Key & Flow.Forward) == Flow.Forward)
                {
                    double distance = start.DistanceTo(pointLocation);
                    // A Gives point replaces the current start candidate when it is nearer to the
                    // line's first vertex, or when the current distance is NaN and the new one is
                    // not. On a tie, either equal distances or both NaN, the lower FID wins. The
                    // && binds only to the tie clause, so the FID test never overrides a strictly
                    // shorter distance. Example: A (FID 7) at 0.0, B (FID 3) at 0.0 and C (FID 1)
                    // at 5.0 give B. The result is the same whatever order the connections arrive
                    // in.
                    if (@from == null || (!double.IsNaN(distance) && (distance < fromDistance || double.IsNaN(fromDistance))) || (distance == fromDistance || (double.IsNaN(distance) && double.IsNaN(fromDistance))) && pointGeometry.FID < @from.FID)
                    {
                        @from = pointGeometry;
                        fromDistance = distance;
                    }
                }
                if ((connection.Key & Flow.Backward) == Flow.Backward)
                {
                    double distance = end.DistanceTo(pointLocation);
                    // Same rule for the end: nearest Receives point to the last vertex wins, a
                    // real distance beats NaN, and ties go to the lower FID.
                    if (to == null || (!double.IsNaN(distance) && (distance < toDistance || double.IsNaN(toDistance))) || (distance == toDistance || (double.IsNaN(distance) && double.IsNaN(toDistance))) && pointGeometry.FID < to.FID)
                    {
                        to = pointGeometry;
                        toDistance = distance;
                    }
                }
            }
            // GivesReceives should not exist in logical connections
            return new KeyValuePair<Feature, Feature>(@from, to);
        }

        /// <summary>
        /// Gets the connected points of the line: start and end without regard to topology flow.
        /// </summary>
        /// <param name="lineGeometry">The line geometry.</param>
        /// <returns>pair start, end without regard to topology flow, may be <code>null</code></returns>
        [NotNull]
        public KeyValuePair<Feature, Feature> GetConnectedPoints3D([NotNull] Feature lineGeometry)
        {
            if (lineGeometry == null)
            {
                throw new ArgumentNullException("lineGeometry");
            }
            if (lineGeometry.FeatureClass.ID != this.utility.LineFeatureClassID)
            {
                throw new ArgumentException();
            }

            LineString lState = lineGeometry.Geometry as LineString;
            List<KeyValuePair<Flow, Feature>> connections = this.elementFinder.Connections(lineGeometry);
            List<KeyValuePair<Flow, Feature>> pointConnections = new List<KeyValuePair<Flow, Feature>>();
            long pointFCID = this.utility.PointFeatureClassID;
            foreach (var connection in connections)
            {
                if (connection.Value.FeatureClass.ID == pointFCID)
                {
                    pointConnections.Add(connection);
                }
            }

            // Same fast paths as the 2D version: 0 gives (null, null), 1 is placed by its flow,
            // and 2 are taken directly only as one Gives plus one Receives.
            switch (pointConnections.Count)
            {
                case 0:
                    return new KeyValuePair<Feature, Feature>(null, null);
                case 1:
                    switch (pointConnections[0].Key)
                    {
                        case Flow.Forward:
                            return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, null);
                        case Flow.Backward:
                            return new KeyValuePair<Feature, Feature>(null, pointConnections[0].Value);
                        case Flow.Both:
                            return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, pointConnections[0].Value);
                    }
                    break;
                case 2:
                    if (pointConnections[0].Key == Flow.Forward && pointConnections[1].Key == Flow.Backward)
                    {
                        return new KeyValuePair<Feature, Feature>(pointConnections[0].Value, pointConnections[1].Value);
                    }
                    if (pointConnections[0].Key == Flow.Backward && pointConnections[1].Key == Flow.Forward)
                    {
                        return new KeyValuePair<Feature, Feature>(pointConnections[1].Value, pointConnections[0].Value);
                    }
                    break;
            }

            // 3D counterpart: Undefined stays in place when the line has no vertices, and the NaN
            // handling below covers that.
            Point3D start = Point3D.Undefined, end = Point3D.Undefined;
            if (lState != null && lState.Count > 0)
            {
                start = lState.StartPoint.ToPoint3D();
                end = lState.EndPoint.ToPoint3D();
            }
            Feature @from = null, to = null;
            double fromDistance = double.PositiveInfinity, toDistance = double.PositiveInfinity;
            foreach (var connection in pointConnections)
            {
                Feature pointGeometry = connection.Value;
                Point3D pointLocation = pointGeometry.Geometry is Point ? ((Point)pointGeometry.Geometry).ToPoint3D() : Point3D.Undefined;

                if ((connection.Key & Flow.Forward) == Flow.Forward)
                {
                    double distance = start.DistanceTo(pointLocation);
                    // 3D twin of the start selection. A real distance beats NaN, and ties or
                    // both-NaN go to the lower FID.
                    if (@from == null || (!double.IsNaN(distance) && (distance < fromDistance || double.IsNaN(fromDistance))) || (distance == fromDistance || (double.IsNaN(distance) && double.IsNaN(fromDistance))) && pointGeometry.FID < @from.FID)
                    {
                        @from = pointGeometry;
                        fromDistance = distance;
                    }
                }
                if ((connection.Key & Flow.Backward) == Flow.Backward)
                {
                    double distance = end.DistanceTo(pointLocation);
                    // 3D twin of the end selection, with the same NaN and FID tie rules.
                    if (to == null || (!double.IsNaN(distance) && (distance < toDistance || double.IsNaN(toDistance))) || (distance == toDistance || (double.IsNaN(distance) && double.IsNaN(toDistance))) && pointGeometry.FID < to.FID)
                    {
                        to = pointGeometry;
                        toDistance = distance;
                    }
                }
            }
            // GivesReceives should not exist in logical connections
            return new KeyValuePair<Feature, Feature>(@from, to);
        }

        /// <summary>
        /// Gets the start point of the line. Using logical network, so that the topology flow is always
        /// considered.
        /// </summary>
        /// <param name="lineGeometry">The line geometry.</param>
        /// <returns>point, may be <code>null</code></returns>
        [CanBeNull]
        public Feature GetStartPoint([NotNull] Feature lineGeometry)
        {
            if (lineGeometry == null)
            {
                throw new ArgumentNullException("lineGeometry");
            }
            // The start is the Key of GetConnectedPoints, so the same distance and FID rules
            // decide it. It is null when no start can be resolved.
            var returnValue = this.GetConnectedPoints(lineGeometry).Key;
            return returnValue;
        }

        /// <summary>
        /// Get the end point of the line. Using logical network, so that the topology flow is always
        /// considered.
        /// </summary>
        /// <param name="lineGeometry">The line geometry.</param>
        /// <returns>point, may be <code>null</code></returns>
        [CanBeNull]
        public Feature GetEndPoint([NotNull] Feature lineGeometry)
        {
            if (lineGeometry == null)
            {
                throw new ArgumentNullException("lineGeometry");
            }
            // The end is the Value of the same pair, chosen by the same rules, and may be null.
            var returnValue = this.GetConnectedPoints(lineGeometry).Value;
            return returnValue;
        }

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all used resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                if (this.elementFinder != null)
                {
                    this.elementFinder.Dispose();
                }
                // After disposal the wrapped finder is null, so any later query method fails
                // instead of using a released finder. A second Dispose is a no-op.
                this.elementFinder = null;
            }
        }

        #endregion

        #region stop condition / cost function skeleton

        /// <summary>
        /// Creates the stop condition skeleton which can be used for point and line tracing.
        /// </summary>
        /// <param name="geomFeatureClass">point or line feature class</param>
        /// <param name="attributeFeatureClasses">attribute feature classes for which the traces should be stopped</param>
        /// <param name="fid">output: the fid of the stop feature</param>
        /// <returns>skeleton for stop condition in the given topology, or "1" if attributeFeatureClasses is empty</returns>
        /// <exception cref="System.ArgumentNullException">geomFeatureClass, attributeFeatureClasses</exception>
        /// <exception cref="System.ArgumentException">geomFeatureClass is not a point or line feature class.</exception>
        /// <exception cref="System.ArgumentException">attributeFeatureClasses contains null</exception>
        [CanBeNull]
        public static string CreateStopConditionSkeleton([NotNull] FeatureClass geomFeatureClass, [NotNull] IList<FeatureClass> attributeFeatureClasses, [CanBeNull] out string fid)
        {
            if (geomFeatureClass == null) { throw new ArgumentNullException("geomFeatureClass"); }
            if (attributeFeatureClasses == null) { throw new ArgumentNullException("attributeFeatureClasses"); }
            if (geomFeatureClass.Type != FeatureClassType.Point && geomFeatureClass.Type != FeatureClassType.LineString)
            {
                throw new ArgumentException("Only feature class type Point and LineString are allowed", "geomFeatureClass");
            }
            // With no attribute classes, "1" is returned and fid is null, before any schema or SQL
            // builder access takes place.
            if (attributeFeatureClasses.Count == 0)
            {
                fid = null;
                return "1";
            }

            string geomTableFidColumn;
            // The outer skeleton holds a {0} slot for the inner CASE statement and reports,
            // through the out parameter, the column expression the inner WHERE must compare
            // against.
            string returnValue = LogicalTracing.CreateStopConditionSkeleton(geomFeatureClass, out geomTableFidColumn);

            string geomAlias;
            switch (geomFeatureClass.Type)
            {
                case FeatureClassType.Point:
                    geomAlias = "p";
                    break;
                case FeatureClassType.LineString:
                    geomAlias = "l";
                    break;
                default:
                    geomAlias = "g";
                    break;
            }
            // fid refers to the geometry table alias used in the inner statement, so it is only
            // valid inside the generated SQL.
            fid = geomAlias + ".FID_ATTR";

            StringBuilder innerStatement = new StringBuilder();
            ISqlBuilder sqlBuilder = Factory.GetInstance(geomFeatureClass.Connection).CreateSqlBuilder(geomFeatureClass.Connection);
            Schema.ITable geomTable = geomFeatureClass.Connection.GetSchemaInfo().GetTable(geomFeatureClass.Name);

            // One WHEN branch is built per attribute class. Placeholder {i} matches the class's
            // index in the list, so the caller must supply its conditions in the same order.
            // Example with two classes: "select case when p.F_CLASS_ID_ATTR=<id0> then ( {0} )
            // when p.F_CLASS_ID_ATTR=<id1> then ( {1} ) end from <table> p where FID = <column>".
            innerStatement.Append("select case ");
            for (int i = 0; i < attributeFeatureClasses.Count; i++)
            {
                FeatureClass fc = attributeFeatureClasses[i];
                // A null entry throws partway through building. Nothing is returned, so no
                // half-built statement escapes.
                if (fc == null) { throw new ArgumentException(); }
                innerStatement.Append("when ");
                innerStatement.Append(geomAlias);
                innerStatement.Append('.');
                Schema.IAttribute geomFcIdAttr = geomTable.GetAttribute("F_CLASS_ID_ATTR");
                sqlBuilder.AppendAttributeName(innerStatement, geomFcIdAttr);
                innerStatement.Append('=');
                // The class ID is rendered as a literal of the attribute's own database type, so
                // the comparison matches the column type on each database.
                innerStatement.Append(sqlBuilder.GetSqlLiteral(fc.ID, geomFcIdAttr.DbDataType, new Tools.Delegates.Lazy<Schema.IAttribute>(() => geomFcIdAttr)));
                innerStatement.AppendLine(" then (");
                innerStatement.Append("  {");
                innerStatement.Append(i.ToString(CultureInfo.InvariantCulture));
                innerStatement.AppendLine("}");
                innerStatement.Append(") ");
            }
            innerStatement.Append("end from ");
            sqlBuilder.AppendTableName(innerStatement, geomTable);
            innerStatement.Append(' ');
            innerStatement.Append(geomAlias);
            // This correlates the subselect with the row the tracer is currently visiting, through
            // the FID column expression the outer skeleton supplies.
            innerStatement.Append(" where FID = ");
            innerStatement.Append(geomTableFidColumn);

            // The inner statement is passed as a format argument, not as part of the format
            // string. Its {0}, {1}… markers therefore survive this call and stay in the result for
            // the caller to fill.
            return string.Format(returnValue, innerStatement.ToString());
        }

        /// <summary>
        /// Creates the cost function skeleton which can be used for point and line tracing.
        /// </summary>
        /// <param name="geomFeatureClass">point or line feature class</param>
        /// <param name="attributeFeatureClasses">attribute feature classes of which the traces should have different costs</param>
        /// <param name="fid">output: the fid of the stop feature</param>
        /// <returns>skeleton for cost function in the given topology</returns>
        /// <exception cref="System.ArgumentNullException">geomFeatureClass, attributeFeatureClasses</exception>
        /// <exception cref="System.ArgumentException">geomFeatureClass is not a point or line feature class.</exception>
        /// <exception cref="System.ArgumentException">attributeFeatureClasses contains null</exception>
        [CanBeNull]
        public static string CreateCostFunctionSkeleton([NotNull] FeatureClass geomFeatureClass, [NotNull] IList<FeatureClass> attributeFeatureClasses, [CanBeNull] out string fid)
        {
            if (geomFeatureClass == null) { throw new ArgumentNullException("geomFeatureClass"); }
            if (attributeFeatureClasses == null) { throw new ArgumentNullException("attributeFeatureClasses"); }
            if (geomFeatureClass.Type != FeatureClassType.Point && geomFeatureClass.Type != FeatureClassType.LineString)
            {
                throw new ArgumentException("Only feature class type Point and LineString are allowed", "geomFeatureClass");
            }

            string geomTableFIDColumn;
            // The cost function is wrapped in the same outer skeleton as the stop condition; only
            // the inner part differs.
            string returnValue = LogicalTracing.CreateStopConditionSkeleton(geomFeatureClass, out geomTableFIDColumn);

            var sqlBuilder = Factory.GetInstance(geomFeatureClass.Connection).CreateSqlBuilder(geomFeatureClass.Connection);
            var geomTable = geomFeatureClass.Connection.GetSchemaInfo().GetTable(geomFeatureClass.Name);

            // A single class needs no CASE. The bare "{0}" lets the caller's one cost expression
            // stand alone, and fid becomes a correlated subselect that reads FID_ATTR for the
            // current row.
            if (attributeFeatureClasses.Count == 1)
            {
                StringBuilder subselectSql = new StringBuilder();
                subselectSql.AppendLine();
                subselectSql.Append("  (select ");
                var geomTableFidAttr = geomTable.GetAttribute("FID_ATTR");
                sqlBuilder.AppendAttributeName(subselectSql, geomTableFidAttr);
                subselectSql.Append(" from ");
                sqlBuilder.AppendTableName(subselectSql, geomTable);
                subselectSql.Append(" where FID = ");
                subselectSql.Append(geomTableFIDColumn);
                subselectSql.Append(')');

                fid = subselectSql.ToString();

                return "{0}";
            }

            string geomAlias;
            switch (geomFeatureClass.Type)
            {
                case FeatureClassType.Point:
                    geomAlias = "p";
                    break;
                case FeatureClassType.LineString:
                    geomAlias = "l";
                    break;
                default:
                    geomAlias = "g";
                    break;
            }
            // From here on, fid uses the alias form, as in the stop condition, because the CASE
            // statement below declares that alias.
            fid = geomAlias + ".FID_ATTR";

            StringBuilder innerStatement = new StringBuilder();
            innerStatement.Append("select case ");
            // Same per-class CASE construction as the stop condition: placeholder {i} corresponds
            // to list index i.
            for (int i = 0; i < attributeFeatureClasses.Count; i++)
            {
                FeatureClass fc = attributeFeatureClasses[i];
                if (fc == null) { throw new ArgumentException(); }
                innerStatement.Append("when ");
                innerStatement.Append(geomAlias);
                innerStatement.Append('.');
                var geomFcIdAttr = geomTable.GetAttribute("F_CLASS_ID_ATTR");
                sqlBuilder.AppendAttributeName(innerStatement, geomFcIdAttr);
                innerStatement.Append('=');
                innerStatement.Append(sqlBuilder.GetSqlLiteral(fc.ID, geomFcIdAttr.DbDataType, new Tools.Delegates.Lazy<Schema.IAttribute>(() => geomFcIdAttr)));
                innerStatement.AppendLine(" then (");
                innerStatement.Append("  {");
                innerStatement.Append(i.ToString(CultureInfo.InvariantCulture));
                innerStatement.AppendLine("}");
                innerStatement.Append(") ");
            }
            innerStatement.Append("end from ");
            sqlBuilder.AppendTableName(innerStatement, geomTable);
            innerStatement.Append(' ');
            innerStatement.Append(geomAlias);
            innerStatement.Append(" where FID = ");
            innerStatement.Append(geomTableFIDColumn);

            // The {i} markers survive formatting here too, because the inner statement is a format
            // argument.
            return string.Format(returnValue, innerStatement.ToString());
        }
        #endregion
    }
}
