using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The electric CE data model on a new document: its versions, with the events the plug-in hangs on them, join the
    /// conventional steps, the base model first; the base model installs, and a CE feature rule runs on the classes it made;
    /// the whole model installs when the document is opened.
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

        [Fact]
        public void OnOpeningTheDocument_TheWholeModelInstalls()
        {
            document.System.SetSelectedUser("Topobase", null);
            new FeatureRulePlugInHandler(document.Connection, null).LoadAndStartFeatureRules();
            // registered at 0.0.0 as the New dialog's CreateModules does
            var plugIn = UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is ElectricCEUpdatePlugIn, e => true).Single();
            plugIn.AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);

            // then opened: the document plug-ins load in the order of their tbp files, the module's (which makes the
            // electric helper that the 2.0.16 step and later ones read) before the structure update's (which updates)
            var opened = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new ElectricCEDocumentLoadTests.TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(opened, document.Connection);
            typeof(DocumentImplementation).GetField("mMap", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(opened, Map.MapLogicService.GetInstance().CreateMapLogic(null, document.Connection));
            foreach (string file in new[] { "Autodesk.Map.IM.Modules.ElectricCE.tbp", "Autodesk.Map.IM.Update.Forms.tbp" })
                opened.PlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file))).GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()));
            opened.PlugIns.Init();
            typeof(DocumentImplementation).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(opened, null);
            Assert.Equal(new VersionNumber(5, 0, 1), plugIn.GetCurrentVersion());

            // an edited snap point regenerates the segment labels of the segment its cross-section origin stands on
            foreach (string sql in new[] { "insert into EL_SEGMENT (FID) values (7001)", "insert into EL_CS_ORIGIN (FID, FID_SEGMENT) values (7002, 7001)", "insert into EL_SNAPPOINT (FID, FID_CS_ORIGIN) values (7003, 7002)" })
                using (var command = new Command(sql, document.Connection))
                    command.ExecuteNonQuery();
            FeatureClass snappoints = document.Connection.FeatureClasses["EL_SNAPPOINT"];
            RegenerateLabel segmentLabels = document.Connection.RegenerateLabelList.GetLabels(snappoints).Single(l => l.LabelDefID == 880);
            Assert.Equal(new[] { 7001L }, segmentLabels.GetLabelList(7003, snappoints));
        }
    }
}
