/*
 * Builds a small SQLite document for each test. It then checks that
 * AreaTopologyStructureUpdatePlugIn, between Init and Dispose, changes an optimistic job-enable
 * request for a class in an area topology into pessimistic locking. Other classes keep the locking
 * they asked for. The constructor creates the metadata tables with the columns used here, inserts
 * one topic, two classes and one topology definition, and then puts new FeatureClasses and
 * TopologyList objects into the connection. Enabling raises the feature classes'
 * job-enable-changing hook and reads back the locking type left on the event arguments. Dispose
 * closes both connections, clears the SQLite pool and deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Xunit;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules.Tests
{
    /// <summary>
    /// The structure-update plug-in on an SQLite model the test makes: an area topology PARCELS whose
    /// polygon class PARCEL it supports, and a class ROAD outside it.
    /// </summary>
    public class AreaTopologyJobLockingTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own pair of new files.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static AreaTopologyJobLockingTests()
        {
            // the SQLite provider is found through its plug-in file beside the tests
            Autodesk.Map.IM.TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public AreaTopologyJobLockingTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // The connection must be open before its schema info is used to create the tables
            // below.
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed by F_CLASS_ID instead of the default ID, and the class rows
            // below set that column.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Land', 'Land')");
            Table(schema, "TB_TOPOLOGY", new[] { "NAME", "CAPTION", "TYPE" }, new[] { "POINT_SNAP", "SPATIAL_TOLERANCE", "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "POLY_LINEARIZE", "INITIALIZED", "DEFAULT_FLOW" });
            Table(schema, "TB_TOPOLOGY_DEF", new[] { "DEF_TYPE", "ADD_SQL_STATEMENT", "SPLIT_ATTR_NAME", "FLOW_ATTR_NAME", "FLOW_VALUES_FORWARD", "FLOW_VALUES_BACKWARD", "FLOW_VALUES_BOTH" }, new[] { "TOPOLOGY_ID", "F_CLASS_ID" });
            // The class tables use FID as their key column, and only their existence and NAME
            // column are set up.
            Table(schema, "PARCEL", new[] { "NAME" }, new string[0], "FID");
            Table(schema, "ROAD", new[] { "NAME" }, new string[0], "FID");
            // PARCEL is class 7 and ROAD is class 8, both in topic 1.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'PARCEL', 'Parcel', 'T', 1, 0, 0, 1)");
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (8, 'ROAD', 'Road', 'T', 1, 0, 0, 1)");
            Execute("insert into TB_TOPOLOGY (ID, NAME, CAPTION, TYPE) values (1, 'PARCELS', 'Parcels', 'A')");
            // Only class 7, PARCEL, is linked to topology 1; ROAD has no definition row, which
            // makes it the class outside the topology.
            Execute("insert into TB_TOPOLOGY_DEF (ID, TOPOLOGY_ID, F_CLASS_ID, DEF_TYPE) values (1, 1, 7, 'S')");
            // These two assignments come last, after every table and row exists. They replace the
            // connection's private fields with new instances made for this connection.
            SetConnection("_featureClasses", Make(typeof(FeatureClasses)));
            SetConnection("_topologies", Make(typeof(Autodesk.Map.IM.Data.Doc.Topologies.TopologyList)));
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void WhileTheUpdateRunsAClassOfAnAreaTopologyIsJobEnabledWithPessimisticLocking()
        {
            // The connection is set before Init, which the plug-in uses to reach this document.
            var plugIn = new AreaTopologyStructureUpdatePlugIn { TBConnection = connection };
            plugIn.Init();

            Assert.Equal(FeatureLockingType.PessimisticLocking, Enabling("PARCEL"));
            // The same optimistic request for a class outside the topology comes back unchanged.
            Assert.Equal(FeatureLockingType.OptimisticLocking, Enabling("ROAD"));

            // released with the plug-in: the class keeps the locking asked for
            plugIn.Dispose();
            // After Dispose, PARCEL is no longer changed and keeps the optimistic locking that was
            // asked for.
            Assert.Equal(FeatureLockingType.OptimisticLocking, Enabling("PARCEL"));
        }

        [Fact]
        public void AnUpdateStartedAgainAfterTheLastOneEndedLocksPessimisticallyAgain()
        {
            // A first plug-in is initialised and released completely, so the second Init has to
            // take effect again after an earlier release.
            var first = new AreaTopologyStructureUpdatePlugIn { TBConnection = connection };
            first.Init();
            first.Dispose();

            using (var plugIn = new AreaTopologyStructureUpdatePlugIn { TBConnection = connection })
            {
                plugIn.Init();
                Assert.Equal(FeatureLockingType.PessimisticLocking, Enabling("PARCEL"));
            }
        }

        private FeatureLockingType Enabling(string className)
        {
            // Each call builds new arguments that ask for OptimisticLocking, so a result other
            // than that comes from a handler that changed LockingType.
            var e = new FeatureClassJobEnableStateChangeEventArgs(connection.FeatureClasses[className], FeatureLockingType.OptimisticLocking, true);
            // The hook is non-public and is called by reflection; it runs whatever handlers are
            // attached to the feature classes at that moment.
            typeof(FeatureClasses).GetMethod("OnJobEnableStateChanging", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connection.FeatureClasses, new object[] { e });
            return e.LockingType;
        }

        private object Make(Type type)
        {
            // Non-public constructors are included, and the connection is passed as the only
            // argument.
            return Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
        }

        private void SetConnection(string field, object value)
        {
            // Writes a private TBConnection field by name, so the name must match the field
            // exactly or GetField returns null.
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Creates a table whose first column is the numeric key, followed by text columns as
        /// Varchar2 of 100 and number columns as Number(10,0). The primary key is named after the
        /// table. For example, Table(schema, "ROAD", { "NAME" }, {}, "FID") gives FID and NAME with
        /// key ROAD_PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            // Each statement gets its own command, which is disposed after it runs.
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }
    }
}
