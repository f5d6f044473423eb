/*
 * Keeps line-string feature items in an order where each item's end meets the next item's start,
 * so the whole chain can be used as one line. Each item's UseReverse flag records whether its ends
 * are read swapped; GetStart and GetEnd honour it, and Add, Sort and Remove set or reset it while
 * keeping the Consecutive flag current. Add checks a new item only against the end of the chain,
 * whereas Sort rebuilds the whole order outward from the first item. While Consecutive is true,
 * ToLine2D and ToLine3D join the geometries in list order and cache the result. Point-on-line
 * queries report the list indices of the items a point lies on. Most members take lockObject,
 * directly or through the overload they call, and C# locks are reentrant, so the nested calls
 * between them do not block.
 */
#region

using System;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using SysMath = global::System.Math;
#endregion

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// The debugger shows the count, the expiration state only when WatchExpiration is set, and the
    /// Consecutive flag.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Count = {Count}, {WatchExpiration ? \"IsExpired = \" + IsExpired : \"\",nq}, Consecutive = {Consecutive}")]
    public class LineStringFeatureItemCollection<T> : GeometryFeatureItemCollection<T>, IEnumerable<ILineStringFeatureItem>
        where T : class, ILineStringFeatureItem
    {
        #region PointComparer Nested Type

        /// <summary>
        /// Decides whether two points coincide within a tolerance, in the plane or in space; the
        /// collection uses it to test whether line ends touch.
        /// </summary>
        public class PointComparer : IEqualityComparer<Point>
        {
            #region Fields

            /// <summary>
            /// Comparers are cached per tolerance and dimension pair; because this class is nested
            /// in a generic type, each closed LineStringFeatureItemCollection&lt;T&gt; has its own
            /// dictionary.
            /// </summary>
            private static readonly Dictionary<string, PointComparer> instances = new Dictionary<string, PointComparer>();
            private readonly Tolerance tolerance;

            #endregion

            #region Cnstr/Dstr

            /// <summary>
            /// The SDO tolerance is converted once here, so every Equals call on this instance
            /// reuses the same Tolerance object.
            /// </summary>
            private PointComparer(double sdoTolerance, int dimensions)
            {
                Dimensions = dimensions;
                tolerance = Tolerance.CreateFromSDOTolerance(sdoTolerance);
            }

            #endregion

            public Tolerance Tolerance => tolerance;
            public int Dimensions { get; private set; }

            /// <summary>
            /// Returns the cached comparer for the pair and creates it on first request; the key is
            /// the tolerance's string form, ';' and the dimension count, so two calls with
            /// tolerance 0.005 and 2 dimensions get the same instance.
            /// </summary>
            public static PointComparer GetSDOInstance(double tolerance, int dimensions)
            {
                string key = tolerance + ";" + dimensions;
                if (instances.ContainsKey(key) == false)
                {
                    instances.Add(key, new PointComparer(tolerance, dimensions));
                }
                return instances[key];
            }

            #region IEqualityComparer<Point> Members

            /// <summary>
            /// Either argument being null throws; with exactly 2 dimensions the points are compared
            /// in the plane, so Z differences are ignored, and any other value compares in 3D.
            /// </summary>
            public bool Equals(Point item1, Point item2)
            {
                if (item1 == null) throw new ArgumentNullException(nameof(item1));
                if (item2 == null) throw new ArgumentNullException(nameof(item2));
                if (Dimensions == 2)
                {
                    Point2D p1 = item1.ToPoint2D();
                    Point2D p2 = item2.ToPoint2D();
                    return p1.Equals(p2, tolerance);
                }
                else
                {
                    Point3D p1 = item1.ToPoint3D();
                    Point3D p2 = item2.ToPoint3D();
                    return p1.Equals(p2, tolerance);
                }
            }

            /// <summary>
            /// Hashing is not supported, so this comparer works only where Equals is called
            /// pairwise; a Dictionary or HashSet built with it throws NotSupportedException on its
            /// first insert or lookup.
            /// </summary>
            public int GetHashCode(Point obj)
            {
                throw new NotSupportedException();
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Cached joined geometries. They are only valid while the items are consecutive and are
        /// dropped whenever items are added or removed, Consecutive turns false or the collection is cleared.
        /// </summary>
        private Line2D asLine2D;
        /// <summary>
        /// The 3D counterpart of asLine2D, cleared under the same conditions.
        /// </summary>
        private Line3D asLine3D;
        /// <summary>
        /// Guards the list, both caches and the items' UseReverse flags.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// An empty collection counts as consecutive.
        /// </summary>
        private bool consecutive = true;

        #region Cnstr/Dstr

        public LineStringFeatureItemCollection([NotNull]TBConnection connection)
            : base(connection)
        {
        }

        public LineStringFeatureItemCollection([NotNull]TBConnection connection, int capacity)
            : base(connection, capacity)
        {
        }

        /// <summary>
        /// The supplied items arrive in an unchecked order, so the collection starts as not
        /// consecutive; Sort can establish a chain afterwards.
        /// </summary>
        public LineStringFeatureItemCollection([NotNull]TBConnection connection, [NotNull]IEnumerable<T> list)
            : base(connection, list)
        {
            Consecutive = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the items, read with their UseReverse flags, form one chain in list order;
        /// only this class changes it.
        /// </summary>
        public bool Consecutive
        {
            get { return consecutive; }
            private set
            {
                // Setting the flag to true leaves the caches as they are.
                if (consecutive == true && value == false)
                {
                    // invalidate caches that assume consecutive
                    asLine2D = null;
                    asLine3D = null;
                }
                consecutive = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified item is connected to the current collection.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified item is connected; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="other" /> == <c>null</c>.</exception>
        public bool IsConsecutive(ILineStringFeatureItem other)
        {
            // The comparer is built from the candidate's own tolerance and dimensions, not from
            // the items already in the list.
            if (other == null) throw new ArgumentNullException(nameof(other));
            return IsConsecutive(other, PointComparer.GetSDOInstance(other.Tolerance, other.Dimensions));
        }

        /// <summary>
        /// Determines whether the specified item is connected to the current collection.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        ///   <c>true</c> if the specified item is connected; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="comparer" /> == <c>null</c>.</exception>
        public bool IsConsecutive(ILineStringFeatureItem other, IEqualityComparer<Point> comparer)
        {
            if (comparer == null) throw new ArgumentNullException(nameof(comparer));
            lock (lockObject)
            {
                // An empty collection accepts any item, and a broken chain accepts none.
                if (Count == 0) return true;
                if (Consecutive == false) return false;
                // Only the candidate's geometry is loaded here; the first and last items are
                // judged by their HasGeometry as it stands.
                other.LoadGeometry();
                if (other.HasGeometry == false) return false;

                T first = this[0];
                if (first.HasGeometry == false) return false;
                // The candidate may attach in front of the first item in either direction, since
                // both of its ends are compared with the chain start.
                if (comparer.Equals(GetStart(first), other.End)) return true;
                if (comparer.Equals(GetStart(first), other.Start)) return true;

                // Otherwise it may attach behind the last item; for example, with the chain ending
                // at (5,0), an item running from (9,0) to (5,0) matches at its End and the method
                // returns true.
                T last = this[Count - 1];
                if (last.HasGeometry == false) return false;
                if (comparer.Equals(GetEnd(last), other.End)) return true;
                if (comparer.Equals(GetEnd(last), other.Start)) return true;

                return false;
            }
        }

        /// <summary>
        /// Sorts the LineString collection so that they form a line.
        /// </summary>
        public void Sort()
        {
            // All comparisons use the first item's tolerance and dimensions.
            lock (lockObject)
            {
                if (Count == 0) return;
                T item = this[0];
                Sort(PointComparer.GetSDOInstance(item.Tolerance, item.Dimensions));
            }
        }

        /// <summary>
        /// Sorts the LineString collection so that they form a line.
        /// </summary>
        public void Sort([NotNull]IEqualityComparer<Point> comparer)
        {
            if (comparer == null) throw new ArgumentNullException(nameof(comparer));
            lock (lockObject)
            {
                if (Count == 0) return;
                // Set before anything else, which drops the caches; if the method returns early
                // because the first item has no geometry, the collection stays not consecutive.
                Consecutive = false;

                // Every flag is reset so orientations from earlier Add or Sort calls don't carry
                // over, and each geometry is loaded before its ends are read.
                foreach (T item in internalList)
                {
                    item.UseReverse = false;
                    item.LoadGeometry();
                }

                // The first item, read forward, seeds the chain; every other item is placed
                // relative to it.
                T first = internalList[0];
                if (first.HasGeometry == false) return;

                // The work is done on a copy so the internal list keeps its old order if the chain
                // can't be completed.
                var inputList = new List<T>(internalList);
                var nextLine = new LinkedList<T>();
                nextLine.AddFirst(first);
                inputList.Remove(first);

                // Each outer pass scans all remaining items; the loop stops once every item is
                // placed or a full pass attaches nothing.
                bool atLeastOneSegmentConnected = true;
                bool missingGeometry = false;
                while ((inputList.Count > 0) & atLeastOneSegmentConnected)
                {
                    atLeastOneSegmentConnected = false;
                    for (int i = 0; i < inputList.Count; i++)
                    {
                        T line = inputList[i];
                        // An item without geometry aborts the whole sort; it stays in inputList,
                        // so the result is reported as not consecutive.
                        if (line.HasGeometry == false)
                        {
                            missingGeometry = true;
                            break;
                        }
                        // First try to prepend, comparing both ends of the candidate with the
                        // chain's current start in its chain direction.
                        Point start = GetStart(nextLine.First.Value);
                        bool lineEndMeetsStart = comparer.Equals(start, line.End);
                        bool lineStartMeetsStart = comparer.Equals(start, line.Start);
                        if (lineEndMeetsStart && lineStartMeetsStart)
                        {
                            // Both results (start and end point) from Equal() are true. 
                            // This means that start and end point are too close.
                            // To resolve this we check the distance for the candidates
                            // at the actual start point ("start"). So the nearer one also is the candidate.
                            double distEnd = GetDistance(line.Dimensions, GetStart(nextLine.First.Value), line.End);
                            double distStart = GetDistance(line.Dimensions, GetStart(nextLine.First.Value), line.Start);
                            // The end nearer the chain start is taken as the touching one, and it
                            // must be the line's End; for example, with the start at (0,0) and a
                            // line from (0.3,0) to (0.1,0), distEnd is 0.1 and distStart 0.3, so
                            // the line stays forward.
                            if (distEnd > distStart)
                            {
                                line.UseReverse = true;
                            }
                        }
                        else
                        {
                            if (lineEndMeetsStart || lineStartMeetsStart)
                            {
                                // Exactly one end touches; if it is the line's Start, the line is
                                // read reversed so that its end meets the chain start.
                                line.UseReverse = lineStartMeetsStart;
                            }
                        }

                        // After prepending, i is stepped back because Remove shifts the later
                        // items down by one and the next one would otherwise be skipped.
                        if (lineEndMeetsStart || lineStartMeetsStart)
                        {
                            nextLine.AddFirst(line);
                            atLeastOneSegmentConnected = true;
                            inputList.Remove(line);
                            i--; // go back by one
                            continue;
                        }

                        // Otherwise try to append after the chain's current end.
                        Point end = GetEnd(nextLine.Last.Value);
                        bool lineStartMeetsEnd = comparer.Equals(end, line.Start);
                        bool lineEndMeetsEnd = comparer.Equals(end, line.End);

                        // as above for distances, but at the end of the line string.
                        // Start and end point are too close to each other
                        if (lineStartMeetsEnd && lineEndMeetsEnd)
                        {
                            double distEnd = GetDistance(line.Dimensions, GetEnd(nextLine.Last.Value), line.Start);
                            double distStart = GetDistance(line.Dimensions, GetEnd(nextLine.Last.Value), line.End);
                            // Here distEnd is the distance to line.Start and distStart the
                            // distance to line.End, so the line is reversed only when its Start is
                            // the farther end.
                            if (distEnd > distStart)
                            {
                                line.UseReverse = true;
                            }
                        }
                        else
                        {
                            if (lineStartMeetsEnd || lineEndMeetsEnd)
                            {
                                // A line whose End touches the chain end is reversed, so it runs
                                // away from the chain.
                                line.UseReverse = lineEndMeetsEnd;
                            }
                        }

                        if (lineStartMeetsEnd || lineEndMeetsEnd)
                        {
                            // Appending also steps i back for the same index shift.
                            nextLine.AddLast(line);
                            atLeastOneSegmentConnected = true;
                            inputList.Remove(line);
                            i--; // go back by one
                        }
                    }
                    // Stops the outer loop too; the remaining items leave inputList non-empty.
                    if (missingGeometry) break;
                }

                // if not all submitted values where found, the algorithm or the geometry is broken
                if (inputList.Count > 0)
                {
                    // On failure every flag is cleared and the internal list keeps its original
                    // order.
                    foreach (T item in internalList)
                    {
                        item.UseReverse = false;
                    }
                    Consecutive = false;
                }
                else
                {
                    // On success the list takes the chain order; for example, [A (1,0)->(2,0), C
                    // (3,0)->(2,0), B (0,0)->(1,0)] becomes [B, A, C] with C reversed, so the
                    // chain runs from (0,0) to (3,0).
                    Consecutive = true;
                    internalList.Clear();
                    internalList.AddRange(nextLine);
                }
            }
        }

        /// <summary>
        /// Joins all geometries of the collection into one.
        /// </summary>
        public Line2D ToLine2D()
        {
            lock (lockObject)
            {
                if (Count == 0) return null;
                // The first item's SDO tolerance applies to the whole join.
                Tolerance tolerance = Tolerance.CreateFromSDOTolerance(this[0].Tolerance);
                return ToLine2D(tolerance);
            }
        }

        public Line2D ToLine2D([NotNull]Tolerance tolerance)
        {
            if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
            return ToLine2D(new PlaneGeometry.Settings(tolerance, true));
        }

        public Line2D ToLine2D([NotNull]PlaneGeometry.Settings planeGeometrySettings)
        {
            if (planeGeometrySettings == null) throw new ArgumentNullException(nameof(planeGeometrySettings));
            if (Count == 0) return null;
            // A single item is converted directly from its geometry, without caching and without
            // checking Consecutive.
            if (Count == 1) return this[0].Geometry.ToLine2D();

            // Once cached, the line is returned for later calls whatever settings they pass, until
            // the cache is cleared.
            if (asLine2D == null)
            {
                // Joining needs a consecutive collection; otherwise LinesNotConsecutiveException
                // is thrown.
                if (Consecutive == false) throw new LinesNotConsecutiveException();

                lock (lockObject)
                {
                    // Segments are joined in list order, each join using the same settings.
                    Line2D result = this[0].Geometry.ToLine2D();
                    for (int i = 1; i < internalList.Count; i++)
                    {
                        result = result.GetJoined(this[i].Geometry.ToLine2D(), planeGeometrySettings);
                    }
                    // If the cleanup yields null, the uncleaned join is kept.
                    Line2D cleanResult = result.GetCleanedUp(planeGeometrySettings.Tolerance);
                    if (cleanResult != null)
                    {
                        result = cleanResult;
                    }
                    // Cached until items are added or removed, Consecutive turns false or Clear runs.
                    asLine2D = result;
                }
            }
            return asLine2D;
        }

        /// <summary>
        /// Joins all geometries of the collection into one.
        /// </summary>
        public Line3D ToLine3D()
        {
            lock (lockObject)
            {
                if (Count == 0) return null;
                // The first item's SDO tolerance applies to the whole join.
                Tolerance tolerance = Tolerance.CreateFromSDOTolerance(this[0].Tolerance);
                return ToLine3D(tolerance);
            }
        }

        public Line3D ToLine3D([NotNull]Tolerance tolerance)
        {
            if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
            return ToLine3D(new PlaneGeometry.Settings(tolerance, true));
        }

        public Line3D ToLine3D([NotNull]PlaneGeometry.Settings planeGeometrySettings)
        {
            if (planeGeometrySettings == null) throw new ArgumentNullException(nameof(planeGeometrySettings));
            lock (lockObject)
            {
                if (Count == 0) return null;
                // A single item is converted directly, without caching and without checking
                // Consecutive.
                if (Count == 1) return this[0].Geometry.ToLine3D();

                // As in the 2D path, a cached line is returned whatever settings later calls pass.
                if (asLine3D == null)
                {
                    if (Consecutive == false) throw new LinesNotConsecutiveException();

                    Line3D result = this[0].Geometry.ToLine3D();
                    for (int i = 1; i < internalList.Count; i++)
                    {
                        // Unlike the 2D path, each join uses the tolerance of the segment being
                        // added and takes only the vertex optimisation flag from the settings; the
                        // final cleanup uses the settings' tolerance.
                        var tol = Tolerance.CreateFromSDOTolerance(this[i].Tolerance);
                        result = result.GetJoined(this[i].Geometry.ToLine3D(), new PlaneGeometry.Settings(tol, planeGeometrySettings.OptimizeVertexOnJoinSegments));
                    }

                    var cleanResult = result.GetCleanedUp(planeGeometrySettings.Tolerance);
                    if (cleanResult != null)
                    {
                        result = cleanResult;
                    }
                    asLine3D = result;
                }
                return asLine3D;
            }
        }

        /// <summary>
        /// Merges all Line2D and returns one LineString
        /// </summary>
        /// <param name="optimizeVertexOnLine">Specifies if points are removed when on lines</param>
        public LineString ToLineString(bool optimizeVertexOnLine = true)
        {
            lock (lockObject)
            {
                if (Count == 0)
                {
                    return null;
                }

                // The first item's SDO tolerance is used, with the caller's choice about removing
                // vertices that lie on the line.
                Tolerance tolerance = Tolerance.CreateFromSDOTolerance(this[0].Tolerance);
                return ToLineString(new PlaneGeometry.Settings(tolerance, optimizeVertexOnLine));
            }
        }

        /// <summary>
        /// Merges all Line2D and returns one LineString
        /// </summary>
        /// <param name="tolerance">The tolerance</param>
        public LineString ToLineString(Tolerance tolerance)
        {
            if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
            return ToLineString(new PlaneGeometry.Settings(tolerance, true));
        }

        /// <summary>
        /// Merges all Line2D and returns one LineString
        /// </summary>
        /// <param name="planeGeometrySettings">The plane geometry settings for the tolerance</param>
        public LineString ToLineString(PlaneGeometry.Settings planeGeometrySettings)
        {
            lock (lockObject)
            {
                if (planeGeometrySettings == null) throw new ArgumentNullException(nameof(planeGeometrySettings));
                if (Count == 0) return null;
                // The first item's Dimensions decide: exactly 2 builds from the joined 2D line and
                // anything else from the 3D line; both paths throw LinesNotConsecutiveException on
                // a broken chain of more than one item.
                if (this[0].Dimensions == 2)
                {
                    return GeomFactory.Default.BuildGeometry(ToLine2D(planeGeometrySettings));
                }
                return GeomFactory.Default.BuildGeometry(ToLine3D(planeGeometrySettings));
            }
        }

        /// <summary>
        /// Gets the start point of the collection of LineStrings.
        /// </summary>
        /// <returns>The start point</returns>
        /// <exception cref="Autodesk.Map.IM.PlaneGeometry.LinesNotConsecutiveException">if the collection if not consecutive.</exception>
        public Point GetStartPoint()
        {
            lock (lockObject)
            {
                if (Count == 0) return null;
                // The chain start is the first item's start in its chain direction, so a reversed
                // first item yields its End.
                if (Consecutive == false) throw new LinesNotConsecutiveException();
                return GetStart(this[0]);
            }
        }

        /// <summary>
        /// Gets the end point of the collection of LineStrings.
        /// </summary>
        /// <returns>The end point</returns>
        /// <exception cref="Autodesk.Map.IM.PlaneGeometry.LinesNotConsecutiveException">if the collection if not consecutive.</exception>
        public Point GetEndPoint()
        {
            lock (lockObject)
            {
                if (Count == 0) return null;
                if (Consecutive == false) throw new LinesNotConsecutiveException();
                // The chain end is the last item's end in its chain direction.
                return GetEnd(this[Count - 1]);
            }
        }

        /// <summary>
        /// Returns the indices, in list order, of every item the point lies on; the result is empty
        /// when the collection is empty, the point has no geometry or no item has geometry.
        /// </summary>
        public int[] IsPointOnLines(IPointFeatureItem pointFeatureItem, bool includeEndPoints)
        {
            if (pointFeatureItem == null) throw new ArgumentNullException(nameof(pointFeatureItem));
            lock (lockObject)
            {
                if (Count == 0) return new int[0];
                pointFeatureItem.LoadGeometry();
                if (pointFeatureItem.HasGeometry == false) return new int[0];

                ILineStringFeatureItem lineStringItem = null;
                // The first item whose geometry loads supplies the tolerance and dimensions that
                // are combined with the point's.
                foreach (T item in internalList)
                {
                    item.LoadGeometry();
                    if (item.HasGeometry == false) continue;
                    lineStringItem = item;
                    break;
                }

                if (lineStringItem == null) return new int[0];

                // The smaller tolerance and the smaller dimension count win; for example, a 3D
                // line and a 2D point are tested in the plane.
                double tolerance = SysMath.Min(lineStringItem.Tolerance, pointFeatureItem.Tolerance);
                int dimensions = SysMath.Min(lineStringItem.Dimensions, pointFeatureItem.Dimensions);
                var planeTolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(tolerance);
                return IsPointOnLines(pointFeatureItem.Geometry, planeTolerance, dimensions, includeEndPoints);
            }
        }

        /// <summary>
        /// Collects every match; end points count only when includeEndPoints is true.
        /// </summary>
        public int[] IsPointOnLines([NotNull]Point point, [NotNull]Tolerance tolerance, int dimensions, bool includeEndPoints)
        {
            lock (lockObject)
            {
                if (Count == 0) return new int[0];
                return IsPointOnLines(point, tolerance, dimensions, false, includeEndPoints);
            }
        }

        /// <summary>
        /// Returns the index of the first item the point lies on, or -1 when there is none or
        /// nothing can be tested.
        /// </summary>
        public int IsPointOnLine(IPointFeatureItem pointFeatureItem, bool includeEndPoints)
        {
            if (pointFeatureItem == null) throw new ArgumentNullException(nameof(pointFeatureItem));
            lock (lockObject)
            {
                if (Count == 0) return -1;
                pointFeatureItem.LoadGeometry();
                if (pointFeatureItem.HasGeometry == false) return -1;

                ILineStringFeatureItem lineStringItem = null;
                foreach (T item in internalList)
                {
                    item.LoadGeometry();
                    if (item.HasGeometry == false) continue;
                    lineStringItem = item;
                    break;
                }

                if (lineStringItem == null) return -1;

                // The smaller tolerance and the smaller dimension count win, as in IsPointOnLines.
                double tolerance = SysMath.Min(lineStringItem.Tolerance, pointFeatureItem.Tolerance);
                int dimensions = SysMath.Min(lineStringItem.Dimensions, pointFeatureItem.Dimensions);
                var planeTolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(tolerance);
                return IsPointOnLine(pointFeatureItem.Geometry, planeTolerance, dimensions, includeEndPoints);
            }
        }

        public int IsPointOnLine([NotNull]Point point, [NotNull]Tolerance tolerance, int dimensions, bool includeEndPoints)
        {
            lock (lockObject)
            {
                if (Count == 0) return -1;
                int[] result = IsPointOnLines(point, tolerance, dimensions, true, includeEndPoints);
                // An empty match list maps to -1.
                if (result.Length == 0) return -1;
                return result[0];
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Each item is loaded and tested on its own, items without geometry are skipped, and the
        /// indices are positions in internalList.
        /// </summary>
        private int[] IsPointOnLines(Point point, [NotNull]Tolerance tolerance, int dimensions, bool returnFristMatch, bool includeEndPoints)
        {
            if (point == null) throw new ArgumentNullException(nameof(point));
            if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
            lock (lockObject)
            {
                if (Count == 0) return new int[0];
                var result = new List<int>();
                for (int i = 0; i < internalList.Count; i++)
                {
                    T item = internalList[i];
                    item.LoadGeometry();
                    if (item.HasGeometry == false) continue;
                    if (item.IsPointOnLine(point, tolerance, dimensions, includeEndPoints))
                    {
                        // The first-match variant returns as soon as one item contains the point.
                        if (returnFristMatch) return new int[] { i };
                        result.Add(i);
                    }
                }
                return result.ToArray();
            }
        }

        #endregion

        #region Overrides of FeatureItemCollection<T>

        public override void Add(T item)
        {
            // The comparer comes from the new item's own tolerance and dimensions.
            Add(item, PointComparer.GetSDOInstance(item.Tolerance, item.Dimensions));
        }

        public void Add(T item, IEqualityComparer<Point> comparer)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (comparer == null) throw new ArgumentNullException(nameof(comparer));
            lock (lockObject)
            {
                // Orientation is checked only while consecutive, with at least one item, and when
                // the new item already reports geometry; the item is compared only with the chain
                // end and is always appended.
                if (Consecutive && Count >= 1 && item.HasGeometry)
                {
                    T last = internalList[internalList.Count - 1];
                    if (last.HasGeometry)
                    {
                        bool itemStartMeetsEnd = comparer.Equals(GetEnd(last), item.Start);
                        bool itemEndMeetsEnd = comparer.Equals(GetEnd(last), item.End);

                        if (itemStartMeetsEnd && itemEndMeetsEnd)
                        {
                            // Both results (start and end point) from Equal() are true. 
                            // This means that start and end point are too close.
                            // To resolve this we check the distance for the candidates
                            // at the actual start point ("start"). So the nearer one also is the candidate.
                            double distEnd = GetDistance(item.Dimensions, GetEnd(last), item.Start);
                            double distStart = GetDistance(item.Dimensions, GetEnd(last), item.End);
                            // Here distEnd is the distance to item.Start and distStart the
                            // distance to item.End, so the nearer end attaches and the item is
                            // reversed only when its Start is the farther end.
                            if (distEnd > distStart)
                            {
                                item.UseReverse = true;
                            }
                        }
                        else
                        {
                            if (itemStartMeetsEnd || itemEndMeetsEnd)
                            {
                                // When exactly one end touches and it is the End, the item is
                                // reversed; for example, with the last item ending at (5,0), an
                                // item from (8,0) to (5,0) gets UseReverse, so GetEnd returns
                                // (8,0).
                                item.UseReverse = itemEndMeetsEnd;
                            }
                            else
                            {
                                // If no end touches, the collection stops being consecutive and
                                // every flag is cleared, yet the item is still added.
                                Consecutive = false;
                                foreach (T t in internalList)
                                {
                                    t.UseReverse = false;
                                }
                            }
                        }
                    }
                }
                // The caches are dropped on every add because the list changes.
                asLine2D = null;
                asLine3D = null;
                base.Add(item);
            }
        }

        public override bool Remove(T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            lock (lockObject)
            {
                if (Consecutive && Count > 0)
                {
                    // Removing the first or last item keeps the chain; removing an inner item
                    // breaks it, and all flags are then cleared.
                    Consecutive = (item == this[0]) || (item == this[Count - 1]); // if the first or last item is removed, the collection might still be consecutive
                    if (Consecutive == false)
                    {
                        // clean relevant now
                        foreach (T t in internalList)
                        {
                            t.UseReverse = false;
                        }
                    }
                }
                bool result = base.Remove(item);
                asLine2D = null;
                asLine3D = null;
                // Zero or one item always counts as consecutive.
                if (Count <= 1)
                {
                    Consecutive = true;
                }
                if (Count == 1)
                {
                    // A lone item is read forward again.
                    internalList[0].UseReverse = false;
                }
                return result;
            }
        }

        public override void Clear()
        {
            lock (lockObject)
            {
                base.Clear();
                // An empty collection is consecutive, and the caches are dropped with the items.
                Consecutive = true;
                asLine2D = null;
                asLine3D = null;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Reads an item's start in its chain direction, so a reversed item yields its End.
        /// </summary>
        private static Point GetStart(ILineStringFeatureItem item)
        {
            if (item.UseReverse == false) return item.Start;
            return item.End;
        }

        /// <summary>
        /// Reads an item's end in its chain direction, so a reversed item yields its Start.
        /// </summary>
        private static Point GetEnd(ILineStringFeatureItem item)
        {
            if (item.UseReverse == false) return item.End;
            return item.Start;
        }

        /// <summary>
        /// Measures in the plane for exactly 2 dimensions and in space otherwise; used only to
        /// break ties when both ends of an item are within tolerance.
        /// </summary>
        private double GetDistance(int dimensions, Point p1, Point p2)
        {
            if (p1 == null) throw new ArgumentNullException(nameof(p1));
            if (p2 == null) throw new ArgumentNullException(nameof(p2));
            if (dimensions == 2)
            {
                Point2D item1 = p1.ToPoint2D();
                Point2D item2 = p2.ToPoint2D();
                return item1.DistanceTo(item2);
            }
            Point3D pa = p1.ToPoint3D();
            Point3D pb = p2.ToPoint3D();
            return pa.DistanceTo(pb);
        }

        #endregion

        #region IEnumerable<ILineStringFeatureItem> Members

        /// <summary>
        /// Hides the base enumerator so foreach yields ILineStringFeatureItem, casting each element
        /// from IGeometryFeatureItem.
        /// </summary>
        public new IEnumerator<ILineStringFeatureItem> GetEnumerator()
        {
            IEnumerator<IGeometryFeatureItem> enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (ILineStringFeatureItem)enumerator.Current;
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator goes through the typed enumerator above.
            return GetEnumerator();
        }
        #endregion

        #endregion
    }
}
