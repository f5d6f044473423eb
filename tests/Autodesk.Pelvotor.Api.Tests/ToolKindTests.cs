/*
 * Checks the static classifiers on LcNvTool that sort Tool values into kinds. It also checks where
 * the navigator and viewpoint ranges end.
 */
using Autodesk.Pelvotor.Api.Interop;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class ToolKindTests
    {
        [Fact]
        public void ToolsAreSortedIntoTheirKinds()
        {
            Assert.True(LcNvTool.IsMeasureTool(Tool.MeasureTool6));
            Assert.False(LcNvTool.IsMeasureTool(Tool.RedlineTool0));
            Assert.True(LcNvTool.IsRedlineTool(Tool.RedlineTool10));
            Assert.True(LcNvTool.IsAutocamTool(Tool.FlyTo));
            Assert.True(LcNvTool.IsCustomToolPluginTool(Tool.CustomToolPlugin));
            Assert.True(LcNvTool.IsActiveXTool(Tool.ActiveXTool3));
            // The navigators that count stop at Navigator12.
            Assert.True(LcNvTool.IsNavigatorTool(Tool.Navigator12));
            // Navigator13 is the first member past the navigators that count.
            Assert.False(LcNvTool.IsNavigatorTool(Tool.Navigator13));
        }

        [Fact]
        public void AViewpointToolIsTheCursorOrOneFromTheSteeringWheelsUpToNavigator13()
        {
            // Cursor and SteeringWheel0 pass while Select and MeasureTool0 fail, so a viewpoint
            // tool is not just any tool. As in the navigator check, Navigator13 is left out and
            // Navigator12 is the last one that counts.
            Assert.True(LcNvTool.IsViewPointTool(Tool.Cursor));
            Assert.True(LcNvTool.IsViewPointTool(Tool.SteeringWheel0));
            Assert.True(LcNvTool.IsViewPointTool(Tool.Navigator12));
            Assert.False(LcNvTool.IsViewPointTool(Tool.Navigator13));
            Assert.False(LcNvTool.IsViewPointTool(Tool.Select));
            Assert.False(LcNvTool.IsViewPointTool(Tool.MeasureTool0));
        }
    }
}
