/*
 * Packed feature for a 3D line string. The line is kept as a PackedLine3D, and the corners of its
 * bounding box are computed once in the constructor, so the min/max properties are plain field
 * reads. Geometry unpacks the line and converts it to a new LineString on every call.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public class PackedLine3DFeature : PackedFeature
    {
        private readonly PackedLine3D line;
        private readonly Point3D lowLeft;
        private readonly Point3D upRight;

        internal PackedLine3DFeature(OnlineMode.TopologyFeature feature, Autodesk.Map.IM.SpaceGeometry.Line3D line)
            : base(feature)
        {
            this.line = new PackedLine3D(line);
            // The box is computed from the Line3D passed in, not from the packed copy.
            BoundingBox3D<SpaceGeometry.Line3D> boundingBox = line.CalculateBoundingBox();
            this.lowLeft = boundingBox.MinPoint;
            this.upRight = boundingBox.MaxPoint;
        }

        public PackedLine3D Line
        {
            get
            {
                return line;
            }
        }

        /// <summary>
        /// Each access unpacks and allocates a new LineString, so callers that read it often should
        /// keep the result.
        /// </summary>
        public override Graphic.Geometry Geometry
        {
            get
            {
                Line3D simpleGeometry = line.Unpacked();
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
                return lowLeft.Z;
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
                return upRight.Z;
            }
        }
    }
}
