/*
 * Spatial hash for snapping points. Each point and its tag go into a two-level grid, first by an x
 * cell and then by a y cell. Build measures the bounds of all points, picks a cell period for each
 * axis and inserts every point. Get and Remove look up the cells around a query point and then
 * apply an exact 2D distance test to each entry. Cell numbers repeat periodically across the
 * bounds, so one cell can hold points that are far apart, which is why that final distance test is
 * applied in both.
 */
namespace Autodesk.Map.IM.LRS.API.Tracing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Map.IM.Graphic;
    using JetBrains.Annotations;

    /// <summary>
    /// Stores points in cells. Points which are near to each other will be stored into the same cell.
    /// This class is used to snap points to an existing set.
    /// </summary>
    public class PointDictionary<T>
    {
        /// <summary>
        /// Maps a coordinate to a cell number through the supplied function. Capacity is one more
        /// than the rounded period.
        /// </summary>
        private class EqualityComparer : IEqualityComparer<double>
        {
            public int Capacity { get; private set; }

            private readonly Func<double, int> getHashCode;

            public EqualityComparer([NotNull]Func<double, int> getHashCode, int capacity)
            {
                if (getHashCode == null)
                    throw new ArgumentNullException(nameof(getHashCode));

                this.Capacity = capacity;
                this.getHashCode = getHashCode;
            }

            public bool Equals(double x, double y)
            {
                // Two coordinates count as equal when they fall in the same cell; with period 400
                // and minimum 0, x 35 and x 435 are equal.
                return GetHashCode(x) == GetHashCode(y);
            }

            public int GetHashCode(double obj)
            {
                return getHashCode(obj);
            }
        }

        public BoundingCube BoundingCube { get; private set; }

        /// <summary>
        /// Gets the point comparer.
        /// </summary>
        public IEqualityComparer<Point> PointComparer { get; private set; }

        /// <summary>
        /// Maps an x cell number to a map of y cell numbers, and each y cell to the entries in that
        /// cell. Remove drops empty cells and empty x maps, so a count of 0 means no entries.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, List<KeyValuePair<Point, T>>>> xCoordinates;
        private readonly Predicate<Geometry> anyInteract2DPredicate;

        private PointDictionary([NotNull]BoundingCube boundingCube, [NotNull]EqualityComparer xEqualityComparer, [NotNull]EqualityComparer yEqualityComparer)
        {
            if (boundingCube == null)
                throw new ArgumentNullException(nameof(boundingCube));
            if (xEqualityComparer == null)
                throw new ArgumentNullException(nameof(xEqualityComparer));
            if (yEqualityComparer == null)
                throw new ArgumentNullException(nameof(yEqualityComparer));

            BoundingCube = boundingCube;
            // Tests whether a point touches the bounds in 2D with tolerance 1e-13. Add throws for
            // points outside, and the single-argument Get and Remove return nothing for them.
            anyInteract2DPredicate = boundingCube.AnyInteract2DPredicate(1e-13);

            this.XEqualityComparer = xEqualityComparer;
            this.YEqualityComparer = yEqualityComparer;
            xCoordinates = new Dictionary<int, Dictionary<int, List<KeyValuePair<Point, T>>>>(xEqualityComparer.Capacity);
        }

        private EqualityComparer XEqualityComparer { get; set; }

        private EqualityComparer YEqualityComparer { get; set; }

        /// <summary>
        /// Builds the specified points with tags and a bounding box.
        /// </summary>
        /// <param name="pointsTags">The points tags.</param>
        /// <param name="boundingCube">The bounding box.</param>
        /// <returns></returns>
        public static PointDictionary<T> Build([NotNull] IEnumerable<KeyValuePair<Point, T>> pointsTags, BoundingCube boundingCube = null)
        {
            if (pointsTags == null)
                throw new ArgumentNullException(nameof(pointsTags));

            // possibly multiple iterations? Therefore check if it is already a list
            IList<KeyValuePair<Point, T>> list;
            // An existing list is reused because the points are enumerated twice: once for the
            // bounds and once for insertion.
            if (pointsTags is IList<KeyValuePair<Point, T>>)
            {
                list = (IList<KeyValuePair<Point, T>>)pointsTags;
            }
            else
            {
                list = pointsTags.ToList();
            }

            // The bounds are always recomputed from the points, replacing the argument.
            boundingCube = new BoundingCube();
            foreach (var x in list)
            {
                boundingCube.UpdateBounds(x.Key);
            }

            // With no points, both comparers map every coordinate to cell 0 with capacity 0.
            // Nothing is inserted, so Get and Remove return at once because the grid is empty.
            if (list.Count == 0)
            {
                return new PointDictionary<T>(
                    new BoundingCube(),
                    new EqualityComparer((double x) => 0, 0),
                    new EqualityComparer((double y) => 0, 0)
                );
            }

            // Divisor is the point count modulo 10, at least 1. For example, 25 points give 5, and
            // 30 points give 0, which becomes 1.
            var entriesCountModulo = Math.Max(list.Count % 10, 1);

            // Cell period along x in coordinate units, capped at 1000. For example, width 2000
            // with 25 points gives 2000 / 5 = 400. Zero width, when all points share one x, falls
            // back to 1 so the modulo never divides by zero.
            double xModulo = Math.Min(boundingCube.Width / entriesCountModulo, 1000d);
            if (xModulo == 0d)
                xModulo = 1d;

            double yModulo = Math.Min(boundingCube.Height / entriesCountModulo, 1000d);
            if (yModulo == 0d)
                yModulo = 1d;

            // A coordinate's cell is its offset from the minimum rounded to a whole number, taken
            // modulo the period, so cells are about one unit wide and repeat every period. Example
            // with MinX 0 and period 400: x 1234.6 rounds to 1235, and 1235 % 400 gives cell 35,
            // the same cell as x 35 or 435. Capacity is then 401.
            var result = new PointDictionary<T>(
                boundingCube,
                new EqualityComparer((double x) => Convert.ToInt32((Convert.ToInt64(x - boundingCube.MinX) % xModulo)), Convert.ToInt32(xModulo) + 1),
                new EqualityComparer((double y) => Convert.ToInt32((Convert.ToInt64(y - boundingCube.MinY) % yModulo)), Convert.ToInt32(yModulo) + 1)
            );

            foreach (var kvp in list)
            {
                result.Add(kvp.Key, kvp.Value);
            }
            return result;
        }

        /// <summary>
        /// Adds the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="tag">The tag.</param>
        /// <exception cref="System.InvalidOperationException">Point is not inside of the defined bounds</exception>
        private void Add(Point point, T tag)
        {
            var anyInteract2DPredicate = this.anyInteract2DPredicate;

            if (!anyInteract2DPredicate(point))
                throw new InvalidOperationException("Point is not inside of the defined bounds");

            Dictionary<int, List<KeyValuePair<Point, T>>> verCoords;
            // Finds or creates the x cell map, then the y cell list inside it. Duplicate points
            // are kept as separate entries.
            if (!xCoordinates.TryGetValue(XEqualityComparer.GetHashCode(point.X), out verCoords))
            {
                verCoords = new Dictionary<int, List<KeyValuePair<Point, T>>>(YEqualityComparer.Capacity);
                xCoordinates.Add(XEqualityComparer.GetHashCode(point.X), verCoords);
            }

            List<KeyValuePair<Point, T>> entries;
            if (!verCoords.TryGetValue(YEqualityComparer.GetHashCode(point.Y), out entries))
            {
                entries = new List<KeyValuePair<Point, T>>();
                verCoords.Add(YEqualityComparer.GetHashCode(point.Y), entries);
            }

            entries.Add(new KeyValuePair<Point, T>(point, tag));
        }

        /// <summary>
        /// Removes points in this index which are within the given distance to the given <paramref name="point"/>. Point must exist.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>Number of removed points</returns>
        public int Remove(Point point)
        {
            // A null point or a point outside the bounds removes nothing. Otherwise only entries
            // at zero distance, meaning the same 2D position, are removed.
            if (point == null)
                return 0;
            var anyInteract2DPredicate = this.anyInteract2DPredicate;
            if (!anyInteract2DPredicate(point))
                return 0;
            return Remove(point, 0d);
        }

        /// <summary>
        /// Removes points in this index which are within the given distance to the given <paramref name="point"/>. Point must exist.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="distance">The distance.</param>
        /// <returns>Number of removed points</returns>
        public int Remove(Point point, double distance)
        {
            // optimization
            if (xCoordinates.Count == 0)
                return 0;

            // Cell numbers of the window edges, point ± distance, and of the point itself on each
            // axis.
            var xFrom = XEqualityComparer.GetHashCode(point.X - distance);
            var xTo = XEqualityComparer.GetHashCode(point.X + distance);
            var yFrom = YEqualityComparer.GetHashCode(point.Y - distance);
            var yTo = YEqualityComparer.GetHashCode(point.Y + distance);
            var centerX = XEqualityComparer.GetHashCode(point.X);
            var centerY = YEqualityComparer.GetHashCode(point.Y);
            // A window that wraps past the end of the cell cycle, or spans a whole cycle, scans every cell.
            if (xTo < centerX || xFrom > centerX || distance * 2 >= XEqualityComparer.Capacity - 1)
            {
                xFrom = 0;
                xTo = XEqualityComparer.Capacity;
            }
            if (yTo < centerY || yFrom > centerY || distance * 2 >= YEqualityComparer.Capacity - 1)
            {
                yFrom = 0;
                yTo = YEqualityComparer.Capacity;
            }
            // Exact 2D distance to each candidate, because a cell can also hold points a whole
            // period away.
            var distance2DFunction = point.Distance2DFunction();
            var horCells = new List<int>();
            // Cells are listed from the centre outward, alternating sides and kept within [xFrom,
            // xTo]. For example, centre 5, xFrom 3 and xTo 6 give 5, 4, 6, 3. In the full-scan
            // case the list covers 0 to Capacity, and cells with no entries are simply not found.
            for (int i = 0, to = Math.Max(xTo - centerX, centerX - xFrom); i <= to; i++)
            {
                int horCell = centerX - i;
                if (horCell >= xFrom)
                    horCells.Add(horCell);

                horCell = centerX + i;
                if (horCell <= xTo && centerX - i != centerX + i) // center already added
                    horCells.Add(horCell);
            }

            var verCells = new List<int>();
            // Same outward ordering for the y cells.
            for (int i = 0, to = Math.Max(yTo - centerY, centerY - yFrom); i <= to; i++)
            {
                int verCell = centerY - i;
                if (verCell >= yFrom)
                    verCells.Add(verCell);

                verCell = centerY + i;
                if (verCell <= yTo && centerY - i != centerY + i) // center already added
                    verCells.Add(verCell);
            }


            int countRemoved = 0;

            foreach (var horCell in horCells)
            {
                foreach (int verCell in verCells)
                {

                    Dictionary<int, List<KeyValuePair<Point, T>>> verCoords;
                    List<KeyValuePair<Point, T>> entries;
                    if (xCoordinates.TryGetValue(horCell, out verCoords) &&
                        verCoords.TryGetValue(verCell, out entries))
                    {
                        // Positions of the matching entries, in ascending order. Removing from the
                        // last one backwards keeps the earlier positions valid.
                        var indexes = entries.Select((e, i) => new { Index = i, Entry = e }).Where(e => distance2DFunction(e.Entry.Key) <= distance).ToList();

                        for (int i = indexes.Count - 1; i >= 0; i--)
                        {
                            entries.RemoveAt(indexes[i].Index);
                            countRemoved++;
                        }

                        // Empty containers are dropped so the empty-grid check at the top stays
                        // accurate.
                        if (entries.Count == 0)
                        {
                            verCoords.Remove(verCell);
                            if (verCoords.Count == 0)
                                xCoordinates.Remove(horCell);
                        }
                    }
                }
            }

            return countRemoved;
        }

        /// <summary>
        /// Returns all entries within this dictionary which have the given point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<Point, T>> Get(Point point)
        {
            // A null point or a point outside the bounds yields nothing. Otherwise only entries at
            // exactly the same 2D position are returned.
            if (point == null)
                yield break;
            var anyInteract2DPredicate = this.anyInteract2DPredicate;
            if (!anyInteract2DPredicate(point))
                yield break;

            foreach (var v in Get(point, 0d))
                yield return v;
        }

        /// <summary>
        /// Returns all Points within this dictionary which are within the given distance to the point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<Point, T>> Get(Point point, double distance)
        {
            // The body runs only when the result is enumerated, so the grid is read at that time;
            // Graph.Add materialises it with ToList.
            if (xCoordinates.Count == 0)
                yield break;

            int xFrom = XEqualityComparer.GetHashCode(point.X - distance);
            int xTo = XEqualityComparer.GetHashCode(point.X + distance);
            int yFrom = YEqualityComparer.GetHashCode(point.Y - distance);
            int yTo = YEqualityComparer.GetHashCode(point.Y + distance);
            int centerX = XEqualityComparer.GetHashCode(point.X);
            int centerY = YEqualityComparer.GetHashCode(point.Y);
            // A window that wraps past the end of the cell cycle, or spans a whole cycle, scans every cell.
            if (xTo < centerX || xFrom > centerX || distance * 2 >= XEqualityComparer.Capacity - 1)
            {
                xFrom = 0;
                xTo = XEqualityComparer.Capacity;
            }
            if (yTo < centerY || yFrom > centerY || distance * 2 >= YEqualityComparer.Capacity - 1)
            {
                yFrom = 0;
                yTo = YEqualityComparer.Capacity;
            }
            // Exact 2D test for each candidate, because a cell can also hold points a whole period
            // away.
            var withinDistance2DPredicate = point.WithinDistance2DPredicate(distance);

            List<int> horCells = new List<int>();
            for (int i = 0, to = Math.Max(xTo - centerX, centerX - xFrom); i <= to; i++)
            {
                int horCell = centerX - i;
                if (horCell >= xFrom)
                    horCells.Add(horCell);

                horCell = centerX + i;
                if (horCell <= xTo && centerX - i != centerX + i) // center already added
                    horCells.Add(horCell);
            }

            var verCells = new List<int>();
            for (int i = 0, to = Math.Max(yTo - centerY, centerY - yFrom); i <= to; i++)
            {
                int verCell = centerY - i;
                if (verCell >= yFrom)
                    verCells.Add(verCell);

                verCell = centerY + i;
                if (verCell <= yTo && centerY - i != centerY + i) // center already added
                    verCells.Add(verCell);
            }


            // Results come in cell order, centre cells first, and are not sorted by distance.
            foreach (int horCell in horCells)
            {
                foreach (int verCell in verCells)
                {
                    Dictionary<int, List<KeyValuePair<Point, T>>> verCoords;
                    List<KeyValuePair<Point, T>> entries;
                    if (xCoordinates.TryGetValue(horCell, out verCoords) &&
                        verCoords.TryGetValue(verCell, out entries))
                    {
                        foreach (var kvp in entries)
                        {
                            if (withinDistance2DPredicate(kvp.Key))
                                yield return kvp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields the entries of one cell that lie within distance, judged by the given distance
        /// function. It yields nothing when either the x cell or the y cell is absent.
        /// </summary>
        private IEnumerable<KeyValuePair<Point, T>> GetEntriesAt(int hor, int ver, double distance, Func<Geometry, double> distance2DFunction)
        {
            Dictionary<int, List<KeyValuePair<Point, T>>> verCoords;
            if (xCoordinates.TryGetValue(hor, out verCoords))
            {
                List<KeyValuePair<Point, T>> entries;
                if (!verCoords.TryGetValue(ver, out entries))
                    yield break;

                foreach (var entry in entries)
                {
                    if (distance2DFunction(entry.Key) <= distance)
                        yield return entry;
                }
            }
        }
    }
}
