using System.Reflection;
using Xunit;

namespace Autodesk.Map.IM.TopologyExplorer.Tests
{
    /// <summary>
    /// The fly-in ignores job changes only while a search runs.
    /// </summary>
    public class TopologyCheckerFlyInTests
    {
        [Fact]
        public void ALogicalRescanWithNoLogicalTopologyLeavesTheFlyInNotSearching()
        {
            using (var flyIn = new TopologyCheckerFlyIn())
            {
                const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                // the callback the logical controller calls for a rescan; no topology is chosen
                var rescanned = (bool)typeof(TopologyCheckerFlyIn).GetMethod("RescanLogicalTopology", flags).Invoke(flyIn, null);

                Assert.False(rescanned);
                Assert.False((bool)typeof(TopologyCheckerFlyIn).GetField("searchingForErrors", flags).GetValue(flyIn));
            }
        }
    }
}
