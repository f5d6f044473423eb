/*
 * Packed feature for a single 2D point. Both corners of its bounding box are the point with Z
 * fixed at 0, which gives a box of zero size. Geometry converts the stored Point2D to a new
 * graphic point on each access.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public class PackedPointFeature : PackedFeature
    {
        private readonly Point2D point;

        public PackedPointFeature(OnlineMode.TopologyFeature feature, Point2D point)
            : base(feature)
        {
            // PackedFeature.Create uses this class when the definition's Dimension is 2.
            this.point = point;
        }

        public Point2D Point
        {
            get
            {
                return point;
            }
        }

        public override Graphic.Geometry Geometry
        {
            get
            {
                return point.ToPoint();
            }
        }

        public override double MinX
        {
            get
            {
                return point.X;
            }
        }

        public override double MinY
        {
            get
            {
                return point.Y;
            }
        }

        public override double MinZ
        {
            get
            {
                // Z is fixed at 0 because a 2D point has no height value.
                return 0;
            }
        }

        public override double MaxX
        {
            get
            {
                return point.X;
            }
        }

        public override double MaxY
        {
            get
            {
                return point.Y;
            }
        }

        public override double MaxZ
        {
            get
            {
                return 0;
            }
        }
    }
}
