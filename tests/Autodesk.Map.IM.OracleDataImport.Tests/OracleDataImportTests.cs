/*
 * Checks the SQLite flavour of the import's database-specific SQL and its SQL text saving against
 * a new SQLite file. Each test gets its own file, an open Connection on it and a ConnectionTools
 * wrapper for running statements. Dispose closes the connection, clears the pools and deletes the
 * file. Column reads the first column of a query as strings, so results compare as plain arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.OracleDataImport.DbDependent.Base;
using Autodesk.Map.IM.OracleDataImport.DbDependent.SqLite;
using DbSpecific = Autodesk.Map.IM.OracleDataImport.DbDependent.Base.DbSpecific;
using Xunit;

namespace Autodesk.Map.IM.OracleDataImport.Tests
{
    public class OracleDataImportTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly Connection connection;
        private readonly ConnectionTools tools;

        static OracleDataImportTests()
        {
            // The DAL finds the SQLite factory through its plug-in file, as the program does.
            TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public OracleDataImportTests()
        {
            connection = new Connection(file);
            connection.Open();
            tools = new ConnectionTools(connection);
        }

        public void Dispose()
        {
            connection.Close();
            // Pooled SQLite connections can keep the file open, so the pools are cleared before
            // the file is deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        private List<string> Column(string sql)
        {
            var values = new List<string>();
            using (var command = new Command(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Database nulls stay null so they can be told apart from "0", and the
                    // invariant culture keeps 12.5 from being written with a comma.
                    values.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0), System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return values;
        }

        [Fact]
        public void RelationUpdateLinksOnlyUnlinkedRowsToTheLargestMatchingFid()
        {
            DbSpecific db = DbSpecific.CreateInstance(connection);
            Assert.IsType<DbSpecificSqLite>(db);
            tools.Execute("create table TARGET (ID integer, ITEM_ID integer, TMP integer)");
            tools.Execute("create table REL (FID integer, T2T_FID integer)");
            tools.Execute("insert into TARGET values (1, null, 7)");
            tools.Execute("insert into TARGET values (2, -1, 8)");
            tools.Execute("insert into TARGET values (3, 99, 7)");
            tools.Execute("insert into REL values (10, 7)");
            tools.Execute("insert into REL values (12, 7)");
            tools.Execute("insert into REL values (20, 8)");

            // Row 1 (ITEM_ID null, TMP 7) matches REL FIDs 10 and 12 and takes 12. Row 2 (ITEM_ID
            // -1, TMP 8) takes 20, so -1 also counts as unlinked. Row 3 already holds 99 and keeps
            // it.
            tools.Execute(db.GetRelationUpdateSql("TARGET", "ITEM_ID", "REL", "TMP"));

            Assert.Equal(new[] { "12", "20", "99" }, Column("select ITEM_ID from TARGET order by ID"));
        }

        [Fact]
        public void NumberConversionGivesZeroForNullOnlyWhenTheColumnIsNotNullable()
        {
            DbSpecific db = DbSpecific.CreateInstance(connection);
            tools.Execute("create table SRC (ID integer, VAL varchar(20))");
            tools.Execute("insert into SRC values (1, '12.5')");
            tools.Execute("insert into SRC values (2, null)");

            // With false the null VAL turns into 0; with true it stays null, while '12.5' converts
            // to 12.5 either way.
            Assert.Equal(new[] { "12.5", "0" }, Column("select " + db.CreateToNumberConversionExpression("VAL", false) + " from SRC order by ID"));
            Assert.Equal(new[] { "12.5", null }, Column("select " + db.CreateToNumberConversionExpression("VAL", true) + " from SRC order by ID"));
        }

        [Fact]
        public void SqLiteHasNoGrants()
        {
            DbSpecific db = DbSpecific.CreateInstance(connection);
            Assert.False(db.SupportsGrants());
            // Null and empty arguments suffice because the call is expected to throw
            // NotSupportedException, in line with SupportsGrants being false.
            Assert.Throws<NotSupportedException>(() => { db.CreateGrants(null, tools, tools, new List<string>()); });
        }

        [Fact]
        public void SqlTextIsSavedInRowsOfAtMost4000Characters()
        {
            tools.Execute("create table TB_MIG_PRE_SQL (ID integer, SEQ integer, CONFIG_ID integer, SQL_TEXT varchar(4000))");

            // 9000 characters for config 3 split into rows of 4000, 4000 and 1000. The empty text
            // for config 4 must add no row, since the query over all rows below finds only three.
            Utils.SaveSqlText(connection, "TB_MIG_PRE_SQL", 3, new string('a', 4000) + new string('b', 4000) + new string('c', 1000));
            Utils.SaveSqlText(connection, "TB_MIG_PRE_SQL", 4, "");

            Assert.Equal(new[] { "4000", "4000", "1000" }, Column("select length(SQL_TEXT) from TB_MIG_PRE_SQL where CONFIG_ID=3 order by ID"));
            // Ordering by ID gives the chunks back as a, b, c, so IDs follow the order of the
            // text.
            Assert.Equal(new[] { "a", "b", "c" }, Column("select substr(SQL_TEXT, 1, 1) from TB_MIG_PRE_SQL order by ID"));
        }
    }
}
