using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The electric NA data model on a new document made as File > New makes it: its base
    /// version makes the classes that the conventional steps and the module's rules work on (the maintenance rule
    /// computes the next date on the maintenance class), its versions join the conventional steps; the report step
    /// imports the report that the installation's Template folder holds; the whole model installs as a document's load
    /// installs it.
    /// </summary>
    public class ElectricNANewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static ElectricNANewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        private ElectricNAUpdatePlugIn PlugIn() =>
            (ElectricNAUpdatePlugIn)UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, new CommonNodeHelper(), p => p is ElectricNAUpdatePlugIn, e => true).Single();

        [Fact]
        public void TheBaseVersionMakesTheMaintenanceClass_AndItsRuleComputesTheNextDate()
        {
            var plugIn = PlugIn();
            Assert.Equal(new DMCodeNumber(2, 11, 0), plugIn.DataModelCode);
            var steps = plugIn.GetVersionSteps();
            Assert.Equal(new[] { "1.0.0", "1.0.1" }, steps.Take(2).Select(s => s.Version.ToString()));
            Assert.Contains(steps, s => s.Version.Equals(new VersionNumber(2, 0, 11)));
            Assert.Equal(new VersionNumber(6, 0, 1), plugIn.GetLatestVersion());

            // the base version's structure, without the events the plug-in hangs on it
            steps[0].UpdateStructure(new DummyStatusDisplay());
            Feature maintenance = document.Connection.FeatureClasses["EL_MAINTENANCE"].CreateFeature(-1);
            maintenance.Attributes["MAINTENANCE_DATE"].Value = new DateTime(2026, 3, 1);
            maintenance.Attributes["MAINTENANCE_PERIOD"].Value = 30.5;
            new FeatureRules().ComputeNextMaintenanceDate_BIU(new[] { new FeatureCancelEventArgs(maintenance) });
            Assert.Equal(new DateTime(2026, 3, 31, 12, 0, 0), maintenance.Attributes["MAINTENANCE_NEXT_DATE"].ValueDateTime);
        }

        [Fact]
        public void TheWholeModelInstalls()
        {
            document.System.SetSelectedUser("Topobase", null);
            new FeatureRulePlugInHandler(document.Connection, null).LoadAndStartFeatureRules();
            // registered at 0.0.0 as the New dialog's CreateModules does, then updated as the document's load does: the
            // plug-ins made then find the module registered and make the electric helper that the steps use
            PlugIn().AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);
            using (var handler = new UpdatePlugInHandler(document.Connection, null))
                handler.PerformUpdateSilently();
            Assert.Equal(new VersionNumber(6, 0, 1), PlugIn().GetCurrentVersion());

            // an edited snap point regenerates the segment labels of the segment its cross-section origin stands on
            foreach (string sql in new[] { "insert into EL_SEGMENT (FID) values (7001)", "insert into EL_CS_ORIGIN (FID, FID_SEGMENT) values (7002, 7001)", "insert into EL_SNAPPOINT (FID, FID_CS_ORIGIN) values (7003, 7002)" })
                using (var command = new Command(sql, document.Connection))
                    command.ExecuteNonQuery();
            FeatureClass snappoints = document.Connection.FeatureClasses["EL_SNAPPOINT"];
            RegenerateLabel segmentLabels = document.Connection.RegenerateLabelList.GetLabels(snappoints).Single(l => l.LabelDefID == 880);
            Assert.Equal(new[] { 7001L }, segmentLabels.GetLabelList(7003, snappoints));
        }

        [Fact]
        public void TheReportStepImportsTheComputeLoadReport()
        {
            var step = new Version20008();
            step.Init(PlugIn());
            step.UpdateStructure();
            using (var command = new Command("select CAPTION from TB_RPT_REPORT where NAME = 'ComputeLoad'", document.Connection))
                Assert.Equal("Compute load", command.ExecuteScalar());
        }
    }
}
