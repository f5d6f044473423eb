/*
 * Exercises GeometryTransformation. ToRelativeGeometry and ToFeatureGeometry carry points through
 * a reference point and orientation. FeatureToFeature finds the transformation that carries one
 * feature onto another, with or without a mirror, and gives null when none fits. A FeatureGroup
 * stores a placement that FromFeatureGroup turns back into a transformation. Matching uses a
 * tolerance of 1e-6.
 */
using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates.Data;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// A template keeps its features relative to a reference point and orientation; placing it maps them
    /// onto the point and orientation chosen, and a placed group is matched back feature to feature.
    /// </summary>
    public class GeometryTransformationTests
    {
        /// <summary>
        /// Builds a 2D line from a flat list of x, y pairs. For example, Line(0, 0, 2, 0) is one
        /// segment from the origin to (2, 0).
        /// </summary>
        private static LineString Line(params double[] xy)
        {
            var line = new LineString();
            for (int i = 0; i < xy.Length; i += 2)
            {
                line.Add(new LinePoint(xy[i], xy[i + 1]));
            }
            return line;
        }

        private static void AssertAt(Point p, double x, double y)
        {
            // Comparing to nine decimal places absorbs the rounding of sine and cosine.
            Assert.Equal(x, p.X, 9);
            Assert.Equal(y, p.Y, 9);
        }

        [Fact]
        public void ATemplateFeatureIsStoredRelativeToItsReferenceAndPlacedAtTheChosenPointAndOrientation()
        {
            // One unit ahead of a reference pointing north (pi/2), placed at (100, 0) pointing east (0).
            var stored = GeometryTransformation.ToRelativeGeometry(new Point(10, 20), new MathOrientation(Math.PI / 2)).Transform(new Point(10, 21));
            // (10, 21) lies one unit from (10, 20) in the reference direction, so in the relative
            // frame it sits on the x axis at (1, 0).
            AssertAt(stored, 1, 0);

            var placed = GeometryTransformation.ToFeatureGeometry(new Point(100, 0), new MathOrientation(0)).Transform(stored);
            // With orientation 0, the relative x axis points east, so (1, 0) lands one unit east
            // of (100, 0).
            AssertAt(placed, 101, 0);
        }

        [Fact]
        public void AMovedAndTurnedLineIsMatchedFeatureToFeature()
        {
            var from = Line(0, 0, 2, 0, 2, 1);
            // The same shape turned a quarter turn anticlockwise and moved to (5, 5): (2, 0) goes
            // to (5, 7) and (2, 1) goes to (4, 7).
            var to = Line(5, 5, 5, 7, 4, 7);

            var t = GeometryTransformation.FeatureToFeature(from, null, to, null, 1e-6);

            Assert.NotNull(t);
            Assert.False(t.AffineTransformation.IsMirror);
            Assert.True(to.Tolerance2DEquals(t.Transform(from), 1e-6));
        }

        [Fact]
        public void AMirroredLineIsMatchedThroughAMirror()
        {
            var from = Line(0, 0, 2, 0, 2, 1);
            // Mirrored across the y axis and moved to (5, 5): (2, 0) goes to (3, 5) and (2, 1)
            // goes to (3, 6). The turn at the middle point now goes the other way, so no rotation
            // alone fits.
            var to = Line(5, 5, 3, 5, 3, 6);

            var t = GeometryTransformation.FeatureToFeature(from, null, to, null, 1e-6);

            Assert.NotNull(t);
            Assert.True(t.AffineTransformation.IsMirror);
            Assert.True(to.Tolerance2DEquals(t.Transform(from), 1e-6));
        }

        [Fact]
        public void NoTransformationIsFoundForOtherShapesOrPointsWithoutOrientation()
        {
            // The first leg of the target is 3 long instead of 2, so no move and turn matches the
            // shape.
            Assert.Null(GeometryTransformation.FeatureToFeature(Line(0, 0, 2, 0, 2, 1), null, Line(5, 5, 5, 8, 4, 8), null, 1e-6));
            // The source point has no orientation, so nothing fixes the turn.
            Assert.Null(GeometryTransformation.FeatureToFeature(new Point(0, 0), null, new Point(1, 1), 0.5, 1e-6));
            // A point is not matched to a line.
            Assert.Null(GeometryTransformation.FeatureToFeature(new Point(0, 0), 0.0, Line(0, 0, 1, 1), null, 1e-6));
            Assert.Throws<ArgumentNullException>(() => GeometryTransformation.Mirror(null, new Point(0, 1)));
        }

        [Fact]
        public void APointWithOrientationIsMovedAndTurnedAboutItsTarget()
        {
            // From the origin facing 0 onto (10, 0) facing pi/2: a quarter turn and a move of 10
            // in x, so (1, 0) becomes (10, 1).
            var t = GeometryTransformation.FeatureToFeature(new Point(0, 0), 0.0, new Point(10, 0), Math.PI / 2, 1e-6);

            AssertAt(t.Transform(new Point(1, 0)), 10, 1);
        }

        [Fact]
        public void TurningAGroupTurnsItsAzimuth()
        {
            // A quarter turn anticlockwise about (3, 4).
            var t = GeometryTransformation.Rotate(new Point(3, 4), Math.PI / 2);

            double azimuth = t.TransformOrientation(0, MeasuringUnit.DegreeClockwise);

            // In clockwise degrees, an anticlockwise quarter turn takes 0 to -90. The double
            // modulo maps any result into 0..360, giving 270.
            Assert.Equal(270, ((azimuth % 360) + 360) % 360, 6);
        }

        [Fact]
        public void AFeatureGroupKeepsItsPlacementAndGivesItBack()
        {
            var group = new FeatureGroup();
            // An empty group holds no placement, so no transformation comes back.
            Assert.Null(GeometryTransformation.FromFeatureGroup(group, MeasuringUnit.DegreeClockwise));

            var identity = GeometryTransformation.Move(new Vector2D(0, 0));
            var placement = GeometryTransformation.ToFeatureGeometry(new Point(7, 8), new MathOrientation(Math.PI));
            // Composing with a zero move writes the placement itself into the group.
            placement.RecalculateFeatureGroupValues(identity, group, MeasuringUnit.DegreeClockwise);

            AssertAt(group.Geom, 7, 8);
            Assert.Equal(1, group.ScaleFactor.Value, 9);
            Assert.False(group.IsMirrored.Value);

            var back = GeometryTransformation.FromFeatureGroup(group, MeasuringUnit.DegreeClockwise);
            // The stored orientation pi turns (1, 0) to (-1, 0) before the move to (7, 8), giving
            // (6, 8).
            AssertAt(back.Transform(new Point(1, 0)), 6, 8);
        }
    }
}
