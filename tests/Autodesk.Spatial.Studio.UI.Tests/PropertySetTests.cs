/*
 * Checks that PropertySetType.Parse reads a property set from a UTF-8 stream, keeping each row's
 * properties in document order with their names and values as text.
 */
using System.IO;
using System.Text;
using Autodesk.Spatial.Studio.UI.FdoExpressionEditors;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    // A property set as a feature source returns it: each PropertyCollection is a row, with one
    // Property per column.
    public class PropertySetTests
    {
        [Fact]
        public void ParseReadsARowOfSeveralProperties()
        {
            // Both properties are declared double, yet their values are compared as the strings
            // "1.5" and "7", so the parsed values keep their text form.
            const string xml =
                "<PropertySet>" +
                "<PropertyDefinitions>" +
                "<PropertyDefinition><Name>MIN</Name><Type>double</Type></PropertyDefinition>" +
                "<PropertyDefinition><Name>MAX</Name><Type>double</Type></PropertyDefinition>" +
                "</PropertyDefinitions>" +
                "<Properties><PropertyCollection>" +
                "<Property><Name>MIN</Name><Value>1.5</Value></Property>" +
                "<Property><Name>MAX</Name><Value>7</Value></Property>" +
                "</PropertyCollection></Properties>" +
                "</PropertySet>";

            // The XML is encoded as UTF-8 bytes and parsed from a memory stream.
            PropertySetType set = PropertySetType.Parse(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

            // The single PropertyCollection is the only row; its Property array holds the columns
            // in the order they appear.
            PropertyType[] row = set.Properties.PropertyCollection[0].Property;
            Assert.Equal(new[] { "MIN", "MAX" }, new[] { row[0].Name, row[1].Name });
            Assert.Equal(new[] { "1.5", "7" }, new[] { row[0].Value, row[1].Value });
        }
    }
}
