/*
 * Builds a document over two new SQLite files, one for the workspace and one for the system
 * connection, and sets its connection and map by reflection instead of opening it. The constructor
 * creates the meta tables that a workspace reads and replaces the connection's meta lists with
 * new, empty instances. Each test reads plug-in definitions from the module's tbp file in the test
 * folder, adds them to the document, initializes them, and invokes the document's non-public
 * OnLoad before it checks the helper and the pages that the plug-ins set up. Dispose closes both
 * connections, clears the SQLite pools and deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The CE document plug-in of the tbp, started on a document of an SQLite workspace as the document
    /// starts its plug-ins, and loaded with it.
    /// </summary>
    public class ElectricCEDocumentLoadTests : IDisposable
    {
        /// <summary>
        /// The override leaves logging out of the system connection empty. Its Documents collection
        /// owns the documents made here, and ElectricCENewDocumentTests uses the same class.
        /// </summary>
        internal sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// The workspace and the system data live in separate files, and Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// The product is set only when none is set yet, so a product already set in the process is
        /// kept.
        /// </summary>
        static ElectricCEDocumentLoadTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // Points the plug-in reader at the test output folder, where the tbp files and module
            // assemblies are copied.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricCEDocumentLoadTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The document's constructor is non-public, so it is called by reflection with the
            // application's Documents collection as its only argument.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            // The connection and the map go straight into the document's private fields, in place
            // of the document opening them itself.
            Set("mConnection", connection);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // the meta tables of a workspace with no feature classes yet
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY takes F_CLASS_ID as its key column instead of ID, through the key
            // parameter.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            // the meta lists a document holds once its meta tables are loaded, empty: a workspace with no classes yet
            foreach (var list in new[] { "_topics", "_utilities", "_utilDictionary", "_featureClasses", "_relations", "_topologies", "_templateList" })
            {
                // GetField returns null for a name the connection does not have, and SetValue
                // would then throw, so each name must match a private field of TBConnection.
                FieldInfo field = typeof(TBConnection).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
                // Each field gets a new instance of its own declared type, made through its public
                // or non-public constructor that takes the connection.
                field.SetValue(connection, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        /// <summary>
        /// The key column is a non-nullable Number(10,0). Text columns are nullable Varchar2 of 100
        /// and number columns are nullable Number(10,0). The primary key is named after the table
        /// with the suffix _PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Writes a private field of DocumentImplementation; a wrong name makes GetField return
        /// null, and the call then fails.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// The connections are disposed before the pools are cleared, because pooled SQLite
        /// connections can keep the files open and make File.Delete fail.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheLoadedDocumentPlugIn_CreatesTheCEElectricHelperOfTheDocument()
        {
            // The tbp file is read from the test output folder, next to the module assemblies.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.ElectricCE.tbp")));
            // Single throws unless the file names exactly one document plug-in.
            document.PlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()));
            // Init creates the plug-in objects; the OnLoad invoked next is what lets them act on
            // the document.
            document.PlugIns.Init();

            // Type.EmptyTypes picks the parameterless, non-public OnLoad overload.
            typeof(DocumentImplementation).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(document, null);

            // The helper is looked up in the connection's UserTags under the IElectricHelper type
            // key, so OnLoad must have stored it there.
            Assert.True(connection.UserTags.TryGetValue(new UserTagKey(typeof(IElectricHelper)), out IElectricHelper helper));
            // the CE module's own helper (internal to the module), on the common helper's base
            Assert.Same(typeof(DocumentPlugIn).Assembly, helper.GetType().Assembly);
            // The CE helper must derive from the common ElectricHelper, which carries the module
            // name and the connection checked next.
            var ceHelper = Assert.IsAssignableFrom<ElectricHelper>(helper);
            Assert.False(string.IsNullOrEmpty(ceHelper.ModuleName));
            // The helper must hold the document's own connection, not a copy.
            Assert.Same(connection, ceHelper.Connection);
        }

        [Fact]
        public void TheAdminAndCommonOptionPagesOfThePlugInFile_LoadOnTheDocument()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.ElectricCE.tbp")));
            document.PlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()));
            document.PlugIns.Init();
            typeof(DocumentImplementation).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(document, null);

            // the electric admin page (076), started on the document and loaded as the admin dialog does it
            var adminPlugIns = (PlugIns)typeof(DocumentImplementation).GetProperty("AdminPagePlugIns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(document);
            // The file must name exactly one admin page, and it is added to the document's
            // non-public admin plug-in collection.
            adminPlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single()));
            adminPlugIns.Init();
            // After Init, the single admin plug-in's PlugInObject is the page itself.
            var adminPage = Assert.IsType<Electric.Common.Forms.ElectricExplorerDocumentAdminPage>(adminPlugIns.Cast<Autodesk.Map.IM.Forms.PlugIn>().Single().PlugInObject);
            // OnLoad is called directly, with the page as the sender, and it sets the page title.
            adminPage.OnLoad(adminPage, EventArgs.Empty);
            Assert.Equal("Electric", adminPage.Text);

            // the option pages: the common explorer page (076) first, which registers itself on the
            // connection when it loads, so that the CE page, second, can retitle it
            foreach (var definition in tbp.GetPlugInDefinitions(PlugInType.DocumentOptionPage))
                document.OptionPlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(definition));
            // The pages come out in the order of their definitions in the tbp file, which the
            // index checks below rely on.
            document.OptionPlugIns.Init();
            var pages = document.OptionPlugIns.Cast<Autodesk.Map.IM.Forms.PlugIn>().Select(p => p.PlugInObject).ToList();
            var commonPage = Assert.IsType<Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage>(pages[0]);
            // The second page is the CE module's own option page type, not the common one.
            Assert.IsType<Forms.OptionsPage.ElectricExplorerDocumentOptionPage>(pages[1]);
            // no explorer fly-in is open on the document yet: the options dialog does not offer the page
            Assert.False(commonPage.LicenseAvailable());
            // Before any page has loaded and registered itself, the lookup throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage.GetOptionPageInstance(connection));

            // the explorer fly-in of the plug-in file on this document, set on the helper as its load does;
            // the page's general tab reads the explorer settings from the document's settings table
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_SETTINGS has only text columns besides ID, and the sequence starting at 1
            // supplies ids for new rows.
            Table(schema, "TB_SETTINGS", new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }, new string[0]);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // The document's settings are read from the database for the user "user".
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
            // The fly-in is created from the single fly-in definition in the tbp file.
            var flyIn = (Forms.ElectricExplorerDocumentFlyIn)new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Single()).CreateInstance();
            // The fly-in's private document field is set so that it belongs to this document.
            typeof(Autodesk.Map.IM.Forms.Desktop.DocumentFlyIn).GetField("mDocument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(flyIn, document);
            // Once the helper has an explorer, LicenseAvailable on the common page turns true.
            ElectricHelper.GetInstance(connection).ElectricExplorer = flyIn;
            Assert.True(commonPage.LicenseAvailable());
            commonPage.OnLoad(commonPage, EventArgs.Empty);
            // Loading retitles the common page; the title checked is the one in place after both
            // pages are set up.
            Assert.Equal("Electric Explorer", commonPage.Text);
            // After loading, the common page is the instance registered on the connection.
            Assert.Same(commonPage, Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage.GetOptionPageInstance(connection));
        }
    }
}
