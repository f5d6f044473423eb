using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The trace options of the NA analysis workflows, saved to the settings of the document and read back as the next
    /// run of the workflow reads them.
    /// </summary>
    public partial class ElectricNAOptionPageTests
    {
        private static TraceData NewTraceData(WorkflowSupport support)
        {
            // as the analysis workflows make it, with both the include checkbox and the direction combo box enabled
            return new TraceData(support, "TraceData", "Autodesk.Map.IM.Modules.ElectricNA", "TraceData")
            {
                CheckboxIncludeStopFeatureEnabled = true,
                ComboBoxFlowDirectionEnabled = true,
            };
        }

        [Fact]
        public void TheIncludeFlagAndTheDirectionOfTheTraceOptionsAreBothReadBackAsSaved()
        {
            var support = new WorkflowSupport(document, "Test");
            TraceData saved = NewTraceData(support);
            saved.IncludeStopFeatures = false;
            saved.TraceDirection = NetworkSearchTemplate.TraceDirection.Backward;
            saved.SaveSettings();

            TraceData read = NewTraceData(support);
            read.RetrieveSettings();

            Assert.False(read.IncludeStopFeatures);
            Assert.Equal(NetworkSearchTemplate.TraceDirection.Backward, read.TraceDirection);
        }
    }
}
