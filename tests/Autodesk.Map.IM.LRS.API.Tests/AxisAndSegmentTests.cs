/*
 * Tests routes whose geometry changes, a point index, and the hand-off of segments to a registered
 * calculation service. The route helpers build one measured segment from (0,0) to (100,0) with
 * measures 0 to 100, optionally behind an unmeasured one, and a pole at measure 50 lying directly
 * on the line. The tests then redraw the measured segment and let the route move the pole. The
 * service test registers a test service globally and deregisters it in finally, so it cannot reach
 * later tests.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SpaceGeometry;
using Xunit;

namespace Autodesk.Map.IM.LRS.API.Tests
{
    public class AxisAndSegmentTests
    {
        /// <summary>
        /// Shares the 0.001 tolerance of the linear reference tests.
        /// </summary>
        private static readonly Tolerance Tol = LinearReferenceTests.Tol;

        // a monitored route, optionally with a first segment without measures ahead of the measured one
        private static Axis NewMonitoredRoute(bool unmeasuredAhead, out Segment measured)
        {
            var axis = new Axis(true);
            if (unmeasuredAhead)
                axis.Segments.Add(new Segment(1, new LineString(new[] { new LinePoint(-50, 0), new LinePoint(0, 0) }), Tol, 2));
            measured = LinearReferenceTests.NewSegment(2, 0, 100, 0, 0, 100, 0);
            axis.Segments.Add(measured);
            return axis;
        }

        private static PointAsset NewPole(Point geometry)
        {
            // Measure 50, offset 0, no orientation: on segment 2 the pole starts halfway, at
            // (50,0).
            return new PointAsset(7, geometry, new PointInfo(new DoubleWithTolerance(50, Tol), new DoubleWithTolerance(0, Tol), MathOrientation.Empty))
            {
                Behavior = LrsBehavior.DirectlyOnLine
            };
        }

        [Fact]
        public void APoleMovesWithItsEditedSegmentPastASegmentWithoutMeasures()
        {
            var axis = NewMonitoredRoute(true, out var measured);
            var pole = NewPole(new Point(50, 0));

            // The measured segment is turned to run north, from (0,0) to (0,100), while its
            // measures stay 0 to 100, so measure 50 now lies at (0,50).
            measured.LineString = new LineString(new[] { new LinePoint(0, 0), new LinePoint(0, 100) });

            // UpdateAsset reports true and moves the pole to the new spot, despite the unmeasured
            // segment ahead of it on the route.
            Assert.True(axis.UpdateAsset(pole));
            Assert.Equal(0, pole.Geometry.X, 6);
            Assert.Equal(50, pole.Geometry.Y, 6);
        }

        [Fact]
        public void APoleWithoutGeometryIsUpdatedWithoutMovingIt()
        {
            var axis = NewMonitoredRoute(false, out var measured);
            var pole = NewPole(null);

            measured.LineString = new LineString(new[] { new LinePoint(0, 0), new LinePoint(0, 100) });

            // With no geometry to move, the update still reports true and leaves the geometry
            // null.
            Assert.True(axis.UpdateAsset(pole));
            Assert.Null(pole.Geometry);
        }

        [Fact]
        public void ANearbyPointAcrossTheCellCycleIsFoundAndRemoved()
        {
            // three points over a width of 2000 give a cell cycle of 666.67, so x 666.3 and
            // x 666.9 fall into the last and the first cell of a cycle
            var points = new[] { new Point(0, 0), new Point(2000, 0), new Point(666.9, 0) }
                .Select((p, i) => new KeyValuePair<Point, int>(p, i)).ToList();
            var index = PointDictionary<int>.Build(points);

            // 666.3 and 666.9 are 0.6 apart, within the radius 0.7, so only the point with value 2
            // is found; (0,0) and (2000,0) are hundreds away.
            Assert.Equal(new[] { 2 }, index.Get(new Point(666.3, 0), 0.7).Select(e => e.Value));
            // Remove returns 1 here, for the single point within the radius.
            Assert.Equal(1, index.Remove(new Point(666.3, 0), 0.7));
        }

        [Fact]
        public void ASegmentLeftToACalculationServiceIsHandedOnWhole()
        {
            var service = new TaggedCalculationService();
            var segment = LinearReferenceTests.NewSegment(3, 0, 100, 0, 0, 50, 0, 100, 0);
            // The tag makes the test service's InteractionRequired true for this segment.
            segment.Tags[TaggedCalculationService.Tag] = true;
            // Registered globally, so the deregistration in finally keeps it from affecting later
            // tests even when an assertion fails.
            ServiceRegistry.GlobalServices.RegisterService(service, false, true);
            try
            {
                // Both calculations hand back the very same segment object, in 2D and in 3D,
                // rather than a computed one.
                Assert.Same(segment, new ISegment[] { segment }.GetSegmentCalculation2D().Single());
                Assert.Same(segment, new ISegment[] { segment }.GetSegmentCalculation3D().Single());
            }
            finally
            {
                ServiceRegistry.GlobalServices.DeregisterService(service);
            }
        }

        // asks for interaction only for segments carrying its tag, and calculates nothing
        private sealed class TaggedCalculationService : ILrsCalculationService
        {
            public const string Tag = "tagged";

            public int Priority => 0;

            /// <summary>
            /// Only the presence of the tag counts; its value is never read.
            /// </summary>
            public bool InteractionRequired(CalculateSegmentArgs args) => args.Tags.ContainsKey(Tag);

            public bool TryGetMeasureAndOffset(CalculatePointInfo2DArgs args, out double abscissaOf, out Point2D closestPoint, out Vector2D vectorAtClosestPoint)
            {
                // Every calculation returns false with default outputs, so any result the test
                // sees comes from the hand-off, not from this service.
                abscissaOf = 0; closestPoint = default; vectorAtClosestPoint = default;
                return false;
            }

            public bool TryGetMeasureAndOffset(CalculatePointInfo3DArgs args, out double abscissaOf, out Point3D closestPoint, out Vector3D vectorAtClosestPoint)
            {
                abscissaOf = 0; closestPoint = default; vectorAtClosestPoint = default;
                return false;
            }

            public bool TryGetPointAndVectorAtAbscissa(CalculatePointVectorAtAbscissa2DArgs args, double abscissa, out Point2D pointAtAbscissa, out Vector2D vectorAtAbscissa)
            {
                pointAtAbscissa = default; vectorAtAbscissa = default;
                return false;
            }

            public bool TryGetPointAndVectorAtAbscissa(CalculatePointVectorAtAbscissa3DArgs args, double abscissa, out Point3D pointAtAbscissa, out Vector3D vectorAtAbscissa)
            {
                pointAtAbscissa = default; vectorAtAbscissa = default;
                return false;
            }

            public bool TryCalculateSegmentLength(CalculateSegmentLengthArgs args, out double length)
            {
                length = 0;
                return false;
            }

            public void RegisterRequiredServices() { }

            /// <summary>
            /// Reports no compatibility with any other service.
            /// </summary>
            public bool IsCompatible(IService service) => false;

            public void Dispose() { }
        }
    }
}
