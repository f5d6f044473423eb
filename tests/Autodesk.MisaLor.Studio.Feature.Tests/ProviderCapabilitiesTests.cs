/*
 * Deserializes a hand-written provider capabilities document with XmlSerializer into
 * FdoProviderCapabilities. The checks show that element text maps onto FDO enum members by name,
 * that repeated child elements become arrays in document order, and that an absent optional list
 * stays null. The expected values are the function, argument, condition and spatial kinds listed
 * in the constant.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Feature.Xml;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;
using Xunit;

namespace Autodesk.MisaLor.Studio.Feature.Tests
{
    public class ProviderCapabilitiesTests
    {
        // The site's answer to GetProviderCapabilities, as FeatureSourceHelper reads it for the expression editor.
        private const string Capabilities =
            "<FdoProviderCapabilities>" +
            "<Expression><Type><Type>ExpressionType_Basic</Type><Type>ExpressionType_Function</Type></Type>" +
            "<FunctionDefinitionList><FunctionDefinition><Name>Concat</Name><Description>joins</Description>" +
            "<CategoryType>FunctionCategoryType_String</CategoryType><IsAggregate>false</IsAggregate>" +
            "<IsSupportsVariableArgumentsList>true</IsSupportsVariableArgumentsList>" +
            "<SignatureDefinitionCollection><SignatureDefinition><PropertyType>PropertyType_DataProperty</PropertyType>" +
            "<DataType>DataType_String</DataType><ArgumentDefinitionList>" +
            "<ArgumentDefinition><Name>first</Name><Description>text</Description><PropertyType>PropertyType_DataProperty</PropertyType>" +
            "<DataType>DataType_String</DataType><PropertyValueConstraintList><Value>a</Value><Value>b</Value></PropertyValueConstraintList></ArgumentDefinition>" +
            "<ArgumentDefinition><Name>second</Name><Description>text</Description><PropertyType>PropertyType_DataProperty</PropertyType><DataType>DataType_String</DataType></ArgumentDefinition>" +
            "</ArgumentDefinitionList></SignatureDefinition></SignatureDefinitionCollection></FunctionDefinition></FunctionDefinitionList></Expression>" +
            "<Filter><Condition><Type>ConditionType_Comparison</Type><Type>ConditionType_Spatial</Type></Condition>" +
            "<Spatial><Operation>SpatialOperations_Intersects</Operation></Spatial><Distance><Operation>DistanceOperations_Within</Operation></Distance>" +
            "<SupportsGeodesicDistance>false</SupportsGeodesicDistance><SupportsNonLiteralGeometricOperations>true</SupportsNonLiteralGeometricOperations></Filter>" +
            "</FdoProviderCapabilities>";

        [Fact]
        public void AProvidersCapabilitiesDocumentReadsIntoTheFdoKindsTheExpressionEditorOffers()
        {
            // The whole document is read from a StringReader in one call; element text that is not
            // an enum member name would make Deserialize throw.
            FdoProviderCapabilities read = (FdoProviderCapabilities)new XmlSerializer(typeof(FdoProviderCapabilities)).Deserialize(new StringReader(Capabilities));

            // The outer Type element is the array and each inner Type element one member, in
            // document order.
            Assert.Equal(new[] { ExpressionType.ExpressionType_Basic, ExpressionType.ExpressionType_Function }, read.Expression.Type);
            FdoProviderCapabilitiesExpressionFunctionDefinition concat = Assert.Single(read.Expression.FunctionDefinitionList);
            Assert.Equal(FunctionCategoryType.FunctionCategoryType_String, concat.CategoryType);
            Assert.True(concat.IsSupportsVariableArgumentsList);
            var signature = Assert.Single(concat.SignatureDefinitionCollection);
            Assert.Equal(DataType.DataType_String, signature.DataType);
            // ConvertAll keeps array order, so the names must appear as first, then second.
            Assert.Equal(new[] { "first", "second" }, System.Array.ConvertAll(signature.ArgumentDefinitionList.ArgumentDefinition, a => a.Name));
            // The allowed values come from the Value children of the first argument's constraint
            // list.
            Assert.Equal(new[] { "a", "b" }, signature.ArgumentDefinitionList.ArgumentDefinition[0].PropertyValueConstraintList);
            // The second argument has no constraint list element, so the array is null rather than
            // empty.
            Assert.Null(signature.ArgumentDefinitionList.ArgumentDefinition[1].PropertyValueConstraintList);
            Assert.Equal(new[] { ConditionType.ConditionType_Comparison, ConditionType.ConditionType_Spatial }, read.Filter.Condition);
            // Spatial and Distance each hold their Operation children as an array.
            Assert.Equal(new[] { SpatialOperations.SpatialOperations_Intersects }, read.Filter.Spatial);
            Assert.Equal(new[] { DistanceOperations.DistanceOperations_Within }, read.Filter.Distance);
            // The element text "true" is read as a boolean.
            Assert.True(read.Filter.SupportsNonLiteralGeometricOperations);
        }
    }
}
