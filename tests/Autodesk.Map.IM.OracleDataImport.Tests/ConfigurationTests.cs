/*
 * Drives the migration configuration window without showing it, against three SQLite files: a
 * system database; a target document holding the import's TB_MIG tables, a PIPE table and a
 * MATERIAL_TBD domain; and a source with LEITUNG, an empty table and a WERKSTOFF domain. The
 * constructor creates a DocumentImplementation through its non-public constructor and fills its
 * connection, tools and settings fields by reflection. Open builds a MigrationManager without
 * running its constructor, adds configuration FIRST and runs the window's Shown handler. Tests
 * select list items, invoke the window's private handlers and read back the rows stored in the
 * target.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Xunit;
using Connection = Autodesk.Map.IM.Data.Provider.Connection;

namespace Autodesk.Map.IM.OracleDataImport.Tests
{
    /// <summary>
    /// The configuration window as the migration window opens it: on a target document with the
    /// import's tables and a source database, both SQLite files the test makes.
    /// </summary>
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// Overrides that keep the application from logging out of the system connection and from
        /// showing message boxes during the tests.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }

            public override void MessageBox(string prompt)
            {
            }
        }

        /// <summary>
        /// Each test instance gets three new files: the target document, the system database and
        /// the source; Dispose deletes all three.
        /// </summary>
        private readonly SqliteFile targetFile = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SqliteFile sourceFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TBConnection target;
        /// <summary>
        /// A plain connection to the source, not a document connection.
        /// </summary>
        private readonly Connection source;
        private readonly ConnectionTools targetTools;
        private readonly ConnectionTools sourceTools;
        /// <summary>
        /// The document the migration manager works on, assembled by reflection in the constructor.
        /// </summary>
        private readonly DocumentImplementation document;

        static ConfigurationTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ConfigurationTests()
        {
            sysConnection = new SysConnection(sysFile);
            // The target document uses the system connection made above; Dispose closes the target
            // before the system connection.
            target = new TBConnection(targetFile, sysConnection);
            target.OpenSimple();
            targetTools = new ConnectionTools(target);
            // OpenSimple leaves the version list unset, so a Versions over the target is written
            // into the private field.
            typeof(TBConnection).GetField("_versions", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, new Versions(target));
            // the import's tables and the version entry of its data model extension
            targetTools.Execute("create table TB_VERSION (ID integer primary key, VERSION_NUMBER varchar(20), VERSION_DATE date, DATA_MODEL_CODE varchar(20), MODULE_NAME varchar(100), CAPTION varchar(100), MIN_VERSION varchar(20), MIN_VERSION_REASON varchar(200))");
            // One version row for the import's data model extension.
            targetTools.Execute("insert into TB_VERSION (ID, VERSION_NUMBER, DATA_MODEL_CODE, MODULE_NAME, CAPTION) values (1, '1', '2.18.0', 'OracleDataImport', 'Oracle data import')");
            // the document's information table, without a default coordinate system
            targetTools.Execute("create table TB_INFO (ID integer primary key, PARAM varchar(100), VALUE_CHAR varchar(4000), VALUE_NUMBER number, COMMENTARY varchar(4000))");
            // the document settings, which hold the auto-link's load method
            targetTools.Execute("create table TB_SETTINGS (ID integer primary key, ITEMKEY varchar(200), ITEMTHEMA varchar(200), ITEMVALUE varchar(200), MACHINE_ID varchar(200), USER_ID varchar(200))");
            // The configuration table; Open's Add writes FIRST here, and the closing test reads
            // the new name back from it.
            targetTools.Execute("create table TB_MIG_CONFIG (ID integer primary key, NAME varchar(100), CREATED_FROM varchar(100), TRANSFORMGEOMETRIES integer)");
            targetTools.Execute("create table TB_MIG_MAPPING_TABLE (ID integer primary key, SEQ integer, CONFIG_ID integer, SOURCE_TABLE_NAME varchar(30), TARGET_TABLE_NAME varchar(30), ACTIVE integer, USE_LOADER integer, USE_DISTINCT integer, USE_UPDATE integer, USE_API integer, FILTER varchar(4000), UPDATE_FILTER varchar(4000), COMPLETE_DEFINED integer, COMMENTARY varchar(4000))");
            targetTools.Execute("create table TB_MIG_MAPPING_COLUMN (ID integer primary key, TABLE_ID integer, SEQ integer, SOURCE_COLUMN_VALUE varchar(4000), TARGET_COLUMN_NAME varchar(30), TARGET_TMP_COLUMN_NAME varchar(30), DOMAIN_MAPPING_ID integer, POST_SQL varchar(4000), CONFIG_ID integer, ACTIVE integer, COMMENTARY varchar(4000))");
            targetTools.Execute("create table TB_MIG_MAPPING_DOMAIN (ID integer primary key, SEQ integer, CONFIG_ID integer, SOURCE_TABLE_NAME varchar(30), TARGET_TABLE_NAME varchar(30), SOURCE_KEY_COLUMN_NAME varchar(30), TARGET_KEY_COLUMN_NAME varchar(30), SOURCE_CAPTION_COLUMN_NAME varchar(30), TARGET_CAPTION_COLUMN_NAME varchar(30), SOURCE_KEY_COLUMN_TYPE varchar(30), TARGET_KEY_COLUMN_TYPE varchar(30), COMPLETE_DEFINED integer)");
            targetTools.Execute("create table TB_MIG_MAPPING_DOMAIN_ENTRY (ID integer primary key, TABLE_ID integer, SEQ integer, CONFIG_ID integer, KEY_NUMERIC_OLD integer, KEY_VARCHAR_OLD varchar(100), KEY_NUMERIC_NEW integer, KEY_VARCHAR_NEW varchar(100))");
            // The pre- and post-SQL tables share one layout: parts of a text ordered by SEQ within
            // a CONFIG_ID.
            foreach (var table in new[] { "TB_MIG_PRE_SQL", "TB_MIG_POST_SQL" })
                targetTools.Execute("create table " + table + " (ID integer primary key, SEQ integer, CONFIG_ID integer, SQL_TEXT varchar(4000))");
            targetTools.Execute("create table TB_MIG_PARAMETER (ID integer primary key, NAME varchar(100), VALUE varchar(4000), CONFIG_ID integer)");
            // the target's feature table and domain
            targetTools.Execute("create table PIPE (FID integer, MATERIAL integer, LABEL varchar(50))");
            targetTools.Execute("create table MATERIAL_TBD (ID integer primary key, VALUE varchar(50))");
            // Target keys 1 and 2, whose captions match the source's STEEL and CAST IRON except
            // for case.
            targetTools.Execute("insert into MATERIAL_TBD (ID, VALUE) values (1, 'Steel')");
            targetTools.Execute("insert into MATERIAL_TBD (ID, VALUE) values (2, 'Cast iron')");

            source = new Connection(sourceFile);
            // Opened fully, unlike the target, because it is the database the window analyses and
            // lists.
            source.Open();
            sourceTools = new ConnectionTools(source);
            // One row, so LEITUNG counts as a non-empty table; UNUSED has no column of that name
            // in PIPE.
            sourceTools.Execute("create table LEITUNG (FID integer, MATERIAL integer, LABEL varchar(50), UNUSED varchar(10))");
            sourceTools.Execute("insert into LEITUNG (FID, MATERIAL, LABEL) values (1, 10, 'a')");
            // No rows, so once the source is analysed the table is listed as EmptyNotLinked.
            sourceTools.Execute("create table EMPTY_TABLE (ID integer)");
            sourceTools.Execute("create table WERKSTOFF (ID integer primary key, VALUE varchar(50))");
            sourceTools.Execute("insert into WERKSTOFF (ID, VALUE) values (10, 'STEEL')");
            sourceTools.Execute("insert into WERKSTOFF (ID, VALUE) values (11, 'CAST IRON')");

            // DocumentImplementation has a non-public constructor taking the application's
            // Documents, which a new TestApplication supplies.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", target);
            Set("mConnectionTools", targetTools);
            // Settings over the target for user "user", kept in the TB_SETTINGS table created
            // above.
            Set("mSettings", new Settings.Database((Connection)target, "user"));
        }

        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// GetProperty is called without binding flags, so only public properties are found.
        /// </summary>
        private static void SetProperty(MigrationManager manager, string name, object value)
        {
            typeof(MigrationManager).GetProperty(name).SetValue(manager, value);
        }

        public void Dispose()
        {
            // The source is closed first, then the target and the system connection; the pools are
            // cleared before the files are deleted, because a pooled handle could keep a file
            // open.
            source.Close();
            target.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(sourceFile.FileName);
            File.Delete(targetFile.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Reads a private field of the window; the cast throws if the field is not of type T.
        /// </summary>
        private static T Field<T>(Configuration window, string name)
        {
            return (T)typeof(Configuration).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        /// <summary>
        /// Invokes a private event handler with a null sender and EventArgs.Empty, as a click
        /// would.
        /// </summary>
        private static void Click(Configuration window, string handler)
        {
            typeof(Configuration).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
        }

        private static void Select(ListView list, string value)
        {
            // the list's window, as it has once its tab is shown
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            // Clears the selection, then selects every item whose Value equals the given text; if
            // no item matches, nothing stays selected.
            list.SelectedItems.Clear();
            foreach (ColoredListItem item in list.Items)
                if (item.Value == value)
                    item.Selected = true;
        }

        /// <summary>
        /// Opens the window on a new configuration as the migration window's Add button does.
        /// </summary>
        private Configuration Open(out ConfigItem item)
        {
            // The manager's constructor also makes the Oracle array inserter of the migration run,
            // which the SQLite layer has not; the window needs only its documents and configurations.
            var manager = (MigrationManager)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MigrationManager));
            // Only the four properties the window uses are set; ConfigItems is given the manager
            // it belongs to.
            SetProperty(manager, "TargetDocument", document);
            SetProperty(manager, "SourceConnection", source);
            SetProperty(manager, "SourceConnectionTools", sourceTools);
            SetProperty(manager, "ConfigItems", new ConfigItems(manager));
            // Adds configuration FIRST through the manager's list; the window then edits this
            // item.
            item = manager.ConfigItems.Add("FIRST");
            var window = new Configuration(manager, item, true);
            // What the window does once shown (the form's own Shown handler): the source is
            // analysed and the table lists are filled. Show itself is not called: the application
            // would first place the window from the positions stored in its system database.
            window.CreateControl();
            // The Shown handler is private and is invoked by reflection with a null sender.
            typeof(Configuration).GetMethod("Configuration_Shown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
            return window;
        }

        [Fact]
        public void TheWindowShowsTheTablesOfBothDatabasesAndSavesTheConfigurationsName()
        {
            // The using block disposes the window after its closing handler has stored the name.
            using (var window = Open(out var item))
            {
                var sourceTables = Field<ListView>(window, "listViewSourceTable");
                // LEITUNG has a row and no link yet, so its state is NotLinked.
                Assert.Contains(sourceTables.Items.Cast<ColoredListItem>(), i => i.Value == "LEITUNG" && i.State == ItemState.NotLinked);
                // an empty source table is told apart once the window has analysed the source
                Assert.Contains(sourceTables.Items.Cast<ColoredListItem>(), i => i.Value == "EMPTY_TABLE" && i.State == ItemState.EmptyNotLinked);
                // The target list shows the target document's tables, PIPE among them.
                Assert.Contains(Field<ListView>(window, "listViewTargetTable").Items.Cast<ColoredListItem>(), i => i.Value == "PIPE");

                // The new name is typed into the text box that the closing handler reads.
                Field<System.Windows.Forms.TextBox>(window, "textBoxMappingName").Text = "RENAMED";
                // the window's own closing handler, which stores the edited name
                typeof(Configuration).GetMethod("Configuration_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, new FormClosingEventArgs(CloseReason.UserClosing, false) });
            }
            // After the window is disposed, the configuration row holds the edited name.
            Assert.Equal("RENAMED", targetTools.StrValue("select NAME from TB_MIG_CONFIG"));
        }

        [Fact]
        public void LinkingTablesAndTheirSameNamedColumnsStoresTheMappings()
        {
            using (var window = Open(out var item))
            {
                // Reading Handle makes each list's window exist, as it would once its tab is
                // shown; otherwise Handle would still be zero.
                foreach (var list in new[] { "listLinkedTables", "listViewSourceColumn", "listViewTargetColumn" })
                    Assert.NotEqual(IntPtr.Zero, Field<ListView>(window, list).Handle);
                Select(Field<ListView>(window, "listViewSourceTable"), "LEITUNG");
                Select(Field<ListView>(window, "listViewTargetTable"), "PIPE");
                // Links the selected pair, which must store exactly one mapping row for LEITUNG to
                // PIPE.
                Click(window, "buttonLinkTables_Click");
                Assert.Equal(1, targetTools.LngValue("select count(*) from TB_MIG_MAPPING_TABLE where SOURCE_TABLE_NAME='LEITUNG' and TARGET_TABLE_NAME='PIPE'"));

                // the new link is selected, and the same-name columns of its tables are linked
                Assert.Single(Field<ListView>(window, "listLinkedTables").SelectedItems);
                // Invoked with false on the selected link; FID, LABEL and MATERIAL are stored in
                // name order, and UNUSED is left out.
                typeof(Configuration).GetMethod("AutoLinkColumnsSameName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { false });
                Assert.Equal(new[] { "FID", "LABEL", "MATERIAL" }, Column("select TARGET_COLUMN_NAME from TB_MIG_MAPPING_COLUMN order by TARGET_COLUMN_NAME"));
                window.Close();
            }
        }

        [Fact]
        public void LinkedDomainTablesAutoLinkTheirValuesByCaption()
        {
            using (var window = Open(out var item))
            {
                // The domain lists get their handles in the same way as the table lists.
                foreach (var list in new[] { "listLinkedDomainTables", "listViewSourceDomainItem", "listViewTargetDomainItem" })
                    Assert.NotEqual(IntPtr.Zero, Field<ListView>(window, list).Handle);
                Select(Field<ListView>(window, "listViewSourceDomainTable"), "WERKSTOFF");
                Select(Field<ListView>(window, "listViewTargetDomainTable"), "MATERIAL_TBD");
                Click(window, "buttonLinkDomains_Click");
                // WERKSTOFF's key column is ID, and the target key type is recorded as NUMBER.
                Assert.Equal("ID", targetTools.StrValue("select SOURCE_KEY_COLUMN_NAME from TB_MIG_MAPPING_DOMAIN"));
                Assert.Equal("NUMBER", targetTools.StrValue("select TARGET_KEY_COLUMN_TYPE from TB_MIG_MAPPING_DOMAIN"));

                // Pairs the values by caption: STEEL with Steel and CAST IRON with Cast iron,
                // regardless of case, as these rows show.
                Click(window, "buttonAutoLinkDomanValues_Click");
                // SQLite's || joins the old and new keys as text; for example, 10 and 1 give
                // "10:1".
                Assert.Equal(new[] { "10:1", "11:2" }, Column("select KEY_NUMERIC_OLD || ':' || KEY_NUMERIC_NEW from TB_MIG_MAPPING_DOMAIN_ENTRY order by KEY_NUMERIC_OLD"));
                // With both source values linked, the domain is marked complete with 1.
                Assert.Equal(1, targetTools.LngValue("select COMPLETE_DEFINED from TB_MIG_MAPPING_DOMAIN"));
                window.Close();
            }
        }

        [Fact]
        public void UnlinkingTheNullEntryOfATextKeyedDomainKeepsItsOtherLinks()
        {
            // FARBE has a text key, so its links are stored in KEY_VARCHAR_OLD; its items are
            // listed as "code - value", with a NULL item as well.
            sourceTools.Execute("create table FARBE (CODE varchar(10) primary key, VALUE varchar(50))");
            sourceTools.Execute("insert into FARBE (CODE, VALUE) values ('S', 'STEEL')");
            using (var window = Open(out var item))
            {
                foreach (var list in new[] { "listLinkedDomainTables", "listViewSourceDomainItem", "listViewTargetDomainItem" })
                    Assert.NotEqual(IntPtr.Zero, Field<ListView>(window, list).Handle);
                Select(Field<ListView>(window, "listViewSourceDomainTable"), "FARBE");
                Select(Field<ListView>(window, "listViewTargetDomainTable"), "MATERIAL_TBD");
                Click(window, "buttonLinkDomains_Click");
                // The NULL item and "S - STEEL" are each linked to target 1, which gives two entry
                // rows.
                foreach (var source in new[] { "NULL", "S - STEEL" })
                {
                    Select(Field<ListView>(window, "listViewSourceDomainItem"), source);
                    Select(Field<ListView>(window, "listViewTargetDomainItem"), "1 - Steel");
                    Click(window, "buttonLinkDomainValues_Click");
                }
                Assert.Equal(2, targetTools.LngValue("select count(*) from TB_MIG_MAPPING_DOMAIN_ENTRY"));

                // Selecting the NULL pair again and unlinking it must remove only that row.
                Select(Field<ListView>(window, "listViewSourceDomainItem"), "NULL");
                Select(Field<ListView>(window, "listViewTargetDomainItem"), "1 - Steel");
                Click(window, "buttonUnlinkDomainValuesTop_Click");
                // Only the S link is left.
                Assert.Equal(new[] { "S" }, Column("select KEY_VARCHAR_OLD from TB_MIG_MAPPING_DOMAIN_ENTRY"));
                window.Close();
            }
        }

        [Fact]
        public void ThePreSqlWindowShowsTheStoredTextAndStoresTheEditedOneAnew()
        {
            // Two parts of configuration 5, stored out of ID order; read in SEQ order they give
            // "delete from PIPE " followed by "where 1=1".
            targetTools.Execute("insert into TB_MIG_PRE_SQL (ID, SEQ, CONFIG_ID, SQL_TEXT) values (1, 2, 5, 'where 1=1')");
            targetTools.Execute("insert into TB_MIG_PRE_SQL (ID, SEQ, CONFIG_ID, SQL_TEXT) values (2, 1, 5, 'delete from PIPE ')");
            using (var form = new PrePostSqlForm(document.ApplicationObject))
            {
                form.Init("TB_MIG_PRE_SQL", target, 5);
                // Init joins the parts by SEQ into one text: "delete from PIPE where 1=1".
                Assert.Equal("delete from PIPE where 1=1", form.textBoxSql.Text);

                form.textBoxSql.Text = "delete from PIPE";
                // Save replaces the stored parts of configuration 5, which leaves one row holding
                // the edited text.
                form.Save();
            }
            Assert.Equal(new[] { "delete from PIPE" }, Column("select SQL_TEXT from TB_MIG_PRE_SQL where CONFIG_ID=5"));
        }

        [Fact]
        public void TheSourcePasswordIsStoredEncryptedAndOfferedAgain()
        {
            // the system database's document list, empty here, as the migration window lists it
            typeof(SysConnection).GetField("documents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new Data.Sys.Documents(sysConnection));
            // The application object's connection is pointed at the system database.
            typeof(ApplicationImpl).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document.ApplicationObject, sysConnection);
            // Made on the target before DoShow runs; the password is then stored in TB_SETTINGS.
            Autodesk.Map.IM.Data.DAL.Factory.GetInstance(target).CreateStructureSupport(target).CreateSequence("TB_SETTINGS_S1", 1);
            var offered = new System.Collections.Generic.List<string>();
            // A WinForms Timer ticks on the UI thread while DoShow's modal dialog is open, and so
            // it acts as the user.
            using (var user = new Timer { Interval = 100 })
            {
                // the user enters an Oracle user's login, which fails to connect here, cancels the
                // dialog when it comes again, then opens the window once more
                user.Tick += (sender, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<DocumentSelectionDialog>().FirstOrDefault();
                    // Ticks that come before the dialog opens, or while it is hidden, do nothing.
                    if (dialog == null || !dialog.Visible)
                        return;
                    // Records the password the dialog offers: empty at first, then the stored one.
                    offered.Add(dialog.textBoxPassword.Text);
                    dialog.textBoxPassword.Text = "tiger";
                    // The first dialog is answered OK with "tiger", and its connection fails; each
                    // later dialog is cancelled.
                    dialog.DialogResult = offered.Count == 1 ? DialogResult.OK : DialogResult.Cancel;
                };
                user.Start();
                // First run: "" is offered, login fails, and the dialog comes again offering
                // "tiger"; second run: "tiger" is offered once more.
                new MigrationForm(document).DoShow();
                new MigrationForm(document).DoShow();
            }
            // The trace above gives exactly these three offers, in this order.
            Assert.Equal(new[] { "", "tiger", "tiger" }, offered);
            // The stored value differs from the plain text that was entered.
            Assert.NotEqual("tiger", targetTools.StrValue("select ITEMVALUE from TB_SETTINGS where ITEMKEY='SOURCEPASSWORD'"));
        }

        /// <summary>
        /// Reads the first column of every row as text, in query order, through a RecordReader on
        /// the target.
        /// </summary>
        private string[] Column(string sql)
        {
            var values = new System.Collections.Generic.List<string>();
            var reader = new RecordReader(target);
            reader.Open(sql);
            while (reader.Read())
                values.Add(reader.StrValue(0));
            // The reader is closed once all rows have been read, before the array is returned.
            reader.Close();
            return values.ToArray();
        }
    }
}
