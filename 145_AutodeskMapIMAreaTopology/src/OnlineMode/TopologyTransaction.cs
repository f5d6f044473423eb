/*
 * Keeps an in-memory area topology of links, polygons, islands and centroids in step with line and
 * centroid edits, then writes the changes through an IDbWriter. A line edit recomputes the
 * connections at the link's end points, traces the rings around the link in both directions, and
 * passes them to ReplaceFaces. ReplaceFaces widens the set of affected faces until it stops
 * growing, keeps faces whose boundary is unchanged, creates polygons or islands for the other
 * rings, and sets each link's left and right face. Centroid edits trace no rings. SaveToDb assigns
 * holes and centroids, resolves FIDs, and then writes islands, polygons, links and centroids in
 * that order.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode {
    using Autodesk.Map.IM.Collections.Generic;

    public class TopologyTransaction : ITopologyTransaction {
        /// <summary>
        /// Cache of every loaded or edited topology element; the tracer is built on this same
        /// instance, so it sees each edit as soon as it is made.
        /// </summary>
        private TopologyData _data;
        private IConnectionAnalyzer _analyzer;
        private ITracer _tracer;
        private Tolerance _tolerance;
        private IDbWriter _writer;
        /// <summary>
        /// Source of new FIDs for elements created in this transaction; AssignFids reserves FIDs
        /// here in a single call before handing them out.
        /// </summary>
        private FidGetter _fidGetter;
        private IDbReader _reader;

        /// <summary>
        /// Because the error flag is true, any call to this constructor fails to compile; only the
        /// constructor that takes its FID getter from the writer can be used.
        /// </summary>
        [Obsolete("Use the constructor without FID getter.", true)]
        public TopologyTransaction(IDbReader reader, Tolerance tolerance, IDbWriter writer, FidGetter fidGetter) {
            _data = new TopologyData(reader);
            _analyzer = new ConnectionAnalyzer();
            _tracer = new PreloadingTracer(_data, this);
            _tolerance = tolerance;
            _writer = writer;
            _fidGetter = fidGetter;
            _reader = reader;
        }

        public TopologyTransaction(IDbReader reader, Tolerance tolerance, IDbWriter writer) {
            _data = new TopologyData(reader);
            _analyzer = new ConnectionAnalyzer();
            _tracer = new PreloadingTracer(_data, this);
            _tolerance = tolerance;
            _writer = writer;
            // The FID getter comes from the writer, so new FIDs are drawn from the same writer
            // that later saves the elements.
            _fidGetter = writer.FidGetter;
            _reader = reader;
        }

        public IDbReader DbReader {
            get { return _reader; }
        }

        internal TopologyData TopologyData {
            get { return _data; }
        }

        public IDbWriter Writer {
            get { return _writer; }
        }

        public FidGetter FidGetter {
            get { return _fidGetter; }
        }

        /// <summary>
        /// There are three cases. A cached, deleted link is revived with the new geometry. A
        /// cached, live link is handled as a modification from its cached geometry. An uncached
        /// link is loaded, and if it already exists in the database it is also handled as a
        /// modification, so ModifyLine first rebuilds the faces around its old position.
        /// </summary>
        public void AddLine(long fidGeom, Line2D geom) {
            Link cLink;
            if (_data.IsLinkCached(fidGeom)) {
                cLink = _data.GetLink(fidGeom);
                if (cLink.IsDeleted) {
                    cLink.Line = geom;
                    cLink.IsDeleted = false;
                } else {
                    ModifyLine(fidGeom, cLink.Line, geom);
                    return;
                }
            } else {
                cLink = _data.GetAndLoadLinkWithoutGeom(fidGeom, geom);
                cLink.IsDeleted = false;

                if (cLink.IsFromDatabase) {
                    ModifyLine(fidGeom, cLink.Line, geom);
                    return;
                }
            }

            // Connections at both end points must be recomputed before tracing, so the
            // neighbouring traversals already lead through the new link.
            AnalyzeConnections(cLink);

            // Holds the ring geometries computed during tracing; the same cache goes on to
            // ReplaceFaces, so each ring's geometry is built only once.
            IDictionary<Ring, Line2D> cache = new HashMap<Ring, Line2D>();
            List<Ring> rings;

            rings = _tracer.Trace(new LinkTraversion(cLink, Direction.StartToEnd), cache);

            // If the reverse traversal already lies on a traced ring, tracing it again would only
            // find the same rings. An example is a dangling link that one ring passes both ways.
            if (!FoundInRings(new LinkTraversion(cLink, Direction.EndToStart), rings)) {
                // This set filters out rings found by both traces, so each ring gets only one
                // face.
                HashSet<Ring> hRings = HashSet<Ring>.Items(EqualityComparers.DefaultEqualityComparer<Ring>.Instance, rings);
                List<Ring> rings2 = _tracer.Trace(new LinkTraversion(cLink, Direction.EndToStart), cache);

                foreach (Ring ring in rings2) {
                    if (!hRings.Contains(ring)) {
                        rings.Add(ring);
                    }
                }
            }

            // Adding a line removes no known face up front; ReplaceFaces finds the faces that
            // border the traced rings.
            ReplaceFaces(rings, cache, new HashSet<Face>());
        }

        /// <summary>
        /// A link that is already deleted is left alone, so removing the same line twice does
        /// nothing.
        /// </summary>
        public void RemoveLine(long fidGeom, Line2D geom) {
            Link cLink = _data.GetAndLoadLinkWithoutGeom(fidGeom, geom);

            if (cLink.IsDeleted) {
                return;
            }

            // Both faces are read before the link is removed from the data, so they can still be
            // scheduled for removal afterwards.
            Face leftFace = cLink.LeftFace;
            Face rightFace = cLink.RightFace;

            _data.RemoveLink(fidGeom);
            // Re-analysing the end points reconnects the remaining links around the gap. The
            // removed link's NextLeft and PreviousLeft are then used as starting points to trace
            // the rings that now close without it.
            AnalyzeConnections(cLink);

            IDictionary<Ring, Line2D> cache = new HashMap<Ring, Line2D>();
            List<Ring> list = new List<Ring>();

            // If NextLeft points back to this same link, nothing was attached at that end, so
            // there is nothing to trace from it.
            if (!cLink.Equals(cLink.NextLeft.Link)) {
                list = _tracer.Trace(cLink.NextLeft, cache);
            }

            if (!FoundInRings(cLink.PreviousLeft, list)) {
                if (!cLink.Equals(cLink.PreviousLeft.Link)) {
                    HashSet<Ring> hs = HashSet<Ring>.Items(EqualityComparers.DefaultEqualityComparer<Ring>.Instance, list);
                    List<Ring> l2 = _tracer.Trace(cLink.PreviousLeft, cache);

                    foreach (Ring ring in l2) {
                        if (!hs.Contains(ring)) {
                            list.Add(ring);
                        }
                    }
                }
            }

            // Both former side faces are dropped, unless RemoveDuplicateFaces finds a traced ring
            // with exactly the same geometry and keeps that face.
            HashSet<Face> facesToRemove = new HashSet<Face>();

            if (leftFace != null) {
                facesToRemove.Add(leftFace);
            }

            if (rightFace != null) {
                facesToRemove.Put(rightFace);
            }

            ReplaceFaces(list, cache, facesToRemove);
        }

        /// <summary>
        /// If the end points are unchanged, either identical or swapped (for example
        /// (0,0)-&gt;(5,0) replaced by (5,0)-&gt;(0,0)), the connectivity stays the same, and only
        /// the faces along the new geometry are re-traced. Otherwise the faces at the old position
        /// are rebuilt first, as in RemoveLine. A null old geometry skips that step, and a null new
        /// geometry always forces it.
        /// </summary>
        public void ModifyLine(long fidGeom, Line2D oldGeom, Line2D newGeom) {
            Link cLink = _data.GetAndLoadLinkWithoutGeom(fidGeom, oldGeom);

            if (cLink.IsDeleted) {
                AddLine(fidGeom, newGeom);
                return;
            }

            if (oldGeom != null) {
                bool sameEndPoints = newGeom != null
                    && ((newGeom.Start.Equals(oldGeom.Start) && newGeom.End.Equals(oldGeom.End))
                        || (newGeom.Start.Equals(oldGeom.End) && newGeom.End.Equals(oldGeom.Start)));

                if (!sameEndPoints) {
                    Face leftFace = cLink.LeftFace;
                    Face rightFace = cLink.RightFace;
                    // The link is marked deleted only while the faces around its old position are
                    // rebuilt, and is revived before the new geometry is set.
                    cLink.IsDeleted = true;

                    AnalyzeConnections(cLink);

                    IDictionary<Ring, Line2D> cache = new HashMap<Ring, Line2D>();
                    List<Ring> rings1 = new List<Ring>();

                    if (!cLink.Equals(cLink.NextLeft.Link)) {
                        rings1 = _tracer.Trace(cLink.NextLeft, cache);
                    }

                    if (!FoundInRings(cLink.PreviousLeft, rings1)) {
                        if (!cLink.Equals(cLink.PreviousLeft.Link)) {
                            HashSet<Ring> hs = HashSet<Ring>.Items(EqualityComparers.DefaultEqualityComparer<Ring>.Instance, rings1);
                            List<Ring> rings2 = _tracer.Trace(cLink.PreviousLeft, cache);

                            foreach (Ring ring in rings2) {
                                if (!hs.Contains(ring)) {
                                    rings1.Add(ring);
                                }
                            }
                        }
                    }

                    HashSet<Face> facesToRemove = new HashSet<Face>();

                    if (leftFace != null) {
                        facesToRemove.Put(leftFace);
                    }

                    if (rightFace != null) {
                        facesToRemove.Put(rightFace);
                    }

                    ReplaceFaces(rings1, cache, facesToRemove);
                    cLink.IsDeleted = false;
                }
            }

            // From here on the steps match AddLine: connect the new geometry, trace both
            // directions, and replace faces.
            cLink.Line = newGeom;

            AnalyzeConnections(cLink);

            IDictionary<Ring, Line2D> cache2 = new HashMap<Ring, Line2D>();
            List<Ring> rings = _tracer.Trace(new LinkTraversion(cLink, Direction.StartToEnd), cache2);

            if (!FoundInRings(new LinkTraversion(cLink, Direction.EndToStart), rings)) {
                HashSet<Ring> hRings = HashSet<Ring>.Items(EqualityComparers.DefaultEqualityComparer<Ring>.Instance, rings);
                List<Ring> rings2 = _tracer.Trace(new LinkTraversion(cLink, Direction.EndToStart), cache2);

                foreach (Ring ring in rings2) {
                    if (!hRings.Contains(ring)) {
                        rings.Add(ring);
                    }
                }
            }

            ReplaceFaces(rings, cache2, new HashSet<Face>());
        }

        /// <summary>
        /// A cached, deleted centroid is revived with its ParentPolygon cleared, so no stale
        /// polygon stays attached. A cached, live centroid goes to ModifyCentroid. An uncached
        /// centroid is loaded and given the point, and it goes through ModifyCentroid only if it
        /// exists in the database. AddCentorid and ModifyCentroid call each other only in opposite
        /// deleted states, so they cannot loop.
        /// </summary>
        public void AddCentorid(long fidGeom, Point2D geom) {
            Centroid centroid;

            if (_data.IsCentroidCached(fidGeom)) {
                centroid = _data.GetCentroid(fidGeom);
                if (centroid.IsDeleted) {
                    centroid.Point2D = geom;
                    centroid.ParentPolygon = null;
                    centroid.IsDeleted = false;
                    return;
                }
                ModifyCentroid(fidGeom, geom);
                return;
            }

            centroid = _data.GetAndLoadCentroidWithoutGeom(fidGeom);
            centroid.IsDeleted = false;
            centroid.Point2D = geom;

            if (centroid.IsFromDatabase) {
                ModifyCentroid(fidGeom, geom);
            }
        }

        public void RemoveCentroid(long fidGeom) {
            _data.RemoveCentroid(fidGeom);
        }

        /// <summary>
        /// The centroid is detached from its parent polygon's centroid list and left without a
        /// parent, so the AssignCentroids call in SaveToDb can place it again from its new point.
        /// </summary>
        public void ModifyCentroid(long fidGeom, Point2D geom) {
            Centroid centroid = _data.GetCentroid(fidGeom);

            if (centroid.IsDeleted) {
                AddCentorid(fidGeom, geom);
                return;
            }
            centroid.Point2D = geom;

            if (centroid.ParentPolygon != null) {
                if (centroid.ParentPolygon.Centroids.Contains(centroid)) {
                    centroid.ParentPolygon.Centroids.Remove(centroid);
                }
                centroid.ParentPolygon = null;
            }
        }

        /// <summary>
        /// Both end points share one LineSegmentReplacer. A link with no geometry, or with an empty
        /// one, is linked to itself: the next traversals run end-to-start and the previous ones
        /// start-to-end. Callers detect this with their Equals checks and skip tracing from it.
        /// </summary>
        private void AnalyzeConnections(Link link) {
            if (link.Line != null && link.Line.Count > 0) {
                LineSegmentReplacer replacer = new LineSegmentReplacer(_tolerance);
                _analyzer.AnalyzeConnections(link.Line.Start, _data.FindLinksAt(link.Line.Start), replacer);
                _analyzer.AnalyzeConnections(link.Line.End, _data.FindLinksAt(link.Line.End), replacer);
            } else {
                link.NextLeft = new LinkTraversion(link, Direction.EndToStart);
                link.NextRight = new LinkTraversion(link, Direction.EndToStart);
                link.PreviousLeft = new LinkTraversion(link, Direction.StartToEnd);
                link.PreviousRight = new LinkTraversion(link, Direction.StartToEnd);
            }
        }

        /// <summary>
        /// Recomputes the connections at a single point, using a fresh replacer.
        /// </summary>
        internal void AnalyzeConnections(Point2D p) {
            _analyzer.AnalyzeConnections(p, _data.FindLinksAt(p), new LineSegmentReplacer(_tolerance));
        }

        /// <summary>
        /// This is a linear scan over every traversal of every ring. It relies on LinkTraversion
        /// equality, so the same link in the opposite direction does not count as a match.
        /// </summary>
        private static bool FoundInRings(LinkTraversion linkTraversion, List<Ring> rings) {
            foreach (Ring ring in rings) {
                foreach (LinkTraversion rlinkTraversion in ring) {
                    if (rlinkTraversion.Equals(linkTraversion)) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A start-to-end traversal borders the link's left face, and an end-to-start traversal
        /// borders its right face. Every face that currently touches a traced ring is therefore
        /// marked for replacement.
        /// </summary>
        private void FindFacesToRemove(List<Ring> rings, HashSet<Face> facesToRemove) {
            foreach (Ring ring in rings) {
                foreach (LinkTraversion lt in ring) {
                    Link link = (Link)lt.Link;
                    Face face;

                    if (lt.Direction == Direction.StartToEnd) {
                        face = link.LeftFace;
                    } else {
                        face = link.RightFace;
                    }

                    if (face != null) {
                        facesToRemove.Put(face);
                    }
                }
            }
        }

        /// <summary>
        /// A ring of two traversals over the same link is a dangling link walked both ways and
        /// encloses no area, so it maps to a null face and its cached geometry is dropped. A
        /// negative area makes an island, and a non-negative area makes a polygon.
        /// </summary>
        private void CreateAndAddFaces(List<Ring> rings, HashMap<Ring, Face> ringToFace, IDictionary<Ring, Line2D> cache) {
            foreach (Ring ring in rings) {
                if (ring.Count == 2 && ring[0].Link.Equals(ring[1].Link)) {
                    ringToFace.Add(ring, null);
                    cache.Remove(ring);
                } else {
                    Line2D geom = ring.GetGeometry(cache);

                    if (ring.Area < 0) {
                        Link link = (Link)ring[0].Link;
                        long fid = link.FidGeom;

                        // The island's FID comes from the first link's FidGeom and is negated when
                        // that link is walked start-to-end. For example, FidGeom 42 gives -42 for
                        // StartToEnd and 42 for EndToStart.
                        if (ring[0].Direction == Direction.StartToEnd) {
                            fid = -fid;
                        }

                        Island island = new Island(_data, geom, fid);
                        _data.AddIsland(island);
                        ringToFace.Add(ring, island);
                    } else {
                        Polygon polygon = new Polygon(_data, geom);
                        _data.AddPolygon(polygon);
                        ringToFace.Add(ring, polygon);
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors FindFacesToRemove: a start-to-end traversal sets the link's left face, and
        /// an end-to-start traversal sets its right face. Rings that map to a null face clear that
        /// side.
        /// </summary>
        private void SetLeftRightFace(HashMap<Ring, Face> ringToFace) {
            foreach (Ring ring in ringToFace.Keys) {
                Face face = ringToFace[ring];

                foreach (LinkTraversion lt in ring) {
                    Link link = (Link)lt.Link;

                    if (lt.Direction == Direction.StartToEnd) {
                        link.LeftFace = face;
                    } else {
                        link.RightFace = face;
                    }
                }
            }
        }

        /// <summary>
        /// The face set is widened to a closure. Each pass adds the faces that border the current
        /// rings. It then collects the traversals along removed faces that no ring covers yet, and
        /// traces them into more rings. The loop repeats until no face is added or nothing is left
        /// to trace.
        /// </summary>
        private void ReplaceFaces(List<Ring> rings, IDictionary<Ring, Line2D> cache, HashSet<Face> facesToRemove) {
            int tries = 0;

            while (true) {
                int facesCountBefore = facesToRemove.Count;
                FindFacesToRemove(rings, facesToRemove);

                // The first pass always continues, even if FindFacesToRemove adds nothing. This
                // matters because RemoveLine and ModifyLine pass a set that is already filled.
                if (facesToRemove.Count == 0 || (tries != 0 && facesToRemove.Count == facesCountBefore)) {
                    break;
                }

                List<LinkTraversion> linkTraversions = new List<LinkTraversion>();

                foreach (Face face in facesToRemove) {
                    foreach (Link link in _data.FindLinksFor(face)) {
                        int size = linkTraversions.Count;

                        // A traversal is collected only for a side whose face is being removed;
                        // sides that border surviving faces keep their current rings.
                        if (facesToRemove.Contains(link.LeftFace)) {
                            LinkTraversion lt = new LinkTraversion(link, Direction.StartToEnd);
                            if (!FoundInRings(lt, rings)) {
                                linkTraversions.Add(lt);
                            }
                        }

                        if (facesToRemove.Contains(link.RightFace)) {
                            LinkTraversion lt = new LinkTraversion(link, Direction.EndToStart);
                            if (!FoundInRings(lt, rings)) {
                                linkTraversions.Add(lt);
                            }
                        }

                        // Connections are recomputed only for links that contributed a traversal
                        // in this pass.
                        if (size != linkTraversions.Count) {
                            AnalyzeConnections(link);
                        }
                    }
                }

                if (linkTraversions.Count == 0) {
                    break;
                }

                HashSet<Ring> hs = new HashSet<Ring>(rings.Count);

                foreach (Ring ring in rings) {
                    hs.Add(ring);
                }

                for (int i = 0; i < linkTraversions.Count; i++) {
                    LinkTraversion lt = linkTraversions[i];

                    // The first traversal was checked when it was collected. The later ones are
                    // checked again because rings traced earlier in this loop may already contain
                    // them.
                    if (i == 0 || !FoundInRings(lt, rings)) {
                        foreach (Ring newRing in _tracer.Trace(lt, cache)) {
                            // Put reports whether the ring is new; this keeps rings free of
                            // duplicates across passes.
                            if (hs.Put(newRing)) {
                                rings.Add(newRing);
                            }
                        }
                    }
                }

                tries++;
            }

            // Faces that RemoveDuplicateFaces reuses are taken out of facesToRemove, so the loop
            // below deletes only the faces that no ring kept.
            HashMap<Ring, Face> ringToFace = RemoveDuplicateFaces(facesToRemove, ref rings, cache);
            CreateAndAddFaces(rings, ringToFace, cache);
            SetLeftRightFace(ringToFace);

            foreach (Face face in facesToRemove) {
                if (face.IsIsland) {
                    _data.RemoveIsland(face.Fid);
                } else {
                    _data.RemovePolygon(face.Fid);
                }
            }
        }

        /// <summary>
        /// Old faces are keyed by their boundary geometry. Each traced ring whose geometry equals a
        /// key keeps that face, so the face keeps its FID instead of being recreated. The match is
        /// removed from the map and from facesToRemove, so no face is used twice. The ring's cache
        /// entry is dropped, and through ref the caller's list is replaced by the rings that were
        /// not matched.
        /// </summary>
        private HashMap<Ring, Face> RemoveDuplicateFaces(HashSet<Face> facesToRemove, ref List<Ring> rings, IDictionary<Ring, Line2D> cache) {
            HashMap<Ring, Face> ringToFace = new HashMap<Ring, Face>();
            HashMap<Line2D, Face> lineToFace = new HashMap<Line2D, Face>(facesToRemove.Count);

            foreach (Face face in facesToRemove) {
                Line2D l = face.Ring;
                lineToFace.Put(l is null ? null : l, face);
            }

            List<Ring> list = new List<Ring>(rings.Count);

            foreach (Ring ring in rings) {
                Line2D geom = ring.GetGeometry(cache);

                if (lineToFace.TryGetValue(geom, out Face cv)) {
                    lineToFace.Delete(geom);
                    facesToRemove.Remove(cv);
                    ringToFace.Add(ring, cv);
                    cache.Remove(ring);
                } else {
                    list.Add(ring);
                }
            }

            rings = list;
            return ringToFace;
        }

        /// <summary>
        /// The FIDs of deleted database faces are collected, and the live centroids and links vote
        /// in a FidPoll. Evaluate returns a replacement FID for some new faces. FIDs are then
        /// reserved for new centroids, new links and new faces that have no replacement, and are
        /// handed out to elements whose FID is still negative.
        /// </summary>
        private void AssignFids() {
            HashSet<long> fidsToDelete = new HashSet<long>();

            foreach (Island island in _data.CachedIslands) {
                if (island.IsDeleted && island.IsFromDatabase) {
                    fidsToDelete.Put(island.Fid);
                }
            }

            foreach (Polygon polygon in _data.CachedPolygons) {
                if (polygon.IsDeleted && polygon.IsFromDatabase) {
                    fidsToDelete.Put(polygon.Fid);
                }
            }

            int fidSize = 0;
            FidPoll poll = new FidPoll();

            foreach (Centroid centroid in _data.CachedCentroids) {
                if (!centroid.IsDeleted) {
                    centroid.VoteForFidReplacements(poll);

                    if (!centroid.IsFromDatabase) {
                        fidSize++;
                    }
                }
            }

            foreach (Link link in _data.CachedLinks) {
                if (!link.IsDeleted) {
                    link.VoteForFidReplacements(poll);

                    if (!link.IsFromDatabase) {
                        fidSize++;
                    }
                }
            }

            HashMap<long, long> winningOptions = poll.Evaluate(fidsToDelete);
            List<Polygon> updatedPolygons = new List<Polygon>();

            foreach (Polygon polygon in _data.CachedPolygons) {
                if (polygon.IsFromDatabase || polygon.IsDeleted) {
                    continue;
                }

                // For example, if a new polygon maps to 17 and polygon 17 is still cached as a
                // deleted database row, the new polygon takes its snapshot and FidTser and counts
                // as from the database. Save then writes an update instead of a delete and an add,
                // and the old instance is dropped from the caches.
                if (winningOptions.TryGetValue(polygon.Fid, out long replacementFid)) {
                    long fid = replacementFid;
                    polygon.Fid = fid;

                    if (_data.IsPolygonCached(fid)) {
                        Polygon polygon2 = _data.GetPolygon(fid);
                        polygon.UseSnapshotOf(polygon2);
                        polygon.FidTser = polygon2.FidTser;
                        polygon.SetIsFromDatabase(true);
                        updatedPolygons.Add(polygon2);
                    }
                } else {
                    fidSize++;
                }
            }

            // Removal happens after the loop, so the cache is not changed while it is being
            // enumerated.
            foreach (Polygon polygon in updatedPolygons) {
                _data.RemoveFromCaches(polygon);
            }

            List<Island> updatedIslands = new List<Island>();

            foreach (Island island in _data.CachedIslands) {
                if (island.IsFromDatabase || island.IsDeleted) {
                    continue;
                }

                if (winningOptions.TryGetValue(island.Fid, out long replacementFid)) {
                    long fid = replacementFid;
                    island.Fid = fid;

                    if (_data.IsIslandCached(fid)) {
                        Island island2 = _data.GetIsland(fid);
                        island.UseSnapshotOf(island2);
                        island.SetIsFromDatabase(true);
                        updatedIslands.Add(island2);
                    }
                } else {
                    fidSize++;
                }
            }

            foreach (Island island in updatedIslands) {
                _data.RemoveFromCaches(island);
            }

            // The reservation is made only when at least one element needs a new FID.
            if (fidSize > 0) {
                _fidGetter.ReserveFids(fidSize);

                foreach (Centroid centroid in _data.CachedCentroids) {
                    if (!centroid.IsDeleted && !centroid.IsFromDatabase && centroid.Fid < 0) {
                        centroid.Fid = _fidGetter.NextFid;
                    }
                }

                foreach (Link link in _data.CachedLinks) {
                    if (!link.IsDeleted && !link.IsFromDatabase && link.Fid < 0) {
                        link.Fid = _fidGetter.NextFid;
                    }
                }

                foreach (Polygon polygon in _data.CachedPolygons) {
                    if (!polygon.IsDeleted && !polygon.IsFromDatabase && polygon.Fid < 0) {
                        polygon.Fid = _fidGetter.NextFid;
                    }
                }

                foreach (Island island in _data.CachedIslands) {
                    if (!island.IsDeleted && !island.IsFromDatabase && island.Fid < 0) {
                        island.Fid = _fidGetter.NextFid;
                    }
                }
            }

            // FIDs are cache keys, so the caches are rebuilt once every FID is final.
            _data.RebuildCachesWithNewFids();
        }

        /// <summary>
        /// For each element: a database element that is deleted is deleted and flagged as no longer
        /// from the database, and one that is modified is updated. A new element that is live is
        /// added and flagged as from the database, and one that is deleted is skipped. The snapshot
        /// is cleared in every case, so a second save writes nothing for the same state.
        /// </summary>
        private void Save() {
            foreach (Island island in _data.CachedIslands) {
                if (island.IsFromDatabase) {
                    if (island.IsDeleted) {
                        _writer.DeleteIsland(island.Fid);
                        island.SetIsFromDatabase(false);
                    } else if (island.IsModified) {
                        _writer.UpdateIsland(island.CreateIslandData());
                    }
                } else if (!island.IsDeleted) {
                    _writer.AddIsland(island.CreateIslandData());
                    island.SetIsFromDatabase(true);
                }

                island.ClearSnapshot();
            }

            foreach (Polygon polygon in _data.CachedPolygons) {
                if (polygon.IsFromDatabase) {
                    if (polygon.IsDeleted) {
                        _writer.DeletePolygon(polygon.Fid, polygon.FidTser);
                        polygon.SetIsFromDatabase(false);
                    } else if (polygon.IsModified) {
                        _writer.UpdatePolygon(polygon.CreatePolygonData());
                    }
                } else if (!polygon.IsDeleted) {
                    _writer.AddPolygon(polygon.CreatePolygonData());
                    polygon.SetIsFromDatabase(true);
                }

                polygon.ClearSnapshot();
            }

            foreach (Link link in _data.CachedLinks) {
                if (link.IsFromDatabase) {
                    if (link.IsDeleted) {
                        _writer.DeleteLink(link.CreateLinkData());
                        link.SetIsFromDatabase(false);
                    } else if (link.IsModified) {
                        _writer.UpdateLink(link.CreateLinkData());
                    }
                } else if (!link.IsDeleted) {
                    _writer.AddLink(link.CreateLinkData());
                    link.SetIsFromDatabase(true);
                }

                link.ClearSnapshot();
            }

            foreach (Centroid centroid in _data.CachedCentroids) {
                if (centroid.IsFromDatabase) {
                    if (centroid.IsDeleted) {
                        _writer.DeleteCentroid(centroid.CreateCentroidData());
                        centroid.SetIsFromDatabase(false);
                    } else if (centroid.IsModified) {
                        _writer.UpdateCentroid(centroid.CreateCentroidData());
                    }
                } else if (!centroid.IsDeleted) {
                    _writer.AddCentroid(centroid.CreateCentroidData());
                    centroid.SetIsFromDatabase(true);
                }

                centroid.ClearSnapshot();
            }
        }

        /// <summary>
        /// The polygon map compares by reference and is shared by AssignHoles and AssignCentroids,
        /// together with the tree and set that AssignHoles produces. FIDs are resolved after that
        /// step and before Save, so every row is written under its final FID. The method then waits
        /// on the writer.
        /// </summary>
        public void SaveToDb() {
            WeakReferenceHashMap<Polygon, Polygon2D> polygonMap = new WeakReferenceHashMap<Polygon, Polygon2D>(EqualityComparers.ReferenceEqualityComparer<Polygon>.Instance);
            _data.AssignHoles(polygonMap, out CRTree<BoundingBox<Face>> tree, out HashSet<long> set, _tolerance);
            _data.AssignCentroids(polygonMap, tree, set);
            AssignFids();
            Save();
            _writer.WaitForCompletion();
        }
    }
}
