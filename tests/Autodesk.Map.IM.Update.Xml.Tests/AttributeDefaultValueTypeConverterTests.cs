/*
 * Checks that a DateTime attribute accepts the timestamp name "ServerDateTime" as its default
 * value.
 */
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class AttributeDefaultValueTypeConverterTests
    {
        [Fact]
        public void ADateAttributeTakesATimeStampNameAsDefault()
        {
            var attribute = new TableAttributeNode { Name = "CREATED", Type = DataType.DateTime };

            // The conversion reports success and returns the TimeStampType enum value, not a
            // parsed date.
            Assert.True(AttributeDefaultValueTypeConverter.ConvertValueToAttributeType(attribute, "ServerDateTime", CultureInfo.InvariantCulture, out object value));
            Assert.Equal(TimeStampType.ServerDateTime, value);
        }
    }
}
