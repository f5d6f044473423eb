/*
 * Holds area topology data in memory: lines merged with their edges, centroids merged with their
 * Tcen records, islands and polygons. Each kind is kept in a BTreeSet keyed by a long fid, through
 * comparers that accept either the entity or a boxed long, so a bare fid can serve as the lookup
 * key. Beside these sets, a point-to-lines index records line endpoints, and CRTree spatial
 * indexes hold centroids, islands and polygons. Every add, update and delete keeps these secondary
 * indexes in step with the sets. A line and its edge share one LineEdge entry, and a centroid and
 * its Tcen share one CentroidTcen entry; the shared entry stays while either half is present.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using static Autodesk.Map.IM.AreaTopology.Analysis.InteractionFinder;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.PlaneGeometry;

using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    /// <summary>
    /// As an ILoader it returns the stored lines with their geometry. The other public members add,
    /// look up, update and delete each kind of entity by fid, and throw ArgumentOutOfRangeException
    /// when the fid is unknown or already in use.
    /// </summary>
    class InMemoryDb : ILoader
    {
        // Note!!
        //
        // Maybe it would be better to hardcode the in memory DB by (for example) replacing boxed longs by actual entities
        // and so on. On the other hand, it would be unreasonable to allow users to choose this DB type for running
        // an analysis as usually there's no reason for
        //
        // * using it for saving memory as the objects allocated etc. aren't small
        // * using it for better performance as building up the database can take a considerable time

        class LineEdgeAndLongEqualityComparer : IComparer<object>, IEqualityComparer<object>
        {
            /// <summary>
            /// Orders and compares LineEdge entries by Fid, so linesAndEdges can be searched with a
            /// boxed long alone.
            /// </summary>
            int IComparer<object>.Compare(object x, object y)
            {
                return CompareByFid(x, y);
            }

            /// <summary>
            /// Each argument is either a LineEdge, which contributes its Fid, or anything else,
            /// which is unboxed as long. Comparing a LineEdge with Fid 5 against a boxed 7 gives
            /// 5.CompareTo(7), which is negative. Keys must be boxed long exactly, because unboxing
            /// a boxed int as long throws InvalidCastException.
            /// </summary>
            private int CompareByFid(object x, object y)
            {
                LineEdge x1 = x as LineEdge;
                long x2 = x1 == null ? /*boxed*/(long)x : x1.Fid;

                LineEdge y1 = y as LineEdge;
                long y2 = y1 == null ? /*boxed*/(long)y : y1.Fid;

                return x2.CompareTo(y2);
            }

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return CompareByFid(x, y) == 0;
            }

            /// <summary>
            /// Uses the same fid rule as CompareByFid, so an entity and its boxed fid hash alike
            /// and stay consistent with Equals.
            /// </summary>
            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                LineEdge le = obj as LineEdge;
                long f = (le == null) ? /*boxed*/(long)obj : le.Fid;
                return f.GetHashCode();
            }
        }

        /// <summary>
        /// Does for CentroidTcen entries what LineEdgeAndLongEqualityComparer does for lines: an
        /// entity counts as its Fid and any other object is unboxed as long.
        /// </summary>
        class CentroidTcenAndLongEqualityComparer : IComparer<object>, IEqualityComparer<object>
        {
            int IComparer<object>.Compare(object x, object y)
            {
                return CompareByFid(x, y);
            }

            private int CompareByFid(object x, object y)
            {
                CentroidTcen x1 = x as CentroidTcen;
                long x2 = x1 == null ? /*boxed*/(long)x : x1.Fid;

                CentroidTcen y1 = y as CentroidTcen;
                long y2 = y1 == null ? /*boxed*/(long)y : y1.Fid;

                return x2.CompareTo(y2);
            }

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return CompareByFid(x, y) == 0;
            }

            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                CentroidTcen ce = obj as CentroidTcen;
                long f = (ce == null) ? /*boxed*/(long)obj : ce.Fid;
                return f.GetHashCode();
            }
        }

        /// <summary>
        /// Does the same for Face entries; the constructor stores both islands and polygons under
        /// this comparer.
        /// </summary>
        class FaceAndLongEqualityComparer : IComparer<object>, IEqualityComparer<object>
        {
            int IComparer<object>.Compare(object x, object y)
            {
                return CompareByFid(x, y);
            }

            private int CompareByFid(object x, object y)
            {
                Face x1 = x as Face;
                long x2 = x1 == null ? /*boxed*/(long)x : x1.Fid;

                Face y1 = y as Face;
                long y2 = y1 == null ? /*boxed*/(long)y : y1.Fid;

                return x2.CompareTo(y2);
            }

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return CompareByFid(x, y) == 0;
            }

            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                Face f1 = obj as Face;
                long f = (f1 == null) ? /*boxed*/(long)obj : f1.Fid;
                return f.GetHashCode();
            }
        }

        /// <summary>
        /// Holds one LineEdge per fid, whether it carries a line geometry, an edge fid or both.
        /// </summary>
        private readonly BTreeSet<object> linesAndEdges = new BTreeSet<object>(new LineEdgeAndLongEqualityComparer());
        private readonly BTreeSet<object> centroidsAndTcens = new BTreeSet<object>(new CentroidTcenAndLongEqualityComparer());

        /// <summary>
        /// Islands and polygons are created in the constructor and share one comparer instance.
        /// </summary>
        private readonly BTreeSet<object> islands;
        private readonly BTreeSet<object> polygons;
        /// <summary>
        /// Maps each endpoint to the array of lines that start or end there. The arrays are
        /// replaced rather than changed in place, so each change is written back to this tree.
        /// </summary>
        private readonly BTree<Point2D, LineEdge[]> pointToLines = new BTree<Point2D, LineEdge[]>(ComparableComparer<Point2D>.Instance);
        /// <summary>
        /// Holds only centroids whose geometry is regular; AddCentroid, UpdateCentroidGeometry and
        /// DeleteCentroid keep to this rule.
        /// </summary>
        private readonly CRTree<CentroidTcen> centroidsSpatial = new CRTree<CentroidTcen>();
        private readonly CRTree<Island> islandsSpatial = new CRTree<Island>();
        private readonly CRTree<Polygon> polygonsSpatial = new CRTree<Polygon>();

        public InMemoryDb()
        {
            // The comparer has no fields, so a single instance can serve both sets.
            FaceAndLongEqualityComparer c = new FaceAndLongEqualityComparer();

            this.islands = new BTreeSet<object>(c);
            this.polygons = new BTreeSet<object>(c);
        }

        /// <summary>
        /// If the fid already exists, its entry must be one whose line was deleted while its edge
        /// was kept. The line is then revived on that same object, and its FidEdge is kept. A live
        /// line with the same fid throws; an unknown fid gets a new entry.
        /// </summary>
        public LineEdge AddLine(long fid, PackedLine2D geom)
        {
            LineEdge le;
            object o;

            if (this.linesAndEdges.TryGetItem(fid, out o))
            {
                le = (LineEdge)o;

                if (!le.IsLineDeleted)
                {
                    throw new System.ArgumentOutOfRangeException("fid");
                }

                le.IsLineDeleted = false;
                le.Geom = geom;
            }
            else
            {
                le = new LineEdge(fid, geom);
                this.linesAndEdges.Add(le);
            }

            // A null geometry is allowed, but such a line has no endpoints and is left out of the
            // point index.
            if (geom != null)
            {
                this.AddToPointLinesDictionary(le);
            }

            return le;
        }

        /// <summary>
        /// Returns true for any entry with this fid, including one whose line is deleted but whose
        /// edge remains, so callers must check IsLineDeleted, as UpdateLineGeometry does.
        /// </summary>
        public bool TryGetLine(long fid, out LineEdge line)
        {
            object o;

            if (this.linesAndEdges.TryGetItem(fid, out o))
            {
                line = (LineEdge)o;
                return true;
            }

            line = null;
            return false;
        }

        /// <summary>
        /// A point with no lines gets an empty container rather than null, so callers always
        /// receive a read-only collection.
        /// </summary>
        public ICollection<LineEdge> GetLinesAt(Point2D point)
        {
            LineEdge[] lines;

            if (!this.pointToLines.TryGetValue(point, out lines))
            {
                lines = ArrayManipulator<LineEdge>.Instance.CreateContainer(EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance);
            }

            return ArrayManipulator<LineEdge>.Instance.GetReadOnlyCollection(lines);
        }

        /// <summary>
        /// The old geometry must be taken out of the point index before anything changes, because
        /// removal looks up the endpoints of the current Geom. With the new geometry it would
        /// search the wrong points and throw.
        /// </summary>
        public void UpdateLineGeometry(long fid, PackedLine2D geom)
        {
            LineEdge le;
            if (!this.TryGetLine(fid, out le) || le.IsLineDeleted)
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            if (le.Geom != null)
            {
                this.RemoveFromPointLinesDictionary(le);
            }

            // It will be necessary to change the key, thus remove and re-add.
            this.linesAndEdges.Delete(fid);

            // From here on the set holds newLe instead of le, and the point index is rebuilt from
            // newLe, so both indexes refer to the same object.
            LineEdge newLe = le.ReplaceByNewInstance();
            newLe.Geom = geom;

            this.linesAndEdges.Add(newLe);

            if (geom != null)
            {
                this.AddToPointLinesDictionary(newLe);
            }
        }

        /// <summary>
        /// Marks the line deleted on the existing object and always drops the entry. If an edge
        /// still uses this fid, a fresh instance with null geometry is added back, so TryGetEdge
        /// and DeleteEdge still find it.
        /// </summary>
        public void DeleteLine(long fid)
        {
            LineEdge le;
            if (!this.TryGetLine(fid, out le))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            if (le.Geom != null)
            {
                this.RemoveFromPointLinesDictionary(le);
            }

            le.IsLineDeleted = true;
            this.linesAndEdges.Delete(fid); // it will be removed in any case

            if (le.FidEdge != null)
            {
                LineEdge newLe = le.ReplaceByNewInstance();
                newLe.Geom = null;

                this.linesAndEdges.Add(newLe);
            }
        }

        /// <summary>
        /// Registers the line under its start point and, unless it is a loop, under its end point
        /// as well. A line from (0,0) to (1,0) lands in two arrays, while a loop starting and
        /// ending at (0,0) lands in one. RemoveFromPointLinesDictionary follows the same rule, so
        /// the two stay symmetric.
        /// </summary>
        private void AddToPointLinesDictionary(LineEdge line)
        {
            Line2D l = line.Geom.Unpacked();

            Point2D p = l.Start;

            LineEdge[] lines;
            if (this.pointToLines.TryGetValue(p, out lines))
            {
                // Put returns false if the line is already in the array, which means the line
                // would be indexed twice, so it throws.
                if (!ArrayManipulator<LineEdge>.Instance.Put(ref lines, line, EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance))
                {
                    throw new System.ArgumentOutOfRangeException("line");
                }

                // Put takes the array by ref and may hand back a different one, so the result is
                // stored again.
                this.pointToLines[p] = lines;
            }
            else
            {
                // The first line at a point creates the array that holds it.
                lines = ArrayManipulator<LineEdge>.Instance.CreateContainer(EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance, line);
                this.pointToLines.Add(p, lines);
            }

            // Loops are added with one point only.

            if (!l.IsLoop)
            {
                p = l.End;

                if (this.pointToLines.TryGetValue(p, out lines))
                {
                    if (!ArrayManipulator<LineEdge>.Instance.Put(ref lines, line, EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance))
                    {
                        throw new System.ArgumentOutOfRangeException("line");
                    }

                    this.pointToLines[p] = lines;
                }
                else
                {
                    lines = ArrayManipulator<LineEdge>.Instance.CreateContainer(EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance, line);
                    this.pointToLines.Add(p, lines);
                }
            }
        }

        /// <summary>
        /// Reverses AddToPointLinesDictionary and needs the same Geom that was indexed. A missing
        /// point or a line absent from the array throws, since the index no longer matches the
        /// geometry.
        /// </summary>
        private void RemoveFromPointLinesDictionary(LineEdge line)
        {
            Line2D l = line.Geom.Unpacked();

            Point2D p = l.Start;

            LineEdge[] lines;
            if (this.pointToLines.TryGetValue(p, out lines))
            {
                if (!ArrayManipulator<LineEdge>.Instance.Remove(ref lines, line, EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance))
                {
                    throw new System.ArgumentOutOfRangeException("line");
                }

                // An emptied array removes the point key, so PointsAndLinks never yields a point
                // with no links.
                if (lines.Length == 0)
                {
                    this.pointToLines.Delete(p);
                }
                else
                {
                    this.pointToLines[p] = lines; // assignment is needed for making sure that IsDirty is set of next time the changes are saved
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("line");
            }

            // Loops are added with one point only.

            if (!l.IsLoop)
            {
                // Loops were indexed only under their start point, so the end point is handled
                // only for other lines.
                p = l.End;

                if (this.pointToLines.TryGetValue(p, out lines))
                {
                    if (!ArrayManipulator<LineEdge>.Instance.Remove(ref lines, line, EqualityComparers.DefaultEqualityComparer<LineEdge>.Instance))
                    {
                        throw new System.ArgumentOutOfRangeException("line");
                    }

                    if (lines.Length == 0)
                    {
                        this.pointToLines.Delete(p);
                    }
                    else
                    {
                        this.pointToLines[p] = lines; // assignment is needed for making sure that IsDirty is set of next time the changes are saved
                    }
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("line");
                }
            }
        }

        /// <summary>
        /// Yields every entry, including those kept only for their edge, whose Geom is null and
        /// whose IsLineDeleted is set.
        /// </summary>
        public IEnumerable<LineEdge> LineEdges
        {
            get
            {
                // The only aggregate root...

                foreach (LineEdge line in this.linesAndEdges)
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Copies each endpoint's array into a new List of ILink, so callers can change the list
        /// without touching the index.
        /// </summary>
        public IEnumerable<KeyValuePair<Point2D, List<ILink>>> PointsAndLinks
        {
            get
            {
                foreach (KeyValuePair<Point2D, LineEdge[]> pair in this.pointToLines)
                {
                    List<ILink> links = new List<ILink>(pair.Value.Length);
                    for (int i = 0; i < pair.Value.Length; i++)
                    {
                        links.Add(pair.Value[i]);
                    }

                    yield return new KeyValuePair<Point2D, List<ILink>>(pair.Key, links);
                }
            }
        }

        /// <summary>
        /// Counts entries, not lines: a fid carrying both a line and an edge counts once, and an
        /// entry kept only for its edge also counts.
        /// </summary>
        public int LineEdgeEntryCount
        {
            get
            {
                // We are probably interested in the number of objects in memory and not entries in a data base...

                return this.linesAndEdges.Count;
            }
        }

        #region ILoader

        /// <summary>
        /// Yields the fid and geometry of every entry; Geom is null for entries that exist only for
        /// their edge. The cache argument is not read here.
        /// </summary>
        IEnumerator<KeyValuePair<long, PackedLine2D>> ILoader.LoadLines(IDictionary<PackedLine2D, Line2D> cache)
        {
            foreach (LineEdge line in this.linesAndEdges)
            {
                yield return new KeyValuePair<long, PackedLine2D>(line.Fid, line.Geom);
            }
        }

        #endregion

        #region IEditing

        /// <summary>
        /// Attaches the edge fid to an existing line entry, or creates an entry that carries only
        /// the edge when no line with fidLine exists yet. An entry that already has an edge throws.
        /// </summary>
        public LineEdge AddEdge(long fidLine, long fid)
        {
            LineEdge line;
            object o;

            if (this.linesAndEdges.TryGetItem(fidLine, out o))
            {
                line = (LineEdge)o;

                if (line.FidEdge != null)
                {
                    throw new System.ArgumentOutOfRangeException("fidEdge");
                }

                line.FidEdge = fid;
            }
            else
            {
                line = new LineEdge(fidLine, fid);
                this.linesAndEdges.Add(line);
            }

            return line;
        }

        /// <summary>
        /// Finds the entry as TryGetLine does but reports false, with line set to null, when the
        /// entry has no edge.
        /// </summary>
        public bool TryGetEdge(long fidLine, out LineEdge line)
        {
            object o;

            if (this.linesAndEdges.TryGetItem(fidLine, out o))
            {
                line = (LineEdge)o;

                if (line.FidEdge != null) // not only a line but also its edge is requested here
                {
                    return true;
                }
            }

            line = null;
            return false;
        }

        /// <summary>
        /// Clears the edge half of the entry. An unknown fid and an entry without an edge both
        /// throw.
        /// </summary>
        public void DeleteEdge(long fidLine)
        {
            object o;
            if (!this.linesAndEdges.TryGetItem(fidLine, out o))
            {
                throw new System.ArgumentOutOfRangeException("fidEdge");
            }

            LineEdge line = (LineEdge)o;
            if (line.FidEdge == null)
            {
                throw new System.ArgumentOutOfRangeException("fidEdge");
            }

            line.FidEdge = null;

            // With both halves gone, nothing keeps the entry, so it is dropped from linesAndEdges.
            if (line.IsLineDeleted)
            {
                // If the line was deleted then this edge's entry can be deleted as well but it does not have to be...
                // Have decided for deleting it because inner loops aren't likely to occur in actual cases. (Changed
                // to be able to perform automatic tests.)

                this.linesAndEdges.Delete(line);
            }
        }

        #endregion

        // centroid

        public CentroidTcen AddCentroid(long fid, Point2D geom)
        {
            // Mirrors AddLine. A fid whose centroid was deleted but whose Tcen was kept is revived
            // on the same object, keeping FidTcen. A live centroid with the same fid throws.
            CentroidTcen ce;
            object ob;

            if (this.centroidsAndTcens.TryGetItem(fid, out ob))
            {
                ce = (CentroidTcen)ob;

                if (!ce.IsCentroidDeleted)
                {
                    throw new System.ArgumentOutOfRangeException("fid");
                }

                ce.IsCentroidDeleted = false;
                ce.Geom = geom;
            }
            else
            {
                ce = new CentroidTcen(fid, geom);
                this.centroidsAndTcens.Add(ce);
            }

            // Only regular points enter the spatial index; Point2D.Undefined, which DeleteCentroid
            // assigns, is kept out.
            if (geom.IsRegular)
            {
                this.centroidsSpatial.Insert(ce);
            }

            return ce;
        }

        /// <summary>
        /// Returns true for entries whose centroid is deleted but whose Tcen remains; callers check
        /// IsCentroidDeleted as needed.
        /// </summary>
        public bool TryGetCentroid(long fid, out CentroidTcen centroid)
        {
            object ob;

            if (this.centroidsAndTcens.TryGetItem(fid, out ob))
            {
                centroid = (CentroidTcen)ob;
                return true;
            }

            centroid = null;
            return false;
        }

        /// <summary>
        /// Answers from the spatial index, so centroids without regular geometry are never
        /// returned.
        /// </summary>
        public ICollection<CentroidTcen> GetCentroidsInside(IBoundingBox box)
        {
            return this.centroidsSpatial.IncludedIn(box);
        }

        /// <summary>
        /// Re-keys the same object under the new fid. The spatial index is left alone because the
        /// geometry does not change.
        /// </summary>
        public void UpdateCentroidFid(long oldFid, long newFid)
        {
            CentroidTcen ce;

            if (!this.TryGetCentroid(oldFid, out ce))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            // It will be necessary to change the key.

            this.centroidsAndTcens.Delete(oldFid);

            ce.Fid = newFid;

            this.centroidsAndTcens.Add(ce);
        }

        /// <summary>
        /// The old point is taken out of the spatial index before Geom changes, while the object
        /// still matches what was inserted. The new point is added only if it is regular.
        /// </summary>
        public void UpdateCentroidGeometry(long fid, Point2D geom)
        {
            CentroidTcen ce;

            if (!this.TryGetCentroid(fid, out ce) || ce.IsCentroidDeleted)
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            if (ce.Geom.IsRegular)
            {
                this.centroidsSpatial.Remove(ce);
            }

            ce.Geom = geom;

            if (geom.IsRegular)
            {
                this.centroidsSpatial.Insert(ce);
            }
        }

        /// <summary>
        /// Throws on an unknown fid or an already deleted centroid. Setting Geom to Undefined keeps
        /// a later revival by AddCentroid consistent, and the entry survives only while a Tcen
        /// still refers to it.
        /// </summary>
        public void DeleteCentroid(long fid)
        {
            object ob;

            if (!this.centroidsAndTcens.TryGetItem(fid, out ob))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            CentroidTcen ce = (CentroidTcen)ob;
            if (ce.IsCentroidDeleted)
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            if (ce.Geom.IsRegular)
            {
                this.centroidsSpatial.Remove(ce);
            }

            ce.IsCentroidDeleted = true;
            ce.Geom = Point2D.Undefined;

            if (ce.FidTcen == null)
            {
                // There aren't any Tcen for the centroid so its entry can be deleted as well.
                this.centroidsAndTcens.Delete(ce);
            }
        }

        /// <summary>
        /// Yields every entry, including those kept only for their Tcen, whose IsCentroidDeleted is
        /// set.
        /// </summary>
        public IEnumerable<CentroidTcen> CentroidTcens
        {
            get
            {
                // The only aggregate root...

                foreach (CentroidTcen ce in this.centroidsAndTcens)
                {
                    yield return ce;
                }
            }
        }

        /// <summary>
        /// Counts shared entries, so a centroid and its Tcen together count as one.
        /// </summary>
        public int CentroidTcenEntryCount
        {
            get
            {
                // We are probably interested in the number of objects in memory and not entries in a data base...

                return this.centroidsAndTcens.Count;
            }
        }

        /// <summary>
        /// Attaches the Tcen fid to the centroid entry; an entry that already has a Tcen throws.
        /// </summary>
        public CentroidTcen AddTcen(long fidCentroid, long fid)
        {
            CentroidTcen ce;
            object ob;

            if (this.centroidsAndTcens.TryGetItem(fidCentroid, out ob))
            {
                ce = (CentroidTcen)ob;

                if (ce.FidTcen != null)
                {
                    throw new System.ArgumentOutOfRangeException("fid");
                }

                ce.FidTcen = fid;
            }
            else
            {
                // This situation is possible during index rebuilding when a Tcen entry has been added but not a Centroid one yet.

                ce = new CentroidTcen(fidCentroid, fid);
                // Marking the centroid half as deleted means a later AddCentroid for this fid
                // revives the entry instead of throwing. If no centroid ever arrives, DeleteTcen
                // drops the entry.
                ce.IsCentroidDeleted = true;

                this.centroidsAndTcens.Add(ce);
            }

            return ce;
        }

        /// <summary>
        /// Reports false, with centroid set to null, when the entry exists but has no Tcen.
        /// </summary>
        public bool TryGetTcen(long fidCentroid, out CentroidTcen centroid)
        {
            object ob;

            if (this.centroidsAndTcens.TryGetItem(fidCentroid, out ob))
            {
                centroid = (CentroidTcen)ob;

                if (centroid.FidTcen != null) // not only a centroid but also its Tcen is requested here
                {
                    return true;
                }
            }

            centroid = null;
            return false;
        }

        /// <summary>
        /// Clears the Tcen half. An unknown fid and an entry without a Tcen both throw.
        /// </summary>
        public void DeleteTcen(long fidCentroid)
        {
            object ob;

            if (!this.centroidsAndTcens.TryGetItem(fidCentroid, out ob))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            CentroidTcen ce = (CentroidTcen)ob;
            if (ce.FidTcen == null)
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            ce.FidTcen = null;

            if (ce.IsCentroidDeleted)
            {
                // If the centroid has been deleted then this entry can be deleted as well but it does not have to be...
                // Have decided for deleting it because it's not likely that large numbers of centroids won't have a Tcen yet.

                this.centroidsAndTcens.Delete(ce);
            }
        }

        // island

        public Island AddIsland(long fid, Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            // Islands have no deleted state to revive, so any existing fid throws.
            if (this.islands.Contains(fid))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            Island island = new Island(fid, ring, cache);

            this.islands.Add(island);
            // Each island goes into the spatial index at once, and DeleteIsland takes it out
            // again.
            this.islandsSpatial.Insert(island);

            return island;
        }

        public bool TryGetIsland(long fid, out Island island)
        {
            object ob;

            if (this.islands.TryGetItem(fid, out ob))
            {
                island = (Island)ob;
                return true;
            }

            island = null;
            return false;
        }

        /// <summary>
        /// Uses IncludedIn, the same query that GetCentroidsInside uses.
        /// </summary>
        public ICollection<Island> GetIslandsInside(IBoundingBox box)
        {
            return this.islandsSpatial.IncludedIn(box);
        }

        /// <summary>
        /// The island leaves the spatial index before ReplaceRing and goes back in afterwards, so
        /// the index reflects the new ring rather than the old one.
        /// </summary>
        public void UpdateIslandRing(long fid, Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Island island;

            if (!this.TryGetIsland(fid, out island))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            this.islandsSpatial.Remove(island);

            island.ReplaceRing(ring, cache);

            this.islandsSpatial.Insert(island);
        }

        /// <summary>
        /// Re-keys the same object; the ring and therefore the spatial index stay as they are.
        /// </summary>
        public void UpdateIslandFid(long oldFid, long newFid)
        {
            Island island;

            if (!this.TryGetIsland(oldFid, out island))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            // It will be necessary to change the key.

            this.islands.Delete(oldFid);

            island.Fid = newFid;

            this.islands.Add(island);
        }

        /// <summary>
        /// Removes the island from both the spatial index and the keyed set, so no reference to it
        /// is left here.
        /// </summary>
        public void DeleteIsland(long fid)
        {
            object ob;

            if (!this.islands.TryGetItem(fid, out ob))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            Island island = (Island)ob;

            this.islandsSpatial.Remove(island);
            this.islands.Delete(island);
        }

        /// <summary>
        /// Yields the islands held in the keyed set.
        /// </summary>
        public IEnumerable<Island> Islands
        {
            get
            {
                foreach (Island island in this.islands)
                {
                    yield return island;
                }
            }
        }

        /// <summary>
        /// Counts the islands in the keyed set.
        /// </summary>
        public int IslandCount
        {
            get
            {
                // We are probably interested in the number of objects in memory and not entries in a data base...

                return this.islands.Count;
            }
        }

        // polygon

        public Polygon AddPolygon(long fid, Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            // As with islands, a fid already in use throws.
            if (this.polygons.Contains(fid))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            // The new polygon is added to the keyed set and to the spatial index together.
            Polygon polygon = new Polygon(fid, ring, cache);

            this.polygons.Add(polygon);
            this.polygonsSpatial.Insert(polygon);

            return polygon;
        }

        public bool TryGetPolygon(long fid, out Polygon polygon)
        {
            object ob;

            if (this.polygons.TryGetItem(fid, out ob))
            {
                polygon = (Polygon)ob;
                return true;
            }

            polygon = null;
            return false;
        }

        /// <summary>
        /// Uses Including, not IncludedIn as the island and centroid queries do, so the query runs
        /// the other way round.
        /// </summary>
        public ICollection<Polygon> GetPolygonsIncluding(IBoundingBox box)
        {
            return this.polygonsSpatial.Including(box);
        }

        /// <summary>
        /// Same sequence as UpdateIslandRing: remove from the spatial index, replace the ring,
        /// insert again.
        /// </summary>
        public void UpdatePolygonRing(long fid, Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Polygon polygon;

            if (!this.TryGetPolygon(fid, out polygon))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            this.polygonsSpatial.Remove(polygon);

            polygon.ReplaceRing(ring, cache);

            this.polygonsSpatial.Insert(polygon);
        }

        /// <summary>
        /// Re-keys the same object; the spatial index is unaffected.
        /// </summary>
        public void UpdatePolygonFid(long oldFid, long newFid)
        {
            Polygon polygon;

            if (!this.TryGetPolygon(oldFid, out polygon))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            // It will be necessary to change the key.

            this.polygons.Delete(oldFid);

            polygon.Fid = newFid;

            this.polygons.Add(polygon);
        }

        /// <summary>
        /// Removes the polygon from both the spatial index and the keyed set.
        /// </summary>
        public void DeletePolygon(long fid)
        {
            object ob;

            if (!this.polygons.TryGetItem(fid, out ob))
            {
                throw new System.ArgumentOutOfRangeException("fid");
            }

            Polygon polygon = (Polygon)ob;

            this.polygonsSpatial.Remove(polygon);
            this.polygons.Delete(polygon);
        }

        /// <summary>
        /// Yields the polygons held in the keyed set.
        /// </summary>
        public IEnumerable<Polygon> Polygons
        {
            get
            {
                foreach (Polygon polygon in this.polygons)
                {
                    yield return polygon;
                }
            }
        }

        /// <summary>
        /// Counts the polygons in the keyed set.
        /// </summary>
        public int PolygonCount
        {
            get
            {
                // We are probably interested in the number of objects in memory and not entries in a data base...

                return this.polygons.Count;
            }
        }
    }
}
