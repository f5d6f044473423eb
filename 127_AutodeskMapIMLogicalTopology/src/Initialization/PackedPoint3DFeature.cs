/*
 * Packed feature for a single 3D point. The point is both the minimum and the maximum corner, so
 * the box has zero width, height and depth and its center is the point itself. Geometry converts
 * the stored Point3D to a new graphic point on each call.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public class PackedPoint3DFeature : PackedFeature
    {
        private readonly Point3D point;

        public PackedPoint3DFeature(OnlineMode.TopologyFeature feature, Autodesk.Map.IM.SpaceGeometry.Point3D point)
            : base(feature)
        {
            // PackedFeature.Create uses this class when the definition's Dimension is anything
            // other than 2.
            this.point = point;
        }

        public Point3D Point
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
                return point.Z;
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
                return point.Z;
            }
        }
    }
}
