/*
 * Tests converting coordinates between systems made by code from CoordinateSystems, using
 * Transformations.Create and ITransformation.Transform. It covers unit scaling, the identity case
 * and rejected arguments. Each test opens its own CoordinateSystems in a using block, so the
 * systems it creates are released when the test ends.
 */
using System;
using Autodesk.Map.IM.CoordinateSystem.API;
using Xunit;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi.Tests
{
    public class TransformationsTests
    {
        [Theory]
        [InlineData("LL84", "UTM84-32N", 9, 45, 500000, 4982950.40)]
        [InlineData("UTM84-32N", "LL84", 500000, 0, 9, 0)]
        [InlineData("XY-KM", "XY-M", 1.5, -2, 1500, -2000)]
        public void CoordinatesAreConvertedBetweenSystems(string from, string to, double e, double n, double expectedE, double expectedN)
        {
            // The nested usings end innermost first, so the transformation is disposed before the
            // systems it was made from.
            using (var systems = new CoordinateSystems())
            using (ITransformation transformation = new Transformations().Create(systems.CreateFromCode(from), systems.CreateFromCode(to), true))
            {
                Coordinate result = transformation.Transform(new Coordinate(e, n));

                // Even a pure scaling such as kilometres to metres counts as needing a
                // transformation; only identical systems give false.
                Assert.True(transformation.IsTransformationNeeded);
                Assert.Equal(expectedE, result.Easting, 2);
                Assert.Equal(expectedN, result.Northing, 2);
            }
        }

        [Fact]
        public void TheSameSystemLeavesCoordinatesAsTheyAre()
        {
            using (var systems = new CoordinateSystems())
            {
                ITransformation transformation = new Transformations().Create(systems.CreateFromCode("LL84"), systems.CreateFromCode("LL84"));

                Assert.False(transformation.IsTransformationNeeded);
                Assert.Equal(new Coordinate(7.5, 47.25), transformation.Transform(new Coordinate(7.5, 47.25)));
            }
        }

        [Fact]
        public void MissingOrDisposedSystemsAreRejected()
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem ll = systems.CreateFromCode("LL84");
                ICoordinateSystem utm = systems.CreateFromCode("UTM84-32N");
                // The system is disposed before Create sees it. A null target gives
                // ArgumentNullException, while a disposed one gives a plain ArgumentException.
                utm.Dispose();

                Assert.Throws<ArgumentNullException>(() => new Transformations().Create(ll, null));
                Assert.Throws<ArgumentException>(() => new Transformations().Create(ll, utm));
            }
        }
    }
}
