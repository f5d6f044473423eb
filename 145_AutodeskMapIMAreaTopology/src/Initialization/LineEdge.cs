/*
 * Holds one line of the topology in memory during initialization: its geometry, edge fid, left and
 * right faces, and the four neighbouring lines around its left and right sides. The sign of the
 * stored fid marks a deleted line, and long.MinValue in fidEdge marks a missing edge fid. The
 * direction of each neighbour is one bit in a byte, where a clear bit means StartToEnd. Setting
 * NextLeft or PreviousLeft also writes the reverse pointer into that neighbour, and CreateLinkData
 * turns the state back into a LinkData with signed neighbour fids. Equality, ordering and hashing
 * use only the absolute fid.
 */
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal class LineEdge : ILink, IComparable<LineEdge>, IEquatable<LineEdge>
    {
        private long fid;
        /// <summary>
        /// long.MinValue stands for no edge fid. FidEdge reads it as null and rejects long.MinValue
        /// as a real value.
        /// </summary>
        private long fidEdge = long.MinValue;

        private LineEdge nextLeft;
        private LineEdge previousLeft;
        private LineEdge nextRight;
        private LineEdge previousRight;
        /// <summary>
        /// A set bit means the matching neighbour is walked EndToStart, and a clear bit means
        /// StartToEnd.
        /// </summary>
        private byte directionBackwardBitmap;
        const byte nextLeftFlag = 0x01;
        const byte previousLeftFlag = 0x02;
        const byte nextRightFlag = 0x04;
        const byte previousRightFlag = 0x08;

        internal PackedLine2D Geom;
        public Face LeftFace, RightFace;

        /// <summary>
        /// Read only in CreateLinkData, where it supplies the polygon fid for a side whose face is
        /// an island.
        /// </summary>
        public Polygon IslandParent;

        /// <summary>
        /// Used only by ReplaceByNewInstance, which copies every field itself.
        /// </summary>
        private LineEdge()
        {
        }

        /// <summary>
        /// Creates a live line, and the fid must be positive.
        /// </summary>
        public LineEdge(long fid, PackedLine2D geom)
        {
            if (fid <= 0L) throw new ArgumentOutOfRangeException("fid");
            this.fid = fid;
            this.Geom = geom;
        }

        /// <summary>
        /// Creates a line with no geometry. The edge fid goes through FidEdge, so long.MinValue
        /// throws.
        /// </summary>
        public LineEdge(long fid, long fidEdge)
        {
            if (fid <= 0L) throw new ArgumentOutOfRangeException("fid");
            this.fid = -fid; // negative number represents a deleted link
            this.FidEdge = fidEdge;
        }

        /// <summary>
        /// Only the sign changes, so Fid stays the same: fid 5 is stored as -5 when deleted and 5
        /// again when restored.
        /// </summary>
        public bool IsLineDeleted
        {
            get
            {
                return fid < 0;
            }
            set
            {
                fid = value ? -Math.Abs(fid) : Math.Abs(fid);
            }
        }

        public long Fid
        {
            get
            {
                return Math.Abs(fid);
            }
        }

        public long? FidEdge
        {
            get
            {
                if (fidEdge == long.MinValue) return null;
                return fidEdge;
            }
            set
            {
                if (value != null)
                {
                    if (value.Value == long.MinValue) throw new ArgumentOutOfRangeException();
                    this.fidEdge = value.Value;
                }
                else
                {
                    this.fidEdge = long.MinValue;
                }
            }
        }

        /// <summary>
        /// NextRight and PreviousRight have no setter. They are filled only as back-pointers when
        /// another line's NextLeft or PreviousLeft is set, and reading an unset one throws.
        /// </summary>
        public LinkTraversion NextRight
        {
            get
            {
                if (nextRight == null) throw new InvalidOperationException();
                return ((directionBackwardBitmap & nextRightFlag) == 0) ? new LinkTraversion(nextRight, Direction.StartToEnd) : new LinkTraversion(nextRight, Direction.EndToStart);
            }
        }

        public LinkTraversion PreviousRight
        {
            get
            {
                if (previousRight == null) throw new InvalidOperationException();
                return ((directionBackwardBitmap & previousRightFlag) == 0) ? new LinkTraversion(previousRight, Direction.StartToEnd) : new LinkTraversion(previousRight, Direction.EndToStart);
            }
        }

        internal LinkData CreateLinkData()
        {
            if (!FidEdge.HasValue) throw new InvalidOperationException();
            long fidSnl = ((directionBackwardBitmap & nextLeftFlag) == 0) ? -this.nextLeft.Fid : this.nextLeft.Fid;
            long fidSpl = ((directionBackwardBitmap & previousLeftFlag) == 0) ? -this.previousLeft.Fid : this.previousLeft.Fid;
            long fidSnr = ((directionBackwardBitmap & nextRightFlag) == 0) ? -this.nextRight.Fid : this.nextRight.Fid;
            long fidSpr = ((directionBackwardBitmap & previousRightFlag) == 0) ? -this.previousRight.Fid : this.previousRight.Fid;
            // One island fid serves both sides. When both faces are islands, the right face is
            // written last and its fid is kept.
            long fidTis = 0L, fidTsurLeft = 0L;
            bool lfi = false;
            if (this.LeftFace != null)
            {
                if (this.LeftFace.IsIsland)
                {
                    lfi = true;
                    fidTis = this.LeftFace.Fid;
                    // For an island face, the surface fid is the parent polygon set in
                    // IslandParent, or 0 when none is set.
                    if (this.IslandParent != null) fidTsurLeft = this.IslandParent.Fid;
                }
                else
                {
                    lfi = false;
                    fidTsurLeft = this.LeftFace.Fid;
                }
            }

            long fidTsurRight = 0L;
            bool rfi = false;
            if (this.RightFace != null)
            {
                if (this.RightFace.IsIsland)
                {
                    rfi = true;
                    fidTis = this.RightFace.Fid;
                    if (this.IslandParent != null) fidTsurRight = this.IslandParent.Fid;
                }
                else
                {
                    rfi = false;
                    fidTsurRight = this.RightFace.Fid;
                }
            }
            return new LinkData(this.FidEdge.Value, this.Fid, fidSnl, fidSpl, fidSnr, fidSpr, fidTsurLeft, lfi, fidTsurRight, rfi, fidTis);
        }

        /// <summary>
        /// Copies every field into a new instance, then repoints any of the four neighbours' slots
        /// that referred to this instance so they refer to the copy. Objects other than those four
        /// neighbours keep the old instance.
        /// </summary>
        internal LineEdge ReplaceByNewInstance()
        {
            LineEdge le = new LineEdge();
            le.fid = this.fid;
            le.fidEdge = this.fidEdge;
            le.Geom = this.Geom;
            le.nextLeft = this.nextLeft;
            le.nextRight = this.nextRight;
            le.previousLeft = this.previousLeft;
            le.previousRight = this.previousRight;
            le.directionBackwardBitmap = this.directionBackwardBitmap;
            le.LeftFace = this.LeftFace;
            le.RightFace = this.RightFace;
            le.IslandParent = this.IslandParent;

            LineEdge[] links = new LineEdge[] { nextLeft, nextRight, previousLeft, previousRight };
            foreach (LineEdge link in links)
            {
                if (link != null)
                {
                    if (this == link.nextLeft) link.nextLeft = le;
                    if (this == link.nextRight) link.nextRight = le;
                    if (this == link.previousLeft) link.previousLeft = le;
                    if (this == link.previousRight) link.previousRight = le;
                }
            }

            return le;
        }

        public Line2D Line
        {
            get
            {
                // Returns null when there is no geometry, as with lines made by the constructor
                // that takes an edge fid, which never sets Geom.
                if (this.Geom == null) return null;
                return this.Geom.Unpacked();
            }
        }

        public LinkTraversion NextLeft
        {
            get
            {
                if (this.nextLeft == null) throw new InvalidOperationException();
                return ((directionBackwardBitmap & nextLeftFlag) == 0) ? new LinkTraversion(this.nextLeft, Direction.StartToEnd) : new LinkTraversion(this.nextLeft, Direction.EndToStart);
            }
            // The cast needs a LineEdge, and a null link throws ArgumentException. Going forward,
            // 0xFE clears only the next-left bit; this line becomes the neighbour's previous-right
            // and that bit is set. Going backward, the next-left bit is set and this line becomes
            // the neighbour's next-right, with its bit set.
            set
            {
                LineEdge nLeft = (LineEdge)value.Link;
                if (nLeft == null) throw new ArgumentException();
                this.nextLeft = nLeft;
                if (value.Direction == Direction.StartToEnd)
                {
                    directionBackwardBitmap &= 0xFE;
                    nLeft.previousRight = this;
                    nLeft.directionBackwardBitmap |= previousRightFlag;
                }
                else
                {
                    directionBackwardBitmap |= nextLeftFlag;
                    nLeft.nextRight = this;
                    nLeft.directionBackwardBitmap |= nextRightFlag;
                }
            }
        }

        public LinkTraversion PreviousLeft
        {
            get
            {
                if (this.previousLeft == null) throw new InvalidOperationException();
                return ((directionBackwardBitmap & previousLeftFlag) == 0) ? new LinkTraversion(this.previousLeft, Direction.StartToEnd) : new LinkTraversion(this.previousLeft, Direction.EndToStart);
            }
            // 0xFD clears only the previous-left bit. This line becomes the neighbour's
            // previous-right when going forward, or its next-right when going backward. The
            // matching bit on the neighbour is cleared with 0xF7 or 0xFB.
            set
            {
                LineEdge previosLeft = (LineEdge)value.Link;
                if (previosLeft == null) throw new ArgumentException();
                this.previousLeft = previosLeft;
                if (value.Direction == Direction.StartToEnd)
                {
                    directionBackwardBitmap &= 0xFD;
                    previosLeft.previousRight = this;
                    previosLeft.directionBackwardBitmap &= 0xF7;
                }
                else
                {
                    directionBackwardBitmap |= previousLeftFlag;
                    previosLeft.nextRight = this;
                    previosLeft.directionBackwardBitmap &= 0xFB;
                }
            }
        }

        #region Equality and Comparison

        /// <summary>
        /// The cast throws for an ILink that is not a LineEdge. Equals instead passes null on,
        /// which throws ArgumentNullException.
        /// </summary>
        public int CompareTo(ILink other)
        {
            return this.CompareTo((LineEdge)other);
        }

        public bool Equals(ILink other)
        {
            return this.Equals(other as LineEdge);
        }

        public int CompareTo(LineEdge other)
        {
            // Both typed overloads throw on null, unlike the object overload, which returns false.
            if (other == null) throw new ArgumentNullException("other");
            return Comparers.Int64Comparer.Instance.Compare(this.Fid, other.Fid);
        }

        public bool Equals(LineEdge other)
        {
            if (other == null) throw new ArgumentNullException("other");
            return this.Fid == other.Fid;
        }

        public override bool Equals(object obj)
        {
            LineEdge item = obj as LineEdge;
            return item != null && this.Fid == item.Fid;
        }

        /// <summary>
        /// Uses the absolute fid, matching Equals, so a line hashes the same whether or not it is
        /// marked deleted.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Fid.GetHashCode();
        }

        #endregion Equality and Comparison
    }
}
