using System;
using System.Reflection;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Map;
using Xunit;

/// <summary>
/// The map logic's draw bursts on the document of <see cref="MapOptionPagesTests"/>: while a job is selected, a burst
/// follows the job's topic states until the outermost burst ends, also when that burst regenerates nothing.
/// </summary>
public partial class MapOptionPagesTests
{
    [Fact]
    public void ABurstWithAJobSelectedStopsFollowingTheTopicStatesWhenItEnds()
    {
        using (MapLogic logic = CreateMapLogic())
        {
            // a job-enabled document (optimistic locking) with the maintenance job selected
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("insert into TB_INFO (ID, VALUE_CHAR) values (1031, 'O')", connection))
                command.ExecuteNonQuery();
            typeof(Autodesk.Map.IM.Data.TBConnection).GetField("_infos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, null);
            typeof(Jobs).GetMethod("SetCachedJobId", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connection.Jobs, new object[] { -1L });
            Assert.True(connection.IsJobEnabled);
            // auto-regeneration off, so the bursts end without regenerating
            typeof(MapLogicImpl).GetField("autoRegenerate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(logic, false);

            logic.InitiateDrawBurst(false).Dispose();
            logic.InitiateDrawBurst(false).Dispose();

            var handlers = (Delegate)typeof(Jobs).GetField("JobTopicStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection.Jobs);
            Assert.DoesNotContain(handlers.GetInvocationList(), d => d.Method.Name == "Jobs_JobTopicStateChanged");
        }
    }
}
