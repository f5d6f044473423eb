/*
 * Tests storing schematic plans and their settings on a fresh SQLite file for each test. The
 * static constructor picks a product if none is set and points tbp lookup at the build folder. The
 * instance constructor opens the connection and creates the tables, with one logical topology row,
 * ID 3. It then puts list instances into TBConnection's private fields in place of the meta table
 * load. Tests create plans through SchemaPlanList and save them, then call Reload to reset the
 * cached lists and read back. Dispose closes the connections, clears the SQLite pool and deletes
 * both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Schematics.Core.Tests
{
    /// <summary>
    /// Schematic plans and their settings, stored on an SQLite file that holds the plan, location
    /// definition and setting tables.
    /// </summary>
    public class SchemaPlanTests : IDisposable
    {
        /// <summary>
        /// The data file holding every table below, new for each test instance.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static SchemaPlanTests()
        {
            // The product is set only when still unknown, so a product already chosen earlier in
            // the same process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            // the build folder, with the SQLite data access plug-in's tbp
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public SchemaPlanTests()
        {
            // The sys connection is built first because the TBConnection takes it.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // The connection must be open before the schema can create tables.
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // the feature class dictionary, which every row written asks whether its table is a feature class
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            // a logical topology, with no classes yet, that the plans schematize
            Table(schema, "TB_TOPOLOGY", new[] { "NAME", "CAPTION", "TYPE" },
                new[] { "POINT_SNAP", "SPATIAL_TOLERANCE", "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "POLY_LINEARIZE", "INITIALIZED", "DEFAULT_FLOW" });
            Table(schema, "TB_TOPOLOGY_DEF", new[] { "DEF_TYPE", "ADD_SQL_STATEMENT", "SPLIT_ATTR_NAME", "FLOW_ATTR_NAME", "FLOW_VALUES_FORWARD", "FLOW_VALUES_BACKWARD", "FLOW_VALUES_BOTH" },
                new[] { "TOPOLOGY_ID", "F_CLASS_ID" });
            Table(schema, "TB_TOPOLOGY_FC_SPLIT", new[] { "CAPTION", "ATTR_VALUE" }, new[] { "TOPOLOGY_DEF_ID" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            // Topology 3 is the one every plan here takes through connection.Topologies[3L] and
            // casts to LogicalTopology.
            Execute("insert into TB_TOPOLOGY (ID, NAME, CAPTION, TYPE, INITIALIZED) values (3, 'ELECTRIC', 'Electric', 'L', 1)");
            // The plan table holds only number columns: the topology, location definition and
            // schema type references.
            Table(schema, "TB_SCHEMA_PLAN", new string[0], new[] { "TOPOLOGY_ID", "LOCATION_DEF_ID", "SCHEMA_TYPE" });
            Table(schema, "TB_LOCATION_DEF", new[] { "NAME" }, new[] { "F_CLASS_ID_LINE", "F_CLASS_ID_POINT", "F_CLASS_ID_POLYGON", "F_CLASS_ID_COLLECTION" });
            // A row whose SCHEMA_PLAN_ID is null is the default of its schema type, as the
            // settings tests query it.
            Table(schema, "TB_SCHEMA_SETTINGS", new[] { "KEY", "CAPTION", "VALUE", "SETTING_TYPE", "DESCRIPTION" }, new[] { "SCHEMA_PLAN_ID", "SCHEMA_TYPE", "UNIT_TYPE_ID" });
            // the lists, as the connection's meta table load (which needs a whole model) makes them
            Set("_featureClasses", Make(typeof(FeatureClasses)));
            // The utility and topology lists are built like the feature class list, through
            // constructors that take the connection.
            Set("_utilDictionary", Make(typeof(UtilityDictionary)));
            Set("_topologies", Make(typeof(Data.Doc.Topologies.TopologyList)));
            Set("_utilities", Make(typeof(UtilityList)));
            // These three lists are built directly; Reload resets them between writing and reading
            // back.
            Set("_locationDefList", new Data.Doc.LocationDefList(connection));
            Set("_schemaPlanList", new Data.Doc.Schematics.SchemaPlanList(connection));
            Set("_schemaSettingList", new Data.Doc.Schematics.SchemaSettingList(connection));
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Builds an instance through a public or non-public constructor taking the connection, for
        /// lists without an accessible one.
        /// </summary>
        private object Make(Type type)
        {
            return Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
        }

        /// <summary>
        /// Overwrites a private field of the connection with the given list.
        /// </summary>
        private void Set(string field, object list)
        {
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, list);
        }

        /// <summary>
        /// Same column order as in the profile tests, but number columns here are Number(10,0), so
        /// they hold whole numbers only.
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
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the first column of the first row. Counts come back in the provider's type,
        /// hence Convert.ToInt64 in the assertions.
        /// </summary>
        private object Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
                return command.ExecuteScalar();
        }

        /// <summary>
        /// Clears the cached location definitions, plans and settings, so the next read goes back
        /// to the tables.
        /// </summary>
        private void Reload()
        {
            connection.LocationDefs.Reset();
            connection.SchemaPlans.Reset();
            connection.SchemaSettings.Reset();
        }

        [Fact]
        public void APlanIsStoredWithItsLocationAndReadBackByName()
        {
            var plans = new SchemaPlanList<SchemaPlan>(connection);
            // A plan created by the list starts out new and unsaved.
            SchemaPlan plan = plans.CreateSchemaPlan();
            Assert.True(plan.New);
            plan.Name = "North";
            plan.SchemaType = SchemaTypes.Orthogonal;
            plan.Topology = (Data.Doc.Topologies.LogicalTopology)connection.Topologies[3L];

            // Save writes the plan and clears New; the plan is then the single entry of the list
            // that created it.
            Assert.True(plan.Save());
            Assert.False(plan.New);
            Assert.Same(plan, Assert.Single(plans));

            Reload();
            var loaded = new SchemaPlanList<SchemaPlan>(connection);
            // Lookup by name ignores case: "NORTH", "north" and "North" all find the plan saved as
            // "North".
            Assert.True(loaded.Contains("NORTH"));
            Assert.Equal(SchemaTypes.Orthogonal, loaded["north"].SchemaType);
            Assert.Equal("ELECTRIC", loaded["north"].Topology.Name);
            // A different instance after reload, but equal to the saved plan.
            Assert.Equal(plan, loaded["North"]);
            Assert.Throws<KeyNotFoundException>(() => loaded["South"]);
        }

        private SchemaPlan NewPlan(string name, SchemaTypes type)
        {
            SchemaPlan plan = new SchemaPlanList<SchemaPlan>(connection).CreateSchemaPlan();
            plan.Name = name;
            plan.SchemaType = type;
            plan.Topology = (Data.Doc.Topologies.LogicalTopology)connection.Topologies[3L];
            Assert.True(plan.Save());
            return plan;
        }

        [Fact]
        public void ALayoutersDefaultSettingIsRegisteredOnceAndAPlanKeepsItsOwnValue()
        {
            // Registering twice still leaves a single default row for the DirectionPriority key.
            Facade.Instance.RegisterSettings(connection);
            Facade.Instance.RegisterSettings(connection);
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from TB_SCHEMA_SETTINGS where KEY = 'DirectionPriority' and SCHEMA_TYPE = 2")));

            SchemaPlan plan = NewPlan("North", SchemaTypes.Orthogonal);
            var settings = new SchemaSettingList<SchemaSetting>(plan);
            // A new orthogonal plan sees exactly the one registered setting, an enum setting
            // defaulting to Horizontal.
            var setting = Assert.IsType<EnumSchemaSetting>(Assert.Single(settings));
            Assert.Equal("Direction priority", setting.Caption);
            Assert.Equal(typeof(DirectionPriority), setting.SettingType);
            Assert.Equal(DirectionPriority.Horizontal, setting.EnumValue);

            // The value is stored as text; "2" reads back as DirectionPriority.Left after reload.
            setting.Value = "2";
            Assert.True(setting.Save());

            Reload();
            plan = new SchemaPlanList<SchemaPlan>(connection)["North"];
            Assert.Equal(DirectionPriority.Left, ((EnumSchemaSetting)new SchemaSettingList<SchemaSetting>(plan)[OrthogonalLayouter.DIRECTION_PRIORITY_KEY]).EnumValue);
            // the default of the type stays as it was
            Assert.Equal("0", Scalar("select VALUE from TB_SCHEMA_SETTINGS where SCHEMA_PLAN_ID is null"));
        }

        [Fact]
        public void APlanShowsTheSettingsOfItsTypeAndFollowsATypeChange()
        {
            Facade.Instance.RegisterSettings(connection);
            // No setting is registered for the geoschematic type, so this plan's list is empty.
            SchemaPlan plan = NewPlan("South", SchemaTypes.Geoschematic);
            var settings = new SchemaSettingList<SchemaSetting>(plan);
            Assert.Empty(settings);
            Assert.False(settings.TryGetValue(OrthogonalLayouter.DIRECTION_PRIORITY_KEY, out _));
            // TryGetValue reports a missing key with false, while the indexer throws
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => settings[OrthogonalLayouter.DIRECTION_PRIORITY_KEY]);

            // The same list object follows the plan's new type without being recreated.
            plan.SchemaType = SchemaTypes.Orthogonal;
            Assert.Equal(OrthogonalLayouter.DIRECTION_PRIORITY_KEY, ((SchemaSetting)Assert.Single(settings)).Key);

            // a changed plan goes back to its stored values
            plan.Reset();
            Assert.Equal(SchemaTypes.Geoschematic, plan.SchemaType);
            Assert.Empty(settings);
        }

        [Fact]
        public void ASettingNeedsAKeyAndACaptionAndADeletedPlanLeavesTheList()
        {
            SchemaPlan plan = NewPlan("East", SchemaTypes.Geoschematic);
            var settings = new SchemaSettingList<SchemaSetting>(plan);
            // A new setting with a key but no caption.
            var setting = new SchemaSetting(settings, SchemaTypes.Orthogonal) { New = true };
            setting.Key = "Spacing";
            // Adding it throws NullReferenceException, and no setting row is written.
            Assert.Throws<NullReferenceException>(() => settings.Add(setting));
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from TB_SCHEMA_SETTINGS")));

            var plans = new SchemaPlanList<SchemaPlan>(connection);
            // Delete removes the stored plan row and drops the plan from the list.
            Assert.True(plans["East"].Delete());
            Assert.False(plans.Contains("East"));
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from TB_SCHEMA_PLAN")));
        }

        [Fact]
        public void ANewSettingIsFoundByItsKeyOnceSaved()
        {
            SchemaPlan plan = NewPlan("West", SchemaTypes.Orthogonal);
            var settings = new SchemaSettingList<SchemaSetting>(plan);
            // With both key and caption set, Add succeeds.
            var setting = new SchemaSetting(settings, SchemaTypes.Orthogonal) { New = true };
            setting.Key = "Spacing";
            setting.Caption = "Spacing";

            settings.Add(setting);

            Assert.True(settings.TryGetValue("Spacing", out var found));
            // TryGetValue hands back the very instance that was added.
            Assert.Same(setting, found);
        }
    }
}
