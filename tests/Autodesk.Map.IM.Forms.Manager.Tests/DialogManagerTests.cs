/*
 * Builds a throwaway SQLite model with only the form tables and drives the dialog manager's export
 * of a form to XML and its import back. The tables are seeded with two layouts of one form and a
 * second form. The constructor opens the connection, creates and fills the tables, then uses
 * reflection to place a dialog list in the connection and a document holding that connection, so
 * the manager sees the state it would get from the application. Each test exports a form to a temp
 * file, changes or deletes rows, imports the file and checks the rows with plain SQL. Dispose
 * closes both connections, clears the SQLite pool so the files can be deleted, and removes all
 * three files.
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
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Manager.Tests
{
    /// <summary>
    /// The form manager's export of a form to a file and its import back (what the forms designer keeps
    /// its backup with), on an SQLite file holding the form tables.
    /// </summary>
    public class DialogManagerTests : IDisposable
    {
        /// <summary>
        /// A fresh model file for each test, since xUnit constructs the class anew for every test
        /// method; the system file next to it backs the system connection.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        /// <summary>
        /// A GUID-named XML path in the temp folder, so runs never share an export file; the file
        /// only exists once a test has exported to it.
        /// </summary>
        private readonly string xmlFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DialogManager manager;

        static DialogManagerTests()
        {
            // Only sets the product when none has been chosen yet, so a product set earlier in the
            // same process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            // the build folder, with the SQLite data access plug-in's tbp
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DialogManagerTests()
        {
            // The system connection is made first because the model connection takes it in its
            // constructor.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // Opened before CreateFormTables, which reads the schema and runs its inserts through
            // this connection.
            connection.OpenSimple();
            CreateFormTables();
            // the dialog list, as the connection's meta table load (which needs a whole model) makes it
            typeof(TBConnection).GetField("_dialogList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Doc.Forms.DialogList(connection));
            // a document as the application's document list makes it (its constructor is the forms framework's own)
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null }, null);
            // the document's connection, as its Connect sets it from the workspace
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            // The manager is made last, once the document it is given already holds the opened
            // connection and its dialog list.
            manager = new DialogManager(document);
        }

        public void Dispose()
        {
            // Both connections are closed before the pool is cleared; pooled SQLite handles would
            // otherwise keep the files open, and the deletes below could fail.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
            // File.Delete does not throw for a missing file, so a test that failed before
            // exporting still disposes cleanly.
            File.Delete(xmlFile);
        }

        // the columns the document's dialog list reads
        private static readonly string[] DialogTextColumns =
        {
            "DIALOGNAME", "TABLENAME", "KEYCOLUMNNAME", "CAPTION", "REGISTERNAMES", "TABGROUPSUSPEND", "MASTER_FIELDNAME",
            "DETAIL_FIELDNAME", "DEFAULTORDERBY", "HELPFILENAME", "HELPCONTEXT", "HELPURL", "LANGUAGE_GROUP", "CAPTION_LID", "DIALOGLAYOUTNAME",
        };

        /// <summary>
        /// Number columns of TB_GN_DIALOG; together with the text columns they make up the dialog
        /// table the dialog list reads.
        /// </summary>
        private static readonly string[] DialogNumberColumns =
        {
            "TOOLBAR_ID", "DEFAULTHEIGHT", "DEFAULTWIDTH", "DEFAULTLEFT", "DEFAULTTOP", "DEFAULTTAB", "DEFAULTISDOCKED", "DETAILHEIGHT",
            "AUTOTABORDER", "AUTOGRIDORDER", "DEFAULTMODE", "DEFAULTTABSVISIBLE", "STARTMODE",
        };

        /// <summary>
        /// Creates the three form tables and the control sequence, then seeds PIPE as two rows and
        /// VALVE as one. PIPE is ID 5 with no layout name and ID 6 with layout 'Short'; VALVE is ID
        /// 7. Each dialog gets one control (IDs 10, 11 and 12) linked to it by DIALOG_ID.
        /// </summary>
        private void CreateFormTables()
        {
            ISchemaInfo schema = connection.GetSchemaInfo();
            Table(schema, "TB_GN_DIALOG", DialogTextColumns, DialogNumberColumns);
            Table(schema, "TB_GN_CONTROL", new[] { "NAME", "SCRIPT_ID" }, new[] { "DIALOG_ID" });
            Table(schema, "TB_GN_DIALOG_DETAIL", new[] { "DETAIL_DIALOG_NAME" }, new[] { "MASTER_DIALOG_ID" });
            // The control sequence is created through the provider factory's structure support for
            // this connection, not by plain SQL.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_GN_CONTROL_S1", 500);

            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION) values (5, 'PIPE', 'PIPE', 'Pipe')");
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION, DIALOGLAYOUTNAME) values (6, 'PIPE', 'PIPE', 'Pipe (short)', 'Short')");
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME) values (7, 'VALVE', 'VALVE')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (10, 5, 'LENGTH')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (11, 6, 'NAME')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (12, 7, 'TYPE')");
        }

        /// <summary>
        /// ID is the only primary-key attribute, under a constraint named after the table plus _PK.
        /// Text columns are Varchar2 with 100 as their size, and number columns take the same type
        /// arguments as ID, in the order given.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns)
        {
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Runs one statement on the model connection and disposes the command right after.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Callers pass counts through Convert.ToInt64 rather than casting them, so the assertions
        /// don't depend on the boxed numeric type of the result.
        /// </summary>
        private object Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
                return command.ExecuteScalar();
        }

        [Fact]
        public void ExportedFormComesBackFromItsFileWithEveryLayout()
        {
            // Exports both PIPE rows, IDs 5 and 6, to the file by form name.
            manager.ExportDialog(xmlFile, "PIPE");
            // Controls are deleted before their dialogs, so no control is left pointing at a
            // dialog that no longer exists.
            Execute("delete from TB_GN_CONTROL where DIALOG_ID in (5, 6)");
            Execute("delete from TB_GN_DIALOG where DIALOGNAME = 'PIPE'");
            // Reset after the direct SQL deletes, so the list no longer holds what it read before
            // the rows were removed.
            connection.DialogList.Reset();

            manager.ImportDialog(xmlFile);

            // both layouts, with their controls; the other form was not in the file
            Assert.Equal("Pipe", Scalar("select CAPTION from TB_GN_DIALOG where DIALOGNAME = 'PIPE' and DIALOGLAYOUTNAME is null"));
            Assert.Equal("Pipe (short)", Scalar("select CAPTION from TB_GN_DIALOG where DIALOGLAYOUTNAME = 'Short'"));
            // Three rows: the two PIPE layouts brought back, plus VALVE, which was never deleted
            // and is not duplicated.
            Assert.Equal(3L, Convert.ToInt64(Scalar("select count(*) from TB_GN_DIALOG")));
            // The control is joined back through DIALOG_ID, so it must point at whatever ID the
            // reimported default layout received.
            Assert.Equal("LENGTH", Scalar("select c.NAME from TB_GN_CONTROL c join TB_GN_DIALOG d on c.DIALOG_ID = d.ID where d.DIALOGNAME = 'PIPE' and d.DIALOGLAYOUTNAME is null"));
            // The dialog list groups both layouts under the one name PIPE.
            Assert.Equal(2, connection.DialogList["PIPE"].Count);
        }

        [Fact]
        public void ImportFromTheFileReplacesTheFormStillThereUnderItsId()
        {
            manager.ExportDialog(xmlFile, "VALVE");
            // Changes the exported form's only control in place; its dialog row stays where it is.
            Execute("update TB_GN_CONTROL set NAME = 'CHANGED' where ID = 12");

            manager.ImportDialog(xmlFile);

            // Still one VALVE row, so the import replaced the existing form instead of adding a
            // copy of it.
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from TB_GN_DIALOG where DIALOGNAME = 'VALVE'")));
            // The control under dialog 7 carries the exported name again, so the form kept its ID
            // through the import.
            Assert.Equal("TYPE", Scalar("select NAME from TB_GN_CONTROL where DIALOG_ID = 7"));
        }
    }
}
