/*
 * Models one link of the area topology: its geometry, its four neighbouring traversions and its
 * left and right faces, loaded lazily from the database through the topology data. Every setter
 * loads the link first and takes a one-time snapshot for database links before changing anything,
 * so IsModified and the fid vote can compare against the state from before the first change. The
 * setters also keep the topology's point-link and face-link lookups up to date. Setting a left
 * traversion also updates the neighbour's right traversion, so links stay mutually connected.
 * Links compare, equal and hash by geometry fid alone.
 */
using System;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// A Link, i.e. a database object representing an ORACLE object.
    /// </summary>
    internal class Link : ILink, IComparable<Link>, IEquatable<Link>
    {
        TopologyData _data;
        /// <summary>
        /// True until Load(...) fills the link; while it is true, IsDeleted changes do not touch
        /// the lookups.
        /// </summary>
        bool _isLazy;
        bool _isFromDatabase;
        bool _isDeleted;
        long _fidGeom;
        Line2D _geom;
        /// <summary>
        /// The link's own fid, separate from the geometry fid that serves as its identity.
        /// </summary>
        long _fid;
        LinkTraversion _nextLeft;
        LinkTraversion _previousLeft;
        LinkTraversion _nextRight;
        LinkTraversion _previousRight;
        Face _leftFace;
        Face _rightFace;
        /// <summary>
        /// Link data from before the first change; null means unchanged or not from the database.
        /// </summary>
        LinkData _snapshot;

        /// <summary>
        /// Constructor for lazy loading Links.
        /// Used when adding links to points.
        /// </summary>
        /// <param name="data">The topology the link should be created in. Cannot be null.</param>
        /// <param name="fidGeom">The geometry fid of the link. Cannot be zero.</param>
        internal Link(TopologyData data, long fidGeom)
        {
            // Zero is rejected because the geometry fid is the link's identity for equality,
            // hashing and ordering.
            if (fidGeom == 0) throw new System.ArgumentException();
            _data = data;
            _fidGeom = fidGeom;
            _isLazy = true;
            _isFromDatabase = true;
            _isDeleted = false;
        }

        /// <summary>
        /// Constructor for creating new virtual Links.
        /// </summary>
        /// <param name="data">The topology the new link should belong to. Cannot be null.</param>
        /// <param name="fidGeom">The geometry fid of the link. Cannot be zero.</param>
        /// <param name="line">The geometry of the link.</param>
        internal Link(TopologyData data, long fidGeom, Line2D line)
        {
            if (fidGeom == 0) throw new System.ArgumentException();
            _data = data;
            // A virtual link takes its fid from the topology's virtual fid counter, while the
            // geometry fid is supplied by the caller.
            _fid = data.NextVirtualFid;
            _fidGeom = fidGeom;
            _geom = line;
            _isLazy = false;
            _isFromDatabase = false;
            _isDeleted = false;

            // A virtual link is complete at once, so it is registered in the point lookup at
            // construction.
            data.AddToPointLinksHash(this);
        }

        internal bool IsLazy { get { return _isLazy; } }
        internal bool IsFromDatabase { get { return _isFromDatabase; } set { _isFromDatabase = value; } }
        internal long Fid { get { Load(); return _fid; } set { Load(); Snapshot(); _fid = value; } }
        internal long FidGeom { get { return _fidGeom; } }

        internal LinkTraversion PreviousRight
        {
            get { Load(); return _previousRight; }
            set
            {
                // A traversion must name a link; the check runs before Load, so a bad value
                // changes nothing. Unlike the left setters, this one does not update the
                // neighbour.
                if (value.Link == null) throw new ArgumentNullException();
                Load();
                Snapshot();
                _previousRight = value;
            }
        }

        internal LinkTraversion NextRight
        {
            get { Load(); return _nextRight; }
            set
            {
                if (value.Link == null) throw new ArgumentNullException();
                Load();
                Snapshot();
                _nextRight = value;
            }
        }

        internal Face LeftFace
        {
            get { Load(); return _leftFace; }
            set
            {
                Load();
                Snapshot();
                // Face lookup rule: a link whose two faces are the same face is registered under
                // that face once. So the old face is removed only if the other side does not still
                // use it, and the new face is added only if the other side has not already
                // registered it.
                if (_leftFace != value)
                {
                    if (_leftFace != null && _leftFace != _rightFace)
                    {
                        _data.RemoveFromFaceLinksHash(_leftFace, this);
                    }
                    _leftFace = value;
                    if (_leftFace != null && _leftFace != _rightFace)
                    {
                        _data.AddToFaceLinksHash(_leftFace, this);
                    }
                }
            }
        }

        internal Face RightFace
        {
            get { Load(); return _rightFace; }
            set
            {
                Load();
                Snapshot();
                if (_rightFace != value)
                {
                    if (_rightFace != null && _leftFace != _rightFace)
                    {
                        _data.RemoveFromFaceLinksHash(_rightFace, this);
                    }
                    _rightFace = value;
                    if (_rightFace != null && _leftFace != _rightFace)
                    {
                        _data.AddToFaceLinksHash(_rightFace, this);
                    }
                }
            }
        }

        internal bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted != value)
                {
                    _isDeleted = value;
                    // A lazy link was never added to the lookups, so only its flag changes; loaded
                    // links are taken out of or put back into them.
                    if (!_isLazy) // we're in the data->data path
                    {
                        if (value) // we're deleting this link
                        {
                            _data.RemoveFromPointLinksHash(this);
                            if (_leftFace != null)
                            {
                                // The snapshot is taken before the face is cleared, so it still
                                // holds the faces the deleted link had.
                                Snapshot();
                                _data.RemoveFromFaceLinksHash(_leftFace, this);
                                _leftFace = null;
                            }
                            if (_rightFace != null)
                            {
                                Snapshot();
                                _data.RemoveFromFaceLinksHash(_rightFace, this);
                                _rightFace = null;
                            }
                        }
                        else //undeleting
                        {
                            // Undeleting puts the link back into the point lookup only; its faces
                            // were cleared on delete and are not restored.
                            _data.AddToPointLinksHash(this);
                        }
                    }
                }
            }
        }

        internal bool IsModified
        {
            get
            {
                if (_snapshot == null) return false;
                // The current data is rebuilt and compared with the snapshot, so a change that was
                // undone counts as unmodified.
                return !_snapshot.Equals(CreateLinkData());
            }
        }

        // We perform the vote over all arguments at once,
        // because we need so many links, and the 
        // "most relevant voter" consideration is
        // way to complicated doing it link by link.
        internal void VoteForFidReplacements(FidPoll poll)
        {
            // Only links with a snapshot vote, since the snapshot holds the fids the faces had
            // before the change.
            if (_snapshot != null)
            {
                if (LeftFace != null)
                {
                    if (LeftFace.IsIsland)
                    {
                        Island island = (Island)LeftFace;
                        // For an island face, its parent's negative fid is paired with this side's
                        // face fid from the snapshot, and the island's own negative fid with the
                        // snapshot's island fid.
                        if (island.Parent != null
                            && island.Parent.Fid < 0)
                        {
                            poll.Vote(island.Parent.Fid, _snapshot.LeftFaceFid);
                        }
                        if (island.Fid < 0)
                        {
                            poll.Vote(island.Fid, _snapshot.FidTisl);
                        }
                    }
                    else
                    {
                        // A polygon face with a negative fid is paired with this side's face fid
                        // from the snapshot; non-negative fids get no vote.
                        if (LeftFace.Fid < 0)
                        {
                            poll.Vote(LeftFace.Fid, _snapshot.LeftFaceFid);
                        }
                    }
                }
                if (RightFace != null)
                {
                    if (RightFace.IsIsland)
                    {
                        Island island = (Island)RightFace;
                        if (island.Parent != null
                            && island.Parent.Fid < 0)
                        {
                            poll.Vote(island.Parent.Fid, _snapshot.RightFaceFid);
                        }
                        if (island.Fid < 0)
                        {
                            poll.Vote(island.Fid, _snapshot.FidTisl);
                        }
                    }
                    else
                    {
                        if (RightFace.Fid < 0)
                        {
                            poll.Vote(RightFace.Fid, _snapshot.RightFaceFid);
                        }
                    }
                }
            }
        }

        internal void Load(
            long fid,
            Line2D geom,
            LinkTraversion previousLeft,
            LinkTraversion nextLeft,
            LinkTraversion previousRight,
            LinkTraversion nextRight,
            Face leftFace,
            Face rightFace)
        {
            // Only database links can be loaded; virtual links were fully set at construction.
            if (!_isFromDatabase) throw new InvalidOperationException();
            if (fid == 0) throw new ArgumentException();
            // All four traversions are required; the message names the geometry fid of the link
            // that failed.
            if (previousLeft.IsNull || nextLeft.IsNull
                || previousRight.IsNull || nextRight.IsNull)
            {
                throw new ArgumentException("Connector null when loading link " + _fidGeom.ToString() + ".");
            }

            _geom = geom;
            _fid = fid;
            _previousLeft = previousLeft;
            _previousRight = previousRight;
            _nextLeft = nextLeft;
            _nextRight = nextRight;
            _leftFace = leftFace;
            _rightFace = rightFace;
            // The lazy flag is cleared before the lookups are filled, so the registered link is
            // already complete.
            _isLazy = false;

            _data.AddToPointLinksHash(this);
            if (_leftFace != null)
            {
                _data.AddToFaceLinksHash(_leftFace, this);
            }
            // When both sides are the same face, the link is registered under it only once,
            // matching the rule used by the face setters.
            if (_rightFace != null && _leftFace != _rightFace)
            {
                _data.AddToFaceLinksHash(_rightFace, this);
            }
        }

        internal LinkData CreateLinkData()
        {
            // A neighbour's geometry fid is stored negated when its traversion runs StartToEnd;
            // for example geometry fid 42 becomes -42 for StartToEnd and 42 for EndToStart.
            long nlFidGeom =
                ((Link)NextLeft.Link).FidGeom,
                nlSignedFidGeom = NextLeft.Direction == Direction.StartToEnd ? -nlFidGeom : nlFidGeom;
            long plFidGeom =
                ((Link)PreviousLeft.Link).FidGeom,
                plSignedFidGeom = PreviousLeft.Direction == Direction.StartToEnd ? -plFidGeom : plFidGeom;
            long nrFidGeom =
                ((Link)NextRight.Link).FidGeom,
                nrSignedFidGeom = NextRight.Direction == Direction.StartToEnd ? -nrFidGeom : nrFidGeom;
            long prFidGeom =
                ((Link)PreviousRight.Link).FidGeom,
                prSignedFidGeom = PreviousRight.Direction == Direction.StartToEnd ? -prFidGeom : prFidGeom;

            // Zero stands for no face. For an island, the island fid and its parent's fid (zero if
            // there is none) are kept; for a polygon, its fid goes into the parent fid slot.
            long leftFaceFid = 0, parentFidLeft = 0;
            bool isLeftFaceIsland = false;
            if (LeftFace != null)
            {
                if (LeftFace.IsIsland)
                {
                    isLeftFaceIsland = true;
                    Island pIsland = (Island)LeftFace;
                    leftFaceFid = pIsland.Fid;
                    if (pIsland.Parent != null)
                    {
                        parentFidLeft = pIsland.Parent.Fid;
                    }
                }
                else
                {
                    isLeftFaceIsland = false;
                    parentFidLeft = LeftFace.Fid;
                }
            }

            long rightFaceFid = 0, parentFidRight = 0;
            bool isRightFaceIsland = false;
            if (RightFace != null)
            {
                if (RightFace.IsIsland)
                {
                    isRightFaceIsland = true;
                    Island pIsland = (Island)RightFace;
                    leftFaceFid = pIsland.Fid;
                    if (pIsland.Parent != null)
                    {
                        parentFidRight = pIsland.Parent.Fid;
                    }
                }
                else
                {
                    isRightFaceIsland = false;
                    parentFidRight = RightFace.Fid;
                }
            }

            return new LinkData(
                    Fid,
                    FidGeom,
                    nlSignedFidGeom,
                    plSignedFidGeom,
                    nrSignedFidGeom,
                    prSignedFidGeom,
                    parentFidLeft,
                    isLeftFaceIsland,
                    parentFidRight,
                    isRightFaceIsland,
                    leftFaceFid);
        }

        internal void Load()
        {
            if (_isLazy)
            {
                // After the topology's loader returns, the link must be non-lazy; the assertion
                // stops use of an unloaded link.
                _data.LoadLink(this);
                Assure.False(_isLazy);
            }
        }

        void Snapshot()
        {
            // Only the first call on a database link takes a snapshot; virtual links never take
            // one.
            if (_snapshot == null && IsFromDatabase)
            {
                _snapshot = CreateLinkData();
            }
        }

        /// <summary>
        /// Lets other objects, such as an island changing its parent, make this link record its
        /// state before they change data it reports.
        /// </summary>
        internal void SetModified()
        {
            Load();
            Snapshot();
        }

        internal void SetIsFromDatabase(bool isFromDatabase)
        {
            _isFromDatabase = isFromDatabase;
        }

        internal void ClearSnapshot()
        {
            _snapshot = null;
        }

        #region ILink Members

        public Line2D Line
        {
            get { Load(); return _geom; }
            set
            {
                Load();
                Snapshot();
                // A deleted link is already out of the point lookup, so only the geometry changes.
                if (IsDeleted) // our data structs don't contain the link anymore
                {
                    _geom = value;
                }
                else
                {
                    // The link is removed from the point lookup while it still has the old line
                    // and is added back with the new line.
                    _data.RemoveFromPointLinksHash(this);
                    _geom = value;
                    _data.AddToPointLinksHash(this);
                }
            }
        }

        public LinkTraversion NextLeft
        {
            get { Load(); return _nextLeft; }
            set
            {
                if (value.Link == null) throw new ArgumentNullException();
                Load();
                Snapshot();
                _nextLeft = value;
                // The neighbour is told it is reached from this link's end: a StartToEnd target
                // sets the neighbour's PreviousRight, otherwise its NextRight. For example setting
                // A.NextLeft to (B, StartToEnd) sets B.PreviousRight to (A, EndToStart).
                LinkTraversion ourMarker = new LinkTraversion(this, Direction.EndToStart);
                Link link = (Link)_nextLeft.Link;
                if (value.Direction == Direction.StartToEnd)
                {
                    // The right-side setters do not update neighbours, so this back-link does not
                    // recurse.
                    link.PreviousRight = ourMarker;
                }
                else
                {
                    link.NextRight = ourMarker;
                }
            }
        }

        public LinkTraversion PreviousLeft
        {
            get { Load(); return _previousLeft; }
            set
            {
                if (value.Link == null) throw new ArgumentNullException();
                Load();
                Snapshot();
                _previousLeft = value;
                // The marker here runs StartToEnd, because the neighbour is reached from this
                // link's start.
                LinkTraversion ourMarker = new LinkTraversion(this, Direction.StartToEnd);
                Link link = (Link)_previousLeft.Link;
                if (value.Direction == Direction.StartToEnd)
                {
                    link.PreviousRight = ourMarker;
                }
                else
                {
                    link.NextRight = ourMarker;
                }
            }
        }

        public int CompareTo(ILink link)
        {
            // Only this Link class can be compared; other ILink implementations cause
            // NotSupportedException.
            if (!(link is Link)) throw new NotSupportedException();
            return CompareTo((Link)link);
        }

        #endregion

        /// <inheritdoc/>
        public int CompareTo(Link link)
        {
            return Collections.Comparers.Int64Comparer.Instance.Compare(
                _fidGeom, link._fidGeom);
        }
        /// <inheritdoc/>
        public bool Equals(ILink other)
        {
            return Equals(other as Link);
        }
        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as Link);
        }
        /// <inheritdoc/>
        public bool Equals(Link link)
        {
            // Identity rests on the geometry fid alone, so two Link objects with the same geometry
            // fid are equal even if their own fids differ.
            return link != null && _fidGeom == link._fidGeom;
        }
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _fidGeom.GetHashCode();
        }
    }
}
