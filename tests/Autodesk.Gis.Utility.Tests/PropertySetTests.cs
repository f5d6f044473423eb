/*
 * Parses a PropertySet document from a UTF-8 memory stream and checks that the first property
 * collection yields every Name and Value pair in document order.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Autodesk.Gis.Utility.Tests
{
    public class PropertySetTests
    {
        [Fact]
        public void ParseReadsEveryPropertyOfACollection()
        {
            const string xml = "<PropertySet><Properties><PropertyCollection>" +
                "<Property><Name>MIN</Name><Value>1.5</Value></Property>" +
                "<Property><Name>MAX</Name><Value>7</Value></Property>" +
                "</PropertyCollection></Properties></PropertySet>";

            PropertySetType set = PropertySetType.Parse(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

            // Each property is joined as Name=Value, so order and content are checked together.
            Assert.Equal(new[] { "MIN=1.5", "MAX=7" }, set.Properties.PropertyCollection[0].Property.Select(p => p.Name + "=" + p.Value));
        }
    }
}
