/*
 * Builds a WATER document over two new SQLite files, loads the one document plug-in that the
 * utilities' plug-in file declares, and checks that TBDIGITIZEUTILITY can be created for WATER
 * after OnLoad but not after OnUnload. The constructor creates the TB_UTIL and TB_UTIL_DICTIONARY
 * tables. It then uses reflection to set the connection's private utilities list and the
 * document's private name and connection, so the plug-in sees a named document on an open
 * connection. A DefaultCommandRegistry is registered as an application service before OnLoad, and
 * both asserts query that same registry instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Utilities.App.PlugIns;
using Xunit;

namespace Autodesk.Map.IM.Utilities.App.Tests
{
    /// <summary>
    /// The utilities' document plug-in joins a document through the part's plug-in file: while the document is
    /// loaded it offers the utility digitize command for that document, and takes it back on unload.
    /// </summary>
    public class UtilityDocumentPlugInTests : IDisposable
    {
        /// <summary>
        /// Application whose Connection is whatever the test puts in Login. Its logout does
        /// nothing, so no system login has to be torn down.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public SysConnection Login;
            public override SysConnection Connection => Login;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Supplies the Documents list that the document is constructed with and the Services that
        /// the command registry is registered in.
        /// </summary>
        private readonly TestApplication application = new TestApplication();
        /// <summary>
        /// The model database. It and the system database below are new files for each test and are
        /// deleted in Dispose.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TBConnection connection;
        private readonly DocumentImplementation document;

        static UtilityDocumentPlugInTests()
        {
            // Plug-in files are looked up in the build output folder, where the test's .tbp files
            // are copied.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public UtilityDocumentPlugInTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // The connection must be open before GetSchemaInfo, because the tables below are
            // created through it.
            connection.OpenSimple();
            // a model with the utility tables and no utility yet
            ISchemaInfo schema = connection.GetSchemaInfo();
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_UTIL_DICTIONARY", new[] { "GEOMETRY_TYPE" }, new[] { "UTIL_ID", "F_CLASS_ID_ATTR", "MAX_CONNECTED" });
            // Replaces the connection's private _utilities list with a new instance of the field's
            // own declared type. That instance is built through a non-public constructor that
            // takes this connection, after both utility tables exist.
            var utilities = typeof(TBConnection).GetField("_utilities", BindingFlags.NonPublic | BindingFlags.Instance);
            utilities.SetValue(connection, Activator.CreateInstance(utilities.FieldType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
            // a document as the application's document list makes it (its constructor is the forms framework's own)
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            // "WATER" is the document name that the command lookups at the end of the test pass to
            // the registry.
            typeof(DocumentImplementation).GetField("mName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, "WATER");
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        public void Dispose()
        {
            // Both connections are disposed and the SQLite pools cleared before the deletes,
            // because pooled handles would otherwise keep the files open.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Creates a table with a non-null ID key of type Number(10,0) and a primary key named name
        /// + "_PK". Nullable Varchar2(100) text columns follow, then nullable Number(10,0) columns,
        /// in the order given. For example, TB_UTIL gets ID, NAME, F_CLASS_ID_POINT,
        /// F_CLASS_ID_LINE, TOPOLOGY_ID and MAIN_UTIL_ID.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns)
        {
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        [Fact]
        public void ThePlugInFileJoinsTheDocumentAndOffersTheDigitizeCommandWhileLoaded()
        {
            // Single throws unless the plug-in file declares exactly one document plug-in. IsType
            // then requires the created instance to be a UtilityDocumentPlugIn.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Utilities.App.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            var plugIn = Assert.IsType<UtilityDocumentPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            // The plug-in is initialised on the document before OnLoad; the third argument is
            // null.
            plugIn.PlugInInit(document, nameof(UtilityDocumentPlugIn), null);
            // the login's document list, which the command registry follows for renames (none here)
            application.Login = sysConnection;
            typeof(SysConnection).GetField("documents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new Data.Sys.Documents(sysConnection));
            var registry = new DefaultCommandRegistry(application);
            // The registry becomes a service of the same application that owns the document list,
            // before OnLoad runs.
            application.Services.RegisterService(registry, true, false);

            plugIn.OnLoad(document, EventArgs.Empty);
            // The out executable is discarded; only whether the command can be created for WATER
            // matters.
            Assert.True(registry.CreateCommandExecutable("TBDIGITIZEUTILITY", "WATER", out _));

            plugIn.OnUnload(document, EventArgs.Empty);
            // The same request now fails, so OnUnload removed the command that OnLoad made
            // available for this document.
            Assert.False(registry.CreateCommandExecutable("TBDIGITIZEUTILITY", "WATER", out _));
        }
    }
}
