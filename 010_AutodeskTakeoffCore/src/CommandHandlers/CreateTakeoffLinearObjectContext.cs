/*
 * Holds the measured length, segment count and unit of a linear markup, on top of the href, markup
 * ID and geometry processor kept by the base TakeoffToolCmdContext. All three values are set once
 * in the constructor and exposed read-only. The segment count is kept as a double, exactly as
 * passed.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class CreateTakeoffLinearObjectContext : TakeoffToolCmdContext
    {
        private double mLength;
        private double mSegmentCount;
        private UnitOfMeasurement mUnitOfMeasure;

        public CreateTakeoffLinearObjectContext(string href, int markupID, double length, double segmentCount, UnitOfMeasurement unit, IGeometryProcessor processor)
            : base(href, markupID, processor)
        {
            mLength = length;
            mSegmentCount = segmentCount;
            mUnitOfMeasure = unit;
        }

        public double Length
        {
            get { return mLength; }
        }

        public double SegmentCount
        {
            get { return mSegmentCount; }
        }

        public UnitOfMeasurement UnitOfMeasure
        {
            get { return mUnitOfMeasure; }
        }
    }
}
