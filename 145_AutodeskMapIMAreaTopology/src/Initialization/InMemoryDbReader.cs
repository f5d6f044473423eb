/*
 * Fills the lazy links, centroids, islands and polygons of a TopologyData from an InMemoryDb,
 * looked up by feature id. Each single-object reader returns at once for an object that is already
 * loaded or cached, so the same fid can be requested many times. Each in-memory link or face found
 * is swapped for the TopologyData object with the same fid. A record that is missing, or that has
 * no database fid, gets a virtual fid and is flagged as not from the database, and it is removed
 * or marked deleted where that applies. Face loads read their boundary links through LoadLinksFor,
 * and the spatial Load methods query by bounding box and then call the single-object readers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal class InMemoryDbReader : IDbReader, IDisposable
    {
        /// <summary>
        /// The in-memory database behind every lookup and spatial query in this class.
        /// </summary>
        private InMemoryDb inMemoryDb;

        public InMemoryDbReader(InMemoryDb inMemoryDb)
        {
            this.inMemoryDb = inMemoryDb;
        }

        /// <summary>
        /// Loads the link for fidGeom with geometry, four neighbouring traversions and both faces.
        /// A line with a database edge fid keeps that fid. A line added only in memory gets
        /// data.NextVirtualFid and traversions pointing back at the link itself. A line that is
        /// missing or deleted is loaded and then passed to AutoRepairRemoveLink.
        /// </summary>
        public void ReadAndLoadLink(long fidGeom, TopologyData data)
        {
            Link link = data.GetLink(fidGeom);
            if (!link.IsLazy)
                return;

            LineEdge inMemoryDbLink;
            if (inMemoryDb.TryGetLine(fidGeom, out inMemoryDbLink))
            {
                if (inMemoryDbLink.FidEdge.HasValue)
                {
                    // Left maps to start-to-end and right maps to end-to-start: NextLeft becomes
                    // nextStartToEnd, PreviousRight becomes previousEndToStart, and the other two
                    // follow the same pattern.
                    LinkTraversion nextStartToEnd = ConvertTraversion(inMemoryDbLink.NextLeft, data);
                    LinkTraversion nextEndToStart = ConvertTraversion(inMemoryDbLink.NextRight, data);
                    LinkTraversion previousStartToEnd = ConvertTraversion(inMemoryDbLink.PreviousLeft, data);
                    LinkTraversion previousEndToStart = ConvertTraversion(inMemoryDbLink.PreviousRight, data);

                    // Either face may be null, because ConvertFace passes null through unchanged.
                    OnlineMode.Face leftFace = ConvertFace(inMemoryDbLink.LeftFace, data);
                    OnlineMode.Face rightFace = ConvertFace(inMemoryDbLink.RightFace, data);
                    if (inMemoryDbLink.IsLineDeleted)
                    {
                        // The deleted line keeps its edge fid, neighbours and faces but gets null
                        // geometry before it is handed to AutoRepairRemoveLink.
                        link.Load(inMemoryDbLink.FidEdge.Value, null, previousStartToEnd, nextStartToEnd, previousEndToStart, nextEndToStart, leftFace, rightFace);
                        //removed in manager, autorepair fix
                        data.AutoRepairRemoveLink(fidGeom);
                    }
                    else
                        link.Load(inMemoryDbLink.FidEdge.Value, inMemoryDbLink.Geom.Unpacked(), previousStartToEnd, nextStartToEnd, previousEndToStart, nextEndToStart, leftFace, rightFace);
                }
                else if (!inMemoryDbLink.IsLineDeleted) // added link in memory db, loaded because adjacent link to added polygon
                {
                    // Each of the four traversion slots gets this same link in the matching
                    // direction, so in-memory neighbours are not followed. Both faces stay null.
                    link.Load(data.NextVirtualFid, inMemoryDbLink.Geom.Unpacked(), new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart),
                        new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart), null, null);
                    link.IsFromDatabase = false;
                }
                else
                {
                    link.Load(data.NextVirtualFid, null, new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart),
                        new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart), null, null);
                    link.IsFromDatabase = false;
                    //removed in manager, autorepair fix
                    data.AutoRepairRemoveLink(fidGeom);
                }
            }
            else // other Database
            {
                // The fid is unknown to the in-memory database, so the link gets the same empty
                // virtual load and removal as an added line that was deleted.
                link.Load(data.NextVirtualFid, null, new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart),
                    new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart), null, null);
                link.IsFromDatabase = false;
                //removed in manager, autorepair fix
                data.AutoRepairRemoveLink(fidGeom);
            }
        }

        /// <summary>
        /// Uses the same branching as ReadAndLoadLink, but the geometry passed is always null. The
        /// edge-fid branch does not look at IsLineDeleted. A line without an edge fid is removed
        /// whether or not it is deleted.
        /// </summary>
        public void ReadAndLoadLinkWithoutGeom(long fidGeom, TopologyData data)
        {
            Link link = data.GetLink(fidGeom);
            if (!link.IsLazy)
                return;

            LineEdge inMemoryDbLink;
            if (inMemoryDb.TryGetLine(fidGeom, out inMemoryDbLink))
            {
                if (inMemoryDbLink.FidEdge.HasValue)
                {
                    LinkTraversion nextStartToEnd = ConvertTraversion(inMemoryDbLink.NextLeft, data);
                    LinkTraversion nextEndToStart = ConvertTraversion(inMemoryDbLink.NextRight, data);
                    LinkTraversion previousStartToEnd = ConvertTraversion(inMemoryDbLink.PreviousLeft, data);
                    LinkTraversion previousEndToStart = ConvertTraversion(inMemoryDbLink.PreviousRight, data);

                    OnlineMode.Face leftFace = ConvertFace(inMemoryDbLink.LeftFace, data);
                    OnlineMode.Face rightFace = ConvertFace(inMemoryDbLink.RightFace, data);

                    // This passes the traversions in the same argument order as
                    // ReadAndLoadLink.
                    link.Load(inMemoryDbLink.FidEdge.Value, null, previousStartToEnd, nextStartToEnd, previousEndToStart, nextEndToStart, leftFace, rightFace);
                }
                else // added link in memory db, loaded because adjacent link to added polygon
                {
                    link.Load(data.NextVirtualFid, null, new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart),
                        new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart), null, null);
                    link.IsFromDatabase = false;
                    //removed in manager, autorepair fix
                    data.AutoRepairRemoveLink(fidGeom);
                }
            }
            else // other database
            {
                link.Load(data.NextVirtualFid, null, new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart),
                    new LinkTraversion(link, Direction.StartToEnd), new LinkTraversion(link, Direction.EndToStart), null, null);
                link.IsFromDatabase = false;
                //removed in manager, autorepair fix
                data.AutoRepairRemoveLink(fidGeom);
            }
        }

        /// <summary>
        /// Adds the centroid for fidGeom at most once, since later calls stop at the cache check. A
        /// deleted or unknown centroid is added with Point2D.Undefined and then removed, so each
        /// RemoveCentroid here follows an AddCentroid for the same fidGeom.
        /// </summary>
        public void ReadAndAddCentroid(long fidGeom, TopologyData data)
        {
            if (data.IsCentroidCached(fidGeom))
                return;

            CentroidTcen inMemoryDbCentroid;
            if (inMemoryDb.TryGetCentroid(fidGeom, out inMemoryDbCentroid))
            {
                if (inMemoryDbCentroid.FidTcen.HasValue)
                {
                    if (inMemoryDbCentroid.IsCentroidDeleted)
                    {
                        // The parent fid is 0 when there is no parent polygon and the parent's Fid
                        // otherwise. The deleted centroid keeps its TCEN fid until it is removed.
                        data.AddCentroid(new Centroid(data, inMemoryDbCentroid.FidTcen.Value, Point2D.Undefined, fidGeom, (inMemoryDbCentroid.ParentPolygon == null) ? 0 : inMemoryDbCentroid.ParentPolygon.Fid));
                        data.RemoveCentroid(fidGeom);
                    }
                    else
                        data.AddCentroid(new Centroid(data, inMemoryDbCentroid.FidTcen.Value, inMemoryDbCentroid.Geom, fidGeom, (inMemoryDbCentroid.ParentPolygon == null) ? 0 : inMemoryDbCentroid.ParentPolygon.Fid));
                }
                else if (!inMemoryDbCentroid.IsCentroidDeleted)
                    data.AddCentroid(new Centroid(data, inMemoryDbCentroid.Geom, fidGeom));
                else
                {
                    // A centroid added in memory and then deleted has no TCEN fid, so it is built
                    // with the short constructor and removed straight away.
                    data.AddCentroid(new Centroid(data, Point2D.Undefined, fidGeom));
                    data.RemoveCentroid(fidGeom);
                }
            }
            else
            {
                data.AddCentroid(new Centroid(data, Point2D.Undefined, fidGeom));
                data.RemoveCentroid(fidGeom);
            }
        }

        /// <summary>
        /// Adds identity and parent only, never geometry, and never removes anything. Deleted flags
        /// are ignored, and any centroid without a TCEN fid becomes a bare centroid at
        /// Point2D.Undefined.
        /// </summary>
        public void ReadAndAddCentroidWithoutGeom(long fidGeom, TopologyData data)
        {
            if (data.IsCentroidCached(fidGeom))
                return;

            CentroidTcen inMemoryDbCentroid;
            if (inMemoryDb.TryGetCentroid(fidGeom, out inMemoryDbCentroid) && inMemoryDbCentroid.FidTcen.HasValue)
            {
                data.AddCentroid(new Centroid(data, inMemoryDbCentroid.FidTcen.Value, Point2D.Undefined, fidGeom, (inMemoryDbCentroid.ParentPolygon == null) ? 0 : inMemoryDbCentroid.ParentPolygon.Fid));
            }
            else
            {
                data.AddCentroid(new Centroid(data, Point2D.Undefined, fidGeom));
            }
        }

        /// <summary>
        /// Ring[0] must exist, because its edge supplies both the parent polygon and the signed
        /// start fid; the geometry is computed from the whole ring. Example: a first traversion
        /// over edge 42 running EndToStart gives -42, and StartToEnd gives 42.
        /// </summary>
        public void ReadAndLoadIsland(long fid, TopologyData data)
        {

            OnlineMode.Island island = data.GetIsland(fid);
            if (!island.IsLazy)
                return;

            Island inMemoryDbIsland;
            if (inMemoryDb.TryGetIsland(fid, out inMemoryDbIsland))
            {
                LinkTraversion traversion = inMemoryDbIsland.Ring[0];
                LineEdge edge = (LineEdge)traversion.Link;
                island.Load((edge.IslandParent == null) ? null : data.GetPolygon(edge.IslandParent.Fid), inMemoryDbIsland.Ring.CalculateGeometry(), traversion.Direction == Direction.EndToStart ? -edge.Fid : edge.Fid);
                // Boundary links are read only after the island itself is loaded, through the
                // island overload of LoadLinksFor.
                LoadLinksFor(island, data);
            }
            else
            {
                // An island missing from the in-memory database is loaded empty with 0 as its edge
                // fid, detached from any parent, and marked deleted and not from the database.
                island.Load(null, null, 0);
                island.Parent = null;
                island.SetIsFromDatabase(false);
                island.IsDeleted = true;
            }
        }

        /// <summary>
        /// Each in-memory island and centroid is resolved through the data getters by fid rather
        /// than through ReadAndLoadIsland or ReadAndAddCentroid. A missing FidTser is passed as 0.
        /// </summary>
        public void ReadAndLoadPolygon(long fid, TopologyData data)
        {
            OnlineMode.Polygon polygon = data.GetPolygon(fid);
            if (!polygon.IsLazy)
                return;

            Polygon inMemoryDbPolygon;
            if (inMemoryDb.TryGetPolygon(fid, out inMemoryDbPolygon))
            {
                var islands = new OnlineMode.Island[inMemoryDbPolygon.IslandCount];
                for (int i = 0; i < islands.Length; i++)
                {
                    islands[i] = data.GetIsland(inMemoryDbPolygon.GetIsland(i).Fid);
                }

                var centroids = new Centroid[inMemoryDbPolygon.CentroidCount];
                for (int i = 0; i < centroids.Length; i++)
                {
                    centroids[i] = data.GetCentroid(inMemoryDbPolygon.GetCentroid(i).Fid);
                }

                polygon.Load(inMemoryDbPolygon.Ring.CalculateGeometry(), islands, centroids, (inMemoryDbPolygon.FidTser.HasValue) ? inMemoryDbPolygon.FidTser.Value : 0);
                LoadLinksFor(polygon, data);
            }
            else
            {
                // A polygon missing from the in-memory database is loaded with no geometry,
                // islands or centroids. The links of its islands are then read, and only after
                // that is it marked deleted and not from the database.
                polygon.Load(null, new OnlineMode.Island[0], new Centroid[0], 0);
                LoadLinksForIslandsOf(polygon, data);
                polygon.SetIsFromDatabase(false);
                polygon.IsDeleted = true;
            }
        }

        public void PreloadLinksForTrace(long fidGeomLink, Direction direction, TopologyData data)
        {
            //nothing to be preloaded, Lazy-loading is as fast as preloaded
        }

        /// <summary>
        /// Reads every link on the polygon's ring, and ReadAndLoadLink skips the ones already
        /// loaded. SetLinksLoaded is called even when the polygon is not in the in-memory database.
        /// </summary>
        public void LoadLinksFor(OnlineMode.Polygon face, TopologyData data)
        {
            Polygon inMemoryDbPolygon;
            if (inMemoryDb.TryGetPolygon(face.Fid, out inMemoryDbPolygon))
            {
                foreach (LinkTraversion traversion in inMemoryDbPolygon.Ring)
                {
                    LineEdge edge = (LineEdge)traversion.Link;
                    ReadAndLoadLink(edge.Fid, data);
                }
            }
            face.SetLinksLoaded();
        }

        /// <summary>
        /// Island counterpart of the polygon overload, called by ReadAndLoadIsland and
        /// LoadLinksForIslandsOf.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public void LoadLinksFor(OnlineMode.Island face, TopologyData data)
        {
            Island inMemoryDbPolygon;
            if (inMemoryDb.TryGetIsland(face.Fid, out inMemoryDbPolygon))
            {
                foreach (LinkTraversion traversion in inMemoryDbPolygon.Ring)
                {
                    LineEdge edge = (LineEdge)traversion.Link;
                    ReadAndLoadLink(edge.Fid, data);
                }
            }
            face.SetLinksLoaded();
        }

        public void LoadLinksForIslandsOf(OnlineMode.Polygon polygon, TopologyData data)
        {
            foreach (OnlineMode.Island island in polygon.Islands)
            {
                LoadLinksFor(island, data);
            }
        }

        /// <summary>
        /// Reads every link that the in-memory database returns for point p.
        /// </summary>
        public void LoadLinksAt(Point2D p, TopologyData data)
        {
            foreach (LineEdge edge in inMemoryDb.GetLinesAt(p))
            {
                ReadAndLoadLink(edge.Fid, data);
            }
        }

        /// <summary>
        /// Candidate polygons are found by each line's bounding box, so one polygon can come back
        /// for several lines. ReadAndLoadPolygon returns early on the repeats.
        /// </summary>
        public void LoadPolygonsContaining(Line2D[] lines, TopologyData data)
        {
            foreach (Line2D line in lines)
            {
                // iterate over all lines and load polygons that contain these lines
                BoundingBox<Line2D> boundingBox = line.CalculateBoundingBox();
                foreach (Polygon polygon in inMemoryDb.GetPolygonsIncluding(boundingBox))
                {
                    ReadAndLoadPolygon(polygon.Fid, data);
                }
            }
        }

        public void LoadIslandsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
        {
            // iterate over all islands contained in polygon that are orphans
            BoundingBox<Polygon2D> boundingBox = polygon.CalculateBoundingBox();
            foreach (Island island in inMemoryDb.GetIslandsInside(boundingBox))
            {
                LineEdge edge = (LineEdge)island.Ring[0].Link;
                // An island counts as an orphan when the first edge of its ring has no
                // IslandParent, and only orphans are loaded.
                if (edge.IslandParent == null)
                {
                    ReadAndLoadIsland(island.Fid, data);
                }
            }
        }

        /// <summary>
        /// Works like the line overload, but uses each point's bounding box.
        /// </summary>
        public void LoadPolygonsContaining(Point2D[] points, TopologyData data)
        {
            foreach (Point2D point in points)
            {
                // iterate over all points and load polygons that contain these points (mostly centroids)
                BoundingBox<Point2D> boundingBox = point.CalculateBoundingBox();
                foreach (Polygon polygon in inMemoryDb.GetPolygonsIncluding(boundingBox))
                {
                    ReadAndLoadPolygon(polygon.Fid, data);
                }
            }
        }

        public void LoadCentroidsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
        {
            // iterate over all centroids contained in polygon that are orphans
            BoundingBox<Polygon2D> boundingBox = polygon.CalculateBoundingBox();
            foreach (CentroidTcen centroid in inMemoryDb.GetCentroidsInside(boundingBox))
            {
                // Only centroids without a parent polygon are added.
                if (centroid.ParentPolygon == null)
                {
                    ReadAndAddCentroid(centroid.Fid, data);
                }
            }
        }

        /// <summary>
        /// Keeps the traversal direction and swaps the in-memory link for the TopologyData link
        /// with the same fid.
        /// </summary>
        private LinkTraversion ConvertTraversion(LinkTraversion inMemoryDbTraversion, TopologyData data)
        {
            LineEdge inMemoryDblink = (LineEdge)inMemoryDbTraversion.Link;
            return new LinkTraversion(data.GetLink(inMemoryDblink.Fid), inMemoryDbTraversion.Direction);
        }

        /// <summary>
        /// Null stays null. Otherwise IsIsland decides between an island lookup and a polygon
        /// lookup by fid.
        /// </summary>
        private OnlineMode.Face ConvertFace(Face inMemoryDbFace, TopologyData data)
        {
            if (inMemoryDbFace == null)
                return null;

            if (inMemoryDbFace.IsIsland)
                return data.GetIsland(inMemoryDbFace.Fid);
            else
                return data.GetPolygon(inMemoryDbFace.Fid);
        }

        /// <summary>
        /// Dispose(true) only reaches the overridable hook, which has nothing to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            //nothing to dispose
        }
    }
}
