/*
 * Represents a face, identified by a feature id, that stores the bounding box of its boundary ring
 * so it can serve as a spatially indexed box without recomputing the ring's geometry. The box is
 * taken from the ring's geometry, fetched through the shared cache, both in the constructor and
 * whenever ReplaceRing swaps the ring. Subclasses supply island status and the face polygon.
 */
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using System;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal abstract class Face : BoundingBox<long>
    {
        private Ring ring;
        public long Fid;
        private Point2D bottomLeft, topRight;

        public abstract bool IsIsland { get; }

        public abstract Polygon2D CalculateGeometry(WeakReferenceHashMap<Ring, Line2D> cache);

        public Face(long fid, Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            if (ring == null)
            {
                throw new ArgumentNullException("ring");
            }
            Fid = fid;
            this.ring = ring;
            // Only the two corner points are kept, not the ring geometry itself.
            IBoundingBox boundingBox = ring.GetGeometry(cache).CalculateBoundingBox();
            bottomLeft = boundingBox.BottomLeft;
            topRight = boundingBox.TopRight;
        }

        public Ring Ring => ring;

        public void ReplaceRing(Ring ring, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            // The box is recomputed so the bounding members describe the new ring rather than the
            // old one.
            this.ring = ring;
            IBoundingBox boundingBox = ring.GetGeometry(cache).CalculateBoundingBox();
            bottomLeft = boundingBox.BottomLeft;
            topRight = boundingBox.TopRight;
        }

        #region BoundingBox<long> Members

        public override Point2D BottomLeft => bottomLeft;

        /// <summary>
        /// The bounded object is the id, not the face.
        /// </summary>
        public override long BoundedObject => Fid;

        public override Point2D Center => bottomLeft.CentralPoint(topRight);

        public override double Height => topRight.Y - bottomLeft.Y;

        public override double MaxX => topRight.X;

        public override double MaxY => topRight.Y;

        public override double MinX => bottomLeft.X;

        public override double MinY => bottomLeft.Y;

        public override Point2D TopRight => topRight;
        
        /// <summary>
        /// Width and Height come from the corners, for example (1,2) and (4,6) give width 3 and
        /// height 4.
        /// </summary>
        public override double Width => topRight.X - bottomLeft.X;

        #endregion
    }
}
