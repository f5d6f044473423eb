/*
 * Creates a one-form SQLite model, PIPE with a single text box control, and runs the .resx export
 * into a fresh temp folder. Each test then alters rows, runs the import from that folder and
 * checks what came back. The export writes one file per form, named after the form, and the import
 * reads captions and geometry from it into the same rows. Dispose closes the connections and
 * clears the SQLite pool, then deletes both database files and the folder recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// The forms' layouts written out as one .resx file a form (for a form designer or a translator) and read back:
    /// captions, and positions and sizes snapped to the form grid.
    /// </summary>
    public class DialogResXTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        /// <summary>
        /// The trailing separator lets tests build paths by concatenation, as in folder +
        /// "PIPE.resx".
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static DialogResXTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DialogResXTests()
        {
            // Created up front so that Dispose's recursive Directory.Delete, which throws for a
            // missing folder, always has something to remove.
            Directory.CreateDirectory(folder);
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // A dialog table with only a name, a caption, tab names and a default size, which is
            // enough for this one form.
            Table(schema, "TB_GN_DIALOG", new[] { "DIALOGNAME", "CAPTION", "REGISTERNAMES" }, new[] { "DEFAULTHEIGHT", "DEFAULTWIDTH" });
            Table(schema, "TB_GN_CONTROL", new[] { "NAME", "CAPTION", "CLASSNAMESPACE", "CLASSNAME" },
                new[] { "DIALOG_ID", "TABID", "BASEVISIBILITY", "LEFT", "TOP", "WIDTH", "HEIGHT" });
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, CAPTION, REGISTERNAMES, DEFAULTHEIGHT, DEFAULTWIDTH) values (5, 'PIPE', 'Pipe', 'General', 300, 400)");
            // Left 47, top 40 and width 44 are all off the grid the import snaps to, while height
            // 20 is already on it.
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME, CAPTION, CLASSNAMESPACE, CLASSNAME, TABID, BASEVISIBILITY, LEFT, TOP, WIDTH, HEIGHT) " +
                    "values (10, 5, 'LENGTH', 'Length', 'Autodesk.Map.IM.Forms.DialogControls', 'TextBox', 0, 1, 47, 40, 44, 20)");
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Same table builder as in the dialog manager tests: ID is the sole key, followed by
        /// Varchar2 text columns of size 100 and Number columns.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns)
        {
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        private object Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
                return command.ExecuteScalar();
        }

        [Fact]
        public void AnExportedFormComesBackWithItsCaptionsOnTheFormGrid()
        {
            // The export writes PIPE.resx into the folder, and the file names the control's type
            // as the assembly-qualified name of ResX.TextBox.
            new DialogResXExport(connection) { OutputDirectory = folder }.Run();
            string written = File.ReadAllText(folder + "PIPE.resx");
            Assert.Contains(typeof(ResX.TextBox).AssemblyQualifiedName, written);

            // The caption is changed after the export, so only the import can bring 'Length' back.
            Execute("update TB_GN_CONTROL set CAPTION = 'changed' where ID = 10");
            new DialogResXImport(connection) { InputDirectory = folder }.Run();

            Assert.Equal("Length", Scalar("select CAPTION from TB_GN_CONTROL where ID = 10"));
            // left to tens (47 -> 50), top to the 28-point rows from 5 (40 -> 33), width to tens (44 -> 40)
            Assert.Equal(50L, Convert.ToInt64(Scalar("select LEFT from TB_GN_CONTROL where ID = 10")));
            // 40 falls between 33 and 61, which are the rows 5 + 28 and 5 + 2 × 28, and it comes
            // back as 33.
            Assert.Equal(33L, Convert.ToInt64(Scalar("select TOP from TB_GN_CONTROL where ID = 10")));
            Assert.Equal(40L, Convert.ToInt64(Scalar("select WIDTH from TB_GN_CONTROL where ID = 10")));
            // Height 20 comes back unchanged.
            Assert.Equal(20L, Convert.ToInt64(Scalar("select HEIGHT from TB_GN_CONTROL where ID = 10")));
        }

        [Fact]
        public void CaptionsWithMarkupCharactersAndATabWithoutANameComeBackFromTheFile()
        {
            // Captions with &, < and >, which the resx XML has to escape on export and unescape on
            // import.
            Execute("update TB_GN_DIALOG set CAPTION = 'Pipe & <Duct>' where ID = 5");
            Execute("update TB_GN_CONTROL set CAPTION = 'Length & Width' where ID = 10");
            // REGISTERNAMES names one tab, a control sits on the second
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME, CAPTION, CLASSNAMESPACE, CLASSNAME, TABID, BASEVISIBILITY, LEFT, TOP, WIDTH, HEIGHT) " +
                    "values (11, 5, 'OWNER', 'Owner', 'Autodesk.Map.IM.Forms.DialogControls', 'TextBox', 2, 1, 50, 33, 40, 20)");
            // The export now covers a dialog caption with markup, two controls, and a control on a
            // tab that has no entry in REGISTERNAMES.
            new DialogResXExport(connection) { OutputDirectory = folder }.Run();
            // a translator's own entry without an object part
            File.WriteAllText(folder + "PIPE.resx", File.ReadAllText(folder + "PIPE.resx").Replace("</root>", " <data name=\"Remark\"><value>x</value></data>\n</root>"));

            // Both captions are changed after the export, so the asserts show the import restored
            // them even though the file also holds the added Remark entry.
            Execute("update TB_GN_DIALOG set CAPTION = 'changed' where ID = 5");
            Execute("update TB_GN_CONTROL set CAPTION = 'changed' where ID = 10");
            new DialogResXImport(connection) { InputDirectory = folder }.Run();

            Assert.Equal("Pipe & <Duct>", Scalar("select CAPTION from TB_GN_DIALOG where ID = 5"));
            Assert.Equal("Length & Width", Scalar("select CAPTION from TB_GN_CONTROL where ID = 10"));
        }
    }
}
