using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    /// <summary>
    /// A plot part with a fixed paper position (a legend, a text, an island map) is placed at a
    /// side or the centre of the geometry it belongs to, moved by an offset given on paper.
    /// </summary>
    public class FixedPaperPositioningTests
    {
        private sealed class Positioning : IFixedPaperPositioning
        {
            public HorizontalPositioning HorizontalPositioning { get; set; }
            public VerticalPositioning VerticalPositioning { get; set; }
            public double HorizontalOffset { get; set; }
            public double VerticalOffset { get; set; }
            public MeasuringUnit OffsetUnit { get; set; } = MeasuringUnit.Millimeter;
            public bool IsValid => true;
            public bool BlockScaling => false;
        }

        // the geometry the part is placed at: 100..150 by 200..230
        private static readonly Polygon Geometry = GeomUtils.BuildPolygon(new Point(100, 200, 0), 50, 30);

        private static (double X, double Y) LowerLeft(Polygon polygon)
        {
            var bounds = polygon.Bounds;
            return (bounds.MinX, bounds.MinY);
        }

        [Fact]
        public void ThePartSitsAtTheChosenSidesMovedByThePaperOffsetAtTheScale()
        {
            // 2 mm and 3 mm at 1:1000 are 2 m and 3 m; a 20 x 10 m part at the top right ends 2 m
            // right of and 3 m above the geometry's corner.
            var topRight = new Positioning { HorizontalPositioning = HorizontalPositioning.Right, VerticalPositioning = VerticalPositioning.Top, HorizontalOffset = 2, VerticalOffset = 3 };
            var placed = LowerLeft(GeomUtils.GetReferencePolygon(topRight, Geometry, new Scale(1, 1000), 20, 10, MeasuringUnit.Meter));
            Assert.Equal(132.0, placed.X, 6);
            Assert.Equal(223.0, placed.Y, 6);

            // at the bottom left the offsets move the part outwards, to the left and down
            var bottomLeft = new Positioning { HorizontalPositioning = HorizontalPositioning.Left, VerticalPositioning = VerticalPositioning.Bottom, HorizontalOffset = 2, VerticalOffset = 3 };
            placed = LowerLeft(GeomUtils.GetReferencePolygon(bottomLeft, Geometry, new Scale(1, 1000), 20, 10, MeasuringUnit.Meter));
            Assert.Equal(98.0, placed.X, 6);
            Assert.Equal(197.0, placed.Y, 6);

            // centred, the part's centre is the geometry's centre (125, 215) less the offsets
            var centre = new Positioning { HorizontalPositioning = HorizontalPositioning.Center, VerticalPositioning = VerticalPositioning.Middle };
            placed = LowerLeft(GeomUtils.GetReferencePolygon(centre, Geometry, new Scale(1, 1000), 20, 10, MeasuringUnit.Meter));
            Assert.Equal(115.0, placed.X, 6);
            Assert.Equal(210.0, placed.Y, 6);
        }

        [Fact]
        public void APlacementWithoutAScaleOrSizeIsRefused()
        {
            var topRight = new Positioning { HorizontalPositioning = HorizontalPositioning.Right, VerticalPositioning = VerticalPositioning.Top };
            Assert.Throws<ArgumentException>(() => GeomUtils.GetReferencePolygon(topRight, Geometry, default(Scale), 20, 10, MeasuringUnit.Meter));
            Assert.Throws<ArgumentException>(() => GeomUtils.GetReferencePolygon(topRight, Geometry, new Scale(1, 1000), 0, 10, MeasuringUnit.Meter));
            Assert.Throws<ArgumentNullException>(() => GeomUtils.GetReferencePolygon(topRight, null, new Scale(1, 1000), 20, 10, MeasuringUnit.Meter));
        }
    }
}
