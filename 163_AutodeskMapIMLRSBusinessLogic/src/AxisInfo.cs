/*
 * Holds data carriers for linear-referencing axis edits. AxisInfo pairs an axis with its segment
 * lists from before and after a change, and keeps a lookup of the modified segments keyed by ID.
 * MeasureUpdateInfo records the start and end measures from before an update next to the original
 * toleranced measures, and can be linked to an AxisInfo afterwards. JoinInfo bundles the segments,
 * per-axis measure info and axis-less features collected for a join. Apart from building that
 * lookup, the types only store what they are given.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.LRS.API;
using System.Linq;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.PlaneGeometry;
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;
using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    public class AxisInfo
    {
        private readonly Axis axis;
        private readonly IEnumerable<ISegment> originalSegments;
        private readonly IEnumerable<ISegment> modifiedSegments;
        /// <summary>
        /// Built in the constructor whenever modified segments are supplied, so it is null only
        /// when modifiedSegments is null.
        /// </summary>
        private Dictionary<long, ISegment> modifiedSegmentsDictionary;

        public Axis Axis
        {
            get { return axis; }
        }

        public IEnumerable<ISegment> OriginalSegments
        {
            get { return originalSegments; }
        }

        public IEnumerable<ISegment> ModifiedSegments
        {
            get { return modifiedSegments; }
        }

        public Dictionary<long, ISegment> ModifiedSegmentsDictionary
        {
            get
            {
                //map the FID to the object
                if (modifiedSegmentsDictionary == null && modifiedSegments != null)
                {
                    // When modifiedSegments is null this branch is skipped and the getter returns
                    // null, so callers must handle a null dictionary.
                    modifiedSegmentsDictionary = modifiedSegments.ToDictionary(x => x.ID);
                }

                return modifiedSegmentsDictionary;
            }
        }

        public AxisInfo(Axis axis, IEnumerable<ISegment> originalSegments, IEnumerable<ISegment> modifiedSegments)
        {
            this.axis = axis;
            this.originalSegments = originalSegments;
            this.modifiedSegments = modifiedSegments;

            if (modifiedSegments != null)
            {
                //map the FID to the object
                this.modifiedSegmentsDictionary = modifiedSegments.ToDictionary(x => x.ID);
            }
        }
    }

    /// <summary>
    /// Pairs the nullable measures from before an update with the original toleranced measures, so
    /// callers can compare old and new ends of a segment or axis.
    /// </summary>
    public class MeasureUpdateInfo
    {
        /// <summary>
        /// Nullable so that a missing earlier value can be recorded, unlike the DoubleWithTolerance
        /// originals.
        /// </summary>
        private readonly double? startMeasureBefore;
        private readonly double? endMeasureBefore;

        public MeasureUpdateInfo(double? startMeasureBefore, double? endMeasureBefore, DoubleWithTolerance origMeasureStart, DoubleWithTolerance origMeasureEnd)
        {
            this.startMeasureBefore = startMeasureBefore;
            this.endMeasureBefore = endMeasureBefore;
            OrigMeasureStart = origMeasureStart;
            OrigMeasureEnd = origMeasureEnd;
        }

        public double? StartMeasureBefore
        {
            get { return startMeasureBefore; }
        }

        public double? EndMeasureBefore
        {
            get { return endMeasureBefore; }
        }

        public DoubleWithTolerance OrigMeasureStart { get; private set; }

        public DoubleWithTolerance OrigMeasureEnd { get; private set; }

        /// <summary>
        /// The only member with a public setter, so it is null until a caller assigns it after
        /// construction.
        /// </summary>
        public AxisInfo AxisInfo { get; set; }
    }

    /// <summary>
    /// Gathers what a join needs: segments by ID, axis measure info by ID, features not on any
    /// axis, and the first segment found with its axes.
    /// </summary>
    internal class JoinInfo
    {
        public JoinInfo(Dictionary<long, Segment> segments, Dictionary<long, AxisSegmentInfoNullable> axes, List<Data.Feature> featuresNotAttachedToAxis, Segment firstFoundSegment, List<AxisSegmentInfoNullable> firstFoundSegmentAxes)
        {
            //copy the inputs
            Segments = segments;
            // The dictionaries and lists are stored by reference, so changes made through these
            // properties are visible to whoever passed them in, and the reverse.
            Axes = axes;
            FeaturesNotAttachedToAxis = featuresNotAttachedToAxis;
            FirstFoundSegment = firstFoundSegment;
            FirstFoundSegmentAxes = firstFoundSegmentAxes;
        }

        public List<AxisSegmentInfoNullable> FirstFoundSegmentAxes
        {
            get;
            set;
        }

        public Segment FirstFoundSegment
        {
            get;
            set;
        }

        public List<Data.Feature> FeaturesNotAttachedToAxis
        {
            get;
            set;
        }

        public Dictionary<long, AxisSegmentInfoNullable> Axes
        {
            get;
            set;
        }

        public Dictionary<long, Segment> Segments
        {
            get;
            set;
        }
    }
}
