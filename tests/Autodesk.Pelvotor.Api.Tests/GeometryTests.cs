/*
 * Checks the geometry value types through their operators and members. It covers a point built by
 * adding scaled unit vectors, angles measured with and without a reference axis, tolerant and
 * direction-only comparisons, and how a disposed vector behaves. Each test builds its own values,
 * so the tests share no state.
 */
using System;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void MovingAPointByVectorsGivesItsDistanceAndTheVectorBack()
        {
            var origin = new Point3D();
            // Moving 3 along X and 4 along Y from the origin gives a 3-4-5 right triangle, so the
            // distance below is 5 and the squared length is 25.
            Point3D corner = origin + Vector3D.UnitX * 3.0 + Vector3D.UnitY * 4.0;

            // The last argument, 12, is the number of decimal places xUnit rounds both doubles to
            // before comparing them.
            Assert.Equal(5.0, corner.Distance, 12);
            Assert.Equal(25.0, (corner - origin).LengthSquared, 12);
            Assert.True(Point3D.TolerantEquals(corner - Vector3D.UnitX * 3.0, origin + Vector3D.UnitY * 4.0));
            Assert.Equal("(3,4,0)", corner.ToString());
        }

        [Fact]
        public void AnglesAreMeasuredTheWayTheReferenceAxisTurns()
        {
            Assert.Equal(Math.PI / 2, Vector3D.UnitX.Angle(Vector3D.UnitY), 12);
            // With +Z as the reference axis, the quarter turn from X to Y reads as π/2, the same
            // as the plain angle above.
            Assert.Equal(Math.PI / 2, Vector3D.UnitX.AngleWithReference(Vector3D.UnitY, Vector3D.UnitZ), 12);
            // With the reference axis flipped to -Z, the same quarter turn is measured the other
            // way round and reads as 3π/2, not π/2.
            Assert.Equal(3 * Math.PI / 2, Vector3D.UnitX.AngleWithReference(Vector3D.UnitY, Vector3D.UnitZ * -1.0), 12);
            // DirectionEquals ignores length, so doubling X still matches. TolerantEquals compares
            // length too, and a 0.1% longer vector falls outside its tolerance.
            Assert.True((Vector3D.UnitX * 2.0).DirectionEquals(Vector3D.UnitX));
            Assert.False(Vector3D.UnitX.TolerantEquals(Vector3D.UnitX * 1.001));
        }

        [Fact]
        public void ADisposedVectorPrintsAsSuchAndRefusesToBeRead()
        {
            Vector3D vector = Vector3D.UnitZ;
            vector.Dispose();

            Assert.Equal("Disposed", vector.ToString());
            Assert.Throws<ObjectDisposedException>(() => vector.X);
            // Add checks its argument for null even when called on a live vector.
            Assert.Throws<ArgumentNullException>(() => Vector3D.UnitX.Add((Vector3D)null));
        }
    }
}
