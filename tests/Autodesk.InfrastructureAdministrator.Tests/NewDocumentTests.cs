using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Administrator;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Forms.Manager;
using Xunit;

namespace Autodesk.InfrastructureAdministrator.Tests
{
    /// <summary>
    /// File > New on the administrator's own local document: FileNew's first step logs the administrator in on the
    /// local system database, written from 175's resource and brought up by 118's system model; the new document's
    /// tables come from the document model. Under Mono the create dialog (its login control validates through 054's
    /// WPF-typed ValidationBaseProvider) and the data model editor (an ElementHost) cannot be made, so the tests run
    /// what their OK buttons run: the data model handler's CreateDocumentUser, and the topic, feature class and column
    /// calls of CreateTopicForm, FeatureClassForm and CreateColumnForm; the page's tree (TBTreeForm) lists the class.
    /// </summary>
    public class NewDocumentTests : IDisposable
    {
        private readonly string model = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".idm");
        private readonly string drawing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dwt");

        static NewDocumentTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
        }

        public void Dispose()
        {
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(model);
            File.Delete(drawing);
        }

        /// <summary>FileNew's steps up to a new document with a feature class made on its data model page.</summary>
        private EmbeddedApplication NewDocumentWithAFeatureClass(out ConnectionIdentifier identifier)
        {
            var application = new EmbeddedApplication("New document.dwt");
            identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
            ((ConnectionIdentifier.SQLite)identifier).FileName = model;
            Assert.True(DataModelFactory.GetInstance(identifier).CreateDataModelHandler().CreateDocumentUser(
                application.Connection, identifier, Autodesk.Map.IM.Data.DAL.Factory.GetInstance(identifier).CreateDocumentSettings(null), null, null));
            using (var connection = new TBConnection(identifier, application.Connection))
            {
                connection.Open();
                Topic topic = connection.Topics.Add("WATER", "Water");
                var pipe = new FeatureClass(connection, "WA_PIPE", "Pipe", FeatureClassType.LineString, topic);
                pipe.Create(false);
                pipe.Attributes.Add("DIAMETER", "Diameter", null, MeasuringUnitType.Length, DataType.Number, 10, 2, true);
                // a point class with the point number attribute, as FeatureClassForm makes one
                var valve = new FeatureClass(connection, "WA_VALVE", "Valve", FeatureClassType.Point, topic);
                valve.Create(false);
                valve.AddDefaultPointNumberAttribute();
            }
            return application;
        }

        [Fact]
        public void FileNewGivesTheSystemAndTheDocumentTheModelsTables_TheDataModelTreeListsAClassMadeOnIt()
        {
            EmbeddedApplication application = NewDocumentWithAFeatureClass(out ConnectionIdentifier identifier);

            // the local system database: the model's administrator, at the model's latest version
            Assert.Equal("Topobase", application.User.Name);
            Assert.True(application.User.IsAdmin);
            Assert.Equal((VersionNumber)SystemUserDataModel.GetLatestDataModelVersion(), application.Connection.GetCurrentDataModelVersion(out _));
            Assert.True(application.Connection.Workspaces.Contains("New document.dwt"));

            using (var connection = new TBConnection(identifier, application.Connection))
            using (var tree = new TBTreeForm())
            {
                connection.Open();
                Assert.Equal((VersionNumber)DocumentUserDataModel.GetLatestDataModelVersion(), connection.GetCurrentDataModelVersion(out _));
                FeatureClass pipe = connection.FeatureClasses["WA_PIPE"];
                Assert.Equal(DataType.Number, pipe.Attributes["DIAMETER"].Type);
                Assert.NotNull(connection.FeatureClasses["WA_VALVE"].Attributes["TB_POINTNUMBER"]);
                // the feature search page lists the document's searches with all their fields
                Assert.Empty(connection.PositionFinder);
                // the document's units: the model's unit rows, the chosen unit the major one of its type
                Assert.NotEqual(MeasuringUnit.Unknown, connection.GetUnit(MeasuringUnitType.Length));

                tree.Connection = connection;
                tree.UpdateTBTree(false);
                Assert.True(tree.FindObject(tree.TopicsNode, pipe));
                Assert.Equal("Pipe", tree.TBTreeView.SelectedNode.Text);
            }
        }

        [Fact]
        public void TheSavedDrawingOpensAgainWithTheFeatureClass()
        {
            EmbeddedApplication application = NewDocumentWithAFeatureClass(out _);

            // Save as embeds the model in the drawing; File > Open extracts it again (065's own steps)
            var plugIn = new InitialFormPlugIn();
            Type fileInfo = typeof(InitialFormPlugIn).GetNestedType("EmbeddedFileInfo", BindingFlags.NonPublic);
            IList files = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(fileInfo));
            files.Add(Activator.CreateInstance(fileInfo, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { model }, null));
            Call(plugIn, "SaveDwgFile", drawing, files, true, true);
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(model);

            IList opened = (IList)Activator.CreateInstance(files.GetType());
            Call(plugIn, "GetSqliteFilesFromDwg", drawing, opened, null);
            string extracted = (string)fileInfo.GetProperty("SqliteFile").GetValue(Assert.Single(opened.Cast<object>()));
            try
            {
                var identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
                identifier.FileName = extracted;
                using (var connection = new TBConnection(identifier, application.Connection))
                {
                    connection.Open();
                    Assert.Equal("Pipe", connection.FeatureClasses["WA_PIPE"].Caption);
                    Assert.NotNull(connection.FeatureClasses["WA_PIPE"].Attributes["DIAMETER"]);
                }
            }
            finally
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Delete(extracted);
            }
        }

        private sealed class Administrator : Autodesk.Map.IM.Forms.ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>The document plug-ins that an opened document takes from those beside the program.</summary>
        private static string[] DocumentPlugInsOf(TBConnection connection)
        {
            var application = new Administrator();
            foreach (var definition in Autodesk.Map.IM.TbpReader.TbpFile.GetTbpFiles().SelectMany(f => f.GetPlugInDefinitions(Autodesk.Map.IM.TbpReader.PlugInType.DocumentPlugIn, true)))
                application.AllPlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(definition));
            var document = Activator.CreateInstance(typeof(Autodesk.Map.IM.Forms.DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            document.GetType().GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            Call(document, "LoadPlugIns");
            return ((Autodesk.Map.IM.Forms.Document)document).PlugIns.Cast<Autodesk.Map.IM.Forms.PlugIn>().Select(p => p.ClassNamespace).ToArray();
        }

        [Fact]
        public void AnOpenedDocumentTakesAModulesPlugInsOnlyWhenItHoldsTheModule()
        {
            EmbeddedApplication application = NewDocumentWithAFeatureClass(out ConnectionIdentifier identifier);
            using (var connection = new TBConnection(identifier, application.Connection))
            {
                connection.Open();
                // both electric modules are beside the program; each would make the document's electric helper its own
                string[] plugIns = DocumentPlugInsOf(connection);
                Assert.Contains("Autodesk.Map.IM.Templates", plugIns);
                Assert.DoesNotContain("Autodesk.Map.IM.Modules.ElectricNA", plugIns);
                Assert.DoesNotContain("Autodesk.Map.IM.Modules.ElectricCE", plugIns);

                connection.DataModelCodes.Add(new DMCode(new DMCodeNumber(2, 11, 0)));
                plugIns = DocumentPlugInsOf(connection);
                Assert.Contains("Autodesk.Map.IM.Modules.ElectricNA", plugIns);
                Assert.DoesNotContain("Autodesk.Map.IM.Modules.ElectricCE", plugIns);
            }
        }

        [Fact]
        public void AnOpenedDocumentStartsEveryFeatureRuleBesideTheProgram()
        {
            EmbeddedApplication application = NewDocumentWithAFeatureClass(out ConnectionIdentifier identifier);
            using (var connection = new TBConnection(identifier, application.Connection))
            {
                connection.Open();
                // as 016's document Init starts them: each rule plug-in of every module's tbp is loaded once and its
                // rules written (the plot rules name the Relationship and TextLine class types)
                var handler = new Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler(connection, null);
                var errors = new System.Collections.Generic.List<string>();
                handler.MessageOccurred += (sender, e) =>
                {
                    errors.Add(e.Message);
                    ((Autodesk.Map.IM.Logging.AnomalyLogEventArgs)e).Handled = true;
                };
                handler.LoadAndStartFeatureRules();
                Assert.Empty(errors);
                Assert.NotNull(connection.RuleDefs["PLT_PreventInsertOnTemlateInstances_BI", "Autodesk.Map.IM.Plot.Data.dll", "Autodesk.Map.IM.Plot.Data.FeatureRules.FeatureRules"]);
            }
        }

        private static void Call(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
    }
}
