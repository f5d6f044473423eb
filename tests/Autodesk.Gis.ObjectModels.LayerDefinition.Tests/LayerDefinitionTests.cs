/*
 * Tests the vector layer model. It covers a round trip through Serialize(true) and the
 * constructor, deep cloning, change reporting from nested members up to the root, refusal of bad
 * input and reading of symbol collections. Layer has one scale range holding two styles. One is a
 * point style with a mark symbol. The other is a composite style whose symbol instance carries an
 * inline simple symbol, a parameter, an override and extended data. That lets a single document
 * reach most of the nested types.
 */
using System;
using System.Xml;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Xunit;

namespace Autodesk.Gis.ObjectModels.LayerDefinition.Tests
{
    public class LayerDefinitionTests
    {
        /// <summary>
        /// The extended data element holds both an attribute and text, so the test can check that
        /// it is kept as raw XML.
        /// </summary>
        private const string Layer =
            "<LayerDefinition><VectorLayerDefinition>" +
            "<ResourceId>Library://Parcels.FeatureSource</ResourceId><FeatureName>Parcels</FeatureName>" +
            "<VectorScaleRange>" +
            "<PointTypeStyle><DisplayAsText>false</DisplayAsText><AllowOverpost>true</AllowOverpost>" +
            "<PointRule><LegendLabel>Wells</LegendLabel><Filter>TYPE = 1</Filter>" +
            "<PointSymbolization2D><Mark><Unit>Points</Unit><SizeContext>DeviceUnits</SizeContext><SizeX>10</SizeX>" +
            "<Shape>Star</Shape><Fill><ForegroundColor>ff00ff00</ForegroundColor></Fill></Mark></PointSymbolization2D>" +
            "</PointRule><ShowInLegend>true</ShowInLegend></PointTypeStyle>" +
            "<CompositeTypeStyle><CompositeRule><LegendLabel>All</LegendLabel><CompositeSymbolization>" +
            "<SymbolInstance><SimpleSymbolDefinition><Name>Box</Name><Graphics><Path><Geometry>M 0,0 h 1</Geometry>" +
            "<LineColor>%LINECOLOR%</LineColor></Path></Graphics><ParameterDefinition><Parameter><Identifier>LINECOLOR</Identifier>" +
            "<DefaultValue>0xff000000</DefaultValue><DataType>LineColor</DataType></Parameter></ParameterDefinition>" +
            "</SimpleSymbolDefinition><ParameterOverrides><Override><SymbolName>Box</SymbolName>" +
            "<ParameterIdentifier>LINECOLOR</ParameterIdentifier><ParameterValue>0xffff0000</ParameterValue></Override>" +
            "</ParameterOverrides><ScaleX>2</ScaleX><UsageContext>Line</UsageContext><GeometryContext>Polygon</GeometryContext>" +
            "<ExtendedData1><Note a=\"1\">kept</Note></ExtendedData1></SymbolInstance>" +
            "</CompositeSymbolization></CompositeRule><ShowInLegend>false</ShowInLegend></CompositeTypeStyle>" +
            "</VectorScaleRange></VectorLayerDefinition></LayerDefinition>";

        [Fact]
        public void ALayerWrittenAndReadBackKeepsItsStylesRulesAndSymbolInstances()
        {
            // Reading the written text again means each value checked below has been written and
            // read once.
            LayerDefinition read = new LayerDefinition(new LayerDefinition(Layer).Serialize(true));

            VectorLayerDefinition vector = Assert.IsType<VectorLayerDefinition>(read.BaseLayerDefinition);
            Assert.Equal("Library://Parcels.FeatureSource", vector.ResourceId);
            VectorScaleRange range = Assert.Single(vector.VectorScaleRanges);
            // The point style and the composite style are both kept, in document order, in one
            // FeatureTypeStyles list.
            Assert.Equal(2, range.FeatureTypeStyles.Count);

            PointTypeStyle points = Assert.IsType<PointTypeStyle>(range.FeatureTypeStyles[0]);
            Assert.True(points.AllowOverpost);
            PointRule rule = Assert.Single(points.PointRules);
            Assert.Equal("TYPE = 1", rule.Filter);
            // The Mark element must come back as a MarkSymbol carrying its shape, unit, size
            // context and fill.
            MarkSymbol mark = Assert.IsType<MarkSymbol>(rule.PointSymbolization2D.Symbol);
            Assert.Equal(Shape.Star, mark.Shape);
            Assert.Equal(LengthUnit.Points, mark.Unit);
            Assert.Equal(SizeContext.DeviceUnits, mark.SizeContext);
            Assert.Equal("ff00ff00", mark.Fill.ForegroundColor);

            CompositeTypeStyle composite = Assert.IsType<CompositeTypeStyle>(range.FeatureTypeStyles[1]);
            SymbolInstance instance = Assert.Single(Assert.Single(composite.CompositeRules).CompositeSymbolization.SymbolInstances);
            Assert.Equal("Box", instance.SimpleSymbolDefinition.Name);
            Path path = Assert.IsType<Path>(Assert.Single(instance.SimpleSymbolDefinition.Graphics.GraphicBases));
            // The %LINECOLOR% placeholder stays as plain text; the replacement value is kept
            // separately in the instance's overrides.
            Assert.Equal("%LINECOLOR%", path.LineColor);
            Assert.Equal(DataType.LineColor, Assert.Single(instance.SimpleSymbolDefinition.ParameterDefinition.Parameters).DataType);
            Assert.Equal("0xffff0000", Assert.Single(instance.ParameterOverrides.Overrides).ParameterValue);
            Assert.Equal(UsageContextType.Line, instance.UsageContext);
            Assert.Equal(GeometryContextType.Polygon, instance.GeometryContext);
            // The extended data is kept as the raw XML string of its content, attribute included.
            Assert.Equal("<Note a=\"1\">kept</Note>", instance.ExtendedData1.Content);
        }

        [Fact]
        public void ACloneSharesNothingWithItsOriginal()
        {
            LayerDefinition original = new LayerDefinition(Layer);
            // Removing a style from the clone must leave the original's two styles in place, so
            // the clone has to copy the nested lists as well.
            LayerDefinition clone = (LayerDefinition)original.Clone();

            ((VectorLayerDefinition)clone.BaseLayerDefinition).VectorScaleRanges[0].FeatureTypeStyles.RemoveAt(0);

            Assert.Equal(2, ((VectorLayerDefinition)original.BaseLayerDefinition).VectorScaleRanges[0].FeatureTypeStyles.Count);
        }

        [Fact]
        public void AChangeDeepInTheModelIsReportedAtItsRootUntilTheMemberIsReplaced()
        {
            LayerDefinition layer = new LayerDefinition(Layer);
            VectorLayerDefinition vector = (VectorLayerDefinition)layer.BaseLayerDefinition;
            int changes = 0;
            layer.ModelChanged += (s, e) => changes++;

            // The list removal and the property change each raise one ModelChanged on the layer,
            // even though both happen below the root.
            vector.VectorScaleRanges[0].FeatureTypeStyles.RemoveAt(0);
            vector.FeatureName = "Roads";
            Assert.Equal(2, changes);

            // Replacing the base layer raises one change of its own. After that, edits to the
            // detached vector layer no longer reach the layer, so the count stays at three.
            layer.BaseLayerDefinition = new DrawingLayerDefinition();
            vector.FeatureName = "Rivers";
            Assert.Equal(3, changes);
        }

        /// <summary>
        /// Furlongs is not a known length unit and gives ArgumentException, maybe is not a bool and
        /// gives FormatException, and the cut-off document gives XmlException.
        /// </summary>
        [Theory]
        [InlineData("<LayerDefinition><VectorLayerDefinition><VectorScaleRange><LineTypeStyle><LineRule><LineSymbolization2D><Unit>Furlongs</Unit></LineSymbolization2D></LineRule></LineTypeStyle></VectorScaleRange></VectorLayerDefinition></LayerDefinition>", typeof(ArgumentException))]
        [InlineData("<LayerDefinition><VectorLayerDefinition><VectorScaleRange><PointTypeStyle><AllowOverpost>maybe</AllowOverpost></PointTypeStyle></VectorScaleRange></VectorLayerDefinition></LayerDefinition>", typeof(FormatException))]
        [InlineData("<LayerDefinition><VectorLayerDefinition>", typeof(XmlException))]
        public void ALayerWithAnUnknownValueOrBrokenXmlIsRefused(string xml, Type error)
        {
            // Record.Exception returns null when nothing is thrown, which makes this assertion
            // fail; an exception derived from the expected type also passes.
            Assert.IsAssignableFrom(error, Record.Exception(() => new LayerDefinition(xml)));
        }

        [Fact]
        public void ASymbolCollectionKeepsOnlyItsSymbolInstancesInOrder()
        {
            XmlDocument doc = new XmlDocument();
            // The Other element between the two instances must be skipped.
            doc.LoadXml("<SymbolCollection><SymbolInstance><ResourceId>Library://A.SymbolDefinition</ResourceId></SymbolInstance>" +
                "<Other/><SymbolInstance><ResourceId>Library://B.SymbolDefinition</ResourceId></SymbolInstance></SymbolCollection>");
            // The collection is cloned before it is checked, so the test covers reading and
            // cloning together.
            SymbolCollection clone = (SymbolCollection)new SymbolCollection(doc.DocumentElement).Clone();

            Assert.Equal(new[] { "Library://A.SymbolDefinition", "Library://B.SymbolDefinition" },
                new[] { clone.SymbolInstances[0].ResourceId, clone.SymbolInstances[1].ResourceId });
        }
    }
}
