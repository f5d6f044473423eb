/*
 * Event data pairing a segment info with a nullable measure that is stored as its old value.
 */
using System;
using Autodesk.Map.IM.PlaneGeometry;
using DoubleWithTolerance = Autodesk.Map.IM.PlaneGeometry.DoubleWithTolerance;

namespace Autodesk.Map.IM.LRS.API
{
    public class MeasureUpdateEventArgs : EventArgs
    {
        public MeasureUpdateEventArgs(ISegmentInfo segmentInfo, DoubleWithTolerance? oldMeasure)
        {
            SegmentInfo = segmentInfo;
            OldMeasure = oldMeasure;
        }

        public ISegmentInfo SegmentInfo { get; private set; }

        public DoubleWithTolerance? OldMeasure { get; private set; }
    }
}
