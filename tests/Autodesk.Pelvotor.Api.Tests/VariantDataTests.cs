/*
 * Checks how VariantData reports its type, prints itself and behaves once disposed.
 */
using System;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class VariantDataTests
    {
        [Fact]
        public void APointValuePrintsWithItsTypeAndGivesThePointBack()
        {
            // Builds (3,0,2) by adding scaled unit vectors to the origin. ToString prints the type
            // name, a colon and the coordinates separated by commas.
            VariantData value = VariantData.FromPoint3D(new Point3D() + Vector3D.UnitX * 3.0 + Vector3D.UnitZ * 2.0);

            Assert.Equal(VariantDataType.Point3D, value.DataType);
            Assert.True(value.IsPoint3D);
            Assert.False(value.IsAnyDouble);
            Assert.False(value.IsNone);
            Assert.Equal("Point3D:(3,0,2)", value.ToString());
            Assert.Equal(2.0, value.ToPoint3D().Z, 12);
            Assert.Equal("Point2D:(1,5)", VariantData.FromPoint2D(1.0, 5.0).ToString());
        }

        [Fact]
        public void ADisposedValueEqualsNothingAndPrintsAsSuch()
        {
            VariantData value = VariantData.FromPoint2D(1.0, 5.0);
            // After Dispose the value prints as Disposed and hashes to 0. It is not even equal to
            // itself.
            value.Dispose();

            Assert.Equal("Disposed", value.ToString());
            Assert.Equal(0, value.GetHashCode());
            Assert.False(value.Equals(value));
        }
    }
}
