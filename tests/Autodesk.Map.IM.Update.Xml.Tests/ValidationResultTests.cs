/*
 * Checks that fixing a DomainNameMustEndWithTBD error appends "_TBD" to the whole name: "ROADS"
 * becomes "ROADS_TBD".
 */
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class ValidationResultTests
    {
        [Fact]
        public void FixingADomainNameAppendsTheSuffixToTheWholeName()
        {
            var result = new ValidationResult(ValidationError.DomainNameMustEndWithTBD, null, "ROADS", "Name");

            Assert.True(result.TryFixError("ROADS", out string fixedName));
            Assert.Equal("ROADS_TBD", fixedName);
        }
    }
}
