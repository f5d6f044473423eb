/*
 * Adds eleven resources to the recent list and checks the list from inside its change event. By
 * the time listeners are told, the list must already be capped at ten, with the newest first.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.MisaLor.Studio.Site;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class RecentResourcesTests
    {
        [Fact]
        public void AnEleventhResourceIsReportedWithTheListAlreadyTrimmedToTen()
        {
            // GetUninitializedObject runs no constructor; the connection is only used here to make
            // resource infos.
            var site = (SiteConnection)FormatterServices.GetUninitializedObject(typeof(SiteConnection));
            var recent = new RecentResources();
            var seen = new List<string>();
            // The listener reads the list as the File menu does when it is told of a change.
            recent.RecentResourcesChanged += delegate
            {
                seen.Clear();
                for (int i = 0; i < recent.Count; i++)
                    seen.Add(recent.GetRecentResourceAtIndex(i).FullName);
            };

            // Each add raises the event, and the handler rebuilds seen every time, so only the
            // state after the eleventh add is left.
            for (int i = 1; i <= 11; i++)
                recent.AddToRecentResources(site.NewResourceInfo("Library://Layer" + i, ResourceType.LayerDefinition));

            Assert.Equal(10, seen.Count);
            Assert.Equal("Library://Layer11", seen[0]);
            // Layer1, the oldest, has been dropped: the ten kept run from Layer11 down to Layer2.
            Assert.Equal("Library://Layer2", seen[9]);
        }
    }
}
