/*
 * Represents a centroid point in an area topology: the four-argument constructor builds one loaded
 * from the database, and the three-argument one builds a new one with a virtual fid. The parent
 * polygon is held as an id and loaded from the shared TopologyData on first read. For
 * database-backed centroids, Snapshot records the fid, parent polygon fid and geometry fid before
 * the first change to the fid, the parent or the deletion state. IsModified and
 * VoteForFidReplacements compare against or read that snapshot until ClearSnapshot discards it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode {
    internal class Centroid : ICentroid {
        private TopologyData _data;

        private long _FID;
        private Point2D _geom;
        private long _fidGeom;

        private Polygon _parentPolygon;
        private long _parentPolygonId;

        private bool _isDeleted;
        private bool _isFromDatabase;

        // Used to test if the attributes have been modified
        private CentroidData _snapshot;

        /// <summary>
        /// A zero fid or geometry fid is rejected; a parentPolygonId of 0 means the centroid has no
        /// parent.
        /// </summary>
        internal Centroid(TopologyData data, long fid, Point2D geom, long fidGeom, long parentPolygonId) {
            if (fid == 0 || fidGeom == 0) {
                throw new ArgumentException();
            }

            _data = data;

            _FID = fid;
            _geom = geom;
            _fidGeom = fidGeom;
            _parentPolygonId = parentPolygonId;

            _isFromDatabase = true;
            _isDeleted = false;
        }

        internal Centroid(TopologyData data, Point2D geom, long fidGeom) {
            _data = data;

            // The fid comes from the shared data; until SetIsFromDatabase(true) is called,
            // Snapshot records nothing for this centroid.
            _FID = data.NextVirtualFid;
            _geom = geom;
            _fidGeom = fidGeom;
            _parentPolygonId = 0;

            _isFromDatabase = false;
            _isDeleted = false;
        }

        #region ICentroid Members

        /// <summary>
        /// Setting the point takes no snapshot, and the point is not part of CentroidData, so
        /// geometry edits never make IsModified true.
        /// </summary>
        public Point2D Point2D {
            get {
                return _geom;
            }
            set {
                _geom = value;
            }
        }

        #endregion

        internal long Fid {
            get {
                return _FID;
            }
            set {
                Snapshot();
                _FID = value;
            }
        }

        internal bool IsFromDatabase {
            get {
                return _isFromDatabase;
            }
        }

        /// <summary>
        /// Gets and sets the parent polygon.
        /// </summary>
        internal Polygon ParentPolygon {
            get {
                if (_parentPolygon == null) {
                    if (_parentPolygonId == 0) {
                        return null;
                    }
                    // The loaded polygon is cached, so later reads skip the lookup.
                    _parentPolygon = _data.GetPolygon(_parentPolygonId);
                }
                return _parentPolygon;
            }
            set {
                // Taken before the assignment so the snapshot keeps the old parent fid.
                Snapshot();

                _parentPolygon = value;
                // Clearing the id stops the getter from reloading the old parent after the field
                // is set to null.
                _parentPolygonId = 0;
            }
        }

        internal long FidGeom {
            get {
                return _fidGeom;
            }
        }

        internal bool IsDeleted {
            get {
                return _isDeleted;
            }
            set {
                if (value != _isDeleted) {
                    _isDeleted = value;

                    // detach from polygon
                    if (value == true && ParentPolygon != null) {
                        // The snapshot must come before detaching, or it would record no parent.
                        Snapshot();

                        if (ParentPolygon.Centroids.Contains(this)) {
                            ParentPolygon.Centroids.Remove(this);
                        }

                        ParentPolygon = null;
                    }
                }
            }
        }

        internal bool IsModified {
            get {
                if (_snapshot == null) {
                    return false;
                }
                // Compares the current fid, parent fid and geometry fid against those captured at
                // the first change.
                return !_snapshot.Equals(CreateCentroidData());
            }
        }

        internal void VoteForFidReplacements(FidPoll poll) {
            if (_snapshot != null) {
                // The parent polygon fid might have changed.
                // Report it so the fids in all polygons can be replaced efficiently.
                if (ParentPolygon != null && ParentPolygon.Fid < 0) {
                    poll.Vote(ParentPolygon.Fid, _snapshot.FidTsur);
                }
            }
        }

        internal CentroidData CreateCentroidData() {
            return new CentroidData(
                Fid,
                ParentPolygon == null ? 0 : ParentPolygon.Fid,
                FidGeom);
        }

        internal void SetIsFromDatabase(bool isFromDatabase) {
            _isFromDatabase = isFromDatabase;
        }

        internal void ClearSnapshot() {
            _snapshot = null;
        }

        private void Snapshot() {
            // Only the first change is captured, so the snapshot keeps the values as they were
            // loaded.
            if (IsFromDatabase && _snapshot == null) {
                _snapshot = CreateCentroidData();
            }
        }
    }
}
