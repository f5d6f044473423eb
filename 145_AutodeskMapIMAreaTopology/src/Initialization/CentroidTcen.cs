/*
 * Wraps a centroid point as a zero-size bounding box so a spatial search tree can index it, with
 * searches returning its feature id. The geometry constructor builds a live centroid; the other
 * records a deleted centroid that only knows its Tcen id. FidTcen stores "no value" as an
 * Int64.MinValue sentinel. CreateCentroidData needs FidTcen set and reads ParentPolygon, which may
 * be assigned at any time before the call.
 */
using System;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.AreaTopology.Writer;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    /// <summary>
    /// For RTree Search
    /// </summary>
    internal class CentroidTcen : BoundingBox<Int64>
    {
        /// <summary>
        /// Set to true only by the constructor that takes a Tcen id; the geometry constructor
        /// leaves it false.
        /// </summary>
        public bool IsCentroidDeleted;
        public Int64 Fid;
        public Autodesk.Map.IM.PlaneGeometry.Point2D Geom;
        public Polygon ParentPolygon;

        /// <summary>
        /// Int64.MinValue marks "no value", so that number itself can never be stored as an id.
        /// </summary>
        private Int64 fidTcen = Int64.MinValue;
        public CentroidTcen(Int64 fid, Autodesk.Map.IM.PlaneGeometry.Point2D geom)
        {
            this.Fid = fid;
            this.Geom = geom;
        }

        public CentroidTcen(Int64 fid, Int64 fidTcen)
        {
            this.Fid = fid;
            this.IsCentroidDeleted = true;
            this.FidTcen = fidTcen;
        }

        /// <summary>
        /// Example: setting null stores MinValue and reads back as null; setting 42 reads back 42;
        /// setting Int64.MinValue throws, since it would look the same as null.
        /// </summary>
        public Nullable<Int64> FidTcen
        {
            get
            {
                if (this.fidTcen == Int64.MinValue)
                {
                    return null;
                }
                else
                {
                    return this.fidTcen;
                }
            }
            set
            {
                if (value.HasValue)
                {
                    if (value.Value == Int64.MinValue)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                    else
                    {
                        this.fidTcen = value.Value;
                    }
                }
                else
                {
                    this.fidTcen = Int64.MinValue;
                }
            }
        }

        /// <summary>
        /// Throws unless FidTcen has a value; a null ParentPolygon is passed as 0.
        /// </summary>
        internal CentroidData CreateCentroidData()
        {
            if (this.FidTcen.HasValue == false)
            {
                throw new InvalidOperationException();
            }
            return new CentroidData(this.FidTcen.Value, this.ParentPolygon == null ? 0 : this.ParentPolygon.Fid, this.Fid);
        }

        #region BoundingBox<long>

        /// <summary>
        /// Every extent member collapses to Geom, so the box has zero width and height and sits on
        /// the point.
        /// </summary>
        public override Autodesk.Map.IM.PlaneGeometry.Point2D BottomLeft
        {
            get { return this.Geom; }
        }

        /// <summary>
        /// Search hits yield this feature id, not the CentroidTcen object.
        /// </summary>
        public override Int64 BoundedObject
        {
            get { return this.Fid; }
        }

        public override Autodesk.Map.IM.PlaneGeometry.Point2D Center
        {
            get { return this.Geom; }
        }

        public override double Height
        {
            get { return 0.0; }
        }

        public override double MaxX
        {
            get { return this.Geom.X; }
        }

        public override double MaxY
        {
            get { return this.Geom.Y; }
        }

        public override double MinX
        {
            get { return this.Geom.X; }
        }

        public override double MinY
        {
            get { return this.Geom.Y; }
        }

        public override Autodesk.Map.IM.PlaneGeometry.Point2D TopRight
        {
            get { return this.Geom; }
        }

        public override double Width
        {
            get { return 0.0; }
        }

        #endregion BoundingBox<long>
    }
}
