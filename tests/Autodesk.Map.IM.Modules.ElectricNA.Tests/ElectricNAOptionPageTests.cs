/*
 * Builds by hand, on two new SQLite files, a document object that the electric NA plug-in file can
 * load. The document is made through its non-public constructor, and its connection, map and
 * settings fields are set by reflection. The meta tables, settings sequence and length unit a
 * workspace needs are created before the connection's cached lists are rebuilt. The test then
 * loads the NA document plug-in, hands the document's electric helper an explorer fly-in, starts
 * and loads the NA option page, changes the cross-section scale factor and checks that unloading
 * the page writes it to the document settings. Dispose closes both connections and deletes both
 * files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The document option pages of the NA plug-in file, started on a document of an SQLite workspace
    /// whose electric explorer is loaded, and loaded and closed as the options dialog does it.
    /// </summary>
    public partial class ElectricNAOptionPageTests : IDisposable
    {
        /// <summary>
        /// Used only to supply the document collection; its log-out of the system connection is
        /// emptied, so closing the system connection stays with Dispose.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// One file for the document data and one for the system connection; both are deleted in
        /// Dispose.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static ElectricNAOptionPageTests()
        {
            // Only set when no product is running yet, so an earlier setting in the same process
            // is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricNAOptionPageTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // DocumentImplementation has no public constructor; it is created with the
            // application's document collection as its one argument.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // the meta tables of a workspace with no feature classes yet, and its settings table
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed on F_CLASS_ID instead of ID.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_TOPOLOGY", new[] { "NAME", "CAPTION", "TYPE" }, new[] { "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "DEFAULT_FLOW", "INITIALIZED", "POINT_SNAP", "POLY_LINEARIZE", "SPATIAL_TOLERANCE" });
            Table(schema, "TB_FCONT_PROFILE", new[] { "NAME" }, new string[0]);
            Table(schema, "TB_SETTINGS", new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }, new string[0]);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
            // the document's length unit (metre), which the cross-section tab names beside its lengths
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // Only the length unit type is entered, with its ID and major unit taken from the
            // numeric values of the unit enums.
            using (var command = new Data.Provider.Command("insert into TB_UNIT_TYPE (ID, NAME, ID_MAJOR_UNIT) values (:id, 'LENGTH', :unit)", connection))
            {
                command.Parameters.Add("id", (long)Data.UnitSupport.MeasuringUnitType.Length);
                command.Parameters.Add("unit", (long)Data.UnitSupport.MeasuringUnit.Meter);
                command.ExecuteNonQuery();
            }
            // The connection's feature container is replaced with one built on this connection
            // through its non-public constructor.
            typeof(TBConnection).GetField("_featureContainerBase", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection,
                Activator.CreateInstance(typeof(Data.Doc.FeatureContainers.FeatureContainerBase), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
            // Each cached list field is replaced by a new instance of its own declared type,
            // constructed with the connection; this runs after all the tables above exist.
            foreach (var list in new[] { "_topics", "_utilities", "_utilDictionary", "_featureClasses", "_relations", "_topologies", "_templateList", "_unitTypes", "_settingList", "_settingCollectionList" })
            {
                FieldInfo field = typeof(TBConnection).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
                field.SetValue(connection, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        /// <summary>
        /// Creates a table whose key column (ID unless given) is Number(10,0), passed false as its
        /// second argument where the other columns get true, and is the sole primary key column,
        /// with the key named after the table plus _PK. Text columns are Varchar2 of length 200 and
        /// number columns Number(10,0). For example, TB_TOPIC gets ID, NAME, CAPTION and TOPIC_ID
        /// with key TB_TOPIC_PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Sets a non-public instance field declared on DocumentImplementation itself; for an
        /// unknown name GetField returns null and the call throws.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// Reads a non-public instance field of the owner's runtime type, cast to T; used to reach
        /// the page's tab and its text box.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections can hold the files open, so the pools are cleared before
            // both files are deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheOptionPagesOfThePlugInFile_SaveTheCrossSectionScaleFactorOfTheDocument()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            // Only the one document plug-in of the file is added; Init starts it before the
            // document's non-public OnLoad runs.
            document.PlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()));
            document.PlugIns.Init();
            typeof(DocumentImplementation).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(document, null);
            // the explorer fly-in of the plug-in file on this document, set on the document's electric helper as its load does
            var flyIn = (Forms.ElectricExplorerDocumentFlyIn)new Autodesk.Map.IM.Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Single()).CreateInstance();
            typeof(Autodesk.Map.IM.Forms.Desktop.DocumentFlyIn).GetField("mDocument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(flyIn, document);
            // The document's load is expected to have put an electric helper in the connection's
            // user tags; the test fails if it did not.
            Assert.True(connection.UserTags.TryGetValue(new UserTagKey(typeof(Electric.Common.IElectricHelper)), out Electric.Common.IElectricHelper helper));
            helper.ElectricExplorer = flyIn;
            // the plug-in file names the common explorer page (076) and the NA page; the NA page is started
            // and loaded as the options dialog does it
            var definitions = tbp.GetPlugInDefinitions(PlugInType.DocumentOptionPage).ToList();
            Assert.Equal(2, definitions.Count);
            // Only the second definition, the NA page, is added, so Single below finds just that
            // page.
            document.OptionPlugIns.Add(new Autodesk.Map.IM.Forms.PlugIn(definitions[1]));
            document.OptionPlugIns.Init();
            var naPage = Assert.IsType<Forms.OptionsPage.ElectricExplorerDocumentOptionPage>(document.OptionPlugIns.Cast<Autodesk.Map.IM.Forms.PlugIn>().Single().PlugInObject);
            Assert.True(naPage.LicenseAvailable());
            naPage.OnLoad(naPage, null);
            Assert.Equal("Electric NA", naPage.Text);

            var crossSection = Field<object>(naPage, "crossSectionTab");
            var scaleFactor = Field<Autodesk.Map.IM.Forms.TextBox>(crossSection, "textBoxDefaultScaleFactor");
            // Formatted with the current culture, so the text is 2.5 or 2,5 depending on the
            // culture the test runs under.
            scaleFactor.Text = 2.5.ToString(CultureInfo.CurrentCulture);
            // Unloading with Cancel false is where the page saves. The read below uses 0 as its
            // default, so an unsaved value would show as 0.
            naPage.OnUnload(this, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = false });

            Assert.Equal(2.5, document.Settings.ReadDouble("ElectricExplorer", "Default_Scale_Factor", Settings.Dependency.AllUsers, 0));
        }
    }
}
