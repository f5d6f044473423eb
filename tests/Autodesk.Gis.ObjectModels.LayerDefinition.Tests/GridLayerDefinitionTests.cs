/*
 * Round-trips a grid layer definition: the XML is parsed into the model, written with
 * Serialize(true) and parsed again, and the result is checked for its scale range, colour rules,
 * hill shade and watermark. The layer has two colour rules, one with a filter and an explicit
 * colour and one with band colours, so both kinds of colour are covered.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Xunit;

namespace Autodesk.Gis.ObjectModels.LayerDefinition.Tests
{
    public class GridLayerDefinitionTests
    {
        /// <summary>
        /// The filter is written as &amp;lt; because it sits inside XML; once read it compares
        /// equal to "Height &lt; 100".
        /// </summary>
        private const string Layer =
            "<LayerDefinition><GridLayerDefinition>" +
            "<ResourceId>Library://Dem.FeatureSource</ResourceId><FeatureName>Dem</FeatureName><Geometry>Raster</Geometry>" +
            "<Watermarks><Watermark><Name>Logo</Name><ResourceId>Library://Logo.WatermarkDefinition</ResourceId><Usage>WMS</Usage>" +
            "<PositionOverride><TilePosition><TileWidth>150</TileWidth><TileHeight>150</TileHeight></TilePosition></PositionOverride>" +
            "</Watermark></Watermarks>" +
            "<GridScaleRange><MinScale>0</MinScale><MaxScale>50000</MaxScale>" +
            "<SurfaceStyle><Band>Height</Band></SurfaceStyle>" +
            "<ColorStyle><HillShade><Band>Height</Band><Azimuth>315</Azimuth><Altitude>45</Altitude></HillShade>" +
            "<GridColorRule><LegendLabel>Low</LegendLabel><Filter>Height &lt; 100</Filter><Color><ExplicitColor>ff00ff00</ExplicitColor></Color></GridColorRule>" +
            "<GridColorRule><LegendLabel>Image</LegendLabel><Color><Bands><RedBand><Band>B1</Band><HighBand>255</HighBand></RedBand></Bands></Color></GridColorRule>" +
            "</ColorStyle><RebuildFactor>2</RebuildFactor></GridScaleRange>" +
            "</GridLayerDefinition></LayerDefinition>";

        [Fact]
        public void AGridLayerWrittenAndReadBackKeepsItsColourRulesAndWatermarks()
        {
            // Parsing the written text again means every value checked below has survived both
            // writing and reading.
            LayerDefinition read = new LayerDefinition(new LayerDefinition(Layer).Serialize(true));

            GridLayerDefinition grid = Assert.IsType<GridLayerDefinition>(read.BaseLayerDefinition);
            Assert.Equal("Dem", grid.FeatureName);
            GridScaleRange range = Assert.Single(grid.GridScaleRanges);
            Assert.Equal(50000, range.MaxScale);
            Assert.Equal(2, range.RebuildFactor);
            Assert.Equal("Height", range.SurfaceStyle.Band);
            Assert.Equal(315, range.ColorStyle.HillShade.Azimuth);
            Assert.Equal(2, range.ColorStyle.ColorRules.Count);
            Assert.Equal("Height < 100", range.ColorStyle.ColorRules[0].Filter);
            Assert.Equal("ff00ff00", range.ColorStyle.ColorRules[0].Color.ExplicitColor);
            Assert.Equal(255, range.ColorStyle.ColorRules[1].Color.Bands.RedBand.HighBand);

            Watermark watermark = Assert.Single(grid.Watermarks.Watermarks);
            // The text WMS is read into the Usage enum and, as the last assertion shows, written
            // back under the same element.
            Assert.Equal(Usage.WMS, watermark.Usage);
            // The position override must come back as a TilePosition with its width of 150 kept.
            Assert.Equal(150, Assert.IsType<TilePosition>(watermark.PositionOverride.Position).TileWidth);
            Assert.Contains("<Usage>WMS</Usage>", read.Serialize(false));
        }
    }
}
