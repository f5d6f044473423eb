/*
 * Builds a PlotCaptureInfo from an insertion point, a scale or a world width and height, a model
 * unit, the paper size and further settings, and reads back the world extent, the plot extent and
 * the scales it works out. Each test makes its own capture, so no state is shared. A given scale
 * fixes the world extent from the paper. Without one, the world width that must fit on the paper
 * gives the scale. Without a world insertion point there is no world extent.
 */
using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    /// <summary>
    /// The plot capture: the part of the world a plot map shows, worked out from the paper, the
    /// plot's model size and the scale.
    /// </summary>
    public class PlotCaptureInfoTests
    {
        /// <summary>
        /// Gives both coordinate triples the same x and y, so the capture has a world insertion
        /// point as well as a plot one.
        /// </summary>
        private static PlotCaptureInsertionPoint At(double x, double y)
        {
            return new PlotCaptureInsertionPoint(x, y, 0.0, x, y, 0.0, MeasuringUnit.RadianCounterClockwise);
        }

        [Fact]
        public void AScaleGivesTheWorldExtentThePaperShows()
        {
            // 200 x 100 mm of paper at 1:500 show 100 x 50 m.
            var capture = new PlotCaptureInfo(At(1000, 2000), new Scale(1, 500), double.NaN, double.NaN,
                MeasuringUnit.Meter, 200, 100, 0.001, null, false);

            // 200 mm of paper times 500 is 100000 mm, which is 100 m, and 100 mm gives 50 m.
            Assert.Equal(100.0, capture.WorldModelWidth, 6);
            Assert.Equal(50.0, capture.WorldModelHeight, 6);
            // The plot size was passed as NaN, so the plot capture takes the world extent's 100 by
            // 50.
            Assert.Equal(100.0, capture.PlotCaptureModelWidth, 6);
            Assert.Equal(50.0, capture.PlotCaptureModelHeight, 6);
            Assert.Equal(500.0, capture.PaperToWorldScale.NormalizedDenominator, 6);
            // The flags combine: all three must be set for true, and the display model is not
            // among them here.
            Assert.True(capture.IsCaptureDefined(CaptureDefinitions.Scale | CaptureDefinitions.WorldInsertionPoint | CaptureDefinitions.Rotation));
            Assert.False(capture.IsCaptureDefined(CaptureDefinitions.DisplayModel));
        }

        [Fact]
        public void WithoutAScaleTheWorldWidthOnThePaperGivesIt()
        {
            // 200 m of world width on 200 mm of paper: 1:1000.
            var capture = new PlotCaptureInfo(At(0, 0), 200, 150, 200, 150, MeasuringUnit.Meter, 200, 100, 0.001, null, false);

            // 200 m of world width on 200 mm of paper is 200000 mm over 200 mm, a denominator of
            // 1000; the virtual scale agrees when a world capture exists.
            Assert.Equal(1000.0, capture.PaperToWorldScale.NormalizedDenominator, 6);
            Assert.Equal(1000.0, capture.VirtualScale.NormalizedDenominator, 6);
            Assert.Equal(200.0, capture.WorldModelWidth, 6);
            // The plot capture keeps the given 200 by 150 even though the paper is 200 by 100, so
            // it is not cut to the paper's proportions.
            Assert.Equal(200.0, capture.PlotCaptureModelWidth, 6);
            Assert.Equal(150.0, capture.PlotCaptureModelHeight, 6);
        }

        [Fact]
        public void WithoutAWorldInsertionThereIsNoWorldExtent()
        {
            // The world position is null; only the plot point is given.
            var plotOnly = new PlotCaptureInsertionPoint(null, 0.0, new Autodesk.Map.IM.Graphic.Point(0, 0, 0), 0.0, MeasuringUnit.RadianCounterClockwise);
            var capture = new PlotCaptureInfo(plotOnly, 100, 50, 300, 300, MeasuringUnit.Meter, 200, 100, 0.001, null, false);

            Assert.Null(capture.NormalizedWorldCapture);
            Assert.False(capture.IsCaptureDefined(CaptureDefinitions.WorldInsertionPoint));
            // The scale then falls back to the plot's own width on the paper: 100 m on 200 mm.
            Assert.Equal(500.0, capture.VirtualScale.NormalizedDenominator, 6);
            // A scale that is only worked out does not count as a defined Scale.
            Assert.False(capture.IsCaptureDefined(CaptureDefinitions.Scale));
            Assert.True(double.IsNaN(capture.WorldModelWidth));
        }

        [Fact]
        public void AnInvalidScaleOrPaperIsRefused()
        {
            // A default scale, a paper width of zero and a null insertion point are each refused
            // when the capture is built.
            Assert.Throws<ArgumentException>(() => new PlotCaptureInfo(At(0, 0), default(Scale), double.NaN, double.NaN,
                MeasuringUnit.Meter, 200, 100, 0.001, null, false));
            Assert.Throws<ArgumentException>(() => new PlotCaptureInfo(At(0, 0), new Scale(1, 500), double.NaN, double.NaN,
                MeasuringUnit.Meter, 0, 100, 0.001, null, false));
            Assert.Throws<ArgumentNullException>(() => new PlotCaptureInfo(null, new Scale(1, 500), double.NaN, double.NaN,
                MeasuringUnit.Meter, 200, 100, 0.001, null, false));
        }
    }
}
