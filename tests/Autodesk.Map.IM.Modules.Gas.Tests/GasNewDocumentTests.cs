using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.Gas.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.Gas.Tests
{
    /// <summary>
    /// The gas data model installed into a new document, with the feature rules started for the administrator as
    /// for an opened document, and one of the gas rules that the model attaches run on a class that it made.
    /// </summary>
    public class GasNewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static GasNewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelInstalls_AndTheMaintenanceRuleComputesTheNextDate()
        {
            document.System.SetSelectedUser("Topobase", null);
            new FeatureRulePlugInHandler(document.Connection, null).LoadAndStartFeatureRules();
            var plugIn = document.Install<GasUpdatePlugIn>();
            Assert.Equal(new VersionNumber(3, 0, 2), plugIn.GetCurrentVersion());
            // the 3.0.2 step imported the report that the installation's Template folder holds
            using (var command = new Command("select CAPTION from TB_RPT_REPORT where NAME = 'Gas Network Statistics'", document.Connection))
                Assert.Equal("Gas network statistics", command.ExecuteScalar());

            // fresh meta tables, as the update dialog loads them after its updates: the handler attaches the model's rules
            document.Connection.LoadMetaTables();
            // a maintenance with its date and period: the rule the model attaches computes the next date
            FeatureClass maintenances = document.Connection.FeatureClasses["GA_MAINTENANCE"];
            Feature maintenance = maintenances.CreateFeature();
            maintenance.Attributes["MAINTENANCE_DATE"].Value = new DateTime(2020, 3, 1);
            maintenance.Attributes["MAINTENANCE_PERIOD"].Value = 30.5;
            maintenances.InsertFeature(ref maintenance);
            Assert.Equal(new DateTime(2020, 3, 31, 12, 0, 0), maintenances.GetFeature(maintenance.FID).Attributes["MAINTENANCE_NEXT_DATE"].ValueDateTime);
        }

        [Fact]
        public void OnOpeningTheDocument_TheModuleChosenInTheNewDialogIsInstalled()
        {
            document.System.SetSelectedUser("Topobase", null);
            new FeatureRulePlugInHandler(document.Connection, null).LoadAndStartFeatureRules();
            // registered at 0.0.0 as the New dialog's CreateModules does, then updated as the document's load does
            var plugIn = UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is GasUpdatePlugIn, e => true).Single();
            plugIn.AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);
            using (var handler = new UpdatePlugInHandler(document.Connection, null))
                handler.PerformUpdateSilently();
            Assert.Equal(new VersionNumber(3, 0, 2), plugIn.GetCurrentVersion());
        }
    }
}