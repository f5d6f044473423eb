/*
 * Round-trips rows of a small SQLite table through the XML exporter and reader, and checks error
 * cases of the table handler, the exporter and the naming conflict dialog. Each test instance gets
 * a new database file from the constructor. The file holds a PIPE table with ID and NAME and two
 * rows, and an empty TB_RELATIONS table. A relation list is set into the connection by reflection.
 * ExportPipes is the shared step: it writes chosen PIPE rows to an XML string, which the tests
 * read back. Dispose closes the connection, clears the SQLite pools and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.Map.IM.ImportExport.Tests
{
    public class ImportExportTests : IDisposable
    {
        /// <summary>
        /// A new file for every test instance, so no test sees rows written by another; Dispose
        /// deletes it.
        /// </summary>
        private readonly SqliteFile identifier = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        /// <summary>
        /// Runs once, before the first instance. The product is set to Client only when none is set
        /// yet, so a product chosen earlier in the process stands.
        /// </summary>
        static ImportExportTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ImportExportTests()
        {
            // The same file serves as the workspace and as the sys connection's store.
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
            var schema = connection.GetSchemaInfo();
            // ID is numeric with precision 10 and scale 0 and is the only column of the key
            // PIPE_PK; NAME is text of length 20.
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var name = schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 20, null);
            schema.CreateTable("PIPE", new List<IAttribute> { id, name }, "PIPE_PK", new[] { id }, null);
            // the relation list, as a full open loads it from TB_RELATIONS: here the model has no
            // relations; the export asks it for each column's relations
            connection.ExecuteNonQuery("create table TB_RELATIONS (ID integer primary key, PARENT_TABLE_NAME varchar(30), PARENT_COLUMN_NAME varchar(30), CHILD_TABLE_NAME varchar(30), CHILD_COLUMN_NAME varchar(30), ACTIVE varchar(1), RELATION_TYPE varchar(30), SPLIT_MODE integer, MERGE_MODE integer, CREATE_CHILD varchar(1), DELETE_CHILD varchar(1))");
            // The private field is set once TB_RELATIONS exists. If the field is renamed, GetField
            // returns null and the constructor fails with a NullReferenceException.
            typeof(TBConnection).GetField("_relations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(connection, new Relations(connection));
            // The tests refer to these rows by their IDs 1 and 2 and by the name 'branch'.
            connection.ExecuteNonQuery("insert into PIPE (ID, NAME) values (1, 'main')");
            connection.ExecuteNonQuery("insert into PIPE (ID, NAME) values (2, 'branch')");
        }

        /// <summary>
        /// The pools are cleared after the connection is disposed, because a pooled SQLite
        /// connection can keep the file open and make File.Delete fail.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        /// <summary>
        /// Exports only PIPE, limited to the given row IDs, into an in-memory string.
        /// </summary>
        private string ExportPipes(IEnumerable<long> rowIds)
        {
            var exporter = new XmlTopobaseExporter(connection);
            exporter.AddTable(new XmlTableExport(connection, new DBTable(connection, "PIPE"), rowIds));
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
            {
                // Leaving the using block closes the writer and flushes the XML into text before
                // it is read.
                exporter.Export(writer, false);
            }
            return text.ToString();
        }

        [Fact]
        public void ExportedRowsReadBackThroughTheTableHandler()
        {
            // Both rows go out. The reader must find two PIPE rows, the row whose NAME is
            // 'branch', and 2 as that row's ID read as a key.
            string xml = ExportPipes(new long[] { 1, 2 });

            var reader = new XmlTopobaseReader<TopobaseExport>(connection);
            using (var xmlReader = XmlReader.Create(new StringReader(xml)))
            {
                reader.ReadIn(xmlReader, false);
            }
            TableHandler tables = reader.GetTableHandler();
            Assert.Equal(2, tables.GetRowCount("PIPE"));
            RowNode row = tables.GetRow("PIPE", "NAME", "branch");
            Assert.NotNull(row);
            Assert.Equal(2L, tables.GetCellAsKey(row, "ID"));
        }

        [Fact]
        public void ATextCellIsNoKeyAndAMissingCellIsNotFound()
        {
            // With only row 1 exported, Single finds exactly one row.
            string xml = ExportPipes(new long[] { 1 });
            var reader = new XmlTopobaseReader<TopobaseExport>(connection);
            using (var xmlReader = XmlReader.Create(new StringReader(xml)))
            {
                reader.ReadIn(xmlReader, false);
            }
            TableHandler tables = reader.GetTableHandler();
            RowNode row = tables.GetRows("PIPE").Single();
            // The NAME 'main' is text, so reading it as a key throws; an attribute the row lacks
            // throws a different exception.
            Assert.Throws<InvalidAttributeValueException>(() => tables.GetCellAsKey(row, "NAME"));
            Assert.Throws<AttributeValueNotFoundException>(() => tables.GetRequiredRowAttribute(row, "NOSUCH", false));
        }

        [Fact]
        public void AWriterIsUsedOnce()
        {
            // No tables are added before the export, yet after Export the exporter takes no more
            // tables.
            var exporter = new XmlTopobaseExporter(connection);
            using (var writer = XmlWriter.Create(new StringWriter()))
            {
                exporter.Export(writer, false);
            }
            Assert.Throws<InvalidOperationException>(() => exporter.AddTable(new XmlTableExport(connection, new DBTable(connection, "PIPE"))));
        }

        [Fact]
        public void TheNamingConflictDialogNeedsAnOwnerAndAChoiceBeforeItsAnswer()
        {
            // A zero owner handle is rejected, and both answer properties throw while no choice
            // has been made.
            var dialog = new NamingConflictDialog();
            Assert.Throws<ArgumentNullException>(() => dialog.ShowDialog(IntPtr.Zero));
            Assert.Throws<InvalidOperationException>(() => dialog.SelectedConflictHandling);
            Assert.Throws<InvalidOperationException>(() => dialog.ApplyToAll);
        }
    }
}
