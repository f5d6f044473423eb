/*
 * Checks the two-way conversions between viewer command strings and ViewerTool values, and between
 * takeoff value types and their names, including what each converter falls back to on input it
 * does not know.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Xunit;

namespace Autodesk.Takeoff.Common.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// A command string the converter does not know maps to ViewerTool.Select instead of
        /// failing, as the third case shows.
        /// </summary>
        [Theory]
        [InlineData("PAN", ViewerTool.Pan)]
        [InlineData("TOKEN_TAKEOFFPOLYLINEAREA", ViewerTool.TakeoffPolyLineArea)]
        [InlineData("NO SUCH COMMAND", ViewerTool.Select)]
        public void CommandStringsMapToTools(string command, ViewerTool tool)
        {
            Assert.Equal(tool, ToolCommandConverter.CommandStringToEnum(command));
        }

        [Fact]
        public void ToolsMapBackToTheirCommand()
        {
            Assert.Equal("TOKEN_TAKEOFFPOLYLINEAREA", ToolCommandConverter.EnumToCommandString(ViewerTool.TakeoffPolyLineArea));
            // INVALID has no command of its own and comes back as the select command, the reverse
            // of the fallback above.
            Assert.Equal("SELECT", ToolCommandConverter.EnumToCommandString(ViewerTool.INVALID));
        }

        [Theory]
        [InlineData(TakeoffValueType.Area)]
        [InlineData(TakeoffValueType.Thickness)]
        public void ValueTypesRoundTripThroughTheirNames(TakeoffValueType type)
        {
            string name = TakeoffValueConverter.ValueTypeToString(type);
            Assert.NotEmpty(name);
            Assert.Equal(type, TakeoffValueConverter.StringToValueType(name));
            Assert.Equal(TakeoffValueType.Undefined, TakeoffValueConverter.StringToValueType("no such value"));
        }
    }
}
