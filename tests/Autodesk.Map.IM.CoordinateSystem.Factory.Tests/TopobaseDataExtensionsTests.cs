/*
 * Checks the extension methods that turn a connection's coordinate system description, given only
 * as WKT, into a dictionary code, a coordinate system object or a transformation between two
 * descriptions. The descriptions are built from WKT that the dictionary itself produces, and WKT
 * it cannot parse yields null from every one of these methods.
 */
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Graphic;
using Xunit;

namespace Autodesk.Map.IM.CoordinateSystem.Factory.Tests
{
    public class TopobaseDataExtensionsTests
    {
        // The coordinate system a data connection describes by its WKT.
        private class CsDescription : ICsDescription
        {
            public CsDescription(string wkt)
            {
                Wkt = wkt;
            }

            public long Id => 0;

            public string Name => null;

            public string Wkt { get; }

            /// <summary>
            /// Two descriptions are equal only when their WKT strings match; Id and Name take no
            /// part.
            /// </summary>
            public bool Equals(ICsDescription other) => other != null && other.Wkt == Wkt;
        }

        /// <summary>
        /// Only the WKT string survives: the factory and the system it made are disposed before the
        /// description is used.
        /// </summary>
        private static ICsDescription Describe(string code)
        {
            using (ICoordinateSystems systems = new CoordinateSystemFactory().CoordinateSystems())
            {
                return new CsDescription(systems.CreateFromCode(code).WKT);
            }
        }

        [Fact]
        public void ADescriptionIsNamedByItsDictionaryCode()
        {
            Assert.Equal("UTM84-32N", Describe("UTM84-32N").GetCoordinateSystemCode());
            Assert.Equal("LL84", Describe("LL84").GetCoordinateSystem().Name);
        }

        [Fact]
        public void AnInvalidDescriptionHasNoSystem()
        {
            var invalid = new CsDescription("GEOGCS[nonsense");

            Assert.Null(invalid.GetCoordinateSystemCode());
            Assert.Null(invalid.GetCoordinateSystem());
            Assert.Null(invalid.GetCoordinateSystemTransformation(Describe("LL84")));
        }

        [Fact]
        public void TwoDescriptionsGiveTheTransformationBetweenThem()
        {
            // The transformation is built from two descriptions, so the systems it creates are
            // owned and disposed with it, which AutoDispose reports.
            using (ITransformation transformation = Describe("UTM84-32N").GetCoordinateSystemTransformation(Describe("LL84")))
            {
                // The point at the zone's false easting on the equator is expected at longitude 9,
                // latitude 0, to six decimals.
                Coordinate lonLat = transformation.Transform(new Coordinate(500000, 0));

                Assert.True(transformation.AutoDispose);
                Assert.Equal(9, lonLat.Easting, 6);
                Assert.Equal(0, lonLat.Northing, 6);
            }
        }
    }
}
