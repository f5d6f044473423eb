/*
 * Builds an SQLite document file and a separate system file, with an empty topic and dictionary, a
 * settings table and a length unit of metres. The connection's lists and settings list are
 * injected by reflection, and a document object is created around that connection. OpenPage
 * creates the waste-water option page from the module's tbp and loads it. A timer meanwhile
 * records and closes any modal dialog. Each test types a search distance into the general tab
 * through reflection, leaves the page through OnUnload, and reads the stored distance from the
 * settings, where -1 means none was written.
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
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinForms = System.Windows.Forms;
using WasteWaterOptionPage = Autodesk.Map.IM.Modules.WasteWater.Forms.DocumentOptionPage;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The waste-water document option page, as the module's tbp registers it, on a document of an SQLite file the
    /// test makes: it shows the stored options and writes them back when the option dialog is left.
    /// </summary>
    public class WasteWaterOptionPageTests : IDisposable
    {
        /// <summary>
        /// The settings theme under which the stored distance is read back.
        /// </summary>
        private const string Thema = "Autodesk.Map.IM.Modules.WasteWater";

        /// <summary>
        /// Gives the document the test's system connection; logging out does nothing.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            /// <summary>
            /// Set in the constructor before the document is created from the application's
            /// document collection.
            /// </summary>
            public SysConnection Login;
            public override SysConnection Connection => Login;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly TestApplication application = new TestApplication();
        private readonly DocumentImplementation document;
        private readonly List<string> dialogs = new List<string>();

        static WasteWaterOptionPageTests()
        {
            // Only sets the running product when none is set yet, so one already chosen in the
            // same process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WasteWaterOptionPageTests()
        {
            // The system connection is created first because both the application and the document
            // connection use it.
            sysConnection = new SysConnection(sysFile);
            application.Login = sysConnection;
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // the document's feature classes (none): the page looks for the inspection class's length unit
            foreach (var sql in new[]
            {
                "create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)",
                "create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(100), CAPTION varchar(100), F_CLASS_TYPE varchar(100), SPATIAL_RELATE varchar(100), FEATURE_REPRESENTATION varchar(100), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, PARENT_F_CLASS_ID integer, MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)",
            })
            {
                // Both tables stay empty, so the document has no feature classes or topics.
                using (var command = new Autodesk.Map.IM.Data.Provider.Command(sql, connection))
                    command.ExecuteNonQuery();
            }
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            // The settings table the page writes to, with an ID key and text columns for key,
            // theme, value, machine and user.
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            // The settings table's sequence, starting at 1.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // the document's length unit (metre), which the page names beside the search distance
            var unitId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var unitColumns = new List<IAttribute> { unitId };
            unitColumns.AddRange(new[] { "NAME", "CAPTION" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            unitColumns.AddRange(new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable("TB_UNIT_TYPE", unitColumns, "TB_UNIT_TYPE_PK", new[] { unitId }, null);
            // One unit-type row: the length type with the metre as its major unit; the parameters
            // are bound by name with the ':' prefix.
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("insert into TB_UNIT_TYPE (ID, NAME, ID_MAJOR_UNIT) values (:id, 'LENGTH', :unit)", connection))
            {
                command.Parameters.Add("id", (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length);
                command.Parameters.Add("unit", (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Meter);
                command.ExecuteNonQuery();
            }
            // The unit-type list is built only after the row above exists; the topic and
            // feature-class lists follow through SetConnection.
            typeof(TBConnection).GetField("_unitTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new UnitTypes(connection));
            SetConnection("_topics", typeof(Topics));
            SetConnection("_featureClasses", typeof(FeatureClasses));
            // the document's settings list, which a full open of the document loads
            typeof(TBConnection).GetField("_settingList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Autodesk.Map.IM.Data.Doc.TbSettingList(connection));

            // DocumentImplementation has no public constructor here; its connection field is then
            // set so the page works on this document's connection.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        /// <summary>
        /// Replaces a connection list field with a new instance of type, built through its
        /// constructor that takes the connection.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        public void Dispose()
        {
            connection.Dispose();
            // Both connections are closed before the pools are cleared and both files are deleted.
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>Creates the page from the tbp and loads it as the option dialog does; a message box it shows is noted and closed.</summary>
        private WasteWaterOptionPage OpenPage()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.WasteWater.tbp")));
            // Single requires the tbp to declare exactly one document option page.
            var page = Assert.IsType<WasteWaterOptionPage>(new PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentOptionPage).Single()).CreateInstance());
            page.PlugInInit(document, nameof(WasteWaterOptionPage), null);
            // OnLoad may show a modal message box, whose message loop still lets this WinForms
            // timer tick; every 50 ms each modal form's caption is noted in dialogs and the form
            // is closed, so the load does not block.
            using (var closer = new WinForms.Timer { Interval = 50 })
            {
                closer.Tick += (sender, e) =>
                {
                    foreach (var form in WinForms.Application.OpenForms.Cast<WinForms.Form>().Where(f => f.Modal).ToList())
                    {
                        dialogs.Add(form.Text);
                        form.Close();
                    }
                };
                closer.Start();
                page.OnLoad(page, EventArgs.Empty);
            }
            return page;
        }

        /// <summary>
        /// Reads a private field of the page by name, such as a tab page.
        /// </summary>
        private static object TabPage(WasteWaterOptionPage page, string name)
        {
            return typeof(WasteWaterOptionPage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        private static void SetSearchDistance(WasteWaterOptionPage page, string text)
        {
            object general = TabPage(page, "generalTabPage");
            // Sets the tab's search-distance text the way a user's entry would, reaching a
            // non-public property too.
            general.GetType().GetProperty("ConnectPointToCoverSearchDistance", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(general, text);
        }

        private double StoredSearchDistance()
        {
            // The -1 default is returned when no distance is stored, so -1 stands for nothing
            // written.
            return connection.GetSettings().ReadDouble(Thema, "ConnectToCoverFunctionSearchDistance", Dependency.AllUsers, -1);
        }

        [Fact]
        public void TheSearchDistanceSetOnThePageIsStoredWhenTheDialogIsLeft()
        {
            using (var page = OpenPage())
            {
                // The text uses the current culture's decimal separator, as a user on this machine
                // would type it.
                SetSearchDistance(page, 2.5.ToString(CultureInfo.CurrentCulture));
                // Cancel false means the dialog was left with its changes accepted, so the page
                // writes the distance.
                page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = false });
            }

            Assert.Equal(2.5, StoredSearchDistance());
        }

        [Fact]
        public void ACancelledDialogOrATextThatIsNoDistanceKeepsTheStoredDistance_AndNoClassifierIsReported()
        {
            using (var page = OpenPage())
            {
                // No classification plug-in is installed: the page says so when it loads.
                Assert.Single(dialogs);
                // A cancelled dialog writes nothing, so the stored value stays at the -1 default.
                SetSearchDistance(page, "3");
                page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = true });
                Assert.Equal(-1, StoredSearchDistance());

                // Text that does not parse as a number is not stored.
                SetSearchDistance(page, "abc");
                page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = false });
                Assert.Equal(-1, StoredSearchDistance());

                // After a negative distance the value read back is still -1.
                SetSearchDistance(page, "-1");
                page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = false });
                Assert.Equal(-1, StoredSearchDistance());
            }
        }
    }
}
