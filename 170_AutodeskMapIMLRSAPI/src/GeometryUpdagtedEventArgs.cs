/*
 * Event data pairing a line segment with a line string that is stored as its old geometry.
 */
using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.LRS.API
{
    public class GeometryUpdagtedEventArgs : EventArgs
    {
        public GeometryUpdagtedEventArgs(ILineSegment lineSegment, LineString oldGeometry)
        {
            LineSegment = lineSegment;
            OldGeometry = oldGeometry;
        }

        public ILineSegment LineSegment { get; private set; }

        public LineString OldGeometry { get; private set; }
    }
}
