using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.Water.DataModel;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water data model installed into a new document, with the feature rules started for the administrator as
    /// for an opened document, and one of the water rules that the model attaches run on a class that it made.
    /// </summary>
    public class WaterNewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static WaterNewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelInstalls_AndThePressureZoneRuleRunsOnItsValves()
        {
            document.System.SetSelectedUser("Topobase", null);
            new FeatureRulePlugInHandler(document.Connection, null).LoadAndStartFeatureRules();
            var plugIn = document.Install<WaterUpdatePlugIn>();
            Assert.Equal(new VersionNumber(6, 0, 3), plugIn.GetCurrentVersion());
            // the 4.0.2 step imported the report that the installation's Template folder holds
            using (var command = new Command("select CAPTION from TB_RPT_REPORT where NAME = 'Water Network Statistics'", document.Connection))
                Assert.Equal("Water network statistics", command.ExecuteScalar());

            // fresh meta tables, as the update dialog loads them after its updates: the handler attaches the model's rules
            document.Connection.LoadMetaTables();
            // a stored valve that no water point links, inserted again (its zone not entered by the user): the pressure
            // zone rule that the model attaches to the class clears the zone
            FeatureClass valves = document.Connection.FeatureClasses["WA_VALVE"];
            Feature valve = valves.CreateFeature();
            valve.Attributes["FID_PRESSUREZONE"].Value = 42L;
            valves.InsertFeature(ref valve);
            valve = valves.GetFeature(valve.FID);
            valves.OnFRuleBeforeInsert(new[] { new FeatureCancelEventArgs(valve) });
            Assert.True(valve.Attributes["FID_PRESSUREZONE"].IsDBNull);
        }
    }
}
