using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Converter.Oracle;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Converter.Tests
{
    /// <summary>
    /// The converter reads the Oracle dictionary views; the schema under test is an SQLite file in which the
    /// test makes those views (user_tables, user_tab_columns, user_objects) over its own tables.
    /// </summary>
    public class OracleToTopobaseConverterTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets fresh data and system files, so no test sees another's tables.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly Connection connection;
        private readonly SysConnection sysConnection;

        static OracleToTopobaseConverterTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public OracleToTopobaseConverterTests()
        {
            connection = new Connection(file);
            connection.Open();
            sysConnection = new SysConnection(sysFile);
            // Table names are upper-cased, so lookups by Oracle-style upper-case names find SQLite
            // tables whatever case they were created in.
            Execute("create view user_tables as select upper(name) table_name from sqlite_master where type = 'table'");
            Execute("create view user_tab_columns as select upper(t.name) table_name, upper(c.name) column_name, upper(c.type) data_type, 'MDSYS' data_type_owner " +
                    "from sqlite_master t, pragma_table_info(t.name) c where t.type = 'table'");
            // A real table rather than a view, so a test can insert an existing object such as a
            // trigger before the converter looks.
            Execute("create table user_objects (object_type varchar(20), object_name varchar(30))");
        }

        public void Dispose()
        {
            connection.Close();
            // Pooled SQLite connections can keep the file open, which would make the delete below
            // fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            // The system file is removed only if it exists on disk.
            if (File.Exists(sysFile.FileName)) File.Delete(sysFile.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private string Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                // Results come back as strings, so a count reads "1" and a missing row reads as an
                // empty string.
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Creates the status table before the converter is built, which is what puts the converter
        /// in the OpenedSchema state. Each named table gets an ID declared as number and no
        /// geometry column, and a status row with only its name, so type and status start empty
        /// until analysis fills them.
        /// </summary>
        private OracleToTopobaseConverter OpenedSchema(params string[] tables)
        {
            Execute("create table TB_CONVERTER (TABLE_NAME varchar(30) not null, TABLE_TYPE varchar(1), PRIMARY_GEOM varchar(30), STATUS varchar(20), ACTION varchar(4000))");
            foreach (var table in tables)
            {
                Execute("create table " + table + " (ID number, NAME varchar2(40))");
                Execute("insert into TB_CONVERTER (TABLE_NAME) values ('" + table + "')");
            }
            return new OracleToTopobaseConverter(connection, sysConnection);
        }

        [Fact]
        public void AnalysisFindsTablesWithoutGeometryAndResolvingMakesThemReady()
        {
            // PIPES has no geometry column, which is the conflict the analysis is expected to
            // find.
            var converter = OpenedSchema("PIPES");
            Assert.Equal(ConverterState.OpenedSchema, converter.State);

            var display = new Display();
            converter.AnalyzeSchema(display, false);

            var job = converter.TableConversionJobs["PIPES"];
            Assert.Equal(TableType.Unknown, job.TableType);
            // The display counts PerformStep calls; one table analysed gives one step.
            Assert.Equal(1, display.Value);
            var conflict = Assert.IsType<NoGeometryColumnConflict>(job.ConversionConflicts.Single());
            // An unresolved conflict marks the table's row as ERROR in the status table.
            Assert.Equal(AbstractTableConversionJob.TABLE_STATE_ERROR, Scalar("select status from TB_CONVERTER where table_name = 'PIPES'"));

            conflict.Resolve(NoGeometryColumnConflict.ResolveType.ConvertToAttributeFeatureClass);

            Assert.False(job.HasUnresovedConflicts());
            // Choosing an attribute feature class records type T and status READY in the same row.
            Assert.Equal("T|READY", Scalar("select table_type || '|' || status from TB_CONVERTER where table_name = 'PIPES'"));
            // PIPES is resolved but not converted yet, so it still counts as one unconverted
            // table.
            Assert.Equal(1, converter.CountUnconvertedTables());
        }

        [Fact]
        public void DomainTablesAndTablesLeftOutGetTheirTypeCodes()
        {
            var converter = OpenedSchema("STATES", "SCRATCH");
            // CODES is made by hand with an integer ID, unlike the tables OpenedSchema makes with
            // a number ID.
            Execute("create table CODES (ID integer, NAME varchar2(40))");
            Execute("insert into TB_CONVERTER (TABLE_NAME) values ('CODES')");
            converter.AnalyzeSchema(new Display(), false);

            ((NoGeometryColumnConflict)converter.TableConversionJobs["STATES"].ConversionConflicts.Single())
                .Resolve(NoGeometryColumnConflict.ResolveType.ConvertToDomainTable);
            ((NoGeometryColumnConflict)converter.TableConversionJobs["SCRATCH"].ConversionConflicts.Single())
                .Resolve(NoGeometryColumnConflict.ResolveType.DoNotConvert);

            ((NoGeometryColumnConflict)converter.TableConversionJobs["CODES"].ConversionConflicts.Single())
                .Resolve(NoGeometryColumnConflict.ResolveType.ConvertToDomainTable);

            // A domain table is recorded with type D.
            Assert.Equal("D|READY", Scalar("select table_type || '|' || status from TB_CONVERTER where table_name = 'STATES'"));
            // a domain table's ID must be a NUMBER
            Assert.Contains(converter.TableConversionJobs["CODES"].ConversionConflicts, c => c is ReservedColumnNameForDomainConflict);
            // The ID type conflict appears only once CODES is chosen as a domain table, and it
            // leaves that row in ERROR.
            Assert.Equal("D|ERROR", Scalar("select table_type || '|' || status from TB_CONVERTER where table_name = 'CODES'"));
            // A table left out is recorded with type X.
            Assert.Equal("X", Scalar("select table_type from TB_CONVERTER where table_name = 'SCRATCH'"));
        }

        [Fact]
        public void ALongTableNameIsRenamedInTheSchemaAndTheStatusTable()
        {
            // This name is long enough for the analysis to report it as too long.
            const string longName = "MAINTENANCE_HISTORY_RECORDS";
            var converter = OpenedSchema(longName);
            converter.AnalyzeSchema(new Display(), false);
            var job = converter.TableConversionJobs[longName];
            var tooLong = job.ConversionConflicts.OfType<TableNameTooLongConflict>().Single();

            // An empty name and a name that is still too long both throw, and neither marks the
            // conflict resolved.
            Assert.Throws<ConverterException>(() => tooLong.Resolve(""));
            Assert.Throws<ConverterException>(() => tooLong.Resolve("STILL_MUCH_TOO_LONG_A_NAME"));
            Assert.False(tooLong.Resolved);

            tooLong.Resolve("MAINT_HISTORY");

            Assert.True(tooLong.Resolved);
            // The same job object is moved to the new key, and the old key is gone.
            Assert.Same(job, converter.TableConversionJobs["MAINT_HISTORY"]);
            Assert.False(converter.TableConversionJobs.ContainsKey(longName));
            // The status row and the table itself both carry the new name; user_tables shows the
            // rename in the schema.
            Assert.Equal("1", Scalar("select count(*) from TB_CONVERTER where table_name = 'MAINT_HISTORY'"));
            Assert.Equal("1", Scalar("select count(*) from user_tables where table_name = 'MAINT_HISTORY'"));
        }

        [Fact]
        public void ExistingTopobaseTriggerNamesAreConflictsExceptForDomainTables()
        {
            // The trigger exists before the converter opens the schema, so analysis sees it
            // through user_objects.
            Execute("insert into user_objects values ('TRIGGER', 'PIPES_BIR')");
            var converter = OpenedSchema("PIPES");
            converter.AnalyzeSchema(new Display(), false);
            var job = converter.TableConversionJobs["PIPES"];
            var noGeometry = job.ConversionConflicts.OfType<NoGeometryColumnConflict>().Single();

            // Only a table converted to a feature class would need this trigger name, so this
            // choice raises the trigger conflict.
            noGeometry.Resolve(NoGeometryColumnConflict.ResolveType.ConvertToAttributeFeatureClass);
            var trigger = job.ConversionConflicts.OfType<ReservedTriggerNameConflict>().Single();
            Assert.False(trigger.Resolved);
            Assert.Equal(AbstractTableConversionJob.TABLE_STATE_ERROR, Scalar("select status from TB_CONVERTER where table_name = 'PIPES'"));

            // The same no-geometry conflict can be resolved again with another choice; as a domain
            // table the trigger conflict is dropped and the row becomes READY.
            noGeometry.Resolve(NoGeometryColumnConflict.ResolveType.ConvertToDomainTable);
            Assert.Empty(job.ConversionConflicts.OfType<ReservedTriggerNameConflict>());
            Assert.Equal(AbstractTableConversionJob.TABLE_STATE_READY, Scalar("select status from TB_CONVERTER where table_name = 'PIPES'"));
        }

        [Fact]
        public void CleanupDropsTheStatusTableAndLeavesNothingToCount()
        {
            var converter = OpenedSchema("PIPES");

            // The second call checks that cleaning up an already cleaned schema does not throw.
            converter.CleanupConverterObjects();
            converter.CleanupConverterObjects();

            // With the status table gone there is nothing to count, which the converter reports as
            // -1 rather than 0.
            Assert.Equal(-1, converter.CountUnconvertedTables());
            Assert.Equal(ConverterState.UntouchedSchema, converter.State);
        }

        [Fact]
        public void AValidTopobaseDocumentIsNotConvertedAgain()
        {
            // The presence of TB_VERSION alone is enough for the converter to treat the schema as
            // a Topobase document.
            Execute("create table TB_VERSION (ID integer)");
            var converter = new OracleToTopobaseConverter(connection, sysConnection);

            Assert.Equal(ConverterState.ValidTopobaseDocument, converter.State);
            Assert.Throws<ValidTopobaseDocumentException>(() => converter.ConvertSchema(new Display()));
            // No status table was ever made here, so the count is -1 as after cleanup.
            Assert.Equal(-1, converter.CountUnconvertedTables());
        }

        [Fact]
        public void AnalysisTakesExactlyTheFromScratchFlag()
        {
            var converter = OpenedSchema();

            // Both a call with no extra argument and one with two booleans throw, so exactly one
            // from-scratch flag is accepted.
            Assert.Throws<ArgumentException>(() => converter.AnalyzeSchema(new Display()));
            Assert.Throws<ArgumentException>(() => converter.AnalyzeSchema(new Display(), true, false));
        }

        [Fact]
        public void TheConverterNeedsBothConnections()
        {
            Assert.Throws<ArgumentNullException>(() => new OracleToTopobaseConverter(null, sysConnection));
            Assert.Throws<ArgumentNullException>(() => new OracleToTopobaseConverter(connection, null));
        }

        /// <summary>
        /// A progress display with no user interface: PerformStep only increments Value, and
        /// cancellation is never requested.
        /// </summary>
        private class Display : IStatusDisplay
        {
            public int UpdateInterval { get; set; }
            public int Minimum { get; set; }
            public int Maximum { get; set; }
            public int Value { get; set; }
            public string Status { get; set; }
            public bool CancelRequested => false;
            public void PerformStep() => Value++;
            public bool IsCancelRequested() => false;
            public void RequestCancel() { }
            public void ResetCancelRequest() { }
        }
    }
}
