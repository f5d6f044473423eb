/*
 * Checks the per-feature waypoint helpers. Each one turns its arguments into a waypoint name and
 * string attributes and reports them through CIPWrapper, whose static list is cleared and
 * participation flag set before each test.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gis.Map.ManagedADP;
using Autodesk.Map.IM.CIP.Waypoints;
using Autodesk.Map.IM.Data.Sys;
using Xunit;

public class WaypointsTests
{
    public WaypointsTests()
    {
        CIPWrapper.ReachedWaypoints.Clear();
        CIPWrapper.UserParticipates = true;
    }

    /// <summary>
    /// Asserts that exactly one waypoint was recorded and returns it.
    /// </summary>
    private static KeyValuePair<string, IDictionary<string, string>> Reached() => Assert.Single(CIPWrapper.ReachedWaypoints);

    [Fact]
    public void AddDataJoinsItsListsWithTheInvariantSeparator()
    {
        // Array arguments are reported as single comma-joined strings: { "SHP", "SDF" } gives
        // "SHP,SDF" and { 1, 3 } gives "1,3".
        AddDataWP.SetWaypoint(2, new[] { "SHP", "SDF" }, new[] { 1, 3 }, new[] { "a", "b" }, 1);

        var reached = Reached();
        Assert.Equal("MAP.AddData", reached.Key);
        Assert.Equal("SHP,SDF", reached.Value["MAP.AddData.ConvertStats.SourcesTypes"]);
        Assert.Equal("1,3", reached.Value["MAP.AddData.ConvertStats.NumberOfSchemasPerSource"]);
        Assert.Equal("1", reached.Value["MAP.AddData.ConvertStats.DuplicateSourcesCount"]);
    }

    [Fact]
    public void GenerateGraphicReportsApplicationType()
    {
        GenerateGraphicWP.SetWaypoint("Full", 4, true);

        var reached = Reached();
        // The "Full" argument is reported as the application type "Enterprise".
        Assert.Equal("Enterprise", reached.Value["Map.GenerateGraphic.SessionStats.ApplicationType"]);
        Assert.Equal("4", reached.Value["Map.GenerateGraphic.SessionStats.Count"]);
    }

    [Fact]
    public void EmbeddedDatabaseWaypointIsNamedAfterTheProduct()
    {
        EmbeddedDatabaseWP.SetWaypoint(EmbeddedDatabaseWP.CMD_GENERATE_GRAPHIC, 7);
        // An empty connection array yields a waypoint named "Unknown" whose embedded-connection
        // count is "0", while the earlier layer-count call is named after the map client.
        EmbeddedDatabaseWP.SetWaypoint(EmbeddedDatabaseWP.CMD_OPEN_PROJECT, new SysConnection[0]);

        Assert.Equal(EmbeddedDatabaseWP.WAYPOINT_MAP_CLIENT, CIPWrapper.ReachedWaypoints[0].Key);
        Assert.Equal("7", CIPWrapper.ReachedWaypoints[0].Value[EmbeddedDatabaseWP.ATTR_LAYER_COUNT]);
        var second = CIPWrapper.ReachedWaypoints[1];
        Assert.Equal("Unknown", second.Key);
        Assert.Equal("0", second.Value[EmbeddedDatabaseWP.ATTR_EMBEDDED_CONN]);
        Assert.Equal(EmbeddedDatabaseWP.CMD_OPEN_PROJECT, second.Value[EmbeddedDatabaseWP.ATTR_COMMAND_NAME]);
    }

    [Fact]
    public void AFailureWhileCountingConnectionsSendsNothing()
    {
        // A null entry makes counting the connections fail; the helper swallows the error and
        // records no waypoint at all.
        EmbeddedDatabaseWP.SetWaypoint(EmbeddedDatabaseWP.CMD_OPEN_PROJECT, new SysConnection[] { null });

        Assert.Empty(CIPWrapper.ReachedWaypoints);
    }
}
