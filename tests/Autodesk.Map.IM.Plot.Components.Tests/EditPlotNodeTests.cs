using System;
using Autodesk.Map.IM.Plot.Components.EditPlot;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The edit-plot explorer's nodes for a plot and for a plot's static text.
    /// </summary>
    public class EditPlotNodeTests
    {
        [Fact]
        public void APlotNodeOrPlotTextNodeWithoutItsEntity_IsRefusedBeforeTheTreeNodeIsMade()
        {
            // The names are read inside the base constructor calls, so a missing entity fails there.
            Assert.Equal("plotBase", Assert.Throws<ArgumentNullException>(() => new PltPlotNodeInformation(null)).ParamName);
            Assert.Equal("plotText", Assert.Throws<ArgumentNullException>(() => new PltPlotStaticTextFeatureNode(null)).ParamName);
        }
    }
}
