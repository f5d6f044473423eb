using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The electric CE data model on a new document: its versions, with the events the plug-in hangs on them, join the
    /// conventional steps, the base model first; the base model installs, and a CE feature rule runs on the classes it made.
    /// (The whole install stops in the steps after the base model, outside the module; see the README.)
    /// </summary>
    public class ElectricCENewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static ElectricCENewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        private long Insert(FeatureClass featureClass, params (string Name, object Value)[] values)
        {
            Feature feature = featureClass.CreateFeature();
            foreach (var value in values)
                feature.Attributes[value.Name].Value = value.Value;
            featureClass.InsertFeature(ref feature);
            return feature.FID;
        }

        [Fact]
        public void TheBaseModelInstalls_AndDeletingADuctAreaDeletesItsDuct()
        {
            TBConnection connection = document.Connection;
            var plugIn = (ElectricCEUpdatePlugIn)UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, new CommonNodeHelper(), p => p is ElectricCEUpdatePlugIn, e => true).Single();
            Assert.Equal(new DMCodeNumber(2, 7, 0), plugIn.DataModelCode);
            // the events on 1.0.11 ... 2.0.24 are attached here: a version missing from the model throws
            var steps = plugIn.GetVersionSteps();
            Assert.Equal(new VersionNumber(1, 0, 0).ToString(), steps[0].Version.ToString());
            Assert.Equal(new VersionNumber(1, 0, 1).ToString(), steps[1].Version.ToString());
            Assert.Equal(new VersionNumber(5, 0, 1), plugIn.GetLatestVersion());

            // the utilities' topologies take the rule definitions that an administrator's feature rule load writes
            document.System.SetSelectedUser("Topobase", null);
            var handler = new FeatureRulePlugInHandler(connection, null);
            handler.MessageOccurred += (sender, e) => { if (e is Logging.ErrorLogEventArgs error) error.Handled = true; };
            handler.LoadAndStartFeatureRules();
            steps[0].UpdateStructure(new DummyStatusDisplay());

            FeatureClass ducts = connection.FeatureClasses["EL_DUCT"];
            FeatureClass ductAreas = connection.FeatureClasses["EL_DUCT_AREA"];
            long duct = Insert(ducts);
            long area = Insert(ductAreas, ("FID_DUCT", duct));
            // the module's rules as the feature rule load starts them
            var rules = new FeatureRules { RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection)) };
            rules.OnLoad(handler, EventArgs.Empty);
            var before = new FidCancelEventArgs(ductAreas, area);
            rules.DeleteDuctAreat_BD(new[] { before });
            ductAreas.DeleteFeature(area);
            Assert.True(((IDataContainer)before).TryGetValue(rules.Key, out object mark));
            var after = new FidEventArgs(ductAreas, area);
            ((IDataContainer)after).SetValue(rules.Key, mark);
            rules.DeleteDuctAreat_AD(new[] { after });

            using (var command = new Command("select count(*) from EL_DUCT", connection))
                Assert.Equal(0L, Convert.ToInt64(command.ExecuteScalar()));
        }
    }
}
