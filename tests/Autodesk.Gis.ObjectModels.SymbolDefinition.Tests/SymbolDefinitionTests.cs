/*
 * Tests the compound symbol model: a round trip through ToXml and the constructor, independence of
 * a cloned nested simple symbol, and refusal of an unknown parameter data type. Compound holds one
 * simple symbol given by reference and one inline definition with text and path graphics, a line
 * usage and a parameter.
 */
using System;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Xunit;

namespace Autodesk.Gis.ObjectModels.SymbolDefinition.Tests
{
    public class SymbolDefinitionTests
    {
        private const string Compound =
            "<?xml version=\"1.0\"?><CompoundSymbolDefinition><Name>Sign</Name><Description>Post and label</Description>" +
            "<SimpleSymbol><ResourceId>Library://Post.SymbolDefinition</ResourceId></SimpleSymbol>" +
            "<SimpleSymbol><SimpleSymbolDefinition><Name>Label</Name><Graphics>" +
            "<Text><Content>%CONTENT%</Content><Frame><LineColor>0xff000000</LineColor></Frame></Text>" +
            "<Path><Geometry>M 0,0 L 1,1</Geometry></Path></Graphics>" +
            "<LineUsage><Repeat>16</Repeat><VertexControl>OverlapNone</VertexControl></LineUsage>" +
            "<ParameterDefinition><Parameter><Identifier>CONTENT</Identifier><DefaultValue>'A'</DefaultValue>" +
            "<DataType>Content</DataType></Parameter></ParameterDefinition></SimpleSymbolDefinition></SimpleSymbol>" +
            "</CompoundSymbolDefinition>";

        [Fact]
        public void ACompoundSymbolWrittenAndReadBackKeepsItsSimpleSymbolsGraphicsAndParameters()
        {
            // Reading the text written by ToXml means each checked value has gone through both
            // directions.
            CompoundSymbolDefinition symbol = new CompoundSymbolDefinition(new CompoundSymbolDefinition(Compound).ToXml());

            Assert.Equal("Post and label", symbol.Description);
            // The first simple symbol only names a resource while the second holds its definition
            // inline, and both must keep their order.
            Assert.Equal("Library://Post.SymbolDefinition", symbol.SimpleSymbols[0].ResourceId);
            SimpleSymbolDefinition label = symbol.SimpleSymbols[1].SimpleSymbolDefinition;
            Text text = Assert.IsType<Text>(label.Graphics.GraphicBases[0]);
            Assert.Equal("%CONTENT%", text.Content);
            Assert.Equal("0xff000000", text.Frame.LineColor);
            Assert.Equal("M 0,0 L 1,1", Assert.IsType<Path>(label.Graphics.GraphicBases[1]).Geometry);
            Assert.Equal("OverlapNone", label.LineUsage.VertexControl);
            // The document has no PointUsage element, so the property must stay null rather than
            // hold an empty object.
            Assert.Null(label.PointUsage);
            Parameter parameter = Assert.Single(label.ParameterDefinition.Parameters);
            Assert.Equal(DataType.Content, parameter.DataType);
            Assert.Equal("'A'", parameter.DefaultValue);
        }

        [Fact]
        public void ACloneSharesNothingWithItsOriginal()
        {
            SimpleSymbolDefinition original = new CompoundSymbolDefinition(Compound).SimpleSymbols[1].SimpleSymbolDefinition;
            SimpleSymbolDefinition clone = (SimpleSymbolDefinition)original.Clone();

            clone.Graphics.GraphicBases.RemoveAt(0);
            // Repeat is held as text, which is why the original is checked against "16" below.
            clone.LineUsage.Repeat = "8";

            Assert.Equal(2, original.Graphics.GraphicBases.Count);
            Assert.Equal("16", original.LineUsage.Repeat);
        }

        [Fact]
        public void AParameterOfAnUnknownDataTypeIsRefused()
        {
            // Smell is not a known DataType, so building the symbol must throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new SimpleSymbolDefinition(
                "<SimpleSymbolDefinition><ParameterDefinition><Parameter><DataType>Smell</DataType></Parameter></ParameterDefinition></SimpleSymbolDefinition>"));
        }
    }
}
