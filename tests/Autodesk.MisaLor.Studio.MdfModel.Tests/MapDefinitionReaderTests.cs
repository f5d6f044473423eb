/*
 * Round-trips a map definition through the SAX parser. The map is written to a temporary file,
 * read back as text and parsed, and its name, color, extents and layer settings must survive.
 * Documents that are not a map, whether other XML or not XML at all, report failure and leave Map
 * null.
 */
using System.IO;
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public class MapDefinitionReaderTests
    {
        [Fact]
        public void AWrittenMapIsReadBackWithItsExtentsAndLayers()
        {
            MdfMapDefinition map = new MdfMapDefinition("Town", "LOCAL_CS[\"Meter\"]");
            // The fourth argument is the value read back as MaxY.
            map.Extents = new MdfBox2D(1, 2, 30, 40);
            map.BackgroundColor = "FFFFFFFF";
            MdfMapLayer roads = new MdfMapLayer("Roads", "Library://Town/Roads.LayerDefinition");
            roads.Visible = false;
            roads.Group = "Transport";
            map.Layers.Add(roads);
            map.Layers.Add(new MdfMapLayer("Parcels", "Library://Town/Parcels.LayerDefinition"));
            // GetTempFileName creates the file, so it is deleted in finally even if writing fails.
            string file = Path.GetTempFileName();
            string xml;
            try
            {
                new MdfSax2Parser().WriteToFile(file, map);
                xml = File.ReadAllText(file);
            }
            finally
            {
                File.Delete(file);
            }

            // A fresh parser reads the text, so nothing carries over from the writer.
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(xml);

            Assert.True(parser.Succeeded);
            MdfMapDefinition read = parser.Map;
            Assert.Equal("Town", read.Name);
            Assert.Equal("FFFFFFFF", read.BackgroundColor);
            Assert.Equal(40, read.Extents.MaxY);
            Assert.Equal(2, read.Layers.Count);
            // Layers keep the order in which they were added.
            MdfMapLayer first = (MdfMapLayer)read.Layers[0];
            Assert.Equal("Library://Town/Roads.LayerDefinition", first.LayerResourceID);
            // Visibility and group survive the round trip for the first layer.
            Assert.False(first.Visible);
            Assert.Equal("Transport", first.Group);
            Assert.Equal("Parcels", ((MdfMapLayer)read.Layers[1]).Name);
        }

        [Theory]
        [InlineData("<WebLayout><Map/></WebLayout>")]
        [InlineData("not xml")]
        public void ADocumentThatIsNoMapLeavesNoMap(string xml)
        {
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(xml);

            Assert.False(parser.Succeeded);
            Assert.Null(parser.Map);
        }
    }
}
