/*
 * Holds a line asset's id, line geometry, start and end point info and LRS settings, and flags
 * changes. Setting the geometry raises GeometryUpdated, and setting either end point raises
 * MeasureUpdated. The constructor assigns fields directly, so a new instance starts with both
 * flags false; nothing here clears them, though callers can through their public setters.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.LRS.API
{
    public class LineAsset : ILineAsset
    {
        private readonly IDictionary<string, object> tags = new Dictionary<string, object>();

        private LineString geometry;
        private IPointInfo startPoint;
        private IPointInfo endPoint;

        public LineAsset(long id, LineString lineString, IPointInfo startPointInfo, IPointInfo endPointInfo)
        {
            ID = id;
            geometry = lineString;
            startPoint = startPointInfo;
            endPoint = endPointInfo;
        }

        public virtual long ID { get; private set; }

        public virtual LineString Geometry
        {
            get { return geometry; }
            set
            {
                geometry = value;
                GeometryUpdated = true;
            }
        }

        public virtual bool Parallel
        {
            // True for the LrsFeature behavior, or else when the start and end measures differ. In
            // the second case both end points must be non-null.
            get { return Behavior == LrsBehavior.LrsFeature || EndPoint.Measure != StartPoint.Measure; }
        }

        public virtual IPointInfo StartPoint
        {
            get { return startPoint; }

            set
            {
                startPoint = value;
                MeasureUpdated = true;
            }
        }

        public virtual IPointInfo EndPoint
        {
            get { return endPoint; }
            set
            {
                endPoint = value;
                MeasureUpdated = true;
            }
        }

        public bool MeasureUpdated { get; set; }

        public virtual double Length
        {
            get { return Geometry.Length; }
        }

        Geometry IAsset.Geometry
        {
            get { return Geometry; }
            // The cast means any geometry other than a LineString throws InvalidCastException. The
            // call goes through the class setter, so it also marks GeometryUpdated.
            set { Geometry = (LineString) value; }
        }

        public bool GeometryUpdated { get; set; }

        public LrsBehavior Behavior { get; set; }

        public LrsOrientationBehavior OrientationBehavior { get; set; }

        public IDictionary<string, object> Tags
        {
            get { return tags; }
        }

        public bool TrimLine { get; set; }

        public bool Reversed { get; set; }
    }
}
