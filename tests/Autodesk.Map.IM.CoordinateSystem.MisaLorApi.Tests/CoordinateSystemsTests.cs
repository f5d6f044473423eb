/*
 * Exercises the coordinate system factory against its dictionary: creating systems from codes,
 * from WKT and for arbitrary planar units, and the properties those systems report. It also covers
 * how disposal works. Disposing the factory disposes every system it enumerated, and a system that
 * has been locked can be disposed only through the delegate its lock returned.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using Xunit;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi.Tests
{
    public class CoordinateSystemsTests
    {
        /// <summary>
        /// A WKT definition expected to match the dictionary's LL84 entry, so a system built from
        /// it takes that name.
        /// </summary>
        private const string Wgs84 = "GEOGCS [ \"Longitude / Latitude (WGS 84)\", DATUM [\"WGS 84\", SPHEROID [\"WGS 84\", 6378137, 298.257223563]], " +
                                     "PRIMEM [ \"Greenwich\", 0.000000 ], UNIT [\"Decimal Degree\", 0.01745329251994330]]";

        [Fact]
        public void ACodeOfTheDictionaryGivesItsDefinition()
        {
            using (var systems = new CoordinateSystems())
            using (ICoordinateSystem cs = systems.CreateFromCode("UTM84-32N"))
            {
                Assert.Equal("UTM84-32N", cs.Name);
                Assert.Equal(32632, cs.EpsgID);
                Assert.Equal(MeasuringUnit.Meter, cs.Unit);
                Assert.True(cs.IsCartesian);
                Assert.Equal(500000, cs.OffsetEast);
                Assert.Equal(6378137, cs.Ellipsoid.SemiMajorAxis);
                Assert.StartsWith("PROJCS", cs.WKT);
            }
        }

        [Theory]
        [InlineData("NO-SUCH-CS")]
        public void AnUnknownCodeGivesNull(string code)
        {
            using (var systems = new CoordinateSystems())
            {
                Assert.Null(systems.CreateFromCode(code));
                // A missing code and an empty code differ: the first gives null, the second
                // throws.
                Assert.Throws<ArgumentNullException>(() => systems.CreateFromCode(""));
            }
        }

        [Theory]
        [InlineData(Wgs84, "LL84")]
        [InlineData("GEOGCS[\"Sphere\",DATUM[\"Sphere\",SPHEROID[\"Sphere\",6371000,0]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]]", "Unnamed")]
        public void WktIsNamedByTheDictionaryEntryItDefines(string wkt, string name)
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem cs = systems.CreateFromWKT(wkt);
                Assert.Equal(name, cs.Name);
                Assert.Equal(MeasuringUnit.DegreeCounterClockwise, cs.Unit);
                Assert.False(cs.IsCartesian);
                // WKT that cannot be parsed gives null rather than an exception.
                Assert.Null(systems.CreateFromWKT("GEOGCS[nonsense"));
            }
        }

        [Fact]
        public void ArbitrarySystemsFollowTheLengthUnit()
        {
            using (var systems = new CoordinateSystems())
            {
                // Arbitrary systems are named by their length unit, so kilometers give XY-KM.
                Assert.Equal("XY-KM", systems.CreateArbitraryXY(MeasuringUnit.Kilometer).Name);
                Assert.Equal(MeasuringUnit.Foot, systems.CreateArbitraryXY(MeasuringUnit.Foot).Unit);
                // Unknown and Furlong are length units with no arbitrary system and give null;
                // Kilogram is no length at all and throws.
                Assert.Null(systems.CreateArbitraryXY(MeasuringUnit.Unknown));
                Assert.Null(systems.CreateArbitraryXY(MeasuringUnit.Furlong));
                Assert.Throws<ArgumentOutOfRangeException>(() => systems.CreateArbitraryXY(MeasuringUnit.Kilogram));
            }
        }

        [Fact]
        public void DistanceIsPlanarInCartesianSystemsAndAGreatCircleOtherwise()
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem xy = systems.CreateFromCode("XY-M");
                ICoordinateSystem ll = systems.CreateFromCode("LL84");

                // In a Cartesian system the distance is planar: (0, 0) to (3, 4) is 5.
                Assert.Equal(5, xy.CalculateDistance(new Coordinate(0, 0), new Coordinate(3, 4)), 9);
                // In the geographic system one degree of longitude along the equator gives the
                // great-circle distance in meters, checked to two decimals.
                Assert.Equal(111195.08, ll.CalculateDistance(new Coordinate(0, 0), new Coordinate(1, 0)), 2);
            }
        }

        [Fact]
        public void TheDictionaryIsEnumeratedOnceAndDisposedWithTheFactory()
        {
            var systems = new CoordinateSystems();
            ICoordinateSystem[] all = systems.ToArray();
            Assert.Contains(all, cs => cs.Name == "LL84");
            // The second enumeration returns the same first instance, so systems are created once
            // and then reused.
            Assert.Same(all[0], systems.First());

            systems.Dispose();

            // Every system handed out by enumeration is disposed with the factory, and the factory
            // then refuses new requests.
            Assert.True(all.All(cs => cs.IsDisposed));
            Assert.Throws<ObjectDisposedException>(() => systems.CreateFromCode("LL84"));
        }

        [Fact]
        public void ALockedSystemIsDisposedOnlyThroughItsLock()
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem cs = systems.CreateFromCode("LL84");
                // The lock hands back the only way to dispose the system while it is held.
                SafeDispose dispose = cs.AquireDisposeLock();

                // While locked, a direct Dispose and a second lock both throw.
                Assert.Throws<DisposeLockedException>(() => cs.Dispose());
                Assert.Throws<DisposeLockedException>(() => cs.AquireDisposeLock());
                // Calling the returned delegate both disposes the system and releases the lock.
                dispose();

                Assert.True(cs.IsDisposed);
                Assert.False(cs.IsDisposeLocked);
            }
        }

        [Fact]
        public void ACloneIsAnEqualSystemBuiltFromTheWkt()
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem cs = systems.CreateFromCode("UTM84-32N");
                // The clone is a new object built from the WKT, equal to the original but not the
                // same instance.
                var clone = (ICoordinateSystem)cs.Clone();

                Assert.NotSame(cs, clone);
                Assert.Equal(cs, clone);
                cs.Dispose();
                // A disposed system can no longer be cloned.
                Assert.Throws<ObjectDisposedException>(() => cs.Clone());
            }
        }
    }
}
