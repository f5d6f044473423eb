/*
 * Models an island face whose parent polygon, ring and edge fid are read lazily through the
 * topology data on first use. Islands from the database start lazy. Virtual islands get a fid from
 * the topology and are fully set at construction. Before a database island's parent is changed, a
 * snapshot of its state is taken once and the bordering links are marked, so IsModified can later
 * compare current state against that first snapshot.
 */
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// Describes an island polygon.
    /// </summary>
    public class Island : Face
    {
        TopologyData _data;
        Polygon _parent;
        long _fidEdge;
        /// <summary>
        /// True until Load(parent, geom, fidEdge) has filled the island; all data getters go
        /// through Load to clear it first.
        /// </summary>
        bool _isLazy;
        /// <summary>
        /// State from before the first change to a database island; null means the island is
        /// unchanged or was never from the database.
        /// </summary>
        IslandData _snapshot;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">The topology this island belongs to.</param>
        /// <param name="fid">The fid of the Island. Cannot be 0.</param>
        internal Island(TopologyData data, long fid)
            : base(fid)
        {
            _data = data;
            // Parent, ring and edge fid stay unset until the topology data loads them on first
            // access.
            _isLazy = true;
        }

        /// <summary>
        /// Constructor that loads directly.
        /// Used by virtual islands.
        /// </summary>
        /// <param name="data">
        /// The topology this island belongs to.
        /// </param>
        /// <param name="ringGeometry">
        /// The ring geometry of this island.
        /// </param>
        /// <param name="fidEdge">
        /// The fid of the edge that makes this island.
        /// </param>
        internal Island(TopologyData data, Line2D ringGeometry, long fidEdge)
            : base(data.NextVirtualFid, ringGeometry)
        {
            _data = data;
            _isLazy = false;
            _fidEdge = fidEdge;
            // A virtual island is built from a known ring, so its links are treated as already
            // loaded.
            SetLinksLoaded();
        }

        internal bool IsLazy { get { return _isLazy; } }

        internal Polygon Parent
        {
            get
            {
                Load();
                return _parent;
            }
            set
            {
                Load();
                // The island's own snapshot is taken before the parent changes, so it still holds
                // the old parent.
                Snapshot();
                // Link data records island parent fids, so every bordering link takes its snapshot
                // here, before the parent is replaced.
                var links = _data.FindLinksFor(this);
                foreach (Link link in links)
                {
                    link.SetModified();
                }
                _parent = value;
            }
        }

        internal long FidEdge
        {
            get
            {
                Load();
                return _fidEdge;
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

        internal bool IsModified
        {
            get
            {
                if (_snapshot == null) return false;
                // The current state is rebuilt and compared with the snapshot; an island that was
                // changed and then set back to its old values counts as unmodified.
                return !_snapshot.Equals(CreateIslandData());
            }
        }

        internal void AddAsHole(Polygon2D poly)
        {
            Load();
            Line2D ring = Ring;
            // An island without a ring adds no hole.
            if (ring != null)
            {
                poly.AddInnerRing(ring);
            }
        }

        internal Polygon2D CalculateGeometry()
        {
            Load();
            Line2D ring = Ring;
            if (ring == null) return null;
            return new Polygon2D(ring);
        }

        private void Load()
        {
            if (_isLazy)
            {
                _data.LoadIsland(this);
                // The topology's loader has to leave the island non-lazy; this check stops a lazy
                // island from going on unloaded.
                Assure.False(_isLazy);
            }
        }

        internal void Load(
            Polygon parentPolygon, Line2D geom, long fidEdge)
        {
            // Only islands from the database can be loaded; virtual islands already have their
            // data.
            if (!IsFromDatabase)
                throw new System.InvalidOperationException();
            _parent = parentPolygon;
            SetRing(geom);
            _fidEdge = fidEdge;
            _isLazy = false;
        }

        internal IslandData CreateIslandData()
        {
            return new IslandData(
                Fid, CalculateGeometry(), FidEdge);
        }

        protected internal override void Snapshot()
        {
            // Only the first call takes a snapshot, so it keeps the state from before the first
            // change; virtual islands never take one.
            if (IsFromDatabase && _snapshot == null)
            {
                _snapshot = CreateIslandData();
            }
        }

        internal void UseSnapshotOf(Island replacementIsland)
        {
            // The replacement's snapshot is taken first if it is missing, and then this island
            // shares the same snapshot object.
            replacementIsland.Snapshot();
            _snapshot = replacementIsland._snapshot;
        }

        internal void ClearSnapshot()
        {
            _snapshot = null;
        }

        internal override bool IsIsland
        {
            get { return true; }
        }
    }

}
