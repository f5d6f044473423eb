/*
 * Checks the ADO.NET data adapter over the main document's database. A table is created and filled
 * with plain commands, then read into a DataTable. A select command of a foreign type is rejected
 * when read back.
 */
using System;
using System.Data;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class DataAdapterTests
    {
        [Fact]
        public void TheDataAdapterFillsATableFromAQueryOnTheDocumentsDatabase()
        {
            LcOpFileDatabaseElement element = LcOpFileDatabaseElement.Get(Application.MainDocument.State);
            var connection = new PelvotorConnection(element.GetConnection());
            new PelvotorCommand("CREATE TABLE adapter_parts (id INTEGER, name TEXT, weight REAL, note TEXT)", connection).ExecuteNonQuery();
            // One multi-row INSERT reports two affected rows.
            Assert.Equal(2, new PelvotorCommand(
                "INSERT INTO adapter_parts VALUES (1, 'beam', 2.5, NULL), (2, 'column', 4.0, 'steel')", connection).ExecuteNonQuery());

            var table = new DataTable();
            using (var adapter = new PelvotorDataAdapter("SELECT id, name, weight, note FROM adapter_parts ORDER BY id", connection))
            {
                Assert.Equal(2, adapter.Fill(table));
            }

            Assert.Equal(new[] { "id", "name", "weight", "note" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName, table.Columns[3].ColumnName });
            // Column values come through as long for INTEGER, double for REAL and DBNull for a SQL
            // NULL.
            Assert.Equal(new object[] { 1L, "beam", 2.5, DBNull.Value }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2L, "column", 4.0, "steel" }, table.Rows[1].ItemArray);
            // Fill opened the closed connection for the query and closed it again.
            Assert.Equal(ConnectionState.Closed, connection.State);
        }

        [Fact]
        public void ASelectCommandOfAnotherKindSetThroughTheBaseAdapterIsRefused()
        {
            using (var adapter = new PelvotorDataAdapter())
            {
                ((IDbDataAdapter)adapter).SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT 1");
                // The typed SelectCommand property casts the stored command to its own command
                // type, so a SqlCommand set through the interface throws on read.
                Assert.Throws<InvalidCastException>(() => adapter.SelectCommand);
            }
        }
    }
}
