/*
 * Runs database maintenance checks through Controller on a fresh SQLite document for each test.
 * The constructor opens the file and installs an empty feature-class list. Each test then creates
 * the tables its check looks at, calls Analyze and, where needed, Fix. It then inspects the
 * checks' Results, Messages and FixedIssues, along with the StatusUpdated events collected in
 * updates. Dispose releases the connection and deletes the file, so no state passes from one test
 * to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DBMaintenance.Tests
{
    /// <summary>
    /// The maintenance controller loads its checks from the plug-in file beside the assembly and
    /// runs the selected ones on a document: first analysing, then fixing.
    /// </summary>
    public class DBMaintenanceControllerTests : IDisposable
    {
        /// <summary>
        /// The SQLite file behind the document; Dispose deletes it through its FileName.
        /// </summary>
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;
        /// <summary>
        /// Every StatusUpdated event as (check, text, status), in the order raised. Only
        /// controllers made by ControllerFor, or subscribed inside a test, add to it.
        /// </summary>
        private readonly List<Tuple<DatabaseCheck, string, Status>> updates = new List<Tuple<DatabaseCheck, string, Status>>();

        static DBMaintenanceControllerTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DBMaintenanceControllerTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
            // Runs after OpenSimple because it executes SQL and builds objects on the open
            // connection.
            LoadFeatureClasses();
        }

        /// <summary>
        /// A document's feature-class list, as a full open loads it from TB_DICTIONARY: here the
        /// model has no feature classes, so the list is empty.
        /// </summary>
        private void LoadFeatureClasses()
        {
            // The table must exist, with no rows, before FeatureClasses is built from it below.
            Execute("create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(30), CAPTION varchar(30), " +
                "F_CLASS_TYPE varchar(1), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, " +
                "PARENT_F_CLASS_ID integer, SPATIAL_RELATE varchar(10), MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, " +
                "MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, " +
                "FEATURE_REPRESENTATION varchar(10), USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)");
            // Only NonPublic is bound, so the constructor taking the connection is a non-public
            // one. The instance is made by reflection and written into TBConnection's private
            // _featureClasses field.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var featureClasses = Activator.CreateInstance(typeof(FeatureClasses), flags, null, new object[] { connection }, null);
            typeof(TBConnection).GetField("_featureClasses", flags).SetValue(connection, featureClasses);
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite connections keep the file open; clearing the pools lets File.Delete
            // succeed.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private long Count(string table)
        {
            using (var command = new Command("select count(*) from " + table, connection))
            {
                // COUNT(*) comes back as an object, and Convert.ToInt64 turns it into a long
                // whatever numeric type the provider returns.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>A controller on the test's model with only the check of type T selected.</summary>
        private Controller ControllerFor<T>() where T : DatabaseCheck
        {
            var controller = new Controller(connection);
            foreach (var check in controller.Checks)
            {
                // Only checks of type T, or derived from it, stay selected, so
                // SelectedChecks.Single() in the tests finds exactly that one.
                check.IsSelected = check is T;
            }
            // Subscribed after construction, so only events from the later Analyze and Fix calls
            // reach updates.
            controller.StatusUpdated += (check, text, status) => updates.Add(Tuple.Create(check, text, status));
            return controller;
        }

        [Fact]
        public void TheChecksOfThePlugInFileAreLoadedAndThoseTheDatabaseDoesNotSupportAreLeftOut()
        {
            var controller = new Controller(connection);
            var types = controller.Checks.Select(c => c.GetType()).ToList();

            Assert.Contains(typeof(CleanUpLogTables), types);
            Assert.Contains(typeof(InvalidDatabaseObjects), types);
            Assert.Contains(typeof(GatherStatistics), types);
            // The common spatial and sequence checks support no SQLite document.
            Assert.DoesNotContain(typeof(Spatial), types);
            // Each loaded check is bound to the same connection the controller was made with.
            Assert.All(controller.Checks, c => Assert.Same(connection, c.Connection));
            // A new controller has every check selected.
            Assert.Equal(controller.Checks.Count, controller.SelectedChecks.Count);
        }

        [Fact]
        public void CleanUpLogTables_FindsFilledLogTablesAndEmptiesTheSelectedOnes()
        {
            Execute("create table TB_ERROR_LOG (ID integer primary key, TEXT varchar(100))");
            Execute("insert into TB_ERROR_LOG (TEXT) values ('first')");
            Execute("insert into TB_ERROR_LOG (TEXT) values ('second')");
            Execute("create table TB_DD_LOG (ID integer primary key, TEXT varchar(100))");
            var controller = ControllerFor<CleanUpLogTables>();
            var check = (CleanUpLogTables)controller.SelectedChecks.Single();

            controller.Analyze(new DummyStatusDisplay());

            // The empty log table and the missing ones give no result.
            var result = Assert.Single(check.Results);
            Assert.Equal(CleanUpLogTables.Issue.TableNotEmpty, result.Issue);
            // The first event marks the check as running; the last one, after analysis found a
            // filled table, is a Warning.
            Assert.Equal(Status.Running, updates[0].Item3);
            Assert.Equal(Status.Warning, updates.Last().Item3);

            controller.Fix(new DummyStatusDisplay());

            Assert.Equal(0, Count("TB_ERROR_LOG"));
            // Emptying the one filled table counts as one fixed issue.
            Assert.Equal(1, check.FixedIssues);
            // The check's status is the gravest of its messages: here the information that the table was emptied.
            Assert.Equal(Status.Information, Assert.Single(check.Messages).Status);
            Assert.Equal(Status.Information, updates.Last().Item3);
        }

        [Fact]
        public void Fix_LeavesAResultThatIsNotSelected_AndReportsThePartialFix()
        {
            Execute("create table TB_OPERATION_LOG (ID integer primary key, TEXT varchar(100))");
            Execute("insert into TB_OPERATION_LOG (TEXT) values ('kept')");
            var controller = ControllerFor<CleanUpLogTables>();
            var check = (CleanUpLogTables)controller.SelectedChecks.Single();
            controller.Analyze(new DummyStatusDisplay());
            // Deselecting the only result leaves Fix nothing to change for this check.
            check.Results.Single().IsSelected = false;

            controller.Fix(new DummyStatusDisplay());

            // The row stays because its result was not selected.
            Assert.Equal(1, Count("TB_OPERATION_LOG"));
            Assert.Equal(0, check.FixedIssues);
            Assert.Empty(check.Messages);
            // Without messages, fewer fixed issues than results lowers the status to Information.
            Assert.Equal(Status.Information, updates.Last().Item3);
        }

        [Fact]
        public void InvalidDatabaseObjects_ReportsAViewThatNoLongerSelects()
        {
            Execute("create table PIPE (FID integer primary key)");
            Execute("create view PIPE_VIEW as select FID from PIPE");
            Execute("create view BROKEN_VIEW as select FID from VALVE");
            var controller = ControllerFor<InvalidDatabaseObjects>();
            var check = controller.SelectedChecks.Single();

            controller.Analyze(new DummyStatusDisplay());

            var result = Assert.Single(check.Results);
            // The issue is compared by its name, because the check is used here only as a
            // DatabaseCheck, without a cast to its own type.
            Assert.Equal("View", result.Issue.ToString());
            // Only the view over the missing VALVE table fails; PIPE_VIEW still selects and gives
            // no result.
            Assert.Equal("BROKEN_VIEW", result.Values[0]);
        }

        [Fact]
        public void GatherStatistics_ReportsIndexedTablesWithoutStatistics_AndTheFixGathersThem()
        {
            Execute("create table PIPE (FID integer primary key, NAME varchar(20))");
            Execute("create index PIPE_NAME on PIPE (NAME)");
            Execute("insert into PIPE (NAME) values ('a')");
            Execute("create table NOTE (TEXT varchar(20))");
            Execute("insert into NOTE (TEXT) values ('no index')");
            var controller = ControllerFor<GatherStatistics>();
            var check = (GatherStatistics)controller.SelectedChecks.Single();

            controller.Analyze(new DummyStatusDisplay());
            // Tables without an index need no statistics.
            var result = Assert.Single(check.Results);
            // PIPE has the index PIPE_NAME and a row, while NOTE has neither an index nor a
            // result.
            Assert.Equal("PIPE", result.Values[0]);

            controller.Fix(new DummyStatusDisplay());
            Assert.Equal(1, check.FixedIssues);

            // Analysing again after the fix finds nothing, which shows that the statistics for
            // PIPE were gathered.
            controller.Analyze(new DummyStatusDisplay());
            Assert.Empty(check.Results);
        }

        [Fact]
        public void ADatabaseFailureIsRecordedAgainstItsCheckAndTheNextCheckStillRuns()
        {
            // TB_UFID is missing, so the FID check fails on the database.
            Execute("create table TB_SERVER_ERROR_LOG (ID integer primary key)");
            // One row in the server error log gives CleanUpLogTables a result to find while TBUfid
            // fails.
            Execute("insert into TB_SERVER_ERROR_LOG (ID) values (1)");
            var controller = new Controller(connection);
            foreach (var c in controller.Checks)
            {
                // Two checks are selected: the one that fails and one that should still report.
                c.IsSelected = c is TBUfid || c is CleanUpLogTables;
            }
            controller.StatusUpdated += (c, text, status) => updates.Add(Tuple.Create(c, text, status));

            controller.Analyze(new DummyStatusDisplay());

            var failed = controller.Checks.OfType<TBUfid>().Single();
            // The failure is kept as a single Error message on TBUfid rather than ending Analyze.
            Assert.IsType<Error>(Assert.Single(failed.Messages));
            Assert.Contains(updates, u => u.Item1 == failed && u.Item3 == Status.Error);
            // CleanUpLogTables still produced its result despite TBUfid's failure.
            Assert.Single(controller.Checks.OfType<CleanUpLogTables>().Single().Results);
        }

        [Fact]
        public void TheChecksOfAnSQLiteDocumentAreMadeByTheSQLiteFactory()
        {
            // ChecksFactory.Create picks the factory from the kind of connection it is given.
            Assert.IsType<Checks.DAL.SqLite.SqLiteChecksFactory>(Checks.DAL.ChecksFactory.Create(connection));
        }

        [Fact]
        public void ACancelledRunStartsNoFurtherCheck()
        {
            Execute("create table TB_VAL_RESULT (ID integer primary key)");
            Execute("insert into TB_VAL_RESULT (ID) values (1)");
            var controller = ControllerFor<CleanUpLogTables>();
            var display = new DummyStatusDisplay();
            // Cancel is requested before Analyze starts.
            display.RequestCancel();

            controller.Analyze(display);

            // No check ran: there are no results here and, below, no status event at all.
            Assert.Empty(controller.SelectedChecks.Single().Results);
            Assert.Empty(updates);
        }

        [Fact]
        public void TBDictionary_ReportsAFeatureClassWhoseTableIsMissing()
        {
            // TABLE_DOES_NOT_EXIST is 0 but no VALVE table was created, so the class names a table
            // that is missing.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST) values (7, 'VALVE', 'Valve', 'P', 1, 0, 0)");
            // the document's list read again, now holding the class
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The same reflection as in LoadFeatureClasses. Without it the check would see the
            // empty list that was built before this insert.
            typeof(TBConnection).GetField("_featureClasses", flags).SetValue(connection, Activator.CreateInstance(typeof(FeatureClasses), flags, null, new object[] { connection }, null));
            var controller = ControllerFor<TBDictionary>();
            var check = controller.SelectedChecks.Single();

            controller.Analyze(new DummyStatusDisplay());

            var result = Assert.Single(check.Results);
            Assert.Equal(TBDictionary.Issue.InvalidTableOrView, result.Issue);
        }
    }
}
