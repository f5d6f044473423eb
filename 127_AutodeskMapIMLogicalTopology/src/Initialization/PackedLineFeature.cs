/*
 * Packed feature for a 2D line string. It stores a PackedLine2D plus the bottom-left and top-right
 * corners of the line's bounding box, both computed once in the constructor. Geometry unpacks the
 * line and converts it to a new LineString on each call.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public class PackedLineFeature : PackedFeature
    {
        private readonly PackedLine2D line;
        private readonly Point2D lowLeft;
        private readonly Point2D upRight;

        internal PackedLineFeature(OnlineMode.TopologyFeature feature, Line2D line)
            : base(feature)
        {
            this.line = new PackedLine2D(line);
            // The box is computed from the Line2D passed in, not from the packed copy.
            BoundingBox<Line2D> boundingBox = line.CalculateBoundingBox();
            this.lowLeft = boundingBox.BottomLeft;
            this.upRight = boundingBox.TopRight;
        }

        public PackedLine2D Line
        {
            get
            {
                return line;
            }
        }

        public override Graphic.Geometry Geometry
        {
            get
            {
                Line2D simpleGeometry = line.Unpacked();
                return simpleGeometry.ToLineString();
            }
        }

        public override double MinX
        {
            get
            {
                return lowLeft.X;
            }
        }

        public override double MinY
        {
            get
            {
                return lowLeft.Y;
            }
        }

        public override double MinZ
        {
            get
            {
                // Z bounds are fixed at 0, so in the 3D bounding box this feature has Depth 0 and
                // a center at Z 0.
                return 0;
            }
        }

        public override double MaxX
        {
            get
            {
                return upRight.X;
            }
        }

        public override double MaxY
        {
            get
            {
                return upRight.Y;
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
