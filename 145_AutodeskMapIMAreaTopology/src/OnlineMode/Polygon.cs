/*
 * Models a polygon face whose ring, islands, centroids and series fid are read lazily through the
 * topology data. Virtual polygons get a fid from the topology and start loaded, with empty island
 * and centroid lists. For database polygons, a one-time snapshot of fid, geometry with island
 * holes and series fid is taken before the first change, and IsModified compares against it. The
 * geometry is built from the outer ring with each island ring added as a hole.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// Describes an Polygon.
    /// </summary>
    public class Polygon : Face
    {
        /// <summary>
        /// Islands that are holes of this polygon; null until loaded for lazy polygons.
        /// </summary>
        List<Island> _islands;
        List<Centroid> _centroids;
        bool _isLazy;
        TopologyData _data;
        long _fidTser;
        /// <summary>
        /// Polygon data from before the first change; null means unchanged or not from the
        /// database.
        /// </summary>
        PolygonData _snapshot;

        /// <summary>
        /// Used by lazy loading method.
        /// </summary>
        /// <param name="data">The topology this polygon belongs to.</param>
        /// <param name="fid">
        /// The FID of the new Polygon, cannot be zero.
        /// </param>
        internal Polygon(TopologyData data, long fid)
            : base(fid)
        {
            _isLazy = true;
            _data = data;
        }

        /// <summary>
        /// Constructor that loads directly.
        /// Used by virtual polygons.
        /// </summary>
        /// <param name="data">The topology this polygon belongs to.</param>
        /// <param name="geom">The geometry of this polygon.</param>
        internal Polygon(TopologyData data, Line2D geom)
            : base(data.NextVirtualFid, geom)
        {
            _isLazy = false;
            _data = data;
            _islands = new List<Island>();
            _centroids = new List<Centroid>();
            SetLinksLoaded();
        }

        internal bool IsLazy { get { return _isLazy; } }

        internal override bool IsIsland { get { return false; } }

        internal List<Island> Islands
        {
            get
            {
                Load();
                // Callers may change the returned list, so the snapshot is taken before handing it
                // out.
                Snapshot();
                return _islands;
            }
        }

        internal List<Centroid> Centroids
        {
            get
            {
                Load();
                // Unlike Islands, this getter takes no snapshot.
                return _centroids;
            }
        }

        internal override Line2D Ring
        {
            get
            {
                Load();
                return base.Ring;
            }
        }

        internal long FidTser
        {
            get { Load(); return _fidTser; }
            set { Load(); Snapshot(); _fidTser = value; }
        }

        internal bool IsModified
        {
            get
            {
                if (_snapshot == null) return false;
                return !_snapshot.Equals(CreatePolygonData());
            }
        }

        internal void Load(
            Line2D geom,
            ICollection<Island> islands,
            ICollection<Centroid> centroids,
            long fidTser)
        {
            if (!IsFromDatabase)
                throw new System.InvalidOperationException();
            SetRing(geom);
            // The incoming collections are copied into new lists, so later removals here do not
            // touch the caller's collections.
            this._islands = new List<Island>(islands);
            this._centroids = new List<Centroid>(centroids);
            this._fidTser = fidTser;
            // The lazy flag is cleared before the loop, so a Snapshot taken inside it builds the
            // geometry without loading this polygon again.
            _isLazy = false;

            // Walks backwards, so RemoveAt does not shift items that still need checking.
            for (int i = _islands.Count - 1; i >= 0; i--)
            {
                Island island = _islands[i];
                if (island.IsDeleted)
                {
                    // The snapshot is taken while the deleted island is still in the list, so it
                    // still includes that hole.
                    Snapshot();
                    _islands.RemoveAt(i);
                    // Clearing the parent also makes the island's bordering links record their
                    // state before the change.
                    island.Parent = null;
                }
            }
        }

        private void Load()
        {
            if (_isLazy)
            {
                _data.LoadPolygon(this);
                // After the topology's loader returns, the polygon must be non-lazy; the assertion
                // stops use of an unloaded polygon.
                Assure.False(_isLazy);
            }
        }

        /// <summary>
        /// Returns the geometry of this polygon.
        /// </summary>
        /// <returns>The geometry.</returns>
        internal Polygon2D CalculateGeometry()
        {
            Load();
            Line2D ring = Ring;
            // Without an outer ring there is no geometry, and the islands are not looked at.
            if (ring == null) return null;

            Polygon2D poly = new Polygon2D(ring);
            foreach (Island isle in _islands) //This also loads lazy Islands
            {
                isle.AddAsHole(poly);
            }
            return poly;
        }

        internal PolygonData CreatePolygonData()
        {
            return new PolygonData(
                Fid, CalculateGeometry(), FidTser);
        }

        protected internal override void Snapshot()
        {
            // Only the first call on a database polygon takes a snapshot; virtual polygons never
            // take one.
            if (IsFromDatabase && _snapshot == null)
            {
                _snapshot = CreatePolygonData();
            }
        }

        internal void UseSnapshotOf(Polygon replacementPolygon)
        {
            // The replacement's snapshot is taken first if it is missing, and then this polygon
            // shares the same snapshot object.
            replacementPolygon.Snapshot();
            _snapshot = replacementPolygon._snapshot;
        }

        internal void ClearSnapshot()
        {
            _snapshot = null;
        }
    }
}
