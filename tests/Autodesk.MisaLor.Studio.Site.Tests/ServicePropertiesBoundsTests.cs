using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Site;
using Xunit;

namespace Autodesk.MisaLor.Studio.Site.Tests
{
    public class ServicePropertiesBoundsTests
    {
        [Fact]
        public void TheWmsBoundsOfEachReferenceSystemAreWrittenAndReadBackInOrder()
        {
            var list = new List<SRS>
            {
                new SRS { EPSGCode = "4326", minx = -180, miny = -90, maxx = 180, maxy = 90 },
                new SRS { EPSGCode = "3857", minx = 1.5, miny = 2.25, maxx = 300000.125, maxy = 400000 },
            };

            string bounds = ServiceProperties.GetBoundsXML(list, false);
            List<SRS> read = ServiceProperties.GetBoundsList(bounds);

            // The code is written with an EPSG: prefix, and minx is written as the west attribute.
            Assert.StartsWith("<Bounds SRS=\"EPSG:4326\" west=\"-180\"", bounds);
            Assert.Equal(2, read.Count);
            // Reading back removes the EPSG: prefix and keeps the list order.
            Assert.Equal("3857", read[1].EPSGCode);
            // 2.25 and 300000.125 are exact binary fractions, so an exact equality check holds
            // after the text round trip.
            Assert.Equal(2.25, read[1].miny);
            Assert.Equal(300000.125, read[1].maxx);
            Assert.Equal(90, read[0].maxy);
        }

        [Fact]
        public void NoBoundsPropertyGivesNoReferenceSystems()
        {
            // Both null and empty input give an empty list, not null.
            Assert.Empty(ServiceProperties.GetBoundsList(null));
            Assert.Empty(ServiceProperties.GetBoundsList(""));
        }
    }
}
