/*
 * Checks the SAX parser on layer definitions. A version 1.0.0 vector layer is parsed into
 * VectorLayer, the other layer kinds and Map stay null, and SerializeToXML writes the layer at
 * version 1.3.0 with the edited resource id and the rest of its content unchanged. A failed parse
 * also clears a layer left from an earlier parse, so the results reflect only the last call.
 */
using System.Xml;
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public class LayerDefinitionReaderTests
    {
        private const string OldVectorLayer =
            "<LayerDefinition version=\"1.0.0\"><VectorLayerDefinition>" +
            "<ResourceId>Library://Town/Roads.FeatureSource</ResourceId><FeatureName>Town:Roads</FeatureName>" +
            "<VectorScaleRange><MaxScale>10000</MaxScale></VectorScaleRange>" +
            "</VectorLayerDefinition></LayerDefinition>";

        /// <summary>
        /// An old layer definition is read as a vector layer and written back as a document of the
        /// current version, with its content and the layer's (changed) resource id.
        /// </summary>
        [Fact]
        public void AnOldLayerIsReadAndWrittenAtTheCurrentVersion()
        {
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(OldVectorLayer);

            Assert.True(parser.Succeeded);
            Assert.Null(parser.DrawingLayer);
            Assert.Null(parser.GridLayer);
            MdfLayerDefinition layer = parser.VectorLayer;
            Assert.Equal("Library://Town/Roads.FeatureSource", layer.ResourceID);
            layer.ResourceID = "Library://Town/Streets.FeatureSource";

            XmlDocument written = new XmlDocument();
            // SerializeToXML returns the document as a string, which is loaded here for XPath
            // queries.
            written.LoadXml(parser.SerializeToXML(layer, null));

            // The document is written at 1.3.0 even though it was read at 1.0.0.
            Assert.Equal("1.3.0", written.DocumentElement.GetAttribute("version"));
            Assert.Equal("Library://Town/Streets.FeatureSource", written.SelectSingleNode("/LayerDefinition/VectorLayerDefinition/ResourceId").InnerText);
            Assert.Equal("Town:Roads", written.SelectSingleNode("/LayerDefinition/VectorLayerDefinition/FeatureName").InnerText);
            Assert.Equal("10000", written.SelectSingleNode("/LayerDefinition/VectorLayerDefinition/VectorScaleRange/MaxScale").InnerText);
            Assert.Null(parser.Map);
        }

        /// <summary>A document that is no layer (or no XML) leaves no layer from an earlier parse.</summary>
        [Fact]
        public void ADocumentThatIsNoLayerLeavesNoLayer()
        {
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString("<LayerDefinition version=\"1.0.0\"><GridLayerDefinition><ResourceId>Library://Dem.FeatureSource</ResourceId></GridLayerDefinition></LayerDefinition>");
            Assert.NotNull(parser.GridLayer);

            // The XML is truncated, so this parse fails.
            parser.ParseString("<LayerDefinition");

            Assert.False(parser.Succeeded);
            // The grid layer from the first parse is gone after the failure.
            Assert.Null(parser.GridLayer);
        }
    }
}
