/*
 * Checks that ElectricExplorerSettings.SaveStateToSettings writes the explorer's state into the
 * document's settings, even after the connection's settings were already fetched through the
 * non-public GetInstance. The constructor opens a data file and a separate system file, and
 * creates TB_SETTINGS and its sequence. It builds a DocumentImplementation through its non-public
 * constructor and wires in the connection, fresh settings lists and settings for the connection's
 * user, all through private fields. The test saves AutoZoom = false and reads it back with a
 * default of true. Dispose closes both connections and deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The explorer's state, written to the document's settings as the explorer fly-in does when it unloads, on a
    /// document of an SQLite file with a settings table.
    /// </summary>
    public class ElectricExplorerSettingsTests : IDisposable
    {
        /// <summary>
        /// Logging out of the system connection does nothing here; the test disposes that
        /// connection itself.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// A stand-alone explorer: the save reads Document, AutoZoom and AutoHighlight, and every
        /// other member is inert.
        /// </summary>
        private sealed class Explorer : IElectricExplorer
        {
            public Autodesk.Map.IM.Forms.Document Document { get; set; }
            public Dictionary<string, IFeatureContainer> Containers { get; } = new Dictionary<string, IFeatureContainer>();
            public string CurrentProfileName { get; set; }
            public bool Enabled { get; set; }
            public bool AutoZoom { get; set; }
            public bool AutoHighlight { get; set; }
            public CommonMapCommands MapCommands => null;
            public void OnSettingsChanged() { }
            public void AddContainer(IFeatureContainer container) { }
            public void AddItemToInvalidCircuits(IDashboardItem item) { }
            public void RemoveItemFromInvalidCircuits(IDashboardItem item) { }
            public void RemoveItemFromInvalidCircuits(ICircuit circuit) { }
            public void AddItemToInvalidPhases(IDashboardItem item) { }
            public void RemoveItemFromInvalidPhases(IDashboardItem item) { }
        }

        private readonly SqliteFile file = SqliteFile.CreateNew();
        /// <summary>
        /// The system connection gets its own file, unlike the other test classes, which use one
        /// file for both.
        /// </summary>
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static ElectricExplorerSettingsTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricExplorerSettingsTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            // The settings columns are nullable varchar(200), next to a non-null numeric ID.
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            // The sequence, starting at 1, supplies IDs for new settings rows.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // The document is created through its non-public constructor and belongs to a
            // TestApplication's document list.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            foreach (var list in new[] { "_settingList", "_settingCollectionList" })
            {
                FieldInfo field = typeof(TBConnection).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
                // Each list is built with the connection through whichever constructor matches,
                // public or not, and is stored in the connection's private field.
                field.SetValue(connection, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
            // the document's settings, of the connection's user as the application's are
            typeof(DocumentImplementation).GetField("mSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, Settings.Extensions.GetSettings(connection));
        }

        public void Dispose()
        {
            connection.Dispose();
            // The system connection is disposed separately because it is a different object on a
            // different file.
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheExplorersStateIsSaved_AlsoWhenTheFeatureRulesReadTheSettingsFirst()
        {
            // the feature rules read the connection's settings before the explorer is opened
            typeof(ElectricExplorerSettings).GetMethod("GetInstance", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(TBConnection) }, null).Invoke(null, new object[] { connection });
            // AutoZoom is false, so the saved value differs from the default read back below.
            var explorer = new Explorer { Document = document, AutoZoom = false, AutoHighlight = true };

            ElectricExplorerSettings.SaveStateToSettings(explorer, document.Settings, Settings.Dependency.CurrentUser);

            // The default passed in is true, so false can only come from the saved row.
            Assert.False(document.Settings.ReadBoolean("ElectricExplorer", "Auto_Zoom", Settings.Dependency.CurrentUser, true));
        }
    }
}
