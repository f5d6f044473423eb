/*
 * Checks a two-dimensional box and map coordinate systems made from a code or from a WKT text.
 * Both forms must name the same system and the WKT must map back to its code. A transform between
 * two systems reprojects a box, and systems built from arbitrary units convert only among
 * themselves. The test that creates utm calls Release on it at its end.
 */
using System;
using Autodesk.Gis.CoordinateSystems;
using Xunit;

namespace Autodesk.Tests
{
    public class CoordinateSystemTests
    {
        [Fact]
        public void ABoxGivenByAnyTwoCornersReportsItsBoundsSorted()
        {
            // The corners (5,7) and (1,2) come in the wrong order, and the box sorts them so Min
            // holds 1,2 and Max holds 5,7.
            Box2D box = new Box2D(5, 7, 1, 2);
            Assert.Equal(new[] { 1.0, 2.0, 5.0, 7.0 }, new[] { box.MinX, box.MinY, box.MaxX, box.MaxY });

            // Set sorts its corners the same way and replaces the earlier bounds.
            box.Set(9, 9, 3, 4);
            Assert.Equal(new[] { 3.0, 4.0, 9.0, 9.0 }, new[] { box.MinX, box.MinY, box.MaxX, box.MaxY });
        }

        [Fact]
        public void ASystemMadeFromItsCodeIsTheSystemOfItsWktAndTransformsBoxesToAnother()
        {
            MapCoordinateSystem utm = new MapCoordinateSystem("UTM84-32N");
            MapCoordinateSystem fromWkt = new MapCoordinateSystem(MapCoordinateSystem.ConvertCoordinateSystemCodeToWkt("UTM84-32N"));
            MapCoordinateSystem latLong = new MapCoordinateSystem("LL84");

            Assert.True(fromWkt.IsSameAs(utm));
            Assert.Equal("UTM84-32N", fromWkt.Code);
            Assert.False(utm.IsSameAs(latLong));
            Assert.False(utm.IsArbitrary);
            // The UTM system's unit is the meter, so 1500 comes back unchanged.
            Assert.Equal(1500.0, utm.ConvertDistanceToMeters(1500.0), 6);

            // Longitude 9 is the central meridian of UTM zone 32N, which maps to the easting
            // 500000, and latitude 0 maps to northing 0; one degree of latitude north lies about
            // 110.6 km up.
            Box2D box = new MapCoordinateSystemTransform(latLong, utm).Transform(new Box2D(9, 0, 9, 1));
            Assert.Equal(500000.0, box.MinX, 3);
            Assert.Equal(0.0, box.MinY, 3);
            Assert.InRange(box.MaxY, 110000.0, 111000.0);
            utm.Release();
        }

        [Fact]
        public void AWktGivesTheCodeOfTheSystemItDefinesAndNoneForASystemTheDictionaryLacks()
        {
            string utm = MapCoordinateSystem.ConvertCoordinateSystemCodeToWkt("UTM84-32N");

            Assert.Equal("UTM84-32N", MapCoordinateSystem.ConvertWktToCoordinateSystemCode(utm));
            // Moving the central meridian from 9 to 15 gives a WKT that matches no system in the
            // dictionary, so the code comes back empty instead of raising an exception.
            Assert.Equal(string.Empty, MapCoordinateSystem.ConvertWktToCoordinateSystemCode(utm.Replace("\"central_meridian\",9", "\"central_meridian\",15")));
        }

        [Fact]
        public void ArbitrarySystemsConvertOnlyAmongThemselvesByTheirUnits()
        {
            MapCoordinateSystem meters = new MapCoordinateSystem("XY-M");
            MapCoordinateSystemTransform toKilometers = new MapCoordinateSystemTransform(meters, new MapCoordinateSystem("XY-KM"));

            Assert.True(toKilometers.IsCompatible);
            // From meters to kilometers, 2000 becomes 2.0.
            Assert.Equal(2.0, toKilometers.Transform(new Box2D(0, 0, 2000, 500)).MaxX, 9);
            // An arbitrary system can't be paired with a geographic one, so that constructor
            // throws, and so does an unknown code.
            Assert.ThrowsAny<Exception>(() => new MapCoordinateSystemTransform(meters, new MapCoordinateSystem("LL84")));
            Assert.ThrowsAny<Exception>(() => new MapCoordinateSystem("NO-SUCH-CODE"));
        }
    }
}
