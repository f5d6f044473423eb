/*
 * Mirrors each topology change reported through IDbWriter into an InMemoryDb, then passes the same
 * change on to an InitializationWriter. Every mutating call needs a TopologyTransaction set
 * through SetTransaction. SetJob clears that transaction again, so SetTransaction has to follow
 * each SetJob. For polygons and islands, the links of the online face are resolved to in-memory
 * LineEdge objects and chained into a Ring by BuildRing. Centroid and link calls update the
 * in-memory objects' fids, face pointers and neighbour traversions before the writer sees the
 * data. A weak-reference cache of ring geometry is shared with the in-memory db and the writer,
 * and is emptied for each job.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.PlaneGeometry;
using OnlinePolygon = Autodesk.Map.IM.AreaTopology.OnlineMode.Polygon;
using OnlineIsland = Autodesk.Map.IM.AreaTopology.OnlineMode.Island;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal class JobInitializationWriter : IDbWriter
    {
        /// <summary>
        /// In-memory copy of the topology that every change updates before it is forwarded.
        /// </summary>
        private InMemoryDb memoryDb;
        /// <summary>
        /// Receives each change after the in-memory state is updated, and supplies Topology,
        /// Tolerance and FidGetter.
        /// </summary>
        private InitializationWriter writer;
        /// <summary>
        /// Null until SetTransaction is called, and set back to null by SetJob. While it is null,
        /// every Add, Update and Delete method throws InvalidOperationException.
        /// </summary>
        private TopologyTransaction transaction;
        /// <summary>
        /// Ring geometry cache shared with memoryDb and writer through the polygon and island
        /// calls. SetJob clears it.
        /// </summary>
        private WeakReferenceHashMap<Ring, Line2D> cache;

        public JobInitializationWriter(InMemoryDb memoryDb, InitializationWriter writer)
        {
            this.memoryDb = memoryDb;
            this.writer = writer;
            this.cache = new WeakReferenceHashMap<Ring, Line2D>();
        }

        internal void SetTransaction(TopologyTransaction transaction)
        {
            this.transaction = transaction;
        }

        /// <summary>
        /// Chains unordered links into one closed ring. The first pass maps each endpoint to the
        /// links that touch it; a third link at one endpoint throws ArgumentException, so the links
        /// must form a single cycle with every endpoint used exactly twice. The second pass starts
        /// at the first endpoint seen and repeatedly takes the link at the current point that was
        /// not just used, until it returns to the start. Example: A(P to Q), B(R to Q), C(R to P)
        /// gives A StartToEnd to Q, B EndToStart to R, then C StartToEnd back to P.
        /// </summary>
        private Ring BuildRing(ICollection<LineEdge> links, bool clockwise)
        {
            Point2D first = Point2D.Undefined;
            HashMap<Point2D, LineEdge[]> pointLink = new HashMap<Point2D, LineEdge[]>(links.Count, EqualityComparers.DefaultEqualityComparer<Point2D>.Instance);
            foreach (LineEdge link in links)
            {
                for (int iPoint = 0; iPoint < 2; iPoint++)
                {
                    Point2D point = (iPoint == 0) ? link.Line.Start : link.Line.End;

                    if (first.IsUndefined) first = point;

                    LineEdge[] pair;
                    if (pointLink.TryGetValue(point, out pair))
                    { // Existing link's
                        if (pair.Length != 1) throw new ArgumentException();
                        pointLink[point] = new LineEdge[] { pair[0], link };
                    }
                    else
                    { // First link
                        pointLink.Add(point, new LineEdge[] { link });
                    }
                }
            }

            List<LinkTraversion> traversions = new List<LinkTraversion>();
            Point2D current = first;
            LineEdge lastLink = null;
            do
            {
                LineEdge[] pair = pointLink[current];
                // Reference comparison picks the other link of the pair, so the walk never turns
                // back along the link it arrived on.
                LineEdge currentLink = ((object)lastLink == (object)pair[0]) ? pair[1] : pair[0];
                Line2D currentLine = currentLink.Geom.Unpacked();
                if ((currentLine.Start.Equals(current)))
                {
                    traversions.Add(new LinkTraversion(currentLink, Direction.StartToEnd));
                    current = currentLine.End;
                }
                else
                {
                    traversions.Add(new LinkTraversion(currentLink, Direction.EndToStart));
                    current = currentLine.Start;
                }
                lastLink = currentLink;
            }
            while ((!current.Equals(first)));

            // The sign of Area gives the orientation. If it does not match clockwise (negative
            // Area is wanted when clockwise is true), every traversal is flipped, in reverse
            // order. The ring is then rebuilt, this time with the shared cache.
            Ring ring = Ring.CreateRing(traversions, (IDictionary<Ring, Line2D>)null);

            if ((ring.Area < 0) != clockwise)
            {
                List<LinkTraversion> revtraverse = new List<LinkTraversion>(traversions.Count);
                for (int i = traversions.Count - 1; i >= 0; i--)
                {
                    LinkTraversion t = traversions[i];
                    revtraverse.Add(new LinkTraversion(t.Link, (t.Direction == Direction.StartToEnd) ? Direction.EndToStart : Direction.StartToEnd));
                }
                ring = Ring.CreateRing(revtraverse, cache);
            }
            return ring;
        }

        // WARNING DOES NOT WORK FOR LINKS! Only for polygons/Ring
        private LinkTraversion ConvertLinkTraversion(long traversionId)
        {
            LineEdge link;
            if (!memoryDb.TryGetLine(Math.Abs(traversionId), out link)) throw new ArgumentOutOfRangeException();
            return new LinkTraversion(link, (traversionId < 0) ? Direction.StartToEnd : Direction.EndToStart);
        }

        /// <summary>
        /// The centroid must already be in memoryDb and not yet carry a FidTcen. It takes data.Fid,
        /// and when FidTsur is non-zero it is linked to that polygon in both directions before the
        /// writer is called.
        /// </summary>
        public void AddCentroid(CentroidData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();
            CentroidTcen cen;
            if (!memoryDb.TryGetCentroid(data.FidCentroid, out cen) || cen.FidTcen != null)
                throw new ArgumentOutOfRangeException();

            cen.FidTcen = data.Fid;
            if (data.FidTsur != 0L)
            {
                Polygon parent;
                if (!memoryDb.TryGetPolygon(data.FidTsur, out parent)) throw new ArgumentException();
                cen.ParentPolygon = parent;
                parent.AddCentroid(cen);
            }
            writer.AddCentroid(data);
        }

        /// <summary>
        /// Requires the centroid to be linked to exactly data.Fid. It is detached from its old
        /// polygon first, then reattached by FidTsur as in AddCentroid. A zero FidTsur leaves it
        /// with no parent.
        /// </summary>
        public void UpdateCentroid(CentroidData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();
            CentroidTcen cen;
            if (!memoryDb.TryGetCentroid(data.FidCentroid, out cen) || cen.FidTcen == null || cen.FidTcen.Value != data.Fid)
                throw new ArgumentOutOfRangeException();

            if (cen.ParentPolygon != null)
            {
                cen.ParentPolygon.RemoveCentroid(cen);
                cen.ParentPolygon = null;
            }

            if (data.FidTsur != 0L)
            {
                Polygon parent;
                if (!memoryDb.TryGetPolygon(data.FidTsur, out parent)) throw new ArgumentException();
                cen.ParentPolygon = parent;
                parent.AddCentroid(cen);
            }
            writer.UpdateCentroid(data);
        }

        /// <summary>
        /// Uses the same checks as UpdateCentroid. It clears the parent and FidTcen, so a later
        /// AddCentroid can link this centroid again.
        /// </summary>
        public void DeleteCentroid(CentroidData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();
            CentroidTcen cen;
            if (!memoryDb.TryGetCentroid(data.FidCentroid, out cen) || cen.FidTcen == null || cen.FidTcen.Value != data.Fid)
                throw new ArgumentOutOfRangeException();

            if (cen.ParentPolygon != null)
            {
                cen.ParentPolygon.RemoveCentroid(cen);
                cen.ParentPolygon = null;
            }

            cen.FidTcen = null;
            writer.DeleteCentroid(data);
        }

        /// <summary>
        /// Only polygons with zero FidTser are accepted. Each link of the online polygon must map
        /// to a live in-memory line that has geometry. Every online island must already exist in
        /// memoryDb, so AddIsland has to run for those islands first.
        /// </summary>
        public void AddPolygon(PolygonData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();
            if (data.FidTser != 0L) throw new ArgumentException();

            List<LineEdge> links = new List<LineEdge>();

            OnlinePolygon polygon = this.transaction.TopologyData.GetPolygon(data.Fid);
            foreach (Link link in this.transaction.TopologyData.FindLinksFor(polygon))
            {
                LineEdge edge;
                if (!memoryDb.TryGetLine(link.FidGeom, out edge) || edge.IsLineDeleted || edge.Geom == null)
                    throw new ArgumentException();
                links.Add(edge);
            }
            // false asks BuildRing for a ring whose Area is not negative.
            Ring ring = BuildRing(links, false);

            Polygon dbpolygon = this.memoryDb.AddPolygon(data.Fid, ring, this.cache);
            foreach (OnlineIsland island in polygon.Islands)
            {
                Island dist;
                if (!memoryDb.TryGetIsland(island.Fid, out dist)) throw new ArgumentException();
                dbpolygon.AddIsland(dist);
            }
            this.writer.AddPolygon(dbpolygon, cache);
        }

        public void UpdatePolygon(PolygonData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            List<LineEdge> links = new List<LineEdge>();

            OnlinePolygon polygon = this.transaction.TopologyData.GetPolygon(data.Fid);
            foreach (Link link in this.transaction.TopologyData.FindLinksFor(polygon))
            {
                LineEdge edge;
                if (!memoryDb.TryGetLine(link.FidGeom, out edge) || edge.IsLineDeleted || edge.Geom == null)
                    throw new ArgumentException();
                links.Add(edge);
            }
            Ring ring = BuildRing(links, false);

            Polygon dbpolygon;
            // The ring is built before this lookup, so a bad link throws ArgumentException even
            // when the polygon itself is unknown.
            if (!this.memoryDb.TryGetPolygon(data.Fid, out dbpolygon))
                throw new ArgumentOutOfRangeException();

            this.memoryDb.UpdatePolygonRing(dbpolygon.Fid, ring, this.cache);

            // A zero FidTser is stored as null.
            if (data.FidTser != 0L)
            {
                dbpolygon.FidTser = data.FidTser;
            }
            else
            {
                dbpolygon.FidTser = null;
            }

            // Islands are replaced as a whole from the online polygon, not compared one by one.
            dbpolygon.ClearIslands();
            foreach (OnlineIsland island in polygon.Islands)
            {
                Island dist;
                if (!memoryDb.TryGetIsland(island.Fid, out dist)) throw new ArgumentException();
                dbpolygon.AddIsland(dist);
            }
            this.writer.UpdatePolygon(dbpolygon, cache);
        }

        public void DeletePolygon(long fid, long fidTser)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            // The polygon is removed from memory first, then the writer is told, with no lookups
            // in the transaction data.
            this.memoryDb.DeletePolygon(fid);
            this.writer.DeletePolygon(fid, fidTser);
        }

        public void AddIsland(IslandData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            List<LineEdge> links = new List<LineEdge>();
            OnlineIsland island = this.transaction.TopologyData.GetIsland(data.Fid);
            foreach (Link link in this.transaction.TopologyData.FindLinksFor(island))
            {
                LineEdge edge;
                if (!memoryDb.TryGetLine(link.FidGeom, out edge) || edge.IsLineDeleted || edge.Geom == null)
                    throw new ArgumentException();
                links.Add(edge);
            }
            // true asks BuildRing for a ring with negative Area, the opposite orientation to
            // polygons.
            Ring ring = BuildRing(links, true);

            Island dbisland = this.memoryDb.AddIsland(data.Fid, ring, cache);
            // Unlike AddPolygon, the writer receives the raw IslandData, not the in-memory island.
            this.writer.AddIsland(data);
        }

        public void UpdateIsland(IslandData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            List<LineEdge> links = new List<LineEdge>();

            OnlineIsland island = this.transaction.TopologyData.GetIsland(data.Fid);
            foreach (Link link in this.transaction.TopologyData.FindLinksFor(island))
            {
                LineEdge edge;
                if (!memoryDb.TryGetLine(link.FidGeom, out edge) || edge.IsLineDeleted || edge.Geom == null)
                    throw new ArgumentException();
                links.Add(edge);
            }
            Ring ring = BuildRing(links, true);

            Island dbisland;
            if (!this.memoryDb.TryGetIsland(data.Fid, out dbisland))
                throw new ArgumentOutOfRangeException();

            this.memoryDb.UpdateIslandRing(dbisland.Fid, ring, cache);

            this.writer.UpdateIsland(data);
        }

        public void DeleteIsland(long fid)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            this.memoryDb.DeleteIsland(fid);
            this.writer.DeleteIsland(fid);
        }

        /// <summary>
        /// The line for data.FidGeom must exist and not yet have an edge fid. The NextLeft and
        /// PreviousLeft setters also write back-pointers into the neighbouring lines. A face is an
        /// island looked up by FidTisl when its IsIsland flag is set, otherwise a polygon looked up
        /// by its face fid, or null when that fid is zero. Both sides use the same FidTisl, and a
        /// failed lookup throws.
        /// </summary>
        public void AddLink(LinkData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            LineEdge link;
            if (!memoryDb.TryGetLine(data.FidGeom, out link) || link.FidEdge != null)
                throw new ArgumentOutOfRangeException();

            link.FidEdge = data.Fid;
            link.NextLeft = ConvertLinkTraversion(data.NextLeftID);
            link.PreviousLeft = ConvertLinkTraversion(data.PreviousLeftID);

            Face leftFace = null;
            if (data.LeftFaceIsIsland)
            {
                Island island;
                if (!memoryDb.TryGetIsland(data.FidTisl, out island)) throw new ArithmeticException();
                leftFace = island;
            }
            else if (data.LeftFaceFid != 0L)
            {
                Polygon polygon;
                if (!memoryDb.TryGetPolygon(data.LeftFaceFid, out polygon)) throw new ArgumentException();
                leftFace = polygon;
            }

            Face rightFace = null;
            if (data.RightFaceIsIsland)
            {
                Island island;
                if (!memoryDb.TryGetIsland(data.FidTisl, out island)) throw new ArithmeticException();
                rightFace = island;
            }
            else if (data.RightFaceFid != 0L)
            {
                Polygon polygon;
                if (!memoryDb.TryGetPolygon(data.RightFaceFid, out polygon)) throw new ArgumentException();
                rightFace = polygon;
            }

            link.LeftFace = leftFace;
            link.RightFace = rightFace;

            writer.AddLink(data);
        }

        /// <summary>
        /// Works the same way as AddLink, except the line must already carry FidEdge equal to
        /// data.Fid, which is kept.
        /// </summary>
        public void UpdateLink(LinkData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            LineEdge link;
            if (!memoryDb.TryGetLine(data.FidGeom, out link) || link.FidEdge == null || link.FidEdge.Value != data.Fid)
                throw new ArgumentOutOfRangeException();

            link.NextLeft = ConvertLinkTraversion(data.NextLeftID);
            link.PreviousLeft = ConvertLinkTraversion(data.PreviousLeftID);

            Face leftFace = null;
            if (data.LeftFaceIsIsland)
            {
                Island island;
                if (!memoryDb.TryGetIsland(data.FidTisl, out island)) throw new ArithmeticException();
                leftFace = island;
            }
            else if (data.LeftFaceFid != 0L)
            {
                Polygon polygon;
                if (!memoryDb.TryGetPolygon(data.LeftFaceFid, out polygon)) throw new ArgumentException();
                leftFace = polygon;
            }

            Face rightFace = null;
            if (data.RightFaceIsIsland)
            {
                Island island;
                if (!memoryDb.TryGetIsland(data.FidTisl, out island)) throw new ArithmeticException();
                rightFace = island;
            }
            else if (data.RightFaceFid != 0L)
            {
                Polygon polygon;
                if (!memoryDb.TryGetPolygon(data.RightFaceFid, out polygon)) throw new ArgumentException();
                rightFace = polygon;
            }

            link.LeftFace = leftFace;
            link.RightFace = rightFace;

            writer.UpdateLink(data);
        }

        /// <summary>
        /// Only the edge fid is cleared; the traversions and faces of the line stay as they are.
        /// </summary>
        public void DeleteLink(LinkData data)
        {
            if (this.transaction == null) throw new InvalidOperationException();

            LineEdge link;
            if (!memoryDb.TryGetLine(data.FidGeom, out link) || link.FidEdge == null || link.FidEdge.Value != data.Fid)
                throw new ArgumentOutOfRangeException();

            link.FidEdge = null;

            writer.DeleteLink(data);
        }

        /// <summary>
        /// Drops the transaction, so SetTransaction must be called again before any change, and
        /// empties the shared ring cache.
        /// </summary>
        public void SetJob(long jobId)
        {
            this.writer.SetJob(jobId);
            this.transaction = null;
            this.cache.Clear();
        }

        public void WaitForCompletion()
        {
            this.writer.WaitForCompletion();
        }

        /// <summary>
        /// Topology, Tolerance and FidGetter are all read straight from the writer.
        /// </summary>
        public Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology
        {
            get
            {
                return this.writer.Topology;
            }
        }

        public Tolerance Tolerance
        {
            get
            {
                return this.writer.Tolerance;
            }
        }

        public FidGetter FidGetter
        {
            get
            {
                return this.writer.FidGetter;
            }
        }

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion IDisposable
    }
}
