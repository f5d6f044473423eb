/*
 * Exercises the gas module's update plug-in and data-model factories against a new SQLite document
 * made for each test. The constructor creates the file and opens a simple connection. Because a
 * simple open does not load the meta lists, tests create the system table they need with SQL and
 * put a new list into the connection's private field by reflection before running a step. Dispose
 * closes the connection, clears the SQLite pools so the file is released, then deletes it. The
 * label tests seed label 400 with a given geometry query, run the 1.0.16 step and read the stored
 * query back.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Gas.DataModel;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Oracle;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.Gas.Tests
{
    /// <summary>
    /// The gas module's update steps on a document the test makes: the update plug-in and the factories are
    /// found through the module's plug-in file, the label step rewrites label 400's geometry query.
    /// </summary>
    public class GasDataModelTests : IDisposable
    {
        /// <summary>
        /// The tests expect the label step to turn this text into GasQuery and to leave any other
        /// query unchanged.
        /// </summary>
        private const string GenericQuery = "select FID, GEOM from GEOMETRY_TABLE_NAME where FID = (select PARENT_FID_ATTRIBUTE from TABLE_NAME where FID = ?)";
        private const string GasQuery = "SELECT fid, geom FROM ga_line WHERE fid_attr = ?";

        /// <summary>
        /// The SQLite file behind the document, created anew for each test; Dispose deletes it by
        /// its file name.
        /// </summary>
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        /// <summary>
        /// Runs once before the first test of the class, so every plug-in lookup in these tests
        /// searches the test's output folder.
        /// </summary>
        static GasDataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public GasDataModelTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            // A simple open leaves the meta tables unloaded, which is why the tests create
            // TB_LABEL_DEF or TB_TOPOLOGY and their lists themselves.
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            // A pooled connection can still hold the file open after Dispose, so the pools are
            // cleared first; otherwise the delete could fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        /// <summary>
        /// Runs a statement that returns no rows on the test's connection and disposes the command
        /// afterwards.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The document's label definitions, as a full open loads them from TB_LABEL_DEF.
        /// </summary>
        private void MakeLabelDefTable()
        {
            Execute("create table TB_LABEL_DEF (ID integer primary key, ABSOLUTE_OFFSET_X real, ABSOLUTE_OFFSET_Y real, ACTIVE integer, AUTO_LABEL integer, DTEXT integer, EXAMPLE varchar(255), HORIZONTAL_ALIGNMENT varchar(20), IS_RELATIVE_ORIENTATION integer, LABEL_ID integer, NAME varchar(255), ORIENTATION real, OVERWRITE_LABEL_TEXT_WITH_NULL integer, POSITION_ALONG_OBJECT integer, PRE varchar(255), RELATIVE_OFFSET_X real, RELATIVE_OFFSET_Y real, SCALE integer, SCALE_SELECT_STATEMENT varchar(2000), SELECT_STATEMENT varchar(2000), SELECT_STATEMENT_GEOMETRY varchar(2000), SUF varchar(255), TEXT_READABLE_ON_LAYOUT integer, USER_SELECTS_POSITION integer, VERTICAL_ALIGNMENT varchar(20))");
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The connection keeps its label definitions in the private _labelDefs field; a new
            // LabelDefs is set only after the table exists, so the step sees the list a full open
            // would have built.
            typeof(TBConnection).GetField("_labelDefs", flags).SetValue(connection, new LabelDefs(connection));
        }

        private string RunLabelStep(string geometryQuery)
        {
            MakeLabelDefTable();
            // The geometry query is written as a literal with single quotes doubled, so a query
            // containing it's is stored as 'it''s'; a null query is stored as SQL null.
            Execute("insert into TB_LABEL_DEF (ID, LABEL_ID, NAME, SELECT_STATEMENT, SELECT_STATEMENT_GEOMETRY) values (400, 400, 'GA_LINE', 'select 1', " + (geometryQuery == null ? "null" : "'" + geometryQuery.Replace("'", "''") + "'") + ")");
            var step = new Version10016();
            // Init gets the connection and two null arguments; UpdateStructure then runs directly
            // on this document.
            step.Init(connection, null, null);
            step.UpdateStructure();
            using (var command = new Command("select SELECT_STATEMENT_GEOMETRY from TB_LABEL_DEF where ID = 400", connection))
            {
                var value = command.ExecuteScalar();
                // A null column comes back as DBNull, which is turned into null for the caller.
                return value is DBNull ? null : (string)value;
            }
        }

        [Fact]
        public void TheFactoriesAreFoundThroughThePlugInFile_ByDatabaseType()
        {
            // For Oracle the factory is resolved from the database type name alone, without a
            // connection.
            Assert.IsType<OracleGasDataModelFactory>(ModulesDataModelFactory.GetInstance("Oracle", "Gas"));
            // Every other database type takes the common factory, whose steps leave the document alone.
            var common = ModulesDataModelFactory.GetInstance<GasDataModelFactory>(connection, "Gas");
            Assert.IsType<GasDataModelFactory>(common);
            Assert.IsType<CommonVersion10007>(common.GetVersion10007());
            Assert.IsType<CommonVersion20001>(common.GetVersion20001());
        }

        [Fact]
        public void TheStepsTakenFromTheFactoryRunOnTheDocument()
        {
            var step = new Version20001();
            step.Init(connection, null, null);
            // The step reaches the common 2.0.1 step through the registered factory, which leaves the document as it is.
            step.UpdateStructure();
        }

        [Fact]
        public void TheLabelStep_ReplacesTheGenericGeometryQuery()
        {
            Assert.Equal(GasQuery, RunLabelStep(GenericQuery));
        }

        [Fact]
        public void TheLabelStep_LeavesACustomisedQuery()
        {
            Assert.Equal("select FID, GEOM from MY_LINE where FID = ?", RunLabelStep("select FID, GEOM from MY_LINE where FID = ?"));
        }

        [Fact]
        public void TheLabelStep_WithoutLabel400_DoesNothing()
        {
            MakeLabelDefTable();
            var step = new Version10016();
            step.Init(connection, null, null);
            step.UpdateStructure();
            // With no row 400 in the table, the step adds none, so the label list has no entry for
            // 400.
            Assert.Null(connection.LabelDefs[400L]);
        }

        [Fact]
        public void TheStructureUpdateFindsTheGasPlugIn_AndItsLabelStepRunsOnTheDocument()
        {
            MakeLabelDefTable();
            Execute("insert into TB_LABEL_DEF (ID, LABEL_ID, NAME, SELECT_STATEMENT, SELECT_STATEMENT_GEOMETRY) values (400, 400, 'GA_LINE', 'select 1', null)");
            // The predicate keeps only the gas plug-in, and Single fails the test if it is found
            // zero times or more than once.
            var plugIn = Assert.IsType<GasUpdatePlugIn>(UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, null, p => p is GasUpdatePlugIn, e => true).Single());
            Assert.Same(connection, plugIn.TBConnection);
            // a module's data model, which the update sorts after the base models
            Assert.Equal(CategoryType.Extension, plugIn.Category());

            // The step list comes from a non-public method, so it is called by reflection. There
            // are ten expected versions, and 1.0.10 comes after 1.0.9, which shows the versions
            // are ordered by number rather than as text.
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(GasUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            Assert.Equal(new[] { "1.0.2", "1.0.6", "1.0.7", "1.0.9", "1.0.10", "1.0.12", "1.0.16", "2.0.1", "3.0.1", "3.0.2" }, steps.Select(v => v.Version.ToString()));
            var step = steps.OfType<Version10016>().Single();
            // Init(plugIn) would read the caption prefix from GasDataModel.genx.gz, which no part ships
            step.Init(plugIn.TBConnection, null, null);
            step.UpdateStructure();
            // The stored query started as null and is the gas query after the step, read back
            // through the connection's label list.
            Assert.Equal(GasQuery, connection.LabelDefs[400L].GeomSelectStatement);
        }

        [Fact]
        public void TheSearchTemplateStep_OnADocumentWithoutTheGasTopology_Stops()
        {
            var plugIn = Assert.IsType<GasUpdatePlugIn>(UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, null, p => p is GasUpdatePlugIn, e => true).Single());
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(GasUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            var step = steps.OfType<Version30001>().Single();
            step.Init(plugIn.TBConnection, null, null);
            // the document's topology list, with no topology in it, which a full open of the connection loads (this one is opened simply)
            Execute("create table TB_TOPOLOGY (ID integer primary key, NAME varchar(255), CAPTION varchar(255), TYPE integer, POINT_SNAP integer, SPATIAL_TOLERANCE real, ARC_LINEARIZE real, AREA_MODIFICATION_TOLERANCE real, POLY_LINEARIZE real, INITIALIZED integer, DEFAULT_FLOW integer)");
            // The list is empty rather than absent, so the step looks for the GA topology, finds
            // nothing and throws the message asserted below.
            typeof(TBConnection).GetField("_topologies", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(connection, new TopologyList(connection));

            // the find-connected and shortest-path templates are made on the GA logical topology
            var error = Assert.Throws<InvalidOperationException>(() => step.UpdateStructure());
            Assert.Equal("The GA topology is not found.", error.Message);
        }
    }
}
