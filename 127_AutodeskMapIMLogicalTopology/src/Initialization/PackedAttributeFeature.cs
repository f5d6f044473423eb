/*
 * Packed feature without usable geometry, which PackedFeature.Create uses for null geometry,
 * polygons, multi-geometries, collections and line strings that are empty or fail conversion.
 * Geometry is null, and the bounds are inverted, with minimums at positive and maximums at
 * negative infinity. As a result, Width, Height and Depth from PackedFeature come out as negative
 * infinity.
 */
using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public class PackedAttributeFeature : PackedFeature
    {
        public PackedAttributeFeature(OnlineMode.TopologyFeature feature)
            : base(feature)
        {
        }

        public override Autodesk.Map.IM.Graphic.Geometry Geometry
        {
            get { return null; }
        }

        public override double MinX
        {
            get 
            {
                return Double.PositiveInfinity;
            }
        }

        public override double MinY
        {
            get 
            {
                return Double.PositiveInfinity;
            }
        }

        public override double MinZ
        {
            get 
            {
                return Double.PositiveInfinity;
            }
        }

        public override double MaxX
        {
            get 
            {
                return Double.NegativeInfinity;
            }
        }

        public override double MaxY
        {
            get 
            {
                return Double.NegativeInfinity;
            }
        }

        public override double MaxZ
        {
            get 
            {
                return Double.NegativeInfinity;
            }
        }
    }
}
