/*
 * Tests the NA structure update plug-in on hand-made SQLite documents. Each document test creates
 * just the meta tables and dictionary rows a step reads, then rebuilds the connection's topic and
 * feature class lists by reflection. It then takes one step from the plug-in's non-public list of
 * conventional steps, initializes it on the connection, runs it and checks the dictionary with
 * SQL. The first test also finds the plug-in through the plug-in file and runs its view step
 * twice; the second checks the parent step. The third, with no document, checks which handler the
 * plug-in hangs before the 2.0.11 structure update, using a dictionary that makes an event holder
 * for each version asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using PlugInType = Autodesk.Map.IM.TbpReader.PlugInType;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The NA update plug-in, found through the module's plug-in file, and its view step on a document the
    /// test makes: the cross-section classes and the electric element views get their dictionary entries.
    /// </summary>
    public class ElectricNAUpdatePlugInTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ElectricNAUpdatePlugInTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricNAUpdatePlugInTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        /// <summary>
        /// Runs one SQL statement on the test connection, for setup only; it returns nothing.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        [Fact]
        public void ThePlugInFileNamesTheNAUpdatePlugIn_AndItsViewStepEntersTheViewsInTheDictionary()
        {
            Execute("create table TB_VERSION (ID integer primary key, DATA_MODEL_CODE varchar(20))");
            // the document's coordinate systems and settings (dimension, extents), none: the defaults hold
            Execute("create table spatial_ref_sys (srid integer primary key, sr_name varchar(100), srtext varchar(2000))");
            Execute("create table TB_INFO (ID integer primary key, PARAM varchar(100), VALUE_CHAR varchar(2000), VALUE_NUMBER real, COMMENTARY varchar(2000))");
            Execute("create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)");
            // The single topic, ID 1, that every dictionary row below names as its TOPIC_ID.
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'COMPLEX', 'Complex')");
            Execute("create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(100), CAPTION varchar(100), F_CLASS_TYPE varchar(100), SPATIAL_RELATE varchar(100), FEATURE_REPRESENTATION varchar(100), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, PARENT_F_CLASS_ID integer, MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)");
            string[] crossSectionClasses = { "EL_CS_DECORATION_L", "EL_CS_DECORATION", "EL_CS_DUCT", "EL_CS_CONDUCTOR", "EL_SNAPPOINT" };
            // The five classes get IDs 1 to 5, type L, READ_ONLY 0 and TABLE_DOES_NOT_EXIST 1, so
            // the query below, which wants READ_ONLY 1, leaves them out.
            for (int i = 0; i < crossSectionClasses.Length; i++)
                Execute(string.Format("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, DIMENSION, MIN_X, MIN_Y, MIN_Z, MAX_X, MAX_Y, MAX_Z, TOLERANCE) values ({0}, '{1}', '{1}', 'L', 1, 0, 1, 1, 2, 0, 0, 0, 100, 100, 0, 0.001)", i + 1, crossSectionClasses[i]));
            // Made through the structure support of the connection's database type; 100 is passed
            // as its second argument, above the IDs 1 to 5 used here.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_DICTIONARY_S", 100);
            // the lists that a full open of the connection loads (this one is opened simply)
            foreach (var list in new[] { "_topics", "_featureClasses" })
            {
                // Each list field gets a new instance of its declared type, built with the
                // connection after the rows above are in place.
                FieldInfo field = typeof(TBConnection).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
                field.SetValue(connection, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }

            // the plug-in file names the update plug-in (its Init reads the data model code from the genx resource)
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single();
            // The plug-in wrapper creates the object; IsType fails unless it is exactly
            // ElectricNAUpdatePlugIn.
            var plugIn = Assert.IsType<ElectricNAUpdatePlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(ElectricNAUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            Assert.Contains(steps, v => v is Version20013);
            // the 2.0.16 step, after 2.0.11: every cross-section class and the four element views get a view entry
            var step = steps.OfType<Version20016>().Single();
            // Init gets only the connection; the other two arguments are null.
            step.Init(connection, null, null);
            step.UpdateStructure();

            var views = new List<string>();
            // Rows with both flags set are the view entries; the test's own five rows have
            // READ_ONLY 0 and stay out.
            using (var command = new Command("select F_CLASS_NAME from TB_DICTIONARY where READ_ONLY = 1 and TABLE_DOES_NOT_EXIST = 1 order by F_CLASS_ID", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    views.Add(reader.GetString(0));
            // In ID order the five cross-section views come first, each named as its class with V_
            // after EL_, then the four element views.
            Assert.Equal(new[] { "EL_V_CS_DECORATION_L", "EL_V_CS_DECORATION", "EL_V_CS_DUCT", "EL_V_CS_CONDUCTOR", "EL_V_SNAPPOINT",
                "EL_V_ELECTRIC_ELEMENTS", "EL_V_ELECTRIC_ELEMENTS_CIRCUIT", "EL_V_ELECTRIC_ELEMENTS_VOLTAGE", "EL_V_ELECTRIC_ELEM_NON_CONN" }, views);

            // run again, the step enters nothing twice
            step.UpdateStructure();
            // Five test rows plus nine view entries make 14; a second run that added any entry
            // would raise the count.
            using (var command = new Command("select count(*) from TB_DICTIONARY", connection))
                Assert.Equal(14L, Convert.ToInt64(command.ExecuteScalar()));
        }

        [Fact]
        public void TheListedParentStepGivesEachStructureModelClassItsStructureClassAsParent()
        {
            // Same meta tables as the first test; the one topic here is STRUCTURE, ID 1.
            Execute("create table TB_VERSION (ID integer primary key, DATA_MODEL_CODE varchar(20))");
            Execute("create table spatial_ref_sys (srid integer primary key, sr_name varchar(100), srtext varchar(2000))");
            Execute("create table TB_INFO (ID integer primary key, PARAM varchar(100), VALUE_CHAR varchar(2000), VALUE_NUMBER real, COMMENTARY varchar(2000))");
            Execute("create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)");
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'STRUCTURE', 'Structure')");
            Execute("create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(100), CAPTION varchar(100), F_CLASS_TYPE varchar(100), SPATIAL_RELATE varchar(100), FEATURE_REPRESENTATION varchar(100), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, PARENT_F_CLASS_ID integer, MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)");
            // Row i holds a structure class and its model class; 27 rows in all.
            string[,] pairs =
            {
                { "EL_ACCESS_POINT", "EL_ACCESS_POINT_MODEL" }, { "EL_CAPACITOR_BANK", "EL_CAPACITOR_BANK_MODEL" }, { "EL_CONNECTION_BOX", "EL_CONNECTION_BOX_MODEL" },
                { "EL_CONNECTOR", "EL_CONNECTOR_MODEL" }, { "EL_ELBOW_BANK", "EL_ELBOW_BANK_MODEL" }, { "EL_ENCLOSURE", "EL_ENCLOSURE_MODEL" },
                { "EL_FEEDER_PILLAR", "EL_FEEDER_PILLAR_MODEL" }, { "EL_FUSE_BANK", "EL_FUSE_BANK_MODEL" }, { "EL_HANDHOLE", "EL_HANDHOLE_MODEL" },
                { "EL_JUNCTION_CABINET", "EL_JUNCTION_CAB_MODEL" }, { "EL_LINK_BOX", "EL_LINK_BOX_MODEL" }, { "EL_LV_BOARD", "EL_LV_BOARD_MODEL" },
                { "EL_MANHOLE", "EL_MANHOLE_MODEL" }, { "EL_PAD", "EL_PAD_MODEL" }, { "EL_PEDESTAL", "EL_PEDESTAL_MODEL" },
                { "EL_POLE", "EL_POLE_MODEL" }, { "EL_RECLOSER_BANK", "EL_RECLOSER_BANK_MODEL" }, { "EL_REGULATOR_BANK", "EL_REGULATOR_BANK_MODEL" },
                { "EL_SECTIONALIZER_BANK", "EL_SECT_BANK_MODEL" }, { "EL_SUBSTATION", "EL_SUBSTATION_MODEL" }, { "EL_SWITCH_BANK", "EL_SWITCH_BANK_MODEL" },
                { "EL_SWITCH_BOARD", "EL_SWITCH_BOARD_MODEL" }, { "EL_SWITCHGEAR", "EL_SWITCHGEAR_MODEL" }, { "EL_TOWER", "EL_TOWER_MODEL" },
                { "EL_TRANSFORMER_BANK", "EL_TS_BANK_MODEL" }, { "EL_TS_STATION", "EL_TS_STATION_MODEL" }, { "EL_VAULT", "EL_VAULT_MODEL" }
            };
            // each model class at 2i+2 sits under its structure class at 2i+1, except the access point model, which hangs under the vault
            for (int i = 0; i < pairs.GetLength(0); i++)
            {
                // Structure class at ID 2i+1, type P, with no parent.
                Execute(string.Format("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, DIMENSION, MIN_X, MIN_Y, MIN_Z, MAX_X, MAX_Y, MAX_Z, TOLERANCE) values ({0}, '{1}', '{1}', 'P', 1, 0, 1, 1, 2, 0, 0, 0, 100, 100, 0, 0.001)", 2 * i + 1, pairs[i, 0]));
                // Model class at ID 2i+2, type A, with parent 2i+1, except for i = 0. There
                // EL_ACCESS_POINT_MODEL, ID 2, gets 2·27−1 = 53, the ID of EL_VAULT (i = 26,
                // 2·26+1). For i = 1, EL_CAPACITOR_BANK_MODEL is ID 4 under ID 3.
                Execute(string.Format("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, PARENT_F_CLASS_ID, DIMENSION, MIN_X, MIN_Y, MIN_Z, MAX_X, MAX_Y, MAX_Z, TOLERANCE) values ({0}, '{1}', '{1}', 'A', 1, 0, 1, 1, {2}, 2, 0, 0, 0, 100, 100, 0, 0.001)", 2 * i + 2, pairs[i, 1], i == 0 ? 2 * pairs.GetLength(0) - 1 : 2 * i + 1));
            }
            foreach (var list in new[] { "_topics", "_featureClasses" })
            {
                FieldInfo field = typeof(TBConnection).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
                field.SetValue(connection, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }

            // Made with new, without the plug-in file; the step list is read the same way as in
            // the first test.
            var plugIn = new ElectricNAUpdatePlugIn();
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(ElectricNAUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            var step = steps.OfType<Version10009>().Single();
            step.Init(connection, null, null);
            step.UpdateStructure();

            // Counts model rows (even IDs) whose parent is the row just before them. All 27 must
            // match, so the step has to move ID 2's parent from 53 to 1, EL_ACCESS_POINT.
            using (var command = new Command("select count(*) from TB_DICTIONARY where F_CLASS_ID % 2 = 0 and PARENT_F_CLASS_ID = F_CLASS_ID - 1", connection))
                Assert.Equal((long)pairs.GetLength(0), Convert.ToInt64(command.ExecuteScalar()));
        }
            /// <summary>The version events the structure update hands to the plug-in, one holder made for each version it names.</summary>
        private class VersionEvents : Dictionary<System.Version, XmlBasedStructureVersionEvents>, IDictionary<System.Version, XmlBasedStructureVersionEvents>
        {
            /// <summary>
            /// Read through the IDictionary interface, a version with no holder yet gets one, made
            /// through the holder type's non-public constructor and stored before it is returned.
            /// </summary>
            XmlBasedStructureVersionEvents IDictionary<System.Version, XmlBasedStructureVersionEvents>.this[System.Version version]
            {
                get
                {
                    XmlBasedStructureVersionEvents events;
                    if (!TryGetValue(version, out events))
                        this[version] = events = (XmlBasedStructureVersionEvents)Activator.CreateInstance(typeof(XmlBasedStructureVersionEvents), true);
                    return events;
                }
                // this[version] here is Dictionary's own indexer, since the explicit
                // implementation is reachable only through the interface, so the setter does not
                // call itself.
                set { this[version] = value; }
            }
        }

        [Fact]
        public void TheCrossSectionMigrationRunsBeforeThe2011StructureUpdate()
        {
            var versionEvents = new VersionEvents();
            // The plug-in is created with new and given no connection; versionEvents is its one
            // argument.
            typeof(ElectricNAUpdatePlugIn).GetMethod("AttachVersionEvents", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new ElectricNAUpdatePlugIn(), new object[] { versionEvents });

            // versionEvents is typed as VersionEvents here, so this reads through Dictionary's own
            // indexer. If the plug-in made no holder for 2.0.11, the read throws
            // KeyNotFoundException instead of making one.
            var before = (Delegate)typeof(XmlBasedStructureVersionEvents)
                .GetProperty("BeforeStructureUpdateDelegate", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(versionEvents[new System.Version(2, 0, 11)]);
            // Single fails unless exactly one handler is attached; its method name identifies it.
            Assert.Equal("V20011_BeforeStructureUpdate", before.GetInvocationList().Single().Method.Name);
        }
    }
}
