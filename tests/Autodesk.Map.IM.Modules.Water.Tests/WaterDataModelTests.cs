/*
 * Checks the water update plug-in and its 5.0.0 label step on a new SQLite document for each test.
 * MakeLineAndLabel writes the smallest meta data the step reads: topic WATER, the WA_LINE
 * dictionary entry with a chosen dimension, and label 100 measuring l.LENGTH. It then builds the
 * Topics, FeatureClasses and LabelDefs lists by reflection, because OpenSimple loads none of them.
 * RunThe50000Step takes the step from the factory for this connection's database and returns label
 * 100's statement afterwards. The other tests invoke the plug-in's non-public step list and check
 * steps that must do nothing, or stop, when their class or topology is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Oracle;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water module's update steps on a document the test makes: the update plug-in and the data-model
    /// factories are found through the module's plug-in file; the 5.0.0 step measures 3D lines' labels in 3D.
    /// </summary>
    public class WaterDataModelTests : IDisposable
    {
        /// <summary>
        /// The SQLite file behind the document; Dispose deletes it after closing the connection and
        /// clearing the pools.
        /// </summary>
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static WaterDataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// Opened simply, so every list a test needs is created by the test itself through
        /// SetConnection or reflection.
        /// </summary>
        public WaterDataModelTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            // Deleting succeeds only after the pooled SQLite handles are released by
            // ClearAllPools.
            File.Delete(identifier.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates a list of the given type through its connection-taking constructor, public or
        /// not, and stores it in the named private field of TBConnection; SetValue throws if the
        /// list type does not fit the field.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// A document with the water line class WA_LINE of the given dimension and label 100, which measures it.
        /// </summary>
        private void MakeLineAndLabel(int dimension)
        {
            // The rows are written before SetConnection builds the lists at the end, so the lists
            // are made over a filled document.
            Execute("create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)");
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'WATER', 'Water')");
            Execute("create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(100), CAPTION varchar(100), F_CLASS_TYPE varchar(100), SPATIAL_RELATE varchar(100), FEATURE_REPRESENTATION varchar(100), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, PARENT_F_CLASS_ID integer, MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)");
            // TABLE_DOES_NOT_EXIST is 1, so only the dictionary entry exists and there is no
            // WA_LINE table; DIMENSION is the argument, 2 or 3 in these tests.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, DIMENSION) values (1, 'WA_LINE', 'Line', 'L', 1, 0, 1, 1, " + dimension + ")");
            Execute("create table TB_LABEL_DEF (ID integer primary key, ABSOLUTE_OFFSET_X real, ABSOLUTE_OFFSET_Y real, ACTIVE integer, AUTO_LABEL integer, DTEXT integer, EXAMPLE varchar(255), HORIZONTAL_ALIGNMENT varchar(20), IS_RELATIVE_ORIENTATION integer, LABEL_ID integer, NAME varchar(255), ORIENTATION real, OVERWRITE_LABEL_TEXT_WITH_NULL integer, POSITION_ALONG_OBJECT integer, PRE varchar(255), RELATIVE_OFFSET_X real, RELATIVE_OFFSET_Y real, SCALE integer, SCALE_SELECT_STATEMENT varchar(2000), SELECT_STATEMENT varchar(2000), SELECT_STATEMENT_GEOMETRY varchar(2000), SUF varchar(255), TEXT_READABLE_ON_LAYOUT integer, USER_SELECTS_POSITION integer, VERTICAL_ALIGNMENT varchar(20))");
            // The statement that the 5.0.0 step may rewrite: for dimension 3, round(l.LENGTH)
            // becomes round(l.LENGTH3D); for dimension 2 it stays as it is.
            Execute("insert into TB_LABEL_DEF (ID, LABEL_ID, NAME, SELECT_STATEMENT) values (100, 100, 'WA_LINE', 'select round(l.LENGTH) from WA_LINE l where l.FID = ?')");
            // Topics come first, then feature classes and label definitions, in the order the rows
            // above were written.
            SetConnection("_topics", typeof(Topics));
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_labelDefs", typeof(LabelDefs));
        }

        private string RunThe50000Step(WaterUpdatePlugIn plugIn)
        {
            // the step the plug-in runs after the 5.0.0 XML version, taken from the factory for the document's database
            ModulesDataModelFactory.GetInstance<WaterDataModelFactory>(connection, "Water").GetVersion50000().UpdateStructure(plugIn);
            // Reads label 100's statement back as stored after the step, cast to string.
            using (var command = new Command("select SELECT_STATEMENT from TB_LABEL_DEF where ID = 100", connection))
                return (string)command.ExecuteScalar();
        }

        [Fact]
        public void TheStructureUpdateFindsTheWaterPlugIn_AndThe50000StepMeasures3DLinesIn3D()
        {
            // Dimension 3, so the step is expected to switch the label to the 3D length.
            MakeLineAndLabel(3);
            // The filter keeps only WaterUpdatePlugIn, and Single demands exactly one; the plug-in
            // comes back bound to this connection, as the next line checks.
            var plugIn = Assert.IsType<WaterUpdatePlugIn>(UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, null, p => p is WaterUpdatePlugIn, e => true).Single());
            Assert.Same(connection, plugIn.TBConnection);
            Assert.Equal(CategoryType.Module, plugIn.Category());
            // GetConventionalStructureVersions is not public, so it is invoked by reflection; the
            // count of 17 fixes the number of conventional steps, and Version20002 must be among
            // them.
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(WaterUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            Assert.Equal(17, steps.Count);
            Assert.Contains(steps, v => v is Version20002);

            Assert.Equal("select round(l.LENGTH3D) from WA_LINE l where l.FID = ?", RunThe50000Step(plugIn));
        }

        [Fact]
        public void The50000Step_Leaves2DLinesLabels_AndTheFactoriesAreFoundByDatabaseType()
        {
            MakeLineAndLabel(2);
            // A plug-in constructed directly with its TBConnection set works as well; for
            // dimension 2 the statement is left exactly as inserted.
            Assert.Equal("select round(l.LENGTH) from WA_LINE l where l.FID = ?", RunThe50000Step(new WaterUpdatePlugIn { TBConnection = connection }));
            // GetInstance with a database-type name alone picks the factory; each name asserted
            // here maps to its own water factory type.
            Assert.IsType<OracleWaterDataModelFactory>(ModulesDataModelFactory.GetInstance("Oracle", "Water"));
            Assert.IsType<Autodesk.Map.IM.Modules.Water.DataModel.DAL.SqlServer.SqlServerWaterDataModelFactory>(ModulesDataModelFactory.GetInstance("SQL Server", "Water"));
        }

        [Fact]
        public void TheControlLineRuleOrderStep_OnADocumentWithoutControlLines_DoesNothing()
        {
            // a document with the water line class WA_LINE but no control line class WA_C_LINE
            MakeLineAndLabel(2);
            // Version10018 runs with WA_LINE present and WA_C_LINE absent; UpdateStructure must
            // not throw and must not create the control line class.
            var step = new Version10018();
            step.Init(connection, null, null);
            step.UpdateStructure();
            // The indexer returns null for an unknown class name, which shows that no WA_C_LINE
            // was added.
            Assert.Null(connection.FeatureClasses["WA_C_LINE"]);
        }

        [Fact]
        public void TheSearchTemplateStep_OnADocumentWithoutTheWaterTopology_Stops()
        {
            var plugIn = Assert.IsType<WaterUpdatePlugIn>(UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, null, p => p is WaterUpdatePlugIn, e => true).Single());
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(WaterUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            // The step is taken from the plug-in's own step list, and Single requires exactly one
            // Version40001 in it.
            var step = steps.OfType<Version40001>().Single();
            // Init uses the plug-in's connection, which is the same object as this test's
            // connection.
            step.Init(plugIn.TBConnection, null, null);
            // the document's topology list, with no topology in it, which a full open of the connection loads (this one is opened simply)
            Execute("create table TB_TOPOLOGY (ID integer primary key, NAME varchar(255), CAPTION varchar(255), TYPE integer, POINT_SNAP integer, SPATIAL_TOLERANCE real, ARC_LINEARIZE real, AREA_MODIFICATION_TOLERANCE real, POLY_LINEARIZE real, INITIALIZED integer, DEFAULT_FLOW integer)");
            // A TopologyList over the empty TB_TOPOLOGY table is written into the private field,
            // so the step sees a topology list with no WA entry.
            typeof(TBConnection).GetField("_topologies", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(connection, new TopologyList(connection));

            // the find-connected and shortest-path templates are made on the WA logical topology
            var error = Assert.Throws<InvalidOperationException>(() => step.UpdateStructure());
            Assert.Equal("The WA topology is not found.", error.Message);
        }
    }
}
