/*
 * Tests StyleConverter, which turns standard layer-definition styles into composite ones. Each
 * conversion test feeds layer XML to ConvertStandardToEnhancedStyles and reads the resulting XML
 * back through the LayerDefinition object model. It then inspects the composite rule and its
 * symbol instances and parameter overrides. Further tests cover the default text symbol and
 * unit-to-meter length conversion.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Xunit;

namespace Autodesk.Gis.Utility.Tests
{
    public class StyleConverterTests
    {
        /// <summary>
        /// A single point rule with a legend label, a filter and a 2 by 2 millimetre square mark
        /// sized in device units. Its fill colour is expected back unchanged as the FILLCOLOR
        /// override.
        /// </summary>
        private const string PointLayer =
            "<LayerDefinition><VectorLayerDefinition><VectorScaleRange><PointTypeStyle><PointRule>" +
            "<LegendLabel>Wells</LegendLabel><Filter>TYPE = 1</Filter><PointSymbolization2D><Mark><Unit>Millimeters</Unit>" +
            "<SizeContext>DeviceUnits</SizeContext><SizeX>2</SizeX><SizeY>2</SizeY><InsertionPointX>0.5</InsertionPointX>" +
            "<InsertionPointY>0.5</InsertionPointY><Shape>Square</Shape><Fill><ForegroundColor>ff00ff00</ForegroundColor></Fill>" +
            "</Mark></PointSymbolization2D></PointRule></PointTypeStyle></VectorScaleRange></VectorLayerDefinition></LayerDefinition>";

        [Fact]
        public void AStandardPointStyleBecomesACompositeRuleDrawingTheStandardSymbolInTheRulesColour()
        {
            string converted;
            // The null is cast to string to pick that constructor overload. The converter is
            // disposable, so the result is kept in a local and checked after disposal.
            using (StyleConverter converter = new StyleConverter((string)null))
            {
                converted = converter.ConvertStandardToEnhancedStyles(PointLayer);
            }

            // The output is parsed rather than compared as text, so only structure and values are
            // checked, not formatting.
            VectorScaleRange range = ((VectorLayerDefinition)new LayerDefinition(converted).BaseLayerDefinition).VectorScaleRanges[0];
            // The point style must turn into exactly one composite type style holding exactly one
            // rule.
            CompositeRule rule = Assert.Single(Assert.IsType<CompositeTypeStyle>(Assert.Single(range.FeatureTypeStyles)).CompositeRules);
            Assert.Equal("Wells", rule.LegendLabel);
            Assert.Equal("TYPE = 1", rule.Filter);
            SymbolInstance instance = Assert.Single(rule.CompositeSymbolization.SymbolInstances);
            // The mark's SizeContext carries over to the instance, and the instance is marked as
            // point geometry with a point usage.
            Assert.Equal(GeometryContextType.Point, instance.GeometryContext);
            Assert.Equal(SizeContext.DeviceUnits, instance.SizeContext);
            Assert.NotNull(instance.SimpleSymbolDefinition.PointUsage);
            Assert.Contains(instance.ParameterOverrides.Overrides,
                o => o.ParameterIdentifier == "FILLCOLOR" && o.ParameterValue == "ff00ff00");
        }

        [Fact]
        public void AnAreaWhosePatternTheLibraryLacksIsFilledSolidAndItsLabelBecomesAGhostedTextInstance()
        {
            string converted;
            using (StyleConverter converter = new StyleConverter((string)null))
            {
                // BRICK is the unavailable pattern here, so the fill must fall back to the SOLID
                // symbol. The label's Ghosted background tests the text conversion.
                converted = converter.ConvertStandardToEnhancedStyles(
                    "<LayerDefinition><VectorLayerDefinition><VectorScaleRange><AreaTypeStyle><AreaRule><LegendLabel>Parks</LegendLabel>" +
                    "<AreaSymbolization2D><Fill><FillPattern>BRICK</FillPattern><ForegroundColor>ff00ff00</ForegroundColor></Fill></AreaSymbolization2D>" +
                    "<Label><Unit>Points</Unit><SizeContext>DeviceUnits</SizeContext><SizeX>10</SizeX><SizeY>10</SizeY><Text>NAME</Text>" +
                    "<FontName>Arial</FontName><ForegroundColor>ff000000</ForegroundColor><BackgroundColor>ffffffff</BackgroundColor>" +
                    "<BackgroundStyle>Ghosted</BackgroundStyle></Label></AreaRule></AreaTypeStyle></VectorScaleRange></VectorLayerDefinition></LayerDefinition>");
            }

            VectorScaleRange range = ((VectorLayerDefinition)new LayerDefinition(converted).BaseLayerDefinition).VectorScaleRanges[0];
            SymbolInstanceCollection instances = ((CompositeTypeStyle)range.FeatureTypeStyles[0]).CompositeRules[0].CompositeSymbolization.SymbolInstances;
            Assert.Equal("SOLID", instances[0].SimpleSymbolDefinition.Name);
            Assert.Contains(instances[0].ParameterOverrides.Overrides, o => o.ParameterIdentifier == "FILLCOLOR" && o.ParameterValue == "ff00ff00");
            // The label instance is taken from the end of the list, after the fill instances.
            SymbolInstance label = instances[instances.Count - 1];
            Assert.IsType<Text>(label.SimpleSymbolDefinition.Graphics.GraphicBases[0]);
            // The Ghosted background colour is passed on as the GHOSTCOLOR override.
            Assert.Contains(label.ParameterOverrides.Overrides, o => o.ParameterIdentifier == "GHOSTCOLOR" && o.ParameterValue == "ffffffff");
        }

        /// <summary>
        /// A grid layer and an empty string both give an empty result instead of an exception.
        /// </summary>
        [Theory]
        [InlineData("<LayerDefinition><GridLayerDefinition/></LayerDefinition>")]
        [InlineData("")]
        public void OnlyAVectorLayerIsConverted(string xml)
        {
            using (StyleConverter converter = new StyleConverter((string)null))
            {
                Assert.Equal(string.Empty, converter.ConvertStandardToEnhancedStyles(xml));
            }
        }

        [Fact]
        public void ALabelSymbolGetsItsParametersWithLocalizedNames()
        {
            // CreateTextSymbol must declare exactly one CONTENT parameter of Content data type
            // with a non-empty display name, and draw it with a Text graphic.
            SimpleSymbolDefinition symbol = DefaultSymbolizations.CreateTextSymbol();

            Parameter content = Assert.Single(symbol.ParameterDefinition.Parameters, p => p.Identifier == "CONTENT");
            Assert.Equal(DataType.Content, content.DataType);
            Assert.False(string.IsNullOrEmpty(content.DisplayName));
            Assert.IsType<Text>(symbol.Graphics.GraphicBases[0]);
        }

        /// <summary>
        /// 10 inches times 0.0254 gives 0.254 m, and 2 km gives 2000 m. Both directions are
        /// compared to 9 decimal places so floating-point rounding does not fail the test.
        /// </summary>
        [Theory]
        [InlineData(LengthUnit.Inches, 10.0, 0.254)]
        [InlineData(LengthUnit.Kilometers, 2.0, 2000.0)]
        public void LengthsConvertToMetersAndBack(LengthUnit unit, double value, double meters)
        {
            Assert.Equal(meters, LengthConversion.UnitToMeters(unit, value), 9);
            Assert.Equal(value, LengthConversion.MetersToUnit(unit, meters), 9);
        }
    }
}
