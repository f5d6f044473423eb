/*
 * Writes a map with extents and two layers to a temporary file through MdfSax2Parser, loads the
 * XML back and checks the element paths and values.
 */
using System.IO;
using System.Xml;
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public class MapDefinitionWriterTests
    {
        [Fact]
        public void AMapIsWrittenWithItsExtentsAndItsLayersInOrder()
        {
            MdfMapDefinition map = new MdfMapDefinition("Town", "LOCAL_CS[\"Meter\"]");
            // The box arguments run MinX, MinY, MaxX, MaxY, as the checks for MaxX 30, MinY 2 and
            // MaxY 40 below show.
            map.Extents = new MdfBox2D(1, 2, 30, 40);
            MdfMapLayer roads = new MdfMapLayer("Roads", "Library://Town/Roads.LayerDefinition");
            roads.LegendLabel = "Roads";
            map.Layers.Add(roads);
            map.Layers.Add(new MdfMapLayer("Parcels", "Library://Town/Parcels.LayerDefinition"));
            string file = Path.GetTempFileName();
            XmlDocument document = new XmlDocument();
            try
            {
                // The file is loaded into the XmlDocument before the finally block deletes it, so
                // the checks below read only the in-memory document.
                new MdfSax2Parser().WriteToFile(file, map);
                document.Load(file);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(30, map.Extents.MaxX);
            Assert.Equal("Town", document.SelectSingleNode("/MapDefinition/Name").InnerText);
            // Whole-number extents come out with no decimal part, for example 2 and not 2.0.
            Assert.Equal("2", document.SelectSingleNode("/MapDefinition/Extents/MinY").InnerText);
            Assert.Equal("40", document.SelectSingleNode("/MapDefinition/Extents/MaxY").InnerText);
            // MapLayer elements sit directly under MapDefinition and follow the order in which the
            // layers were added.
            XmlNodeList layers = document.SelectNodes("/MapDefinition/MapLayer");
            Assert.Equal(2, layers.Count);
            Assert.Equal("Library://Town/Roads.LayerDefinition", layers[0].SelectSingleNode("ResourceId").InnerText);
            Assert.Equal("Roads", layers[0].SelectSingleNode("LegendLabel").InnerText);
            Assert.Equal("Parcels", layers[1].SelectSingleNode("Name").InnerText);
        }
    }
}
