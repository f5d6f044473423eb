/*
 * Checks WaypointWrapper by reading the static list CIPWrapper keeps of reached waypoints and
 * their attributes. Because that list and the participation flag are static, the constructor
 * clears the list and turns participation on before every test.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gis.Map.ManagedADP;
using Autodesk.Map.IM.CIP.API;
using Xunit;

public class WaypointWrapperTests
{
    public WaypointWrapperTests()
    {
        CIPWrapper.ReachedWaypoints.Clear();
        CIPWrapper.UserParticipates = true;
    }

    [Fact]
    public void SetWaypointReportsNameAndAttributes()
    {
        WaypointWrapper.SetWaypoint("MAP.Test", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });

        var reached = Assert.Single(CIPWrapper.ReachedWaypoints);
        Assert.Equal("MAP.Test", reached.Key);
        Assert.Equal("2", reached.Value["b"]);
    }

    [Fact]
    public void NothingIsReportedWhenTheUserDoesNotTakePart()
    {
        CIPWrapper.UserParticipates = false;

        // While the user does not take part, both the static shortcut and a newly created wrapper
        // stay silent.
        WaypointWrapper.SetWaypoint("MAP.Test", "a", "1");
        using (var wrapper = new WaypointWrapper("MAP.Other"))
        {
            // Participation is switched back on before WaypointReached, yet nothing is recorded,
            // so the wrapper's behaviour depends on the flag when it was created.
            CIPWrapper.UserParticipates = true;
            wrapper.WaypointReached();
        }

        Assert.Empty(CIPWrapper.ReachedWaypoints);
    }

    [Fact]
    public void AWaypointIsReachedOnlyOnceAndNotAfterDisposal()
    {
        var wrapper = new WaypointWrapper("MAP.Test");
        wrapper.WaypointReached();
        // A second WaypointReached adds nothing.
        wrapper.WaypointReached();
        wrapper.Dispose();
        // Disposing twice does not throw, and reaching after disposal records nothing.
        wrapper.Dispose();
        wrapper.WaypointReached();

        Assert.Single(CIPWrapper.ReachedWaypoints);
    }

    [Fact]
    public void AFailingAttributeIsSwallowedAndTheWaypointStillReached()
    {
        using (var wrapper = new WaypointWrapper("MAP.Test"))
        {
            wrapper.AddAttribute("a", "1");
            // A second value for the same key fails inside AddAttribute; the failure is swallowed,
            // and the first value "1" is the one reported.
            wrapper.AddAttribute("a", "2");
            wrapper.WaypointReached();
        }

        Assert.Equal("1", CIPWrapper.ReachedWaypoints.Single().Value["a"]);
    }
}
