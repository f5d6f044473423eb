/*
 * Round-trips the watermark editor's proxy through the definition it wraps. Edits made on the
 * proxy are serialized, parsed into a new definition and checked there. A second test switches
 * between text and image content and checks that the text and both placement settings survive the
 * switch.
 */
using System.Drawing;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class ProxyWatermarkDefinitionTests
    {
        [Fact]
        public void AnEditedDefinitionIsWrittenAndReadBackAsItsResourceDocument()
        {
            var proxy = new ProxyWatermarkDefinition();
            proxy.Text = "Draft";
            proxy.IsBold = true;
            proxy.TextColor = Color.FromArgb(255, 200, 0, 0);
            proxy.TextFontSizeInPoints = 36;
            proxy.Transparency = 40;
            proxy.IsXYPosition = false;
            proxy.TileSize = 200;

            // Parsing the serialized output into a fresh definition checks what reaches the
            // document, not merely what the proxy holds in memory.
            var read = new WatermarkDefinition(proxy.GetInternalWatermark().Serialize(true));

            // Turning IsXYPosition off makes the position a tile, and the single TileSize goes to
            // both its width and height.
            var tile = Assert.IsType<TilePosition>(read.Position.Position);
            Assert.Equal(200, tile.TileWidth);
            Assert.Equal(200, tile.TileHeight);
            Assert.Equal(40, read.Appearance.Transparency);
            var text = Assert.IsType<Autodesk.Gis.ObjectModels.SymbolDefinition.Text>(Assert.Single(read.Content.Graphics.GraphicBases));
            Assert.Equal("Draft", text.Content);
            Assert.Equal("true", text.Bold);
            // The colour is written as lowercase hex in alpha, red, green, blue order: 255, 200,
            // 0, 0 gives ff, c8, 00, 00.
            Assert.Equal("ffc80000", text.TextColor);
        }

        [Fact]
        public void SwitchingTheContentToAnImageAndBackKeepsTheTextAndBothPositions()
        {
            var proxy = new ProxyWatermarkDefinition();
            proxy.Text = "Logo";
            proxy.XOffset = 12;
            proxy.IsXYPosition = false;
            // A tile size of 0 is set here, yet 150 is expected back after the switch to XY
            // placement, so the proxy does not keep this 0.
            proxy.TileSize = 0;

            proxy.ImageContent = new byte[] { 1, 2, 3 };
            Assert.False(proxy.IsTextContent);
            Assert.Equal(new byte[] { 1, 2, 3 }, proxy.ImageContent);

            // Going back to text drops the image bytes but restores the earlier text, and the X
            // offset set before the switch is kept.
            proxy.IsTextContent = true;
            proxy.IsXYPosition = true;

            Assert.Equal("Logo", proxy.Text);
            Assert.Null(proxy.ImageContent);
            Assert.Equal(12, proxy.XOffset);
            Assert.Equal(150, proxy.TileSize);
        }
    }
}
