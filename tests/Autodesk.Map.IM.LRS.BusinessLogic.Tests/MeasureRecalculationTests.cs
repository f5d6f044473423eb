/*
 * Checks how an axis recalculates its measures, using two-point segments laid along a horizontal
 * line. An axis whose segments carry no measures first reports a missing-measure exception. Given
 * a start value, the same axis then measures its chain by segment length. Two segments whose
 * measure ranges overlap report the overlap and throw it only when the caller asks.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.PlaneGeometry;
using Xunit;

namespace Autodesk.Map.IM.LRS.BusinessLogic.Tests
{
    /// <summary>
    /// The axis measure recalculation the segment rules run after an axis changes
    /// (LrsFeatureRules: recalculate from the joined segment's start, retry from 0 when nothing is measured).
    /// </summary>
    public class MeasureRecalculationTests
    {
        private static readonly Tolerance Tol = Tolerance.Create(0.001);

        private static Segment NewSegment(long id, double? measureStart, double? measureEnd, double x0, double x1, double y = 0)
        {
            var segment = new Segment(id, new LineString(new[] { new LinePoint(x0, y), new LinePoint(x1, y) }), Tol, 2);
            // Only the measures that are given get set, so passing null leaves that end of the
            // segment unmeasured.
            if (measureStart.HasValue) segment.MeasureStart = new DoubleWithTolerance(measureStart.Value, Tol);
            if (measureEnd.HasValue) segment.MeasureEnd = new DoubleWithTolerance(measureEnd.Value, Tol);
            return segment;
        }

        [Fact]
        public void AnUnmeasuredAxisIsReportedAndThenMeasuredFromTheGivenStart()
        {
            var axis = new Axis();
            var first = NewSegment(1, null, null, 0, 100);
            var second = NewSegment(2, null, null, 100, 150);
            axis.Segments.Add(first);
            axis.Segments.Add(second);

            // With no start value and nothing measured, there is no value to count from, so the
            // missing measure is collected rather than thrown.
            axis.RecalculateMeasure(out ICollection<LRSApiException> exceptions, overwriteModified: true, throwOverlappingSegmentsException: true);
            Assert.IsType<LRSMissingMeasureException>(Assert.Single(exceptions));

            // Worked example: the first segment runs from x 0 to 100, so it measures 0 to 100. The
            // second starts at 100 and its 50 units of length bring its end to 150.
            axis.RecalculateMeasure(out exceptions, startValue: 0.0, overwriteModified: true, throwOverlappingSegmentsException: true);
            Assert.Empty(exceptions);
            Assert.Equal(0, first.MeasureStart.Value.Value, 6);
            Assert.Equal(100, first.MeasureEnd.Value.Value, 6);
            Assert.Equal(150, second.MeasureEnd.Value.Value, 6);
        }

        [Fact]
        public void OverlappingChainsThrowOnlyWhenAsked()
        {
            var axis = new Axis();
            axis.Segments.Add(NewSegment(1, 0, 100, 0, 100));
            // This segment lies apart at y 50 between x 200 and 230, yet its measures 50 to 80
            // fall inside the first segment's 0 to 100.
            axis.Segments.Add(NewSegment(2, 50, 80, 200, 230, 50));
            Assert.Equal(2, axis.Segments.Count());

            // Without the throw flag, the overlap only lands in the exceptions collection.
            axis.RecalculateMeasure(out ICollection<LRSApiException> exceptions);
            Assert.IsType<LRSMeasureOverlapException>(Assert.Single(exceptions));
            Assert.Throws<LRSMeasureOverlapException>(() => axis.RecalculateMeasure(out exceptions, throwOverlappingSegmentsException: true));
        }
    }
}
