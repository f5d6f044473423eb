using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// Abstract superclass for Polygon and Island.
    /// </summary>
    public abstract class Face : IBoundingBoxable
    {
        /// <summary>
        /// Zero is never a valid fid; both constructors reject it, but the Fid setter does not
        /// check.
        /// </summary>
        long _fid;
        bool _isDeleted;
        bool _isFromDatabase;
        Line2D _ring;
        bool _linksLoaded;

        /// <summary>
        /// Lets callers tell Island from Polygon without a type test before casting.
        /// </summary>
        internal abstract bool IsIsland { get; }

        /// <summary>
        /// Takes a snapshot of the face.
        /// </summary>
        protected internal abstract void Snapshot();

        /// <summary>
        /// Used by LazyLoading constructor of Polygon and Island
        /// </summary>
        /// <param name="fid">The fid of this new Face, cannot be zero.</param>
        protected internal Face(long fid)
        {
            // Lazy faces come from the database, so their ring and links are filled in later.
            if (fid == 0) throw new System.ArgumentException();
            _fid = fid;
            _isFromDatabase = true;
            _isDeleted = false;
            _linksLoaded = false;
        }

        /// <summary>
        /// Constructor for creating new Polygons.
        /// Used by virtual Polygons.
        /// </summary>
        /// <param name="fid">The fid of this Face, cannot be zero.</param>
        /// <param name="geom">The Line2D ring of this polygon.</param>
        protected internal Face(long fid, Line2D geom)
        {
            if (fid == 0) throw new System.ArgumentException();
            _fid = fid;
            _ring = geom;
            _isFromDatabase = false;
            _isDeleted = false;
            // New faces are built complete, so there are no links left to load from the database.
            this._linksLoaded = true;
        }

        internal long Fid
        {
            get { return _fid; }
            set
            {
                // The snapshot is taken before the fid changes, so IsModified compares against the
                // previous fid.
                Snapshot();

                _fid = value;
            }
        }

        internal bool IsDeleted { get { return _isDeleted; } set { _isDeleted = value; } }
        internal bool IsFromDatabase { get { return _isFromDatabase; } }
        internal virtual Line2D Ring { get { return _ring; } }
        internal bool LinksLoaded { get { return _linksLoaded; } }

        internal void SetIsFromDatabase(bool isFromDatabase)
        {
            _isFromDatabase = isFromDatabase;
        }

        /// <summary>
        /// Sets the geometry of this polygon.
        /// </summary>
        /// <param name="ring">The ring geometry.</param>
        protected internal void SetRing(Line2D ring)
        {
            _ring = ring;
        }

        internal void SetLinksLoaded()
        {
            _linksLoaded = true;
        }

        #region IBoundingBoxable Members

        /// <inheritdoc/>
        public BoundingBox<Face> CalculateBoundingBox()
        {
            // Starts as an inverted (empty) box so a face without a ring yields no extent.
            MutableBoundingBox<Face> box = new MutableBoundingBox<Face>(
                double.PositiveInfinity, double.PositiveInfinity,
                double.NegativeInfinity, double.NegativeInfinity,
                this);
            // Reading Ring through the virtual property loads a lazy subclass before _ring is
            // used.
            if (Ring != null)
            {
                box.SetBoundsTo(_ring.CalculateBoundingBox());
            }
            return box;
        }
        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        #endregion

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            Face face = obj as Face;
            // Equality and hashing depend only on the fid, so changing Fid while the face is in a
            // hash set or map makes it unfindable there.
            return face != null && Equals(face);
        }

        /// <summary>
        /// See Equals(object).
        /// </summary>
        public bool Equals(Face face)
        {
            return _fid == face._fid;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _fid.GetHashCode();
        }
    }
}
