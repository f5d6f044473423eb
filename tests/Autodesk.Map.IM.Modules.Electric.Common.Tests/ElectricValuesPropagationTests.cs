/*
 * Checks a node of the electric values propagation trace. The constructor builds an SQLite model
 * with a conductor class that has a phase and two voltage attributes, links that class to its
 * voltage columns through EL_VOLTAGE_ATTRIBUTE, and inserts conductor 8 (phase only) and conductor
 * 9 (phase and both voltages). It then rebuilds the connection's feature-class, topic and
 * unit-type lists. The test builds the trace's internal data object without running its
 * constructor, sets it for phase propagation from conductor 8, wraps conductor 9 in the internal
 * node type, and expects that node to stop the trace. Dispose closes and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Tracing.Data;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The nodes of the trace that propagates circuit, phase and voltage from a start feature: a feature whose enabled
    /// values are all set stops the trace, on conductors of an SQLite model the test makes, with two voltage attributes.
    /// </summary>
    public class ElectricValuesPropagationTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static ElectricValuesPropagationTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricValuesPropagationTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // The conductor table carries the state, phase and both voltage IDs as nullable
            // numbers.
            Table(schema, "EL_CONDUCTOR", new string[0], new[] { "ID_STATE", "ID_PHASE", "ID_VOLTAGE_PRIM", "ID_VOLTAGE_SEC" }, "FID");
            Table(schema, "EL_VOLTAGE_ATTRIBUTE", new[] { "PRIMARY_VOLTAGE_NAME", "SECONDARY_VOLTAGE_NAME" }, new[] { "F_CLASS_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Electric', 'Electric')");
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'EL_CONDUCTOR', 'Conductor', 'T', 1, 0, 0, 1)");
            // Maps feature class 7 to ID_VOLTAGE_PRIM and ID_VOLTAGE_SEC; HasTwoVoltageAttributes
            // depends on this row.
            Execute("insert into EL_VOLTAGE_ATTRIBUTE (ID, F_CLASS_ID, PRIMARY_VOLTAGE_NAME, SECONDARY_VOLTAGE_NAME) values (1, 7, 'ID_VOLTAGE_PRIM', 'ID_VOLTAGE_SEC')");
            // Conductor 8 is the start feature; it has a phase but no voltages.
            Execute("insert into EL_CONDUCTOR (FID, ID_PHASE) values (8, 4)");
            // Conductor 9 has its phase and both voltage values set.
            Execute("insert into EL_CONDUCTOR (FID, ID_PHASE, ID_VOLTAGE_PRIM, ID_VOLTAGE_SEC) values (9, 4, 1, 2)");
            // Rebuilt after the rows exist, so that FeatureClasses["EL_CONDUCTOR"] resolves to
            // class 7.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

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
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Wraps the feature with a null logical topology, since the node checked here does not
        /// follow any topology.
        /// </summary>
        private Conductor Conductor(long fid) => new Conductor(connection.FeatureClasses["EL_CONDUCTOR"].GetFeature(fid), (Data.Doc.Topologies.LogicalTopology)null);

        [Fact]
        public void AFeatureWithBothVoltages_StopsAPhaseTraceThatLeavesTheVoltagesAlone()
        {
            // the trace's data as the propagator makes it, for phases only, started from conductor 8
            Assembly assembly = typeof(Conductor).Assembly;
            Type dataType = assembly.GetType("Autodesk.Map.IM.Modules.Electric.Common.Topology.EVPData");
            // GetUninitializedObject skips every constructor, so only the two properties set below
            // have values and all other fields keep their type defaults.
            object data = FormatterServices.GetUninitializedObject(dataType);
            dataType.GetProperty("StartFeature").SetValue(data, Conductor(8));
            // Only phases are propagated; the voltage flags stay at their default.
            dataType.GetProperty("PropagatePhase").SetValue(data, true);
            Conductor conductor = Conductor(9);
            // Confirms that the voltage attribute row was picked up before the node is judged.
            Assert.True(conductor.HasTwoVoltageAttributes);

            // The internal node type is created from the conductor and the trace data, in that
            // order of constructor arguments.
            var node = (INode)Activator.CreateInstance(assembly.GetType("Autodesk.Map.IM.Modules.Electric.Common.Topology.EVPElectricFeature"), conductor, data);

            // its phase is set and no voltage is propagated
            Assert.True(node.IsStopFeature);
        }
    }
}
