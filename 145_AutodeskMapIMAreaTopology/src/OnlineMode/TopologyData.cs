/*
 * Keeps the in-memory area topology for an online session. It holds caches of links, centroids,
 * islands and polygons keyed by fid, plus indexes from points to links and from faces to boundary
 * links. All of these are filled on demand through an IDbReader that calls back into this object.
 * Getters create lazy objects for positive fids, removals mostly just flag objects deleted, and
 * new objects draw negative virtual fids. After a commit, RebuildCachesWithNewFids rekeys the
 * caches. AssignHoles and then AssignCentroids load candidate objects and give parentless islands
 * and centroids a parent polygon, sharing a polygon geometry cache and a spatial tree of polygon
 * bounding boxes that AssignHoles creates.
 */
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.AreaTopology;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    using Autodesk.Map.IM.Collections.Generic;

    /// <summary>
    /// Topology data.
    /// </summary>
    public class TopologyData
    {
        /// <summary>
        /// Per the Reader documentation this may be null. Every method that reaches the database
        /// calls through it.
        /// </summary>
        private IDbReader _reader;

        /// <summary>
        /// Starts at -1 and only decreases, so virtual fids never overlap the positive fids that
        /// GetLink, GetCentroid, GetIsland and GetPolygon accept for creation or reading.
        /// </summary>
        private long _virtualFid;

        /// <summary>
        /// Entries stay here after RemoveLink, flagged IsDeleted; only rekeying rebuilds the map.
        /// </summary>
        private HashMap<long, Link> _linkCache = new HashMap<long, Link>(
            EqualityComparers.Int64EqualityComparer.Instance);
        private HashMap<long, Centroid> _centroidCache = new HashMap<long, Centroid>(
            EqualityComparers.Int64EqualityComparer.Instance);
        private HashMap<long, Island> _islandCache = new HashMap<long, Island>(
            EqualityComparers.Int64EqualityComparer.Instance);
        private HashMap<long, Polygon> _polygonCache = new HashMap<long, Polygon>(
            EqualityComparers.Int64EqualityComparer.Instance);

        /// <summary>
        /// Points for which LoadLinksAt has already run, so FindLinksAt queries the database once
        /// per point.
        /// </summary>
        private HashSet<Point2D> _findLinksAtCache = new
            HashSet<Point2D>();
        /// <summary>
        /// Links grouped by each regular endpoint of their Line; a loop link is stored under its
        /// start only.
        /// </summary>
        private MultiHashMap<Point2D, Link, Link[]> _pointToLinks = new
            MultiHashMap<Point2D, Link, Link[]>(
            ContainerManipulators.ArrayManipulator<Link>.Instance);
        /// <summary>
        /// Keyed by reference identity, so two distinct Face objects with the same fid are separate
        /// keys.
        /// </summary>
        private MultiHashMap<Face, Link, Object> _faceToLinks =
            new MultiHashMap<Face, Link, Object>(
                EqualityComparers.ReferenceEqualityComparer<Face>.Instance,
                ContainerManipulators.DynamicManipulator<Link>.Instance);

        internal TopologyData(IDbReader reader)
        {
            _reader = reader;
            _virtualFid = -1;
        }

        /// <summary>
        /// Database reader.
        /// Can be null.
        /// </summary>
        public IDbReader Reader
        {
            get
            {
                return _reader;
            }
        }

        internal long NextVirtualFid
        {
            get
            {
                // Post-decrement: successive reads return -1, -2, -3 and so on.
                return _virtualFid--;
            }
        }

        /// <summary>
        /// These collections include objects flagged IsDeleted, so the loops below filter them.
        /// </summary>
        internal ICollection<Link> CachedLinks
        {
            get
            {
                return _linkCache.Values;
            }
        }

        internal ICollection<Centroid> CachedCentroids
        {
            get
            {
                return _centroidCache.Values;
            }
        }

        internal ICollection<Polygon> CachedPolygons
        {
            get
            {
                return _polygonCache.Values;
            }
        }

        internal ICollection<Island> CachedIslands
        {
            get
            {
                return _islandCache.Values;
            }
        }

        /// <summary>
        /// On a cache miss a lazy Link is created for a positive fid without touching the database.
        /// A non-positive fid must already be cached, otherwise ArgumentException is thrown.
        /// </summary>
        internal Link GetLink(long fidGeom)
        {
            Link link;
            if (!_linkCache.TryGetValue(fidGeom, out link))
            {
                if (fidGeom <= 0)
                {
                    throw new ArgumentException();
                }

                link = new Link(this, fidGeom);
                _linkCache.Add(fidGeom, link);
            }
            return link;
        }

        /// <summary>
        /// Reads the non-geometry data only while the link is lazy, then always replaces its Line
        /// with the given geometry.
        /// </summary>
        internal Link GetAndLoadLinkWithoutGeom(long fidGeom, Line2D geom)
        {
            Link link = GetLink(fidGeom);
            if (link.IsLazy)
            {
                _reader.ReadAndLoadLinkWithoutGeom(fidGeom, this);
            }
            link.Line = geom;
            return link;
        }

        internal void LoadLink(Link link)
        {
            _reader.ReadAndLoadLink(link.FidGeom, this);
        }

        internal void AddLink(Link link)
        {
            _linkCache.Add(link.FidGeom, link);
        }

        internal bool IsLinkCached(long fidGeom)
        {
            return _linkCache.ContainsKey(fidGeom);
        }

        /// <summary>
        /// Only flags the link; it stays in the cache.
        /// </summary>
        internal void RemoveLink(long fidGeom)
        {
            Link link = GetLink(fidGeom);
            link.IsDeleted = true;
        }

        /// <summary>
        /// Flags the link deleted, then removes each adjacent face whose boundary links hold no
        /// link with another Fid. The face is removed as an island or as a polygon, according to
        /// IsIsland.
        /// </summary>
        internal void AutoRepairRemoveLink(long fidGeom)
        {
            Link link = GetLink(fidGeom);
            Assure.False(link.IsDeleted);
            Face[] faces;
            // Face selection: no faces, one face, or one face when both sides share a fid (for
            // example left and right both fid 7), otherwise both.
            if (link.LeftFace == null)
            {
                if (link.RightFace == null)
                {
                    faces = new Face[0];
                }
                else
                {
                    faces = new Face[] { link.RightFace };
                }
            }
            else if ((link.RightFace == null) ||
                (link.LeftFace.Fid == link.RightFace.Fid))
            {
                faces = new Face[] { link.LeftFace };
            }
            else
            {
                faces = new Face[] { link.LeftFace, link.RightFace };
            }
            // Flagged before the scan, but the scan compares by Fid, so this link never counts as
            // another boundary even if it is still listed for the face.
            link.IsDeleted = true;
            for (int i = 0; i < faces.Length; i++)
            {
                Face face = faces[i];
                if (!face.IsDeleted)
                {
                    ICollection<Link> cachedLinks = FindLinksFor(face);
                    bool linkIsOnlyBoundary = true;
                    // Any boundary link with a different Fid keeps the face. An empty link list
                    // also leaves linkIsOnlyBoundary true, so the face is removed.
                    foreach (Link rightLink in cachedLinks)
                    {
                        if (rightLink.Fid != link.Fid)
                        {
                            linkIsOnlyBoundary = false;
                            break;
                        }
                    }
                    if (linkIsOnlyBoundary)
                    {
                        if (face.IsIsland)
                        {
                            RemoveIsland(face.Fid);
                        }
                        else
                        {
                            RemovePolygon(face.Fid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the reader, which loads links along the boundary in the given direction
        /// into this object.
        /// </summary>
        internal void PreloadLinksForTrace(long fidGeomLink, Direction direction)
        {
            _reader.PreloadLinksForTrace(fidGeomLink, direction, this);
        }

        /// <summary>
        /// Non-regular points yield an empty list. Otherwise the answer comes from the point index,
        /// which also reflects links indexed after the first database load. The assertion requires
        /// that no indexed link is flagged deleted.
        /// </summary>
        internal List<ILink> FindLinksAt(Point2D p)
        {
            if (!p.IsRegular)
            {
                return new List<ILink>(0);
            }
            // The point is marked only after LoadLinksAt returns, so a load that throws is retried
            // on the next call.
            if (!_findLinksAtCache.Contains(p))
            {
                _reader.LoadLinksAt(p, this);
                _findLinksAtCache.Add(p);
            }

            List<ILink> result = new List<ILink>();
            foreach (Link link in _pointToLinks[p])
            {
                Assure.False(link.IsDeleted);
                result.Add(link);
            }
            return result;
        }

        /// <summary>
        /// The reader is called with the concrete Island or Polygon type chosen by IsIsland, and
        /// only while LinksLoaded is false. The face is then registered in the index with Put
        /// before its links are read back.
        /// </summary>
        internal ICollection<Link> FindLinksFor(Face face)
        {
            if (!face.LinksLoaded)
            {
                if (face.IsIsland)
                {
                    _reader.LoadLinksFor((Island)face, this);
                }
                else
                {
                    _reader.LoadLinksFor((Polygon)face, this);
                }
                _faceToLinks.Put(face);
            }
            return _faceToLinks[face];
        }

        /// <summary>
        /// Non-regular endpoints are skipped. A link without a Line is not indexed at all.
        /// </summary>
        internal void AddToPointLinksHash(Link link)
        {
            Line2D line = link.Line;
            if (line != null)
            {
                if (line.Start.IsRegular)
                {
                    _pointToLinks.AddValue(line.Start, link);
                }
                if (!line.IsLoop)
                {
                    if (line.End.IsRegular)
                    {
                        _pointToLinks.AddValue(line.End, link);
                    }
                }
            }
        }

        /// <summary>
        /// Keys come from the link's current Line without IsRegular checks, so entries added under
        /// an earlier Line are not found here.
        /// </summary>
        internal void RemoveFromPointLinksHash(Link link)
        {
            Line2D line = link.Line;
            if (line != null)
            {
                _pointToLinks.RemoveValue(line.Start, link);
                if (!line.IsLoop)
                {
                    _pointToLinks.RemoveValue(line.End, link);
                }
            }
        }

        internal void AddToFaceLinksHash(Face face, Link link)
        {
            _faceToLinks.AddValue(face, link);
        }

        internal void RemoveFromFaceLinksHash(Face face, Link link)
        {
            _faceToLinks.RemoveValue(face, link);
        }

        /// <summary>
        /// Unlike GetLink, a cache miss reads the centroid from the database. The reader must add
        /// it to _centroidCache, because the result is read back from there.
        /// </summary>
        internal Centroid GetCentroid(long fidGeom)
        {
            Centroid centroid;
            if (_centroidCache.TryGetValue(fidGeom, out centroid))
            {
                return centroid;
            }

            if (fidGeom <= 0)
            {
                throw new ArgumentException();
            }

            _reader.ReadAndAddCentroid(fidGeom, this);

            return _centroidCache[fidGeom];
        }

        /// <summary>
        /// No fid sign check here. A miss goes to ReadAndAddCentroidWithoutGeom, and the result is
        /// again read back from the cache.
        /// </summary>
        internal Centroid GetAndLoadCentroidWithoutGeom(long fidGeom)
        {
            Centroid centroid;
            if (!_centroidCache.TryGetValue(fidGeom, out centroid))
            {
                _reader.ReadAndAddCentroidWithoutGeom(fidGeom, this);
            }
            return _centroidCache[fidGeom];
        }

        internal bool IsCentroidCached(long fidGeom)
        {
            return _centroidCache.ContainsKey(fidGeom);
        }

        internal void AddCentroid(Centroid centroid)
        {
            _centroidCache.Add(centroid.FidGeom, centroid);
        }

        /// <summary>
        /// Reads the centroid without geometry if it is not yet cached, then flags it.
        /// </summary>
        internal void RemoveCentroid(long fidGeom)
        {
            Centroid centroid = GetAndLoadCentroidWithoutGeom(fidGeom);
            centroid.IsDeleted = true;
        }

        internal Island GetIsland(long fid)
        {
            Island island;
            if (!_islandCache.TryGetValue(fid, out island))
            {
                if (fid <= 0)
                {
                    throw new ArgumentException();
                }
                island = new Island(this, fid);
                _islandCache.Add(fid, island);
            }

            return island;
        }

        internal void LoadIsland(Island island)
        {
            _reader.ReadAndLoadIsland(island.Fid, this);
        }

        internal bool IsIslandCached(long fid)
        {
            return _islandCache.ContainsKey(fid);
        }

        internal void AddIsland(Island island)
        {
            _islandCache.Add(island.Fid, island);
        }

        /// <summary>
        /// Flags the island and takes it out of its parent's island list. Its Parent reference
        /// itself is left as is.
        /// </summary>
        internal void RemoveIsland(long fid)
        {
            Island island = GetIsland(fid);
            island.IsDeleted = true;
            if (island.Parent != null)
            {
                island.Parent.Islands.Remove(island);
            }
        }

        /// <summary>
        /// Drops the island from the fid cache and the face index entirely, unlike RemoveIsland,
        /// which only flags it.
        /// </summary>
        internal void RemoveFromCaches(Island island)
        {
            _islandCache.Delete(island.Fid);
            _faceToLinks.Delete(island);
        }

        internal Polygon GetPolygon(long fid)
        {
            Polygon polygon;
            if (!_polygonCache.TryGetValue(fid, out polygon))
            {
                if (fid <= 0)
                {
                    throw new ArgumentException();
                }
                polygon = new Polygon(this, fid);
                _polygonCache.Add(fid, polygon);
            }

            return polygon;
        }

        internal void LoadPolygon(Polygon polygon)
        {
            _reader.ReadAndLoadPolygon(polygon.Fid, this);
        }

        internal bool IsPolygonCached(long fid)
        {
            return _polygonCache.ContainsKey(fid);
        }

        internal void AddPolygon(Polygon polygon)
        {
            _polygonCache.Add(polygon.Fid, polygon);
        }

        /// <summary>
        /// Flags the polygon and clears the parent links of its centroids and islands, so
        /// AssignCentroids and AssignHoles can reassign them. The polygon's own Centroids and
        /// Islands lists are not emptied.
        /// </summary>
        internal void RemovePolygon(long fid)
        {
            Polygon polygon = GetPolygon(fid);
            polygon.IsDeleted = true;
            foreach (Centroid centroid in polygon.Centroids)
            {
                centroid.ParentPolygon = null;
            }
            int cntNotLoadedLinksIslands = 0;
            foreach (Island island in polygon.Islands)
            {
                if (!island.LinksLoaded)
                {
                    cntNotLoadedLinksIslands++;
                }
                // don't set parent to null before
                // appropriate call of _reader.LoadLinksForIslandsOf
            }
            // One reader call covers all islands of the polygon; it is made only when at least one
            // of them lacks loaded links.
            if (cntNotLoadedLinksIslands > 0)
            {
                _reader.LoadLinksForIslandsOf(polygon, this);
            }
            // Parents are cleared only after the reader call above, which still sees the islands
            // attached to this polygon.
            foreach (Island island in polygon.Islands)
            {
                island.Parent = null;
            }
        }

        internal void RemoveFromCaches(Polygon polygon)
        {
            _polygonCache.Delete(polygon.Fid);
            _faceToLinks.Delete(polygon);
        }

        /// <summary>
        /// Called after a transaction commit.
        /// </summary>
        internal void RebuildCachesWithNewFids()
        {
            // Each cache is rebuilt from the same instances, keyed by their current FidGeom or
            // Fid. An object whose fid changed during commit is then found under its new value.
            HashMap<long, Link> linkCache = new HashMap<long, Link>(_linkCache.Count,
                EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Link link in _linkCache.Values)
            {
                linkCache.Add(link.FidGeom, link);
            }
            _linkCache = linkCache;

            HashMap<long, Centroid> centroidCache = new HashMap<long, Centroid>(
                _centroidCache.Count, EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Centroid centroid in _centroidCache.Values)
            {
                centroidCache.Add(centroid.FidGeom, centroid);
            }
            _centroidCache = centroidCache;

            HashMap<long, Island> islandCache = new HashMap<long, Island>(
                _islandCache.Count, EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Island island in _islandCache.Values)
            {
                islandCache.Add(island.Fid, island);
            }
            _islandCache = islandCache;

            HashMap<long, Polygon> polygonCache = new HashMap<long, Polygon>(
                _polygonCache.Count, EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Polygon polygon in _polygonCache.Values)
            {
                polygonCache.Add(polygon.Fid, polygon);
            }
            _polygonCache = polygonCache;
        }

        /// <summary>
        /// Find centroids without parents in the database and load them.
        /// </summary>
        internal void AssignCentroids(
            WeakReferenceHashMap<Polygon, Polygon2D> cache,
            CRTree<BoundingBox<Face>> polygonBoundingBoxes,
            HashSet<long> polygonFidsInTree)
        {
            // Step one collects live, parentless centroids with a regular point; the reader loads
            // every database polygon containing any of those points.
            List<Centroid> requiredCentroids = new List<Centroid>();
            foreach (Centroid centroid in CachedCentroids)
            {
                if (!centroid.IsDeleted)
                {
                    if (centroid.ParentPolygon == null)
                    {
                        if (centroid.Point2D.IsRegular)
                        {
                            requiredCentroids.Add(centroid);
                        }
                    }
                }
            }

            Point2D[] centroidPoints = new Point2D[requiredCentroids.Count];
            {
                for (int i = 0; i < requiredCentroids.Count; i++)
                {
                    centroidPoints[i] = requiredCentroids[i].Point2D;
                }

                // Called even when the array is empty.
                _reader.LoadPolygonsContaining(centroidPoints, this);
            }

            // Step two takes polygons that are not from the database and not deleted. Their
            // geometry is computed once into the weak cache, and the reader loads parentless
            // centroids lying inside them.
            List<Polygon> readyPolygons = new List<Polygon>();
            foreach (Polygon polygon in CachedPolygons)
            {
                if (!polygon.IsFromDatabase)
                {
                    if (!polygon.IsDeleted)
                    {
                        readyPolygons.Add(polygon);
                    }
                }
            }

            foreach (Polygon polygon in readyPolygons)
            {
                Polygon2D geom = null;
                if (!cache.TryGetValue(polygon, out geom))
                {
                    geom = polygon.CalculateGeometry();
                    cache.Add(polygon, geom);
                }
                _reader.LoadCentroidsWithoutParentContainedIn(geom, this);
            }

            // polygonBoundingBoxes and polygonFidsInTree was calculated before
            // to reduce the number of objects in them
            // but AssignCentroids and AssignHoles should work correctly separately
            // so add all objects to the spatial tree if it wasn't done
            foreach (Polygon polygon in CachedPolygons)
            {
                // Adds each loaded, live polygon not yet in the tree; the fid set prevents
                // inserting the same polygon twice.
                if (!polygon.IsLazy)
                {
                    if (!polygon.IsDeleted)
                    {
                        if (!polygonFidsInTree.Contains(polygon.Fid))
                        {
                            polygonBoundingBoxes.Insert(polygon.CalculateBoundingBox());
                            polygonFidsInTree.Add(polygon.Fid);
                        }
                    }
                }
            }

            // Step four tests each still-parentless centroid against candidate polygons whose
            // boxes include its point. The first candidate whose geometry contains the point
            // becomes its parent, and the search stops.
            foreach (Centroid centroid in CachedCentroids)
            {
                if (!centroid.IsDeleted)
                {
                    if (centroid.ParentPolygon == null)
                    {
                        if (centroid.Point2D.IsRegular)
                        {
                            foreach (BoundingBox<Face> polygonBoundingBox in
                                polygonBoundingBoxes.Including(centroid.Point2D))
                            {
                                Polygon polygon = (Polygon)polygonBoundingBox.BoundedObject;
                                Polygon2D geom = null;
                                if (!cache.TryGetValue(polygon, out geom))
                                {
                                    geom = polygon.CalculateGeometry();
                                    cache.Add(polygon, geom);
                                }
                                if (geom.IsInPolygon(centroid.Point2D))
                                {
                                    centroid.ParentPolygon = polygon;
                                    polygon.Centroids.Add(centroid);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        internal void AssignHoles(WeakReferenceHashMap<Polygon, Polygon2D> cache,
            out CRTree<BoundingBox<Face>> polygonBoundingBoxes,
            out HashSet<long> polygonFidsInTree, Tolerance tolerance)
        {
            // Loaded, live, parentless islands with a ring; their rings decide which database
            // polygons are loaded.
            List<Island> requiredIslands = new List<Island>();
            foreach (Island island in CachedIslands)
            {
                if ((!island.IsLazy) && (!island.IsDeleted) && (island.Parent == null))
                {
                    if (island.Ring != null)
                    {
                        requiredIslands.Add(island);
                    }
                }
            }

            // load all needed polygons from the db
            {
                Line2D[] requiredIslandRings = new Line2D[requiredIslands.Count];

                for(int i = 0; i < requiredIslands.Count; i++)
                {
                    requiredIslandRings[i] = requiredIslands[i].Ring;
                }

                _reader.LoadPolygonsContaining(requiredIslandRings, this);
            }

            // load already loaded & modified polygons from the cache
            List<Polygon> readyPolygons = new List<Polygon>();
            // Containers to search for islands: live polygons that are either new, or loaded from
            // the database with a nonzero FidTser.
            foreach (Polygon polygon in CachedPolygons)
            {
                if ((!polygon.IsDeleted) &&
                    ((!polygon.IsFromDatabase) ||
                    ((!polygon.IsLazy) && (polygon.FidTser != 0))))
                {
                    readyPolygons.Add(polygon);
                }
            }

            foreach (Polygon polygon in readyPolygons)
            {
                Polygon2D geom = null;
                if (!cache.TryGetValue(polygon, out geom))
                {
                    geom = polygon.CalculateGeometry();
                    cache.Add(polygon, geom);
                }
                _reader.LoadIslandsWithoutParentContainedIn(geom, this);
            }

            // at last make spatial tree with all needed polygon bounding boxes
            polygonBoundingBoxes = new CRTree<BoundingBox<Face>>();
            polygonFidsInTree = new HashSet<long>();
            // The tree gets every loaded, live polygon, and polygonFidsInTree records them so
            // AssignCentroids inserts only polygons that appear later.
            foreach (Polygon polygon in CachedPolygons)
            {
                if ((!polygon.IsLazy) && (!polygon.IsDeleted))
                {
                    polygonBoundingBoxes.Insert(polygon.CalculateBoundingBox());
                    polygonFidsInTree.Add(polygon.Fid);
                }
            }

            // iterate all islands and assign right parents
            Queue<Island> queue = new Queue<Island>();

            // Work queue of islands needing a parent. Islands detached further down are enqueued
            // again, so the loop runs until no placement displaces another island.
            foreach (Island island in CachedIslands)
            {
                if ((!island.IsLazy) && (!island.IsDeleted) && (island.Parent == null))
                {
                    queue.Enqueue(island);
                }
            }

            // Built from 0 and the arc wrong-side part of the given tolerance; it is used for
            // every containment test below.
            Tolerance wrongSideTolerance = Tolerance.Create(0,
                tolerance.ArcWrongSideValue);

            while (queue.Count > 0)
            {
                Island island = queue.Dequeue();
                if (island.Ring == null)
                {
                    continue;
                }

                Line2D islandGeom = island.Ring;

                // Candidates are the polygons whose boxes include the island's box. The loop keeps
                // the smallest outer-ring area among those whose outer ring contains the island
                // ring.
                List<BoundingBox<Face>> boxes = polygonBoundingBoxes.Including(
                    island.CalculateBoundingBox());

                Polygon minPolygon = null;
                double minArea = double.PositiveInfinity;

                for (int i = 0; i < boxes.Count; i++)
                {
                    BoundingBox<Face> box = boxes[i];
                    Polygon polygon = (Polygon)box.BoundedObject;
                    Polygon2D geom = null;
                    if (!cache.TryGetValue(polygon, out geom))
                    {
                        geom = polygon.CalculateGeometry();
                        cache.Add(polygon, geom);
                    }

                    // The area test comes first, so a candidate no smaller than the current best
                    // is never tested for containment.
                    double polygonArea = geom.OuterRing.CalculateLoopArea();
                    if (polygonArea < minArea)
                    {
                        // When the rings have equal vertex counts and the island ring holds the
                        // reverse of the polygon's first outer segment, the polygon's boundary
                        // runs along the island in the opposite direction. Such a polygon is not
                        // taken as a container.
                        if (geom.OuterRing.Count == islandGeom.Count)
                        {
                            bool skip = false;
                            LineSegment2D reversed = geom.OuterRing.StartSegment.GetReversed();
                            for (int j = 0; j < islandGeom.Count; j++)
                            {
                                if (islandGeom[j].Equals(reversed))
                                {
                                    skip = true;
                                    break;
                                }
                            }
                            if (skip)
                            {
                                continue;
                            }

                        }

                        // With two nested candidates, for example areas 100 and 40 both containing
                        // the ring, the one of area 40 ends up as the parent.
                        if (geom.IsInOuterRing(islandGeom, wrongSideTolerance))
                        {
                            minArea = polygonArea;
                            minPolygon = polygon;
                        }
                    }
                }

                // The island ring becomes an inner ring of the chosen polygon's cached geometry,
                // so islands dequeued later see it as a hole.
                if (minPolygon != null)
                {
                    island.Parent = minPolygon;
                    Line2D reversedIslandOuterRing = islandGeom.GetReversed();
                    Polygon2D islandGeom2D = new Polygon2D(reversedIslandOuterRing);
                    Polygon2D minPolygonGeom2D
                        = null;
                    if (!cache.TryGetValue(minPolygon, out minPolygonGeom2D))
                    {
                        minPolygonGeom2D = minPolygon.CalculateGeometry();
                        cache.Add(minPolygon, minPolygonGeom2D);
                    }
                    minPolygonGeom2D.AddInnerRing(islandGeom);

                    HashSet<Line2D> possibleHoles =
                        new HashSet<Line2D>(EqualityComparers.ReferenceEqualityComparer<Line2D>.Instance);
                    // Inner rings of the parent that lie inside this island's area, checked
                    // against the reversed island ring as a polygon, are possible holes of the
                    // island rather than of the parent.
                    foreach (BoundingBox<int> box in minPolygonGeom2D.FindInnerRingBoxes(islandGeom.CalculateBoundingBox()))
                    {
                        Line2D possibleHole = minPolygonGeom2D.GetInnerRing(box.BoundedObject);
                        if ((!object.ReferenceEquals(possibleHole, islandGeom)) &&
                            islandGeom2D.IsInPolygon(possibleHole, wrongSideTolerance))
                        {
                            possibleHoles.Put(possibleHole);
                        }
                    }
                    if (possibleHoles.Count > 0)
                    {
                        // Matching islands are detached and requeued so they get a new parent. The
                        // loop runs backwards so RemoveAt keeps indices valid. The parent's cached
                        // geometry is dropped once, since it still lists those rings.
                        bool cache_removed = false;
                        for (int i = minPolygon.Islands.Count - 1; i >= 0; i--)
                        {
                            Island minPolygonIsland = minPolygon.Islands[i];
                            // need to recheck constant nested islands of old polygon
                            // that now lies into new island polygon
                            if (possibleHoles.Contains(minPolygonIsland.Ring))
                            {
                                minPolygonIsland.Parent = null;
                                minPolygon.Islands.RemoveAt(i);
                                queue.Enqueue(minPolygonIsland);
                                if (!cache_removed)
                                {
                                    cache.Remove(minPolygon);
                                    cache_removed = true;
                                }
                            }
                        }
                    }
                    // Centroids lying inside the island ring leave the parent polygon, with Parent
                    // cleared for later reassignment; the loop runs backwards for RemoveAt.
                    for (int i = minPolygon.Centroids.Count - 1; i >= 0; i--)
                    {
                        Centroid centroid = minPolygon.Centroids[i];
                        if (islandGeom.IsInLoop(centroid.Point2D))
                        {
                            centroid.ParentPolygon = null;
                            minPolygon.Centroids.RemoveAt(i);
                        }
                    }
                    // Added after the hole scan, so the new island itself is never matched against
                    // possibleHoles above.
                    minPolygon.Islands.Add(island);
                }
            }
        }
    }
}
